/*
 * Declares the Canon iPF 8410 printer model. It takes all behaviour from CanoniPFx400 and has the
 * same advanced-paper variants as the 8400. It shares the 8400's image key and differs only in its
 * id, label and license number.
 */
namespace QUARORIO.Printers.CanoniPF
{
	[Tools.Attributes.QUARORIOIdAttribute("CA8410CE-C341-4F45-972E-071F4176317E")]
	[Tools.Attributes.QUARORIOLabelAttribute("Canon iPF 8410", ResourceType = typeof(Localized.Resources.Properties.Resources), SearchValue = "CanoniPF8410")]
	[Tools.Attributes.QUARORIOLicenseAttribute(4519)]
	[Tools.Attributes.QUARORIOImageAttribute("Canon_IPF8400")]
	[Tools.Attributes.FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaper), typeof(CanoniPFx400AdvancedPaper))]
	[Tools.Attributes.FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaperContainer), typeof(PrnShared.Canon.CpAction.CnCpAdvancedPaper))]
	internal class CanoniPF8410 : CanoniPFx400
	{
		public CanoniPF8410()
			: base()
		{
		}
	}
}
