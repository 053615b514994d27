using QUARORIO.CPTypes.ProductInfo;
using Xunit;

namespace QUARORIO.Tests
{
    // The program's licence check (ProductInfo: BeginInit, then EndInit from the pools, as CPSystem.Init and
    // JCSystem.Init run it) asks the licence service; the service's stand-in refuses, so no licence is granted.
    public class ProductInfoLicenceTests
    {
        [Fact]
        public void WithoutLicenceServiceNoProductLicenceIsGranted()
        {
            var productInfo = new QUARORIO.CPTools.ProductInfo.ProductInfo();
            productInfo.BeginInit(false);
            try
            {
                productInfo.EndInit();
                Assert.False(productInfo.IsLicenseAvailable(Licenses.LCS_PRODUCT_COLORPOOF));
                Assert.False(productInfo.IsRemoteProofOnlyLicenseAvailable());
            }
            finally
            {
                productInfo.CleanUp();
            }
        }
    }
}
