using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Nesting
{
	#region class NestingStrategyOneImage
	/// <summary>
	/// This class decribes nesting strategy that is able to place one image to print sheet.
	/// </summary>
	[global::System.Serializable] [System.Runtime.InteropServices.ComVisible(false)]
	public class NestingStrategyOneImage: QUARORIO.CP.Proxy.SyncItemBase, QUARORIO.Nesting.INestingStrategyOneImage
	{
		#region Properties
		/// <summary>
		/// Defaults to false, so a strategy created without settings places the image at its layout
		/// position rather than centred.
		/// </summary>
		private System.Boolean _centerImage = false;
		/// <summary>
		/// Gets or sets value indicating whether image is centered to print sheet.
		/// </summary>
		public System.Boolean CenterImage { get { return _centerImage; } set { _centerImage = value; } }

		private OneImageOrientation _imgOrientation = OneImageOrientation.oioNoRotate;
		/// <summary>
		/// Gets or sets image page orientation
		/// </summary>
		public OneImageOrientation ImageOrientation { get { return _imgOrientation; } set { _imgOrientation = value; } }

		/// <summary>
		/// Gets strategy description
		/// </summary>
		public String Name { get { return QUARORIO.Localized.Resources.Properties.Resources.NestingStartegyName_OneImagePerPrint; } }
		#endregion

		#region INestingStrategy Members

		/// <summary>
		/// Checks wheter nesting process is complete.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>True if nesting process is complete. False otherwise.</returns>
		public System.Boolean IsComplete(INestingStrategyEnv env)
		{
			// Completion does not depend on the job: once the null check passes, a one image job
			// is always complete.
			if (env == null)
				throw new Exception("Invalid context complete check parameter!");

			return true;
		}

		/// <summary>
		/// If nesting process is in progress this function can be used to obtain its completion status.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Nesting process completion in percents.</returns>
		public System.Int16 GetProgress(INestingStrategyEnv env)
		{
			if (env == null)
				throw new Exception("Invalid context complete check parameter!");

			// Always 100, consistent with IsComplete always returning true.
			return 100;
		}

		/// <summary>
		/// If nesting process is in progress this function can return its completion as text.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Current nesting process status.</returns>
		public System.String GetStatusMessage(INestingStrategyEnv env)
		{
			if (env == null)
				throw new Exception("Invalid context complete check parameter!");

			// No status text is given, because this strategy has no partial state to report.
			return String.Empty;
		}

		/// <summary>
		/// Checks compatibility of the strategy with particular frame.
		/// </summary>
		/// <param name="frame">Frame which compatibility need to be checked.</param>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>True if strategy can use frame. False otherwise.</returns>
		public System.Boolean IsFrameCompatible(IFrame frame, INestingStrategyEnv env)
		{
			// Only an empty job accepts a frame; once any image frame is in the job, no further
			// frame is compatible, which keeps one image per job. This reads env.Job before any
			// null check, so a null env throws here.
			if (QUARORIO.CacheStructure.Utilities.FrameUtil.GetImageFrameCount(env.Job) != 0)
				return false;

			return true;
		}

		/// <summary>
		/// Returns true if Nesting Template allow putting only one image in the job.
		/// </summary>
		public System.Boolean IsSingleImage
		{
			get { return true; }
		}

		/// <summary>
		/// Returns true if strategy supports automatic population of PaperSizeSettings and SoftmatterSetInformation.
		/// </summary>
		public System.Boolean IsAutoStrategy
		{
			get { return false; }
		}

		/// <summary>
		/// Returns requirement for layout to fit into
		/// </summary>
		/// <param name="transformationXML">Output parameter. Contains xml structure with image transformation requirements.</param>
		/// <returns>IQuarorioResult containing success status.</returns>
		public IQuarorioResult GetLayoutRequirements(out String transformationXML)
		{
			// Set before the writer runs so the out parameter holds a value even if XML writing
			// throws.
			transformationXML = String.Empty;

			QUARORIO.Tools.XML.XmlTextWriterString xmlWriter = new QUARORIO.Tools.XML.XmlTextWriterString();
			xmlWriter.WriteStartDocument();
			xmlWriter.WriteStartElement("NestingStrategyTransformations");
			// NestingTemplate.IsOneImagePerJob reads this node, so its name and the "true" value
			// must stay as they are.
			xmlWriter.WriteElementString("IsOneImagePerJob", "true");

			xmlWriter.WriteStartElement("Images");
			// Boolean.ToString writes "True" or "False" with a capital letter.
			xmlWriter.WriteElementString("CenterImage", _centerImage.ToString());
			xmlWriter.WriteElementString("OneImageOrientation", _imgOrientation.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
			// The writer is closed before GetXml so the end of the document has been written when
			// the string is taken.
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
				// Each line is built as a label plus value through ItemValueFormat, then joined to
				// the lines before it with LineSplitSentenceFormat.
				String strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.Label_NestingStrategy, this.Name);
				strCategory += System.Environment.NewLine;

				String strCenter = QUARORIO.Localized.Resources.Properties.Resources.Label_CenterImage;
				if (_centerImage)
				{
					strCenter = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strCenter, QUARORIO.Localized.Resources.Properties.Resources.Label_turnedOn);
				}
				else
				{
					strCenter = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strCenter, QUARORIO.Localized.Resources.Properties.Resources.Label_turnedOff);
				}
				strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, strCategory, strCenter);

				String strOrientation = QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientation;
				switch (_imgOrientation)
				{
					case OneImageOrientation.oioNoRotate:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationNoRotate);
						break;
					case OneImageOrientation.oioPortrait:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationPortrait);
						break;
					case OneImageOrientation.oioLandscape:
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, QUARORIO.Localized.Resources.Properties.Resources.Label_ImageOrientationLandscape);
						break;
					default:
						// Any orientation value without a localised label shows its enum name.
						strOrientation = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, strOrientation, _imgOrientation.ToString());
						break;
				}
				strCategory = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LineSplitSentenceFormat, strCategory, strOrientation);
				strCategory += System.Environment.NewLine;

				return strCategory;
			}
		}

		/// <summary>
		/// Gets copy of this strategy.
		/// </summary>
		/// <param name="source">Source strategy.</param>
		/// <returns>Copy of this strategy.</returns>
		public INestingStrategy GetCopy(INestingStrategy source)
		{
			// A source of another strategy type gives null rather than an exception, so callers
			// must handle null.
			if (source is INestingStrategyOneImage)
			{
				INestingStrategyOneImage s = source as INestingStrategyOneImage;
				INestingStrategy ns = new NestingStrategyOneImage
				{
					CenterImage = s.CenterImage,
					ImageOrientation = s.ImageOrientation
				};
				return ns;
			}

			return null;
		}
		#endregion
	}
	#endregion
} // namespace QUARORIO.Nesting
