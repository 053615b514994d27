/*
 * Converts label data for upgrades. DoConversion reads label templates from a defaults file,
 * merges in custom templates marked IsCustom, and turns them into database entities. It skips
 * three built-in names and renames entries whose name already exists in the database, adds the
 * entities, and then renames the source files with a "-backup" suffix. IsConversionRequired only
 * checks whether either template file still exists. DoWfsImageLabelConversion puts every workflow
 * on hold, points each default image label at a matching template, then restores the recorded
 * states. DoWfJobLabelConversion does the same for printer job labels and writes back only
 * printers whose label XML changed. All template matching goes through
 * LabelMatcher.GetFirstMatchingTemplate.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.CPTypes.Label;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.Labels
{
    /// <summary>
    /// For full converter see QUARORIO.CP.CPToolsImplHotfixConverter5.5.1.
    /// </summary>
    public class LabelTemplatesConverter551To552
    {
        #region Converter
        /// <summary>
        /// Returns a boolen flag, returning true, if the converion needs to be executed.
        /// </summary>
        public static bool IsConversionRequired(ICPSystemDefaults systemDefaults)
        {
            // The path call fills backupFilePath by ref; the conversion is required if either the
            // current file or the backup file exists.
            string backupFilePath = string.Empty;
            return System.IO.File.Exists(systemDefaults.GetLabelTemplateAbsolutePath("LabelTemplates", ref backupFilePath))
                || System.IO.File.Exists(backupFilePath);
        }

        /// <summary>
        /// Clean up and convert local label templates into system wide database tables.
        /// Resource file is untouched during hot fix conversion and becomes obsolete.
        /// Custom templates become a copy in system wide database tables.
        ///
        /// Note: This hot fix is independent from QUARORIO.CP.CPToolsImplHotfixConverter551; it can be executed before or after.
        /// </summary>
        public static void DoConversion(IDbLabelTemplate labelTemplateDbAccess, ICPSystemDefaults systemDefaults)
        {
            // Thrown without a parameter name, so the message does not say which argument was
            // null.
            if (systemDefaults == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            LabelTemplates labelTemplates = null;

            string customTemplatesPath = string.Empty;
            // Returns the file content and fills customTemplatesPath by ref. If the content is
            // empty, labelTemplates stays null, nothing is added and no file is renamed.
            string customTemplates = systemDefaults.GetDefaultsFromFile("LabelTemplates", ref customTemplatesPath);
            if (!string.IsNullOrEmpty(customTemplates))
            {
                // Custom entries are appended to this same list below, so they pass through the
                // same skip and rename rules.
                labelTemplates = GenericXmlClassSerializer<LabelTemplates>.LoadXmlFromString(customTemplates);

                // in addition take custom label templates into account
                if (System.IO.File.Exists(customTemplatesPath))
                {
                    // The content of the file at the returned custom path is handed to LoadXmlFromString,
                    // the same call used above on XML content.
                    var customLabelTemplates = GenericXmlClassSerializer<LabelTemplates>.LoadXmlFromString(System.IO.File.ReadAllText(customTemplatesPath));
                    // Custom entries are read only when base content exists; otherwise this block
                    // is never reached.
                    foreach (LabelTemplate entry in customLabelTemplates.Templates)
                    {
                        // mark label template as 'custom' converted
                        entry.IsCustom = true;
                        labelTemplates.Templates.Add(entry);
                    }
                }
            }
            // Conversion finishes completely before any database insert, so the name-clash check
            // inside only sees templates already stored.
            var convertedLabelTemplates = ConvertLabelTemplates(labelTemplateDbAccess, labelTemplates);
            if (convertedLabelTemplates == null)
            {
                return;
            }

            // Each entity is added one at a time; an exception here leaves earlier entries stored
            // and the source files not renamed.
            foreach (var entity in convertedLabelTemplates)
            {
                labelTemplateDbAccess.AddLabelTemplate(entity);
            }

            // Files are renamed only after all inserts, so IsConversionRequired stays true until
            // the whole conversion has run.
            CleanConvertedLabelTemplatesWithBackup(systemDefaults);
        }

        /// <summary>
        /// Returns given label tempates as being converted to the new database.
        /// </summary>
        /// <param name="labelTemplateDbAccess"></param>
        /// <param name="labelTemplates"></param>
        /// <returns></returns>
        private static IEnumerable<LabelTemplateEntity> ConvertLabelTemplates(IDbLabelTemplate labelTemplateDbAccess, LabelTemplates labelTemplates)
        {
            // Null means "nothing to convert" and makes DoConversion return before any insert or
            // file change.
            if (labelTemplates == null)
            {
                return null;
            }

            List<LabelTemplateEntity> convertedLabelTemplates = new List<LabelTemplateEntity>();
            foreach (var labelTemplate in labelTemplates.Templates)
            {
                // The three built-in names are compared ignoring case and are never copied into
                // the database.
                if (string.Equals(labelTemplate.Name, "QUARORIO Job Label", StringComparison.InvariantCultureIgnoreCase) || // LA_QuarorioJobLabel
                    string.Equals(labelTemplate.Name, "QUARORIO Image Label", StringComparison.InvariantCultureIgnoreCase) || // LA_QuarorioImageLabel
                    string.Equals(labelTemplate.Name, "ISO 12647-7 Label", StringComparison.InvariantCultureIgnoreCase)) // LA_ISOLabel
                {
                    continue;
                }

                // Each kept template becomes a user-defined entity that keeps its original ID and
                // category. Its label list is stored as XML, and every entity gets the same base
                // designer file.
                var convertedLabelTemplate = new LabelTemplateEntity()
                {
                    CategoryType = labelTemplate.CategoryType,
                    Id = labelTemplate.ID,
                    Name = labelTemplate.Name,
                    UserDefined = true,
                    LabelTemplateXml = GenericXmlClassSerializer<List<LabelContentType>>.SaveXmlToString(labelTemplate.Labels),
                    LabelDesignerFilepath = "*FileSystem*\\LabelResources\\BaseLabelTemplate.html"
                };
                // append postfix (CustomAppendix) if we already have a label with this name...
                if (labelTemplateDbAccess.GetLabelTemplateByName(convertedLabelTemplate.Name) != null)
                {
                    convertedLabelTemplate.Name = convertedLabelTemplate.Name + "_" + Resources.Custom;
                }
                convertedLabelTemplates.Add(convertedLabelTemplate);
            }
            return convertedLabelTemplates;
        }

        /// <summary>
        /// Clean up LabelTemplates.xml.
        /// Moves label tempates to backup.
        /// </summary>
        private static void CleanConvertedLabelTemplatesWithBackup(ICPSystemDefaults systemDefaults)
        {
            string backupFilePath = string.Empty;

            // Same path query as IsConversionRequired, so it renames exactly the files that made
            // conversion necessary.
            string currentFilePath = systemDefaults.GetLabelTemplateAbsolutePath("LabelTemplates", ref backupFilePath);
            if (!string.IsNullOrEmpty(currentFilePath) && System.IO.File.Exists(currentFilePath))
            {
                // The suffix goes before the extension, e.g. dir\Templates.xml becomes
                // dir\Templates-backup.xml in the same directory.
                string changeFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(currentFilePath), System.IO.Path.GetFileNameWithoutExtension(currentFilePath) + "-backup" + System.IO.Path.GetExtension(currentFilePath));
                // An older backup is deleted first because File.Move throws when the destination
                // already exists.
                if (System.IO.File.Exists(changeFileName))
                {
                    System.IO.File.Delete(changeFileName);
                }
                System.IO.File.Move(currentFilePath, changeFileName);
            }

            // The backup file is handled the same way, with "-backup" added to its own name.
            if (!string.IsNullOrEmpty(backupFilePath) && System.IO.File.Exists(backupFilePath))
            {
                string changeFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(backupFilePath), System.IO.Path.GetFileNameWithoutExtension(backupFilePath) + "-backup" + System.IO.Path.GetExtension(backupFilePath));
                if (System.IO.File.Exists(changeFileName))
                {
                    System.IO.File.Delete(changeFileName);
                }
                System.IO.File.Move(backupFilePath, changeFileName);
            }
        }
        #endregion Converter

        #region 5.6 WF Default Image Label conversion
        /// <summary>
        /// Three separate passes: hold every workflow, convert and store each one, then restore
        /// each recorded state. None of the pool calls' return values are checked here.
        /// </summary>
        public static void DoWfsImageLabelConversion(IWorkflowPool wfPool, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (wfPool == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            // Keyed by workflow ID; Add throws if two workflows share an ID.
            Dictionary<Guid, WorkflowState> stateMapping = new Dictionary<Guid, WorkflowState>();
            var allWfs = wfPool.GetAllWorkflows();

            foreach (var wf in allWfs)
            {
                // A workflow can only be updated when it is on hold.
                stateMapping.Add(wf.ID, wf.CurrentWorkflowState);
                wfPool.SetWorkflowState(wf.ID, WorkflowState.Hold, string.Empty);
            }

            foreach (var wf in allWfs)
            {
                // Runs on every workflow, including those whose default image label has no enabled
                // elements, which the helper leaves as they are.
                DoWfImageLabelConversion(wf, labelTemplateDbAccess);
                wfPool.UpdateWorkflowPool(wf);
                // do not break; all others changes have to be active...
            }

            foreach (var wf in allWfs)
            {
                // Restores the state recorded before the hold, so a workflow that was already on
                // hold stays on hold.
                wfPool.SetWorkflowState(wf.ID, stateMapping[wf.ID], string.Empty);
                // do not break; all others changes have to be active...
            }
        }

        /// <summary>
        /// Rewrites one workflow's default image label in memory only; storing it is left to the
        /// caller.
        /// </summary>
        private static void DoWfImageLabelConversion(IWorkflow workflow, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (workflow == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            // Labels with no enabled elements keep their current template ID and content.
            if (!workflow.PrerequisiteJobElements.DefaultImageLabel.HasEnabledLabelElements)
            {
                return;
            }

            // Lookup order: JobImageLabel category, then JobLabel, then the default image label
            // from the database.
            var matchingLabelTemplateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel, labelTemplateDbAccess, LabelCategoryType.JobImageLabel); // DR 5.6 image label name is misleading
            if (matchingLabelTemplateEntity == null)
            {
                matchingLabelTemplateEntity = GetLabelTemplateByContent(workflow.PrerequisiteJobElements.DefaultImageLabel, labelTemplateDbAccess, LabelCategoryType.JobLabel); // DR 5.6 image label name is misleading
            }

            if (matchingLabelTemplateEntity == null)
            {
                matchingLabelTemplateEntity = labelTemplateDbAccess.GetDefaultQuarorioImageLabel();
            }

            // Clean up DR specific content types.
            var imageLabelContent = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(matchingLabelTemplateEntity.LabelTemplateXml);
            // List.Remove drops only the first QueueName entry and does nothing if none is
            // present.
            imageLabelContent.Remove(LabelContentType.QueueName);

            // Finally, apply Label specific modifications.
            workflow.PrerequisiteJobElements.DefaultImageLabel.ActivateLabels(imageLabelContent);
            // Enables the preflight status icon with the logo file under the suite's application
            // data folder.
            workflow.PrerequisiteJobElements.DefaultImageLabel.UpdateLabelList(LabelContentType.PreflightStatusIcon, true, System.IO.Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Images\\QUARORIOLogo.jpg"));
            // Ties the label to the chosen template and its designer file.
            workflow.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId = matchingLabelTemplateEntity.Id;
            workflow.PrerequisiteJobElements.DefaultImageLabel.LabelDesignerFilePath = matchingLabelTemplateEntity.LabelDesignerFilepath;
        }
        #endregion 5.6 WF Default Image Label conversion

        #region 5.6 WF Printer Job Label conversion
        /// <summary>
        /// Each printer's label is loaded from its stored XML, converted in memory and saved back
        /// only if its serialized form changed.
        /// </summary>
        public static void DoWfJobLabelConversion(IPrinterPool printerPool, IDbLabelTemplate labelTemplateDbAccess)
        {
            if (printerPool == null || labelTemplateDbAccess == null)
            {
                throw new ArgumentNullException();
            }

            PrinterBase[] allPrinters = printerPool.GetAllPrinters();
            // GetLength(0) on a one-dimensional array equals its length.
            for (int i = 0; i < allPrinters.GetLength(0); i++)
            {
                var printerJobLabel = GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Label>.LoadXmlFromString(allPrinters[i].LabelXml);
                if (printerJobLabel.HasEnabledLabelElements)
                {
                    // For printers the first category tried is ImageLabel, then JobLabel, then the
                    // default job label; this order differs from the workflow conversion.
                    var matchingLabelTemplateEntity = GetLabelTemplateByContent(printerJobLabel, labelTemplateDbAccess, LabelCategoryType.ImageLabel); // DR 5.6 job label name is misleading
                    if (matchingLabelTemplateEntity == null)
                    {
                        matchingLabelTemplateEntity = GetLabelTemplateByContent(printerJobLabel, labelTemplateDbAccess, LabelCategoryType.JobLabel); // DR 5.6 job label name is misleading
                    }

                    if (matchingLabelTemplateEntity == null)
                    {
                        matchingLabelTemplateEntity = labelTemplateDbAccess.GetDefaultQuarorioJobLabel();
                    }

                    // Clean up DR specific content types.
                    var jobLabelContent = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(matchingLabelTemplateEntity.LabelTemplateXml);
                    // Only the first QueueName entry is removed; a list without one is left
                    // unchanged.
                    jobLabelContent.Remove(LabelContentType.QueueName);


                    // Finally, apply printer job label specific modifications.
                    printerJobLabel.ActivateLabels(jobLabelContent);
                    printerJobLabel.UpdateLabelList(LabelContentType.PreflightStatusIcon, true, System.IO.Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Images\\QUARORIOLogo.jpg"));
                    printerJobLabel.LabelTemplateId = matchingLabelTemplateEntity.Id;
                    printerJobLabel.LabelDesignerFilePath = matchingLabelTemplateEntity.LabelDesignerFilepath;

                    // Finally, update printer, if changes were made.
                    var labelXml = GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Label>.SaveXmlToStringWithoutDeclaration(printerJobLabel);
                    // The comparison uses the declaration-free XML, the same form written back, so
                    // unchanged printers are not updated.
                    if (allPrinters[i].LabelXml != labelXml)
                    {
                        allPrinters[i].LabelXml = labelXml;
                        var result = printerPool.UpdatePrinterPool(allPrinters[i]);
                        // A failed update is only logged, and the loop goes on with the next
                        // printer.
                        global::BasicTools.Logging.Logging.LogIf(!result.Succeeded, result);
                    }
                }
            }
        }
        #endregion 5.6 WF Printer Job Label conversion

        private static LabelTemplateEntity GetLabelTemplateByContent(QUARORIO.Caching.Interfaces.ILabel label, IDbLabelTemplate dbLabelTemplate, LabelCategoryType labelCategoryType)
        {
            // Returns null when no template of the given category matches, which the callers use
            // to try the next category.
            return LabelMatcher.GetFirstMatchingTemplate(dbLabelTemplate, labelCategoryType, label, false);
        }
    }
}
