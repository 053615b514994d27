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
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.Printers
{
    #region E7800

    /// <summary>
    /// The image name is shared with other 78xx and 74xx models, and no factory variant attributes
    /// appear, so the nested types of Ex800Base are used unchanged.
    /// </summary>
    [QUARORIOLabel("Epson Stylus Pro 7800", ResourceType = typeof(Resources), 
        SearchValue = "EpsonStylusPro7800")]
    [QUARORIOId("05A4B484-A1D4-450f-92A3-392EA954A206")]
    [QUARORIOLicense(1514)]
    [QUARORIOImage("EPSON_78xx_74xx")]
    public class E7800 : Ex800Base
    {
        public E7800()
        { }
    }

    #endregion
}
