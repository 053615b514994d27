/*
 * Holds the nesting settings for one workflow: its identifiers and name, priority and copy count,
 * a large-image strategy, switches for local printing, remote-proofing export and
 * one-image-per-job handling, and a map of per-printer settings. Each property is a plain get/set
 * over its backing field. None of them checks values or raises change notifications, so consumers
 * must read the current values themselves and do any range checking.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.Workflow
{
    /// <summary>
    /// contains nesting information that can be configured in the workflow specific UI
    /// </summary>
    public class WorkflowNestingInformation
    {   
        #region WorkflowNestingSettings members 

        /// <summary>
        /// Priority and Copies start at zero. Their setters accept any Int32, negatives included,
        /// so code that reads them must enforce any bounds it needs.
        /// </summary>
        private int _priority = 0;
        private int _copies = 0;
        /// <summary>
        /// JobCopiesForNesting is stored separately from Copies, and nothing in this class keeps
        /// the two consistent.
        /// </summary>
        private bool _jobCopiesForNesting = false;

        /// <summary>
        /// Not assigned here, so a new instance holds the default value of LargeImage until
        /// LargeImageStrategy is set.
        /// </summary>
        private LargeImage _largeImage;

        /// <summary>
        /// These six switches all start false and can be set independently. The class enforces no
        /// combination among them, for example between IsOneImagePerJobUseCase and
        /// ContinueCreatingOneImagePerJob.
        /// </summary>
        private bool _isPrintOnLocalPrinterBeforeExporting = false;
        private bool _isExportJobForRemoteProofing = false;
        private bool _isOneImagePerJobUseCase = false;
        private bool _oneImagePerJobNeedsFrameDuplication = false;
        private bool _continueCreatingOneImagePerJob = false;
        private bool _holdFinishedJobs = false;

        /// <summary>
        /// Both identifiers start as Guid.Empty. A consumer that sees Guid.Empty here is looking at
        /// a setting that was never assigned.
        /// </summary>
        private Guid _workflowID = Guid.Empty;
        private Guid _nestingTemplateID = Guid.Empty;
        /// <summary>
        /// Starts as an empty string rather than null. The setter still stores whatever it is
        /// given, null included.
        /// </summary>
        private String _workflowName = String.Empty;

        //nesting printerSettings
        private Dictionary<Guid, NestingPrinterSettings> _printers = new Dictionary<Guid, NestingPrinterSettings>();
        #endregion

        #region WorkflowNestingSettings constructors
        public WorkflowNestingInformation()
        {
        }
        #endregion

        #region WorkflowNestingSettings properties
        public Guid WorkflowID
        {
            get
            {
                return this._workflowID;
            }
            set
            {
                this._workflowID = value;
            }
        }

        public Guid NestingTemplateID
        {
            get
            {
                return this._nestingTemplateID;
            }
            set
            {
                this._nestingTemplateID = value;
            }
        }

        public Int32 Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                this._priority = value;
            }
        }

        public Int32 Copies
        {
            get
            {
                return this._copies;
            }
            set
            {
                this._copies = value;
            }
        }

        public bool JobCopiesForNesting
        {
            get
            {
                return this._jobCopiesForNesting;
            }
            set
            {
                this._jobCopiesForNesting = value;
            }
        }

        public string WorkflowName
        {
            get
            {
                return this._workflowName;
            }
            set
            {
                this._workflowName = value;
            }
        }

        public LargeImage LargeImageStrategy
        {
            get
            {
                return this._largeImage;
            }
            set
            {
                this._largeImage = value;
            }
        }

        /// <summary>
        /// Has no setter: the dictionary created with the instance stays the same object for its
        /// whole lifetime. Callers add, replace or remove NestingPrinterSettings entries, keyed by
        /// Guid, directly on the returned reference, and the changes are visible to every other
        /// holder of this object.
        /// </summary>
        public Dictionary<Guid, NestingPrinterSettings> Printers
        {
            get
            {
                return this._printers;
            }
        }

        public bool IsPrintOnLocalPrinterBeforeExporting
        {
            get
            {
                return this._isPrintOnLocalPrinterBeforeExporting;
            }
            set
            {
                this._isPrintOnLocalPrinterBeforeExporting = value;
            }
        }

        public bool IsExportJobForRemoteProofing
        {
            get
            {
                return this._isExportJobForRemoteProofing;
            }
            set
            {
                this._isExportJobForRemoteProofing = value;
            }
        }

        public bool IsOneImagePerJobUseCase
        {
            get
            {
                return this._isOneImagePerJobUseCase;
            }
            set
            {
                this._isOneImagePerJobUseCase = value;
            }
        }

        public bool OneImagePerJobNeedsFrameDuplication
        {
            get
            {
                return this._oneImagePerJobNeedsFrameDuplication;
            }
            set
            {
                this._oneImagePerJobNeedsFrameDuplication = value;
            }
        }

        public bool ContinueCreatingOneImagePerJob
        {
            get
            {
                return this._continueCreatingOneImagePerJob;
            }
            set
            {
                this._continueCreatingOneImagePerJob = value;
            }
        }

        /// <summary>
        /// Reads and writes the _holdFinishedJobs flag, which is false by default. Callers must use
        /// the property name as spelled here.
        /// </summary>
        public bool HoldFinisehedJobs
        {
            get
            {
                return this._holdFinishedJobs;
            }
            set
            {
                this._holdFinishedJobs = value;
            }
        }
        #endregion
    }
}
