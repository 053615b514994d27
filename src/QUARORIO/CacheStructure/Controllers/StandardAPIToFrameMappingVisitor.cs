/*
 * Applies process-definition data from each image's source description to the job being visited
 * and to that image. A process identifier is prefixed onto label text, the job name and priority
 * are written to the job and the database, and color management data chooses a standard or custom
 * proof profile and then rebuilds the channel print order. Start hands the element to
 * VisitChildPattern, and VisitFrame keeps the frame in _currentFrame while its children are
 * visited. The label, strip-filtering and validation helpers all search from that field, so they
 * only have a frame to work on during a frame visit. Setting a job name, a priority, color
 * management or a proof-file print order marks the job type as dynamic. Create is the only way to
 * build an instance and returns null if construction throws.
 */
namespace QUARORIO.CacheStructure.Controllers
{
    using File = System.IO.File;
    using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
	using QUARORIO.BasicTypes.Types;
	using QUARORIO.Caching;
	using QUARORIO.Caching.Controllers;
	using QUARORIO.Caching.Interfaces;
	using QUARORIO.Caching.JobElements;
	using QUARORIO.CacheStructure.Controllers.Channels;
	using QUARORIO.CacheStructure.Image.Channel;
	using QUARORIO.CP.Standard;
	using QUARORIO.CP.Validation;
	using QUARORIO.CP.Validation.Interfaces;
	using QUARORIO.CPInterop;
	using QUARORIO.CPTypes;
	using QUARORIO.CPTypes.Classes;
	using QUARORIO.CPTypes.Classes.JobTicket;
	using QUARORIO.CPTypes.ColorProcessing;
	using QUARORIO.CPTypes.QuarorioResult;
	using QUARORIO.CPTypes.Helpers;
	using static QUARORIO.CPTypes.Image.ChannelOrder;
	using QUARORIO.CPTypes.ProductInfo;
	using QUARORIO.CPTypes.System;
	using QUARORIO.CPTypes.Types;
	using QUARORIO.Db;
	using QUARORIO.Localized.Resources.Properties;
	using QUARORIO.Types;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using Logging = global::BasicTools.Logging;

