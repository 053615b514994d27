using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.Nesting
{
	#region NestingStrategyOneInputFilePerJob
	/// <summary>
	/// This class decribes nesting strategy that creates job for each page of input file.
	/// </summary>
	///  
	[global::System.Serializable] [System.Runtime.InteropServices.ComVisible(false)]
	public class NestingStrategyOneInputFilePerJob : QUARORIO.CP.Proxy.SyncItemBase, QUARORIO.Nesting.INestingStrategyOneInputFilePerJob
	{
		#region Constants
		/// <summary>
		/// Maximum pages in job.
		/// </summary>
		public const int MaxPagesInJob = 128;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public NestingStrategyOneInputFilePerJob() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="unit">Length unit.</param>
		/// <param name="maxNumberPagesInJob">Maximum pages in job.</param>
		public NestingStrategyOneInputFilePerJob(LengthUnit unit, int maxNumberPagesInJob)
		{
			// Zero or a negative value here means the page limit in IsFrameCompatible, GetProgress
			// and GetStatusMessage is only met by an exactly equal count.
			_maximumPagesInJob = maxNumberPagesInJob;
			// The default gap of 5 mm is converted into the requested unit, for example 5 mm
			// becomes about 0.197 inch.
			_distance = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(5, LengthUnit.mm, unit);
			_unit = unit;
		}
		#endregion

		#region Properties
		private ImageOrientation _imgOrientation = ImageOrientation.ioNoRotate;
		/// <summary>
		/// Gets or sets image page orientation.
		/// </summary>
		public ImageOrientation ImageOrientation { get { return _imgOrientation; } set { _imgOrientation = value; } }

		/// <summary>
		/// The field default of 5.0 assumes the default unit of mm; the parameterised constructor
		/// rescales it.
		/// </summary>
		private Double _distance = 5.0;
		/// <summary>
		/// Gets or sets distance between frames.
		/// </summary>
		public Double FrameDistance { get { return _distance; } set { _distance = value; } }

		private LengthUnit _unit = LengthUnit.mm;
		/// <summary>
		/// Gets or sets units for frame distance.
		/// </summary>
		public LengthUnit Unit { get { return _unit; } set { _unit = value; } }

		private Int32 _maximumPagesInJob = 0;
		/// <summary>
		/// Gets or sets maximum pages in job.
		/// </summary>
		public Int32 MaximumPagesInJob { get { return _maximumPagesInJob; } set { _maximumPagesInJob = value; } }

		/// <summary>
		/// Gets strategy description.
		/// </summary>
		public String Name { get { return QUARORIO.Localized.Resources.Properties.Resources.NestingStrategyName_OneInputFilePerJob; } }
		#endregion

		#region INestingStrategy Members
		/// <summary>
		/// Gets copy of this strategy.
		/// </summary>
		/// <param name="source">Source strategy.</param>
		/// <returns>Copy of this strategy.</returns>
		public INestingStrategy GetCopy(INestingStrategy source)
		{
			if (source is INestingStrategyOneInputFilePerJob)
			{
				INestingStrategyOneInputFilePerJob s = source as INestingStrategyOneInputFilePerJob;
				INestingStrategy ns = new NestingStrategyOneInputFilePerJob
				{
					Unit = s.Unit,
					FrameDistance = s.FrameDistance,
					ImageOrientation = s.ImageOrientation,
					MaximumPagesInJob = s.MaximumPagesInJob
				};
				return ns;
			}

			return null;
		}

		/// <summary>
		/// Gets current status message. If no frames exist in the Job returns String.Empty.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Current nesting status.</returns>
		public System.String GetStatusMessage(INestingStrategyEnv env)
		{
			Int32 currentPages, toBeNestedPages;
			GetNestingStatus(env, out currentPages, out toBeNestedPages);

			// The page limit is checked first, so a job that reached MaximumPagesInJob reports the
			// maximum message even if more pages remain.
			if (currentPages == _maximumPagesInJob)
			{
				return QUARORIO.Properties.Resources.NestingStrategyOneInputFilePerJob_WorkflowJobPagesNestedMaximum;
			}

			if (currentPages == toBeNestedPages)
			{
				return QUARORIO.Properties.Resources.NestingStrategyOneInputFilePerJob_WorkflowJobPagesNestedAll;
			}

			return String.Format(QUARORIO.Properties.Resources.NestingStrategyOneInputFilePerJob_WorkflowJobPagesNestedPart, currentPages, toBeNestedPages);
		}

		public System.Int16 GetProgress(INestingStrategyEnv env)
		{
			Int32 currentPages, toBeNestedPages;
			GetNestingStatus(env, out currentPages, out toBeNestedPages);
			if (currentPages == _maximumPagesInJob)
			{
				return 100;
			}

			if (currentPages == toBeNestedPages)
			{
				return 100;
			}

			if (currentPages == 0)
			{
				return 0;
			}

			// The fraction is computed in Double before scaling. For example, 3 of 8 pages gives
			// 37.5, which is truncated to 37.
			Int16 progress = ((Int16)(((Double)currentPages / toBeNestedPages) * 100));
			// A count above the target would give more than 100, so the result is capped at 100.
			return progress > 100 ? (Int16)100 : progress;
		}

		public System.Boolean IsComplete(INestingStrategyEnv env)
		{
			if (env == null)
				throw new Exception("Invalid context complete check parameter!");

			// A job with no image is never complete, even though GetNestingStatus would then
			// report 0 of 1 pages.
			if (!env.Job.HasImage())
				return false;

			Int16 nestingProgress = GetProgress(env);

			if (nestingProgress == 100)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Checks compatibility of the strategy with particular frame.
		/// </summary>
		/// <param name="frame">Frame which compatibility need to be checked.</param>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>True if strategy can use frame. False otherwise.</returns>
		public System.Boolean IsFrameCompatible(IFrame frame, INestingStrategyEnv env)
		{
			// Images in the whole job and images in the candidate frame are gathered separately;
			// the rules below compare the two.
			IList<IImage> jobImages = JobTreeFilter<IImage>.FilterJobTree(env.Job);
			IList<IImage> imagesInFrame = JobTreeFilter<IImage>.FilterJobTree(frame);

			// stop nesting if maximum pages in job reached
			if (jobImages.Count == _maximumPagesInJob)
				return false;

			// nothing more to check if no images are placed in the frame
			if (imagesInFrame.Count <= 0)
				return true;

			// allow printing of image, which is not multipage
			if (jobImages.Count == 0 && !(imagesInFrame[0].SourceImageDescription.IsMultiPage))
				return true;

			// check if subset is compatible with frame
			Int32 iPageNo = (int)imagesInFrame[0].SourceImageDescription.PageNo;
			// The page must fall inside the workflow page subset before any check against the job.
			if (NestingStrategyHelper.IsCompatibleWithSubset(iPageNo, env.Job.WorkflowPagesSubset) == false)
				return false;

			//if current job has no images, nesting could continue
			if (jobImages.Count == 0)
				return true;

			// check if image from one file
			if (jobImages.FirstOrDefault(x => x.FilePathName != imagesInFrame[0].FilePathName) != null)
				return false;

			// check if image is compatible with current job
			Int32 imageOPageNo = NestingStrategyHelper.CalculatePageIndexInJob(iPageNo, env.Job.WorkflowPagesSubset);
			// Page positions are measured inside the page subset rather than the source file, so
			// pages from different groups of MaximumPagesInJob do not share a job.
			if (NestingStrategyHelper.ArePageIndexesCompatible( // verify if page positions are compatible
				NestingStrategyHelper.CalculatePageIndexInJob(jobImages[0].SourceImageDescription.PageNo, env.Job.WorkflowPagesSubset), // current job page position in pages subset
				imageOPageNo, // being nested page position in pages subset
				_maximumPagesInJob) == false) // maximum number of pages allowed in the job.
				return false;

			return true;
		}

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
			// "false" tells NestingTemplate.IsOneImagePerJob that this strategy allows many images
			// per job.
			xmlWriter.WriteElementString("IsOneImagePerJob", "false");

			xmlWriter.WriteStartElement("Images");
			xmlWriter.WriteElementString("ImageOrientation", _imgOrientation.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("Frames");
			// Double.ToString uses the current culture, so the decimal separator depends on the
			// machine.
			xmlWriter.WriteElementString("FrameDistance", _distance.ToString());
			xmlWriter.WriteElementString("FrameDistanceUnit", _unit.ToString());
			xmlWriter.WriteEndElement();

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
				return String.Empty;
			}
		}
		#endregion

		#region Inehrited
		/// <summary>
		/// Returns false because Nesting Template allows multiple images in the job.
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

		#region Helpers
		/// <summary>
		/// When the job has no image, or the image is single page, the target stays at 1 page.
		/// </summary>
		private void GetNestingStatus(INestingStrategyEnv env, out Int32 pagesInJobCurrently, out Int32 pagesForPrintingWithThisJob)
		{
			// initialize getting nested pages
			pagesForPrintingWithThisJob = 1;

			// get pages currently in job
			pagesInJobCurrently = FrameUtil.GetImageFrameCount(env.Job);

			// get one image from this job
			IImage image = JobTreeFilter<IImage>.FilterJobTree(env.Job).FirstOrDefault();
			// An empty job keeps the target of 1, so progress reads 0 of 1 pages.
			if (image == null) return;

			// in case it is not PDF, just 1 page
			if (image.SourceImageDescription.IsMultiPage == false) return;

			// get data about PDF to be nested
			Int32 iPageNo = (int)image.SourceImageDescription.PageNo;
			// NumberOfPages is cast to int; the helper then limits the count by the job page
			// maximum and the page subset.
			Int32 iCountOfPagesInPDF = (int)image.SourceImageDescription.NumberOfPages;

			// get count of pages in PDF to be processed
			pagesForPrintingWithThisJob =
				NestingStrategyHelper.CalculateNumberOfPagesInThisJob(
					iCountOfPagesInPDF, iPageNo, _maximumPagesInJob, env.Job.WorkflowPagesSubset);
		}
		#endregion
	}
	#endregion
} // namespace QUARORIO.Nesting
