using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CPTools.Pools.Pools.WFUpdateCaching
{
  /// <summary>
  /// Keeps each printer's calibration container binding during a workflow update so the binding can
  /// be applied again afterwards.
  /// </summary>
  [Log("Workflow")]
  [ComVisible(false)]
  public class KeepPrinterCaliCache : TraceBase<KeepPrinterCaliCache>
  {

    private Dictionary<Guid, Guid> _printer2CaliContainerID = new Dictionary<Guid, Guid>();

    #region Methods

    public void Save(Guid printerID, IWFPrinterProperties theIWFPrinterProperties)
    {
      Trace(TraceLevels.Verbose, "Save Workflow Properties");
      // If the properties are null, nothing is recorded for that printer.
      if (theIWFPrinterProperties != null)
      {
        Guid CalibrationContainerID = theIWFPrinterProperties.CalibrationSet.CaliContainerBindingID;
        // Each printer can be saved only once. Saving the same printer ID again throws
        // ArgumentException.
        _printer2CaliContainerID.Add(printerID, CalibrationContainerID);
      }
    }

    public void Restore(ICPSystem cpSystem, IWorkflow workflow)
    {
      if (workflow == null) { return; }
      Trace(TraceLevels.Verbose, "Restore: " + workflow.Name);

      // The map is not cleared here, so every call to Restore applies all saved bindings again.
      foreach (KeyValuePair<Guid, Guid> printer2CaliContainerID in _printer2CaliContainerID)
      {
        TraceIf(!(workflow.WFPrinterSettings.ContainsKey(printer2CaliContainerID.Key)), TraceLevels.Warning, "Restore of printer settings not possible for workflow " + workflow.Name);
        //Before we insert a printer setting we have to check if the printer name is in workflow settings dictionary
        //because if the printer was deleted than this check shoud be true and no printer setting will be restored
        if (workflow.WFPrinterSettings.ContainsKey(printer2CaliContainerID.Key))
        {
          workflow.WFPrinterSettings[printer2CaliContainerID.Key].CalibrationSet.SetCalibrationBindingSystem(cpSystem.SystemPools.PrinterPool, cpSystem.SystemPools.CaliContainers, printer2CaliContainerID.Value, printer2CaliContainerID.Key);
        }
      }
    }

    #endregion Methods

  }
}
