/*
 * Holds the editable custom paper settings of an HP latex printer paper: media handling values
 * (input tension, advance factor, vacuum), cure and dry temperatures with their warm-up and
 * cool-down offsets, dryer minimum power and heated air flow. Each property is a plain backing
 * field. Its attributes tie it to a display category, to an XML node for saving and loading, and,
 * by method name string, to a Min/Max method pair that gives the allowed range. CopyData pulls
 * these values from another paper through the shared HP properties interface after the base data
 * is copied. Clone builds a new instance through the UI-frontend copy constructor.
 */
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP.Api;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;

namespace QUARORIO.Printers.HP
{
	/// <summary>
	/// Implements the HP property interface so that CopyData on another paper can read these values
	/// without knowing this class, and the legacy interface so that it can itself be passed to
	/// CopyData as a source.
	/// </summary>
	internal class HPL25500AdvancedPaper : AdapterAdvancedPaper, IHpCpAdvancedPaperProperties, IAdvancedPaperWithParent, IAdvancedPaperLegacy
	{
		/// <summary>
		/// Lies inside the 60 to 125 range that CureTempMin and CureTempMax give for the cure
		/// temperature.
		/// </summary>
		protected const int _cureTempDefault = 80;
		/// <summary>
		/// Set to true only by the two constructors that take a source paper; the other two
		/// constructors leave it false.
		/// </summary>
		protected bool _initialized;

		/// <summary>
		/// The setters do no range checks, so a value outside its Min/Max pair is stored exactly as
		/// given.
		/// </summary>
		private int _inputTension;
		private int _advanceFactor;
		private int _vacuum;
		private int _cureWarmUpOffsetTemp;
		private int _cureTemp;
		private int _cureCoolDownOffsetTemp;
		private int _dryWarmUpOffsetTemp;
		private int _dryTemp;
		private int _dryCoolDownOffsetTemp;
		/// <summary>
		/// The only non-integer setting; its range methods return doubles, 0.0 to 1.8.
		/// </summary>
		private double _dryPowerMin;
		private int _heatAirFlow;

		/// <summary>
		/// Leaves every setting at zero until a setter or CopyData fills it.
		/// </summary>
		public HPL25500AdvancedPaper() : base(Guid.Empty)
		{
		}

		public HPL25500AdvancedPaper(Guid paperType) : base(paperType)
		{
		}

		/// <summary>
		/// The body assigns no HP field; it only marks the instance as initialized after the base
		/// constructor has taken the source.
		/// </summary>
		public HPL25500AdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig)
		{
			_initialized = true;
		}

		/// <summary>
		/// Clone calls this overload, passing the current instance as the source.
		/// </summary>
		public HPL25500AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
		{
			_initialized = true;
		}

		public void Init(AdapterBase printer)
		{
		}

