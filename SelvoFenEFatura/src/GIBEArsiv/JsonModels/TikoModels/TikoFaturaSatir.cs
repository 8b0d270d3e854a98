/*
 * One invoice line in a snake_case shape: description, quantity, unit, prices, discount, kdv and
 * tevkifat values and sira, all as strings.
 */
namespace SelvoFen.EFatura.GIBEArsiv.JsonModels.TikoModels
{
    public class TikoFaturaSatir
    {
        /// <summary>
        /// Starts as the string "0"; every other field stays null until assigned.
        /// </summary>
        public string id { get; set; } = "0";

        public string aciklama { get; set; }
        public string miktar { get; set; }
        public string birim { get; set; }
        public string birim_fiyat { get; set; }
        /// <summary>
        /// kdvsiz_toplam, ara_toplam and genel_toplam are independent strings; nothing here
        /// computes one from another.
        /// </summary>
        public string kdvsiz_toplam { get; set; }
        public string iskonto_orani { get; set; }
        public string iskonto_tutari { get; set; }
        public string ara_toplam { get; set; }
        public string kdv_orani { get; set; }
        public string kdv_toplam { get; set; }
        public string genel_toplam { get; set; }
        public string sira { get; set; }
        public string fatura_tarihi { get; set; }
        public string fatura_saati { get; set; }
        public string tevkifatKodu { get; set; }
        public string tevkifatOrani { get; set; }
        public string tevkifatTutari { get; set; }
    }
}
