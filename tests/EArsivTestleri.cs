using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SelvoFen.EFatura;
using SelvoFen.EFatura.GIBEArsiv;
using SelvoFen.EFatura.UyumSoft;
using Xunit;

namespace SelvoFen.Tests
{
    [Collection("Dialoglar")]
    public class EArsivTestleri : IClassFixture<EarsivSunucusu>
    {
        private readonly EarsivSunucusu sunucu;

        public EArsivTestleri(EarsivSunucusu sunucu)
        {
            this.sunucu = sunucu;
            sunucu.SatirlariTemizle();
        }

        /// <summary>Runs the program as the host does, typing the given SMS code (or the one the stand-in sent) into its prompt.</summary>
        private DialogYanitlayici Calistir(string istekDosyasi, string smsKodu = null)
        {
            var yanitlayici = new DialogYanitlayici(form =>
                DialogYanitlayici.Onayla(form, smsKodu ?? sunucu.SonSatir("SMS " + EarsivSunucusu.Gsm)?.Split(' ')[2]));
            using (yanitlayici)
                Program.Main(new[] { istekDosyasi });
            return yanitlayici;
        }

        [Fact]
        public void InvoiceProcess_GonderirImzalarMailAtarVeSorgulanir()
        {
            string istek = EarsivSunucusu.IstekYaz("InvoiceProcess", EarsivSunucusu.Fatura());
            var dialoglar = Calistir(istek);

            // The IP lookup's answer drives every later call.
            Assert.Equal($"http://127.0.0.1:{sunucu.Port}/api/v1/", MyConsts.BaseUrl);
            Assert.Equal($"http://127.0.0.1:{sunucu.Port}/", MyConsts.DownloadUrl);
            var yanit = EarsivSunucusu.Yanit(istek);
            Assert.Equal("1000", yanit.EFaturaSonucKod);
            Assert.Equal("GIB", yanit.SeriNo);
            Assert.Matches(@"^GIB\d{13}$", yanit.SeriNoFaturaNo);
            Assert.Equal(yanit.SeriNoFaturaNo, yanit.SeriNo + yanit.FaturaNo);
            Assert.NotEmpty(yanit.Ettn);
            Assert.Equal("1", yanit.GibGonderildi);
            Assert.Equal("MAIL muhasebe@ayyildiz.example " + yanit.SeriNoFaturaNo, sunucu.SonSatir("MAIL"));
            Assert.Contains("muhasebe@ayyildiz.example Adresine Mail Olarak Gönderildi", dialoglar.Metinler.Last());

            var fatura = EarsivSunucusu.Fatura();
            fatura.Id = yanit.GibEarsivEfaturaId;
            string sorgu = EarsivSunucusu.IstekYaz("GetInvoiceInformation", fatura);
            Calistir(sorgu);
            var sorguYaniti = EarsivSunucusu.Yanit(sorgu);
            Assert.Equal("1000", sorguYaniti.EFaturaSonucKod);
            Assert.Equal(yanit.Ettn, sorguYaniti.Ettn);
        }

        [Fact]
        public void InvoiceProcess_YanlisSmsKoduylaOnaylanmazSorgulanirVeTaslakIptalEdilir()
        {
            string istek = EarsivSunucusu.IstekYaz("InvoiceProcess", EarsivSunucusu.Fatura());
            Calistir(istek, "000000");

            var yanit = EarsivSunucusu.Yanit(istek);
            Assert.Equal("100", yanit.EFaturaSonucKod);
            Assert.Equal("Onaylanmadı", yanit.EFaturaSonucKodAciklama);

            var fatura = EarsivSunucusu.Fatura();
            fatura.Id = yanit.GibEarsivEfaturaId;
            string sorgu = EarsivSunucusu.IstekYaz("GetInvoiceInformation", fatura);
            Calistir(sorgu);
            Assert.Equal("-1", EarsivSunucusu.Yanit(sorgu).EFaturaSonucKod);
            Assert.Equal("Onaylanmadı", EarsivSunucusu.Yanit(sorgu).EFaturaSonucKodAciklama);

            string iptal = EarsivSunucusu.IstekYaz("DeleteGIBDraft", fatura);
            var dialoglar = Calistir(iptal);
            Assert.Equal("-1", EarsivSunucusu.Yanit(iptal).EFaturaSonucKod);
            Assert.Equal("Silinmiş", EarsivSunucusu.Yanit(iptal).EFaturaSonucKodAciklama);
            Assert.Contains("Faturanız Başarıyla İptal Edildi.", dialoglar.Metinler.Single());
        }

        [Fact]
        public void InvoiceProcess_GibeGonderilmisFaturayiUyarirVeGondermez()
        {
            var fatura = EarsivSunucusu.Fatura();
            fatura.GibGonderildi = 1;
            string istek = EarsivSunucusu.IstekYaz("InvoiceProcess", fatura);
            var dialoglar = Calistir(istek);

            Assert.Contains("Bu Fatura Zaten GIB'e Gönderilmiştir.", dialoglar.Metinler.Single());
            Assert.Null(EarsivSunucusu.Yanit(istek));
            Assert.Null(sunucu.SonSatir("SMS"));
        }

        [Fact]
        public void UyumSoft_MesajTurleriXmlSerializerIleOkunurYazilir()
        {
            var istek = new QueueInvoiceNotificationRequest { DocumentId = "ETTN-1", Mailing = new[] { new MailingInformation() } };
            var yazici = new StringWriter();
            new XmlSerializer(typeof(QueueInvoiceNotificationRequest)).Serialize(yazici, istek);
            var okunan = (QueueInvoiceNotificationRequest)new XmlSerializer(typeof(QueueInvoiceNotificationRequest)).Deserialize(new StringReader(yazici.ToString()));
            Assert.Equal("ETTN-1", okunan.DocumentId);
            Assert.Single(okunan.Mailing);

            string xml = "<Response xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:q=\"http://tempuri.org/\" xsi:type=\"q:DateResponse\" IsSucceded=\"true\" Value=\"2026-12-14T10:30:00\" />";
            var yanit = new XmlSerializer(typeof(Response)).Deserialize(new StringReader(xml));
            var tarih = Assert.IsType<DateResponse>(yanit);
            Assert.True(tarih.IsSucceded);
            Assert.Equal(2026, tarih.Value.Year);
        }
    }
}
