/*
 * Describes one invoice line: identifiers, quantity, unit price, discount, Kdv and tevkifat
 * values, all held as strings, so no parsing, rounding or culture formatting happens here.
 */
namespace SelvoFen.EFatura.GIBEArsiv.JsonModels
{
    public class InvoiceLineModel
    {


        public string KayitId { get; set; }
        public string UId { get; set; }
        public string Id { get; set; }

        public string IslemAdi { get; set; }
        /// <summary>
        /// Miktar, BirimFiyati and the totals below are plain strings, and nothing here checks that
        /// AraToplam, Matrah, KdvToplami or GenelToplam agree, so whoever fills them must compute
        /// them consistently.
        /// </summary>
        public string Miktar { get; set; }
        public string Birimi { get; set; }
        public string BirimFiyati { get; set; }
        public string AraToplam { get; set; }
        public string IskontoOrani { get; set; }
        public string IskontoTutari { get; set; }
        public string Matrah { get; set; }
        public string KdvOrani { get; set; }
        public string KdvToplami { get; set; }
        public string GenelToplam { get; set; }
        public string SiraNo { get; set; }

        public string FaturaTarihi { get; set; }
        public string FaturaSaati { get; set; }
        public string TevkifatOrani { get; set; }
        public string TevkifatTutari { get; set; }
        public string TevkifatSonrasiKdv { get; set; }
        public string TevkifatAdi { get; set; }
        public string TevkifatOraniString { get; set; }
        public string TevkifatKodu { get; set; }
    }
}
