using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Workflow;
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
