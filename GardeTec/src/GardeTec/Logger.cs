/*
 * Appends timestamped lines to service_log.txt next to the executable, opening and closing the
 * file on every call so no handle stays open between messages.
 */
using System;
using System.IO;
using System.ServiceProcess;

namespace GardeTec
{
    public static class Logger
    {
        private static StreamWriter writer;
        public static void LogMessage(string message)
        {
            // Uses BaseDirectory instead of the working directory, which for a Windows service is
            // not the install folder.
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "service_log.txt");

            // Dosyayı aç veya oluştur (append modunda)
            writer = new StreamWriter(logPath, true);

            // The timestamp is local time on a 24-hour clock.
            string logMessage = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} - {message}";

            // Mesajı dosyaya yaz
            writer.WriteLine(logMessage);

            // Writer'ı kapat ve dosyayı kapat
            if (writer != null)
            {
                writer.Close();
                writer.Dispose();
            }
            // Eğer bu işlemleri her bir metot çağrısı içinde yapıyorsanız, her çağrı sonrasında kapatmalısınız.
        }
    }
}
