/*
 * Read-only bundle of job creation inputs: files with their page selections keyed by string, the
 * target printer and calibration binding, standard and template choices, priority, purpose and a
 * limit on images per job.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CPTypes
{
  public interface IJobCreatorParams
  {
    Dictionary<string, IPageSelectionInfo> FileList { get; }
    Guid PrinterID { get; }
    Guid CalibrationSetBindingID { get; }
    string CustomStandardProfile { get; }
    Guid StandardDetail { get; }
    int MaxImagesInJob { get; }
    Guid Genetic1BitPattern { get; }
    int JobPriority { get; }
    Guid JobTemplate { get; }
    PrintJobPurpose JobPurpose { get; }
  }
}
