/*
 * Routes menu and toolbar callbacks by string ID. Callers register delegates per item ID for
 * building dynamic menus, updating UI, executing commands, post-notifications and refreshing
 * toolbars, and the matching Create, Update, Execute and Refresh methods look them up and invoke
 * them. These do nothing for a null or unregistered ID. Most registrations replace an earlier
 * delegate for the same ID, while UI-info updaters and post-notifications accumulate. Init must
 * run before ExecuteCommand, which reads the product info Init stores. Init also subscribes to
 * job, image and history selections so that a non-empty selection refreshes fixed items on the job
 * or history toolbar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Selection;

namespace QUARORIO.CP
{
    public class MenuController : IMenuController
    {
        #region Private Members

        /// <summary>
        /// Set by Init; ExecuteCommand dereferences it for the token check.
        /// </summary>
        private IProductInfo _productInfo;
        private readonly Dictionary<string, DynamicMenuDelegate> _dynamicMenus = new Dictionary<string, DynamicMenuDelegate>();
        private readonly Dictionary<string, UpdateUIDelegate> _updateUIs = new Dictionary<string, UpdateUIDelegate>();
        /// <summary>
        /// Per item, a list of extra updaters that UpdateUI runs after the single updater in
        /// _updateUIs.
        /// </summary>
        private readonly Dictionary<string, List<UpdateUIDelegate>> _updateUIInfo = new Dictionary<string, List<UpdateUIDelegate>>();
        private readonly Dictionary<string, ExecuteCommandDelegate> _commands = new Dictionary<string, ExecuteCommandDelegate>();
        /// <summary>
        /// One MenuPostNotification per item, whose event collects every handler registered for
        /// that item.
        /// </summary>
        private readonly Dictionary<string, MenuPostNotification> _postNotifications = new Dictionary<string, MenuPostNotification>();
        private readonly Dictionary<string, RefreshToolbarDelegate> _refreshToolbars = new Dictionary<string, RefreshToolbarDelegate>();

        private bool _trace;
        #endregion

        #region Construction

        public MenuController()
        {
        }

        public void Init(ICPSystem cpSystem)
        {
            _productInfo = cpSystem.ProductInfo;

            ISelectionPool os = cpSystem.SystemPools.SelectionPool;
            ISelectionSubscribe<SelectionItem> subscribeForSelectableType = null;

            // Job and image selections share one handler, and history jobs and history images
            // share another; a null subscription leaves that type without a handler.
            subscribeForSelectableType = os.Subscribe(SelectableType.Job);
            if (subscribeForSelectableType != null)
                subscribeForSelectableType.SelectionEvent += OnJobImageSelection;

            subscribeForSelectableType = os.Subscribe(SelectableType.Image);
            if (subscribeForSelectableType != null)
                subscribeForSelectableType.SelectionEvent += OnJobImageSelection;

            subscribeForSelectableType = os.Subscribe(SelectableType.HistoryJob);
            if (subscribeForSelectableType != null)
                subscribeForSelectableType.SelectionEvent += OnHistoryJobImageSelection;

            subscribeForSelectableType = os.Subscribe(SelectableType.HistoryImage);
            if (subscribeForSelectableType != null)
                subscribeForSelectableType.SelectionEvent += OnHistoryJobImageSelection;
        }

        #endregion

        #region IMenuController members

        public event EventHandler ContextMenuCommandChanged;

        public void UpdateContextMenuComands()
        {
            // Without subscribers nothing is raised.
            if (ContextMenuCommandChanged != null)
                ContextMenuCommandChanged(this, new EventArgs());
        }

        public void CreateDynamicMenu(string itemID, ToolStripItemCollection menuItems)
        {
            if (itemID == null)
                return;

            DynamicMenuDelegate dynMenuDelegate;
            if (_dynamicMenus.ContainsKey(itemID) == false)
                return;

            dynMenuDelegate = _dynamicMenus[itemID];            
            if (dynMenuDelegate != null)
            {
                dynMenuDelegate(menuItems);
            }
        }

        public void UpdateUI(string itemID, UpdateUIStruct uiStruct)
        {
            if (itemID == null)
                return;

            UpdateUIDelegate updateUIMethod;
            // The info list is consulted only when the item also has an entry in _updateUIs, so an
            // item registered only through RegisterForUpdateUIInfo never runs its info updaters.
            if (_updateUIs.ContainsKey(itemID) == false)
                return;

            updateUIMethod = _updateUIs[itemID];
            if (updateUIMethod != null)
                updateUIMethod(uiStruct);

            if (_updateUIInfo.ContainsKey(itemID))
            {
                foreach (UpdateUIDelegate updateUI in _updateUIInfo[itemID])
                {
                    updateUI(uiStruct);
                }
            }
        }

        public void ExecuteCommand(string parentID, string itemID)
        {
            if (itemID == null)
                return;

            ExecuteCommandDelegate executeCommand;
            if (_commands.ContainsKey(itemID) == false)
                return;

            // Without a connected token only a message box is shown; the command still runs once
            // it is closed.
            if (!_productInfo.IsTokenConnected())
            {
                MessageBox.Show(Resources.Main_DongleNotFound1);
            }            

            // The same args object goes to the command, which can set Canceled to suppress the
            // post notification.
            ExecuteCommandArgs args = new ExecuteCommandArgs(parentID, itemID);

            executeCommand = _commands[itemID];
            if (executeCommand != null)
                executeCommand(this, args);

            // Post-notifications run only for items with a registered command, since others
            // returned earlier, and only when the command did not cancel.
            if (_postNotifications.ContainsKey(itemID) && !args.Canceled)
                _postNotifications[itemID].ExecutePostNotification();
        }

        public void RefreshToolbar(string toolbarID, string toolbarItemID)
        {
            // Unlike the other lookups, an empty ID is ignored here as well.
            if (toolbarID == null || toolbarID == string.Empty)
                return;

            RefreshToolbarDelegate refreshToolbar;
            if (_refreshToolbars.ContainsKey(toolbarID) == false)
                return;

            refreshToolbar = _refreshToolbars[toolbarID];
            if (refreshToolbar != null)
                refreshToolbar(toolbarItemID);
        }

        public void RegisterForDynamicMenuCreation(string itemID, DynamicMenuDelegate dynMenuCommand)
        {
            if (itemID == null)
                return;

            if (_dynamicMenus.ContainsKey(itemID))
                _dynamicMenus.Remove(itemID);

            // A null builder is stored too; CreateDynamicMenu later skips it.
            _dynamicMenus.Add(itemID, dynMenuCommand);
        }

        public void RegisterForUpdateUI(string itemID, UpdateUIDelegate updateUI)
        {
            if (itemID == null)
                return;

            if (_updateUIs.ContainsKey(itemID))
                _updateUIs.Remove(itemID);

            _updateUIs.Add(itemID, updateUI);
        }

        /// <summary>
        /// Appends rather than replaces, so the same delegate registered twice runs twice.
        /// </summary>
        public void RegisterForUpdateUIInfo(string itemID, UpdateUIDelegate updateUI)
        {
            if (itemID == null || updateUI == null)
                return;

            if (!_updateUIInfo.ContainsKey(itemID))
                _updateUIInfo[itemID] = new List<UpdateUIDelegate>();

            _updateUIInfo[itemID].Add(updateUI);
        }

        public void RegisterForExecuteCommand(string itemID, ExecuteCommandDelegate executeCommand)
        {
            if (itemID == null)
                return;

            // Passing null unregisters the command; Remove on a missing key does nothing.
            if (executeCommand == null)
            {
                _commands.Remove(itemID);
            }
            else
            {

                if (_commands.ContainsKey(itemID))
                    _commands.Remove(itemID);

                _commands.Add(itemID, executeCommand);
            }
        }

        public void RegisterForPostNotification(string itemID, PostNotificationDelegate postNotification)
        {
            if (itemID == null)
                return;

            if (!_postNotifications.ContainsKey(itemID))
                _postNotifications[itemID] = new MenuPostNotification();

            // Handlers accumulate on the item's event; adding one twice makes it run twice.
            _postNotifications[itemID].PostNotificationEvent += postNotification;
        }

        public void RegisterForRefreshToolbars(string toolbarID, RefreshToolbarDelegate refreshToolbar)
        {
            if (toolbarID == null)
                return;

            // Indexer assignment replaces any previous refresher for the toolbar, including with
            // null.
            _refreshToolbars[toolbarID] = refreshToolbar;
        }

        private void OnJobImageSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            // An empty or missing selection leaves the toolbar as it is.
            if (e == null || e.ItemList == null || e.ItemList.Count <= 0)
                return;

            // Each call reaches the single refresher registered for "JobToolbar", once per item
            // ID.
            RefreshToolbar("JobToolbar", "Image.Properties");
            RefreshToolbar("JobToolbar", "Image.Hold");
            RefreshToolbar("JobToolbar", "Image.Delete");
            RefreshToolbar("JobToolbar", "Image.Print");
            RefreshToolbar("JobToolbar", "Image.Cancel");
            RefreshToolbar("JobToolbar", "Job.PrioUp");
            RefreshToolbar("JobToolbar", "Job.PrioDown");
            RefreshToolbar("JobToolbar", "Job.CollapseAll");
            RefreshToolbar("JobToolbar", "Job.ExpandAll");
        }

        private void OnHistoryJobImageSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            if (e == null || e.ItemList == null || e.ItemList.Count <= 0)
                return;

            // The history toolbar gets a different set: no Hold, Cancel or priority items, but
            // Job.ClearHistory.
            RefreshToolbar("HistoryToolbar", "Image.Properties");
            RefreshToolbar("HistoryToolbar", "Image.Delete");
            RefreshToolbar("HistoryToolbar", "Image.Print");
            RefreshToolbar("HistoryToolbar", "Job.CollapseAll");
            RefreshToolbar("HistoryToolbar", "Job.ExpandAll");
            RefreshToolbar("HistoryToolbar", "Job.ClearHistory");
        }
        #endregion
    }
}
