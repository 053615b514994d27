/*
 * Maps the Roland VersaCamm printer configuration onto XML under the "RolandVS" namespace. The
 * Model and Manufacturer subclasses override their collection properties only to attach XmlElement
 * attributes, which make the XmlSerializer read Paper, PrintMode and Model elements as the Roland
 * subclasses. RlPaper keeps the heater and dryer settings as raw strings and derives a mode and a
 * temperature from each. RlPrintMode normalizes step feed and computes input channels from color
 * mode and output channels. RlPrinting ties the mapping to a configuration GUID and the fixed
 * model name "VS-420".
 */
#region Namespaces

using System;

using QUARORIO.PrnShared.Printer;

#endregion

namespace QUARORIO.PrnShared.Roland.VersaCamm.Capabilities
{
	[System.Xml.Serialization.XmlRoot(ElementName = "Paper", Namespace = "RolandVS")]
	public class RlPaper : RlPaperBase
	{
		#region Heater handling							
		private string _heater;
		public string Heater
		{
			get { return _heater; }
			set { _heater = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode PrintHeaterMode
		{
			get
			{
				// The comparison with "OFF" is case-sensitive, so "off" falls through to Default.
				// Numeric strings with a sign or surrounding spaces also count as Custom.
				int temp = 0;
				// an integer value means custom, "OFF" means off, anything else is the default
				if (Int32.TryParse(_heater, out temp)) return QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Custom;
				else if (_heater == "OFF") return QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Off;
				return QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Default;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public int PrintHeaterTemperature
		{
			get
			{
				// Any non-numeric setting, such as "OFF" or null, yields 30. For Custom the parse
				// cannot fail, because PrintHeaterMode already accepted the same string with
				// TryParse; for example, "40" returns 40.
				if (PrintHeaterMode != QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Custom) return 30;
				return int.Parse(_heater);
			}
		}
		#endregion

		#region Dryer handling
		private string _dryer;
		/// <summary>
		///    Status pindicating how the dryer should be set-up
		/// </summary>
		public string Dryer
		{
			get { return _dryer; }
			set { _dryer = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode DryerMode
		{
			get
			{
				int temp = 0;
				// an integer value means custom, "OFF" means off, anything else is the default
				if (Int32.TryParse(_dryer, out temp)) return QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Custom;
				else if (_dryer == "OFF") return QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Off;
				return QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Default;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public int DryerTemperature
		{
			get
			{
				// Same rule as the heater but with 45 as the fallback: Dryer "OFF" gives 45 and
				// "50" gives 50.
				if (DryerMode != QUARORIO.PrnShared.Roland.Api.VersaCamm.RlHeaterMode.Custom) return 45;
				return int.Parse(_dryer);
			}
		}
		#endregion

		/// <summary>
		/// Joins the raw strings with a comma, so Heater "40" and Dryer "OFF" give "40,OFF", and a
		/// null setting contributes an empty segment. XmlIgnore keeps this derived value out of the
		/// XML.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string HeaterTemperature { get { return String.Format("{0},{1}", Heater, Dryer); } } // heater, dryer permitted in this order only
	}

	[System.Xml.Serialization.XmlRoot(ElementName = "PrintMode", Namespace = "RolandVS")]
	public class RlPrintMode : RlPrintModeBase
	{
		#region Step Feed handling										
		protected string _stepFeed;
		[System.Xml.Serialization.XmlElement(ElementName = "StepFeed")]
		public string StepFeed
		{
			// Only the exact string "OFF" reads back as "OFF"; null, "off" or any other stored
			// value reads as "ON".
			get { return "OFF".Equals(_stepFeed) ? "OFF" : "ON"; } // Return a valid value always
			set { _stepFeed = value.Equals("OFF") ? "OFF" : "ON"; }
		}
		#endregion

		#region Scan Interval handling									
		public double ScanInterval;
		#endregion

		#region Drying Time handling									
		public int DryingTime;
		#endregion

		#region Color Mode handling									
		private RlColorModeEnum _colorMode;
		public RlColorModeEnum ColorMode { get { return _colorMode; } set { _colorMode = value; } }
		#endregion

		#region InputChannels property handling							
		[System.Xml.Serialization.XmlIgnore]
		public override int InputChannels
		{
			get
			{
				// CMYKLcLmLk always gives 4. Otherwise 6 output channels give 4, 8 give 6 and any
				// other count gives 5, so OutputChannels 7 yields 5.
				switch (_colorMode)
				{
					case RlColorModeEnum.CMYKLcLmLk: return 4; // this is at the expense of the black channel
					default: return OutputChannels == 6 ? 4 : OutputChannels == 8 ? 6 : 5;
				}
			}
			// Assigned values are discarded, so the count always comes from the getter.
			set { ; }
		}
		#endregion
	}

	[System.Xml.Serialization.XmlRoot(ElementName = "Model", Namespace = "RolandVS")]
	public class RlPrinterModel : Model
	{
		#region Name property handling 									
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}
		#endregion

		#region Papers property handling									
		[System.Xml.Serialization.XmlElement(ElementName = "Paper", Type = typeof(RlPaper))]
		public override Paper[] Papers
		{
			get { return base.Papers; }
			set { base.Papers = value; }
		}
		#endregion

		#region PrintModes property handling									
		[System.Xml.Serialization.XmlElement(ElementName = "PrintMode", Type = typeof(RlPrintMode))]
		public override PrintMode[] PrintModes
		{
			get { return base.PrintModes; }
			set { base.PrintModes = value; }
		}
		#endregion
	}

	[Serializable]
	[System.Xml.Serialization.XmlRoot(ElementName = "Manufacturer", Namespace = "RolandVS")]
	public class RlManufacturer : Manufacturer
	{
		#region Models property handling
		[System.Xml.Serialization.XmlElement(ElementName = "Model", Type = typeof(RlPrinterModel))]
		public override Model[] Models
		{
			get { return base.Models; }
			set { base.Models = value; }
		}
		#endregion
	}

	public class RlPrinting : Printing
	{
		/// <summary>
		/// The GUID is built from a string resource, and new Guid throws if that string is not in a
		/// valid GUID format.
		/// </summary>
		public RlPrinting() : base(new Guid(QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigRlVs)) { }

		protected override Type ManufacturerType { get { return typeof(RlManufacturer); } }
		protected override string ModelName { get { return "VS-420"; } }

	}
}
