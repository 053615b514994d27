using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;

using BasicTools;
using BasicTools.Logging;
using Caching = QUARORIO.Caching;
using Cachestruc = QUARORIO.CacheStructure;
using Localization = QUARORIO.Localized.Resources.Properties;
using CPTypes = QUARORIO.CPTypes;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CacheStructure.Job;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Cache.Interface;
using System.Globalization;
using QUARORIO.Caching;


namespace QUARORIO.ColorProof.JobListView.Queue
{
    [Log("Queue")]
	public class QuarorioJobQueueItemObserver : TraceBase<QuarorioJobQueueItemObserver>, IJobQueueItemDataAccessor
	{
        private ICPSystem _cpSystem;
        private IQueueStripItemFactory _listFactory;

        private bool _fastAreaPreview;

        private IPreviewRequestor _previewRequestor, _filePreviewRequestor;
        private bool _previewRequestStarted;

        #region Colors

        Color _rippingColor;
        Color _printingColor;
        Color _readyColor;
        Color _onHoldColor;
        Color _waitForUserColor;
        Color _errorColor;
        Color _unknownStatusColor;

        #endregion

        private Guid _jobID;
        private double _jobSize;

        private readonly UpdateEventSink _propertyUpdateEventSink;
        private readonly UpdateEventSink _progressUpdateEventSink;

        private CPTypes.PrintStatus _lastJobState = CPTypes.PrintStatus.Unknown;
        public Guid ID
        {
            get { return _jobID; }
        }

        class UpdateEventSink : ICacheClient<ICachedJob>
        {
            private readonly QuarorioJobQueueItemObserver _parent;
            private readonly bool _propertyUpdate;

            public UpdateEventSink(QuarorioJobQueueItemObserver parent, bool propertyUpdate)
            {
                _parent = parent;
                _propertyUpdate = propertyUpdate;
            }

            #region ICacheClient<ICachedJob> Members

            void ICacheClient<ICachedJob>.OnCacheItemUpdate(ICachedJob item)
            {
                _parent.OnCacheItemUpdate(item, _propertyUpdate);
            }

            #endregion
        }

        public QuarorioJobQueueItemObserver(ICPSystem cpSystem, IQueueStripItemFactory listFactory, bool fastAreaPreview, Guid jobID)
		{
            _cpSystem = cpSystem;
			_listFactory = listFactory;
            _fastAreaPreview = fastAreaPreview;
            _jobID = jobID;
            
            _propertyUpdateEventSink = new UpdateEventSink(this, true);
            _progressUpdateEventSink = new UpdateEventSink(this, false);
			InitData();
		}

        private void InitData()
        {
            CreatePreviewRequestor();
            
            _rippingColor = Color.FromArgb(255, 177, 177, 177);
            _printingColor = Color.FromArgb(255, 41, 125, 41);
            _readyColor = Color.FromArgb(255, 90, 212, 107);
            _onHoldColor = Color.FromArgb(255, 135, 180, 255);
            _waitForUserColor = Color.FromArgb(255, 255, 162, 0);
            _errorColor = Color.FromArgb(255, 178, 43, 43);
            _unknownStatusColor = Color.DeepPink;
        }

        private void CreatePreviewRequestor()
        {
            if (_previewRequestor != null)
                return;

            _previewRequestor = _cpSystem.SystemCreatorPreviewRequestor(_cpSystem, OnPreviewChange, _listFactory.MainCache, @"QueueStripListItem", _fastAreaPreview);
            _previewRequestor.MaxJobPreviewSize = new Size { Width = 40, Height = 40 };
            _previewRequestor.JobPreviewAlways = true;
            _previewRequestor.EnableSoftProof = QUARORIO.CP.Properties.Settings.Default.SoftProofForQueue;

            bool foundMatch = false;

            foreach (var devID in _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(CPTypes.System.PrinterTypeFilter.InkjetPrintersOnlyAndDevices))
            {
                if (devID == new Guid("e4b2dff3-adc4-4901-828a-31ac133f042b") ||
                    devID == new Guid("418fecb1-a1f7-4b61-ab33-94dfd86bfa48") ||
                    devID == new Guid("D4830BC2-91F1-40AA-B97F-3B162AD66670") ||
                    devID == new Guid("5148AF01-8D48-46ED-9248-F48C4F302B81") ||
                    devID == new Guid("6C999C83-A0F5-48A8-86CA-D5363A2130E0") ||
                    devID == new Guid("A03303B8-B474-4EE7-A278-2B37147572BA") ||
                    devID == new Guid("6ACC6401-B1F2-4994-9378-910A6D93B0DB"))
                {
                    foundMatch = true;
                    break;
                }
            }

            if (foundMatch)
            {
                _filePreviewRequestor = _cpSystem.SystemCreatorPreviewRequestor(_cpSystem, OnFilePreviewChange,
                    _listFactory.MainCache, @"QueueStripListItem", _fastAreaPreview);

                _filePreviewRequestor.MaxJobPreviewSize = new Size { Width = 400, Height = 400 };
                _filePreviewRequestor.JobPreviewAlways = true;
                _filePreviewRequestor.EnableSoftProof = QUARORIO.CP.Properties.Settings.Default.SoftProofForQueue;
            }
        }

