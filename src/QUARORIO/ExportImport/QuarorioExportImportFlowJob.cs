/*
 * Imports an exported job into one workflow, as the flow variant of the base import job. The
 * caller sets WorkflowID and Order before the import runs. CheckTargetPrinterExistance uses that
 * workflow's printers to check the job's printer type. DeserializeReference runs a staged chain of
 * checks and imports, and each later stage is skipped once CollectedErrors holds anything.
 * SaveEntityToColorProof then writes one frame per image frame per copy into the workflow, each
 * with a job ticket, and starts its preview. All three share the base class's _resourceXml,
 * _importExportJob and CollectedErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using static QUARORIO.CPTypes.ExportImport.QuarorioExportImportConstantsEnums;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Caching.Interfaces;
using System.IO;
using System.Collections.Generic;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.CP.Printer;
using QUARORIO.Tools;

namespace QUARORIO.ExportImport
{
  public class QuarorioExportImportFlowJob : QuarorioExportImportJob, IExportImportFlowJob
  {
    #region Variables

    /// <summary>
    /// Target workflow for the written frames and for the printer lookup; stays Guid.Empty unless
    /// WorkflowID is set.
    /// </summary>
    private Guid _workflowId = Guid.Empty;
    /// <summary>
    /// Copied into every frame's job ticket as its Order.
    /// </summary>
    private string _order = string.Empty;

    #endregion

    #region Constructor

    public QuarorioExportImportFlowJob(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportimportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler, IQuarorioExportImportOpenColorCheck exportImportOpenColorCheck)
      : base(cpSystem, exportImportContainer, exportimportEntityTool, removedEntitiesHandler, exportImportOpenColorCheck)
    {
    }

    #endregion

    #region Properties

    public Guid WorkflowID
    {
      get
      {
        return _workflowId;
      }

      set
      {
        _workflowId = value;
      }
    }

    public string Order
    {
      get
      {
        return _order;
      }

      set
      {
        _order = value;
      }
    }

    protected ICPExportImportSystem CPExportImportSystem
    {
      get
      {
        // Yields null when the base system is not an ICPExportImportSystem.
        return ExportImportSystem as ICPExportImportSystem;
      }
    }

    #endregion

    #region Methods protected

    protected override void CheckTargetPrinterExistance()
    {
      XmlNode targetPrinterName = _resourceXml.SelectSingleNode("/Job/TargetPrinterName");
      XmlNode targetPrinterTypeID = _resourceXml.SelectSingleNode("/Job/ColorProcessCalibration/PrinterTypeID");
      Guid targetPrinterTypeGuid = Guid.Empty;

      // The base check is used when the job has no usable printer type ID (missing, unparsable or
      // empty) or names a target printer explicitly; only a bare type ID leads to the workflow
      // search below.
      if (targetPrinterTypeID == null || !Guid.TryParse(targetPrinterTypeID.InnerText, out targetPrinterTypeGuid) || targetPrinterTypeGuid == Guid.Empty)
      {
        base.CheckTargetPrinterExistance();
        return;
      }

      if (targetPrinterName != null)
      {
        base.CheckTargetPrinterExistance();
        return;
      }

      QUARORIO.Types.IWorkflow workflow = CPExportImportSystem.WorkflowPool.GetWorkflow(_workflowId);
      bool targetPrinterFound = false;

      // Every printer in the workflow's settings is tested, and there is no early exit, so one
      // match is enough to pass.
      foreach (Guid targetPrinterGuid in workflow.ReadOnlyPrinterSettings.Keys)
      {
        Guid targetPrinterTypeId = ExportImportSystem.WorkflowPools.PrinterPool.GetPrinterTypeID(targetPrinterGuid);

        // Printers whose type cannot be resolved are skipped rather than failing the check.
        if (targetPrinterTypeId == Guid.Empty)
        {
          continue;
        }

        // A type mismatch still counts when the job type's printer family lists this printer's
        // type. Example: job type A, workflow printer type B, and A's family contains B, so the
        // printer is accepted.
        if (targetPrinterTypeGuid != targetPrinterTypeId)
        {
          PrinterFamily printerFamily = _printerFamilies.SearchForPrinterFamilyByPrinterTypeId(targetPrinterTypeGuid);

          if (printerFamily == null || !printerFamily.PrinterTypes.Any(x => x.PrinterTypeId == targetPrinterTypeId))
          {
            continue;
          }
        }

        targetPrinterFound = true;
      }

      if (targetPrinterFound == false)
      {
        // The message carries an empty printer name and the job printer type's display name.
        throw new QuarorioExportImportException(QuarorioExportImportError.TargetRunMode3PrinterNotFound, string.Format(QuarorioExportImportResource.QuarorioExportImportJob_JobImport_TargetPrinterNotFoundByPrinterType_ErrorMessage, string.Empty, ExportImportSystem.WorkflowPools.PrinterTypePool.GetPrinterTypeName(targetPrinterTypeGuid)));
      }
    }

    protected override void DeserializeReference()
    {
      CheckUsedStandardList();

      CheckColorProcessInformations();

      ImportProofStandardIfNotExist();

      // From here on, each block runs only while CollectedErrors is empty. This keeps later steps
      // from working on a job that already failed an earlier check.
      if (CollectedErrors.Count == 0)
      {
        CheckOpenColorStandardForImport();
      }

      if (CollectedErrors.Count == 0)
      {
        List<QuarorioExportImportException> errors = DoLoadBalancing();

        CollectedErrors.AddRange(errors);
      }

      if (CollectedErrors.Count == 0)
      {
        ImportCustomStrips();

        StoreAllOriginalStrips();

        CheckInternalMeasurementDeviceStrips();
        CheckJobImageStripLayoutCorrectness();
        CheckJobImageStrips();
        SetNewCalibrationSetForImportedProofStandards();

        // A failed unit conversion is recorded rather than thrown, so the remaining gated blocks
        // are skipped while the method still completes.
        if (!ExportImportSystem.JobAccessor.ChangeUnit(ExportImportSystem.SystemDefaults.DefaultScreenUnit, ExportImportSystem.SystemDefaults.DefaultUnit, ExportImportSystem.WorkflowPools.Units.GetPoolDic(), _importExportJob).Succeeded)
        {
          CollectedErrors.Add(new QuarorioExportImportException(QuarorioExportImportError.UnitConversionFailed, QuarorioExportImportResource.QuarorioExportImportJob_Import_ErrorChangeUnit));
        }

        RemoveCutIfNotAllowed();
      }

      if (CollectedErrors.Count == 0)
      {
        SetLocalStandardsPropertiesAndAddToListForActivation();
        CheckSpotColorSets();
        FixWrongSpotColorNameInStripChannel();
      }

      if (CollectedErrors.Count == 0)
      {
        ImportReferencedImageLabelTemplates(null);
      }

      // The image backup settings are adjusted whether or not errors were collected.
      foreach (IImage x in GetAllImagesFromExportJob())
      {
        // For an Update with backup enabled, an empty or nonexistent destination is replaced by
        // the default backup folder. That folder is created first if it does not exist.
        if (this.ActionType == QuarorioActionType.Update && x.ImageFileCleanupBackupParams.DoBackup)
        {
          if (string.IsNullOrEmpty(x.ImageFileCleanupBackupParams.DestinationFolder) || !Directory.Exists(x.ImageFileCleanupBackupParams.DestinationFolder))
          {
            if (!ExportImportSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath.Exists)
            {
              ExportImportSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath.Create();
            }

            x.ImageFileCleanupBackupParams.DestinationFolder = ExportImportSystem.CP05ReceivingProofJobsSettings.DefaultBackupFolderPath.FullName;
          }
        }
        else if (!string.IsNullOrEmpty(x.ImageFileCleanupBackupParams.DestinationFolder) && !Directory.Exists(x.ImageFileCleanupBackupParams.DestinationFolder))
        {
          // In all other cases, a destination that is set but does not exist turns backup off and
          // clears the path. An empty destination is left as it is.
          x.ImageFileCleanupBackupParams.DoBackup = false;
          x.ImageFileCleanupBackupParams.DestinationFolder = string.Empty;
        }
      }

      // The existing job file is removed only for OverwriteProof and Update, even when errors were
      // collected.
      if (this.ActionType == QuarorioActionType.OverwriteProof || this.ActionType == QuarorioActionType.Update)
      {
        DeleteJobFile();
      }
    }

    protected override void SaveEntityToColorProof()
    {
      // IDs are reassigned before anything is written. On error the result is only logged, and the
      // method returns without writing any frame.
      IQuarorioResult result = ExportImportSystem.JobAccessor.ChangeJobIDs(_importExportJob);

      if (result.IsError)
      {
        Logging.Log(result);
        return;
      }

      List<IJobElement> frames = FrameTool.GetImageFrames(_importExportJob);
      // The loop runs over a snapshot because frames grows inside it. With Copies = 3, each
      // original gets two clones with fresh IDs, giving three frames. With Copies of 1 or less, no
      // clones are added.
      foreach (IJobElement frame in new List<IJobElement>(frames))
      {
        for (int i = 1; i < _importExportJob.Copies; i++)
        {
          IFrame copyFrame = (IFrame)((IFrame)frame).Clone();
          copyFrame.ID = Guid.NewGuid();
          frames.Add(copyFrame);
        }
      }

      foreach (IJobElement element in frames)
      {
        IFrame frame = element as IFrame;
        IImage image = FrameTool.GetImageFromFrame(frame);
        ProcessDefinition jobTicket = new ProcessDefinition();

        Guid standardID;
        ExportImportSystem.WorkflowPools.StdPool.GetStandardIDForStdDetail(image.ColorProcess.StandardDetailID, out standardID);
        jobTicket.ColorManagement = new QUARORIO.CPTypes.Classes.JobTicket.ColorManagement();
        // When the image's standard detail maps to no standard, the ticket names the profile in
        // use instead of a standard ID.
        if (standardID == Guid.Empty)
        {
          jobTicket.ColorManagement.ProfileName = FrameTool.GetUsedProfile(image);
        }
        else
        {
          jobTicket.ColorManagement.StandardId = standardID;
        }

        List<ISpotSetItem> spotSetList = new List<ISpotSetItem>(_importExportJob.SpotSetItems);

        // SpotSets stays unset when the job has no spot set items. Each item is mapped to a
        // SpotColorSetItem carrying its name, priority, internal name and source path.
        if (spotSetList.Count > 0)
        {
          jobTicket.SpotSets = spotSetList.ConvertAll<SpotColorSet>(s =>
          {
            SpotColorSetItem item = new SpotColorSetItem
            {
              Name = s.Name,
              Priority = s.Priority,
              InternalName = s.InternalSetName,
              Path = s.SpotDBSource
            };

            return item;
          });
        }

        frame.WorkflowID = _workflowId;

        frame.ContextID = _importExportJob.ContextID;
        frame.ImportPath = _importExportJob.ImportPath;
        frame.State = FrameState.Frame;

        // Frames are written with zero offsets, whatever layout position the export carried.
        frame.Layout.OffsetX = 0;
        frame.Layout.OffsetY = 0;
        jobTicket.Order = _order;

        (image.SourceImageDescription as IWritebleSourceImageDescription).ProcessDefinition = jobTicket;

        // The frame is persisted for nesting in the target workflow before its preview is started.
        ExportImportSystem.SystemDB.Entities.Frames.WriteFrameForNesting(frame, _workflowId);
        CPExportImportSystem.Preview.StartFramePreviewMakwer(frame);
      }
    }
    #endregion
  }
}
