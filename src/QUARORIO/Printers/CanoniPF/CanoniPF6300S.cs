/*
 * Registers a Canon iPF 6300S printer model through its attributes, which pair IAdvancedPaper with
 * AdapterAdvancedPaper, and takes all behaviour from Canon_iPF_series without adding any.
 */
using QUARORIO.CPTypes.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.Canon;
using QUARORIO.Tools.Attributes;

using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers.CanoniPF
{
	[QUARORIOLabel("Canon iPF 6300S", SearchValue = "CanoniPF6300S", ResourceType = typeof(Resources))]
	[QUARORIOId("CA635424-A3F4-4036-B0B5-838591AF38C4")]
	[QUARORIOLicense(4511U)]
	[QUARORIOImage("Canon_IPF6300S")]
	[FactoryProductVariant(typeof(IAdvancedPaper), typeof(AdapterAdvancedPaper))]
	internal class CanoniPF6300S : Canon_iPF_series
	{
		public CanoniPF6300S()
		{
		}
	}
}
