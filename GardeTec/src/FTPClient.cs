using System;
using System.IO;
using System.Net;
using GardeTec;

public class FTPClient : IDisposable
{
    private readonly string host;
    private readonly string username;
    private readonly string password;
    private bool disposed = false;

    public FTPClient(string host, string username, string password)
    {
        this.host = host;
        this.username = username;
        this.password = password;
    }

    // Dosya yükleme
    public void UploadFile(string localFilePath, string remoteDirectory)
    {
        // Eğer dizin yoksa, oluştur
        if (!DirectoryExists(remoteDirectory))
        {
            // CreateDirectory logs a WebException and does not rethrow it, so a failed creation
            // does not stop the upload here; the problem shows up later as an error from the
            // upload request.
            CreateDirectory(remoteDirectory);
        }

        // Local dosya adı
        var fileName = Path.GetFileName(localFilePath);
        // FTP sunucusundaki dosya yolu
        var remotePath = $"{host}/{remoteDirectory}/{fileName}";

        // FTP isteği oluştur
        FtpWebRequest request = (FtpWebRequest)WebRequest.Create(remotePath);
        request.Method = WebRequestMethods.Ftp.UploadFile;
        request.Credentials = new NetworkCredential(username, password);
        // Closes the control connection after this request instead of keeping it in the pool.
        request.KeepAlive = false;

        // Dosyayı yükle
        try
        {
            // The request stream has to be closed before GetResponse is called, and the using
            // block closes it once the whole file has been copied.
            using (FileStream fileStream = File.OpenRead(localFilePath))
            using (Stream ftpStream = request.GetRequestStream())
            {
                fileStream.CopyTo(ftpStream);
            }
        }
        catch (Exception ex)
        {
            Logger.LogMessage("FileStream Hatası:" + ex.Message);
            // A bare throw keeps the original stack trace, so the caller sees the real exception
            // after it has been logged.
            throw;
        }

        // Yanıt al
        try
        {
            // GetResponse reports the final status of the transfer; a failure status from the
            // server raises a WebException.
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                Console.WriteLine($"Upload File Complete, status {response.StatusDescription}");
            }
        }
        catch (Exception ex)
        {
            Logger.LogMessage("FtpWebResponse Hatası:" + ex.Message);
            throw;
        }       
    }

    // Dosya indirme
    public void DownloadFile(string remoteFilePath, string localDirectory)
    {
        // İndirilecek dosyanın adı
        var fileName = Path.GetFileName(remoteFilePath);
        // Lokal dosya yolu
        var localFilePath = Path.Combine(localDirectory, fileName);

        // FTP isteği oluştur
        FtpWebRequest request = (FtpWebRequest)WebRequest.Create(remoteFilePath);
        request.Method = WebRequestMethods.Ftp.DownloadFile;
        request.Credentials = new NetworkCredential(username, password);

        // Dosyayı indir
        using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
        using (Stream responseStream = response.GetResponseStream())
        using (FileStream fileStream = File.Create(localFilePath))
        {
            // File.Create overwrites any existing local file with the same name.
            responseStream.CopyTo(fileStream);
            Console.WriteLine($"Download File Complete, status {response.StatusDescription}");
        }
    }

    // Dispose metodu
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    // Remote dizinin varlığını kontrol et
    private bool DirectoryExists(string remoteDirectory)
    {
        try
        {
            // Üst dizin listelenir ve son parça aranır
            int ayrac = remoteDirectory.LastIndexOf('/');
            // For "20240101/sub" the separator is at index 8, so host/20240101 is listed and "sub"
            // is searched for. With no slash (index -1), or a slash only at the start (index 0),
            // the host root is listed and the name after the slash is searched for.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ayrac > 0 ? $"{host}/{remoteDirectory.Substring(0, ayrac)}" : host);
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            request.Credentials = new NetworkCredential(username, password);

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(responseStream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Compares each whole listing line, ignoring case, so a match happens only
                    // when the server lists bare names.
                    if (line.Equals(remoteDirectory.Substring(ayrac + 1), StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        catch (WebException ex)
        {
            // Any WebException, such as a missing parent or an authentication failure, counts as
            // "not found", which leads UploadFile to try creating the directory.
            Logger.LogMessage("DirectoryExists WebException Hatası:" + ex.Message);
            // Hata durumunda, dizin var olmayabilir
            return false;
        }
    }

    // Remote dizini oluştur
    private void CreateDirectory(string remoteDirectory)
    {
        // Eksik üst dizinler önce oluşturulur
        int ayrac = remoteDirectory.LastIndexOf('/');
        // For "a/b/c" this checks "a/b", which in turn checks "a", so parents are created from the
        // root down before the leaf.
        if (ayrac > 0 && !DirectoryExists(remoteDirectory.Substring(0, ayrac)))
        {
            CreateDirectory(remoteDirectory.Substring(0, ayrac));
        }

        try
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create($"{host}/{remoteDirectory}");
            request.Method = WebRequestMethods.Ftp.MakeDirectory;
            request.Credentials = new NetworkCredential(username, password);

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                Console.WriteLine($"Directory created, status {response.StatusDescription}");
            }
        }
        catch (WebException ex)
        {
            // Errors such as "directory already exists" are logged and not rethrown.
            Logger.LogMessage("CreateDirectory WebException Hatası:" + ex.Message);
        }
    }

    // Dispose metodu
    protected virtual void Dispose(bool disposing)
    {
        // No resources are held between calls, so disposal only sets the flag.
        if (!disposed)
        {
            if (disposing)
            {
            }

            disposed = true;
        }
    }
}
