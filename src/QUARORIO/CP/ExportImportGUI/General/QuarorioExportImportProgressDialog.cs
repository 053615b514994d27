/*
 * Runs one export or import task on the shared ExportImportEngine inside a modal form, and shows
 * the engine's messages in a log box and its progress in a bar and in the title. Load starts
 * _backgroundWorker, which calls the engine. Engine events arrive on other threads, are re-posted
 * with BeginInvoke and are filtered against _exportImportTask. During an import the engine calls
 * RepairMissingFile on its own thread, which waits with EndInvoke for dialogs running on the UI
 * thread. After a successful import the grid lists comparison results, and its check boxes set
 * DoImport and enable OK. OK then saves the selection or copies the export file, and Cancel cleans
 * up in the background.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Db;
using QUARORIO.Tools;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.CP.ExportImportGUI.Hotfolder;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.ExportImportGUI.Media;
using QUARORIO.CP.ExportImportGUI.FilterTemplates;
using QUARORIO.CP.ExportImportGUI.ChannelMapping;
using QUARORIO.CP.ExportImportGUI.Workflow;
using QUARORIO.CP.ExportImportGUI.MediaSize;
using QUARORIO.CP.ExportImportGUI.ControlStrips;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using BasicTools;
using BasicTools.Logging;
using BasicTools.Logging.Extensions;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Properties;
using QUARORIO.Types;
using QUARORIO.Shared.Tools.ExportImportTool;


#endregion

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// One instance drives one task from start to close. The public constructors need a
    /// ControllerFactory, so that _cpSystem and its engine are set before InitData subscribes to
    /// them. The parameterless constructor only builds the controls. Choices made in the grid are
    /// written straight into the task's comparison objects through DoImport, and the task's
    /// DeserializeSaveInColorProof runs once the user confirms.
    /// </summary>
    public class QuarorioExportImportProgressDialog : Form
    {
        #region Members
        /// <summary>
        /// When true, a run that ends without error goes on through the OK handler at once, so no
        /// click is needed. A run that ends with an error still waits for the user to press OK.
        /// </summary>
        private bool _skipOk;
        /// <summary>
        /// This sets the direction for _timerResize_Tick. It starts true, so the first Start grows
        /// the form. The tick flips it when growing stops, and StopSizeUp flips it again after
        /// shrinking, so each Start moves the other way.
        /// </summary>
        private bool _sizeUp = true;
        /// <summary>
        /// Supplies the CPSystem and later builds the controllers for the standard and calibration
        /// container comparison views.
        /// </summary>
        private ControllerFactory _controller;

        /// <summary>
        /// This is set only for export and holds the target path the user chose. The task writes to
        /// a temp file instead, and the OK handler copies that file to this path.
        /// </summary>
        private string _choosenPath;
        /// <summary>
        /// The three _missingFile fields describe the one file being repaired. RepairMissingFile
        /// writes them on the engine thread, and the dialogs read and update them on the UI thread.
        /// The EndInvoke waits keep the two sides from running at the same time.
        /// </summary>
        private string _missingFileName;
        private string _missingFilePath;
        /// <summary>
        /// This is the value RepairMissingFile returns. It starts as the original path and is
        /// replaced only by a successful search or browse.
        /// </summary>
        private string _missingFileNewPath;
        /// <summary>
        /// This holds the directory from the last successful browse. It stays empty until then,
        /// which sends Retry straight to a browse dialog. InitData resets it.
        /// </summary>
        private string _previousFileDirectory;

        /// <summary>
        /// Copied from the file-not-found dialog after it closes. While it is true,
        /// RepairMissingFile reuses the stored answer without asking again.
        /// </summary>
        private bool _applyToAll;

        /// <summary>
        /// These are the BeginInvoke handles for the two UI-thread dialogs. Each is set only when
        /// its show method was called off the UI thread, and RepairMissingFile passes it to
        /// EndInvoke to wait for the dialog.
        /// </summary>
        private IAsyncResult _invalidFileDialogClosed;
        private IAsyncResult _browseForFileClosed;
        /// <summary>
        /// The last answer from the file-not-found dialog. It starts as None, and RepairMissingFile
        /// treats None as no action.
        /// </summary>
        private DialogResult _dlgFileNotFoundDialogResult;
        /// <summary>
        /// Result of the last browse dialog. It is read right after ShowDialog in the same method
        /// to decide whether the path was replaced.
        /// </summary>
        private DialogResult _dlgRepairMissingFile;

        /// <summary>
        /// This is the one task the dialog drives. Engine handlers compare senders or event tasks
        /// with it by reference, so events for other jobs of the shared engine are dropped.
        /// </summary>
        private IExportImportTask _exportImportTask;
        private ICPSystem _cpSystem;
        /// <summary>
        /// Fixed at construction. It chooses Export or Import in StartExportImport, controls the
        /// temp-file redirect and the temp-file cleanup, and decides what the OK and Cancel
        /// handlers do.
        /// </summary>
        private readonly ExportImportEnum _exportOrImport;
        /// <summary>
        /// Set by FinishTask. When it is true, OK closes with Abort instead of saving or copying.
        /// </summary>
        private bool _errorOccurred;
        /// <summary>
        /// The form's height and width, taken just before the grid is shown. The height is the
        /// target the shrink phase returns to.
        /// </summary>
        private int _initializeHeight;
        private int _initializeWidth;
        /// <summary>
        /// The height the grid needs for all its rows, computed in SizeUpAndLoadItems. The grow
        /// phase compares the form height with _initializeHeight plus this value.
        /// </summary>
        private int _dataGridDesiredHeight;
        /// <summary>
        /// The log box height recorded on the first grow tick. It stays zero until then, and the
        /// shrink phase restores the log box to this height.
        /// </summary>
        private int _richTextInitialHeight;

        /// <summary>
        /// Owns the designer components such as the resize timer. Dispose disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Button _buttonOK;
        /// <summary>
        /// A 10 ms timer that drives the grow and shrink animation. SizeUpAndLoadItems and SizeDown
        /// start it, and it is stopped from inside its own tick.
        /// </summary>
        private System.Windows.Forms.Timer _timerResize;
        protected System.Windows.Forms.ProgressBar _progressBar;
        /// <summary>
        /// Columns are added in the order Item, Message, ViewItemButton, ImportOverwriteCheckBox.
        /// Code therefore addresses the cells as 0 to 3 by index: name, message, view button and
        /// import check box.
        /// </summary>
        private System.Windows.Forms.DataGridView _dataGridViewItems;
        private System.Windows.Forms.RichTextBox _richTextBoxImportInfo;
        /// <summary>
        /// Runs StartExportImport. The Load handler starts it once.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundWorker;
        protected System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        /// <summary>
        /// Runs the save step after the user presses OK on an import. Its DoWork closes the form
        /// when it is done.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundWorkerSaveInColorProof;
        private QuarorioDataGridViewDisableButtonColumn quarorioDataGridViewDisableButtonColumn1;
        private QuarorioDataGridViewDisableCheckBoxColumn quarorioDataGridViewDisableCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Item;
        /// <summary>
        /// Set to fill the remaining width of the grid, so the other columns keep their designer
        /// widths.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Message;
        /// <summary>
        /// Its HeaderText is copied into every row's button cell as the button caption.
        /// </summary>
        private QuarorioDataGridViewDisableButtonColumn ViewItemButton;
        /// <summary>
        /// The column is read-only in the designer. AddRowToGrid then sets ReadOnly per cell, and
        /// that decides whether a row's box can be ticked.
        /// </summary>
        private QuarorioDataGridViewDisableCheckBoxColumn ImportOverwriteCheckBox;

        /// <summary>
        /// Builds the controls only. The other constructors chain to it and then connect the task
        /// and the engine.
        /// </summary>
        public QuarorioExportImportProgressDialog()
        {
            InitializeComponent();

            // Replaces the white background set in InitializeComponent with the product palette
            // colour.
            _dataGridViewItems.BackgroundColor =
                    ProductPalette.Current.GetColor(ProductColors.ProductFormSpecialsViolet);
        }

        /// <summary>
        /// Takes the controller from AppForm.Controller and passes skipOk as false, so after a
        /// successful run the user must press OK.
        /// </summary>
        public QuarorioExportImportProgressDialog(ICPSystem cpSystem, IExportImportTask exportImportTask, ExportImportEnum exportOrImport)
            : this(AppForm.Controller, exportImportTask, exportOrImport, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioExportImportProgressDialog"/> class.
        /// </summary>
        /// <param name="controller">The controller factory.</param>
        /// <param name="exportImportTask">The export import task.</param>
        /// <param name="exportOrImport">The export or import flag.</param>
        /// <param name="skipOk">if set to <c>true</c> [skip ok].</param>
        public QuarorioExportImportProgressDialog(ControllerFactory controller, IExportImportTask exportImportTask, ExportImportEnum exportOrImport, bool skipOk)
            : this()
        {
            // The engine, pools and database all come from the controller's CPSystem, so the
            // dialog works on that system only.
            _cpSystem = controller.CPSystem;
            _controller = controller;
            _exportImportTask = exportImportTask;
            _exportOrImport = exportOrImport;
            _skipOk = skipOk;

            // For import the task's FileName stays as given. ZipHelper and the engine read it
            // directly.
            if (exportOrImport == ExportImportEnum.Export)
            {
                // The path is read before FileName is replaced below. Without this line the chosen
                // path would be lost.
                _choosenPath = exportImportTask.FileName.FullName;
                // Export writes to a file of the same name in the temp folder. The OK handler
                // later copies that file to _choosenPath and deletes the temp copy, so the chosen
                // path only receives a finished package.
                exportImportTask.FileName = new System.IO.FileInfo(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(_choosenPath)));
            }
            
            // This subscribes to the engine now, but no work starts until the Load event runs the
            // background worker.
            InitData();
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Initializes the various events for the export import engine and disable / enable form's buttons
        /// </summary>
        private void InitData()
        {
            // Each handler is removed before it is added, so calling InitData twice never
            // registers it twice. Every handler also checks that the sender or task is
            // _exportImportTask, because the engine is shared and raises events for other jobs
            // too.
            _cpSystem.ExportImportEngine.JobFinished -=
                new EventHandler<QuarorioExportImportJobFinishedEventArgs>(ExportImportEngine_JobFinished);
            _cpSystem.ExportImportEngine.JobFinished +=
                new EventHandler<QuarorioExportImportJobFinishedEventArgs>(ExportImportEngine_JobFinished);

            _cpSystem.ExportImportEngine.JobChanged -=
                new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImportEngine_JobChanged);
            _cpSystem.ExportImportEngine.JobChanged +=
                new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImportEngine_JobChanged);

            // ProgressChanged updates both the progress bar and the window title through
            // ChangeProgress.
            _cpSystem.ExportImportEngine.ProgressChanged -=
                new EventHandler<QuarorioExportImportProgressChangedEventArgs>(ExportImportEngine_ProgressChanged);
            _cpSystem.ExportImportEngine.ProgressChanged +=
                new EventHandler<QuarorioExportImportProgressChangedEventArgs>(ExportImportEngine_ProgressChanged);

            // ErrorOcured only logs the error and switches the OK image. The task ends, and OK is
            // enabled, through JobFinished.
            _cpSystem.ExportImportEngine.ErrorOcured -=
                new EventHandler<QuarorioExportImportErrorOcuredEventArgs>(ExportImportEngine_ErrorOcured);
            _cpSystem.ExportImportEngine.ErrorOcured +=
                new EventHandler<QuarorioExportImportErrorOcuredEventArgs>(ExportImportEngine_ErrorOcured);

            _cpSystem.ExportImportEngine.DecisionRequired -=
                new EventHandler<EventArgs>(ExportImportEngine_DecisionRequired);
            _cpSystem.ExportImportEngine.DecisionRequired +=
                new EventHandler<EventArgs>(ExportImportEngine_DecisionRequired);

            // FolderPathsFixNedded and ExportImportInterrupted are raised while the engine waits.
            // Their handlers marshal with a synchronous Invoke, so the engine reads the user's
            // answer only after the dialog has closed.
            _cpSystem.ExportImportEngine.FolderPathsFixNedded -= ExportImportEngine_FolderPathsFixNedded;
            _cpSystem.ExportImportEngine.FolderPathsFixNedded += ExportImportEngine_FolderPathsFixNedded;

            _cpSystem.ExportImportEngine.ExportImportInterrupted -= ExportImportEngine_ExportImportInterrupted;
            _cpSystem.ExportImportEngine.ExportImportInterrupted += ExportImportEngine_ExportImportInterrupted;

            // Until the run finishes, only Cancel can be pressed. FinishTask or
            // EnableDisableImportButton enables OK later.
            _buttonCancel.Enabled = true;
            _buttonOK.Enabled = false;

            // The form size is managed by the resize timer, so the maximise and minimise buttons
            // are turned off.
            MaximizeBox = false;
            MinimizeBox = false;

            // Resets the missing-file state. The first missing file then shows the file-not-found
            // dialog, and the first Retry starts with a browse dialog.
            _applyToAll = false;
            _previousFileDirectory = string.Empty;
            _dlgFileNotFoundDialogResult = DialogResult.None;
        }

    #endregion

        #region Private methods
        /// <summary>
        /// Signature used to re-post ShowQuarorioFileNotFoundDuringImportDialog to the UI thread
        /// with BeginInvoke.
        /// </summary>
        delegate void ShowQuarorioFileNotFoundDuringImportDialogDelegate();

        /// <summary>
        /// Shared by the file and folder browse methods, since neither takes arguments.
        /// </summary>
        delegate void ShowBrowseForMissinFileDelegate();

        /// <summary>
        /// The engine calls this on its own thread for each referenced file that is missing, and
        /// uses the returned path. The return value is the new path if the file was found or
        /// chosen, otherwise the path that was passed in. Cancel throws an import-cancelled
        /// exception instead of returning.
        /// </summary>
        public string RepairMissingFile(string file)
        {
            // Only ArgumentException is caught here. The import-cancelled exception from Cancel,
            // and any other failure, pass on to the engine code that made the call.
            try
            {
                // _missingFileNewPath starts as the original path, so Ignore or a cancelled browse
                // returns the input unchanged.
                _missingFilePath = file;
                _missingFileNewPath = file;
                // The file-name part of the path: for example, "C:\jobs\a.tif" gives "a.tif". It
                // is the search pattern on Retry, and it sets the browse filter and the default
                // name.
                _missingFileName = Path.GetFileName(file);

                // When the user ticked "apply to all", the dialog is not shown again.
                // _dlgFileNotFoundDialogResult keeps the last answer and is reused for every later
                // missing file.
                if (!_applyToAll)
                {
                    // Off the UI thread, this only queues the dialog and stores its handle. The
                    // wait happens below.
                    ShowQuarorioFileNotFoundDuringImportDialog();
                }

                // ShowQuarorioFileNotFoundDuringImportDialog only queues itself on the UI thread.
                // EndInvoke blocks this worker thread until the dialog has closed and
                // _dlgFileNotFoundDialogResult is set. If the call was already made on the UI
                // thread, no handle is stored by it and the result is already present.
                if (_invalidFileDialogClosed != null)
                {
                    EndInvoke(_invalidFileDialogClosed);
                }

                // DialogResult.None, left over from InitData, matches no case, so the input path
                // is returned without a message.
                switch (_dlgFileNotFoundDialogResult)
                {
                    // Cancel ends the whole import. The exception leaves this method because only
                    // ArgumentException is caught.
                    case DialogResult.Cancel:
                        {
                            throw new QuarorioExportImportToolException(QUARORIO.Shared.Tools.ExportImportTool.Constants.QuarorioExportImportToolError.ImportCanceled,
                                 string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_ImportCanceled, _missingFilePath));
                        }

                    // Ignore keeps the original path and records that choice in the log.
                    case DialogResult.Ignore:
                        {
                            AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_MissingImageIgnored, _missingFilePath), QuarorioExportImportMessageType.Info);
                            break;
                        }

                    // Retry looks in _previousFileDirectory first and shows a browse dialog only
                    // if the file is not there. For example, after the user found "a.tif" in
                    // "D:\img", a missing "b.tif" that sits in "D:\img" is repaired without any
                    // dialog.
                    case DialogResult.Retry:
                        {
                            bool fileFound = false;

                            //Check whether the missing file exists in the previously chosen directory.
                            if (!string.IsNullOrEmpty(_previousFileDirectory))
                            {
                                // GetFiles throws ArgumentException for a pattern with invalid
                                // characters. The catch at the end then returns
                                // _missingFileNewPath, which is still the original path.
                                string[] files = System.IO.Directory.GetFiles(_previousFileDirectory, _missingFileName);

                                // GetFiles uses _missingFileName as a search pattern. Any match
                                // counts, and the path is then rebuilt from the name itself rather
                                // than from the match.
                                if (files.GetLength(0) > 0)
                                {
                                    // This avoids a doubled separator when the directory already
                                    // ends with one, e.g. "D:\img\" + "a.tif" gives
                                    // "D:\img\a.tif".
                                    if (_previousFileDirectory.EndsWith("\\"))
                                    {
                                        _missingFileNewPath = _previousFileDirectory + _missingFileName;
                                        AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_ImageRepaired, _missingFilePath, _missingFileNewPath), QuarorioExportImportMessageType.Info);
                                    }
                                    else
                                    {
                                        _missingFileNewPath = _previousFileDirectory + "\\" + _missingFileName;
                                        AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_ImageRepaired, _missingFilePath, _missingFileNewPath), QuarorioExportImportMessageType.Info);
                                    }

                                    fileFound = true;
                                }
                            }

                            // Reached when there was no remembered directory, or when the file was
                            // not in it.
                            if (!fileFound)
                            {
                                // A missing entry with no extension is treated as a folder, so a
                                // folder picker is shown instead of a file picker.
                                if (string.IsNullOrEmpty(Path.GetExtension(_missingFileNewPath)))
                                {
                                    // The folder dialog replaces _missingFileNewPath with the
                                    // chosen folder itself, not with a path inside it.
                                    ShowBrowseForMissingFolderDialog();
                                }
                                else
                                {
                                    // The file dialog accepts only a file with the same extension,
                                    // which its FileOk handler enforces.
                                    ShowBrowseForMissingFileDialog();
                                }

                                // As above, EndInvoke waits here until the browse dialog on the UI
                                // thread has set _missingFileNewPath.
                                if (_browseForFileClosed != null)
                                {
                                    EndInvoke(_browseForFileClosed);
                                }
                            }

                            break;
                        }

                }

            }
            catch (ArgumentException)
            {
                // Argument exceptions are ignored.
            }

            // After Retry this is the found or chosen path. After Ignore, a cancelled browse or a
            // caught ArgumentException, it is the original path.
            return _missingFileNewPath;
        }

        /// <summary>
        /// Starts the import process
        /// </summary>
        void Import()
        {
            // The check runs on the background worker thread before the engine opens the package.
            // The password dialog gets this form as its owner, the product icon and the task.
            if (ZipHelper.IsZipFileCrypted(_exportImportTask.FileName))
            {
                QuarorioImportPwdDialog.AskForPassword(this, _cpSystem.ProductInfo.ProductIcon, _exportImportTask);
            }

            // The callback must be set before Import, because the engine can ask for repairs
            // during the import.
            _exportImportTask.CallDoRepairMissingFile = RepairMissingFile;

            // Runs on the background worker thread, so engine events raised from here reach the
            // handlers off the UI thread and are re-posted.
            _cpSystem.ExportImportEngine.Import(_exportImportTask);
        }


        /// <summary>
        /// Adds the message.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="messageType">The message type.</param>
        protected void AddMessage(string msg, QuarorioExportImportMessageType messageType)
        {
            // Calls from other threads are re-posted with BeginInvoke, so the caller does not
            // wait. Posted calls run on the UI thread in the order they were posted, which keeps
            // the log in the engine's order.
            if (InvokeRequired)
            {
                BeginInvoke(new AddMessageDelegate(AddMessage), new object[] { msg, messageType });
                return;
            }

            // Info, and any type other than Warning or Error, leaves the colour as it is.
            bool colorChanged = false;

            // SelectionColor applies to text appended after it. Info messages keep the current
            // colour, and a warning or error switches the colour back to black afterwards, so only
            // that message is coloured.
            switch (messageType)
            {
                case QuarorioExportImportMessageType.Warning:
                    {
                        _richTextBoxImportInfo.SelectionColor = Color.Orange;
                        colorChanged = true;
                        break;
                    }
                case QuarorioExportImportMessageType.Error:
                    {
                        _richTextBoxImportInfo.SelectionColor = Color.Red;
                        colorChanged = true;
                        break;
                    }
            }

            // A message whose text already appears anywhere in the box is not written again. This
            // also drops a message that is a substring of an earlier one.
            if (!_richTextBoxImportInfo.Text.Contains(msg))
            {
                // Each message ends with a newline so that it gets a line of its own. For example,
                // "Saved" followed by "Done" gives "Saved\nDone\n".
                _richTextBoxImportInfo.AppendText(msg);
                _richTextBoxImportInfo.AppendText("\n");
            }

            if (colorChanged)
            {
                // The colour is reset only after a coloured message, so the next message starts in
                // black.
                _richTextBoxImportInfo.SelectionColor = Color.Black;
            }

            // The as cast gives null for tasks that are not jobs, and the refresh below is then
            // skipped.
            IExportImportJob job = _exportImportTask as IExportImportJob;

            // For jobs that print directly, the database tabs and the printer view are refreshed
            // after every message, so they follow the job while it runs.
            if (job != null && job.PrintDirectly)
            {
                AppForm.Controling.RefreshDatabaseTabs(job.RefreshList);
                AppForm.Controling.RefreshPrinter();
            }
        }

        /// <summary>
        /// Change the import progress to finished
        /// </summary>
        /// <param name="errorOccurred"></param>
        private void FinishTask(bool errorOccurred)
        {
            // The OK handler reads this later to choose its Abort branch.
            _errorOccurred = errorOccurred;
            // The image is set before OK is enabled, so the user sees the error icon or the normal
            // arrow when the button becomes usable.
            SetBtnOkImage(errorOccurred);

            // After an error, OK is the only way out, since Cancel may already have been used.
            // After success, SizeUpAndLoadItems has already set the OK state just before this call
            // in JobFinished.
            if (errorOccurred)
            {
                _buttonOK.Enabled = true;
            }
            else if (_skipOk)
            {
                // Runs the OK handler directly with this form as sender, which is the same path a
                // click takes.
                _buttonOK_Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Tries to create the need instance for export / import.
        /// </summary>
        private void StartExportImport()
        {
            // Runs on _backgroundWorker. The engine calls are made from here, so engine events
            // arrive off the UI thread and every handler marshals with BeginInvoke.
            if (_exportImportTask != null)
            {
                // The direction was fixed at construction. Export needs no password prompt and no
                // repair callback.
                if (_exportOrImport == ExportImportEnum.Export)
                {
                    _cpSystem.ExportImportEngine.Export(_exportImportTask);
                }
                else
                {
                    // Import sets up the password prompt and the repair callback before calling
                    // the engine.
                    Import();
                }
            }
        }

        /// <summary>
        /// The OK button shows a delete icon after an error and the normal arrow otherwise.
        /// SetBtnOkImage(true) is also called by ErrorOcured without ending the task.
        /// </summary>
        protected void SetBtnOkImage(bool errorOccurred)
        {
            // Only the image changes here. Enabling OK is left to the callers.
            if (errorOccurred)
            {
                _buttonOK.Image = Resources.delete_16;
            }
            else
            {
                _buttonOK.Image = Resources.Right_Enabled;
            }
        }

        /// <summary>
        /// Handles the ErrorOcured event of the _exportImportEngine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="QUARORIO.CPTypes.ExportImport.QuarorioExportImportErrorOcuredEventArgs"/> instance containing the event data.</param>
        private void ExportImportEngine_ErrorOcured(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            // The handler posts itself back with the same arguments and returns. The second call,
            // now on the UI thread, does the work.
            if (InvokeRequired)
            {
                this.BeginInvoke(new ErrorOccuredCall(this.ExportImportEngine_ErrorOcured), sender, e);
                return;
            }

            try
            {
                // The type test lets only task senders through, and the identity check below then
                // keeps only this dialog's task.
                IExportImportTask eit = sender as IExportImportTask;
                if (eit != null)
                {
                    if (sender == _exportImportTask)
                    {
                        // The engine's message is wrapped in the localized error format and shown
                        // in red by AddMessage.
                        AddMessage(string.Format(Localized.Resources.Properties.Resources.MenuActionHandler_JobImportExportError, e.Message), QuarorioExportImportMessageType.Error);
                        SetBtnOkImage(true);
                    }
                }

                // Scrolls on every event that reaches here, so the newest line stays visible.
                _richTextBoxImportInfo.ScrollToCaret();
            }
            catch (Exception ex)
            {
                // The exception is logged rather than rethrown, so a failure here does not go up
                // through the message loop.
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the JobChanged event of the _exportImportEngine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="QUARORIO.CPTypes.ExportImport.QuarorioExportImportJobChangedEventArgs"/> instance containing the event data.</param>
        private void ExportImportEngine_JobChanged(object sender, QuarorioExportImportJobChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new ExportImportEngine_JobChangedCall(this.ExportImportEngine_JobChanged), sender, e);
                return;
            }

            try
            {
                // Progress is only applied when it is above zero, so messages that carry no
                // progress do not reset the bar. ProgressBar.Value throws outside
                // Minimum..Maximum; the catch below logs that.
                if (e.ExportImportTask == _exportImportTask)
                {
                    // e.MessageType sets the colour in AddMessage, and a text already in the log
                    // is dropped there.
                    AddMessage(e.Message, e.MessageType);
                    _richTextBoxImportInfo.ScrollToCaret();
                    if (e.Progress > 0)
                    {
                        _progressBar.Value = e.Progress;
                    }
                }   
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the ProgressChanged event of the _exportImportEngine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="QUARORIO.CPTypes.ExportImport.QuarorioExportImportProgressChangedEventArgs"/> instance containing the event data.</param>
        private void ExportImportEngine_ProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e)
        {
            // Posted to the UI thread because the progress bar and the form's Text belong to it.
            if (InvokeRequired)
            {
                this.BeginInvoke(new ExportImportEngine_ProgressChangedDelegate(this.ExportImportEngine_ProgressChanged), sender, e);
                return;
            }

            try
            {
                // If the value is outside the bar's range, the title is updated before the bar
                // throws, and the exception is logged below.
                ChangeProgress(e.Progress);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Sets the title and the bar from one progress value. It is called only from the
        /// ProgressChanged handler, so it always runs on the UI thread.
        /// </summary>
        private void ChangeProgress(int progress)
        {
            // The window title shows the percentage as well, e.g. "Export/Import progress 40%",
            // depending on the localized format string.
            Text = string.Format(Localized.Resources.Properties.Resources.ShortPercentThroughTaskFormat,
                Localized.Resources.Properties.Resources.QuarorioExportImportProgressBar_ExportImportProgress,
                progress);

            // The value must lie between the bar's Minimum and Maximum, which come from the
            // designer resources.
            _progressBar.Value = progress;
        }

        /// <summary>
        /// Handles the JobFinished event of the ExportImportEngine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="QUARORIO.CPTypes.ExportImport.QuarorioExportImportJobFinishedEventArgs"/> instance containing the event data.</param>
        private void ExportImportEngine_JobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e)
        {
            // Uses the same re-post pattern as the other engine handlers.
            if (InvokeRequired)
            {
                this.BeginInvoke(new ExportImportEngineJobFinished(this.ExportImportEngine_JobFinished), sender, e);
                return;
            }

            try
            {
                // On success, the comparison rows are loaded before FinishTask. With _skipOk and
                // conflicts present, the OK click still goes straight on to saving or copying.
                if (sender == _exportImportTask)
                {
                    // Only NoError counts as success. Every other error type takes the error
                    // branch.
                    if (e.ErrorType == QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError)
                    {
                        // The engine's final message is logged as info before the grid is filled.
                        AddMessage(e.Message, QuarorioExportImportMessageType.Info);

                        // Fills the grid and, if there are rows, starts the grow animation. With
                        // no rows it enables OK instead.
                        SizeUpAndLoadItems();

                        // With _skipOk, this goes straight on into the OK handler.
                        FinishTask(false);
                    }
                    else
                    {
                        AddMessage(string.Format(Localized.Resources.Properties.Resources.MenuActionHandler_JobImportExportError, e.Message), QuarorioExportImportMessageType.Error);

                        // Enables OK with the error image, so the user closes the dialog with
                        // Abort.
                        FinishTask(true);
                    }
                    // Keeps the last message visible after the finish.
                    _richTextBoxImportInfo.ScrollToCaret();
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Handles the DecisionRequired event of the ExportImportEngine control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExportImportEngine_DecisionRequired(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new ExportImportEngineDecisionRequiredDelegate(this.ExportImportEngine_DecisionRequired), sender, e);
                return;
            }
        }

        /// <summary>
        /// Raised on the engine's thread while the engine waits. Exceptions are logged here, so
        /// they do not reach the engine.
        /// </summary>
        private void ExportImportEngine_FolderPathsFixNedded(object sender, QuarorioFolderPathsFixNeddedEventArgs e)
        {
            try
            {
                FixFoldersPaths(e);
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// Lets FixFoldersPaths call itself through Invoke with its event arguments.
        /// </summary>
        delegate void FixFoldersPathsDelegate(QuarorioFolderPathsFixNeddedEventArgs e);

        private void FixFoldersPaths(QuarorioFolderPathsFixNeddedEventArgs e)
        {
            // Invoke, not BeginInvoke, so e.RestoreCancelled is set before the engine continues
            // after raising the event.
            if (InvokeRequired)
            {
                Invoke(new FixFoldersPathsDelegate(FixFoldersPaths), e);

                return;
            }

            // A new modal dialog is created for each event and filled with the event's
            // UnrestorableFolders.
            PathsReplacementDialog pathReplacement = new PathsReplacementDialog();

            pathReplacement.DialogDescriptionLabelText = Localized.Resources.Properties.Resources.QuarorioSystemRestoreDlg_FixFoldersPaths_PathsReplacementDialog_DescriptionLabelText;
            pathReplacement.SetData(e.UnrestorableFolders);
            pathReplacement.ShowDialog();

            // Only Cancel stops the restore. OK, or any other result, leaves RestoreCancelled
            // unchanged.
            if (pathReplacement.DialogResult == DialogResult.Cancel)
            {
                e.RestoreCancelled = true;
            }
        }

        /// <summary>
        /// Same pattern as FolderPathsFixNedded: exceptions are logged and do not reach the engine
        /// thread.
        /// </summary>
        private void ExportImportEngine_ExportImportInterrupted(object sender, QuarorioExportImportInterruptedEventArgs e)
        {
            try
            {
                RestoreInterrupted(e);
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// Lets RestoreInterrupted call itself through Invoke with its event arguments.
        /// </summary>
        delegate void RestoreInterruptedDelegate(QuarorioExportImportInterruptedEventArgs e);

        /// <summary>
        /// Interruption closes the dialog with Cancel. A message box is shown first only when the
        /// interruption was caused by an error.
        /// </summary>
        private void RestoreInterrupted(QuarorioExportImportInterruptedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new RestoreInterruptedDelegate(RestoreInterrupted), e);

                return;
            }

            // Without InError, the dialog closes without a message.
            if (e.InError)
            {
                MessageBox.Show(e.Message, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // DialogResult is set before Close so that ShowDialog returns Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            // The Cancel button has DialogResult.Cancel in the designer, which would close the
            // form at once. Resetting it to None keeps the form open while cleanup runs, and both
            // buttons are disabled so nothing else can start.
            this.DialogResult = DialogResult.None;
            // Both buttons stay disabled until the form closes, so the user cannot start OK or a
            // second cancel.
            _buttonCancel.Enabled = false;
            _buttonOK.Enabled = false;
            // Logged as an Error, so the text appears in red while the cleanup runs.
            AddMessage(Localized.Resources.Properties.Resources.Main_Printer_DeleteInProgress, QuarorioExportImportMessageType.Error);

            // async cleanup
            Task.Run(() =>
            {
                // Cleanup runs on a pool thread so the UI stays responsive. Temp resources are
                // cleaned first, and if that throws, the cancel and delete steps below are
                // skipped.
                RunWithCleanTempResources(() =>
                {
                    try
                    {
                        // Asks the engine to stop this task before its resources are deleted.
                        _cpSystem.ExportImportEngine.Cancel(_exportImportTask);

                        // Job resources are deleted only once deserialization has finished, so a
                        // cancel during reading does not delete resources that are still being
                        // created.
                        if (_exportImportTask.IsDeserializationFinished)
                        {
                            IExportImportJob job = _exportImportTask as IExportImportJob;
                            if (job != null)
                            {
                                // Deletes the resources the job created. Tasks that are not jobs
                                // have none to delete here.
                                job.DeleteAllJobResources();
                            }
                        }

                        // A cancelled export removes its partial temp file. The chosen target path
                        // was never written.
                        if(_exportOrImport == ExportImportEnum.Export && _exportImportTask.FileName != null && File.Exists(_exportImportTask.FileName.FullName))
                        {                            
                            // FileName is the temp path here, because the constructor redirected
                            // it for export.
                            _exportImportTask.FileName.Delete();
                        }
                    }
                    catch (Exception excp)
                    {
                        excp.LogException();
                    }
                });
            })
            .ContinueWith(t =>
            {
                // Runs after the cleanup, on the synchronization context captured when Cancel was
                // clicked, which is the UI thread. If the window handle no longer exists, nothing
                // is closed.
                if (IsHandleCreated)
                {
                    Invoke((Action)(() =>
                    {
                        // Set again, because the click handler reset it to None to keep the form
                        // open.
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }));
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Temp resources are always cleaned first, and the action then runs in the same try block.
        /// If cleaning throws, the action is skipped and only the exception is logged.
        /// </summary>
        private void RunWithCleanTempResources(Action afterClean)
        {
            // Used by the Cancel path. After an error, the OK path calls CleanTempResources
            // directly instead.
            try
            {
                _exportImportTask.CleanTempResources();
                // A null action is allowed and is skipped.
                afterClean?.Invoke();
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// OK has three outcomes. After an error it closes with Abort. On import it saves the
        /// selected items in the background and closes when done. On export it moves the temp file
        /// to the chosen path and closes with OK.
        /// </summary>
        private void _buttonOK_Click(object sender, EventArgs e)
        {
            // Cancel is disabled first in every branch, so its cleanup cannot start while OK's
            // work runs.
            _buttonCancel.Enabled = false;

            // With no task, there is nothing to save, copy or clean up, and the form just closes.
            if (_exportImportTask != null)
            {
                if (_errorOccurred)
                {
                    try
                    {
                        // After a failed import the extracted temp files are removed. A failed
                        // export keeps its temp file.
                        if (_exportOrImport == ExportImportEnum.Import)
                        {
                            _exportImportTask.CleanTempResources();
                        }
                    }
                    catch (Exception excp)
                    {
                        excp.LogException();
                    }

                    // Abort tells the caller that the run failed, which it can tell apart from
                    // Cancel and OK.
                    DialogResult = DialogResult.Abort;
                    Close();

                    return;
                }

                if (_exportOrImport == ExportImportEnum.Import)
                {
                    try
                    {
                        // OK is disabled so a second click cannot start the worker twice.
                        // RunWorkerAsync throws when the worker is already busy.
                        _buttonOK.Enabled = false;

                        // SizeDown starts the timer with _sizeUp already false, so the grid
                        // collapses back before the save begins.
                        SizeDown();
                        // The save runs on a worker, and its DoWork closes the form with OK when
                        // it is done.
                        _backgroundWorkerSaveInColorProof.RunWorkerAsync();
                    }
                    catch (Exception excp)
                    {
                        excp.LogException();
                    }

                    return;
                }
                else
                {
                    // DialogResult is OK even if the copy below fails. The failure is only shown
                    // and logged.
                    DialogResult = DialogResult.OK;

                    try
                    {
                        // Overwrite is true, so an existing file at the chosen path is replaced.
                        _exportImportTask.FileName.CopyTo(_choosenPath, true);
                        // Runs only if CopyTo succeeded. A failed copy leaves the temp file in
                        // place.
                        _exportImportTask.FileName.Delete();
                    }
                    catch(Exception ex)
                    {
                        try
                        {
                            // The message box gets its own try block, so a failure while showing
                            // it does not stop the logging and the close.
                            MessageBox.Show(this, ex.Message, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        catch
                        {
                            // ignored
                        }
                        ex.LogException();
                    }

                    // Close follows both a successful copy and a reported failure.
                    Close();
                }
            }
            else
            {
                // With no task, OK simply closes the form without setting a DialogResult here.
                Close();
            }
        }

        /// <summary>
        /// The worker starts in Load, when the window handle exists, so the handlers' BeginInvoke
        /// calls have a window to post to.
        /// </summary>
        private void QuarorioExportImportProgressDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs once per dialog. A second RunWorkerAsync on a busy worker would throw, and
                // that would be logged here.
                _backgroundWorker.RunWorkerAsync();
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// Runs on a pool thread. An exception from Export or Import is logged, and the dialog
        /// stays open with Cancel enabled.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                StartExportImport();
                return;
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// Runs on a pool thread after OK was pressed on an import.
        /// </summary>
        private void _backgroundWorkerSaveInColorProof_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The task raises its own JobChanged and ProgressChanged events while saving. The
                // dialog's handlers are attached only for this call, and the sender and task
                // checks still pass because the task is _exportImportTask.
                _exportImportTask.JobChanged +=
                    new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImportEngine_JobChanged);
                _exportImportTask.ProgressChanged +=
                    new EventHandler<QuarorioExportImportProgressChangedEventArgs>(ExportImportEngine_ProgressChanged);


                // This is the step that follows the user's selection. Before it runs, the check
                // boxes have set DoImport on the comparison results.
                _exportImportTask.DeserializeSaveInColorProof(true);

                // The handlers are removed again after the call, so later events from the task do
                // not reach this form.
                _exportImportTask.ProgressChanged -=
                    new EventHandler<QuarorioExportImportProgressChangedEventArgs>(ExportImportEngine_ProgressChanged);
                _exportImportTask.JobChanged -=
                    new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImportEngine_JobChanged);
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
            finally
            {
                // The finally block always closes with OK, even after a logged exception.
                // BeginInvoke is needed because this runs on the worker thread.
                this.BeginInvoke(new System.Threading.WaitCallback(data =>
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }), new object());
            }
        }

        /// <summary>
        /// Called from the engine thread through RepairMissingFile. The BeginInvoke handle is
        /// stored so that RepairMissingFile can wait for the dialog with EndInvoke.
        /// </summary>
        private void ShowBrowseForMissingFileDialog()
        {
            // Same re-post pattern as the file-not-found dialog, and the handle is stored for
            // RepairMissingFile.
            if (InvokeRequired)
            {
                _browseForFileClosed = BeginInvoke(new ShowBrowseForMissinFileDelegate(ShowBrowseForMissingFileDialog));
                return;
            }

            // A new dialog is created for each missing file, and its FileOk handler is attached
            // below.
            OpenFileDialog ofdSetNewImageDirecory = new OpenFileDialog();

            // The filter is built from the missing file's extension. FileOk below also rejects any
            // file with a different extension.
            ofdSetNewImageDirecory.Filter = string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFileExtension, Path.GetExtension(_missingFileName), Path.GetExtension(_missingFileName));

            // RestoreDirectory puts the process working directory back after the dialog closes.
            ofdSetNewImageDirecory.RestoreDirectory = true;
            ofdSetNewImageDirecory.Title = Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFile;
            // Pre-fills the missing name, for example "a.tif", so the user can confirm it once the
            // right folder is open.
            ofdSetNewImageDirecory.FileName = _missingFileName;
            ofdSetNewImageDirecory.FileOk += ofdSetNewImageDirecory_FileOk;

            _dlgRepairMissingFile = ofdSetNewImageDirecory.ShowDialog(this);

            if (_dlgRepairMissingFile == DialogResult.OK)
            {
                // The full path the user picked. Its extension matches the missing file, because
                // FileOk rejected anything else.
                _missingFileNewPath = ofdSetNewImageDirecory.FileName;
                // The chosen directory is remembered, so later missing files are searched there
                // first on Retry.
                _previousFileDirectory = Path.GetDirectoryName(_missingFileNewPath);
                AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_ImageRepaired, _missingFilePath, _missingFileNewPath), QuarorioExportImportMessageType.Info);
            }
            else
            {
                // Cancelling leaves _missingFileNewPath at the original path.
                AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_ImageRepairCanceled, _missingFilePath), QuarorioExportImportMessageType.Info);
            }
        }

        /// <summary>
        /// Folder counterpart of ShowBrowseForMissingFileDialog. It is used when the missing entry
        /// has no extension.
        /// </summary>
        private void ShowBrowseForMissingFolderDialog()
        {
            if (InvokeRequired)
            {
                // Stores the handle in the same field as the file browse, since only one of the
                // two runs per Retry.
                _browseForFileClosed = BeginInvoke(new ShowBrowseForMissinFileDelegate(ShowBrowseForMissingFolderDialog));
                return;
            }

            // Create new FolderBrowserDialog
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

            // No start folder is set, so the dialog opens at its default location.
            folderDialog.Description = Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFolder;

            _dlgRepairMissingFile = folderDialog.ShowDialog(this);

            if (_dlgRepairMissingFile == DialogResult.OK)
            {
                // For example, choosing "D:\data\fonts" returns that folder, and "D:\data" is
                // remembered for later Retry searches.
                _missingFileNewPath = folderDialog.SelectedPath;
                // The parent of the chosen folder is remembered, not the folder itself.
                _previousFileDirectory = Path.GetDirectoryName(_missingFileNewPath);
                AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFolderExistence_ImageRepaired, _missingFilePath, _missingFileNewPath), QuarorioExportImportMessageType.Info);
            }
            else
            {
                // Cancelling leaves the original path in _missingFileNewPath.
                AddMessage(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFolderExistence_ImageRepairCanceled, _missingFilePath), QuarorioExportImportMessageType.Info);
            }
        }

        /// <summary>
        /// Runs on the UI thread, either directly or through BeginInvoke from RepairMissingFile.
        /// </summary>
        private void ShowQuarorioFileNotFoundDuringImportDialog()
        {
            if (InvokeRequired)
            {
                // RepairMissingFile waits on this handle with EndInvoke before it reads the
                // result.
                _invalidFileDialogClosed = BeginInvoke(new ShowQuarorioFileNotFoundDuringImportDialogDelegate(ShowQuarorioFileNotFoundDuringImportDialog));
                return;
            }

            // The ApplyToAll flag is read from the dialog together with its result.
            // RepairMissingFile then skips this dialog for later files.
            QuarorioFileNotFoundDuringImportDialog fileNotFoundDialog = new QuarorioFileNotFoundDuringImportDialog(_missingFilePath);
            // The product caption is used as the dialog title.
            fileNotFoundDialog.Text = _cpSystem.ProductInfo.ProductCaption;

            // RepairMissingFile switches on this result. Cancel, Ignore and Retry are handled, and
            // any other result causes no action.
            _dlgFileNotFoundDialogResult = fileNotFoundDialog.ShowDialog(this);
            _applyToAll = fileNotFoundDialog.ApplyToAll;
        }

        /// <summary>
        /// Handles FileOk of the browse dialog. The event fires before the dialog closes, so it can
        /// keep the dialog open.
        /// </summary>
        void ofdSetNewImageDirecory_FileOk(object sender, CancelEventArgs e)
        {
            try
            {
                // The sender is the OpenFileDialog created in ShowBrowseForMissingFileDialog.
                OpenFileDialog ofdSetNewImageDirecory = (OpenFileDialog)sender;

                // Setting e.Cancel keeps the file dialog open, so the user must pick a file with
                // the same extension as the missing one.
                if (Path.GetExtension(_missingFileName) != Path.GetExtension(ofdSetNewImageDirecory.FileName))
                {
                    // The string comparison is ordinal and case-sensitive, so ".TIF" does not
                    // match ".tif".
                    e.Cancel = true;
                    MessageBox.Show(string.Format(Localized.Resources.Properties.Resources.ExportImportProgressDialog_OfdSetNewImageDirecory_FileOk_MessageBoxText, _missingFileName), Localized.Resources.Properties.Resources.ExportImportProgressDialog_CheckFileExistence_BrowseForMissingFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        #endregion

        #region Datagridview

        /// <summary>
        /// Runs every 10 ms and changes sizes in 5 px steps. _sizeUp picks the direction: grow to
        /// show the comparison grid, or shrink back when saving starts. MinimumSize moves with
        /// Height so the user cannot drag the form smaller while it animates.
        /// </summary>
        private void _timerResize_Tick(object sender, EventArgs e)
        {
            // An exception in a tick is logged, and the timer keeps running.
            try
            {
                if (_sizeUp)
                {
                    // Recorded once, before the log box is first squeezed.
                    if (_richTextInitialHeight == 0)
                    {
                        _richTextInitialHeight = _richTextBoxImportInfo.Height;
                    }

                    // Phase 1: the form grows until it is taller than its starting height plus the
                    // grid's desired height, or until it reaches MaximumSize.
                    if (this.Height <= _initializeHeight + _dataGridDesiredHeight)
                    {
                        // Example: starting at 400 with a desired height of 161 and MaximumSize
                        // 700, the form grows 5 px per tick from 400 to 565 and then, still below
                        // its maximum, stops. With MaximumSize 500, it stops growing at 500 and
                        // phase 2 begins.
                        if (this.Height < this.MaximumSize.Height)
                        {
                            // Height is raised first, and MinimumSize then follows by the same 5
                            // px.
                            this.Height = this.Height + 5;
                            this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height + 5);
                            return;
                        }
                    }

                    // Phase 2 applies only when the form is capped at MaximumSize. The log box
                    // shrinks and the grid grows upwards into the freed space, until the grid is 5
                    // px above its desired height or the log box reaches 150 px.
                    if (this.Height == this.MaximumSize.Height)
                    {
                        // Each tick moves 5 px from the log box to the grid. The box loses 5 px,
                        // the grid's top moves up 5 px and its height grows by 5 px, so the grid's
                        // bottom edge stays where it is.
                        _richTextBoxImportInfo.Height = _richTextBoxImportInfo.Height - 5;

                        _dataGridViewItems.Top = _dataGridViewItems.Top - 5;
                        _dataGridViewItems.Height = _dataGridViewItems.Height + 5;

                        // The grid height must hit the desired height plus 5 exactly. Otherwise,
                        // the 150 px floor of the log box ends the phase.
                        if (_dataGridViewItems.Height == _dataGridDesiredHeight + 5 || _richTextBoxImportInfo.Height <= 150)
                        {
                            _sizeUp = !_sizeUp;
                            _timerResize.Stop();

                            // Once the log box has been squeezed, a vertical scroll bar keeps the
                            // earlier messages reachable.
                            _richTextBoxImportInfo.ScrollBars = RichTextBoxScrollBars.Vertical;
                        }
                    }
                    else
                    {
                        // The form grew without reaching its maximum height, so the grid fits and
                        // growing stops here. _sizeUp flips so that the next Start shrinks.
                        _sizeUp = !_sizeUp;
                        _timerResize.Stop();
                    }
                }
                else
                {
                    // Shrinking reverses the growth. First the form height is stepped back to the
                    // height saved in SizeUpAndLoadItems.
                    if (this.Height > _initializeHeight)
                    {
                        // MinimumSize is lowered before Height, because the form cannot be set
                        // below its MinimumSize.
                        this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height - 5);
                        this.Height = this.Height - 5;
                    }
                    else
                    {
                        // If the form was capped, the log box is restored step by step until it is
                        // back at its first recorded height. _richTextInitialHeight is taken on
                        // the first tick only, so it is the height before any squeeze.
                        if (this.Height == this.MaximumSize.Height)
                        {
                            // Height has already been stepped down to _initializeHeight or just
                            // below it, so this branch runs only when the starting height equals
                            // MaximumSize.Height. It reverses phase 2: the log box gets 5 px back,
                            // and the grid moves down and shrinks.
                            _richTextBoxImportInfo.Height = _richTextBoxImportInfo.Height + 5;

                            _dataGridViewItems.Top = _dataGridViewItems.Top + 5;
                            _dataGridViewItems.Height = _dataGridViewItems.Height - 5;

                            // Example: a log box squeezed from 300 to 150 px needs 30 ticks to
                            // reach 300 again.
                            if (_richTextBoxImportInfo.Height >= _richTextInitialHeight)
                            {
                                StopSizeUp();
                            }
                        }
                        else
                        {
                            // Reached when the starting height was below MaximumSize. Any squeeze
                            // of the log box is then undone in one step instead of tick by tick.
                            if (_richTextBoxImportInfo.Height < _richTextInitialHeight)
                            {
                                _richTextBoxImportInfo.Height = _richTextInitialHeight;
                            }
                            // Ends shrinking in both of these cases.
                            StopSizeUp();
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// This ends shrinking and hands the freed space to the log box. The grid is hidden and
        /// only anchored left and right, so it no longer resizes with the form.
        /// </summary>
        private void StopSizeUp()
        {
            // Sets _sizeUp back to true, so another Start would grow the form again.
            _sizeUp = !_sizeUp;

            // The log box now takes all height changes of the form.
            _richTextBoxImportInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            // The hidden grid keeps its rows, and their results keep the DoImport values the user
            // set.
            _dataGridViewItems.Visible = false;
            _dataGridViewItems.Anchor = (AnchorStyles.Left | AnchorStyles.Right);

            _timerResize.Stop();
        }

        /// <summary>
        /// Called from JobFinished after success. It records the size and loads the rows, then
        /// either starts the grow animation or enables OK.
        /// </summary>
        private void SizeUpAndLoadItems()
        {
            // This records the size the shrink phase returns to.
            _initializeHeight = this.Height;
            // Recorded along with the height. The shrink phase uses only the height.
            _initializeWidth = this.Width;

            // The rows must exist before their count and height are read below.
            LoadDataGridViewItems();

            // With no comparison rows there is nothing to choose, and OK is enabled at once.
            if (_dataGridViewItems.Rows.Count > 0)
            {
                // The log box is fixed at the top and the grid is anchored on all sides, so the
                // timer's height changes go to the grid.
                _richTextBoxImportInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                _dataGridViewItems.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

                // The desired height fits every row plus the header and a 50 px margin. For
                // example, 4 rows of 22 px with a 23 px header give 4*22+23+50 = 161.
                _dataGridDesiredHeight = _dataGridViewItems.Rows.Count
                                         * _dataGridViewItems.Rows[0].Height
                                         + _dataGridViewItems.ColumnHeadersHeight + 50;

                // The grid is made visible before the timer starts, so it can be seen while the
                // form grows.
                _dataGridViewItems.Visible = true;
                _timerResize.Start();
            }
            else
            {
                // With no rows, OK is enabled here directly so the user can still confirm the
                // import.
                _buttonOK.Enabled = true;
            }
        }

        /// <summary>
        /// Starts the timer, which shrinks the form because the end of growing left _sizeUp false.
        /// </summary>
        private void SizeDown()
        {
            _timerResize.Start();
        }

        /// <summary>
        /// Builds one row per comparison result. The left padding shows depth: 0 for a top-level
        /// item, then 20, 40 and 60 for nested related items. Cell 3 is the import/overwrite check
        /// box.
        /// </summary>
        private void LoadDataGridViewItems()
        {
            // Clears the grid first, so a second load does not duplicate rows.
            _dataGridViewItems.Rows.Clear();

            // Each top-level result is handled once, and its details and related tasks are added
            // as indented rows under it.
            foreach (IQuarorioImportCompareResult compareResult in _exportImportTask.QuarorioImportCompareResults)
            {
                // Types without a case here, for example MediaSize, add no top-level row.
                switch (compareResult.ImportDataType)
                {
                    case ImportDataType.Media:
                        {
                            // This value is not used below.
                            PaperTypeClass paperType = ((IExportImportMedia)_exportImportTask).Media;

                            // A null task in the tag makes the view button read the media from
                            // _exportImportTask.
                            RowTagObject rowTag = new RowTagObject(compareResult, null);

                            AddRowToGrid(rowTag, 0, true);

                            // Items that can be neither imported nor activated get a disabled
                            // check box.
                            if (!compareResult.ImportPossible && !compareResult.ActivatePossible)
                            {
                                // Cell 3 is the import check box, and a disabled box cannot be
                                // ticked.
                                DisableCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                            }
                            else
                            {
                                // An item that would not overwrite anything is pre-selected for
                                // import. Items that would overwrite are left for the user to
                                // tick.
                                if (compareResult.OverwritePossible == false)
                                {
                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);

                                    // DoImport is set together with the tick, because
                                    // CheckCheckBoxCell changes only the cell.
                                    compareResult.DoImport = true;
                                }

                                // For media, every related task under every key is scanned, not
                                // only those under the media's own ID.
                                if (_exportImportTask.RelatedExportImportTasks.Count > 0)
                                {
                                    foreach (KeyValuePair<Guid, List<IExportImportTask>> exportImportTasks in _exportImportTask.RelatedExportImportTasks)
                                    {
                                        List<IExportImportTask> detailTasks = exportImportTasks.Value;

                                        foreach (IExportImportTask task in detailTasks)
                                        {
                                            if (task.QuarorioImportCompareResults.Count > 0)
                                            {
                                                // Only the first comparison result of each related
                                                // task is considered.
                                                IQuarorioImportCompareResult detailResult = task.QuarorioImportCompareResults[0];

                                                // Only related details that would overwrite, or that
                                                // were renamed, are listed. Other details are not
                                                // shown.
                                                if ((detailResult.ImportPossible && detailResult.OverwritePossible) ||
                                                    detailResult.Renamed)
                                                {
                                                    // Detail rows are added with a read-only check box.
                                                    // CurrentCellDirtyStateChanged copies the parent
                                                    // row's choice to them.
                                                    AddRowToGrid(new RowTagObject(detailResult, null), 20, false);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    // The standard itself gets no row. Each of its detail differences becomes a
                    // top-level row with an editable box.
                    case ImportDataType.ProofStandard:
                        {
                            foreach (IQuarorioImportCompareResult subCompareResult in compareResult.DetailsDifferences)
                            {
                                AddResultItem(subCompareResult, _exportImportTask);
                            }
                            break;
                        }
                    // As with standards, the spot colour's details become the rows.
                    case ImportDataType.SpotColor:
                        {
                            foreach (IQuarorioImportCompareResult subCompareResult in compareResult.DetailsDifferences)
                            {
                                AddResultItem(subCompareResult, _exportImportTask);
                            }
                            break;
                        }
                    case ImportDataType.CaliContainer:
                        {
                            // One editable top-level row is added, and AddResultItem decides
                            // whether to disable or pre-tick it.
                            AddResultItem(compareResult, _exportImportTask);
                            break;
                        }
                    case ImportDataType.Pattern:
                        {
                            AddResultItem(compareResult, _exportImportTask);
                            break;
                        }
                    
                    case ImportDataType.NestingTemplate:
                        {
                            AddResultItem(compareResult, _exportImportTask);
                            break;
                        }
                    case ImportDataType.Workflow:
                        {
                            bool addPossible = false;
                            // If any related item, at any depth, forbids import, the parent check
                            // box becomes read-only. The user then cannot select the workflow.
                            bool checkRelatedItems = CheckRelatedItemsImportForbidden(_exportImportTask);

                            // The workflow row gets an editable box, unless it is made read-only
                            // below.
                            AddRowToGrid(new RowTagObject(compareResult, null), 0, true);

                            // If the workflow cannot be imported, its box is disabled and no child
                            // rows are added.
                            if (!compareResult.ImportPossible)
                            {
                                DisableCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                            }
                            else
                            {
                                if (checkRelatedItems)
                                {
                                    // The box stays enabled and visible but becomes read-only, so
                                    // the user cannot tick it.
                                    _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                }

                                // The workflow is pre-selected only when neither it nor any
                                // related item would overwrite and nothing is forbidden.
                                // addPossible then also pre-ticks every child row added below.
                                if (!compareResult.OverwritePossible && CheckRelatedItemsOverwrite(_exportImportTask) == false && !checkRelatedItems)
                                {
                                    addPossible = true;
                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                    compareResult.DoImport = true;
                                }

                                if (_exportImportTask.RelatedExportImportTasks != null &&
                                    _exportImportTask.RelatedExportImportTasks.ContainsKey(compareResult.DataTypeID))
                                {
                                    // Related tasks are keyed by the parent's DataTypeID.
                                    List<IExportImportTask> tasks = _exportImportTask.RelatedExportImportTasks[compareResult.DataTypeID];

                                    if (tasks != null && tasks.Count > 0)
                                    {
                                        foreach (IExportImportTask task in tasks)
                                        {
                                            // Tasks with no comparison results are skipped.
                                            if (task.QuarorioImportCompareResults != null && task.QuarorioImportCompareResults.Count > 0)
                                            {
                                                IQuarorioImportCompareResult detailResult = task.QuarorioImportCompareResults[0];

                                                if (task is IExportImportStandard || task is IExportImportSpot)
                                                {
                                                    if (detailResult.DetailsDifferences != null && detailResult.DetailsDifferences.Count > 0)
                                                    {
                                                        foreach (IQuarorioImportCompareResult compare in detailResult.DetailsDifferences)
                                                        {
                                                            // Standards and spot colours list their individual
                                                            // details. A detail is shown if it is forbidden,
                                                            // would overwrite, or was renamed.
                                                            if (compare.ImportForbidden || (compare.ImportPossible && compare.OverwritePossible) || compare.Renamed)
                                                            {
                                                                // The tag carries the related task, so the view
                                                                // button reads the standard or spot colour from that
                                                                // task.
                                                                AddRowToGrid(new RowTagObject(compare, task), 20, false);
                                                                
                                                                // Child boxes are read-only.
                                                                // CurrentCellDirtyStateChanged makes them follow the
                                                                // workflow row.
                                                                _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                                                if (addPossible)
                                                                {
                                                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (task is IExportImportMedia)
                                                {
                                                    // A medium is shown if it, or any of its own related
                                                    // items, needs attention. Its related items go one
                                                    // level deeper at padding 40.
                                                    bool addCompareResult = false;
                                                    List<RowTagObject> innerTasks = new List<RowTagObject>();

                                                    if (detailResult.ImportForbidden || (detailResult.ImportPossible && detailResult.OverwritePossible) || detailResult.Renamed)
                                                    {
                                                        addCompareResult = true;
                                                    }
                                                    if (task.RelatedExportImportTasks.Count > 0)
                                                    {
                                                        // The medium's own related tasks are keyed by the
                                                        // medium's DataTypeID.
                                                        List<IExportImportTask> relatedTasks = task.RelatedExportImportTasks[detailResult.DataTypeID];

                                                        if (relatedTasks != null && relatedTasks.Count > 0)
                                                        {
                                                            foreach (IExportImportTask subTask in relatedTasks)
                                                            {
                                                                if (subTask.QuarorioImportCompareResults != null && subTask.QuarorioImportCompareResults.Count > 0)
                                                                {
                                                                    IQuarorioImportCompareResult subResult = subTask.QuarorioImportCompareResults[0];

                                                                    if (subResult.ImportForbidden || (subResult.ImportPossible && subResult.OverwritePossible) || subResult.Renamed)
                                                                    {
                                                                        addCompareResult = true;
                                                                        // Children are collected first and added after the
                                                                        // medium's own row, so they appear below their
                                                                        // parent.
                                                                        innerTasks.Add(new RowTagObject(subResult, subTask));
                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }

                                                    if (addCompareResult)
                                                    {
                                                        // The medium's row is added only when the medium
                                                        // itself, or one of its children, qualified.
                                                        AddRowToGrid(new RowTagObject(detailResult, task), 20, false);

                                                        _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;

                                                        if (addPossible)
                                                        {
                                                            CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                        }

                                                        if (innerTasks != null && innerTasks.Count > 0)
                                                        {
                                                            foreach (RowTagObject tag in innerTasks)
                                                            {
                                                                AddRowToGrid(tag, 40, false);

                                                                _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;

                                                                if (addPossible)
                                                                {
                                                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A medium with nothing to report is not shown and
                                                        // is excluded from the import, even though the
                                                        // workflow may be selected.
                                                        foreach (IQuarorioImportCompareResult compareRes in task.QuarorioImportCompareResults)
                                                        {
                                                            // The medium is excluded by clearing DoImport on all
                                                            // of its comparison results.
                                                            compareRes.DoImport = false;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other related task type gets one row at
                                                    // padding 20 if its first result qualifies.
                                                    if (task.QuarorioImportCompareResults != null && task.QuarorioImportCompareResults.Count > 0)
                                                    {
                                                        if (detailResult.ImportForbidden || (detailResult.ImportPossible && detailResult.OverwritePossible) || detailResult.Renamed)
                                                        {
                                                            AddRowToGrid(new RowTagObject(detailResult, task), 20, false);
                                                            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                                            if (addPossible)
                                                            {
                                                                CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case ImportDataType.Hotfolder:
                        {
                            bool addPossible = false;
                            // Same rules as Workflow, one level deeper. Hotfolder, then workflow
                            // (20), then related item (40), then the medium's related items (60).
                            bool checkRelatedItems = CheckRelatedItemsImportForbidden(_exportImportTask);

                            // The hotfolder's row is added at padding 0 with an editable box.
                            AddRowToGrid(new RowTagObject(compareResult, null), 0, true);

                            if (!compareResult.ImportPossible)
                            {
                                DisableCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                            }
                            else
                            {
                                if (checkRelatedItems)
                                {
                                    _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                }

                                // Same pre-selection rule as for workflows: nothing overwrites at
                                // any related depth, and nothing is forbidden.
                                if (!compareResult.OverwritePossible && CheckRelatedItemsOverwrite(_exportImportTask) == false && !checkRelatedItems)
                                {
                                    addPossible = true;
                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                    compareResult.DoImport = true;
                                }

                                // Related tasks of the hotfolder are keyed by its DataTypeID.
                                if (_exportImportTask.RelatedExportImportTasks.Count > 0 &&
                                    _exportImportTask.RelatedExportImportTasks.ContainsKey(compareResult.DataTypeID))
                                {
                                    List<IExportImportTask> tasks = _exportImportTask.RelatedExportImportTasks[compareResult.DataTypeID];

                                    if (tasks != null && tasks.Count > 0)
                                    {
                                        foreach (IExportImportTask task in tasks)
                                        {
                                            // Unlike the workflow branch, this assumes every
                                            // related task has at least one comparison result.
                                            IQuarorioImportCompareResult detailResult = task.QuarorioImportCompareResults[0];

                                            // Becomes true when this related item, or anything
                                            // below it, qualifies.
                                            bool addCompareResult = false;
                                            List<RowTagObject> innerTasks = new List<RowTagObject>();
                                            // This maps a medium's DataTypeID to its rows at
                                            // padding 60. They are emitted directly after that
                                            // medium's row at padding 40.
                                            Dictionary<Guid, List<RowTagObject>> innerTasksDict = new Dictionary<Guid, List<RowTagObject>>();

                                            if (detailResult.ImportForbidden || (detailResult.ImportPossible && detailResult.OverwritePossible) || detailResult.Renamed)
                                            {
                                                addCompareResult = true;
                                            }

                                            // Second level: the related item's own related tasks,
                                            // keyed by its DataTypeID.
                                            if (task.RelatedExportImportTasks.Count > 0 && task.RelatedExportImportTasks.ContainsKey(detailResult.DataTypeID))
                                            {
                                                List<IExportImportTask> relatedTasks = task.RelatedExportImportTasks[detailResult.DataTypeID];

                                                if (relatedTasks.Count > 0)
                                                {
                                                    foreach (IExportImportTask subTask in relatedTasks)
                                                    {
                                                        if (subTask.QuarorioImportCompareResults != null && subTask.QuarorioImportCompareResults.Count > 0)
                                                        {
                                                            IQuarorioImportCompareResult subResult = subTask.QuarorioImportCompareResults[0];

                                                            // Standards and spot colours at this level
                                                            // contribute their qualifying details at padding 40.
                                                            if (subTask is IExportImportSpot || subTask is IExportImportStandard)
                                                            {
                                                                foreach (IQuarorioImportCompareResult compResult in subResult.DetailsDifferences)
                                                                {
                                                                    if (compResult.ImportForbidden || (compResult.ImportPossible && compResult.OverwritePossible) || compResult.Renamed)
                                                                    {
                                                                        addCompareResult = true;
                                                                        innerTasks.Add(new RowTagObject(compResult, subTask));
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A medium at this level can bring its own related
                                                                // items, which are shown at padding 60.
                                                                if (subTask is IExportImportMedia)
                                                                {
                                                                    bool addInner = false;
                                                                    List<RowTagObject> tasksInner = new List<RowTagObject>();

                                                                    if (subResult.ImportForbidden || (subResult.ImportPossible && subResult.OverwritePossible) || subResult.Renamed)
                                                                    {
                                                                        addInner = true;
                                                                    }
                                                                    if (subTask.RelatedExportImportTasks.Count > 0)
                                                                    {
                                                                        // The medium's related tasks are keyed by the
                                                                        // medium's DataTypeID.
                                                                        List<IExportImportTask> relatedSubTask = subTask.RelatedExportImportTasks[subResult.DataTypeID];

                                                                        if (relatedSubTask != null && relatedSubTask.Count > 0)
                                                                        {
                                                                            foreach (IExportImportTask subTask2 in relatedSubTask)
                                                                            {
                                                                                if (subTask2.QuarorioImportCompareResults != null && subTask2.QuarorioImportCompareResults.Count > 0)
                                                                                {
                                                                                    IQuarorioImportCompareResult subResult2 = subTask2.QuarorioImportCompareResults[0];

                                                                                    if (subResult2.ImportForbidden || (subResult2.ImportPossible && subResult2.OverwritePossible) || subResult2.Renamed)
                                                                                    {
                                                                                        addInner = true;
                                                                                        tasksInner.Add(new RowTagObject(subResult2, subTask2));
                                                                                    }
                                                                                }

                                                                            }
                                                                        }
                                                                    }

                                                                    if (addInner)
                                                                    {
                                                                        addCompareResult = true;
                                                                        // The medium goes into innerTasks, and its children
                                                                        // go into innerTasksDict under its DataTypeID.
                                                                        innerTasks.Add(new RowTagObject(subResult, subTask));
                                                                        if (tasksInner.Count > 0)
                                                                        {
                                                                            innerTasksDict.Add(subResult.DataTypeID, tasksInner);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // A hotfolder's medium with nothing to report is not
                                                                        // listed and is excluded from the import.
                                                                        foreach (IQuarorioImportCompareResult compRes in subTask.QuarorioImportCompareResults)
                                                                        {
                                                                            compRes.DoImport = false;
                                                                        }
                                                                    }
                                                                }

                                                                else
                                                                {
                                                                    // Any other type at this level gets one row at
                                                                    // padding 40 if its first result qualifies.
                                                                    if (subResult.ImportForbidden || (subResult.ImportPossible && subResult.OverwritePossible) || subResult.Renamed)
                                                                    {
                                                                        addCompareResult = true;
                                                                        innerTasks.Add(new RowTagObject(subResult, subTask));
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (addCompareResult)
                                            {
                                                // Rows come in this order: this item at 20, then
                                                // each inner row at 40, with each medium followed
                                                // directly by its own rows at 60.
                                                AddRowToGrid(new RowTagObject(detailResult, task), 20, false);
                                                _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                                if (addPossible)
                                                {
                                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                }

                                                if (innerTasks != null && innerTasks.Count > 0)
                                                {
                                                    foreach (RowTagObject tag in innerTasks)
                                                    {
                                                        AddRowToGrid(tag, 40, false);
                                                        _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                                        if (addPossible)
                                                        {
                                                            CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                        }

                                                        // Looks up a medium's children by its DataTypeID.
                                                        // Example: a hotfolder with one related item whose
                                                        // medium has one overwriting related item gives four
                                                        // rows, at padding 0, 20, 40 and 60.
                                                        if (innerTasksDict.ContainsKey(tag.CompareResult.DataTypeID))
                                                        {
                                                            foreach (RowTagObject tObject in innerTasksDict[tag.CompareResult.DataTypeID])
                                                            {
                                                                AddRowToGrid(tObject, 60, false);
                                                                _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = true;
                                                                if (addPossible)
                                                                {
                                                                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }

                    case ImportDataType.FilterTemplate:
                        {
                            AddResultItem(compareResult, _exportImportTask);
                            break;
                        }
                    case ImportDataType.ChannelMappingRule:
                        {
                            AddResultItem(compareResult, _exportImportTask);
                            break;
                        }
                    case ImportDataType.SmartHotfolderRule:
                        {
                            AddResultItem(compareResult, _exportImportTask);
                            break;
                        }
                    case ImportDataType.Strip:
                        {
                            // The strip gets a normal top-level row first, and the code below may
                            // disable its view button.
                            AddResultItem(compareResult, _exportImportTask);

                            // This is a direct cast, so it throws if the task is not a strip task,
                            // and the null check below only applies to a null reference.
                            IExportImportStrip exportImportStrip = (IExportImportStrip)_exportImportTask;
                            if (exportImportStrip != null)
                            {
                                StripCacheItem stripCache = exportImportStrip.StripCache;
                                if (stripCache != null)
                                {
                                    // Parses the strip XML from the cache into edit parameters,
                                    // whose file names are checked below.
                                    ParamsStrip paramsStrip = _cpSystem.SystemPools.StripPool.GetEditParamsStrip(stripCache.Xml);
                                    // For a one-bit strip, viewing is disabled when any of its
                                    // file names is not a recognised one-bit channel.
                                    if (StripDefinitions.IsOneBitStrip(paramsStrip.ImportParams.AllFilePathNames))
                                    {
                                        if (paramsStrip.ImportParams.AllFilePathNames.Any(x => !StripDefinitions.Is1BitStripChannel(x)))
                                        {
                                            // Cell 2 is the View Item button of the strip row just
                                            // added.
                                            DisableViewItemButtonCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[2]);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }
                // This runs after every top-level result, so the OK state always reflects the
                // pre-selections made so far.
                EnableDisableImportButton();
            }
        }

        /// <summary>
        /// Adds a top-level row with an editable check box. It is disabled when the item can be
        /// neither imported nor activated, or when import is forbidden. It is pre-ticked and marked
        /// for import when nothing would be overwritten.
        /// </summary>
        private void AddResultItem(IQuarorioImportCompareResult compareResult, IExportImportTask exportImportTask)
        {
            // Padding 0 and an editable box. The tag carries the task so the view button can read
            // the item from it.
            AddRowToGrid(new RowTagObject(compareResult, exportImportTask), 0, true);

            // Unlike the media row, a forbidden import also disables the box here.
            if ((!compareResult.ImportPossible && !compareResult.ActivatePossible) || compareResult.ImportForbidden)
            {
                DisableCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);
            }
            else
            {
                // Items that would overwrite are left unticked, so the user has to choose them.
                if (!compareResult.OverwritePossible)
                {
                    CheckCheckBoxCell(_dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3]);

                    compareResult.DoImport = true;
                }
            }
        }

        /// <summary>
        /// This method will check if the related items will have the import forbidden message.
        /// </summary>
        /// <param name="exportImportTask"></param>
        /// <returns></returns>
        private static bool CheckRelatedItemsImportForbidden(IExportImportTask exportImportTask)
        {
            // A depth-first search over all related tasks. It stops at the first forbidden result
            // or detail.
            bool isForbidden = false;

            // A task with no related tasks returns false.
            if (exportImportTask.RelatedExportImportTasks.Count > 0)
            {
                foreach (List<IExportImportTask> tasks in exportImportTask.RelatedExportImportTasks.Values)
                {
                    foreach (IExportImportTask task in tasks)
                    {
                        // Every comparison result of a related task is checked, not only the
                        // first.
                        foreach (IQuarorioImportCompareResult taskCompareResult in task.QuarorioImportCompareResults)
                        {
                            if (taskCompareResult.DetailsDifferences != null && taskCompareResult.DetailsDifferences.Count > 0)
                            {
                                // Details are checked before the result itself.
                                foreach (IQuarorioImportCompareResult detail in taskCompareResult.DetailsDifferences)
                                {
                                    if (detail.ImportForbidden)
                                    {
                                        isForbidden = true;
                                        break;
                                    }
                                }
                            }
                            if (isForbidden)
                            {
                                break;
                            }
                            if (taskCompareResult.ImportForbidden)
                            {
                                isForbidden = true;
                                break;
                            }
                        }
                        // Recurses into the related task's own related tasks. Example: when a
                        // detail of a medium under a workflow is forbidden, the search returns
                        // true from the second level.
                        if (!isForbidden)
                        {
                            //Check if the related items has subItems with import forbidden message.
                            isForbidden = CheckRelatedItemsImportForbidden(task);
                        }
                        if (isForbidden)
                        {
                            break;
                        }
                    }
                    if (isForbidden)
                    {
                        break;
                    }
                }
            }

            return isForbidden;
        }

        /// <summary>
        /// This method will check if the related items will have the overwrite message.
        /// </summary>
        /// <param name="exportImportTask"></param>
        /// <returns></returns>
        private static bool CheckRelatedItemsOverwrite(IExportImportTask exportImportTask)
        {
            // Same search as CheckRelatedItemsImportForbidden, but it looks for OverwritePossible
            // instead.
            bool isOverwrite = false;

            if (exportImportTask.RelatedExportImportTasks.Count > 0)
            {
                foreach (List<IExportImportTask> tasks in exportImportTask.RelatedExportImportTasks.Values)
                {
                    foreach (IExportImportTask task in tasks)
                    {
                        foreach (IQuarorioImportCompareResult taskCompareResult in task.QuarorioImportCompareResults)
                        {
                            if (taskCompareResult.DetailsDifferences != null && taskCompareResult.DetailsDifferences.Count > 0)
                            {
                                foreach (IQuarorioImportCompareResult detail in taskCompareResult.DetailsDifferences)
                                {
                                    if (detail.OverwritePossible)
                                    {
                                        isOverwrite = true;
                                        break;
                                    }
                                }
                            }
                            if (isOverwrite)
                            {
                                break;
                            }
                            if (taskCompareResult.OverwritePossible)
                            {
                                isOverwrite = true;
                                break;
                            }
                        }
                        // The recursion covers any depth, so an overwrite several levels down
                        // stops the top-level workflow or hotfolder from being pre-selected.
                        if (!isOverwrite)
                        {
                            //Check if the related items has subItems with overwrite messge.
                            isOverwrite = CheckRelatedItemsOverwrite(task);
                        }
                        if (isOverwrite)
                        {
                            break;
                        }
                    }
                    if (isOverwrite)
                    {
                        break;
                    }
                }
            }

            return isOverwrite;
        }

        /// <summary>
        /// readonlyCheckbox is inverted on purpose. true makes the check box editable, which
        /// top-level rows use; false makes it read-only, which child rows use.
        /// </summary>
        private void AddRowToGrid(RowTagObject rowTag, int leftPadding, bool readonlyCheckbox)
        {
            // Adds an empty row, and the cells are then filled through the last row index.
            _dataGridViewItems.Rows.Add();
            // The left padding indents the name to show how deep the item is nested.
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[0].Style.Padding = new Padding(leftPadding, 0, 0, 0);
            // Cell 0 shows "Name.Version" when a version is known, otherwise just the name.
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[0].Value =
               string.IsNullOrEmpty(rowTag.CompareResult.ImportDataTypeVersion) ? rowTag.CompareResult.ImportDataTypeName
               : string.Format("{0}.{1}", rowTag.CompareResult.ImportDataTypeName, rowTag.CompareResult.ImportDataTypeVersion);
            // The name and message cells are read-only, so only the check box can be edited.
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[0].ReadOnly = true;
            // Cell 1 holds the comparison message for this item.
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[1].Value = rowTag.CompareResult.ImportMessage;
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[1].ReadOnly = true;
            // The button caption is the column header text, so it follows the localized resources.
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[2].Value = ViewItemButton.HeaderText;
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Cells[3].ReadOnly = !readonlyCheckbox;
            // The tag is read back by the click and dirty-state handlers to find the result and
            // task for this row.
            _dataGridViewItems.Rows[_dataGridViewItems.Rows.Count - 1].Tag = rowTag;
        }

        /// <summary>
        /// Text wider than its column is painted here with wrapping, and the row is made tall
        /// enough for it. Header cells (row -1) keep the default painting.
        /// </summary>
        private void _dataGridViewItems_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Cells with no value get the default painting.
            if (e.Value == null)
            {
                return;
            }

            // Measures the whole text as a single line in the grid's font.
            SizeF sizeF = e.Graphics.MeasureString(e.Value.ToString(), _dataGridViewItems.Font);

            // Only body cells whose single-line text is wider than their column are painted here.
            if (sizeF.Width > _dataGridViewItems.Columns[e.ColumnIndex].Width && e.RowIndex > -1)
            {
                using (Brush borderColorBrush = new SolidBrush(_dataGridViewItems.GridColor))
                using (Brush backgroundColorBrush = new SolidBrush(e.CellStyle.BackColor))
                using (Pen borderColorPen = new Pen(borderColorBrush))
                {
                    // The background is painted first, then the bottom and right grid lines,
                    // because handling the event skips the default border painting.
                    e.Graphics.FillRectangle(backgroundColorBrush, e.CellBounds);
                    e.Graphics.DrawLine(borderColorPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                    e.Graphics.DrawLine(borderColorPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);

                    // Drawing into the cell bounds lets the text wrap at the cell width.
                    e.Graphics.DrawString(e.Value.ToString(), _dataGridViewItems.Font, Brushes.Black, e.CellBounds, StringFormat.GenericDefault);

                    // Height is the number of lines the text needs times the line height. For
                    // example, text 300 px wide in a 120 px column with 15 px lines gives
                    // ceil(2.5)=3 lines, so 45 px.
                    _dataGridViewItems.Rows[e.RowIndex].Height = (int)(sizeF.Height * Math.Ceiling(sizeF.Width / _dataGridViewItems.Columns[e.ColumnIndex].Width));
                    // Handled stops the grid from painting the cell again over this text.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Only the custom disable-button cell can be disabled. Other cell types are left
        /// unchanged.
        /// </summary>
        private static void DisableViewItemButtonCell(DataGridViewCell dataGridViewCell)
        {
            // The as cast gives null for other cell types, which are then left alone.
            QuarorioDataGridViewDisableButtonCell cell = dataGridViewCell as QuarorioDataGridViewDisableButtonCell;

            if (cell != null)
            {
                // Enabled false greys the button, and the click handler then returns early for it.
                cell.Enabled = false;
                cell.ReadOnly = true;
            }
        }

        private static void DisableCheckBoxCell(DataGridViewCell dataGridViewCell)
        {
            QuarorioDataGridViewDisableCheckBoxCell cell = dataGridViewCell as QuarorioDataGridViewDisableCheckBoxCell;

            if (cell != null)
            {
                // The box is disabled and read-only, so it can be neither clicked nor ticked from
                // the grid.
                cell.Enabled = false;
                cell.ReadOnly = true;
            }
        }

        private static void CheckCheckBoxCell(DataGridViewCell dataGridViewCell)
        {
            // Works on any check box cell, including the custom disable type.
            DataGridViewCheckBoxCell cell = dataGridViewCell as DataGridViewCheckBoxCell;

            if (cell != null)
            {
                // Only the displayed value changes. The caller sets DoImport on the result where
                // it is needed.
                cell.Value = true;
            }
        }

        /// <summary>
        /// OK is enabled when any top-level result, or any of its details, is marked DoImport.
        /// Otherwise Cancel becomes the Enter key target. Focus goes to the log box so that Enter
        /// is not taken by the grid.
        /// </summary>
        private void EnableDisableImportButton()
        {
            // Stays false when the task or its result list is null or empty.
            bool enableImportButton = false;

            if (_exportImportTask != null && _exportImportTask.QuarorioImportCompareResults != null && _exportImportTask.QuarorioImportCompareResults.Count > 0)
            {
                // Only top-level results are scanned. Related tasks are not.
                foreach (IQuarorioImportCompareResult compareResult in _exportImportTask.QuarorioImportCompareResults)
                {
                    // Example: a standard with three details, one of them ticked, enables OK. With
                    // none ticked, the standard's own DoImport is not consulted.
                    if (compareResult.DetailsDifferences != null && compareResult.DetailsDifferences.Count > 0)
                    {
                        // A result that has details counts only through its details. Its own
                        // DoImport is checked only when it has no details, or when one of them is
                        // already marked.
                        if (!compareResult.DetailsDifferences.Exists(res => res.DoImport))
                        {
                            continue;
                        }

                        enableImportButton = true;
                        break;
                    }

                    // Results without details count through their own DoImport.
                    if (compareResult.DoImport)
                    {
                        enableImportButton = true;
                        break;
                    }
                }
            }

            // The button follows the selection. It is re-evaluated after each top-level result
            // while loading and after each grid edit.
            _buttonOK.Enabled = enableImportButton;

            if (_buttonOK.Enabled)
            {
                // Enter then presses OK.
                AcceptButton = _buttonOK;
            }
            else
            {
                // With nothing selected, Enter presses Cancel.
                AcceptButton = _buttonCancel;
            }

            _richTextBoxImportInfo.Focus();
        }

        private void _dataGridViewItems_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Stays null for clicks outside the button column.
                IQuarorioImportCompareResult compareResult = null;

                // Header clicks have index -1 and are ignored.
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    switch (e.ColumnIndex)
                    {
                        case 2:
                            {
                                // Column 2 is the "View Item" button. It opens a read-only
                                // comparison between the installed item and the item from the
                                // package.
                                QuarorioDataGridViewDisableButtonCell cell = (QuarorioDataGridViewDisableButtonCell)_dataGridViewItems.Rows[e.RowIndex].Cells[e.ColumnIndex];
                                // Every row carries the RowTagObject set in AddRowToGrid.
                                RowTagObject rowTag = (RowTagObject)_dataGridViewItems.Rows[e.RowIndex].Tag;
                                compareResult = rowTag.CompareResult;

                                // A disabled view button, such as the one on a strip with
                                // unrecognised channels, opens nothing.
                                if (cell.Enabled == false || compareResult == null)
                                {
                                    return;
                                }

                                // The data type of the row's own result picks the viewer, so child
                                // rows open the view for their own type.
                                switch (compareResult.ImportDataType)
                                {
                                    case ImportDataType.Media:
                                        {
                                            IExportImportMedia exportImportMedia = null;

                                            // When the row belongs to the top-level task, that
                                            // task supplies the data. Otherwise the row's own
                                            // related task does.
                                            if (_exportImportTask is IExportImportMedia)
                                            {
                                                // A top-level media task supplies the media for
                                                // every media row in the grid.
                                                exportImportMedia = (IExportImportMedia)_exportImportTask;
                                            }
                                            else
                                            {
                                                exportImportMedia = (IExportImportMedia)rowTag.ExportImportTask;
                                            }

                                            // The installed paper type is looked up by the package
                                            // media's ID.
                                            PaperTypeClass dbPaperType = _cpSystem.SystemPools.PaperPool.GetPaperType(exportImportMedia.Media.ID);

                                            // A read-only view comparing the installed media with
                                            // the package media. It is disposed after it closes.
                                            using (Media.QuarorioMediaImportViewDialog viewDialog = new Media.QuarorioMediaImportViewDialog(_cpSystem, dbPaperType, exportImportMedia))
                                            {
                                                viewDialog.ShowDialog();
                                            }

                                            break;
                                        }


                                    case ImportDataType.MediaSize:
                                        {
                                            PaperSizeSettings dbPaperSizeSettings = null;
                                            PaperSizeSettings fromFilePaperSizeSettings = null;

                                            if (_exportImportTask is IExportImportMedia)
                                            {
                                                // For a top-level media import, the size is looked
                                                // up in the package's media by the result's
                                                // DataTypeID. The installed size is then fetched by
                                                // that size's ID.
                                                dbPaperSizeSettings = _cpSystem.SystemPools.PaperPool.GetDbPaperSizeById(((IExportImportMedia)_exportImportTask).Media.Sizes[compareResult.DataTypeID].ID);
                                                // The package size and the installed size share the
                                                // same ID.
                                                fromFilePaperSizeSettings = ((IExportImportMedia)_exportImportTask).Media.Sizes[compareResult.DataTypeID];
                                            }
                                            else
                                            {
                                                // For a related size, the result's DataTypeID is
                                                // used as the installed size's ID.
                                                dbPaperSizeSettings = _cpSystem.SystemPools.PaperPool.GetDbPaperSizeById(compareResult.DataTypeID);
                                                fromFilePaperSizeSettings = ((IExportImportMediaSizes)rowTag.ExportImportTask).MediaSize;
                                            }

                                            using (MediaSize.QuarorioMediaSizeImportViewDialog viewDialog = new MediaSize.QuarorioMediaSizeImportViewDialog(_cpSystem.SystemPools.Units, dbPaperSizeSettings,
                                                                        fromFilePaperSizeSettings, _cpSystem.ProductInfo.ProductIcon))
                                            {
                                                viewDialog.ShowDialog();
                                            }

                                            break;
                                        }

                                    case ImportDataType.ProofStandard:
                                    case ImportDataType.ProofStandardDetail:
                                        {
                                            Standard.Standard dbStandard = null;
                                            StandardDetail dbStandardDetail = null;

                                            List<Standard.Standard> standards = null;

                                            // Standards come from the top-level task or from the
                                            // row's related task.
                                            if (_exportImportTask is IExportImportStandard)
                                            {
                                                standards = ((IExportImportStandard)_exportImportTask).Standards;
                                            }
                                            else
                                            {
                                                standards = ((IExportImportStandard)rowTag.ExportImportTask).Standards;
                                            }

                                            // The first standard in the task's list that contains
                                            // a detail with the result's DataTypeID is used.
                                            // dbStandard and dbStandardDetail are therefore taken
                                            // from the task's list. If no standard matches, both
                                            // stay null.
                                            foreach (Standard.Standard std in standards)
                                            {
                                                dbStandardDetail = std.GetDetail(compareResult.DataTypeID);

                                                if (dbStandardDetail != null)
                                                {
                                                    dbStandard = std;
                                                    break;
                                                }
                                            }

                                            // The controller builds the comparison view for the
                                            // standard and detail found above.
                                            using (StandardDialogController standardDialogController = _controller.StandardDialog.CompareStandardForImport(dbStandard, dbStandardDetail))
                                            using (QUARORIOStandardSettingsDialog standardDialog = new QUARORIOStandardSettingsDialog())
                                            {
                                                standardDialog.Init(standardDialogController);

                                                standardDialog.ShowDialog();
                                            }
                                            break;
                                        }
                                    case ImportDataType.SpotColor:
                                    case ImportDataType.SpotColorDetail:
                                        {
                                            SpotColor dbSpotColor = null;
                                            SpotColorDetail dbSpotColorDetail = null;

                                            List<SpotColor> spotColors = null;

                                            // Spot colours are taken from the same source as
                                            // standards: the top-level task or the row's task.
                                            if (_exportImportTask is IExportImportSpot)
                                            {
                                                spotColors = ((IExportImportSpot)_exportImportTask).SpotColors;
                                            }
                                            else
                                            {
                                                spotColors = ((IExportImportSpot)rowTag.ExportImportTask).SpotColors;
                                            }

                                            // The first spot colour that contains the detail is
                                            // used.
                                            foreach (SpotColor spotColor in spotColors)
                                            {
                                                dbSpotColorDetail = spotColor.GetDetail(compareResult.DataTypeID);

                                                if (dbSpotColorDetail != null)
                                                {
                                                    dbSpotColor = spotColor;
                                                    break;
                                                }
                                            }

                                            {
                                                // This finds the installed spot colour. If the
                                                // installed colour lacks this detail, the installed
                                                // side is shown as empty.
                                                SpotColor AddSC = _cpSystem.SystemPools.SpotColorPool.GetSpotColor(dbSpotColor.ID);
                                                SpotColorDetail AddSCD = null;

                                                if (AddSC != null)
                                                {
                                                    AddSCD = AddSC.GetDetail(dbSpotColorDetail.ID);
                                                }

                                                if (AddSCD == null)
                                                {
                                                    AddSC = null;
                                                }

                                                Guid scDetailId = Guid.Empty;
                                                Guid importScDetailId = Guid.Empty;

                                                if (AddSCD != null)
                                                {
                                                    scDetailId = AddSCD.ID;
                                                }

                                                if (dbSpotColorDetail != null)
                                                {
                                                    importScDetailId = dbSpotColorDetail.ID;
                                                }

                                                // The view dialog is not opened when the package
                                                // detail cannot be found.
                                                if (dbSpotColor == null || dbSpotColorDetail == null)
                                                {
                                                    break;
                                                }
                                                // The installed colour and detail ID come first, the
                                                // package colour and detail ID second, in read-only
                                                // mode and with the spot colour file path from the
                                                // settings.
                                                SpotColorDialogController spotColorDialogController = new SpotColorDialogController(_controller,
                                                        AddSC, scDetailId, dbSpotColor, importScDetailId, DialogAccessLevel.ReadOnly, false, false, Settings.Default.Default_SpotColors_Files_Path);

                                                using (SpotColorDialog spotColorDialog = new SpotColorDialog())
                                                {
                                                    spotColorDialog.Init(spotColorDialogController);

                                                    spotColorDialog.ShowDialog();
                                                }
                                            }

                                            break;
                                        }
                                    case ImportDataType.CaliContainer:
                                        {
                                            CaliContainer cc = null;

                                            // The container comes from the top-level task or from
                                            // the row's related task.
                                            if (_exportImportTask is IExportImportCaliSets)
                                            {
                                                cc = ((IExportImportCaliSets)_exportImportTask).CaliContainer;
                                            }
                                            else
                                            {
                                                cc = ((IExportImportCaliSets)rowTag.ExportImportTask).CaliContainer;
                                            }

                                            ShowCaliContainerImportDialog(cc);

                                            break;
                                        }

                                    case ImportDataType.Workflow:
                                        {
                                            IWorkflow wf = null;
                                            IWorkflow dbWf = null;
                                            List<IExportImportTask> exportImportTasksList = null;
                                            Dictionary<Guid, List<IExportImportTask>> dict = null;
                                            XmlDocument xmlDoc;

                                            // For a top-level workflow import, the package
                                            // workflow is found by ID among all the workflows in
                                            // the task.
                                            if (_exportImportTask is IExportImportWorkflow)
                                            {
                                                wf = ((IExportImportWorkflow)_exportImportTask).Workflows.Find(wf2 => compareResult.DataTypeID == wf2.ID);
                                                // Looks up the installed workflow with the same ID.
                                                dbWf = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(compareResult.DataTypeID);
                                                dict = _exportImportTask.RelatedExportImportTasks;
                                                xmlDoc = _exportImportTask.ResourceXml;
                                            }
                                            else
                                            {
                                                // A related workflow task holds a single workflow.
                                                wf = ((IExportImportWorkflow)rowTag.ExportImportTask).Workflow;
                                                dbWf = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(compareResult.DataTypeID);
                                                dict = rowTag.ExportImportTask.RelatedExportImportTasks;
                                                xmlDoc = rowTag.ExportImportTask.ResourceXml;
                                            }

                                            // The workflow's own related tasks, if there are any,
                                            // are passed to the view.
                                            if (dict != null && dict.ContainsKey(compareResult.DataTypeID))
                                            {
                                                exportImportTasksList = dict[compareResult.DataTypeID];
                                            }

                                            // A clone is passed, so the view dialog cannot change
                                            // the workflow that will be imported.
                                            IWorkflow wfClone = (IWorkflow)((ICloneable)wf).Clone();

                                            using (WorkflowImportViewDialog viewDialog = new WorkflowImportViewDialog(dbWf, wfClone, _cpSystem, compareResult, exportImportTasksList, xmlDoc))
                                            {
                                                viewDialog.ShowDialog();
                                            }
                                            break;
                                        }

                                    case ImportDataType.Pattern:
                                        {
                                            Pattern comparePattern = null;

                                            // The pattern comes from the top-level task or from
                                            // the row's related task.
                                            if (_exportImportTask is IExportImportPattern)
                                            {
                                                comparePattern = ((IExportImportPattern)_exportImportTask).Pattern;
                                            }
                                            else
                                            {
                                                comparePattern =
                                                    ((IExportImportPattern)rowTag.ExportImportTask).Pattern;
                                            }

                                            // Looks up the installed pattern by the package
                                            // pattern's ID.
                                            Pattern dbPattern = _cpSystem.SystemPools.PatternPool.GetPattern(comparePattern.ID);

                                            using (QuarorioPatternImportViewDialog patternImportViewDialog =
                                                    new QuarorioPatternImportViewDialog(_cpSystem))
                                            {
                                                patternImportViewDialog.Init(dbPattern, comparePattern, compareResult);
                                                patternImportViewDialog.ShowDialog();
                                            }
                                            break;
                                        }
                                    

                                    case ImportDataType.NestingTemplate:
                                        {
                                            // Looks up the installed template by the result's
                                            // DataTypeID.
                                            Nesting.INestingTemplate dbNestTemplate = _cpSystem.SystemPools.NestingTemplatePool.GetNestingTemplate(compareResult.DataTypeID);
                                            Nesting.INestingTemplate nestTemplate = null;

                                            if (_exportImportTask is IExportImportNesting)
                                            {
                                                nestTemplate = ((IExportImportNesting)_exportImportTask).Nesting;
                                            }
                                            else
                                            {
                                                nestTemplate = ((IExportImportNesting)rowTag.ExportImportTask).Nesting;
                                            }

                                            using (NestingTemplateImportViewDialog viewDialog = new NestingTemplateImportViewDialog(dbNestTemplate, nestTemplate, compareResult))
                                            {
                                                viewDialog.ShowDialog();
                                            }
                                            break;
                                        }
                                    case ImportDataType.Hotfolder:
                                        {
                                            IExportImportHotfolder exportImportHotfolder;
                                            // The hotfolder task comes from the top level or from
                                            // the row.
                                            if (_exportImportTask is IExportImportHotfolder)
                                            {
                                                exportImportHotfolder = (IExportImportHotfolder)_exportImportTask;
                                            }
                                            else
                                            {
                                                exportImportHotfolder = (IExportImportHotfolder)rowTag.ExportImportTask;
                                            }

                                            IHotfolder dbHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(compareResult.DataTypeID);

                                            // If there is no installed hotfolder with the
                                            // package's ID, the one matched under
                                            // ExistingDataTypeID is shown instead.
                                            if (dbHotfolder == null)
                                            {
                                                dbHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder(compareResult.ExistingDataTypeID);
                                            }

                                            // The hotfolder is always taken from the top-level
                                            // task here, even for a row from a related task.
                                            IHotfolder fromFile = ((IExportImportHotfolder)_exportImportTask).Hotfolders.Find(hf => hf.ID == compareResult.DataTypeID);

                                            // Collects the workflows related to the package
                                            // hotfolder, so the view can show them.
                                            List<IWorkflow> detailWorkflows = new List<IWorkflow>();
                                            
                                            if (_exportImportTask.RelatedExportImportTasks != null && _exportImportTask.RelatedExportImportTasks.Count > 0)
                                            {
                                                foreach (IExportImportTask task in _exportImportTask.RelatedExportImportTasks[fromFile.ID])
                                                {
                                                    if (task is IExportImportWorkflow)
                                                    {
                                                        detailWorkflows.Add(((IExportImportWorkflow)task).Workflow);
                                                    }
                                                }
                                            }
                                            if (fromFile == null)
                                            {
                                                break;
                                            }

                                            using (HotfolderImportViewDialog viewDialog = new HotfolderImportViewDialog(dbHotfolder, fromFile, detailWorkflows, _cpSystem,
                                                compareResult))
                                            {
                                                viewDialog.ShowDialog();
                                            }
                                            break;
                                        }

                                    case ImportDataType.FilterTemplate:
                                    {
                                            // The installed template is looked up by name, not by
                                            // ID.
                                            IFilterTemplate dbFilterTemplate = _cpSystem.SystemPools.FilterTemplatePool.GetFilterTemplate(compareResult.ImportDataTypeName);
                                            IFilterTemplate filterTemplate = null;

                                            if (compareResult == null)
                                            {
                                                break;
                                            }

                                            // The package template is taken from the top-level
                                            // task, not from the row's task.
                                            filterTemplate = ((IExportImportFilterTemplate)_exportImportTask).FilterTemplate;

                                            using (FiltersInputSettingsImportViewDialog viewDialog = new FiltersInputSettingsImportViewDialog(dbFilterTemplate, filterTemplate, compareResult))
                                            {
                                                viewDialog.ShowDialog();
                                            }

                                            break;
                                        }
                                    case ImportDataType.ChannelMappingRule:
                                        {
                                            if (rowTag == null)
                                            {
                                                break;
                                            }

                                            ChannelMappingRuleEntity mappingRuleFIle;
                                            ChannelMappingRuleEntity mappingRuleEntity = null;
                                            string channelMappingRulesXml = string.Empty;

                                            // The package rule is found by ID in the top-level
                                            // task or in the row's related task.
                                            if (_exportImportTask is IExportImportMappingRule)
                                            {
                                                mappingRuleFIle = ((IExportImportMappingRule)_exportImportTask).ChannelMappingRules.Find(cmr => cmr.ID == compareResult.DataTypeID);
                                            }
                                            else
                                            {
                                                mappingRuleFIle = ((IExportImportMappingRule)rowTag.ExportImportTask).ChannelMappingRules.Find(cmr => cmr.ID == compareResult.DataTypeID);
                                            }

                                            IDbCommon dbCommonMappingRule = _cpSystem.SystemDB.DBCommon;
                                            // Reads the installed rule set as XML by ID. If that
                                            // fails, the installed side stays null and the view
                                            // shows only the package rule.
                                            if (dbCommonMappingRule.GetSingleChannelMapingRuleSet(compareResult.DataTypeID, ref channelMappingRulesXml))
                                            {
                                                mappingRuleEntity = new ChannelMappingRuleEntity();
                                                mappingRuleEntity.SetXml(channelMappingRulesXml);
                                            }

                                            using (ChannelMappingImportViewDialog viewDialog = new ChannelMappingImportViewDialog(_cpSystem, mappingRuleEntity, mappingRuleFIle, compareResult))
                                            {
                                                // Centred on the screen rather than over this form.
                                                viewDialog.StartPosition = FormStartPosition.CenterScreen;
                                                viewDialog.ShowDialog();
                                            }

                                            break;
                                        }
                                    case ImportDataType.SmartHotfolderRule:
                                        {
                                            if (rowTag == null)
                                            {
                                                break;
                                            }

                                            SmartHotfolderRuleEntity hotfolderRuleFile;
                                            SmartHotfolderRuleEntity hotfolderRuleEntity = null;
                                            string hotfolderRulesXml = string.Empty;

                                            if (_exportImportTask is IExportImportMappingRule)
                                            {
                                                hotfolderRuleFile = ((IExportImportSmartHotfolderRule)_exportImportTask).SmartHotfolderRules.Find(cmr => cmr.ID == compareResult.DataTypeID);
                                            }
                                            else
                                            {
                                                hotfolderRuleFile = ((IExportImportSmartHotfolderRule)rowTag.ExportImportTask).SmartHotfolderRules.Find(cmr => cmr.ID == compareResult.DataTypeID);
                                            }

                                            IDbCommon dbCommonHotfolderRule = _cpSystem.SystemDB.DBCommon;
                                            // The installed rule is looked up the same way as
                                            // channel mapping rules: by ID, through the database.
                                            if (dbCommonHotfolderRule.GetSingleSmartHotfolderRuleSet(compareResult.DataTypeID, ref hotfolderRulesXml))
                                            {
                                                hotfolderRuleEntity = new SmartHotfolderRuleEntity();
                                                hotfolderRuleEntity.SetXml(hotfolderRulesXml);
                                            }

                                            using (SmartHotfolderImportViewDialog viewDialog = new SmartHotfolderImportViewDialog(_cpSystem, hotfolderRuleEntity, hotfolderRuleFile, compareResult))
                                            {
                                                viewDialog.StartPosition = FormStartPosition.CenterScreen;
                                                viewDialog.ShowDialog();
                                            }

                                            break;
                                        }
                                    case ImportDataType.Strip:
                                    {
                                        // A strip row from a related task reads the strip from
                                        // that task.
                                        var exportImportTask = (_exportImportTask is IExportImportStrip) ? (IExportImportStrip)_exportImportTask : (IExportImportStrip)rowTag.ExportImportTask;
                                        if (exportImportTask == null)
                                        {
                                            break;
                                        }

                                        ParamsStrip fromFileParamsStrip = null;
                                        ParamsStrip dbParamsStrip = null;

                                        var importXmlFromFile = exportImportTask.StripCache;
                                        // The installed strip is looked up by name and measurement
                                        // device. If none exists, the view shows only the package
                                        // side.
                                        var dbStripCache = _cpSystem.SystemPools.StripPool.GetStripByName(exportImportTask.StripCache.Name, exportImportTask.StripCache.MeasDevID);
                                        if (importXmlFromFile == null)
                                        {
                                            break;
                                        }

                                        // Parses the package XML into edit parameters. A null
                                        // result stops here.
                                        fromFileParamsStrip = _cpSystem.SystemPools.StripPool.GetEditParamsStrip(importXmlFromFile.Xml);

                                        if (fromFileParamsStrip == null)
                                        {
                                            break;
                                        }

                                        // Installed parameters are built only if an installed
                                        // strip was found. Otherwise they stay null.
                                        if (dbStripCache != null)
                                        {
                                            dbParamsStrip = _cpSystem.SystemPools.StripPool.GetEditParamsStrip(dbStripCache.Xml);
                                        }

                                        // The installed strip is passed first and the package
                                        // strip second, together with the system services the view
                                        // needs.
                                        using (QuarorioControlStripsImportViewDialog controlStripViewDialog = new QuarorioControlStripsImportViewDialog(dbParamsStrip, fromFileParamsStrip, 
                                            _cpSystem.Interop, _cpSystem.SystemDefaults, _cpSystem.SystemPools.MeasurementDevicePool, _cpSystem.SystemPools.StripPool, _cpSystem.ProductInfo))
                                        {
                                            controlStripViewDialog.ShowDialog();
                                        }
                                        break;
                                    }
                                }
                                
                                
                                // Button clicks end here without committing an edit.
                                return;
                            }
                        // Column 3 is the check box. A click commits the edit at once, so
                        // CurrentCellDirtyStateChanged fires and DoImport follows the check box
                        // without waiting for the cell to lose focus.
                        case 3:
                            {
                                break;
                            }
                        default:
                            {
                                return;
                            }
                    }

                    // Commits the check box click, so the dirty-state handler reads the new value.
                    _dataGridViewItems.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }

        /// <summary>
        /// The installed container is passed to the dialog only if its activation was requested.
        /// Otherwise the dialog shows the imported container alone. Returns true only when the
        /// dialog closes with OK.
        /// </summary>
        public bool ShowCaliContainerImportDialog(CaliContainer importedCaliContainer)
        {
            // A read-only calibration container controller is created for the view.
            ICaliContainerDialog caliContainerDialog = _controller.CreateCaliContainerDialogController(DialogAccessLevel.ReadOnly, false);
            // Looks up the installed container with the same ID as the imported one.
            CaliContainer _caliContainer = _cpSystem.SystemPools.CaliContainers.Get(importedCaliContainer.ID);

            if (_caliContainer != null && _caliContainer.ActivationStatus != CPTypes.ActivationStatus.NotRequested)
            {
                caliContainerDialog.Container = _caliContainer;
            }

            using (QuarorioNewCaliContainerDialog caliDialog = new QuarorioNewCaliContainerDialog())
            {
                // The controller is initialized before the dialog receives it.
                caliContainerDialog.Init(false);
                caliDialog.Init(caliContainerDialog, importedCaliContainer, false);
                caliDialog.StartPosition = FormStartPosition.CenterScreen;
                if (caliDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each delegate matches the signature of the handler that posts itself again through
        /// BeginInvoke.
        /// </summary>
        private delegate void AddMessageDelegate(string msg, QuarorioExportImportMessageType messageType);

        private delegate void ErrorOccuredCall(object sender, QuarorioExportImportErrorOcuredEventArgs e);

        private delegate void ExportImportEngineDecisionRequiredDelegate(object sender, EventArgs e);

        private delegate void ExportImportEngineJobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e);

        private delegate void ExportImportEngine_JobChangedCall(object sender, QuarorioExportImportJobChangedEventArgs e);

        private delegate void ExportImportEngine_ProgressChangedDelegate(object sender, QuarorioExportImportProgressChangedEventArgs e);

        /// <summary>
        /// The row Tag. It holds the comparison result shown in the row, and the task it came from,
        /// which is null for rows of the top-level task's own results.
        /// </summary>
        private class RowTagObject
        {
            /// <summary>
            /// Both fields are set once in the constructor, so a row's link to its data cannot
            /// change.
            /// </summary>
            private readonly IQuarorioImportCompareResult _compareResult;
            /// <summary>
            /// The media, workflow and hotfolder top rows pass null here, while AddResultItem
            /// passes the top-level task itself.
            /// </summary>
            private readonly IExportImportTask _exportImportTask;

            public RowTagObject(IQuarorioImportCompareResult compareResult, IExportImportTask exportImportTask)
            {
                _compareResult = compareResult;
                _exportImportTask = exportImportTask;

            }

            public IQuarorioImportCompareResult CompareResult => _compareResult;

            public IExportImportTask ExportImportTask => _exportImportTask;
        }

        private void _dataGridViewItems_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Fires when the current cell becomes dirty, including after the CommitEdit in the
                // click handler.
                if (_dataGridViewItems.CurrentCell.RowIndex >=0 && _dataGridViewItems.CurrentCell.ColumnIndex >= 0)
                {
                    // The row's tag leads back to the result whose DoImport is set.
                    RowTagObject rowTag = (RowTagObject)(_dataGridViewItems.Rows[_dataGridViewItems.CurrentCell.RowIndex].Tag);
                    IQuarorioImportCompareResult compareResult = rowTag.CompareResult;

                    if (compareResult != null)
                    {
                        // Only the custom check box cells change the selection. Other cells go
                        // straight to the button refresh.
                        QuarorioDataGridViewDisableCheckBoxCell cell = _dataGridViewItems.CurrentCell as QuarorioDataGridViewDisableCheckBoxCell;
                        if (cell != null)
                        {
                            // EditedFormattedValue is read because the new check state is not
                            // committed yet when this event fires.
                            compareResult.DoImport = (bool)cell.EditedFormattedValue;

                            // A media parent drives every other row. Each following row that can
                            // be imported takes the parent's choice.
                            if (compareResult.ImportDataType == ImportDataType.Media && _dataGridViewItems.RowCount > 1)
                            {
                                // Starts at row 1 because a media import's parent row is row 0.
                                // Example: unticking the media in row 0 unticks rows 1 to 4
                                // wherever their import is possible.
                                for (int i = 1; i < _dataGridViewItems.RowCount; i++)
                                {
                                    RowTagObject innerRowTag = (RowTagObject)(_dataGridViewItems.Rows[i].Tag);
                                    IQuarorioImportCompareResult innerCompareResult = innerRowTag.CompareResult;
                                    // Rows that cannot be imported keep their current state.
                                    if (innerCompareResult.ImportPossible)
                                    {
                                        QuarorioDataGridViewDisableCheckBoxCell innerCell = _dataGridViewItems.Rows[i].Cells[3] as QuarorioDataGridViewDisableCheckBoxCell;
                                        // Setting Value works on read-only cells, because ReadOnly
                                        // only blocks user edits.
                                        innerCell.Value = (bool)cell.EditedFormattedValue;
                                        innerCompareResult.DoImport = (bool)cell.EditedFormattedValue;
                                    }
                                }
                            }
                            else if (compareResult.ImportDataType == ImportDataType.Workflow || compareResult.ImportDataType == ImportDataType.Hotfolder)
                            {
                                // A workflow or hotfolder drives only the rows below it, up to the
                                // next row of the same type, which is the next parent.
                                for (int i = _dataGridViewItems.CurrentCell.RowIndex + 1; i < _dataGridViewItems.RowCount; i++)
                                {
                                    RowTagObject innerRowTag = (RowTagObject)(_dataGridViewItems.Rows[i].Tag);
                                    IQuarorioImportCompareResult innerCompareResult = innerRowTag.CompareResult;

                                    //Stop at the next parent item
                                    if (innerCompareResult.ImportDataType == compareResult.ImportDataType)
                                    {
                                        break;
                                    }

                                    // Same rule as for media: only importable rows follow the
                                    // parent.
                                    if (innerCompareResult.ImportPossible)
                                    {
                                        QuarorioDataGridViewDisableCheckBoxCell innerCell = _dataGridViewItems.Rows[i].Cells[3] as QuarorioDataGridViewDisableCheckBoxCell;
                                        innerCell.Value = (bool)cell.EditedFormattedValue;
                                        innerCompareResult.DoImport = (bool)cell.EditedFormattedValue;
                                    }

                                }
                            }
                        }
                    }
                }

                // This runs even when the current cell is not a check box, so the OK state is
                // refreshed after any edit.
                EnableDisableImportButton();
            }
            catch (Exception excp)
            {
                excp.LogException();
            }
        }
        #endregion

        #region Keyboard Events

        /// <summary>
        /// Escape is handled at command-key level, before the focused control sees it, so it works
        /// while the grid or the log box has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the dialog directly, whatever the task's state. The key is still
            // passed on to the base class.
            if (keyData == (Keys.Escape))
            {
                this.Close();
            }
            
            // The base call lets the key go on through normal key processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers must come off the shared engine. Otherwise it would keep this disposed
                // form alive and call into it for later jobs.
                _cpSystem.ExportImportEngine.JobFinished -=
                    new EventHandler<QuarorioExportImportJobFinishedEventArgs>(ExportImportEngine_JobFinished);
                _cpSystem.ExportImportEngine.JobChanged -=
                    new EventHandler<QuarorioExportImportJobChangedEventArgs>(ExportImportEngine_JobChanged);
                _cpSystem.ExportImportEngine.ErrorOcured -=
                    new EventHandler<QuarorioExportImportErrorOcuredEventArgs>(ExportImportEngine_ErrorOcured);
                _cpSystem.ExportImportEngine.ProgressChanged -=
                    new EventHandler<QuarorioExportImportProgressChangedEventArgs>(ExportImportEngine_ProgressChanged);
                _cpSystem.ExportImportEngine.DecisionRequired -=
                    new EventHandler<EventArgs>(ExportImportEngine_DecisionRequired);
                // These two handlers were added with method-group syntax. Removal works the same
                // way, because delegates with the same target and method compare equal, which also
                // holds for the handlers above.
                _cpSystem.ExportImportEngine.FolderPathsFixNedded -= ExportImportEngine_FolderPathsFixNedded;
                _cpSystem.ExportImportEngine.ExportImportInterrupted -= ExportImportEngine_ExportImportInterrupted;

                // components owns the resize timer, so disposing it also ends the animation.
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The column order here gives the cell indexes 0 to 3 used throughout the
        /// file. The Cancel button carries DialogResult.Cancel and is the form's CancelButton, and
        /// OK starts as the AcceptButton. ControlBox is false, so the title bar has no close box.
        /// The timer ticks every 10 ms, and the Load handler starts the work.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioExportImportProgressDialog));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._buttonOK = new System.Windows.Forms.Button();
            this._timerResize = new System.Windows.Forms.Timer(this.components);
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._dataGridViewItems = new System.Windows.Forms.DataGridView();
            this.Item = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ViewItemButton = new QuarorioDataGridViewDisableButtonColumn();
            this.ImportOverwriteCheckBox = new QuarorioDataGridViewDisableCheckBoxColumn();
            this._richTextBoxImportInfo = new System.Windows.Forms.RichTextBox();
            this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._backgroundWorkerSaveInColorProof = new System.ComponentModel.BackgroundWorker();
            this.quarorioDataGridViewDisableButtonColumn1 = new QuarorioDataGridViewDisableButtonColumn();
            this.quarorioDataGridViewDisableCheckBoxColumn1 = new QuarorioDataGridViewDisableCheckBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewItems)).BeginInit();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.Image = Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _timerResize
            // 
            this._timerResize.Interval = 10;
            this._timerResize.Tick += new System.EventHandler(this._timerResize_Tick);
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            // 
            // _dataGridViewItems
            // 
            this._dataGridViewItems.AllowUserToAddRows = false;
            this._dataGridViewItems.AllowUserToDeleteRows = false;
            this._dataGridViewItems.AllowUserToResizeRows = false;
            resources.ApplyResources(this._dataGridViewItems, "_dataGridViewItems");
            this._dataGridViewItems.BackgroundColor = System.Drawing.Color.White;
            this._dataGridViewItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridViewItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Item,
            this.Message,
            this.ViewItemButton,
            this.ImportOverwriteCheckBox});
            this._dataGridViewItems.MultiSelect = false;
            this._dataGridViewItems.Name = "_dataGridViewItems";
            this._dataGridViewItems.RowHeadersVisible = false;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this._dataGridViewItems.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this._dataGridViewItems.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this._dataGridViewItems.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this._dataGridViewItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dataGridViewItems.ShowCellErrors = false;
            this._dataGridViewItems.ShowCellToolTips = false;
            this._dataGridViewItems.ShowEditingIcon = false;
            this._dataGridViewItems.ShowRowErrors = false;
            this._dataGridViewItems.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridViewItems_CellContentClick);
            this._dataGridViewItems.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._dataGridViewItems_CellPainting);
            this._dataGridViewItems.CurrentCellDirtyStateChanged += new System.EventHandler(this._dataGridViewItems_CurrentCellDirtyStateChanged);
            // 
            // Item
            // 
            resources.ApplyResources(this.Item, "Item");
            this.Item.Name = "Item";
            this.Item.ReadOnly = true;
            this.Item.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Message
            // 
            this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Message, "Message");
            this.Message.Name = "Message";
            this.Message.ReadOnly = true;
            this.Message.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ViewItemButton
            // 
            resources.ApplyResources(this.ViewItemButton, "ViewItemButton");
            this.ViewItemButton.Name = "ViewItemButton";
            this.ViewItemButton.ReadOnly = true;
            this.ViewItemButton.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ViewItemButton.Text = "View Item";
            // 
            // ImportOverwriteCheckBox
            // 
            resources.ApplyResources(this.ImportOverwriteCheckBox, "ImportOverwriteCheckBox");
            this.ImportOverwriteCheckBox.Name = "ImportOverwriteCheckBox";
            this.ImportOverwriteCheckBox.ReadOnly = true;
            this.ImportOverwriteCheckBox.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // _richTextBoxImportInfo
            // 
            resources.ApplyResources(this._richTextBoxImportInfo, "_richTextBoxImportInfo");
            this._richTextBoxImportInfo.AutoWordSelection = true;
            this._richTextBoxImportInfo.BackColor = System.Drawing.Color.White;
            this._richTextBoxImportInfo.Name = "_richTextBoxImportInfo";
            this._richTextBoxImportInfo.ReadOnly = true;
            // 
            // _backgroundWorker
            // 
            this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
            // 
            // _buttonCancel
            // 
            resources.ApplyResources(this._buttonCancel, "_buttonCancel");
            this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonCancel.Image = Resources.False_Enabled;
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // _backgroundWorkerSaveInColorProof
            // 
            this._backgroundWorkerSaveInColorProof.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorkerSaveInColorProof_DoWork);
            // 
            // quarorioDataGridViewDisableButtonColumn1
            // 
            resources.ApplyResources(this.quarorioDataGridViewDisableButtonColumn1, "quarorioDataGridViewDisableButtonColumn1");
            this.quarorioDataGridViewDisableButtonColumn1.Name = "quarorioDataGridViewDisableButtonColumn1";
            this.quarorioDataGridViewDisableButtonColumn1.ReadOnly = true;
            this.quarorioDataGridViewDisableButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.quarorioDataGridViewDisableButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.quarorioDataGridViewDisableButtonColumn1.Text = "View Item";
            // 
            // quarorioDataGridViewDisableCheckBoxColumn1
            // 
            resources.ApplyResources(this.quarorioDataGridViewDisableCheckBoxColumn1, "quarorioDataGridViewDisableCheckBoxColumn1");
            this.quarorioDataGridViewDisableCheckBoxColumn1.Name = "quarorioDataGridViewDisableCheckBoxColumn1";
            this.quarorioDataGridViewDisableCheckBoxColumn1.ReadOnly = true;
            this.quarorioDataGridViewDisableCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.quarorioDataGridViewDisableCheckBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.ReadOnly = true;
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // QuarorioExportImportProgressDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this._buttonCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._richTextBoxImportInfo);
            this.Controls.Add(this._dataGridViewItems);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._buttonOK);
            this.MaximizeBox = false;
            this.Name = "QuarorioExportImportProgressDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.QuarorioExportImportProgressDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewItems)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
