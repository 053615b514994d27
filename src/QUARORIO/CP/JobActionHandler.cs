using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces.Controller.Job;
using QUARORIO.CPTypes.System;
using QUARORIO.Selection;

namespace QUARORIO.CP
{
    /// <summary>
    /// Handles the job commands of the main menu, the job list and the printer queues (print,
    /// hold, cancel, delete) on the selected jobs (print: and images).
    /// </summary>
    public class JobActionHandler
    {
        #region fields

        private const string HISTORY_TOOLBAR_STR = "HistoryToolbar";

        private readonly ControllerFactory _controller;
        private readonly ICPSystem _cpSystem;

        #endregion

        public JobActionHandler(ControllerFactory controller)
        {
            _controller = controller;
            _cpSystem = controller.CPSystem;
            foreach (string area in new string[] { "Image", "JobQueue" })
            {
                _controller.MenuController.RegisterForExecuteCommand(area + ".Print", PrintJobs);
                _controller.MenuController.RegisterForExecuteCommand(area + ".Hold", HoldJobs);
                _controller.MenuController.RegisterForExecuteCommand(area + ".Cancel", CancelJobs);
                _controller.MenuController.RegisterForExecuteCommand(area + ".Delete", (sender, e) => DeleteJobs(GetSelectedIds(IsHistory(e) ? SelectableType.HistoryJob : SelectableType.Job)));
                _controller.MenuController.RegisterForExecuteCommand(area + ".Properties", (sender, e) => ShowJobProperties(IsHistory(e) ? SelectableType.HistoryJob : SelectableType.Job));
            }
            _controller.MenuController.RegisterForExecuteCommand("JobQueue.PrintFirst", (sender, e) => GetSelectedJobIds().ForEach(_cpSystem.JobReassignPrinterManager.PrintFirstAsync));
            _controller.MenuController.RegisterForExecuteCommand("History.Delete", (sender, e) => DeleteJobs(GetSelectedIds(SelectableType.HistoryJob)));
            _controller.MenuController.RegisterForExecuteCommand("Job.ClearHistory", (sender, e) => DeleteJobs(_controller.MenuActionController.GetAllHistoryJobIDs()));
            _controller.MenuController.RegisterForExecuteCommand("Job.PrioUp", (sender, e) => ChangeJobsPriority(1));
            _controller.MenuController.RegisterForExecuteCommand("Job.PrioDown", (sender, e) => ChangeJobsPriority(-1));
            foreach (string commandId in new string[] { "Job.PrioUp", "Job.PrioDown" })
            {
                _controller.MenuController.RegisterForUpdateUI(commandId, uiStruct => uiStruct.Enabled = GetSelectedJobIds().Count > 0);
            }
            foreach (string area in new string[] { "Image", "JobQueue", "History" })
            {
                _controller.MenuController.RegisterForExecuteCommand(area + ".SaveAs", (sender, e) => SaveJobAs(area == "History" || IsHistory(e) ? SelectableType.HistoryJob : SelectableType.Job));
                _controller.MenuController.RegisterForExecuteCommand(area + ".SendTo", (sender, e) => SendJobsTo(area == "History" || IsHistory(e) ? SelectableType.HistoryJob : SelectableType.Job));
            }
            _controller.MenuController.RegisterForExecuteCommand("Image.Duplicate", DuplicateJobs);
            _controller.MenuController.RegisterForExecuteCommand("Image.GamutViewer", ShowGamutViewer);
            _controller.MenuController.RegisterForExecuteCommand("Job.ExpandAll", (sender, e) => GetJobList(e).ExpandCollapseAllJobs(true));
            _controller.MenuController.RegisterForExecuteCommand("Job.CollapseAll", (sender, e) => GetJobList(e).ExpandCollapseAllJobs(false));
        }

        /// <summary>
        /// The selected jobs, as the job list and the printer queues publish them.
        /// </summary>
        private List<Guid> GetSelectedJobIds()
        {
            return GetSelectedIds(SelectableType.Job);
        }

        private List<Guid> GetSelectedIds(SelectableType type)
        {
            List<Guid> ids = new List<Guid>();
            foreach (SelectionItem item in _cpSystem.SystemPools.SelectionPool.Query(type).SelectedItems)
            {
                if (item.Guid != Guid.Empty)
                    ids.Add(item.Guid);
            }
            return ids;
        }

        /// <summary>
        /// True when the history toolbar sent the command (it sends the job list's Image.* ids).
        /// </summary>
        private static bool IsHistory(EventArgs e)
        {
            ExecuteCommandArgs args = e as ExecuteCommandArgs;
            return args != null && args.SenderID == HISTORY_TOOLBAR_STR;
        }

