/*
 * Abstract base for the HP Z3100 24" and 44" models; it adds only a capabilities class with its
 * own static paper and print-mode container.
 */
using System.Drawing.Design;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.Localized.Resources.Properties;

using QUARORIO.BasicTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;


namespace QUARORIO.Printers
{
	/// <summary>
	/// Printer Model HPZ3100 The High end HP_Z3100 Models with the Resins and 500 ml Inks.
	/// </summary>
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    public abstract class HPZ3100 : HPZ3x00
	{
        public class PrinterModelCapabilities : HPZ3x00.PrinterModelCapabilities
        {
			/// <summary>
			/// This is a separate static object from HPZ2100's, so Z3100 and Z2100 models fill
			/// different containers.
			/// </summary>
			protected static HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer s_paperPrintModeList = new PaperPrintmodesContainer();
            protected override HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintContainer
            {
                get { return s_paperPrintModeList;}
            }
        }
	}
}
