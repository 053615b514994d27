/*
 * Describes one print mode read from an XML node: its supported flag, name, id, bidirectional and
 * halftone flags, calibration type, horizontal and vertical resolution, and pass count. All values
 * are read once in the constructor with fixed defaults and cannot be changed afterwards. The
 * Resolution property turns the resolutions and pass count into a display item. That item is built
 * on first access and cached.
 */
using System.Windows;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// documents the possible modes of the printer
    /// </summary>
    public sealed class HPZ_PrintMode
    {
        #region Constants
        public const string SEPARATOR_FORMAT = " {0} ";
        public const string SUB_SEPARATOR_FORMAT = "{0} ";
        public const string XPM_None = "";
        public const string XPM_0 = "XPM0";
        public const string XPM_1 = "XPM1";
        public const string XPM_2 = "XPM2";
        public const string XPM_3 = "XPM3";
        public const string XPM_4 = "XPM4";
        public const string XPM_5 = "XPM5";

        #endregion

        #region Fields

        private int mID = -1;
        private bool mSupported = true;
        private string mDescription = string.Empty;
        private bool mBiDir;
        private CaliType _caliType;

        private int mHRes;
        private int mVRes;
        private int mPasses;

        private QUARORIOPropertyItem mResolution = null;

        /// <summary>
        /// Indicates weather Halftone with Drivers from QUARORIO or from HP is used
        /// </summary>
        private bool _isHalftone = true;

        #endregion


        
        /// <summary>
        /// Initiates an instance of the printModeInfo
        /// </summary>
        /// <param name="xmlInfo"></param>
        public HPZ_PrintMode(XmlNode xmlInfo)
        {
            // The defaults passed here give supported true, id -1 and bidirectional false, and
            // below, 1200 for each resolution and 1 pass.
            mSupported = XmlTool.ReadXmlNodeBool(xmlInfo, "supported", true);
            mDescription = XmlTool.ReadXmlNode(xmlInfo, "name");
            mID = XmlTool.ReadXmlNodeInt(xmlInfo, "HPZ_Series_PrintMode|id", -1);

            mBiDir = XmlTool.ReadXmlNodeBool(xmlInfo, "HPZ_Series_PrintMode|isBiDir", false);
            // Defaults to true, so a mode without this node is reported through IsQUARORIODriver
            // as using the QUARORIO halftone.
            _isHalftone = XmlTool.ReadXmlNodeBool(xmlInfo, "HPZ_Series_PrintMode|isHalftone", true);

            string tmpCaliType = string.Empty;
            tmpCaliType = XmlTool.ReadXmlNode(xmlInfo, "HPZ_Series_PrintMode|CaliType");

            // An empty or unrecognised CaliType text falls back to ctMX3, so every mode ends up
            // with one of the three known types.
            switch (tmpCaliType) 
            {
                case "ctMX3": _caliType = CaliType.ctMX3;
                    break;
                case "ctMX4": _caliType = CaliType.ctMX4;
                    break;
                case "ctMXC": _caliType = CaliType.ctMXC;
                    break;
                default: _caliType = CaliType.ctMX3;
                    break;
            }
            // ctMXC modes use a single resolution element for both axes. Other types read separate
            // horizontal and vertical raster values, which may differ, for example 1200 and 600.
            if (_caliType == CaliType.ctMXC)
            {
                mHRes = XmlTool.ReadXmlNodeInt(xmlInfo, "HPZ_Series_PrintMode|resolution", 1200);
                mVRes = mHRes;
            }
            else
            {
                mHRes = XmlTool.ReadXmlNodeInt(xmlInfo, "HPZ_Series_PrintMode|rasterFormatHRes", 1200);
                mVRes = XmlTool.ReadXmlNodeInt(xmlInfo, "HPZ_Series_PrintMode|rasterFormatVRes", 1200);
            }
            
            mPasses = XmlTool.ReadXmlNodeInt(xmlInfo, "HPZ_Series_PrintMode|numPasses", 1);
        }

        #region Properties
        
        public int ID
        {
            get
            {
                return mID;
            }
        }

        public bool Supported
        {
            get
            {
                return mSupported;
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
        }

        public bool BiDir
        {
            get
            {
                return mBiDir;
            }
        }

        public bool IsQUARORIODriver
        {
            get
            {
                return _isHalftone;
            }
        }

        public QUARORIO.CP.Printer.CaliType CaliType
        {
            get
            {
                return _caliType;
            }
        }

        public int vRes
        {
            get
            {
                return mVRes;
            }
        }

        public int hRes
        {
            get
            {
                return mHRes;
            }
        }

        /// <summary>
        /// Built lazily and cached. The resolution fields are set only in the constructor, so the
        /// cached values stay accurate, but the text keeps the resource strings current at first
        /// access. Unequal axes use the VertHorDifferent format with horizontal, vertical and
        /// passes; equal axes use VertHorEqual with one resolution and passes. For example, 1200 x
        /// 600 with 2 passes formats (1200, 600, 2). The item's value is always the horizontal
        /// resolution.
        /// </summary>
        public QUARORIOPropertyItem Resolution
        {
            get
            {
                if (mResolution == null)
                {
                    string resStr = string.Empty;

                    if (mHRes != mVRes)
                    {
                        resStr = string.Format(Resources.HPZ_Resolution_VertHorDifferent, mHRes, mVRes, mPasses);
                    }
                    else
                    {
                        resStr = string.Format(Resources.HPZ_Resolution_VertHorEqual, mHRes, mPasses);
                    }

                    mResolution = new QUARORIOPropertyItem(resStr, mHRes);
                }
                return mResolution;
            }
        }

        #endregion

    }
}
