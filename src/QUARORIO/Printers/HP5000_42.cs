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
    /// Printer Model HP_5000_42 42 Inches
    /// </summary>
    [QUARORIOLabel("HP DesignJet 5000 42\"", ResourceType=typeof(Resources), SearchValue="HpDesignJet5000_42")]
    [QUARORIOId("354600BD-F4AD-468b-A7B1-90B8E356C5CD")]
    [QUARORIOLicense(2505)]
    [QUARORIOImage("HP_5x00")]
    public class HP5000_42 : HP5x00Base
    {
    }
}
