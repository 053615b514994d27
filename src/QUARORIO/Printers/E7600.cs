/*
 * Registers the model with its label, id, license and image, and swaps in capabilities that allow
 * horizontal borderless printing without vertical borderless.
 */
using QUARORIO.CP.Printer;
using BasicTools.Logging;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.PrnShared;
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.PrnShared.Utils;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers 
{
    [QUARORIOLabel("Epson Stylus Pro 7600", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro7600")]
    [QUARORIOId("FC10C7CF-DB0F-4f7d-8988-CF79D601AB4B")]
    [QUARORIOLicense(1506)]
    [QUARORIOImage("EPSON_7600")]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
	public class E7600 : Ex600Base
	{
        public E7600()
        {

        }

        #region PrinterModelCapabilities
        /// <summary>
        /// Derives from EpsonBase.PrinterModelCapabilities, not from a capabilities type of
        /// Ex600Base.
        /// </summary>
        public class PrinterModelCapabilities : EpsonBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Returning true reports that this model can print horizontally borderless without
            /// also being vertically borderless.
            /// </summary>
            public override bool HorizBorderlessWithoutVertical
            {
                get { return true; }
            }
        }
        #endregion PrinterModelCapabilities
    }
}
