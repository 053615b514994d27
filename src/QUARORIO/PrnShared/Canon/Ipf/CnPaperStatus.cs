/*
 * Holds the printer's current paper state. CnPaperStatus is a response whose single property wraps
 * a CnPrinterPaperStatus and raises a change notification only when Equals reports a difference.
 * CnPrinterPaperStatus keeps tray, size, orientation, name and type fields, maps its numeric tray
 * id to a display alias, and makes shallow copies through Clone. A new instance defaults to the
 * roll tray, portrait orientation, zero size and an empty name.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Types;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    #region Printer/Version

    [Serializable]
    public class CnPaperStatus : CpResponseBase
    {
        /// <summary>
        /// Starts with a default status, so the getter returns a non-null object before anything is
        /// set.
        /// </summary>
        private CnPrinterPaperStatus _paperStatus = new CnPrinterPaperStatus();

        public CnPrinterPaperStatus PaperStatus
        {
            get { return _paperStatus; }
            set
            {
                // Equals ignores PaperType and PaperTypeEx, so a value that differs only in those
                // is neither stored nor announced.
                if (!_paperStatus.Equals(value))
                {
                    _paperStatus = value;
                    base.OnPropertyChanged("PaperStatus");
                }
            }
        }
    }

    public class CnPrinterPaperStatus : ICloneable
    {
        private const string TopTrayAlias = "Manual Feed";
        private const string FrontTrayAlias = "Thick Paper Feed";
        private const string RollTrayAlias = "Roll 1";
        private const string UnknownTrayAlias = "Unknonw";

        /// <summary>
        /// Numeric tray ids accepted through TrayAliasId; only these three map to a named alias.
        /// </summary>
        enum TrayAliasEnum
        {
            Top   = 18,
            Front = 19,
            Roll  = 201
        }

        TrayAliasEnum _trayAliasId = TrayAliasEnum.Roll;

        int _paperSizeWidth = 0;
        int _paperSizeHeight = 0;

        bool _portrait = true;

        bool _userDefined = false;

        string _paperName = string.Empty;
        int _paperType = 0;
        int _paperTypeEx = 0;

        public bool IsRoll => _trayAliasId == TrayAliasEnum.Roll;

        public bool IsManualFeed => _trayAliasId == TrayAliasEnum.Top;

        /// <summary>
        /// For example, TrayAliasId = 19 gives FrontTrayAlias, with IsRoll and IsManualFeed both
        /// false. An id such as 5 falls to the default branch and gives UnknownTrayAlias.
        /// </summary>
        public string TrayAlias
        {
            get
            {
                switch(_trayAliasId)
                {
                    case TrayAliasEnum.Top:
                        return TopTrayAlias;

                    case TrayAliasEnum.Front:
                        return FrontTrayAlias;

                    case TrayAliasEnum.Roll:
                        return RollTrayAlias;

                    default:
                        return UnknownTrayAlias;
                }

            }
        }

        /// <summary>
        /// Paper width
        /// </summary>
        public int PaperSizeWidth
        {
            get { return _paperSizeWidth; }
            set { _paperSizeWidth = value; }
        }

        /// <summary>
        /// Paper height
        /// </summary>
        public int PaperSizeHeight
        {
            get { return _paperSizeHeight; }
            set { _paperSizeHeight = value; }
        }

        public int TrayAliasId
        {
            get { return (int)_trayAliasId; }
            set
            {
                // The cast accepts any int without checking, so an id outside the enum is stored
                // and reads back unchanged.
                _trayAliasId = (TrayAliasEnum)value;
            }
        }

        public bool Portrait
        {
            get { return _portrait; }
            set { _portrait = value; }
        }

        public string PaperName
        {
            get { return _paperName; }
            set { _paperName = value; }
        }

        public int PaperType { get { return _paperType; } set { _paperType = value; }}
        public int PaperTypeEx { get { return _paperTypeEx; } set { _paperTypeEx = value; }}

        public bool UserDefined { get { return _userDefined; } set { _userDefined = value; }}

        /// <summary>
        /// Repeats the field initializers, so two newly built instances compare equal.
        /// </summary>
        public CnPrinterPaperStatus()
        {
            _paperName = string.Empty;
            _paperType = 0;
            _paperTypeEx = 0;
            
            _userDefined = false;

            _paperSizeWidth  = 0;
            _paperSizeHeight = 0;

            _portrait  = true;
            _trayAliasId = TrayAliasEnum.Roll;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // MemberwiseClone copies each field; all of them are value types or strings, so the
            // copy shares nothing that can be changed in place.
            return MemberwiseClone();
        }

        public CnPrinterPaperStatus Clone()
        {
            return ((ICloneable) this).Clone() as CnPrinterPaperStatus;
        }

        #endregion

        /// <summary>
        /// Compares name, width, height, orientation, tray and the user-defined flag; PaperType and
        /// PaperTypeEx are left out. This is an overload, not an override of object.Equals, so
        /// object.Equals and collections still use reference equality.
        /// </summary>
        public bool Equals(CnPrinterPaperStatus compare)
        {
            if (compare == null)
                return false;

            return _paperName == compare._paperName &&
                _paperSizeHeight == compare._paperSizeHeight &&
                _paperSizeWidth == compare._paperSizeWidth &&
                _portrait == compare._portrait &&
                _trayAliasId == compare._trayAliasId &&
                _userDefined == compare._userDefined;
        }
    }


    #endregion
}
