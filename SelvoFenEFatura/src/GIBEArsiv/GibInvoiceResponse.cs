/*
 * Describes an invoice response: Status, Code and Message strings plus Data, and a GibDetail class
 * of identifier, date, status and html, xml, pdf and zip URL strings.
 */
namespace SelvoFen.EFatura.GIBEArsiv
{
    public class GibInvoiceResponse
    {
        public string Status { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public Data Data { get; set; }
    }
    public class Data
    {
        /// <summary>
        /// Typed object, so this member is not bound to the GibDetail class below and callers must
        /// convert it themselves.
        /// </summary>
        public object GibDetail { get; set; }
    }


    public class GibDetail
    {
        public string uid { get; set; }
        public string Fatura_id { get; set; }
        public string BelgeNumarasi { get; set; }
        public string BelgeTuru { get; set; }
        public string belgeTarihi { get; set; }
        public string OnayDurumu { get; set; }
        public string Ettn { get; set; }
        public string Html_url { get; set; }
        public string Xml_url { get; set; }
        public string Pdf_url { get; set; }
        public string Zip_url { get; set; }
        public string Oid { get; set; }
        public string Gib_tel { get; set; }
    }

}
