/*
 * Describes the ink layout and calibration rules of a twelve-ink printer series. Cartridge index,
 * ink bit and print-head pairing are three separate lookups over the same twelve colors and must
 * stay consistent with each other. The nested configuration class derives the calibration type
 * from the print mode of the current paper, and dot proofing and prelinearization both follow from
 * whether that type is ctMXC.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ProductInfo;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using CaliType = QUARORIO.CP.Printer.CaliType;
using QUARORIO.BasicTypes.States;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
	/// <summary>
    /// HP Z3100 series printer base class (3 models)
	/// </summary>
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HPZ3x00.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(HPZ3x00.PrinterModelCapabilities))]
    public abstract class HPZ3x00 : HPZSeriesBase
	{
        private const string RED_STR    = "r";
        private const string GREEN_STR  = "g";
        private const string BLUE_STR   = "b";

        /// <summary>
        /// Built once, from the three channel letters above, before the class is first used; the
        /// new modifier hides the inherited field of the same name.
        /// </summary>
        protected new static IInkColorDomain _inkColorDomain = InkColorDomainFactory.Create( new String[] { RED_STR, GREEN_STR, BLUE_STR } );

        protected HPZ3x00()
        {
        }

        /// <summary>
        /// Twelve cartridges, matching indices 1 to 12 in GetColorOfCartridge.
        /// </summary>
        protected override int GetInkNr()
        {
            return 12;
        }

        protected override InkColorEnum GetColorOfCartridge(int idx)
        {
            // Indices are 1-based; 0, a negative index or anything above 12 returns Unknown.
            InkColorEnum retVal = InkColorEnum.Unknown;
            switch(idx)
            {
                case 1:
                    retVal = InkColorEnum.Cyan;
                    break;
                case 2:
                    retVal = InkColorEnum.LightLightBlack;
                    break;
                case 3:
                    retVal = InkColorEnum.LightBlack;
                    break;
                case 4:
                    retVal = InkColorEnum.Black;
                    break;
                case 5:
                    retVal = InkColorEnum.Yellow;
                    break;
                case 6:
                    retVal = InkColorEnum.Magenta;
                    break;
                case 7:
                    retVal = InkColorEnum.LightMagenta;
                    break;
                case 8:
                    retVal = InkColorEnum.LightLightMagenta;
                    break;
                case 9:
                    retVal = InkColorEnum.LightLightCyan;
                    break;
                case 10:
                    retVal = InkColorEnum.LightCyan;
                    break;
                case 11:
                    retVal = InkColorEnum.Gray;
                    break;
                case 12:
                    retVal = InkColorEnum.LightGray;
                    break;
            }
            return retVal;
        }

        protected override Int32 GetBitValOfColor(InkColorEnum col)
        {
            // Each of the twelve colors gets the bit equal to its cartridge index minus one, e.g.
            // Cyan in cartridge 1 gets bit 0 and LightGray in cartridge 12 gets bit 11; Unknown or
            // any other color returns -1. Keep this in step with GetColorOfCartridge when changing
            // either.
            Int32 retVal = -1;
            switch (col)
            {
                case InkColorEnum.LightLightMagenta:
                    retVal = 7;
                    break;
                case InkColorEnum.Yellow:
                    retVal = 4;
                    break;
                case InkColorEnum.LightMagenta:
                    retVal = 6;
                    break;
                case InkColorEnum.Magenta:
                    retVal = 5;
                    break;
                case InkColorEnum.LightLightCyan:
                    retVal = 8;
                    break;
                case InkColorEnum.LightCyan:
                    retVal = 9;
                    break;
                case InkColorEnum.LightLightBlack:
                    retVal = 1;
                    break;
                case InkColorEnum.Gray:
                    retVal = 10;
                    break;
                case InkColorEnum.LightGray:
                    retVal = 11;
                    break;
                case InkColorEnum.Black:
                    retVal = 3;
                    break;
                case InkColorEnum.LightBlack:
                    retVal = 2;
                    break;
                case InkColorEnum.Cyan:
                    retVal = 0;
                    break;
            }
            return retVal;
        }

        protected override List<InkColorEnum> GetColorsOfPrintHead(int idx)
        {
            // Six heads with two colors each cover all twelve inks exactly once; the pairs do not
            // follow cartridge order, e.g. head 1 carries the inks of cartridges 2 and 1.
            List<InkColorEnum> retVal = new List<InkColorEnum>();
            switch (idx)
            {
                case 1:
                    retVal.Add(InkColorEnum.LightLightBlack);
                    retVal.Add(InkColorEnum.Cyan);
                    break;

                case 2:
                    retVal.Add(InkColorEnum.Black);
                    retVal.Add(InkColorEnum.LightBlack);
                    break;

                case 3:
                    retVal.Add(InkColorEnum.Yellow);
                    retVal.Add(InkColorEnum.Magenta);
                    break;

                case 4:
                    retVal.Add(InkColorEnum.LightLightMagenta);
                    retVal.Add(InkColorEnum.LightMagenta);
                    break;

                case 5:
                    retVal.Add(InkColorEnum.LightLightCyan);
                    retVal.Add(InkColorEnum.LightCyan);
                    break;

                case 6:
                    retVal.Add(InkColorEnum.Gray);
                    retVal.Add(InkColorEnum.LightGray);
                    break;

                default:
                    // Out-of-range indices, including 0, yield null rather than an empty list, so
                    // callers must check for null.
                    retVal = null;//we do not have a 7th printhead

                    break;
            }
            return retVal;
        }

        public abstract new class PrinterModelCapabilities : HPZSeriesBase.PrinterModelCapabilities
        {
            /// <summary>
            /// The same domain is returned for every paper, unlike the paper-dependent choice in
            /// HPZ3200.
            /// </summary>
            public override IInkColorDomain InkColorDomain
            {
                get { return _inkColorDomain; }
            }

            /// <summary>
            /// Always gray prelinearization, whatever paper is loaded, whereas
            /// RequiredPrelinTypeInternal asks for it only when ctMXC is required.
            /// </summary>
            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get { return PreLinType.hprtGRAY; }
            }
        }

        public new class PrintmodeConfigurationForCaliset : HPZSeriesBase.PrintmodeConfigurationForCaliset
        {
            public override bool IsDotProofAvailable()
            {
                // Both conditions must hold, the DotProof license and a ctMXC calibration; with no
                // paper selected the type falls back to ctMXC, so only the license decides.
                return ((IPrinterModelCapabilitiesEnvironment)Environment).ProductInfo.IsLicenseAvailable(Licenses.DotProof) &&
                        GetRequiredCalibrationType() == CaliType.ctMXC;
            }

            public override CaliType GetRequiredCalibrationType()
            {
                // Without a current paper there is no print mode to ask, so the method returns the
                // ctMXC fallback below.
                if (Media.CurrentPaper != null)
                {
					// The print mode is looked up by the current paper's ID, and its CaliType
					// becomes the result.
					HPZ_PrintMode printMode = GetCurrentPrintmode(Media.CurrentPaper.PaperID);
					// A paper without a print mode is reported as an error trace and then treated
					// like no paper, falling through to ctMXC.
					if (printMode != null)
						return printMode.CaliType;
					else
						PrinterBase.StaticTrace(global::BasicTools.Logging.TraceLevels.Error, "Internal Error - no print mode for current paper (GetRequiredCalibrationType())");
                }

                return CaliType.ctMXC;
            }

            protected override PreLinType RequiredPrelinTypeInternal
            {
                get 
                {
                    // if calibration to 1 color gray or K then we need to prelin
                    if (GetRequiredCalibrationType() == CaliType.ctMXC)
                    {
                        return PreLinType.hprtGRAY;
                    }
                    else
                    {
                        // Any other type, such as ctMX3 or ctMX4, needs no prelinearization.
                        return PreLinType.None;
                    }
                }
            }
        }
    }
}
