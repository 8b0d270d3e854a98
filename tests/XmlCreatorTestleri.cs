/*
 * Tests how XmlCreator and XmlCreatorYedek turn an EfRequestModel into UBL invoice XML. Fatura
 * builds a consistent baseline: one service line at 10 × 100 = 1000, 18% VAT of 180 and a total of
 * 1180. Each test changes that baseline, then either calls Olustur or calls XmlCreatorYedek
 * directly. Olustur generates with the third argument true and a given GibUser, checks that the
 * returned text matches the written file, and parses it. Assertions find elements by UBL namespace
 * and check profile selection, withholding, exemption subtotals, public-sector buyer and payment
 * blocks, escaping of free text, and sibling order through Sira.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SelvoFen.Efatura.Common.EfaturaModels;
using SelvoFen.Efatura.Common.Models;
using SelvoFen.Efatura.Common.XMLProcess;
using Xunit;

namespace SelvoFen.Tests
{
    public class XmlCreatorTestleri
    {
        /// <summary>
        /// UBL elements are matched by namespace plus local name, so a bare name would find
        /// nothing.
        /// </summary>
        private static readonly XNamespace cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
        private static readonly XNamespace cac = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
        /// <summary>
        /// xUnit makes a new instance per test, so each test writes to its own temp file.
        /// </summary>
        private readonly string dosya = Path.GetTempFileName();

        private static EfRequestModel Fatura()
        {
            var model = new EfRequestModel();
            // The company's tax number, which the non-live Yedek test expects to be replaced.
            model.EfCompany.VergiNo = "1234567890";
            model.EfCompany.SirketAdi = "Selvo A.Ş.";
            var f = model.EfInvoice;
            f.SerinoFaturano = "SLV2026000000001";
            f.FaturaTarihi = new DateTime(2026, 12, 14);
            f.FaturaSaati = "10:30:00";
            f.EfaturaTuru = "SATIS";
            f.EfaturaProfili = "TEMELFATURA";
            // An eleven-digit customer number; the e-archive test expects its ID to carry schemeID
            // TCKN.
            f.VergiNo = "10000000146";
            f.Cari = "Ali Veli Can";
            // The chained assignment sets all three to 1000; 18% of that gives 180, and 1000 + 180
            // gives 1180.
            f.Matrah = f.AraToplam = f.Matrah18 = 1000m;
            f.KdvToplam = f.KdvToplam18 = 180m;
            f.GenelToplam = 1180m;
            // 10 × 100 = 1000, with 18% giving 180, so the line matches the header totals; the
            // unit "Saat" is expected to come out as unitCode HUR.
            f.EfInvoiceLines.Add(new EfInvoiceLineModel { IslemAdi = "Danışmanlık", Birimi = "Saat", Miktar = 10, BirimFiyati = 100, AraToplam = 1000, Matrah = 1000, KdvOrani = 18, KdvToplami = 180 });
            return model;
        }

        /// <summary>The names of the root's children, kept in document order, that are among the given ones.</summary>
        private static string[] Sira(XDocument doc, params string[] adlar)
        {
            // Order comes from the document, not from adlar, and absent names simply drop out, so
            // comparing to an expected array checks both presence and order.
            return doc.Root.Elements().Select(e => e.Name.LocalName).Where(adlar.Contains).ToArray();
        }

        private XDocument Olustur(EfRequestModel model, GibUser kullanici)
        {
            // The test names call the boolean argument the live flag; here it is always true.
            string metin = new XmlCreator().GetEdmXmlDocument(model, dosya, true, kullanici);
            Assert.Equal(metin, File.ReadAllText(dosya));
            return XDocument.Parse(metin);
        }

        [Fact]
        public void Profil_FaturaKullanicisinaAliasliTemelDigerineEarsiv()
        {
            // A non-invoice user is expected to get EARSIVFATURA in place of the model's
            // TEMELFATURA, with no receiverAlias, and a note giving the 1180 total in words.
            var earsiv = Olustur(Fatura(), new GibUser { IsInvoiceuser = false, ReceiverAlias = "urn:mail:pk@x" });
            Assert.Equal("EARSIVFATURA", earsiv.Root.Element(cbc + "ProfileID").Value);
            Assert.Null(earsiv.Root.Element(cbc + "receiverAlias"));
            Assert.Equal("Yazı ile: # BinYüzSeksen TL#", earsiv.Root.Element(cbc + "Note").Value);
            Assert.Equal("TCKN", earsiv.Descendants(cac + "AccountingCustomerParty").Descendants(cbc + "ID").Single().Attribute("schemeID").Value);
            Assert.Equal("HUR", earsiv.Descendants(cbc + "InvoicedQuantity").Single().Attribute("unitCode").Value);

            // An invoice user keeps the model's profile, and the alias is written as
            // receiverAlias.
            var efatura = Olustur(Fatura(), new GibUser { IsInvoiceuser = true, ReceiverAlias = "urn:mail:pk@x" });
            Assert.Equal("TEMELFATURA", efatura.Root.Element(cbc + "ProfileID").Value);
            Assert.Equal("urn:mail:pk@x", efatura.Root.Element(cbc + "receiverAlias").Value);
        }

        [Fact]
        public void Tevkifat_StopajBlokuVeVergilerDahilTutar()
        {
            var model = Fatura();
            model.EfInvoice.EfaturaTuru = "TEVKIFAT";
            // A withholding of 90 is 50% of the 180 VAT, so the payable amount is 1180 − 90 =
            // 1090, while TaxInclusiveAmount stays 1180.
            model.EfInvoice.GenelToplam = 1090m;
            model.EfInvoice.TevkifatTutari = 90m;
            model.EfInvoice.TevkifatSonrasiKdv = 180m;
            model.EfInvoice.TevkifatOrani = "50";
            model.EfInvoice.TevkifatKodu = "602";

            var doc = Olustur(model, new GibUser());
            var stopaj = doc.Root.Element(cac + "WithholdingTaxTotal");
            // Amounts are expected with two decimals and a dot separator.
            Assert.Equal("90.00", stopaj.Element(cbc + "TaxAmount").Value);
            Assert.Equal("602", stopaj.Descendants(cbc + "TaxTypeCode").Single().Value);
            var toplam = doc.Root.Element(cac + "LegalMonetaryTotal");
            Assert.Equal("1180.00", toplam.Element(cbc + "TaxInclusiveAmount").Value);
            Assert.Equal("1090.00", toplam.Element(cbc + "PayableAmount").Value);
        }

        [Fact]
        public void SifirKdv_AltToplamIstisnasiyla()
        {
            var model = Fatura();
            // A zero-rated base with an exemption code is expected to add a second subtotal at 0%,
            // after the 18% one and with sequence number 2.
            model.EfInvoice.Matrah0 = 500m;
            model.EfInvoice.IstisnaKodu = 301;
            model.EfInvoice.IstisnaAdi = "11/1-a Mal ihracatı";

            var altToplamlar = Olustur(model, new GibUser()).Root.Element(cac + "TaxTotal").Elements(cac + "TaxSubtotal").ToList();
            Assert.Equal(new[] { "18", "0" }, altToplamlar.Select(a => a.Element(cbc + "Percent").Value));
            Assert.Equal("2", altToplamlar[1].Element(cbc + "CalculationSequenceNumeric").Value);
            Assert.Equal("301", altToplamlar[1].Descendants(cbc + "TaxExemptionReasonCode").Single().Value);
        }

        [Fact]
        public void KamuFaturasi_AliciVeOdemeBloklari()
        {
            var model = Fatura();
            // Setting this to 1 is expected to add BuyerCustomerParty from the collection fields
            // and to take the account from IbanForKamu.
            model.EfInvoice.KamuFaturasi = 1;
            model.EfInvoice.TahsilatVknForBuyerCustomer = "9990000001";
            model.EfInvoice.TahsilatCustomerVergiDairesi = "Çankaya";
            model.EfInvoice.OdemeSekliKod = "42";
            model.EfInvoice.IbanForKamu = "TR000000000000000000000001";
            model.EfInvoice.VadeTarihi = new DateTime(2027, 1, 14);

            var doc = Olustur(model, new GibUser());
            var alici = doc.Root.Element(cac + "BuyerCustomerParty");
            Assert.Equal("9990000001", alici.Descendants(cbc + "ID").Single().Value);
            Assert.Equal("Çankaya", alici.Element(cac + "Party").Element(cac + "PartyTaxScheme").Element(cac + "TaxScheme").Element(cbc + "Name").Value);
            var odeme = doc.Root.Element(cac + "PaymentMeans");
            // PaymentMeans must hold exactly the code and then the account, in that order.
            Assert.Equal(new[] { cbc + "PaymentMeansCode", cac + "PayeeFinancialAccount" }, odeme.Elements().Select(e => e.Name));
            Assert.Equal("TR000000000000000000000001", odeme.Element(cac + "PayeeFinancialAccount").Element(cbc + "ID").Value);
            Assert.Equal("42", odeme.Element(cbc + "PaymentMeansCode").Value);
            Assert.Equal(new[] { "AccountingSupplierParty", "AccountingCustomerParty", "BuyerCustomerParty", "PaymentMeans", "PaymentTerms", "AllowanceCharge" },
                Sira(doc, "AccountingSupplierParty", "AccountingCustomerParty", "BuyerCustomerParty", "PaymentMeans", "PaymentTerms", "AllowanceCharge"));
        }

        [Fact]
        public void OdemeHesabiVeTelefon_IbanYazilirTekTelefon()
        {
            var model = Fatura();
            model.EfInvoice.OdemeSekliKod = "42";
            // Outside the public-sector case, the account comes from Iban; of the two phones, only
            // Tel1 is expected, once.
            model.EfInvoice.Iban = "TR000000000000000000000002";
            model.EfCompany.Tel1 = "02160000000";
            model.EfCompany.Tel2 = "02160000001";

            var doc = Olustur(model, new GibUser());
            Assert.Equal("TR000000000000000000000002", doc.Root.Element(cac + "PaymentMeans").Element(cac + "PayeeFinancialAccount").Element(cbc + "ID").Value);
            Assert.Equal("02160000000", doc.Descendants(cac + "Contact").Elements(cbc + "Telephone").Single().Value);
        }

        [Fact]
        public void SerbestMetin_AmpersandIleIyiBicimli()
        {
            var model = Fatura();
            // Ampersand, angle brackets and quotes in free text; a successful parse proves the
            // output is well-formed, and Value returns the unescaped text.
            model.EfInvoice.Cari = "Ay & Yıldız <Ltd>";
            model.EfInvoice.EfInvoiceLines[0].IslemAdi = "Kurulum & \"bakım\"";

            var doc = Olustur(model, new GibUser());
            Assert.Equal("Ay & Yıldız <Ltd>", doc.Descendants(cac + "AccountingCustomerParty").Descendants(cbc + "Name").First().Value);
            Assert.Equal("Kurulum & \"bakım\"", doc.Descendants(cac + "Item").Elements(cbc + "Name").Single().Value);
        }

        [Fact]
        public void Yedek_CanliDegilkenSabitTestKimlikleri()
        {
            // Non-live with no user: the fixed identifiers and sender alias are expected in place
            // of the company's own number.
            string metin = new XmlCreatorYedek().GetEdmXmlDocument(Fatura(), dosya, false, null);

            var doc = XDocument.Parse(metin);
            var kimlikler = doc.Descendants(cac + "PartyIdentification").Select(p => p.Element(cbc + "ID")?.Value).ToList();
            Assert.Contains("3230512384", kimlikler);
            Assert.Contains("1111111111", kimlikler);
            Assert.DoesNotContain("1234567890", kimlikler);
            Assert.Equal("urn:mail:defaultgb@edmbilisim.com.tr", doc.Root.Element(cbc + "senderAlias").Value);
        }

        [Fact]
        public void Yedek_CanliGibKullanicisiylaSaticiAdiTekTelefonVeOdemeSirasi()
        {
            var model = Fatura();
            model.EfCompany.Tel1 = "02160000000";
            model.EfCompany.Tel2 = "02160000001";
            model.EfInvoice.OdemeSekliKod = "42";
            model.EfInvoice.VadeTarihi = new DateTime(2027, 1, 14);

            // CompanyTitle equals the customer name, yet the supplier name is expected to come
            // from SirketAdi; unlike Olustur, the written file is not compared here.
            var doc = XDocument.Parse(new XmlCreatorYedek().GetEdmXmlDocument(model, dosya, true, new GibUser { ReceiverAlias = "urn:mail:pk@x", CompanyTitle = "Ali Veli Can" }));
            var satici = doc.Root.Element(cac + "AccountingSupplierParty");
            Assert.Equal("Selvo A.Ş.", satici.Descendants(cac + "PartyName").Single().Element(cbc + "Name").Value);
            Assert.Equal("02160000000", satici.Descendants(cbc + "Telephone").Single().Value);
            // PaymentMeans is expected before PaymentTerms among the root's children.
            Assert.Equal(new[] { "PaymentMeans", "PaymentTerms" }, Sira(doc, "PaymentMeans", "PaymentTerms"));
        }
    }
}
