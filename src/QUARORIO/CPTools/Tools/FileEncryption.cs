using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace QUARORIO.CPTools.Tools
{
    /// <summary>
    /// Decrypts files of a cloud order. The order's envelope (base64 PKCS#7 enveloped data for the
    /// station's data encryption certificate) holds the AES key; each encrypted file starts with
    /// its 16-byte IV, followed by the AES-CBC data.
    /// </summary>
    public class FileEncryption
    {
        private readonly X509Certificate2 _certificate;
        private byte[] _key;

        public FileEncryption(X509Certificate2 certificate)
        {
            _certificate = certificate;
        }

        /// <summary>
        /// Opens the envelope with the certificate's private key and keeps the file key.
        /// </summary>
        public void SetEnvelope(string envelope)
        {
            var cms = new EnvelopedCms();
            cms.Decode(Convert.FromBase64String(envelope));
            cms.Decrypt(new X509Certificate2Collection(_certificate));
            _key = cms.ContentInfo.Content;
        }

        public Task Decrypt(string encryptedFile, string targetFile)
        {
            return Task.Run(() =>
            {
                if (_key == null)
                    throw new InvalidOperationException("No envelope set.");
                using (var input = File.OpenRead(encryptedFile))
                using (var aes = Aes.Create())
                {
                    var iv = new byte[16];
                    if (input.Read(iv, 0, iv.Length) != iv.Length)
                        throw new InvalidDataException("Encrypted file too short: " + encryptedFile);
                    aes.Key = _key;
                    aes.IV = iv;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    using (var decryptor = aes.CreateDecryptor())
                    using (var crypto = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
                    using (var output = File.Create(targetFile))
                        crypto.CopyTo(output);
                }
            });
        }
    }
}
