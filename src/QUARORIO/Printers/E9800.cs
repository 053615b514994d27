/*
 * Registers a model that adds only its label, search value, id, license and image to Ex800Base and
 * overrides nothing.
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
    /// <summary>
    /// The image is shared with E9400, and no factory variants are listed, so all nested types come
    /// from Ex800Base.
    /// </summary>
    [QUARORIOLabel("Epson Stylus Pro 9800", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro9800")]
    [QUARORIOId("C12904C8-8514-44b3-8952-18C2F31C2D57")]
    [QUARORIOLicense(1515)]
    [QUARORIOImage("EPSON_98xx_94xx")]
	public class E9800 : Ex800Base
	{
        public E9800()
        {

        }
    }
}