        public void GetPictureData()
        {
#if DEBUG
            Debug.WriteLine("GetPictureData start", GetType().Name + "_" + _jobID.ToString());
#endif

            if (!_previewRequestStarted && _jobID != Guid.Empty)
            {
#if DEBUG
                Debug.WriteLine("GetPictureData job preview started", GetType().Name + "_" + _jobID.ToString());
#endif

                CreatePreviewRequestor();
                _previewRequestor.CreateJobPreview(_jobID);

                if (_filePreviewRequestor != null)
                    _filePreviewRequestor.CreateJobPreview(_jobID);

                _previewRequestStarted = true;
            }
        }

        public void UnloadPictureData()
        {
#if DEBUG
            Debug.WriteLine("UnloadPictureData start", GetType().Name + "_" + _jobID.ToString());
#endif

            if (_jobID != Guid.Empty && _previewRequestor != null)
            {
#if DEBUG
                Debug.WriteLine("UnloadPictureData job preview deleted", GetType().Name + "_" + _jobID.ToString());
#endif

                _previewRequestor.CancelJobPreview();
                _previewRequestor.Dispose();
                _previewRequestor = null;
                _previewRequestStarted = false;
            }

            if (_jobID != Guid.Empty && _filePreviewRequestor != null)
            {
                _filePreviewRequestor.CancelJobPreview();
                _filePreviewRequestor.Dispose();
                _filePreviewRequestor = null;
            }
        }

