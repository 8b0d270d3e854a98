/*
 * Static helpers that round-trip text through UTF-8 Base64, overwrite a file with one line, and
 * parse comma-separated numbers.
 */
using System;
using System.IO;
using System.Text;

namespace SelvoFen.EFatura.Common.Functions
{
    public class DosyaIslemleri
    {
        public static string MyBase64Encode(string metin)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(metin);
            return Convert.ToBase64String(bytes);
        }

        public static string MyBase64Decode(string sifreliMetin)
        {
            var bytes = Convert.FromBase64String(sifreliMetin);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Verilen mesajı dosyaya yazar.
        /// </summary>
        public static void DosyayaYaz(string mesaj, string DosyaYolu)
        {
            // FileMode.Create replaces any existing contents, and WriteLine adds a line break
            // after mesaj.
            FileStream fs = new FileStream(DosyaYolu, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(mesaj);

            sw.Flush();
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// "4,5,6" gives {4, 5, 6}, but an empty string or any empty or non-numeric piece makes
        /// long.Parse throw.
        /// </summary>
        public static long[] ToIntArray(string s)
        {
            return Array.ConvertAll(s.Split(','), i => long.Parse(i));
        }
    }
}
