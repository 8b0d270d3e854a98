/*
 * One invoice as plain settable values, with its lines in a list. It holds numbering, date and
 * type, buyer identity and address, public-sector collection and payee data, payment terms,
 * totals, per-rate bases with their VAT, exemption data and withholding data. Nothing is derived
 * here: totals, per-rate pairs and line sums are only as consistent as the code that fills them.
 */
using System;
using System.Collections.Generic;

namespace SelvoFen.Efatura.Common.EfaturaModels
{
    public class EfInvoiceModel
    {
        /// <summary>
        /// A new invoice starts with an empty line list.
        /// </summary>
        public EfInvoiceModel()
        {
            // The list starts non-null so callers can Add lines at once; the public setter can
            // still replace it, including with null.
            EfInvoiceLines = new List<EfInvoiceLineModel>();
        }

        public string SerinoFaturano { get; set; }
        public DateTime FaturaTarihi { get; set; }
        public string FaturaSaati { get; set; }
        /// <summary>
        /// The InvoiceTypeCode, such as SATIS or TEVKIFAT.
        /// </summary>
        public string EfaturaTuru { get; set; }
        public string EfaturaProfili { get; set; }

        public string VergiNo { get; set; }
        public string VergiDairesi { get; set; }
        public string Cari { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string Adres { get; set; }
        public string Ilce { get; set; }
        public string Il { get; set; }
        public string Tel1 { get; set; }

        /// <summary>
        /// 1 for a public-sector invoice.
        /// </summary>
        public int KamuFaturasi { get; set; }
        public string TahsilatVknForBuyerCustomer { get; set; }
        public string TahsilatCustomerName { get; set; }
        public string TahsilatCustomerAdres { get; set; }
        public string TahsilatCustomerIlce { get; set; }
        public string TahsilatCustomerIl { get; set; }
        public string TahsilatCustomerVergiDairesi { get; set; }
        public string IbanForKamu { get; set; }
        public string PmNoteForPayeeFinancialAccount { get; set; }

        /// <summary>
        /// Nullable so an invoice can carry no due date, whereas an unset FaturaTarihi reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? VadeTarihi { get; set; }
        public string Iban { get; set; }
        public string OdemeSekliKod { get; set; }

        public decimal AraToplam { get; set; }
        public decimal IskontoToplam { get; set; }
        public decimal Matrah { get; set; }
        public decimal KdvToplam { get; set; }
        public decimal GenelToplam { get; set; }

        /// <summary>
        /// Each numbered suffix pairs a Matrah with its KdvToplam; a rate without a pair here has
        /// no place in this model.
        /// </summary>
        public decimal Matrah0 { get; set; }
        public decimal KdvToplam0 { get; set; }
        public decimal Matrah1 { get; set; }
        public decimal KdvToplam1 { get; set; }
        public decimal Matrah8 { get; set; }
        public decimal KdvToplam8 { get; set; }
        public decimal Matrah18 { get; set; }
        public decimal KdvToplam18 { get; set; }

        public int IstisnaKodu { get; set; }
        public string IstisnaAdi { get; set; }

        /// <summary>
        /// The two amounts are nullable so an invoice without withholding can leave them unset,
        /// while the rate, name and code stay text.
        /// </summary>
        public decimal? TevkifatTutari { get; set; }
        public decimal? TevkifatSonrasiKdv { get; set; }
        public string TevkifatOrani { get; set; }
        public string TevkifatAdi { get; set; }
        public string TevkifatKodu { get; set; }

        public List<EfInvoiceLineModel> EfInvoiceLines { get; set; }
    }
}
