using System.Text;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.Tools.XML;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Roland.CpAction
{
	/// <summary>
	/// Common advanced paper class for those Roland Hi,Lec Hi and Roland VS series printers which supports heating.
	/// It's the printer driver's responsibility to handle only those settings which they support.
	/// They will ignore the rest. 
	/// </summary>
	public class RlCpAdvancedPaperWithHeatingProperties : RlCpAdvancedPaper, IRlCpAdvancedPaperWithHeatingProperties
	{
		private RlHeaterMode _printHeaterMode;
		private RlHeaterMode _dryerMode;

		// set sensible default values
		private int _heaterTempDegree = 35;
		private int _dryerTempDegree = 45;

		public RlCpAdvancedPaperWithHeatingProperties()
		{ }

		/// <summary>
		/// Only the IRlCpAdvancedPaperProperties part of the source is copied here. The heater and
		/// dryer values keep their defaults of 35 and 45 unless CopyFrom is called with the heating
		/// interface.
		/// </summary>
		public RlCpAdvancedPaperWithHeatingProperties(IRlCpAdvancedPaperProperties paper)
			: base(paper)
		{
			// This repeats the copy already done by the base constructor. It copies the same
			// values again and adds none.
			base.CopyFrom(paper); //we need the base paper interface for those cases where parent functions are using base paper interface
		}

		#region IRlCpAdvancedPaperWithHeatingProperties Members

		[QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterMode")]
		public RlHeaterMode PrintHeaterMode
		{
			get { return this._printHeaterMode; }
			set { this._printHeaterMode = value; }
		}

		// this is only sensible when the heater mode is CUSTOM.
		[QUARORIOXmlSerializeProperty(NodeName = "PrintHeaterTemperatureDegree")]
		public int PrintHeaterTemperatureDegree
		{
			get { return this._heaterTempDegree; }
			set { this._heaterTempDegree = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "DryerMode")]
		public RlHeaterMode DryerMode
		{
			get { return this._dryerMode; }
			set { this._dryerMode = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "DryerTemperatureDegree")]
		public int DryerTemperatureDegree
		{
			get { return this._dryerTempDegree; }
			set { this._dryerTempDegree = value; }
		}

		[XmlIgnore]
		public string PrintHeaterStr
		{
			// Panel and Off become fixed words. Any other mode, Custom included, sends the
			// temperature number, so a Custom heater at 35 degrees gives "35".
			get
			{
				StringBuilder sb = new StringBuilder();
				if (PrintHeaterMode == RlHeaterMode.Default)
				{
					sb.Append("PANEL");
				}
				else if (PrintHeaterMode == RlHeaterMode.Off)
				{
					sb.Append("OFF");
				}
				else
				{
					sb.Append(PrintHeaterTemperatureDegree);
				}
				return sb.ToString();
			}
		}

		[XmlIgnore]
		public string DryerStr
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				if (DryerMode == RlHeaterMode.Default)
				{
					sb.Append("PANEL");
				}
				else if (DryerMode == RlHeaterMode.Off)
				{
					sb.Append("OFF");
				} 
				else
				{
					sb.Append(DryerTemperatureDegree);
				}
				return sb.ToString();

			}
		}

		[XmlIgnore]
		public string HeaterTemperature
		{
			// The printer gets the heater value and the dryer value joined by a comma, e.g.
			// "PANEL,45" or "35,OFF". Changing the order or the separator changes what the printer
			// reads.
			get { return string.Format("{0},{1}", PrintHeaterStr, DryerStr); }
		}

		#endregion

		/// <summary>
		/// The base copy runs first, so the heating values are written last. Null is passed on to
		/// the base copies, which skip it, and leaves every field unchanged.
		/// </summary>
		protected void CopyFrom(IRlCpAdvancedPaperWithHeatingProperties paper)
		{
			base.CopyFrom(paper);
			if (paper != null)
			{
				PrintHeaterMode = paper.PrintHeaterMode;
				PrintHeaterTemperatureDegree = paper.PrintHeaterTemperatureDegree;
				DryerMode = paper.DryerMode;
				DryerTemperatureDegree = paper.DryerTemperatureDegree;
			}
		}
	}
}
