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
	/// Printer Model HP Z2100 44"
	/// </summary>
	[QUARORIOLabel("HP Z2100 44\"", ResourceType = typeof(Resources), SearchValue="HpZ2100_44")]
    [QUARORIOId("908111CD-6D09-4b5e-A1E5-9D275BAEE5C3")]
    [QUARORIOLicense(2512)]
    [QUARORIOImage("HP_Z2100")]
    public class HPZ2100_44 : HPZ2100
	{
	}
}
