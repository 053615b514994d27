/*
 * Provides calibration rule settings to calibration views. AutoCalibrationSettings creates one
 * AutoCalibrationRules object in its constructor and keeps it under two interface types: as
 * ICalibrationRules for the CalibrationRules property, and privately as ICalibrationRulesEx for
 * the preference flag. Reading or writing CalibrationRulesPreffered passes straight through to
 * AllRulesInUse on that object. AutoCalibrationRules stores six threshold doubles in fields that
 * callers can read and overwrite. Its Use and Specified flags, undercoat values, background
 * channels and MaxAge are constants.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using QUARORIO.Geometrics;
using QUARORIO.CPTypes.Printer;
using QUARORIO.DeviceCalibration;

namespace QUARORIO.Printers.IntegratedMeasurementDevices
{
    #region public AutoCalibrationSettings - used by printers with integrated measurement devices to pass this info on to the standard IMD calibration views

    /// <summary>
    /// ComVisible(false) keeps this type out of COM exposure even when the assembly as a whole is
    /// COM-visible.
    /// </summary>
    [ComVisible(false)]
    class AutoCalibrationSettings : IAutoCalibrationSettings
    {
        #region Constructor

        public AutoCalibrationSettings()
        {
            // The same instance backs both views, so CalibrationRulesPreffered works on the object
            // returned by CalibrationRules. Once the CalibrationRules setter assigns another
            // object, the two no longer match.
            AutoCalibrationRules rules = new AutoCalibrationRules();
            _calibrationRules = rules;            
            _calibrationRulesEx = rules;
            
        }

        #endregion

        #region IAutoCalibrationSettings Members

        /// <summary>
        /// Method form of the CalibrationRulesPreffered getter. Both give the same value, which
        /// comes from the rules object's AllRulesInUse flag.
        /// </summary>
        public bool AreCalibrationRulesPreffered()
        {
            return this.CalibrationRulesPreffered;
        }

        public bool CalibrationRulesPreffered
        {
            // Reads the flag of the rules object created in the constructor, even after
            // CalibrationRules has been reassigned.
            get { return _calibrationRulesEx.AllRulesInUse; }
            set { _calibrationRulesEx.AllRulesInUse = value; }
        }

        /// <summary>
        /// Gets and sets the calibration rules to be used by IMD calibration Views
        /// </summary>
        public ICalibrationRules CalibrationRules
        {
            get { return _calibrationRules; }
            // There is no null check, so assigning null makes CalibrationRules return null, while
            // CalibrationRulesPreffered keeps working on the object held in _calibrationRulesEx.
            set { _calibrationRules = value; }
        }

        /// <summary>
        /// This field is assigned only in the constructor, so it keeps pointing at the first rules
        /// object for the lifetime of the settings.
        /// </summary>
        private ICalibrationRulesEx _calibrationRulesEx;
        private ICalibrationRules _calibrationRules;

        #endregion
    }

    #endregion

    #region AutoCalibrationRules - creates calibration rule settings to be passed onto the views for rule checking

    /// <summary>
    /// One object implements both interfaces so that a single instance can be handed out as either
    /// type, and the flag and threshold values then agree across both views.
    /// </summary>
    class AutoCalibrationRules : ICalibrationRulesEx, ICalibrationRules
    {
        #region Properties

        /// <summary>
        /// A new instance reports false, because _allRulesInUse starts at the bool default. A
        /// freshly built AutoCalibrationSettings therefore reports CalibrationRulesPreffered as
        /// false.
        /// </summary>
        public bool AllRulesInUse
        {
            get { return _allRulesInUse; }
            set 
            { 
                // The field is stored before the chained assignment. The chain evaluates right to
                // left and passes this same value into each Use setter.
                _allRulesInUse = value;
                // The Use* setters ignore their value and their getters always return true. In
                // effect, only _allRulesInUse changes here.
                UseAverageDeltaE = UseAverageDeltaL = UseMaxAge =
                UseMaxDeltaE = UseMaxDeltaL = _allRulesInUse;
            }
        }

        /// <summary>
        /// Fixed values: no undercoat, intensity 100, no background channels. The setters have no
        /// effect.
        /// </summary>
        public bool UseUnderCoatMode
        {
            get { return false; }
            set { }
        }

        public double UnderCoatIntensity
        {
            get { return 100; }
            set { }
        }

        public string BackgroundChannels
        {
            get { return String.Empty ; }
            set {}
        }

        /// <summary>
        /// The setter keeps any double as given, with no range check. For example, a negative value
        /// or NaN is returned unchanged by the getter.
        /// </summary>
        public double AverageDeltaE
        {
            get { return _averageDeltaE; }
            set { _averageDeltaE = value; }
        }

        /// <summary>
        /// Every Specified flag always reports true, and its setter has no effect.
        /// </summary>
        public bool AverageDeltaESpecified
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Same storage rule as AverageDeltaE: the value returned is 22 until a setter writes a new
        /// one.
        /// </summary>
        public double AverageDeltaL
        {
            get { return _averageDeltaL; }
            set { _averageDeltaL = value; }
        }

        public bool AverageDeltaLSpecified
        {
            get { return true; }
            set { }
        }

        public int MaxAge
        {
            // MaxAge is always 0, and its setter has no effect.
            get { return 0 ; }
            set {}
        }

        /// <summary>
        /// Stored in _maxDeltaE, so its default is 33, and each write replaces it without
        /// validation.
        /// </summary>
        public double MaxDeltaE
        {
            get { return _maxDeltaE; }
            set { _maxDeltaE = value; }
        }

        public bool MaxDeltaESpecified
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Stored in _maxDeltaL, so its default is 44, and each write replaces it without
        /// validation.
        /// </summary>
        public double MaxDeltaL
        {
            get { return _maxDeltaL; }
            set { _maxDeltaL = value; }
        }

        public bool MaxDeltaLSpecified
        {
            get { return true; }
            set { }
        }

        #endregion

        #region Methods

        public void SetToDefaults()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This getter and the other Use getters return true regardless of AllRulesInUse. Setting
        /// AllRulesInUse to false therefore leaves every rule reported as in use.
        /// </summary>
        public bool UseAverageDeltaE
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }

        public bool UseAverageDeltaL
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// UseMaxAge reports true even though MaxAge is fixed at 0, so a reader sees the age rule
        /// enabled with a limit of zero.
        /// </summary>
        public bool UseMaxAge
        {
            get
            {
                return true ;
            }
            set
            {

            }
        }

        public bool UseMaxDeltaE
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }

        public bool UseMaxDeltaL
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }

        #region ICalibrationRulesEx Members

        /// <summary>
        /// Kept in its own field, separate from AverageDeltaL, so changing one never affects the
        /// other.
        /// </summary>
        public double AverageDeltaLW
        {
            get
            {
                return _averageDeltaLW;
            }
            set
            {
                _averageDeltaLW = value;
            }
        }

        /// <summary>
        /// Kept in its own field, separate from MaxDeltaL. Like the other thresholds, it takes any
        /// double without checks.
        /// </summary>
        public double MaxDeltaLW
        {
            get
            {
                return _maxDeltaLW;
            }
            set
            {
                _maxDeltaLW = value;
            }
        }

        /// <summary>
        /// The white-point Specified and Use flags follow the same pattern as the others: each
        /// getter returns true and each setter discards its value.
        /// </summary>
        public bool AverageDeltaLWhiteSpecified
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public bool UseAverageDeltaLWhite
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public bool MaxDeltaLWhiteSpecified
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public bool UseMaxDeltaLWhite
        {
            get
            {
                return true;
            }
            set
            {

            }
        }
         
        #endregion

        #endregion
        
        #region ICalibrationRathersRulesEx Members
        
        public bool HasCustomerRules
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void GetXml(out string ruleXml, out string customizedRuleXml)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SetCustomerRuleToReferenceRule()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void CreateCustomerRuleFromReferenceRuleIfNotExist()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveCustomerRuleIfExist()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region private

        /// <summary>
        /// This flag is the only state that AllRulesInUse changes. It is read back by
        /// CalibrationRulesPreffered on the settings object.
        /// </summary>
        bool _allRulesInUse;
        /// <summary>
        /// Default thresholds are returned until a setter overwrites them.
        /// </summary>
        double _averageDeltaE = 11;
        double _averageDeltaL = 22;
        double _maxDeltaE = 33;
        double _maxDeltaL = 44;

        /// <summary>
        /// Defaults for the white-point L thresholds: 1 for the average and 3 for the maximum.
        /// </summary>
        double _averageDeltaLW = 1;
        double _maxDeltaLW = 3;
        #endregion
    }

    #endregion
}
