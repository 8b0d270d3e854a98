/*
 * Windows service that backs up a Firebird database at intervals and uploads the backup by FTP.
 * OnStart starts a timer whose first tick comes after waitFirstWorkingSecond seconds; that tick
 * switches the interval to intervalHour hours, so backups run at 200 s and then every 3 hours.
 * Each Backup reads the database path and FTP account from ini files under AYARLAR, streams a
 * Firebird backup to a timestamped .fbk under Yedeklerim, zips it, uploads the zip to a date-named
 * remote folder, and then deletes both local files. Any exception is logged, and the next tick
 * tries again.
 */
using FirebirdSql.Data.Services;
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;


namespace GardeTec
{
    public class Service1 : ServiceBase
    {
        private System.Timers.Timer timer;
        private bool isFirstRun = true;
        private int waitFirstWorkingSecond = 200;
        private int intervalHour = 3;
        private IContainer components = null;
        public void Backup()
        {
            try
            {
                // Trims and then re-adds the separator so the prefix always ends with exactly one
                // separator.
                string currentDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string dataPathFile = currentDirectory + "AYARLAR\\DataPath.local";

                IniFile Settings = new IniFile();

                string generalSettingsFile = currentDirectory + "AYARLAR\\GENELAYARLAR.LOCAL";
                IniFile generalSettings = new IniFile();
                string kurumsal = generalSettings.ReadValue(generalSettingsFile, "Kurumsal", "Kurumsal");
                string ftpAdress = generalSettings.ReadValue(generalSettingsFile, "Kurumsal", "FtpAdress");
                string myDataPath = "";
                string myData = Settings.ReadValue(dataPathFile, "DataYolu", "MYDATA");

                // A value containing ':' is taken as an absolute path with a drive letter. A
                // missing key returns null and falls back to DATA\MYDATA.FDB under the service
                // folder.
                if (myData != null && myData.Contains(":"))
                {
                    myDataPath = myData;
                }
                else
                {
                    myDataPath = currentDirectory + "DATA\\MYDATA.FDB";
                }

                // Names have minute resolution, so two runs in the same minute would use the same
                // file names. The Yedeklerim folder must already exist, or File.Create throws.
                string fbkFilePath = currentDirectory + "Yedeklerim\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm") + ".fbk";
                string zipFilePath = currentDirectory + "Yedeklerim\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm") + ".zip";
                // The Firebird account comes from the service's own GardeTec.exe.config, read afresh on each run.
                KeyValueConfigurationCollection databaseSettings = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location).AppSettings.Settings;
                // The localhost: prefix makes Firebird open myDataPath through the server on this
                // machine. A missing appSettings key makes the indexer return null, which throws,
                // and the outer catch handles it.
                string connectionString = "User ID=" + databaseSettings["VeritabaniKullanici"].Value + ";Password=" + databaseSettings["VeritabaniSifre"].Value + ";Database=localhost:" + myDataPath;
                using (var file = File.Create(fbkFilePath))
                {
                    FbStreamingBackup backupService
                       = new FbStreamingBackup();

                    backupService.ConnectionString = connectionString;
                    backupService.OutputStream = file;
                    // The backup is written into the file, and the using block closes the file
                    // before ZipHelper reads it.
                    backupService.Execute();

                }
                ZipHelper.Zip(fbkFilePath, zipFilePath);
                using (FTPClient client = new FTPClient(ftpAdress, kurumsal, $"{kurumsal}@<PASSWORD_SUFFIX>"))
                {
                    // The remote folder is named yyyyMMdd, and UploadFile creates it if it is
                    // missing.
                    string ftpPath = DateTime.Now.ToString("yyyyMMdd");
                    client.UploadFile(zipFilePath, ftpPath);
                }
                // Reached only after a successful upload; if any step fails, both files stay in
                // Yedeklerim.
                File.Delete(fbkFilePath);
                File.Delete(zipFilePath);

            }
            catch (Exception ex)
            {
                Logger.LogMessage("Yedekleme Hatası:" + ex.Message);
            }
        }
        public Service1()
        {
            InitializeComponent();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "Service1";
        }

        protected override void OnStart(string[] args)
        {
            timer = new System.Timers.Timer();
            timer.AutoReset = true;
            // isFirstRun stays false after the first tick, so restarting the service within the
            // same process uses the 3-hour interval right away.
            timer.Interval = isFirstRun ? TimeSpan.FromSeconds(waitFirstWorkingSecond).TotalMilliseconds
                                       : TimeSpan.FromHours(intervalHour).TotalMilliseconds;
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }
        protected override void OnStop()
        {
            // Stopping the timer does not cancel a backup that is already running.
            timer.Stop();
        }

        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The first tick runs after 200 s; setting Interval here makes every later tick run 3
            // hours apart.
            if (isFirstRun)
            {
                isFirstRun = false;
                timer.Interval = TimeSpan.FromHours(intervalHour).TotalMilliseconds;
            }

            Backup();
        }
    }
}
