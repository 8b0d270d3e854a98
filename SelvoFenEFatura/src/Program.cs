/*
 * Reads the request JSON whose path is the first argument, takes the account token as the API key,
 * builds the service on that same path and runs the one service call named by Account.Aksiyon,
 * passing it fields of the request's invoice. Parametreler.Set receives all arguments before
 * anything else runs, and args[0] must be present.
 */
using System;
using SelvoFen.Efatura.Common.Enums;
using SelvoFen.EFatura.Common.Functions;
using SelvoFen.EFatura.GIBEArsiv;
using SelvoFen.EFatura.GIBEArsiv.JsonModels;

namespace SelvoFen.EFatura
{
    public static class Program
    {
        /// <summary>
        /// The host program starts this one with the path of a "...request.json"; Account.Aksiyon
        /// names the job, and the answer is written to "...response.json" beside it.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Parametreler.Set(args);
            RequestModel model = EarsivService.GetModelFromJsonFile(args[0]);
            // The service's constructor already calls the service, so the key is set first.
            MyConsts.ApiKey = model.Account.Token;
            EarsivService service = new EarsivService(args[0]);
            InvoiceModel fatura = model.Invoice;

            // Matching is exact and case-sensitive. An action not listed here does nothing beyond
            // what the constructor already did.
            switch (model.Account.Aksiyon)
            {
                case "InvoiceProcess":
                    service.InvoiceProcess();
                    break;
                case "GetInvoiceInformation":
                    service.GetInvoiceInformation(fatura.Id);
                    break;
                case "DeleteGIBDraft":
                    service.DeleteGIBDraft(fatura.Id);
                    break;
                case "DeleteInvoice":
                    service.DeleteInvoice(fatura.Id);
                    break;
                case "SendEmailInvoice":
                    service.SendEmailInvoice(fatura.Id, fatura.Email);
                    break;
                case "SendSMSInvoice":
                    // The SMS call always asks for the pdf form.
                    service.SendSMSInvoice(fatura.Id, fatura.Gsm, "pdf");
                    break;
                case "VergiNoTckNoIsValid":
                    service.VergiNoTckNoIsValid(fatura.VergiNo);
                    break;
                case "GetBirimler":
                    service.GetBirimler();
                    break;
                case "Pdf":
                case "Html":
                case "Xml":
                case "Zip":
                    // Enum.Parse maps the action text to the BelgeTurleri member of the same name,
                    // so "Zip" gives BelgeTurleri.Zip, and these labels must stay equal to member
                    // names. Downloads are keyed by Ettn and GibEArsivNo, not by Id.
                    BelgeTurleri belgeTuru = (BelgeTurleri)Enum.Parse(typeof(BelgeTurleri), model.Account.Aksiyon);
                    service.SaveAsAndShow(fatura.Ettn, belgeTuru, fatura.GibEArsivNo);
                    break;
            }
        }
    }
}
