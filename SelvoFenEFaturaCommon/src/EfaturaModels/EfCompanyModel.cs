namespace SelvoFen.Efatura.Common.EfaturaModels
{
    /// <summary>
    /// The issuing company. A VergiNo of 10 characters is written as VKN, of 11 as TCKN.
    /// </summary>
    public class EfCompanyModel
    {
        public string VergiNo { get; set; }
        public string VergiDairesi { get; set; }
        public string SirketAdi { get; set; }
        public string MersisNo { get; set; }
        public string TicaretSicilNo { get; set; }
        public string WebSite { get; set; }
        public string Adres { get; set; }
        public string Ilce { get; set; }
        public string Il { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }
        public string Tel3 { get; set; }
        public string Tel4 { get; set; }
        public string Email { get; set; }
    }
}
