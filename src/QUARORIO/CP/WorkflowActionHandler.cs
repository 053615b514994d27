using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Workflow;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Controllers;
using QUARORIO.Selection;
using QUARORIO.Types;
using QUARORIO.Workflow;

namespace QUARORIO.CP
{
    /// Kind of ActionHandler for the workflow and hot folder commands: opens the hotfolder and
    /// workflow dialogs (Hotfolder.Add/Edit, Workflow.Add/Edit) and refreshes the state of the
    /// menu and toolbar items from the handlers the workflow GUI registers.
    public class WorkflowActionHandler
    {
        #region constants

        private static readonly string[] s_commandIDs = new string[]
        {
            "Hotfolder.Add", "Hotfolder.Duplicate", "Hotfolder.Remove", "Hotfolder.Edit", "Hotfolder.Hold",
            "Hotfolder.Continue", "Hotfolder.Rescan", "Hotfolder.Import", "Hotfolder.Export", "Hotfolder.EditRuleSets",
            "Workflow.Add", "Workflow.Duplicate", "Workflow.Remove", "Workflow.Edit", "Workflow.Hold",
            "Workflow.Continue", "Workflow.MoveUp", "Workflow.MoveDown", "Workflow.Activate", "Workflow.Deactivate",
            "Workflow.Import", "Workflow.Export", "Workflow.AddPattern", "Workflow.ImportPattern", "Workflow.Rescan"
        };

        private const string HOTFOLDER_EDIT = "Hotfolder.Edit";
        private const string WORKFLOW_EDIT = "Workflow.Edit";
        private const string HOTFOLDER_ADD = "Hotfolder.Add";
        private const string WORKFLOW_ADD = "Workflow.Add";

        #endregion constants

        #region declarations

        private ICPSystem mCpSystem;
        private ControllerFactory _controller;

        #endregion declarations

