using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	/// <summary>
	/// L25500 print mode; PrintModeXml is the print mode section the job ticket takes over as is.
	/// </summary>
	[XmlRoot(ElementName = "PrintMode", Namespace = "HP")]
	public class HpPrintMode : PrintMode
	{
		[XmlElement(ElementName = "PrintModeXml")]
		public string PrintModeXml;
	}
}
