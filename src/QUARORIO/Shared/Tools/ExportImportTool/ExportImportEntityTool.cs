/*
 * Packs a folder into a zip file and unpacks it again, optionally encrypting the archive with AES
 * under a key derived from a password. Pack writes a plain zip when no password is given;
 * otherwise it zips to a temporary file and writes header, salt and ciphertext into the target.
 * Unpack uses ZipHelper.IsZipFileCrypted to choose between plain extraction and reading that
 * layout back. In the encrypted case it decrypts into a temporary zip, which is extracted and then
 * deleted. Both sides must derive key and IV through CreateAes with the same salt length and
 * iteration count.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

namespace QUARORIO.Shared.Tools.ExportImportTool
{
  /// <summary>
  /// The export file is a zip archive of the task's folder. With a password the archive is
  /// encrypted with AES (key and IV derived from the password and a random salt, which is written
  /// in front of the data behind a short header), so it can only be opened with the same password.
  /// </summary>
  public class ExportImportEntityTool : IExportImportEntityTool
  {
    /// <summary>
    /// The salt is stored unencrypted after the header, and Unpack reads exactly this many bytes,
    /// so changing the value makes files written earlier unreadable.
    /// </summary>
    private const int SaltLength = 16;
    private const int Iterations = 10000;

    public void Pack(string sourceFolder, string targetFile, string password)
    {
      // An existing target is replaced, and its folder is created when missing.
      if (File.Exists(targetFile))
      {
        File.Delete(targetFile);
      }

      string directory = Path.GetDirectoryName(Path.GetFullPath(targetFile));
      if (!Directory.Exists(directory))
      {
        Directory.CreateDirectory(directory);
      }

      if (string.IsNullOrEmpty(password))
      {
        ZipFile.CreateFromDirectory(sourceFolder, targetFile, CompressionLevel.Optimal, false);
        return;
      }

      // The temporary plain zip lies beside the target and is removed in finally, also when
      // zipping or encryption fails.
      string zipFile = targetFile + ".tmp";
      try
      {
        ZipFile.CreateFromDirectory(sourceFolder, zipFile, CompressionLevel.Optimal, false);

        byte[] salt = new byte[SaltLength];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
          rng.GetBytes(salt);
        }

        // File layout: ZipHelper.EncryptedHeader, then the 16-byte salt, then the encrypted zip.
        using (FileStream output = File.Create(targetFile))
        using (FileStream input = File.OpenRead(zipFile))
        using (Aes aes = CreateAes(password, salt))
        {
          output.Write(ZipHelper.EncryptedHeader, 0, ZipHelper.EncryptedHeader.Length);
          output.Write(salt, 0, salt.Length);
          // Disposing the CryptoStream writes the final padded block, so it must close before the
          // output stream does.
          using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
          {
            input.CopyTo(crypto);
          }
        }
      }
      finally
      {
        if (File.Exists(zipFile))
        {
          File.Delete(zipFile);
        }
      }
    }

    public void Unpack(string sourceFile, string targetFolder, string password)
    {
      if (!Directory.Exists(targetFolder))
      {
        Directory.CreateDirectory(targetFolder);
      }

      // Files without the header are treated as plain zips, whatever password is passed.
      if (!ZipHelper.IsZipFileCrypted(new FileInfo(sourceFile)))
      {
        ZipFile.ExtractToDirectory(sourceFile, targetFolder);
        return;
      }

      if (string.IsNullOrEmpty(password))
      {
        throw new InvalidDataException("The file is protected by a password.");
      }

      // A random name keeps the decrypted zip from clashing with files in the target folder, and
      // finally deletes it so it is not left among the extracted files.
      string zipFile = Path.Combine(targetFolder, Guid.NewGuid().ToString("N") + ".zip");
      try
      {
        using (FileStream input = File.OpenRead(sourceFile))
        {
          // Skips the header, which was already checked, to reach the salt.
          input.Seek(ZipHelper.EncryptedHeader.Length, SeekOrigin.Begin);
          byte[] salt = new byte[SaltLength];
          if (input.Read(salt, 0, salt.Length) != salt.Length)
          {
            throw new InvalidDataException("The file is damaged.");
          }

          using (Aes aes = CreateAes(password, salt))
          using (CryptoStream crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
          using (FileStream output = File.Create(zipFile))
          {
            // A wrong password gives a padding error here.
            crypto.CopyTo(output);
          }
        }

        ZipFile.ExtractToDirectory(zipFile, targetFolder);
      }
      finally
      {
        if (File.Exists(zipFile))
        {
          File.Delete(zipFile);
        }
      }
    }

    private static Aes CreateAes(string password, byte[] salt)
    {
      Aes aes = Aes.Create();
      // Rfc2898DeriveBytes is PBKDF2, and successive GetBytes calls continue the same output
      // stream. The first 32 bytes (an AES-256 key) and the next 16 (the IV) therefore differ, and
      // the order key then IV must stay as it is for Pack and Unpack to agree.
      using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(password, salt, Iterations))
      {
        aes.Key = keyBytes.GetBytes(32);
        aes.IV = keyBytes.GetBytes(16);
      }
      return aes;
    }
  }
}
