/*
 * Registers one printer model with no members of its own; its attributes supply the label, id,
 * license number and image key, and it uses the same image key as CanoniPF6300. Its paper types
 * come from the same two factory mappings.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.Printers.Canon
{
		[QUARORIOLabelAttribute("Canon iPF 6350", ResourceType = typeof(Resources), SearchValue = "CanoniPF6350")]
		[QUARORIOIdAttribute("E1A5E9E0-6B2F-4142-BD29-343B4B9D7329")]
		[QUARORIOLicenseAttribute(4508)]
		[QUARORIOImageAttribute("Canon_IPF63X0")]
        [FactoryProductVariant(typeof(IAdvancedPaper), typeof(CanonAdvancedPaper))]
        [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(CpAdvancedPaper))]
		class CanoniPF6350 : Canon_iPF_series
		{
		}
}
