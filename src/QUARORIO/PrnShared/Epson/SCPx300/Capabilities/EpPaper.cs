/*
 * Extends the shared paper description with a manufacturer string and four integer IDs, declared
 * the same way in the SCPx300 and SCPx500 capability namespaces so that the SCPx500 EpPrinterModel
 * can bind Paper elements to its own EpPaper type. Each added property passes straight through to
 * its field, and XmlSerializer reads and writes it as an element in the EpsonSCP namespace.
 */
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
	[XmlRoot(ElementName = "Paper", Namespace = "EpsonSCP")]
	public class EpPaper : QUARORIO.PrnShared.Printer.Paper
    {
		/// <summary>
		/// Null until set; XmlSerializer writes no Manufacturer element while it is null, and
		/// reading XML without that element leaves it null.
		/// </summary>
		private string _manufacturer;
		/// <summary>
		/// The four integer IDs stay 0 when their element is absent from the XML being read.
		/// </summary>
		private int _htmIdPb;
		private int _htmIdMb;
		private int _htIdPb;
		private int _htIdMb;

		[XmlElement(Namespace = "EpsonSCP")]
		public string Manufacturer
		{
			get { return _manufacturer; }
			set { _manufacturer = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtmIdPb
		{
			get { return _htmIdPb; }
			set { _htmIdPb = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtmIdMb
		{
			get { return _htmIdMb; }
			set { _htmIdMb = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtIdPb
		{
			get { return _htIdPb; }
			set { _htIdPb = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtIdMb
		{
			get { return _htIdMb; }
			set { _htIdMb = value; }
		}
	}
}

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
	[XmlRoot(ElementName = "Paper", Namespace = "EpsonSCP")]
	public class EpPaper : QUARORIO.PrnShared.Printer.Paper
    {
		private string _manufacturer;
		private int _htmIdPb;
		private int _htmIdMb;
		private int _htIdPb;
		private int _htIdMb;

		[XmlElement(Namespace = "EpsonSCP")]
		public string Manufacturer
		{
			get { return _manufacturer; }
			set { _manufacturer = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtmIdPb
		{
			get { return _htmIdPb; }
			set { _htmIdPb = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtmIdMb
		{
			get { return _htmIdMb; }
			set { _htmIdMb = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtIdPb
		{
			get { return _htIdPb; }
			set { _htIdPb = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtIdMb
		{
			get { return _htIdMb; }
			set { _htIdMb = value; }
		}
	}
}
