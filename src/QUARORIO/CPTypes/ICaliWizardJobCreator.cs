/*
 * Declares the creation of calibration-wizard jobs for a printer, in an automatic and an
 * interactive form, each reporting through an IQuarorioResult and returning the new frame and job
 * identities through out parameters. The properties and the OnModifyDefaultPrinterSettings event
 * let callers adjust how jobs are created.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes
{
  public interface ICaliWizardJobCreator
  {
    /// <summary>
    /// The automatic variant takes the printer and the calibration by ID and returns the IJob
    /// object itself along with the frame ID.
    /// </summary>
    QuarorioResult.IQuarorioResult NewAutoCaliWizardJob(string chartFileNamePath, string caliFileNamePath, Guid printerID, Guid PrinterCaliID, QUARORIO.CP.CaliContainers.CaliContainer.Binding caliContainerBinding, string[] labels, StandardProofControlFilter caliSWFilter, out Guid frameID, out IJob job);

    QuarorioResult.IQuarorioResult NewCaliWizardJob(string chartFileNamePath, string caliFileNamePath, string[] labelText, PrinterBase printer, Guid PrinterCaliID, CaliContainer caliContainer, 
                                          StandardProofControlFilter caliSWFilter, out Guid frameID, out Guid jobID);
    /// <summary>
    /// Takes a collection of chart files and returns a collection of frame IDs alongside a single
    /// job ID.
    /// </summary>
    QuarorioResult.IQuarorioResult NewCaliWizardJob(IList<string> chartFileNamePathCollection, string caliFileNamePath, string[] labelText, PrinterBase printer, Guid PrinterCaliID, CaliContainer container,
                                          StandardProofControlFilter caliSWFilter, out IList<Guid> frameIDCollection, out Guid jobID);

    event ModifyDefaultPrinterSettings OnModifyDefaultPrinterSettings;

    bool CustomBackground { get; set; }

    double CustomBackgroundIntensity { get; set; }

    QUARORIO.BasicTypes.States.PreLinType PrelinJobType { get; set; }
    
    bool UseBackgroundGenerationInfoFromCali { get; set; }
  }
}