		/// <summary>
		/// MinimumValueMethod and MaximumValueMethod name the range methods by string, so renaming
		/// InputTensionMin or InputTensionMax must be matched here; the same holds for every
		/// property below. Here the range is 4 to 40.
		/// </summary>
		[
			QUARORIODisplay("Input Tension", "Custom Paper Settings", "Input Tension", Priority = 12, ContainsDefaultValue = true, ResourceType = typeof(Resources), 
			           MinimumValueMethod = "InputTensionMin", MaximumValueMethod = "InputTensionMax", UpdatePropertyName = "InputTension",
			           DisplayNameSearchValue = "InputTension", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "InputTensionDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "InputTension")
		]
		public int InputTension
		{
			get { return _inputTension; }
			set {	_inputTension = value; }

		}

		/// <summary>
		/// Its range methods give -10 to 10, the only numeric range in this class that goes below
		/// zero.
		/// </summary>
		[
			QUARORIODisplay("Advance Factor", "Custom Paper Settings", "Advance Factor", Priority = 11, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "AdvanceFactorMin", MaximumValueMethod = "AdvanceFactorMax", UpdatePropertyName = "AdvanceFactor",
					   DisplayNameSearchValue = "AdvanceFactor", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "AdvanceFactorDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "AdvanceFactor")
		]
		public int AdvanceFactor
		{
			get { return _advanceFactor; }
			set {	_advanceFactor = value; }
		}

		/// <summary>
		/// Range 5 to 100 from VacuumMin and VacuumMax.
		/// </summary>
		[
			QUARORIODisplay("Vacuum", "Custom Paper Settings", "Vacuum", Priority = 10, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "VacuumMin", MaximumValueMethod = "VacuumMax", UpdatePropertyName = "Vacuum",
					   DisplayNameSearchValue = "Vacuum", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "VacuumDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "Vacuum")
		]
		public int Vacuum
		{
			get { return _vacuum; }
			set { _vacuum = value; }
		}

		/// <summary>
		/// Unlike the other settings it also carries Instance("PrinterPaper"), and its range
		/// methods return the strings "-25" and "10" rather than ints.
		/// </summary>
		[
			QUARORIODisplay("CureWarmUpOffsetTemp", "Custom Paper Settings", "CureWarmUpOffsetTemp", Priority = 9, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "CureWarmUpOffsetMin", MaximumValueMethod = "CureWarmUpOffsetMax", UpdatePropertyName = "CureWarmUpOffsetTemp",
					   DisplayNameSearchValue = "CureWarmUpOffsetTemp", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "CureWarmUpOffsetTempDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "CureWarmUpOffsetTemp"),
			Instance("PrinterPaper")
		]
		public int CureWarmUpOffsetTemp
		{
			get { return _cureWarmUpOffsetTemp; }
			set { _cureWarmUpOffsetTemp = value; }
		}

		/// <summary>
		/// Range 60 to 125 from CureTempMin and CureTempMax.
		/// </summary>
		[
			QUARORIODisplay("Cure Temperature", "Custom Paper Settings", "Sets the cure temperature", Priority = 8, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "CureTempMin", MaximumValueMethod = "CureTempMax", UpdatePropertyName = "CureTemp",
					   DisplayNameSearchValue = "CureTemp", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "CureTempDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "CureTemp")
		]
		public int CureTemp
		{
			get { return _cureTemp; }
			set { _cureTemp = value; }
		}

		/// <summary>
		/// Range "-25" to "25", returned as strings.
		/// </summary>
		[
			QUARORIODisplay("CureCoolDownOffsetTemp", "Custom Paper Settings", "CureCoolDownOffsetTemp", Priority = 7, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "CureCoolDownOffsetMin", MaximumValueMethod = "CureCoolDownOffsetMax", UpdatePropertyName = "CureCoolDownOffsetTemp",
					   DisplayNameSearchValue = "CureCoolDownOffsetTemp", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "CureCoolDownOffsetTempDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "CureCoolDownOffsetTemp")
		]
		public int CureCoolDownOffsetTemp
		{
			get { return _cureCoolDownOffsetTemp; }
			set { _cureCoolDownOffsetTemp = value; }
		}

		/// <summary>
		/// Range "0" to "10", so this offset cannot go negative, unlike the cure and dry cool-down
		/// offsets.
		/// </summary>
		[
			QUARORIODisplay("DryWarmUpOffsetTemp", "Custom Paper Settings", "DryWarmUpOffsetTemp", Priority = 6, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "DryWarmUpOffsetMin", MaximumValueMethod = "DryWarmUpOffsetMax", UpdatePropertyName = "DryWarmUpOffsetTemp",
					   DisplayNameSearchValue = "DryWarmUpOffsetTemp", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryWarmUpOffsetTempDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "DryWarmUpOffsetTemp")
		]
		public int DryWarmUpOffsetTemp
		{
			get { return _dryWarmUpOffsetTemp; }
			set { _dryWarmUpOffsetTemp = value; }
		}

		/// <summary>
		/// Range 40 to 55 from DryTempMin and DryTempMax.
		/// </summary>
		[
			QUARORIODisplay("DryTemp", "Custom Paper Settings", "DryTemp", Priority = 5, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "DryTempMin", MaximumValueMethod = "DryTempMax", UpdatePropertyName = "DryTemp",
					   DisplayNameSearchValue = "DryTemp", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryTempDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "DryTemp")
		]
		public int DryTemp
		{
			get { return _dryTemp; }
			set { _dryTemp = value; }
		}

		/// <summary>
		/// Range "-25" to "25", returned as strings.
		/// </summary>
		[
			QUARORIODisplay("DryCoolDownOffsetTemp", "Custom Paper Settings", "DryCoolDownOffsetTemp", Priority = 4, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "DryCoolDownOffsetMin", MaximumValueMethod = "DryCoolDownOffsetMax", UpdatePropertyName = "DryCoolDownOffsetTemp",
					   DisplayNameSearchValue = "DryCoolDownOffsetTemp", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryCoolDownOffsetTempDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "DryCoolDownOffsetTemp")
		]
		public int DryCoolDownOffsetTemp
		{
			get { return _dryCoolDownOffsetTemp; }
			set { _dryCoolDownOffsetTemp = value; }
		}

		[
			QUARORIODisplay("DryPowerMin", "Custom Paper Settings", "DryPowerMin", Priority = 3, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "DryPowerMinMin", MaximumValueMethod = "DryPowerMinMax", UpdatePropertyName = "DryPowerMin",
					   DisplayNameSearchValue = "DryPowerMin", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "DryPowerMinDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "DryPowerMin")
		]
		public double DryPowerMin
		{
			get { return _dryPowerMin; }
			set { _dryPowerMin = value; }
		}

		/// <summary>
		/// Range 30 to 45 from HeatAirFlowMin and HeatAirFlowMax.
		/// </summary>
		[
			QUARORIODisplay("HeatAirFlow", "Custom Paper Settings", "HeatAirFlow", Priority = 2, ContainsDefaultValue = true, ResourceType = typeof(Resources),
					   MinimumValueMethod = "HeatAirFlowMin", MaximumValueMethod = "HeatAirFlowMax", UpdatePropertyName = "HeatAirFlow",
					   DisplayNameSearchValue = "HeatAirFlow", CategoryNameSearchValue = "AdvancedPaper", DisplayDescriptionSearchValue = "HeatAirFlowDescription"),
			QUARORIOEnumGroup("AdvancedPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "HeatAirFlow")
		]
		public int HeatAirFlow
		{
			get { return _heatAirFlow; }
			set { _heatAirFlow = value; }
		}

		/// <summary>
		/// The value is picked from the list that the GetParentPapers source supplies. The display
		/// texts come from the localized resource set rather than the printer resource set used by
		/// the settings above.
		/// </summary>
		[
			QUARORIODisplay("Parent Paper", "Advanced", "The paper to derive the print modes from.", SourceName = "GetParentPapers", Priority = 1, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
					   DisplayNameSearchValue = "ParentPaper", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PaperToDerivePrintModes"),
			QUARORIOEnumGroup("AdvancedParentPaper"),
			QUARORIOXmlSerializeProperty(NodeName = "ParentPaper"),
			Instance("PrinterTypePaper")
		]
		public override Guid ParentPaper
		{
			get { return base.ParentPaper; }
			set
			{
				// Returning early on an equal value keeps the base setter from running when the
				// same paper is picked again.
				if (base.ParentPaper == value) return;

				base.ParentPaper = value;
			}
		}

		public int InputTensionMin()
		{
			return 4;
		}

		public int InputTensionMax()
		{
			return 40;
		}

		public int AdvanceFactorMin()
		{
			return -10;
		}

		public int AdvanceFactorMax()
		{
			return 10;
		}

		public int VacuumMin()
		{
			return 5;
		}

		public int VacuumMax()
		{
			return 100;
		}

		/// <summary>
		/// The offset range methods return strings, as here "-25" to "10", while the tension,
		/// temperature, power and flow ranges return numbers.
		/// </summary>
		public string CureWarmUpOffsetMin()
		{
			return "-25";
		}

		public string CureWarmUpOffsetMax()
		{
			return "10";
		}

		public int CureTempMin()
		{
			return 60;
		}

		public int CureTempMax()
		{
			return 125;
		}

		public string CureCoolDownOffsetMin()
		{
			return "-25";
		}

		public string CureCoolDownOffsetMax()
		{
			return "25";
		}

		public string DryWarmUpOffsetMin()
		{
			return "0";
		}

		public string DryWarmUpOffsetMax()
		{
			return "10";
		}

		public int DryTempMin()
		{
			return 40;
		}

		public int DryTempMax()
		{
			return 55;
		}

		public string DryCoolDownOffsetMin()
		{
			return "-25";
		}

		public string DryCoolDownOffsetMax()
		{
			return "25";
		}

		/// <summary>
		/// Returns a double to match the double property DryPowerMin.
		/// </summary>
		public Double DryPowerMinMin()
		{
			return 0.0;
		}

		public Double DryPowerMinMax()
		{
			return 1.8;
		}

		public int HeatAirFlowMin()
		{
			return 30;
		}

		public int HeatAirFlowMax()
		{
			return 45;
		}

		/// <summary>
		/// Base data is always copied. The fields below are copied only when the source implements
		/// IHpCpAdvancedPaperProperties, the advance factor only from a paper of this type. Any other
		/// source leaves them unchanged.
		/// </summary>
		public override void CopyData(IAdvancedPaperLegacy from)
		{
			base.CopyData(from);

			// Reading through the interface means that any other class implementing it supplies
			// the same ten values below.
			IHpCpAdvancedPaperProperties hd_from = from as IHpCpAdvancedPaperProperties;

			if (hd_from == null)
			{
				return;
			}

			_inputTension = hd_from.InputTension;
			_vacuum = hd_from.Vacuum;
			_cureWarmUpOffsetTemp = hd_from.CureWarmUpOffsetTemp;
			_cureTemp = hd_from.CureTemp;
			_cureCoolDownOffsetTemp = hd_from.CureCoolDownOffsetTemp;
			_dryWarmUpOffsetTemp = hd_from.DryWarmUpOffsetTemp;
			_dryTemp = hd_from.DryTemp;
			_dryCoolDownOffsetTemp = hd_from.DryCoolDownOffsetTemp;
			_dryPowerMin = hd_from.DryPowerMin;
			_heatAirFlow = hd_from.HeatAirFlow;

			// This is checked separately from hd_from, because a source of another class can pass
			// the interface test yet fail this cast.
			HPL25500AdvancedPaper typedFrom = from as HPL25500AdvancedPaper;
			if (typedFrom != null) _advanceFactor = typedFrom.AdvanceFactor;
		}

		public override object Clone()
		{
			// The cast picks the constructor overload that takes IcpAdvancedPaperUiFrontend, with
			// this instance as its source; the copy keeps the same paper type.
			IcpAdvancedPaperUiFrontend copy = (IcpAdvancedPaperUiFrontend)this;

			return new HPL25500AdvancedPaper(base.PaperType, copy);
		}

	}
}
