/*
 * Upgrades label data for a newer label format. DoConversion appends VersionLocator to every
 * stored template that lacks it and updates those rows in place. The workflow and printer
 * conversions follow the same hold, convert and restore pattern and the same fallbacks as the
 * earlier converter, with two differences. They log every failed state change or update and keep
 * going. When no template matches, they first enable VersionLocator on the label itself and search
 * again before falling back to a default template.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.CP.Labels
{
    /// <summary>
    /// For full converter see QUARORIO.CP.CPToolsImplHotfixConverter5.5.1.
    /// </summary>
    public class LabelTemplatesConverter56To57
    {
        #region Converter
        /// <summary>
        /// Converts 5.6 DR label templates into 5.7 label templates.
        /// </summary>
        public static void DoConversion(IDbLabelTemplate labelTemplateDbAccess)
        {
            // Thrown without a parameter name.
            if (labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            // Returns a list, possibly empty, so an empty result simply leads to no updates.
            var convertedLabelTemplates = ConvertLabelTemplates(labelTemplateDbAccess);
            if (convertedLabelTemplates == null)
            {
                return;
            }

            foreach (var entity in convertedLabelTemplates)
            {
                // Rows are updated in place, so template IDs and names stay the same.
                labelTemplateDbAccess.UpdateLabelTemplate(entity);
            }
        }

        /// <summary>
        /// Converts 5.6 DR label templates into 5.7 label templates.
        /// </summary>
        private static IEnumerable<LabelTemplateEntity> ConvertLabelTemplates(IDbLabelTemplate labelTemplateDbAccess)
        {
            var labelTemplates = labelTemplateDbAccess.GetLabelTemplates(true);
            List<LabelTemplateEntity> updatedLabelTemplates = new List<LabelTemplateEntity>();
            foreach (var labelTemplate in labelTemplates)
            {
                // Each template's content list is rebuilt from its stored XML.
                var labelContents = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(labelTemplate.LabelTemplateXml);
                // Classic DR templates will not have LabelContentType.VersionLocator
                if (!(labelContents.Contains(LabelContentType.VersionLocator)))
                {
                    // Appended at the end, e.g. [JobName, Date] becomes [JobName, Date,
                    // VersionLocator].
                    labelContents.Add(LabelContentType.VersionLocator);
                    labelTemplate.LabelTemplateXml = GenericXmlClassSerializer<List<LabelContentType>>.SaveXmlToString(labelContents);
                    // Only templates that changed are collected, so rerunning the conversion
                    // updates nothing.
                    updatedLabelTemplates.Add(labelTemplate);
                }
            }
            return updatedLabelTemplates;
        }
        #endregion Converter

        #region 5.7 WF Default Image Label conversion
        /// <summary>
        /// Same three passes as the earlier converter, but every failed pool call is logged with
        /// the workflow name and the loop continues.
        /// </summary>
        public static void DoWfsImageLabelConversion(IWorkflowPool wfPool, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (wfPool == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            // Keyed by workflow ID; Add throws on a repeated ID.
            Dictionary<Guid, WorkflowState> stateMapping = new Dictionary<Guid, WorkflowState>();
            var allWfs = wfPool.GetAllWorkflows();

            foreach (var wf in allWfs)
            {
                // A workflow can only be updated when it is on hold.
                stateMapping.Add(wf.ID, wf.CurrentWorkflowState);
                // Even if the hold fails, the workflow is still converted and updated in the next
                // pass.
                var result = wfPool.SetWorkflowState(wf.ID, WorkflowState.Hold, string.Empty);
                if (!result.Succeeded)
                {
                    global::BasicTools.Logging.Logging.LogMessage(string.Format("Set workflow \'{0}\' state has failed (Hold).", wf.Name));
                    global::BasicTools.Logging.Logging.LogResult(result);
                }
            }

            foreach (var wf in allWfs)
            {
                DoWfImageLabelConversion(wf, labelTemplateDbAccess);
                // The label conversion runs before the update, so the stored workflow carries the
                // new template ID.
                var result = wfPool.UpdateWorkflowPool(wf);
                if (!result.Succeeded)
                {
                    global::BasicTools.Logging.Logging.LogMessage(string.Format("Update of workflow \'{0}\' has failed.", wf.Name));
                    global::BasicTools.Logging.Logging.LogResult(result);
                    // do not break; all others changes have to be active...
                }
            }

            foreach (var wf in allWfs)
            {
                // The recorded original state is restored even when the hold or update failed.
                var result = wfPool.SetWorkflowState(wf.ID, stateMapping[wf.ID], string.Empty);
                if (!result.Succeeded)
                {
                    global::BasicTools.Logging.Logging.LogMessage(string.Format("Set workflow \'{0}\' state back has failed ({1}).", wf.Name, stateMapping[wf.ID]));
                    global::BasicTools.Logging.Logging.LogResult(result);
                    // do not break; all others changes have to be active...
                }
            }
        }

        /// <summary>
        /// Rewrites one workflow's default image label in memory; the caller stores it.
        /// </summary>
        private static void DoWfImageLabelConversion(QUARORIO.Types.IWorkflow workflow, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (workflow == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            if (!workflow.PrerequisiteJobElements.DefaultImageLabel.HasEnabledLabelElements)
            {
                return;
            }

            // First try: JobImageLabel category, then JobLabel.
            var matchingLabelTemplateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel, labelTemplateDbAccess, LabelCategoryType.JobImageLabel); // DR 5.6 image label name is misleading

            // There could be no selected instance from 5.6 infact.
            if (matchingLabelTemplateEntity == null)
            {
                matchingLabelTemplateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel, labelTemplateDbAccess, LabelCategoryType.JobLabel); // DR 5.6 image label name is misleading
            }

            if (matchingLabelTemplateEntity == null)
            {
                // Stored templates gained VersionLocator in DoConversion, so the label is given it
                // too and matched again against both categories. The change stays on the label
                // even if no match follows.
                workflow.PrerequisiteJobElements.DefaultImageLabel.UpdateLabelList(LabelContentType.VersionLocator, true, string.Empty);

                matchingLabelTemplateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel, labelTemplateDbAccess, LabelCategoryType.JobImageLabel); // DR 5.6 image label name is misleading

                if (matchingLabelTemplateEntity == null)
                {
                    matchingLabelTemplateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel, labelTemplateDbAccess, LabelCategoryType.JobLabel); // DR 5.6 image label name is misleading
                }
            }

            // There are no templates in DB.
            if (matchingLabelTemplateEntity == null)
            {
                // Last fallback: the database's default image label, whose content then replaces
                // the label's active elements.
                matchingLabelTemplateEntity = labelTemplateDbAccess.GetDefaultQuarorioImageLabel();
            }

            // Clean up DR specific content types.
            var imageLabelContent = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(matchingLabelTemplateEntity.LabelTemplateXml);
            // Only the first QueueName entry is removed; removal from a list that lacks it does
            // nothing.
            imageLabelContent.Remove(LabelContentType.QueueName);

            // Finally, apply Label specific modifications.
            workflow.PrerequisiteJobElements.DefaultImageLabel.ActivateLabels(imageLabelContent);
            // Enables the preflight status icon with the suite's logo file.
            workflow.PrerequisiteJobElements.DefaultImageLabel.UpdateLabelList(LabelContentType.PreflightStatusIcon, true, System.IO.Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Images\\QUARORIOLogo.jpg"));
            workflow.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId = matchingLabelTemplateEntity.Id;
            workflow.PrerequisiteJobElements.DefaultImageLabel.LabelDesignerFilePath = matchingLabelTemplateEntity.LabelDesignerFilepath;
        }
        #endregion 5.7 WF Default Image Label conversion

        #region 5.7 WF Printer Job Label conversion
        /// <summary>
        /// Same per-printer flow as the earlier converter, with the VersionLocator retry added.
        /// </summary>
        public static void DoWfJobLabelConversion(IPrinterPool printerPool, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (printerPool == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            var allPrinters = printerPool.GetAllPrinters();
            for (int i = 0; i < allPrinters.GetLength(0); i++)
            {
                var printerJobLabel = GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Label>.LoadXmlFromString(allPrinters[i].LabelXml);
                if (printerJobLabel.HasEnabledLabelElements)
                {
                    // For printers the category order is ImageLabel, then JobLabel.
                    var matchingLabelTemplateEntity = GetLabelTemplateByContent(printerJobLabel, labelTemplateDbAccess, LabelCategoryType.ImageLabel); // DR 5.6 job label name is misleading

                    if (matchingLabelTemplateEntity == null)
                    {
                        matchingLabelTemplateEntity = GetLabelTemplateByContent(printerJobLabel, labelTemplateDbAccess, LabelCategoryType.JobLabel); // DR 5.6 job label name is misleading
                    }

                    if (matchingLabelTemplateEntity == null)
                    {
                        // Same VersionLocator retry as for workflows; the flag stays on the
                        // printer label and is part of the XML compared below.
                        printerJobLabel.UpdateLabelList(LabelContentType.VersionLocator, true, string.Empty);

                        matchingLabelTemplateEntity = GetLabelTemplateByContent(printerJobLabel, labelTemplateDbAccess, LabelCategoryType.ImageLabel); // DR 5.6 job label name is misleading

                        if (matchingLabelTemplateEntity == null)
                        {
                            matchingLabelTemplateEntity = GetLabelTemplateByContent(printerJobLabel, labelTemplateDbAccess, LabelCategoryType.JobLabel); // DR 5.6 job label name is misleading
                        }
                    }

                    // There are no templates in DB.
                    if (matchingLabelTemplateEntity == null)
                    {
                        // Last fallback: the database's default job label.
                        matchingLabelTemplateEntity = labelTemplateDbAccess.GetDefaultQuarorioJobLabel();
                    }

                    // Clean up DR specific content types.
                    var jobLabelContent = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(matchingLabelTemplateEntity.LabelTemplateXml);
                    // Contains is checked first, so Remove runs only when QueueName is present.
                    if (jobLabelContent.Contains(LabelContentType.QueueName))
                    {
                        jobLabelContent.Remove(LabelContentType.QueueName);
                    }

                    // Finally, apply printer job label specific modifications.
                    printerJobLabel.ActivateLabels(jobLabelContent);
                    printerJobLabel.UpdateLabelList(LabelContentType.PreflightStatusIcon, true, System.IO.Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Images\\QUARORIOLogo.jpg"));
                    printerJobLabel.LabelTemplateId = matchingLabelTemplateEntity.Id;
                    printerJobLabel.LabelDesignerFilePath = matchingLabelTemplateEntity.LabelDesignerFilepath;

                    // Finally, update printer, if changes were made.
                    var labelXml = GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Label>.SaveXmlToStringWithoutDeclaration(printerJobLabel);
                    // Only printers whose serialized label changed are written back; a failed
                    // update is logged and the loop goes on.
                    if (allPrinters[i].LabelXml != labelXml)
                    {
                        allPrinters[i].LabelXml = labelXml;
                        var result = printerPool.UpdatePrinterPool(allPrinters[i]);
                        global::BasicTools.Logging.Logging.LogIf(!result.Succeeded, result);
                    }
                }
            }
        }
        #endregion 5.7 WF Printer Job Label conversion

        private static LabelTemplateEntity GetLabelTemplateByContent(QUARORIO.Caching.Interfaces.ILabel label, IDbLabelTemplate dbLabelTemplate, LabelCategoryType labelCategoryType)
        {
            // Returns null when no template of the category matches, which triggers the next
            // fallback in the callers.
            return CPTypes.Label.LabelMatcher.GetFirstMatchingTemplate(dbLabelTemplate, labelCategoryType, label, false);
        }
    }
}
