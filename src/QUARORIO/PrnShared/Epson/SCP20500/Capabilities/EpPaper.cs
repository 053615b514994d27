/*
 * Paper entry read from XML that adds a base media, a manufacturer string and two integer ids to
 * the inherited paper data.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
	[XmlRoot(ElementName="Paper", Namespace="EpsonSCP")]
	public class EpPaper : Printer.Paper, IEpHtmSallyPaper
	{
		#region private fields
		
		private EpPaperBaseMedia _baseMedia;
		private string _manufacturer;
		/// <summary>
		/// Both ids stay 0 when the XML has no element for them.
		/// </summary>
		private int _htmIdPb = 0;
		private int _htmIdMb = 0;
		
		#endregion
		
		#region public properties
		
		/// <summary>
		/// BaseMedia alone is bound in the EpsonSCS namespace, so its XML element must carry that
		/// namespace to be read.
		/// </summary>
		[XmlElement(Namespace="EpsonSCS")]
		public EpPaperBaseMedia BaseMedia
		{
			get { return _baseMedia; }
			set { _baseMedia = value; }
		}
		
		[XmlElement(Namespace="EpsonSCP")]
		public string Manufacturer
		{
			get { return _manufacturer; }
			set { _manufacturer = value; }
		}
		
		[XmlElement(Namespace="EpsonSCP")]
		public int HtmIdPb
		{
			get { return _htmIdPb; }
			set { _htmIdPb = value; }
		}
		[XmlElement(Namespace="EpsonSCP")]
		public int HtmIdMb
		{
			get { return _htmIdMb; }
			set { _htmIdMb = value; }
		}
		#endregion
	}
}
