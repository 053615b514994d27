/*
 * Holds one spot color's definition together with the results of its print iterations, and keeps
 * summary figures from the latest result for display and XML output. AddResult appends a result
 * and copies its reference and measured Lab arrays. It takes the last patch of each, rounded to
 * one decimal, as the target and current L, a and b. It also stores the target CMYK and the gamut
 * flag, and sets delta E values depending on the patch count. The reference length becomes the
 * patch count, which decides IsFullTone and IsGradient. Each numeric summary is an XmlIgnore
 * double with a string twin formatted "0.0" for serialization. Items sort by color name.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTools.Util;
using QUARORIO.CP.Wizard.SpotColorIteration;
using QUARORIO.Localized.Resources;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;

namespace QUARORIO.CP.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// Represents one .str-file and the matching Info.txt
    /// </summary>
    public class SpotColorItem : ISpotColorItem, ISpotColorResultItem, IComparable
    {
        #region fields

        /// <summary>
        /// -1 until AddResult sees a non-empty reference array. At -1, both IsFullTone and
        /// IsGradient are false.
        /// </summary>
        private int _num = -1;
        private bool _isFinished;
        private IColorDefinitionAdmin _colorDefinition;
        private bool _isSelected = true;
        private bool _isDisabled = false;
        private string _patches;
        private Lab[] _measured;
        private Lab[] _reference;
        private double _gamutUpperTolerance;
        private double _gamutLowerTolerance;
        private InGamut _inGamut = InGamut.NotDefined;
        private List<SpotColorEntry> _spotColorResultEntries = new List<SpotColorEntry>();
        /// <summary>
        /// -1.0 marks a figure that AddResult has not yet filled, and it is written out as -1.0.
        /// </summary>
        private double _targetDeltaL = -1.0;
        private double _targetDeltaA = -1.0;
        private double _targetDeltaB = -1.0;
        private double _currentDeltaL = -1.0;
        private double _currentDeltaA = -1.0;
        private double _currentDeltaB = -1.0;
        private double _averageDeltaE = -1.0;
        private double _maxDeltaE = -1.0;
        private double _deltaE = -1.0;
        private double _targetC = 0;
        private double _targetM = 0;
        private double _targetY = 0;
        private double _targetK = 0;
        private string _targetCMYK;
        #endregion

        #region ctors

        /// <summary>
        /// This constructor leaves _colorDefinition null, and no setter can fill it. ColorName and
        /// ColorVal need the other constructor.
        /// </summary>
        public SpotColorItem()
        {
        }

        public SpotColorItem(IColorDefinitionAdmin colorDefinition, double gamutLowerTolerance, double gamutUpperTolerance)
        {
            _colorDefinition = colorDefinition;
            _gamutLowerTolerance = gamutLowerTolerance;
            _gamutUpperTolerance = gamutUpperTolerance;
        }

        #endregion

        /// <summary>
        /// To determine if an spot color has been approved to be printed
        /// </summary>
        /// 
        public bool IsInTolerance
        {
            get { return _isFinished; }
            set { _isFinished = value; }
        }

        /// <summary>
        /// Get Number of Stützpunkte (equal to nr. Of patches)
        /// </summary>
        /// 
        public int StuetzpunktNumber
        {
            // Equals the length of the last non-empty reference array passed to AddResult.
            get { return _num; }
        }

        /// <summary>
        /// This field contains the spot Color Information
        /// </summary>
        [XmlIgnore()]
        public IColorDefinitionAdmin ColorDefinition { get { return _colorDefinition; } }

        /// <summary>
        /// This field contains the spot color values
        /// </summary>
        public IList<QUARORIO.CPTypes.ColorDefinition.ColorVal> ColorVal
        {
            get { return ColorDefinition.ColorVal; }
        }

        /// <summary>
        /// gets or sets if the item is selected in the logfiles list
        /// </summary>
        /// 
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// gets or sets if the item is selected in the import logfiles list
        /// </summary>
        /// 
        public bool IsDisabled
        {
            get { return _isDisabled; }
            set { _isDisabled = value; }
        }

        /// <summary>
        /// Spot Color Name
        /// </summary>
        /// 
        public string ColorName
        {
            get { return _colorDefinition.ColorName; }
            set { _colorDefinition.ColorName = value; }
        }

        /// <summary>
        /// Determines if Spot Color is in Printers Gamut
        /// </summary>
        /// 
        public InGamut IsInGamut
        {
            get { return _inGamut; }
            set { _inGamut = value; }
        }

        /// <summary>
        /// Patches used to print the spot color
        /// </summary>
        /// 
        public string Patches
        {
            get { return _patches; }
            set { _patches = value; }
        }

        /// <summary>
        /// To determine if it is 100%
        /// </summary>
        /// 
        public bool IsFullTone
        {
            get
            {
                // Exactly two points count as full tone. For example, a reference array of length
                // 2 gives true, while lengths 3 and above count as a gradient instead.
                if (StuetzpunktNumber == 2)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// To determine if it is a gradient
        /// </summary>
        /// 
        public bool IsGradient
        {
            get
            {
                if (StuetzpunktNumber > 2)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// List for all results
        /// </summary>

        public List<SpotColorEntry> SpotColorResultEntries
        {
            get { return _spotColorResultEntries; }
        }

        public void AddResult(SpotColorEntry result)
        {
            // A null result is ignored and changes no state.
            if (result == null)
                return;

            _spotColorResultEntries.Add(result);

            // _reference is replaced even when the new result has none. In that case Reference
            // returns an empty array, but the target values keep their previous figures.
            _reference = result.Reference;
            if (_reference != null && _reference.Length > 0)
            {
                // Example: a last reference patch with L 52.34 gives TargetDeltaL 52.3.
                _targetDeltaL = Math.Round(_reference[_reference.Length - 1].L, 1);
                _targetDeltaA = Math.Round(_reference[_reference.Length - 1].a, 1);
                _targetDeltaB = Math.Round(_reference[_reference.Length - 1].b, 1);

                // _num must be updated before the IsGradient and IsFullTone tests below, which
                // read it.
                _num = _reference.Length;
            }

            _measured = result.Measured;
            if (_measured != null && _measured.Length > 0)
            {
                _currentDeltaL = Math.Round(_measured[_measured.Length - 1].L, 1);
                _currentDeltaA = Math.Round(_measured[_measured.Length - 1].a, 1);
                _currentDeltaB = Math.Round(_measured[_measured.Length - 1].b, 1);
            }
            if (result.TargetCMYK != null)
            {
                _targetC = result.TargetCMYK.c;
                _targetM = result.TargetCMYK.m;
                _targetY = result.TargetCMYK.y;
                _targetK = result.TargetCMYK.k;
            }

            // For a three-patch reference, both average and max delta E are taken from this
            // result, and _deltaE keeps its earlier value.
            if (IsGradient)
            {
                _averageDeltaE = Math.Round(result.DeltaE, 1);
                _maxDeltaE = Math.Round(result.MaxDeltaE, 1);
            }

            // With a patch count of 1 or -1, neither delta E branch runs, and earlier values
            // remain.
            if (IsFullTone)
                _deltaE = Math.Round(result.DeltaE, 1);

            // The gamut state is overwritten by each result, including a result without patches.
            _inGamut = result.InPrinterGamut;
        }

        /// <summary>
        /// Get a specific result
        /// </summary>
        public SpotColorEntry GetResult(int index)
        {
            // An index at or past the count returns null instead of throwing.
            if (_spotColorResultEntries.Count <= index)
                return null;

            return _spotColorResultEntries[index];
        }

        /// <summary>
        /// Measured patches for reporting
        /// </summary>
        /// 
        public Lab[] Measured
        {
            get
            {
                // Callers get an empty array, never null, before any measurement arrives.
                if (_measured == null)
                    return new Lab[0];

                return _measured;
            }
        }

        /// <summary>
        /// Reference patches for reporting
        /// </summary>
        /// 
        public Lab[] Reference
        {
            get
            {
                if (_reference == null)
                    return new Lab[0];

                return _reference;
            }
        }

        /// <summary>
        /// Targeted delta l of the last patch
        /// </summary>
        /// 
        [XmlIgnore()]
        public double TargetDeltaL
        {
            get { return _targetDeltaL; }
            set { _targetDeltaL = value; }
        }
        [XmlElement("TargetDeltaL")]
        public string TargetDeltaLstring
        {
            // string.Format and double.TryParse both use the current culture, so text written
            // under one culture reads back under the same culture.
            get { return string.Format("{0:0.0}", this._targetDeltaL); }
            set
            {
                double d;
                // Text that does not parse is ignored, and the previous value stays.
                if (double.TryParse(value, out d))
                    this._targetDeltaL = d;
            }
        }

        /// <summary>
        /// Targeted delta a of the last patch
        /// </summary>
        /// 
        [XmlIgnore()]
        public double TargetDeltaA
        {
            get { return _targetDeltaA; }
            set { _targetDeltaA = value; }
        }
        [XmlElement("TargetDeltaA")]
        public string TargetDeltaAstring
        {
            get { return string.Format("{0:0.0}", this._targetDeltaA); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._targetDeltaA = d;
            }
        }

        /// <summary>
        /// Targeted delta b of the last patch
        /// </summary>
        /// 
        [XmlIgnore()]
        public double TargetDeltaB
        {
            get { return _targetDeltaB; }
            set { _targetDeltaB = value; }
        }

        /// <summary>
        /// Targeted delta b of the last patch - this one is serialized instead of the original property
        /// </summary>
        /// 
        [XmlElement("TargetDeltaB")]
        public string TargetDeltaBstring
        {
            get { return string.Format("{0:0.0}", this._targetDeltaB); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._targetDeltaB = d;
            }
        }

        #region Current Delta L/a/b

        /// <summary>
        /// Last measured delta l
        /// </summary>
        /// 
        [XmlIgnore()]
        public double CurrentDeltaL
        {
            get { return _currentDeltaL; }
            set { _currentDeltaL = value; }
        }

        [XmlElement("CurrentDeltaL")]
        public string CurrentDeltaLstring
        {
            get { return string.Format("{0:0.0}", this._currentDeltaL); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._currentDeltaL = d;
            }
        }

        /// <summary>
        /// Last Measured delta a
        /// </summary>
        /// 
        [XmlIgnore()]
        public double CurrentDeltaA
        {
            get { return _currentDeltaA; }
            set { _currentDeltaA = value; }
        }

        [XmlElement("CurrentDeltaA")]
        public string CurrentDeltaAstring
        {
            get { return string.Format("{0:0.0}", this._currentDeltaA); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._currentDeltaA = d;
            }
        }

        /// <summary>
        /// Last measured delta b
        /// </summary>
        /// 
        [XmlIgnore()]
        public double CurrentDeltaB
        {
            get { return _currentDeltaB; }
            set { _currentDeltaB = value; }
        }

        [XmlElement("CurrentDeltaB")]
        public string CurrentDeltaBstring
        {
            get { return string.Format("{0:0.0}", this._currentDeltaB); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._currentDeltaB = d;
            }
        }
        #endregion

        /// <summary>
        /// Contains the both the Average Delta E
        /// </summary>
        /// 
        [XmlIgnore()]
        public double AverageDeltaE
        {
            get { return _averageDeltaE; }
            set { _averageDeltaE = value; }
        }
        [XmlElement("AverageDeltaE")]
        public string AverageDeltaEstring
        {
            get { return string.Format("{0:0.0}", this._averageDeltaE); }
            set
            {
                double d;
                // Goes through the property, which has the same effect as writing the field.
                if (double.TryParse(value, out d))
                    this.AverageDeltaE = d;
            }
        }

        /// <summary>
        /// Contains the both the Max Delta E
        /// </summary>
        /// 
        [XmlIgnore()]
        public double MaximumDeltaE
        {
            get { return _maxDeltaE; }
            set { _maxDeltaE = value; }
        }
        [XmlElement("MaximumDeltaE")]
        public string MaximumDeltaEstring
        {
            get { return string.Format("{0:0.0}", this._maxDeltaE); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this.MaximumDeltaE = d;
            }
        }

        /// <summary>
        /// Contains the both the Delta E
        /// </summary>
        /// 
        [XmlIgnore()]
        public double DeltaE
        {
            get { return _deltaE; }
            set { _deltaE = value; }
        }
        [XmlElement("DeltaE")]
        public string DeltaEstring
        {
            get { return string.Format("{0:0.0}", this._deltaE); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this.DeltaE = d;
            }
        }

        #region CMYK Target

        /// <summary>
        /// Target Cyan Value
        /// </summary>
        /// 
        public string TargetC
        {
            // The CMYK twins have no double counterpart. The fields are reachable only through
            // these strings and AddResult.
            get { return string.Format("{0:0.0}", this._targetC); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._targetC = d;
            }
        }

        /// <summary>
        /// Target Magenta Value
        /// </summary>
        /// 
        public string TargetM
        {
            get { return string.Format("{0:0.0}", this._targetM); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._targetM = d;
            }
        }

        /// <summary>
        /// Target Yellow Value
        /// </summary>
        /// 
        public string TargetY
        {
            get { return string.Format("{0:0.0}", this._targetY); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._targetY = d;
            }
        }

        /// <summary>
        /// Target Black Value
        /// </summary>
        /// 
        public string TargetK
        {
            get { return string.Format("{0:0.0}", this._targetK); }
            set
            {
                double d;
                if (double.TryParse(value, out d))
                    this._targetK = d;
            }
        }

        /// <summary>
        /// To get the complete value of the spot color
        /// </summary>
        /// 
        public string TargetCMYK
        {
            // Always rebuilt from the four components. For example, c 100, m 0, y 50.5 and k 0
            // give "100.0 0.0 50.5 0.0" where the decimal separator is a point.
            get { return TargetC + " " + TargetM + " " + TargetY + " " + TargetK; }
            set { _targetCMYK = value; }
        }

        #endregion

        #region IComparable

        public int CompareTo(object obj)
        {
            SpotColorItem spotColorItem = obj as SpotColorItem;

            // A null or non-SpotColorItem argument returns 1, so this item sorts after it.
            if (spotColorItem == null)
                return 1;

            // Ordering depends only on ColorName, so both items need a color definition.
            return StringLogicalComparer.CompareStrings(ColorName, spotColorItem.ColorName);
        }

        #endregion
    }
}
