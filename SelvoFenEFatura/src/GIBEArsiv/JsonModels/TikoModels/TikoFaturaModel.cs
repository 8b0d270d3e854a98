using System.Collections.Generic;

namespace SelvoFen.EFatura.GIBEArsiv.JsonModels.TikoModels
{
    /// <summary>
    /// There are no JSON attributes, so the property names are the keys as serialized. Renaming a
    /// property changes the key that is sent.
    /// </summary>
    public class TikoFaturaModel
    {
        /// <summary>
        /// Defaults to "0" rather than null, so a new invoice serializes with id "0".
        /// </summary>
        public string id { get; set; } = "0";

        public string mt_unvan { get; set; }
        public string mt_ad { get; set; }
        public string mt_soyad { get; set; }
        public string mt_vergi_no { get; set; }//: alıcı vergi no
        public string mt_vergi_dairesi { get; set; }//: alıcı vergi dairesi
        public string mt_eposta { get; set; }//: alıcı eposta
        public string mt_gsm { get; set; }
        public string irsaliye_tarihi { get; set; }
        public string irsaliye_no { get; set; }
        public string fatura_tipi { get; set; }
        public string fatura_tarihi { get; set; }
        public string fatura_saati { get; set; }
        public string fatura_notu { get; set; }//: fatura üzerinde aciklama kısmında sunulacak mesaj
        public string fatura_adres { get; set; }//: fatura üzerinde gösterilecek alıcı yada şahısın adres bilgisi
        public string tc_no { get; set; }//: fatura TCKN için basılmak istendiğinde girilir
        public string vkn_no { get; set; }//: fatura VERGİ NO için basılmak istendiğinde girilir
        public string kdvsiz_toplam { get; set; }
        public string iskonto_toplam { get; set; }//: faturaya ilişkin iskonto toplamı
        public string ara_toplam { get; set; }
        /// <summary>
        /// Unlike the other groups, the 0 group has no kdv_toplam field.
        /// </summary>
        public string tutar_toplam0 { get; set; }

        public string tutar_toplam1 { get; set; }
        public string kdv_toplam1 { get; set; }

        public string tutar_toplam8 { get; set; }
        public string kdv_toplam8 { get; set; }

        /// <summary>
        /// 18 is the highest group here; there are no 20 or 10 groups.
        /// </summary>
        public string tutar_toplam18 { get; set; }
        public string kdv_toplam18 { get; set; }

        public string genel_toplam { get; set; }//: faturaya ilişkin toplamlar
        public string vergiCesidi { get; set; }
        public string tevkifataTabiIslemTutar { get; set; }
        public string tevkifataTabiIslemKdv { get; set; }
        public string hesaplananTevkifat { get; set; }


        /// <summary>
        /// Not initialised, so this stays null until set, unlike InvoiceModel.InvoiceLines.
        /// </summary>
        public List<TikoFaturaSatir> satir_table { get; set; }

    }
}
