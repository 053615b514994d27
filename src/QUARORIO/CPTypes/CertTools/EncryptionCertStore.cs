using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CPTypes.CertTools
{
    /// <summary>
    /// Finds this station's data encryption certificates (with their private keys) in the
    /// personal certificate stores of the current user and of the machine.
    /// </summary>
    public class EncryptionCertStore
    {
        private readonly IProductInfo _productInfo;

        public EncryptionCertStore(IProductInfo productInfo)
        {
            _productInfo = productInfo;
        }

        /// <summary>
        /// The certificate whose thumbprint or serial number is certId. CryptographicException
        /// when this station has no such certificate with a private key.
        /// </summary>
        public X509Certificate2 LoadSpecificDataEncryptionCert(string certId)
        {
            string id = (certId ?? string.Empty).Replace(" ", string.Empty);
            foreach (StoreLocation location in new[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
            {
                X509Store store = new X509Store(StoreName.My, location);
                try
                {
                    store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                    foreach (X509Certificate2 certificate in store.Certificates)
                    {
                        if (certificate.HasPrivateKey
                            && (string.Equals(certificate.Thumbprint, id, StringComparison.OrdinalIgnoreCase)
                                || string.Equals(certificate.SerialNumber, id, StringComparison.OrdinalIgnoreCase)))
                            return certificate;
                    }
                }
                catch (CryptographicException)
                {
                    // A store that does not exist holds no certificate.
                }
                finally
                {
                    store.Close();
                }
            }
            throw new CryptographicException(string.Format("Data encryption certificate {0} not found on station {1}.", certId, _productInfo?.SerialNumber));
        }
    }
}
