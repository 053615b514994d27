/*
 * Works out screen angle, screen frequency and screen type for each channel of a one-bit image and
 * stores them on that channel's ScreenInfo, as a background work item. A caller builds an instance
 * through a constructor or Create. Run hands the instance to the async manager. DoWork counts the
 * channel colours and picks an adaptive whole-image search through interop, a per-channel read of
 * raster parameters from each channel file's header, or GetSingleInfo. EndProcessing then writes
 * results or error state to the database and raises the completion events. Items that belong
 * together share the RelatedItems list, which holds the IDs assigned by the async manager and
 * decides which item raises ProcessingFinishedSuccessfully.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Tools;
using QUARORIO.CPInterop;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTools.Process;
using QUARORIO.Properties;
using QUARORIO.Db;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Localized.Resources;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace QUARORIO.CP.Asynchronous
{
    /// <summary>
    /// The expected order is construction, then Run, then DoWork on the worker, then EndProcessing;
    /// properties such as SaveToDB, Frame and RelatedItems must be set before Run, because only the
    /// worker and completion methods read them.
    /// </summary>
    public class ScreenInfoCalculator : IScreenInfoCalculator, IAsyncItem, IAsyncItemStarter
    {
        ICPSystem _cpSystem;
        private IDbCommon _dbCommon;
        private IDbGUI _dbGUI;
        private IJobTreeAccessor _jobTreeAccessor;
        private ICPSystemDefaults _systemDefaults;
        private ISyncAsyncManager _asyncManager;

        private IInterop _interop;
        private IImage _image;
        private IFrame _frame;
        private IJob _job;

        private Guid _imageID;
        private string _imageTreeXml;
        /// <summary>
        /// Stays 0 until the async manager raises its hash ID event during Run; it is this item's
        /// key in RelatedItems and in IsLastOneBitItem.
        /// </summary>
        private int _itemID;
        /// <summary>
        /// When true, EndProcessing writes the frame, or the job's error state, to the database and
        /// may raise ProcessingFinishedSuccessfully; when false, failures are only traced.
        /// </summary>
        private bool _saveToDB;
        private int _progressPrecentage;
        private string _progressMsg;
        private bool _showMsg;
        /// <summary>
        /// IDs of async items that belong together. A negative entry is a placeholder that
        /// UpdateRelatedItemsForThis replaces with this item's ID, and IsLastOneBitItem treats any
        /// remaining negative entry as an item still pending.
        /// </summary>
        private List<int> _relatedListItems;
        /// <summary>
        /// Set only by Create; it switches DoWork to the DoWorkIntern branch logic.
        /// </summary>
        private bool _useCaseWorkflowJob;
        private SearchMode _processColourSearchMethod = SearchMode.Adaptive;
        /// <summary>
        /// Manual by default, so the raster search skips spot channels unless a caller changes this
        /// mode.
        /// </summary>
        private SearchMode _spotColourSearchMethod = SearchMode.Manual;
        private bool _forcePrint = true;
        /// <summary>
        /// Has no effect on the calculation; it is only handed on to ProcessingFinishedSuccessfully
        /// handlers.
        /// </summary>
        private bool _putOnHold;
        #region Properties
        public Guid ImageID
        {
            get { return _imageID; }
            set { _imageID = value; }
        }
        public IImage Image
        {
            get { return _image; }
            set { _image = value; }
        }
        public IFrame Frame
        {
            get { return _frame; }
            set { _frame = value; }
        }
        public IJob Job
        {
            get { return _job; }
            set { _job = value; }
        }
        public bool ShowMsg
        {
            get { return _showMsg; }
            set { _showMsg = value; }
        }
        [XmlIgnore]
        public string ImageTreeXml
        {
            get { return _imageTreeXml; }
            set { _imageTreeXml = value; }
        }
        public bool SaveToDB
        {
            get { return _saveToDB; }
            set { _saveToDB = value; }
        }
        public int ItemID
        {
            get { return _itemID; }
        }
        public List<int> RelatedItems
        {
            get { return _relatedListItems; }
            set { _relatedListItems = value; }
        }
        public SearchMode ProcessColourSearchMethod { get { return _processColourSearchMethod; } set { _processColourSearchMethod = value; } }
        public SearchMode SpotColourSearchMethod 
        {
            get { return _spotColourSearchMethod; }
            set 
            {
                // Spot channels do not accept Adaptive: setting it stores Threshold instead, so a
                // spot mode of Adaptive reads back as Threshold.
                if (value == SearchMode.Adaptive)
                {
                    _spotColourSearchMethod = SearchMode.Threshold;
                }
                else
                {
                    _spotColourSearchMethod = value;
                }
            } 
        }
        public bool ForcePrint
        {
            get { return _forcePrint; }
            set { _forcePrint = value; }
        }
        public bool PutOnHold
        {
            get { return _putOnHold; }
            set { _putOnHold = value; }
        }
        #endregion

        /// <summary>
        /// Takes every service from cpSystem and leaves _useCaseWorkflowJob false, so DoWork
        /// follows its shorter branch logic; ShowMsg starts true.
        /// </summary>
        public ScreenInfoCalculator(ICPSystem cpSystem, Guid imageID, IImage image, IJob job, string imageTreeXml)
        {
            _job = job;
            _imageID = imageID;
            _itemID = 0;

            _image = image;
            _imageTreeXml = imageTreeXml;

            _cpSystem = cpSystem;
            _interop = cpSystem.Interop;

            _showMsg = true;

            if (cpSystem != null)
            {
                _dbCommon = cpSystem.SystemDB.DBCommon;
                _dbGUI = cpSystem.SystemDB.DBGUI;
                _jobTreeAccessor = cpSystem.JobAccessor;
                _systemDefaults = cpSystem.SystemDefaults;
                _asyncManager = cpSystem.AsyncManager;
            }
        }

        /// <summary>
        /// Leaves the database, job accessor, defaults and async manager null. Create fills them in
        /// afterwards; without them the save path in EndProcessing reports a failed frame write.
        /// </summary>
        public ScreenInfoCalculator(IInterop interop, Guid imageID, IImage image, IJob job, string imageTreeXml)
        {
            _job = job;
            _imageID = imageID;
            _itemID = 0;

            _image = image;
            _imageTreeXml = imageTreeXml;
            _cpSystem = null;

            _interop = interop;

            _showMsg = true;
        }

        /// <summary>
        /// Returns null only when construction itself throws. A failure while refreshing the
        /// spot-colour defaults from the config file is only traced, and the calculator is still
        /// returned with _useCaseWorkflowJob set.
        /// </summary>
        public static ScreenInfoCalculator Create(IDbCommon dbCommon, IDbGUI dbGUI, ISyncAsyncManager asyncManager, IJobTreeAccessor jobTreeAccessor, ICPSystemDefaults systemDefaults, IInterop interop, Guid imageID, IImage image, IJob job, string imageTreeXml)
        {
            ScreenInfoCalculator calculator = null;

            try
            {
                calculator = new ScreenInfoCalculator(interop, imageID, image, job, imageTreeXml);
                calculator._dbCommon = dbCommon;
                calculator._dbGUI = dbGUI;
                calculator._jobTreeAccessor = jobTreeAccessor;
                calculator._systemDefaults = systemDefaults;
                calculator._asyncManager = asyncManager;
                calculator._useCaseWorkflowJob = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(Globals.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message, TraceLevel.Error.ToString());
                return null;
            }

            try
            {
                // The config file is looked up beside the application's startup path;
                // UpdateScreenSetDefaults returns quietly when the file does not exist.
                string cpToolsProcessDllConfigPath = Path.Combine(Application.StartupPath, "CPTools.Process.dll.config");
                UpdateScreenSetDefaults(cpToolsProcessDllConfigPath);
            }
            catch (Exception ex)
            {
				Trace.WriteLineIf(Globals.GeneralTraceSwitch.Level == TraceLevel.Info, ex.Message, TraceLevel.Error.ToString());
			}

            return calculator;

        }

		#region IScreenCalculator Members
		public event AsyncItemsCompletedSuccessfullyDelegate ProcessingFinishedSuccessfully;
		/// <summary>
		/// Raised only from EndProcessing, and only when the result succeeded, SaveToDB is set, the
		/// job is not in error handling and IsLastOneBitItem reports no sibling still running.
		/// </summary>
		private void OnProcessingFinishedSuccessfully()
		{
            if (ProcessingFinishedSuccessfully != null)
            {
                ProcessingFinishedSuccessfully(this,_job,_dbCommon,_putOnHold);
            }
		}

		/// <summary>
		/// Raised at the end of every successful, non-cancelled completion that gets past the
		/// database checks. It carries the image and job IDs, or Guid.Empty for whichever is
		/// missing.
		/// </summary>
		public event ScreenSetReady OnScreenSetReady;

        public IInterop Interop
        {
            get { return _interop; }
            set { _interop = value; }
        }

		#endregion

		#region ISerializable
		public bool CanSerialize
		{
			get
			{
				return false;
			}
		}
		#endregion

        #region IAsyncItem-Members
		/// <summary>
		/// Runs on the worker thread with the DoWorkEventArgs signature and always leaves an
		/// IQuarorioResult in e.Result for EndProcessing to cast.
		/// </summary>
		public void DoWork(object sender, DoWorkEventArgs e)
		{
            if (_useCaseWorkflowJob)
            {
                DoWorkIntern(sender, e);
                return;
            }

			e.Cancel = false;
			if (_image != null)
			{
				if (_image.SourceImageDescription.BitsPerChannel == 1)
				{
                    IJobElement jobElement = _image;
					if (jobElement == null)
					{
						return;
					}

                    // Index 0 counts cyan, 1 magenta, 2 yellow, 3 black and 4 every other channel
                    // type; for example, a CMYK image with one spot channel gives {1,1,1,1,1}.
                    int[] channelTypes = new int[] { 0, 0, 0, 0, 0 };
                    foreach (IChannel ic in jobElement.Channels)
                    {
						switch (ic.ColorDefinition.ChannelColor)
						{
							case ChannelType.Cyan:
								channelTypes[0]++;
								break;
							case ChannelType.Magenta:
								channelTypes[1]++;
								break;
							case ChannelType.Yellow:
								channelTypes[2]++;
								break;
							case ChannelType.Black:
								channelTypes[3]++;
								break;
							default:
								channelTypes[4]++;
								break;
						}
                    }
					{
						IQuarorioResult result = QuarorioResultFactory.GetSuccess();
						// This branch needs exactly one channel of each process colour; two cyan
						// channels, or a missing black, send the image to GetSingleInfo instead.
						if (channelTypes[0] == 1 && channelTypes[1] == 1 && channelTypes[2] == 1 && channelTypes[3] == 1)
						{
							// clean Process Channels => use the Adaptive Search
							result = GetAdaptiveScreenSearch();
                            if (!result.Succeeded)
							{
								// The adaptive search failed, so every channel goes through the
								// raster search with the current search modes.
								result = DoGetParamsWithRasterSearch(true, true);
							}
                            else
                            {
                                // mixed Process plus Spot Colours => use the raster search method for spot colors
                                if (channelTypes[4] > 0)
                                {
									// The adaptive results for the process channels are kept, and
									// only the other channels are searched by raster. These field
									// writes bypass the property setter and stay on the instance
									// after this call.
									_processColourSearchMethod = SearchMode.Manual;
									_spotColourSearchMethod = SearchMode.None;
									result = DoGetParamsWithRasterSearch(false, true);
                                }
                            }
							e.Result = result;
						}
						else
						{
							// all others use the raster search method
							result = GetSingleInfo();
						}

						e.Result = result;
						return;
					}

				}
			}
			// Reached when there is no image or its BitsPerChannel is not 1.
			e.Result = QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Calculation of screeninfo not possible"));

		}

		/// <summary>
		/// Runs when the worker completes. A cancelled run does nothing more, so neither event is
		/// raised.
		/// </summary>
		public void EndProcessing(object sender, RunWorkerCompletedEventArgs e)
		{
            ShowProgress(0, "");

			if (e.Cancelled)
			{
				return;
			}

			// The cast relies on DoWork having stored an IQuarorioResult; a failed result returns
			// below before any event fires.
			IQuarorioResult result = (IQuarorioResult)e.Result;

			if (!result.Succeeded)
			{
				if (_showMsg)
				{
                    if (_saveToDB)
                    {
                        // The job is flagged both on the in-memory object, written through
                        // SaveJob2DB, and through SetJobState with the same user message.
                        _job.State = PrintStatus.JobStatusErrorHandling;
                        SaveJob2DB(result.UserMessage);

                        if (_dbCommon != null)
                        {
                            _dbCommon.SetJobState(_job.ID, (int)PrintStatus.JobStatusErrorHandling, result.UserMessage);
                        }
                    }
                    else
                    {
                        Trace.WriteLineIf(Globals.GeneralTraceSwitch.Level == TraceLevel.Info, result.UserMessage, TraceLevel.Error.ToString());
					}
				}

				return;
			}

			if (_saveToDB)
			{
                // Frame is not set by any constructor, so a caller using SaveToDB must assign it
                // before completion; a missing service or frame ends here without raising either
                // event.
                if (_dbCommon == null || _dbGUI == null || _jobTreeAccessor == null || _systemDefaults == null || _frame == null)
				{
					if (_showMsg)
					{
						if (_saveToDB)
						{
							SaveJob2DB(QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_WriteFrameXmlToDBFailed);
                        }
                        else
                        {
						    MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_WriteFrameXmlToDBFailed);
						}
					}
					return;
				}

				// A failed frame write is reported but does not return. When ShowMsg is set,
				// SaveJob2DB moves the job to error handling, so the check below suppresses
				// ProcessingFinishedSuccessfully, while OnScreenSetReady still fires.
				if (!_dbGUI.WriteFrame(_frame, _job.ID))
				{
					if (_showMsg)
					{
						if (_saveToDB)
						{
							SaveJob2DB(QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_WriteFrameXmlToDBFailed);
                        }
                        else
                        {
						    MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_WriteFrameXmlToDBFailed);
						}
                    }
				}
			}
		    if (_job != null)
		    {
		        if (_job.State != PrintStatus.JobStatusErrorHandling)
		        {
		            if (_saveToDB)
		            {
		                // IsLastOneBitItem also removes this item's ID from RelatedItems, so only
		                // the last calculator for a given job and image raises the event.
		                if (IsLastOneBitItem())
		                {
		                    OnProcessingFinishedSuccessfully();
		                }
		            }
		        }
		    }
		    if (OnScreenSetReady != null)
			{
				Guid imageID = Guid.Empty;
				if (_image != null)
				{
					imageID = _image.ID;
				}

				Guid jobID = Guid.Empty;
				if (_job != null)
				{
					jobID = _job.ID;
				}

				OnScreenSetReady(imageID, jobID);
			}

		}

		/// <summary>
		/// ReportsProgress is constant false, so this returns at once.
		/// </summary>
		public void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (!ReportsProgress)
			{
				return;
			}

			throw new InvalidOperationException();
		}

		public bool ReportsProgress
		{
			get { return false; }
		}

		public bool SupportsCancellation
		{
			get { return true; }
		}

        #endregion

        #region Run Real Time Things
		/// <summary>
		/// Needs an image, a non-empty image tree XML and an async manager; otherwise it returns an
		/// error result without starting anything.
		/// </summary>
		public IQuarorioResult Run(ISyncAsyncManager asyncManager,IDbCommon db)
		{
			if ((Image == null) || (string.IsNullOrEmpty(ImageTreeXml)) || (asyncManager == null))
			{
				IQuarorioResult nullReferenceResult = QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Async starting parameters"));
				return nullReferenceResult;
			}


			// The handler is attached only while ExecuteItem runs, so _itemID is set from the ID
			// the manager raises during that call. Removing a new delegate for the same target and
			// method detaches the one added here.
			asyncManager.OnHashIDCreated += new HashIDCreated(asyncManager_OnHashIDCreated);

            int hashID;
            // The out value is not stored; _itemID comes from the event instead.
            IQuarorioResult startResult= asyncManager.ExecuteItem(this, out hashID);

			asyncManager.OnHashIDCreated -= new HashIDCreated(asyncManager_OnHashIDCreated);

			return startResult;
		}

		/// <summary>
		/// Stores the ID only when this item raised it, but updates RelatedItems for every ID
		/// raised while the handler is attached.
		/// </summary>
		void asyncManager_OnHashIDCreated(int HashID, IAsyncItem creatorItem)
		{
			if (creatorItem == this)
			{
				_itemID = HashID;
			}

			UpdateRelatedItemsForThis();
		}

		/// <summary>
		/// Replaces the first negative placeholder with this item's ID, or appends the ID when none
		/// is left. For example, [12,-1,-1] with ID 40 becomes [12,40,-1], and [12,15] becomes
		/// [12,15,40]; a further call with no placeholder left appends the ID again.
		/// </summary>
		private void UpdateRelatedItemsForThis()
		{
			if (RelatedItems != null)
			{
				bool added = false;
				int remIndex = -1;
				int i = 0;
				foreach (int id in RelatedItems)
				{
					if (id < 0)
					{
						added = true;
						remIndex = i;
						break;
					}

					i++;
				}

				if (added == false)
				{
					RelatedItems.Add((int)_itemID);
				}
				else
				{
					RelatedItems[remIndex] = (int)_itemID;
				}
			}
		}
		#endregion

		#region private helpers

		/// <summary>
		/// handles the things when use case workflow job goes through
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DoWorkIntern(object sender, DoWorkEventArgs e)
		{
			e.Cancel = false;
			// Unlike DoWork, this branch also needs a job.
			if (_job != null && _image != null)
			{
				if (_image.SourceImageDescription.BitsPerChannel == 1)
				{

					IJobElement jobElement = _image;
					if (jobElement == null)
					{
						return;
					}

                    // Same counting as in DoWork: slots 0 to 3 hold cyan, magenta, yellow and
                    // black, and slot 4 holds all other channel types.
                    int[] channelTypes = new int[] { 0, 0, 0, 0, 0 };
                    foreach (IChannel ic in jobElement.Channels)
                    {
						switch (ic.ColorDefinition.ChannelColor)
						{
							case ChannelType.Cyan:
								channelTypes[0]++;
								break;
							case ChannelType.Magenta:
								channelTypes[1]++;
								break;
							case ChannelType.Yellow:
								channelTypes[2]++;
								break;
							case ChannelType.Black:
								channelTypes[3]++;
								break;
							default:
								channelTypes[4]++;
								break;
						}
                    }
					{
						IQuarorioResult result = QuarorioResultFactory.GetSuccess();

						// get the data for all channel, using different ways for process and spot
						
						// clean Process channel => use the Adaptive Search for process channels
						if (channelTypes[0] == 1 && channelTypes[1] == 1 && channelTypes[2] == 1 && channelTypes[3] == 1)
						{
                            // The adaptive search is used only when the process mode is still
                            // Adaptive; any other mode sends only the process channels to the
                            // raster search.
                            if (ProcessColourSearchMethod == SearchMode.Adaptive)
							{
								result = GetAdaptiveScreenSearch();
                            if (!result.Succeeded)
								{
									result = DoGetParamsWithRasterSearch(true, true);
								}
                            else
                            {
                                // mixed Process plus Spot Colours => use the raster search method for spot colors
                                  if (channelTypes[4] > 0)
                                  {
									  // The adaptive values stay on the process channels, because
									  // the first argument is false and the raster search skips
									  // them.
									  result = DoGetParamsWithRasterSearch(false, true);
                                  }
                            }
							}
                            else
                            {
                                result = DoGetParamsWithRasterSearch(true, false);
                            }
							e.Result = result;
							return;
						}

						// only spot colours => use the raster search method for spot colors

						else if (channelTypes[0] == 0 && channelTypes[1] == 0 && channelTypes[2] == 0 && channelTypes[3] == 0 && channelTypes[4] > 0)
						{
							result = DoGetParamsWithRasterSearch(false, true);
							e.Result = result;
							return;
						}
                        // mixed Process plus Spot Colours => use the raster search method
                        else if (channelTypes[0] > 0 && channelTypes[1] > 0 && channelTypes[2] > 0 && channelTypes[3] > 0 && channelTypes[4] >0 )
						{
							result = DoGetParamsWithRasterSearch(true, true);
							e.Result = result;
							return;
						}
                        // mixed Process plus spot colours where spot colours do not include process colors
                        else if (channelTypes[0] > 0 || channelTypes[1] > 0 || channelTypes[2] > 0 || channelTypes[3] > 0)
                        {
                            if (channelTypes[0] == 0 || channelTypes[1] == 0 || channelTypes[2] == 0 || channelTypes[3] == 0)
                            {
                                if (channelTypes[4]> 0 )
                                {
                                    if (ProcessColourSearchMethod == SearchMode.Adaptive)
                                    {
                                        // Adaptive is replaced by Threshold for the raster search,
                                        // and the change stays on the property for later runs.
                                        ProcessColourSearchMethod = SearchMode.Threshold;
                                    }
                                    result = DoGetParamsWithRasterSearch(true, true);
									e.Result = result;
									return;
                                }
                            }
                        }
                        // Process channels only, without a clean single set, for example
                        // {1,0,0,1,0} or {2,1,1,1,0}.
                        if (channelTypes[0] > 0 || channelTypes[1] > 0 || channelTypes[2] > 0 || channelTypes[3] > 0)
                        {
                            if (channelTypes[4]==0)
                            {
                                if (ProcessColourSearchMethod == SearchMode.Adaptive)
                                {
                                    ProcessColourSearchMethod = SearchMode.Threshold;
                                }
                                result = DoGetParamsWithRasterSearch(true, false);
                                e.Result = result;
                                return;
                            }
                        }

						// all others use the raster search method
						result = GetSingleInfo();

						e.Result = result;
						return;
					}

				}
			}
			// Reached when the job or image is null, or the image is not one-bit.
			e.Result = QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Calculation of screeninfo not possible"));

		}

		/// <summary>
		/// does the one bit image special treatment for all descreenings 
		/// </summary>
		/// <returns></returns>
		private IQuarorioResult GetSingleInfo()
		{
			// One ImageCOMInfo is reused for every channel; its input flags are set again before
			// each header read.
			ImageCOMInfo imageCOMInfo = new ImageCOMInfo(_interop);
			IJobElement jobElement = _image;
			if (jobElement == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image element"));
			}

			int channelCounter = 0;
			_progressPrecentage = 0;
			_progressMsg = QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_ScreenInfo;

            // The channels are counted first so that the integer percentage below has a
            // denominator.
            int allChannelCount = 0;
            foreach (IChannel ic in jobElement.Channels)
            {
                allChannelCount++;
            }

            ShowProgress(_progressPrecentage, _progressMsg);

			// get the data for all channels
            foreach (IChannel ic in jobElement.Channels)
            {
				// if there is no screen information at the channel - add query information
				if (ic.ScreenInfo == null)
				{
					// A channel that has no ScreenInfo gets one; if that fails, the run stops with
					// an out-of-memory result.
					if (!ic.AddScreenInfo())
					{
						return QuarorioResultFactory.GetErrorFromException(new OutOfMemoryException("Add screeninfo"));
					}
				}

				imageCOMInfo.InParams.CompleteInfo = true;
				imageCOMInfo.InParams.RasterInfo = true;

				string filepathname = string.Empty;
				// channelCounter is the channel's position in the Channels enumeration, and
				// GetFilePathName maps that position to a file.
				if (!GetFilePathName(channelCounter, _image, ref filepathname))
				{
					IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
					result.UserMessage = "Internal Error: Invalid file path name from cache for getting screening information.";
					return result;
				}

				if (string.IsNullOrEmpty(filepathname))
				{
					IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
					result.UserMessage = "Internal Error: Invalid file path name from cache for getting screening information.";
					return result;
				}

				if (!imageCOMInfo.GetFileInfo(filepathname))
				{
					IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
					result.UserMessage = "Internal Error: Error reading file header for getting screening information.";
					return result;
				}

				// The values are reset before the header is read: angle 0, frequency 60 taken as
				// already in the default unit without conversion, and state Unknown; a header
				// without raster parameters leaves these values.
				ic.ScreenInfo.ModeOfLastSearch = SearchMode.None;

				ic.ScreenInfo.FreqUnit = _systemDefaults.DefaultScreenUnit;
				ic.ScreenInfo.ScreenAngle = 0.0;
				ic.ScreenInfo.ScreenFreq = 60.0;
				ic.ScreenInfo.ScreenType = ScreenState.Unknown;
                if (imageCOMInfo.OutParams.HasRasterParams)
                {
                    ic.ScreenInfo.ScreenAngle = imageCOMInfo.OutParams.RasterAngle;
					// The header's raster size is converted from the unit the header reports into
					// the system default screen unit.
					ic.ScreenInfo.ScreenFreq = UnitConverter.Convert(imageCOMInfo.OutParams.RasterSize, imageCOMInfo.OutParams.RasterSizeUnit, _systemDefaults.DefaultScreenUnit);
                    ic.ScreenInfo.FreqUnit = _systemDefaults.DefaultScreenUnit;

                    // set state according to values
                    if (imageCOMInfo.OutParams.RasterAngle >= 0 && imageCOMInfo.OutParams.RasterSize > 0)
                    {
                        ic.ScreenInfo.ScreenType = ScreenState.Raster;
                    }
                    else 
                    {
                        ic.ScreenInfo.ScreenType = ScreenState.Monochrome; 
                        // the special monochrome values are always 0/60
                        ic.ScreenInfo.ScreenAngle = 0;
                        ic.ScreenInfo.ScreenFreq = 60;
                    }
                }
                channelCounter++;

                // Integer division, so the 3rd of 4 channels reports 75; the count is non-zero
                // inside this loop because the loop is running.
                _progressPrecentage = channelCounter * 100 / allChannelCount;
                ShowProgress(_progressPrecentage, _progressMsg);
            }
			return QuarorioResultFactory.GetSuccess();
		}

        /// <summary>
        /// Reads raster parameters from each channel's file header and uses the search mode for
        /// that channel's kind. Channels are skipped when their kind's mode is Manual, when their
        /// last search was Manual, or, for process channels, when doItForProcessColourChannels is
        /// false.
        /// </summary>
        private IQuarorioResult DoGetParamsWithRasterSearch(bool doItForProcessColourChannels, bool doItForSpotColourChannels)
        {
            ImageCOMInfo imageCOMInfo = new ImageCOMInfo(_interop);
            IJobElement jobElement = _image;
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image element"));
            }

            int channelCounter = 0;
            _progressPrecentage = 0;
            _progressMsg = QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_ScreenInfo;
            int allChannelCount = 0;
            foreach (IChannel ic in jobElement.Channels)
            {
                allChannelCount++;
            }

            ShowProgress(_progressPrecentage, _progressMsg);

            // get the data for all channels
			
            foreach (IChannel ic in jobElement.Channels)
            {
                // Only ChannelType.Spot counts as a spot channel for the default handling below;
                // other non-process types are searched with the spot mode but get no spot
                // fallback.
                bool isScreenColor = false;
                bool isProzessColor = false;
                if (ic.ColorDefinition.ChannelColor == ChannelType.Spot)
                {
                    isScreenColor = true;
                }

                if (ic.ColorDefinition.ChannelColor == ChannelType.Cyan || ic.ColorDefinition.ChannelColor == ChannelType.Magenta
                    || ic.ColorDefinition.ChannelColor == ChannelType.Yellow || ic.ColorDefinition.ChannelColor == ChannelType.Black)
                {
                    isProzessColor = true;
                    if (!doItForProcessColourChannels)
                    {
                        // Skipped channels still advance channelCounter, so the channel position
                        // passed to GetFilePathName stays aligned; no progress is reported for
                        // them.
                        channelCounter++;
                        continue;
                    }
                }

				if (isProzessColor && ProcessColourSearchMethod == SearchMode.Manual)
				{
					channelCounter++;
					continue;
				}

                if (isScreenColor && SpotColourSearchMethod == SearchMode.Manual)
                {
                    channelCounter++;
                    continue;
                }

                // if there is no screen information at the channel - add query information
                if (ic.ScreenInfo == null)
                {
					if (ic.AddScreenInfo() == false)
					{
                        return QuarorioResultFactory.GetErrorFromException(new OutOfMemoryException("Add screeninfo"));
                    }
                }
                else
                {
                    // the existing screen info must not be computed again
                    if (ic.ScreenInfo.ModeOfLastSearch == SearchMode.Manual)
                    {
                        channelCounter++;
                        continue;
                    }
                }
				
                imageCOMInfo.InParams.CompleteInfo = true;
                imageCOMInfo.InParams.RasterInfo = true;
                imageCOMInfo.InParams.RasterSearchMethod = isProzessColor ? ProcessColourSearchMethod : SpotColourSearchMethod;

                string filepathname = string.Empty;
                if (!GetFilePathName(channelCounter, _image, ref filepathname))
                {
                    IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
                    result.UserMessage = "Internal Error: Invalid file path name from cache for getting screening information.";
                    return result;
                }

                if (string.IsNullOrEmpty(filepathname))
                {
                    IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
                    result.UserMessage = "Internal Error: Invalid file path name from cache for getting screening information.";
                    return result;
                }

                if (!imageCOMInfo.GetFileInfo(filepathname))
                {
                    IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
                    result.UserMessage = "Internal Error: Error reading file header for getting screening information.";
                    return result;
                }

				// The channel is marked with mode None and reset to state Unknown with the
				// configured spot angle and frequency before the header values are applied.
				ic.ScreenInfo.ModeOfLastSearch = SearchMode.None;

				SetDefaultValues(ic.ScreenInfo, ScreenState.Unknown);
                if (imageCOMInfo.OutParams.HasRasterParams)
                {
                    ic.ScreenInfo.ScreenAngle = imageCOMInfo.OutParams.RasterAngle;
					ic.ScreenInfo.ScreenFreq = UnitConverter.Convert(imageCOMInfo.OutParams.RasterSize, imageCOMInfo.OutParams.RasterSizeUnit, _systemDefaults.DefaultScreenUnit);

                    // set state according to values
                    if (imageCOMInfo.OutParams.RasterAngle >= 0 && imageCOMInfo.OutParams.RasterSize > 0)
                    {
                        ic.ScreenInfo.ScreenType = ScreenState.Raster;
                    }
                    else
                    {
                        // An invalid angle or size replaces everything with the configured
                        // defaults, including the configured state.
                        SetDefaultValues(ic.ScreenInfo);
                    }
                }
                else
                {
                    // Without raster parameters, a spot channel takes the full defaults including
                    // the configured state, while other channels keep Unknown with the default
                    // angle and frequency set above.
                    if (isScreenColor == true)
                    {
                        // spot colour but no screening -- use default values
                        SetDefaultValues(ic.ScreenInfo);
                    }
                }
                channelCounter++;

                _progressPrecentage = channelCounter * 100 / allChannelCount;
                ShowProgress(_progressPrecentage, _progressMsg);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// set default screeninfo values
        /// </summary>
        /// <param name="screenInfo">screeninfo, where values has to be set</param>
        private void SetDefaultValues(IScreenInfo screenInfo)
        {
            SetDefaultValues(screenInfo, null);
        }

        /// <summary>
        /// set default screeninfo values
        /// </summary>
        /// <param name="screenInfo">screeninfo, where values has to be set</param>
        /// <param name="screenState">use these values instead of taking default ones from the settings</param>
        private void SetDefaultValues(IScreenInfo screenInfo, ScreenState? screenState)
        {
            // A null state takes the state from the spot-colour settings; otherwise the given
            // state is used.
            if (screenState == null)
            {
                SetDefaultScreenState(screenInfo);
            }
            else 
            {
                screenInfo.ScreenType = (ScreenState)screenState;
            }

			ScreenSizeUnit screenSizeUnit = ScreenSizeUnit.lpi;
			double doubleAngle = 0;
			double doubleFrequenz = 60;

			// If any of the three settings fails to read or parse, all three fall back together to
			// lpi, angle 0 and frequency 60.
			try
			{
				string sSizeUnit = Settings.Default.DefaultSpotColorScreenSizeUnit;
				screenSizeUnit = (ScreenSizeUnit)QUARORIOEnumConverter.GetEnumValue(typeof(ScreenSizeUnit), sSizeUnit);

				doubleAngle = Settings.Default.DefaultSpotColorScreenAngle;
				doubleFrequenz = Settings.Default.DefaultSpotColorScreenFreq;
			}
			catch (Exception)
			{
				screenSizeUnit = ScreenSizeUnit.lpi;
				doubleAngle = 0;
				doubleFrequenz = 60;
			}

			screenInfo.ScreenAngle = doubleAngle;
			// The configured frequency is converted from the configured unit into the system
			// default screen unit, and FreqUnit is set to match.
			screenInfo.ScreenFreq = UnitConverter.Convert(doubleFrequenz, screenSizeUnit, _systemDefaults.DefaultScreenUnit);
            screenInfo.FreqUnit = _systemDefaults.DefaultScreenUnit;
        }

        private void SetDefaultScreenState(IScreenInfo screenInfo)
        {
			ScreenState screenState = ScreenState.Raster;

			// An unreadable or unknown state setting falls back to Raster.
			try 
			{
				string sState = Settings.Default.DefaultSpotColorScreenState;
				screenState = (ScreenState)QUARORIOEnumConverter.GetEnumValue(typeof(ScreenState), sState);
			}
			catch (Exception)
			{
				screenState = ScreenState.Raster;
			}
			screenInfo.ScreenType = screenState;
        }

        /// <summary>
        /// get filepath of specific channel of image, searched by a channel count
        /// </summary>
        /// <param name="channelCount">channel count, whose filepath is searched</param>
        /// <param name="image">image</param>
        /// <param name="filepathname">filepath</param>
        /// <returns>was there a filepath found</returns>
        private bool GetFilePathName(int channelCount, IImage image, ref string filepathname)
        {
            // With no child images, every channel index maps to the source file.
            if (image.ReadOnlyChildsList.Count == 0)
            {
                // only source image available
                filepathname = image.FilePathName;
                return true;
            }
            else
            {
                int count = 0;
                int index = -1;
				// The index used is the ordinal position of the matching key within
				// SrcCh2DestChMap, not the key itself. For example, keys {0,1,3} and channelCount
				// 3 give index 2 and child [2].
				foreach (KeyValuePair<int, Dictionary<int, List<int>>> pair in image.SrcCh2DestChMap)
                {
                    if (channelCount == pair.Key)
                    {
                        index = count;
						break;
                    }
                    count++;
                }
                // A channel position missing from the map, or a position beyond the child list,
                // returns false, and the caller turns that into an internal-error result.
                if (index < 0)
                {
                    return false;
                }
                else
                {
                    if (index >= image.ReadOnlyChildsList.Count)
                    {
                        return false;
                    }
                    else
                    {
                        filepathname = image.ReadOnlyChildsList[index].FilePathName;
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one adaptive search over the whole image tree through interop and copies each
        /// channel's result onto its ScreenInfo. The attribute lets the catch blocks below also
        /// receive corrupted-state exceptions from the native call, which then turn into Interop
        /// results instead of ending the process.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
		private IQuarorioResult GetAdaptiveScreenSearch()
		{
			string imageDescXML = string.Empty;

            _progressPrecentage = 0;
            _progressMsg = QUARORIO.Localized.Resources.Properties.Resources.ScreenInfoCalc_AdaptiveScreenInfo;
            ShowProgress(_progressPrecentage, _progressMsg);

            try
            {
                _interop.HFTools.AdaptiveScreenSearch(2, _imageTreeXml, out imageDescXML);
            }
            catch (COMException comExcp)
            {
                int hr = Marshal.GetHRForException(comExcp);
                return new QuarorioResult(QuarorioResultCategory.Interop, comExcp);
            }
            catch (Exception excp)
            {
                int hr = Marshal.GetHRForException(excp);
                return new QuarorioResult(QuarorioResultCategory.Interop, excp);
            }

            // An empty description XML is treated as a failure, so DoWork falls back to the raster
            // search.
            if (string.IsNullOrEmpty(imageDescXML))
            {
                IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.InternalError);
                result.UserMessage = "Internal Error: Adaptive screen search failed.";
                return result;
            }

			IJobElement jobElement = _image;
			if (jobElement == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image element"));
			}

			foreach (IChannel ic in jobElement.Channels)
			{
				// if there is no screen information at the channel - add query information
				if (ic.ScreenInfo == null)
				{
					if (ic.AddScreenInfo() == false)
					{
						return QuarorioResultFactory.GetErrorFromException(new OutOfMemoryException("Add screeninfo"));
					}
				}

				// Every channel is marked Adaptive, even when its values come from the fallback
				// below.
				ic.ScreenInfo.ModeOfLastSearch = SearchMode.Adaptive;

				double dAngle = 0.0;
				double lpcm = 0.0;
				ScreenState scState = ScreenState.Unknown;
				// A channel that cannot be found in the description XML gets angle 0, frequency 60
				// and state Unknown; all three are reset because the lookup may already have
				// written some of them before failing.
				if (!GetScreenSizeFromImageTree(ic.ColorDefinition.ChannelColor, imageDescXML, ref dAngle, ref lpcm, ref scState))
				{
					dAngle = 0.0;
					lpcm = 60.0;
					scState = ScreenState.Unknown;
				}

				ic.ScreenInfo.ScreenAngle = dAngle;
				ic.ScreenInfo.ScreenFreq = UnitConverter.Convert(lpcm, ScreenSizeUnit.lpi, _systemDefaults.DefaultScreenUnit);
                ic.ScreenInfo.FreqUnit = _systemDefaults.DefaultScreenUnit;

				ic.ScreenInfo.ScreenType = scState;
            }

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// get the information from imagetree xml string
		/// </summary>
		/// <param name="xmlOut">xml, where information is contained</param>
		/// <returns>channels screening parameters</returns>
		private bool GetScreenSizeFromImageTree(ChannelType channelType, string xmlOut, ref double screenAngle, ref double frq, ref ScreenState scState)
		{
			// Unknown channel types never match, so they always take the caller's fallback values.
			if (channelType == ChannelType.Unknown || string.IsNullOrEmpty(xmlOut))
			{
				return false;
			}

			try
			{
				// read imagedescription xml
				string curString = string.Empty;
				XmlDocument description = new XmlDocument();
				// A null resolver keeps LoadXml from fetching any external DTD or entity the
				// string refers to.
				description.XmlResolver = null;
				description.LoadXml(xmlOut);
				XmlElement root = description.DocumentElement;
				// Only the first node named Channels is taken, and the walk follows its siblings
				// until a sibling with another name or the end of the list.
				XmlNode channel = XmlTool.GetXmlNode(root, "Channels");

				int channelCounter = 0;
				while (channel != null && channel.Name == "Channels")
				{
					curString = XmlTool.ReadXmlNode(channel, "color");
					// The colour name is matched case-insensitively; an unparsable name throws,
					// which the catch turns into false.
					ChannelType curColor = (ChannelType)Enum.Parse(typeof(ChannelType), curString, true);

					// Channels are matched by colour type, so two channels of the same type, such
					// as two spot channels, both receive the first match's values.
					if (channelType == curColor)
					{
						// we are into the right channel
						XmlNode descreeningNode = XmlTool.GetXmlNode(channel, "Descreening");

						if (descreeningNode != null)
						{
							curString = XmlTool.ReadXmlNode(descreeningNode, "angle");
							// XmlConvert parses with invariant culture rules, so a decimal point
							// is expected whatever the machine's locale is.
							screenAngle = XmlConvert.ToDouble(curString);

							curString = XmlTool.ReadXmlNode(descreeningNode, "lpcm");
							frq = XmlConvert.ToDouble(curString);

							// A non-empty sharp value that is not an integer still throws, and the
							// whole lookup then returns false.
							curString = XmlTool.ReadXmlNode(descreeningNode, "sharp");
							if (curString != string.Empty)
							{
								XmlConvert.ToInt32(curString);
							}

							curString = XmlTool.ReadXmlNode(descreeningNode, "rasterState");
							// rasterState must name a ScreenState value, case-insensitively;
							// otherwise the lookup fails through the catch.
							scState = (ScreenState)Enum.Parse(typeof(ScreenState), curString, true);

							curString = XmlTool.ReadXmlNode(descreeningNode, "DescSearchMode/HFSearchMode");

							return true;
						}

						// no success return
						return false;
					}

					channel = channel.NextSibling;
					channelCounter++;
				}
			}
			catch (Exception)
			{
				return false;
			}
			return false;
		}
        
		/// <summary>
        /// Check whether a SemiSyncItem for the AsynItem with this id, which is an ioFilter item  with its child or a ScreenInfoCalculator item with its child is still running.
        /// </summary>
        /// <returns>Has to run until the End of the Item</returns>
		private bool IsLastOneBitItem()
        {
            // With no related items, this item counts as the last one.
            if (RelatedItems == null || RelatedItems.Count <= 0)
            {
                return true;
            }

            IJobElement actJob = _job;
            IJobElement actImage = _image;

            // This item's own ID is taken out of the list first, so the scan below only sees
            // siblings and later calls see the shorter list.
            if (RelatedItems != null && RelatedItems.Contains(_itemID))
            {
                RelatedItems.Remove(_itemID);
            }

            foreach (int i in RelatedItems)
            {
                IAsyncItem actAsyncItem = _asyncManager.GetWorkItem(i);
                ScreenInfoCalculator siCalc = actAsyncItem as ScreenInfoCalculator;

                if (siCalc != null)
                {
                    IJobElement asyncItemJob = siCalc.Job;
                    IJobElement asyncItemImage = siCalc.Image;

                    // Another calculator still registered for the same job ID and image ID means
                    // this one is not the last.
                    if (((IElement)asyncItemJob).ID == ((IElement)actJob).ID
                        && ((IElement)asyncItemImage).ID == ((IElement)actImage).ID)
                    {
                        return false;
                    }
                }

                // A remaining negative entry is a placeholder for an item that has not received
                // its ID yet, so the group is still incomplete.
                if (i < 0)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Does nothing without a job; otherwise it stores the error-handling state and message on
        /// the job and writes the job through the GUI database.
        /// </summary>
        private void SaveJob2DB(string userMessage)
        {
            if (_job == null)
                return;

            _job.State = PrintStatus.JobStatusErrorHandling;
            _job.Message = userMessage;

            _dbGUI.WriteJob(_job);
        }

        private void ShowProgress(int progress, string progressMsg) 
		{
        }

        #endregion

        #region Static Members

        /// <summary>
        /// Copies four spot-colour defaults from the config file's userSettings section into the
        /// application settings and saves them once if any of them changed. A parse failure throws
        /// to Create's catch, which leaves earlier assignments in memory but unsaved.
        /// </summary>
        private static void UpdateScreenSetDefaults(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;

            XmlDocument xmlConfig = new XmlDocument();
            // A null resolver keeps Load from resolving external DTDs or entities.
            xmlConfig.XmlResolver = null;
            xmlConfig.Load(file);
            XmlNodeList nl = xmlConfig.DocumentElement.SelectNodes("userSettings/QUARORIO.Properties.Settings/setting");

            if (nl == null)
                return;

            bool valueHasChanged = false;
            foreach (XmlNode node in nl)
            {
                if (node.Attributes != null && node.Attributes.Count != 0)
                {
                    // The first attribute of each setting node is taken as its name.
                    string name = node.Attributes[0].Value;
                    if (name == "DefaultSpotColorScreenState")
                    {
                        string curValue = GetValue(node);
                        if (curValue != Settings.Default.DefaultSpotColorScreenState)
                        {
                            // Enum values are parsed and stored by their enum name, so the stored
                            // text is normalised to that name.
                            ScreenState state = (ScreenState) QUARORIOEnumConverter.GetEnumValue(typeof(ScreenState), curValue);
                            Settings.Default.DefaultSpotColorScreenState = state.ToString();
                            valueHasChanged = true;
                        }
                    }
                    else if (name == "DefaultSpotColorScreenAngle")
                    {
                        string curValue = GetValue(node);
                        // The raw XML text is compared with the current value's ToString(). For
                        // example, "15" against 15.0 matches, and no write happens.
                        if (curValue != Settings.Default.DefaultSpotColorScreenAngle.ToString())
                        {
                            Settings.Default.DefaultSpotColorScreenAngle = XmlConvert.ToDouble(curValue);
                            valueHasChanged = true;
                        }
                    }
                    else if (name == "DefaultSpotColorScreenFreq")
                    {
                        string curValue = GetValue(node);
                        if (curValue != Settings.Default.DefaultSpotColorScreenFreq.ToString())
                        {
                            Settings.Default.DefaultSpotColorScreenFreq = XmlConvert.ToDouble(curValue);
                            valueHasChanged = true;
                        }
                    }
                    else if (name == "DefaultSpotColorScreenSizeUnit")
                    {
                        string curValue = GetValue(node);
                        if (curValue != Settings.Default.DefaultSpotColorScreenSizeUnit)
                        {
                            ScreenSizeUnit actUnit = (ScreenSizeUnit)QUARORIOEnumConverter.GetEnumValue(typeof(ScreenSizeUnit), curValue);
                            Settings.Default.DefaultSpotColorScreenSizeUnit = actUnit.ToString();
                            valueHasChanged = true;
                        }
                    }
                }
            }

            if (valueHasChanged == true)
            {
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Returns the inner text of the setting's value child, or an empty string when that child
        /// is missing.
        /// </summary>
        private static string GetValue(XmlNode node)
        {
            XmlNode valueNode = node.SelectSingleNode("value");
            if (valueNode != null)
            {
                return valueNode.InnerText;
            }
            return string.Empty;
        }

        #endregion
    }
}
