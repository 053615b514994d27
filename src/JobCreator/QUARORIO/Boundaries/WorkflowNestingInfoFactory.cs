/*
 * Builds the nesting information for a job or frame from the workflow it belongs to: workflow
 * settings, overrides from an optional nesting template, copies from the image's process
 * definition, and one settings entry per printer in use. The public overloads narrow step by step
 * from a job, to its first image frame that yields a result, to a frame with its resolved
 * workflow. The last public overload runs the private builder twice if needed: first filtering
 * printers by the frame's colour standard, then without that filter when no printer passed.
 * Building can change shared objects: it may reset a printer's calibration files and overwrite the
 * frame image's standard name.
 */
using System;
using System.Linq;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.Workflow;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.JobCreator;
using QUARORIO.Nesting;

namespace JobCreator.QUARORIO.Boundaries
{
    class WorkflowNestingInfoFactory
    {
        #region methods
        /// <summary>
        /// Child elements are tried in list order and the first non-null result wins. Null comes
        /// back when the job is null, the system has no workflows, or no image frame produces
        /// information.
        /// </summary>
        public static WorkflowNestingInformation GetWorkflowNestingInfo(IJob job, IJCSystem jcSystem)
        {
            if (job == null || jcSystem.Workflows == null)
            {
                return null;
            }
            foreach (var jobElement in job.ReadOnlyChildsList)
            {
                if (FrameUtil.IsImageFrame(jobElement))
                {
                    // The cast relies on IsImageFrame having accepted the element. A failed cast
                    // gives null, which the frame overload turns into a null result.
                    var nestingInfo = GetWorkflowNestingInfo(jobElement as IFrame, jcSystem);
                    if (nestingInfo != null)
                    {
                        return nestingInfo;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The workflow is looked up by the frame's WorkflowID. If no workflow is found, the
        /// private builder returns null for it.
        /// </summary>
        public static WorkflowNestingInformation GetWorkflowNestingInfo(IFrame frame, IJCSystem jcSystem)
        {
            if (frame == null || jcSystem.Workflows == null)
            {
                return null;
            }
            IWorkflow relatedWorkflow = jcSystem.Workflows.Get(frame.WorkflowID);
            return GetWorkflowNestingInfo(frame, relatedWorkflow, jcSystem);
        }

        /// <summary>
        /// Example: a workflow has three printers in use and none passes the standard check, so the
        /// first pass returns zero printers; the second pass with useFrameData false then includes
        /// all three. A null first result (no workflow or an exception) is returned as is, without
        /// a retry.
        /// </summary>
        public static WorkflowNestingInformation GetWorkflowNestingInfo(IFrame frame, IWorkflow workflow, IJCSystem jcSystem)
        {
            WorkflowNestingInformation nestingInfo = GetWorkflowNestingInfo(frame, workflow, jcSystem, true);
            if (nestingInfo != null && nestingInfo.Printers.Count == 0)
            {
                nestingInfo = GetWorkflowNestingInfo(frame, workflow, jcSystem, false);
            }
            return nestingInfo;
        }

        /// <summary>
        /// Returns false only when a standard resolves and has no active detail for the given
        /// calibration container. It returns true when there is no process definition or colour
        /// management, when no standard resolves, or when an active detail exists. A non-empty
        /// StandardId takes precedence over StandardName.
        /// </summary>
        private static bool ActivateStandardApiStandard(IJCSystem jcSystem, ProcessDefinition processDefinition, Guid caliId)
        {
            if (processDefinition == null || processDefinition.ColorManagement == null)
            {
                return true;
            }
            Guid stdId = processDefinition.ColorManagement.StandardId;
            Standard std = null;
            if (stdId != Guid.Empty)
            {
                std = jcSystem.Pools.StdPool.GetStandard(stdId);
            }
            else if (!string.IsNullOrEmpty(processDefinition.ColorManagement.StandardName))
            {
                std = jcSystem.Pools.StdPool.GetStandardByName(processDefinition.ColorManagement.StandardName);
            }

            if (std != null)
            {
                Guid stdDetailId = Guid.Empty;
                // The outcome is judged by the out id alone; the method's return value is not
                // inspected.
                jcSystem.Pools.StdPool.GetFirstActiveStandardDetailFromStandard(std.ID, caliId, out stdDetailId);
                if (stdDetailId == Guid.Empty)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With useFrameData false, every in-use printer is added without the standard check, and
        /// the frame image is not modified.
        /// </summary>
        private static WorkflowNestingInformation GetWorkflowNestingInfo(IFrame frame, IWorkflow workflow, IJCSystem jcSystem, bool useFrameData)
        {
            if (workflow == null)
            {
                return null;
            }
            try
            {
                WorkflowNestingInformation nestingInfo = new WorkflowNestingInformation();
                nestingInfo.WorkflowID = workflow.ID;
                nestingInfo.NestingTemplateID = workflow.NestingTemplate;
                nestingInfo.Priority = workflow.Priority;
                nestingInfo.Copies = workflow.Copies;
                nestingInfo.JobCopiesForNesting = workflow.JobCopiesForNesting;
                nestingInfo.WorkflowName = workflow.Name; 
                nestingInfo.IsExportJobForRemoteProofing = IsExportJobForRemoteProofing(frame, workflow);

                nestingInfo.IsPrintOnLocalPrinterBeforeExporting = IsPrintOnLocalPrinterBeforeExporting(frame, workflow);
                // Starts from the workflow flag; a nesting template, if set, replaces it below.
                nestingInfo.HoldFinisehedJobs = workflow.PutOnHoldConnectJob;
                if (workflow.ImageProcessSettings != null)
                {
                    nestingInfo.LargeImageStrategy = workflow.ImageProcessSettings.LargerThanPaper;
                }
                INestingTemplate template = null;

                //load nesting settings from template
                if (workflow.NestingTemplate != Guid.Empty)
                {
                    // If the template lookup yields null, reading HoldFinishedJob throws, and the
                    // catch below turns that into a null result.
                    template = jcSystem.NestingTemplates.Get(workflow.NestingTemplate);
                    nestingInfo.HoldFinisehedJobs = template.HoldFinishedJob;
                }

                //nesting options

                bool isOneImagePerJob = NestingTemplate.IsOneImagePerJob(template);
                // Truth table for a non-one-image template: export off gives duplication on and
                // continue off; export on with local print gives duplication on and continue off;
                // export on without local print gives duplication off and continue on.
                nestingInfo.IsOneImagePerJobUseCase = isOneImagePerJob || nestingInfo.IsExportJobForRemoteProofing;
                nestingInfo.OneImagePerJobNeedsFrameDuplication = isOneImagePerJob == false
                                                                    && (nestingInfo.IsExportJobForRemoteProofing == false
                                                                        || nestingInfo.IsPrintOnLocalPrinterBeforeExporting);
                nestingInfo.ContinueCreatingOneImagePerJob = isOneImagePerJob
                                                                || (nestingInfo.IsExportJobForRemoteProofing
                                                                    && nestingInfo.IsPrintOnLocalPrinterBeforeExporting == false);
                // Image copies override the workflow copies only when they are non-zero.
                IImage frameImage = FrameUtil.GetImageFromFrame(frame);
                if (frameImage.SourceImageDescription != null
                     && frameImage.SourceImageDescription.ProcessDefinition != null
                     && frameImage.SourceImageDescription.ProcessDefinition.PrintingFunction != null
                     && frameImage.SourceImageDescription.ProcessDefinition.PrintingFunction.Copies != 0)
                {
                    nestingInfo.Copies = frameImage.SourceImageDescription.ProcessDefinition.PrintingFunction.Copies;
                }

                // Only printers flagged InUse are considered; in the first pass they must also
                // pass ActivateStandardApiStandard for their calibration container.
                foreach (var p in workflow.WFPrinterSettings)
                {
                    if (p.Value.InUse)
                    {
                        // frameImage is dereferenced before this null check, so the checks only
                        // guard the source description and process definition in practice.
                        if (useFrameData == false
                            || frameImage == null || frameImage.SourceImageDescription == null
                            || frameImage.SourceImageDescription.ProcessDefinition == null
                            || ActivateStandardApiStandard(jcSystem, frameImage.SourceImageDescription.ProcessDefinition, p.Value.CalibrationSet.CaliContainerID))
                        {
                            IWFPrinterProperties printerProperties = p.Value;
                            NestingPrinterSettings nestingPrinterSettings = new NestingPrinterSettings();

                            // Calibration files and the printer ICC are reset on the workflow's
                            // own printer properties, and only when the calibration container
                            // still exists.
                            if (jcSystem.Pools.CaliContainers.CaliContainerExist(p.Value.CalibrationSet.CaliContainerID))
                            {
                                printerProperties.CalibrationSet.ResetCaliFileAndPrinterICC(jcSystem.Pools.CaliContainers, jcSystem.Pools.PrinterPool, p.Key);
                            }
                            nestingPrinterSettings.PrinterId = p.Key;
                            // PrinterName is read straight from the pool result for this printer
                            // id.
                            PrinterBase printer = jcSystem.Pools.PrinterPool.GetPrinter(nestingPrinterSettings.PrinterId);
                            nestingPrinterSettings.PrinterName = printer.PrinterName;
                            nestingPrinterSettings.PaperTypeID = printerProperties.MediaID;
                            nestingPrinterSettings.PaperSize = printerProperties.PaperSize;
                            nestingPrinterSettings.AdvancedPrinterXML = printerProperties.CalibrationSet.PrinterAdvanced;
                            nestingPrinterSettings.UseLoadedPaper = JCHelper.UseLoadedPaperSize(printerProperties.CalibrationSet.PrinterAdvanced);
                            nestingPrinterSettings.CaliContainerID = printerProperties.CalibrationSet.CaliContainerID;
                            nestingPrinterSettings.IsContoneAndDotProofImageSupported = printerProperties.IsContoneAndDotProofImageSupported;
                            nestingPrinterSettings.SpotSetItems = printerProperties.SpotSetItems;
                            // The calibration set and paper settings are wrapped in new objects
                            // built from the workflow's properties.
                            nestingPrinterSettings.CalibrationSet = new global::QUARORIO.CP.Proxy.ColorProcessCalibration(printerProperties.CalibrationSet);
                            nestingPrinterSettings.PaperSettings = new global::QUARORIO.Caching.JobElements.JobPaperSettings(printerProperties.PaperSettings);

                            nestingPrinterSettings.CustomPrinterSettings.CalibrationFile = printerProperties.CalibrationSet.Calibration;
                            nestingPrinterSettings.CustomPrinterSettings.Hardware = printerProperties.CalibrationSet.Hardware;
                            nestingPrinterSettings.CustomPrinterSettings.Settings = printerProperties.CalibrationSet.Settings;
                            nestingPrinterSettings.CustomPrinterSettings.PrinterICC = printerProperties.CalibrationSet.PrinterICC;

                            nestingInfo.Printers.Add(p.Key, nestingPrinterSettings);
                        }
                    }
                }

                // In the first pass, when no printer qualified, the workflow's standard name is
                // written onto the frame image before the retry without frame data.
                if (useFrameData && nestingInfo.Printers.Count == 0)
                {
                    if (frameImage.SourceImageDescription.ProcessDefinition != null && frameImage.SourceImageDescription.ProcessDefinition.ColorManagement != null)
                    {
                        frameImage.ColorProcess.StandardName = workflow.ColorManagementSettings.ColorProcess.StandardName;
                    }
                }
                
                return nestingInfo;
            }
            catch
            {
                // Any exception ends the build with null, which also stops the public overload
                // from retrying.
                return null;
            }
        }

        /// <summary>
        /// Both helpers pass straight through to FrameInfo with the same frame and workflow.
        /// </summary>
        private static bool IsPrintOnLocalPrinterBeforeExporting(IFrame frame, IWorkflow relatedWorkflow)
        {
            return FrameInfo.IsPrintOnLocalPrinterBeforeExporting(frame, relatedWorkflow);
        }

        private static bool IsExportJobForRemoteProofing(IFrame frame, IWorkflow relatedWorkflow)
        {
            return FrameInfo.IsExportJobForRemoteProofing(frame, relatedWorkflow);
        }

        #endregion
    }
}
