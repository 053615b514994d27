/*
 * Holds per-page hardware settings for a print job: paper size, path and orientation, roll or
 * sheet mode, margins, mirroring and the printer name. UpdateFrom fills these from job XML, and
 * MeetPrinter only forwards to the calibration-set settings. PaperSize computes the printable
 * paper size from the same job XML. PageMargins is an immutable holder of four values, used to
 * read and write the margins. Clone makes a shallow copy, so the clone shares the job and
 * calibration-set settings objects with the original.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [Serializable]
    public class CpPrintJobPageHwSettings : IcpPrintJobPageHwSettings, ICloneable, Icp05JobXmlUser
    {
        protected IcpPrintJobHwSettings hwJobSettings;

        [XmlIgnore]
        public IcpPrintJobHwSettings HwJobSettings
        {
            get { return hwJobSettings; }
            set { hwJobSettings = value; }
        }

        protected IcpPrintJobPageCalisetHwSettings hwCalisetSettings;
        [XmlIgnore]
        public IcpPrintJobPageCalisetHwSettings HwCalisetSettings
        {
            get { return hwCalisetSettings; }
            set { hwCalisetSettings = value; }
        }

        /// <summary>
        /// When no calibration-set settings are attached there is nothing to resolve, and the call
        /// does nothing.
        /// </summary>
        public void MeetPrinter(IConfiguredPrinter printer)
        {
            if (HwCalisetSettings != null)
            {
                HwCalisetSettings.MeetPrinter(printer);
            }
        }

        protected PaperSize paperSize;
        [XmlIgnore]
        public PaperSize PaperSize
        {
            get { return paperSize; }
            set { paperSize = value; }
        }

        protected string paperPath;
        [XmlIgnore]
        public string PaperPath
        {
            get { return paperPath; }
        }

        protected string copyCreator;

        protected PaperOrientation paperOrientation;
        [XmlIgnore]
        public PaperOrientation PaperOrientation
        {
            get { return paperOrientation; }
        }

        protected bool isRoll;
        protected bool userDefined;

        [XmlIgnore]
        public bool UserDefined
        {
            get { return userDefined; }
        }

        [XmlIgnore]
        public bool IsRoll
        {
            get { return isRoll; }
            set { isRoll = value; }
        }
        protected double marginLeft;
        protected double marginRight;
        protected double marginTop;
        protected double marginBottom;

        protected bool _mirroring = false;
        [XmlIgnore]
        public bool VerticalMirroring
        {
            get { return _mirroring; }
            set { _mirroring = value; }
        }

        /// <summary>
        /// Each read builds a new PageMargins. Setting copies the four values into the fields, so
        /// the margins change only through this setter or UpdateFrom.
        /// </summary>
        [XmlIgnore]
        public PageMargins PageMargins
        {
            get { return new PageMargins(marginLeft, marginRight, marginTop, marginBottom); }
            set
            { marginLeft = value.Left; marginRight = value.Right; marginTop = value.Top; marginBottom = value.Bottom; }
        }

        protected string _printerName;
        [XmlIgnore]
        public string PrinterName
        {
            get { return _printerName; }
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Margin order matters. Roll or sheet margins are chosen first, and if horizontal
        /// borderless is on, the borderless margins then replace all four, top and bottom included.
        /// Example: Roll is true, the roll margins are 5, 5, 10, 10 and HorzBorderless is true; the
        /// result is the borderless margins. With HorzBorderless false, the roll margins stay.
        /// </summary>
        public void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings)
        {
            // The PaperSize constructor reads Pages[0], so the job needs at least one page.
            paperSize = new PaperSize(cp05SpreadSettings);
            paperPath = cp05SpreadSettings.SpreadHwSettings.PaperPath;
            userDefined = cp05SpreadSettings.SpreadHwSettings.UserDefined;
            isRoll = cp05SpreadSettings.SpreadHwSettings.Roll;
            // PaperOrientation.GetType() gives the enum type of the current field value.
            // Enum.Parse is case-sensitive here and throws ArgumentException when the text names
            // no member.
            paperOrientation = (PaperOrientation)Enum.Parse(PaperOrientation.GetType(), cp05SpreadSettings.SpreadHwSettings.PaperOrientation);
            _printerName = cp05SpreadSettings.SpreadHwSettings.PrinterName;

            if (cp05SpreadSettings.SpreadHwSettings.Roll)
            {
                marginLeft = cp05SpreadSettings.SpreadHwSettings.RollMarginLeft;
                marginRight = cp05SpreadSettings.SpreadHwSettings.RollMarginRight;
                marginTop = cp05SpreadSettings.SpreadHwSettings.RollMarginTop;
                marginBottom = cp05SpreadSettings.SpreadHwSettings.RollMarginBottom;
            }
            else
            {
                marginLeft = cp05SpreadSettings.SpreadHwSettings.SheetMarginLeft;
                marginRight = cp05SpreadSettings.SpreadHwSettings.SheetMarginRight;
                marginTop = cp05SpreadSettings.SpreadHwSettings.SheetMarginTop;
                marginBottom = cp05SpreadSettings.SpreadHwSettings.SheetMarginBottom;
            }

            // The flag is converted with the invariant culture, so the result does not depend on
            // the current culture settings.
            if (Convert.ToBoolean(cp05SpreadSettings.SpreadHwSettings.HorzBorderless, CultureInfo.InvariantCulture))
            {
                marginLeft = cp05SpreadSettings.SpreadHwSettings.BorderlessMarginLeft;
                marginRight = cp05SpreadSettings.SpreadHwSettings.BorderlessMarginRight;
                marginTop = cp05SpreadSettings.SpreadHwSettings.BorderlessMarginTop;
                marginBottom = cp05SpreadSettings.SpreadHwSettings.BorderlessMarginBottom;
            }
        }
    }

    /// <summary>
    /// An immutable set of four margins. Values are stored exactly as given, with no range checks.
    /// </summary>
    public class PageMargins
    {
        double _left = 0;
        double _right = 0;
        double _top = 0;
        double _bottom = 0;

        public PageMargins(double l, double r, double t, double b)
        {
            _left = l;
            _right = r;
            _top = t;
            _bottom = b;
        }

        public double Left { get { return _left; } }
        public double Right { get { return _right; } }
        public double Top { get { return _top; } }
        public double Bottom { get { return _bottom; } }
    }

    public class PaperSize
    {
        private bool _isRoll;
        private double _width;
        private double _height;

        /// <summary>
        /// For roll paper, the height is the first page's height plus the roll top and bottom
        /// margins, and the width is PaperSizeWidth capped at RollMaxWidth. Example: page height
        /// 1000, margins 5 and 5, width 1200 and RollMaxWidth 1118 give 1118 by 1010. For sheet
        /// paper, the width is capped at SheetMaxWidth and the height is PaperSizeHeight as given.
        /// </summary>
        public PaperSize(ICp05PrintJobXml printJobSettings)
        {
            double topMargin = printJobSettings.SpreadHwSettings.RollMarginTop;
            double bottomMargin = printJobSettings.SpreadHwSettings.RollMarginBottom;
            double pageHeight = (printJobSettings.Pages[0].Size.height + topMargin + bottomMargin);

            double pageWidth = printJobSettings.SpreadHwSettings.PaperSizeWidth;

            _isRoll = printJobSettings.SpreadHwSettings.Roll;

            if (_isRoll)
            {
                _width = pageWidth > printJobSettings.SpreadHwSettings.RollMaxWidth ? printJobSettings.SpreadHwSettings.RollMaxWidth : pageWidth;
                _height = pageHeight;
            }
            else
            {
                _width = pageWidth > printJobSettings.SpreadHwSettings.SheetMaxWidth ? printJobSettings.SpreadHwSettings.SheetMaxWidth : pageWidth;
                _height = printJobSettings.SpreadHwSettings.PaperSizeHeight;
            }
        }

        /// <summary>
        /// This constructor leaves _isRoll false, so SetPageMinLength does nothing for sizes built
        /// this way.
        /// </summary>
        public PaperSize(double width, double height)
        {
            _width = width;
            _height = height;
        }

        public double Width { get { return _width; } }
        public double Height { get { return _height; } }

        /// <summary>
        /// Raises the height of roll paper to at least minPageLength; sheet paper and longer
        /// heights are left unchanged. Example: a roll height of 150 with a minimum of 200 becomes
        /// 200.
        /// </summary>
        public void SetPageMinLength(double minPageLength)
        {
            if (!_isRoll)
            {
                return;
            }

            if (_height < minPageLength)
            {
                _height = minPageLength;
            }
        }
    }
}
