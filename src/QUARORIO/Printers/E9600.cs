/*
 * Registers a model that adds only its label, search value, id, license and image to Ex600Base and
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
    /// No factory variants are listed here, unlike E7600, so the inherited capabilities are used as
    /// they are.
    /// </summary>
    [QUARORIOLabel("Epson Stylus Pro 9600", ResourceType = typeof(Resources),
        SearchValue = "EpsonStylusPro9600")]
    [QUARORIOId("77519BDB-D622-42b1-B1E2-B512BCBFC1E9")]
    [QUARORIOLicense(1509)]
    [QUARORIOImage("EPSON_9600")]
	public class E9600 : Ex600Base
	{
        public E9600()
        {

        }
    }
}
