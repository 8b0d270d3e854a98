/*
 * One invoice line held as plain settable values: quantity and price, discount, tax base and VAT,
 * and an exemption code with its name. Nothing is computed here, so the amounts agree only if the
 * caller sets them so.
 */
namespace SelvoFen.Efatura.Common.EfaturaModels
{
    public class EfInvoiceLineModel
    {
        public string IslemAdi { get; set; }
        public string Birimi { get; set; }
        public decimal Miktar { get; set; }
        public decimal BirimFiyati { get; set; }
        public decimal AraToplam { get; set; }
        /// <summary>
        /// A percentage: 10 is written as the factor 0.10.
        /// </summary>
        public decimal IskontoOrani { get; set; }
        public decimal IskontoTutari { get; set; }
        public decimal Matrah { get; set; }
        public decimal KdvOrani { get; set; }
        public decimal KdvToplami { get; set; }
        public int IstisnaKodu { get; set; }
        public string IstisnaAdi { get; set; }
    }
}
