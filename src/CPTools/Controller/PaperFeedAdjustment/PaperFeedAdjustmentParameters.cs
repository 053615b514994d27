/*
 * Parameter set for creating a paper feed adjustment print job for one printer. Most values are
 * fixed; only the printer, the calibration set binding, the file list contents and the iteration
 * counter vary per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.PaperFeedAdjustment;

namespace CPTools.Controller.PaperFeedAdjustment
{
    public class PaperFeedAdjustmentParameters : IJobCreatorParams, IPaperFeedAdjustmentJobCreatorParams
    {
        /// <summary>
        /// FileList exposes this dictionary itself, so callers fill it in place; it is never
        /// replaced.
        /// </summary>
        private Dictionary<string, IPageSelectionInfo> _files = new Dictionary<string, IPageSelectionInfo>();
        /// <summary>
        /// Stays -1 until a caller sets an iteration.
        /// </summary>
        private int _iteration = -1;

        public PaperFeedAdjustmentParameters(Guid printerId)
        {
            PrinterID = printerId;
        }

        public Dictionary<string, IPageSelectionInfo> FileList
        {
            get { return _files; }
        }

        public Guid PrinterID
        {
            get;
            set;
        }

        public Guid CalibrationSetBindingID
        {
            get;
            set;
        }

        /// <summary>
        /// Built anew on each read from the suite's application data path, giving &lt;app
        /// data&gt;\Profiles_Linear\CP_linear.mx4. The file's existence is not checked.
        /// </summary>
        public string CustomStandardProfile
        {
            get { return Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_Linear",
                    "CP_linear.mx4"); }
        }

        public Guid StandardDetail
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Each job carries at most one image.
        /// </summary>
        public int MaxImagesInJob
        {
            get { return 1; }
        }

        public Guid Genetic1BitPattern
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// The highest value an int can hold.
        /// </summary>
        public int JobPriority
        {
            get { return Int32.MaxValue; }
        }

        public Guid JobTemplate
        {
            get
            {
                return JobTemplateIDs.DefaultPaperFeedAdjustmenJobTID;
            }
        }

        public PrintJobPurpose JobPurpose
        {
            get { return PrintJobPurpose.PaperFeedAdjustment; }
        }

        public int CurrentIteration
        {
            get { return _iteration; }
            set { _iteration = value; }
        }
    }
}
