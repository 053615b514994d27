/*
 * Holds the system defaults: length and screen units, the image limit per job, one-bit view mirror
 * and invert flags, RIP properties, ICC engine, scale option, image placement and the proof
 * control colour difference metric. One constructor builds them from the database info cache and
 * the other copies them from an ICPSystem. The properties are plain read-write wrappers over the
 * fields. SetLengthUnit changes the default unit by finding the unit whose Guid matches.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Caching.Controllers
{
    internal class JMSystemDefaults
    {
        #region Variables

        private LengthUnit _defaultUnit;

        private ScreenSizeUnit _defaultScreenUnit;

        private int _maxImagesInJob;

        private bool _manualOnebitImageMirror;

        private bool _manualOnebitImageInvert;

        private Interfaces.IRipProperties _ripProperties;

        private ICCEngine _iccEngine;

        private ScaleOption _scaleType;

        //Settings to be used by Proof Control
        private ImagePlacement _imagePlacement;

        //Colour Difference setting used by the Proof Control
        private ColorDifferenceMetric _proofContolColorDifferenceMetric;

        #endregion

        #region Constructors

        public JMSystemDefaults(IDbInfoCache dbInfoCache)
        {
            // Only the units, the one-bit flags, the placement and the metric are set here. The
            // image limit, scale option, ICC engine and RIP properties keep their type defaults:
            // 0, the enum's zero value and null.
            _defaultUnit = LengthUnit.inch;
            _defaultScreenUnit = ScreenSizeUnit.lpi;
            _manualOnebitImageInvert = false;
            _manualOnebitImageMirror = false;

            // Placement is built from the same cache, not taken from a system object.
            _imagePlacement = new ImagePlacement(dbInfoCache);

            string metric;
            // When the ProofControl/DefaultMetric entry cannot be read, the metric keeps the
            // enum's default value.
            if (dbInfoCache.ReadDbInfo(
                "ProofControl",
                "DefaultMetric",
                out metric))
            {
                try
                {
                    // Parsing ignores case and also accepts a numeric string. Text that is neither
                    // a member name nor a number throws.
                    _proofContolColorDifferenceMetric =
                        (ColorDifferenceMetric)System.Enum.Parse(typeof(ColorDifferenceMetric), metric, true);
                }
                catch (Exception ex)
                {
                    // The exception is only logged, so the metric stays at its default and a bad
                    // entry does not stop construction.
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Copies every value from the system's defaults, its default view settings, its image
        /// placement and its proof control output settings.
        /// </summary>
        public JMSystemDefaults(ICPSystem cpSystem)
        {
            _defaultUnit = cpSystem.SystemDefaults.DefaultUnit;
            _defaultScreenUnit = cpSystem.SystemDefaults.DefaultScreenUnit;
            _maxImagesInJob = cpSystem.SystemDefaults.MaxImagesInJob;
            _manualOnebitImageInvert = cpSystem.DefaultViewSettings.ManualOneBitInvert;
            _manualOnebitImageMirror = cpSystem.DefaultViewSettings.ManualOneBitMirror;
            _imagePlacement = cpSystem.ImagePlacement;
            _scaleType = cpSystem.SystemDefaults.ScaleType;
            _iccEngine = cpSystem.SystemDefaults.ICCDefaults.ICCEngine;
            _ripProperties = cpSystem.SystemDefaults.RipProperties;
            _proofContolColorDifferenceMetric = cpSystem.ProofControlOutputSettings.ProofControlDefaultMetric;
        }

        #endregion

        #region Public Properties

        public Interfaces.IRipProperties RipProperties
        {
            set => _ripProperties = value;
            get => _ripProperties;
        }

        public ICCEngine ICCEngine
        {
            set => _iccEngine = value;
            get => _iccEngine;
        }

        public ScaleOption ScaleType
        {
            set => _scaleType = value;
            get => _scaleType;
        }

        public LengthUnit DefaultUnit
        {
            set => _defaultUnit = value;
            get => _defaultUnit;
        }

        public ScreenSizeUnit DefaultScreenUnit
        {
            set => _defaultScreenUnit = value;
            get => _defaultScreenUnit;
        }

        public int MaxImagesInJob
        {
            set => _maxImagesInJob = value;
            get => _maxImagesInJob;
        }

        public bool ManualOneBitImageMirror
        {
            set => _manualOnebitImageMirror = value;
            get => _manualOnebitImageMirror;
        }

        public bool ManualOneBitImageInvert
        {
            set => _manualOnebitImageInvert = value;
            get => _manualOnebitImageInvert;
        }

        public ImagePlacement ImagePlacement
        {
            get => _imagePlacement;
            set => _imagePlacement = value;
        }

        public ColorDifferenceMetric ProofContolColorDifferenceMetric
        {
            get => _proofContolColorDifferenceMetric;
            set => _proofContolColorDifferenceMetric = value;
        }

        #endregion Public Properties

        /// <summary>
        /// Works as a reverse lookup: unitList maps each unit to its Guid, and the first entry met
        /// whose Guid equals unitID becomes the default. For example, with {inch: A, mm: B} and
        /// unitID B, the unit becomes mm and success is returned.
        /// </summary>
        internal IQuarorioResult SetLengthUnit(Guid unitID, Dictionary<LengthUnit, Guid> unitList)
        {
            foreach (KeyValuePair<LengthUnit, Guid> unit in unitList)
            {
                if (unit.Value == unitID)
                {
                    _defaultUnit = unit.Key;
                    return QuarorioResultFactory.GetSuccess();
                }
            }
            // With no match, including an empty list, the default unit is left unchanged and an
            // error carrying the NoUnitId resource text is returned.
            return QuarorioResultFactory.GetCustomError(Resources.NoUnitId);
        }
    }
}
