/*
 * Exposes chart and wedge drying settings of an advanced paper as properties carrying display and
 * XML-serialization attributes. Each property forwards its get and set to a private backing object
 * created per instance. There are seven chart settings and seven matching wedge settings.
 * Predicate methods taking (Object, PropertyInfo) turn the fan and time-limit switches into the
 * flags named by each attribute's ReadOnlySource. String-returning methods supply the bounds named
 * by MinimumValueMethod and MaximumValueMethod. CopyData copies all fourteen settings from another
 * paper after the base copy, and Clone builds a new instance from this one.
 */
using System;
using System.Reflection;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.CanoniPF
{
	/// <summary>
	/// Registered by its FactoryProductVariant attributes as the IAdvancedPaper variant of the iPF
	/// 8400 and 8410 models.
	/// </summary>
	internal class CanoniPFx400AdvancedPaper : Canon.CanonAdvancedPaper, ICnCpAdvancedPaper, IAdvancedPaperWithParent
	{
		#region fields

		/// <summary>
		/// Holds all fourteen drying settings; no property of this class keeps its own field, they
		/// all go through AdvancedPaper to this object.
		/// </summary>
		private IcpAdvancedPaper _advancedPaper = new PrnShared.Canon.CpAction.CnCpAdvancedPaper();

		#endregion

		#region constructors

		/// <summary>
		/// Chains to the Guid overload with Guid.Empty, so a paper created without arguments has an
		/// empty paper type.
		/// </summary>
		public CanoniPFx400AdvancedPaper()
			: this(Guid.Empty)
		{
		}

		public CanoniPFx400AdvancedPaper(Guid paperType)
			: base(paperType)
		{
		}

		/// <summary>
		/// In C# field initializers run before the base constructor, so _advancedPaper already
		/// exists if the base constructor reaches this class's overrides.
		/// </summary>
		public CanoniPFx400AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig)
			: base(paperType, orig)
		{
		}

		public CanoniPFx400AdvancedPaper(Guid paperType, IcpAdvancedPaper orig)
			: base(paperType, orig)
		{
		}

		#endregion

		#region Chart properties

		/// <summary>
		/// Gets or sets value indicating whether air is used to dry the print.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Use Fan Control", "Advanced Paper", "Activate the drying fan.",
			Priority = 10, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "ArtificialDrying",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "UseInternalFan")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartUseDryingFan")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Boolean ChartUseDryingFan
		{
			// Values pass unchanged to the backing object; the ranges from DryingTimeMin,
			// DryingTimeMax, AirDryingTimeMin and AirDryingTimeMax are only named in the
			// attributes and are not checked in any of these setters.
			get { return AdvancedPaper.ChartUseDryingFan; }
			set { AdvancedPaper.ChartUseDryingFan = value; }
		}

		/// <summary>
		/// Gets or sets the drying level of the drying fan.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Drying Fan Position", "Advanced Paper", "Position of fan unit during drying.",
			Priority = 9, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "ArtificialDryingVolume",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_ArtificialDryingVolumeDescription",
			ReadOnlySource = "IsChartAirDryingActive")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartDryingLevel")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public CnDryingLevel ChartDryingLevel
		{
			get { return AdvancedPaper.ChartDryingLevel; }
			set { AdvancedPaper.ChartDryingLevel = value; }
		}

		/// <summary>
		/// Gets or sets the drying time in seconds.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Drying Fan Position", "Advanced Paper", "Position of fan unit during drying.",
			Priority = 8, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "ArtificialDryingTime",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_ArtificialDryingTimeDescription",
			ReadOnlySource = "IsChartAirDryingActive",
			MinimumValueMethod = "DryingTimeMin",
			MaximumValueMethod = "DryingTimeMax")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartDryingTime")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Int32 ChartDryingTime
		{
			get { return AdvancedPaper.ChartDryingTime; }
			set { AdvancedPaper.ChartDryingTime = value; }
		}

		/// <summary>
		/// Gets or sets the position of the fan unit during drying.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Drying Fan Position", "Advanced Paper", "Position of fan unit during drying.",
			Priority = 7, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "AdvancedPaperSettings_DryingPosition",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_DryingPositionDescription",
			ReadOnlySource = "IsChartAirDryingActive")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartDryingPosition")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public CnDryingPosition ChartDryingPosition
		{
			get { return AdvancedPaper.ChartDryingPosition; }
			set { AdvancedPaper.ChartDryingPosition = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the drying time limit is used.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Use Drying Limit", "Advanced Paper", "Total amount of drying time per job.",
			Priority = 6, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "AdvancedPaperSettings_UseDryingLimit",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_UseDryingLimitDescription",
			ReadOnlySource = "IsChartAirDryingActive")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartUseDryingTimeLimit")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Boolean ChartUseDryingTimeLimit
		{
			get { return AdvancedPaper.ChartUseDryingTimeLimit; }
			set { AdvancedPaper.ChartUseDryingTimeLimit = value; }
		}

		/// <summary>
		/// Gets or sets the drying time limit in seconds.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Use Drying Limit", "Advanced Paper", "Total amount of drying time per job.",
			Priority = 5, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "AdvancedPaperSettings_DryingLimit",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_DryingLimitDescription",
			ReadOnlySource = "IsChartDryingTimeLimitReadOnly",
			MinimumValueMethod = "DryingTimeMin",
			MaximumValueMethod = "DryingTimeMax")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartDryingTimeLimit")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Int32 ChartDryingTimeLimit
		{
			get { return AdvancedPaper.ChartDryingTimeLimit; }
			set { AdvancedPaper.ChartDryingTimeLimit = value; }
		}

		/// <summary>
		/// Gets or sets draing time (in minutes) when air drying is used.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Air Drying after Printing", "Advanced Paper", "Air drying time in minutes.",
			Priority = 4, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "NaturalDryingTime",
			CategoryNameSearchValue = "MeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan",
			ReadOnlySource = "IsChartFanDryingActive",
			MinimumValueMethod = "AirDryingTimeMin",
			MaximumValueMethod = "AirDryingTimeMax")]
		[QUARORIOXmlSerializeProperty(NodeName = "ChartAirDryingTime")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Int32 ChartAirDryingTime
		{
			get { return AdvancedPaper.ChartAirDryingTime; }
			set { AdvancedPaper.ChartAirDryingTime = value; }
		}

		/// <summary>
		/// Named as ReadOnlySource of ChartAirDryingTime; returns true while the fan is on, so the
		/// natural-drying time is flagged while fan drying is selected. The target and property
		/// arguments are ignored.
		/// </summary>
		public bool IsChartFanDryingActive(Object target, PropertyInfo property)
		{
			return ChartUseDryingFan;
		}

		/// <summary>
		/// Named as ReadOnlySource of ChartDryingLevel, ChartDryingTime, ChartDryingPosition and
		/// ChartUseDryingTimeLimit; returns true while the fan is off, so those fan settings are
		/// flagged until ChartUseDryingFan is set.
		/// </summary>
		public bool IsChartAirDryingActive(Object target, PropertyInfo property)
		{
			return !ChartUseDryingFan;
		}

		/// <summary>
		/// Flags ChartDryingTimeLimit unless both switches are on: fan on with limit off gives
		/// true, fan off with limit on gives true, and only fan on with limit on gives false.
		/// </summary>
		public bool IsChartDryingTimeLimitReadOnly(Object target, PropertyInfo property)
		{
			return ! ChartUseDryingFan || ! ChartUseDryingTimeLimit;
		}
		#endregion

		#region Wedge properties

		/// <summary>
		/// Gets or sets value indicating whether air is used to dry the print.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Use Fan Control", "Advanced Paper", "Activate the drying fan.",
			Priority = 10, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "ArtificialDrying",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "UseInternalFan")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeUseDryingFan")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Boolean WedgeUseDryingFan
		{
			// Wedge settings mirror the chart ones one to one, with their own XML node names and
			// their own predicates below.
			get { return AdvancedPaper.WedgeUseDryingFan; }
			set { AdvancedPaper.WedgeUseDryingFan = value; }
		}

		/// <summary>
		/// Gets or sets the drying level of the drying fan.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Drying Fan Position", "Advanced Paper", "Position of fan unit during drying.",
			Priority = 9, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "ArtificialDryingVolume",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_ArtificialDryingVolumeDescription",
			ReadOnlySource = "IsWedgeAirDryingActive")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeDryingLevel")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public CnDryingLevel WedgeDryingLevel
		{
			get { return AdvancedPaper.WedgeDryingLevel; }
			set { AdvancedPaper.WedgeDryingLevel = value; }
		}

		/// <summary>
		/// Gets or sets the drying time in seconds.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Drying Fan Position", "Advanced Paper", "Position of fan unit during drying.",
			Priority = 8, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "ArtificialDryingTime",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_ArtificialDryingTimeDescription",
			ReadOnlySource = "IsWedgeAirDryingActive",
			MinimumValueMethod = "DryingTimeMin",
			MaximumValueMethod = "DryingTimeMax")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeDryingTime")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Int32 WedgeDryingTime
		{
			get { return AdvancedPaper.WedgeDryingTime; }
			set { AdvancedPaper.WedgeDryingTime = value; }
		}

		/// <summary>
		/// Gets or sets the position of the fan unit during drying.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Drying Fan Position", "Advanced Paper", "Position of fan unit during drying.",
			Priority = 7, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "AdvancedPaperSettings_DryingPosition",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_DryingPositionDescription",
			ReadOnlySource = "IsWedgeAirDryingActive")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeDryingPosition")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public CnDryingPosition WedgeDryingPosition
		{
			get { return AdvancedPaper.WedgeDryingPosition; }
			set { AdvancedPaper.WedgeDryingPosition = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the drying time limit is used.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Use Drying Limit", "Advanced Paper", "Total amount of drying time per job.",
			Priority = 6, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "AdvancedPaperSettings_UseDryingLimit",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_UseDryingLimitDescription",
			ReadOnlySource = "IsWedgeAirDryingActive")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeUseDryingTimeLimit")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Boolean WedgeUseDryingTimeLimit
		{
			get { return AdvancedPaper.WedgeUseDryingTimeLimit; }
			set { AdvancedPaper.WedgeUseDryingTimeLimit = value; }
		}

		/// <summary>
		/// Gets or sets the drying time limit in seconds.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Use Drying Limit", "Advanced Paper", "Total amount of drying time per job.",
			Priority = 5, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "AdvancedPaperSettings_DryingLimit",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "AdvancedPaperSettings_DryingLimitDescription",
			ReadOnlySource = "IsWedgeDryingTimeLimitReadOnly",
			MinimumValueMethod = "DryingTimeMin",
			MaximumValueMethod = "DryingTimeMax")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeDryingTimeLimit")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Int32 WedgeDryingTimeLimit
		{
			get { return AdvancedPaper.WedgeDryingTimeLimit; }
			set { AdvancedPaper.WedgeDryingTimeLimit = value; }
		}

		/// <summary>
		/// Gets or sets draing time (in minutes) when air drying is used.
		/// </summary>
		[Tools.Attributes.QUARORIODisplayAttribute("Air Drying after Printing", "Advanced Paper", "Air drying time in minutes.",
			Priority = 4, ResourceType = typeof(Localized.Resources.Properties.Resources),
			DisplayNameSearchValue = "NaturalDryingTime",
			CategoryNameSearchValue = "WedgeMeasurementOptions_PropertyGroup",
			DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan",
			ReadOnlySource = "IsWedgeFanDryingActive",
			MinimumValueMethod = "AirDryingTimeMin",
			MaximumValueMethod = "AirDryingTimeMax")]
		[QUARORIOXmlSerializeProperty(NodeName = "WedgeAirDryingTime")]
		[Tools.Attributes.QUARORIOEnumGroup("AutoCalibration")]
		[Tools.Attributes.Instance("PrinterPaper")]
		public Int32 WedgeAirDryingTime
		{
			get { return AdvancedPaper.WedgeAirDryingTime; }
			set { AdvancedPaper.WedgeAirDryingTime = value; }
		}

		/// <summary>
		/// Named as ReadOnlySource of WedgeAirDryingTime; true while the wedge fan is on.
		/// </summary>
		public bool IsWedgeFanDryingActive(Object target, PropertyInfo property)
		{
			return WedgeUseDryingFan;
		}

		/// <summary>
		/// Named as ReadOnlySource of WedgeDryingLevel, WedgeDryingTime, WedgeDryingPosition and
		/// WedgeUseDryingTimeLimit; true while the wedge fan is off.
		/// </summary>
		public bool IsWedgeAirDryingActive(Object target, PropertyInfo property)
		{
			return !WedgeUseDryingFan;
		}

		/// <summary>
		/// Returns false only when both WedgeUseDryingFan and WedgeUseDryingTimeLimit are true; for
		/// example, fan on with limit off gives true.
		/// </summary>
		public bool IsWedgeDryingTimeLimitReadOnly(Object target, PropertyInfo property)
		{
			return ! WedgeUseDryingFan || ! WedgeUseDryingTimeLimit; 
		}

		/// <summary>
		/// Named as MinimumValueMethod for the chart and wedge drying time and drying time limit;
		/// bounds are returned as strings, 0 here and 3600 from DryingTimeMax, which the property
		/// summaries give in seconds.
		/// </summary>
		public string DryingTimeMin()
		{
			return "0";
		}

		public string DryingTimeMax()
		{
			return "3600";
		}

		/// <summary>
		/// Bounds for ChartAirDryingTime and WedgeAirDryingTime, 0 to 4, in the minutes the
		/// summaries name, not the seconds used by DryingTimeMin and DryingTimeMax.
		/// </summary>
		public string AirDryingTimeMin()
		{
			return "0";
		}

		public string AirDryingTimeMax()
		{
			return "4";
		}
		#endregion

		#region Copy and clone

		/// <summary>
		/// Copies the base data and then, if the source exposes the Canon drying interface, the
		/// seven chart and seven wedge settings one by one.
		/// </summary>
		public override void CopyData(CPTypes.Printer.IAdvancedPaperLegacy from)
		{
			// Base settings are copied first, so a source without ICnCpAdvancedPaper still
			// transfers whatever the base handles.
			base.CopyData(from);

			// A source that does not implement ICnCpAdvancedPaper gives null here, so its drying
			// settings are skipped and this instance keeps its current values.
			ICnCpAdvancedPaper iFrom = from as ICnCpAdvancedPaper;
			if (iFrom != null)
			{
				// Each assignment goes through the forwarding property, so the values land in this
				// instance's backing object, not the source's.
				ChartUseDryingFan = iFrom.ChartUseDryingFan;
				ChartDryingLevel = iFrom.ChartDryingLevel;
				ChartDryingTime = iFrom.ChartDryingTime;
				ChartDryingPosition = iFrom.ChartDryingPosition;
				ChartUseDryingTimeLimit = iFrom.ChartUseDryingTimeLimit;
				ChartDryingTimeLimit = iFrom.ChartDryingTimeLimit;
				ChartAirDryingTime = iFrom.ChartAirDryingTime;
				WedgeUseDryingFan = iFrom.WedgeUseDryingFan;
				WedgeDryingLevel = iFrom.WedgeDryingLevel;
				WedgeDryingTime = iFrom.WedgeDryingTime;
				WedgeDryingPosition = iFrom.WedgeDryingPosition;
				WedgeUseDryingTimeLimit = iFrom.WedgeUseDryingTimeLimit;
				WedgeDryingTimeLimit = iFrom.WedgeDryingTimeLimit;
				WedgeAirDryingTime = iFrom.WedgeAirDryingTime;
			}
		}

		public override Object Clone()
		{
			// Passes this instance as the frontend source to the matching constructor, which hands
			// it to the base; the new instance keeps the same PaperType and gets its own backing
			// object from the field initializer.
			return new CanoniPFx400AdvancedPaper(PaperType, (IcpAdvancedPaperUiFrontend)this);
		}

		#endregion


		#region ICanonAdvancedPaper members
		/// <summary>
		/// The field is declared as IcpAdvancedPaper, so this cast is what reaches the drying
		/// members; the as cast yields null for an object without ICnCpAdvancedPaper.
		/// </summary>
		private ICnCpAdvancedPaper AdvancedPaper
		{
			get	{ return _advancedPaper as ICnCpAdvancedPaper;}
		}
		#endregion
	}
}