        private void OnFilePreviewChange(object sender, LayoutPreviewEventArgs e)
        {
            try
            {
                string path = Path.Combine(Path.GetTempPath(), "QUARORIO_Preview");
                path = Path.Combine(path, _jobID.ToString());
                path = Path.ChangeExtension(path, "jpg");
                e.PreviewImage.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch { }
        }

        private void OnPreviewChange(object sender, LayoutPreviewEventArgs e)
        {
#if DEBUG
            Debug.WriteLine("OnPreviewChange", GetType().Name + "_" + _jobID.ToString());
#endif

            _previewRequestStarted = false;
            OnJobPreviewCreated((Image)e.PreviewImage.Clone());
        }

        #region Event: PrinterInfoChanged

        public event EventHandler<CPTypes.Interfaces.PrinterInfoChangedEventArgs> PrinterInfoChanged;

        private void OnPrinterInfoChanged(int jobsNumberAllDelta, int jobsNumberWarningDelta, int jobsNumberErrorDelta, double jobsCoverageSquareMeterDelta)
        {
            OnPrinterInfoChanged(new CPTypes.Interfaces.PrinterInfoChangedEventArgs(jobsNumberAllDelta, jobsNumberWarningDelta, jobsNumberErrorDelta, jobsCoverageSquareMeterDelta));
        }

        private void OnPrinterInfoChanged(CPTypes.Interfaces.PrinterInfoChangedEventArgs e)
        {
            if (PrinterInfoChanged != null)
                PrinterInfoChanged(this, e);
        }

        #endregion

        #region Event: JobPreviewCreated

        public event EventHandler<ImageCreatedEventArgs> JobPreviewCreated;

        private void OnJobPreviewCreated(Image preview)
        {
            OnJobPreviewCreated(new ImageCreatedEventArgs(preview));
        }

        private void OnJobPreviewCreated(ImageCreatedEventArgs e)
        {
            if (JobPreviewCreated != null)
                JobPreviewCreated(this, e);
        }
        #endregion

        #region Event: JobStateChanged 

        public event EventHandler<StateChangedEventArgs> JobStateChanged;

        private void OnJobStateChanged(StateChangedEventArgs e)
        {
            if (JobStateChanged != null)
                JobStateChanged(this, e);
        }

        public void OnJobStateChanged(QuarorioJobQueueItemData jobQueueItemData)
        {
            OnJobStateChanged(new StateChangedEventArgs(jobQueueItemData));
        }

        #endregion

        private void SetJobForGUI(QuarorioJobQueueItemData jobQueueItemData)
        {
            switch (jobQueueItemData.PrintStatus)
            {
                case CPTypes.PrintStatus.InRip:
                    jobQueueItemData.StateColor = _rippingColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_ripping;
                    break;

                case CPTypes.PrintStatus.Proofing:
                case CPTypes.PrintStatus.Measuring:
                case CPTypes.PrintStatus.GeneratingReport:
                case CPTypes.PrintStatus.Printing:
                    jobQueueItemData.StateColor = _printingColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_printing;
                    break;

                case CPTypes.PrintStatus.ReadyToPrint:
                    jobQueueItemData.StateColor = _readyColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_ready;
                    break;

                case CPTypes.PrintStatus.WaitingForNesting:
                    jobQueueItemData.StateColor = _readyColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_waiting_for_nesting;
                    break;

                case CPTypes.PrintStatus.Held:
                case CPTypes.PrintStatus.OnHoldForCalibration:
                    jobQueueItemData.StateColor = _onHoldColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_hold;
                    break;

                case CPTypes.PrintStatus.WaitingForPaper:
                    jobQueueItemData.StateColor = _waitForUserColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_waiting_for_paper_change;
                    break;

                case CPTypes.PrintStatus.Error:
                    jobQueueItemData.StateColor = _errorColor;
                    jobQueueItemData.StateIcon = Resources._0320_Printqueue_error;
                    break;

                case CPTypes.PrintStatus.Calibrating:
                case CPTypes.PrintStatus.ColorCompensating:
                case CPTypes.PrintStatus.Denesting:
                case CPTypes.PrintStatus.SheetCoverageCalculation:
                    jobQueueItemData.StateColor = _printingColor;
                    jobQueueItemData.StateIcon = null;
                    break;

                default:
                    jobQueueItemData.StateColor = _unknownStatusColor;
                    jobQueueItemData.StateIcon = null;
                    break;
            }

            if (!string.IsNullOrEmpty(jobQueueItemData.ToolTipString) && jobQueueItemData.Progress > 0 &&
                jobQueueItemData.Progress < 100)
            {
                jobQueueItemData.ToolTipString =
                    string.Format(Localization.Resources.ShortPercentThroughTaskFormat,
                    jobQueueItemData.ToolTipString,
                    jobQueueItemData.Progress.ToString(NumberFormatInfo.InvariantInfo));
            }
        }

        private void CheckChangesNeededForPrinterInfoControlWhenJobStateChanged(QuarorioJobQueueItemData jobQueueItemData, bool propertyUpdate)
        {
            int jobsNumberAllDelta = 0;
            int jobsNumberWarningDelta = 0;
            int jobsNumberErrorDelta = 0;
            double jobsCoverageSquareMeterDelta = 0;

            if (propertyUpdate)
            {
                try
                {
                    double jobSize;

                    if (_cpSystem.SystemDB.DBGUI.GetMediaSizeUsedByJob(_jobID, out jobSize))
                    {
                        string layoutXmlFull;
                        if (_cpSystem.SystemDB.DBGUI.GetLayoutXmlFromJobTable(_jobID, out layoutXmlFull))
                        {
                            XmlDocument layoutXmlDocument = new XmlDocument();
                            layoutXmlDocument.XmlResolver = null;
                            layoutXmlDocument.LoadXml(layoutXmlFull);

                            XmlNode unitNode = layoutXmlDocument.DocumentElement.SelectSingleNode("UnitID");

                            if (unitNode != null)
                            {
                                Guid unitID = Guid.Empty;
                                if (Guid.TryParse(unitNode.InnerText, out unitID))
                                {
                                    if (_cpSystem.SystemPools.Units.GetLengthUnit(unitID) == LengthUnit.inch)
                                        jobSize = _cpSystem.SystemPools.Units.ConvertArea(LengthUnit.inch, LengthUnit.Meters, jobSize);
                                }
                            }
                        }
                        

                        if (_jobSize != jobSize)
                        {
                            jobsCoverageSquareMeterDelta = jobSize - _jobSize;
                            _jobSize = jobSize;
                        }
                    }
                    else
                    {
                        Trace(TraceLevels.Warning, "Could not get job size from database.");
                    }
                }
                catch (Exception ex)
                {
                    Trace(ex, "CheckChangesNeededForPrinterInfoControlWhenJobStateChanged");
                }
            }

            if (_lastJobState == CPTypes.PrintStatus.Error && jobQueueItemData.PrintStatus != CPTypes.PrintStatus.Error)
                jobsNumberErrorDelta = -1;

            if (_lastJobState != CPTypes.PrintStatus.Error && jobQueueItemData.PrintStatus == CPTypes.PrintStatus.Error)
                jobsNumberErrorDelta = +1;

            if (_lastJobState == CPTypes.PrintStatus.WaitingForPaper && jobQueueItemData.PrintStatus != CPTypes.PrintStatus.WaitingForPaper)
                jobsNumberWarningDelta = -1;

            if (_lastJobState != CPTypes.PrintStatus.WaitingForPaper && jobQueueItemData.PrintStatus == CPTypes.PrintStatus.WaitingForPaper)
                jobsNumberWarningDelta = +1;

            _lastJobState = jobQueueItemData.PrintStatus;

            if (jobsNumberAllDelta != 0 || jobsNumberWarningDelta != 0 || jobsNumberErrorDelta != 0 || jobsCoverageSquareMeterDelta != 0)
            {
                OnPrinterInfoChanged(jobsNumberAllDelta, jobsNumberWarningDelta, jobsNumberErrorDelta, jobsCoverageSquareMeterDelta);
            }
            
        }

        private void OnCacheItemUpdate(ICachedJob item, bool propertyUpdate)
        {
            QuarorioJobQueueItemData jobQueueItemData = new QuarorioJobQueueItemData();
            
            jobQueueItemData.CreationTime = DateTime.Now;
            jobQueueItemData.PrintStatus = CPTypes.PrintStatus.Unknown;
            jobQueueItemData.Priority = 0;
            jobQueueItemData.Progress = 0;
            jobQueueItemData.StateColor = _unknownStatusColor;
            jobQueueItemData.StateIcon = null;
            jobQueueItemData.ToolTipString = String.Empty;
            
            if (item != null)
            {
                if (item is ICachedJob)
                {
                    jobQueueItemData.Progress = ((ICachedJob)item).HeaderProgress;
                    jobQueueItemData.PrintStatus = (CPTypes.PrintStatus)((ICachedJob)item).HeaderStatus;
                    jobQueueItemData.CreationTime = ((ICachedJob)item).Job.Created;
                    jobQueueItemData.Priority = ((ICachedJob)item).Job.Priority;

                    if ((string.IsNullOrEmpty(((ICachedJob)item).HeaderMessage)))
                    {
                        jobQueueItemData.ToolTipString = String.Empty;
                    }
                    else
                    {
                        jobQueueItemData.ToolTipString = ((ICachedJob)item).HeaderMessage;
                    }
                }
            }

            CheckChangesNeededForPrinterInfoControlWhenJobStateChanged(jobQueueItemData, propertyUpdate);
            SetJobForGUI(jobQueueItemData);
            
            OnJobStateChanged(jobQueueItemData);
        }

        public void SetAfterJob(IJobQueueItemData second)
        {
            if (second == null)
                throw new ArgumentNullException(@"second");

            _cpSystem.SystemDB.DBGUI.UpdateJobPriorityAndUpdateTimeColums(_jobID, second.Priority, new DateTime(second.CreationTime.Ticks + 1));
        }

        public void StartDataRetrieval()
        {
            _listFactory.CacheManager.GetCacheItem(_jobID, _propertyUpdateEventSink, CacheUpdateType.Properties, false);
            _listFactory.CacheManager.GetCacheItem(_jobID, _progressUpdateEventSink , CacheUpdateType.Progress, false);

            OnPrinterInfoChanged(1, 0, 0, 0);
        }

        public void StopDataRetrieval()
        {
            _listFactory.CacheManager.Cancel(_jobID, _propertyUpdateEventSink);
            _listFactory.CacheManager.Cancel(_jobID, _progressUpdateEventSink);

            if (_previewRequestor != null)
            {
                _previewRequestor.Dispose();
                _previewRequestor = null;
            }

            if (_filePreviewRequestor != null)
            {
                _filePreviewRequestor.Dispose();
                _filePreviewRequestor = null;
            }

            CheckChangesNeededForPrinterInfoControlWhenJobRemoved();
        }

        private void CheckChangesNeededForPrinterInfoControlWhenJobRemoved()
        {
            int jobsNumberErrorDelta = 0;
            int jobsNumberWarningDelta = 0;
            double jobsCoverageSquareMeterDelta = -_jobSize;

            if (_lastJobState == CPTypes.PrintStatus.Error)
                jobsNumberErrorDelta = -1;

            if (_lastJobState == CPTypes.PrintStatus.WaitingForPaper)
                jobsNumberWarningDelta = -1;

            OnPrinterInfoChanged(-1, jobsNumberWarningDelta, jobsNumberErrorDelta, jobsCoverageSquareMeterDelta);
        }
	}
}