        public WorkflowActionHandler(ControllerFactory controller)
        {
            _controller = controller;
            mCpSystem = controller.CPSystem;
            _controller.MenuController.RegisterForExecuteCommand(HOTFOLDER_EDIT, EditHotfolder);
            _controller.MenuController.RegisterForExecuteCommand(WORKFLOW_EDIT, EditWorkflow);
            _controller.MenuController.RegisterForExecuteCommand(HOTFOLDER_ADD, AddHotfolder);
            _controller.MenuController.RegisterForExecuteCommand(WORKFLOW_ADD, AddWorkflow);
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Duplicate", DuplicateHotfolder);
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Remove", RemoveHotfolder);
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Hold", (s, e) => SetHotfolderState(HotFolderState.Hold));
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Continue", (s, e) => SetHotfolderState(HotFolderState.Active));
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Rescan", RescanHotfolder);
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Migrate", MigrateHotfolder);
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Rescan", RescanHotfolder);
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Duplicate", DuplicateWorkflow);
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Remove", RemoveWorkflow);
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Hold", (s, e) => SetWorkflowState(WorkflowState.Hold));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Continue", (s, e) => SetWorkflowState(WorkflowState.Process));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Activate", (s, e) => SetWorkflowActive(true));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Deactivate", (s, e) => SetWorkflowActive(false));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.MoveUp", (s, e) => MoveWorkflow(-1));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.MoveDown", (s, e) => MoveWorkflow(1));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Export", ExportWorkflows);
            _controller.MenuController.RegisterForExecuteCommand("Workflow.Import", ImportWorkflows);
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Export", ExportHotfolders);
            _controller.MenuController.RegisterForExecuteCommand("Hotfolder.Import", (s, e) => ImportTask(mCpSystem, mCpSystem.ExportImportEngine.CreateExportImportHotfolder()));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.AddPattern", (s, e) => ControlFactory.ShowPatternRecognitionWizard(_controller.GetPatternController(Guid.Empty)));
            _controller.MenuController.RegisterForExecuteCommand("Workflow.ImportPattern", (s, e) => ImportTask(mCpSystem, mCpSystem.ExportImportEngine.CreateExportImportPattern()));
        }

        /// <summary>
        /// Every selected item of the given kind, as the workflow overview publishes it.
        /// </summary>
        private List<Guid> GetSelectedIds(SelectableType type)
        {
            List<Guid> ids = new List<Guid>();
            foreach (SelectionItem item in mCpSystem.SystemPools.SelectionPool.Query(type).SelectedItems)
            {
                if (item.Guid != Guid.Empty)
                    ids.Add(item.Guid);
            }
            return ids;
        }

        /// <summary>
        /// The first selected item of the given kind (hotfolder: InputGroup, workflow: InputRow),
        /// as the workflow overview publishes it.
        /// </summary>
        private Guid GetSelectedId(SelectableType type)
        {
            foreach (SelectionItem item in mCpSystem.SystemPools.SelectionPool.Query(type).SelectedItems)
            {
                if (item.Guid != Guid.Empty)
                    return item.Guid;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// The controller of a hotfolder or workflow dialog: the workflow validators and bundler,
        /// with the edited copy linked to the bundler as the dialog's data; null when it fails.
        /// </summary>
        private IDialogController<IWorkflowElement> CreateDialogController(IDialogAccess<IWorkflowElement> dialog, IWorkflowElement dataRoot)
        {
            IDialogController<IWorkflowElement> dialogController = new DialogController<IWorkflowElement>(false);
            IResources res = new DialogResources();
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.Error, Properties.Resources.imgError);
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.None, Properties.Resources.imgDots);
            res.SetImageStateIcon(UIErrorUpdater.MsgRank.Warning, Properties.Resources.imgWarning);
            IQuarorioResult result = dialogController.Init(mCpSystem, mCpSystem.WorkflowManager.CreateValidatorFactory(), null, dialog,
                mCpSystem.WorkflowAccessor.GetWorkflowBundler(mCpSystem), res);
            if (!result.Succeeded)
            {
                MessageBox.Show(result.UserMessage);
                return null;
            }

            dialogController.SelectionProvider.DataRoot = SyncReflector.StartSync(dataRoot, dialogController.Bundler);
            // Once the dialog shows, its element's input (the name) is validated as a typed change
            // would be, so an empty name is reported and Save disabled before anything is typed.
            ((Form)dialog).Shown += delegate
            {
                dialogController.Bundler.ParameterChange(this, new Proxy.ProxyArgs(dialogController.SelectionProvider.DataRoot,
                    dataRoot is IHotfolder ? Validation.UpdateGroup.Hotfolder_Common : Validation.UpdateGroup.Workflow_Common, 0));
            };
            return dialogController;
        }

        /// <summary>
        /// Opens the hotfolder dialog on a copy of the selected hotfolder and copies of its
        /// workflows (their order, activation and hold are set there); OK stores them.
        /// </summary>
        private void EditHotfolder(object sender, EventArgs e)
        {
            Guid hotfolderId = GetSelectedId(SelectableType.InputGroup);
            IHotfolder hotfolder = mCpSystem.SystemPools.HotfolderPool.CloneHotfolder(hotfolderId);
            if (hotfolder == null)
                return;

            List<IWorkflow> workflows = new List<IWorkflow>();
            foreach (IWorkflow workflow in mCpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolderSorted(hotfolderId))
                workflows.Add(mCpSystem.SystemPools.WorkflowPool.CloneWorkflow(workflow.ID));

            ShowInputDialog(hotfolder, workflows);
        }

        /// <summary>
        /// Opens the hotfolder dialog on a new hotfolder (no name yet, the default file types);
        /// OK stores it.
        /// </summary>
        private void AddHotfolder(object sender, EventArgs e)
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            mCpSystem.WorkflowAccessor.SetDefaultFileTypes(hotfolder);
            ShowInputDialog(hotfolder, new List<IWorkflow>());
        }

        private void ShowInputDialog(IHotfolder hotfolder, List<IWorkflow> workflows)
        {
            using (InputDialog dlg = new InputDialog())
            {
                IDialogController<IWorkflowElement> dialogController = CreateDialogController(dlg, hotfolder);
                if (dialogController == null)
                    return;

                dlg.Init(dialogController);
                dlg.RelatedWorkflowCollection = workflows;
                dlg.InitializationEnd();
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
            }

            IQuarorioResult result = mCpSystem.SystemPools.HotfolderPool.UpdateHotfolderPool(hotfolder);
            foreach (IWorkflow workflow in workflows)
            {
                if (result.Succeeded)
                    result = mCpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(workflow);
            }
            if (!result.Succeeded)
                MessageBox.Show(result.UserMessage);
        }

        /// <summary>
        /// Opens the workflow dialog on a copy of the selected workflow; OK stores it.
        /// </summary>
        private void EditWorkflow(object sender, EventArgs e)
        {
            IWorkflow workflow = mCpSystem.SystemPools.WorkflowPool.CloneWorkflow(GetSelectedId(SelectableType.InputRow));
            if (workflow != null)
                ShowWorkflowDialog(workflow);
        }

        /// <summary>
        /// Opens the workflow dialog on a new workflow from the workflow defaults, in the selected
        /// hotfolder (or the hotfolder of the selected workflow); OK stores it.
        /// </summary>
        private void AddWorkflow(object sender, EventArgs e)
        {
            Guid hotfolderId = GetSelectedId(SelectableType.InputGroup);
            IWorkflow selected = mCpSystem.SystemPools.WorkflowPool.GetWorkflow(GetSelectedId(SelectableType.InputRow));
            if (hotfolderId == Guid.Empty && selected != null)
                hotfolderId = selected.Hotfolder;
            if (hotfolderId == Guid.Empty)
                return;

            IWorkflow workflow = mCpSystem.SystemPools.WorkflowPool.GetWorkflowFromDefaults();
            if (workflow == null)
            {
                MessageBox.Show(Localized.Resources.Properties.Resources.WfManager_NoDefaultWfFound);
                return;
            }

            workflow.Hotfolder = hotfolderId;
            // The colour process visitor gives the new workflow its settings per installed printer.
            IWorkflowElement element = workflow;
            mCpSystem.WorkflowManager.UpdatePrintersForColorProofStandard(ref element);
            ShowWorkflowDialog(workflow);
        }

        private void ShowWorkflowDialog(IWorkflow workflow)
        {
            using (WorkflowDialog dlg = new WorkflowDialog())
            {
                IDialogController<IWorkflowElement> dialogController = CreateDialogController(dlg, workflow);
                if (dialogController == null ||
                    dlg.ShowDialog(dialogController, AppForm.Controling.WorkflowPage.RefreshTemplateList, string.Empty) != DialogResult.OK)
                    return;
            }

            IQuarorioResult result = mCpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(workflow);
            if (!result.Succeeded)
                MessageBox.Show(result.UserMessage);
        }

        /// <summary>
        /// Opens the hotfolder dialog on a copy of the selected hotfolder under a new name; OK stores it.
        /// </summary>
        private void DuplicateHotfolder(object sender, EventArgs e)
        {
            IHotfolder hotfolder = mCpSystem.SystemPools.HotfolderPool.DuplicateHotfolder(GetSelectedId(SelectableType.InputGroup));
            if (hotfolder != null)
                ShowInputDialog(hotfolder, new List<IWorkflow>());
        }

        /// <summary>
        /// Opens the workflow dialog on a copy of the selected workflow under a new name; OK stores it.
        /// </summary>
        private void DuplicateWorkflow(object sender, EventArgs e)
        {
            IWorkflow workflow = mCpSystem.SystemPools.WorkflowPool.DuplicateWorkflow(GetSelectedId(SelectableType.InputRow));
            if (workflow != null)
                ShowWorkflowDialog(workflow);
        }

        /// <summary>
        /// After the user confirms, removes the selected hotfolders with their workflows.
        /// </summary>
        private void RemoveHotfolder(object sender, EventArgs e)
        {
            List<Guid> ids = GetSelectedIds(SelectableType.InputGroup);
            if (ids.Count == 0 || MessageBox.Show(ids.Count == 1 ? Localized.Resources.Properties.Resources.MenuActionHandler_DelHF : Localized.Resources.Properties.Resources.MenuActionHandler_DelHFs,
                    string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            foreach (Guid id in ids)
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                foreach (Guid workflowId in mCpSystem.SystemPools.WorkflowPool.GetAllWorkflowsIDsForHotfolder(id))
                {
                    if (result.Succeeded)
                        result = mCpSystem.SystemPools.WorkflowPool.RemoveWorkflow(workflowId);
                }
                if (result.Succeeded)
                    result = mCpSystem.SystemPools.HotfolderPool.RemoveHotfolder(id);
                if (!result.Succeeded)
                    MessageBox.Show(result.UserMessage);
            }
        }

        /// <summary>
        /// After the user confirms, removes the selected workflows.
        /// </summary>
        private void RemoveWorkflow(object sender, EventArgs e)
        {
            List<Guid> ids = GetSelectedIds(SelectableType.InputRow);
            if (ids.Count == 0 || MessageBox.Show(ids.Count == 1 ? Localized.Resources.Properties.Resources.MenuActionHandler_DelWF : Localized.Resources.Properties.Resources.MenuActionHandler_DelWFs,
                    string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            foreach (Guid id in ids)
            {
                IQuarorioResult result = mCpSystem.SystemPools.WorkflowPool.RemoveWorkflow(id);
                if (!result.Succeeded)
                    MessageBox.Show(result.UserMessage);
            }
        }

        private void SetHotfolderState(HotFolderState state)
        {
            foreach (Guid id in GetSelectedIds(SelectableType.InputGroup))
                mCpSystem.SystemPools.HotfolderPool.SetHotfolderState(id, state, string.Empty);
        }

        /// <summary>
        /// Hold puts the selected workflows on hold, Continue returns them to Idle (as the
        /// workflow order in the hotfolder dialog does).
        /// </summary>
        private void SetWorkflowState(WorkflowState state)
        {
            foreach (Guid id in GetSelectedIds(SelectableType.InputRow))
                mCpSystem.SystemPools.WorkflowPool.SetWorkflowState(id, state, string.Empty);
        }

        private void SetWorkflowActive(bool active)
        {
            foreach (Guid id in GetSelectedIds(SelectableType.InputRow))
            {
                IWorkflow workflow = mCpSystem.SystemPools.WorkflowPool.CloneWorkflow(id);
                if (workflow == null || workflow.IsActive == active)
                    continue;
                workflow.IsActive = active;
                IQuarorioResult result = mCpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(workflow);
                if (!result.Succeeded)
                    MessageBox.Show(result.UserMessage);
            }
        }

        /// <summary>
        /// Moves the selected workflow one place (step -1: before, 1: after its neighbour) in the
        /// order of its hotfolder's workflows.
        /// </summary>
        private void MoveWorkflow(int step)
        {
            IWorkflow selected = mCpSystem.SystemPools.WorkflowPool.GetWorkflow(GetSelectedId(SelectableType.InputRow));
            if (selected == null)
                return;

            List<IWorkflow> sorted = new List<IWorkflow>(mCpSystem.SystemPools.WorkflowPool.GetAllWorkflowsForHotfolderSorted(selected.Hotfolder));
            int index = sorted.FindIndex(w => w.ID == selected.ID);
            if (index < 0 || index + step < 0 || index + step >= sorted.Count)
                return;

            // The workflows take their places in the new order as their sequence order (new
            // workflows share the same index, so swapping the two indices alone changes nothing).
            sorted.RemoveAt(index);
            sorted.Insert(index + step, selected);
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            for (int i = 0; i < sorted.Count && result.Succeeded; i++)
            {
                if (sorted[i].SequenceOrderIndex == i)
                    continue;
                IWorkflow workflow = mCpSystem.SystemPools.WorkflowPool.CloneWorkflow(sorted[i].ID);
                workflow.SequenceOrderIndex = i;
                result = mCpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(workflow);
            }
            if (!result.Succeeded)
                MessageBox.Show(result.UserMessage);
        }

        /// <summary>
        /// Exports the selected workflows to the file picked in the save dialog.
        /// </summary>
        private void ExportWorkflows(object sender, EventArgs e)
        {
            List<IWorkflow> workflows = new List<IWorkflow>();
            foreach (Guid id in GetSelectedIds(SelectableType.InputRow))
                workflows.Add(mCpSystem.SystemPools.WorkflowPool.GetWorkflow(id));
            if (workflows.Count == 0)
                return;

            IExportImportWorkflow task = mCpSystem.ExportImportEngine.CreateExportImportWorkflow();
            task.Workflows = workflows;
            ExportTask(mCpSystem, task, workflows[0].Name);
        }

        /// <summary>
        /// Exports the selected hotfolders (the engine adds their workflows) to the file picked in
        /// the save dialog.
        /// </summary>
        private void ExportHotfolders(object sender, EventArgs e)
        {
            List<IHotfolder> hotfolders = new List<IHotfolder>();
            foreach (Guid id in GetSelectedIds(SelectableType.InputGroup))
                hotfolders.Add(mCpSystem.SystemPools.HotfolderPool.GetHotfolder(id));
            if (hotfolders.Count == 0)
                return;

            IExportImportHotfolder task = mCpSystem.ExportImportEngine.CreateExportImportHotfolder();
            task.Hotfolders = hotfolders;
            ExportTask(mCpSystem, task, hotfolders[0].Name);
        }

        /// <summary>
        /// Imports workflows; one whose hotfolder doesn't exist here goes to the selected hotfolder.
        /// </summary>
        private void ImportWorkflows(object sender, EventArgs e)
        {
            IExportImportWorkflow task = mCpSystem.ExportImportEngine.CreateExportImportWorkflow();
            task.RelatedHotfolderIDForImport = GetSelectedId(SelectableType.InputGroup);
            ImportTask(mCpSystem, task);
        }

        /// <summary>
        /// Asks for the target file, then the progress dialog runs the export. The database tab's
        /// export commands use it too.
        /// </summary>
        internal static void ExportTask(ICPSystem cpSystem, IExportImportTask task, string name)
        {
            using (Dialogs.ExportControl dlg = new Dialogs.ExportControl(cpSystem.ProductInfo, task))
            {
                dlg.SetFileNameForSaveFileDialog(name);
                dlg.Filter = GetFileFilter(task);
                dlg.ProductIcon = cpSystem.ProductInfo.ProductIcon;
                if (dlg.ShowDialog() == DialogResult.OK)
                    ShowProgressDialog(cpSystem, task, Dialogs.ExportImportEnum.Export);
            }
        }

        /// <summary>
        /// Picks the file, then the progress dialog runs the import (with the import view dialogs);
        /// the engine stores the imported elements through the pools.
        /// </summary>
        internal static void ImportTask(ICPSystem cpSystem, IExportImportTask task)
        {
            Dialogs.ImportControl dlg = new Dialogs.ImportControl();
            dlg.ProductIcon = cpSystem.ProductInfo.ProductIcon;
            dlg.ExportImportTask = task;
            dlg.OpenImgDlgMode = Dialogs.OpenImageDlg.OpenImageDlg.OpenImageDlgMode.ImportExport;
            dlg.OpenDialog.Filter = GetFileFilter(task);
            if (dlg.ShowDialog() == DialogResult.OK)
                ShowProgressDialog(cpSystem, task, Dialogs.ExportImportEnum.Import);
        }

        /// <summary>
        /// The file type of the task's kind, as its export writes it and its import reads it (the
        /// upload names the files of papers, calibration sets, standards and spot colours so); none
        /// for other kinds.
        /// </summary>
        internal static string GetFileFilter(IExportImportTask task)
        {
            if (task is IExportImportWorkflow)
                return FileFilter(Localized.Resources.Properties.Resources.WorkflowFileFilter, ".workflow");
            if (task is IExportImportHotfolder)
                return FileFilter(Localized.Resources.Properties.Resources.HotFolderFileFilter, ".hotfolder");
            if (task is IExportImportPattern)
                return FileFilter(Localized.Resources.Properties.Resources.QuarorioPatternFileFilterDescription, ".pattern");
            if (task is IExportImportMedia)
                return FileFilter(Localized.Resources.Properties.Resources.ColorProofMediaFilter, ".media");
            if (task is IExportImportCaliSets)
                return FileFilter(Localized.Resources.Properties.Resources.ColorProofCaliSetFilter, ".caliSet");
            if (task is IExportImportStandard)
                return FileFilter(Localized.Resources.Properties.Resources.SystemStandard_OnImportStandard_OpenDialogFilter, ".standard");
            if (task is IExportImportSpot)
                return FileFilter(Localized.Resources.Properties.Resources.SystemSpotColor_OnImportSpotColor_OpenDialogFilter, ".spot");
            return null;
        }

        private static string FileFilter(string description, string extension)
        {
            return string.Format("{0} (*{1})|*{2}", description, extension, extension);
        }

        private static void ShowProgressDialog(ICPSystem cpSystem, IExportImportTask task, Dialogs.ExportImportEnum exportOrImport)
        {
            using (ExportImportGUI.General.QuarorioExportImportProgressDialog dlg = new ExportImportGUI.General.QuarorioExportImportProgressDialog(cpSystem, task, exportOrImport))
                dlg.ShowDialog();
        }

        /// <summary>
        /// Offers the hotfolders that share the selected hotfolder's parent folder and can be
        /// merged into it; OK migrates the ticked ones.
        /// </summary>
        private void MigrateHotfolder(object sender, EventArgs e)
        {
            IHotfolder hotfolder = mCpSystem.SystemPools.HotfolderPool.GetHotfolder(GetSelectedId(SelectableType.InputGroup));
            if (hotfolder == null)
                return;

            IList<IHotfolder> hfForMigration = new List<IHotfolder>();
            Dictionary<CPTypes.HFValidationErrorTypes, List<IHotfolder>> hfNotCompatible = new Dictionary<CPTypes.HFValidationErrorTypes, List<IHotfolder>>();
            Dictionary<CPTypes.HFValidationErrorTypes, List<IHotfolder>> hfNotCompatibleButHold = new Dictionary<CPTypes.HFValidationErrorTypes, List<IHotfolder>>();
            _controller.HotfolderContoller.ValidateHotfoldersForMigration(hotfolder, ref hfForMigration, ref hfNotCompatible, ref hfNotCompatibleButHold);
            using (Dialogs.HotfolderMigrationDialog dlg = new Dialogs.HotfolderMigrationDialog())
            {
                dlg.Init(hfForMigration);
                if (dlg.ShowDialog() == DialogResult.OK)
                    _controller.HotfolderContoller.MigrateHotfolders(hotfolder.ID, dlg.SelectedHotfolders);
            }
        }

        /// <summary>
        /// Has the recognised files of the selected hotfolder (or of the selected workflow's
        /// hotfolder) scanned again.
        /// </summary>
        private void RescanHotfolder(object sender, EventArgs e)
        {
            Guid hotfolderId = GetSelectedId(SelectableType.InputGroup);
            IWorkflow selected = mCpSystem.SystemPools.WorkflowPool.GetWorkflow(GetSelectedId(SelectableType.InputRow));
            if (hotfolderId == Guid.Empty && selected != null)
                hotfolderId = selected.Hotfolder;
            if (hotfolderId != Guid.Empty)
                mCpSystem.SystemDB.Entities.File.RescanRecognizedFiles(hotfolderId);
        }

        /// <summary>
        /// Update All UIs
        /// </summary>
        public void UpdateUI()
        {
            // One struct is reused for all commands; each registered callback sets the state of
            // its own command, ExtraSettings names the command.
            UpdateUIStruct ui = new UpdateUIStruct(false, false, string.Empty);
            foreach (string commandID in s_commandIDs)
            {
                ui.ExtraSettings = commandID;
                _controller.MenuController.UpdateUI(commandID, ui);
            }
        }
    }
}
