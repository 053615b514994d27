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
	/// Printer Model HP Z3100 24"
	/// </summary>
	[QUARORIOLabel("HP Z3100 24\"", ResourceType=typeof(Resources), SearchValue="HpZ3100_24")]
    [QUARORIOId("C6B18D4D-9C81-47eb-A86C-A56073CE4629")]
    [QUARORIOLicense(2515)]
    [QUARORIOImage("HP_Z3100")]
    public class HPZ3100_24 : HPZ3100
	{
	}
}
