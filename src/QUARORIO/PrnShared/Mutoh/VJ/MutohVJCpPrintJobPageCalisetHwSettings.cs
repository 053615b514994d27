/*
 * Hardware settings for a Mutoh page. When the page meets a printer, it takes the current print
 * mode, or else the printer's default for the paper, color mode and resolution, or else the first
 * mode listed for the paper. It clones that mode and writes this object's overprint, scan speed
 * and bidirection into the clone. If Roland-type advanced paper settings are present, a copy of
 * the paper takes calibration, feed speed, vacuum and head height from them, and head height is
 * then cleared again. The scale factors stretch the axis with the higher resolution relative to
 * the lower one.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Mutoh.Capabilities;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using Rl2PrintMode = QUARORIO.PrnShared.Roland.VersaUV.Capabilities.Rl2PrintMode;

namespace QUARORIO.PrnShared.Mutoh.VJ
{
    public class MutohVJCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
    {
        #region Fields

        /// <summary>
        /// Copied into the cloned print mode by MeetPrinter; the default is one pass.
        /// </summary>
        public int Overprint = 1;

        /// <summary>
        /// Copied into the cloned mode, where ValidateScanSped may adjust it.
        /// </summary>
        public int ScanSpeed = 150;

        /// <summary>
        /// Color Mode.
        /// </summary>
        public MutohColorModeEnum ColorMode;

        /// <summary>
        /// Passed with the paper and ColorMode to GetDefaultSettings when no print mode is set yet.
        /// </summary>
        public long ResolutionId;

        public Printer.BiDirection BiDirection;
        #endregion

        #region Properties
        public override double ScaleSquareXFactor
        {
            get 
            {
                Rl2PrintMode roland = _printmode as Rl2PrintMode;
                if (roland != null)
                {
                    // Divides the horizontal resolution by the smaller of the two. For example,
                    // 1440 horizontal and 720 vertical give 2 here and 1 for the Y factor, and
                    // equal resolutions give 1 on both axes.
                    return (double)roland.HorizontalResolution / Math.Min((double)roland.VerticalResolution, (double)roland.HorizontalResolution);
                }
                // With no print mode, or a mode that is not Rl2PrintMode, pixels are treated as
                // square.
                return 1;
            }
        }

        public override double ScaleSquareYFactor
        {
            get
            {
                Rl2PrintMode roland = _printmode as Rl2PrintMode;
                if (roland != null)
                {
                    return (double)roland.VerticalResolution / Math.Min((double)roland.VerticalResolution, (double)roland.HorizontalResolution);
                }
                return 1;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Meet a printer.
        /// </summary>
        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            // Without a paper, or with a paper that is not a MutohPaper, the print mode and paper
            // stay as the base call left them.
            if (_paper == null)
            {
                return;
            }

            if (!(_paper is MutohPaper))
            {
                return;
            }

            MutohPrintMode originalMode = null;

            if(_printmode == null)
            {
                IMutohBasePrinting pr = printer.GetPrintingCapabilities() as IMutohBasePrinting;

                originalMode = pr.GetDefaultSettings(_paper, ColorMode, ResolutionId);
                if (originalMode == null)
                {
                    //any mode will fit 
                    originalMode = pr.GetPrintmodes(_paper).FirstOrDefault() as MutohPrintMode;
                }
            }
            else
            {
                originalMode = _printmode as MutohPrintMode;
            }

            // Nothing changes if no mode was found or the existing mode is not a MutohPrintMode.
            if (originalMode == null)
            {
                return;
            }

            // Works on a clone, so the mode taken from the printer or set before is left untouched
            // and only the copy gets this object's values.
            MutohPrintMode mode = ((ICloneable)originalMode).Clone() as MutohPrintMode;

            mode.Overprint = Overprint;
            mode.ScanSpeed = ScanSpeed;
            // ScanSpeed is passed by reference, so the validated value stays in the clone and this
            // object's ScanSpeed field is not changed.
            mode.ValidateScanSped(ref mode.ScanSpeed);
            mode.BiDir = BiDirection;

            _printmode = mode;

            // Applies only to Roland-type advanced settings. The paper cast to RlPaperBase throws
            // InvalidCastException if the MutohPaper is not one.
            if (_advancedPaper is RlCpAdvancedPaper)
            {
                RlCpAdvancedPaper settings = _advancedPaper as RlCpAdvancedPaper;

                RlPaperBase paper = ((RlPaperBase)_paper).Clone() as RlPaperBase;
                // When feed adjustment is inactive, the fixed string
                // PaperFeedAdjustementDefaultConstStr is used instead; the invariant culture keeps
                // a dot as the decimal separator whatever the locale.
                paper.Calibration = (settings.PaperFeedAdjustmentActive ? settings.PaperFeedAdjustment.ToString(NumberFormatInfo.InvariantInfo) : PaperFeedAdjustementDefaultConstStr);
                paper.FeedSpeed = settings.PaperFeedSpeed.ToString();
                // Vacuum power is written as an empty string when vacuum is inactive.
                paper.PrintingVacuumPower = (settings.VacuumActive ? settings.Vacuum.ToString() : string.Empty);
                paper.HeadHeight = settings.PrintHeadHeight.ToString().ToUpper();

                _paper = ModifyPaperProperties(paper);
            }
        }

        /// <summary>
        /// Modify a paper.
        /// </summary>
        protected RlPaperBase ModifyPaperProperties(RlPaperBase paper)
        {
            // Clears the head height set just before in MeetPrinter; the paper is changed in place
            // and the same object is returned.
            paper.HeadHeight = string.Empty;

            return paper;
        }
        #endregion

        #region Constructors

        #endregion

        private string PaperFeedAdjustementDefaultConstStr = "-999";

        [XmlIgnore]
        public override bool HorizontalMirror
        {
            // Throws NullReferenceException if Printmode is null or is not an RlPrintModeBase.
            get { return (Printmode as RlPrintModeBase).Reverse; }
        }
    }
}
