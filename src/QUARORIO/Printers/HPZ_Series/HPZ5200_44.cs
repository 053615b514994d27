using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.Tools.Attributes;
using ResProxy = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.Printers.HPZ_Series
{
	/// <summary>
	/// HP Z5200 44" printer model.
	/// </summary>
	[QUARORIOIdAttribute("3978D01A-CA29-48A5-A91E-B60B8E50B645")]
	[QUARORIOLabel("HP Z5200 44\"", SearchValue="HpZ5200_44", ResourceType = typeof(ResProxy))]
	[QUARORIOLicense(2524)]
	[QUARORIOImage("HP_Z5200")]
	public class HPZ5200_44 : HPZ5200
	{

	}
}
