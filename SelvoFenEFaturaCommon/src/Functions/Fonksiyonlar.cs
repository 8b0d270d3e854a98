/*
 * General helpers: a check-digit validation of an 11-digit identity number, splitting a full name
 * into Ad and Soyad, two text-file writers (one overwriting with a chosen encoding, one
 * appending), and a lookup of the folder above the running assembly's folder. Parametreler is a
 * process-wide static holder for an argument array that Set fills and Get hands back.
 */
using SelvoFen.Efatura.Common.Models;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.Linq.Expressions;
using System.Dynamic;
using System.Linq;

namespace SelvoFen.EFatura.Common.Functions
{
    public class Fonksiyonlar
    {
        /// <summary>
        /// <param name="tcNo">TC Kimlik No</param>
        /// Türkiye Cumhuriyeti Vatandaşlara ait Kimlik Numarasının Algoritmik Olarak Math edilmesi.
        /// </summary>
        public static bool TCDogrumu(string tcNo)
        {
            // Input must parse as a long, be exactly 11 characters and not start with '0'.
            // Otherwise the method returns false before any digit is examined.
            long result;
            bool sayimi = long.TryParse(tcNo, out result);
            bool uzunluk = tcNo.Length == 11;
            bool sifirlaBaslamadi = !tcNo.StartsWith("0");

            if (!(sayimi && uzunluk) || !sifirlaBaslamadi) return false;

            bool sonuc = false;
            int toplam = 0;
            int tek = 0;
            int cift = 0;

            // Digits at indices 0, 2, 4, 6 and 8 go into tek, and those at 1, 3, 5 and 7 into
            // cift. toplam sums indices 0 to 9 and leaves out only the last digit.
            for (int i = 0; i < tcNo.Length; i++)
            {
                var tcDegeri = (int)char.GetNumericValue(tcNo[i]);
                var sonHane = (i == 10);

                if (!sonHane) toplam += tcDegeri;
                if (i % 2 == 0 && i <= 8) tek += tcDegeri;
                if (i % 2 != 0 && i < 8) cift += tcDegeri;
            }

            var teksayi = (int)char.GetNumericValue(tcNo[9]);
            var cifsayi = (int)char.GetNumericValue(tcNo[10]);

            // ilk and ucuncu both test the 11th digit, and ikinci and dorduncu the 10th. All five
            // checks must hold.
            bool ilk = (toplam % 10 == cifsayi);
            bool ikinci = (tek * 7 + cift * 9) % 10 == teksayi;
            bool ucuncu = (tek * 8) % 10 == cifsayi;
            // Adding 10 and taking %10 again turns a negative C# remainder into 0 to 9, so tek*7 -
            // cift = -13 gives -3 and then 7.
            bool dorduncu = ((tek * 7 - cift) % 10 + 10) % 10 == teksayi;
            bool besinci = (cifsayi % 2 == 0);

            // For 10000000146, tek=2 and cift=0, so the 10th digit must be 4. toplam=6 and
            // (2*8)%10=6 both match the 11th digit 6, which is even, so it passes.
            if (ilk && ucuncu && ikinci && dorduncu && besinci)
                sonuc = true;

            return sonuc;
        }

        /// <summary>
        /// Birleşik Ad Soyad bilgisini Ad/Soyad Olarak Ayırır.
        /// </summary>
        /// <param name="adSoyadBirlesik"></param>
        public static AdSoyad SplitAdSoyad(string adSoyadBirlesik)
        {
            AdSoyad sonuc = new AdSoyad();

            // The first space-separated word becomes Ad and the later words, joined by spaces,
            // Soyad, so "Ali Veli Can" gives Soyad "Veli Can". A single word leaves Soyad as
            // AdSoyad set it.
            string[] adVeSoyad = adSoyadBirlesik.Split(' ');
            sonuc.Ad = adVeSoyad[0].Trim();

            for (int i = 1, l = adVeSoyad.Count(); i < l; i++)
            {
                var soyad = adVeSoyad[i];
                // A null or empty Soyad would leave a leading space, which TrimStart removes.
                // Repeated spaces make empty words, so "A B  C" gives Soyad "B  C".
                sonuc.Soyad = (sonuc.Soyad + " " + soyad.Trim()).TrimStart();
            }
            return sonuc;
        }

        public static void SaveFile(Encoding encoding, string DosyaYolu, string Veri)
        {
            // Writes the encoding's display name to the console before saving.
            System.Console.WriteLine("Encoding: {0}", encoding.EncodingName);

            // Create StreamWriter with the correct encoding
            // false overwrites any existing file instead of appending.
            using (var sw = new StreamWriter(DosyaYolu, false, encoding))
            {
                // Write string
                sw.WriteLine(Veri);
                sw.Close();
            }
        }

        /// <summary>
        /// Appends Veri plus a line break, creating the file if it is absent. Any exception from
        /// WriteLine is caught and discarded, and finally still flushes and closes the writer.
        /// </summary>
        public static void VeriyiDosyayaYaz(string Veri, string DosyaYolu)
        {
            StreamWriter yaz = new StreamWriter(DosyaYolu, true);
            try
            {
                yaz.WriteLine(Veri);

            }
            catch (Exception) { }

            finally
            {
                yaz.Flush();
                yaz.Close();
            }
        }

        /// <summary>
        /// Location is the assembly's file path, so Parent is its folder and Parent.Parent the
        /// folder above that. An assembly in app\bin gives app.
        /// </summary>
        public static string ExeYolu()
        {
            Configuration exeConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var exePath = new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.Parent.FullName;
            return exePath;
        }
    }

    /// <summary>
    /// Set stores the array reference itself, so later changes to that array show through Get. Get
    /// returns null until Set is called.
    /// </summary>
    public class Parametreler
    {
        public static bool FormMod = false;
        private static object[] arguments;

        public static void Set(object[] arg)
        {
            arguments = arg;
        }

        public static object[] Get()
        {
            return arguments;
        }
    }
}
