/*
 * Keeps one process-wide product info object and the profile COM info built from it in static
 * fields of a class that cannot be instantiated. CreateProfileInfo must run first: it ends
 * initialisation of the product info, then creates the profile info through the wrapper factory.
 * Later calls leave both unchanged. CleanUp drops the profile info, so a later CreateProfileInfo
 * builds a new one.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using System;
    using CPInterop;
    using CPTools.ProductInfo;
    using CPTypes.ColorProcessing;
    using CPTypes.ProductInfo;
    using CPTypes;

    public sealed class ProductInfoSingleton
    {
        private static IProductInfo _productInfo;
        private static ProfileCOMInfo _profileInfo;

        private ProductInfoSingleton()
        {
        }


        internal static void CreateProfileInfo(IProductInfo productInfo)
        {
            IInterop interop = new CPInterop.Interop();
            if (interop == null)
            {
                throw new NullReferenceException();
            }
            if (interop.HFTools == null)
            {
                throw new NullReferenceException();
            }
            // Once profile info exists, the passed product info is ignored, even if it differs
            // from the stored one.
            if (_profileInfo != null)
            {
                return;
            }

            _productInfo = productInfo;
            _productInfo.EndInit(); //important!!!
            _profileInfo = WrapperFactorySingleton.CreateFactory(WrapperFactoryInstance.CreateFactory(_productInfo, interop.HFTools)).CreateProfileCOMInfo();
        }

        public static void CreateProfileInfo()
        {
            CreateProfileInfo(new ProductInfo());
        }

        public static void CleanUp()
        {
            _profileInfo = null;
            if (_productInfo != null)
            {
                _productInfo.CleanUp();
            }
        }

        public static IProductInfo ProductInfo
        {
            get { return _productInfo; }
        }

        public static ProfileCOMInfo ProfileInfo
        {
            get { return _profileInfo; }
        }

        /// <summary>
        /// Before CreateProfileInfo has run, _productInfo is null and this call throws a
        /// NullReferenceException.
        /// </summary>
        public static bool IsLicenseAvailable(uint licID)
        {
            return _productInfo.IsLicenseAvailable((uint)licID);
        }
    }
}
