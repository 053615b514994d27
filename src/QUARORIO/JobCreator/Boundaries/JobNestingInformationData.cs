/*
 * Holds the state that nesting keeps for one job: a generated ID, the job, the printer, several
 * flags, the current processing error, a timestamped protocol of results and the last frame that
 * failed to place. Paper type, paper size, nesting template, calibration container, custom printer
 * settings and contone support have no fields of their own. Instead they read and write a
 * NestingPrinterSettings instance that the constructor creates. Apart from the read-only ID, every
 * property is a plain get and set with no checks, so callers decide what is consistent.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Workflow;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.JobCreator.Boundaries
{
    [ComVisible(false)]
    [LogAttribute("Nesting")]
    internal class JobNestingInformationData
    {
        /// <summary>
        /// The constructor overwrites this Empty value with a new Guid, so each instance gets its
        /// own ID, and there is no setter to change it.
        /// </summary>
        private Guid _id = Guid.Empty;
        private IJob _job;
        private Guid _printerID = Guid.Empty;

        /// <summary>
        /// Nesting printer setting.
        /// </summary>
        private NestingPrinterSettings _nestingPrinterSettings;

        /// <summary>
        /// Starts as a success result, so a new instance reports no error until ProcessingError is
        /// assigned.
        /// </summary>
        private IQuarorioResult _processingError = QuarorioResultFactory.GetSuccess();

        private bool _useLoadedPaper;
        private bool _holdFinishedJob;
        private bool _isMeasurableAreaUsedForNestingInternalStrips;
        private bool _isNestingCenterImage;

        /// <summary>
        /// Keyed by DateTime, so two results with the same timestamp share one key: Add would throw
        /// and the indexer would overwrite.
        /// </summary>
        private Dictionary<DateTime, IQuarorioResult> _protocol = new Dictionary<DateTime, IQuarorioResult>();
        /// <summary>
        /// Stays the default pair, with null frame and null result, until SetLastFrameFailedToPlace
        /// is called.
        /// </summary>
        private  KeyValuePair<IFrame, IQuarorioResult> _lastFrameFailedToPlace;

        /// <summary>
        /// Starts true; like the two flags below, it holds only until a caller sets it.
        /// </summary>
        private bool _isFinalizable = true;

        private bool _isJobLabelDefinitionUsed = true;

        private bool _isJobControlStripDefinitionUsed = true;

        #region Constructors
        public JobNestingInformationData()
        {
            _id = Guid.NewGuid();
            // Created here so that the forwarding properties never dereference a null settings
            // object on a fresh instance.
            _nestingPrinterSettings = new NestingPrinterSettings();
        }
        #endregion

        #region Public properties
        public Guid ID
        {
            get { return _id; }
        }

        public IJob Job
        {
            get { return _job; }
            set { _job = value; }
        }

        public Guid PrinterID
        {
            get { return _printerID; }
            set { _printerID = value; }
        }

        /// <summary>
        /// Along with the template, calibration, custom-settings and contone properties, this
        /// forwards to the shared NestingPrinterSettings object and has no backing field here.
        /// </summary>
        public Guid PaperTypeID
        {
            get { return _nestingPrinterSettings.PaperTypeID; }
            set { _nestingPrinterSettings.PaperTypeID = value; }
        }

        public Guid PaperSize
        {
            get { return _nestingPrinterSettings.PaperSize; }
            set { _nestingPrinterSettings.PaperSize = value; }
        }

        public Guid NestingTemplateID
        {
            get { return _nestingPrinterSettings.NestingTemplateID; }
            set { _nestingPrinterSettings.NestingTemplateID = value; }
        }

        public bool IsNestingCenterImage
        {
            get { return _isNestingCenterImage; }
            set { _isNestingCenterImage = value; }
        }

        public Guid CaliContainerID
        {
            get { return _nestingPrinterSettings.CaliContainerID; }
            set { _nestingPrinterSettings.CaliContainerID = value; }
        }

        public CustomPrinterSettings CustomPrinterSettings
        {
            get { return _nestingPrinterSettings.CustomPrinterSettings; }
            set { _nestingPrinterSettings.CustomPrinterSettings = value; }
        }

        public bool IsContoneAndDotProofImageSupported
        {
            get { return _nestingPrinterSettings.IsContoneAndDotProofImageSupported; }
            set { _nestingPrinterSettings.IsContoneAndDotProofImageSupported = value; }
        }

        public IQuarorioResult ProcessingError
        {
            get { return _processingError; }
            set { _processingError = value; }
        }
        public bool UseLoadedPaper
        {
            get { return _useLoadedPaper; }
            set { _useLoadedPaper = value; }
        }

        public bool HoldFinishedJob
        {
            get { return _holdFinishedJob; }
            set { _holdFinishedJob = value; }
        }

        public bool IsJobLabelDefinitionUsed 
        {
            get { return _isJobLabelDefinitionUsed; }
            set { _isJobLabelDefinitionUsed = value; }
        }

        public bool IsJobControlStripDefinitionUsed 
        {
            get { return _isJobControlStripDefinitionUsed; }
            set { _isJobControlStripDefinitionUsed = value; }
        }

        public bool IsMeasurableAreaUsedForNestingInternalStrips
        {
            get { return _isMeasurableAreaUsedForNestingInternalStrips; }
            set { _isMeasurableAreaUsedForNestingInternalStrips = value; }
        }

        /// <summary>
        /// The setter replaces the whole dictionary reference, so entries added to the old one are
        /// no longer seen through this property.
        /// </summary>
        public Dictionary<DateTime, IQuarorioResult> Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        public bool IsFinalizable
        {
            get { return _isFinalizable; }
            set { _isFinalizable = value;}
        }
       
        #endregion Public properties

        #region public method
        /// <summary>
        /// Overwrites any earlier pair, so only the most recent placement failure is kept.
        /// </summary>
        public void SetLastFrameFailedToPlace(IFrame frame, IQuarorioResult result)
        {
            _lastFrameFailedToPlace = new KeyValuePair<IFrame, IQuarorioResult>(frame, result);
        }

        public KeyValuePair<IFrame, IQuarorioResult> LastFrameFailedToPlace
        {
            get
            {
                return _lastFrameFailedToPlace;
            }
        }
        #endregion public method
    }
}
