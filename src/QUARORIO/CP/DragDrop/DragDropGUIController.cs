using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BasicTools.DragDrop;

using QUARORIO.Controls.WorkflowView;
using QUARORIO.Controls.WorkflowView.Control;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.DragDrop
{
    /// <summary>
    /// Contains the gui transformation what depends on a DragDrop 
    /// </summary>
    public class DragDropGUIController
    {
        #region Members

        QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        const string PRINT_DRAG_HISTORY_JOB_COMMAND_ID = "Image.Print";

        #endregion Members

        #region Constructors

        public DragDropGUIController()
        {
        }

        /// <param name="cpSystem">The CP system needed so that it's functions can be called
        /// from the DragDroppData </param>
        public DragDropGUIController(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Opens the 'open dialog' when there were PDFs or PS-es droped on the application
        /// </summary>
        /// <param name="droppedFiles">List of files representing PDFs and PSs that were
        /// dropped on the application</param>
        public void OpenImageDialog(List<FileInfo> droppedFiles, Guid printerID, Guid standardID)
        {
            // The dialog takes its input from these handler properties rather than from arguments,
            // so they must be set before OpenImage is called.
            AppForm.MenuActionHandler.DroppedFiles = droppedFiles;
            AppForm.MenuActionHandler.PrinterID = printerID;
            AppForm.MenuActionHandler.StandardID = standardID;
            // Both arguments are null because the handler is called directly and not from a menu
            // event.
            AppForm.MenuActionHandler.OpenImage(null, null);
        }

        /// <summary>
        /// Opens the 'import job dialog' when there were QUARORIO Job files dropped on the application
        /// </summary>
        /// <param name="droppedFiles"> List of files representing QUARORIO jobs that were
        /// dropped on the application</param>
        public void OpenJobImportDialog(List<FileInfo> droppedFiles)
        {
            // DroppedFiles must be set before ImportJob runs, since the dialog reads it from the
            // handler.
            AppForm.MenuActionHandler.DroppedFiles = droppedFiles;
            AppForm.MenuActionHandler.ImportJob(null, null);
        }

        public void HandleWfOverviewDragDrop(IDragDropData data) //WF-Overview
        {
            QuarorioWorkflowViewCtrl quarorioWfViewUserControl =
                            data.Receiver as QuarorioWorkflowViewCtrl;

            // Drops on any other receiver are ignored without a message.
            if (quarorioWfViewUserControl != null)
            {
                Guid hotfolderGUID = quarorioWfViewUserControl.DroppedOnHotfolderId;

                // Guid.Empty means the drop landed on the overview but not on a hot folder, so the
                // user gets a hint instead of a copy.
                if (hotfolderGUID != Guid.Empty)
                {
                    // This needs the ICPSystem constructor; with the parameterless one _cpSystem
                    // is never set.
                    IHotfolder hotfolder = this._cpSystem.SystemPools.HotfolderPool
                                                        .GetHotfolder(hotfolderGUID);
                    string destPath = hotfolder.Path;
                    List<FileInfo> droppedFileInfoObjects = data.DragItemObject as List<FileInfo>;

                    // One catch covers the whole loop: the first failed copy stops the rest, files
                    // copied before it stay in the folder, and only one error box is shown.
                    try
                    {
                        foreach(FileInfo file in droppedFileInfoObjects)
                        {
                            string destFile = System.IO.Path.Combine(destPath, file.Name);
                            // Overwrite is allowed, so a file with the same name already in the
                            // hot folder is replaced instead of failing the drop.
                            file.CopyTo(destFile, true);
                        }
                    }
                    catch
                    {
                        MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.HotFolderDragDrop_CopyErrorMessage,
                                        this._cpSystem.ProductInfo.ProductCaption,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.HotfolderDragDropMessage,
                                    this._cpSystem.ProductInfo.ProductCaption,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
            }
        }

        public void HandleDragFromHistoryToJobs(IDragDropData data)
        {
        }
        #endregion Methods
    }
}
