/*
 * Registers a model that adds only its label, search value, id, license and image to Ex400Base and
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
    /// The image name is shared with other 98xx and 94xx models, and no factory variants are
    /// listed.
    /// </summary>
    [QUARORIOLabel("Epson Stylus Pro 9400", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro9400")]
    [QUARORIOId("41CB8CD4-4922-4fdd-B657-309C03BA92B5")]
    [QUARORIOLicense(1518)]
    [QUARORIOImage("EPSON_98xx_94xx")]
	public class E9400 : Ex400Base
	{
        public E9400()
        {

        }
    }
}
