/*
 * Tests a backup service and its FTP and settings helpers against a real local FTP server and a
 * real Firebird database. FtpSunucusu is shared by all tests of the class through IClassFixture:
 * it starts a python3 pyftpdlib process on a free loopback port with write access, rooted in a
 * fresh temp folder, and blocks until the port accepts connections. xUnit builds a new
 * GardeTecTestleri per test, so its constructor rewrites the settings files to point at that
 * server and empties Yedeklerim before every test. Tests that change a settings file or the served
 * folder undo or isolate the change, so that the Single() lookups in later tests still hold.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FirebirdSql.Data.FirebirdClient;
using GardeTec;
using Xunit;

namespace SelvoFen.Tests
{
    /// <summary>A pyftpdlib server on a free port of 127.0.0.1, for the company code the service logs in with.</summary>
    public class FtpSunucusu : IDisposable
    {
        public const string Kurumsal = "TEST001";
        /// <summary>
        /// A Guid-named folder per fixture, so separate runs never share uploaded files; it is
        /// created as soon as the fixture is built.
        /// </summary>
        public string Kok { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid())).FullName;
        /// <summary>
        /// Property initializers run before the constructor body, so Port is fixed before the
        /// server process is started with it.
        /// </summary>
        public int Port { get; } = BosPort();
        public string Adres => "ftp://127.0.0.1:" + Port;
        private readonly Process surec;

        public FtpSunucusu()
        {
            // -w grants write permission, so uploads succeed; the user name is the company code,
            // and the password is built from it exactly as the FTPClient tests build theirs.
            surec = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p {Port} -u {Kurumsal} -P '{Kurumsal}@<PASSWORD_SUFFIX>' -d {Kok} -w")
            { UseShellExecute = false, RedirectStandardError = true });
            // Stderr is redirected and drained by an empty handler, so the child process cannot
            // stall on a full pipe.
            surec.ErrorDataReceived += (s, e) => { };
            surec.BeginErrorReadLine();
            // The constructor returns only once the server answers, so the first test cannot race
            // the server's start-up.
            PortuBekle(Port);
        }

        public static int BosPort()
        {
            var dinleyici = new TcpListener(IPAddress.Loopback, 0);
            dinleyici.Start();
            int port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
            dinleyici.Stop();
            return port;
        }

        public static void PortuBekle(int port)
        {
            // Up to 100 attempts 100 ms apart, so roughly ten seconds plus connect time before
            // giving up.
            for (int i = 0; i < 100; i++)
            {
                // A successful connection is closed at once; only SocketException is retried, and
                // any other exception propagates.
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("port " + port);
        }

        public void Dispose()
        {
            if (!surec.HasExited) surec.Kill();
        }
    }

    public class GardeTecTestleri : IClassFixture<FtpSunucusu>
    {
        private readonly FtpSunucusu ftp;
        /// <summary>
        /// Paths below are built by string concatenation, so the base folder is normalised to end
        /// in exactly one '/'.
        /// </summary>
        private readonly string klasor = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";

        public GardeTecTestleri(FtpSunucusu ftp)
        {
            this.ftp = ftp;
            // AYARLAR must already exist, because WriteAllText does not create folders; rewriting
            // here undoes the edits and deletes made by earlier tests.
            File.WriteAllText(klasor + "AYARLAR/GENELAYARLAR.LOCAL", $"[Kurumsal]\nKurumsal={FtpSunucusu.Kurumsal}\nFtpAdress={ftp.Adres}\n");
            File.WriteAllText(klasor + "AYARLAR/DataPath.local", "[DataYolu]\nMYDATA=\n");
            Directory.CreateDirectory(klasor + "Yedeklerim");
            // Cleared so that assertions on Yedeklerim see only the files from the current test.
            foreach (var dosya in Directory.GetFiles(klasor + "Yedeklerim")) File.Delete(dosya);
        }

        /// <summary>The database the service backs up: it sends "&lt;folder&gt;DATA\MYDATA.FDB" to Firebird as text.</summary>
        private void VeritabaniOlustur()
        {
            // The "localhost:" prefix makes the client reach a Firebird server, and that server
            // opens the file at this path.
            string baglanti = "User ID=SYSDBA;Password=masterkey;Database=localhost:" + klasor + "DATA\\MYDATA.FDB";
            // Drops pooled connections from earlier tests, so the overwrite is not blocked by a
            // connection still holding the file.
            FbConnection.ClearAllPools();
            FbConnection.CreateDatabase(baglanti, overwrite: true);
            using (var baglantiNesnesi = new FbConnection(baglanti))
            {
                baglantiNesnesi.Open();
                // One table with one row gives the backup real content for the non-empty .fbk
                // check.
                new FbCommand("CREATE TABLE CARI (ID INTEGER, AD VARCHAR(40))", baglantiNesnesi).ExecuteNonQuery();
                new FbCommand("INSERT INTO CARI VALUES (1, 'Deneme')", baglantiNesnesi).ExecuteNonQuery();
            }
        }

        [Fact]
        public void Backup_VeritabaniniYedekleyipZipiFtpyeGunKlasorunaYukler()
        {
            VeritabaniOlustur();

            new Service1().Backup();

            // Single() fails on zero or several folders; the upload test deletes its own tree so
            // that this holds in any test order.
            string gun = Directory.GetDirectories(ftp.Kok).Single();
            Assert.Matches(@"^\d{8}$", Path.GetFileName(gun));
            string zip = Directory.GetFiles(gun, "*.zip").Single();
            using (var arsiv = ZipFile.OpenRead(zip))
            {
                var giris = arsiv.Entries.Single();
                Assert.EndsWith(".fbk", giris.Name);
                Assert.True(giris.Length > 0);
            }
            // After a successful upload, the local backup and zip are expected to be gone.
            Assert.Empty(Directory.GetFiles(klasor + "Yedeklerim"));
        }

        [Fact]
        public void Backup_VeritabaniYoksaHatayiLogaYazar()
        {
            // Points MYDATA at a path that does not exist, so the backup fails; the log is deleted
            // first so the assertion sees only this run.
            File.WriteAllText(klasor + "AYARLAR/DataPath.local", "[DataYolu]\nMYDATA=C:\\YOK\\MYDATA.FDB\n");
            File.Delete(klasor + "service_log.txt");

            new Service1().Backup();

            Assert.Contains("Yedekleme Hatası:", File.ReadAllText(klasor + "service_log.txt"));

            // A missing settings file is logged too, not lost in the timer.
            File.Delete(klasor + "service_log.txt");
            // With the general settings file removed, Backup is still expected to log the error.
            File.Delete(klasor + "AYARLAR/GENELAYARLAR.LOCAL");
            new Service1().Backup();
            Assert.Contains("Yedekleme Hatası:", File.ReadAllText(klasor + "service_log.txt"));
        }

        [Fact]
        public void Backup_FtpyeYuklenemezseYedekSilinmezVeHataLogaYazilir()
        {
            VeritabaniOlustur();
            // Points FtpAdress at a port that was free a moment ago, so the local backup and zip
            // get made but the upload is refused.
            File.WriteAllText(klasor + "AYARLAR/GENELAYARLAR.LOCAL", $"[Kurumsal]\nKurumsal={FtpSunucusu.Kurumsal}\nFtpAdress=ftp://127.0.0.1:{FtpSunucusu.BosPort()}\n");
            File.Delete(klasor + "service_log.txt");

            new Service1().Backup();

            Assert.Contains("Yedekleme Hatası:", File.ReadAllText(klasor + "service_log.txt"));
            // Both local files are expected to be kept; the extensions are sorted because GetFiles
            // gives no fixed order.
            Assert.Equal(new[] { ".fbk", ".zip" }, Directory.GetFiles(klasor + "Yedeklerim").Select(Path.GetExtension).OrderBy(u => u));
        }

        [Fact]
        public void UploadFile_EksikUstDizinleriyleBirlikteYukler()
        {
            // GetTempFileName creates a uniquely named empty file; its name is reused on the
            // server.
            string dosya = Path.GetTempFileName();
            File.WriteAllText(dosya, "yedek");

            // Neither level of the remote folder exists yet, so the test expects UploadFile to
            // create both.
            using (var istemci = new FTPClient(ftp.Adres, FtpSunucusu.Kurumsal, FtpSunucusu.Kurumsal + "@<PASSWORD_SUFFIX>"))
                istemci.UploadFile(dosya, "arsiv/20261214");

            string yuklenen = File.ReadAllText(Path.Combine(ftp.Kok, "arsiv", "20261214", Path.GetFileName(dosya)));
            // Deleted before the assertion, so the shared root is cleaned even when the content
            // check fails.
            Directory.Delete(Path.Combine(ftp.Kok, "arsiv"), true);
            Assert.Equal("yedek", yuklenen);
        }

        [Fact]
        public void DownloadFile_SunucudakiDosyayiKlasoreIndirir()
        {
            File.WriteAllText(Path.Combine(ftp.Kok, "indir.txt"), "yedek içeriği");
            string hedef = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

            using (var istemci = new FTPClient(ftp.Adres, FtpSunucusu.Kurumsal, FtpSunucusu.Kurumsal + "@<PASSWORD_SUFFIX>"))
                istemci.DownloadFile(ftp.Adres + "/indir.txt", hedef);

            Assert.Equal("yedek içeriği", File.ReadAllText(Path.Combine(hedef, "indir.txt")));
        }

        [Fact]
        public void ReadValue_BaskaBolumdekiVeSonrakiBolumdekiAnahtarBulunmaz()
        {
            string dosya = Path.GetTempFileName();
            // Kurumsal sits in [Kurumsal], while MYDATA and FtpAdress follow the [DataYolu]
            // header; lookups scoped to [Kurumsal] must return null for keys in other sections.
            File.WriteAllText(dosya, "[Kurumsal]\nKurumsal=A1\n[DataYolu]\nMYDATA=x\nFtpAdress=ftp://b\n");

            var ini = new IniFile();
            Assert.Equal("A1", ini.ReadValue(dosya, "Kurumsal", "Kurumsal"));
            Assert.Null(ini.ReadValue(dosya, "Kurumsal", "FtpAdress"));
            Assert.Null(ini.ReadValue(dosya, "Kurumsal", "MYDATA"));
        }
    }
}
