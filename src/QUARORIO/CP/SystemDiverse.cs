/*
 * Shows system-wide settings in a grouped property editor, loads their stored values from the info
 * table into the shared system object, and writes each edited value back. After construction,
 * Init(ICPSystem) must be called: it binds the editor, hooks the user-mode change event and runs
 * InitDiversePage. InitDiversePage loads stored values, hands the system's settings objects to
 * GeneralSettings, binds its Pages and snapshots the values whose change needs a restart. Each
 * edit goes through mPropertyEditor_OnPropertyValueChangedDescriptive, which checks the rip output
 * folder, shows restart or new-job notices and passes the property name on to SaveSettingsToDb.
 * There a switch maps the name to an info-table section and key. Exit unhooks the handlers
 * attached to the user-mode source and to the system object.
 */
#pragma warning disable 612

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BasicTools.Help;
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.GUIElements;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.CP
{
    [QUARORIOContextHelp("60")]
    public class SystemDiverse : QuarorioPersistentUserControl, IOutputTabPage
    {
        #region Members

        /// <summary>
        /// Font family for the name, value and description fonts set here and in InitDiversePage;
        /// every font created with it uses a pixel size of 10 or 11.
        /// </summary>
        private const string VERDANA_FONT_STR = "Verdana";
        /// <summary>
        /// Info-table section name used by most of the view-setting writes in SaveSettingsToDb.
        /// </summary>
        private const string DEFAULTVIEWSETTINGS = "DefaultViewSettings";

        public bool Active
        {
            get { return mActive; }
            set { mActive = value; }
        }

        /// <summary>
        /// Set by Init(ICPSystem) and null until then. InitDiversePage, the change handler, the
        /// restart checks and the save switch all dereference it, so Init must run before the page
        /// is shown or edited.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Supplied by the constructor. When it is null, InitDiversePage does nothing and the
        /// change handler skips folder checks and saving, but the restart checks that follow still
        /// read _cpSystem.
        /// </summary>
        private GeneralSettings _generalSettings;
        private UserControl mToolBar;

        private bool mActive = true;
        /// <summary>
        /// The _old* fields hold the values seen at load time or at the last notice. The change
        /// handler compares the live SystemDefaults with them to decide whether to show a restart
        /// or new-jobs notice, then refreshes them so each change is announced once.
        /// </summary>
        private ICCEngine _oldICCEngine;
        private LengthUnit _oldDefaultUnit;
        private ResolutionUnit _oldDefaultResolutionUnit;
        private ScreenSizeUnit _oldDefaultScreenUnit;
        /// <summary>
        /// Last rip output folder the change handler accepted in this session. While it is empty, a
        /// rejected path falls back to the file-system path stored in the info table with the temp
        /// subfolder attached.
        /// </summary>
        private string _oldRipTempFolderPath = string.Empty;
        private string _oldRipDefaultFontDir;
        private bool _oldRunInFastMode;
        /// <summary>
        /// Lock taken around the info-table writes in SaveSettingsToDb. It is created in the
        /// constructor, before any save can be started.
        /// </summary>
        private object _syncDbWrite;
        /// <summary>
        /// -1 means no splitter position has been stored yet. SystemDiverse_Paint applies any value
        /// above -1, so 0 counts as a stored position.
        /// </summary>
        private int _descriptionSplitterPosition = -1;

        private IContainer components;
        /// <summary>
        /// Created in InitializeComponent, so it exists before Init() and every later method
        /// touches it.
        /// </summary>
        private PropertyEditor mPropertyEditor;

        #endregion

        #region Properties

        public UserControl ToolBar
        {
            get
            {
                return mToolBar;
            }
        }

        /// <summary>
        /// Persisted under Settings/DescriptionSplitterPosition through the serialize attribute.
        /// Reading returns the editor's live splitter position, while writing only stores the value
        /// in _descriptionSplitterPosition for SystemDiverse_Paint to apply later. A read right
        /// after a write can therefore still return the old position, for example the designer's
        /// 331.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Settings", NodeName = "DescriptionSplitterPosition")]
        public int DescriptionSplitterPosition
        {
            get
            {
                return mPropertyEditor.DescriptionSplitterPosition;
            }
            set
            {
                _descriptionSplitterPosition = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The order matters: InitializeComponent creates mPropertyEditor, Init() then colors it
        /// from the palette, and the last line overrides the designer's ShowPropertyEditorGroup of
        /// false. No settings are loaded here; that waits for Init(ICPSystem).
        /// </summary>
        public SystemDiverse(GeneralSettings genSettings)
        {
            _generalSettings = genSettings;
            InitializeComponent();
            Init();
            _syncDbWrite = new object();
            mPropertyEditor.ShowPropertyEditorGroup = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Meant to run once after construction. It adds the user-mode handler without removing it
        /// first, so calling it twice without Exit in between subscribes twice and InitDiversePage
        /// then runs twice on each mode change.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            mPropertyEditor.CPSystem = _cpSystem;
            // Every user-mode change runs InitDiversePage again, which rereads the stored settings
            // and rebinds the editor pages.
            AppForm.MenuActionHandler.OnUserModeChanged += MenuActionHandler_OnUserModeChanged;
            InitDiversePage();
            this.TabStop = false;
        }

        /// <summary>
        /// Counterpart to Init. Removing a handler that was never added does nothing in .NET, so
        /// Exit also works when InitDiversePage skipped its subscriptions. If _cpSystem is still
        /// null, only the user-mode handler is removed.
        /// </summary>
        public void Exit()
        {
            AppForm.MenuActionHandler.OnUserModeChanged -= MenuActionHandler_OnUserModeChanged;
            if (_cpSystem != null)
            {
                _cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolderErrorOccurred
                    -= EnvironmentBackupSchedulerIntervals_BackupFolderErrorOccurred;
                _cpSystem.SystemDefaults.OnAutomaticallyInstallUpdates -= SystemDefaults_OnAutomaticallyInstallUpdates;
                _cpSystem.SystemDefaults.OCBatchIpUpdateEditInvoked -=
                    mPropertyEditor_OnOCBatchIpUpdateEditInvoked;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Applies palette colors to the editor. When _generalSettings is set, InitDiversePage
        /// later replaces AlternatingRowBackColor with Color.Empty and sets CategoryBackColor
        /// again, so only the description background from here stays as set.
        /// </summary>
        private void Init()
        {
            mPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyEditorAlternatingRowBackground);
            mPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyEditorCategoryBackground);
            mPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyEditorAlternatingRowBackground);
        }

        /// <summary>
        /// Runs from Init(ICPSystem) and on every user-mode change. It needs _cpSystem to be set,
        /// and with a null _generalSettings it does nothing at all.
        /// </summary>
        private void InitDiversePage()
        {
            if (_generalSettings != null)
            {
                mPropertyEditor.Grouped = true;
                mPropertyEditor.SortByPriority = true;


                // Color.Empty overrides both the palette color from Init() and the designer's gray
                // (239, 239, 239) for alternating rows.
                mPropertyEditor.AlternatingRowBackColor = Color.Empty;
                mPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyEditorCategoryBackground);
                mPropertyEditor.PropertyNameFont = new Font(VERDANA_FONT_STR, 10, FontStyle.Regular, GraphicsUnit.Pixel);
                mPropertyEditor.PropertyValueFont = new Font(VERDANA_FONT_STR, 10, FontStyle.Regular, GraphicsUnit.Pixel);

                mPropertyEditor.FixedDescriptionText = Resources.PropertyEditor_DescriptionText;

                // Stored values must be loaded before the settings objects are handed over below
                // and before the snapshot at the end. That way the editor and the baseline for
                // restart notices show the persisted state and not built-in defaults.
                LoadSettingsFromDb();
                // SaveSettingsToDb reads edited values back from _cpSystem, not from
                // _generalSettings. Saving therefore depends on these assignments sharing state
                // with the system object that the editor edits through Pages.
                _generalSettings.ExportImportEngine = _cpSystem.ExportImportEngine;
                _generalSettings.SystemAlertEmail = _cpSystem.SystemAlertEmail;

                _generalSettings.RipProperties = _cpSystem.SystemDefaults.RipProperties;
                _generalSettings.DefaultViewSettings = _cpSystem.DefaultViewSettings;
                _generalSettings.DefaultRemoteCaliwizardSettings = _cpSystem.DefaultRemoteCaliWizardSettings;
                _generalSettings.ImagePlacement = _cpSystem.ImagePlacement;
                _generalSettings.JobFileWatcherSettings = _cpSystem.JobFileWatcherSettings;

                _generalSettings.ICCDefaults = _cpSystem.SystemDefaults.ICCDefaults;
                // Removing the handler before adding it keeps exactly one subscription, even
                // though this method runs again on each user-mode change. The editor and
                // SystemDefaults events below use the same pattern.
                _cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolderErrorOccurred
                    -= EnvironmentBackupSchedulerIntervals_BackupFolderErrorOccurred;
                _cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolderErrorOccurred
                    += EnvironmentBackupSchedulerIntervals_BackupFolderErrorOccurred;

                // Binds the editor to the pages of GeneralSettings; the change handler rebinds the
                // same array after certain edits.
                mPropertyEditor.PropertyObjectArray = _generalSettings.Pages;
                mPropertyEditor.OnPropertyValueChangedDescriptive -=
                    mPropertyEditor_OnPropertyValueChangedDescriptive;
                mPropertyEditor.OnPropertyValueChangedDescriptive +=
                    mPropertyEditor_OnPropertyValueChangedDescriptive;

                _cpSystem.SystemDefaults.OnAutomaticallyInstallUpdates -= SystemDefaults_OnAutomaticallyInstallUpdates;
                _cpSystem.SystemDefaults.OnAutomaticallyInstallUpdates += SystemDefaults_OnAutomaticallyInstallUpdates;
                _cpSystem.SystemDefaults.OCBatchIpUpdateEditInvoked -=
                    mPropertyEditor_OnOCBatchIpUpdateEditInvoked;
                _cpSystem.SystemDefaults.OCBatchIpUpdateEditInvoked +=
                    mPropertyEditor_OnOCBatchIpUpdateEditInvoked;

                // Snapshot of the six values the change handler watches. It is taken after
                // LoadSettingsFromDb, so stored values, not defaults, form the baseline, and a
                // user-mode change resets it to the current values.
                _oldICCEngine = _cpSystem.SystemDefaults.ICCDefaults.ICCEngine;
                _oldDefaultUnit = _cpSystem.SystemDefaults.DefaultUnit;
                _oldDefaultScreenUnit = _cpSystem.SystemDefaults.DefaultScreenUnit;
                _oldDefaultResolutionUnit = _cpSystem.SystemDefaults.DefaultResolutionUnit;
                _oldRipDefaultFontDir = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontDirectory;
                _oldRunInFastMode = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RunInFastMode;
            }
        }

        /// <summary>
        /// The backup scheduler raises this event; DisplayErrorMessage copes with being called from
        /// any thread.
        /// </summary>
        private void EnvironmentBackupSchedulerIntervals_BackupFolderErrorOccurred(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            DisplayErrorMessage(e);
        }

        /// <summary>
        /// Signature used to post DisplayErrorMessage back to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void DisplayErrorMessageDelegate(QuarorioExportImportErrorOcuredEventArgs e);

        /// <summary>
        /// Called off the UI thread, it posts itself with BeginInvoke and returns at once, so the
        /// raising thread does not wait for the user. On the UI thread it shows a warning captioned
        /// with the product caption, then invalidates the control and its children so they repaint
        /// after the modal box.
        /// </summary>
        private void DisplayErrorMessage(QuarorioExportImportErrorOcuredEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), e);
                return;
            }

            MessageBox.Show(e.Message, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Invalidate(true);
        }

        /// <summary>
        /// Raised by SystemDefaults when its batch IP update editor is invoked. It opens a modal
        /// dialog on the system object and disposes the dialog once it closes.
        /// </summary>
        private void mPropertyEditor_OnOCBatchIpUpdateEditInvoked(object sender, EventArgs e)
        {
            using (OCBatchIpUpdateDlg dlg = new OCBatchIpUpdateDlg(_cpSystem))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Handles every edit made in the editor. With _generalSettings set, it checks the rip
        /// output folder, rebuilds the editor for four properties, may show a restart notice and
        /// starts the save. After that, whether or not _generalSettings is set, it compares the
        /// live SystemDefaults with the _old* snapshot to show a restart or new-jobs notice.
        /// </summary>
        private void mPropertyEditor_OnPropertyValueChangedDescriptive(object sender, QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs e)
        {
            if (_generalSettings != null)
            {
                // The typed folder gets the temp subfolder through AttachTempFolderToPath. For
                // example, "D:\Data" becomes 22 characters: "D:\Data\" plus the 13-character
                // folder name and a closing backslash. That is under the limit, so it replaces the
                // typed value.
                if (e.PropertyName == "RipOutputFolder")
                {
                    string correctedTempFolderPath = AttachTempFolderToPath(
                        _generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder);

                    // The length checked is that of the corrected path, suffix included, and 128
                    // or more is rejected. A typed path of 113 characters without a trailing
                    // backslash grows by 15 to 128 and is rejected, while one of 112 becomes 127
                    // and passes.
                    if (correctedTempFolderPath.Length < 128)
                    {
                        if (_generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder != correctedTempFolderPath)
                        {
                            _generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder = correctedTempFolderPath;
                            _oldRipTempFolderPath = correctedTempFolderPath;
                            // The restart notice appears only when a suffix had to be appended. A
                            // path the user typed already ending in QUARORIO_Temp is accepted
                            // silently, and _oldRipTempFolderPath is not updated in that case.
                            MessageBox.Show(Resources.SystemDiverse_RestartApplicationMessage, Resources.SystemDiverse_RestartApplicationMessage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(_oldRipTempFolderPath))
                        {
                            string filePath = string.Empty;
                            _cpSystem.SystemPools.InfoTablePool.ReadInfo("CPPathVariable", "*FileSystem*", out filePath);
                            _generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder = AttachTempFolderToPath(filePath);
                        }
                        else
                        {
                            _generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder = _oldRipTempFolderPath;
                        }

                        MessageBox.Show(String.Format(QUARORIO.Localized.Resources.Properties.Resources.WrnMsg_RipTempPathTooLong, correctedTempFolderPath));
                    }

                    // Runs for accepted and restored paths alike. A missing folder is created. If
                    // creation throws for any reason, the user is warned and the folder becomes
                    // RipOutputDeleteHelper.GetDefaultTempPath of the stored file-system path,
                    // which this code does not create.
                    if (!Directory.Exists(_generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder))
                    {
                        try
                        {
                            Directory.CreateDirectory(_generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder);
                        }
                        catch
                        {
                            MessageBox.Show(Resources.WrnMsg_FolderCreateFail);

                            string defaultFilePath = string.Empty;
                            _cpSystem.SystemPools.InfoTablePool.ReadInfo("CPPathVariable", "*FileSystem*", out defaultFilePath);

                            _generalSettings.RipProperties.AdvancedRipProperties.RipOutputFolder =
                                RipOutputDeleteHelper.GetDefaultTempPath(defaultFilePath);
                        }

                    }
                }
                else if (e.PropertyName == "JobCleanupMode" 
                    || e.PropertyName == "LoggerEntriesMethod" 
                    || e.PropertyName == "LoggerTimeUnits"
                    || e.PropertyName == "ColorProofUpdateCenterAutomaticallySearchUpdates")
                {
                    // After these four properties change, the editor is rebound to the current
                    // Pages and refreshed, so it rebuilds its rows from their present state.
                    mPropertyEditor.PropertyObjectArray = _generalSettings.Pages;
                    mPropertyEditor.Refresh();
                }

                // The save that follows posts the actual write back to the UI thread. That write
                // runs whenever this thread next processes messages, which can happen while one of
                // the message boxes below is open.
                ShowActivationAfterRestartMessage(e);
                SaveSettingsToDbFromThread(e.PropertyName);

            }

            // Runs even when _generalSettings is null. Example: the user changes DefaultUnit, so
            // the first comparison differs. All six snapshots, including the ICC engine, are
            // refreshed and one restart notice appears. Because _oldICCEngine was refreshed too,
            // the ICC check below stays silent for that edit.
            if (_cpSystem.SystemDefaults.DefaultUnit != _oldDefaultUnit
                || _cpSystem.SystemDefaults.DefaultScreenUnit != _oldDefaultScreenUnit
                || _cpSystem.SystemDefaults.DefaultResolutionUnit != _oldDefaultResolutionUnit
                || _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontDirectory != _oldRipDefaultFontDir
                || _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RunInFastMode != _oldRunInFastMode)
            {
                _oldICCEngine = _cpSystem.SystemDefaults.ICCDefaults.ICCEngine;
                _oldDefaultUnit = _cpSystem.SystemDefaults.DefaultUnit;
                _oldDefaultScreenUnit = _cpSystem.SystemDefaults.DefaultScreenUnit;
                _oldDefaultResolutionUnit = _cpSystem.SystemDefaults.DefaultResolutionUnit;
                _oldRipDefaultFontDir = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontDirectory;
                _oldRunInFastMode = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RunInFastMode;

                MessageBox.Show(Resources.SystemDiverse_RestartApplicationMessage, Resources.SystemDiverse_RestartApplicationMessage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Differs here only when the ICC engine changed and none of the five values above did.
            // The snapshot is updated from e.NewValue only when the edited property is ICCEngine,
            // and the cast requires NewValue to hold an ICCEngine. If the engine changed through
            // another property, this notice shows again on later edits until the block above
            // refreshes the snapshot.
            if (_cpSystem.SystemDefaults.ICCDefaults.ICCEngine != _oldICCEngine)
            {
                if (e.PropertyName == "ICCEngine")
                    _oldICCEngine = (ICCEngine)e.NewValue;

                MessageBox.Show(Resources.SystemDiverse_OnlyAppliedToNewJobs, Resources.SystemDiverse_RestartApplicationMessage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Raised by SystemDefaults when the auto-install option changes. The work runs on a
        /// thread-pool thread so loading and installing do not block the UI. The flag is read again
        /// there, so switching the option off queues work that does nothing. Exceptions are logged
        /// instead of escaping the pool thread, where an unhandled exception would end the process.
        /// </summary>
        private void SystemDefaults_OnAutomaticallyInstallUpdates(object sender, QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(delegate(object data)
            {
                try
                {
                    if (_cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallyInstallUpdates)
                    {
                        // Loads the pending items, marks the upgrades through MarkSelection and
                        // passes the whole list, marked and unmarked items alike, to Install.
                        List<SelectUpdatesDialogItem> data2 = _cpSystem.EntityUpdate.FileLoadService.LoadPendingEntityUpdateItems();
                        MarkSelection(data2);
                        _cpSystem.EntityUpdate.FileLoadService.Install(data2);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Sets IsSelected on items still available for installation whose type is UpgradeProduct
        /// or Upgrade. Every other item keeps the IsSelected value it was loaded with, and an empty
        /// list changes nothing.
        /// </summary>
        private void MarkSelection(List<SelectUpdatesDialogItem> items)
        {
            foreach (SelectUpdatesDialogItem item in items)
            {
                if (item.InstallationState == InstallationState.AvailableForInstallation) // check if item is still available
                {
                    if (item.UpdateType == EntityUpdateType.UpgradeProduct || item.UpdateType == EntityUpdateType.Upgrade)
                        item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Shows the restart notice for SyncUseEnhancedProfilingGlobal, or for a property of
        /// DefaultRemoteCaliWizardSettings that this object reports as needing a restart. The
        /// change handler may still show its own restart notice for the same edit, so one edit can
        /// produce two notices.
        /// </summary>
        private void ShowActivationAfterRestartMessage(QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs e)
        {
            bool showMessage = false;

            if (e.PropertyName == "SyncUseEnhancedProfilingGlobal")
            {
                showMessage = true;
            }
            else if (_cpSystem.DefaultRemoteCaliWizardSettings.HasProperty(e.PropertyName))
            {
                if (_cpSystem.DefaultRemoteCaliWizardSettings.PropertyChangeNeedsRestart(e.PropertyName))
                    showMessage = true;
            }

            if (showMessage)
            {
                MessageBox.Show(Resources.SystemDiverse_RestartApplicationMessage, Resources.SystemDiverse_RestartApplicationMessage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Starts a new foreground thread for each edit, with the property name as its start
        /// argument. SaveSettingsToDb posts itself back to the UI thread when InvokeRequired is
        /// true, so in that case the thread does nothing else.
        /// </summary>
        private void SaveSettingsToDbFromThread(string propName)
        {
            Thread updateDbThread = new Thread(SaveSettingsToDb);
            updateDbThread.Start(propName);
        }

        /// <summary>
        /// Signature used when SaveSettingsToDb posts itself back to the UI thread; BeginInvoke
        /// passes the name on as the method's object argument.
        /// </summary>
        private delegate void SaveSettingsToDbDelegate(string propName);

        /// <summary>
        /// Makes sure the path ends in the QUARORIO_Temp subfolder with a trailing backslash. For
        /// example, "D:\Data" and "D:\Data\" both become "D:\Data\QUARORIO_Temp\". A path already
        /// ending in "QUARORIO_Temp" or "QUARORIO_Temp\" is returned unchanged, so no trailing
        /// backslash is added in that case. The EndsWith checks are case-sensitive, so
        /// "d:\data\quarorio_temp" gets a second folder appended. rootPath must not be null.
        /// </summary>
        private static String AttachTempFolderToPath(String rootPath)
        {
            String correctedFolderPath = rootPath;

            const string tempFolderPath = @"QUARORIO_Temp";

            if (!rootPath.EndsWith(tempFolderPath + "\\") && !rootPath.EndsWith(tempFolderPath))
            {
                if (rootPath.EndsWith(@"\"))
                {
                    correctedFolderPath += tempFolderPath + @"\";
                }
                else
                {
                    correctedFolderPath += @"\" + tempFolderPath + @"\";
                }
            }

            return correctedFolderPath;
        }

        /// <summary>
        /// Runs the whole page setup again, including a fresh read of stored settings and a new
        /// _old* snapshot. Values edited before the mode change become the baseline for later
        /// restart notices.
        /// </summary>
        private void MenuActionHandler_OnUserModeChanged()
        {
            InitDiversePage();
        }

        /// <summary>
        /// Writes one edited property to the info table. Each case reads the current value from
        /// _cpSystem, not from the event arguments, and stores it as text. When InvokeRequired is
        /// true, the method reposts itself to the UI thread and returns, so the writes below run on
        /// that thread while holding _syncDbWrite.
        /// </summary>
        private void SaveSettingsToDb(object propName)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SaveSettingsToDbDelegate(SaveSettingsToDb), propName);
                return;
            }

            lock (_syncDbWrite)
            {
                // The match is exact and case-sensitive on the editor's property name. A null
                // propName throws here, and names without a case go to the default branch.
                switch (propName.ToString())
                {
                    case "ImportFolderPath":
                        // Stores the folder's FullName; LoadSettingsFromDb turns it back into a
                        // DirectoryInfo on the next load.
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ExportImport", "ManualImportFolder",
                            _cpSystem.ExportImportEngine.ImportFolderPath.FullName);
                        break;
                    case "ColorProofUpdateCenterAutomaticallyInstallUpdates":
                        // ToString on a bool writes "True" or "False". Boolean.Parse,
                        // bool.TryParse and Convert.ToBoolean in the load methods accept either
                        // case, so these values load back correctly.
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterAutomaticallyInstallUpdates",
                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallyInstallUpdates.ToString());
                        break;
                    case "SyncOpenColorServer":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "SyncOpenColorServer",
                                                   _cpSystem.SystemDefaults.SyncOpenColorServer);
                        break;
                    case "SyncOpenColorKeywords":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "SyncOpenColorKeywords",
                                                   _cpSystem.SystemDefaults.SyncOpenColorKeywords);
                        break;
                    case "SyncUseEnhancedProfilingGlobal":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "SyncUseEnhancedProfilingGlobal",
                                                   _cpSystem.SystemDefaults.SyncUseEnhancedProfilingGlobal.ToString());
                        break;
                    case "ColorProofUpdateCenterFileUpdateSourceFolder":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFileUpdateSourceFolder",
                                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder);
                        break;
                    case "ColorProofUpdateCenterSelectedDays":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterSelectedDays",
                                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterSelectedDays.ToString());
                        break;
                    case "ColorProofUpdateCenterAutomaticallySearchUpdates":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterAutomaticallySearchUpdates",
                                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallySearchUpdates.ToString());
                        break;
                    case "ColorProofUpdateCenterFTPAddress":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFTPAddress",
                                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPAddress);
                        // After each of the three FTP values is stored, the file load service is
                        // told to refresh its connection, so the connection uses the new value.
                        _cpSystem.EntityUpdate.FileLoadService.RefreshFTPConnection();
                        break;
                    case "ColorProofUpdateCenterFTPUsername":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFTPUsername",
                                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPUsername);
                        _cpSystem.EntityUpdate.FileLoadService.RefreshFTPConnection();
                        break;
                    case "ColorProofUpdateCenterFTPPassword":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFTPPassword",
                                                   _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPPassword);
                        _cpSystem.EntityUpdate.FileLoadService.RefreshFTPConnection();
                        break;
                    case "ActivateProofReport":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ProofReport", "ActivateProofReport",
                                                   _cpSystem.SystemDefaults.ActivateProofReport.ToString());
                        break;
                    case "OutputFormat":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ProofReport", "OutputFormat",
                                                   _cpSystem.SystemDefaults.OutputFormat);
                        break;
                    case "HistoryCenterCleanupPeriodWeeks":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("HistoryCenter", "HistoryCenterCleanupPeriodWeeks",
                                                   _cpSystem.SystemDefaults.HistoryCenterCleanupPeriodWeeks.ToString());
                        break;
                    case "IsAutoReassignPrinterOn":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("Productivity", "IsAutoReassignPrinterOn",
                                                   _cpSystem.SystemDefaults.IsAutoReassignPrinterOn.ToString());
                        break;
                    case "IsHoldOnDuplicateOn":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("Productivity", "IsHoldOnDuplicateOn",
                                                   _cpSystem.SystemDefaults.IsHoldOnDuplicateOn.ToString());
                        break;
                    case "DefaultFontName":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "DefaultFontName",
                                                   _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontName.ToString());
                        break;
                    case "AllowDefaultFont":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "AllowDefaultFont",
                                                   _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.AllowDefaultFont.ToString());
                        break;
                    case "DefaultFontDirectory":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "DefaultFontDirectory",
                                                   _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontDirectory.ToString());
                        break;
                    case "RipOutputFolder":
                        // Makes sure the path ends in a backslash before storing it. A typed path
                        // that already ends in the temp folder name is kept unchanged by the
                        // change handler, so this is where it gets its closing backslash.
                        if (!_cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder.EndsWith(@"\"))
                            _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder += @"\";

                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "RipOutputFolder",
                                                   _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder.ToString());
                        // The new folder is written into the rip settings of every workflow, and
                        // each workflow is updated in the pool, so existing workflows use the new
                        // system default. With no workflows the loop does nothing.
                        IWorkflow[] workflows = _cpSystem.SystemPools.WorkflowPool.GetAllWorkflows();
                        for (int i = 0; i < workflows.Length; i++)
                        {
                            workflows[i].RipSettings.AdvancedRipProperties.RipOutputFolder =
                                _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder.ToString();
                            _cpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(workflows[i]);
                        }
                        break;
                    case "DefaultRGB":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "DefaultRGB",
                                                   _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultRGB);
                        break;
                    case "DefaultCMYK":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "DefaultCMYK",
                                                   _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultCMYK);
                        break;
                    case "DontRipPhotoshopEps":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "DontRipPhotoshopEps",
                                                   _cpSystem.SystemDefaults.RipProperties.DontRipPhotoshopEps.ToString());
                        break;
                    case "RunInFastMode":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("RipSettings", "RunInFastMode",
                                                   XmlConvert.ToString(_cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RunInFastMode));
                        break;
                    case "DefaultUnit":
                        // Writes two entries: the enum name under SystemDefaults/Unit, which
                        // LoadSettingsFromDb parses back, and the numeric ID from
                        // Units.GetLengthUnitID under Defaults/UnitID.
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "Unit",
                                                   _cpSystem.SystemDefaults.DefaultUnit.ToString());
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("Defaults", "UnitID",
                                                   _cpSystem.SystemPools.Units.GetLengthUnitID(_cpSystem.SystemDefaults.DefaultUnit).ToString());
                        break;
                    case "DefaultResolutionUnit":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "ResolutionUnit",
                                                   _cpSystem.SystemDefaults.DefaultResolutionUnit.ToString());
                        break;
                    case "DefaultScreenUnit":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "ScreenUnit",
                                                   _cpSystem.SystemDefaults.DefaultScreenUnit.ToString());
                        break;
                    case "ScaleType":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "ScalingMethod",
                                                   _cpSystem.SystemDefaults.ScaleType.ToString());
                        break;
                    case "DefaultSpotColorSettingsFromPDf":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DEFAULTVIEWSETTINGS", "DefaultSpotColorSettingsFromPDf",
                                                   _cpSystem.DefaultViewSettings.DefaultSpotColorSettingsFromPDf.ToString());
                        break;
                    case "EnableSoftProof":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo(DEFAULTVIEWSETTINGS, "EnableSoftProof",
                                                   _cpSystem.DefaultViewSettings.EnableSoftProof.ToString());
                        break;
                    case "ExpandAllEntriesInJobList":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo(DEFAULTVIEWSETTINGS, "ExpandAllEntriesInJobList",
                                                   _cpSystem.DefaultViewSettings.ExpandAllEntriesInJobList.ToString());
                        break;
                    case "ExpandAllEntriesInHistoryList":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo(DEFAULTVIEWSETTINGS, "ExpandAllEntriesInHistoryList",
                                                   _cpSystem.DefaultViewSettings.ExpandAllEntriesInHistoryList.ToString());
                        break;
                    case "ImagePreviewQuality":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo(DEFAULTVIEWSETTINGS, "ImagePreviewQuality",
                                                   _cpSystem.DefaultViewSettings.ImagePreviewQuality.ToString());
                        break;
                    case "CloseAutoCaliWizardOnSuccess":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo(DEFAULTVIEWSETTINGS, "CloseAutoCaliWizardOnSuccess",
                                                   _cpSystem.DefaultViewSettings.CloseAutoCaliWizardOnSuccess.ToString());
                        break;
                    case "DistanceX":
                        // Placement values are always stored in microns, whatever the display unit
                        // is. A later change of DefaultUnit therefore does not change what the
                        // stored number means.
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ImagePlacement", "DistanceX",
                                                   _cpSystem.ImagePlacement.GetDistanceX(LengthUnit.Micron).ToString());
                        break;
                    case "DistanceY":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ImagePlacement", "DistanceY",
                                                   _cpSystem.ImagePlacement.GetDistanceY(LengthUnit.Micron).ToString());
                        break;
                    case "ImageMovementStep":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ImagePlacement", "ImageMovementStep",
                                                   _cpSystem.ImagePlacement.GetImageMovementStep(LengthUnit.Micron).ToString());
                        break;
                    case "PeriodicScanTimeInMilliSec":
                        // The key string differs from the property name and must stay identical to
                        // the key LoadSettingsFromDb reads. Changing it on one side only would
                        // lose the stored value.
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("JobFileWatcherSettings", "PeriodicScanTimInMilliSec",
                                                   _cpSystem.JobFileWatcherSettings.PeriodicScanTimeInMilliSec.ToString());
                        break;
                    case "ICCEngine":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ICCDefaults", "ICCEngine",
                                                   _cpSystem.SystemDefaults.ICCDefaults.ICCEngine.ToString());
                        break;
                    case "JobCleanupMode":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DefaultCleanupSettings", "JobCleanupMode",
                                                   _cpSystem.SystemDefaults.JobCleanupMode.ToString());
                        break;
                    case "CleanupCountValue":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DefaultCleanupSettings", "CleanupCountValue",
                                                   _cpSystem.SystemDefaults.CleanupCountValue.ToString());
                        break;
                    case "CleanupTimeValue":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DefaultCleanupSettings", "CleanupTimeValue",
                                                   _cpSystem.SystemDefaults.CleanupTimeValue.ToString());
                        break;
                    case "CleanupTimeUnit":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DefaultCleanupSettings", "CleanupTimeUnit",
                                                   _cpSystem.SystemDefaults.CleanupTimeUnit.ToString());
                        break;
                    case "TempCleanupValue":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DefaultCleanupSettings", "CleanupTempValue",
                                                   _cpSystem.SystemDefaults.TempCleanupValue.ToString());
                        break;
                    case "IsTempCleanupEnabled":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("DefaultCleanupSettings", "IsTempCleanupEnabled",
                                                   _cpSystem.SystemDefaults.IsTempCleanupEnabled.ToString());
                        break;
                    case "LoggerEntriesMethod":
                        // This key differs from the property name; LoadLoggerSettings reads the
                        // same DeleteEntriesMethod key.
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "DeleteEntriesMethod",
                                                   _cpSystem.SystemDefaults.LoggerEntriesMethod.ToString());
                        break;
                    case "LoggerMaxNumberOfEntries":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "MaxNumberOfEntries",
                                                   _cpSystem.SystemDefaults.LoggerMaxNumberOfEntries.ToString());
                        break;
                    case "LoggerTimeUnits":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerTimeUnits",
                                                   _cpSystem.SystemDefaults.LoggerTimeUnits.ToString());
                        break;
                    case "LoggerTime":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerTime",
                                                   _cpSystem.SystemDefaults.LoggerTime.ToString());
                        break;
                    case "LoggerFilePath":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerFilePath",
                                                   _cpSystem.SystemDefaults.LoggerFilePath);
                        break;
                    case "LoggerEnableBackup":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerEnableBackup",
                                                   _cpSystem.SystemDefaults.LoggerEnableBackup.ToString());
                        break;
                    case "SendUserStatistics":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "SendUserStatistics",
                                                   _cpSystem.SystemDefaults.SendUserStatistics.ToString());
                        break;
                    case "ShowWarningsAboutNetworkQualityToUser":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("ShowWarningsToUserSettings", "ShowWarningsAboutNetworkQualityToUser",
                            _cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser.ToString());
                        break;
                    case "IsMeasurementOutputDataCleanupEnabled":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("MeasurementOutputDataFolder", "EnableMeasurementOutputDataCleanup",
                            _cpSystem.SystemDefaults.IsMeasurementOutputDataCleanupEnabled.ToString());
                        break;
                    case "MeasurementOutputDataCleanupPeriodDays":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("MeasurementOutputDataFolder", "MeasurementOutputDataCleanupPeriodDays",
                            _cpSystem.SystemDefaults.MeasurementOutputDataCleanupPeriodDays.ToString());
                        break;
                    case "IsAnalyticsEnabled":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("Defaults", "IsAnalyticsEnabled",
                            _cpSystem.SystemDefaults.IsAnalyticsEnabled.ToString());
                        break;
                    case "IsUpdateEnabled":
                        _cpSystem.SystemPools.InfoTablePool.WriteInfo("Defaults", "IsUpdateEnabled",
                            _cpSystem.SystemDefaults.IsUpdateEnabled.ToString());
                        break;
                    // Matched so that DefaultGamutFile does not reach the default branch; nothing
                    // is written for it here.
                    case "DefaultGamutFile":
                        break;
                    // Any other name is saved only if DefaultRemoteCaliWizardSettings reports that
                    // it has the property. Names no object has are ignored without any message.
                    default:
                        if (_cpSystem.DefaultRemoteCaliWizardSettings.HasProperty((string)propName))
                            _cpSystem.DefaultRemoteCaliWizardSettings.Save((string)propName);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads stored values from the info table into _cpSystem one key at a time. A key that
        /// cannot be read leaves the current value, and in most cases so does an empty one. Bad
        /// text is handled differently by key: TryParse and the enum converter keep the current
        /// value, while Enum.Parse, Boolean.Parse and Convert throw and end the load, leaving the
        /// keys after it unread.
        /// </summary>
        private void LoadSettingsFromDb()
        {
            string value = string.Empty;

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ExportImport", "ManualImportFolder", out value).Succeeded)
            {
                try
                {
                    // The DirectoryInfo constructor can reject an empty, malformed or denied path.
                    // These three exception types are swallowed, and ImportFolderPath then keeps
                    // its previous value.
                    _cpSystem.ExportImportEngine.ImportFolderPath = new DirectoryInfo(value);
                }
                catch (IOException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (SecurityException)
                {
                }
            }

            // Rip settings are read first; this step also tries to create the stored rip output
            // folder.
            LoadRipSettings();
            object resultEnum = new object();

            // Enum names are parsed case-insensitively, so "Name" and "name" both load. A name
            // that is not in the enum throws ArgumentException out of this method.
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "Unit", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                resultEnum = Enum.Parse(typeof(LengthUnit), value, true);
                _cpSystem.SystemDefaults.DefaultUnit = (LengthUnit)resultEnum;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "ResolutionUnit", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                resultEnum = Enum.Parse(typeof(ResolutionUnit), value, true);
                _cpSystem.SystemDefaults.DefaultResolutionUnit = (ResolutionUnit)resultEnum;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "ScreenUnit", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                resultEnum = Enum.Parse(typeof(ScreenSizeUnit), value, true);
                _cpSystem.SystemDefaults.DefaultScreenUnit = (ScreenSizeUnit)resultEnum;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "ScalingMethod", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                resultEnum = Enum.Parse(typeof(ScaleOption), value, true);
                _cpSystem.SystemDefaults.ScaleType = (ScaleOption)resultEnum;
            }

            // There is no empty check here. An empty or non-boolean stored value makes TryParse
            // return false, so SendUserStatistics is set to false instead of keeping its current
            // value.
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "SendUserStatistics", out value).Succeeded)
            {
                var sendUserStatistics = false;
                bool.TryParse(value, out sendUserStatistics);
                _cpSystem.SystemDefaults.SendUserStatistics = sendUserStatistics;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "SyncOpenColorServer", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.SyncOpenColorServer = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "SyncOpenColorKeywords", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.SyncOpenColorKeywords = value;
            }

            // This key is only read here; SaveSettingsToDb has no case that writes it.
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SubSpaceEngine", "Enable", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.IsEnhancedProfilingAllowed = result;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "SyncUseEnhancedProfilingGlobal", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.SyncUseEnhancedProfilingGlobal = result;
            }
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterAutomaticallySearchUpdates", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallySearchUpdates = Boolean.Parse(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterAutomaticallyInstallUpdates", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallyInstallUpdates = Boolean.Parse(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFTPPassword", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPPassword = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterSelectedDays", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterSelectedDays = new SelectedDaysInWeek(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFTPUsername", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPUsername = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFTPAddress", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPAddress = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ColorProofUpdateCenter", "ColorProofUpdateCenterFileUpdateSourceFolder", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ProofReport", "ActivateProofReport", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.ActivateProofReport = result;
            }

            // TryParse guards the week count. Text such as "abc" or a number beyond Int32 leaves
            // the current setting, unlike the Convert-based reads in the helper methods.
            Int32 intValue;
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("HistoryCenter", "HistoryCenterCleanupPeriodWeeks", out value).Succeeded
                && Int32.TryParse(value, out intValue))
            {
                _cpSystem.SystemDefaults.HistoryCenterCleanupPeriodWeeks = intValue;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ProofReport", "OutputFormat", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.OutputFormat = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("Productivity", "IsAutoReassignPrinterOn", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.IsAutoReassignPrinterOn = result;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("Productivity", "IsHoldOnDuplicateOn", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.IsHoldOnDuplicateOn = result;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("JobFileWatcherSettings", "PeriodicScanTimInMilliSec", out value).Succeeded
                && Int32.TryParse(value, out intValue))
            {
                _cpSystem.JobFileWatcherSettings.PeriodicScanTimeInMilliSec = intValue;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ICCDefaults", "ICCEngine", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                // The stored names "Logo" and "Windows" are replaced by a single other engine name
                // before parsing. Those names therefore load as that engine instead of going to
                // Enum.Parse unchanged.
                if (value == "Logo" || value == "Windows")
                    value = "GMGICC";

                resultEnum = Enum.Parse(typeof(ICCEngine), value, true);
                _cpSystem.SystemDefaults.ICCDefaults.ICCEngine = (ICCEngine)resultEnum;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("ShowWarningsToUserSettings", "ShowWarningsAboutNetworkQualityToUser", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser = result;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("MeasurementOutputDataFolder", "EnableMeasurementOutputDataCleanup", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool result = Boolean.Parse(value);
                _cpSystem.SystemDefaults.IsMeasurementOutputDataCleanupEnabled = result;
            }

            Int32 intResultValue;
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("MeasurementOutputDataFolder", "MeasurementOutputDataCleanupPeriodDays", out value).Succeeded
                && Int32.TryParse(value, out intResultValue))
            {
                _cpSystem.SystemDefaults.MeasurementOutputDataCleanupPeriodDays = intResultValue;
            }

            // Convert.ToBoolean accepts "True" or "False" in any case, which matches what
            // SaveSettingsToDb writes; other text throws FormatException.
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("Defaults", "IsAnalyticsEnabled", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.IsAnalyticsEnabled = Convert.ToBoolean(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("Defaults", "IsUpdateEnabled", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.IsUpdateEnabled = Convert.ToBoolean(value);
            }

            // Cleanup and logger settings are read last. An exception from an earlier parse in
            // this method means they are not loaded.
            LoadCleanupSettings();
            LoadLoggerSettings();
        }

        /// <summary>
        /// Reads the six logger values. Enum values go through QUARORIOEnumConverter.GetEnumValue,
        /// and a null result keeps the current value; numbers and booleans go through Convert and
        /// throw on bad text. The returned string is whatever the last ReadInfo call, for the
        /// LoggerEnableBackup key, left in value.
        /// </summary>
        private string LoadLoggerSettings()
        {

            String value = String.Empty;
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "DeleteEntriesMethod", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                var result = QUARORIOEnumConverter.GetEnumValue(typeof(EntriesMethod), value);
                if (result != null)
                {
                    _cpSystem.SystemDefaults.LoggerEntriesMethod = (EntriesMethod)result;
                }
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "MaxNumberOfEntries", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.LoggerMaxNumberOfEntries = Convert.ToInt32(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "LoggerTime", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.LoggerTime = Convert.ToInt32(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "LoggerTimeUnits", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                var result = QUARORIOEnumConverter.GetEnumValue(typeof(TimeUnits), value);
                if (result != null)
                {
                    _cpSystem.SystemDefaults.LoggerTimeUnits = (TimeUnits)result;
                }
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "LoggerFilePath", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.LoggerFilePath = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "LoggerEnableBackup", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.LoggerEnableBackup = Convert.ToBoolean(value);
            }

            return value;
        }

        /// <summary>
        /// Same pattern as LoadLoggerSettings for the cleanup defaults. The stored key
        /// CleanupTempValue feeds the TempCleanupValue property, matching the key SaveSettingsToDb
        /// writes. The returned string is what the CleanupTimeUnit read left in value.
        /// </summary>
        private string LoadCleanupSettings()
        {
            String value = String.Empty;
            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("DefaultCleanupSettings", "JobCleanupMode", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                var result = QUARORIOEnumConverter.GetEnumValue(typeof(JobCleanupMode), value);
                if (result != null)
                {
                    _cpSystem.SystemDefaults.JobCleanupMode = (JobCleanupMode)result;
                }
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("DefaultCleanupSettings", "CleanupCountValue", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.CleanupCountValue = Convert.ToInt32(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("DefaultCleanupSettings", "CleanupTempValue", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.TempCleanupValue = Convert.ToInt32(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("DefaultCleanupSettings", "IsTempCleanupEnabled", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.IsTempCleanupEnabled = Convert.ToBoolean(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("DefaultCleanupSettings", "CleanupTimeValue", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.CleanupTimeValue = Convert.ToInt32(value);
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("DefaultCleanupSettings", "CleanupTimeUnit", out value).Succeeded && !String.IsNullOrEmpty(value))
            {
                var result = QUARORIOEnumConverter.GetEnumValue(typeof(DayTimeUnit), value);
                if (result != null)
                {
                    _cpSystem.SystemDefaults.CleanupTimeUnit = (DayTimeUnit)result;
                }
            }

            return value;
        }

        /// <summary>
        /// Reads the rip defaults. The booleans use TryParse, so text that does not parse keeps the
        /// current value. AllowDefaultFont has no empty check, but an empty string fails TryParse
        /// and is kept the same way.
        /// </summary>
        private void LoadRipSettings()
        {
            string value = string.Empty;

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "AllowDefaultFont", out value).Succeeded)
            {
                bool allowDefaultFont = false;
                if (bool.TryParse(value, out allowDefaultFont))
                    _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.AllowDefaultFont = allowDefaultFont;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "DefaultFontName", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontName = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "DefaultFontDirectory", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultFontDirectory = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "RipOutputFolder", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                // The stored folder is used as it is, without AttachTempFolderToPath or the
                // 128-character check that edits go through. A missing folder is created if
                // possible; any failure is ignored, and the path stays set even if the folder does
                // not exist.
                _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder = value;

                if (!Directory.Exists(_cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(_cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder);
                    }
                    catch
                    { }
                }

            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "DefaultRGB", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultRGB = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "DefaultCMYK", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.DefaultCMYK = value;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "DontRipPhotoshopEps", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool dontRipPhotoshopEps = false;
                if (bool.TryParse(value, out dontRipPhotoshopEps))
                    _cpSystem.SystemDefaults.RipProperties.DontRipPhotoshopEps = dontRipPhotoshopEps;
            }

            if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("RipSettings", "RunInFastMode", out value).Succeeded
                && !string.IsNullOrEmpty(value))
            {
                bool runInFastMode = false;
                if (bool.TryParse(value, out runInFastMode))
                    _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RunInFastMode = runInFastMode;
            }
        }

        /// <summary>
        /// Set by every Resize. Together with _isPainted it controls the one-time restore of the
        /// saved splitter position.
        /// </summary>
        private bool _isSpliterResized;

        private bool _isPainted;

        private void SystemDiverse_Resize(object sender, EventArgs e)
        {
            _isSpliterResized = true;
        }

        /// <summary>
        /// Applies the stored splitter position only on the first Paint, and only if a Resize came
        /// before it and a position above -1 was stored. _isPainted becomes true after the first
        /// Paint either way. A position stored later, or a first Paint with no Resize before it,
        /// leaves the editor's current splitter position in place.
        /// </summary>
        private void SystemDiverse_Paint(object sender, PaintEventArgs e)
        {
            if (!_isPainted && _isSpliterResized && _descriptionSplitterPosition > -1)
            {
                this.mPropertyEditor.DescriptionSplitterPosition =
                    _descriptionSplitterPosition;


            }
            _isPainted = true;
        }

        /// <summary>
        /// F1 opens context help for this control and returns true to mark the key as handled, so
        /// base processing never sees it. All other keys go to the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer's component container when disposing is true. mPropertyEditor sits
        /// in Controls, and the base Control dispose takes care of child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup of the editor. Init() recolors it from the palette, and InitDiversePage
        /// changes Grouped, SortByPriority, the alternating row and category colors, and the name
        /// and value fonts. The constructor turns ShowPropertyEditorGroup on. The splitter position
        /// of 331 stays until a saved position is applied on the first paint. The Paint and Resize
        /// handlers that drive that restore are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemDiverse));
            this.mPropertyEditor = new PropertyEditor();
            this.SuspendLayout();
            // 
            // mPropertyEditor
            // 
            this.mPropertyEditor.AlternatingRowBackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mPropertyEditor, "mPropertyEditor");
            this.mPropertyEditor.BackColor = Color.White;
            this.mPropertyEditor.BrowseFileFilter = null;
            this.mPropertyEditor.BrowseIcon = null;
            this.mPropertyEditor.CategoryBackColor = Color.FromArgb(181, 203, 224);
            this.mPropertyEditor.CheckBoxOnLeft = false;
            this.mPropertyEditor.ComboBoxIcon = null;
            this.mPropertyEditor.CPSystem = null;
            this.mPropertyEditor.DescriptionBackColor = Color.White;
            this.mPropertyEditor.DescriptionPanelMinSize = 80;
            this.mPropertyEditor.DescriptionSplitterPosition = 331;
            this.mPropertyEditor.DontBoldValueText = true;
            this.mPropertyEditor.DoubleRowColor = false;
            this.mPropertyEditor.EditableLists = false;
            this.mPropertyEditor.FileFolderEditable = false;
            this.mPropertyEditor.FilterNumberTypes = false;
            this.mPropertyEditor.FixedDescriptionText = "Description";
            this.mPropertyEditor.FrameBackColor = Color.White;
            this.mPropertyEditor.Grouped = true;
            this.mPropertyEditor.GroupRowHeight = 24;
            this.mPropertyEditor.Name = "mPropertyEditor";
            this.mPropertyEditor.PropertyDefaultGroupValue = false;
            this.mPropertyEditor.PropertyDefaultValue = false;
            this.mPropertyEditor.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            this.mPropertyEditor.PropertyDescriptionFont = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mPropertyEditor.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this.mPropertyEditor.PropertyDescriptionTitleFont = new Font(VERDANA_FONT_STR, 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.mPropertyEditor.PropertyNameFont = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mPropertyEditor.PropertyObject = null;
            this.mPropertyEditor.PropertyRowsReadOnly = false;
            this.mPropertyEditor.PropertyValueFont = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.mPropertyEditor.QuestionType = PropertyEditorConstants.BoolDisplayType.CheckBox;
            this.mPropertyEditor.ResetButton = null;
            this.mPropertyEditor.RowHeight = 0;
            this.mPropertyEditor.RowsBackColor = Color.White;
            this.mPropertyEditor.ShowAlterEditControl = false;
            this.mPropertyEditor.ShowDescription = true;
            this.mPropertyEditor.ShowDescriptionBorder = false;
            this.mPropertyEditor.ShowEditBorder = true;
            this.mPropertyEditor.ShowEditorSign = true;
            this.mPropertyEditor.ShowFixedDescription = true;
            this.mPropertyEditor.ShowPropertyEditorGroup = false;
            this.mPropertyEditor.ShowPropertyGridBorder = true;
            this.mPropertyEditor.SortByPriority = false;
            this.mPropertyEditor.TabStop = false;
            this.mPropertyEditor.ValidateFileFolderPath = false;
            // 
            // SystemDiverse
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.mPropertyEditor);
            this.Name = "SystemDiverse";
            resources.ApplyResources(this, "$this");
            this.Paint += new PaintEventHandler(this.SystemDiverse_Paint);
            this.Resize += new EventHandler(this.SystemDiverse_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
