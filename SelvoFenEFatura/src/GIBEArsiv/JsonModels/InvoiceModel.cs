/*
 * Describes one invoice header: buyer identity (TcNo or VergiNo with name, address and contacts),
 * overall and per-group totals, dates, bank details, tevkifat and istisna fields, and its lines.
 * Every amount and date is a string, so values pass through unparsed. The constructor gives
 * InvoiceLines an empty list so lines can be added right after construction; RequestModel builds
 * one of these in its own constructor.
 */
using System.Collections.Generic;

namespace SelvoFen.EFatura.GIBEArsiv.JsonModels
{
    public class InvoiceModel
    {
        public InvoiceModel()
        {

            // Without this, InvoiceLines would start null and Add would throw; a setter or
            // deserializer can still replace it with null.
            InvoiceLines = new List<InvoiceLineModel>();
        }
        /// <summary>
        /// An int here, while ResponseModel.GibGonderildi is a string, so moving the value between
        /// them needs a conversion.
        /// </summary>
        public int GibGonderildi { get; set; }
        public string KayitId { get; set; }
        public string UId { get; set; }

        public string Id { get; set; }
        public string GibEArsivNo { get; set; }

        public string TcNo { get; set; }
        public string Ettn { get; set; }

        public string VergiNo { get; set; }
        public string VergiDairesi { get; set; }
        public string Unvan { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string Adres { get; set; }
        public string Email { get; set; }
        public string Gsm { get; set; }

        public string Kategori { get; set; }


        /// <summary>
        /// Invoice-wide totals; nothing in this class derives them from InvoiceLines or from the
        /// suffixed groups below.
        /// </summary>
        public string AraToplam { get; set; }
        public string IskontoToplam { get; set; }
        public string Matrah { get; set; }
        public string KdvToplam { get; set; }


        /// <summary>
        /// Six groups follow, suffixed 0, 1, 8, 18, 20 and 10, each with the same four totals; each
        /// field is set and read on its own.
        /// </summary>
        public string AraToplam0 { get; set; }
        public string IskontoToplam0 { get; set; }
        public string Matrah0 { get; set; }
        public string KdvToplam0 { get; set; }

        public string AraToplam1 { get; set; }
        public string IskontoToplam1 { get; set; }
        public string Matrah1 { get; set; }
        public string KdvToplam1 { get; set; }

        public string AraToplam8 { get; set; }
        public string IskontoToplam8 { get; set; }
        public string Matrah8 { get; set; }
        public string KdvToplam8 { get; set; }

        public string AraToplam18 { get; set; }
        public string IskontoToplam18 { get; set; }
        public string Matrah18 { get; set; }
        public string KdvToplam18 { get; set; }

        public string AraToplam20 { get; set; }
        public string IskontoToplam20 { get; set; }
        public string Matrah20 { get; set; }
        public string KdvToplam20 { get; set; }

        public string AraToplam10 { get; set; }
        public string IskontoToplam10 { get; set; }
        public string Matrah10 { get; set; }
        public string KdvToplam10 { get; set; }


        public string GenelToplam { get; set; }

        public string Aciklama { get; set; }

        public string FaturaTarihi { get; set; }
        public string FaturaSaati { get; set; }
        public string IrsaliyeTarihi { get; set; }
        public string IrsaliyeNo { get; set; }

        public string Iban { get; set; }
        public string Banka { get; set; }

        public string Tevkifat { get; set; }
        public string TevkifatOrani { get; set; }
        public string TevkifatTutari { get; set; }
        public string TevkifatSonrasiKdv { get; set; }
        public string TevkifatAdi { get; set; }
        public string TevkifatOraniString { get; set; }
        public string TevkifatKodu { get; set; }

        public string IstisnaAdi { get; set; }
        public string IstisnaKodu { get; set; }
        public List<InvoiceLineModel> InvoiceLines { get; set; }
    }
}
