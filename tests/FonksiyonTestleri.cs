/*
 * Unit tests for the shared helper functions, with no server involved. They cover mapping
 * integrator statuses to the program's own codes and texts, enum descriptions and Turkish
 * identity-number checks. They also cover name splitting, base64 and number-list parsing,
 * invoice-number splitting and unit codes. Finally they cover decimal text that ignores the
 * current culture and amounts written out in Turkish words.
 */
using System.Globalization;
using System.Threading;
using SelvoFen.Efatura.Common.EfaturaModels;
using SelvoFen.Efatura.Common.Enums;
using SelvoFen.Efatura.Common.Functions;
using SelvoFen.EFatura.Common.Functions;
using Xunit;

namespace SelvoFen.Tests
{
    public class FonksiyonTestleri
    {
        [Fact]
        public void SetStatusses_UyumSoftSayilariVeEdmMetinleri()
        {
            // For this integrator, SetStatusses rewrites a raw numeric code cast into the enum to
            // the matching member and fills its text. A code it does not know, such as 41, becomes
            // BilinmeyenDurum.
            var bilinen = new EfResponseModel { StatusCode = (SelvoFenStatusType)1300 };
            bilinen.SetStatusses(Entegrator.UyumSoft);
            Assert.Equal(SelvoFenStatusType.IadeEdildi, bilinen.StatusCode);
            Assert.Equal("İade Edildi", bilinen.StatusSonuc);

            var bilinmeyen = new EfResponseModel { StatusCode = (SelvoFenStatusType)41 };
            bilinmeyen.SetStatusses(Entegrator.UyumSoft);
            Assert.Equal(SelvoFenStatusType.BilinmeyenDurum, bilinmeyen.StatusCode);
            Assert.Equal("Bilinmeyen Durum", bilinmeyen.StatusSonuc);

            var edm = new EfResponseModel();
            // Here the integrator's status text is matched exactly. The spaced form maps to Onay
            // Bekliyor, while unlisted text such as "SEND-SUCCEED" gives BilinmeyenDurum.
            edm.SetStatusses(Entegrator.Edm, "SEND - WAIT_APPLICATION_RESPONSE");
            Assert.Equal("Onay Bekliyor", edm.StatusSonuc);
            edm.SetStatusses(Entegrator.Edm, "SEND-SUCCEED");
            Assert.Equal(SelvoFenStatusType.BilinmeyenDurum, edm.StatusCode);

            // For the remaining integrators SetStatusses changes nothing, so the raw code stays
            // and StatusSonuc stays null.
            var baska = new EfResponseModel { StatusCode = (SelvoFenStatusType)41 };
            baska.SetStatusses(Entegrator.Tiko);
            baska.SetStatusses(Entegrator.Innova, "ACCEPTED - SUCCEED");
            Assert.Equal((SelvoFenStatusType)41, baska.StatusCode);
            Assert.Null(baska.StatusSonuc);
        }

        [Fact]
        public void ToDescription_TanimsizSayidaKendiAdi()
        {
            Assert.Equal("Zip Formatı", BelgeTurleri.Zip.ToDescription());
            // A value with no defined member falls back to its number as text.
            Assert.Equal("0", ((BelgeTurleri)0).ToDescription());
        }

        /// <summary>
        /// The first and third cases differ only in their last digit. The fourth begins with 0 and
        /// is rejected.
        /// </summary>
        [Theory]
        [InlineData("10000000146", true)]
        [InlineData("19090909018", true)]
        [InlineData("10000000148", false)]
        [InlineData("01000000146", false)]
        public void TCDogrumu(string tcNo, bool gecerli)
        {
            Assert.Equal(gecerli, Fonksiyonlar.TCDogrumu(tcNo));
        }

        [Fact]
        public void SplitAdSoyad_SoyadBosluklaBaslamaz()
        {
            // The first word becomes Ad and the rest becomes Soyad with its inner space kept and
            // no leading space. A single word leaves Soyad null.
            var adSoyad = Fonksiyonlar.SplitAdSoyad("Ali Veli Can");
            Assert.Equal("Ali", adSoyad.Ad);
            Assert.Equal("Veli Can", adSoyad.Soyad);
            Assert.Null(Fonksiyonlar.SplitAdSoyad("Ali").Soyad);
        }

        [Fact]
        public void DosyaIslemleri_Base64TurkceVeToIntArray()
        {
            string metin = "Şırnak'ta ığdır çöğü";
            // The round trip must survive Turkish letters. ToIntArray returns long values, and a
            // trailing comma leaves an empty item that throws FormatException.
            Assert.Equal(metin, DosyaIslemleri.MyBase64Decode(DosyaIslemleri.MyBase64Encode(metin)));
            Assert.Equal(new long[] { 1, 22, 3 }, DosyaIslemleri.ToIntArray("1,22,3"));
            Assert.Throws<System.FormatException>(() => DosyaIslemleri.ToIntArray("1,2,"));
        }

        [Fact]
        public void GeneralFunctions_FaturaNumarasiBirimVeTutarlar()
        {
            // ExtractChar keeps the leading letters and ExtractNumber keeps the digits after them.
            Assert.Equal("GIB", GeneralFunctions.ExtractChar("GIB2026000000001"));
            Assert.Equal("2026000000001", GeneralFunctions.ExtractNumber("GIB2026000000001"));

            // Turkish unit names map to codes, an existing code passes through unchanged and an
            // unknown name falls back to C62.
            Assert.Equal("KGM", GeneralFunctions.GetUnitCode("KG"));
            Assert.Equal("ANN", GeneralFunctions.GetUnitCode("YIL"));
            Assert.Equal("MTK", GeneralFunctions.GetUnitCode("MTK"));
            Assert.Equal("C62", GeneralFunctions.GetUnitCode("Fıçı"));

            var onceki = Thread.CurrentThread.CurrentCulture;
            // Under tr-TR, where the decimal separator is a comma, the output must still use a
            // point and two decimals. The culture is restored in finally so other tests are not
            // affected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                Assert.Equal("1180.00", GeneralFunctions.GetDecimalString(1180m));
                Assert.Equal("0.10", GeneralFunctions.GetDecimalString(0.1m));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = onceki;
            }
        }

        [Theory]
        [InlineData("1180.50", "BinYüzSeksen TL Elli Kr")]
        [InlineData("2001", "İkiBinBir TL")]
        [InlineData("101000", "YüzBirBin TL")]
        [InlineData("0.75", "Sıfır TL YetmişBeş Kr")]
        [InlineData("1000000", "BirMilyon TL")]
        public void GetStringFromDecimal_YaziIle(string tutar, string yazi)
        {
            // Words are joined without spaces, lira first and then kuruş, with the kuruş part only
            // when it is non-zero. "Bir" is dropped before Bin, so 1180 gives BinYüzSeksen, but it
            // is kept before Milyon, and zero lira reads Sıfır.
            Assert.Equal(yazi, GeneralFunctions.GetStringFromDecimal(decimal.Parse(tutar, CultureInfo.InvariantCulture)));
        }
    }
}
