/*
 * Holds the settings for one spot colour iteration run and hands them to job creation and ripping
 * through the two interfaces it implements. The printer, calibration set binding, chart, selected
 * spot colours, proof standard, gamut tolerances, difference metric and iteration counter can be
 * changed. Job purpose, template, priority, screen angle and frequency, header image path and
 * 1-bit pattern ID are fixed. The copy constructor carries most settings into a new instance, and
 * IsValid checks the four values a run cannot do without.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Types;

using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.SpotColorIteration;


namespace QUARORIO.CP.Controller.SpotColorIteration
{
    public class SpotColorIterationParams : ISpotColorIterationJobCreatorParams, ISpotColorIterationRipParams
    {
        #region fields

        #region Interface: IJobCreatorParams

        /// <summary>
        /// Fixed GUID that Genetic1BitPattern returns unchanged for every instance.
        /// </summary>
        private readonly Guid GENERIC_1BIT_PATTERN_ID = new Guid("5458F072-7AD6-483D-A9DF-F2CDC7F03789");
        /// <summary>
        /// int.MaxValue is the largest possible priority value, so JobPriority always reports the
        /// highest number an int can hold.
        /// </summary>
        private const int CALI_JOBS_PRIORITY = int.MaxValue;
        /// <summary>
        /// Defaults to 60 images per job. The copy constructor carries it over through the
        /// MaxImagesInJob property.
        /// </summary>
        private int _maxImagesInJob = 60;

        #endregion

        #region Interface IMeasureableImageParams

        /// <summary>
        /// Relative path that HeaderImage returns exactly as written here.
        /// </summary>
        private const string HEADERIMAGE = @"Images\\Inkbook_Header_RGB.pdf";

        #endregion
        /// <summary>
        /// Guid.Empty stands for "no printer chosen", and IsValid rejects it.
        /// </summary>
        private Guid _selectedPrinterID = Guid.Empty;
        private Guid _spotColorDetail;
        private Dictionary<string, IPageSelectionInfo> _fileList;
        private ColorDifferenceCalculationSpace _colorDifferenceCalculationSpace = ColorDifferenceCalculationSpace.CIELab1976;
        private Dictionary<string, IPageSelectionInfo> _headerFileList;
        private ColorDifferenceMetric _differenceMethod;
        /// <summary>
        /// Default gamut tolerances are 0.3 (lower) and 2 (upper). Both can be changed through
        /// their properties and are copied by the copy constructor.
        /// </summary>
        private double _gamutLowerTolerance = 0.3;
        private double _gamutUpperTolerance = 2;
        private bool _isDotproofMode;
        private Guid _binding = Guid.Empty;
        /// <summary>
        /// -1 stands for "no chart". IsValid requires a value of 0 or more.
        /// </summary>
        private int _chartID = -1;
        /// <summary>
        /// Starts empty, so IsValid returns false until at least one colour definition is added or
        /// a non-empty list is assigned.
        /// </summary>
        private List<IColorDefinitionAdmin> _spotColorItems = new List<IColorDefinitionAdmin>();
        private Guid _standardDetail = Guid.Empty;
        private string _customStandard = string.Empty;
        /// <summary>
        /// Returned by SpotColorChannelName with its {0} placeholder still unformatted.
        /// </summary>
        private const string SPOT_NAME = "Spot {0}";
        /// <summary>
        /// Screen angle 0 and frequency 60 are constants and are exposed read-only.
        /// </summary>
        private const double _spotColorScreenAngle = 0;
        private const double _spotColorScreenFreq = 60;
        /// <summary>
        /// Starts at 0 and is copied, so a copied instance continues at the same iteration.
        /// </summary>
        private int _currentIteration = 0;

        #endregion

        public SpotColorIterationParams()
        {
        }

        /// <summary>
        /// Copies the settings field by field from another instance.
        /// </summary>
        public SpotColorIterationParams(SpotColorIterationParams param)
        {
            _selectedPrinterID = param._selectedPrinterID;
            _binding = param._binding;
            _chartID = param._chartID;
            // Builds a new list holding the same colour definition references. Adding or removing
            // items on the copy leaves the source's list alone, but the definitions themselves are
            // shared.
            _spotColorItems = new List<IColorDefinitionAdmin>(param._spotColorItems);
            _isDotproofMode = param._isDotproofMode;
            _standardDetail = param._standardDetail;
            _customStandard = param._customStandard;
            _gamutLowerTolerance = param._gamutLowerTolerance;
            _gamutUpperTolerance = param._gamutUpperTolerance;
            _currentIteration = param._currentIteration;
            _differenceMethod = param._differenceMethod;
            _spotColorDetail = param._spotColorDetail;
            _maxImagesInJob = param.MaxImagesInJob;
        }

        #region IJobCreatorParams

        /// <summary>
        /// Always Calibration, whatever the other settings are.
        /// </summary>
        public PrintJobPurpose JobPurpose
        {
            get { return PrintJobPurpose.Calibration; }
        }

        public Guid JobTemplate
        {
            get { return JobTemplateIDs.SpotColorIterationJobTID; }
        }

        public double SpotColorScreenAngle
        {
            get { return _spotColorScreenAngle; }
        }

        public double SpotColorScreenFreq
        {
            get { return _spotColorScreenFreq; }
        }

        public int MaxImagesInJob
        {
            get { return _maxImagesInJob; }
            set { _maxImagesInJob = value; }
        }

        public Guid Genetic1BitPattern
        {
            get
            {
                return GENERIC_1BIT_PATTERN_ID;
            }
        }


        #endregion

        #region IMeasureableImageParams
        /// <summary>
        /// Gets the header image.
        /// </summary>
        /// <value>The header image.</value>
        public string HeaderImage
        {
            get { return HEADERIMAGE; }
        }

        public int JobPriority
        {
            get { return CALI_JOBS_PRIORITY; }
        }

        public string SpotColorChannelName
        {
            get { return SPOT_NAME; }
        }

        public Guid SpotColorDetail
        {
            get { return _spotColorDetail; }
            set { _spotColorDetail = value; }
        }

        #endregion

        #region ISpotColorIterationJobCreatorParams

        /// <summary>
        /// Determines how JobCreator should produce the pdf for the chart. 
        /// </summary>
        public OneBitProofType ProofType
        {
            get
            {
                // Dot proof mode selects a Raster proof; otherwise the proof is PhotoRetouched.
                // The result follows IsDotProofMode on every read.
                if (IsDotProofMode)
                    return OneBitProofType.Raster;
                else
                    return OneBitProofType.PhotoRetouched;
            }
        }

        /// <summary>
        /// Has no default value and stays null until it is assigned.
        /// </summary>
        public Dictionary<string, IPageSelectionInfo> FileList
        {
            get { return _fileList; }
            set { _fileList = value; }
        }

        public Dictionary<string, IPageSelectionInfo> HeaderFileList
        {
            get { return _headerFileList; }
            set { _headerFileList = value; }
        }

        public Guid PrinterID
        {
            get { return _selectedPrinterID; }
            set { _selectedPrinterID = value; }
        }

        /// <summary>
        /// Gets or sets the selected difference method.
        /// </summary>
        public ColorDifferenceMetric SelectedDifferenceMethod
        {
            get { return _differenceMethod; }
            set { _differenceMethod = value; }
        }

        
        /// <summary>
        /// Gets or sets the selected difference calculation CIE method.
        /// </summary>
        public ColorDifferenceCalculationSpace SelecteDifferenceCalculationSpace
        {
            get { return _colorDifferenceCalculationSpace; }
            set { _colorDifferenceCalculationSpace = value; }
        }

        /// <summary>
        /// Gets or sets the gamut lower tolerance.
        /// </summary>
        /// <value>The gamut lower tolerance.</value>
        public double GamutLowerTolerance
        {
            get { return _gamutLowerTolerance; }
            set { _gamutLowerTolerance = value; }
        }

        /// <summary>
        /// Gets or sets the gamut upper tolerance.
        /// </summary>
        /// <value>The gamut upper tolerance.</value>
        public double GamutUpperTolerance
        {
            get { return _gamutUpperTolerance; }
            set { _gamutUpperTolerance = value; }
        }

        /// <summary>
        /// Gets or sets the calibration set binding ID.
        /// </summary>
        /// <value>The calibration set binding ID.</value>
        public Guid CalibrationSetBindingID
        {
            get { return _binding; }
            set { _binding = value; }
        }

        /// <summary>
        /// Gets or sets the chart ID.
        /// </summary>
        /// <value>The chart ID.</value>
        public int ChartID
        {
            get { return _chartID; }
            set { _chartID = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dot proof mode.
        /// </summary>
        /// <value><c>true</c> if this instance is dot proof mode; otherwise, <c>false</c>.</value>
        public bool IsDotProofMode
        {
            get { return _isDotproofMode; }
            set { _isDotproofMode = value; }
        }

        public int CurrentIteration
        {
            get { return _currentIteration; }
            set { _currentIteration = value; }
        }

        /// <summary>
        /// The setter stores the given reference as is, including null. IsValid treats a null list
        /// the same as an empty one.
        /// </summary>
        public List<IColorDefinitionAdmin> SpotColorItems
        {
            get { return _spotColorItems; }
            set
            {
                _spotColorItems = value;
            }
        }

        public Guid StandardDetail
        {
            get { return _standardDetail; }
            set { _standardDetail = value; }
        }

        public string CustomStandardProfile
        {
            get { return _customStandard; }
            set { _customStandard = value; }
        }

        #endregion
        /// <summary>
        /// The checks run in order and the first failure returns false. For example, two colours,
        /// chart 0 and a set printer but an empty binding fail at the last check. Standard,
        /// tolerances and file lists are not checked here.
        /// </summary>
        public bool IsValid()
        {
            if (_spotColorItems == null || _spotColorItems.Count == 0)
            {
                return false;
            }
            if (_chartID < 0)
            {
                return false;
            }
            if (_selectedPrinterID == Guid.Empty)
            {
                return false;
            }
            if (_binding == Guid.Empty)
            {
                return false;
            }
            return true;
        }
    }
}
