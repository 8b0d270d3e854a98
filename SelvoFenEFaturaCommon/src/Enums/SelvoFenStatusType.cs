namespace SelvoFen.Efatura.Common.Enums
{
    /// <summary>
    /// The numeric values are what the UyumSoft overload of SetStatusses matches raw codes against,
    /// so changing a number changes how incoming codes map. Negative values are failures or unknown
    /// states, and a success/failure pair shares the same magnitude, as with 5000 and -5000.
    /// Members are not in numeric order, so do not rely on declaration order.
    /// EdmGibTaslakOlusturuldu has no case in the UyumSoft mapping, so a raw 20000 there becomes
    /// BilinmeyenDurum.
    /// </summary>
    public enum SelvoFenStatusType
    {
        /// <summary>
        /// Bilinmeyen Durum
        /// </summary>
        [EnumDescription("Bilinmeyen Durum")]
        BilinmeyenDurum = -9999,

        /// <summary>
        /// Beklemede
        /// </summary>
        [EnumDescription("Beklemede")]
        Beklemede = 0,

        /// <summary>
        /// Servis Hatası
        /// </summary>
        [EnumDescription("Servis Hatası")]
        ServisHatasi = -1,

        /// <summary>
        /// Başarısız Gönderim
        /// </summary>
        [EnumDescription("Başarısız Gönderim")]
        BasarisizGonderim = -100,

        /// <summary>
        /// İptal Edildi
        /// </summary>
        [EnumDescription("İptal Edildi")]
        IptalEdildi = 10,

        /// <summary>
        /// Kabul Edildi
        /// </summary>
        [EnumDescription("Kabul Edildi")]
        KabulEdildi = 40,

        /// <summary>
        /// Kuyrukta
        /// </summary>
        [EnumDescription("Kuyrukta")]
        Kuyrukta = 100,

        /// <summary>
        /// İşlemde
        /// </summary>
        [EnumDescription("İşlemde")]
        IslemDevamEdiyor = 200,

        /// <summary>
        /// GİB'e gönderildi
        /// </summary>
        [EnumDescription("GİB’e gönderildi ")]
        GibeGonderildi = 300,

        /// <summary>
        /// Onaylandı
        /// </summary>
        [EnumDescription("Onaylandı")]
        Onaylandi = 1000,

        /// <summary>
        /// Reddedildi
        /// </summary>
        [EnumDescription("Reddedildi")]
        Reddedildi = 1200,

        /// <summary>
        /// Hatalı
        /// </summary>
        [EnumDescription("Hatalı")]
        Hatali = 2000,

        /// <summary>
        /// Başarılı Earsiv Silme
        /// </summary>
        [EnumDescription("Silme İşlemi Başarılı")]
        BasariliEarsivIptal = 1400,

        /// <summary>
        /// Onay Bekliyor
        /// </summary>
        [EnumDescription("Onay Bekliyor")]
        OnayBekliyor = 1100,

        /// <summary>
        /// İade Edildi
        /// </summary>
        [EnumDescription("İade Edildi")]
        IadeEdildi = 1300,

        /// <summary>
        /// Sorgu Başarılı
        /// </summary>
        [EnumDescription("Sorgu Başarılı")]
        SorguBasarili = 5000,

        /// <summary>
        /// Sorgu Başarısız
        /// </summary>
        [EnumDescription("Sorgu Başarısız")]
        SorguBasarisiz = -5000,

        /// <summary>
        /// Red İsteği Başarılı
        /// </summary>
        [EnumDescription("Red İsteği Başarılı")]
        GelenFaturaRedEtmeIstegiBasarili = 9000,

        /// <summary>
        /// Red İsteği Başarısız
        /// </summary>
        [EnumDescription("Red İsteği Başarısız")]
        GelenFaturaRedEtmeIstegiBasarisiz = -9000,

        /// <summary>
        /// Gelen fatura onaylama basarili
        /// </summary>
        [EnumDescription("Onay İsteği Başarılı")]
        GelenFaturaOnaylamaIstegiBasarili = 9001,

        /// <summary>
        /// Gelen fatura onaylama basarisiz
        /// </summary>
        [EnumDescription("Onay İsteği Başarısız")]
        GelenFaturaOnaylamaIstegiBasarisiz = -9001,
        /// <summary>
        /// Edm Gib Taslak olusturuldu
        /// </summary>
        [EnumDescription("Edm Gib Taslak Oluşturuldu")]
        EdmGibTaslakOlusturuldu = 20000
    }
}
