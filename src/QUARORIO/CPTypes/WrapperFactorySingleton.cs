/*
 * Keeps one IWrapperFactory, the private nested WrapperFactory, together with the
 * IInteropWrapperFactory it delegates to, both in static fields. The first CreateFactory call
 * fixes both: one overload takes a ready interop factory, the other obtains the
 * WrapperFactoryInstance singleton from product info and tools. Later calls return the same
 * factory and at most fill in a ProductInfo that is still null on a WrapperFactoryInstance.
 * WrapperFactory builds ICC and MX property objects itself and sends profile lookups and previews
 * to the stored interop factory.
 */
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorProcessing;
using static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using System;
using System.Drawing;
using System.Security.Cryptography;

namespace QUARORIO.CPTypes
{
    public class WrapperFactorySingleton
    {
        private static WrapperFactory _instance;
        private static IInteropWrapperFactory _interopFactory;

        private WrapperFactorySingleton()
        {
        }

        public static IWrapperFactory CreateFactory(IInteropWrapperFactory interopFactory)
        {
            // Once created, an interop factory passed in later is never stored; it only supplies
            // ProductInfo when the stored one has none and the argument is a
            // WrapperFactoryInstance.
            if (_instance == null)
            {
                _instance = new WrapperFactory();
                _interopFactory = interopFactory;
            }
            else if (_interopFactory.ProductInfo == null && interopFactory.ProductInfo != null && interopFactory is WrapperFactoryInstance)
            {
                (_interopFactory as WrapperFactoryInstance).ProductInfo = interopFactory.ProductInfo;
            }
            return _instance;
        }

        public static IWrapperFactory CreateFactory(IProductInfo productInfo, IInteropHFTools hftools)
        {
            if (_instance == null)
            {
                _instance = new WrapperFactory();
                // WrapperFactoryInstance.CreateFactory returns its existing singleton if one
                // exists, so the product info and tools given here may be ignored.
                _interopFactory = WrapperFactoryInstance.CreateFactory(productInfo, hftools);
            }
            else if (_interopFactory.ProductInfo == null && _interopFactory is WrapperFactoryInstance)
            {
                (_interopFactory as WrapperFactoryInstance).ProductInfo = productInfo;
            }
            return _instance;
        }


        /// <summary>
        /// Null until a CreateFactory call and again after ReleaseSingleton_ForTest.
        /// </summary>
        public static IWrapperFactory Factory
        {
            get { return _instance; }
        }

        /// <summary>
        /// Holds no state; each call reads the static _interopFactory, so it follows whichever
        /// interop factory is currently stored.
        /// </summary>
        private class WrapperFactory : IWrapperFactory
        {

            #region IWrapperFactory Members

            public IIccProperties CreateICCProperties(string inputXml)
            {
                IIccProperties oRetValue = null;
                // Null or empty XML gives default-constructed properties; otherwise they are built
                // from the XML.
                if (string.IsNullOrEmpty(inputXml))
                {
                    oRetValue = new IccProperties();
                }
                else
                {
                    oRetValue = new IccProperties(inputXml);
                }
                return oRetValue;
            }

            public IMxProperties CreateMXProperties(string inputXml)
            {
                IMxProperties oRetValue = null;
                if (string.IsNullOrEmpty(inputXml))
                {
                    oRetValue = new MxProperties();
                }
                else
                {
                    oRetValue = new MxProperties(inputXml);
                }
                return oRetValue;
            }

            public ProfileCOMInfo CreateProfileCOMInfo()
            {
                // A new ProfileCOMInfo per call, built with whatever ProductInfo the interop
                // factory holds at that moment.
                return new ProfileCOMInfo(_interopFactory.ProductInfo);
            }

            public OutputParams GetProfileParams(InputParams inParams)
            {
                // Forwarded as is; any caching belongs to the interop factory, such as
                // WrapperFactoryInstance's timestamp cache.
                return _interopFactory.GetProfileParams(inParams);
            }

            #region Convenience methods

            /// <summary>
            /// Lookups here go through a fresh ProfileCOMInfo, not through GetProfileParams. A true
            /// result means GetProfileInfo succeeded; the IccInfo handed back is not checked.
            /// </summary>
            public bool TryGetIccProfileInfo(string profile, out OutputParams.ICCProfileInfo info)
            {
                info = null;

                OutputParams profileParams;
                if (!TryGetProfileInfo(profile, out profileParams))
                {
                    return false;
                }

                info = profileParams.IccInfo;

                return true;
            }

            public bool TryGetMxProfileInfo(string profile, out OutputParams.MxProfileInfo info)
            {
                info = null;

                OutputParams profileParams;
                if (!TryGetProfileInfo(profile, out profileParams))
                {
                    return false;
                }

                info = profileParams.MxInfo;

                return true;
            }

            private bool TryGetProfileInfo(string profile, out OutputParams profileParams)
            {
                // On failure the out value stays null.
                profileParams = null;

                var pi = CreateProfileCOMInfo();
                if (!pi.GetProfileInfo(profile))
                {
                    return false;
                }

                profileParams = pi.OutParams;

                return true;
            }

            #endregion

            public Int32 ColorConvertPreview(string colorXML, string imgXML, Int32 inputLength, Byte[] inArray, Int32 inLength, out Byte[] rawConvertedImageData, out global::System.Drawing.Color paperTint)
            {
                return _interopFactory.ColorConvertPreview(colorXML, imgXML, inputLength, inArray, inLength, out rawConvertedImageData, out paperTint);
            }

            public Int32 ColorConvertPreviewA(string colorXML, string imgXML, Int32 inputLength, Byte[] inArray, Int32 inLength, out Byte[] rawConvertedImageData, out Byte[] rawConvertedAImageData, out global::System.Drawing.Color paperTint)
            {
                return _interopFactory.ColorConvertPreviewA(colorXML, imgXML, inputLength, inArray, inLength, out rawConvertedImageData, out rawConvertedAImageData, out paperTint);
            }
            #endregion

        }

        public static void ReleaseSingleton_ForTest()
        {
            _instance = null;
            // Also clears WrapperFactoryInstance's singleton when it is the stored interop
            // factory, so the next CreateFactory starts with a fresh instance and empty profile
            // cache; any other interop factory is simply dropped.
            if (_interopFactory is WrapperFactoryInstance)
            {
                WrapperFactoryInstance.ReleaseSingleton_ForTest();
            }
            _interopFactory = null;
        }

    }


}
