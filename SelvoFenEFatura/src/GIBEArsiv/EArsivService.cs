/*
 * Sends an invoice described in a local JSON request file to a remote HTTP API, walks it through
 * GIB drafting and SMS signing, and records the outcome in a response JSON file. The constructor
 * calls WhatsMyIp first, which rewrites MyConsts.BaseUrl and DownloadUrl, so every later call
 * reaches the resolved host. Every API call builds a RestClient from MyConsts.BaseUrl plus an
 * endpoint constant and sends MyConsts.ApiKey in the Authorization header. InvoiceProcess sets
 * ApiKey from the loaded account token and then chains the calls: create invoice, create draft,
 * fetch the signer's phone, send the SMS, sign with the code the user types, then read back and
 * save. Each step that fails ends the run with Logout, and outcomes persist only through
 * SaveResponseJsonFile, which writes to the path derived in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using SelvoFen.Efatura.Common.Functions;
using SelvoFen.EFatura.GIBEArsiv.JsonModels;
using Newtonsoft.Json.Converters;
using RestSharp;
using MessageBox = System.Windows.Forms.MessageBox;
using SelvoFen.Efatura.Common.Enums;
using SelvoFen.EFatura.GIBEArsiv.JsonModels.TikoModels;
using System.Net;
using SelvoFen.EFatura.Common.Functions;
using System.Reflection;

namespace SelvoFen.EFatura.GIBEArsiv
{
    public class EarsivService
    {
        public string vergiNomuTCKNomu;
        public bool EFaturaGercekOrtammi;
        /// <summary>
        /// Target of the single-argument SaveResponseJsonFile, derived in the constructor by
        /// replacing every "request" in the request path, folder names included, with "response".
        /// </summary>
        string jsonFileNameResponse;
        /// <summary>
        /// Derived by removing every "request" and turning ".json" into ".xml", so "request1.json"
        /// becomes "1.xml".
        /// </summary>
        string xmlFileNameRequest;
        /// <summary>
        /// Stays null when the request file was missing; CreateInvoiceWithRestSharp,
        /// CreateInvoiceWithHttp and InvoiceProcess read model.Invoice or model.Account and need it
        /// loaded.
        /// </summary>
        RequestModel model = null;

        /// <summary>
        /// Construction has side effects beyond loading: it can show a dialog and terminate the
        /// whole process before returning.
        /// </summary>
        public EarsivService(string jsonFileName)
        {
            // Runs before GibCheck so that the check is sent to the base URL resolved from the IP
            // lookup rather than the earlier value.
            WhatsMyIp();

            // A false result (any Status other than "200") shows a message asking the user to
            // close their GIB portal session, then exits the process with code 0.
            if (!GibCheck())
            {
                MessageBox.Show("GIB EPortal Sisteminde Oturum Açtığınız Tespit Edildi.Lütfen GIB Portal daki oturumunuzu kapatıp tekrar deneyiniz...");
                Environment.Exit(0);
            }



            if (File.Exists(jsonFileName))
            {
                model = GetModelFromJsonFile(jsonFileName);
            }
            // The output path is derived even when the request file did not exist, so a response
            // can still be written; for example "C:\\data\\request1.json" gives
            // "C:\\data\\response1.json".
            jsonFileNameResponse = jsonFileName.Replace("request", "response");
            xmlFileNameRequest = jsonFileName.Replace("request", "").Replace(".json", ".xml");
        }

        /// <summary>
        /// Static so callers can load a request without building a service. The file must exist, or
        /// ReadAllText throws.
        /// </summary>
        public static RequestModel GetModelFromJsonFile(string jsonFileName)
        {
            // Dates in the request file must be written as two-digit day, two-digit month and
            // four-digit year separated by dots; other layouts fail during deserialization.
            string format = "dd.MM.yyyy";

            IsoDateTimeConverter dateTimeConverter = new IsoDateTimeConverter
            {
                DateTimeFormat = format
            };
            RequestModel model = Newtonsoft.Json.JsonConvert.DeserializeObject<RequestModel>(File.ReadAllText(jsonFileName), dateTimeConverter);
            return model;
        }

        /// <summary>
        /// Posts the number as the form field vkn_no. It returns null on any non-200 HTTP status
        /// and on any exception (after showing the error text), otherwise response.Data.Data;
        /// VergiNoTckNoIsValid relies on that null.
        /// </summary>
        public Mukellef GetMukellef(string vergiNo)
        {
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GetVkNo);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            request.AddParameter("vkn_no", vergiNo);

            MukellefResponse response = new MukellefResponse();

            try
            {
                IRestResponse restSharpResponse = client.Execute(request);
                if (restSharpResponse.StatusCode == System.Net.HttpStatusCode.OK)
                    response = JsonConvert.DeserializeObject<MukellefResponse>(restSharpResponse.Content);
                else
                    return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hata Oluştu:" + ex.Message.ToString());
                return null;
            }

            return response.Data.Data;
        }

        /// <summary>
        /// Refreshes the base URL through WhatsMyIp before the GET. Nothing here catches errors:
        /// transport, JSON or null-data failures propagate, and GetInvoiceInformation and
        /// InvoiceProcess catch them.
        /// </summary>
        public GibDetail GetInvoice(string faturaId)
        {
            WhatsMyIp();

            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GetInvoiceDetail + "/" + faturaId);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);


            IRestResponse restSharpResponse = client.Execute(request);
            GibInvoiceResponse gibInvoiceResponse = JsonConvert.DeserializeObject<GibInvoiceResponse>(restSharpResponse.Content);
            Data gibInvoiceData = gibInvoiceResponse.Data;

            // The GibDetail member of the outer response is turned back into JSON text with
            // ToString and parsed a second time into the typed GibDetail.
            GibDetail gibInvoiceDetail = JsonConvert.DeserializeObject<GibDetail>(gibInvoiceData.GibDetail.ToString());

            var serieNo = GeneralFunctions.ExtractChar(gibInvoiceDetail.BelgeNumarasi);
            var number1 = Regex.Match(gibInvoiceDetail.BelgeNumarasi, @"\d+").Value;
            var number2 = GeneralFunctions.ExtractNumber(gibInvoiceDetail.BelgeNumarasi);

            return gibInvoiceDetail;

        }
        /// <summary>
        /// Returns an empty string unless the API answers with Status "200"; InvoiceProcess treats
        /// that empty string as a reason to stop.
        /// </summary>
        public string GetPhoneNumberForSign(string faturaId)
        {
            string phoneNumber = "";
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GetPhoneNumberForSign);
            client.Timeout = -1;

            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            // The id is spliced in unquoted, so faturaId "42" produces {"fatura_id":[{"id":42}]};
            // a non-numeric id would not form a JSON number.
            request.AddParameter("application/json", "{\"fatura_id\":[{\"id\":" + faturaId + "}]}", ParameterType.RequestBody);
            IRestResponse restSharpResponse = client.Execute(request);

            PhoneNumberResponse phoneNumberResponse = JsonConvert.DeserializeObject<PhoneNumberResponse>(restSharpResponse.Content);
            if (phoneNumberResponse.Status == "200")
                phoneNumber = phoneNumberResponse.Data.ToString();

            return phoneNumber;

        }

        /// <summary>
        /// True only when the API answers with Status "200". Transport or parse errors are thrown
        /// to the caller, which InvoiceProcess catches and reports.
        /// </summary>
        public bool CreateGIBDraft(string faturaId)
        {
            bool result = false;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.CreateGIBDraft + "/" + faturaId);
            client.Timeout = -1;

            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            IRestResponse restSharpResponse = client.Execute(request);

            MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);
            if (response.Status == "200")
                result = true;


            return result;
        }


        /// <summary>
        /// Network and parse errors are caught and reported in a dialog. A reply whose Status is
        /// not "200" returns false with no dialog and writes no file.
        /// </summary>
        public bool DeleteGIBDraft(string gibFaturaId)
        {
            bool result = false;
            string message;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.DeleteGIBDraft + "/" + gibFaturaId);
            client.Timeout = -1;


            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            try
            {
                IRestResponse restSharpResponse = client.Execute(request);

                MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);
                if (response.Status == "200")
                    result = true;

            }
            catch (Exception ex)
            {
                message = "Fatura İptal Edilirken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                Messages.ShowDialog(message, "Uyarı");
                result = false;
            }

            // Only a confirmed deletion overwrites the response file, with code "-1" and the
            // description "Silinmiş", and then tells the user.
            if (result)
            {
                ResponseModel responseModel = new ResponseModel();
                responseModel.EFaturaSonucKod = "-1";
                responseModel.EFaturaSonucKodAciklama = "Silinmiş";
                SaveResponseJsonFile(responseModel);

                message = "Faturanız Başarıyla İptal Edildi.";
                Messages.ShowDialog(message, "Uyarı");
            }



            return result;
        }

        /// <summary>
        /// Uses the same body shape as GetPhoneNumberForSign, so faturaId must be numeric. Returns
        /// true only on Status "200", and errors propagate to the caller.
        /// </summary>
        public bool SendSmsForSign(string faturaId)
        {
            bool result = false;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.SendSmsForSign);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            request.AddParameter("application/json", "{\"fatura_id\":[{\"id\":" + faturaId + "}]}", ParameterType.RequestBody);
            IRestResponse restSharpResponse = client.Execute(request);


            MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);
            if (response.Status == "200")
                result = true;

            return result;
        }
        /// <summary>
        /// Sends the SMS code as a quoted string next to the unquoted id; sifre "123456" with id 42
        /// gives {"sifre":"123456","fatura_id":[{"id":42}]}. Returns true only on Status "200".
        /// </summary>
        public bool Sign(string faturaId, string sifre)
        {
            bool result = false;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.Sign);
            client.Timeout = -1;
            var request = new RestRequest(RestSharp.Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            request.AddParameter("application/json", "{\"sifre\":\"" + sifre + "\",\"fatura_id\":[{\"id\":" + faturaId + "}]}", ParameterType.RequestBody);
            IRestResponse restSharpResponse = client.Execute(request);


            MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);

            if (response.Status == "200")
                result = true;

            return result;
        }
        /// <summary>
        /// Fire-and-forget: the reply is only written to the console, and no status is checked or
        /// returned.
        /// </summary>
        public void DeleteInvoice(string faturaId)
        {
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.DeleteInvoice + "/" + faturaId);
            client.Timeout = -1;

            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            IRestResponse restSharpResponse = client.Execute(request);
            Console.WriteLine("DeleteInvoice--->" + restSharpResponse.Content);

        }
        /// <summary>
        /// Only prints the unit list reply to the console; nothing is parsed or returned.
        /// </summary>
        public void GetBirimler()
        {
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GetBirimler);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            IRestResponse restSharpResponse = client.Execute(request);
            Console.WriteLine("GetBirimler--->" + restSharpResponse.Content);
        }
        /// <summary>
        /// Two requests are made: a GET to the download endpoint for this ETTN and extension, and,
        /// only if it answers HTTP 200, a direct file download from the fixed path
        /// faturalar/downloaded/{ettn}_f.{extension} under DownloadUrl.
        /// </summary>
        public void SaveAsAndShow(string ettn, BelgeTurleri belgeTuru, string gibNo)
        {
            // An enum value other than the four handled ones leaves the extension empty, so the
            // URL ends in "/" and the saved file name ends in ".".
            string fileExtension = "";
            if (belgeTuru == BelgeTurleri.Pdf)
            {
                fileExtension = "pdf";
            }

            if (belgeTuru == BelgeTurleri.Zip)
            {
                fileExtension = "zip";
            }

            if (belgeTuru == BelgeTurleri.Html)
            {
                fileExtension = "html";
            }

            if (belgeTuru == BelgeTurleri.Xml)
            {
                fileExtension = "xml";
            }
            var client = new RestClient(MyConsts.DownloadUrl + MyConsts.GetUrl + "/" + ettn + "/" + fileExtension);
            client.Timeout = -1;

            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            IRestResponse restSharpResponse = client.Execute(request);

            string sourceFileUrl = MyConsts.DownloadUrl + "faturalar/downloaded/" + ettn + "_f." + fileExtension;

            if (restSharpResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The DirectoryInfo wraps the assembly file path, so Parent is the folder holding
                // the assembly and Parent.Parent is the folder above it; an assembly at
                // C:\\App\\bin\\X.exe saves to C:\\App\\Ebelge\\{gibNo}.pdf. That Ebelge folder
                // must already exist for DownloadFile to succeed.
                DirectoryInfo exeDir = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);

                var parentDir = exeDir.Parent.Parent.FullName;
                string targetFileUrl = parentDir + @"\Ebelge\" + gibNo + "." + fileExtension;
                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(sourceFileUrl, targetFileUrl);
                }

                // Mono refuses to start a document ("Access denied") rather than hand it to the
                // desktop's handler, so outside Windows the handler is started by name.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start("xdg-open", "\"" + targetFileUrl.Replace('\\', '/') + "\"");
                else
                    System.Diagnostics.Process.Start(targetFileUrl);
            }

        }
        /// <summary>
        /// Queries GIB for an invoice and rewrites the response file to match its approval state. A
        /// query failure only shows a dialog and returns, leaving the existing file untouched.
        /// </summary>
        public void GetInvoiceInformation(string faturaId)
        {
            string message;
            GibDetail gibDetail = new GibDetail();
            ResponseModel responseModel = new ResponseModel();
            // This initial "1" is overwritten in both branches below.
            responseModel.GibGonderildi = "1";
            try
            {
                gibDetail = GetInvoice(faturaId);
                message = "Fatura Numarası:" + gibDetail.BelgeNumarasi + Environment.NewLine + "ETTN Numarası:" + gibDetail.Ettn + Environment.NewLine + "Durumu:" + gibDetail.OnayDurumu;
            }
            catch (Exception ex)
            {
                message = "Fatura Sorgulanırken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                Messages.ShowDialog(message, "Fatura Bilgisi");
                return;
            }
            // Both the dotted and the plain spelling of the approved status are accepted.
            if (gibDetail.OnayDurumu == "Onaylandı" || gibDetail.OnayDurumu == "Onaylandi")
            {
                responseModel.GibBelgeNumarasi = gibDetail.BelgeNumarasi;
                responseModel.GibEarsivEfaturaId = gibDetail.Fatura_id;
                responseModel.Ettn = gibDetail.Ettn;
                responseModel.SeriNoFaturaNo = gibDetail.BelgeNumarasi;
                // The Int64 round trip drops leading zeros, so if ExtractNumber yields "000123"
                // the stored FaturaNo is "123"; non-digit text makes Convert.ToInt64 throw.
                responseModel.FaturaNo = Convert.ToInt64(GeneralFunctions.ExtractNumber(gibDetail.BelgeNumarasi)).ToString();
                responseModel.SeriNo = GeneralFunctions.ExtractChar(gibDetail.BelgeNumarasi);
                responseModel.Ettn = gibDetail.Ettn;
                responseModel.GibGonderildi = "1";
                responseModel.EFaturaSonucKod = "1000";
                responseModel.EFaturaSonucKodAciklama = "Onaylandi";


            }
            else
            {
                // For any other status the ETTN is blanked, the invoice is marked not sent with
                // code "-1", and GIB's own status text is kept as the description.
                responseModel.GibBelgeNumarasi = gibDetail.BelgeNumarasi;
                responseModel.GibEarsivEfaturaId = gibDetail.Fatura_id;

                responseModel.SeriNoFaturaNo = gibDetail.BelgeNumarasi;
                responseModel.Ettn = "";
                responseModel.GibGonderildi = "0";
                responseModel.EFaturaSonucKod = "-1";
                responseModel.EFaturaSonucKodAciklama = gibDetail.OnayDurumu;
            }

            SaveResponseJsonFile(responseModel);

            Messages.ShowDialog(message, "Fatura Bilgisi");
        }
        /// <summary>
        /// Sends fatura_id and eposta as form fields. Returns true only on Status "200"; errors
        /// propagate.
        /// </summary>
        public bool SendEmailInvoice(string faturaId, string eMail)
        {
            bool result = false;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.SendEmailInvoice);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            request.AddParameter("fatura_id", faturaId);
            request.AddParameter("eposta", eMail);
            IRestResponse restSharpResponse = client.Execute(request);

            MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);
            if (response.Status == "200")
                result = true;

            return result;

        }
        /// <summary>
        /// Returns an empty string for a non-200 Status and for any belgeTuru other than the exact
        /// lowercase "pdf", "html" or "zip".
        /// </summary>
        public string GetFaturaLink(string faturaId, string belgeTuru)
        {
            string result = "";
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GetFaturaLink + "/" + faturaId);
            client.Timeout = -1;
            var request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            IRestResponse restSharpResponse = client.Execute(request);
            LinkResponse response = JsonConvert.DeserializeObject<LinkResponse>(restSharpResponse.Content);

            string message = response.Message.ToString();
            if (response.Status == "200")
            {
                // On success the Message field holds another JSON document, which is parsed again
                // to reach the three link fields.
                Message links = JsonConvert.DeserializeObject<Message>(message);
                if (belgeTuru == "pdf")
                    result = links.pdf_url;
                else if (belgeTuru == "html")
                    result = links.html_url;
                else if (belgeTuru == "zip")
                    result = links.zip_url;
            }
            return result;

        }

        /// <summary>
        /// Asks for the link first; an empty link returns false before any SMS request is made.
        /// </summary>
        public bool SendSMSInvoice(string faturaId, string gsm, string belgeTuru)
        {
            string url = GetFaturaLink(faturaId, belgeTuru);
            if (string.IsNullOrEmpty(url))
                return false;

            bool result = false;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.SendSMSInvoice);
            client.Timeout = -1;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            request.AddParameter("url", url);
            request.AddParameter("gsm", gsm);
            IRestResponse restSharpResponse = client.Execute(request);

            MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);
            if (response.Status == "200")
                result = true;

            return result;

        }

        /// <summary>
        /// Maps the loaded request onto the API's invoice model and posts it as a JSON body. It
        /// returns the new invoice id, or "0" when the Status is not "200"; InvoiceProcess treats
        /// "0" or empty as a failure.
        /// </summary>
        public string CreateInvoiceWithRestSharp()
        {
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.CreateInvoice);
            client.Timeout = -1;
            var request = new RestRequest(RestSharp.Method.POST);
            request.AddHeader("Authorization", MyConsts.ApiKey);
            request.Method = Method.POST;
            request.AddHeader("Accept", "application/json");

            TikoFaturaModel fatura = new TikoFaturaModel
            {
                id = "0",
                mt_unvan = model.Invoice.Unvan,
                mt_ad = model.Invoice.Ad,
                mt_soyad = model.Invoice.Soyad,
                mt_vergi_no = model.Invoice.VergiNo,
                mt_vergi_dairesi = model.Invoice.VergiDairesi,
                mt_eposta = model.Invoice.Email,
                mt_gsm = model.Invoice.Gsm,
                irsaliye_tarihi = model.Invoice.IrsaliyeTarihi,
                irsaliye_no = model.Invoice.IrsaliyeNo,
                fatura_tipi = model.Invoice.Kategori,
                fatura_tarihi = model.Invoice.FaturaTarihi,
                fatura_saati = model.Invoice.FaturaSaati,
                fatura_notu = model.Invoice.Aciklama,
                fatura_adres = model.Invoice.Adres,
                tc_no = model.Invoice.TcNo,
                vkn_no = model.Invoice.VergiNo,
                kdvsiz_toplam = model.Invoice.AraToplam,
                iskonto_toplam = model.Invoice.IskontoToplam,
                ara_toplam = model.Invoice.Matrah,
                tutar_toplam0 = model.Invoice.Matrah0,
                tutar_toplam1 = model.Invoice.Matrah1,
                kdv_toplam1 = model.Invoice.KdvToplam1,
                tutar_toplam8 = model.Invoice.Matrah8,
                kdv_toplam8 = model.Invoice.KdvToplam8,
                tutar_toplam18 = model.Invoice.Matrah18,
                kdv_toplam18 = model.Invoice.KdvToplam18,
                genel_toplam = model.Invoice.GenelToplam,
            };

            // Only the exact category string "TEVKIFAT" adds the withholding fields, filled from
            // the invoice's Matrah, KdvToplam and TevkifatTutari.
            if (model.Invoice.Kategori == "TEVKIFAT")
            {
                fatura.vergiCesidi = "V9015";
                fatura.tevkifataTabiIslemTutar = model.Invoice.Matrah;
                fatura.tevkifataTabiIslemKdv = model.Invoice.KdvToplam;
                fatura.hesaplananTevkifat = model.Invoice.TevkifatTutari;
            }


            // Lines are numbered from 0 in input order, so the third line is sent with sira "2".
            int sira = 0;
            List<TikoFaturaSatir> faturaSatir = new List<TikoFaturaSatir>();
            foreach (var invLine in model.Invoice.InvoiceLines)
            {
                // Double quotes are stripped and the text is cut to 255 characters; a
                // 300-character description keeps its first 255.
                string islemAdi = invLine.IslemAdi.Replace("\"", "");

                if (islemAdi.Length > 255)
                    islemAdi = islemAdi.Substring(0, 255);

                TikoFaturaSatir satir = new TikoFaturaSatir
                {
                    id = "0",
                    aciklama = islemAdi,
                    miktar = invLine.Miktar,
                    birim = GeneralFunctions.GetUnitCode(invLine.Birimi),
                    birim_fiyat = invLine.BirimFiyati,
                    kdvsiz_toplam = invLine.AraToplam,
                    iskonto_orani = invLine.IskontoOrani,
                    iskonto_tutari = invLine.IskontoTutari,
                    ara_toplam = invLine.Matrah,
                    kdv_orani = invLine.KdvOrani,
                    kdv_toplam = invLine.KdvToplami,
                    genel_toplam = invLine.GenelToplam,
                    sira = sira.ToString(),
                    fatura_tarihi = invLine.FaturaTarihi,
                    fatura_saati = invLine.FaturaSaati,
                    tevkifatKodu = invLine.TevkifatKodu,
                    tevkifatTutari = invLine.TevkifatTutari,
                    tevkifatOrani = invLine.TevkifatOrani,
                };

                faturaSatir.Add(satir);
                sira++;
            }

            fatura.satir_table = faturaSatir;

            request.RequestFormat = DataFormat.Json;

            var json = JsonConvert.SerializeObject(fatura, Formatting.Indented);

            request.AddParameter("application/json", json, ParameterType.RequestBody);

            IRestResponse restSharpResponse = client.Execute(request);

            MyResponse response = JsonConvert.DeserializeObject<MyResponse>(restSharpResponse.Content);

            // Id is read before Status is checked, so a reply without an Id throws here even when
            // the status alone would have returned "0".
            var fatura_id = response.Id.ToString();
            if (response.Status != "200")
                fatura_id = "0";

            return fatura_id;
        }
        /// <summary>
        /// Builds the same payload as CreateInvoiceWithRestSharp but sends it through
        /// HttpWebRequest. GetResponse throws a WebException on a non-success HTTP status, so the
        /// "0" fallback below only covers a successful HTTP reply whose Status is not "200".
        /// </summary>
        public string CreateInvoiceWithHttp()
        {
            TikoFaturaModel fatura = new TikoFaturaModel
            {
                id = "0",
                mt_unvan = model.Invoice.Unvan,
                mt_ad = model.Invoice.Ad,
                mt_soyad = model.Invoice.Soyad,
                mt_vergi_no = model.Invoice.VergiNo,
                mt_vergi_dairesi = model.Invoice.VergiDairesi,
                mt_eposta = model.Invoice.Email,
                mt_gsm = model.Invoice.Gsm,
                irsaliye_tarihi = model.Invoice.IrsaliyeTarihi,
                irsaliye_no = model.Invoice.IrsaliyeNo,
                fatura_tipi = model.Invoice.Kategori,
                fatura_tarihi = model.Invoice.FaturaTarihi,
                fatura_saati = model.Invoice.FaturaSaati,
                fatura_notu = model.Invoice.Aciklama,
                fatura_adres = model.Invoice.Adres,
                tc_no = model.Invoice.TcNo,
                vkn_no = model.Invoice.VergiNo,
                kdvsiz_toplam = model.Invoice.AraToplam,
                iskonto_toplam = model.Invoice.IskontoToplam,
                ara_toplam = model.Invoice.Matrah,
                tutar_toplam0 = model.Invoice.Matrah0,
                tutar_toplam1 = model.Invoice.Matrah1,
                kdv_toplam1 = model.Invoice.KdvToplam1,
                tutar_toplam8 = model.Invoice.Matrah8,
                kdv_toplam8 = model.Invoice.KdvToplam8,
                tutar_toplam18 = model.Invoice.Matrah18,
                kdv_toplam18 = model.Invoice.KdvToplam18,
                genel_toplam = model.Invoice.GenelToplam,
            };

            if (model.Invoice.Kategori == "TEVKIFAT")
            {
                fatura.vergiCesidi = "V9015";
                fatura.tevkifataTabiIslemTutar = model.Invoice.Matrah;
                fatura.tevkifataTabiIslemKdv = model.Invoice.KdvToplam;
                fatura.hesaplananTevkifat = model.Invoice.TevkifatTutari;
            }

            int sira = 0;
            List<TikoFaturaSatir> faturaSatir = new List<TikoFaturaSatir>();
            foreach (var invLine in model.Invoice.InvoiceLines)
            {
                string islemAdi = invLine.IslemAdi.Replace("\"", "");

                if (islemAdi.Length > 255)
                    islemAdi = islemAdi.Substring(0, 255);

                TikoFaturaSatir satir = new TikoFaturaSatir
                {
                    id = "0",
                    aciklama = islemAdi,
                    miktar = invLine.Miktar,
                    birim = GeneralFunctions.GetUnitCode(invLine.Birimi),
                    birim_fiyat = invLine.BirimFiyati,
                    kdvsiz_toplam = invLine.AraToplam,
                    iskonto_orani = invLine.IskontoOrani,
                    iskonto_tutari = invLine.IskontoTutari,
                    ara_toplam = invLine.Matrah,
                    kdv_orani = invLine.KdvOrani,
                    kdv_toplam = invLine.KdvToplami,
                    genel_toplam = invLine.GenelToplam,
                    sira = sira.ToString(),
                    fatura_tarihi = invLine.FaturaTarihi,
                    fatura_saati = invLine.FaturaSaati,
                    tevkifatKodu = invLine.TevkifatKodu,
                    tevkifatTutari = invLine.TevkifatTutari,
                    tevkifatOrani = invLine.TevkifatOrani,
                };

                faturaSatir.Add(satir);
                sira++;
            }

            fatura.satir_table = faturaSatir;

            var httpRequest = WebRequest.CreateHttp(MyConsts.BaseUrl + MyConsts.CreateInvoice);
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json";

            var json = JsonConvert.SerializeObject(fatura, Formatting.Indented);

            // ContentLength must be the UTF-8 byte count, not the character count, because Turkish
            // letters such as "ş" take two bytes.
            var data = Encoding.UTF8.GetBytes(json);

            httpRequest.ContentLength = data.Length;
            httpRequest.Headers.Add("Authorization", MyConsts.ApiKey);

            var stream = httpRequest.GetRequestStream();
            stream.Write(data, 0, data.Length);
            // The request stream is closed before GetResponse so the body is complete when the
            // response is requested.
            stream.Close();

            var response = httpRequest.GetResponse();

            MyResponse myresponse;
            using (stream = response.GetResponseStream())
            {
                StreamReader sr = new StreamReader(stream);
                string content = sr.ReadToEnd();

                myresponse = JsonConvert.DeserializeObject<MyResponse>(content);
            }

            var fatura_id = myresponse.Id.ToString();
            if (myresponse.Status != "200")
                fatura_id = "0";

            return fatura_id;
        }

        /// <summary>
        /// Ends the session on the API side. InvoiceProcess calls it on every exit path, and the
        /// reply is only logged to the console.
        /// </summary>
        public void Logout()
        {
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GibLogOut);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            IRestResponse restSharpResponse = client.Execute(request);
            Console.WriteLine("Logout Process -->" + restSharpResponse.Content);
        }
        /// <summary>
        /// Static and called both at construction and from GetInvoice. The lookup address comes
        /// from the appSettings key "IpSorguAdresi".
        /// </summary>
        public static void WhatsMyIp()
        {
            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["IpSorguAdresi"]);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.GET);
            IRestResponse restSharpResponse = client.Execute(request);

            WhatIsIp whatIsIp = new WhatIsIp();
            try
            {
                if (restSharpResponse.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    whatIsIp = JsonConvert.DeserializeObject<WhatIsIp>(restSharpResponse.Content);
                    if (whatIsIp.Status == "200")
                    {
                        MyConsts.BaseUrl = "http://" + whatIsIp.Ip + "/api/v1/";
                        MyConsts.DownloadUrl = "http://" + whatIsIp.Ip + "/";
                    }
                }
                else
                {
                    // A non-200 lookup or any exception while parsing shows a message and exits
                    // the whole process.
                    MessageBox.Show("Tiko EArşiv Sisteminde Bir Sorun Var.Lütfen Programcınıza Başvurunuz.");
                    Environment.Exit(0);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Tiko EArşiv Sisteminde Bir Sorun Var.Lütfen Programcınıza Başvurunuz.Hata Mesajı:" + ex.Message.ToString());
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// True only when the API answers with Status "200"; the constructor exits the process on
        /// false. Transport or parse errors are not caught here.
        /// </summary>
        public bool GibCheck()
        {
            bool result = false;
            var client = new RestClient(MyConsts.BaseUrl + MyConsts.GibCheck);
            client.Timeout = -1;
            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", MyConsts.ApiKey);

            IRestResponse restSharpResponse = client.Execute(request);

            CommonResponse commonResponse = JsonConvert.DeserializeObject<CommonResponse>(restSharpResponse.Content);
            if (commonResponse.Status == "200")
                result = true;

            return result;
        }
        /// <summary>
        /// Runs the full send-and-sign sequence for the loaded request. Each step's exception is
        /// shown in a dialog and then caught by the following result check, which calls Logout and
        /// returns.
        /// </summary>
        public void InvoiceProcess()
        {
            ResponseModel responseModel = new ResponseModel();
            // The API key must be set from the account token before any call below, because every
            // request reads MyConsts.ApiKey.
            MyConsts.ApiKey = model.Account.Token;

            string message;
            // Blocks a second submission of an invoice already marked as sent in the request file.
            if (model.Invoice.GibGonderildi == 1)
            {
                message = "Bu Fatura Zaten GIB'e Gönderilmiştir.Bir daha gönderemezsiniz.";
                Messages.ShowDialog(message, "Uyarı");
                Logout();
                return;
            }

            string smsCode = "";
            string phoneNumber = "";
            var gibFaturaId = model.Invoice.Id;
            // An existing remote id is reused; only an empty id or "0" creates a new invoice, and
            // a creation that yields "0" or empty stops the run.
            if (string.IsNullOrEmpty(gibFaturaId) || gibFaturaId == "0")
            {
                try
                {
                    gibFaturaId = CreateInvoiceWithRestSharp();
                }
                catch (Exception ex)
                {
                    message = "Fatura Oluşturulurken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                    Messages.ShowDialog(message, "Uyarı");
                }

                if (string.IsNullOrEmpty(gibFaturaId) || gibFaturaId == "0")
                {
                    Logout();
                    return;
                }


            }

            var ettn = model.Invoice.Ettn;



            // A draft is created when there is no ETTN yet, or when an e-archive number is already
            // present.
            bool createDraft = string.IsNullOrEmpty(ettn);
            if (createDraft || !string.IsNullOrEmpty(model.Invoice.GibEArsivNo))
            {
                bool resultCreateGIBDraft = false;
                try
                {
                    resultCreateGIBDraft = CreateGIBDraft(gibFaturaId);
                }
                catch (Exception ex)
                {
                    message = "Fatura Taslağı GIB' te Oluşturulurken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                    Messages.ShowDialog(message, "Uyarı");
                }


                if (!resultCreateGIBDraft)
                {
                    Logout();
                    return;
                }
                else
                {
                    // After a successful draft, a response with code "100" and GibGonderildi "0"
                    // is written at once, so a later failed step leaves a file that records the
                    // remote id as not approved.
                    SendFailedResponse(responseModel, gibFaturaId);
                }

            }
            try
            {

                phoneNumber = GetPhoneNumberForSign(gibFaturaId);
            }
            catch (Exception ex)
            {
                message = "GIB'ten Yetkili GSM Numarası Çekilirken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                Messages.ShowDialog(message, "Uyarı");
            }
            if (string.IsNullOrEmpty(phoneNumber))
            {
                Logout();
                return;
            }

            bool resultSendSms = false;
            try
            {
                resultSendSms = SendSmsForSign(gibFaturaId);
            }
            catch (Exception ex)
            {
                message = "GIB'ten Yetkili GSM Numarasına SMS Gönderilirken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                Messages.ShowDialog(message, "Uyarı");
            }

            if (!resultSendSms)
            {
                Logout();
                return;
            }

            // The code the user types is passed to Sign unchanged.
            smsCode = Prompt.ShowDialog("Lütfen " + phoneNumber + " Numaralı Cep Telefonunuza Gelen Şifreyi Giriniz...", "Fatura İmzalama");

            bool resultSendFaturaImzala = false;
            try
            {
                resultSendFaturaImzala = Sign(gibFaturaId, smsCode);
            }
            catch (Exception ex)
            {
                message = "Fatura GIB'te İmzalanırken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
                Messages.ShowDialog(message, "Uyarı");


            }
            if (!resultSendFaturaImzala)
            {
                Logout();
                return;
            }


            // From here on the invoice counts as signed: the response file gets code "1000" even
            // if the detail query below fails.
            message = "Faturanız Başarıyla Gönderildi ve İmzalandı.";

            GibDetail gibDetail = new GibDetail();
            try
            {
                gibDetail = GetInvoice(gibFaturaId);

                responseModel.SeriNoFaturaNo = gibDetail.BelgeNumarasi;
                // As in GetInvoiceInformation, the Int64 conversion strips leading zeros from the
                // number part.
                responseModel.FaturaNo = Convert.ToInt64(GeneralFunctions.ExtractNumber(gibDetail.BelgeNumarasi)).ToString();
                responseModel.SeriNo = GeneralFunctions.ExtractChar(gibDetail.BelgeNumarasi);
                responseModel.Ettn = gibDetail.Ettn;
            }
            catch (Exception ex)
            {
                message = message + Environment.NewLine + "Fatura Sorgulanırken Bir Hata Oluştu.Hata Mesajı:" + ex.Message.ToString();
            }
            responseModel.GibGonderildi = "1";
            responseModel.EFaturaSonucKod = "1000";
            responseModel.EFaturaSonucKodAciklama = "Onaylandi";


            SaveResponseJsonFile(responseModel);



            // If GetInvoice threw, gibDetail is still the empty instance created above, so these
            // fields print blank.
            message = message + Environment.NewLine + "Fatura Numarası:" + gibDetail.BelgeNumarasi + Environment.NewLine + "ETTN Numarası:" + gibDetail.Ettn + Environment.NewLine + "Durumu:" + gibDetail.OnayDurumu;


            // The email step sits outside any try, so an error here propagates after the response
            // file has already been saved.
            if (SendEmailInvoice(gibFaturaId, model.Invoice.Email))
            {
                message = message + Environment.NewLine + "Faturanız " + model.Invoice.Email + " Adresine Mail Olarak Gönderildi.";
            }
            else
            {
                message = message + Environment.NewLine + "Faturanız mail olarak GÖNDERİLEMEDİ!!!!";
            }

            Messages.ShowDialog(message, "Bilgi");

            Logout();
        }
        /// <summary>
        /// Overwrites the whole file each time, so the last write wins; in InvoiceProcess the
        /// provisional "100" response is replaced by the "1000" one after signing.
        /// </summary>
        public void SaveResponseJsonFile(ResponseModel model)
        {
            string json = JsonConvert.SerializeObject(model);
            System.IO.File.WriteAllText(jsonFileNameResponse, json);
        }
        /// <summary>
        /// Writes an Item to a caller-given path instead of the derived response path.
        /// </summary>
        public void SaveResponseJsonFile(GIBEArsiv.JsonModels.Item model, string pathFileName)
        {
            string json = JsonConvert.SerializeObject(model);
            System.IO.File.WriteAllText(pathFileName, json);
        }
        /// <summary>
        /// Returns false with a message when the taxpayer lookup gives null, and also when the
        /// returned record has no tax office, which is treated as an invalid number.
        /// </summary>
        public bool VergiNoTckNoIsValid(string vergiNo)
        {
            bool result = true;
            string message = "";

            Mukellef mukellef = GetMukellef(vergiNo);

            if (mukellef == null)
            {
                message = "Fatura kesmek istediğiniz müşterinin bilgilerine ulaşılamadı.Lütfen kontrol edip tekrar deneyiniz.";
                System.Windows.Forms.MessageBox.Show(message);
                return false;
            }

            if (string.IsNullOrEmpty(mukellef.VergiDairesi))
            {
                result = false;
                message = "Fatura kesmek istediğiniz müşterinin vergi yada Tc numarası geçerli değil.Lütfen kontrol edip tekrar deneyiniz.";
                System.Windows.Forms.MessageBox.Show(message);
            }

            return result;
        }
        /// <summary>
        /// Records the remote id as not approved with code "100" and GibGonderildi "0".
        /// InvoiceProcess calls it right after the draft is created, before signing.
        /// </summary>
        public void SendFailedResponse(ResponseModel responseModel, string gibEarsivFaturaId)
        {
            responseModel.GibEarsivEfaturaId = gibEarsivFaturaId;
            responseModel.EFaturaSonucKod = "100";
            responseModel.GibGonderildi = "0";
            responseModel.EFaturaSonucKodAciklama = "Onaylanmadı";
            SaveResponseJsonFile(responseModel);
        }
    }
}
