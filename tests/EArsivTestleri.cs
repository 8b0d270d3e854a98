/*
 * End-to-end tests that run Program.Main the way the host does, against the local e-archive server
 * script. Each test writes a request JSON into a fresh temporary folder and answers the dialogs
 * through DialogYanitlayici. It then checks the response JSON written beside the request and the
 * server's output lines. Follow-up actions reuse identifiers from an earlier response through
 * Kayitli, so most tests send an invoice first. The last two tests call library code directly:
 * CreateInvoiceWithHttp and the XML message types.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using SelvoFen.EFatura;
using SelvoFen.EFatura.GIBEArsiv;
using SelvoFen.EFatura.GIBEArsiv.JsonModels;
using SelvoFen.EFatura.UyumSoft;
using Xunit;

namespace SelvoFen.Tests
{
    [Collection("Dialoglar")]
    public class EArsivTestleri : IClassFixture<EarsivSunucusu>
    {
        private readonly EarsivSunucusu sunucu;

        /// <summary>
        /// xUnit builds a new instance for every test while the server fixture is shared by the
        /// class, so clearing here stops one test from finding another test's output lines.
        /// </summary>
        public EArsivTestleri(EarsivSunucusu sunucu)
        {
            this.sunucu = sunucu;
            sunucu.SatirlariTemizle();
        }

        /// <summary>Runs the program as the host does, typing the given SMS code (or the one the stand-in sent) into its prompt.</summary>
        private DialogYanitlayici Calistir(string istekDosyasi, string smsKodu = null)
        {
            // With no code given, the callback takes the newest line starting "SMS " plus Gsm and
            // uses its third space-separated word. SonSatir gives up after about five seconds with
            // null, and the prompt then receives null.
            var yanitlayici = new DialogYanitlayici(form =>
                DialogYanitlayici.Onayla(form, smsKodu ?? sunucu.SonSatir("SMS " + EarsivSunucusu.Gsm)?.Split(' ')[2]));
            using (yanitlayici)
                Program.Main(new[] { istekDosyasi });
            // Returned after disposal so callers can still read Metinler, the texts the dialogs
            // showed.
            return yanitlayici;
        }

        /// <summary>Runs the program and returns what it printed.</summary>
        private string Yazdirilan(string istekDosyasi)
        {
            var onceki = Console.Out;
            var cikti = new StringWriter();
            Console.SetOut(cikti);
            // Console.Out is restored in finally, so a failing run does not leave later tests
            // writing into this buffer.
            try { Calistir(istekDosyasi); }
            finally { Console.SetOut(onceki); }
            return cikti.ToString();
        }

        /// <summary>Sends an invoice through the program and returns its response; a wrong SMS code leaves it unsigned.</summary>
        private ResponseModel Gonder(string smsKodu = null)
        {
            string istek = EarsivSunucusu.IstekYaz("InvoiceProcess", EarsivSunucusu.Fatura());
            Calistir(istek, smsKodu);
            return EarsivSunucusu.Yanit(istek);
        }

        /// <summary>
        /// Rebuilds the standard invoice with the identifiers a response assigned, as the host
        /// would for a follow-up action. Id comes from GibEarsivEfaturaId, and GibEArsivNo comes
        /// from SeriNoFaturaNo.
        /// </summary>
        private static InvoiceModel Kayitli(ResponseModel yanit)
        {
            var fatura = EarsivSunucusu.Fatura();
            fatura.Id = yanit.GibEarsivEfaturaId;
            fatura.Ettn = yanit.Ettn;
            fatura.GibEArsivNo = yanit.SeriNoFaturaNo;
            return fatura;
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
            // The full number is the three-letter series followed by the thirteen-digit invoice
            // number.
            Assert.Equal(yanit.SeriNoFaturaNo, yanit.SeriNo + yanit.FaturaNo);
            Assert.NotEmpty(yanit.Ettn);
            Assert.Equal("1", yanit.GibGonderildi);
            Assert.Equal("MAIL muhasebe@ayyildiz.example " + yanit.SeriNoFaturaNo, sunucu.SonSatir("MAIL"));
            // The last dialog shown is the one reporting the mail.
            Assert.Contains("muhasebe@ayyildiz.example Adresine Mail Olarak Gönderildi", dialoglar.Metinler.Last());

            string sorgu = EarsivSunucusu.IstekYaz("GetInvoiceInformation", Kayitli(yanit));
            Calistir(sorgu);
            var sorguYaniti = EarsivSunucusu.Yanit(sorgu);
            Assert.Equal("1000", sorguYaniti.EFaturaSonucKod);
            Assert.Equal(yanit.Ettn, sorguYaniti.Ettn);

            // A query that fails leaves the saved response as it was.
            var bilinmeyen = Kayitli(yanit);
            bilinmeyen.Id = "999999";
            string hataliSorgu = EarsivSunucusu.IstekYaz("GetInvoiceInformation", bilinmeyen);
            // Copying the good response to the failing request's response path gives the failing
            // run an existing file. The assertion below shows that the run left it unchanged
            // rather than overwriting it.
            File.Copy(sorgu.Replace("request", "response"), hataliSorgu.Replace("request", "response"));
            Assert.Contains("Fatura Sorgulanırken Bir Hata Oluştu", Calistir(hataliSorgu).Metinler.Single());
            Assert.Equal("1000", EarsivSunucusu.Yanit(hataliSorgu).EFaturaSonucKod);
        }

        [Fact]
        public void InvoiceProcess_YanlisSmsKoduylaOnaylanmazSorgulanirVeTaslakIptalEdilir()
        {
            // A code that differs from the one the server sent leaves the invoice unsigned, yet
            // the response still carries the identifiers that later actions need.
            var yanit = Gonder("000000");
            Assert.Equal("100", yanit.EFaturaSonucKod);
            Assert.Equal("Onaylanmadı", yanit.EFaturaSonucKodAciklama);

            string sorgu = EarsivSunucusu.IstekYaz("GetInvoiceInformation", Kayitli(yanit));
            Calistir(sorgu);
            // Once signing has failed, a query records -1 with the same text, and cancelling the
            // draft records -1 with Silinmiş.
            Assert.Equal("-1", EarsivSunucusu.Yanit(sorgu).EFaturaSonucKod);
            Assert.Equal("Onaylanmadı", EarsivSunucusu.Yanit(sorgu).EFaturaSonucKodAciklama);

            string iptal = EarsivSunucusu.IstekYaz("DeleteGIBDraft", Kayitli(yanit));
            var dialoglar = Calistir(iptal);
            Assert.Equal("-1", EarsivSunucusu.Yanit(iptal).EFaturaSonucKod);
            Assert.Equal("Silinmiş", EarsivSunucusu.Yanit(iptal).EFaturaSonucKodAciklama);
            Assert.Contains("Faturanız Başarıyla İptal Edildi.", dialoglar.Metinler.Single());
        }

        [Fact]
        public void InvoiceProcess_GibeGonderilmisFaturayiUyarirVeGondermez()
        {
            var fatura = EarsivSunucusu.Fatura();
            // With GibGonderildi set to 1, InvoiceProcess stops at a warning: no response file
            // appears and the server never logs a FATURA line. SonSatir waits its full five
            // seconds before returning null.
            fatura.GibGonderildi = 1;
            string istek = EarsivSunucusu.IstekYaz("InvoiceProcess", fatura);
            var dialoglar = Calistir(istek);

            Assert.Contains("Bu Fatura Zaten GIB'e Gönderilmiştir.", dialoglar.Metinler.Single());
            Assert.Null(EarsivSunucusu.Yanit(istek));
            Assert.Null(sunucu.SonSatir("FATURA"));
        }

        [Fact]
        public void SaveAsAndShow_PdfVeZipEbelgeKlasorunePaketNumarasiylaIner()
        {
            var yanit = Gonder();
            // Downloads land in an Ebelge folder one level above the test binaries, named by
            // SeriNoFaturaNo plus the document's extension. CreateDirectory has no effect if the
            // folder exists.
            string ebelge = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Ebelge"));
            Directory.CreateDirectory(ebelge);
            Calistir(EarsivSunucusu.IstekYaz("Pdf", Kayitli(yanit)));
            Calistir(EarsivSunucusu.IstekYaz("Zip", Kayitli(yanit)));

            string pdf = File.ReadAllText(Path.Combine(ebelge, yanit.SeriNoFaturaNo + ".pdf"));
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("(Fatura Numarasi: " + yanit.SeriNoFaturaNo + ")", pdf);
            // The archive must hold exactly one entry, since Single throws otherwise, and that
            // entry's XML carries the Ettn and the line's name.
            using (var zip = ZipFile.OpenRead(Path.Combine(ebelge, yanit.SeriNoFaturaNo + ".zip")))
            using (var okuyucu = new StreamReader(zip.Entries.Single().Open()))
            {
                string xml = okuyucu.ReadToEnd();
                Assert.Contains("<Ettn>" + yanit.Ettn + "</Ettn>", xml);
                Assert.Contains("<Aciklama>Danışmanlık</Aciklama>", xml);
            }
        }

        [Fact]
        public void SendEmailVeSmsInvoice_ImzaliFaturaMailVeLinkOlarakGider()
        {
            var yanit = Gonder();
            // InvoiceProcess has already mailed once, so after clearing, the MAIL line found here
            // can only come from SendEmailInvoice.
            sunucu.SatirlariTemizle();
            Calistir(EarsivSunucusu.IstekYaz("SendEmailInvoice", Kayitli(yanit)));
            Assert.Equal("MAIL muhasebe@ayyildiz.example " + yanit.SeriNoFaturaNo, sunucu.SonSatir("MAIL"));

            Calistir(EarsivSunucusu.IstekYaz("SendSMSInvoice", Kayitli(yanit)));
            // The SMS carries a link built from the download address, "faturalar/downloaded/", the
            // Ettn and "_f.pdf". The prefix selects the buyer's number rather than the
            // signing-code line sent to Gsm.
            Assert.Equal($"SMS 05321234567 http://127.0.0.1:{sunucu.Port}/faturalar/downloaded/{yanit.Ettn}_f.pdf", sunucu.SonSatir("SMS 0532"));
        }

        [Fact]
        public void VergiNoTckNoIsValid_ListedeOlmayanNumaraUyarilir()
        {
            var fatura = EarsivSunucusu.Fatura();
            // A valid number opens no dialog, so Metinler stays empty.
            Assert.Empty(Calistir(EarsivSunucusu.IstekYaz("VergiNoTckNoIsValid", fatura)).Metinler);

            fatura.VergiNo = "9999999999";
            var dialoglar = Calistir(EarsivSunucusu.IstekYaz("VergiNoTckNoIsValid", fatura));
            Assert.Contains("vergi yada Tc numarası geçerli değil", dialoglar.Metinler.Single());
        }

        [Fact]
        public void DeleteInvoice_ImzasizFaturayiSiler()
        {
            string istek = EarsivSunucusu.IstekYaz("DeleteInvoice", Kayitli(Gonder("000000")));
            // Both runs use the same request against the same server, so the first deletes the
            // unsigned invoice and the second finds nothing.
            Assert.Contains("Fatura silindi", Yazdirilan(istek));
            Assert.Contains("Fatura bulunamadı", Yazdirilan(istek));
        }

        [Fact]
        public void GetBirimler_BirimleriYazdirir()
        {
            string cikti = Yazdirilan(EarsivSunucusu.IstekYaz("GetBirimler", EarsivSunucusu.Fatura()));
            Assert.Contains("GetBirimler--->", cikti);
            // The program prints a marker and then the unit list as JSON text, where Saat maps to
            // HUR.
            Assert.Contains("{\"Birim\": \"Saat\", \"Kod\": \"HUR\"}", cikti);
        }

        [Fact]
        public void CreateInvoiceWithHttp_TevkifatAlanlariylaSaklanir()
        {
            var fatura = EarsivSunucusu.Fatura();
            fatura.Kategori = "TEVKIFAT";
            fatura.TevkifatTutari = "90.00";
            // No Main runs here, so the API key is set by hand, as Main does before constructing
            // the service.
            MyConsts.ApiKey = EarsivSunucusu.Anahtar;
            string id = new EarsivService(EarsivSunucusu.IstekYaz("", fatura)).CreateInvoiceWithHttp();

            // The server logs "FATURA <id> <json>". The trailing space in the prefix stops id 12
            // from matching a line for 123, and the text after the prefix is parsed as the stored
            // record.
            var kayit = JObject.Parse(sunucu.SonSatir($"FATURA {id} ").Substring($"FATURA {id} ".Length));
            Assert.Equal("TEVKIFAT", (string)kayit["fatura_tipi"]);
            Assert.Equal("V9015", (string)kayit["vergiCesidi"]);
            // From the line's 1000.00 base and its 180.00 VAT, the record stores both amounts
            // together with the entered 90.00 withholding unchanged.
            Assert.Equal("1000.00", (string)kayit["tevkifataTabiIslemTutar"]);
            Assert.Equal("180.00", (string)kayit["tevkifataTabiIslemKdv"]);
            Assert.Equal("90.00", (string)kayit["hesaplananTevkifat"]);
            Assert.Equal("HUR", (string)kayit["satir_table"][0]["birim"]);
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

            // The xsi:type attribute selects the subtype. Deserializing as Response yields
            // DateResponse because Response lists its subtypes for the serializer.
            string xml = "<Response xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:q=\"http://tempuri.org/\" xsi:type=\"q:DateResponse\" IsSucceded=\"true\" Value=\"2026-12-14T10:30:00\" />";
            var yanit = new XmlSerializer(typeof(Response)).Deserialize(new StringReader(xml));
            var tarih = Assert.IsType<DateResponse>(yanit);
            Assert.True(tarih.IsSucceded);
            Assert.Equal(2026, tarih.Value.Year);
        }
    }
}
