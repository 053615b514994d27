/*
 * Keeps one unified set of drying settings for a paper: active drying on or off, fan power, active
 * drying time, air drying time and fan during printing. The setters clamp and round input, and
 * switching active drying off also switches the fan off. The Is...Enabled methods derive from the
 * same fields which edit fields are enabled, so the active drying fields and the air drying field
 * are enabled in turn. After deserialization the observer hook calls UpgradeFromLegacySettings,
 * which does nothing here and lets derived classes convert older stored values once.
 */
using System;
using System.Runtime.Serialization;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers.Epson.x900
{
    public class Ex900AdvancedPaperNG : Ex900AdvancedPaper, IEx900AdvancedPaperUnifiedDryingSettings, IQuarorioSerializationObserver
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Ex900AdvancedPaperNG"/> class.
        /// </summary>
        /// <param name="paperType">Type of the paper.</param>
        public Ex900AdvancedPaperNG(Guid paperType)
            : base(paperType)
        {
        }

        /// <summary>
        /// Copy constructor used by the AdvancedPaperNG cloning functionality.
        /// </summary>
        public Ex900AdvancedPaperNG(Guid paperType, Ex900AdvancedPaperNG iOriginal)
            : base(paperType, iOriginal)
        {
        }
        #endregion constructors

        #region private_data

        /// <summary>
        /// Defaults for a new paper are active drying on at power 80 for 120 seconds, air drying
        /// value 5 and fan during printing off. CopyData and the upgrade code in derived classes
        /// write these fields directly, so they skip the setters' clamping.
        /// </summary>
        protected bool _activeDryingEnabled = true;
        protected int _activeDryingPower = 80;
        protected int _airDryingTime = 5;
        protected int _activeDryingTime = 120;
        protected bool _fanEnabled;
        /// <summary>
        /// Carries no XML serialize attribute, so its value has to come from whoever creates or
        /// copies the paper. Here it is read only by IsFanDuringPrintingEnabled.
        /// </summary>
        protected bool _isCustomMedia = false;
        /// <summary>
        /// Set once a derived UpgradeFromLegacySettings has run. It is serialized, so a paper
        /// loaded again from XML is not converted a second time.
        /// </summary>
        protected bool _upgradeFromLegacySettingsDone = false;

        #endregion private_data

        #region public members

        [QUARORIODisplay("Active Drying",
          "Drying Method for Calibration, Test Charts and Control Strips",
           "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. Test charts will be actively dried during printing.",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
           DisplayNameSearchValue = "ArtificialDrying",
           CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
           DisplayDescriptionSearchValue = "UseInternalFan",
           Priority = 11)]
        [QUARORIOEnumGroup("UnifiedDrying_ActiveDrying")]
        [QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingEnabled")]
        [Instance("PrinterPaper")]
        public bool ActiveDryingEnabled
        {
            get { return _activeDryingEnabled; }
            set
            {
                _activeDryingEnabled = value;

                // Turning active drying off also clears the fan-during-printing flag. Turning it
                // on again does not restore the flag.
                if (!value)
                {
                    _fanEnabled = false;
                }
            }
        }

        [QUARORIODisplay("Fan During Printing",
          "Drying Method for Calibration, Test Charts and Control Strips",
           "Active drying (with fan) significantly reduces the ink drying time of measurement jobs. " +
           "Test charts will be actively dried during printing.",
           ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
           DisplayNameSearchValue = "FanDuringPrintingEnabled",
           CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
           DisplayDescriptionSearchValue = "UseInternalFan",
           Priority = 10)]
        [QUARORIOEnumGroup("UnifiedDrying_FanDuringPrinting")]
        [QUARORIOXmlSerializeProperty(NodeName = "FanDuringPrintingEnabled")]
        [Instance("PrinterPaper")]
        public bool FanDuringPrintingEnabled
        {
            get { return _fanEnabled; }
            // No check against ActiveDryingEnabled happens here. Whether the checkbox can be used
            // comes from IsFanDuringPrintingEnabled.
            set { _fanEnabled = value; }
        }

        [QUARORIODisplay("Active Drying Power",
         "Drying Method for Calibration, Test Charts and Control Strips",
         "Fan power (in percent of maximum) for active drying.",
         ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
         DisplayNameSearchValue = "ArtificialDryingVolume",
         CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
         DisplayDescriptionSearchValue = "VolumeOfInternalFan",
         IncrementStep = "10",
         Priority = 9)]
        [QUARORIOEnumGroup("UnifiedDrying_ActiveDryingPower")]
        [QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingPower")]
        [Instance("PrinterPaper")]
        public int ActiveDryingPower
        {
            get { return _activeDryingPower; }
            set
            {
                // Clamps to 40..80 and rounds other values to the nearest multiple of ten, halves
                // upward. For example 64 gives 60, 75 gives 80, 20 gives 40 and 95 gives 80.
                if (value < 40)
                {
                    _activeDryingPower = 40;
                    return;
                }

                if (value > 80)
                {
                    _activeDryingPower = 80;
                    return;
                }

                int rest = (value % 10);
                if (rest >= 5)
                {
                    _activeDryingPower = value + (10 - rest);
                    return;
                }

                // After the clamp the value is positive, so rest is 0 to 9 and one of the two
                // branches always applies. A rest of 0 keeps the value as it is.
                if (rest < 5)
                {
                    _activeDryingPower = value - rest;
                    return;
                }
            }
        }

        [QUARORIODisplay("Active Drying Time [seconds]",
         "Drying Method for Calibration, Test Charts and Control Strips",
         "Recommended Active Drying time (with fan) for print mode 720 x 1440 BiDir are 120 seconds, if using a faster printmode value can be increased if necessary(possible value range 30 to 300 seconds).",
         ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
         DisplayNameSearchValue = "ActiveDryingTime",
         CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
         DisplayDescriptionSearchValue = "ActiveDryingTimeDescription",
         Priority = 8)]
        [QUARORIOEnumGroup("UnifiedDrying_ActiveDryingTime")]
        [QUARORIOXmlSerializeProperty(NodeName = "ActiveDryingTime")]
        [Instance("PrinterPaper")]
        public int ActiveDryingTime
        {
            get { return _activeDryingTime; }
            set
            {
                // Clamps to 30..300 seconds and keeps values inside that range unchanged. For
                // example 10 becomes 30 and 150 stays 150.
                if (value < 30)
                {
                    _activeDryingTime = 30;
                    return;
                }

                if (value > 300)
                {
                    _activeDryingTime = 300;
                    return;
                }

                _activeDryingTime = value;
                return;
            }
        }

        [QUARORIODisplay("Air Drying after Printing [min]",
         "Drying Method for Calibration, Test Charts and Control Strips",
         "Drying time (in seconds) for measuring device integrated into printer, for air drying (without fan). Printed test charts wait in the printer until the defined time has passed.",
         ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources),
         DisplayNameSearchValue = "NaturalDryingTime",
         CategoryNameSearchValue = "UnifiedDrying_PropertyGroup",
         DisplayDescriptionSearchValue = "DryingTimeWhenNotUsingFan",
         Priority = 7)]
        [QUARORIOEnumGroup("UnifiedDrying_AirDryingTime")]
        [QUARORIOXmlSerializeProperty(NodeName = "AirDryingTime")]
        [Instance("PrinterPaper")]
        public int AirDryingTime
        {
            get { return _airDryingTime; }
            set
            {
                // Clamps to 0..1440. A negative input becomes 0, and 2000 becomes 1440.
                if (value < 0)
                {
                    _airDryingTime = 0;
                    return;
                }

                if (value > 1440)
                {
                    _airDryingTime = 1440;
                    return;
                }

                _airDryingTime = value;
                return;
            }
        }

        /// <summary>
        /// The base version does nothing. Derived classes override it to convert older stored
        /// settings, and AfterDeserialization calls it after each load.
        /// </summary>
        [OnDeserialized]
        public virtual void UpgradeFromLegacySettings()
        {
        }

        [QUARORIOXmlSerializeProperty(NodeName = "UpgradeFromLegacySettingsDone")]
        public bool UpgradeFromLegacySettingsDone
        {
            get { return _upgradeFromLegacySettingsDone; }
            set { _upgradeFromLegacySettingsDone = value; }
        }

        public bool IsCustomMedia
        {
            get { return _isCustomMedia; }
            set { _isCustomMedia = value; }
        }

        /// <summary>
        /// Returns whether the ActiveDrying checkbox should be enabled.
        /// </summary>
        /// <returns>true, if the ActiveDrying checkbox should be enabled, false otherwise.</returns>
        public bool IsActiveDryingEnabled()
        {
            // The checkbox is enabled for every paper of this class.
            return true;
        }

        /// <summary>
        /// Returns whether the active drying power field should be enabled. This value depends on the 
        /// checkbox ActiveDryingEnabled.
        /// </summary>
        /// <returns>True if the value of the ActiveDryingEnabled checkbox is true; otherwise, false</returns>
        public bool IsActiveDryingPowerEnabled()
        {
            // Power and active drying time follow the checkbox, while air drying time takes the
            // opposite. So either the active drying fields or the air drying field is editable,
            // never both.
            return _activeDryingEnabled;
        }

        /// <summary>
        /// Returns whether the air drying time field should be enabled. This value depends on the 
        /// checkbox ActiveDryingEnabled.
        /// </summary>
        /// <returns>True if the value of the ActiveDryingEnabled checkbox is false; otherwise, false</returns>
        public bool IsAirDryingEnabled()
        {
            return !_activeDryingEnabled;
        }

        /// <summary>
        /// Returns whether the Active drying time field should be enabled. This value depends on the
        /// checkbox ActiveDryingEnabled.
        /// </summary>
        /// <returns>True if the value of the ActiveDryingEnabled checkbox is true; otherwise, false</returns>
        public bool IsActiveDryingTimeEnabled()
        {
            return _activeDryingEnabled;
        }

        /// <summary>
        /// Returns whether the FanDuringPrinting checkbox should be enabled. The base class
        /// enables it for custom media with active drying; special implementations may differ.
        /// </summary>
        /// <returns>true, if the FanDuringPrinting checkbox should be enabled, false otherwise.</returns>
        public virtual bool IsFanDuringPrintingEnabled()
        {
            // Needs both custom media and active drying. Ex900AdvancedPaperNGEpsonWT overrides
            // this without the custom media condition.
            return _isCustomMedia && _activeDryingEnabled;
        }

        #endregion public members

        /// <summary>
        /// Of the four serialization hooks, only AfterDeserialization does any work.
        /// </summary>
        void IQuarorioSerializationObserver.BeforeSerialization()
        {
        }

        void IQuarorioSerializationObserver.AfterSerialization()
        {
        }

        void IQuarorioSerializationObserver.BeforeDeserialization()
        {
        }

        void IQuarorioSerializationObserver.AfterDeserialization()
        {
            // Runs after the serializer has filled the properties, so the legacy values and the
            // done flag read from XML are already in place when the upgrade checks them.
            UpgradeFromLegacySettings();
        }

        public override object Clone()
        {
          // Builds the copy through the copy constructor, passing the current paper type and this
          // object as the original.
          return new Ex900AdvancedPaperNG(PaperType, this);
        }

        public override void CopyData(IAdvancedPaperLegacy from)
        {
            // The base copies its own data first. The cast then throws InvalidCastException if
            // from is of another type, so callers must pass this class or a subclass.
            base.CopyData(from);

            Ex900AdvancedPaperNG typedFrom = (Ex900AdvancedPaperNG)from;

            // Fields are copied directly, so neither the setters' clamping nor the fan reset tied
            // to ActiveDryingEnabled runs, and the copy matches the source value for value.
            _activeDryingEnabled = typedFrom._activeDryingEnabled;
            _activeDryingPower = typedFrom._activeDryingPower;
            _activeDryingTime = typedFrom._activeDryingTime;
            _airDryingTime = typedFrom._airDryingTime;
            _fanEnabled = typedFrom._fanEnabled;
            _isCustomMedia = typedFrom._isCustomMedia;

        }
    }
}
