/*
 * Starts the test server script with python3, giving it the configured port, key and phone number.
 * The redirected stdout is collected line by line into a locked list from the asynchronous reader.
 * The constructor returns after FtpSunucusu.PortuBekle(Port). Tests look up results with SonSatir,
 * which polls the list, and reset it with SatirlariTemizle. Static helpers write request files,
 * read the matching response and build the standard sample invoice, and Dispose kills the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using SelvoFen.EFatura.GIBEArsiv.JsonModels;

namespace SelvoFen.Tests
{
    /// <summary>
    /// The e-archive stand-in (stubs/earsiv_servisi.py) on the port that this test project's App.config
    /// points the program's IP lookup at; its output lines are the phone and the mailbox.
    /// </summary>
    public class EarsivSunucusu : IDisposable
    {
        public const string Anahtar = "test-anahtari";
        public const string Gsm = "05551112233";
        /// <summary>The port of the IP lookup setting in this test project's App.config.</summary>
        public int Port { get; } = new Uri(ConfigurationManager.AppSettings["IpSorguAdresi"]).Port;
        private readonly List<string> satirlar = new List<string>();
        private readonly Process surec;

        public EarsivSunucusu()
        {
            // The script path climbs four levels from the test output folder.
            string betik = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/earsiv_servisi.py"));
            surec = Process.Start(new ProcessStartInfo("python3", $"{betik} {Port} {Anahtar} {Gsm}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // The handler runs on a reader thread, hence the lock; a null Data, which marks the
            // end of the stream, is dropped.
            surec.OutputDataReceived += (s, e) => { lock (satirlar) if (e.Data != null) satirlar.Add(e.Data); };
            surec.BeginOutputReadLine();
            FtpSunucusu.PortuBekle(Port);
        }

        /// <summary>The last output line that starts so, waiting for it a little.</summary>
        public string SonSatir(string baslangic)
        {
            // Up to 50 tries 100 ms apart, about five seconds, before null. The lock is released
            // during each sleep so the reader can add lines.
            for (int i = 0; i < 50; i++)
            {
                lock (satirlar)
                {
                    // LastOrDefault returns the newest match, so a repeated action is judged by
                    // its latest line.
                    string satir = satirlar.LastOrDefault(s => s.StartsWith(baslangic));
                    if (satir != null)
                        return satir;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        public void SatirlariTemizle()
        {
            lock (satirlar) satirlar.Clear();
        }

        /// <summary>Writes a request file as the host does and returns its path.</summary>
        public static string IstekYaz(string aksiyon, InvoiceModel fatura)
        {
            string klasor = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "efatura-" + Guid.NewGuid())).FullName;
            // Each request gets its own folder. The file name must contain "request" because Yanit
            // derives the response path by replacing that word.
            string dosya = Path.Combine(klasor, "fatura1request.json");
            var istek = new RequestModel { Invoice = fatura };
            istek.Account.Token = Anahtar;
            istek.Account.Aksiyon = aksiyon;
            File.WriteAllText(dosya, JsonConvert.SerializeObject(istek));
            return dosya;
        }

        public static ResponseModel Yanit(string istekDosyasi)
        {
            // Replace works on the whole path, so ".../efatura-<guid>/fatura1request.json" becomes
            // ".../fatura1response.json". A missing file gives null rather than an exception.
            string dosya = istekDosyasi.Replace("request", "response");
            return File.Exists(dosya) ? JsonConvert.DeserializeObject<ResponseModel>(File.ReadAllText(dosya)) : null;
        }

        public static InvoiceModel Fatura()
        {
            // The figures agree with each other: one line of 10 × 100.00 = 1000.00, with 18% VAT
            // of 180.00, totals 1180.00.
            var fatura = new InvoiceModel
            {
                VergiNo = "1234567890", VergiDairesi = "Kadıköy", Unvan = "Ay Yıldız Ticaret Ltd. Şti.",
                Adres = "Moda Cad. No:1", Email = "muhasebe@ayyildiz.example", Gsm = "05321234567",
                Kategori = "SATIS", FaturaTarihi = "14.12.2026", FaturaSaati = "10:30:00",
                AraToplam = "1000.00", IskontoToplam = "0.00", Matrah = "1000.00", KdvToplam = "180.00",
                Matrah18 = "1000.00", KdvToplam18 = "180.00", GenelToplam = "1180.00"
            };
            fatura.InvoiceLines.Add(new InvoiceLineModel
            {
                IslemAdi = "Danışmanlık", Miktar = "10", Birimi = "Saat", BirimFiyati = "100.00", AraToplam = "1000.00",
                IskontoOrani = "0", IskontoTutari = "0.00", Matrah = "1000.00", KdvOrani = "18", KdvToplami = "180.00",
                GenelToplam = "1180.00"
            });
            return fatura;
        }

        public void Dispose()
        {
            // Kills the process only if it is still running.
            if (!surec.HasExited) surec.Kill();
        }
    }
}
