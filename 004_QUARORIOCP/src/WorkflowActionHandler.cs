using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP
{
    /// Kind of ActionHandler for the workflow and hot folder commands: refreshes the state of
    /// their menu and toolbar items from the handlers the workflow GUI registers.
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

        #endregion constants

        #region declarations

        private ICPSystem mCpSystem;
        private ControllerFactory _controller;

        #endregion declarations

        public WorkflowActionHandler(ControllerFactory controller)
        {
            _controller = controller;
            mCpSystem = controller.CPSystem;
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
