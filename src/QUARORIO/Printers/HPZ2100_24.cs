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
	/// Printer Model HP Z2100 24"
	/// </summary>
	[QUARORIOLabel("HP Z2100 24\"", ResourceType=typeof(Resources), SearchValue="HpZ2100_24")]
    [QUARORIOId("A8B3F0B3-74CC-4542-8D13-DF99D7BA2ED9")]
    [QUARORIOLicense(2514)]
    [QUARORIOImage("HP_Z2100")]
    public class HPZ2100_24 : HPZ2100
	{
	}
}
