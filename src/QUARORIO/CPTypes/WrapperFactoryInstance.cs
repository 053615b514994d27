/*
 * Implements IInteropWrapperFactory as a process-wide object that forwards profile queries and
 * colour-conversion previews to an IInteropHFTools. CreateFactory builds the single instance on
 * its first call; later calls return it and only fill ProductInfo if it is still null, ignoring
 * the tools passed. GetProfileParams caches results per serialized request and reuses one only
 * while the profile file's last-write time is unchanged. The preview methods pass data through and
 * turn three returned bytes into a paper-tint Color.
 */
using QUARORIO.CPInterop;
using static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace QUARORIO.CPTypes
{
    public class WrapperFactoryInstance : IInteropWrapperFactory
    {
        private IProductInfo _productInfo;
        private IInteropHFTools _hfTools;
        private static WrapperFactoryInstance _instance;

        /// <summary>
        /// Cache entry pairing a profile result with the file timestamp it was computed for.
        /// </summary>
        private class ProfileCache
        {
            private OutputParams _profileInfo;
            public OutputParams ProfileInfo
            {
                get { return _profileInfo; }
                set { _profileInfo = value; }
            }

            private DateTime _lastWrite = DateTime.MinValue;
            public DateTime LastWrite
            {
                get { return _lastWrite; }
                set { _lastWrite = value; }
            }
        }

        /// <summary>
        /// Keyed by the request's SaveToXML string; every access to it happens under a lock on this
        /// dictionary.
        /// </summary>
        private Dictionary<string, ProfileCache> _profileInfos = new Dictionary<string, ProfileCache>();

        private WrapperFactoryInstance(IProductInfo productInfo, IInteropHFTools hfTools)
        {
            _hfTools = hfTools;
            _productInfo = productInfo; 
        }

        public static IInteropWrapperFactory CreateFactory(IProductInfo productInfo, IInteropHFTools hfTools)
        {
            if (_instance == null)
            {
                _instance = new WrapperFactoryInstance(productInfo, hfTools);
            } 
            
            if (_instance.ProductInfo == null)
            {
                _instance.ProductInfo = productInfo;
            }
            return _instance;
        }

        public static WrapperFactoryInstance GetFactory()
        {
            return _instance;
        }

        /// <summary>
        /// Clears the static instance so the next CreateFactory builds a new one with an empty
        /// profile cache.
        /// </summary>
        public static void ReleaseSingleton_ForTest()
        {
            _instance = null;
        }

        #region IInteropWrapperFactory Members

        public IProductInfo ProductInfo
        {
            get { return _productInfo; }
            set { _productInfo = value; }
        }


        public OutputParams GetProfileParams(InputParams inParams)
        {
            // Results are cached only when FilePathName names an existing file, because the
            // timestamp is the only staleness check; other requests go to the tools on every call
            // and are never stored.
            var bCacheIt = false;
            var oLastWrite = DateTime.MinValue;
            string xmlIn = inParams.SaveToXML();
            string filePathName = inParams.FilePathName;
            if (!String.IsNullOrEmpty(filePathName) && File.Exists(filePathName))
            {
                oLastWrite = File.GetLastWriteTime(filePathName);
                bCacheIt = true;
            }

            lock (_profileInfos)
            {            
                if (_profileInfos.ContainsKey(xmlIn))
                {
                    // Example: a result cached at write time T1; after the file is rewritten at T2
                    // the timestamps differ, the entry is removed, and the fresh result is stored
                    // with T2. An existing entry is also dropped when the file no longer exists.
                    if (bCacheIt && _profileInfos[xmlIn].LastWrite == oLastWrite)
                    {
                        return _profileInfos[xmlIn].ProfileInfo;
                    }
                
                    _profileInfos.Remove(xmlIn);
                }
            }        
           
            // Queried outside the lock, so two callers with the same request can both query; the
            // ContainsKey check below keeps the first stored result. Null results are returned
            // without caching.
            var profileInfo = _hfTools.ProfileAccess.GetProfileParams(inParams);
            if (profileInfo == null)
            {
                return null;
            }
         
            if (bCacheIt)
            {
                lock (_profileInfos)
                {
                    if (!_profileInfos.ContainsKey(xmlIn))
                    {
                        var oCached = new ProfileCache();
                        oCached.ProfileInfo = profileInfo;
                        oCached.LastWrite = oLastWrite;                        
                        _profileInfos.Add(xmlIn, oCached);
                    }
                }                
            }

            return profileInfo;
        }

        public Int32 ColorConvertPreview(string colorXML, string imgXML, Int32 inputLength, Byte[] inArray, Int32 inLength, out Byte[] rawConvertedImageData, out global::System.Drawing.Color paperTint )
        {
            Byte iR, iG, iB;
            Int32 ret = _hfTools.ColorConvertPreview(colorXML, imgXML, inputLength, inArray, inLength, out rawConvertedImageData, out iR, out iG, out iB );
            // FromArgb with three components yields alpha 255; the tools' return code is passed
            // back unchanged.
            paperTint = global::System.Drawing.Color.FromArgb(iR, iG, iB);
            return ret;
        }

        public Int32 ColorConvertPreviewA(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out Byte[] rawConvertedImageData, out Byte[] rawConvertedAImageData, out global::System.Drawing.Color paperTint)
        {

            Byte iR, iG, iB;
            Int32 ret = _hfTools.ColorConvertPreviewA(colorXML, imgXML, inputLength, inArray, inLength, out rawConvertedImageData, out rawConvertedAImageData, out iR, out iG, out iB );
            paperTint = global::System.Drawing.Color.FromArgb( iR, iG, iB );
            return ret;
        }
        /// <summary>
        /// Returns the inner text of the first node matched by the union path, or an empty string
        /// if none matches; LoadXml throws XmlException for malformed input.
        /// </summary>
        private string GetFilePathNameFromXml(string inParamsXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(inParamsXml);
            string strRet = string.Empty;
            var node = doc.SelectSingleNode("ProfileInfo|filepathname");
            if (node != null)
            {
                strRet = node.InnerText;
            }
            return strRet;
        }


        #endregion
    }
}
