/*
 * Applies the color process settings of each frame's workflow to a job tree by walking it as a
 * visitor, then adjusts image strips, layout and channel print orders to match. VisitJob first
 * gathers the workflows of the frames that hold images into a shared map, sets a current workflow
 * and visits every child. VisitFrame switches the current workflow to its own frame's workflow
 * before an image is visited. VisitImage copies that workflow's printer color process onto the
 * image, runs the add-on, validation and layout visitors, and renumbers spot channels whose print
 * orders are out of sequence. Each proof job strip takes one not yet used workflow from the shared
 * map. A flag set while visiting images makes VisitJob, after all children are done, drop the
 * frames that hold a proof job strip.
 */
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.Util.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Interfaces;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using static QUARORIO.CPTypes.Image.ChannelOrder;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Types;
using Enumerable = System.Linq.Enumerable;
using QUARORIO.UIErrorUpdater;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.Workflow
{
	/// <summary>
	/// Assemble job specific data and structures based on the job related proofstandard to be in best case 100% accurate on the printer.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	[global::BasicTools.Logging.Log("Workflow")]
	internal class CompletedWorkflowJobColorProcessVisitor : global::BasicTools.TraceBase<CompletedWorkflowJobColorProcessVisitor>, IVisitorLauncher<IJobElement>, QUARORIO.Caching.Interfaces.IVisitor
	{
		private IJob _job;
		private IStripPool _stripPool;
		private IPaperPool _paperPool;
		private IProductInfo _productInfo;
		private IPrinterPool _printerPool;
		/// <summary>
		/// Printer of the job being visited, set in VisitJob; VisitImage, VisitFrame and
		/// VisitJobStrip look up printer data by this id, so VisitJob has to run first.
		/// </summary>
		private Guid _printerID = Guid.Empty;
		/// <summary>
		/// Stays empty unless the job's color process names a printer ICC; it is passed to the
		/// multi-ICC channel modifier in VisitImage.
		/// </summary>
		private string _printerICC = string.Empty;
		private IUnitPool _units;
		private IInterop _interop;
		private IPathTranslate _pathTranslator;
		private IWorkflowCache _workflowCache;
		private readonly IStandardPool _standardPool;
		/// <summary>
		/// Workflow whose printer settings VisitImage applies; VisitJob sets it to the first
		/// collected workflow and VisitFrame replaces it with the frame's own workflow when the
		/// frame holds an image.
		/// </summary>
		private IWorkflow _currentWorkflow;
		/// <summary>
		/// Workflow id to workflow for every frame that holds at least one image, filled once per
		/// id in VisitJob; VisitJobStrip hands these workflows out to proof strips in enumeration
		/// order.
		/// </summary>
		private Dictionary<Guid, IWorkflow> _workflowsConstraintsInJobCollection;
		/// <summary>
		/// Workflow ids already given to a proof job strip, so that each workflow colors at most
		/// one proof strip.
		/// </summary>
		private List<Guid> _jobProofStripProcessedWorkflowsCollection;
		private IMeasurementDevicePool _devPool;
		/// <summary>
		/// Set by VisitImage when the modified printer profile uses the ColorSpace.Hexachrome value
		/// without a gray input channel; VisitJob then removes frames carrying proof job strips.
		/// Nothing resets it.
		/// </summary>
		private bool _shouldRemoveJobStrips;
		private IDbCommon _db;

		/// <summary>
		/// Only stores the services; the two collections start empty and are only added to, so an
		/// instance that visits a second job keeps the workflows it gathered for the first.
		/// </summary>
		private CompletedWorkflowJobColorProcessVisitor(IWorkflowCache workflowCache, IStandardPool standardPool, IInterop interop, IStripPool stripPool, IUnitPool units, IPaperPool paperPool, IPrinterPool printerPool, IProductInfo productInfo, IMeasurementDevicePool devPool, IPathTranslate pathTranslator, IDbCommon db)
		{
			_productInfo =productInfo;
			_printerPool = printerPool;
			_paperPool = paperPool;
			_stripPool = stripPool;
			_devPool = devPool;
			_units = units;
			_workflowCache = workflowCache;
			_standardPool = standardPool;
			_interop = interop;
			_pathTranslator = pathTranslator;
			_db = db;
			

			_workflowsConstraintsInJobCollection = new Dictionary<Guid, IWorkflow>();
			_jobProofStripProcessedWorkflowsCollection = new List<Guid>();
		}

		/// <summary>
		/// Create a new instance of the visitor.
		/// </summary>
		/// <param name="workflowCache">Provides all workflow cached data in a read only mode. Which means you can read but not modify the data!</param>
		/// <param name="standardPool">Provides all cached proof standards incl. detail proof conditions, to find the best proper printing condition whilst applying.</param>
		/// <param name="interop">Provides all icc profile related infos stored in profiles and requires cci reading or analyzing on runtime. </param>
		/// <param name="stripPool">Provides available strips already stored within db.</param>
		/// <param name="units">Provides unit definition to convert between pt and mm for example.</param>
		/// <param name="paperPool">Provides pool utility for the printers paper collection.</param>
		/// <param name="printerPool">Provides all printers which have been stored within db.</param>
		/// <param name="productInfo">Provides utilities to verify productId</param>
		/// <param name="devPool">Provides utilities to verify devices</param>
		internal static CompletedWorkflowJobColorProcessVisitor Create(IWorkflowCache workflowCache, IStandardPool standardPool, IInterop interop, IStripPool stripPool, IUnitPool units, IPaperPool paperPool, IPrinterPool printerPool, IMeasurementDevicePool devPool, IProductInfo productInfo, IPathTranslate pathTranslator, IDbCommon db)
		{
			try
			{
				// Only these five services are required; a null paper pool, printer pool, product
				// info, device pool, path translator or database still yields an instance and
				// fails later where it is used.
				if (workflowCache == null || standardPool == null || interop == null || stripPool == null || units == null)
				{
					return null;
				}
				return new CompletedWorkflowJobColorProcessVisitor(workflowCache, standardPool, interop, stripPool, units, paperPool, printerPool, productInfo, devPool, pathTranslator, db);
			}
			catch (Exception exception)
			{
				// Construction errors are traced and reported as a null instance, so callers have
				// to check for null before calling Start.
				StaticTrace(exception, "Create");

				return null;
			}
		}

		/// <summary>
		/// Start this visitor.
		/// </summary>
		/// <param name="jobElement">This is the job element were is the visitor applied to which means this is the root element to navigate in the object tree from.</param>
		/// <returns>IQuarorioResult if an exception happened then failed. If the process task has not been perofmred completly then failed accordlingly.</returns>
		public IQuarorioResult Start(IJobElement jobElement)
		{
			// Dispatches the element to the matching Visit method; with a job element this is
			// VisitJob, which drives the rest of the tree.
			try
			{
				// fx succeeded and ok if the expected last step had been processed
				return VisitChildPattern.VisitChild(this, jobElement);
			}
			catch (Exception exception)
			{
				// Any exception thrown anywhere in the visit ends the whole visit here and is
				// turned into an error result.
				Trace(exception, "Start");

				IQuarorioResult quarorioResult = QuarorioResultFactory.GetErrorFromException(exception);
				quarorioResult.UserMessage = quarorioResult.UserMessage + exception.StackTrace;

				return QuarorioResultFactory.GetErrorFromException(exception);
			}
		}

		/// <summary>
		/// Takes the job and applies color process settings based on the workflows of its frames.
		/// </summary>
		public IQuarorioResult VisitJob(Job job)
		{
			Trace(TraceLevels.Verbose, ".VisitJob()");

			// Stored for StartImageAddOnsVisitor and VisitLayoutAndPosition, which search and
			// relayout the whole job rather than just the visited frame.
			_job = job;

			_printerID = job.Printer;
			if (!String.IsNullOrEmpty(job.ColorProcess.PrinterICC))
				_printerICC = job.ColorProcess.PrinterICC;
			// Only direct children of the job that are composite frames are searched, and only
			// frames with at least one image child contribute their workflow; frames holding only
			// strips or labels are ignored.
			foreach (IJobElement currentChild in job.ChildsList)
			{
				if (currentChild is IFrame && currentChild is IComposite)
				{
					foreach (IJobElement jobElem in (currentChild as IComposite).ChildsList)
					{
						if (jobElem is IImage)
						{
							Guid frameWfId = ((IFrame)currentChild).WorkflowID;
							if (!_workflowsConstraintsInJobCollection.ContainsKey(frameWfId))
							{
								IWorkflow currentWorkflow = _workflowCache.Get(frameWfId);
								_workflowsConstraintsInJobCollection.Add(frameWfId, currentWorkflow);
							}
						}
					}
				}
			}

			// A job without image frames is left unchanged; its children are not visited at all.
			if (_workflowsConstraintsInJobCollection == null || _workflowsConstraintsInJobCollection.Count == 0)
				return QuarorioResultFactory.GetSuccess();

			// Set current working workflow.
			_currentWorkflow = _workflowsConstraintsInJobCollection.Values.First();

			// Child results are not checked; failures inside a frame never change the success
			// returned for the job.
			foreach (IJobElement jobElement in job.ChildsList)
			{
				VisitChildPattern.VisitChild(this, jobElement);
			}

			// Runs only after every child has been visited, because the flag may be raised by any
			// image in the job.
			if (_shouldRemoveJobStrips)
			{
				// Collects whole frames, not the strips, so each frame holding a proof job strip
				// is removed together with everything else in it.
				List<IJobElement> internalMeasurementFrames = new List<IJobElement>();
				foreach (IJobElement jobElement in job.ChildsList)
				{
					if (jobElement is IFrame && jobElement is IComposite)
					{
						foreach (IJobElement jobElem in (jobElement as IComposite).ChildsList)
						{
							if ((jobElem is IJobStrip) && (jobElem as JobStrip).TypeOfStrip == StripType.ProofStrip)
							{
								internalMeasurementFrames.Add(jobElement);
							}
						}
					}
				}
				job.RemoveChilds(internalMeasurementFrames);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitFrame(Frame frame)
		{
			// Fetched before the children are visited because it is needed afterwards for the
			// measurement device check and the software filter visitor.
			var printer = _printerPool.GetPrinter(_printerID);
			
			Trace(TraceLevels.Verbose, ".VisitFrame()");
			
			foreach (IJobElement jobElement in frame.ChildsList)
			{
				if (jobElement is IImage)
				{
					var image = (IImage)jobElement;
					// Switching happens when an image child is reached, so children listed before
					// the image are visited while the previous frame's workflow is still current.
					_currentWorkflow = _workflowCache.Get(frame.WorkflowID);
				}

				VisitChildPattern.VisitChild(this, jobElement);
			}

          
              // With these two measurement devices, a frame that measures through internal strips
              // and is not a proof with image frame skips the preferred software filter update.
              if (printer.PrinterInstanceMeasDev == MeasurementDeviceType.SpectroScanFill_LED ||
                  printer.PrinterInstanceMeasDev == MeasurementDeviceType.SpectroScanFill_Plus)
              {
                  if (FrameContainsInternalStrips(frame) &&
                      FrameUtil.GetFrameType(frame) != FrameType.ProofWithImage)
                  {
                      return QuarorioResultFactory.GetSuccess();
                  }
              }
          
			// A failing filter update is only traced; the frame still reports success.
			IQuarorioResult result = VisitorFactory.GetPreferedSoftwareFilterVisitor(_stripPool, _standardPool, printer).Start(frame);
			TraceIf(!result.Succeeded, TraceLevels.Error, "Internal Message: failed to update Prefered Software Filter.");
            return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Applies specific job data to the given image.
		/// </summary>
		public IQuarorioResult VisitImage(ImageDef image)
		{
			Trace(TraceLevels.Verbose, ".VisitImage()");

			Guid proofStandardId;
			// Images whose source already carries its own color management keep their color
			// process; only their proof standard is looked up and the add-ons are applied, with no
			// workflow mapping or print order check.
			if (image.SourceImageDescription.ProcessDefinition != null && image.SourceImageDescription.ProcessDefinition.ColorManagement != null)
			{
				_standardPool.GetStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out proofStandardId);
				StartImageAddOnsVisitor(image, proofStandardId);
				return QuarorioResultFactory.GetSuccess();
			}

			if(_currentWorkflow == null)
			{
				// A missing workflow is not treated as an error, so the image keeps whatever color
				// process it already had.
				Trace(TraceLevels.Error, "Internal Message: CompletedWorkflowJobColorProcessVisitor::VisitImage: No workflow found. This is no problem when you have imported a job from a workflow which does not exist on your system");
				return QuarorioResultFactory.GetSuccess();
			}

			IWFPrinterProperties wfPrinterProperties = null;
			// The workflow must hold printer settings for the job's printer; without them the
			// image gets no color process and an error result is returned.
			if (!_currentWorkflow.WFPrinterSettings.TryGetValue(_printerID, out wfPrinterProperties) || wfPrinterProperties == null)
			{
				Assert("CompletedWorkflowJobColorProcessVisitor: Null reference in VisitImage()");
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
			}
			// Replaces the image's color process completely with a new standard built from the
			// workflow's color process for this printer; MapColorProcess then brings back image
			// specific profile details.
			image.ColorProcess = new ColorProcessStandard(wfPrinterProperties.RelatedColorProcess);

			//since the ColorProcess condition may have been changed by workflow author within workflow settings then update necessary parameters with information within job.
			MapColorProcess(image, _currentWorkflow);

			// Looked up again after the replacement so the add-ons visitor works with the standard
			// of the new color process, not the image's previous one.
			_standardPool.GetStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out proofStandardId);

			StartImageAddOnsVisitor(image, proofStandardId);

            ChannelMappingProvider channelMappingProvider = ChannelMappingProvider.Create(_db, _currentWorkflow, image.SourceImageDescription.ProcessDefinition);

            // Returns a printer profile path for the modified channels, or an empty string when
            // there is none to check.
            string tempPrinterICCWithCutAt300 = MultiIccChannelsModifier.ModifyImageChannels(image, channelMappingProvider, _interop, _printerICC);

			// Spot channel orders are renumbered only when the current orders fail the sequence
			// rules in CheckPrintOrders.
			if (!CheckPrintOrders(image))
				UpdatePrintOrder(image);

			if (!string.IsNullOrEmpty(tempPrinterICCWithCutAt300))
			{
				ProfileCOMInfo profileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
				// A profile that cannot be read, or that yields no valid ICC info, aborts the
				// image with an error result after the channels have already been modified.
				if (!profileCOMInfo.GetProfileInfo(tempPrinterICCWithCutAt300) || profileCOMInfo.OutParams == null || !profileCOMInfo.OutParams.IsValid
						|| profileCOMInfo.OutParams.IccInfo == null)
				{
					Assert("CompletedWorkflowJobColorProcessVisitor: Null reference in VisitImage()");
					return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
				}
				if (profileCOMInfo.OutParams.IccInfo.CS == ColorSpace.Hexachrome)
				{
					// Proof strips are only flagged for removal when the multicolour profile has
					// no gray input; the removal itself happens later in VisitJob.
					if (!ImageChannelValidator.ColorSpaceInMultiColourICCProfile(profileCOMInfo.OutParams.IccInfo.ICCInputColorsCollection, ColorSpace.csGray))
					{
						_shouldRemoveJobStrips = true;
					}
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}

		private bool FrameContainsInternalStrips(IFrame frame)
		{
			// Looks only at the frame's direct children and counts a strip only if it is enabled
			// and measured internally.
			return frame.ReadOnlyChildsList.Any(x => x is IStrip && (x as IStrip).Enable && (x as IStrip).MeasureInternal);
		}

       /// <summary>
       /// Only an image without a standard detail and with an ICC profile is changed; the rendering
       /// intent always comes from the workflow's first ICC profile, and First throws if the
       /// workflow has none.
       /// </summary>
       private void MapColorProcess(IImage image, IWorkflow relatedWorkflow)
		{
			if ((image.ColorProcess.StandardDetailID == Guid.Empty) &&
				(image.ColorProcess.TypeOfProfile == ProfileType.ICCProfile))
			{
				IICC imageICC = image.ColorProcess.UsedProfile as IICC;
				IICC workflowICC = relatedWorkflow.ColorManagementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
				imageICC.RenderingIntent = workflowICC.RenderingIntent;

				// Embedded profiles are honoured only when the source image actually names one;
				// otherwise embedding is switched off and the workflow's input profile is used
				// instead.
				if (imageICC.UseEmbeddedICC)
				{
					if (string.IsNullOrEmpty(image.SourceImageDescription.EmbeddedProfileName))
					{
						imageICC.UseEmbeddedICC = false;
						imageICC.InputProfile = workflowICC.InputProfile;
					}
					else
						imageICC.InputProfile = image.SourceImageDescription.EmbeddedProfileName;
				}
			}
		}

		private void StartImageAddOnsVisitor(ImageDef image, Guid proofStandardId)
		{
			var imageAddOnVisitor = ImageAddOnsVisitor.Create(_standardPool, _stripPool, _units, proofStandardId);
			IList<IStrip> strips = new List<IStrip>();
			// Searches every frame in the job for the one that contains this image; the host
			// frame's strips are the ones later validated and used to decide on relayout.
			IList<IFrame> frameList = JobTreeFilter<IFrame>.FilterJobTree(_job);
			IFrame hostFrame = null;
			foreach (IFrame frame in frameList)
			{
				foreach (IJobElement je in frame.ReadOnlyChildsList)
				{
					if (je == image)
					{
						hostFrame = frame;
						foreach (IJobElement elem in hostFrame.ReadOnlyChildsList)
						{
							if (elem is IStrip)
							{
								strips.Add(elem as IStrip);
							}
						}

						// This break leaves only the inner loop, so the remaining frames are still
						// scanned after the host frame is found.
						break;
					}
				}
			}

			// Both flags are taken before the add-ons visitor and the validation loop run, so a
			// strip that validation disables below still triggers the relayout.
			bool visitLayoutAndPosition = strips.Any(x => x.Enable && x.StripDefaultType == StripDefaultType.MeasurementStrip);
			bool internalMeasurementStripsExistsOnFrame = strips.Any(x => x.Enable && x.MeasureInternal);

			imageAddOnVisitor.VisitFrame(hostFrame as Frame);

			bool stripsEnabled = false;
			foreach (IStrip strip in strips)
			{
				if (strip.Enable)
				{
					stripsEnabled = true;
					break;
				}
			}

			if (stripsEnabled && hostFrame != null)
			{
				bool error = false;
				int index = 0;
				// Validates the host frame repeatedly; each pass disables and un-selects every
				// strip reported with rank Snaps, and a pass that disabled one causes another
				// validation of the changed frame.
				do
				{
					error = false;

					var imageAddOnsValidator = ImageAddOnsValidator.Create(_job, _stripPool, _paperPool, _printerPool, _standardPool, _devPool, _productInfo);

					IList<IValidatorResult<IJobElement>> valResultList = new List<IValidatorResult<IJobElement>>();
					imageAddOnsValidator.Validate(hostFrame, ref valResultList);
					if (valResultList.Count > 0)
					{
						foreach (IValidatorResult<IJobElement> valResult in valResultList)
						{
							if (valResult.errors.Count > 0)
							{
								for (int i = 0; i < valResult.errors.Count; i++)
								{
									if (valResult.errors[i].Rank == MsgRank.Snaps && valResult.errors[i].Item is Strip)
									{
										(valResult.errors[i].Item as Strip).Enable = false;
										(valResult.errors[i].Item as Strip).UserEnabledStrip = false;
										error = true;
									}
								}
							}
						}
						// Counts only passes that returned validation results; once the count
						// exceeds 10 the loop is stopped and logged, so at most eleven such passes
						// run.
						index++;
					}
					if (index > 10)
					{
						Logging.LogMessage("Watchdog of disabling the image strip when incorrect strip settings");
						break;
					}
				}
				while (error);
			}
			
			// Relayout covers the whole job, not just the host frame, because moving strips can
			// affect space on other frames.
			if (visitLayoutAndPosition || internalMeasurementStripsExistsOnFrame)
				VisitLayoutAndPosition();
		}

		private void VisitLayoutAndPosition()
		{
			// visit layout size
			var LayoutSizeVisitor = new LayoutSizeVisitor(_units.DefaultLengthUnit, _units.GetPoolDic(), _interop, _pathTranslator);

			// Each direct child of the job is passed as a frame; a child that is not a frame is
			// passed as null.
			foreach (IJobElement frmEl in _job.ReadOnlyChildsList)
			{
				IFrame frame = frmEl as IFrame;
				LayoutSizeVisitor.Start(frame);
			}

			// Move all jobstrips which are placed on a strip to the next free position or remove if there is no free space.
			JobAddOnLayoutPositionVisitor jalpVisitor =
				new JobAddOnLayoutPositionVisitor(_units, _paperPool, _printerPool);
			jalpVisitor.Start(_job);
		}

		private bool CheckPrintOrders(ImageDef image)
		{
			bool result = true;
			List<int> negativeOrders = new List<int>();
			List<int> orders = new List<int>();

			int m = -1;
			// orderCount counts distinct orders, cmykCount the CMYK channels and cmykOrderCount their distinct
			// orders, so cmykCount - cmykOrderCount is the number of repeated CMYK orders. The sum matches the
			// channel count only when CMYK channels are the only ones allowed to share an order.
			// Example: K0 C1 M2 Y3 and two spots at 4 give 5 + 4 - 4 = 5, not 6, so the check
			// fails.
			int orderCount = image.Channels.Select(x => x.ColorDefinition.PrintOrder).Distinct().Count();
			// Counts every CMYK channel, including ones that share a print order, while the next
			// line counts only their distinct orders.
			int cmykCount = image.Channels.Where(y => y.ColorDefinition.ChannelColor == ChannelType.Black || y.ColorDefinition.ChannelColor == ChannelType.Cyan ||
										y.ColorDefinition.ChannelColor == ChannelType.Magenta || y.ColorDefinition.ChannelColor == ChannelType.Yellow).Select(x => x.ColorDefinition.PrintOrder).Count();
			int cmykOrderCount = image.Channels.Where(y => y.ColorDefinition.ChannelColor == ChannelType.Black || y.ColorDefinition.ChannelColor == ChannelType.Cyan ||
										 y.ColorDefinition.ChannelColor == ChannelType.Magenta || y.ColorDefinition.ChannelColor == ChannelType.Yellow).Select(x => x.ColorDefinition.PrintOrder).Distinct().Count();

			if (orderCount + cmykCount - cmykOrderCount != image.Channels.Count())
				return false;

			// Corporate color standards and channel orders made by the color factory or by a mixed
			// method are accepted once the count check passes, with no further ordering rules.
			if (image.ColorProcess.TypeOfStandardDefinition == StandardType.CorporateColor)
				return result;

			if (image.LastChannelOrderCreationMethod == Method.ColorFactory || 
				image.LastChannelOrderCreationMethod == Method.Mixed)
				return result;

			// Process channels must sit at fixed orders K 0, C 1, M 2, Y 3; spot channels that are
			// not multi-ICC must lie below 0 or above 3, and any other channel type is not checked
			// here.
			foreach (IChannel ch in image.Channels)
			{
				if (ch.ColorDefinition.ChannelColor == ChannelType.Multicolour && !ch.IsMultiICC)
				{
					if (ch.ColorDefinition.PrintOrder < 0)
					{
						negativeOrders.Add(ch.ColorDefinition.PrintOrder);
						continue;
					}
					else if (ch.ColorDefinition.PrintOrder > 3)
					{
						orders.Add(ch.ColorDefinition.PrintOrder);
						continue;
					}
					else
					{
						result = false;
						break;
					}
				}

				if (ch.ColorDefinition.ChannelColor == ChannelType.Black)
				{
					if (ch.ColorDefinition.PrintOrder != 0)
					{
						result = false;
						break;
					}

					// Records the order of the first process channel found; it is only used to
					// tell whether the image has any process channel at all.
					if (m == -1)
					{
						m = ch.ColorDefinition.PrintOrder;
					}
				}
				else if (ch.ColorDefinition.ChannelColor == ChannelType.Cyan)
				{
					if (ch.ColorDefinition.PrintOrder != 1)
					{
						result = false;
						break;
					}

					if (m == -1)
					{
						m = ch.ColorDefinition.PrintOrder;
					}
				}
				else if (ch.ColorDefinition.ChannelColor == ChannelType.Magenta)
				{
					if (ch.ColorDefinition.PrintOrder != 2)
					{
						result = false;
						break;
					}

					if (m == -1)
					{
						m = ch.ColorDefinition.PrintOrder;
					}
				}
				else if (ch.ColorDefinition.ChannelColor == ChannelType.Yellow)
				{
					if (ch.ColorDefinition.PrintOrder != 3)
					{
						result = false;
						break;
					}

					if (m == -1)
					{
						m = ch.ColorDefinition.PrintOrder;
					}
				}
			}

			if (result)
			{
				// Spot channels placed before the process colours are only valid if at least one
				// process channel exists.
				if (m == -1 && negativeOrders.Count > 0)
				{
					result = false;
				}

				if (result && negativeOrders.Count > 0)
				{
					negativeOrders.Sort();

					// The negative orders must be exactly -1 to -n: with -1, -2 the smallest is -2
					// and equals -count, while -1, -3 gives -3 against -2 and fails.
					if (negativeOrders[0] != -negativeOrders.Count)
					{
						result = false;
					}
				}

				if (result && orders.Count > 0)
				{
					orders.Sort();

					// Orders above 3 must run without gaps from 4: orders 4, 5, 6 give 6 equals 3
					// + 3 and pass, while 4, 5, 7 give 7 against 6 and fail.
					if (orders[orders.Count - 1] != orders.Count + 3)
					{
						result = false;
					}
				}
			}

			return result;
		}
		
		private static void UpdatePrintOrder(ImageDef image)
		{
			// Starts from the highest print order among all non-spot channels, so spots are always
			// placed after every process channel.
			int maxProcessChannelPrintOrder = 0;

			foreach (IChannel ch in image.Channels)
			{
				if (ch.ColorDefinition.ChannelColor != ChannelType.Multicolour)
				{
					maxProcessChannelPrintOrder = Math.Max(maxProcessChannelPrintOrder, ch.ColorDefinition.PrintOrder);
				}
			}

			// Renumbering starts at 4 unless a non-spot channel already uses 4 or more: K0 C1 M2
			// Y3 with two spots gives them 4 and 5, and a non-spot channel at 6 would give them 7
			// and 8.
			if (maxProcessChannelPrintOrder < 4)
				maxProcessChannelPrintOrder = 4;
			else
				maxProcessChannelPrintOrder++;

			foreach (IChannel ch in image.Channels)
			{
				// Every multicolour channel is renumbered in channel list order, including
				// multi-ICC ones and those with negative orders, which become positive.
				if (ch.ColorDefinition.ChannelColor == ChannelType.Multicolour)
				{
					ch.ColorDefinition.PrintOrder = maxProcessChannelPrintOrder;
					maxProcessChannelPrintOrder++;
				}
			}
		}

		/// <summary>
		/// Not required here so nothing to do.
		/// </summary>
		public IQuarorioResult VisitStrip(Strip strip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Not required here so nothing to do.
		/// </summary>
		public IQuarorioResult VisitLabel(Label label)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
		{
			// Child results are ignored; the root always reports success.
			foreach (IJobElement ji in jobRoot.ChildsList)
			{
				VisitChildPattern.VisitChild(this, ji);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
		{
			Trace(TraceLevels.Verbose, ".VisitJobStrip()");

			// Only proof job strips receive a color process; other job strips are left as they
			// are.
			if (StripType.ProofStrip == jobStrip.TypeOfStrip)
			{
				IWorkflow currentWorkflow = null;
				// find unprocessed job proof strip
				foreach (KeyValuePair<Guid, IWorkflow> pair in _workflowsConstraintsInJobCollection)
				{
					if (!_jobProofStripProcessedWorkflowsCollection.Contains(pair.Key))
					{
						currentWorkflow = pair.Value;
						_jobProofStripProcessedWorkflowsCollection.Add(pair.Key);
						break;
					}
				}

				// When there are more proof strips than collected workflows, the extra strips keep
				// their current color process.
				if(currentWorkflow == null)
				{
					Trace(TraceLevels.Error, "Internal Message: To much job strips in Workflow job");
					return QuarorioResultFactory.GetSuccess();
				}

				// Uses the workflow's color process for the job's printer, the same source
				// VisitImage copies onto images.
				jobStrip.ColorProcess = new ColorProcessStandard(currentWorkflow.WFPrinterSettings[_printerID].RelatedColorProcess);
				IMXN mxn = jobStrip.ColorProcess.UsedProfile as IMXN;
				// An MXN profile gets the printer ICC read straight from the job's color process,
				// even when it is empty, unlike the field used in VisitImage.
				if (mxn != null)
					mxn.OutputProfile = _job.ColorProcess.PrinterICC;
			}
			return QuarorioResultFactory.GetSuccess();
		}
	}
}
