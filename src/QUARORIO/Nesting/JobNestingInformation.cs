/*
 * Wraps the stored nesting data of one job and answers questions about it: which printer, template
 * and workflow apply, whether nesting is complete, and how far it has progressed. After
 * construction, Init must be called. It installs the data, loads the template, applies the
 * paper-mismatch hold and creates the progress tracker for the job ID, which ResetJobProgress and
 * SetJobProgress rely on. Completion is decided in two stages: first the private IsJobComplete
 * rules (processing error, image limit), then the template's own test. Frame methods make the job
 * tree's children match the frames stored in the system database, and printer, printer-type
 * settings and proof type are cached lazily.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.JobProgressTracker;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Workflow;
using QUARORIO.Caching.Interfaces;
using QUARORIO.JobCreator;
using QUARORIO.JobCreator.Boundaries;
using QUARORIO.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using JobCreator.QUARORIO.Boundaries;
using BasicTools.Logging;


namespace QUARORIO.Nesting
{
	[System.Runtime.InteropServices.ComVisible(false)]
	[global::BasicTools.Logging.Log("Nesting")]
	public class JobNestingInformation : global::BasicTools.TraceBase<JobNestingInformation>, INestingStrategyEnv
	{
        #region CTor and Fields

        /// <summary>
        /// Starts as an empty data object so properties can be read before Init, which replaces it
        /// with the caller's instance; every forwarding property below reads and writes that shared
        /// object.
        /// </summary>
        private JobNestingInformationData info = new JobNestingInformationData();

        private JobProgressTrackerClientEx _jobProgressTracker;
        private IJCSystem _jcSystem;
        /// <summary>
        /// -1 means "not yet computed"; because GetProofTypeInternal also returns -1 when nothing
        /// is found, a failed lookup is tried again on the next GetProofType call.
        /// </summary>
        private int _proofType = -1;
        /// <summary>
        /// Assigned only by RefreshNestingProperties; when the job's template ID is empty it is not
        /// reassigned and keeps whatever it held before.
        /// </summary>
        private INestingTemplate _nestingTemplate;
        private PrinterTypeSettings _printerTypeSettings;
        private QUARORIO.CP.Printer.PrinterBase _printer;

	    /// <summary>
	    /// Only stores the system; Job, the template and the progress tracker become usable after
	    /// Init.
	    /// </summary>
	    internal JobNestingInformation(IJCSystem system)
        {
            _jcSystem = system;
        }
        internal void Init(JobNestingInformationData data)
        {
            info = data;

            RefreshNestingProperties();
            
            // RefreshNestingProperties adds the mismatch hold only when a template is loaded, so
            // this check still holds a mismatched job that has no template.
            if(IsPrinterMismatchOnHold())
                info.HoldFinishedJob = true;
             
			// Created last because it needs Job.ID, which is available only once info holds the
			// supplied data.
			_jobProgressTracker = new JobProgressTrackerClientEx(Job.ID);
        }
	    #endregion

        #region ToString

        /// <summary>
        /// Prefers the job name, falls back to the job ID when the name is null or empty, and
        /// returns "JobInfo?" when no job is attached.
        /// </summary>
        public override string ToString()
        {
            if(Job != null)
            {
                if(!string.IsNullOrEmpty(Job.Name))
                {
                    return "Job " + Job.Name;
                }
                else
                {
                    return "Job " + Job.ID;
                }
            }

            return "JobInfo?";
        }
        #endregion

        #region Properties

        public IQuarorioResult ProcessingError
	    {
            get
            {
                return info.ProcessingError;
            }
	        set
	        {
	            info.ProcessingError = value;
	        }
	    }

        public bool IsNestingCenterImage
        {
            get
            {
                return info.IsNestingCenterImage;
            }
            set
            {
                info.IsNestingCenterImage = value;
            }
        }
		public Guid ID
		{
			get
			{
				return info.ID;
			}
		}
		public IJob Job
		{
			get
			{
				return info.Job;
			}
		}
		public Guid PrinterID
		{
			get
			{
				return info.PrinterID;
			}
		}
		public Guid PaperTypeID
		{
			get
			{
				return info.PaperTypeID;
			}

		}
		public Guid PaperSize
		{
			get
			{
                return info.PaperSize;
			}
		}
		public Guid NestingTemplateID
		{
			get
			{
				return info.NestingTemplateID;
			}	
		}
		public Guid CaliContainerID
		{
			get
			{
				return info.CaliContainerID;
			}
		}
		public CustomPrinterSettings CustomPrinterSettings
		{
			get
			{
				return info.CustomPrinterSettings;
			}
		}

		public bool IsContoneAndDotProofImageSupported
		{
			get
			{
				return info.IsContoneAndDotProofImageSupported;
			}
		}
		
        public bool UseLoadedPaper
		{
			get
			{
				return info.UseLoadedPaper;
			}
		}

        public bool HoldFinishedJob
        {
            get { return info.HoldFinishedJob; }
        }

	    public bool IsJobLabelDefinitionUsed
	    {
	        get { return info.IsJobLabelDefinitionUsed; }
	    }

	    public bool IsJobControlStripDefinitionUsed
	    {
	        get { return info.IsJobControlStripDefinitionUsed; }
	    }

        public bool IsMeasurableAreaUsedForNestingInternalStrips
        {
            get { return info.IsMeasurableAreaUsedForNestingInternalStrips; }
        }

	    public Dictionary<DateTime, IQuarorioResult> Protocol
		{
			get
			{
				return info.Protocol;
			}
		}

        public bool IsFinalizable
        {
            get { return info.IsFinalizable; }
        }

        public KeyValuePair<IFrame, IQuarorioResult> LastFrameFailedToPlace
        {
            get { return info.LastFrameFailedToPlace; }
        }

		/// <summary>
		/// Read from the unit pool on every access, not cached.
		/// </summary>
		public Dictionary<LengthUnit, Guid> UnitList
		{
            get { return _jcSystem.Pools.Units.GetPoolDic(); }
		}

        public INestingTemplate Template
        {
            get
            {
                return _nestingTemplate;
            }
        }

        /// <summary>
        /// Looked up once, from PrinterID, on first access and then reused for the lifetime of this
        /// object.
        /// </summary>
        public PrinterTypeSettings PrinterTypeSettings
		{
			get
			{
                if (_printerTypeSettings == null)
                {
                    _printerTypeSettings = JCHelper.GetPrinterTypeSettingsforPrinter(PrinterID, _jcSystem);
                }

				return _printerTypeSettings;
			}
		}

		/// <summary>
		/// Resolved on every access from Job.PaperSizeID, not from the PaperSize Guid held in info.
		/// </summary>
		public QUARORIO.CPTypes.PaperSettings.PaperSizeSettings PaperSizeSettings
		{
			get
			{
				return _jcSystem.PaperSizeSettings.Get(Job.PaperSizeID);
            }
		}

        /// <summary>
        /// Fetched again whenever the job's printer ID differs from the cached printer's, so a
        /// reassigned printer is picked up; a null result from the pool is retried on each access.
        /// </summary>
        public QUARORIO.CP.Printer.PrinterBase Printer
        {
            get
            {
                if (_printer == null || _printer.PrinterID != Job.Printer)
                {
                    _printer = _jcSystem.Pools.PrinterPool.GetPrinter(Job.Printer);
                }

                return _printer;
            }
        }

	    /// <summary>
	    /// True only when a printer is installed and its model defines measure device constraints.
	    /// </summary>
	    public bool IsMeasurableAreaConstraintAvailable
	    {
            get
            {
                if (Printer != null && Printer.Model.MeasureDeviceConstraints != null)
                    return true;

                return false;
            }
	    }

        public bool IsPrinterInstalled
        {
            get
            {
                return (Printer != null);
            }
        }

        /// <summary>
        /// True only for the two internal device types checked here; any other device, or no
        /// installed printer, gives false.
        /// </summary>
        public bool HasEpsonInternalMeasurementDevice
        {
            get
            {
                if (Printer != null)
                {
                    if (Printer.PrinterInstanceMeasDev == MeasurementDeviceType.SpectroscanTMark
                        || Printer.PrinterInstanceMeasDev == MeasurementDeviceType.IntelliTrak)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Compares the printer's type ID with the imposition proofer type constant.
        /// </summary>
        public bool IsImpositionProof
        {
            get
            {
                return (Printer.PrinterTypeID == QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Template flags overwrite the job data; when no template can be loaded the method returns
        /// before touching info, so earlier values stay.
        /// </summary>
        public void RefreshNestingProperties()
        {
            if(NestingTemplateID != Guid.Empty)
                _nestingTemplate = _jcSystem.NestingTemplates.Get(NestingTemplateID);

            if(_nestingTemplate == null)
                return;

            // Template settings overwrite the job data on every refresh; a hold caused by a
            // paper mismatch is kept.
            info.HoldFinishedJob = _nestingTemplate.HoldFinishedJob || IsPrinterMismatchOnHold();
            info.IsJobControlStripDefinitionUsed = _nestingTemplate.IsJobControlStripDefinitionUsed;
            info.IsJobLabelDefinitionUsed = _nestingTemplate.IsJobLabelDefinitionUsed;
            info.IsMeasurableAreaUsedForNestingInternalStrips = _nestingTemplate.IsMeasurableAreaUsedForNestingInternalStrips;
        }
		/// <summary>
		/// A null or empty message counts as success with no database write. Otherwise the message
		/// is written only while the job is in PRINTING, re-setting that same state, and false is
		/// returned in any other state.
		/// </summary>
		public bool SetJobMessage(string message)
		{
		    if (string.IsNullOrEmpty(message))
		    {
		        return true;
		    }

		    if (GetJobState() != PrintStatus.PRINTING)
		    {
		        return false;
		    }

		    return SetJobState(PrintStatus.PRINTING, message);
		}

        public bool SetJobError(string message)
        {
            return SetJobState(PrintStatus.Error, message);
        }
		/// <summary>
		/// The state is stored as its integer value together with the message.
		/// </summary>
		public bool SetJobState(PrintStatus state , string message)
		{

            Trace(TraceLevels.Verbose, "Set Job state " + state + " " + message);
            return _jcSystem.DbCommon.SetJobState(Job.ID, (int)state, message);
		}

		public PrintStatus GetJobState()
		{
			// Preset to PRINTING, so that value is returned if the database call leaves the ref
			// argument unchanged.
			PrintStatus state = PrintStatus.PRINTING; 
			string message = String.Empty;
			_jcSystem.DbCommon.GetJobState(Job.ID , ref state , ref message);
            Trace(TraceLevels.Verbose, "Got Job state " + state + " " + message);
			return state;
		}



		/// <summary>
		/// The failure is logged into Protocol before it is remembered as the last unplaced frame.
		/// </summary>
		public void SetLastFrameFailedToPlace(IFrame frame, IQuarorioResult result)
		{
			AddProtocolEntry(result);
			info.SetLastFrameFailedToPlace(frame, result);
		}

        /// <summary>
        /// Entries are keyed by the current time. On a clash the key is moved back by 0–99 ticks,
        /// because new TimeSpan(long) counts ticks. If the new key still exists, for example after
        /// a shift of 0, Add throws ArgumentException, which is caught, so that entry is not
        /// recorded.
        /// </summary>
        public void AddProtocolEntry(IQuarorioResult result)
		{
			DateTime time = DateTime.Now;
            if (Protocol.ContainsKey(time))
            {
                time = time.Subtract(new TimeSpan(new Random().Next(100)));
            }
            try
            {
                Trace(result);
                Protocol.Add(time,result);
            }
            catch (ArgumentException)
            {
            }

		}

        /// <summary>
        /// Adds every database frame that is not yet a child of the job and never removes any.
        /// Example: database frames A, B, C with children A, D pass B and C to AddFramesToJob, and
        /// D stays.
        /// </summary>
        public IQuarorioResult FillJobWithFrames()
        {
            // frames
            if (Job == null)
            {
                return QuarorioResultFactory.GetCustomError("Job for JobInfo is null");
            }

            Guid jobId = Job.ID;

            List<IFrame> frames;

            // A false return from ReadFrames becomes an error result; the job tree is left
            // untouched.
            if (!_jcSystem.SystemDB.Entities.Frames.ReadFrames(jobId, out frames))
            {
                return QuarorioResultFactory.GetErrorFromException(new Exception("Can not get Frames for Job!"));
            }
            
            IList<IFrame> framesToPass = new List<IFrame>();

            foreach (var frame in frames)
            {
                if(!ContainsFrame(Job, frame.ID))
                {
                    framesToPass.Add(frame);
                }
            }
            
            IQuarorioResult result = _jcSystem.JobTreeAccessor.AddFramesToJob(Job, framesToPass);
            
             if (result.IsError)
            {
                return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Like FillJobWithFrames, but it then also removes children that are not in the database
        /// list, so afterwards the children match the stored frames. Example: database A, B and
        /// children A, D end with A and B.
        /// </summary>
        public IQuarorioResult UpdateJobWithFrames()
        {
            // frames
            if (Job == null)
            {
                return QuarorioResultFactory.GetCustomError("Job for JobInfo is null");
            }

            Guid jobId = Job.ID;

            List<IFrame> frames;

            if (!_jcSystem.SystemDB.Entities.Frames.ReadFrames(jobId, out frames))
            {
                return QuarorioResultFactory.GetErrorFromException(new Exception("Can not get Frames for Job!"));
            }
            
            IList<IFrame> framesToPass = new List<IFrame>();

            foreach (var frame in frames)
            {
                if(!ContainsFrame(Job, frame.ID))
                {
                    framesToPass.Add(frame);
                }
            }
            
            IQuarorioResult result = _jcSystem.JobTreeAccessor.AddFramesToJob(Job, framesToPass);
            
             if (result.IsError)
            {
                return result;
            }
             
             IList<IFrame> framesToBeRemoved = new List<IFrame>();
             
            // Runs after the add step; the frames just added are in the database list, so they are
            // never selected for removal.
            foreach (IFrame child in Job.ReadOnlyChildsList) 
            {
                if(!ContainsFrame(frames, child.ID))
                {
                    framesToBeRemoved.Add(child);
                }
            }
            
            // Called even when the list is empty; an error from the accessor is returned as is.
            result = _jcSystem.JobTreeAccessor.RemoveFramesToJob(Job, framesToBeRemoved);
            
             if (result.IsError)
            {
                return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }
        
        /// <summary>
        /// Linear search by frame ID over the list read from the database.
        /// </summary>
        private bool ContainsFrame(List<IFrame> jobFrames, Guid frameID)
        {
            foreach (var frame in jobFrames)
            {
                if(frame.ID == frameID)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Linear search by frame ID over the job's current children.
        /// </summary>
        private bool ContainsFrame(IJob job, Guid frameID)
        {
            foreach (var frame in job.ReadOnlyChildsList)
            {
                if(frame.ID == frameID)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// printableArea is preset to Empty so the out parameter is assigned before the accessor
        /// computes it from paper size, printer type settings and units.
        /// </summary>
        public IQuarorioResult GetJobPaperSizeAndArea(out RectangleF printableArea)
		{
			printableArea = RectangleF.Empty;
            
            return _jcSystem.JobTreeAccessor.GetPrintableArea(Job, PaperSizeSettings, PrinterTypeSettings, _jcSystem.Pools.Units.GetPoolDic(), out printableArea);
		}

		/// <summary>
		/// Walks the children in order and returns the workflow of the first one that is an image
		/// frame and also casts to IFrame; Guid.Empty when there is none.
		/// </summary>
		public Guid GetWorkflowIdFromFirstJobImageFrame()
		{
			foreach (var jobElement in Job.ReadOnlyChildsList)
			{
				if (FrameUtil.IsImageFrame(jobElement))
				{
					var curFrame = jobElement as IFrame;
					if (curFrame != null)
					{
						return curFrame.WorkflowID;
					}
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Computes once and caches any result other than -1.
		/// </summary>
		public int GetProofType()
		{
			if(_proofType == -1)
			    _proofType = GetProofTypeInternal();

			return _proofType;
		}

	    /// <summary>
	    /// Uses the color process of the workflow's settings for this printer when a job image
	    /// frame has a workflow. Otherwise it reads the frames from the database and takes the
	    /// proof type of the first frame that yields an image, giving -1 if the read fails or no
	    /// image is found.
	    /// </summary>
	    private int GetProofTypeInternal()
        {
            Guid wfId = GetWorkflowIdFromFirstJobImageFrame();
	        if (wfId == Guid.Empty)
	        {
	            List<IFrame> frames;

	            if (!_jcSystem.SystemDB.Entities.Frames.ReadFrames(Job.ID, out frames))
	            {
	                return -1;
	            }

                foreach(var frame in frames)
	            {
                    IImage image = FrameUtil.GetImageFromFrame(frame);
                    
	                if (image != null) 
                        return image.ColorProcess.ProofType;
	            }
	           return -1; 
	        }

	        return  _jcSystem.Workflows.Get(wfId).WFPrinterSettings[PrinterID].RelatedColorProcess.ProofType;
        }
		public IEnumerable<ISpotSetItem> GetSpotSetItems()
		{
			var workflowId = GetWorkflowIdFromFirstJobImageFrame();
			return _jcSystem.Workflows.Get(workflowId).WFPrinterSettings[PrinterID].SpotSetItems;
		}

        /// <summary>
        /// Jobs without a template ID on the job itself are complete when they have exactly one
        /// image frame. Otherwise the general rules decide first, and only an incomplete job
        /// reloads the template and asks its IsComplete.
        /// </summary>
        public IQuarorioResult IsNestingComplete(out bool complete)
		{
            complete = false;

		    IQuarorioResult result;

		    if (Job.NestingTemplateID == Guid.Empty)
		    {
		        result = IsNoNestingJobComplete(out complete);
		        TraceIf(complete, TraceLevels.Verbose, "IsNoNestingJobComplete: true");
                return result;
		    }



            result = IsJobComplete(out complete);

            if(result.IsError)
            {
                return result;
            }

			if (complete)
			{
                Trace(TraceLevels.Verbose, "IsJobComplete: true");
				return QuarorioResultFactory.GetSuccess();
			}
			
			RefreshNestingProperties();

			// The refresh leaves Template null when no template ID is set or the lookup fails;
			// this is reported as a missing-template error.
			if (Template == null)
				return QuarorioResultFactory.GetCustomError(Resources.NestingAnalyzerJobsTemplateIdNotFound);

			complete = Template.IsComplete(this);
			
			TraceIf(complete, TraceLevels.Verbose, "Template.IsComplete: true");
			
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Jobs with an empty name are skipped with success. When the job is complete, or no
		/// template is loaded yet, the IsJobComplete result, which may carry a text such as the
		/// image count, is returned as is.
		/// </summary>
		public IQuarorioResult SetJobStatusMessage()
		{
			var job = Job;

		    if (string.IsNullOrEmpty(job.Name))
		    {
		        return QuarorioResultFactory.GetSuccess();
		    }
			bool complete = false;

			IQuarorioResult result = IsJobComplete(out complete);

            if (result.IsError)
		    {
		        return result;
		    }

		    // Template is checked before the refresh below, so a template only counts here if an
		    // earlier refresh has already loaded it.
		    if (complete || Template == null)
			{
				return result;
			}

		    RefreshNestingProperties();

			string message = Template.GetStatusMessage(this);

			if (string.IsNullOrEmpty(message))
				return  QuarorioResultFactory.GetSuccess();

			// SetJobMessage returns false when the job is not in PRINTING; that case becomes an
			// error result here.
			if (!SetJobMessage(message))
				return QuarorioResultFactory.GetCustomError("Unable to set job state message!");

			return QuarorioResultFactory.GetSuccess();
		}

		public void ResetJobProgress()
		{
		    _jobProgressTracker.SetProgress(0);
		}	


		/// <summary>
		/// Progress is reset to 0 when the job is complete or no template is loaded; otherwise the
		/// template's value is pushed to the tracker after a refresh.
		/// </summary>
		public IQuarorioResult SetJobProgress()
		{
            bool complete = false;

            IQuarorioResult result = IsJobComplete(out complete);

			if(result.IsError)
				return result;

			if (complete || Template == null)
			{
			    ResetJobProgress();
			    return result;
			}

		    RefreshNestingProperties();
			
            short progress = Template.GetProgress(this);

			_jobProgressTracker.SetProgress(progress);

            Trace(TraceLevels.Verbose, "Nesting progress is " + progress);

			return QuarorioResultFactory.GetSuccess();
		}

        /// <summary>
        /// Returns success with nestingInfo left null when the stored template ID is empty. It uses
        /// the cached template without refreshing it first, so RefreshNestingProperties (run by
        /// Init) must have loaded it.
        /// </summary>
        internal IQuarorioResult GetLayoutTransformation(out NestingTemplateInformation nestingInfo)
        {
            nestingInfo = null;

            if(info.NestingTemplateID == Guid.Empty)
                return QuarorioResultFactory.GetSuccess();
            
            string xmlStr = String.Empty;
            
            if(_nestingTemplate == null)
                return QuarorioResultFactory.GetCustomError(Resources.NestingAnalyzerJobsTemplateIdNotFound);
            
            
            IQuarorioResult result;

            result = _nestingTemplate.GetLayoutRequirements(out xmlStr);
            
            if(result.IsError)
            {
                return result;
            }
            
            // An empty requirements string is an error that names the template.
            if (xmlStr == string.Empty)
            {
                return QuarorioResultFactory.GetCustomError(string.Format("Empty XML for nesting template {0}!", ((IWorkflowElement)_nestingTemplate).Name));
            }

		    nestingInfo = new NestingTemplateInformation();
           
            // The ReadXML result is what the method returns, but the single-line and
            // measurable-area settings below are applied whether or not reading succeeded.
            result = nestingInfo.ReadXML(xmlStr);

            if(_nestingTemplate.Strategy is INestingStrategySingleLine)
            {
                nestingInfo.SingleLineNesting = true;
                // The fill degree is the strategy's relative paper width usage threshold.
                nestingInfo.SingleLineNestingPaperWidthFillDegree = ((INestingStrategySingleLine)_nestingTemplate.Strategy).RelativePaperWidthUsageThreshold;
            }

            nestingInfo.IsMeasurableAreaUsedForNestingInternalStrips = _nestingTemplate.IsMeasurableAreaUsedForNestingInternalStrips;
            return result;
        }

        /// <summary>
        /// True only when the printer is installed, supports a paper mismatch setting set to
        /// HoldJob, and its loaded media paper type differs from the job's PaperTypeID.
        /// </summary>
        private bool IsPrinterMismatchOnHold()
        {
            bool ret = false;

            QUARORIO.CP.Printer.PrinterBase printer = Printer;

            if (printer != null)
            {
                var setting = printer as IPaperMismatchSetting;

                if( setting != null && setting.PaperMismatchAction == PaperMismatchEnum.HoldJob)
                {
                    if(printer.Media.PaperType != PaperTypeID)
                        ret = true;
                }
            }
            return ret;
        }

        private IQuarorioResult IsNoNestingJobComplete(out bool complete)
        {
            complete = false;
            // Any image frame count other than exactly one, including zero, leaves complete false.
            int imageFramesOfJob = FrameUtil.GetImageFrameCount(Job);

            if(imageFramesOfJob == 1)
            {
                complete = true;
            }
            return QuarorioResultFactory.GetSuccess();
        }
        
        /// <summary>
        /// When ProcessingError is an error, the job is complete only with exactly one image frame,
        /// and success is returned with the count text. Otherwise the job is complete once its
        /// image frames reach the system maximum. Example: with MaxImagesInJob = 10, ten image
        /// frames give complete and "Max images in job reached.", while nine fall through to plain
        /// success with complete false.
        /// </summary>
        private IQuarorioResult IsJobComplete(out bool complete)
        {
            complete = false;
            
            int imageFramesOfJob = FrameUtil.GetImageFrameCount(Job);

            if (ProcessingError.IsError)
            {
                if (imageFramesOfJob == 1)
                {
                    complete = true;
                }
                return QuarorioResultFactory.GetSuccess(imageFramesOfJob + " large image(s) in job");
            }

            if (imageFramesOfJob >= _jcSystem.SystemDefaults.MaxImagesInJob)
            {
                complete = true;
                return QuarorioResultFactory.GetSuccess("Max images in job reached.");
            }
            
            return QuarorioResultFactory.GetSuccess();
        }
		#endregion

    }
}
