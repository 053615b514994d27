using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.CaliContainers
{
    /// <summary>
    /// What a calibration check job is made of: the check settings of the printer, the calibration
    /// detail and calibration set binding it checks, the software filter of its strip and, for a
    /// check of the second kind (CaliCheckV2), the calibration file that is printed as the job's
    /// image. The job uses the calibration check job template, goes before all other jobs and
    /// holds one image.
    /// </summary>
    public class CaliCheckJobCreatorParam : IJobCreatorParams
    {
        private readonly Dictionary<string, IPageSelectionInfo> _fileList = new Dictionary<string, IPageSelectionInfo>();

        /// <summary>
        /// The calibration check settings of the printer; the job is printed on their printer.
        /// </summary>
        public CaliCheckSettings Settings { get; set; }

        /// <summary>
        /// The calibration container detail that is checked; it is the standard detail of the job.
        /// </summary>
        public Guid CaliContainerDetail { get; set; }

        public Guid CalibrationSetBindingID { get; set; }

        /// <summary>
        /// The software filter of the images; Notset leaves their filter as it is.
        /// </summary>
        public StandardProofControlFilter SoftWareFilter { get; set; }

        /// <summary>
        /// True for a check that prints the calibration file of FileList through the usual job
        /// creation; false for the check that builds its job around the calibration strip alone.
        /// </summary>
        public bool IsCaliCheckV2 { get; set; }

        public Dictionary<string, IPageSelectionInfo> FileList
        {
            get { return _fileList; }
        }

        public Guid PrinterID
        {
            get { return Settings != null ? Settings.PrinterID : Guid.Empty; }
        }

        public string CustomStandardProfile
        {
            get { return string.Empty; }
        }

        public Guid StandardDetail
        {
            get { return CaliContainerDetail; }
        }

        public int MaxImagesInJob
        {
            get { return 1; }
        }

        public Guid Genetic1BitPattern
        {
            get { return Guid.Empty; }
        }

        public int JobPriority
        {
            get { return Int32.MaxValue; }
        }

        public Guid JobTemplate
        {
            get { return JobTemplateIDs.DefaultCaliCheckJobTID; }
        }

        public PrintJobPurpose JobPurpose
        {
            get { return PrintJobPurpose.CalibrationCheck; }
        }
    }
}
