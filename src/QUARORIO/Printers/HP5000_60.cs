using System.Drawing.Design;

using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.BasicTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Printer Model HP_5000_60 60 Inches
    /// </summary>
    [QUARORIOLabel("HP DesignJet 5000 60\"", ResourceType=typeof(Resources), SearchValue="HpDesignJet5000_60")]
    [QUARORIOId("B162DC47-B109-416b-B1F7-97296D052FC3")]
    [QUARORIOLicense(2507)]
    [QUARORIOImage("HP_5x00")]
    public class HP5000_60 : HP5x00Base
    {
    }
}
