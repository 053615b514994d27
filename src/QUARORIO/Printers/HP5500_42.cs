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
    /// Printer Model HP_5500_42 42 Inches
    /// </summary>
	[QUARORIOLabel("HP DesignJet 5500 42\"", ResourceType=typeof(Resources), SearchValue="HpDesignJet5500_42")]
    [QUARORIOId("A8512514-D9F5-48e5-99CD-E9F32F64D06E")]
    [QUARORIOLicense(2506)]
    [QUARORIOImage("HP_5x00")]
    public class HP5500_42 : HP5x00Base
    {
    }
}