        /// <summary>
        /// The job list whose toolbar sent the command: the history's or the job list's.
        /// </summary>
        private static GUIElements.JobListWorking GetJobList(EventArgs e)
        {
            return IsHistory(e) ? (GUIElements.JobListWorking)AppForm.Controling.HistoryPage : AppForm.Controling.JobPage;
        }

        #region commands

        private void PrintJobs(object sender, EventArgs e)
        {
            List<Guid> jobs = GetSelectedIds(IsHistory(e) ? SelectableType.HistoryJob : SelectableType.Job);
            List<Guid> images = GetSelectedIds(IsHistory(e) ? SelectableType.HistoryImage : SelectableType.Image);
            if (jobs.Count > 0 || images.Count > 0)
                _controller.MenuActionController.PrintJobsAndImagesAsync(images, jobs);
        }

        /// <summary>
        /// As the details pane's Multiply button: asks for the number of copies, then copies each
        /// selected job that often on a worker thread.
        /// </summary>
        private void DuplicateJobs(object sender, EventArgs e)
        {
            List<Guid> jobs = GetSelectedJobIds();
            if (jobs.Count == 0)
                return;

            int numberOfCopies;
            using (GUIElements.JobMultiplyDialog dlg = new GUIElements.JobMultiplyDialog())
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                numberOfCopies = dlg.NumberOfCopies;
            }
            new System.Threading.Thread(() =>
            {
                foreach (Guid jobId in jobs)
                    GUIElements.JobDetailsBaseInfo.Multiply(_cpSystem, new QUARORIO.CPTypes.JobProgressTracker.JobProgressTrackerClient(), jobId, numberOfCopies);
            }).Start();
        }

        /// <summary>
        /// Opens the first selected job (its calibration and image profiles) in the gamut viewer.
        /// </summary>
        private void ShowGamutViewer(object sender, EventArgs e)
        {
            List<Guid> jobs = GetSelectedJobIds();
            IJob job = null;
            if (jobs.Count > 0 && CacheStructure.Utilities.JobUtil.ReadCompleteJob(jobs[0], _cpSystem.SystemDB, _cpSystem.JobAccessor, out job).Succeeded && job != null)
                _cpSystem.GamutViewerSettings.StartGamutViewerApp(job);
        }

        /// <summary>
        /// Raises (step 1) or lowers (step -1) the priority of each selected job by one, within the
        /// job dialog's range of 1 to 10.
        /// </summary>
        private void ChangeJobsPriority(int step)
        {
            foreach (Guid jobId in GetSelectedJobIds())
            {
                IJob job;
                if (_cpSystem.SystemDB.DBGUI.ReadJob(jobId, out job) && job != null)
                    _cpSystem.SystemDB.DBCommon.SetJobPriority(jobId, Math.Max(1, Math.Min(10, job.Priority + step)));
            }
        }

        private void HoldJobs(object sender, EventArgs e)
        {
            foreach (Guid jobId in GetSelectedJobIds())
                _cpSystem.SystemDB.DBGUI.HoldJob(jobId);
        }

        private void CancelJobs(object sender, EventArgs e)
        {
            foreach (Guid jobId in GetSelectedJobIds())
                _cpSystem.SystemDB.DBGUI.CancelJob(jobId);
        }

        /// <summary>
        /// After the user confirms (and chooses whether the image files go too), deletes the
        /// jobs (the selected ones of the job list and queues or of the history, or all of the
        /// history) and lists the files that could not be deleted.
        /// </summary>
        private void DeleteJobs(List<Guid> jobs)
        {
            if (jobs.Count == 0)
                return;

            bool deleteFiles;
            using (QuarorioDeleteJobImageDialog dlg = new QuarorioDeleteJobImageDialog())
            {
                dlg.Init();
                dlg.Message = Localized.Resources.Properties.Resources.Dialogs_QuarorioDeleteJobImageDialog_DeleteMsg;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                deleteFiles = dlg.FileSystemImagesShouldBeDeleted;
            }

            List<string> notDeletedJobNames, notDeletedFileNames, notDeletedRipTempFolders;
            _controller.CreateJobRemoveController().DoJobsDelete(jobs, deleteFiles, out notDeletedJobNames, out notDeletedFileNames, out notDeletedRipTempFolders, null);
            if (notDeletedFileNames.Count > 0)
                MessageBox.Show(string.Join(Environment.NewLine, notDeletedFileNames), Localized.Resources.Properties.Resources.MenuActionHandler_ImageFilesDeletingFailed);
        }

