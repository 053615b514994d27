/*
 * Holds a set of limit values (age, DeltaE, DeltaL, white DeltaL) with on/off flags, plus
 * undercoat settings and background channels. The reference set lives in this instance's own
 * fields, and an optional customer set lives in a nested instance. While a customer set exists,
 * the value properties read and write the nested instance instead of the reference fields; the
 * Specified flags, label texts, RuleType and SerializationVersion stay on the outer instance. Each
 * delegating setter raises ParamsChangedEvent with the result of comparing the reference set
 * against the customer set. SetXml and GetXml move both sets to and from XML through
 * GenericXmlClassSerializer, and SplitXmlElement and MergeXmlElements pack the two XML strings
 * into one string and back.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using QUARORIO.Tools.XML;

namespace QUARORIO.DeviceCalibration
{
    /// <summary>
    /// XmlSerializer writes public read-write properties through their getters, so serializing an
    /// instance that has a customer rule would write the customer values; GetXmlWithoutCustomerRule
    /// detaches the customer rule for that reason.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class CalibrationRules : ICalibrationRules, ICalibrationRulesCheck
    {
        public static readonly int QUARORIOMaxAge = 1;
        public static readonly bool QUARORIOUseMaxAge = true;
        public static readonly bool QUARORIOUseMaxDeltaE = true;
        public static readonly double QUARORIOMaxDeltaE = 1;
        public static readonly bool QUARORIOUseAverageDeltaEField = true;
        public static readonly double GMGMAverageDeltaEField = 0.5;
        public static readonly bool QUARORIOUseMaxDeltaLField = true;
        public static readonly double QUARORIOMaxDeltaLField = 1;
        public static readonly bool QUARORIOUseAverageDeltaLField = true;
        public static readonly double GMGMAverageDeltaLField = 0.5;

        /// <summary>
        /// These are the reference values of a bare new instance, and also the starting state that
        /// XmlSerializer fills from the XML elements present; SetToDefaults overwrites these five
        /// thresholds.
        /// </summary>
        private int _maxAge = 356;
        private double _maxDeltaE = 100;
        private double _averageDeltaE = 50;
        private double _maxDeltaL = 100;
        private double _averageDeltaL = 50;

        /// <summary>
        /// Labels used when HasQUARORIOQuality builds its conflict text. Only the reference
        /// instance's labels are read. SetFromSource and AreEqual ignore them.
        /// </summary>
        private string _averageDeltaEPText = string.Empty;
        private string _averageDeltaESpecifiedPText = string.Empty;
        private string _averageDeltaLPText = string.Empty;
        private string _averageDeltaLSpecifiedPText = string.Empty;
        private string _maxAgePText = string.Empty;
        private string _maxDeltaEPText = string.Empty;
        private string _maxDeltaESpecifiedPText = string.Empty;
        private string _maxDeltaLPText = string.Empty;
        private string _maxDeltaLSpecifiedPText = string.Empty;
        private string _useAverageDeltaEPText = string.Empty;
        private string _useAverageDeltaLPText = string.Empty;
        private string _useMaxAgePText = string.Empty;
        private string _useMaxDeltaEPText = string.Empty;
        private string _useMaxDeltaLPText = string.Empty;

        /// <summary>
        /// Becomes true only when SetXml loads a separate customized XML, and it is exposed
        /// read-only through HasCustomerRules.
        /// </summary>
        private bool _hasCustomerRules = false;
        /// <summary>
        /// When this is non-null, the delegating properties read and write it instead of the
        /// reference fields. It is filled only by copying values with SetFromSource, and its own
        /// _customerRule stays null, so delegation goes one level deep.
        /// </summary>
        private CalibrationRules _customerRule = null;

        private bool _useMaxAge;
        private bool _useMaxDeltaE;
        /// <summary>
        /// Backing field of MaxDeltaESpecified.
        /// </summary>
        private bool _maxDeltaEField;
        private bool _useAverageDeltaE;
        private bool _averageDeltaESpecified;
        private bool _useMaxDeltaL;
        private bool _maxDeltaLSpecified;
        private bool _useAverageDeltaL;
        private bool _averageDeltaLSpecified;
        /// <summary>
        /// ContainsSerializationVersionElement searches the incoming XML text for this value to
        /// choose the versioned load path; SetFromSource does not copy it, but AreEqual compares
        /// it.
        /// </summary>
        private string _serializationVersion = "initialVersion";
        /// <summary>
        /// The unversioned branch of SetXml sets this to "reference rule"; SetFromSource does not
        /// copy it, while AreEqual compares it.
        /// </summary>
        private string _ruleType = "rule";

        /// <summary>
        /// These start at the same values that SetToDefaults assigns; HasQUARORIOQuality checks
        /// neither them nor the white flags.
        /// </summary>
        private double _averageDeltaLW = 1;
        private double _maxDeltaLW = 3;

        /// <summary>
        /// These start true, unlike the other Specified flags, which start false.
        /// </summary>
        private bool _averageDeltaLWhiteSpecified = true;
        private bool _maxDeltaLWhiteSpecified = true;
        private bool _useAverageDeltaLWhite;
        private bool _useMaxDeltaLWhite;


        /// <summary>
        /// HasQUARORIOQuality compares the undercoat mode and intensity. SetToDefaults leaves all
        /// three of these fields alone, so a factory-made instance keeps intensity 100 and an empty
        /// channel string.
        /// </summary>
        private bool _useUnderCoatMode;
        private double _underCoatIntensity = 100;
        private string _backgroundChannels = string.Empty;

        /// <summary>
        /// Without this, XmlSerializer would treat the public delegate field as data to write.
        /// </summary>
        [XmlIgnore]
        public EventHandler<CalibrationRulesChangedEventArgs> ParamsChangedEvent;

        public CalibrationRules(CalibrationRules src)
        {
            // Copies src's effective values into the reference fields, using src's customer values
            // if it has any. The copy has no customer rule, no labels, and the default RuleType
            // and SerializationVersion; a null src throws.
            SetFromSource(src);
        }

        public CalibrationRules()
        {
        }

        #region ICalibrationRules Members

        public string SerializationVersion
        {
            get { return _serializationVersion; }
            set { _serializationVersion = value; }
        }
        public string RuleType
        {
            get { return _ruleType; }
            set { _ruleType = value; }
        }

        /// <summary>
        /// Resets an existing customer rule to the reference values; without a customer rule it
        /// does nothing.
        /// </summary>
        public void SetCustomerRuleToReferenceRule()
        {
            if (_customerRule != null)
            {
                // The customer rule is detached first, so the getters that SetFromSource reads on
                // this return the reference fields rather than the old customer values.
                _customerRule = null;
                CalibrationRules cr = new CalibrationRules();
                cr.SetFromSource(this);
                _customerRule = cr;
            }
        }

        /// <summary>
        /// The getters already return reference values here because there is no customer rule, so
        /// the new customer set starts as an exact copy of the reference set.
        /// </summary>
        public void CreateCustomerRuleFromReferenceRuleIfNotExist()
        {
            if (_customerRule == null)
            {
                CalibrationRules cr = new CalibrationRules();
                cr.SetFromSource(this);
                _customerRule = cr;
            }
        }

        public void RemoveCustomerRuleIfExist()
        {
            if (_customerRule != null)
            {
                // After removal, all delegating properties act on the reference fields again;
                // HasCustomerRules keeps its value.
                _customerRule = null;
            }
        }

        /// <summary>
        /// Every delegating property below follows the same pattern. The getter returns the
        /// customer value when a customer rule exists. The setter writes only there and leaves the
        /// reference field as it was. Every set calls ParamsChanged, even when the value did not
        /// change.
        /// </summary>
        public bool UseMaxAge
        {
            get
            {
                return (_customerRule == null) ? _useMaxAge : _customerRule.UseMaxAge;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useMaxAge = value;
                }
                else 
                {
                    // This goes through the nested instance's own setter, which calls its own
                    // ParamsChanged; nothing in this class subscribes to the nested event, so the
                    // notification comes from the call that follows.
                    _customerRule.UseMaxAge = value;
                }
                // This runs after the write, so the handler's quality check already sees the new
                // value.
                ParamsChanged();
            }
        }

        public int MaxAge
        {
            get
            {
                return (_customerRule == null) ? _maxAge : _customerRule.MaxAge;
            }
            set
            {
                if (_customerRule == null)
                {
                    _maxAge = value;
                }
                else
                {
                    _customerRule.MaxAge = value;
                }
                ParamsChanged();
            }
        }

        public bool UseMaxDeltaE
        {
            get
            {
                return (_customerRule == null) ? _useMaxDeltaE : _customerRule.UseMaxDeltaE;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useMaxDeltaE = value;
                }
                else
                {
                    _customerRule.UseMaxDeltaE = value;
                }
                ParamsChanged();
            }
        }

        public double MaxDeltaE
        {
            get
            {
                return (_customerRule == null) ? _maxDeltaE : _customerRule.MaxDeltaE;
            }
            set
            {
                if (_customerRule == null)
                {
                    _maxDeltaE = value;
                }
                else
                {
                    _customerRule.MaxDeltaE = value;
                }
                ParamsChanged();
            }
        }

        /// <summary>
        /// This follows the XmlSerializer "Specified" convention: while it is false, the MaxDeltaE
        /// element is left out of the XML, and loading sets it true when that element is present.
        /// Unlike the values, this flag is never delegated to the customer rule.
        /// </summary>
        [XmlIgnore]
        public bool MaxDeltaESpecified
        {
            get { return _maxDeltaEField; }
            set { _maxDeltaEField = value; }
        }

        public bool UseAverageDeltaE
        {
            get
            {
                return (_customerRule == null) ? _useAverageDeltaE : _customerRule.UseAverageDeltaE;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useAverageDeltaE = value;
                }
                else
                {
                    _customerRule.UseAverageDeltaE = value;
                }
                ParamsChanged();
            }
        }

        public double AverageDeltaE
        {
            get
            {
                return (_customerRule == null) ? _averageDeltaE : _customerRule.AverageDeltaE;
            }
            set
            {
                if (_customerRule == null)
                {
                    _averageDeltaE = value;
                }
                else
                {
                    _customerRule.AverageDeltaE = value;
                }
                ParamsChanged();
            }
        }

        /// <summary>
        /// This plays the same role for AverageDeltaE and is stored only on this instance.
        /// </summary>
        [XmlIgnore]
        public bool AverageDeltaESpecified
        {
            get { return _averageDeltaESpecified; }
            set { _averageDeltaESpecified = value; }
        }

        public bool UseMaxDeltaL
        {
            get
            {
                return (_customerRule == null) ? _useMaxDeltaL : _customerRule.UseMaxDeltaL;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useMaxDeltaL = value;
                }
                else
                {
                    _customerRule.UseMaxDeltaL = value;
                }
                ParamsChanged();
            }
        }

        public double MaxDeltaL
        {
            get
            {
                return (_customerRule == null) ? _maxDeltaL : _customerRule.MaxDeltaL;
            }
            set
            {
                if (_customerRule == null)
                {
                    _maxDeltaL = value;
                }
                else
                {
                    _customerRule.MaxDeltaL = value;
                }
                ParamsChanged();
            }
        }

        /// <summary>
        /// This plays the same role for MaxDeltaL and is stored only on this instance.
        /// </summary>
        [XmlIgnore]
        public bool MaxDeltaLSpecified
        {
            get { return _maxDeltaLSpecified; }
            set { _maxDeltaLSpecified = value; }
        }

        public bool UseAverageDeltaL
        {
            get
            {
                return (_customerRule == null) ? _useAverageDeltaL : _customerRule.UseAverageDeltaL;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useAverageDeltaL = value;
                }
                else
                {
                    _customerRule.UseAverageDeltaL = value;
                }
                ParamsChanged();
            }
        }

        public double AverageDeltaL
        {
            get
            {
                return (_customerRule == null) ? _averageDeltaL : _customerRule.AverageDeltaL;
            }
            set
            {
                if (_customerRule == null)
                {
                    _averageDeltaL = value;
                }
                else
                {
                    _customerRule.AverageDeltaL = value;
                }
                ParamsChanged();
            }
        }

        /// <summary>
        /// This plays the same role for AverageDeltaL and is stored only on this instance.
        /// </summary>
        [XmlIgnore]
        public bool AverageDeltaLSpecified
        {
            get { return _averageDeltaLSpecified; }
            set { _averageDeltaLSpecified = value; }
        }

        /// <summary>
        /// The label properties are plain field wrappers and are never delegated, so setting one
        /// while a customer rule exists still sets the outer instance's label.
        /// </summary>
        public string AverageDeltaEPText
        {
            get { return _averageDeltaEPText; }
            set { _averageDeltaEPText = value; }
        }

        public string AverageDeltaESpecifiedPText
        {
            get { return _averageDeltaESpecifiedPText; }
            set { _averageDeltaESpecifiedPText = value; }
        }

        public string AverageDeltaLPText
        {
            get { return _averageDeltaLPText; }
            set { _averageDeltaLPText = value; }
        }

        public string AverageDeltaLSpecifiedPText
        {
            get { return _averageDeltaLSpecifiedPText; }
            set { _averageDeltaLSpecifiedPText = value; }
        }

        public string MaxAgePText
        {
            get { return _maxAgePText; }
            set { _maxAgePText = value; }
        }

        public string MaxDeltaEPText
        {
            get { return _maxDeltaEPText; }
            set { _maxDeltaEPText = value; }
        }

        public string MaxDeltaESpecifiedPText
        {
            get { return _maxDeltaESpecifiedPText; }
            set { _maxDeltaESpecifiedPText = value; }
        }

        public string MaxDeltaLPText
        {
            get { return _maxDeltaLPText; }
            set { _maxDeltaLPText = value; }
        }

        public string MaxDeltaLSpecifiedPText
        {
            get { return _maxDeltaLSpecifiedPText; }
            set { _maxDeltaLSpecifiedPText = value; }
        }

        public string UseAverageDeltaEPText
        {
            get { return _useAverageDeltaEPText; }
            set { _useAverageDeltaEPText = value; }
        }

        public string UseAverageDeltaLPText
        {
            get { return _useAverageDeltaLPText; }
            set { _useAverageDeltaLPText = value; }
        }

        public string UseMaxAgePText
        {
            get { return _useMaxAgePText; }
            set { _useMaxAgePText = value; }
        }

        public string UseMaxDeltaEPText
        {
            get { return _useMaxDeltaEPText; }
            set { _useMaxDeltaEPText = value; }
        }

        public string UseMaxDeltaLPText
        {
            get { return _useMaxDeltaLPText; }
            set { _useMaxDeltaLPText = value; }
        }

        /// <summary>
        /// It has a getter only, so XmlSerializer does not write it.
        /// </summary>
        public bool HasCustomerRules
        {
            get { return _hasCustomerRules; }
        }

        public double AverageDeltaLW
        {
            get
            {
                return (_customerRule == null) ? _averageDeltaLW : _customerRule.AverageDeltaLW;
            }
            set
            {
                if (_customerRule == null)
                {
                    _averageDeltaLW = value;
                }
                else
                {
                    _customerRule.AverageDeltaLW = value;
                }
                ParamsChanged();
            }
        }

        public double MaxDeltaLW
        {
            get
            {
                return (_customerRule == null) ? _maxDeltaLW : _customerRule.MaxDeltaLW;
            }
            set
            {
                if (_customerRule == null)
                {
                    _maxDeltaLW = value;
                }
                else
                {
                    _customerRule.MaxDeltaLW = value;
                }
                ParamsChanged();
            }
        }

        /// <summary>
        /// It is not delegated; SetFromSource copies it and AreEqual compares it.
        /// </summary>
        [XmlIgnore]
        public bool AverageDeltaLWhiteSpecified
        {
            get { return _averageDeltaLWhiteSpecified; }
            set { _averageDeltaLWhiteSpecified = value; }
        }

        public bool UseAverageDeltaLWhite
        {
            get
            {
                return (_customerRule == null) ? _useAverageDeltaLWhite : _customerRule.UseAverageDeltaLWhite;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useAverageDeltaLWhite = value;
                }
                else
                {
                    _customerRule.UseAverageDeltaLWhite = value;
                }
                ParamsChanged();
            }
        }

        [XmlIgnore]
        public bool MaxDeltaLWhiteSpecified
        {
            get { return _maxDeltaLWhiteSpecified; }
            set { _maxDeltaLWhiteSpecified = value; }
        }

        public bool UseMaxDeltaLWhite
        {
            get
            {
                return (_customerRule == null) ? _useMaxDeltaLWhite : _customerRule.UseMaxDeltaLWhite;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useMaxDeltaLWhite = value;
                }
                else
                {
                    _customerRule.UseMaxDeltaLWhite = value;
                }
                ParamsChanged();
            }
        }

        public bool UseUnderCoatMode
        {
            get
            {
                return (_customerRule == null) ? _useUnderCoatMode : _customerRule.UseUnderCoatMode;
            }
            set
            {
                if (_customerRule == null)
                {
                    _useUnderCoatMode = value;
                }
                else
                {
                    _customerRule.UseUnderCoatMode = value;
                }
                ParamsChanged();
            }
        }

        public double UnderCoatIntensity
        {
            get
            {
                return (_customerRule == null) ? _underCoatIntensity : _customerRule.UnderCoatIntensity;
            }
            set
            {
                if (_customerRule == null)
                {
                    _underCoatIntensity = value;
                }
                else
                {
                    _customerRule.UnderCoatIntensity = value;
                }
                ParamsChanged();
            }
        }

        public string BackgroundChannels
        {
            get
            {
                string channels = string.Empty; ;
                // This delegates like the other properties; the initial empty string is always
                // replaced.
                channels = (_customerRule == null) ? _backgroundChannels : _customerRule.BackgroundChannels;
                return channels;
            }
            set
            {
                if (_customerRule == null)
                {
                    _backgroundChannels = value;
                }
                else
                {
                    _customerRule.BackgroundChannels = value;
                }
                ParamsChanged();
            }
        }

        /// <summary>
        /// Writes go through the delegating setters, so while a customer rule exists the defaults
        /// land in the customer set and the reference set is untouched. The fourteen value
        /// assignments each raise ParamsChanged, while the Specified flags are set directly on this
        /// instance. Undercoat and background settings keep their current values.
        /// </summary>
        public void SetToDefaults()
        {
            MaxAge = 7; 
            MaxDeltaE = 5;
            AverageDeltaE = 1;
            MaxDeltaL = 2;
            AverageDeltaL = 0.8;

            UseMaxAge = true;
            UseMaxDeltaE = true;
            UseAverageDeltaE = true;
            UseMaxDeltaL = true;
            UseAverageDeltaL = true;

            MaxDeltaESpecified = true;
            AverageDeltaESpecified = true;
            MaxDeltaLSpecified = true;
            AverageDeltaLSpecified = true;

            MaxDeltaLW = 3;
            AverageDeltaLW = 1;
            UseMaxDeltaLWhite = false;
            UseAverageDeltaLWhite = false;

            MaxDeltaLSpecified = true;
            AverageDeltaLSpecified = true;
        }

        /// <summary>
        /// Returns true when there is no customer rule. Otherwise it compares the reference fields,
        /// read directly, with the customer's values. A pair conflicts when the on/off flags differ
        /// or when the customer limit is larger than the reference limit. Only the age, DeltaE and
        /// DeltaL pairs and the undercoat settings are checked.
        /// </summary>
        public bool HasQUARORIOQuality(ref string firstConflict)
        {
            bool result = true;

            if (_customerRule != null)
            {
                // For example, a reference _maxAge of 7 with a customer MaxAge of 10 gives 7 < 10,
                // which is a conflict; a customer value of 5 passes, because 7 < 5 is false.
                if (_useMaxAge != _customerRule.UseMaxAge || _maxAge < _customerRule.MaxAge)
                {
                    // Each conflict is put in front of the text so far. Starting from empty, an
                    // age conflict and then a DeltaE conflict give "<DeltaE label> 5 <age label> 7
                    // " for reference values 5 and 7, so the last conflict found reads first.
                    firstConflict = string.Format("{0} {1} {2}", _useMaxAgePText, _maxAge, firstConflict);
                    result = false;
                }
                if (_useMaxDeltaE != _customerRule.UseMaxDeltaE || _maxDeltaE < _customerRule.MaxDeltaE)
                {
                    firstConflict = string.Format("{0} {1} {2}", _useMaxDeltaEPText, _maxDeltaE, firstConflict);
                    result = false;
                }
                if (_useAverageDeltaE != _customerRule.UseAverageDeltaE || _averageDeltaE < _customerRule.AverageDeltaE)
                {
                    firstConflict = string.Format("{0} {1} {2}", _useAverageDeltaEPText, _averageDeltaE, firstConflict);
                    result = false;
                }
                if (_useMaxDeltaL != _customerRule.UseMaxDeltaL || _maxDeltaL < _customerRule.MaxDeltaL)
                {
                    firstConflict = string.Format("{0} {1} {2}", _useMaxDeltaLPText, _maxDeltaL, firstConflict);
                    result = false;
                }
                if (_useAverageDeltaL != _customerRule.UseAverageDeltaL || _averageDeltaL < _customerRule.AverageDeltaL)
                {
                    firstConflict = string.Format("{0} {1} {2}", _useAverageDeltaLPText, _averageDeltaL, firstConflict);
                    result = false;
                }
                // An undercoat mismatch in either direction fails the check but adds no text;
                // intensities must match exactly.
                if (_useUnderCoatMode != _customerRule.UseUnderCoatMode  || _underCoatIntensity != _customerRule.UnderCoatIntensity)
                {
                    result = false;
                }
            }

            return result;
        }

        #endregion

        #region private functions
        /// <summary>
        /// Reads src through its getters, so a src with a customer rule gives its customer values,
        /// while the Specified flags are src's own. Writes go straight to this instance's fields,
        /// bypassing delegation and ParamsChanged, so the reference set changes even when this
        /// instance has a customer rule. RuleType, SerializationVersion, the customer rule and
        /// HasCustomerRules are not copied.
        /// </summary>
        private void SetFromSource(CalibrationRules src)
        {
            _maxAge = src.MaxAge;
            _maxDeltaE = src.MaxDeltaE;
            _averageDeltaE = src.AverageDeltaE;
            _maxDeltaL = src.MaxDeltaL;
            _averageDeltaL = src.AverageDeltaL;

            _useMaxAge = src.UseMaxAge;
            _useMaxDeltaE = src.UseMaxDeltaE;
            _useAverageDeltaE= src.UseAverageDeltaE;
            _useMaxDeltaL = src.UseMaxDeltaL;
            _useAverageDeltaL = src.UseAverageDeltaL;

            _underCoatIntensity = src.UnderCoatIntensity;
            _useUnderCoatMode = src.UseUnderCoatMode;
            _backgroundChannels = src.BackgroundChannels;

            MaxDeltaESpecified = src.MaxDeltaESpecified;
            AverageDeltaESpecified = src.AverageDeltaESpecified;
            MaxDeltaLSpecified = src.MaxDeltaLSpecified;
            AverageDeltaLSpecified = src.AverageDeltaLSpecified;
            
            _maxDeltaLW = src.MaxDeltaLW;
            _averageDeltaLW = src.AverageDeltaLW;
            _useMaxDeltaLWhite = src.UseMaxDeltaLWhite;
            _useAverageDeltaLWhite = src.UseAverageDeltaLWhite;

            MaxDeltaLWhiteSpecified = src.MaxDeltaLWhiteSpecified;
            AverageDeltaLWhiteSpecified = src.AverageDeltaLWhiteSpecified;
        }

        #endregion

        #region ICalibrationRulesCheck
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Loads the reference set and the customer set from XML. It returns false for an empty
        /// ruleXml, even if customizedRuleXml is set, and whenever a parse yields null. Which
        /// branch runs depends on whether the chosen XML text contains SerializationVersion.
        /// </summary>
        public bool SetXml(string ruleXml, string customizedRuleXml)
        {
            if (string.IsNullOrEmpty(ruleXml))
            {
                return false;
            }

            // The customized XML is tested when it is present; otherwise ruleXml is tested.
            if (ContainsSerializationVersionElement(ruleXml, customizedRuleXml))
            {
                if (string.IsNullOrEmpty(customizedRuleXml))
                {
                    CalibrationRules obj = GenericXmlClassSerializer<CalibrationRules>.LoadXmlFromString(ruleXml);
                    // When the parse fails here, false is returned before anything on this
                    // instance has changed.
                    if (obj == null)
                    {
                        return false;
                    }
                    // set base values and reference values
                    SetFromSource(obj);
                    // set customized values
                    if (_customerRule == null)
                    {
                        _customerRule = new CalibrationRules();
                    }
                    // An existing customer rule is overwritten, not replaced, and after this both
                    // sets hold the same values.
                    _customerRule.SetFromSource(obj);
                }
                else
                {
                    CalibrationRules ref_obj = GenericXmlClassSerializer<CalibrationRules>.LoadXmlFromString(ruleXml);
                    if (ref_obj == null)
                    {
                        return false;
                    }
                    // set base values and reference values
                    SetFromSource(ref_obj);

                    //customized values
                    CalibrationRules customerObj = GenericXmlClassSerializer<CalibrationRules>.LoadXmlFromString(customizedRuleXml);
                    // If the customized XML fails to load, false is returned with the reference
                    // values from ruleXml already applied and the previous customer rule still in
                    // place.
                    if (customerObj == null)
                    {
                        return false;
                    }
                    // set customized values
                    _customerRule = new CalibrationRules();
                    _customerRule.SetFromSource(customerObj);
                    // This is the only place where HasCustomerRules becomes true.
                    _hasCustomerRules = true;

                }
            }
            else
            {
                // For unversioned input only one document is used, the customized one if it
                // exists. After conversion by CalibrationRulesDeserializationHelper, that document
                // fills both sets.
                string xml = string.IsNullOrEmpty(customizedRuleXml) ? ruleXml : customizedRuleXml;
                string serializeXml = CalibrationRulesDeserializationHelper.ConvertXml(xml);                
                CalibrationRules obj = GenericXmlClassSerializer<CalibrationRules>.LoadXmlFromString(serializeXml);
                if (obj == null)
                {
                    return false;
                }
                _customerRule = new CalibrationRules();
                // The new customer instance keeps RuleType "rule", and AreEqual compares RuleType,
                // so a later GetXml reports the customer set as customized even when all values
                // match.
                RuleType = "reference rule";
                SetFromSource(obj);
                _customerRule.SetFromSource(obj);
            }
            return true;
        }

        /// <summary>
        /// ruleXml always receives the reference set. customizedRuleXml stays empty unless a
        /// customer rule exists and AreEqual finds it different from the reference set.
        /// </summary>
        public void GetXml(out string ruleXml, out string customizedRuleXml)
        {
            bool isCustomized;

            GetXmlWithoutCustomerRule(out ruleXml, out isCustomized);
            customizedRuleXml = string.Empty;

            if ((_customerRule != null) & isCustomized)
            {
                customizedRuleXml = GenericXmlClassSerializer<CalibrationRules>.SaveXmlToStringWithoutDeclaration(_customerRule);
            }
        }

        /// <summary>
        /// Inverse of MergeXmlElements; it finds the last "&lt;CalibrationRules" start tag. At
        /// index 0 the whole input is the reference XML, and if the tag is absent both outputs stay
        /// empty. Otherwise the text from that tag up to the input's last '&lt;' is the reference
        /// XML, and the rest is the customized XML.
        /// </summary>
        public static void SplitXmlElement(string srcXml, out string ruleXml, out string customizedRuleXml)
        {
            ruleXml = customizedRuleXml = string.Empty;
            if(string.IsNullOrEmpty(srcXml))
                return;
             
            string startElement = "<" + typeof(CalibrationRules).Name;
            int lastStart = srcXml.LastIndexOf(startElement);
            
            if(lastStart == 0)
            {
                ruleXml = srcXml;
            } else if(lastStart != -1)
            {
                int modStart = lastStart;
                // For example, merging customized "<CalibrationRules>X</CalibrationRules>" with
                // the 38-character reference "<CalibrationRules>Y</CalibrationRules>" puts the
                // reference at index 19. The last '<' is then the outer closing tag at 57, so
                // Substring(19, 38) recovers the reference and Remove leaves the customized text.
                int modEnd = srcXml.LastIndexOf("<");
                                
                ruleXml = srcXml.Substring(modStart, modEnd - modStart);                
                customizedRuleXml = srcXml.Remove(modStart, modEnd - modStart);
            }
        }
        
        /// <summary>
        /// Nests ruleXml inside customizedRuleXml just before its last '&lt;', normally its closing
        /// tag. Without customized XML the result is ruleXml alone; without ruleXml the result is
        /// empty, even when customized XML exists.
        /// </summary>
        public static void MergeXmlElements(string ruleXml, string customizedRuleXml, out string mergedXml)
        {                       
            if (string.IsNullOrEmpty(ruleXml))
            {
                mergedXml = string.Empty;
                return;
            } 
            
            if (string.IsNullOrEmpty(customizedRuleXml))
            {
                mergedXml = ruleXml;
                return;
            }
            int insert = customizedRuleXml.LastIndexOf("<");
            mergedXml = customizedRuleXml.Insert(insert, ruleXml);            
        }

        private void GetXmlWithoutCustomerRule(out string referenceRules, out bool isCustomized)
        {
	        // Detaching the customer rule makes the getters read by XmlSerializer and AreEqual
	        // return the reference fields, and the rule is restored before returning. Without a
	        // customer rule, AreEqual(null, this) is true, so isCustomized is false.
	        CalibrationRules tmpCustomerRule = _customerRule;
	        _customerRule = null;
	        referenceRules = GenericXmlClassSerializer<CalibrationRules>.SaveXmlToStringWithoutDeclaration(this);
	        isCustomized = !AreEqual(tmpCustomerRule, this);
	        _customerRule = tmpCustomerRule;
        }

        private bool ContainsSerializationVersionElement(string ruleXml, string customizedRuleXml)
        {
            string xml = string.IsNullOrEmpty(customizedRuleXml) ? ruleXml : customizedRuleXml;
            // This is a plain substring test on the current SerializationVersion value, not an XML
            // parse; SetXml has already rejected an empty ruleXml.
            return xml.Contains(SerializationVersion);
        }
        #endregion

        #region ParamsChange Event
        /// <summary>
        /// The quality check runs only when a handler is subscribed. Copying the delegate to a
        /// local keeps a handler removed between the null test and the call from causing a null
        /// invocation.
        /// </summary>
        private void ParamsChanged()
        {            
            EventHandler<CalibrationRulesChangedEventArgs> handler = ParamsChangedEvent;
            if (handler != null)
            {
                bool rulesResult = false;
                string conflicts = string.Empty;

                rulesResult = HasQUARORIOQuality(ref conflicts);
                CalibrationRulesChangedEventArgs eventArgs = new CalibrationRulesChangedEventArgs();
                eventArgs.SatisfyQUARORIORule = rulesResult;
                eventArgs.Conflicts = conflicts;

                handler(this, eventArgs);
            }
        }
        #endregion

        #region Compare CalibrationRules
        /// <summary>
        /// Returns true when either argument is null. It compares effective values, so a rule with
        /// a customer set is compared by its customer values, together with the Specified flags,
        /// RuleType and SerializationVersion. Label texts are not compared, and doubles must match
        /// exactly.
        /// </summary>
        private static bool AreEqual(CalibrationRules caliRulesOne, CalibrationRules caliRulesTwo)
        {
            bool areEqual = true;

            if (caliRulesOne != null && caliRulesTwo != null)
            {
                if (caliRulesOne.AverageDeltaE != caliRulesTwo.AverageDeltaE ||
                    caliRulesOne.AverageDeltaESpecified != caliRulesTwo.AverageDeltaESpecified ||
                    caliRulesOne.AverageDeltaL != caliRulesTwo.AverageDeltaL ||
                    caliRulesOne.AverageDeltaLSpecified != caliRulesTwo.AverageDeltaLSpecified ||
                    caliRulesOne.AverageDeltaLW != caliRulesTwo.AverageDeltaLW ||
                    caliRulesOne.AverageDeltaLWhiteSpecified != caliRulesTwo.AverageDeltaLWhiteSpecified ||
                    caliRulesOne.BackgroundChannels != caliRulesTwo.BackgroundChannels ||
                    caliRulesOne.MaxAge != caliRulesTwo.MaxAge ||
                    caliRulesOne.MaxDeltaE != caliRulesTwo.MaxDeltaE ||
                    caliRulesOne.MaxDeltaESpecified != caliRulesTwo.MaxDeltaESpecified ||
                    caliRulesOne.MaxDeltaL != caliRulesTwo.MaxDeltaL ||
                    caliRulesOne.MaxDeltaLSpecified != caliRulesTwo.MaxDeltaLSpecified ||
                    caliRulesOne.MaxDeltaLW != caliRulesTwo.MaxDeltaLW ||
                    caliRulesOne.MaxDeltaLWhiteSpecified != caliRulesTwo.MaxDeltaLWhiteSpecified ||
                    caliRulesOne.RuleType != caliRulesTwo.RuleType ||
                    caliRulesOne.SerializationVersion != caliRulesTwo.SerializationVersion ||
                    caliRulesOne.UnderCoatIntensity != caliRulesTwo.UnderCoatIntensity ||
                    caliRulesOne.UseAverageDeltaE != caliRulesTwo.UseAverageDeltaE ||
                    caliRulesOne.UseAverageDeltaL != caliRulesTwo.UseAverageDeltaL ||
                    caliRulesOne.UseAverageDeltaLWhite != caliRulesTwo.UseAverageDeltaLWhite ||
                    caliRulesOne.UseMaxAge != caliRulesTwo.UseMaxAge ||
                    caliRulesOne.UseMaxDeltaE != caliRulesTwo.UseMaxDeltaE ||
                    caliRulesOne.UseMaxDeltaL != caliRulesTwo.UseMaxDeltaL ||
                    caliRulesOne.UseMaxDeltaLWhite != caliRulesTwo.UseMaxDeltaLWhite ||
                    caliRulesOne.UseUnderCoatMode != caliRulesTwo.UseUnderCoatMode)
                {
                    areEqual = false;
                }
            }
            return areEqual;
        }
        #endregion
    }
}
