/*
 * Describes L25500 paper settings for XmlSerializer and turns the media-related ones into a
 * MediaManagement XML fragment. HpPaper is read and written under the "Paper" element in the "HP"
 * namespace, with each public field mapped to its own element. MediaManagementXml rebuilds the
 * fragment from those fields on every read, so it always matches the current field values.
 * PaperSetting<T> is a separate generic holder for a value together with its bounds.
 */
using QUARORIO.PrnShared.Printer;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	/// <summary>
	/// Serializes as min and max attributes around a text value, so an int setting reads e.g. &lt;X
	/// min="10" max="50"&gt;30&lt;/X&gt;, where the element name comes from the member that holds
	/// it.
	/// </summary>
	public class PaperSetting<T>
	{
		[XmlAttribute(AttributeName = "min")]
		public T _min;

		[XmlAttribute(AttributeName = "max")]
		public T _max;

		[XmlText]
		public T _value;
	}


	[XmlRootAttribute(ElementName = "Paper", Namespace = "HP")]
	public class HpPaper : Paper
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create instances while
		/// reading.
		/// </summary>
		public HpPaper()
		{
		}

		/// <summary>
		/// Has no XmlElement name, so it serializes under its field name. It is not part of
		/// MediaManagementXml, and neither is _mediaTypeId.
		/// </summary>
		public bool DummyOn;

		[XmlElement(ElementName = "InputTension")]
		public int _inputTension;

		[XmlElement(ElementName = "NavigableByOmas")]
		public bool _navigableByOmas;

		[XmlElement(ElementName = "Cutter")]
		public bool _cutter;

		[XmlElement(ElementName = "AdvanceFactor")]
		public int _advanceFactor;

		[XmlElement(ElementName = "Vacuum")]
		public int _vacuum;

		[XmlElement(ElementName = "DryTemp")]
		public int _dryTemp;

		[XmlElement(ElementName = "CureTemp")]
		public int _cureTemp;

		[XmlElement(ElementName = "DryWarmUpOffsetTemp")]
		public int _dryWarmUpOffsetTemp;

		[XmlElement(ElementName = "CureWarmUpOffsetTemp")]
		public int _cureWarmUpOffsetTemp;

		[XmlElement(ElementName = "DryCoolDownOffsetTemp")]
		public int _dryCoolDownOffsetTemp;

		[XmlElement(ElementName = "CureCoolDownOffsetTemp")]
		public int _cureCoolDownOffsetTemp;

		[XmlElement(ElementName = "DryPowerMin")]
		public double _dryPowerMin;

		[XmlElement(ElementName = "HeatAirFlow")]
		public int _heatAirFlow;

		[XmlElement(ElementName = "MediaName")]
		public string _mediaName;

		[XmlElement(ElementName = "MediaTypeId")]
		public int _mediaTypeId;

		[XmlIgnore]
		public string MediaManagementXml
		{
			// Builds a new XmlDocument on each read. The root element is never attached to that
			// document, and OuterXml does not need it to be.
			get
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

				System.Xml.XmlElement ret = doc.CreateElement("MediaManagement");

				System.Xml.XmlElement InputTensionElement = doc.CreateElement("InputTension");
				InputTensionElement.InnerText = _inputTension.ToString();

				System.Xml.XmlElement NavigableByOmasElement = doc.CreateElement("NavigableByOmas");
				// bool.ToString writes "True" or "False" with a capital letter, so a set cutter
				// flag appears as <Cutter>True</Cutter>.
				NavigableByOmasElement.InnerText = _navigableByOmas.ToString();

				System.Xml.XmlElement CutterElement = doc.CreateElement("Cutter");
				CutterElement.InnerText = _cutter.ToString();

				System.Xml.XmlElement AdvanceFactorElement = doc.CreateElement("AdvanceFactor");
				AdvanceFactorElement.InnerText = _advanceFactor.ToString();

				System.Xml.XmlElement VacuumElement = doc.CreateElement("Vacuum");
				VacuumElement.InnerText = _vacuum.ToString();

				System.Xml.XmlElement DryTempElement = doc.CreateElement("DryTemp");
				DryTempElement.InnerText = _dryTemp.ToString();

				System.Xml.XmlElement CureTempElement = doc.CreateElement("CureTemp");
				CureTempElement.InnerText = _cureTemp.ToString();

				System.Xml.XmlElement DryWarmUpOffsetTempElement = doc.CreateElement("DryWarmUpOffsetTemp");
				DryWarmUpOffsetTempElement.InnerText = _dryWarmUpOffsetTemp.ToString();

				System.Xml.XmlElement CureWarmUpOffsetTempElement = doc.CreateElement("CureWarmUpOffsetTemp");
				CureWarmUpOffsetTempElement.InnerText = _cureWarmUpOffsetTemp.ToString();

				System.Xml.XmlElement DryCoolDownOffsetTempElement = doc.CreateElement("DryCoolDownOffsetTemp");
				DryCoolDownOffsetTempElement.InnerText = _dryCoolDownOffsetTemp.ToString();

				System.Xml.XmlElement CureCoolDownOffsetTempElement = doc.CreateElement("CureCoolDownOffsetTemp");
				CureCoolDownOffsetTempElement.InnerText = _cureCoolDownOffsetTemp.ToString();

				System.Xml.XmlElement DryPowerMinElement = doc.CreateElement("DryPowerMin");
				// Written with the invariant culture, so 0.5 is always written as "0.5" whatever
				// the machine's decimal separator.
				DryPowerMinElement.InnerText = _dryPowerMin.ToString(System.Globalization.CultureInfo.InvariantCulture);

				System.Xml.XmlElement HeatAirFlowElement = doc.CreateElement("HeatAirFlow");
				HeatAirFlowElement.InnerText = _heatAirFlow.ToString();

				System.Xml.XmlElement MediaNameElement = doc.CreateElement("MediaName");
				// Setting InnerText escapes markup characters, so a media name such as A&B comes
				// out as A&amp;B in the result.
				MediaNameElement.InnerText = _mediaName;

				// The order of these appends fixes the order of the child elements in the output;
				// the order in which the elements were created above does not matter.
				ret.AppendChild(InputTensionElement);
				ret.AppendChild(NavigableByOmasElement);
				ret.AppendChild(CutterElement);
				ret.AppendChild(AdvanceFactorElement);
				ret.AppendChild(VacuumElement);
				ret.AppendChild(DryTempElement);
				ret.AppendChild(CureTempElement);
				ret.AppendChild(DryWarmUpOffsetTempElement);
				ret.AppendChild(CureWarmUpOffsetTempElement);
				ret.AppendChild(DryCoolDownOffsetTempElement);
				ret.AppendChild(CureCoolDownOffsetTempElement);
				ret.AppendChild(DryPowerMinElement);
				ret.AppendChild(HeatAirFlowElement);
				ret.AppendChild(MediaNameElement);

				// For example, with _inputTension 40 and _navigableByOmas false, the result begins
				// <MediaManagement><InputTension>40</InputTension><NavigableByOmas>False</NavigableByOmas>
				// and ends with </MediaManagement>.
				return ret.OuterXml;
			}
		}
	}
}
