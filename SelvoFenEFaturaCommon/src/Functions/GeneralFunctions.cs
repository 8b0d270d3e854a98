using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelvoFen.Efatura.Common.Models;

namespace SelvoFen.Efatura.Common.Functions
{
    public static class GeneralFunctions
    {
        private static readonly CultureInfo turkce = new CultureInfo("tr-TR");

        /// <summary>
        /// UN/ECE unit codes of the unit names the program writes.
        /// </summary>
        private static readonly List<FaturaBirim> birimler = new List<FaturaBirim>
        {
            new FaturaBirim { Birim = "Adet", Kod = "C62" },
            new FaturaBirim { Birim = "Kg", Kod = "KGM" },
            new FaturaBirim { Birim = "Gr", Kod = "GRM" },
            new FaturaBirim { Birim = "Lt", Kod = "LTR" },
            new FaturaBirim { Birim = "Metre", Kod = "MTR" },
            new FaturaBirim { Birim = "M2", Kod = "MTK" },
            new FaturaBirim { Birim = "M3", Kod = "MTQ" },
            new FaturaBirim { Birim = "Ton", Kod = "TNE" },
            new FaturaBirim { Birim = "Kutu", Kod = "BX" },
            new FaturaBirim { Birim = "Paket", Kod = "PA" },
            new FaturaBirim { Birim = "Koli", Kod = "CT" },
            new FaturaBirim { Birim = "Saat", Kod = "HUR" },
            new FaturaBirim { Birim = "Gün", Kod = "DAY" },
            new FaturaBirim { Birim = "Ay", Kod = "MON" },
            new FaturaBirim { Birim = "Yıl", Kod = "ANN" },
            new FaturaBirim { Birim = "Set", Kod = "SET" },
            new FaturaBirim { Birim = "Kwh", Kod = "KWH" }
        };

        private static readonly string[] birler = { "", "Bir", "İki", "Üç", "Dört", "Beş", "Altı", "Yedi", "Sekiz", "Dokuz" };
        private static readonly string[] onlar = { "", "On", "Yirmi", "Otuz", "Kırk", "Elli", "Altmış", "Yetmiş", "Seksen", "Doksan" };
        private static readonly string[] basamaklar = { "", "Bin", "Milyon", "Milyar", "Trilyon" };

        /// <summary>
        /// The non-digit characters of an invoice number: "GIB2026000000001" gives "GIB".
        /// </summary>
        public static string ExtractChar(string s)
        {
            return new string(s.Where(c => !char.IsDigit(c)).ToArray());
        }

        /// <summary>
        /// The digits of an invoice number: "GIB2026000000001" gives "2026000000001".
        /// </summary>
        public static string ExtractNumber(string s)
        {
            return new string(s.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// The unit code of a unit name, compared case-insensitively in Turkish; a text that is
        /// already a code is returned as it is, and anything else is C62 (adet).
        /// </summary>
        public static string GetUnitCode(string birim)
        {
            string aranan = (birim ?? "").Trim().ToUpper(turkce);
            FaturaBirim bulunan = birimler.FirstOrDefault(b => b.Birim.ToUpper(turkce) == aranan || b.Kod == birim);
            return bulunan != null ? bulunan.Kod : "C62";
        }

        public static string GetInvoiceCurrencyCode()
        {
            return "TRY";
        }

        /// <summary>
        /// Two decimals with a dot, whatever the machine's culture: 1180 gives "1180.00".
        /// </summary>
        public static string GetDecimalString(decimal tutar)
        {
            return tutar.ToString("F2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The amount in words: 1180.50 gives "BinYüzSeksen TL Elli Kr".
        /// </summary>
        public static string GetStringFromDecimal(decimal tutar)
        {
            long lira = (long)decimal.Truncate(tutar);
            int kurus = (int)decimal.Round((tutar - lira) * 100);
            string sonuc = (lira == 0 ? "Sıfır" : SayiYazisi(lira)) + " TL";
            if (kurus > 0)
                sonuc += " " + SayiYazisi(kurus) + " Kr";
            return sonuc;
        }

        private static string SayiYazisi(long sayi)
        {
            string yazi = "";
            for (int basamak = 0; sayi > 0; basamak++, sayi /= 1000)
            {
                int grup = (int)(sayi % 1000);
                if (grup == 0)
                    continue;
                // "Bin" alone for one thousand, not "BirBin".
                string grupYazisi = basamak == 1 && grup == 1 ? "" : YuzlukYazisi(grup);
                yazi = grupYazisi + basamaklar[basamak] + yazi;
            }
            return yazi;
        }

        private static string YuzlukYazisi(int grup)
        {
            int yuz = grup / 100;
            string yuzler = yuz == 0 ? "" : (yuz == 1 ? "" : birler[yuz]) + "Yüz";
            return yuzler + onlar[grup / 10 % 10] + birler[grup % 10];
        }
    }
}
