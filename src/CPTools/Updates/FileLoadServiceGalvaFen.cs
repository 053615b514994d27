/*
 * Runs a container-server update cycle. A search starts a download of container tickets and
 * follows their state changes through registration and validation. Proof and spot color standards
 * are then installed together with the items they reference. Ticket state is kept in the server's
 * database, and each change reaches GalvaFenTicketUpdated, which moves the ticket on according to
 * its state and returns true once a whole download is validated or a whole install is completed.
 * Each blocking flow (search, install, recovery) subscribes its handlers, starts the work, waits
 * on a handle released by that true result, by a download error or by Cancel, and then
 * unsubscribes. Progress runs from 0 to 20 during the server search and from 20 to 100 during the
 * download, and during the install from 0 to 80 and then from 80 to 100.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using CPTools.Pools.Updates;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.GalvaFen;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

namespace CPTools.Updates
{
    /// <summary>
    /// The base class provides the public search, install and cancel entry points, and this class
    /// supplies the Intern overrides behind them. An instance keeps its state in fields shared by
    /// the search thread, the recovery thread and the ticket event callbacks, so the order in which
    /// those fields are set and reset matters.
    /// </summary>
    public class FileLoadServiceGalvaFen : FileLoadServiceStrategyBase<FileLoadServiceGalvaFen>
    {
        /// <summary>
        /// Connection to the container server; its Db member holds the tickets and their files that
        /// every method here reads and deletes.
        /// </summary>
        private readonly ICzContainerServerDownload _iCzContainerServerSystem;
        private readonly IGalvaFenSettings _galvaFenSettings;
        private readonly IUpdatesCollector _collector;

        /// <summary>
        /// The installer that is running now. It is set only while ProcessMainTicketAndReferences
        /// installs, so that Cancel can reach it from another thread, and it is set back to null
        /// afterwards.
        /// </summary>
        private UpdateImportInstaller _importInstaller;
        private readonly object _importInstallerLock;

        /// <summary>
        /// Makes sure registration starts once per search, even though every downloaded ticket of
        /// the download triggers StartRegistrationIfAllDownloaded. SearchForUpdatesIntern sets it
        /// back to false.
        /// </summary>
        private bool _isRegistrationCalled;
        /// <summary>
        /// Download ids recorded by Cancel. A later ticket update whose DownloadId is both the
        /// current id and in this list makes the ticket get deleted instead of moved on. Ids are
        /// never removed from the list.
        /// </summary>
        private readonly List<Guid> _listOfCancelled;
        private Guid _currentDownloadId;
        /// <summary>
        /// Releases the WaitOne in SearchForUpdatesIntern. It is set by Cancel, by the download
        /// error handler and by the ticket event handler once a download is fully validated or an
        /// install is fully completed.
        /// </summary>
        private readonly SearchForUpdateEvent _currentAutoResetEvent;
        /// <summary>
        /// Empty means the last search had no server error. Any other value is returned as the
        /// search result, with no items.
        /// </summary>
        private string _downloadErrorMessage;
        private readonly FileLoadServiceGalvaFenBackUp _fileLoadServiceGalvaFenBackup;
        private readonly object _deleteLockObj;
        /// <summary>
        /// Once true, later ContainerDownloadFinished or ContainerValidationFinished updates no
        /// longer call IsAllValidated. Each search and each recovery sets it back to false.
        /// </summary>
        private bool _isAllTicketsValidated;

        /// <summary>
        /// Wraps an AutoResetEvent so that every reset, wait and set is traced under the Update log
        /// category.
        /// </summary>
        [Log("Update")]
        class SearchForUpdateEvent : TraceBase<SearchForUpdateEvent>
        {
            private readonly AutoResetEvent _currentAutoResetEvent;
            private readonly object _eventLock = new object();
            public SearchForUpdateEvent()
            {
                // Starts unsignaled, so the first WaitOne blocks until Set is called.
                _currentAutoResetEvent = new AutoResetEvent(false);
            }

            public void Reset()
            {
                Trace(TraceLevels.Info, "Reset");
                // An AutoResetEvent stays signaled after a Set that nobody waited for. Resetting
                // clears such a leftover signal, so that the next WaitOne really waits.
                _currentAutoResetEvent.Reset();
            }

            public void WaitOne()
            {
                Trace(TraceLevels.Info, "WaitOne");
                // Blocks the calling thread until Set is called. It has no timeout, so a flow that
                // never gets a signal stays blocked.
                _currentAutoResetEvent.WaitOne();
            }

            public void Set()
            {
                Trace(TraceLevels.Info, "Stop");
                // Releases one waiting thread. The event then resets itself, so one Set cannot
                // release two waits.
                _currentAutoResetEvent.Set();
            }

            public override string ToString()
            {
                return "SearchForUpdate";
            }
        }

        /// <summary>
        /// The env must also implement IFileLoadServiceGalvaFenEnv, because it is cast to that
        /// interface here and in IsSourceValid.
        /// </summary>
        public FileLoadServiceGalvaFen(IFileLoadServiceEnv env) : base(env)
        {
            _importInstallerLock = new object();
            _listOfCancelled = new List<Guid>();
            _downloadErrorMessage = string.Empty;
            _deleteLockObj = new object();

            _iCzContainerServerSystem = ((IFileLoadServiceGalvaFenEnv)_env).ContainerServerCommunication;
            _galvaFenSettings = ((IFileLoadServiceGalvaFenEnv)_env).GalvaFenSettings;
            _collector = _env.UpdateCollector;
            // Stays subscribed for the whole life of the instance. Any download error therefore
            // stores its message and releases the search wait, including errors raised during an
            // install or a recovery.
            _iCzContainerServerSystem.DownloadErrorOccured += _iCzContainerServerSystem_DownloadErrorOccured;
            _currentAutoResetEvent = new SearchForUpdateEvent();

            // The backup helper shares the same env. MakeBackup is called at the start of each
            // search, and RecoverTickets is called from CancelTicket.
            _fileLoadServiceGalvaFenBackup = new FileLoadServiceGalvaFenBackUp(_env);
        }

        public override string ToString()
        {
            return @"ContainerServer";
        }


        /// <summary>
        /// Static, so searches are serialized across all instances of this class, and not only
        /// within one instance.
        /// </summary>
        private static readonly object searchSync = new object();
        /// <summary>
        /// Cancels the running installer, records the current download id as cancelled and wakes
        /// any waiting search. Tickets of a cancelled download are then removed when their next
        /// update arrives in GalvaFenTicketUpdated.
        /// </summary>
        public override void Cancel()
        {
            // CancelInProgress stays true while the cancel runs, so a CancelTicket that runs
            // during this time skips its backup recovery.
            CancelInProgress = true;

            // Read once into a local, so the instance cannot be cleared between the null check
            // and Cancel. The lock is not taken here, because ProcessMainTicketAndReferences
            // holds it for the whole install.
            var importInstaller = _importInstaller;
            if (importInstaller != null)
            {
                importInstaller.Cancel(true);
            }

            base.Cancel();

            // Guards against duplicates when Cancel is called more than once for the same
            // download. Before any search has run, the id recorded here is Guid.Empty.
            if (!_listOfCancelled.Contains(_currentDownloadId))
                _listOfCancelled.Add(_currentDownloadId);


            // Releases a search that is waiting in SearchForUpdatesIntern. That search then
            // unsubscribes and builds its result from the database as it now stands.
            _currentAutoResetEvent.Set();
            // Sending 100 with an empty text clears the status bar display. The same pattern marks
            // the end of every flow in this class.
            OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, String.Empty));
            CancelInProgress = false;
        }

        public override string GetDefaultSource()
        {
            return _galvaFenSettings.GalvaFenContainerServerName;
        }

        protected override bool IsSourceValid()
        {
            // Reads the setting through the env on each call, so a connection switched off later
            // is still noticed.
            if (!((IFileLoadServiceGalvaFenEnv)_env).GalvaFenSettings.GalvaFenConnectionEnabled)
            {
                BasicTools.Logging.Logging.LogMessage("'StartDownloadFromGalvaFen' not called becouse GalvaFen connection is not established.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resumes downloads and installs that were left unfinished. The passed items are installed
        /// only when automatic installation is on. Nothing happens when the connection is switched
        /// off.
        /// </summary>
        public void StartRecovery(List<SelectUpdatesDialogItem> galvaFenInstallInteruptedItems)
        {
            if (_galvaFenSettings.GalvaFenConnectionEnabled)
            {
                // A background thread keeps the caller from blocking on the waits inside recovery.
                // It copies the caller's cultures, so localized status texts match the caller's
                // language.
                var searchThread = new Thread(StartRecoveryThread)
                {
                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                    Name = @"GalvaFen recovery thread"
                };
                searchThread.Start(galvaFenInstallInteruptedItems);
            }
        }

        /// <summary>
        /// Steps run in a fixed order: unfinished downloads are finished and validated first, then
        /// the interrupted items may be installed, and then installs left in progress are resumed
        /// and finished ones are cleaned up.
        /// </summary>
        private void StartRecoveryThread(object obj)
        {
            // Cleared so that IsAllValidated is evaluated again for the downloads resumed here.
            _isAllTicketsValidated = false;
            var items = obj as List<SelectUpdatesDialogItem>;
            FinishDownloadAndValidation();
            if (_env.SystemDefaults.ColorProofUpdateCenterAutomaticallyInstallUpdates)
            {
                if (items.Count > 0)
                {
                    // Goes through the base class install path, which leads to
                    // InstallUpdatesIntern. The empty delegate means no progress is forwarded to a
                    // caller.
                    InstallUpdates(items, delegate { });
                }
            }
            FinishInstallationForProcessingAndCompleted();
            OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, String.Empty));
        }

        /// <summary>
        /// Blocks the calling thread for the whole search. The server download runs on its own, and
        /// this method waits until the download is fully validated, fails, or is cancelled. The
        /// result then lists the standards from this download, each combined with the items it
        /// references.
        /// </summary>
        protected override SearchForUpdateResult SearchForUpdatesIntern(EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            Start();
            lock (searchSync)
            {
                _isAllTicketsValidated = false;
                // The backup is taken before anything changes, so a cancel can restore the state
                // from before this search.
                _fileLoadServiceGalvaFenBackup.MakeBackup();

                OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(0, String.Empty));
                _isRegistrationCalled = false;
                // A fresh id per search marks which tickets belong to this download.
                // UpdateDialogItemsForTickets, the cancel check and the progress code all filter
                // on it.
                Guid downloadId = Guid.NewGuid();
                _currentDownloadId = downloadId;
                _downloadErrorMessage = string.Empty;
                // Clears a signal left over from an earlier Cancel or error, which would otherwise
                // end this search at once.
                _currentAutoResetEvent.Reset();
                DownloadProgressChanged += progressHandler;

                // Turns the server's search progress into the first fifth of the bar. For example,
                // 50 percent from the server becomes 10. After a cancel it only clears the status
                // bar.
                EventHandler<DownloadProgressChangedEventArgs> czContainerServerProgress = (s, args) =>
                                                                                            {
                                                                                                if (IsCanceled)
                                                                                                {
                                                                                                    OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, string.Empty));
                                                                                                    return;
                                                                                                }
                                                                                                OnDownloadProgressChanged(new DownloadProgressChangedEventArgs((int)(args.ProgressPercent * 0.2)));
                                                                                                var statusArgs = new StatusBarDownloadProgressChangedEventArgs((int)(args.ProgressPercent * 0.2), Resources.CzContainerServerSystem_SearchForData);
                                                                                                OnStatusChanged(statusArgs);
                                                                                            };
                // The collector event feeds every ticket change into GalvaFenTicketUpdated. Its
                // true result releases the wait below, once all tickets of this download are
                // validated.
                _collector.UpdatesGalvaFenTicketEvent += _collector_UpdatesGalvaFenTicketEvent;
                _iCzContainerServerSystem.TicketValidationProgressChanged += czContainerServerProgress;
                // The handlers are attached before the download starts, so no early ticket update
                // or progress report is missed.
                _iCzContainerServerSystem.StartContainersDownload(downloadId, _env);


                // Also released by Cancel and by a download error, so the cleanup below must not
                // assume the download succeeded.
                _currentAutoResetEvent.WaitOne();

                // Reset again so that a registration guard left over from this search does not
                // block a later recovery run.
                _isRegistrationCalled = false;
                DownloadProgressChanged -= progressHandler;
                _iCzContainerServerSystem.TicketValidationProgressChanged -= czContainerServerProgress;
                _collector.UpdatesGalvaFenTicketEvent -= _collector_UpdatesGalvaFenTicketEvent;
                // Runs before the error check, so stale GalvaFen items are pruned even when the
                // download failed.
                UpdateDialogItemsWithoutTickets();
                var result = new SearchForUpdateResult(_downloadErrorMessage);
                if (!String.IsNullOrEmpty(_downloadErrorMessage))
                {
                    return result;
                }

                // Only an error-free search gets here. NoUpdate is returned when no standard from
                // this download has a pool item.
                List<SelectUpdatesDialogItem> listWithUpdates = UpdateDialogItemsForTickets(downloadId);
                if (listWithUpdates.Count > 0)
                {
                    result.Items.AddRange(listWithUpdates);
                    result.ActionResult = ActionResult.UpdateAvailable;
                    return result;
                }
                result.ActionResult = ActionResult.NoUpdate;
                return result;
            }
        }

        /// <summary>
        /// Removes pending GalvaFen items whose ticket no longer exists in the database, for example
        /// after a cancelled download deleted it. Installed items and items of type Missing are
        /// left alone.
        /// </summary>
        private void UpdateDialogItemsWithoutTickets()
        {
            List<SelectUpdatesDialogItem> dialogItems = _env.EntityUpdateItemPool.GetPendingEntityUpdateItems(true);
            dialogItems = dialogItems.FindAll(e => e.Source.Equals(UpdateDataType.GalvaFen));
            foreach (SelectUpdatesDialogItem dialogItem in dialogItems)
            {

                if (dialogItem.InstallationState == InstallationState.Installed)
                {
                    continue;
                }
                if (dialogItem.GalvaFenTicketId != Guid.Empty && dialogItem.UpdateType != EntityUpdateType.Missing)
                {
                    DTOGalvaFenTicket ticket;
                    if (!_iCzContainerServerSystem.Db.GetGalvaFenTicket(dialogItem.GalvaFenTicketId, out ticket) || ticket == null)
                    {
                        _env.EntityUpdateItemPool.RemoveEntityUpdateItem(dialogItem);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one combined item per container ticket of the given download whose pool item is
        /// a proof or spot color standard. Tickets whose pool item is missing, or is of another
        /// entity type, are skipped.
        /// </summary>
        private List<SelectUpdatesDialogItem> UpdateDialogItemsForTickets(Guid downloadId)
        {
            var dialogItemsFromGalvaFen = new List<SelectUpdatesDialogItem>();
            List<DTOGalvaFenTicket> allContainerTickets = new List<DTOGalvaFenTicket>();
            // The list is filled through the out parameter, so the new list created above is
            // replaced.
            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allContainerTickets);
            foreach (DTOGalvaFenTicket dtoTicket in allContainerTickets)
            {
                // A hard cast: every ticket returned by GetGalvaFenContainerTickets is expected to
                // be a container ticket, and any other type throws here.
                var ticket = (DTOGalvaFenContainerTicket)dtoTicket;
                if (ticket.DownloadId != downloadId)
                {
                    continue;
                }
                SelectUpdatesDialogItem selectUpdatesDialogItem = _env.EntityUpdateItemPool.GetEntityUpdateItem(ticket.SelectUpdateDialogItem);
                if (selectUpdatesDialogItem == null)
                {
                    continue;
                }
                if (selectUpdatesDialogItem.EntityType != EntityType.ProofStandard && selectUpdatesDialogItem.EntityType != EntityType.SpotColorStandard)
                {
                    continue;
                }

                // The full ticket list is passed, and not only this download's tickets, so
                // references to tickets of other downloads are combined too.
                var listWithCumulatedActivities = CumulateDialogItems(selectUpdatesDialogItem, allContainerTickets);
                dialogItemsFromGalvaFen.Add(listWithCumulatedActivities);
            }

            return dialogItemsFromGalvaFen;
        }

        /// <summary>
        /// Installs the chosen standards and blocks until every ticket of this install reports
        /// InstallingProcessingDataFinished, a download error occurs, or no ticket is valid. It
        /// returns the error text, which is empty on success and also empty when nothing needed
        /// installing.
        /// </summary>
        protected override string InstallUpdatesIntern(List<SelectUpdatesDialogItem> data, EventHandler<DownloadProgressChangedEventArgs> progressHandler)
        {
            // Only new or updated standards start an install. Their references are installed later
            // by ProcessMainTicketAndReferences as part of each standard.
            List<SelectUpdatesDialogItem> standardDialogItems = data.FindAll(i => i.UpdateType == EntityUpdateType.New || i.UpdateType == EntityUpdateType.Updated);
            standardDialogItems = standardDialogItems.FindAll(i => i.EntityType == EntityType.ProofStandard || i.EntityType == EntityType.SpotColorStandard);
            List<Guid> distinctStandards =
                (standardDialogItems.ConvertAll(i => i.GalvaFenTicketId)).Distinct().ToList();
            if (distinctStandards.Count <= 0)
            {
                return string.Empty;
            }

            // Shared by every ticket marked below. IsAllCompleted groups tickets by this id to
            // decide when the whole install is done.
            Guid installId = Guid.NewGuid();


            var czContainerServerFinished = new AutoResetEvent(false);
            var errorMessageInComnunication = string.Empty;
            // Stores the server's message as this install's result and releases the wait at once.
            EventHandler<UploadErrorOccuredEventArgs> downloadErrorOccured = delegate(object s, UploadErrorOccuredEventArgs args)
                                                                             {
                                                                                 errorMessageInComnunication = args.ErrorMessage;
                                                                                 OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, string.Empty));
                                                                                 czContainerServerFinished.Set();
                                                                             };
            _iCzContainerServerSystem.DownloadErrorOccured += downloadErrorOccured;
            // Fires the wait handle once GalvaFenTicketUpdated reports an end state, which for this
            // flow is IsAllCompleted returning true.
            UpdatesDelegate updateDelegate = (itemList, refresh) => GalvaFenTicketUpdated(itemList, czContainerServerFinished);
            _collector.UpdatesGalvaFenTicketEvent += updateDelegate;

            // One slot per ticket, starting at 0. Each slot holds that ticket's own install
            // percentage, which CalculateDownloadProgress averages.
            var installationProgress = new Dictionary<Guid, int>();
            distinctStandards.ForEach(t => installationProgress.Add(t, default(int)));


            EventHandler<InstallProgressChanged> installProgressChanged = (sender, e) =>
                                                                          CalculateDownloadProgress(installationProgress, e);
            DownloadProgressChanged += progressHandler;
            // Must be subscribed before MarkContainerForInstallation, which invokes
            // InstallProgressChanged directly for invalid tickets without a null check.
            InstallProgressChanged += installProgressChanged;


            // Sets each valid ticket to InstallingProcessingData. GalvaFenTicketUpdated dispatches
            // tickets in that state to ProcessMainTicketAndReferences.
            List<Guid> itemWithInvalidData = MarkContainerForInstallation(installId, distinctStandards);

            // When every ticket is invalid, no ticket update will ever signal completion, so the
            // wait is released here to avoid blocking forever. The comparison is against the
            // distinct ticket count, not against the item count.
            if (itemWithInvalidData.Count > 0 && itemWithInvalidData.Count == distinctStandards.Count)
            {
                Trace(TraceLevels.Error, "No ticket for processing found");
                errorMessageInComnunication = "No ticket for processing found";
                czContainerServerFinished.Set();
            }

            // Released by GalvaFenTicketUpdated when IsAllCompleted finds every ticket of this
            // install finished, by the error handler, or by the check above.
            czContainerServerFinished.WaitOne();


            foreach (SelectUpdatesDialogItem item in data)
            {
                if (itemWithInvalidData.Contains(item.GalvaFenTicketId))
                {
                    // The type is changed before the check below, so these items are excluded from
                    // it and keep their current installation state.
                    item.UpdateType = EntityUpdateType.Error;
                    item.ErrorMessage = @"Error on update.";
                }

                if ((item.UpdateType == EntityUpdateType.New || item.UpdateType == EntityUpdateType.Updated))
                {
                    // Copies the state that the installer wrote into the pool back onto the
                    // caller's item.
                    SelectUpdatesDialogItem updateDialogItem = _env.EntityUpdateItemPool.GetEntityUpdateItem(item.Id);
                    item.InstallationState = updateDialogItem.InstallationState;
                }
            }

            InstallProgressChanged -= installProgressChanged;
            DownloadProgressChanged -= progressHandler;

            _collector.UpdatesGalvaFenTicketEvent -= updateDelegate;
            _iCzContainerServerSystem.DownloadErrorOccured -= downloadErrorOccured;

            return errorMessageInComnunication;
        }

        /// <summary>
        /// Collects the pool items for every container ticket whose ID is listed in the item's
        /// ReferencedEntities. Tickets that are not container tickets, and tickets without a pool
        /// item, are left out. The item and its references are then wrapped into one combined item.
        /// </summary>
        private SelectUpdatesDialogItem CumulateDialogItems(SelectUpdatesDialogItem selectUpdatesDialogItem, List<DTOGalvaFenTicket> allContainerTickets)
        {
            var allReferencedContainerTickets = allContainerTickets.FindAll(t => selectUpdatesDialogItem.ReferencedEntities.Contains(t.ID)).ConvertAll(t => t as DTOGalvaFenContainerTicket).FindAll(t => t != null);

            var correspondingSelectUpdatesDialogItems = allReferencedContainerTickets
                .ConvertAll(t => _env.EntityUpdateItemPool.GetEntityUpdateItem(t.SelectUpdateDialogItem))
                .FindAll(i => i != null);
            var cumulatedActivities = new CumulatedUpdateDialogItem(selectUpdatesDialogItem, correspondingSelectUpdatesDialogItems);
            return cumulatedActivities;
        }

        /// <summary>
        /// Resumes downloads that had not finished. Created and Contacting tickets are downloaded
        /// again, and the method waits until GalvaFenTicketUpdated reports full validation or an
        /// error arrives. If no ticket is still downloading, registration is started for tickets
        /// that were already downloaded.
        /// </summary>
        private void FinishDownloadAndValidation()
        {
            var allCreatedTickets = new List<DTOGalvaFenContainerTicket>();
            var allPendingTickets = new List<DTOGalvaFenContainerTicket>();
            List<DTOGalvaFenTicket> allContainerTickets = new List<DTOGalvaFenTicket>();

            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allContainerTickets);
            foreach (DTOGalvaFenTicket ticket in allContainerTickets)
            {
                var containerTicket = (DTOGalvaFenContainerTicket)ticket;
                // Created and Contacting count as still downloading. They go into the same list,
                // which is checked before the pending list.
                if (containerTicket.State == JobTicketState.Created || containerTicket.State == JobTicketState.Contacting)
                {
                    allCreatedTickets.Add(containerTicket);
                }

                if (containerTicket.State == JobTicketState.AllProcessingDataDownloaded || containerTicket.State == JobTicketState.ProcessingDataReceived)
                {
                    allPendingTickets.Add(containerTicket);
                }
            }

            if (allCreatedTickets.Count > 0)
            {
                var czContainerServerFinished = new AutoResetEvent(false);
                UpdatesDelegate updateDelegate = (itemList, refresh) => GalvaFenTicketUpdated(itemList, czContainerServerFinished);
                _collector.UpdatesGalvaFenTicketEvent += updateDelegate;
                // Any download error releases the wait, without recording a message.
                EventHandler<UploadErrorOccuredEventArgs> downloadErrorOccured = (s, args) => czContainerServerFinished.Set();
                _iCzContainerServerSystem.DownloadErrorOccured += downloadErrorOccured;
                foreach (DTOGalvaFenContainerTicket galvaFenTicket in allCreatedTickets)
                {
                    _iCzContainerServerSystem.StartContainerDownload(galvaFenTicket);
                }

                // Blocks until GalvaFenTicketUpdated returns true or a download error is reported.
                czContainerServerFinished.WaitOne();
                _iCzContainerServerSystem.DownloadErrorOccured -= downloadErrorOccured;
                _collector.UpdatesGalvaFenTicketEvent -= updateDelegate;
            }
            else if (allPendingTickets.Count > 0)
            {
                // Only the download of the first pending ticket is handled, because
                // StartRegistrationIfAllDownloaded works on all tickets sharing that ticket's
                // DownloadId. It does nothing while _isRegistrationCalled is still true.
                StartRegistrationIfAllDownloaded(allPendingTickets[0]);
            }
        }

        /// <summary>
        /// Walks all GalvaFen pool items and looks at their tickets. Finished installs have their
        /// data cleaned up. Installs still marked as running are either closed or run again, and
        /// the method then waits until IsAllCompleted returns true.
        /// </summary>
        private void FinishInstallationForProcessingAndCompleted()
        {
            var allTickets = new List<DTOGalvaFenContainerTicket>();
            var allCompletedTickets = new List<DTOGalvaFenContainerTicket>();

            List<SelectUpdatesDialogItem> items = _env.EntityUpdateItemPool.GetAllEntityUpdateItems();

            foreach (SelectUpdatesDialogItem dialogItem in items)
            {
                if (dialogItem.Source == UpdateDataType.GalvaFen)
                {
                    DTOGalvaFenTicket ticket = new DTOGalvaFenContainerTicket();
                    // The out parameter replaces the placeholder ticket. A ticket that is missing
                    // or of another kind fails the 'as' cast and is skipped.
                    _iCzContainerServerSystem.Db.GetGalvaFenTicket(dialogItem.GalvaFenTicketId, out ticket);
                    var containerTicket = ticket as DTOGalvaFenContainerTicket;
                    if (containerTicket != null)
                    {
                        if (containerTicket.State == JobTicketState.InstallingProcessingData)
                        {
                            allTickets.Add(containerTicket);
                        }
                        else if (containerTicket.State == JobTicketState.InstallingProcessingDataFinished)
                        {
                            allCompletedTickets.Add(containerTicket);
                        }
                    }
                }
            }

            foreach (DTOGalvaFenContainerTicket ticket in allCompletedTickets)
            {
                CleanupTicketData(ticket);
            }

            if (allTickets.Count > 0)
            {
                var czContainerServerFinished = new AutoResetEvent(false);
                UpdatesDelegate updateDelegate = (itemList, refresh) => GalvaFenTicketUpdated(itemList, czContainerServerFinished);
                _collector.UpdatesGalvaFenTicketEvent += updateDelegate;
                foreach (DTOGalvaFenContainerTicket ticket in allTickets)
                {
                    //Check if it is an accidentally installed ticket
                    var dialogItem = _env.EntityUpdateItemPool.GetEntityUpdateItem(ticket.SelectUpdateDialogItem);
                    // If the pool already shows the item as installed, only the server-side
                    // installation step is finished, and the import does not run again.
                    if (dialogItem.InstallationState == InstallationState.Installed)
                    {
                        _iCzContainerServerSystem.FinishContainerInstallation(ticket);
                        continue;
                    }
                    ProcessMainTicketAndReferences(ticket);
                }

                // Released only through GalvaFenTicketUpdated. This handler has no error
                // subscription, so only a completed install ends the wait.
                czContainerServerFinished.WaitOne();
                _collector.UpdatesGalvaFenTicketEvent -= updateDelegate;
            }
        }

        /// <summary>
        /// Maps the average per-ticket install progress onto 0 to 80 of the bar. For example, two
        /// tickets at 50 and 100 average 75, which becomes 60. Reports for ids that are not in the
        /// dictionary are ignored, but the bar is still sent again.
        /// </summary>
        private void CalculateDownloadProgress(Dictionary<Guid, int> installationProgress, InstallProgressChanged e)
        {
            double currentProgress = 0.0;
            if (installationProgress.ContainsKey(e.Item))
            {
                installationProgress[e.Item] = e.ProgressPercent;
            }

            var windowsProgress = 0.0f;
            foreach (int installedActivities in installationProgress.Values)
            {
                windowsProgress += installedActivities;
            }
            currentProgress += windowsProgress / installationProgress.Count * 0.8;

            OnDownloadProgressChanged(new DownloadProgressChangedEventArgs((int)currentProgress));
            OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(((int)Math.Round(currentProgress)), Resources.CzContainerServerSystem_InstallData));
        }

        /// <summary>
        /// Releases the given wait handle when the ticket update finishes a whole validation or
        /// installation.
        /// </summary>
        private void GalvaFenTicketUpdated(UpdateItem[] updateIDs, AutoResetEvent czContainerServerFinished)
        {
            if (GalvaFenTicketUpdated(updateIDs))
            {
                if (czContainerServerFinished != null)
                {
                    czContainerServerFinished.Set();
                }
            }
        }

        /// <summary>
        /// Moves each changed ticket on according to its state and returns true once a download is
        /// fully validated or an install fully completed. A true or false result from
        /// IsAllValidated or IsAllCompleted ends the loop at once, so any later ticket ids in the
        /// same batch are not looked at in this call.
        /// </summary>
        private bool GalvaFenTicketUpdated(UpdateItem[] updateIDs)
        {
            if (_iCzContainerServerSystem == null)
            {
                return false;
            }

            // Duplicate ids in one batch are handled only once.
            List<Guid> changedTicketIds = new List<UpdateItem>(updateIDs).ConvertAll(u => u.ID).Distinct().ToList();
            foreach (Guid changedTicketId in changedTicketIds)
            {
                DTOGalvaFenTicket dtoTicket = new DTOGalvaFenContainerTicket();
                _iCzContainerServerSystem.Db.GetGalvaFenTicket(changedTicketId, out dtoTicket);

                var galvaFenTicket = dtoTicket as DTOGalvaFenContainerTicket;
                if (galvaFenTicket == null)
                {
                    continue;
                }

                // Only tickets of the current download that Cancel recorded, and that are still in
                // Created or ProcessingDataReceived, are deleted. Tickets of older cancelled
                // downloads, and tickets in other states, are moved on as usual.
                if (_currentDownloadId.Equals(galvaFenTicket.DownloadId) && _listOfCancelled.Contains(galvaFenTicket.DownloadId)
                    && (galvaFenTicket.State == JobTicketState.Created || galvaFenTicket.State == JobTicketState.ProcessingDataReceived))
                {
                    CancelTicket(galvaFenTicket);
                    continue;
                }

                Trace(TraceLevels.Info, "Ticket Update " + galvaFenTicket.ID + " " + galvaFenTicket.State);

                switch (galvaFenTicket.State)
                {
                    case JobTicketState.Created:
                        // Progress is updated before the download starts, so a Created ticket
                        // shows up on the bar right away.
                        StartProgress(galvaFenTicket);
                        _iCzContainerServerSystem.StartContainerDownload(galvaFenTicket);
                        break;
                    case JobTicketState.AllProcessingDataDownloaded:
                    case JobTicketState.ProcessingDataReceived:
                        StartRegistrationIfAllDownloaded(galvaFenTicket);
                        break;
                    case JobTicketState.ContainerDownloadFinished:
                    case JobTicketState.ContainerValidationFinished:
                        if (!_isAllTicketsValidated)
                        {
                            // Returns the validation result directly. This true is what releases
                            // the search wait.
                            return IsAllValidated(galvaFenTicket);
                        }
                        break;
                    case JobTicketState.InstallingProcessingData:
                        ProcessMainTicketAndReferences(galvaFenTicket);
                        break;
                    case JobTicketState.InstallingProcessingDataFinished:
                        // True only when every ticket sharing this ticket's InstallId has
                        // finished, and that result releases the install and recovery waits.
                        return IsAllCompleted(galvaFenTicket);
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes a ticket of a cancelled download together with the sibling tickets that the two
        /// helper checks select. RemoveGalvaFenTicket sets CancelInProgress to whether tickets of
        /// this download still remain, so the backup is restored only once no sibling remains. The
        /// flag stays set during recovery so that no second recovery starts inside it.
        /// </summary>
        private void CancelTicket(DTOGalvaFenContainerTicket containerTicket)
        {
            Trace(TraceLevels.Info, "CancelTicket " + containerTicket.ID + " " + containerTicket.State);
            DeleteWaitingIfAllDownloaded(containerTicket);
            DeleteValidatedIfAllWaiting(containerTicket);
            RemoveGalvaFenTicket(containerTicket);
            if (!CancelInProgress)
            {
                CancelInProgress = true;
                _fileLoadServiceGalvaFenBackup.RecoverTickets();
                CancelInProgress = false;
            }
        }

        /// <summary>
        /// When another ticket of the same download is still Contacting, deletes this download's
        /// tickets that are already in AllProcessingDataDownloaded.
        /// </summary>
        private void DeleteWaitingIfAllDownloaded(DTOGalvaFenContainerTicket ticket)
        {
            var allTickets = new List<DTOGalvaFenTicket>();
            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allTickets);
            bool isSameDownloadIdInDownload = allTickets.Any(x =>
                                                              (x as DTOGalvaFenContainerTicket).State == JobTicketState.Contacting &&
                                                              (x as DTOGalvaFenContainerTicket).DownloadId == ticket.DownloadId &&
                                                              !x.ID.Equals(ticket.ID));
            if (isSameDownloadIdInDownload)
            {
                foreach (DTOGalvaFenTicket t in allTickets)
                {
                    var galvaFenTicket = t as DTOGalvaFenContainerTicket;
                    if (galvaFenTicket.DownloadId == ticket.DownloadId)
                    {
                        if (galvaFenTicket.State == JobTicketState.AllProcessingDataDownloaded)
                        {
                            RemoveGalvaFenTicket(galvaFenTicket);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When no other ticket of the same download is in AllProcessingDataDownloaded, deletes
        /// this download's tickets that are already validated or fully downloaded. The variable is
        /// true in exactly that case.
        /// </summary>
        private void DeleteValidatedIfAllWaiting(DTOGalvaFenContainerTicket ticket)
        {
            var allTickets = new List<DTOGalvaFenTicket>();
            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allTickets);
            bool isSameDownloadIdInDownload = !allTickets.Any(x =>
                                                              (x as DTOGalvaFenContainerTicket).State == JobTicketState.AllProcessingDataDownloaded &&
                                                              (x as DTOGalvaFenContainerTicket).DownloadId == ticket.DownloadId &&
                                                              !x.ID.Equals(ticket.ID));
            if (isSameDownloadIdInDownload)
            {
                foreach (DTOGalvaFenTicket t in allTickets)
                {
                    var galvaFenTicket = t as DTOGalvaFenContainerTicket;
                    if (galvaFenTicket.DownloadId == ticket.DownloadId)
                    {
                        if (galvaFenTicket.State == JobTicketState.ContainerValidationFinished || galvaFenTicket.State == JobTicketState.ContainerDownloadFinished)
                        {
                            RemoveGalvaFenTicket(galvaFenTicket);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes download progress over all tickets that share this ticket's DownloadId,
        /// whatever state they are in.
        /// </summary>
        private void StartProgress(DTOGalvaFenContainerTicket containerTicket)
        {
            var allTickets = new List<DTOGalvaFenContainerTicket>();

            var list = new List<DTOGalvaFenTicket>();
            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out list);
            foreach (DTOGalvaFenTicket t in list)
            {
                var galvaFenTicket = t as DTOGalvaFenContainerTicket;
                if (galvaFenTicket.DownloadId == containerTicket.DownloadId)
                {
                    allTickets.Add(galvaFenTicket);
                }
            }

            CalculateDownloadProgress(allTickets);
        }

        /// <summary>
        /// Deletes the ticket and its file when the pool item is gone or its state is anything
        /// other than NotInstalled. Tickets whose item is still NotInstalled keep their data.
        /// </summary>
        private void CleanupTicketData(DTOGalvaFenContainerTicket containerTicket)
        {
            SelectUpdatesDialogItem item = _env.EntityUpdateItemPool.GetEntityUpdateItem(containerTicket.SelectUpdateDialogItem);
            if (item == null || item.InstallationState != InstallationState.NotInstalled)
            {
                _iCzContainerServerSystem.Db.RemoveGalvaFenFile(containerTicket.ContentFileId);
                _iCzContainerServerSystem.Db.RemoveGalvaFenTicket(containerTicket.ID);
            }
        }

        /// <summary>
        /// Starts registration once every ticket of the download has left Created and Contacting.
        /// Tickets are registered in container order, and only those still in
        /// AllProcessingDataDownloaded or ProcessingDataReceived are registered.
        /// </summary>
        private void StartRegistrationIfAllDownloaded(DTOGalvaFenContainerTicket containerTicket)
        {
            var allDownloadTickets = GetRelatedDownloadTicket(containerTicket);
            // While any ticket is still downloading, the list is empty. The bar then shows 20,
            // because no ticket adds anything to the progress.
            CalculateDownloadProgress(allDownloadTickets);

            if (allDownloadTickets.Count == 0 || _isRegistrationCalled)
            {
                return;
            }

            _isRegistrationCalled = true;

            // Orders tickets by GetSortValueForTicket, lowest value first, so Media is registered
            // before CalibrationSet, detail containers, and finally standards and spot colors.
            // List.Sort is not stable, so tickets with equal values can end up in any order.
            allDownloadTickets.Sort((ticket1, ticket2) =>
                                    {
                                        int sortValueTicket1 = GetSortValueForTicket(ticket1.ContainerType);
                                        int sortValueTicket2 = GetSortValueForTicket(ticket2.ContainerType);
                                        return sortValueTicket1 - sortValueTicket2;
                                    });

            foreach (DTOGalvaFenContainerTicket downloadedTicket in allDownloadTickets)
            {
                if (downloadedTicket.State == JobTicketState.AllProcessingDataDownloaded || downloadedTicket.State == JobTicketState.ProcessingDataReceived)
                {
                    _iCzContainerServerSystem.StartContainerRegistration(downloadedTicket, _env);
                }
            }
        }

        /// <summary>
        /// Returns all tickets of the given ticket's download. If any of them is still Created or
        /// Contacting, it returns an empty list instead, which tells the caller to wait.
        /// </summary>
        private List<DTOGalvaFenContainerTicket> GetRelatedDownloadTicket(DTOGalvaFenContainerTicket containerTicket)
        {
            var allDownloadTickets = new List<DTOGalvaFenContainerTicket>();
            var allTickets = new List<DTOGalvaFenTicket>();


            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allTickets);
            foreach (DTOGalvaFenTicket t in allTickets)
            {
                var galvaFenTicket = t as DTOGalvaFenContainerTicket;
                if (galvaFenTicket.DownloadId == containerTicket.DownloadId)
                {
                    if (galvaFenTicket.State == JobTicketState.Created || galvaFenTicket.State == JobTicketState.Contacting)
                    {
                        return new List<DTOGalvaFenContainerTicket>();
                    }
                    allDownloadTickets.Add(galvaFenTicket);
                }
            }
            return allDownloadTickets;
        }

        /// <summary>
        /// Spreads 100 points evenly over the tickets and gives each ticket a share based on its
        /// state: one eighth when Created, one quarter when Contacting, one half when downloaded,
        /// and the full share when its download or validation is finished. Later states add
        /// nothing. For example, two tickets, one ProcessingDataReceived and one
        /// ContainerDownloadFinished, give 25 plus 50, which is 75. That maps to 20 plus 60, which
        /// is 80.
        /// </summary>
        private void CalculateDownloadProgress(List<DTOGalvaFenContainerTicket> allDownloadTickets)
        {
            double weightForOneTicket = 100.0 / allDownloadTickets.Count;

            double currentProgress = 0.0;
            foreach (DTOGalvaFenContainerTicket ticket in allDownloadTickets)
            {
                switch (ticket.State)
                {
                    case JobTicketState.Created:
                        currentProgress += weightForOneTicket / 8.0;
                        break;
                    case JobTicketState.Contacting:
                        currentProgress += weightForOneTicket / 4.0;
                        break;
                    case JobTicketState.AllProcessingDataDownloaded:
                    case JobTicketState.ProcessingDataReceived:
                        currentProgress += weightForOneTicket / 2.0;
                        break;
                    case JobTicketState.ContainerDownloadFinished:
                    case JobTicketState.ContainerValidationFinished:
                        currentProgress += weightForOneTicket / 1.0;
                        break;
                    case JobTicketState.InstallingProcessingData:
                        break;
                    case JobTicketState.InstallingProcessingDataFinished:
                        break;
                    case JobTicketState.Closed:
                        break;
                    case JobTicketState.Aborted:
                        break;
                }
            }

            // Maps the raw 0 to 100 onto the 20 to 100 band that follows the search phase.
            currentProgress = 20.0 + currentProgress * 0.8;
            OnDownloadProgressChanged(new DownloadProgressChangedEventArgs((int)currentProgress));
            OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs((int)Math.Round(currentProgress), Resources.CzContainerServerSystem_DownloadData));
        }

        /// <summary>
        /// Installs one standard together with all of its not-yet-installed references as one
        /// selection. It then closes the server-side installation of each reference first and of
        /// the standard last. The references take the standard's InstallId, so IsAllCompleted
        /// counts them as part of the same install.
        /// </summary>
        private void ProcessMainTicketAndReferences(DTOGalvaFenContainerTicket containerTicket)
        {
            var selection = new List<SelectUpdatesDialogItem>();
            var references = new List<SelectUpdatesDialogItem>();
            var referencesNeededByOtherMainTickets = new List<SelectUpdatesDialogItem>();
            // The lock serializes installs from the ticket events and from recovery.
            lock (_importInstallerLock)
            {
                SelectUpdatesDialogItem selectUpdatesDialogItem = _env.EntityUpdateItemPool.GetEntityUpdateItem(containerTicket.SelectUpdateDialogItem);
                if (selectUpdatesDialogItem == null)
                {
                    return;
                }

                // Only proof and spot color standards start an install. A reference that reaches
                // this point on its own is left for its standard to install.
                if (selectUpdatesDialogItem.EntityType != EntityType.ProofStandard && selectUpdatesDialogItem.EntityType != EntityType.SpotColorStandard)
                {
                    return;
                }

                selection.Add(selectUpdatesDialogItem);
                // Only pending, valid GalvaFen updates are searched for references.
                List<SelectUpdatesDialogItem> allPending = _env.EntityUpdateItemPool.GetPendingValidUpdates(UpdateDataType.GalvaFen);
                LookForAllReferences(selectUpdatesDialogItem, allPending, references);
                // References that other pending standards also need are passed separately to the
                // installer, together with the selection.
                FillReferencesNeededByOtherMainTickets(references, referencesNeededByOtherMainTickets, selectUpdatesDialogItem, allPending);
                selection.AddRange(references);

                double alreadyDone = 0;
                _importInstaller = new UpdateImportInstaller(_env);
                // Progress is reported under the standard's ticket id, which matches a key of the
                // install's progress dictionary.
                _importInstaller.InstallImportItems(selection, (s, e) => OnInstallProgressChanged(new InstallProgressChanged(e.ProgressPercent, selectUpdatesDialogItem.GalvaFenTicketId)), ref alreadyDone,
                    referencesNeededByOtherMainTickets, selection.Count);
                // Cleared so that a later Cancel does not reach an installer that has already
                // finished.
                _importInstaller = null;
            }
            foreach (SelectUpdatesDialogItem reference in references)
            {
                DTOGalvaFenTicket dtoTicket = new DTOGalvaFenContainerTicket();
                _iCzContainerServerSystem.Db.GetGalvaFenTicket(reference.GalvaFenTicketId, out dtoTicket);
                var galvaFenTicket = dtoTicket as DTOGalvaFenContainerTicket;
                // The reference takes the standard's InstallId before it is finished, so the
                // install it belongs to is known when its finished state arrives.
                galvaFenTicket.InstallId = containerTicket.InstallId;
                _iCzContainerServerSystem.FinishContainerInstallation(galvaFenTicket);
            }
            _iCzContainerServerSystem.FinishContainerInstallation(containerTicket);
        }

        /// <summary>
        /// Adds each reference of this standard that some other pending standard also reaches
        /// through its own references. A reference shared with several other standards is added
        /// once for each of them.
        /// </summary>
        private void FillReferencesNeededByOtherMainTickets(List<SelectUpdatesDialogItem> references, List<SelectUpdatesDialogItem> referencesNeededByOtherMainTickets,
            SelectUpdatesDialogItem selectUpdatesDialogItem, List<SelectUpdatesDialogItem> allPending)
        {
            IEnumerable<SelectUpdatesDialogItem> otherMainTickets =
                allPending.Where(data => (data.EntityType == EntityType.SpotColorStandard || data.EntityType == EntityType.ProofStandard) && data.Id != selectUpdatesDialogItem.Id);
            foreach (SelectUpdatesDialogItem otherMainTicket in otherMainTickets)
            {
                var otherReferences = new List<SelectUpdatesDialogItem>();
                LookForAllReferences(otherMainTicket, allPending, otherReferences);
                foreach (SelectUpdatesDialogItem otherReference in otherReferences)
                {
                    if (references.Contains(otherReference))
                    {
                        referencesNeededByOtherMainTickets.Add(otherReference);
                    }
                }
            }
        }

        /// <summary>
        /// Collects, depth first, every item reachable through ReferencedEntities, including
        /// references of references. The duplicate check in IsThisNewReference stops the recursion
        /// on cycles, because an item is added at most once.
        /// </summary>
        private void LookForAllReferences(SelectUpdatesDialogItem selectUpdatesDialogItem, List<SelectUpdatesDialogItem> possibleReferences, List<SelectUpdatesDialogItem> references)
        {
            foreach (SelectUpdatesDialogItem possibleReference in possibleReferences)
            {
                if (IsThisNewReference(selectUpdatesDialogItem, references, possibleReference))
                {
                    references.Add(possibleReference);
                    LookForAllReferences(possibleReference, possibleReferences, references);
                }
            }
        }

        /// <summary>
        /// A candidate counts when the item lists its EntityId, when it is still NotInstalled, and
        /// when it is not yet in the collected list.
        /// </summary>
        private static bool IsThisNewReference(SelectUpdatesDialogItem selectUpdatesDialogItem, List<SelectUpdatesDialogItem> references, SelectUpdatesDialogItem possibleReference)
        {
            SelectUpdatesDialogItem potentialDuplicate = references.FirstOrDefault(data => data.Id == possibleReference.Id);
            return selectUpdatesDialogItem.ReferencedEntities.Contains(possibleReference.EntityId) && 
                possibleReference.InstallationState == InstallationState.NotInstalled && potentialDuplicate == null;
        }

        /// <summary>
        /// Checks whether every ticket of this ticket's download has finished downloading or
        /// validation, and updates the progress for the download. The result is stored in
        /// _isAllTicketsValidated, so later updates of the same kind skip this check.
        /// </summary>
        private bool IsAllValidated(DTOGalvaFenContainerTicket containerTicket)
        {
            var allTickets = new List<DTOGalvaFenTicket>();
            var allValidated = new List<DTOGalvaFenContainerTicket>();
            var allProcessing = new List<DTOGalvaFenContainerTicket>();

            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allTickets);

            bool isAllValidated = true;

            foreach (DTOGalvaFenTicket t in allTickets)
            {
                var galvaFenTicket = t as DTOGalvaFenContainerTicket;
                if (galvaFenTicket.DownloadId == containerTicket.DownloadId)
                {
                    allProcessing.Add(galvaFenTicket);
                    if (galvaFenTicket.State != JobTicketState.ContainerValidationFinished && galvaFenTicket.State != JobTicketState.ContainerDownloadFinished)
                    {
                        isAllValidated = false;
                    }
                    else
                    {
                        allValidated.Add(galvaFenTicket);
                    }
                }
            }

            CalculateDownloadProgress(allProcessing);
            _isAllTicketsValidated = isAllValidated;

            return isAllValidated;
        }

        /// <summary>
        /// Removes a ticket with everything tied to it. The pool item is removed if there is one;
        /// otherwise the ticket's hotfolder directory is deleted, and after that the file and
        /// ticket records. The lock keeps concurrent cancels from deleting in between each other.
        /// </summary>
        private void RemoveGalvaFenTicket(DTOGalvaFenContainerTicket galvaFenTicket)
        {
            lock (_deleteLockObj)
            {
                OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, string.Empty));
                SelectUpdatesDialogItem item = _env.EntityUpdateItemPool.GetEntityUpdateItem(galvaFenTicket.SelectUpdateDialogItem);
                if (item != null)
                {
                    _env.EntityUpdateItemPool.RemoveEntityUpdateItem(item);
                }
                else
                {
                    // The hotfolder directory is named after the ticket's ContentFileId, under the
                    // suite's app data path.
                    var hotfolderPath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), GalvaFenConstants.GalvaFenHotfolderPath);
                    var path = Path.Combine(hotfolderPath, galvaFenTicket.ContentFileId.ToString());
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                }

                _iCzContainerServerSystem.Db.RemoveGalvaFenFile(galvaFenTicket.ContentFileId);
                _iCzContainerServerSystem.Db.RemoveGalvaFenTicket(galvaFenTicket.ID);

                var allTickets = new List<DTOGalvaFenTicket>();
                _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allTickets);
                // Set to whether other tickets of the same download remain. CancelTicket reads
                // this to decide whether to restore the backup.
                CancelInProgress = allTickets.Exists(x => ((x as DTOGalvaFenContainerTicket).DownloadId.Equals(galvaFenTicket.DownloadId) && !(x as DTOGalvaFenContainerTicket).ID.Equals(galvaFenTicket.ID)));
            }
        }

        /// <summary>
        /// Checks whether every ticket sharing this ticket's InstallId has reached
        /// InstallingProcessingDataFinished, and maps the finished share onto 80 to 100. For
        /// example, one of three done gives (int)(1/3*20) = 6, so the bar shows 86. When all are
        /// done, their data is cleaned up and the bar is set to 100.
        /// </summary>
        private bool IsAllCompleted(DTOGalvaFenContainerTicket containerTicket)
        {
            var allTickets = new List<DTOGalvaFenTicket>();
            var allCompleted = new List<DTOGalvaFenContainerTicket>();

            _iCzContainerServerSystem.Db.GetGalvaFenContainerTickets(out allTickets);
            bool isAllCompleted = true;

            double numberOfCompletedJobs = 0;
            double numberOfAllJobs = 0;
            foreach (DTOGalvaFenTicket t in allTickets)
            {
                var galvaFenTicket = t as DTOGalvaFenContainerTicket;
                if (galvaFenTicket.InstallId == containerTicket.InstallId)
                {
                    numberOfAllJobs++;
                    if (galvaFenTicket.State != JobTicketState.InstallingProcessingDataFinished)
                    {
                        isAllCompleted = false;
                    }
                    else
                    {
                        allCompleted.Add(galvaFenTicket);
                        numberOfCompletedJobs++;
                    }
                }
            }

            var progress = ((int)((numberOfCompletedJobs / numberOfAllJobs) * 20.0)) + 80;
            OnDownloadProgressChanged(new DownloadProgressChangedEventArgs(progress));
            OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(progress, Resources.CzContainerServerSystem_InstallData));

            if (isAllCompleted)
            {
                foreach (DTOGalvaFenContainerTicket ticket in allCompleted)
                {
                    CleanupTicketData(ticket);
                }
                OnDownloadProgressChanged(new DownloadProgressChangedEventArgs(100));
                OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, String.Empty));
            }
            return isAllCompleted;
        }

        /// <summary>
        /// Subscribed only while InstallUpdatesIntern runs. The null check in
        /// OnInstallProgressChanged covers installs started by recovery, when there are no
        /// subscribers.
        /// </summary>
        private event EventHandler<InstallProgressChanged> InstallProgressChanged;

        private void OnInstallProgressChanged(InstallProgressChanged e)
        {
            if (InstallProgressChanged != null)
            {
                InstallProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Forwards progress to the handler passed to the running search or install, which is
        /// attached only for the duration of that call.
        /// </summary>
        private event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        private void OnDownloadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgressChanged != null)
            {
                DownloadProgressChanged(this, e);
            }
        }

        /// <summary>
        /// Returns the registration order of a container type. Any type not listed gets 0 and is
        /// registered before all the others.
        /// </summary>
        private static int GetSortValueForTicket(string containerType)
        {
            var sortValue = 0;
            if (containerType == "Media")
            {
                sortValue = 1;
            }
            else if (containerType == "CalibrationSet")
            {
                sortValue = 2;
            }
            else if (containerType == "StandardDetail")
            {
                sortValue = 3;
            }
            else if (containerType == "SpotColorDetail")
            {
                sortValue = 3;
            }
            else if (containerType == "SpotColor")
            {
                sortValue = 4;
            }
            else if (containerType == "Standard")
            {
                sortValue = 4;
            }
            return sortValue;
        }

        /// <summary>
        /// Sets the shared install id on each ticket and moves it to InstallingProcessingData. It
        /// returns the ids of tickets that are missing or are not container tickets; each of those
        /// has its progress slot set to 100, so the average is not held back.
        /// </summary>
        private List<Guid> MarkContainerForInstallation(Guid installId, List<Guid> pendingMainTickets)
        {
            var itemWithInvalidData = new List<Guid>();
            foreach (Guid mainTicket in pendingMainTickets)
            {
                DTOGalvaFenTicket dtoTicket = new DTOGalvaFenContainerTicket();
                _iCzContainerServerSystem.Db.GetGalvaFenTicket(mainTicket, out dtoTicket);

                if (dtoTicket == null)
                {
                    Trace(TraceLevels.Error, "Ticket not found: " + mainTicket);
                    InstallProgressChanged(this, new InstallProgressChanged(100, mainTicket));
                    itemWithInvalidData.Add(mainTicket);
                    continue;
                }

                var galvaFenTicket = dtoTicket as DTOGalvaFenContainerTicket;
                if (galvaFenTicket == null)
                {
                    Trace(TraceLevels.Error, "Not a CS Ticket: " + mainTicket);
                    InstallProgressChanged(this, new InstallProgressChanged(100, mainTicket));
                    itemWithInvalidData.Add(mainTicket);
                    continue;
                }

                // The InstallId is set on the ticket before SetTicketState is called, so it is
                // passed along with the new state.
                galvaFenTicket.InstallId = installId;
                _iCzContainerServerSystem.SetTicketState(galvaFenTicket, JobTicketState.InstallingProcessingData, string.Empty);
            }

            return itemWithInvalidData;
        }

        /// <summary>
        /// Subscribed for the life of the instance. It stores the message that
        /// SearchForUpdatesIntern returns, and it releases that search's wait.
        /// </summary>
        private void _iCzContainerServerSystem_DownloadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
        {
            OnStatusChanged(new StatusBarDownloadProgressChangedEventArgs(100, String.Empty));
            _downloadErrorMessage = e.ErrorMessage;
            _currentAutoResetEvent.Set();
        }

        /// <summary>
        /// Attached only while a search runs. It releases the search once GalvaFenTicketUpdated
        /// reports full validation or completion.
        /// </summary>
        private void _collector_UpdatesGalvaFenTicketEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (GalvaFenTicketUpdated(updateIDs))
            {
                _currentAutoResetEvent.Set();
            }
        }
    }
}
