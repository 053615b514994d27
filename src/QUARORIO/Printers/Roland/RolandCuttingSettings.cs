/*
 * Holds the cut and perforation settings for Roland devices. Every property reads and writes one
 * RlCpCuttingSettings instance, and no value is kept in a field of this class. The display
 * attributes name the Min, Max and Step methods that give each numeric property its range as a
 * string, and PressureMin reads UsePerforation each time it is called. GetXml copies the current
 * values into that same instance and then turns it into an XML fragment, so values set through the
 * properties are exactly what gets written.
 */
using System.Reflection;
using QUARORIO.CPTypes.Printer.Cutting;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Serialization;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers.Roland
{
    /// <summary>
    /// Cutting and perforation settings for this printer family; every value lives in the
    /// serializer object, so this class holds no state of its own.
    /// </summary>
    public class RolandCuttingSettings : IcpCuttingSettings, ICuttingSettings
    {
        /// <summary>
        /// Backing store for all properties and the object written out by GetXml; created once in
        /// the constructor and never replaced.
        /// </summary>
        private RlCpCuttingSettings serializer;
        /// <summary>
        /// Shared by the cut and bar length step methods so both spinners move in the same 0.1 mm
        /// increments.
        /// </summary>
        protected const double PerforationLenghtStep = 0.1;

        public RolandCuttingSettings()
        {
            // No initial values are set here, so a new object starts with whatever defaults
            // RlCpCuttingSettings gives itself.
            serializer = new RlCpCuttingSettings();
        }

        [QUARORIODisplay("Select Settings",
            "Cutting Options",
            "Choose whether to choose default or custom settings.",
            Priority = 10,
            SourceName = "CustomSettingsValues",
            UpdatePropertyName = "CustomSettings",
            ResourceType = typeof(Resources),
            CategoryNameSearchValue = "Cutting",
            DisplayNameSearchValue = "SelectSettings",
            DisplayDescriptionSearchValue = "SelectSettings_Description")]
        [QUARORIOEnumGroup("Cutting")]
        public RlCuttingSettingsEnum CustomSettings
        {
            // The serializer stores the choice as an int, so enum and int values must stay in step
            // with what has already been saved.
            get => (RlCuttingSettingsEnum)serializer.CustomSettings;
            // Casting back from int raises no error for a number that matches no enum member, so
            // the getter can return a value that is neither of the two items offered by
            // CustomSettingsValues.
            set => serializer.CustomSettings = (int)value;
        }

        [QUARORIODisplay("Offset",
            "Cutting Options",
            "Offset description unit mm",
            MinimumValueMethod = "OffsetMin",
            MaximumValueMethod = "OffsetMax",
            IncrementValueMethod = "OffsetStep",
            Priority = 9,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            CategoryNameSearchValue = "CutDialogCuttingOptionsCategoryName",
            DisplayNameSearchValue = "OffsetTypeSpecificCutDescriptionDisplay",
            DisplayDescriptionSearchValue = "OffsetTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Cutting")]
        public double Offset
        {
            get => serializer.Offset;
            // The setter checks nothing. The bounds of 0.0 to 1.5 in steps of 0.1 live only in
            // OffsetMin, OffsetMax and OffsetStep, which gives 16 possible positions.
            set => serializer.Offset = value;
        }

        /// <summary>
        /// These three methods are not named by any display attribute in this class, so nothing
        /// here reaches them.
        /// </summary>
        public string FPMin() { return "0.1";}

        public string FPMax() { return "1.0"; }

        public string FPStep() { return "0.1"; }

        [QUARORIODisplay("Pressure",
            "Cutting Options",
            "pressure description unit hPa",
            MinimumValueMethod = "PressureMin",
            MaximumValueMethod = "PressureMax",
            IncrementValueMethod = "PressureStep",
            Priority = 8,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "PressureTypeSpecificCutDescriptionDisplay",
            CategoryNameSearchValue = "CutDialogCuttingOptionsCategoryName",
            DisplayDescriptionSearchValue = "PressureTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Cutting")]
        public int Pressure
        {
            get => serializer.Pressure;
            // No clamping here either. With perforation off, the range is 30 to 300 in steps of
            // 10, which is 28 values. With perforation on, it is 0 to 300, which is 31 values.
            set => serializer.Pressure = value;
        }

        [QUARORIODisplay("Cut Speed",
            "Cutting Options",
            "speed description cm per second",
            MinimumValueMethod = "SpeedMin",
            MaximumValueMethod = "SpeedMax",
            IncrementValueMethod = "SpeedStep",
            Priority = 7,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CutSpeedTypeSpecificCutDescriptionDisplay",
            CategoryNameSearchValue = "CutDialogCuttingOptionsCategoryName",
            DisplayDescriptionSearchValue = "CutSpeedTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Cutting")]
        public int Speed
        {
            get => serializer.Speed;
            // The range comes from SpeedMin, SpeedMax and SpeedStep: whole numbers from 1 to 30.
            set => serializer.Speed = value;
        }

        [QUARORIODisplay("Cut Pass",
            "Cutting Options",
            "cut pass description",
            MinimumValueMethod = "CutPassesMin",
            MaximumValueMethod = "CutPassesMax",
            IncrementValueMethod = "CutPassesStep",
            Priority = 6,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CutPassTypeSpecificCutDescriptionDisplay",
            CategoryNameSearchValue = "CutDialogCuttingOptionsCategoryName",
            DisplayDescriptionSearchValue = "CutPassTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Cutting")]
        public int CutPasses
        {
            get => serializer.CutPasses;
            // CutPassesMin and CutPassesMax bound this to 1 through 32, one pass per step.
            set => serializer.CutPasses = value;
        }

        [QUARORIODisplay("Use Perforation",
            "Perforation Options",
            "cut pass description",
            Priority = 4,
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "CutUsePerforationTypeSpecificCutDescriptionDisplay",
            CategoryNameSearchValue = "CutDialogPerforationOptionsCategoryName",
            DisplayDescriptionSearchValue = "CutUsePerforationTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Perforation")]
        public bool UsePerforation
        {
            get => serializer.UsePerforation;
            // Unlike the other numeric properties, this attribute names no ReadOnlySource.
            // Changing this value also changes what PressureMin returns for both pressure
            // properties.
            set => serializer.UsePerforation = value;
        }

        [QUARORIODisplay("Cut lenght [mm]",
            "Perforation Options",
            "Perforation cut lenght description unit mm",
            MinimumValueMethod = "PerforationCutLenghtMin",
            MaximumValueMethod = "PerforationCutLenghtMax",
            IncrementValueMethod = "PerforationCutLenghtStep",
            Priority = 3,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            CategoryNameSearchValue = "CutDialogPerforationOptionsCategoryName",
            DisplayNameSearchValue = "PerforationCutLenghtTypeSpecificCutDescriptionDisplay",
            DisplayDescriptionSearchValue = "PerforationCutLenghtTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Perforation")]
        public double PerforationCutLenght
        {
            get => serializer.PerforationCutLenght;
            // From 0.0 to 500 in steps of 0.1 there are 5001 reachable values. For example, 12.3
            // is step 123.
            set => serializer.PerforationCutLenght = value;
        }

        [QUARORIODisplay("Bar lenght [mm]",
            "Perforation Options",
            "Perforation bar lenght description unit mm",
            MinimumValueMethod = "PerforationBarLenghtMin",
            MaximumValueMethod = "PerforationBarLenghtMax",
            IncrementValueMethod = "PerforationBarLenghtStep",
            Priority = 2,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            CategoryNameSearchValue = "CutDialogPerforationOptionsCategoryName",
            DisplayNameSearchValue = "PerforationBarLenghtTypeSpecificCutDescriptionDisplay",
            DisplayDescriptionSearchValue = "PerforationBarLenghtTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Perforation")]
        public double PerforationBarLenght
        {
            get => serializer.PerforationBarLenght;
            // Uses the same range as the cut length, and the same PerforationLenghtStep constant
            // for its step, so the two spinners always match.
            set => serializer.PerforationBarLenght = value;
        }

        [QUARORIODisplay("Pressure",
            "Perforation Options",
            "pressure description unit hPa",
            MinimumValueMethod = "PressureMin",
            MaximumValueMethod = "PressureMax",
            IncrementValueMethod = "PressureStep",
            Priority = 1,
            ReadOnlySource = "IsCuttingSettingsDefault",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "PerforationPressureTypeSpecificCutDescriptionDisplay",
            CategoryNameSearchValue = "CutDialogPerforationOptionsCategoryName",
            DisplayDescriptionSearchValue = "PressureTypeSpecificCutDescriptionDisplayDescription")]
        [QUARORIOEnumGroup("Perforation")]
        public int PerforationBarPressure
        {
            // Reuses the cutting pressure's Min, Max and Step methods and its description key, so
            // the two pressures always share one range.
            get => serializer.PerforationBarPressure;
            set => serializer.PerforationBarPressure = value;
        }

        public BladeType CurrentBlade
        {
            // This and the two properties below carry no display attribute in this class. They are
            // passed straight through to the serializer like every other value.
            get => serializer.CurrentBlade;
            set => serializer.CurrentBlade = value;
        }

        public bool IsPreference
        {
            get => serializer.IsPreference;
            set => serializer.IsPreference = value;
        }

        public string CurrentBladeName
        {
            get => serializer.CurrentBladeName;
            set => serializer.CurrentBladeName = value;
        }

        /// <summary>
        /// Copies into the serializer, which is also this object's backing store, so after the call
        /// every getter here returns the values taken from the argument.
        /// </summary>
        public void CopyFrom(ICuttingSettings settings) => serializer.CopyFrom(settings);

        /// <summary>
        /// The Min, Max and Step methods below are looked up by name through the display
        /// attributes, so renaming one breaks its range silently. Values are invariant-culture
        /// strings, for example "1.5" rather than "1,5".
        /// </summary>
        public string OffsetMin()
        {
            return "0.0";
        }

        public string OffsetMax()
        {
            // Written as an invariant-culture string, like every other bound in this class. Keep
            // the decimal point if you change it.
            return "1.5";
        }

        public string OffsetStep()
        {
            return "0.1";
        }

        /// <summary>
        /// The lower bound depends on UsePerforation: 0 when perforation is on, 30 otherwise. Both
        /// pressure properties use this method, so switching perforation also changes the allowed
        /// range for cutting pressure.
        /// </summary>
        public string PressureMin()
        {
            if (UsePerforation)
                return "0";
            else
                return "30";
        }

        public string PressureMax()
        {
            return "300";
        }

        public string PressureStep()
        {
            return "10";
        }

        public string SpeedMin()
        {
            return "1";
        }

        public string SpeedMax()
        {
            return "30";
        }

        public string SpeedStep()
        {
            return "1";
        }

        public string CutPassesMin()
        {
            return "1";
        }

        public string CutPassesMax()
        {
            // This upper bound of 32 is the same for every paper path and does not depend on
            // perforation.
            return "32";
        }

        public string CutPassesStep()
        {
            return "1";
        }

        public string PerforationCutLenghtMin()
        {
            return "0.0";
        }

        public string PerforationCutLenghtMax()
        {
            return "500";
        }

        /// <summary>
        /// Formatted with the invariant culture so the step always reads "0.1" and never "0,1".
        /// </summary>
        public string PerforationCutLenghtStep()
        {
            return PerforationLenghtStep.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public string PerforationBarLenghtMin()
        {
            return "0.0";
        }

        public string PerforationBarLenghtMax()
        {
            return "500";
        }

        public string PerforationBarLenghtStep()
        {
            return PerforationLenghtStep.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Items for the Select Settings combo, referenced through SourceName; only these two enum
        /// values are offered.
        /// </summary>
        public QUARORIOPropertyItemCollection CustomSettingsValues(object target, PropertyInfo property)
        {
            // Each item pairs a localized label with the enum value that the CustomSettings setter
            // stores as an int.
            return new QUARORIOPropertyItemCollection
            {
                new QUARORIOPropertyItem(Resources.PrinterDefaultSettings, RlCuttingSettingsEnum.DefaultFromPrinter),
                new QUARORIOPropertyItem(Resources.Custom, RlCuttingSettingsEnum.Custom)
            };
        }

        /// <summary>
        /// Copies this object into the serializer before writing. The serializer shares its values
        /// with this object, so the copy is effectively a self-copy that goes through CopyFrom's
        /// logic.
        /// </summary>
        public string GetXml()
        {
            serializer.CopyFrom(this);
            // This must run after the CopyFrom above so the fragment reflects the serializer after
            // that copy. The serializer is wrapped before it is passed to the XML helper.
            return Helper.Object2XmlFragment(new InterfaceSerializerOfIcpCuttingSettings(serializer));
        }
    }
}