	public class StandardAPIToFrameMappingVisitor :
		global::BasicTools.TraceBase<StandardAPIToFrameMappingVisitor>, //base generic typed trace
		IVisitorLauncher<IJobElement>,                  //Export interface
		IVisitor                                       //working interface
	{

		#region fields
		/// <summary>
		/// Values compared with colorProcess.ProofType and stdDetail.ProofStyle. Dot (0) goes with
		/// multiplexed RIP output and antialiasing off, contone (1) with contone RIP output.
		/// </summary>
		const int ProofTypeDot = 0;
		const int ProofTypeContone = 1;

		/// <summary>
		/// Non-null only while VisitFrame walks its children; label mapping and strip filtering and
		/// validation search the job tree from here.
		/// </summary>
		IFrame _currentFrame;
		IInterop _interop;
		IStripPool _stripPool;
		IUnitPool _unitPool;
		IPaperPool _paperPool;
		IPrinterPool _printerPool;
		IStandardPool _standardPool;
		IMeasurementDevicePool _devPool;
		IJob _job;
		IWorkflow _workflow;
		IProductInfo _productInfo;
		IDbCommon _dbCommon;
		ICaliContainerPool _caliPool;
		#endregion

		#region initialization
		/// <summary>
		/// Private, so instances come only from Create. Every pool, the product info and the
		/// database accessor are read from wfEnv up front, so a missing part of wfEnv throws here
		/// and Create turns that into null.
		/// </summary>
		StandardAPIToFrameMappingVisitor(IJob job, IWorkflow workflow, IWorkflowSystem wfEnv, IInterop interop)
		{
			_job = job;
			_workflow = workflow;
			_dbCommon = wfEnv.SystemDB.DBCommon;
			_stripPool = wfEnv.WorkflowPools.StripPool;
			_devPool = wfEnv.WorkflowPools.MeasurementDevicePool;
			_unitPool = wfEnv.WorkflowPools.Units;
			_paperPool = wfEnv.WorkflowPools.PaperPool;
			_printerPool = wfEnv.WorkflowPools.PrinterPool;
			_standardPool = wfEnv.WorkflowPools.StdPool;
			_interop = interop;
			_productInfo = wfEnv.ProductInfo;
			_caliPool = wfEnv.WorkflowPools.CaliContainers;
		}
		#endregion

		#region interface: IVisitorLauncher<IJobElement>
		/// <summary>
		/// Starts the sequential visitors starting with 'jobElement' 'Start' function
		/// </summary>
		/// <param name="jobElement"></param>
		/// <returns></returns>
		public IQuarorioResult Start(IJobElement jobElement)
		{
			// Any exception from the visit chain becomes an error result, so callers get a result
			// and never an exception.
			try
			{
				Trace(Logging.TraceLevels.Verbose, "Start()");
				return VisitChildPattern.VisitChild(this, jobElement);
			}
			catch (Exception ex)
			{
				Trace(ex, "Start");
				return QuarorioResultFactory.GetErrorFromException(ex);
			}
		}
		#endregion

		#region interface: IVisitor
		public IQuarorioResult VisitFrame(Frame frame)
		{
			Trace(Logging.TraceLevels.Verbose, ".VisitFrame()");
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();
			// Stored before the children are visited because the image helpers below read the
			// current frame, not a parameter.
			_currentFrame = frame;

			// Each child's result is nested, and a failing child does not stop the remaining
			// children from being visited.
			foreach (IJobElement child in frame.ChildsList)
			{
				result.NestedResults.Add(VisitChildPattern.VisitChild(this, child));
			}
			// Cleared so that a later visit outside a frame cannot act on a stale frame.
			_currentFrame = null;
			return QuarorioResultFactory.CorrectResult(result);
		}

		public IQuarorioResult VisitImage(ImageDef image)
		{
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();
			// An image without a process definition is left untouched and counts as success.
			if (image.SourceImageDescription == null || image.SourceImageDescription.ProcessDefinition == null)
			{
				return result;
			}
			ProcessDefinition processDefinition = image.SourceImageDescription.ProcessDefinition;

			// The identifier is mapped even when there is no job, since it only changes label text
			// under the current frame.
			if (!String.IsNullOrEmpty(processDefinition.Identifier))
			{
				MapStandardAPIImageIdentifier(processDefinition.Identifier);
			}

			if (_job != null)
			{
				// Color management takes precedence over a print order set in the proof file. In
				// that branch SetCompleteChannelOrder is reached through
				// MapStandardAPIProofStandard with channel-mapping-rule adjustment switched on.
				// Without workflow, interop or standard pool, both branches are skipped.
				if (_workflow != null && _interop != null && _standardPool != null)
				{
					if (processDefinition.ColorManagement != null)
					{
						result = MapStandardAPIProofStandard(image);
						_job.JobType = JobType.JodType_Dyn;
					}
					else if (image.SourceImageDescription.ProcessDefinition.IsPrintOrderSetInProofFile)
					{
						SetCompleteChannelOrder(image);
						_job.JobType = JobType.JodType_Dyn;
					}
				}
				if (!String.IsNullOrWhiteSpace(processDefinition.JobName))
				{
					MapStandardAPIJobName(processDefinition.JobName);
					_job.JobType = JobType.JodType_Dyn;
				}
				// Zero means no priority was given; any other value is clamped to 1..10 before
				// storing.
				if (processDefinition.JobPriority != 0)
				{
					MapStandardAPIJobPriority(processDefinition.JobPriority);
					_job.JobType = JobType.JodType_Dyn;
				}
				
			}
			return result;
		}

		public IQuarorioResult VisitLabel(Label label)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
		{
			// Reached only if a job root is visited through this visitor; it is reported as an
			// error result, not thrown.
			return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No jobroot visitor"));
		}

		public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitStrip(Strip strip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJob(Job job)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion


		#region external creator 'Create'
		/// <summary>
		/// Construction failures are traced only when the general trace switch is at Info level,
		/// and the caller receives null.
		/// </summary>
		internal static IVisitorLauncher<IJobElement> Create(IJob job, IWorkflow workflow, IWorkflowSystem wfEnv, IInterop interop)
		{
			try
			{
				return new StandardAPIToFrameMappingVisitor(job, workflow, wfEnv, interop);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLineIf(Caching.Globals.CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message);
				return null;
			}
		}
		#endregion

		#region personality
		//private
		#region Map Standard API processDefinition
		private void MapStandardAPIImageIdentifier(string identifier)
		{
			// Only the first label found under the current frame is changed. Every single-string
			// element in it is enabled and gets the formatted prefix inserted at the start. The
			// Contains check keeps repeated visits from stacking the prefix, though text that
			// already holds the prefix anywhere is also left as is.
			IList<ILabel> labels = JobTreeFilter<ILabel>.FilterJobTree(_currentFrame as IJobElement);
			if (labels.Count > 0)
			{
				foreach (ILabelElement labelElement in labels[0].LabelElement)
				{
					if (labelElement.ContentType == LabelContentType.Content_singlestring)
					{
						labelElement.Enabled = true;
						string prefix = string.Format(Resources.ImageLabel_PrefixWithProcessIdentifier, identifier);
						if (!labelElement.Text.Contains(prefix))
						{
							labelElement.Text = labelElement.Text.Insert(0, prefix);
						}
					}
				}
			}
		}

		private void MapStandardAPIJobName(string jobName)
		{
			// Kept in two places: on the in-memory job and, by job ID, in the database.
			_job.Name = jobName;
			_dbCommon.SetJobName(_job.ID, jobName);
		}

		private void MapStandardAPIJobPriority(int jobPriority)
		{
			// Example: 15 is stored as 10 and -3 as 1; values 1..10 pass through unchanged.
			if (jobPriority < 1)
			{
				jobPriority = 1;
			}
			else if (jobPriority > 10)
			{
				jobPriority = 10;
			}
			_job.Priority = jobPriority;
			_dbCommon.SetJobPriority(_job.ID, jobPriority);
		}

		private IQuarorioResult MapStandardAPIProofStandard(IImage image)
		{
			var result = QuarorioResultFactory.GetSuccess();

			var colorManagement = image.SourceImageDescription.ProcessDefinition.ColorManagement;
			// Only the top image's outcome decides whether strips are validated. Nested ImageDef
			// children get the same profile without the standard version, and their outcomes are
			// not used.
			var success = SetNewProofProfile(image, colorManagement.ProfileName, colorManagement.StandardId, colorManagement.StandardName, image.SourceImageDescription.ProcessDefinition.ColorManagement.StandardVersion);
			foreach (IJobElement walker in ((ImageDef)image).ChildsList)
			{
				if (walker is ImageDef)
				{
					SetNewProofProfile(walker as IImage, colorManagement.ProfileName, colorManagement.StandardId, colorManagement.StandardName);
				}
			}

			if (success)
			{
				// Validation runs only when the profile was applied and the current frame has at
				// least one enabled strip.
				var enabledStrips = JobTreeFilter<IStrip>.FilterJobTree(_currentFrame, p => p.Enable);
				if (enabledStrips.Count > 0)
				{
					//Validate strip add-ons immediately
					result.NestedResults.Add(ValidateStrip());

					// ValidateStrip disables at most one strip per call, the first with an
					// error-rank message, and this call validates the frame again after that
					// change.
					result.NestedResults.Add(ValidateStrip());
				}
			}
			// Runs whether or not the profile was applied; true lets a channel mapping rule
			// reposition non-profiled channels afterwards.
			SetCompleteChannelOrder(image, true);
			return QuarorioResultFactory.CorrectResult(result);
		}

		private void SetCompleteChannelOrder(IImage image, bool adaptNonProfiledChannelsPrintOrder = false)
		{
			// The printer ICC of the job's color process is passed to MultiIccChannelsModifier as
			// the RGB device.
			string rgbDevice = _job.ColorProcess.PrinterICC;
			ChannelMappingProvider channelMappingProvider = ChannelMappingProvider.Create(_dbCommon, _workflow, image.SourceImageDescription.ProcessDefinition);
			MultiIccChannelsModifier.ModifyImageChannels(image, channelMappingProvider, _interop, rgbDevice);

			// When the current print orders break the rules in CheckPrintOrders, spots are
			// renumbered after the process colors. The proof-ticket order below is then applied on
			// top of that.
			if (!CheckPrintOrders(image))
			{
				UpdatePrintOrder(image);
			}

			if (image.SourceImageDescription.ProcessDefinition.IsPrintOrderSetInProofFile)
			{
				SetPrintOrderFromProofTicket(image);
			}

			//update columns colors and color names
			IEnumerator<IChannel> channelEnumerator = image.Channels.GetEnumerator();
			// Reset plus one MoveNext positions the enumerator on the first channel. The file
			// infos are then paired with channels by position.
			channelEnumerator.Reset();
			channelEnumerator.MoveNext();
			foreach (IFileInfo fileInfo in image.SourceImageDescription.FileInfoList)
			{
				// Stops once the enumerator's Current is null; later file infos keep their values.
				if (channelEnumerator.Current == null)
				{
					break;
				}
				// A different channel type copies both the type and the color name from the
				// channel. When the types match, only spot entries have their name refreshed.
				if (fileInfo.ChannelType != channelEnumerator.Current.ColorDefinition.ChannelColor)
				{
					fileInfo.ChannelType = channelEnumerator.Current.ColorDefinition.ChannelColor;
					fileInfo.ColorName = channelEnumerator.Current.ColorDefinition.ColorName;
				}
				else if (fileInfo.ChannelType == ChannelType.Channeltype_Spot)
				{
					if (fileInfo.ColorName != channelEnumerator.Current.ColorDefinition.ColorName)
					{
						fileInfo.ColorName =
							channelEnumerator.Current.ColorDefinition.ColorName;
					}
				}

				channelEnumerator.MoveNext();
			}

			// Only the color-management path passes true, and only a process definition with a
			// mapping rule is adjusted.
			if (image.SourceImageDescription.ProcessDefinition.ChannelMappingRule != null
				&& adaptNonProfiledChannelsPrintOrder)
			{
				ModifyPrintOrderAfterProfileBlockByChannelMappingRule(image, image.SourceImageDescription.ProcessDefinition.ChannelMappingRule);
			}
		}

		/// <summary>
		/// Moves rule-selected channels into a block that starts after the highest print order
		/// among "Multi ICC: " channels, which is taken as at least 3. Unmatched channels above
		/// that point are shifted up by the number of moved channels. Example: with no Multi ICC
		/// channels the block starts at 4, and a rule with position 2 relative to the profile gives
		/// 4 + 2 - 1 = 5.
		/// </summary>
		private void ModifyPrintOrderAfterProfileBlockByChannelMappingRule(IImage image, ChannelMappingRuleEntity channelMappingRuleEntity)
		{
			// find block before --> Multi-ICC
			int blockBeforePrintOrder = -1;
			foreach (IChannel channel in image.Channels)
			{
				if (channel.ColorDefinition != null)
				{
					// spot semi works like multi ICC! --> Multi-ICC block
					if (channel.ChannelName.Contains("Multi ICC: "))
					{
						blockBeforePrintOrder = channel.ColorDefinition.PrintOrder > blockBeforePrintOrder ? channel.ColorDefinition.PrintOrder : blockBeforePrintOrder;
					}
				}
			}
			if (-1 == blockBeforePrintOrder || 3 > blockBeforePrintOrder)
			{
				// set min block size
				blockBeforePrintOrder = 3;
			}

			int blockPrintOrder = blockBeforePrintOrder + 1;
			Dictionary<string, KeyValuePair<int, int>> newIccChannels = new Dictionary<string, KeyValuePair<int, int>>();
			int maxNonIccChannelInside = -1;
			// Every rule is compared with every channel, case-insensitively by name. Rules whose
			// position equals the context's invalid position are skipped.
			foreach (ChannelMappingRuleDetailsEntity rule in channelMappingRuleEntity.RuleMappingDetails)
			{
				foreach (IChannel channel in image.Channels)
				{
					if (channel.ColorDefinition != null)
					{
						string channelName = channel.ChannelName;
						ChannelType color = channel.ColorDefinition.ChannelColor;
						if (string.Equals(channelName, rule.InputChannelName, StringComparison.InvariantCultureIgnoreCase)
							&& rule.Context.ChannelPositionRelativeToProfile != rule.Context.InvalidPosition)
						{
							int newPrintOrder = blockPrintOrder + rule.Context.ChannelPositionRelativeToProfile - 1;
							// Dictionary.Add throws if a second rule matches a channel name
							// already added.
							newIccChannels.Add(channelName, new KeyValuePair<int, int>(channel.ColorDefinition.PrintOrder, newPrintOrder));
							maxNonIccChannelInside = newPrintOrder > maxNonIccChannelInside ? newPrintOrder : maxNonIccChannelInside;
						}
					}
				}
			}
			// No matched channel means no print order is changed.
			if (0 == newIccChannels.Count)
			{
				return;
			}

			foreach (IChannel channel in image.Channels)
			{
				bool foundInArray = false;
				foreach (KeyValuePair<string, KeyValuePair<int, int>> newIccChannel in newIccChannels)
				{
					string channelName = channel.ChannelName;
					ChannelType color = channel.ColorDefinition.ChannelColor;
					if (string.Equals(channelName, newIccChannel.Key, StringComparison.InvariantCultureIgnoreCase))
					{
						channel.ColorDefinition.PrintOrder = newIccChannel.Value.Value;
						foundInArray = true;
						break;
					}
				}
				// Example: with block start 3 and one moved channel, an unmatched channel at print
				// order 4 becomes 5, while channels at 3 or below keep their order.
				if (!foundInArray && channel.ColorDefinition.PrintOrder > blockBeforePrintOrder)
				{
					// align to block
					channel.ColorDefinition.PrintOrder = channel.ColorDefinition.PrintOrder + newIccChannels.Count;
				}
			}
		}

		/// <summary>
		/// Runs the image add-ons validator on the current frame and returns its error unchanged if
		/// validation itself fails. Only messages about Strip items are considered. The first
		/// error-rank message disables its strip, both Enable and UserEnabledStrip, and every
		/// warning-rank message becomes a nested custom warning on a success result.
		/// </summary>
		private IQuarorioResult ValidateStrip()
		{
			ImageAddOnsValidator imageAddOnsValidator = ImageAddOnsValidator.Create(_job, _stripPool, _paperPool, _printerPool, _standardPool, _devPool, _productInfo);

			IList<IValidatorResult<IJobElement>> validatorResults = new List<IValidatorResult<IJobElement>>();
			IQuarorioResult result = imageAddOnsValidator.Validate(_currentFrame, ref validatorResults);
			if (result.IsError)
			{
				return result;
			}

			List<IValidatorResult<IJobElement>> list = new List<IValidatorResult<IJobElement>>(validatorResults);

			var errors = new List<QUARORIO.UIErrorUpdater.IError<IJobElement>>();
			list.ForEach(r => errors.AddRange(r.errors));

			errors = errors.FindAll(e => e.Item is Strip);

			IQuarorioResult success = QuarorioResultFactory.GetSuccess();

			var firstError = errors.Find(e => e.Rank == QUARORIO.UIErrorUpdater.MsgRank.Error);
			if (firstError != null)
			{
				Strip failingStrip = (Strip)firstError.Item;
				failingStrip.Enable = false;
				failingStrip.UserEnabledStrip = false;
			}

			errors.FindAll(e => e.Rank == QUARORIO.UIErrorUpdater.MsgRank.Warning)
				.ConvertAll(e => QuarorioResultFactory.GetCustomWarning(e.Description))
				.ForEach(r => success.NestedResults.Add(r));

			return QuarorioResultFactory.CorrectResult(success);
		}

		/// <summary>
		/// Places spot channels after the highest non-spot print order, with spots starting at 4 at
		/// the lowest. Spots are numbered in channel order. Example: CMYK at 0..3 gives spots 4, 5,
		/// ...; a non-spot maximum of 5 gives spots 6, 7, ...
		/// </summary>
		private void UpdatePrintOrder(IImage image)
		{
			//find max
			int maxPrintOrder = 0;
			foreach (IChannel channel in image.Channels)
			{
				if (channel.ColorDefinition.ChannelColor != ChannelType.Channeltype_Spot)
				{
					maxPrintOrder = Math.Max(maxPrintOrder, channel.ColorDefinition.PrintOrder);
				}
			}

			//move to min 4
			if (maxPrintOrder < 4)
			{
				maxPrintOrder = 4;
			}
			//max + 1
			else
			{
				++maxPrintOrder;
			}

			//update spots
			foreach (IChannel channel in image.Channels)
			{
				if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Spot)
				{
					channel.ColorDefinition.PrintOrder = maxPrintOrder;
					++maxPrintOrder;
				}
			}
		}

		private void SetPrintOrderFromProofTicket(IImage image)
		{
			// When the process channels are not in the expected sequence, no reordering happens
			// and the creation method is left unchanged.
			if (!IsReorderPossible(image))
			{
				return;
			}

			// The image's channel list order is taken as the proof ticket order; each channel's
			// index there is its target rank.
			int indexInProofTicket = 0;
			foreach (IChannel channel in image.Channels)
			{
				/* Increase print order by one
                /* if channel does not have the right 
                /* position in sorted list
                /*  */
				MoveUpIfNeeded(image, channel, indexInProofTicket);
				indexInProofTicket++;
			}
			// Recorded only after a reorder pass has run.
			image.LastChannelOrderCreationMethod = QUARORIO.CPTypes.Image.ChannelOrder.Method.ProofTicket;
		}

		/// <summary>
		/// For profiles other than MxN, process colors must have print orders equal to a counter.
		/// The counter starts at 0 at the first black channel and rises by one for every channel
		/// after it, spots included. Example: K, C, M, Y listed with orders 0, 1, 2, 3 passes; K,
		/// Spot, C needs cyan at 2; cyan listed before black is compared with -1. MxN profiles
		/// always pass.
		/// </summary>
		private bool IsReorderPossible(IImage image)
		{
			int printorderCmyk = -1;

			if (image.ColorProcess.TypeOfProfile != ProfileType.MxnProfile)
			{
				foreach (IChannel channel in image.Channels)
				{
					if ((channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Cyan ||
						channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Black ||
						channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Magenta ||
						channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Yellow))
					{
						if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Black && printorderCmyk < 0)
						{
							printorderCmyk = 0;
						}

						if (channel.ColorDefinition.PrintOrder != printorderCmyk)
						{
							return false;
						}
					}

					if (printorderCmyk >= 0)
					{
						printorderCmyk++;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Recursion ends when the channel's rank among channels sorted by print order equals its
		/// ticket index, or when it ranks first while the ticket index is not zero. Each pass asks
		/// ChannelsReorderVisitor for one Up move.
		/// </summary>
		private void MoveUpIfNeeded(IImage image, IChannel channel, int indexInProofTicket)
		{
			if (DoesChannelHaveCorrectPrintOrder(image, channel, indexInProofTicket))
			{
				return;
			}
			if (!ValidateOrderFromTicket(image, channel, indexInProofTicket))
			{
				return;
			}
			ChannelsReorderVisitor.CreateImageVisitor(
					new List<IChannel> { channel },
					PrintOrderChangeRequest.Up)
			.Start(image);
			//recursive check
			MoveUpIfNeeded(image, channel, indexInProofTicket);
		}

		private bool ValidateOrderFromTicket(IImage image, IChannel channel, int indexInProofTicket)
		{
			// OrderBy is stable, so channels with equal print orders keep their list order when
			// ranked.
			if (image.Channels.OrderBy(x => x.ColorDefinition.PrintOrder).ToList().IndexOf(channel) == 0 && indexInProofTicket != 0)
			{
				return false;
			}
			return true;
		}

		private bool DoesChannelHaveCorrectPrintOrder(IImage image, IChannel channel, int indexInProofTicket)
		{
			if (image.Channels.OrderBy(x => x.ColorDefinition.PrintOrder).ToList().IndexOf(channel) == indexInProofTicket)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Passes only when every print order is distinct, K, C, M and Y sit at 0, 1, 2 and 3, and
		/// each non-multi-ICC spot is negative or above 3. Negative spots must fill exactly -n..-1
		/// and need a multi-ICC spot or a process color present. Spots above 3 must fill exactly
		/// 4..3+n. Multi-ICC spots are not range-checked.
		/// </summary>
		private bool CheckPrintOrders(IImage image)
		{
			bool isCheckPassed = true;
			List<int> printOrders = new List<int>();
			List<int> multiIccPrintOrdersNegative = new List<int>();
			List<int> multiIccPrintOrdersPositive = new List<int>();
			int minMultiIccPrintOrder = -1;
			foreach (IChannel channel in image.Channels)
			{
				if (!printOrders.Contains(channel.ColorDefinition.PrintOrder))
				{
					printOrders.Add(channel.ColorDefinition.PrintOrder);
				}
				else
				{
					isCheckPassed = false;
					break;
				}

				if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Spot)
				{
					if (channel.IsMultiICC)
					{
						if (-1 == minMultiIccPrintOrder)
						{
							minMultiIccPrintOrder = channel.ColorDefinition.PrintOrder;
						}
						else
						{
							minMultiIccPrintOrder = Math.Min(minMultiIccPrintOrder, channel.ColorDefinition.PrintOrder);
						}
					}
					else
					{
						if (channel.ColorDefinition.PrintOrder < 0)
						{
							multiIccPrintOrdersNegative.Add(channel.ColorDefinition.PrintOrder);
						}
						else if (channel.ColorDefinition.PrintOrder > 3)
						{
							multiIccPrintOrdersPositive.Add(channel.ColorDefinition.PrintOrder);
						}
						else
						{
							isCheckPassed = false;
							break;
						}
					}
				}
				else if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Black)
				{
					if (channel.ColorDefinition.PrintOrder != 0)
					{
						isCheckPassed = false;
						break;
					}

					if (-1 == minMultiIccPrintOrder)
					{
						minMultiIccPrintOrder = channel.ColorDefinition.PrintOrder;
					}
				}
				else if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Cyan)
				{
					if (channel.ColorDefinition.PrintOrder != 1)
					{
						isCheckPassed = false;
						break;
					}

					if (-1 == minMultiIccPrintOrder)
					{
						minMultiIccPrintOrder = channel.ColorDefinition.PrintOrder;
					}
				}
				else if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Magenta)
				{
					if (channel.ColorDefinition.PrintOrder != 2)
					{
						isCheckPassed = false;
						break;
					}

					if (-1 == minMultiIccPrintOrder)
					{

						minMultiIccPrintOrder = channel.ColorDefinition.PrintOrder;
					}
				}
				else if (channel.ColorDefinition.ChannelColor == ChannelType.Channeltype_Yellow)
				{
					if (channel.ColorDefinition.PrintOrder != 3)
					{
						isCheckPassed = false;
						break;
					}

					if (-1 == minMultiIccPrintOrder)
					{
						minMultiIccPrintOrder = channel.ColorDefinition.PrintOrder;
					}
				}
			}

			if (isCheckPassed)
			{
				if (-1 == minMultiIccPrintOrder && multiIccPrintOrdersNegative.Count > 0)
				{
					isCheckPassed = false;
				}

				if (isCheckPassed && multiIccPrintOrdersNegative.Count > 0)
				{
					multiIccPrintOrdersNegative.Sort();
					// Distinct values whose smallest is -count must be exactly -count..-1.
					// Example: -2, -1 passes; -3, -1 fails.
					if (multiIccPrintOrdersNegative[0] != -multiIccPrintOrdersNegative.Count)
					{
						isCheckPassed = false;
					}
				}
				if (isCheckPassed && multiIccPrintOrdersPositive.Count > 0)
				{
					multiIccPrintOrdersPositive.Sort();
					// Example: spots at 4 and 5 pass (max 5 = 3 + 2); spots at 4 and 6 fail.
					if (multiIccPrintOrdersPositive[multiIccPrintOrdersPositive.Count - 1] != 3 + multiIccPrintOrdersPositive.Count)
					{
						isCheckPassed = false;
					}
				}
			}
			return isCheckPassed;
		}

		private bool SetNewProofProfile(IImage image, string proofProfile, Guid proofStandardId, string standardName, string version = "")
		{
			// An empty standard ID selects the custom-profile path, which always reports success.
			if (proofStandardId == Guid.Empty)
			{
				SetNewCustomProofProfile(image, proofProfile, standardName);
				return true;
			}
			return SetNewStandardProofProfile(image, proofProfile, proofStandardId, standardName, version);
		}

		/// <summary>
		/// Marks the color process as custom. A relative profile path that does not exist from the
		/// working directory is resolved against the image file's folder, and
		/// ColorManagement.ProfileName is updated if it held the same text. The profile is then
		/// classified by its info as MxN, plain ICC or Mx. When no info comes back, the proof type
		/// is taken from the workflow, and with no OutParams nothing further changes.
		/// </summary>
		private void SetNewCustomProofProfile(IImage image, string proofProfile, string standardName)
		{
			IColorProcessStandard colorProcess = image.ColorProcess;
			colorProcess.StandardDetailID = Guid.Empty;
			colorProcess.StandardName = Resources.Custom;

			if (!string.IsNullOrEmpty(proofProfile))
			{
				if (proofProfile.StartsWith(".\\") || proofProfile.StartsWith("..\\"))
				{
					if (!File.Exists(proofProfile))
					{
						string Path;
						Path = System.IO.Path.GetDirectoryName(image.FilePathName);
						Path = System.IO.Path.Combine(Path, proofProfile);
						if (image.SourceImageDescription.ProcessDefinition.ColorManagement.ProfileName == proofProfile)
						{
							image.SourceImageDescription.ProcessDefinition.ColorManagement.ProfileName = Path;
						}
						proofProfile = Path;
					}
				}
			}

			ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
			profileInfo.GetProfileInfo(proofProfile);
			if (profileInfo.OutParams != null)
			{
				if (profileInfo.OutParams.IccInfo != null)
				{
					// MxN uses dot proof if the profile has the extension flag or the image is
					// already dot, unless dot proof is impossible for this image. Otherwise it is
					// contone.
					if (profileInfo.OutParams.IccInfo.IsMxn)
					{
						colorProcess.TypeOfStandardDefinition = StandardType.Standardtype_Custom;
						colorProcess.TypeOfProfile = ProfileType.MxnProfile;
						IMXN mxn = colorProcess.UsedProfile as IMXN;

						if (profileInfo.OutParams.IccInfo.IsMxdExt
							|| colorProcess.ProofType == ProofTypeDot)
						{
							if (!IsDotProofImpossible(image, _workflow))
							{
								mxn.ContoneProfile = String.Empty;
								mxn.DotProofProfile = proofProfile;
								colorProcess.ProofType = ProofTypeDot;
								image.RipProperties.RipOutputMode = RipOutputMode.Multiplexed;
								image.RipProperties.Antialiasing = false;
							}
							else
							{
								mxn.ContoneProfile = proofProfile;
								mxn.DotProofProfile = String.Empty;
								colorProcess.ProofType = ProofTypeContone;
								image.RipProperties.RipOutputMode = RipOutputMode.Contone;
							}
						}
						else //contone by default
						{
							mxn.ContoneProfile = proofProfile;
							mxn.DotProofProfile = String.Empty;
							colorProcess.ProofType = ProofTypeContone;
							image.RipProperties.RipOutputMode = RipOutputMode.Contone;
						}
					}
					else
					{
						colorProcess.TypeOfProfile = ProfileType.ICCProfile;
						((IICC)colorProcess.UsedProfile).InputProfile = proofProfile;
						colorProcess.ProofType = ProofTypeContone;
						image.RipProperties.RipOutputMode = RipOutputMode.Contone;
					}
					// Only the ICC-info branches, MxN and plain ICC, rebuild the print order here;
					// the Mx branch does not.
					ImageTreeBuilder.UpdatePrintOrder(image, true);
					return;
				}
				if (profileInfo.OutParams.MxInfo != null)
				{
					colorProcess.TypeOfProfile = ProfileType.MxProfile;
					colorProcess.TypeOfStandardDefinition = StandardType.Standardtype_Custom;
					IMX mx = colorProcess.UsedProfile as IMX;

					if (profileInfo.OutParams.MxInfo.IsMx5Ext
						|| colorProcess.ProofType == ProofTypeDot)
					{
						if (!IsDotProofImpossible(image, _workflow))
						{
							mx.ContoneProfile = String.Empty;
							mx.DotProofProfile = proofProfile;
							colorProcess.ProofType = ProofTypeDot;
							image.RipProperties.RipOutputMode = RipOutputMode.Multiplexed;
							image.RipProperties.Antialiasing = false;
						}
						else
						{
							mx.ContoneProfile = proofProfile;
							mx.DotProofProfile = String.Empty;
							colorProcess.ProofType = ProofTypeContone;
							image.RipProperties.RipOutputMode = RipOutputMode.Contone;
						}
					}
					else
					{
						mx.ContoneProfile = proofProfile;
						mx.DotProofProfile = String.Empty;
						colorProcess.ProofType = ProofTypeContone;
						image.RipProperties.RipOutputMode = RipOutputMode.Contone;
					}
					return;
				}
				// Reached when the profile has neither ICC nor Mx info.
				colorProcess.ProofType = _workflow.ColorManagementSettings.ColorProcess.ProofType;
			}
		}

		/// <summary>
		/// Looks up the standard and takes the first enabled detail for the printer's calibration
		/// container and the given version. It returns false when either is missing. Dot proof is
		/// chosen only when the detail's proof style is dot and dot proof is possible, and even
		/// then an image already in contone stays contone if the detail supports it.
		/// </summary>
		private bool SetNewStandardProofProfile(IImage image, string proofProfile, Guid proofStandardId, string standardName, string version = "")
		{
			IWFPrinterProperties workflowProperties = null;

			// Each missing dependency is logged; the method does not return at these checks.
			if (_job == null)
			{
				Logging.Logging.LogException(new InvalidOperationException("SetNewStandardProofProfile: No job"));
			}

			if (_workflow == null)
			{
				Logging.Logging.LogException(new InvalidOperationException("SetNewStandardProofProfile: No workflow"));
			}
			_workflow.WFPrinterSettings.TryGetValue(_job.Printer, out workflowProperties);

			if (workflowProperties == null)
			{
				Logging.Logging.LogException(new InvalidOperationException("SetNewStandardProofProfile: No workflow properties"));
			}

			if (_standardPool == null)
			{
				Logging.Logging.LogException(new InvalidOperationException("SetNewStandardProofProfile: No Standard Pool"));
			}

			Standard standard = _standardPool.GetStandard(proofStandardId);
			if (standard == null)
			{
				Logging.Logging.LogException(new InvalidOperationException("SetNewStandardProofProfile: Standard not found " + proofStandardId.ToString()));
				return false;
			}

			var stdDetail = standard.GetDetailsForCaliContainer(workflowProperties.CalibrationSet.CaliContainerID, version)
							.FirstOrDefault(x => x.ActivationStatus == QUARORIO.CPTypes.ActivationStatus.Enabled);

			if (stdDetail == null)
			{
				return false;
			}

			bool useDotProof = false;

			if (stdDetail.ProofStyle == ProofTypeDot && !IsDotProofImpossible(image, _workflow))
			{
				useDotProof = true;
			}

			if (useDotProof)
			{
				if (image.ColorProcess.ProofType == ProofTypeContone && stdDetail.IsContoneSupported)
				{
					SetContoneColorProcess(image, stdDetail.ID, standardName);
				}
				else
				{
					SetDotProofColorProcess(image, stdDetail.ID, standardName);
				}
			}
			else
			{
				SetContoneColorProcess(image, stdDetail.ID, standardName);
			}
			return true;
		}

		/// <summary>
		/// Updates the first job strip whose color process shares the image's current standard
		/// detail along with the image. The filter must run before the image's StandardDetailID is
		/// overwritten below, or that strip would not be matched.
		/// </summary>
		private void SetContoneColorProcess(IImage image, System.Guid stdDetail, string name)
		{
			IColorProcessStandard colorProcess = image.ColorProcess;

			IList<IJobStrip> helperStrip = JobTreeFilter<IJobStrip>.FilterJobTree(_job, js => js.ColorProcess.StandardDetailID == colorProcess.StandardDetailID);
			if (helperStrip.Count > 0)
			{
				helperStrip[0].ColorProcess.StandardDetailID = stdDetail;
				helperStrip[0].ColorProcess.StandardName = name;
				helperStrip[0].ColorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(this._standardPool, stdDetail);
				helperStrip[0].ColorProcess.ProofType = ProofTypeContone;
			}

			colorProcess.StandardDetailID = stdDetail;
			colorProcess.StandardName = name;
			colorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(this._standardPool, stdDetail);
			colorProcess.ProofType = ProofTypeContone;

			image.RipProperties.RipOutputMode = RipOutputMode.Contone;
		}

		/// <summary>
		/// Dot proof always forces multiplexed RIP output and turns antialiasing off.
		/// </summary>
		private void SetDotProofColorProcess(IImage image, System.Guid stdDetail, string name)
		{
			IColorProcessStandard colorProcess = image.ColorProcess;
			colorProcess.StandardDetailID = stdDetail;
			colorProcess.StandardName = name;
			colorProcess.SetFromStandardDetailWithForceProfilePathsUpdate(_standardPool, stdDetail);
			colorProcess.ProofType = ProofTypeDot;

			image.RipProperties.RipOutputMode = RipOutputMode.Multiplexed;
			image.RipProperties.Antialiasing = false;
		}

		/// <summary>
		/// For RIP candidates, dot proof is possible when every channel has screen info, and
		/// otherwise only when the workflow RIP output is multiplexed. Other images allow dot proof
		/// only with 1 bit per channel.
		/// </summary>
		private bool IsDotProofImpossible(IImage image, IWorkflow relatedWorkflow)
		{
			if (ImageTool.IsRipCandidate(image))
			{
				if (!IsDotProofImpossibleForRipChannelsList(image))
				{
					return false;
				}
				else if (relatedWorkflow.RipSettings.RipOutputMode != RipOutputMode.Multiplexed)
				{
					return true;
				}
			}
			else
			{
				if (image.SourceImageDescription.BitsPerChannel != 1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true before touching anything if any channel lacks screen info. Otherwise it
		/// rebuilds RipChannels from scratch with one entry per channel, taking unit, angle and
		/// frequency from the screen info, at a fixed 600 resolution with elliptical dots.
		/// </summary>
		private bool IsDotProofImpossibleForRipChannelsList(IImage image)
		{
			foreach (IChannel channel in image.Channels)
			{
				if (channel.ScreenInfo == null)
				{
					return true;
				}
			}

			image.RipProperties.RipChannels.Clear();
			foreach (IChannel channel in image.Channels)
			{
				if (channel.ScreenInfo != null)
				{
					var scs = new Caching.JobElements.ScreenSetChannel();
					scs.Unit = channel.ScreenInfo.FreqUnit;
					scs.NominalScreenAngle = channel.ScreenInfo.ScreenAngle;
					scs.NominalScreenFrequency = channel.ScreenInfo.ScreenFreq;
					scs.ChannelName = channel.ChannelName;
					scs.Resolution = 600.0;
					scs.DotForm = QUARORIO.CPTypes.Types.DotForm.Elliptical;
					image.RipProperties.RipChannels.Add(scs);
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		#endregion
		#endregion
	}
}
