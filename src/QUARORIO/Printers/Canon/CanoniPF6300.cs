/*
 * Registers one printer model as a class with no members of its own; its attributes supply the
 * label, id, license number and image key. The two factory variants map IAdvancedPaper to
 * CanonAdvancedPaper and IAdvancedPaperContainer to CpAdvancedPaper.
 */
using QUARORIO.CPTypes;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.Printers.Canon
{
	using QUARORIO.Tools.Attributes;
	using QUARORIO.Localized.Resources.Properties;

	[QUARORIOLabelAttribute("Canon iPF 6300", ResourceType = typeof(Resources), SearchValue = "CanoniPF6300")]
	[QUARORIOIdAttribute("5DD09988-3A4D-447b-A8C2-19C9CCEAF644")]
	[QUARORIOLicenseAttribute(4507)]
	[QUARORIOImageAttribute("Canon_IPF63X0")]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(CanonAdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(CpAdvancedPaper))]
	class CanoniPF6300 : Canon_iPF_series
	{  	
		
	}
}
