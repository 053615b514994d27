using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace QUARORIO.Shared.Tools.ExportImportTool
{
  /// <summary>
  /// Zip archives of single files (log files for e-mails and error reports), and the check
  /// whether an export file is protected by a password.
  /// </summary>
  public class ZipHelper
  {
    /// <summary>The bytes an export file protected by a password starts with.</summary>
    internal static readonly byte[] EncryptedHeader = Encoding.ASCII.GetBytes("QEIX1");

    /// <summary>
    /// Adds file to the zip archive zipFile (made where it does not exist yet; an entry of the
    /// same name is replaced). False where the file is missing or the archive cannot be written.
    /// </summary>
    public bool Zip(string zipFile, string file)
    {
      try
      {
        if (!File.Exists(file))
        {
          return false;
        }

        ZipArchiveMode mode = File.Exists(zipFile) ? ZipArchiveMode.Update : ZipArchiveMode.Create;
        using (ZipArchive archive = ZipFile.Open(zipFile, mode))
        {
          string entryName = Path.GetFileName(file);
          // A new archive has no entries to look up (GetEntry is not allowed in Create mode).
          ZipArchiveEntry existing = mode == ZipArchiveMode.Update ? archive.GetEntry(entryName) : null;
          if (existing != null)
          {
            existing.Delete();
          }

          // The file is opened for shared reading, as a log file may still be written to.
          ZipArchiveEntry entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
          using (FileStream input = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
          using (Stream output = entry.Open())
          {
            input.CopyTo(output);
          }
        }
        return true;
      }
      catch (Exception ex)
      {
        global::BasicTools.Logging.Logging.LogException(ex);
        return false;
      }
    }

    /// <summary>True where the export file is protected by a password.</summary>
    public static bool IsZipFileCrypted(FileInfo file)
    {
      if (file == null || !file.Exists)
      {
        return false;
      }

      byte[] header = new byte[EncryptedHeader.Length];
      using (FileStream input = file.OpenRead())
      {
        if (input.Read(header, 0, header.Length) != header.Length)
        {
          return false;
        }
      }

      for (int i = 0; i < header.Length; i++)
      {
        if (header[i] != EncryptedHeader[i])
        {
          return false;
        }
      }
      return true;
    }
  }
}
