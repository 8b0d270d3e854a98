/*
 * Plain data: a flag plus alias, title and tax-number strings, where XmlCreator reads
 * IsInvoiceuser and ReceiverAlias to pick profile and alias.
 */
using SelvoFen.Efatura.Common.EfaturaModels;

namespace SelvoFen.Efatura.Common.Models
{
    public class GibUser
    {
        public bool IsInvoiceuser { get; set; }
        public string ReceiverAlias { get; set; }
        public string SenderAlias { get; set; }
        public string CompanyTitle { get; set; }
        public string VergiNo { get; set; }
    }
}
