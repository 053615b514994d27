/*
 * Runs a batch of import tasks one after another on a background worker, shows their messages and
 * combined progress, and, once OK is pressed, saves every task on a second worker. Import hands
 * each task to the system's export/import engine, then blocks on an AutoResetEvent. The engine's
 * JobFinished event, marshalled to the UI thread, marks the compare results to import or activate
 * and calls FinishTask to release that wait. _currentTask filters engine events so only the
 * running task is reported, and _progresFix places its progress inside the overall bar. A failed
 * job or save sets a sticky error flag, which turns OK into an Abort that only cleans temporary
 * resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CP.Dialogs;
using QUARORIO.Shared.Tools.ExportImportTool;
using System.Collections.Generic;

namespace QUARORIO.CP.ExportImportGUI.General
{
    public partial class ExportImportMultiselectProgresDialog : Form        
    {
        #region Fields
        
        /// <summary>
        /// Replaced by the constructor's list. Import processes tasks in this order, and its Count
        /// sets each task's share of the progress bar.
        /// </summary>
        List<IExportImportTask> _exportImportTasks = new List<IExportImportTask>();
        
        QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Sticky: set by FinishTask for a failed job or by the save worker, and never cleared. It
        /// decides Abort versus OK when the dialog closes.
        /// </summary>
        private bool _errorOccurred;
        #endregion

        #region Nested types

        /// <summary>
        /// Signatures used with BeginInvoke, so each handler can re-post itself to the UI thread
        /// when it is raised from another thread.
        /// </summary>
        private delegate void ExportImportEngineJobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e);
        private delegate void ExportImportEngine_JobChangedCall(object sender, QuarorioExportImportJobChangedEventArgs e);
        private delegate void ExportImportEngine_ProgressChangedDelegate(object sender, QuarorioExportImportProgressChangedEventArgs e);
        private delegate void ErrorOccuredCall(object sender, QuarorioExportImportErrorOcuredEventArgs e);
        private delegate void AddMessageDelegate(string msg, bool errorText);

        #endregion

        /// <summary>
        /// Task that Import is currently waiting on. JobFinished, ErrorOcured and JobChanged ignore
        /// events for any other task. It keeps the last task after Import ends.
        /// </summary>
        private IExportImportTask _currentTask;
        /// <summary>
        /// Percent of the bar already covered by earlier tasks, computed as index * 100 / count.
        /// For example, the third of four tasks starts at 50.
        /// </summary>
        private int _progresFix;
        /// <summary>
        /// Starts unset. Each Set releases one WaitOne in Import and then resets automatically, so
        /// tasks run strictly one at a time.
        /// </summary>
        private AutoResetEvent _backgroundWorkerSaveInColorProofResetEvent = new AutoResetEvent(false);

        //#####################################################################
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cpSystem">System that provides the export/import engine</param>
        /// <param name="exportImportTasks">Tasks to be imported</param>
        public ExportImportMultiselectProgresDialog(QUARORIO.CPTypes.System.ICPSystem cpSystem, List<IExportImportTask> exportImportTasks)
        {
            // Designer setup must run first, because the lines below touch the buttons.
            InitializeComponent();
            // The engine is cast to IExportImportEngineWf below. Removing each handler before
            // adding it keeps this dialog subscribed only once to each event.
            _cpSystem = cpSystem;
            _exportImportTasks = exportImportTasks;
            _buttonCancel.Enabled = true;
            // OK stays disabled until SetDoImport selects something to import or activate.
            _buttonOK.Enabled = false;
            MaximizeBox = false;
            MinimizeBox = false;

            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).JobFinished -= ExportImportEngine_JobFinished;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).JobFinished += ExportImportEngine_JobFinished;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).JobChanged -= ExportImportEngine_JobChanged;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).JobChanged += ExportImportEngine_JobChanged;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).ProgressChanged -= ExportImportEngine_ProgressChanged;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).ProgressChanged += ExportImportEngine_ProgressChanged;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).ErrorOcured -= ExportImportEngine_ErrorOcured;
            ((IExportImportEngineWf)_cpSystem.ExportImportEngine).ErrorOcured += ExportImportEngine_ErrorOcured;
        }

        #region Event handler

        //#####################################################################
        private void ExportImportEngine_JobFinished(object sender, QuarorioExportImportJobFinishedEventArgs e)
        {
            // Engine events may arrive on a worker thread. The handler re-posts itself through
            // BeginInvoke and returns, so the body runs on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new ExportImportEngineJobFinished(ExportImportEngine_JobFinished), new object[] { sender, e });
                return;
            }
            try
            {
                // Reference comparison. Finish events from any task other than the awaited one are
                // dropped, so they never release Import's wait.
                if (_currentTask == sender)
                {
                    // On success the compare results are marked before FinishTask lets Import move
                    // on to the next task.
                    if (e.ErrorType == QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError)
                    {
                        AddMessage(e.Message, false);
                        SetDoImport();
                        FinishTask(false);
                    }
                    else
                    {
                        AddMessage(string.Format(Localized.Resources.Properties.Resources.MenuActionHandler_JobImportExportError, e.Message), true);
                        // Records the failure but still releases Import, so the remaining tasks
                        // are imported.
                        FinishTask(true);
                    }
                    _richTextBoxImportInfo.ScrollToCaret();
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        //#####################################################################
        private void ExportImportEngine_ErrorOcured(object sender, QuarorioExportImportErrorOcuredEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ErrorOccuredCall(ExportImportEngine_ErrorOcured), new object[] { sender, e });
                return;
            }
            try
            {
                // Unlike JobFinished, this only reports the error and shows the error image. It
                // neither sets _errorOccurred nor calls FinishTask, which leaves releasing Import
                // to JobFinished.
                if (sender is IExportImportTask && _currentTask == sender)
                {
                    AddMessage(string.Format(Localized.Resources.Properties.Resources.MenuActionHandler_JobImportExportError, e.Message), true);          
                    SetBtnOkImage(true);
                }
                _richTextBoxImportInfo.ScrollToCaret();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        //#####################################################################
        private void ExportImportEngine_JobChanged(object sender, QuarorioExportImportJobChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ExportImportEngine_JobChangedCall(ExportImportEngine_JobChanged), new object[] { sender, e });
                return;
            }
            try
            {
                // Matches on the task carried in the event arguments, not on the sender. During
                // the save pass _currentTask still holds the last imported task, so only that
                // task's messages appear.
                if (_currentTask == e.ExportImportTask)
                {
                    AddMessage(e.Message, false);
                    _richTextBoxImportInfo.ScrollToCaret();
                    // Zero or negative progress leaves the bar unchanged, while the message is
                    // still shown.
                    if (e.Progress > 0)
                    {
                        // Scales this task's 0-100 into its 1/count share and adds the earlier
                        // tasks' offset, using integer division. With 3 tasks the last one has
                        // offset 66, and 100/3 = 33, which gives 99.
                        int actualProgress = e.Progress / _exportImportTasks.Count + _progresFix;
                        // Integer rounding can stop one short at 99, as in the 3-task example, so
                        // 99 is shown as 100.
                        if (actualProgress == 99)
                        {
                            actualProgress = 100;
                        }
                        _progressBar.Value = actualProgress;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        //#####################################################################
        private void ExportImportEngine_ProgressChanged(object sender, QuarorioExportImportProgressChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ExportImportEngine_ProgressChangedDelegate(ExportImportEngine_ProgressChanged), new object[] { sender, e });
                return;
            }
            try
            {
                // Same scaling as in JobChanged, but not filtered by task, and the value is also
                // written into the window title.
                int actualProgress = e.Progress / _exportImportTasks.Count + _progresFix;
                if (actualProgress == 99)
                {
                    actualProgress = 100;
                }
                Text = string.Format(Localized.Resources.Properties.Resources.ShortPercentThroughTaskFormat, Localized.Resources.Properties.Resources.QuarorioExportImportProgressBar_ExportImportProgress, actualProgress);
                _progressBar.Value = actualProgress;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
        #endregion

        //#####################################################################
        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Temporary resources are cleaned before closing. A throw here is logged and does
                // not stop the close.
                foreach (IExportImportTask exportImportTask in _exportImportTasks)
                {
                    exportImportTask.CleanTempResources();
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            // The dialog closes first, and the engine cancellation and resource deletion below
            // then run within this same click.
            DialogResult = DialogResult.Cancel;
            Close();
            try
            {
                foreach (IExportImportTask exportImportTask in _exportImportTasks)
                {
                    ((IExportImportEngineWf)_cpSystem.ExportImportEngine).Cancel(exportImportTask);

                    // Job resources are deleted only for tasks that finished deserializing and
                    // implement IExportImportJob.
                    if (exportImportTask.IsDeserializationFinished && exportImportTask is IExportImportJob)
                    {
                        ((IExportImportJob)exportImportTask).DeleteAllJobResources();
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void ExportImportMultiselectProgresDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Work begins as soon as the dialog loads. RunWorkerAsync throws if the worker is
                // already busy, and that is only logged.
                _backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            // OK has no effect until every task has been imported and compared.
            if (_backgroundWorker.IsBusy)
            {
                return;
            }
            // Cancel is disabled on both paths below, so from here the dialog leaves only with
            // Abort or through the save worker's result.
            _buttonCancel.Enabled = false;
            // With a recorded error nothing is saved: temporary resources are cleaned and the
            // dialog closes with Abort.
            if (_errorOccurred)
            {
                try
                {
                    foreach (IExportImportTask exportImportTask in _exportImportTasks)
                    {
                        exportImportTask.CleanTempResources();
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }
            try
            {
                // Disabling OK first stops a second click from calling RunWorkerAsync on the busy
                // save worker.
                _buttonOK.Enabled = false;
                _backgroundWorkerSaveInColorProof.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        
        #region Ok Handle

        private void _backgroundWorkerSaveInColorProof_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Tasks are saved one after another. A failure in one is logged and flagged, and
                // the loop carries on with the next task.
                foreach (IExportImportTask exportImportTask in _exportImportTasks)
                {
                    // The task's own events are routed to the same handlers during the save, so
                    // its messages and progress show in the dialog. The finally block removes them
                    // even when the save throws.
                    exportImportTask.JobChanged += ExportImportEngine_JobChanged;
                    exportImportTask.ProgressChanged += ExportImportEngine_ProgressChanged;
                    try
                    {
                        exportImportTask.DeserializeSaveInColorProof(true);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                        _errorOccurred = true;
                    }
                    finally
                    {
                        exportImportTask.JobChanged -= ExportImportEngine_JobChanged;
                        exportImportTask.ProgressChanged -= ExportImportEngine_ProgressChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                _errorOccurred = true;
            }
            finally
            {
                // Signals the shared AutoResetEvent whether or not the saves succeeded. With no
                // WaitOne pending, the event stays set until the next wait.
                _backgroundWorkerSaveInColorProofResetEvent.Set();
            }
        }

        private void _backgroundWorkerSaveInColorProof_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork catches and logs its own exceptions and records them, so a failed save closes with Abort.
            DialogResult = _errorOccurred ? DialogResult.Abort : DialogResult.OK;
            Close();
        }        

        #endregion

        /// <summary>
        /// Marks what is to be imported or activated on _currentTask's compare results and lists
        /// their messages. Any selection enables OK.
        /// </summary>
        private void SetDoImport()
        {
            // Always true, so each |= below can only turn OK on.
            bool enableOkbtn = true;
            // Both related-task checks walk the whole related tree. The forbidden result is
            // computed once here, while the overwrite check runs again for each result that
            // reaches that condition.
            bool allRelatedItemsImportForbidden = CheckRelatedItemsImportForbidden(_currentTask);
            string importMessageType = string.Empty;
            foreach (IQuarorioImportCompareResult quarorioImportCompareResult in _currentTask.QuarorioImportCompareResults)
            {
                if (quarorioImportCompareResult.ImportPossible || quarorioImportCompareResult.ActivatePossible)
                {
                    // For a result that is not overwritable, with related tasks neither
                    // overwritable nor forbidden, DoImport is set, even when only ActivatePossible
                    // holds. An overwritable result gets DoImport; otherwise ActivatePossible gets
                    // DoActivate. For example, ImportPossible with a related overwrite and no
                    // ActivatePossible selects nothing.
                    if (!quarorioImportCompareResult.OverwritePossible && !CheckRelatedItemsOverwrite(_currentTask) && !allRelatedItemsImportForbidden)
                    {
                        quarorioImportCompareResult.DoImport = true;
                        _buttonOK.Enabled |= enableOkbtn;
                    }
                    else if (quarorioImportCompareResult.OverwritePossible)
                    {
                        quarorioImportCompareResult.DoImport = true;
                        _buttonOK.Enabled |= enableOkbtn;
                    }
                    else if (quarorioImportCompareResult.ActivatePossible)
                    {
                        quarorioImportCompareResult.DoActivate = true;
                        _buttonOK.Enabled |= enableOkbtn;
                    }
                    
                }
                // The top-level message is kept only when the result has no detail differences.
                // The inner loop clears it as soon as one detail exists.
                importMessageType = string.Format("{0} - {1}", quarorioImportCompareResult.ImportDataTypeName, quarorioImportCompareResult.ImportMessage);

                foreach (IQuarorioImportCompareResult detailsDifference in quarorioImportCompareResult.DetailsDifferences)
                {
                    importMessageType = string.Empty;
                    // For details, ImportPossible always leads to DoImport whatever
                    // OverwritePossible says. ActivatePossible is used only otherwise.
                    if (detailsDifference.ImportPossible && detailsDifference.OverwritePossible)
                    {
                        detailsDifference.DoImport = true;
                        _buttonOK.Enabled |= enableOkbtn;
                    }
                    else if (detailsDifference.ImportPossible && !detailsDifference.OverwritePossible)
                    {
                        detailsDifference.DoImport = true;
                        _buttonOK.Enabled |= enableOkbtn;
                    }
                    else if (detailsDifference.ActivatePossible)
                    {
                        detailsDifference.DoActivate = true;
                        _buttonOK.Enabled |= enableOkbtn;
                    }
                    // Every detail is listed in red as type.version - message, whether or not it
                    // was selected.
                    AddMessage(string.Format("{0}.{1} - {2}", detailsDifference.ImportDataTypeName, detailsDifference.ImportDataTypeVersion, detailsDifference.ImportMessage), true);
                }
                if (!string.IsNullOrEmpty(importMessageType))
                {
                    // The top-level message is also written as red text.
                    AddMessage(importMessageType, true);
                }
            }
        }

        /// <summary>
        /// Depth-first search over all related tasks, recursing into their own related tasks. It
        /// returns true as soon as any compare result or detail difference is ImportForbidden, and
        /// false when there are no related tasks.
        /// </summary>
        private static bool CheckRelatedItemsImportForbidden(IExportImportTask exportImportTask)
        {
            bool res = false;
            if (exportImportTask.RelatedExportImportTasks.Count > 0)
            {
                foreach (List<IExportImportTask> relatedExportImportTask in exportImportTask.RelatedExportImportTasks.Values)
                {
                    foreach (IExportImportTask exportImportTask1 in relatedExportImportTask)
                    {
                        foreach (IQuarorioImportCompareResult quarorioImportCompareResult in exportImportTask1.QuarorioImportCompareResults)
                        {
                            if (quarorioImportCompareResult.DetailsDifferences != null && quarorioImportCompareResult.DetailsDifferences.Count > 0)
                            {
                                foreach (IQuarorioImportCompareResult detailsDifference in quarorioImportCompareResult.DetailsDifferences)
                                {
                                    if (detailsDifference.ImportForbidden)
                                    {
                                        res = true;
                                        break;
                                    }
                                }
                            }
                            // The break above only leaves the detail loop. These checks carry the
                            // hit out through each enclosing loop.
                            if (res)
                            {
                                break;
                            }
                            if (quarorioImportCompareResult.ImportForbidden)
                            {
                                res = true;
                                break;
                            }
                        }
                        if (!res)
                        {
                            // Recurses only when this task's own results found nothing.
                            res = CheckRelatedItemsImportForbidden(exportImportTask1);
                        }
                        if (res)
                        {
                            break;
                        }
                    }
                    if (res)
                    {
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Same walk as CheckRelatedItemsImportForbidden, but it looks for OverwritePossible
        /// instead.
        /// </summary>
        private static bool CheckRelatedItemsOverwrite(IExportImportTask exportImportTask)
        {
            bool res = false;
            if (exportImportTask.RelatedExportImportTasks.Count > 0)
            {
                foreach (List<IExportImportTask> relatedExportImportTask in exportImportTask.RelatedExportImportTasks.Values)
                {
                    foreach (IExportImportTask exportImportTask1 in relatedExportImportTask)
                    {
                        foreach (IQuarorioImportCompareResult quarorioImportCompareResult in exportImportTask1.QuarorioImportCompareResults)
                        {
                            if (quarorioImportCompareResult.DetailsDifferences != null && quarorioImportCompareResult.DetailsDifferences.Count > 0)
                            {
                                foreach (IQuarorioImportCompareResult detailsDifference in quarorioImportCompareResult.DetailsDifferences)
                                {
                                    if (detailsDifference.OverwritePossible)
                                    {
                                        res = true;
                                        break;
                                    }
                                }
                            }
                            if (res)
                            {
                                break;
                            }
                            if (quarorioImportCompareResult.OverwritePossible)
                            {
                                res = true;
                                break;
                            }
                        }
                        if (!res)
                        {
                            res = CheckRelatedItemsOverwrite(exportImportTask1);
                        }
                        if (res)
                        {
                            break;
                        }
                    }
                    if (res)
                    {
                        break;
                    }
                }
            }
            return res;
        }

        private void FinishTask(bool errorOccurred)
        {
            // The OR keeps any earlier failure, so one failed task makes the whole dialog end with
            // Abort. The button image then shows the combined state.
            _errorOccurred |= errorOccurred;
            SetBtnOkImage(_errorOccurred);
            // Releases the WaitOne in Import so the next task can start.
            _backgroundWorkerSaveInColorProofResetEvent.Set();
        }

        private void SetBtnOkImage(bool errorOccurred)
        {
            if (errorOccurred)
            {
                _buttonOK.Image = global::QUARORIO.CP.Properties.Resources.delete_16;                
            }
            else
            {
                _buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            }
        }

        /// <summary>
        /// May be called off the UI thread, so it re-posts itself like the event handlers.
        /// </summary>
        private void AddMessage(string msg, bool errorText)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new AddMessageDelegate(AddMessage), new object[] { msg, errorText });
                return;
            }
            // Red is set as the selection colour before appending and reset to black afterwards,
            // so only this text is coloured.
            if (errorText)
            {
                _richTextBoxImportInfo.SelectionColor = Color.Red;
            }
            // Prefixed with the Name of the current task's FileName. For example, the message Done
            // for a.zip becomes a.zip : Done.
            msg = string.Format("{0} : {1}", _currentTask.FileName.Name, msg);
            // Skips text already present anywhere in the box. This also drops a message contained
            // within a longer earlier line.
            if (!_richTextBoxImportInfo.Text.Contains(msg))
            {
                _richTextBoxImportInfo.AppendText(msg);
                _richTextBoxImportInfo.AppendText("\n");
            }
            if (errorText)
            {
                _richTextBoxImportInfo.SelectionColor = Color.Black;
            }
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs the whole sequential import. An exception ends the loop early and is only
                // logged, and OK stays disabled unless a task had already enabled it.
                Import();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void Import()
        {
            // Reset so the first task starts at 0 percent.
            _progresFix = 0;
            int count = 0;

            //Check if zip file is encrypted        
            foreach (IExportImportTask exportImportTask in _exportImportTasks)
            {
                // Encrypted archives prompt for a password before the engine receives the task.
                if (ZipHelper.IsZipFileCrypted(exportImportTask.FileName))
                {
                    //Enter password
                    QuarorioImportPwdDialog.AskForPassword(this, _cpSystem.ProductInfo.ProductIcon, exportImportTask);
                }

                // The offset uses the index before it is incremented, so tasks 0, 1 and 2 of 3
                // start at 0, 33 and 66.
                _progresFix = (count++ * 100) / _exportImportTasks.Count;
                // Set before the engine call, so the first events for this task pass the
                // _currentTask filter.
                this._currentTask = exportImportTask;
                ((IExportImportEngineWf)this._cpSystem.ExportImportEngine).Import(this._currentTask);
                // Blocks this worker thread until FinishTask or another Set signals, so only one
                // task runs at a time.
                _backgroundWorkerSaveInColorProofResetEvent.WaitOne();
            }          
        }
    }



}
