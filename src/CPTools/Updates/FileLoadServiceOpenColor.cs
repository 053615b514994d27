/*
 * Fetches projects and output conditions from an OpenColor server, turns each into a selectable
 * update item, classifies it against the local standard, calibration, media and printer pools, and
 * installs the items the user picks. A search connects once, builds project items before
 * output-condition items, and runs UpdateItemType on each one. It then drops entries already
 * present and up to date and hands the rest to SyncUpdateEntityPool. Installation sends every item
 * through InstallItem. A new project may first install its linked output condition as a
 * calibration set, and then gets a standard detail. _newStandardsCount and _updatedStandardsCount
 * are reset per install run and reported as one application event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.DeviceCalibration;
using QUARORIO.CP.Standard;

namespace CPTools.Updates
{
    public class FileLoadServiceOpenColor : CPTools.Pools.Updates.FileLoadServiceStrategyBase<FileLoadServiceOpenColor>, IFileLoadServiceStrategy
    {
        #region Private Variables

        /// <summary>
        /// Version label given to every standard detail created or moved here. When the target
        /// standard already has a detail with this version, the suffixes _1, _2 and so on are tried
        /// in turn.
        /// </summary>
        private const string OC_ENTITY_VERSION = "Sync";

        /// <summary>
        /// Reset at the start of InstallUpdatesIntern and incremented in InstallNewItem each time a
        /// standard with a new name is created; read once after the install loop to build the event
        /// text.
        /// </summary>
        private int _newStandardsCount;
        /// <summary>
        /// Incremented at most once per item by UpdateStandardsFromItem, even when several local
        /// details of that project were rewritten.
        /// </summary>
        private int _updatedStandardsCount;

        #endregion       

        #region Constructors

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="env">The environment.</param>
        public FileLoadServiceOpenColor(IFileLoadServiceEnv env)
            :base(env)
        {

        }

        #endregion

        #region Override Methods

        /// <summary>
        /// The configured server address; it also serves as the fallback connection for contexts
        /// whose DatabaseConnection is empty.
        /// </summary>
        public override string GetDefaultSource()
        {
            return _env.SystemDefaults.SyncOpenColorServer;
        }

        /// <summary>
        /// Rejects only a null or empty address; an unreachable server is not detected here but
        /// through the error text from Connect during the search.
        /// </summary>
        protected override bool IsSourceValid(string sourcePath)
        {
            if (string.IsNullOrEmpty(sourcePath))
            {
                Trace(TraceLevels.Info, "'SearchForUpdates' not called because OpenColor Server address is not entered.");
                return false;
            }

            return true;
        }

        protected override SearchForUpdateResult SearchForUpdatesIntern(string source, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            var myResult = new SearchForUpdateResult(string.Empty);
            Start();
            //CONNECT AND GET ALL ITEMS FROM SERVER AND FILL THE ITEM LIST
            string serverError;
            // The environment must implement IFileLoadServiceOpenColorEnv, otherwise this cast
            // throws InvalidCastException before any connection attempt.
            IOpenColorConnection connection = ((IFileLoadServiceOpenColorEnv)_env).OpenColorService.Connect(source, out serverError);

            // ErrorMessage is overwritten after each step, so only the last step's text survives.
            // For example, a project error is replaced by the output-condition step's result,
            // which is empty whenever the server itself reported the error there.
            myResult.ErrorMessage = serverError;
            if (connection != null)
            {
                List<SelectUpdatesDialogItem> itemListProjects;
                // Project items are built before output-condition items, so project classification
                // can only see output-condition items already held by the entity update item pool
                // at this point.
                itemListProjects = CreateItemListFromProjectList(connection, progressHandler, out serverError);
                myResult.ErrorMessage = serverError;
                myResult.Items.AddRange(itemListProjects);
                List<SelectUpdatesDialogItem> itemListOutputConditions;
                itemListOutputConditions = CreateItemListFromOutputConditions(connection, progressHandler, out serverError);
                myResult.ErrorMessage = serverError;
                myResult.Items.AddRange(itemListOutputConditions);

                // Removes every item that is both UpdateBlocked and Installed. Because
                // UpdateItemType marks each UpdateBlocked item as Installed, this drops all
                // entries whose local copy is already current.
                myResult.Items = myResult.Items.FindAll(i => i.UpdateType != EntityUpdateType.UpdateBlocked || i.InstallationState != InstallationState.Installed);
            }            

            // With no remaining items ActionResult keeps whatever SearchForUpdateResult was
            // constructed with, and the entity pool is not synchronised.
            if (myResult.Items.Count > 0)
            {
                myResult.ActionResult = ActionResult.Succeeded;
                SyncUpdateEntityPool(myResult.Items);
            }

            //HANDLE CANCEL AND RETURN THE RESULT
            if (IsCanceled)
            {
                progressHandler(this, new DownloadProgressChangedEventArgs(0));
                myResult.ActionResult = ActionResult.Aborted;
            }
            else
            {
                progressHandler(this, new DownloadProgressChangedEventArgs(100));               
            }

            return myResult;
        }

        /// <summary>
        /// Installs the chosen items in list order and returns an empty string on success or the
        /// first exception's message on failure.
        /// </summary>
        protected override string InstallUpdatesIntern(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            string returnValue = string.Empty;
            // The counter starts at 1 so the last item reports exactly 100. With 4 items progress
            // goes 25, 50, 75, 100. Doubles avoid integer division truncating every step to 0.
            double i = 1;
            double itemCount = data.Count;
            _updatedStandardsCount = 0;
            _newStandardsCount = 0;
            try
            {
                foreach (var item in data)
                {
                    // An exception from any item ends the loop; items handled before it keep their
                    // installed state, and later items are not attempted.
                    InstallItem(item);
                    progressHandler(this, new DownloadProgressChangedEventArgs((int)(i++ / itemCount * 100)));
                }

                //create pool update event
                _env.StdPool.Refresh();
                var infoMessage = string.Empty;
                if (_newStandardsCount > 0)
                {
                    infoMessage = string.Format(Resources.ApplicationEvent_OpenColorNewStandardsInfo, _newStandardsCount);
                }
                if (_updatedStandardsCount > 0)
                {
                    // The texts are joined with a space. If only updates happened, the result
                    // starts with a space, e.g. " <updated text>" for 0 new and 3 updated
                    // standards.
                    infoMessage = string.Format("{0} {1}", infoMessage, string.Format(Resources.ApplicationEvent_OpenColorUpdatedStandardsInfo, _updatedStandardsCount));
                }
                if (!string.IsNullOrEmpty(infoMessage))
                {
                    // The event is written only when at least one standard was created or updated.
                    _env.DbCommon.WriteApplicationEvent(Resources.ApplicationEventSource_DownloadCenterOpenColor, infoMessage);
                }
            }
            catch (Exception exception)
            {
                progressHandler(this, new DownloadProgressChangedEventArgs(0));
                returnValue = exception.Message;
                Logging.LogException(exception);
            }
            return returnValue;
        }

        private List<SelectUpdatesDialogItem> CreateItemListFromOutputConditions(IOpenColorConnection occ, EventHandler<DownloadProgressChangedEventArgs> progressHandler, out string errorMessage)
        {
            List<SelectUpdatesDialogItem> updateItems = new List<SelectUpdatesDialogItem>();
            //Get OutputConditions from OpenColor
            OpenColorOutputConditionCollection outputConditions;
            try
            {
                // A server-reported error is deliberately cleared and an empty list returned, so
                // the search shows no error for this step. Only thrown exceptions pass their
                // message to the caller.
                outputConditions = occ.GetOutputConditions(out errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = string.Empty;
                    return updateItems;
                }
                if (outputConditions == null)
                {
                    return updateItems;
                }
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                Logging.LogException(exception);
                return updateItems;
            }

            // Progress here starts at 0 and never reaches 100 inside the loop. With 4 conditions
            // it reports 0, 25, 50, 75, and the search reports 100 afterwards.
            double i = 0;
            double ocCount = outputConditions.OutputConditions.Count;
            foreach (OpenColorOutputCondition outputCondition in outputConditions.OutputConditions)
            {
                // Cancellation returns the items built so far, not an empty list.
                if (IsCanceled)
                {
                    return updateItems;
                }

                SelectUpdatesDialogItem tmpItem = new SelectUpdatesDialogItem();
                tmpItem.Context = new SelectUpdatesDialogItemOpenColorOutputConditionContext(outputCondition, occ.SourcePath);
                // InstallationState and UpdateType are seeded before classification.
                // UpdateOutputConditionItemType only changes updateType when a check fails, so a
                // condition that passes every check stays New.
                tmpItem.InstallationState = InstallationState.NotInstalled;
                tmpItem.UpdateType = EntityUpdateType.New;
                tmpItem.DependenciesTooltip = outputCondition.GetDependencyString();
                UpdateItemType(tmpItem);
                // Id is fresh on every search, while EntityId carries the server's identifier for
                // the same condition across searches.
                tmpItem.Id = Guid.NewGuid();
                tmpItem.EntityId = outputCondition.ID;
                tmpItem.EntityName = outputCondition.Name;
                tmpItem.EntityType = EntityType.OutputCondition;
                tmpItem.Source = UpdateDataType.OpenColor;
                tmpItem.Version = string.Empty;
                tmpItem.Date = outputCondition.LastChangeTime;
                progressHandler(this, new DownloadProgressChangedEventArgs((int)(i++ / ocCount * 100)));
                updateItems.Add(tmpItem);
            }
            return updateItems;
        }

        /// <summary>
        /// Fills the item list with the items found through the file loader search.
        /// </summary>
        private List<SelectUpdatesDialogItem> CreateItemListFromProjectList(IOpenColorConnection occ, EventHandler<DownloadProgressChangedEventArgs> progressHandler, out string errorMessage)
        {
            // Unlike the output-condition list, exceptions from GetProjects are not caught here
            // and propagate out of the search.
            List<SelectUpdatesDialogItem> updateItems = new List<SelectUpdatesDialogItem>();
            //Get Projects from OpenColor
            OpenColorProjectCollection projects = occ.GetProjects(_env.SystemDefaults.SyncOpenColorKeywords, out errorMessage);
            // A null collection yields an empty list, but the server's error message stays in
            // errorMessage for the caller.
            if (projects == null)
            { return updateItems; }

            double i = 0;
            double projectCount = projects.Projects.Count;
            foreach (OpenColorProject project in projects.Projects)
            {
                if (IsCanceled)
                {
                    return updateItems;
                }

                SelectUpdatesDialogItem tmpItem = new SelectUpdatesDialogItem();
                tmpItem.Context = new SelectUpdatesDialogItemOpenColorContext(project, occ.SourcePath);
                // UpdateType is not seeded for projects because UpdateProjectItemType assigns it
                // on every path, and an exception assigns Blocked instead.
                tmpItem.InstallationState = InstallationState.NotInstalled;

                UpdateItemType(tmpItem);
                tmpItem.Id = Guid.NewGuid();
                tmpItem.EntityId = project.Id;
                tmpItem.EntityName = project.Name;
                tmpItem.EntityType = EntityType.ProofStandard;
                tmpItem.Source = UpdateDataType.OpenColor;
                tmpItem.Version = string.Empty;
                tmpItem.Date = project.LastChange;
                progressHandler(this, new DownloadProgressChangedEventArgs((int)(i++ / projectCount * 100)));
                updateItems.Add(tmpItem);
            }
            return updateItems;
        }

        /// <summary>
        /// Updates the updatestate of the item.
        /// </summary>
        /// <param name="item"></param>
        public void UpdateItemType(SelectUpdatesDialogItem item)
        {
            EntityUpdateType updateType = item.UpdateType;
            string errorMessage = item.ErrorMessage;

            try
            {
                if (item.Context is SelectUpdatesDialogItemOpenColorContext)
                {
                    UpdateProjectItemType(item, ref updateType, ref errorMessage);
                }

                if (item.Context is SelectUpdatesDialogItemOpenColorOutputConditionContext)
                {
                    UpdateOutputConditionItemType(((SelectUpdatesDialogItemOpenColorOutputConditionContext)item.Context).OpenColorOutputCondition, ref updateType, ref errorMessage);
                }
            }
            catch (Exception exception)
            {
                Trace(exception, "UpdateItemType");
                errorMessage = exception.Message;
                updateType = EntityUpdateType.Blocked;
            }

            item.UpdateType = updateType;

            // ErrorMessage is written only for Blocked, so every other outcome keeps the item's
            // earlier message.
            if (updateType == EntityUpdateType.Blocked)
            {
                item.ErrorMessage = errorMessage;
            }

            // Marking UpdateBlocked items as Installed is what lets the search filter remove them.
            if (updateType == EntityUpdateType.UpdateBlocked)
            {
                item.InstallationState = InstallationState.Installed;
            }
        }

        /// <summary>
        /// Checks run in this order and stop at the first failure. An existing calibration set with
        /// the same ID makes the condition UpdateBlocked. A missing media type blocks it, and so
        /// does inactive media, or printer type settings that are missing or inactive.
        /// </summary>
        private void UpdateOutputConditionItemType(OpenColorOutputCondition oc, ref EntityUpdateType updateType, ref string errorMessage)
        {
            // CreateCaliContainer gives the installed calibration set the condition's ID, so after
            // one successful install every later search finds it here and hides the item.
            if (_env.CaliPool.Get(oc.ID) != null)
            {
                updateType = EntityUpdateType.UpdateBlocked;
                return;
            }

            var paperType = _env.PaperPool.GetPaperType(oc.PaperType.Value);
            if (paperType == null)
            {
                updateType = EntityUpdateType.Blocked;
                errorMessage = "Related media not available.";
                return;
            }

            if (paperType.ActivationStatus != ActivationStatus.Activated)
            {
                updateType = EntityUpdateType.Blocked;
                // The message names both the printer type and the media, each formatted with the
                // same resource text on its own line.
                errorMessage = GetPrinterMediaError(new[] { oc.PrinterType.Value }, new[] { oc.PaperType.Value });
                return;
            }

            var typeSettings = _env.PrinterTypePool.GetTypeSettingsForPrinter(oc.PrinterType.Value);
            if (typeSettings == null || typeSettings.ActivationStatus != ActivationStatus.Activated)
            {
                updateType = EntityUpdateType.Blocked;
                errorMessage = GetPrinterMediaError(new[] { oc.PrinterType.Value }, new[] { oc.PaperType.Value });
                return;
            }
        }

        private void UpdateProjectItemType(SelectUpdatesDialogItem item, ref EntityUpdateType updateType, ref string errorMessage)
        {
            var oc = ((SelectUpdatesDialogItemOpenColorContext)item.Context).OpenColorProject;

            // A project without filters cannot be matched to any calibration set, so it is blocked
            // before any pool lookups.
            if (oc.CaliSetFilter == null || oc.CaliSetFilter.Count == 0)
            {
                errorMessage = "No filter settings available.";
                updateType = EntityUpdateType.Blocked;
                return;
            }


            // FindCaliSets matches the project's filters against the locally activated calibration
            // sets; an empty result triggers the output-condition search below.
            var activatedCaliSets = oc.FindCaliSets(_env.CaliPool.GetActivatedCalisets());

            // The tooltip comes from the first filter; the output condition's calibration text is
            // used only if this is empty.
            item.DependenciesTooltip = oc.CaliSetFilter[0].GetDependencyString();

            // With no local match, the project is linked to a pending OpenColor output-condition
            // item whose Calibration text contains any filter name. InstallNewItem later installs
            // that condition first. Each later matching pool item overwrites the link, and a
            // blocked match blocks the project at once with that item's message.
            if (activatedCaliSets.Count == 0)
            {
                var updateItems = _env.EntityUpdateItemPool.GetAllEntityUpdateItems();
                updateItems.RemoveAll(i => i.Source != UpdateDataType.OpenColor);
                foreach (var itm in updateItems)
                {
                    if (itm.Context is SelectUpdatesDialogItemOpenColorOutputConditionContext)
                    {
                        var occ = ((SelectUpdatesDialogItemOpenColorOutputConditionContext)itm.Context).OpenColorOutputCondition;
                        foreach (var caliSetFilter in oc.CaliSetFilter)
                        {
                            if (occ.Calibration.Contains(caliSetFilter.Name))
                            {
                                oc.OpenColorOutputCondition = occ;
                                if (string.IsNullOrEmpty(item.DependenciesTooltip))
                                {
                                    item.DependenciesTooltip = occ.Calibration;
                                }
                                if (itm.UpdateType == EntityUpdateType.Blocked)
                                {
                                    errorMessage = itm.ErrorMessage;
                                    updateType = EntityUpdateType.Blocked;
                                    return;
                                }
                                // This break leaves only the filter loop; scanning continues with
                                // the next pool item.
                                break;
                            }
                        }
                    }
                }
            }

            // Blocked when neither an activated local calibration set nor a pending output
            // condition can serve the project.
            if (activatedCaliSets.Count == 0 && oc.OpenColorOutputCondition == null)
            {
                errorMessage = GetProjectError(oc);
                updateType = EntityUpdateType.Blocked;
                return;
            }

            // Names of 101 characters or more are rejected.
            if (oc.Name.Length > 100)
            {
                updateType = EntityUpdateType.Blocked;
                errorMessage = Resources.AddStandard_StandardNameTooLongError;
                return;
            }

            List<StandardDetail> details = _env.StdPool.GetDetail();
            // The default is New; it changes only if a local detail is linked to this project's
            // ID.
            updateType = EntityUpdateType.New;
            foreach (StandardDetail detail in details)
            {
                // Only non-QUARORIO details that carry MXN data can be linked to a server project.
                if (!detail.IsQUARORIO && !string.IsNullOrEmpty(detail.MXN))
                {
                    var mxnProp = detail.MXNProperties;
                    // A linked detail makes the project UpdateBlocked unless its stored
                    // last-change time is older than the server's. For example, a local Monday
                    // against a server Tuesday gives Update. Equal times stay UpdateBlocked, and
                    // the first older detail decides Update and ends the scan.
                    if (mxnProp.OpenColorProjectId == oc.Id)
                    {
                        updateType = EntityUpdateType.UpdateBlocked;
                        if (mxnProp.OpenColorProjectLastChange < oc.LastChange)
                        {
                            updateType = EntityUpdateType.Update;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds up to two lines, one naming the printer types and one naming the media, each
        /// comma-joined, e.g. "A, B" for two printers. Empty lists give an empty string.
        /// </summary>
        private string GetPrinterMediaError(IReadOnlyList<Guid> printerTypes, IReadOnlyList<Guid> paperTypes)
        {
            string errorMessage = string.Empty;

            string unsupportedPrinters = string.Empty;
            var first = true;

            foreach (var printerType in printerTypes)
            {
                if (!first)
                {
                    unsupportedPrinters += ", ";
                }

                unsupportedPrinters += _env.PrinterTypePool.GetPrinterTypeName(printerType);
                first = false;
            }

            if (!string.IsNullOrEmpty(unsupportedPrinters))
            {
                errorMessage = string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, unsupportedPrinters);
                errorMessage += Environment.NewLine;
            }

            var unsupportedPapers = string.Empty;
            first = true;

            foreach (var paperType in paperTypes)
            {
                if (!first)
                {
                    unsupportedPapers += ", ";
                }

                unsupportedPapers += _env.PaperPool.GetPaperTypeName(paperType);
                first = false;
            }

            if (!string.IsNullOrEmpty(unsupportedPapers))
            {
                errorMessage += string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, unsupportedPapers);
                errorMessage += Environment.NewLine;
            }

            return errorMessage;
        }

        /// <summary>
        /// For each filter, appends the printer and media message, then lists bindings of
        /// deactivated calibration sets whose print mode matches one of the filter's printer
        /// settings.
        /// </summary>
        private string GetProjectError(OpenColorProject ocp)
        {
            string errorMessage = string.Empty;

            foreach (var caliSetFilter in ocp.CaliSetFilter)
            {
                errorMessage += GetPrinterMediaError(caliSetFilter.PrinterTypeIds, caliSetFilter.PaperTypeIds);

                var missingBindings = string.Empty;
                var first = true;
                foreach (var caliSet in _env.CaliPool.GetDeactivatedCalisets())
                {
                    foreach (var binding in caliSet.Bindings)
                    {
                        if (caliSetFilter.PrinterSettings.Any(x => x.PrintModeId == binding.GetPrintModeString()))
                        {
                            // A name is skipped when the text collected so far already contains
                            // it, so repeated bindings appear once per filter.
                            if (!missingBindings.Contains(binding.Name))
                            {
                                if (!first)
                                {
                                    missingBindings += ", ";
                                }
                                missingBindings += binding.Name;
                                first = false;
                            }
                        }
                    }
                }

                if (!string.IsNullOrEmpty(missingBindings))
                {
                    errorMessage += string.Format(Resources.MJMAndWorkflowValidatorErrorMessage_MxnProfileDoesNotSupportPrinterFamilyOrMediaOrPrintMode, missingBindings);
                }
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            // Used when no filter produced any text at all.
            return Resources.FileLoadServiceOpenColor_MissingCaliSet;
        }

        /// <summary>
        /// Rewrites every local non-QUARORIO detail linked to this project whose stored last-change
        /// time is older than the server's. The template's last-change time is set, so a later
        /// search sees the detail as current.
        /// </summary>
        private bool UpdateStandardsFromItem(SelectUpdatesDialogItem item)
        {
            bool returnValue = false;
            var oc = ((SelectUpdatesDialogItemOpenColorContext)item.Context).OpenColorProject;
            var dbConnection = ((SelectUpdatesDialogItemOpenColorContext)item.Context).DatabaseConnection;
            if (string.IsNullOrEmpty(dbConnection))
            {
                dbConnection = GetDefaultSource();
            }
            // One template is built per item and its XML is reused for every matching detail.
            var updateTemplate = oc.CreateStandard(dbConnection);

            foreach (StandardDetail detail in _env.StdPool.GetDetail())
            {
                if (!detail.IsQUARORIO && !string.IsNullOrEmpty(detail.MXN))
                {
                    var mxnProp = detail.MXNProperties;
                    if (mxnProp.OpenColorProjectLastChange < oc.LastChange)
                    {
                        if (mxnProp.OpenColorProjectId == oc.Id)
                        {
                            //needed for the InstallNewItem(item) method to work correctly after updating the standard
                            updateTemplate.OpenColorProjectLastChange = oc.LastChange;
                            //needed for update to nextgen
                            updateTemplate.UseNextGenProfiles = mxnProp.UseNextGenProfiles;
                            detail.MXN = updateTemplate.GetXml();
                            // mxnProp was read before MXN was replaced above. The detail is
                            // regrouped only when its parent standard still carries the project
                            // name stored there.
                            if (detail.ParentName == mxnProp.OpenColorProjectName)
                            {
                                var existingStandard = _env.StdPool.GetStandardByName(updateTemplate.OpenColorProjectName);
                                if (existingStandard == null)
                                {
                                    // A standard holding only this detail is renamed in place.
                                    // Otherwise the detail moves to a new standard under the
                                    // project's name.
                                    if (detail.ParentStandard.GetDetails().Length == 1)
                                    {
                                        detail.ParentStandard.Name = updateTemplate.OpenColorProjectName;
                                    }
                                    else
                                    {
                                        detail.ParentStandard.RemoveDetail(_env.CaliPool, detail.ID);

                                        var newStandard = _env.StdPool.CreateStandard();
                                        newStandard.ClearDetails(_env.CaliPool);
                                        newStandard.Name = updateTemplate.OpenColorProjectName;

                                        detail.ParentStandard = newStandard;
                                        detail.ParentID = newStandard.ID;
                                        detail.Version = OC_ENTITY_VERSION;

                                        newStandard.AddNewDetailWithoutRefresh(detail);
                                    }
                                }
                                else
                                {
                                    detail.ParentStandard.RemoveDetail(_env.CaliPool, detail.ID);                                

                                    detail.ParentStandard = existingStandard;
                                    detail.ParentID = existingStandard.ID;
                                    detail.Version = OC_ENTITY_VERSION;
                                    // Picks a version unused in the target standard. If Sync and
                                    // Sync_1 exist, the loop tries Sync_1 and then settles on
                                    // Sync_2.
                                    var i = 1;
                                    while (detail.ParentStandard.GetDetails().Any(x => x.Version.Equals(detail.Version)))
                                    {
                                        detail.Version = $"{OC_ENTITY_VERSION}_{i}";
                                        i++;
                                    }
                                    detail.ParentStandard.AddNewDetailWithoutRefresh(detail);
                                }
                            }

                            detail.ParentStandard.UpdateDetail(_env.CaliPool, detail);
                            // A failed pool update is only logged and traced. The method still
                            // returns true if any other detail of the project was saved.
                            if (!_env.StdPool.UpdateStandardPool(detail.ParentStandard))
                            {
                                Logging.LogMessage($"Update of standard not succeeded. Standard ID: {detail.ParentID} Stadnard Name: {detail.ParentName}");
                                Trace(TraceLevels.Warning, $"Update failed, {item.EntityName}");
                            }
                            else
                            {
                                returnValue = true;
                            }
                        }
                    }
                }
            }
            if (returnValue)
            {
                _updatedStandardsCount++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Installs a project as a new standard detail and returns true only if calibration sets
        /// were attached and the pool update succeeded.
        /// </summary>
        private bool InstallNewItem(SelectUpdatesDialogItem item)
        {
            var oc = ((SelectUpdatesDialogItemOpenColorContext)item.Context).OpenColorProject;
            var dbConnection = ((SelectUpdatesDialogItemOpenColorContext)item.Context).DatabaseConnection;
            if (string.IsNullOrEmpty(dbConnection))
            {
                dbConnection = GetDefaultSource();
            }
            // A linked output condition is installed first; if that fails, no standard is created
            // or changed.
            if (oc.OpenColorOutputCondition != null)
            {
                if (!InstallNewOutputConditionItem(oc.OpenColorOutputCondition, dbConnection).Succeeded)
                {
                    return false;
                }
            }

            //it seems that the standard name out of the repository can't be trusted anymore -> setting the name from the catalog

            var standardTemplate = oc.CreateStandard(dbConnection);

            // Looks up the standard by the catalog's EntityName, so a project reuses a local
            // standard that already has that name.
            var standard = _env.StdPool.GetStandardByName(item.EntityName);

            StandardDetail newDetail = null;

            if (standard == null)
            {
                standard = _env.StdPool.CreateStandard();
                standard.Name = item.EntityName;

                // A newly created standard supplies its first detail instead of a fresh one, and
                // only this branch counts as a new standard.
                newDetail = standard.GetFirstDetail();

                if (standardTemplate.UseDotProofProject)
                {
                    newDetail.ProofStyle = ProofStyle.DotProof;
                }

                newDetail.Version = OC_ENTITY_VERSION;
                _newStandardsCount++;
            }
            else
            {
                newDetail = new StandardDetail();
                newDetail.ParentStandard = standard;
                newDetail.ID = Guid.NewGuid();
                newDetail.ParentID = standard.ID;
                newDetail.Version = OC_ENTITY_VERSION;
                var i = 1;
                // Same version search as in UpdateStandardsFromItem: Sync, then Sync_1, Sync_2 and
                // so on until unused.
                while (standard.GetDetails().Any(x => x.Version.Equals(newDetail.Version)))
                {
                    newDetail.Version = $"{OC_ENTITY_VERSION}_{i}";
                    i++;
                }
                standard.AddNewDetailWithoutRefresh(newDetail);
            }
            newDetail.ActivationStatus = ActivationStatus.Activated;

            // Uses CaliPool.Get() instead of the activated-only list used during classification
            // when finding matching calibration sets.
            var activatedCaliSets = oc.FindCaliSets(_env.CaliPool.Get());
            (newDetail.GetCaliContainerCollection(_env.CaliPool) as ICaliContainerEditableCollection).AddCaliContainerRange(activatedCaliSets);

            // If no calibration set was attached, the MXN is not written and the pool is not
            // updated, and the method returns false.
            if (newDetail.CaliContainerIDs.Count > 0)
            {
                newDetail.MXN = standardTemplate.GetXml();

                standard.UpdateDetail(_env.CaliPool, newDetail);
                if (!_env.StdPool.UpdateStandardPool(standard))
                {
                    Logging.LogMessage($"Update of standard not succeeded. Standard ID: {standard.ID} Stadnard Name: {standard.Name}");
                    Trace(TraceLevels.Warning, $"Update failed, {item.EntityName}");
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates one printer/caliset binding per binding XML, reconnects to searchFolder and
        /// downloads the condition's files. It moves them under the application data folder, stores
        /// the calibration set and creates a default printer calibration for it.
        /// </summary>
        public IQuarorioResult InstallNewOutputConditionItem(OpenColorOutputCondition outputCondition, string searchFolder)
        {
            List<PrinterCalisetBinding> aPcbs = new List<PrinterCalisetBinding>();
            foreach (var pcbXml in outputCondition.creationParameters.PrinterCalisetBindingXmls)
            {
                PrinterCalisetBinding pcb = _env.PrinterTypePool.CreatePrinterCalisetBindingFromType(outputCondition.PrinterType.Value);
                pcb.SetXml(outputCondition.PaperType.Value, pcbXml.PrinterHardwareXml, pcbXml.PrinterSettingsXml);
                aPcbs.Add(pcb);
            }

            string errorMessage;
            // Get Calibration files to zip folder
            IOpenColorConnection ocConnection = ((IFileLoadServiceOpenColorEnv)_env).OpenColorService.Connect(searchFolder, out errorMessage);
            // Any non-empty error message fails the install, even when a connection object was
            // returned.
            if (ocConnection == null || !string.IsNullOrEmpty(errorMessage))
            {
                return QuarorioResultFactory.GetCustomError(errorMessage);
            }
            var folder = ocConnection.DownloadOutputConditionFile(outputCondition, out errorMessage);
            if (string.IsNullOrEmpty(folder))
            {
                return QuarorioResultFactory.GetCustomError(errorMessage);
            }

            //rename the files
            var paperTypeName = _env.PaperPool.GetPaperTypeName(outputCondition.PaperType.Value);
            if (string.IsNullOrEmpty(paperTypeName))
            {
                return QuarorioResultFactory.GetCustomError("Related media not available.");
            }
            // The directory is derived from the first binding, so the condition needs at least one
            // binding XML; with none, aPcbs[0] throws ArgumentOutOfRangeException.
            var outputFolder = System.IO.Path.Combine(_env.AppDataPath, aPcbs[0].Model.GetRelativePrinterCalisetDirectory(), paperTypeName);
            if (!System.IO.Directory.Exists(outputFolder))
            {
                System.IO.Directory.CreateDirectory(outputFolder);
            }

            Dictionary<string, string> newFiles = new Dictionary<string, string>();
            List<string> files = new List<string>();
            files.Add(outputCondition.Calibration);
            files.Add(outputCondition.FullGamut);
            files.Add(outputCondition.Gamut);
            files.Add(outputCondition.PrinterICC);
            foreach (string file in files)
            {
                string newFile = System.IO.Path.Combine(outputFolder, System.IO.Path.GetFileName(file));
                // On a name clash the suffix starts at -1. If cal.icc exists, cal_-1.icc is tried
                // next, then cal_0.icc, and so on.
                int i = -1;
                while (File.Exists(newFile))
                {
                    newFile = System.IO.Path.Combine(outputFolder, $"{Path.GetFileNameWithoutExtension(file)}_{i}{Path.GetExtension(file)}");
                    i++;
                }
                System.IO.File.Move(System.IO.Path.Combine(folder, file), newFile);
                // Maps each file's name as listed in the condition to its final path;
                // CreateCaliContainer looks files up by those names. If two of the four names are
                // equal, the second pass throws.
                newFiles.Add(file, newFile);
            }

            try
            {
                // Directory.Delete without recursion throws if the folder still holds files; that
                // failure is only logged.
                Directory.Delete(folder);
            }
            catch (Exception ex)
            {
                Log(ex, $"Delete {folder}");
            }


            var caliset = CreateCaliContainer(outputCondition, aPcbs, newFiles);
            // The default printer calibration is created only after the calibration set was stored
            // successfully.
            IQuarorioResult result = _env.CaliPool.Set(caliset);
            if (!result.Succeeded)
            {
                return result;
            }
            _env.PrinterPool.CreateDefaultPrinterCali(caliset);
            return result;
        }

        /// <summary>
        /// Builds the calibration set from the condition's creation parameters and the moved files.
        /// </summary>
        private CaliContainer CreateCaliContainer(OpenColorOutputCondition oc, List<PrinterCalisetBinding> aPcbs, Dictionary<string, string> files)
        {
            var result = new CaliContainer();
            result.Creator = Guid.Empty;
            // Reusing the condition's ID is what the UpdateBlocked check in
            // UpdateOutputConditionItemType relies on.
            result.ID = oc.ID;
            // The binding at index 0 of the fresh container is removed, so the bindings built from
            // aPcbs below take its place.
            result.RemoveBinding(result.Bindings[0]);

            result.Name = oc.creationParameters.CalibrationSetName;
            result.Version = oc.creationParameters.CalibrationSetVersion;
            result.Description = oc.Comment;
            result.PrinterICC = files[oc.PrinterICC];

            // Without rules XML from the server, the default rules from CalibrationRulesFactory
            // are used.
            if (String.IsNullOrEmpty(oc.creationParameters.CalibrationRulesXml))
            {
                string formatted = string.Empty;
                string ex = String.Empty;
                CalibrationRulesFactory.CreateEx().GetXml(out formatted, out ex);
                result.SetCalibrationRulesXml(formatted, ex);
            }
            else
            {
                result.SetCalibrationRulesXml(oc.creationParameters.CalibrationRulesXml, oc.creationParameters.CustomCalibrationRulesXml);
            }


            List<CaliContainer.Binding> bindings = new List<CaliContainer.Binding>();
            var first = true;
            foreach (PrinterCalisetBinding pcb in aPcbs)
            {
                //setting the binding
                CaliContainer.Binding binding = new CaliContainer.Binding(oc.PrinterType.Value, oc.PaperType.Value, "", "", first);
                first = false;
                result.AddBinding(binding);

                PrinterUtil.ApplyPrinterCalisetBindingToBinding(pcb, ref binding);
                binding.Name = pcb.CurrentPrintmodeConfigurationForCaliset.RecommendedCaliSetPrefix();
                bindings.Add(binding);
            }

            //setting the binding detail with the calibration value
            CaliContainerDetail detail = new CaliContainerDetail();
            detail.ID = System.Guid.NewGuid();
            detail.InitialCalibration = files[oc.Calibration];
            detail.UpdateMeasurement(oc.Measurement.GetDevice());
            detail.GamutFile = files[oc.Gamut];

            result.AddDetail(detail);
            return result;
        }

        /// <summary>
        /// Project items are installed when New and updated when Update; every other state is
        /// skipped. Output conditions are installed in any state except Blocked.
        /// </summary>
        private void InstallItem(SelectUpdatesDialogItem item)
        {
            bool installed = false;

            if (item.Context is SelectUpdatesDialogItemOpenColorContext)
            {
                switch (item.UpdateType)
                {
                    case EntityUpdateType.New:
                        installed = InstallNewItem(item);
                        break;
                    case EntityUpdateType.Update:
                        installed = UpdateStandardsFromItem(item);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (item.Context is SelectUpdatesDialogItemOpenColorOutputConditionContext && item.UpdateType != EntityUpdateType.Blocked)
                {
                    var oc = ((SelectUpdatesDialogItemOpenColorOutputConditionContext)item.Context).OpenColorOutputCondition;
                    var dbConnection = ((SelectUpdatesDialogItemOpenColorOutputConditionContext)item.Context).DatabaseConnection;
                    if (string.IsNullOrEmpty(dbConnection))
                    {
                        dbConnection = GetDefaultSource();
                    }
                    installed = InstallNewOutputConditionItem(oc, dbConnection).Succeeded;
                }
            }
            // A failed install leaves the item's state unchanged and raises no error; only success
            // marks it Installed and saves it to the entity update item pool.
            if (installed)
            {
                //Mark updateItem as Installed
                item.InstallationState = InstallationState.Installed;
                _env.EntityUpdateItemPool.UpdateEntityUpdateItemPool(item);
                Trace(TraceLevels.Warning, $"Update installed, {item.EntityName}");
            }
        }
       
        #endregion
    }
}
