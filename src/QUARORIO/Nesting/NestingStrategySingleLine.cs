using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.Nesting
{
	#region NestingStrategySingleLine
	/// <summary>
	/// This class decribes nesting that uses one 'line' of frames to place the images.
	/// </summary>
	///  
	[global::System.Serializable] [System.Runtime.InteropServices.ComVisible(false)]
	public class NestingStrategySingleLine : QUARORIO.CP.Proxy.SyncItemBase, QUARORIO.Nesting.INestingStrategySingleLine
	{
		#region Constants
		/// <summary>
		/// Three decimal places are used to show the frame distance, so 5.00049 is shown as 5.
		/// </summary>
		private const int DISPLAY_DECIMAL_PLACES = 3;
		private const String END_OF_LINE = "\n";
		private const String SPACE = " ";
		private const String PERCENTAGE_SIGN = "%";
		#endregion
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public NestingStrategySingleLine() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="unit">Length unit.</param>
		public NestingStrategySingleLine(LengthUnit unit)
		{
			// The 30000 mm roll limit and the 5 mm gap are converted into the chosen unit, so both
			// fields stay consistent with _unit.
			_rollMaxLength = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(30000, LengthUnit.mm, unit);
			_distance = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(5, LengthUnit.mm, unit);
			_unit = unit;
		}
		#endregion

		#region Properties

		private bool _maxImgAgeEnable = true;
		/// <summary>
		/// Gets or sets value indicating whether to consider image age.
		/// </summary>
		public Boolean MaxImageAgeEnabled { get { return _maxImgAgeEnable; } set { _maxImgAgeEnable = value; } }

		/// <summary>
		/// A value of 80 means the job is complete once the frame width is more than 80% of the
		/// layout width; 0 or less turns off this check.
		/// </summary>
		private Int32 _relativePaperWidthUsageThreshold = 80;
		/// <summary>
		/// Gets or sets paper width threshold use percentage value
		/// </summary>
		public Int32 RelativePaperWidthUsageThreshold { get { return _relativePaperWidthUsageThreshold; } set { _relativePaperWidthUsageThreshold = value; } }

		private Int32 _maxImgAgeValue = 120;
		/// <summary>
		/// Gets or sets maximum image age.
		/// </summary>
		public Int32 MaxImageAgeValue { get { return _maxImgAgeValue; } set { _maxImgAgeValue = value; } }

		private TimeUnit _maxImgAgeUnit = TimeUnit.minutes;
		/// <summary>
		/// Gets or sets measure unit for image age.
		/// </summary>
		public TimeUnit MaxImageAgeUnit { get { return _maxImgAgeUnit; } set { _maxImgAgeUnit = value; } }

		private Boolean _rollSettingsEnable = false;
		/// <summary>
		/// Gets or sets value indicating whether roll settings for <code>NestingStrategySingleLine</code>
		/// </summary>
		public Boolean RollSettingsEnabled { get { return _rollSettingsEnable; } set { _rollSettingsEnable = value; } }

		private Int32 _rollMinPaperUsage = 60;
		/// <summary>
		/// Gets or sets minimum paper usage percent to accept if maximum roll length is reached.
		/// </summary>
		public Int32 RollMinPaperUsage { get { return _rollMinPaperUsage; } set { _rollMinPaperUsage = value; } }

		/// <summary>
		/// The field defaults assume mm; only the unit constructor converts them.
		/// </summary>
		private Double _rollMaxLength = 30000;
		/// <summary>
		/// Gets or sets maximum roll length for <code>NestingStrategySingleLine</code>
		/// </summary>
		public Double RollMaxLength { get { return _rollMaxLength; } set { _rollMaxLength = value; } }

		private LengthUnit _unit = LengthUnit.mm;
		/// <summary>
		/// Gets or sets length unit for <code>NestingStrategySingleLine</code>
		/// </summary>
		public LengthUnit Unit { get { return _unit; } set { _unit = value; } }

		private Boolean _sheetSettingsEnable = false;
		/// <summary>
		/// Gets or sets value indicating whether sheet settings for <code>NestingStrategySingleLine</code>
		/// </summary>
		public Boolean SheetSettingsEnable { get { return _sheetSettingsEnable; } set { _sheetSettingsEnable = value; } }

		private Int32 _sheetMinPaperUsage = 60;
		/// <summary>
		/// Gets or sets minimum sheet usage percent to accept if maximum sheet length is reached.
		/// </summary>
		public Int32 SheetMinPaperUsage { get { return _sheetMinPaperUsage; } set { _sheetMinPaperUsage = value; } }

		private ImageOrientation _imgOrientation = ImageOrientation.ioNoRotate;
		/// <summary>
		/// Gets or sets image page orientation.
		/// </summary>
		public ImageOrientation ImageOrientation { get { return _imgOrientation; } set { _imgOrientation = value; } }

		private Double _distance = 5.0;
		/// <summary>
		/// Gets or sets distance between frames.
		/// </summary>
		public Double FrameDistance { get { return _distance; } set { _distance = value; } }

		/// <summary>
		/// Gets strategy description.
		/// </summary>
		public String Name { get { return QUARORIO.Localized.Resources.Properties.Resources.NestingStrategyName_SingleLine; } }
		#endregion

		#region INestingStrategy Members
		/// <summary>
		/// Checks wheter nesting process is complete.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>True if nesting process is complete. False otherwise.</returns>
		public System.Boolean IsComplete(INestingStrategyEnv env)
		{
			if (env == null)
				throw new Exception("Invalid context complete check parameter!");

			// The paper usage check runs before the age check because working out progress can be
			// costly.
			Double coverage = 0;

			//1. check paper usage first because calculating progress can be expensive
			// if enough paper used => yes the job is complete
			bool bPaperUsage = GetPaperUsage(env.Job,
				env.UnitList,
				env.PaperSizeSettings,
				out coverage);

			//2. done because of timeout?
			bool bProgress = false;
			// Age based progress counts only when the job has image frames, so an empty job never
			// ends by timeout.
			if (FrameUtil.HasImageFrames(env.Job))
			{
				bProgress = (GetProgress(env) == 100);
			}

			// No of the above conditions were not true, job nesting is not complete yet
			if (bPaperUsage || bProgress)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// If nesting process is in progress this function can be used to obtain its completion status.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Nesting process completion in percent.</returns>
		public System.Int16 GetProgress(INestingStrategyEnv env)
		{

			// A zero maximum age, which may include the disabled case, or a zero job age makes
			// progress 0, so age can never finish the job.
			TimeSpan ageMax = QUARORIO.Nesting.NestingStrategyHelper.GetMaxAge(this._maxImgAgeValue, this._maxImgAgeUnit, this._maxImgAgeEnable);
			TimeSpan jobAge = QUARORIO.CacheStructure.Utilities.JobUtil.GetJobAge(env.Job);

			if (ageMax == TimeSpan.Zero || jobAge == TimeSpan.Zero)
			{
				return 0;
			}

			if (jobAge > ageMax)
			{
				return 100;
			}

			// For example, a 60 minute old job with a 120 minute maximum gives 50; the cast
			// truncates any fraction.
			double progress = 100 * (jobAge.TotalSeconds / ageMax.TotalSeconds);
			return (Int16)progress;
		}

		/// <summary>
		/// Gets current paper usage.
		/// - If paper usage is above 100% and job exceeds maximum roll length
		///   automation engine should stop printing.
		/// - Paper usage is allowed to be above 100%.
		/// </summary>
		/// <param name="context">Job.</param>
		/// <param name="unitList">Lenght unit list.</param>
		/// <param name="paper">Paper settings.</param>
		/// <param name="coverage">Paper usage.</param>
		/// <returns>True if maximum roll length reached, false otherwise.</returns>
		public bool GetPaperUsage(IJob context, Dictionary<LengthUnit, Guid> unitList, PaperSizeSettings paper, out Double coverage)
		{
			coverage = 0;

			// unit from job element
			LengthUnit unitFromIJobElement = QUARORIO.CPTypes.StaticFct.UnitConverter.GetUnitFromID(context.Layout.UnitID, unitList);
			// The frame gap is converted into the layout unit before the frame width is measured,
			// so the width and Layout.Width use the same unit.
			Double dispencerDistance = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(
										_distance,
										this._unit,
										unitFromIJobElement
									);

			Double width = QUARORIO.CacheStructure.Utilities.JobUtil.GetJobFrameWidth(context, dispencerDistance);

			//calculate coverage
			if (context.Layout.Width > 0)
			{
				// For example, 900 wide frames on a 1000 wide layout give 90% coverage; values
				// above 100 are allowed.
				coverage = (width / context.Layout.Width) * 100;
			}

			// On roll paper, reaching the maximum fixed paper length ends the job whatever the
			// width usage.
			if (paper.Roll)
			{
				//if frame height >= the maximum paper length
				Double maxPaperMaxLength = context.PaperSettings.MaxFixedLength;
				if (context.Layout.Height >= maxPaperMaxLength)
				{
					return true;
				}
			}

			if (this._relativePaperWidthUsageThreshold > 0)
			{
				// For example, an 80% threshold on a 1000 wide layout gives 800; the job frame
				// width must be above 800, not equal to it.
				Double thresholdValue = ((this._relativePaperWidthUsageThreshold * context.Layout.Width) / 100);
				Double jobFrameWith = QUARORIO.CacheStructure.Utilities.JobUtil.GetJobFrameWidth(context, dispencerDistance);
				if (jobFrameWith > thresholdValue)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets current status message.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Current status message.</returns>
		public System.String GetStatusMessage(INestingStrategyEnv env)
		{
			Double coverage = 0;
			GetPaperUsage(env.Job, env.UnitList, env.PaperSizeSettings, out coverage);

			TimeSpan timeLeft = QUARORIO.Nesting.NestingStrategyHelper.GetJobTimeLeft(env.Job, this._maxImgAgeValue, this._maxImgAgeUnit, this._maxImgAgeEnable);

			// A zero time left leads to the message without the time part.
			if (timeLeft == TimeSpan.Zero)
			{
				return String.Format(QUARORIO.Properties.Resources.WorkflowJobPaperUsageMessage, coverage);
			}
			else
			{
				return String.Format(QUARORIO.Properties.Resources.WorkflowJobPaperUsageAndTimeMessage, coverage, timeLeft.TotalMinutes);
			}
		}

		/// <summary>
		/// Checks compatibility of the strategy with particular frame.
		/// </summary>
		/// <param name="frame">Frame which compatibility need to be checked.</param>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>True if strategy can use frame. False otherwise.</returns>
		public System.Boolean IsFrameCompatible(IFrame frame, INestingStrategyEnv env)
		{
			// Every frame is accepted; the job ends only through paper usage or age.
			return true;
		}

		#region Inherited

		/// <summary>
		/// Returns false because Nesting Templates with this strategy allways supports many sheets when imagesare full age after 
		/// </summary>
		public System.Boolean IsSingleImage
		{
			get { return false; }
		}

		/// <summary>
		/// Returns true if strategy supports automatic population of PaperSizeSettings and SoftmatterSetInformation.
		/// </summary>
		public System.Boolean IsAutoStrategy
		{
			get { return false; }
		}
		#endregion

		/// <summary>
		/// Returns requirement for layout to fit into
		/// </summary>
		/// <param name="transformationXML">Output parameter. Contains xml structure with image transformation requirements.</param>
		/// <returns>IQuarorioResult containing success status.</returns>
		public IQuarorioResult GetLayoutRequirements(out String transformationXML)
		{
			transformationXML = String.Empty;

			QUARORIO.Tools.XML.XmlTextWriterString xmlWriter = new QUARORIO.Tools.XML.XmlTextWriterString();
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("NestingStrategyTransformations");
			xmlWriter.WriteElementString("IsOneImagePerJob", "false");

			xmlWriter.WriteStartElement("Images");
			xmlWriter.WriteElementString("ImageOrientation", _imgOrientation.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("Frames");
			xmlWriter.WriteElementString("FrameDistance", _distance.ToString());
			xmlWriter.WriteElementString("FrameDistanceUnit", _unit.ToString());
			xmlWriter.WriteEndElement();

			// Roll length is written only when roll settings are on; the sheet settings are never
			// written.
			if (_rollSettingsEnable)
			{
				xmlWriter.WriteStartElement("Job");
				xmlWriter.WriteElementString("RollMaxLength", _rollMaxLength.ToString());
				xmlWriter.WriteElementString("RollMaxLengthUnit", _unit.ToString());
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndDocument();
			xmlWriter.Close();
			transformationXML = xmlWriter.GetXml();

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Gets strategy description
		/// </summary>
		public String Description
		{
			get
			{
				string unitStr = QUARORIO.Localized.Resources.Properties.Resources.Millimetres;
				// Any unit other than inch is shown as millimetres.
				if (this._unit == LengthUnit.inch)
				{
					unitStr = QUARORIO.Localized.Resources.Properties.Resources.Inches;
				}

				String strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.Label_NestingStrategy, this.Name);
				strCategory += System.Environment.NewLine;

				//Paper Width Usage
				String strThreshold = QUARORIO.Localized.Resources.Properties.Resources.Label_PaperWidthFillDegree;
				strThreshold = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strThreshold, this._relativePaperWidthUsageThreshold.ToString());
				strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, strCategory, strThreshold);

				// MaxImageAge
				String imageMaxAge = QUARORIO.Localized.Resources.Properties.Resources.Label_MaxImageAge;
				if (_maxImgAgeEnable)
				{
					imageMaxAge = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, imageMaxAge, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueUnitsFormat, _maxImgAgeValue.ToString(), _maxImgAgeUnit.ToString()));
				}
				else
				{
					imageMaxAge = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, imageMaxAge, QUARORIO.Localized.Resources.Properties.Resources.Label_turnedOff);
				}
				strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, strCategory, imageMaxAge);



				// Image Orientation
				String strOrientation = QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientation;
				switch (_imgOrientation)
				{
					case ImageOrientation.ioAuto:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationAutomatic);
						break;
					case ImageOrientation.ioNoRotate:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationNoRotate);
						break;
					case ImageOrientation.ioPortrait:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationPortrait);
						break;
					case ImageOrientation.ioLandscape:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationLandscape);
						break;
					default:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, _imgOrientation.ToString());
						break;
				}
				strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, strCategory, strOrientation);

				// Rounding affects only the text shown, not the stored distance.
				var frameDistanceRounded = Math.Round(this._distance, DISPLAY_DECIMAL_PLACES); 
				strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, strCategory, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.Label_FrameDistance, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueUnitsFormat, frameDistanceRounded.ToString(), unitStr)));
				strCategory += System.Environment.NewLine;

				return strCategory;
			}
		}
		#endregion

		/// <summary>
		/// Gets copy of this strategy.
		/// </summary>
		/// <param name="source">Source strategy.</param>
		/// <returns>Copy of this strategy.</returns>
		public INestingStrategy GetCopy(INestingStrategy source)
		{
			if (source is INestingStrategySingleLine)
			{
				INestingStrategySingleLine s = source as INestingStrategySingleLine;
				INestingStrategy ns = new NestingStrategySingleLine
				{
					FrameDistance = s.FrameDistance,
					ImageOrientation = s.ImageOrientation,
					MaxImageAgeEnabled = s.MaxImageAgeEnabled,
					MaxImageAgeUnit = s.MaxImageAgeUnit,
					MaxImageAgeValue = s.MaxImageAgeValue,
					RollMaxLength = s.RollMaxLength,
					Unit = s.Unit,
					RollMinPaperUsage = s.RollMinPaperUsage,
					RollSettingsEnabled = s.RollSettingsEnabled,
					SheetMinPaperUsage = s.SheetMinPaperUsage,
					SheetSettingsEnable = s.SheetSettingsEnable,
					RelativePaperWidthUsageThreshold = s.RelativePaperWidthUsageThreshold
				};
				return ns;
			}

			return null;
		}
	}
	#endregion
} // namespace QUARORIO.Nesting
