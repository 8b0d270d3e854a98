/*
 * Shared connection settings and endpoint names: BaseUrl, DownloadUrl and ApiKey are mutable
 * static fields, and the rest are const action names.
 */
namespace SelvoFen.EFatura.GIBEArsiv
{
    public static class MyConsts
    {
        /// <summary>
        /// Static and not readonly, so any assignment changes the value for every user in the
        /// process; both URLs end with a slash.
        /// </summary>
        public static string BaseUrl = "http://203.0.113.10:1212/api/v1/";
        public static string DownloadUrl = "http://203.0.113.11:3131/";
        public static string ApiKey = "";

        /// <summary>
        /// Const values are copied into calling assemblies at compile time, so changing one needs
        /// those assemblies rebuilt.
        /// </summary>
        public const string GetVkNo = "vkn-getir";
        public const string CreateGIBDraft = "gib-taslak-olustur";
        public const string GibLogOut = "gibLogOut";
        public const string GibCheck = "gibCheck";
        public const string GetInvoiceDetail = "fatura-detay";

        public const string GetUrl = "newDownload";
        public const string GetPhoneNumberForSign = "gib-gsm-getir";

        public const string DeleteInvoice = "fatura-sil";
        public const string GetBirimler = "birimleri-getir";

        public const string SendEmailInvoice = "fatura-mail-gonder";
        public const string GetFaturaLink = "gib_fatura_senkronize";
        public const string CreateInvoice = "yeni-fatura-olustur";
        public const string SendSMSInvoice = "fatura-sms-gonder";
        public const string SendSmsForSign = "gib-imzala-sms";
        public const string DeleteGIBDraft = "gib-taslak-iptal";
        public const string Sign = "gib-taslak-imzala";

    }
}
