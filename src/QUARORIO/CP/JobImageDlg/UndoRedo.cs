/*
 * Gives a job image dialog a single step of redo on top of the undo history kept by the dialog
 * controller's ItemHistory. Undo first records the current selection and pops the newest history
 * entry, keeping it in m_latestJobFromHistory. It then makes the entry now on top of the history
 * the DataRoot and reselects the recorded elements by ID. Redo is only possible while that popped
 * job is still held: it becomes the DataRoot again, is then cleared, and the selection is rebuilt
 * the same way. Registering SaveItemToHistoryNotification with ItemHistory lets any new history
 * save drop the held job and disable the Redo button.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Controls.ImageLayout;
using QUARORIO.Controls;
using QUARORIO.CP.Validation.Interfaces;

namespace QUARORIO.CP.JobImageDlg
{
    [ComVisible(false)]
    internal sealed class UndoRedo
    {
        /// <summary>
        /// Source of the item history, the selection provider with its DataRoot, the bundler passed
        /// to SyncReflector, and the UI framework that Redo asks to end an update.
        /// </summary>
        private IDialogController<IJobElement> m_jidController;
        private QUARORIOTabButton m_ButtonUndo;
        private QUARORIOTabButton m_ButtonRedo;
        private ImageLayoutControl m_imageLayout;
        private IPreviewCacheCollection m_previewCacheCollection;

        /// <summary>
        /// Rebuilt at the start of each Undo call as a custom error, so that a failing step can
        /// attach its own result as a nested cause.
        /// </summary>
        private IQuarorioResult m_lastUndoResult = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);
        private IQuarorioResult m_lastRedoResult = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

        /// <summary>
        /// The job most recently popped by Undo and the only target Redo can restore. It is null
        /// when there is nothing to redo, and both a successful Redo and a new history save set it
        /// back to null.
        /// </summary>
        private IJobElement m_latestJobFromHistory;
        /// <summary>
        /// Selection captured by SaveSelection before DataRoot is swapped. SetSelection reads it
        /// afterwards and matches it only by ID, because the new root holds different element
        /// instances.
        /// </summary>
        private IList<IJobElement> m_latestSelectionCollection;

        #region Constructor
        /// <summary>
        /// Private so instances come from Create; the handler is assigned to the history property
        /// rather than added, so this instance takes that slot.
        /// </summary>
        private UndoRedo(IDialogController<IJobElement> jidController,
            ImageLayoutControl imageLayout,
            IPreviewCacheCollection previewCacheCollection,
            QUARORIOTabButton buttonUndo,
            QUARORIOTabButton buttonRedo)
        {
            this.m_jidController = jidController;
            this.m_lastUndoResult = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);
            this.m_lastRedoResult = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);
            m_TraceLevel = TraceLevel.Info;
            this.m_imageLayout = imageLayout;
            this.m_previewCacheCollection = previewCacheCollection;
            this.m_ButtonUndo = buttonUndo;
            this.m_ButtonRedo = buttonRedo;

            this.m_jidController.ItemHistory.SaveItemToHistoryNotification =
                    new SaveItemToHistoryNotificationHandler(this.SaveItemToHistoryNotification);
        }
        #endregion

        internal static UndoRedo Create(IDialogController<IJobElement> jidController,
            ImageLayoutControl imageLayout,
            IPreviewCacheCollection previewCacheCollection,
            QUARORIOTabButton buttonUndo,
            QUARORIOTabButton buttonRedo)
        {
            return new UndoRedo(jidController, imageLayout, previewCacheCollection, buttonUndo, buttonRedo);
        }

        /// <summary>
        /// Reassigns every dependency on an existing instance and registers the history handler
        /// again. Unlike the constructor, it turns an exception into an error result instead of
        /// throwing.
        /// </summary>
        internal IQuarorioResult Init(IDialogController<IJobElement> jidController,
            ImageLayoutControl imageLayout,
            IPreviewCacheCollection previewCacheCollection,
            QUARORIOTabButton buttonUndo,
            QUARORIOTabButton buttonRedo)
        {
            try
            {
                this.m_jidController = jidController;
                this.m_lastUndoResult = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);
                this.m_lastRedoResult = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);
                m_TraceLevel = TraceLevel.Info;
                this.m_imageLayout = imageLayout;
                this.m_previewCacheCollection = previewCacheCollection;
                this.m_ButtonUndo = buttonUndo;
                this.m_ButtonRedo = buttonRedo;

                this.m_jidController.ItemHistory.SaveItemToHistoryNotification =
                        new SaveItemToHistoryNotificationHandler(this.SaveItemToHistoryNotification);

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        #region Methods

        /// <summary>
        /// Restores the job that the last Undo popped. The steps run in order: check that a job is
        /// held, save the selection from the current root, swap in the held job, reselect by ID,
        /// enable both buttons, then end the UI update for the job root.
        /// </summary>
        internal IQuarorioResult Redo()
        {
            try
            {
                this.m_lastRedoResult = QuarorioResultFactory.GetCustomError(Resources.CannotRedoOperation);

                IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);
                bool happened = false;

                result = this.UndoOperationHappendBefore(out happened);
                if (!result.Succeeded)
                {
                    this.m_lastRedoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                // When no job is held, UndoOperationHappendBefore has already shown the
                // NothingForRedo message, so returning success leaves DataRoot and the selection
                // untouched.
                if (!happened) //there is no undo operation to repete
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                // The selection must be read before SetJobToJobAfter replaces DataRoot, or it
                // would be taken from the restored job instead of the one shown now.
                result = this.SaveSelection();
                if (!result.Succeeded)
                {
                    this.m_lastRedoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                result = this.SetJobToJobAfter();
                if (!result.Succeeded)
                {
                    this.m_lastRedoResult.NestedResults.Add(result);
                    return this.m_lastRedoResult;
                }

                result = this.SetSelection();
                if (!result.Succeeded)
                {
                    this.m_lastRedoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                result = this.UpdateControlsVisibility();
                if (!result.Succeeded)
                {
                    this.m_lastRedoResult.NestedResults.Add(result);
                    return this.m_lastRedoResult;
                }

                // The restored DataRoot is passed as the sole member of the JobRoot group, so the
                // framework ends its update with the new root.
                Dictionary<UpdateGroup, List<IJobElement>> updateGroups = new Dictionary<UpdateGroup, List<IJobElement>>();
                List<IJobElement> roots = new List<IJobElement>();
                roots.Add(this.m_jidController.SelectionProvider.DataRoot);

                updateGroups.Add(UpdateGroup.JobRoot, roots);
                this.m_jidController.UIFramework.EndUpdate(updateGroups, false);

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Steps back one history entry: save the selection, pop the newest entry and show the
        /// entry beneath it, reselect by ID, then enable both buttons. Running Undo twice
        /// overwrites the held job, so Redo can only return the job popped most recently.
        /// </summary>
        internal IQuarorioResult Undo()
        {
            try
            {
                this.m_lastUndoResult = QuarorioResultFactory.GetCustomError(Resources.CannotUndoOperation);

                IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

                result = this.SaveSelection();
                if (!result.Succeeded)
                {
                    this.m_lastUndoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                result = this.SetJobToJobBefore();
                if (!result.Succeeded)
                {
                    this.m_lastUndoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                result = this.SetSelection();
                if (!result.Succeeded)
                {
                    this.m_lastUndoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                result = this.UpdateControlsVisibility();
                if (!result.Succeeded)
                {
                    this.m_lastUndoResult.NestedResults.Add(result);
                    return this.m_lastUndoResult;
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// GetAndRemoveItemFromHistory pops the newest saved job, and GetItemFromHistory then reads
        /// the entry left on top, which becomes the new DataRoot.
        /// </summary>
        private IQuarorioResult SetJobToJobBefore()
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

            IJobElement jobItem = null;
            result = this.m_jidController.ItemHistory.GetAndRemoveItemFromHistory(out jobItem);
            if (!result.Succeeded)
            {
                return result;
            }

            // The held job is left as it was here, and the success result lets Undo go on to
            // reselect and enable buttons on the unchanged root.
            if (jobItem == null) // history completely undone, so show a message box
            {
                MessageBox.Show(Resources.NoJobInHistory);
                return result = QuarorioResultFactory.GetSuccess();
            }

            IJobElement item = null;
            result = this.m_jidController.ItemHistory.GetItemFromHistory(out item);
            if (!result.Succeeded)
            {
                return result;
            }

            //for the uptading of ReflectedElements
            if (item == null)
            {
                // With no earlier entry left, the current DataRoot is passed through
                // SyncReflector, but the result goes only into the local item and DataRoot itself
                // is not reassigned.
                item = SyncReflector.StartSync<IJobElement>(this.m_jidController.SelectionProvider.DataRoot, (IBundler)this.m_jidController.Bundler);
            }
            else
            {
                this.m_jidController.SelectionProvider.DataRoot = SyncReflector.StartSync<IJobElement>(item, (IBundler)this.m_jidController.Bundler);
            }

            // Stored only after both history reads succeed, so a failed read keeps the previous
            // redo target.
            this.m_latestJobFromHistory = jobItem;

            return result = QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Example: saved IDs {A, B} and root children with IDs A and C give a selection of just
        /// [A]. A root that is not IChilds, or no saved selection, returns success without changing
        /// the selection.
        /// </summary>
        private IQuarorioResult SetSelection()
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

            if (this.m_latestSelectionCollection == null)
            {
                return result = QuarorioResultFactory.GetSuccess();
            }

            List<Guid> IDsList = new List<Guid>(); // to save IDs
            foreach (IJobElement ie in this.m_latestSelectionCollection)
            {
                IDsList.Add(ie.ID);// (elements of m_latestSelectionCollection) son items reflected
            }

            IChilds childs = null;
            // Only direct children of the root are searched, so saved elements nested deeper are
            // not reselected.
            if (this.m_jidController.SelectionProvider.DataRoot is IChilds)
            {
                childs = this.m_jidController.SelectionProvider.DataRoot as IChilds;
            }

            if (childs == null)
            {
                return result = QuarorioResultFactory.GetSuccess();
            }

            List<IJobElement> selection = new List<IJobElement>();
            foreach (IJobElement ie in childs.ReadOnlyChildsList)
            {
                if (IDsList.Contains(ie.ID))
                {
                    selection.Add(ie); // to get reflected items even is items dont reflected result is the same
                }
            }

            result = this.m_jidController.SelectionProvider.SetSelection(selection);
            if (!result.Succeeded)
            {
                return result;
            }

            return result = QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// A failed GetSelection keeps the earlier saved collection, because the field is assigned
        /// only on success.
        /// </summary>
        private IQuarorioResult SaveSelection()
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

            IList<IJobElement> selectionCollection = new List<IJobElement>();
            result = this.m_jidController.SelectionProvider.GetSelection(ref selectionCollection);
            if (!result.Succeeded)
            {
                return result;
            }

            this.m_latestSelectionCollection = selectionCollection;

            return result = QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns the undefined error result when no job is held. Redo calls this only after
        /// UndoOperationHappendBefore has reported a held job.
        /// </summary>
        private IQuarorioResult SetJobToJobAfter()
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

            if (this.m_latestJobFromHistory == null)
            {
                //the history is completly burnt
                return result;
            }

            if (this.m_latestJobFromHistory != null)
            {
                this.m_jidController.SelectionProvider.DataRoot = this.m_latestJobFromHistory;
            }

            //for the uptading of ReflectedElements
            this.m_jidController.SelectionProvider.DataRoot = SyncReflector.StartSync<IJobElement>(this.m_jidController.SelectionProvider.DataRoot, (IBundler)this.m_jidController.Bundler);

            // Clearing the field makes a second Redo in a row report NothingForRedo until Undo
            // pops another job.
            this.m_latestJobFromHistory = null;

            return result = QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Checks whenever there is an undo operation in the history queue
        /// </summary>
        /// <param name="happened">true, when there is an undo operation in the history queue; otherwise false</param>
        /// <returns>a success result</returns>
        private IQuarorioResult UndoOperationHappendBefore(out bool happened)
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

            happened = false;

            // This check is also what shows the user the NothingForRedo message, so the method
            // always returns success and the caller decides from the happened flag.
            if (this.m_latestJobFromHistory == null)//nothing for redo
            {
                MessageBox.Show(Resources.NothingForRedo);

                happened = false;
            }
            else
            {
                happened = true;
            }

            return result = QuarorioResultFactory.GetSuccess();
        }

        private IQuarorioResult UpdateControlsVisibility()
        {
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Undefined);

            // Buttons are optional; if either one is missing, neither is changed.
            if (this.m_ButtonRedo == null || this.m_ButtonUndo == null)
            {
                return result = QuarorioResultFactory.GetSuccess();
            }

            this.m_ButtonRedo.Enabled = true;
            this.m_ButtonUndo.Enabled = true; // user is able to undo one save event

            return result = QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Runs when ItemHistory saves a new entry. That save makes the popped job a stale redo
        /// target, so it is dropped, and the Redo button is disabled until the next Undo enables it
        /// again.
        /// </summary>
        private void SaveItemToHistoryNotification()
        {
            this.m_latestJobFromHistory = null;

            // Disable Redo button when the user creates a new history save position
            if (this.m_ButtonRedo != null)
            {
                this.m_ButtonRedo.Enabled = false;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Static, so it is shared by every instance; the constructor and Init each set it back to
        /// Info.
        /// </summary>
        private static TraceLevel m_TraceLevel = TraceLevel.Info;

        #endregion //Properties

    }
}
