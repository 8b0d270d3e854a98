/*
 * Creates a new zip archive holding one entry that is named after the source file and contains its
 * bytes.
 */
using System;
using System.IO;
using System.IO.Compression;

public class ZipHelper
{
    public static void Zip(string sourceFileNameWithPath, string destFileNameWithPath)
    {
        var fileName = Path.GetFileName(sourceFileNameWithPath);
        // Create mode fails if the destination file already exists.
        using (var archive = ZipFile.Open(destFileNameWithPath, ZipArchiveMode.Create))
        {
            var entry = archive.CreateEntry(fileName);
            // The entry gets the current time, not the source file's modification time.
            entry.LastWriteTime = DateTimeOffset.Now;
            using (var fileStream = File.OpenRead(sourceFileNameWithPath))
            using (var entryStream = entry.Open())
            {
                fileStream.CopyTo(entryStream);
            }
        }
    }
}
