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
    /// Printer Model HP_5500_60 60 Inches
    /// </summary>
    [QUARORIOLabel("HP DesignJet 5500 60\"", ResourceType=typeof(Resources), SearchValue="HpDesignJet5500_60")]
    [QUARORIOId("C3F8F5BE-4ECC-4245-8E03-E0A429F7A600")]
    [QUARORIOLicense(2508)]
    [QUARORIOImage("HP_5x00")]
    public class HP5500_60 : HP5x00Base
    {
    }
}
