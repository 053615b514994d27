/*
 * Holds the settings of a clustering nesting strategy: cluster width, height and frame distance in
 * a length unit, an optional maximum image age, optional limits on image count and filled rows,
 * and fitting options. Several INestingStrategy members give fixed answers rather than evaluating
 * the job: progress is 100 for any non-null environment, the status text is empty and every frame
 * is accepted. GetCopy rebuilds an instance from another strategy's clustering settings.
 */
using System;
using System.Text;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.QuarorioResult;
using System.Runtime.InteropServices;
using QUARORIO.Caching.Interfaces;


namespace QUARORIO.Nesting
{
    [ComVisible(false)]
    [Serializable]
    public class NestingStrategyClustering : QUARORIO.CP.Proxy.SyncItemBase, INestingStrategyClustering
    {
        #region Constants

        private const string NEW_LINE = "\n";
        private const string INVALID_CONTEXT_COMPLETE_CHECK_PARAM_STR = "Invalid context complete check parameter!";
        private const string METHOD_OR_OPERATION_NOT_IMPLEMENTED_STR = "The method or operation is not implemented.";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Cluster size and frame distance are held in _currentLengthUnit, and nothing here
        /// converts them when that unit changes.
        /// </summary>
        private double _width;
        private double _height;
        private double _distance;
        private LengthUnit _currentLengthUnit;

        /// <summary>
        /// The age-limit settings are only stored and copied here; the flag starts off, with 120
        /// minutes already set as the value.
        /// </summary>
        private bool _maxImageAgeEnabled;
        private int _maxImageAgeValue = 120;
        private TimeUnit _maxImageAgeUnit = TimeUnit.MINUTES;

        /// <summary>
        /// Each count limit has its own enable flag, off by default, so the counts 17 and 2 are
        /// only initial values.
        /// </summary>
        private bool _numberOfImagesEnabled;
        private int _numberOfImages = 17;

        private bool _numberOfFilledRowsEnabled;
        private int _numberOfFilledRows = 2;

        /// <summary>
        /// The fit settings start at enum value 0 until they are assigned.
        /// </summary>
        private bool _fitEnabled;
        private FitToClusterSize _fitMethod;
        private FitToClusterSizeSampleMethod _fitSamplingMethod;

        private string _name = string.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets width and height to 10 and distance to 1 directly, labelled as MetreUnit, with no
        /// conversion.
        /// </summary>
        public NestingStrategyClustering()
        {
            _width = 10;
            _height = 10;
            _distance = 1;
            _currentLengthUnit = LengthUnit.MetreUnit;
        }

        /// <summary>
        /// Uses the same defaults as the parameterless constructor, converted from MetreUnit into
        /// the requested unit, which then becomes the current unit.
        /// </summary>
        public NestingStrategyClustering(LengthUnit unit)
        {
            _width = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(10, LengthUnit.MetreUnit, unit);
            _height = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(10, LengthUnit.MetreUnit, unit);
            _distance = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(1, LengthUnit.MetreUnit, unit);
            _currentLengthUnit = unit;
        }

        #endregion Constructors

        #region INestingStrategy Members

        public string Name
        {
            get { return Resources.NestingStartegyName_Clustering; }
        }
 
        public bool IsComplete(INestingStrategyEnv env)
        {
            // A null environment is rejected with an exception before anything else happens.
            if (env == null)
            {
                throw new Exception(INVALID_CONTEXT_COMPLETE_CHECK_PARAM_STR);
            }

            throw new Exception(METHOD_OR_OPERATION_NOT_IMPLEMENTED_STR);
        }

        /// <summary>
        /// Reports 100 for every non-null environment, whatever the job's age or fill state; a null
        /// environment throws.
        /// </summary>
        public short GetProgress(INestingStrategyEnv env)
        {
            if (env == null)
            {
                throw new Exception(INVALID_CONTEXT_COMPLETE_CHECK_PARAM_STR);
            }

            return 100;
        }

        /// <summary>
        /// Gives no status text; a null environment throws, as in the other members that take an
        /// environment.
        /// </summary>
        public string GetStatusMessage(INestingStrategyEnv env)
        {
            if (env == null)
            {
                throw new Exception(INVALID_CONTEXT_COMPLETE_CHECK_PARAM_STR);
            }

            return string.Empty;
        }

        public bool IsFrameCompatible(IFrame frame, INestingStrategyEnv env)
        {
            //this strategy causes no restrictions for overlapping
            return true;
        }

