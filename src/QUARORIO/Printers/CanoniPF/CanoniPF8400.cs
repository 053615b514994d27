/*
 * Declares the Canon iPF 8400 printer model. It reuses all CanoniPFx400 behaviour, and its
 * attributes bind CanoniPFx400AdvancedPaper and CnCpAdvancedPaper as the advanced-paper variants
 * for the factory.
 */
namespace QUARORIO.Printers.CanoniPF
{
	[Tools.Attributes.QUARORIOIdAttribute("CA8400C5-3523-42EE-AA56-007DF388C7D0")]
	[Tools.Attributes.QUARORIOLabelAttribute("Canon iPF 8400", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "CanoniPF8400")]
	[Tools.Attributes.QUARORIOLicenseAttribute(4517)]
	[Tools.Attributes.QUARORIOImageAttribute("Canon_IPF8400")]
	[Tools.Attributes.FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaper), typeof(CanoniPFx400AdvancedPaper))]
	[Tools.Attributes.FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaperContainer), typeof(PrnShared.Canon.CpAction.CnCpAdvancedPaper))]
	internal class CanoniPF8400 : CanoniPFx400
	{
		public CanoniPF8400()
			: base()
		{
		}
	}
}