        /// <summary>
        /// Saves the first selected job as a job file: the export dialog picks the file, the
        /// export progress dialog writes it.
        /// </summary>
        private void SaveJobAs(SelectableType type)
        {
            List<Guid> jobs = GetSelectedIds(type);
            IJob job = null;
            // the job file holds the job with its frames (images)
            if (jobs.Count == 0 || !CacheStructure.Utilities.JobUtil.ReadCompleteJob(jobs[0], _cpSystem.SystemDB, _cpSystem.JobAccessor, out job).Succeeded)
                return;

            CPTypes.Interfaces.ExportImport.IExportImportJob task = _cpSystem.ExportImportEngine.CreateExportImportJob();
            task.ImportExportJob = job;
            WorkflowActionHandler.ExportTask(_cpSystem, task, job.Name);
        }

        /// <summary>
        /// Sends the selected jobs to the remote site the user picks: each job is exported as save
        /// as does and handed to the upload engine (a folder site gets a copy, an FTP site an upload).
        /// </summary>
        private void SendJobsTo(SelectableType type)
        {
            List<Guid> jobs = GetSelectedIds(type);
            if (jobs.Count == 0)
                return;

            CPTypes.Interfaces.RemoteProofing.IGMGRemoteSite remoteSite;
            using (Dialogs.RemoteSites.RemoteSiteSendToDlg dlg = new Dialogs.RemoteSites.RemoteSiteSendToDlg(_cpSystem.SystemPools.RemoteSitePool.GetAllRemoteSites()))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                remoteSite = dlg.RemoteSite;
            }

            foreach (Guid jobId in jobs)
            {
                IJob job = null;
                if (!CacheStructure.Utilities.JobUtil.ReadCompleteJob(jobId, _cpSystem.SystemDB, _cpSystem.JobAccessor, out job).Succeeded)
                    continue;
                CPTypes.Interfaces.ExportImport.IExportImportJob task = _cpSystem.ExportImportEngine.CreateExportImportJob();
                task.ImportExportJob = job;
                task.RemoteSiteID = remoteSite.ID;
                task.RemoteSiteName = remoteSite.Name;
                task.UsePasswordProtection = remoteSite.PasswordProtection;
                task.Password = remoteSite.Password;
                task.EmbeddedUseCase = remoteSite.ColorManagement == CPTypes.ColorManagementType.EmbedColorProfiles;
                task.DisableModificationAfterJobImport = remoteSite.ReadOnlyJobAndImageSettings;
                _cpSystem.ExportImportEngine.UploadTask(task);
            }
        }

        /// <summary>
        /// Opens the job dialog on the first selected job as read from the database with its frames
        /// (a history job read-only); OK writes the job and its frames back.
        /// </summary>
        private void ShowJobProperties(SelectableType type)
        {
            List<Guid> jobs = GetSelectedIds(type);
            IJob job = null;
            if (jobs.Count == 0 || !CacheStructure.Utilities.JobUtil.ReadCompleteJob(jobs[0], _cpSystem.SystemDB, _cpSystem.JobAccessor, out job).Succeeded || job == null)
                return;

            using (JobImage dlg = new JobImage())
            {
                IDialogController<IJobElement> dialogController = new DialogController<IJobElement>(false);
                IResources res = new DialogResources();
                res.SetImageStateIcon(UIErrorUpdater.MsgRank.Error, Properties.Resources.imgError);
                res.SetImageStateIcon(UIErrorUpdater.MsgRank.None, Properties.Resources.imgDots);
                res.SetImageStateIcon(UIErrorUpdater.MsgRank.Warning, Properties.Resources.imgWarning);
                IQuarorioResult result = dialogController.Init(_cpSystem, _cpSystem.JobManager.CreateValidatorFactory(), null, dlg,
                    _cpSystem.JobManager.GetTreeBundler(), res);
                if (!result.Succeeded)
                {
                    MessageBox.Show(result.UserMessage);
                    return;
                }

                dialogController.SelectionProvider.DataRoot = SyncReflector.StartSync<IJobElement>(job, dialogController.Bundler);
                if (dlg.ShowDialog(dialogController, type == SelectableType.HistoryJob) != DialogResult.OK)
                    return;
            }

            if (!_cpSystem.SystemDB.DBGUI.WriteJobAndFrames(job))
                MessageBox.Show(Localized.Resources.Properties.Resources.WriteJobAndFramesBackToDbFailed);
        }

        #endregion
    }
}