        /// <summary>
        /// Both strategy flags report false: not single-image and not the automatic strategy.
        /// </summary>
        public bool IsSingleImage
        {
            get
            {
                return false;
            }
        }
 
        public bool IsAutoStrategy
        {
            get
            {
                return false;
            }
        }
 
        public IQuarorioResult GetLayoutRequirements(out string transformationXML)
        {
            throw new Exception(METHOD_OR_OPERATION_NOT_IMPLEMENTED_STR);
        }

        /// <summary>
        /// Produces only the strategy-name line followed by Environment.NewLine; none of the
        /// clustering settings appear.
        /// </summary>
        public string Description
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendFormat(Resources.ItemValueFormat, Resources.Label_NestingStrategy, Name);
                builder.Append(Environment.NewLine);

                return builder.ToString();
            }
        }

        /// <summary>
        /// Returns a new instance carrying every INestingStrategyClustering setting of source, or
        /// null for any other strategy type. The parameterless constructor runs first, so its
        /// 10/10/1 defaults are overwritten by the copied values, and no unit conversion takes
        /// place.
        /// </summary>
        public INestingStrategy GetCopy(INestingStrategy source)
        {
            if (source is INestingStrategyClustering)
            {
                INestingStrategyClustering src = source as INestingStrategyClustering;
                return new NestingStrategyClustering()
                {
                    CurrentLengthUnit = src.CurrentLengthUnit,
                    Distance = src.Distance,
                    FitEnabled = src.FitEnabled,
                    FitMethod = src.FitMethod,
                    FitSamplingMethod = src.FitSamplingMethod,
                    Height = src.Height,
                    MaxImageAgeEnabled = src.MaxImageAgeEnabled,
                    MaxImageAgeUnit = src.MaxImageAgeUnit,
                    MaxImageAgeValue = src.MaxImageAgeValue,
                    NumberOfFilledRows = src.NumberOfFilledRows,
                    NumberOfFilledRowsEnabled = src.NumberOfFilledRowsEnabled,
                    NumberOfImages = src.NumberOfImages,
                    NumberOfImagesEnabled = src.NumberOfImagesEnabled,
                    Width = src.Width
                };
            }
            return null;
        }

        #endregion INestingStrategy Members

        #region INestingStrategyClustering Members


        /// <summary>
        /// These setters assign without validation or conversion, so zero or negative sizes are
        /// stored as given.
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public double Distance
        {
            get
            {
                return _distance;
            }
            set
            {
                _distance = value;
            }
        }

        /// <summary>
        /// Changing the unit leaves Width, Height and Distance numerically unchanged.
        /// </summary>
        public LengthUnit CurrentLengthUnit
        {
            get
            {
                return _currentLengthUnit;
            }
            set
            {
                _currentLengthUnit = value;
            }
        }

        public bool MaxImageAgeEnabled
        {
            get
            {
                return _maxImageAgeEnabled;
            }
            set
            {
                _maxImageAgeEnabled = value;
            }
        }

        public int MaxImageAgeValue
        {
            get
            {
                return _maxImageAgeValue;
            }
            set
            {
                _maxImageAgeValue = value;
            }
        }

        public TimeUnit MaxImageAgeUnit
        {
            get
            {
                return _maxImageAgeUnit;
            }
            set
            {
                _maxImageAgeUnit = value;
            }
        }

        public bool NumberOfImagesEnabled
        {
            get
            {
                return _numberOfImagesEnabled;
            }
            set
            {
                _numberOfImagesEnabled = value;
            }
        }

        public int NumberOfImages
        {
            get
            {
                return _numberOfImages;
            }
            set
            {
                _numberOfImages = value;
            }
        }

        public bool NumberOfFilledRowsEnabled
        {
            get
            {
                return _numberOfFilledRowsEnabled;
            }
            set
            {
                _numberOfFilledRowsEnabled = value;
            }
        }

        public int NumberOfFilledRows
        {
            get
            {
                return _numberOfFilledRows;
            }
            set
            {
                _numberOfFilledRows = value;
            }
        }

        public bool FitEnabled
        {
            get
            {
                return _fitEnabled;
            }
            set
            {
                _fitEnabled = value;
            }
        }

        public FitToClusterSize FitMethod
        {
            get
            {
                return _fitMethod;
            }
            set
            {
                _fitMethod = value;
            }
        }

        public FitToClusterSizeSampleMethod FitSamplingMethod
        {
            get
            {
                return _fitSamplingMethod;
            }
            set
            {
                _fitSamplingMethod = value;
            }
        }

        #endregion
    }
}
