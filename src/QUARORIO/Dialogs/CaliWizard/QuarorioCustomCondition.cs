/*
 * Holds a serializable measurement condition with two parts. The first is a set of thresholds
 * keyed by ID, kept as a default set and a user-defined set; UseDefaultThresholds chooses which
 * one CurrentThresholds returns. The second is undercoat settings, taken either from the
 * calibration set or from user values. A new instance has empty collections, uses the default
 * thresholds and takes the undercoat mode from the calibration set.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.Dialogs.CaliWizard
{
    [Serializable]
    public class QuarorioCustomCondition : IMeasureCondition
    {
        private bool _useDefaultThresholds;
        /// <summary>
        /// Becomes true once any default threshold differs from double.MaxValue; MaxValue entries
        /// do not count.
        /// </summary>
        private bool _hasDefaultThresholds;
        private List<string> _thresholdIDs;
        private Dictionary<string, double> _defaultThresholds;
        private Dictionary<string, double> _userDefinedThresholds;

        private bool _useUnderCoatModeFromCaliSet;
        private bool _underCoatModeFromCaliSet;
        private double _underCoatIntensity;

        private bool _userDefinedUnderCoat;
        private double _userDefinedUnderCoatIntensity;
        
        public bool UseUnderCoatModeFromCaliSet
        {
            get => _useUnderCoatModeFromCaliSet;
            set => _useUnderCoatModeFromCaliSet = value;
        }
        public bool UnderCoatModeFromCaliSet
        {
            get => _underCoatModeFromCaliSet;
            set => _underCoatModeFromCaliSet = value;
        }
        public double UnderCoatIntensityFromCaliSet
        {
            get => _underCoatIntensity;
            set => _underCoatIntensity = value;
        }
        public bool UserDefinedUnderCoat
        {
            get => _userDefinedUnderCoat;
            set => _userDefinedUnderCoat = value;
        }
        public double UserDefinedUnderCoatIntensity
        {
            get => _userDefinedUnderCoatIntensity;
            set => _userDefinedUnderCoatIntensity = value;
        }

        public bool HasDefaultThresholds => _hasDefaultThresholds;

        public List<string> ThresholdIDs
        {
            get => _thresholdIDs;
            set => _thresholdIDs = value;
        }

        public Dictionary<string, double> DefaultThresholds
        {
            get => _defaultThresholds;
            // The flag is only ORed, never reset, so assigning a dictionary whose values are all
            // MaxValue after one with a real value keeps it true. For example, {a: 2.5, b:
            // MaxValue} sets it to true. A null dictionary throws when its Values are read.
            set
            {
                _defaultThresholds = value;
                foreach (double threshold in _defaultThresholds.Values)
                {
                    _hasDefaultThresholds = _hasDefaultThresholds || threshold != double.MaxValue;
                }
            }
        }

        public bool UseDefaultThresholds
        {
            get => _useDefaultThresholds;
            set => _useDefaultThresholds = value;
        }

        public Dictionary<string, double> UserDefinedThresholds
        {
            get => _userDefinedThresholds;
            set => _userDefinedThresholds = value;
        }

        /// <summary>
        /// Returns the stored dictionary itself, so changes made through it alter whichever set is
        /// selected.
        /// </summary>
        public Dictionary<string, double> CurrentThresholds
        {
            get
            {
                if (UseDefaultThresholds)
                {
                    return _defaultThresholds;
                }
                return _userDefinedThresholds;
            }
        }

        public QuarorioCustomCondition()
            :base()
        {
            _defaultThresholds = new Dictionary<string, double>();
            _thresholdIDs = new List<string>();
            _userDefinedThresholds = new Dictionary<string, double>();
            _useDefaultThresholds = true;
            _hasDefaultThresholds = false;
            // Default thresholds and the cali-set undercoat mode are on by default; the
            // user-defined values apply only after these flags are cleared.
            _useUnderCoatModeFromCaliSet = true;
        }

    };
}
