/*
 * Holds the settings of an automatic nesting strategy and turns them into a completeness decision,
 * a progress value, a status line, a layout-requirements XML document and a localized description.
 * IsComplete combines two independent triggers: a time trigger from GetProgress, based on the
 * job's age against a maximum image age, and a paper trigger from GetPaperUsage, based on the
 * share of the layout covered by frames. Lengths kept here (frame distance and maximum roll
 * length) are held in _unit and are converted into the job's own unit only when coverage is
 * measured. NestingStrategyHelper supplies the age and coverage calculations.
 */
using System;
using System.Collections.Generic;
using System.Text;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.PaperSettings;

using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CPTypes.QuarorioResult;

using System.Runtime.InteropServices;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;

using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.Nesting
{

    [Serializable]
    [ComVisible(false)]
    public class NestingStrategyAuto : QUARORIO.CP.Proxy.SyncItemBase, INestingStrategyAuto, INestingStrategy
    {
        /// <summary>
        /// Number of decimal places used when lengths are rounded for Description, for example
        /// 12.34567 becomes 12.346.
        /// </summary>
        const int DISPLAY_DECIMAL_PLACES = 3;

        /// <summary>
        /// The roll and sheet thresholds are consulted only when their flag is on and the paper
        /// kind matches; see GetPaperUsage.
        /// </summary>
        private bool _rollSettingsEnable = false;
        /// <summary>
        /// Unit in which _distance and _rollMaxLength are held; the parameterless constructor
        /// leaves it at the enum's default value.
        /// </summary>
        private LengthUnit _unit;

        /// <summary>
        /// With the flag on, the age limit defaults to 120 minutes; with it off, GetMaxAge yields
        /// zero and GetProgress stays at 0.
        /// </summary>
        private bool _maxImgAgeEnable = true;
        private int _maxImgAgeValue = 120;
        private TimeUnit _maxImgAgeUnit = TimeUnit.MINUTES;

        /// <summary>
        /// Minimum frame coverage in percent that completes a job on roll paper.
        /// </summary>
        private int _rollMinPaperUsage = 60;
        /// <summary>
        /// Maximum roll length in _unit; only GetLayoutRequirements and Description read it, and
        /// the completion check does not.
        /// </summary>
        private double _rollMaxLength = 500;


        private bool _sheetSettingsEnable = false;
        /// <summary>
        /// Minimum frame coverage in percent for sheet paper; it must be strictly exceeded, unlike
        /// the roll threshold.
        /// </summary>
        private int _sheetMinPaperUsage = 60;

        /// <summary>
        /// Placement orientation written into the XML and into Description; it is ioNoRotate unless
        /// set.
        /// </summary>
        private ImageOrientation _imgOrientation = ImageOrientation.ioNoRotate;
        /// <summary>
        /// Gap between frames in _unit, passed on when frame areas are measured for coverage.
        /// </summary>
        private double _distance = 5;
        /// <summary>
        /// Only stored here and carried over by GetCopy; no other logic in this class reads it.
        /// </summary>
        private bool _useSingleLineMode = false;

        #region INestingStrategyAuto public members

        /// <summary>
        /// Keeps the raw defaults 500 and 5 without conversion, so they take their meaning from
        /// whatever Unit is assigned later.
        /// </summary>
        public NestingStrategyAuto() { }

        /// <summary>
        /// Converts the default roll length 500 and frame distance 5 from MetreUnit into the
        /// requested unit, then records that unit so later conversions start from it.
        /// </summary>
        public NestingStrategyAuto(LengthUnit unit)
        {
            _rollMaxLength = UnitConverter.Convert(500, LengthUnit.MetreUnit, unit);
            _distance = UnitConverter.Convert(5, LengthUnit.MetreUnit, unit);
            _unit = unit;
        }

        public bool UseSingleLineMode
        {
            get { return _useSingleLineMode; }
            set { _useSingleLineMode = value; }
        }

        public bool MaxImageAgeEnabled
        {
            get { return _maxImgAgeEnable; }
            set { _maxImgAgeEnable = value; }
        }

        public int MaxImageAgeValue
        {
            get { return _maxImgAgeValue; }
            set { _maxImgAgeValue = value; }
        }

        public TimeUnit MaxImageAgeUnit
        {
            get { return _maxImgAgeUnit; }
            set { _maxImgAgeUnit = value; }
        }

        public bool RollSettingsEnabled
        {
            get { return _rollSettingsEnable; }
            set { _rollSettingsEnable = value; }
        }

        public int RollMinPaperUsage
        {
            get { return _rollMinPaperUsage; }
            set { _rollMinPaperUsage = value; }
        }

        public double RollMaxLength
        {
            get { return _rollMaxLength; }
            set { _rollMaxLength = value; }
        }

        /// <summary>
        /// Changing Unit does not convert _distance or _rollMaxLength, so those values must also be
        /// set in the new unit.
        /// </summary>
        public LengthUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public bool SheetSettingsEnable
        {
            get { return _sheetSettingsEnable; }
            set { _sheetSettingsEnable = value; }
        }

        public int SheetMinPaperUsage
        {
            get { return _sheetMinPaperUsage; }
            set { _sheetMinPaperUsage = value; }
        }

        public ImageOrientation ImageOrientation
        {
            get { return _imgOrientation; }
            set { _imgOrientation = value; }
        }

        public double FrameDistance
        {
            get { return _distance; }
            set { _distance = value; }
        }
        #endregion

        #region INestingStrategy Members

        public string Name
        {
            get { return Resources.NestingStartegyName_Auto; }
        }

        /// <summary>
        /// Returns true when the job has an image and either the age limit has been reached or the
        /// paper-usage threshold for the current paper kind is met; a null env throws. Paper usage
        /// is evaluated before progress, so both run on every call that gets past the image check.
        /// </summary>
        public bool IsComplete(INestingStrategyEnv env)
        {
            if (env == null)
            {
                throw new Exception("Invalid context complete check parameter!");
            }

            // A job without any image is never complete, whatever its age.
            if(!env.Job.HasImage())
            {
                return false;
            }

            //check the paper usage
            double percentualCoverage = 0.00;
            bool paperUsageFinished = GetPaperUsage(env.Job, env.UnitList, env.PaperSizeSettings, out percentualCoverage);

            // Progress of 100 means the job age is at or past the maximum age.
            if (GetProgress(env) == 100 || paperUsageFinished) //time has run out or image is filled
                return true;
            else
                return false;
        }

        /// <summary>
        /// Measures frame coverage of the job layout in percent and reports whether it meets the
        /// threshold for the paper kind. Coverage stays 0 when neither branch applies, for example
        /// on roll paper with roll settings off.
        /// </summary>
        public bool GetPaperUsage(IJob job, Dictionary<LengthUnit,Guid> unitList, PaperSizeSettings paper, out double pecentualCoverage)
        {
            pecentualCoverage = 0.0;
            LengthUnit jobUnit = QUARORIO.CPTypes.StaticFct.UnitConverter.GetUnitFromID(job.Layout.UnitID, unitList);
            // Frame distance is stored in _unit, but coverage is measured in the unit of the job
            // layout, so the distance is converted before frame areas are computed.
            double distance = UnitConverter.Convert(_distance, _unit, jobUnit);

            if (paper.Roll && _rollSettingsEnable)
            {
                pecentualCoverage = NestingStrategyHelper.GetPercentualFrameCoverage(job, distance);

                // On roll paper the job also counts as full once the layout height reaches the
                // paper's maximum fixed length, whatever the coverage. With a minimum of 60, a
                // coverage of exactly 60 already qualifies.
                if (pecentualCoverage >= _rollMinPaperUsage || job.Layout.Height >= job.PaperSettings.MaxFixedLength)
                {
                    return true;
                }
            }
            else if (!paper.Roll && _sheetSettingsEnable)
            {
                pecentualCoverage = NestingStrategyHelper.GetPercentualFrameCoverage(job, distance);

                // Strict comparison: with a minimum of 60, a coverage of 60 is not enough but 60.1
                // is.
                if (pecentualCoverage > _sheetMinPaperUsage)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the job age as a percentage of the maximum age, capped at 100. Example: with a
        /// maximum of 120 minutes and an age of 30 minutes, 100*1800/7200 gives 25.
        /// </summary>
        public short GetProgress(INestingStrategyEnv env)
        {
            TimeSpan maxAge = NestingStrategyHelper.GetMaxAge(_maxImgAgeValue, _maxImgAgeUnit, _maxImgAgeEnable);
            TimeSpan jobAge = JobUtil.GetJobAge(env.Job);

            // A disabled or invalid age limit, or a zero job age, reports 0, so in that case the
            // time trigger in IsComplete never fires.
            if (maxAge == TimeSpan.Zero || jobAge == TimeSpan.Zero)
                return 0;

            if (jobAge > maxAge)
                return 100;

            // The cast truncates, and equal ages give exactly 100.
            return (short)(100.0 * jobAge.TotalSeconds / maxAge.TotalSeconds);
        }

        /// <summary>
        /// Builds the status text from coverage and, when an age limit applies, the minutes left;
        /// only the coverage out-value of GetPaperUsage is used and its return value is ignored.
        /// </summary>
        public string GetStatusMessage(INestingStrategyEnv env)
        {
            double percentualCoverage = 0;
            GetPaperUsage(env.Job, env.UnitList, env.PaperSizeSettings, out percentualCoverage);

            //get time left
            TimeSpan jobTimeLeft = NestingStrategyHelper.GetJobTimeLeft(env.Job, _maxImgAgeValue, _maxImgAgeUnit, _maxImgAgeEnable);

            //infinity
            if (jobTimeLeft == TimeSpan.Zero)
            {
                // Zero time left covers both a disabled age limit and a zero job age, so only
                // coverage is shown.
                return string.Format(QUARORIO.Properties.Resources.WorkflowJobPaperUsageMessage, percentualCoverage);
            }
            else
            {
                // TotalMinutes is fractional, so 90 seconds left is passed as 1.5.
                return string.Format(QUARORIO.Properties.Resources.WorkflowJobPaperUsageAndTimeMessage, percentualCoverage, jobTimeLeft.TotalMinutes);
            }
        }

        /// <summary>
        /// Places no frame restrictions: every frame is accepted in every environment.
        /// </summary>
        public bool IsFrameCompatible(IFrame frame, INestingStrategyEnv env)
        {
            return true;
        }

        public bool IsSingleImage
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Marks this as the automatic strategy; the clustering strategy returns false here.
        /// </summary>
        public bool IsAutoStrategy
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Serializes the settings into an XML document under NestingStrategyTransformations: the
        /// orientation under Images, the distance and its unit under Frames, and a Job element with
        /// the maximum roll length only when roll settings are on. Lengths are written in _unit
        /// without conversion. The method always returns success, and transformationXML stays empty
        /// until the writer is finished.
        /// </summary>
        public IQuarorioResult GetLayoutRequirements(out string transformationXML)
        {
            transformationXML = string.Empty;
            XmlTextWriterString xmlWriter = new XmlTextWriterString();

            xmlWriter.WriteStartDocument();

            //TransformationDefinition
            xmlWriter.WriteStartElement("NestingStrategyTransformations");

            //write OneImagePerJob
            xmlWriter.WriteElementString("IsOneImagePerJob", "false");//this strategy is not one image per job

            //start Images
            xmlWriter.WriteStartElement("Images");
            xmlWriter.WriteElementString("ImageOrientation", _imgOrientation.ToString());
            xmlWriter.WriteEndElement(); //end Images
            //end Images

            //start Frames
            xmlWriter.WriteStartElement("Frames");
            // double.ToString uses the current culture, so the decimal separator in the XML
            // follows the machine's culture settings.
            xmlWriter.WriteElementString("FrameDistance", _distance.ToString());
            xmlWriter.WriteElementString("FrameDistanceUnit", _unit.ToString());
            xmlWriter.WriteEndElement();
            //end Frames

            //start Job
            if (_rollSettingsEnable)
            {
                xmlWriter.WriteStartElement("Job");
                xmlWriter.WriteElementString("RollMaxLength", _rollMaxLength.ToString());
                xmlWriter.WriteElementString("RollMaxLengthUnit", _unit.ToString());
                xmlWriter.WriteEndElement();
            }
            //end Job

            xmlWriter.WriteEndDocument();//end TransformationDefinition
            xmlWriter.Close();            
            // The XML text is read only after the document has been ended and the writer closed.
            transformationXML = xmlWriter.GetXml();

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Builds a multi-line localized summary from the strategy name, maximum image age, roll
        /// settings, sheet settings, placement orientation and frame distance. Each part is joined
        /// with LineSplitSentenceFormat, and the text ends with a newline.
        /// </summary>
        public string Description
        {
            get
            {
                
                // Every unit other than inch, including MetreUnit, is labelled with the
                // Millimetres text.
                string unitStr = Resources.Millimetres;
                if (_unit == LengthUnit.inch)
                {
                    unitStr = Resources.Inches;
                }

                string descString = string.Format(Resources.ItemValueFormat, 
                                                    Resources.Label_NestingStrategy,
                                                    Name);

                //Max image age
                descString += Environment.NewLine; //Max image age: 3000 ms
                string maxImageageString = Resources.Label_MaxImageAge;
                if (_maxImgAgeEnable)
                {
                    // The time unit is shown by its enum name, such as MINUTES, not by a localized
                    // word.
                    maxImageageString = string.Format(Resources.ItemValueFormat,
                                                        maxImageageString,
                                                        string.Format(Resources.ValueUnitsFormat,
                                                                        _maxImgAgeValue.ToString(),
                                                                        _maxImgAgeUnit.ToString()));
                }
                else
                {
                    maxImageageString = string.Format(Resources.ItemValueFormat,
                                                        maxImageageString,
                                                        Resources.Label_turnedOff);
                }
                descString = string.Format(Resources.LineSplitSentenceFormat, descString, maxImageageString);


                //roll settings
                string rollSettings = string.Empty;
                if (_rollSettingsEnable)
                {
                    rollSettings = string.Format(Resources.ItemValueFormat,
                                                    Resources.Label_RollSettingsMinPaper,
                                                    string.Format(Resources.ValueUnitsFormat,
                                                                        _rollMinPaperUsage.ToString(),
                                                                        "%"));
                    // When enabled, the roll block has two lines: the minimum paper usage in
                    // percent and the maximum length rounded to three decimals.
                    rollSettings += Environment.NewLine;

                    double dispRollMaxLength = Math.Round(_rollMaxLength, DISPLAY_DECIMAL_PLACES);
                    rollSettings = string.Format(Resources.LineSplitSentenceFormat,
                                                    rollSettings,
                                                    string.Format(Resources.ItemValueFormat,
                                                                    Resources.Label_RollSettingsMaxPaperLength,
                                                                    string.Format(Resources.ValueUnitsFormat,
                                                                                    dispRollMaxLength.ToString(),
                                                                                    unitStr)));
                }
                else
                {
                    rollSettings = string.Format(Resources.ItemValueFormat,
                                                    Resources.Label_RollSettings,
                                                    Resources.Label_turnedOff);
                }
                descString = string.Format(Resources.LineSplitSentenceFormat, descString, rollSettings);

                //sheet settings
                string sheetSettings = string.Empty;
                if (_sheetSettingsEnable)
                {
                    sheetSettings = string.Format(Resources.ItemValueFormat,
                                                    Resources.Label_SheetSettingsMinPaper,
                                                    string.Format(Resources.ValueUnitsFormat,
                                                                        _sheetMinPaperUsage.ToString(),
                                                                        "%"));
                }
                else
                {
                    sheetSettings = string.Format(Resources.ItemValueFormat,
                                                    Resources.Label_SheetSettings,
                                                    Resources.Label_turnedOff);
                }
                descString = string.Format(Resources.LineSplitSentenceFormat, descString, sheetSettings);

                //placement method
                string imgOrientationString = Resources.Label_AutomaticPlacement;
                switch (_imgOrientation)
                {
                    case ImageOrientation.ioAuto:
                        imgOrientationString = string.Format(Resources.ItemValueFormat,
                                                                imgOrientationString,
                                                                Resources.Label_ImageOrientationAutomatic);
                        break;
                    case ImageOrientation.ioNoRotate:
                        imgOrientationString = string.Format(Resources.ItemValueFormat,
                                                                imgOrientationString,
                                                                Resources.Label_ImageOrientationNoRotate);
                        break;
                    case ImageOrientation.ioPortrait:
                        imgOrientationString = string.Format(Resources.ItemValueFormat,
                                                                imgOrientationString,
                                                                Resources.Label_ImageOrientationPortrait);
                        break;
                    case ImageOrientation.ioLandscape:
                        imgOrientationString = string.Format(Resources.ItemValueFormat,
                                                                imgOrientationString,
                                                                Resources.Label_ImageOrientationLandscape);
                        break;
                    // Any other orientation value falls back to its enum name.
                    default:
                        imgOrientationString = string.Format(Resources.ItemValueFormat,
                                                                imgOrientationString,
                                                                _imgOrientation.ToString());
                        break;
                }

                descString = string.Format(Resources.LineSplitSentenceFormat, descString, imgOrientationString);

                //frame distance
                double frameDistance = Math.Round(_distance, DISPLAY_DECIMAL_PLACES);
                descString = string.Format(Resources.LineSplitSentenceFormat,
                                                descString,
                                                string.Format(Resources.ItemValueFormat,
                                                                    Resources.Label_FrameDistance,
                                                                    string.Format(Resources.ValueUnitsFormat,
                                                                                    frameDistance.ToString(),
                                                                                    unitStr)));
                descString += Environment.NewLine;

                return descString;
            }
        }

        /// <summary>
        /// Builds a new instance from the settings of source, not of this object, and returns null
        /// when source is not an INestingStrategyAuto. UseSingleLineMode is not read through that
        /// interface, so it is copied only from a concrete NestingStrategyAuto and is otherwise
        /// false. Values are copied as they are, without unit conversion.
        /// </summary>
        public INestingStrategy GetCopy(INestingStrategy source)
        {
            if (source is INestingStrategyAuto)
            {
                INestingStrategyAuto src = source as INestingStrategyAuto;
                return new NestingStrategyAuto()
                {
                    FrameDistance = src.FrameDistance,
                    ImageOrientation = src.ImageOrientation,
                    MaxImageAgeEnabled = src.MaxImageAgeEnabled,
                    MaxImageAgeUnit = src.MaxImageAgeUnit,
                    MaxImageAgeValue = src.MaxImageAgeValue,
                    RollMaxLength = src.RollMaxLength,
                    Unit = src.Unit,
                    RollMinPaperUsage = src.RollMinPaperUsage,
                    RollSettingsEnabled = src.RollSettingsEnabled,
                    SheetMinPaperUsage = src.SheetMinPaperUsage,
                    SheetSettingsEnable = src.SheetSettingsEnable,
                    UseSingleLineMode = (source is NestingStrategyAuto) && ((NestingStrategyAuto)source).UseSingleLineMode
                };

            }
            return null;
        }


        #endregion
    }
}
