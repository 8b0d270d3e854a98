/*
 * Result of an invoice call: ids, result code and text, series and invoice numbers, Ettn, and
 * GibGonderildi held as a string, unlike InvoiceModel's int.
 */
namespace SelvoFen.EFatura.GIBEArsiv.JsonModels
{
    public class ResponseModel
    {
        public string GibEarsivEfaturaId { get; set; }
        public string GibBelgeNumarasi { get; set; }
        public string EFaturaSonucKod { get; set; }
        public string EFaturaSonucKodAciklama { get; set; }
        public string SeriNo { get; set; }
        public string FaturaNo { get; set; }
        public string SeriNoFaturaNo { get; set; }
        public string Ettn { get; set; }
        public string GibGonderildi { get; set; }
    }
}
