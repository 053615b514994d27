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
	/// Printer Model HP Z3100 44"
	/// </summary>
	[QUARORIOLabel("HP Z3100 44\"", ResourceType=typeof(Resources), SearchValue="HpZ3100_44")]
    [QUARORIOId("DAE09F4C-B0C9-47e6-8C49-90426F8517B7")]
    [QUARORIOLicense(2513)]
    [QUARORIOImage("HP_Z3100")]
    public class HPZ3100_44 : HPZ3100
	{
	}
}
