/*
 * Holds one Canon print medium: its ids, names, option bit field and the quality and resolution
 * modes that belong to it. FillQualityAndResList takes the optimize modes gathered by GetOptimize
 * and, for each one, calls FilterOptimizeMode and then GetQualityAndRes. AddQualityAndResData adds
 * each quality and resolution pair to the list twice, once as is and once with Bidir set. The
 * static CreateUniqueId overloads build a Guid from a name or from numeric type values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace QUARORIO.PrnShared.Canon
{
    public partial class CanonDataMedia
    {
        /// <summary>
        /// Set by SetDataBuffer, which stores the pointer as given and copies nothing.
        /// </summary>
        unsafe private byte* _mediaData;
        private ushort _mediaId;
        private ushort _mediaIdEx;
        private string _mediaName;
        private string _mediaNameEnglish;
        /// <summary>
        /// Bit field set by SetMediaOption: bit 2 drives HasBorderlessPrint and bit 21 drives
        /// UseMatteBlack.
        /// </summary>
        private uint _mediaOption;
        private uint _mediaMargin;
        private short _defaultQualityIndex;
        private short _defaultOptimizeIndex;
        private List<CanonDataOptimize> _optimizeModeList;
        private List<CanonQualityAndRes> _qualityAndResList;

        public CanonDataMedia(ushort mediaId, ushort mediaIdEx)
        {
            this._mediaId = mediaId;
            this._mediaIdEx = mediaIdEx;
            this._mediaName = string.Empty;
            this._mediaNameEnglish = string.Empty;
            this._mediaOption = 0u;
            this._mediaMargin = 0u;
            // Both default indexes start at -1, which is outside every list index.
            this._defaultQualityIndex = -1;
            this._defaultOptimizeIndex = -1;
            this._optimizeModeList = new List<CanonDataOptimize>();
            this._qualityAndResList = new List<CanonQualityAndRes>();
        }

        public ushort MediaId
        {
            get { return this._mediaId; }
        }

        public ushort MediaIdEx
        {
            get { return this._mediaIdEx; }
        }

        public string MediaName
        {
            get { return this._mediaName; }
        }

        public string MediaNameEnglish
        {
            get { return this._mediaNameEnglish; }
        }

        public bool UseMatteBlack
        {
            // True when bit 21 is clear: option 0x200000 gives false and option 0 gives true.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ((this._mediaOption >> 21) & 1u) == 0; }
        }

        public bool HasBorderlessPrint
        {
            // Option 0x4 has bit 2 set, so it gives true.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ((this._mediaOption >> 2) & 1u) != 0; }
        }

        public bool HasValidQualityAndRes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this._qualityAndResList.Count > 0; }
        }

        public IList<CanonQualityAndRes> MediaList
        {
            // Returns the list itself, not a copy, so callers see entries added later.
            get { return this._qualityAndResList; }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool FillQualityAndResList(int dbType)
        {
            // Stops at the first step that fails and returns false, and entries already added for
            // earlier modes stay in the list. If the mode list is empty, it returns true and adds
            // nothing.
            if (!this.GetOptimize(dbType))
            {
                return false;
            }

            for (int i = 0; i < this._optimizeModeList.Count; i++)
            {
                if (!this.FilterOptimizeMode(dbType, this._optimizeModeList[i].OptimizeFlag))
                {
                    return false;
                }

                if (!this.GetQualityAndRes(this._optimizeModeList[i], dbType))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stand-ins for the queries of the native Canon media library (IPFML) on this medium's
        /// data (optimize modes, their filter, quality and resolution). That library is not
        /// present here, so each query fails and the list stays as it is.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool GetOptimize(int dbType)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool FilterOptimizeMode(int dbType, uint optimizeFlag)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool GetQualityAndRes(CanonDataOptimize optimize, int dbType)
        {
            return false;
        }

        unsafe public void SetDataBuffer(byte* mediaData)
        {
            this._mediaData = mediaData;
        }

        public void SetMediaOption(uint option)
        {
            this._mediaOption = option;
        }

        public static Guid CreateUniqueId(string name, uint typeEx)
        {
            // The name is hashed as UTF-16 bytes, and only the first four bytes of the SHA-512
            // digest are kept as a uint, so two names can map to the same id. A null name makes
            // GetBytes throw.
            byte[] nameBytes = Encoding.Unicode.GetBytes(name);
            uint nameHash = BitConverter.ToUInt32(new SHA512Managed().ComputeHash(nameBytes), 0);
            return CreateUniqueId(nameHash, typeEx, 0);
        }

        public static Guid CreateUniqueId(uint type, uint typeEx, int duplicateEnumerator)
        {
            // This builds 32 hex digits that Guid parses: 8 zeros, the enumerator as 8 digits,
            // then typeEx and type as 16 digits. For type 1, typeEx 2 and enumerator 0 it gives
            // "00000000000000000000000200000001".
            string guidText = string.Format("00000000{0:X8}{1:X16}", duplicateEnumerator, ((ulong)typeEx << 32) | type);
            return new Guid(guidText);
        }

        unsafe private void AddQualityAndResData(DEF_IPFML_QUALITY_RES* qualityRes, DEF_IPFML_RESOLUTION* resolutionParam, ushort resolutionOption, uint optimizeModeOption, CanonDataOptimize pDataOptimize, int dbType)
        {
            CanonIpfmlQualityRes qualityResData = new CanonIpfmlQualityRes(qualityRes);
            CanonIpfmlResolution resolutionData = new CanonIpfmlResolution(resolutionParam);

            CanonQualityAndRes qualityAndRes = new CanonQualityAndRes(pDataOptimize, qualityResData, resolutionData, resolutionOption, optimizeModeOption, dbType);
            this._qualityAndResList.Add(qualityAndRes);

            // The copy gets Bidir set and then its hash recomputed, so the hash is computed after
            // the Bidir change.
            CanonQualityAndRes bidirQualityAndRes = new CanonQualityAndRes(qualityAndRes);
            bidirQualityAndRes.Bidir = true;
            bidirQualityAndRes.CreateHashCode(dbType);
            this._qualityAndResList.Add(bidirQualityAndRes);
        }
    }
}
