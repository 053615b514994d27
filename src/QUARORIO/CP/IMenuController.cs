using System;

namespace QUARORIO.CP
{
    /// <summary>
    /// Called to let a command's owner fill in the state (enabled, checked, visible) of its menu
    /// or toolbar item.
    /// </summary>
    public delegate void UpdateUIDelegate(UpdateUIStruct uiStruct);

    /// <summary>
    /// Runs a command; the arguments are an ExecuteCommandArgs naming the sender and the item.
    /// </summary>
    public delegate void ExecuteCommandDelegate(object sender, EventArgs e);

    /// <summary>
    /// Fills a dynamic menu.
    /// </summary>
    public delegate void DynamicMenuDelegate(System.Windows.Forms.ToolStripItemCollection menuItems);

    /// <summary>
    /// Refreshes one item of a toolbar.
    /// </summary>
    public delegate void RefreshToolbarDelegate(string toolbarItemID);

    /// <summary>
    /// Runs after a command that was not canceled.
    /// </summary>
    public delegate void PostNotificationDelegate();

    /// <summary>
    /// Routes menu and toolbar commands, by item ID (the item's tag, e.g. "Hotfolder.Add"), to the
    /// handlers the GUI elements register, and asks them for the items' UI state.
    /// </summary>
    public interface IMenuController
    {
        void ExecuteCommand(string parentID, string itemID);

        void UpdateUI(string itemID, UpdateUIStruct uiStruct);

        void RegisterForExecuteCommand(string itemID, ExecuteCommandDelegate executeCommand);

        void RegisterForUpdateUI(string itemID, UpdateUIDelegate updateUI);

        void RegisterForUpdateUIInfo(string itemID, UpdateUIDelegate updateUI);
    }
}
