/*
 * Maps menu command strings to actions. Init initialises the menu controller with the system, then
 * registers one handler per command string and two callbacks that set a menu item's checked or
 * enabled state. Most handlers build a modal dialog from the ICPSystem's pools, database and
 * product info, reached through the ControllerFactory, and dispose it when it closes. Handlers
 * that change application-wide state (shutdown, admin mode, admin password) only raise events, so
 * subscribers must attach before the user can pick those items. A caller sets DroppedFiles,
 * PrinterID and StandardID before OpenImage or ImportJob runs, and those methods consume and reset
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.GUIElements;
using QUARORIO.CPTypes.ErrorReporting;
using QUARORIO.CPTypes.Interfaces.AdminPassword;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Interfaces.Controller.LogsProcessing;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP
{
    /// <summary>
    /// Handles the commands of the main menu that belong to the application itself (exit, admin
    /// mode and password, opening images, importing jobs) and raises them as events for the main
    /// window.
    /// </summary>
    public class MenuActionHandler : IMenuActionHandler
    {
        #region constants

        /// <summary>
        /// These strings are the keys under which Init registers handlers and UI updaters.
        /// "Job.CreateJob" is registered inline rather than through a constant.
        /// </summary>
        private const string FILE_EXIT = "File.Exit";
        private const string FILE_OPEN = "File.Open";
        private const string FILE_IMPORT_COLLECTION = "File.ImportCollection";
        private const string SYSTEM_DIVERSE = "System.Diverse";
        private const string SYSTEM_ADMIN_MODE = "System.AdminMode";
        private const string SYSTEM_ADMIN_PASSWORD = "System.AdminPassword";
        private const string SYSTEM_NO_PASSWORD = "System.NoPassword";
        private const string SYSTEM_REMOTE_SITES = "System.RemoteSites";
        private const string SYSTEM_RESTORE = "System.Restore";
        private const string SYSTEM_USED_MEAS_DEVS = "System.UsedMeasDevs";
        private const string SYSTEM_FOLDER = "System.Folder";
        private const string SYSTEM_BACKUP = "System.Backup";
        private const string SYSTEM_EXPORT_LOG_FILE = "System.ExportLogFile";
        private const string SYSTEM_RESET_LOG_FILE = "System.ResetLogFile";
        private const string SYSTEM_ENABLE_CALIBRATION_RESTORE = "System.EnableCalibrationRestore";
        private const string SYSTEM_EXCHANGE_MEDIA = "System.ExchangeMedia";
        private const string UPDATES_FILE = "Updates.File";
        private const string UPDATES_OPEN_COLOR = "Updates.OpenColor";
        private const string SYSTEM_DB_CHECK = "System.DbCheck";
        private const string SYSTEM_FTP_UPLOADS = "System.FtpUploads";
        private const string REMOVE_UNUSED_ITEMS = "UpdateApp.RemoveUnusedItems";
        private const string HELP_ABOUT = "Help.About";
        private const string HELP_SHOW_HELP = "Help.ShowHelp";
        private const string HELP_CONFIG_ERROR_REPORT = "Help.ConfigErrorReport";
        private const string HELP_RESET_SYSTEM_LOG_FILES = "Help.ResetSystemLogFiles";
        private const string HELP_EXPORT_ERROR_REPORT = "Help.ExportErrorReport";
        private const string HELP_LICENSE_UPDATE = "Help.LicenseUpdate";
        /// <summary>
        /// Section key for the three InfoTablePool reads in ExportErrorReport.
        /// </summary>
        private const string CONFIG_ERROR_REPORT_ID = "ConfigErrorReport";
        /// <summary>
        /// Passed to the about box's StartModuleCheck when the About command runs.
        /// </summary>
        private const string ABOUT_XML_STR = "aboutCP05.xml";

        #endregion

        #region delegates and events

        /// <summary>
        /// Parameterless delegates for the events this class declares itself; subscribers receive
        /// no arguments and read any new state from the system.
        /// </summary>
        public delegate void UserModeChangedEvent();
        public delegate void AdminPasswordChangeEvent();
        public delegate void RemoveAdminPassEvent();

        public event AddPrinterEvent OnAddPrinter;
        public event DiverseEvent OnDiverse;
        /// <summary>
        /// Raised only by Exit; the handler itself shuts nothing down.
        /// </summary>
        public event ShutDownEvent OnShutDown;
        /// <summary>
        /// Raised after every admin-mode toggle, whether admin mode was entered or left.
        /// </summary>
        public event UserModeChangedEvent OnUserModeChanged;
        public event AdminPasswordChangeEvent OnAdminPasswordChange;
        public event RemoveAdminPassEvent OnRemoveAdminPass;

        #endregion

        #region fields

        /// <summary>
        /// Used only to hand on to the restore dialog.
        /// </summary>
        private readonly GUIControling _controling;
        /// <summary>
        /// Source of the menu controller and of the sub-controllers that commands create on demand.
        /// </summary>
        private readonly ControllerFactory _controller;
        /// <summary>
        /// Taken once from the factory at construction, so later changes to controller.CPSystem are
        /// not seen here.
        /// </summary>
        private readonly ICPSystem _cpSystem;

        #endregion

        public MenuActionHandler(GUIControling controling, ControllerFactory controller)
        {
            _controling = controling;
            _controller = controller;
            _cpSystem = controller.CPSystem;
        }

        #region properties

        public IMenuController MenuControl
        {
            // Read through the factory on every access, with no caching here.
            get { return _controller.MenuController; }
        }

        /// <summary>
        /// Files dropped on (or handed over to) the application; the next OpenImage or ImportJob
        /// takes them instead of asking for files, and clears them.
        /// </summary>
        public List<FileInfo> DroppedFiles { get; set; }

        /// <summary>
        /// The printer the dropped images go to (Guid.Empty: the user chooses).
        /// </summary>
        public Guid PrinterID { get; set; }

        /// <summary>
        /// The standard of the dropped images (Guid.Empty: the user chooses).
        /// </summary>
        public Guid StandardID { get; set; }

        #endregion

        /// <summary>
        /// Connects the menu controller to the system and registers the commands of this handler.
        /// </summary>
        public bool Init()
        {
            // Init(ICPSystem) is called on the concrete MenuController, so any other
            // IMenuController makes Init return false with nothing registered.
            MenuController menuController = MenuControl as MenuController;
            if (menuController == null)
                return false;

            // Initialisation with the system comes first; only then are the commands registered.
            menuController.Init(_cpSystem);
            MenuControl.RegisterForExecuteCommand(FILE_EXIT, new ExecuteCommandDelegate(Exit));
            MenuControl.RegisterForExecuteCommand(FILE_OPEN, new ExecuteCommandDelegate(OpenImage));
            // Creating a job goes through the same image dialog as opening a file, including the
            // dropped-file handling.
            MenuControl.RegisterForExecuteCommand("Job.CreateJob", new ExecuteCommandDelegate(OpenImage));
            MenuControl.RegisterForExecuteCommand(FILE_IMPORT_COLLECTION, new ExecuteCommandDelegate(ImportJob));
            MenuControl.RegisterForExecuteCommand(SYSTEM_DIVERSE, new ExecuteCommandDelegate(Diverse));
            MenuControl.RegisterForExecuteCommand(SYSTEM_ADMIN_MODE, new ExecuteCommandDelegate(ToggleAdminMode));
            MenuControl.RegisterForExecuteCommand(SYSTEM_ADMIN_PASSWORD, new ExecuteCommandDelegate(ChangeAdminPassword));
            MenuControl.RegisterForExecuteCommand(SYSTEM_NO_PASSWORD, new ExecuteCommandDelegate(RemoveAdminPassword));
            MenuControl.RegisterForExecuteCommand(SYSTEM_REMOTE_SITES, new ExecuteCommandDelegate(RemoteSites));
            MenuControl.RegisterForExecuteCommand(SYSTEM_RESTORE, new ExecuteCommandDelegate(Restore));
            MenuControl.RegisterForExecuteCommand(SYSTEM_USED_MEAS_DEVS, new ExecuteCommandDelegate(UsedMeasDevs));
            MenuControl.RegisterForExecuteCommand(SYSTEM_FOLDER, new ExecuteCommandDelegate(SystemFolder));
            MenuControl.RegisterForExecuteCommand(SYSTEM_BACKUP, new ExecuteCommandDelegate(Backup));
            // One-line commands are registered as lambdas that capture _cpSystem, so they act on
            // the system cached at construction.
            MenuControl.RegisterForExecuteCommand(SYSTEM_EXPORT_LOG_FILE, (sender, e) => _cpSystem.LoggerTool.ExportLogFile());
            MenuControl.RegisterForExecuteCommand(SYSTEM_RESET_LOG_FILE, (sender, e) => _cpSystem.LoggerTool.ResetLogFile());
            // Each call flips the flag; no event is raised, so the new value only shows where the
            // setting is read.
            MenuControl.RegisterForExecuteCommand(SYSTEM_ENABLE_CALIBRATION_RESTORE, (sender, e) => _cpSystem.DefaultViewSettings.EnableCalibrationRestore = !_cpSystem.DefaultViewSettings.EnableCalibrationRestore);
            // A new controller and two new dialog views are built on every call, and nothing is
            // kept afterwards.
            MenuControl.RegisterForExecuteCommand(SYSTEM_EXCHANGE_MEDIA, (sender, e) => new global::CPTools.Controller.Media.MediaExchangeController(new Dialogs.Media.MediaExchangeDialogView(), new Dialogs.Media.MediaExchangePrinterDialogView(),
                _cpSystem.SystemPools.PaperPool, _cpSystem.SystemPools.PrinterPool, _cpSystem.SystemDB.DBCommon).ShowDialog());
            // Both update commands open the same wizard and differ only in the UpdateSource they
            // pass (Directory here, OpenColor below).
            MenuControl.RegisterForExecuteCommand(UPDATES_FILE, (sender, e) => ControlFactory.ShowUpdateCenterWizardDialog(new Wizard.UpdateCenter.UpdateCenterWizardController(_controller, CPTypes.FileLoadService.UpdateSource.Directory)));
            MenuControl.RegisterForExecuteCommand(UPDATES_OPEN_COLOR, (sender, e) => ControlFactory.ShowUpdateCenterWizardDialog(new Wizard.UpdateCenter.UpdateCenterWizardController(_controller, CPTypes.FileLoadService.UpdateSource.OpenColor)));
            // The consistency-check dialog is disposed as soon as it closes.
            MenuControl.RegisterForExecuteCommand(SYSTEM_DB_CHECK, (sender, e) => { using (ConsistencyCheckDlg dlg = new ConsistencyCheckDlg(_cpSystem)) dlg.ShowDialog(); });
            MenuControl.RegisterForExecuteCommand(SYSTEM_FTP_UPLOADS, new ExecuteCommandDelegate(FtpUploads));
            MenuControl.RegisterForExecuteCommand(REMOVE_UNUSED_ITEMS, new ExecuteCommandDelegate(RemoveUnusedItems));
            MenuControl.RegisterForExecuteCommand(HELP_ABOUT, new ExecuteCommandDelegate(About));
            // Form.ActiveForm can be null when no form of the application has focus; it is passed
            // on as it is.
            MenuControl.RegisterForExecuteCommand(HELP_SHOW_HELP, (sender, e) => global::BasicTools.Help.QuarorioRipHelp.Instance.OpenHelpWindow(Form.ActiveForm));
            MenuControl.RegisterForExecuteCommand(HELP_CONFIG_ERROR_REPORT, new ExecuteCommandDelegate(ConfigErrorReport));
            MenuControl.RegisterForExecuteCommand(HELP_RESET_SYSTEM_LOG_FILES, new ExecuteCommandDelegate(ResetSystemLogFiles));
            MenuControl.RegisterForExecuteCommand(HELP_EXPORT_ERROR_REPORT, new ExecuteCommandDelegate(ExportErrorReport));
            // Passes the active form's window handle as owner, or IntPtr.Zero when no form is
            // active.
            MenuControl.RegisterForExecuteCommand(HELP_LICENSE_UPDATE, (sender, e) => _cpSystem.ProductInfo.ShowLicUpdateDlg(Form.ActiveForm != null ? Form.ActiveForm.Handle : IntPtr.Zero, true, true));
            // UI updaters receive an UpdateUIStruct and set its state: Checked for admin mode,
            // Enabled for removing the password.
            MenuControl.RegisterForUpdateUI(SYSTEM_ADMIN_MODE, new UpdateUIDelegate(UpdateAdminMode));
            MenuControl.RegisterForUpdateUI(SYSTEM_NO_PASSWORD, new UpdateUIDelegate(UpdateNoPassword));
            return true;
        }

        #region commands

        private void Exit(object sender, EventArgs e)
        {
            // With no subscriber attached, Exit does nothing.
            if (OnShutDown != null)
                OnShutDown();
        }

        private void Diverse(object sender, EventArgs e)
        {
            if (OnDiverse != null)
                OnDiverse();
        }

        /// <summary>
        /// Leaves admin mode at once; entering it asks for the admin password where one is set.
        /// </summary>
        private void ToggleAdminMode(object sender, EventArgs e)
        {
            // Only entering admin mode is guarded; leaving skips straight to the toggle.
            if (!_cpSystem.AdminMode)
            {
                IAdminPasswordController passwordController = _controller.GetAdminPasswordController();
                // A null or empty current password lets the user enter admin mode without any
                // dialog.
                if (!string.IsNullOrEmpty(passwordController.GetCurrentPassword()))
                {
                    using (QuarorioEnterPasswordDialog dlg = new QuarorioEnterPasswordDialog(passwordController))
                    {
                        // Cancelling the password dialog returns before the toggle, so the mode
                        // stays the same and no event is raised.
                        if (dlg.ShowDialog() != DialogResult.OK)
                            return;
                    }
                }
            }

            // The toggle is applied after the check, so the same line both enters and leaves admin
            // mode.
            _cpSystem.AdminMode = !_cpSystem.AdminMode;
            if (OnUserModeChanged != null)
                OnUserModeChanged();
        }

        private void ChangeAdminPassword(object sender, EventArgs e)
        {
            // The dialog gets the password controller and does the change through it; this method
            // only decides whether to raise the event.
            using (QuarorioChangePasswordDialog dlg = new QuarorioChangePasswordDialog(_controller.GetAdminPasswordController()))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
            }

            // Raised only when the dialog closed with OK.
            if (OnAdminPasswordChange != null)
                OnAdminPasswordChange();
        }

        private void RemoveAdminPassword(object sender, EventArgs e)
        {
            // Removes the password without asking. UpdateNoPassword reports this item enabled only
            // in admin mode with a password set.
            _controller.GetAdminPasswordController().RemovePassword();
            if (OnRemoveAdminPass != null)
                OnRemoveAdminPass();
        }

        private void RemoteSites(object sender, EventArgs e)
        {
            // The dialog works on the remote site and workflow pools directly; nothing is read
            // back here after it closes.
            using (RemoteSitesDlg dlg = new RemoteSitesDlg(_cpSystem.ProductInfo, _cpSystem.SystemPools.RemoteSitePool, _cpSystem.SystemPools.WorkflowPool, Guid.Empty))
            {
                dlg.ShowDialog();
            }
        }

        private void UsedMeasDevs(object sender, EventArgs e)
        {
            // Edits the measurement device pool; the product icon is only for the dialog's window.
            using (SystemSettings.UsedMeasDevDialog dlg = new SystemSettings.UsedMeasDevDialog(_cpSystem.SystemPools.MeasurementDevicePool, _cpSystem.ProductInfo.ProductIcon))
            {
                dlg.ShowDialog();
            }
        }

        private void SystemFolder(object sender, EventArgs e)
        {
            // The folder dialog works on DBCommon directly.
            using (SystemSettings.ColorProofFolder dlg = new SystemSettings.ColorProofFolder(_cpSystem.SystemDB.DBCommon, _cpSystem.ProductInfo.ProductIcon))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Removes what nothing uses (the database's list), after the question; printer types are deactivated.
        /// </summary>
        private void RemoveUnusedItems(object sender, EventArgs e)
        {
            string caption = Localized.Resources.Properties.Resources.RemoveUnusedItems_DialogTitle;
            // Filled by the database call below through ref; it stays null if the call fails.
            Db.IActivationItemsHandle unused = null;
            // A false result shows an error and returns before any list is read.
            if (!_cpSystem.SystemDB.DBGUI.GetAllUnusedItems(ref unused))
            {
                MessageBox.Show(Localized.Resources.Properties.Resources.RemoveUnusedItems_ErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Pairs each localized label with its list; the array order sets the order of the
            // lines in the question.
            var groups = new[] { Tuple.Create(Localized.Resources.Properties.Resources.RemoveUnusedItems_Not_Used_Printers, unused.Printers),
                Tuple.Create(Localized.Resources.Properties.Resources.RemoveUnusedItems_Not_Used_Papers, unused.Papers),
                Tuple.Create(Localized.Resources.Properties.Resources.RemoveUnusedItems_Not_Used_Calibrations, unused.Calibrations),
                Tuple.Create(Localized.Resources.Properties.Resources.RemoveUnusedItems_Not_Used_Standards, unused.Standards),
                Tuple.Create(Localized.Resources.Properties.Resources.RemoveUnusedItems_Not_Used_SpotColors, unused.SpotColors) };
            string question = Localized.Resources.Properties.Resources.RemoveUnusedItems_DialogMessage;
            // Only non-empty groups add a line. For example, 2 unused papers and 1 unused standard
            // add "<papers label>: 2" and "<standards label>: 1" under the message.
            foreach (var group in groups)
                if (group.Item2.Count > 0)
                    question += Environment.NewLine + group.Item1 + ": " + group.Item2.Count;
            // When every list is empty, only an information box is shown, and the question built
            // above is discarded.
            if (Array.TrueForAll(groups, group => group.Item2.Count == 0))
                MessageBox.Show(Localized.Resources.Properties.Resources.RemoveUnusedItems_NoUnusedItemsMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else if (MessageBox.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Each removal fetches its controller from the factory. Spot colors and standards
                // go first, then calibrations and papers.
                _controller.GetDetailsController().Remove<CP.SpotColors.SpotColorDetail>(unused.SpotColors);
                _controller.GetDetailsController().Remove<CP.Standard.StandardDetail>(unused.Standards);
                _controller.GetCaliContainerController().Remove(unused.Calibrations);
                _controller.GetMediaController().Remove(unused.Papers);
                // Unused printer types are deactivated, not removed like the other groups.
                _controller.GetPrinterTypeController().Deactivate(unused.Printers);
            }
        }

        /// <summary>
        /// Shows the FTP upload tasks the database holds.
        /// </summary>
        private void FtpUploads(object sender, EventArgs e)
        {
            // A plain form is built on the spot to host the upload control, centred on its parent.
            using (Form form = new Form { Text = _cpSystem.ProductInfo.ProductCaption, Size = new System.Drawing.Size(860, 420), StartPosition = FormStartPosition.CenterParent })
            {
                var uploads = new Dialogs.RemoteSites.FtpUploadControl.FtpUploadControl { Name = "_ftpUploadControl", Dock = DockStyle.Fill };
                form.Controls.Add(uploads);
                // The task list is loaded when the form is first shown, so the query runs only
                // once the window is on screen; it receives every remote job from the database.
                form.Shown += (s, args) => uploads.RefreshFtpUploadTasks(_cpSystem.SystemDB.Entities.RemoteJob.GetAllRemoteJobs(), true);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Writes an environment backup to the file the user picks and shows its log.
        /// </summary>
        private void Backup(object sender, EventArgs e)
        {
            // The chosen path is copied out before the save dialog is disposed.
            string path;
            using (SaveFileDialog fileDlg = new SaveFileDialog())
            {
                fileDlg.Filter = Localized.Resources.Properties.Resources.SystemBackupDlg_FileNameFilter;
                // The suggested file name comes from the backup scheduler settings.
                fileDlg.FileName = _cpSystem.EnvironmentBackupSchedulerIntervals.EnvBackupName;
                if (fileDlg.ShowDialog() != DialogResult.OK)
                    return;
                path = fileDlg.FileName;
            }

            // An application event is written before the backup starts, and another after it ends
            // that records success or failure.
            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Backup, Localized.Resources.Properties.Resources.ApplicationEvent_EnvBackupStarted);
            Cursor.Current = Cursors.WaitCursor;
            // The engine reports success as a bool and keeps its log items for the preview below.
            bool succeeded = _cpSystem.BackupRestoreEngine.Backup(path);
            Cursor.Current = Cursors.Default;
            _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Localized.Resources.Properties.Resources.ApplicationEventSource_Backup, succeeded ? Localized.Resources.Properties.Resources.ApplicationEvent_EnvBackupFinished : Localized.Resources.Properties.Resources.ApplicationEvent_EnvBackupFailed);
            // The error box is only for a failed backup; the log preview follows in both cases.
            if (!succeeded)
                MessageBox.Show(Localized.Resources.Properties.Resources.SystemBackupDlg_FinishFailedMsg, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Shows the entire engine log of this run.
            using (BackupRestoreLogPreviewDlg dlg = new BackupRestoreLogPreviewDlg(_cpSystem.BackupRestoreEngine.LogItems, BackupRestoreLogPreviewDlg.DialogPreviewMode.EntireLog))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Restores the environment from a backup file the user picks.
        /// </summary>
        private void Restore(object sender, EventArgs e)
        {
            // The description collects the picked file, a manual-restore flag and the request
            // time. The restore dialog then carries out the restore with it.
            RestoreDescription restoreDescription = new RestoreDescription();
            using (OpenFileDialog fileDlg = new OpenFileDialog())
            {
                // Cancelling the file dialog returns before the description is completed or any
                // restore dialog opens.
                if (fileDlg.ShowDialog() != DialogResult.OK)
                    return;
                restoreDescription.BackupFilePath = fileDlg.FileName;
            }
            restoreDescription.ManualRestore = true;
            restoreDescription.RequestDatetime = DateTime.Now;

            // The dialog receives _controling together with the backup engine, so the restore can
            // act on the GUI.
            using (QuarorioSystemRestoreDlg dlg = new QuarorioSystemRestoreDlg(_cpSystem.BackupRestoreEngine, _cpSystem.ProductInfo.ProductIcon, _controling, restoreDescription))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the product, its version and the check of the installed modules.
        /// </summary>
        private void About(object sender, EventArgs e)
        {
            // The about box is filled from ProductInfo; the icon is set both as the window icon
            // and as a bitmap.
            using (QUARORIO.Dialogs.QUARORIOAboutBoxDlg.QUARORIOAboutBoxDlg dlg = new QUARORIO.Dialogs.QUARORIOAboutBoxDlg.QUARORIOAboutBoxDlg())
            {
                dlg.Icon = _cpSystem.ProductInfo.ProductIcon;
                dlg.Caption = _cpSystem.ProductInfo.ProductCaption;
                dlg.ProductCopyright = _cpSystem.ProductInfo.ProductCopyright;
                dlg.TradeMarkText = _cpSystem.ProductInfo.ProductTradeMark;
                dlg.ProductIcon = _cpSystem.ProductInfo.ProductIcon.ToBitmap();
                dlg.CpuCapabilities = _cpSystem.Interop.CpuCapabilities;
                // The module check starts before the dialog is shown.
                dlg.StartModuleCheck(ABOUT_XML_STR);
                dlg.ShowDialog();
            }
        }

        private void ConfigErrorReport(object sender, EventArgs e)
        {
            using (GUIElements.TechnicalSupportErrorReport.ConfigErrorReportDlg dlg = new GUIElements.TechnicalSupportErrorReport.ConfigErrorReportDlg())
            {
                // Init must run before ShowDialog so the dialog can load the current
                // configuration.
                dlg.Init(_cpSystem);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// After the user confirms, deletes the job and system log files.
        /// </summary>
        private void ResetSystemLogFiles(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show(Localized.Resources.Properties.Resources.MenuActionHandler_ResetSystemLogFilesText, Localized.Resources.Properties.Resources.MenuActionHandler_ResetSystemLogFilesCaption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // A new logs controller is created for each call. Main logs are cleaned first, then
            // the additional logs.
            ILogsProcessingController logsController = _controller.CreateLogsProcessingController();
            logsController.DoMainLogsCleanup();
            logsController.DoAdditionalLogsCleanup();
        }

        /// <summary>
        /// Packs the log files, chosen as the error report configuration says, into the archive
        /// the user names.
        /// </summary>
        private void ExportErrorReport(object sender, EventArgs e)
        {
            string type, count, hours;
            // ReadInfo returns a null or empty string for a value that was never saved, and the
            // defaults below then apply.
            _cpSystem.SystemPools.InfoTablePool.ReadInfo(CONFIG_ERROR_REPORT_ID, "ConfigErrorReport_SelectedTypeOfLogging", out type);
            _cpSystem.SystemPools.InfoTablePool.ReadInfo(CONFIG_ERROR_REPORT_ID, "ConfigErrorReport_Count", out count);
            _cpSystem.SystemPools.InfoTablePool.ReadInfo(CONFIG_ERROR_REPORT_ID, "ConfigErrorReport_Hours", out hours);

            // Without a saved configuration the configuration dialog's defaults apply.
            TypeOfErrorReporting typeOfReporting = string.IsNullOrEmpty(type) ? TypeOfErrorReporting.TimeIntervall : (TypeOfErrorReporting)Enum.Parse(typeof(TypeOfErrorReporting), type);
            // For example, with nothing saved the values are TimeIntervall, 15 and 72. A saved
            // "30" gives 30, while a non-numeric value makes int.Parse throw a FormatException.
            int filesCount = string.IsNullOrEmpty(count) ? 15 : int.Parse(count);
            int filesAge = string.IsNullOrEmpty(hours) ? 72 : int.Parse(hours);

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // Only a ZIP archive is offered, with a fixed suggested file name.
                dlg.Filter = "ZIP (*.zip)|*.zip";
                dlg.FileName = "ErrorReport.zip";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                Cursor.Current = Cursors.WaitCursor;
                // Packing runs on the UI thread, with the wait cursor shown while it lasts.
                _controller.CreateLogsProcessingController().DoErrorReportPacking(dlg.FileName, typeOfReporting, filesCount, filesAge, null);
                Cursor.Current = Cursors.Default;
            }
        }

        private void UpdateAdminMode(UpdateUIStruct uiStruct)
        {
            // The menu item's check mark mirrors the current admin mode.
            uiStruct.Checked = _cpSystem.AdminMode;
        }

        private void UpdateNoPassword(UpdateUIStruct uiStruct)
        {
            // Enabled only in admin mode and only when a non-empty password exists. For example,
            // admin mode with no password set gives false.
            uiStruct.Enabled = _cpSystem.AdminMode && !string.IsNullOrEmpty(_controller.GetAdminPasswordController().GetCurrentPassword());
        }

        /// <summary>
        /// Opens images (the dropped files, or those the user picks) for printing.
        /// </summary>
        public void OpenImage(object sender, EventArgs e)
        {
            // The dropped files are taken and cleared before the dialog opens, so a later command
            // does not reuse them. Without a drop, files is null.
            List<FileInfo> files = DroppedFiles;
            DroppedFiles = null;

            using (Dialogs.OpenImageDlg.OpenImageDlg dlg = new Dialogs.OpenImageDlg.OpenImageDlg(_cpSystem, Dialogs.OpenImageDlg.OpenImageDlg.OpenImageDlgMode.CreateJob, null, files, PrinterID, StandardID))
            {
                dlg.ShowDialog();
            }
            // The preset printer and standard are reset after every dialog, whatever its result,
            // so the next open starts without them.
            PrinterID = Guid.Empty;
            StandardID = Guid.Empty;
        }

        /// <summary>
        /// Imports job files: the dropped (or handed over) ones, else one the user picks.
        /// </summary>
        public void ImportJob(object sender, EventArgs e)
        {
            // Same take-and-clear as in OpenImage.
            List<FileInfo> files = DroppedFiles;
            DroppedFiles = null;

            // A null or empty list falls back to the interactive import dialog, which fills the
            // job it is given.
            if (files == null || files.Count == 0)
            {
                IExportImportJob job = _cpSystem.ExportImportEngine.CreateExportImportJob();
                using (ImportJobControl dlg = new ImportJobControl())
                {
                    dlg.ExportImportJob = job;
                    dlg.ProductIcon = _cpSystem.ProductInfo.ProductIcon;
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return;
                }
                // The picked file is handed to the private overload, which imports and starts it.
                ImportJob(job);
                return;
            }

            // Each dropped file becomes its own job with its own progress dialog. Cancelling one
            // skips only that file.
            foreach (FileInfo file in files)
            {
                IExportImportJob job = _cpSystem.ExportImportEngine.CreateExportImportJob();
                job.FileName = file;
                ImportJob(job);
            }
        }

        private void ImportJob(IExportImportJob job)
        {
            // The progress dialog performs the import; any result other than OK stops before the
            // job is started.
            using (QuarorioExportImportProgressDialog dlg = new QuarorioExportImportProgressDialog(_cpSystem, job, ExportImportEnum.Import))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
            }

            // the imported job is validated, stored and started as the open dialog does with new jobs
            Asynchronous.NewJobsStarter starter = new Asynchronous.NewJobsStarter(_cpSystem, _cpSystem.Interop,
                new Dictionary<string, CPTypes.Interfaces.Dialog.IPageSelectionInfo>(), Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty,
                job.ImportExportJob, Asynchronous.NewJobsStarter.PostAction.SaveInDB, string.Empty, false);
            // The starter receives the job's ImportExportJob with the SaveInDB post action and is
            // run through RunOnNewConnection.
            starter.RunOnNewConnection();
        }

        #endregion
    }
}
