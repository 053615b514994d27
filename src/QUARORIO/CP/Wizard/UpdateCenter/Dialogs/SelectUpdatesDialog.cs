/*
 * Shows available updates as checkable rows grouped by entity type, a detail panel for the focused
 * row, and a bottom label with the count and size in MB of the checked rows. A controller given in
 * Init receives filter text and cancel requests through UpdateModelFromView, and pushes items back
 * through UpdateViewFromModel, which rebuilds the rows, recomputes per-item file sizes and
 * refreshes the label. Checking a row checks the rows it references in the same source, and
 * unchecking it unchecks rows that reference it; installed and errored rows cannot be toggled.
 * Selection changes are batched by a 300 ms timer before the detail panel is rebuilt, and its
 * collapsible boxes are moved by hand when they open, close or grow. Init must run after
 * construction and before any model update, since it creates the groups, the size dictionary and
 * the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Dialogs.RepositoryExchangeDlg;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.GUITools.ListView;

namespace QUARORIO.CP.Wizard.UpdateCenter.Dialogs
{
    /// <summary>
    /// Implements a view class for SelectUpdateDialog.
    /// </summary>
    public partial class SelectUpdatesDialog : Form, ISelectUpdatesDialogView
    {
        /// <summary>
        /// Set in Init and used for the window icon, the search filter, cancel, and the system
        /// handed to the repository dialog; every handler that touches it assumes Init has run.
        /// </summary>
        private ISelectUpdatesDialogController _controller;
        /// <summary>
        /// Ellipsis appended by GetShortenString when text is too wide; its length is also how many
        /// trailing characters are replaced first.
        /// </summary>
        private const string SPLIT_STRING = "…";
        /// <summary>
        /// Starts false, so the ExpandCollapseRightPanel call in Init shows the detail panel; each
        /// click on the expand/collapse picture flips it.
        /// </summary>
        private bool _collapsed;
        /// <summary>
        /// Splitter distance saved on collapse and restored on expand; Init seeds it from the
        /// designer layout so the first expand keeps the starting position.
        /// </summary>
        private int _splitterPosition;
        /// <summary>
        /// Size in MB per item Id, rebuilt by GetFileSizeInfo on each list refresh and read by the
        /// bottom label and the detail panel; an Id missing from it counts as 0.
        /// </summary>
        private IDictionary<Guid, float> _fileSizesInMB;
        /// <summary>
        /// One-shot timer that batches selection changes into a single RefreshLabels call.
        /// </summary>
        private System.Windows.Forms.Timer _uiRefreshTimer;
        /// <summary>
        /// Pixel offsets for the detail panel: 28 is added below the dependencies label panel, 50
        /// below the error panel, and 15 is the height of each generated label and the gap used
        /// when stacking the boxes.
        /// </summary>
        private const int INITIAL_DEPENDENCIES_LOCATION_X = 20;
        private const int INITIAL_DEPENDENCIES_LOCATION_Y = 28;
        private const int INITIAL_ERRORMESSAGE_LOCATION_Y = 50;
        private const int INITIAL_DEPENDENCIES_LABEL_HEIGHT = 15;
        /// <summary>
        /// Height of the error box as last laid out by CreateErrorMessagesLabels; collapsing that
        /// box moves the boxes below it up by this height minus 35.
        /// </summary>
        private int _errorMessageFroupFullHeight;
        /// <summary>
        /// Text last rendered into the error and dependencies panels, kept so reopening those boxes
        /// can rebuild their labels; RefreshLabels resets both to empty.
        /// </summary>
        private string _errorMessage = String.Empty;

        private string _dependencies = String.Empty;

        /// <summary>
        /// Initializes a new instance of the dialog.
        /// </summary>
        public SelectUpdatesDialog()
        {
            // InitializeComponent creates the group boxes, so it must run before the palette
            // colors below replace the designer's line colors.
            InitializeComponent();

            // All seven detail boxes take the same task group box color from the current product
            // palette.
            this.quarorioGroupBoxName.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
            this.quarorioGroupBoxVersion.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
            this.quarorioGroupBoxErrorUpdateType.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
            this.quarorioGroupBoxSize.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
            this.quarorioGroupBoxDate.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
            this.quarorioGroupBoxOwner.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
            this.quarorioGroupBoxDependencies.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.TaskGroupBox);
        }

        /// <summary>
        /// Initializes the update dialog view performs post initializing methods and adds all required events
        /// </summary>
        /// <param name="controller">The dialog controller.</param>
        public void Init(ISelectUpdatesDialogController controller)
        {
            _controller = controller;
            this.Icon = _controller.ProductIcon;
            // The splitter distance is captured before ExpandCollapseRightPanel, which, with
            // _collapsed still false, writes this value back.
            _splitterPosition = _splitContainer.SplitterDistance;

            // Groups are created once here; UpdateListView only looks them up by Tag, so rows get
            // no group if this has not run.
            UpdateGroups();

            ExpandCollapseRightPanel();
            // The detail boxes stay hidden until RefreshLabels finds a selected row.
            ShowHideInfoPanelControls(false);

            // ItemCheck runs before a check state changes and may veto it; ItemChecked runs after
            // the change and spreads it to related rows and the bottom label.
            _lvUpdateItems.ItemCheck += new ItemCheckEventHandler(_lvUpdateItems_ItemCheck);
            _lvUpdateItems.ItemChecked += new ItemCheckedEventHandler(_lvUpdateItems_ItemChecked);
            _lvUpdateItems.KeyDown += new KeyEventHandler(_lvUpdateItems_KeyDown);
            _lvUpdateItems.FullRowSelect = true;
            _lvUpdateItems.ShowItemToolTips = true;
            toolTipShortDescription.ShowAlways = true;
            _lvUpdateItems.MouseLeave += new EventHandler(_lvUpdateItems_MouseLeave);

            // The size dictionary and timer exist only after Init, so UpdateViewFromModel and
            // selection events must not arrive before it.
            _fileSizesInMB = new Dictionary<Guid, float>();
            _uiRefreshTimer = new System.Windows.Forms.Timer();
            _uiRefreshTimer.Interval = 300;
            _uiRefreshTimer.Tick += new EventHandler(_uiRefreshTimer_Tick);

            ListViewHelper.EnableDoubleBuffer(_lvUpdateItems);
        }

        /// <summary>
        /// Updates the view from model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void UpdateViewFromModel(SelectUpdatesDialogModel model)
        {
            // Calls from a non-UI thread are re-posted with BeginInvoke and return at once, so the
            // rows may not be rebuilt yet when this returns; only FileUpdateItems is read from the
            // model.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => UpdateViewFromModel(model)));
                return;
            }
            UpdateListView(model.FileUpdateItems);
        }

        /// <summary>
        /// Updates the list view.
        /// </summary>
        /// <param name="items">The update list.</param>
        private void UpdateListView(IEnumerable<SelectUpdatesDialogItem> items)
        {
            // BeginUpdate and EndUpdate bracket the rebuild so the list redraws once; every old
            // row is dropped and rebuilt from the model.
            _lvUpdateItems.BeginUpdate();

            _lvUpdateItems.Items.Clear();

            foreach (SelectUpdatesDialogItem item in items)
            {
                ListViewItem lvi = new ListViewItem();
                // ParseItemGroup maps profiles and device links onto other groups because
                // UpdateGroups creates none for those two types; every other type has its own
                // group, so the loop below finds one for each row.
                EntityType type = ParseItemGroup(item);
            
                foreach (ListViewGroup group in _lvUpdateItems.Groups)
                {
                    if ((EntityType)group.Tag == type)
                    {
                        lvi.Group = group;
                        break;
                    }
                }

                // Without this the red fore color on the update type cell would be ignored in
                // favor of the row style.
                lvi.UseItemStyleForSubItems = false;
                lvi.Tag = item;
                // Checked is set before the row joins the list, so building rows does not raise
                // ItemChecked or cascade selections.
                lvi.Checked = item.IsSelected;
                // The text and four sub-items follow the designer's column order: source, update
                // type, name, version, date.
                lvi.Text = GetSourceText(item.Source);

                lvi.SubItems.Add(GetEntityUpdateType(item.UpdateType));
                lvi.SubItems.Add(item.EntityName);
                lvi.SubItems.Add(item.Version);
                lvi.SubItems.Add(item.Date.ToShortDateString());

                // SubItems[1] is the update type cell; errored rows are also locked against
                // checking by the ItemCheck handler.
                if (item.UpdateType == EntityUpdateType.Error)
                {
                    lvi.SubItems[1].ForeColor = Color.Red;
                }
                _lvUpdateItems.Items.Add(lvi);
            }

            _lvUpdateItems.EndUpdate();

            // Sizes are recomputed once the rows exist and before UpdateBottomLabelInfo, which
            // sums them for the checked rows.
            GetFileSizeInfo(_lvUpdateItems.Items);

            UpdateBottomLabelInfo();
        }

        /// <summary>
        /// Updates the groups for the update list.
        /// </summary>
        private void UpdateGroups()
        {
            // Adds one group per EntityType value except DeviceLink and Profile; each group's Tag
            // holds its type for the comparison in UpdateListView.
            foreach (EntityType dlType in Enum.GetValues(typeof(EntityType)))
            {
                if (dlType != EntityType.DeviceLink && dlType != EntityType.Profile)
                {
                    ListViewGroup group = new ListViewGroup();
                    group.Header = GetGroupHeader(dlType);
                    group.Tag = dlType;
                    _lvUpdateItems.Groups.Add(group);
                }
            }
        }

        /// <summary>
        /// Collapses or expands the right panel of the update view.
        /// </summary>
        private void ExpandCollapseRightPanel()
        {
            // Collapsing saves the splitter distance before hiding Panel2, and expanding restores
            // it before showing Panel2; the picture shows the action the next click will take.
            if (_collapsed)
            {
                _picboxCollapseExpandRightPanel.Image = Resources.info_expand;
                _splitterPosition = _splitContainer.SplitterDistance;
                _splitContainer.Panel2Collapsed = true;
                _splitContainer.Panel2.Hide();
            }
            else
            {
                _picboxCollapseExpandRightPanel.Image = Resources.info_collapse;
                _splitContainer.SplitterDistance = _splitterPosition;
                _splitContainer.Panel2Collapsed = false;
                _splitContainer.Panel2.Show();
            }
        }

        /// <summary>
        /// Updates the info label on the bottom of the form.
        /// </summary>
        private void UpdateBottomLabelInfo()
        {
            // Counts the checked rows and sums their sizes from _fileSizesInMB; with two checked
            // rows of 1.5 and 0.25 MB, UpdateLabelInfoText is formatted with 2 as argument 0 and
            // "1.75" as argument 1.
            int filesCount = 0;
            IList<Guid> items = new List<Guid>();
            string fileSize;

            foreach (ListViewItem lvi in _lvUpdateItems.Items)
            {
                if (lvi != null && lvi.Checked == true)
                {
                    filesCount++;
                    items.Add(((SelectUpdatesDialogItem) lvi.Tag).Id);
                }
            }

            fileSize = GetFileSizesInMbForListViewItems(items).ToString("0.00");

            _lblUpdateInfo.Text = String.Format(Resources.UpdateLabelInfoText, filesCount, fileSize);
        }

        /// <summary>
        /// Shows or hides the controls from the right panel of the update info.
        /// </summary>
        /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
        private void ShowHideInfoPanelControls(bool isVisible)
        {
            quarorioGroupBoxDate.Visible = isVisible;
            quarorioGroupBoxDependencies.Visible = isVisible;
            quarorioGroupBoxErrorUpdateType.Visible = isVisible;
            quarorioGroupBoxName.Visible = isVisible;
            quarorioGroupBoxOwner.Visible = isVisible;
            quarorioGroupBoxSize.Visible = isVisible;
            quarorioGroupBoxVersion.Visible = isVisible;
        }

        /// <summary>
        /// Gets all the file sizes for all items that are to be updated.
        /// </summary>
        /// <param name="listViewItems">The file list.</param>
        /// <returns>The file sizes in MB by item id.</returns>
        private IDictionary<Guid, float> GetAllFileSizes(IList<ListViewItem> listViewItems)
        {
            // One list of counted file paths is shared by all rows, so a file referenced by
            // several rows counts only toward the first in list order: if X and Y both reference
            // the same 2 MB file, X gets 2 and Y gets 0 for it.
            IDictionary<Guid, float> filesSizes = new Dictionary<Guid, float>();
            List<string> alreadyCountedReferences = new List<string>();
            
            foreach (ListViewItem item in listViewItems)
            {
                if (item != null)
                {
                    SelectUpdatesDialogItem selectUpdatesDialogItem = (SelectUpdatesDialogItem) item.Tag;

                    // Dictionary.Add throws ArgumentException if two rows carry the same Id.
                    filesSizes.Add(selectUpdatesDialogItem.Id, GetItemFilesSizeInMb((SelectUpdatesDialogItem)item.Tag, ref alreadyCountedReferences));
                }
            }

            return filesSizes;
        }

        /// <summary>
        /// Gets the size of the files combined, from a list of items.
        /// </summary>
        /// <param name="listViewItemIDs">The current list of items.</param>
        /// <returns>The combined size in MB.</returns>
        private float GetFileSizesInMbForListViewItems(IList<Guid> listViewItemIDs)
        {
            // Ids with no recorded size add nothing, so an empty Id list gives 0.
            float totalFileSize = 0;

            foreach (var listViewItemId in listViewItemIDs)
            {
                if (_fileSizesInMB.ContainsKey(listViewItemId))
                {
                    totalFileSize += _fileSizesInMB[listViewItemId];
                }
            }

            return totalFileSize;
        }

        /// <summary>
        /// Gets the size of the files of a single item.
        /// </summary>
        /// <param name="itemID">The id of the item.</param>
        /// <returns>The size in MB.</returns>
        private float GetFileSizesInMbForListViewItems(Guid itemID)
        {
            // Single-Id form used by the detail panel; an unknown Id gives 0.
            float totalFileSize = 0;

            if (_fileSizesInMB.ContainsKey(itemID))
            {
                totalFileSize += _fileSizesInMB[itemID];
            }
            return totalFileSize;
        }

        /// <summary>
        /// Gets the sizes of the files to be updated.
        /// </summary>
        private void GetFileSizeInfo(ListView.ListViewItemCollection items)
        {
            // Copies the rows into a list that GetAllFileSizes accepts; when the list view is
            // empty the existing dictionary is left as it was.
            IList<ListViewItem> listViewItems = new List<ListViewItem>();
            foreach (Object item in items)
            {
                if (item is ListViewItem)
                    listViewItems.Add((ListViewItem)item);
            }

            if (listViewItems.Count > 0)
                _fileSizesInMB = GetAllFileSizes(listViewItems);
        }

        /// <summary>
        /// Handles the ItemChecked event of the List view control - _lvUpdateItems 
        /// and updates selection and label of the update view
        /// according to the new selection.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ItemCheckedEventArgs"/> 
        /// instance containing the event data.</param>
        void _lvUpdateItems_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The new state is already applied here, after ItemCheck has run, so UpdateSelection
            // writes it to the model item and cascades it before the label is recomputed.
            UpdateSelection(e.Item);

            UpdateBottomLabelInfo();
        }

        /// <summary>
        /// Handles the ItemCheck event of the List view control - _lvUpdateItems.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ItemCheckEventArgs"/> 
        /// instance containing the event data.</param>
        void _lvUpdateItems_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Setting NewValue back to CurrentValue cancels the change for installed or errored
            // rows, or while exactly Control or exactly Shift is held; ModifierKeys is compared
            // for equality, so Control and Shift together does not block.
            SelectUpdatesDialogItem referencedItem = (SelectUpdatesDialogItem)_lvUpdateItems.Items[e.Index].Tag;
            if (referencedItem != null)
            {
                if (referencedItem.UpdateType == EntityUpdateType.Installed || referencedItem.UpdateType == EntityUpdateType.Error ||
                    Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift)
                {
                    e.NewValue = e.CurrentValue;
                    return;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the picboxCollapseExpandRightPanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _picboxCollapseExpandRightPanel_Click(object sender, EventArgs e)
        {
            _collapsed = !_collapsed;
            ExpandCollapseRightPanel();
        }

        /// <summary>
        /// Handles the Click event of the _btnSelectAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _btnSelectAll_Click(object sender, EventArgs e)
        {
            // ItemChecked is detached during the loop so the label is computed once at the end,
            // and UpdateSelection is called directly instead; ItemCheck stays attached, so
            // installed and errored rows keep their state.
            _lvUpdateItems.ItemChecked -= _lvUpdateItems_ItemChecked;
            foreach (ListViewItem i in _lvUpdateItems.Items)
            {
                i.Checked = true;
                UpdateSelection(i);
            }
            _lvUpdateItems.ItemChecked += _lvUpdateItems_ItemChecked;
            UpdateBottomLabelInfo();
        }

        /// <summary>
        /// Handles the Click event of the _btnDeselectAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _btnDeselectAll_Click(object sender, EventArgs e)
        {
            // Same pattern as select all: each row is unchecked and UnselectParents runs for it
            // while ItemChecked is detached.
            _lvUpdateItems.ItemChecked -= _lvUpdateItems_ItemChecked;
            foreach (ListViewItem i in _lvUpdateItems.Items)
            {
                i.Checked = false;
                UpdateSelection(i);
            }
            _lvUpdateItems.ItemChecked += _lvUpdateItems_ItemChecked;
            UpdateBottomLabelInfo();
        }
        /// <summary>
        /// Handles the Click event of the repository button, so it opens the repository exchange dialog
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnRepository_Click(object sender, EventArgs e)
        {
            // Opens the repository exchange dialog modally for the controller's system;
            // RefreshLabels shows this button only when the shown item reports a repository error.
            RepositoryExchangeDlg repExchDialog = new RepositoryExchangeDlg(_controller.CPSystem);
            repExchDialog.ShowDialog();
        }

        /// <summary>
        /// Handles the Click event of the _picBoxSearch control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _picBoxSearch_Click(object sender, EventArgs e)
        {
            // Clearing the text raises TextChanged, which resets the icon and sends an empty
            // filter; the box is disabled while the text is empty, so it only works as a clear
            // button.
            _tbSearchList.Text = String.Empty;
        }

        /// <summary>
        /// Handles the TextChanged event of the _tbSearchList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _tbSearchList_TextChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(_tbSearchList.Text))
            {
                _picBoxSearch.Enabled = true;
                _picBoxSearch.Image = Resources.search_display_clear;
            }
            else
            {
                _picBoxSearch.Enabled = false;
                _picBoxSearch.Image = Resources.search_display_search;
            }

            // A fresh model carrying only Filter goes to the controller on every keystroke; the
            // rows change only when UpdateViewFromModel is called.
            SelectUpdatesDialogModel model = new SelectUpdatesDialogModel();
            model.Filter = _tbSearchList.Text;
            _controller.UpdateModelFromView(model);
        }

        /// <summary>
        /// Handles the ItemSelectionChanged event of the _lvUpdateItems control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ListViewItemSelectionChangedEventArgs"/> instance containing the event data.</param>
        private void _lvUpdateItems_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The timer starts on the first change and later changes do not restart it, so Ctrl+A
            // over 50 rows leads to one RefreshLabels about 300 ms after the first event.
            if (!_uiRefreshTimer.Enabled)
            {
                _uiRefreshTimer.Start();
            }
        }

        /// <summary>
        /// Pop up Labels containing the error messages on the error panel
        /// </summary>
        /// <param name="errorMessage">All error messages seperated by newline</param>
        private void CreateErrorMessagesLabels(String errorMessage)
        {
            // Splits on carriage return and line feed characters with empty entries dropped and
            // stacks one 15-pixel label per line; for three messages the panel becomes 3 × 15 + 10
            // = 55 pixels and the box 55 + 50 + 5 = 110.
            panelErrorMessage.Controls.Clear();
            int panelHeight = 0;
            string[] errorMessages = errorMessage.Split(Environment.NewLine.ToArray(), StringSplitOptions.RemoveEmptyEntries);

            if (errorMessages != null && errorMessages.Length > 0)
            {
                foreach (var error in errorMessages)
                {
                    Label label = new Label();
                    label.AutoSize = false;

                    label.Location = new Point(0, panelHeight);

                    label.Font = new Font("Verdana",
                        10, FontStyle.Regular, GraphicsUnit.Pixel);

                    // Width leaves a 15-pixel margin; AutoEllipsis and the per-label tooltip keep
                    // long lines readable in full.
                    label.Width = panelErrorMessage.Width - INITIAL_DEPENDENCIES_LABEL_HEIGHT;
                    label.Height = INITIAL_DEPENDENCIES_LABEL_HEIGHT;
                    label.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    label.AutoEllipsis = true;
                    ToolTip tipForPathLabel = new ToolTip();
                    tipForPathLabel.SetToolTip(label, error);
                    label.Text = error;
                    panelErrorMessage.Controls.Add(label);

                    panelHeight += label.Height;
                }
                panelErrorMessage.Height = panelHeight + 10;
                quarorioGroupBoxErrorUpdateType.Height = panelErrorMessage.Height + INITIAL_ERRORMESSAGE_LOCATION_Y + 5;
            }

            // The box height is saved for the collapse handler; with empty text no labels are made
            // and the box keeps its current height.
            _errorMessageFroupFullHeight = quarorioGroupBoxErrorUpdateType.Height;
            _errorMessage = errorMessage;

            // The lower boxes are placed absolutely: Size sits 15 pixels below Name's top plus the
            // heights of Name, Version and the error box, and each later box starts where the one
            // above ends.
            quarorioGroupBoxSize.Location = new Point(quarorioGroupBoxSize.Location.X, (INITIAL_DEPENDENCIES_LABEL_HEIGHT + quarorioGroupBoxName.Location.Y + quarorioGroupBoxName.Height + quarorioGroupBoxVersion.Height + quarorioGroupBoxErrorUpdateType.Height));
            quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, (quarorioGroupBoxSize.Location.Y + quarorioGroupBoxSize.Height));
            quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, (quarorioGroupBoxDate.Location.Y + quarorioGroupBoxDate.Height));
            quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, (quarorioGroupBoxOwner.Location.Y + quarorioGroupBoxOwner.Height));
        }
        /// <summary>
        /// Pop up Labels containing the dependencie names on the dependencies panel
        /// </summary>
        /// <param name="dependenciesTooltip">Tooltip containing the dependencie names seperated by newline</param>
        private void CreateDependeciesLabels(String dependenciesTooltip)
        {
            // Same stacking as the error panel; four names give a 70-pixel panel and a 70 + 28 =
            // 98 pixel box, and no other box moves because this one is last.
            panelLabels.Controls.Clear();
            int panelHeight = 0;
            string[] dependencies = dependenciesTooltip.Split(Environment.NewLine.ToArray(), StringSplitOptions.RemoveEmptyEntries);

            if (dependencies != null && dependencies.Length > 0)
            {
                foreach (var dependencie in dependencies)
                {
                    Label label = new Label();
                    label.AutoSize = false;

                    label.Location = new Point(0, panelHeight);

                    label.Font = new Font("Verdana",
                        10, FontStyle.Regular, GraphicsUnit.Pixel);

                    label.Width = (panelLabels.Width) - 15;
                    label.Height = INITIAL_DEPENDENCIES_LABEL_HEIGHT;
                    label.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    label.AutoEllipsis = true;
                    ToolTip tipForPathLabel = new ToolTip();
                    tipForPathLabel.SetToolTip(label, dependencie);
                    label.Text = dependencie;
                    panelLabels.Controls.Add(label);

                    panelHeight += label.Height;
                }
                panelLabels.Height = panelHeight + 10;
                quarorioGroupBoxDependencies.Height = panelLabels.Height + INITIAL_DEPENDENCIES_LOCATION_Y;
            }

            _dependencies = dependenciesTooltip;
        }

        /// <summary>
        /// Each ShowHideChanged handler shifts every box below the toggled one by a fixed 25
        /// pixels, down on open and up on close; the stack order is Name, Version, error/update
        /// type, Size, Date, Owner, Dependencies.
        /// </summary>
        private void quarorioGroupBoxName_ShowHideChanged(object sender, EventArgs e)
        {
            if (quarorioGroupBoxName.Open == true)
            {
                quarorioGroupBoxVersion.Location = new Point(quarorioGroupBoxVersion.Location.X, quarorioGroupBoxVersion.Location.Y + 25);
                quarorioGroupBoxErrorUpdateType.Location = new Point(quarorioGroupBoxErrorUpdateType.Location.X, quarorioGroupBoxErrorUpdateType.Location.Y + 25);
                quarorioGroupBoxSize.Location = new Point(quarorioGroupBoxSize.Location.X, quarorioGroupBoxSize.Location.Y + 25);
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y + 25);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y + 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y + 25);
            }
            else
            {
                quarorioGroupBoxVersion.Location = new Point(quarorioGroupBoxVersion.Location.X, quarorioGroupBoxVersion.Location.Y - 25);
                quarorioGroupBoxErrorUpdateType.Location = new Point(quarorioGroupBoxErrorUpdateType.Location.X, quarorioGroupBoxErrorUpdateType.Location.Y - 25);
                quarorioGroupBoxSize.Location = new Point(quarorioGroupBoxSize.Location.X, quarorioGroupBoxSize.Location.Y - 25);
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y - 25);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y - 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y - 25);
            }
        }

        private void quarorioGroupBoxVersion_ShowHideChanged(object sender, EventArgs e)
        {
            if (quarorioGroupBoxVersion.Open == true)
            {
                quarorioGroupBoxErrorUpdateType.Location = new Point(quarorioGroupBoxErrorUpdateType.Location.X, quarorioGroupBoxErrorUpdateType.Location.Y + 25);
                quarorioGroupBoxSize.Location = new Point(quarorioGroupBoxSize.Location.X, quarorioGroupBoxSize.Location.Y + 25);
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y + 25);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y + 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y + 25);
            }
            else
            {
                quarorioGroupBoxErrorUpdateType.Location = new Point(quarorioGroupBoxErrorUpdateType.Location.X, quarorioGroupBoxErrorUpdateType.Location.Y - 25);
                quarorioGroupBoxSize.Location = new Point(quarorioGroupBoxSize.Location.X, quarorioGroupBoxSize.Location.Y - 25);
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y - 25);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y - 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y - 25);
            }
        }

        /// <summary>
        /// The error box varies in height, so closing it moves the lower boxes up by its last full
        /// height minus 35 (a 110-pixel box moves them up 75), and opening rebuilds its labels,
        /// which places those boxes absolutely again.
        /// </summary>
        private void quarorioGroupBoxErrorUpdateType_ShowHideChanged(object sender, EventArgs e)
        {
            if (quarorioGroupBoxErrorUpdateType.Open == true)
            {
                CreateErrorMessagesLabels(_errorMessage);
            }
            else 
            {
                quarorioGroupBoxSize.Location = new Point(quarorioGroupBoxSize.Location.X, quarorioGroupBoxSize.Location.Y - _errorMessageFroupFullHeight + 35);
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y - _errorMessageFroupFullHeight + 35);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y - _errorMessageFroupFullHeight + 35);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y - _errorMessageFroupFullHeight + 35);
            }
        }

        private void quarorioGroupBoxSize_ShowHideChanged(object sender, EventArgs e)
        {
            if (quarorioGroupBoxSize.Open == true)
            {
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y + 25);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y + 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y + 25);
            }
            else
            {
                quarorioGroupBoxDate.Location = new Point(quarorioGroupBoxDate.Location.X, quarorioGroupBoxDate.Location.Y - 25);
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y - 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y - 25);
            }
        }

        private void quarorioGroupBoxDate_ShowHideChanged(object sender, EventArgs e)
        {
            if (quarorioGroupBoxDate.Open == true)
            {
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y + 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y + 25);
            }
            else
            {
                quarorioGroupBoxOwner.Location = new Point(quarorioGroupBoxOwner.Location.X, quarorioGroupBoxOwner.Location.Y - 25);
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y - 25);
            }
        }

        private void quarorioGroupBoxDependencies_ShowHideChanged(object sender, EventArgs e)
        {
            // Opening rebuilds the labels from the saved text; closing moves nothing since no box
            // sits below.
            if (quarorioGroupBoxDependencies.Open == true)
            {
                CreateDependeciesLabels(_dependencies);
            }
        }

        private void quarorioGroupBoxOwner_ShowHideChanged(object sender, EventArgs e)
        {
            if (quarorioGroupBoxOwner.Open == true)
            {
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y + 25);
            }
            else
            {
                quarorioGroupBoxDependencies.Location = new Point(quarorioGroupBoxDependencies.Location.X, quarorioGroupBoxDependencies.Location.Y - 25);
            }
        }

        void _lvUpdateItems_MouseLeave(object sender, EventArgs e)
        {
            // Hides the tooltip anchored to the form when the pointer leaves the list.
            toolTipShortDescription.Hide( this );
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            // The controller is told about the cancel through a model with Cancel set before the
            // form closes; the designer also gives this button DialogResult.Cancel.
            var model = new SelectUpdatesDialogModel();
            model.Cancel = true;
            _controller.UpdateModelFromView(model);
            Close();
        }

        private void _btnOk_Click(object sender, EventArgs e)
        {
            // OK only closes, because UpdateSelection has already written IsSelected onto the
            // model item on each check change.
            Close();
        }
    
        /// <summary>
        /// Handles the Tick event of the _uiRefreshTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _uiRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot, giving one refresh per burst of selection
            // changes.
            _uiRefreshTimer.Stop();
            RefreshLabels();
        }

        private void _lvUpdateItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A highlights every row without touching check states; ItemCheck also ignores
            // check changes while Control alone is held.
            if (e.Control && e.KeyCode == Keys.A)
            {
                foreach (var item in this._lvUpdateItems.Items)
                {
                    ((ListViewItem)item).Selected = true;
                }
            }
        }

        private void UpdateSelection(ListViewItem lvi)
        {
            // Checking selects what the item references and unchecking drops rows that reference
            // it: with A referencing B in the same source, checking A checks B and unchecking B
            // unchecks A; while ItemChecked is attached each such change raises it again, so
            // chains of references are followed.
            SelectUpdatesDialogItem referencedItem = (SelectUpdatesDialogItem)lvi.Tag;
            if (referencedItem != null)
            {
                referencedItem.IsSelected = lvi.Checked;

                if (lvi.Checked)
                {
                    SelectReferences(referencedItem);
                }
                else
                {
                    UnselectParents(referencedItem);
                }
            }
        }

        private void UnselectParents(SelectUpdatesDialogItem item)
        {
            foreach (ListViewItem i in _lvUpdateItems.Items)
            {
                if (i == null)
                {
                    continue;
                }
                SelectUpdatesDialogItem itemi = (SelectUpdatesDialogItem)i.Tag;

                if (itemi == null)
                {
                    continue;
                }

                // Matches rows from the same source whose references include this item's EntityId,
                // that is, the rows that depend on it.
                if (itemi.Source == item.Source && itemi.ReferencedEntities.Contains(item.EntityId))
                {
                    i.Checked = false;
                }
            }
        }

        private void SelectReferences(SelectUpdatesDialogItem fui)
        {
            foreach (ListViewItem i in this._lvUpdateItems.Items)
            {
                if (i == null)
                {
                    continue;
                }
                SelectUpdatesDialogItem itemi = (SelectUpdatesDialogItem)i.Tag;

                if (itemi == null)
                {
                    continue;
                }

                // Matches rows from the same source whose EntityId is among this item's
                // references.
                if (itemi.Source == fui.Source && fui.ReferencedEntities.Contains(itemi.EntityId))
                {
                    i.Checked = true;
                }
            }
        }

        private void RefreshLabels()
        {
            // Panels, box heights and saved texts are reset to defaults before filling them for
            // the new row, so a row without dependencies or errors shows empty panels.
            panelLabels.Controls.Clear();
            panelErrorMessage.Controls.Clear();
            quarorioGroupBoxDependencies.Height = 30;
            quarorioGroupBoxErrorUpdateType.Height = 100;
            panelLabels.Height = 30;
            panelErrorMessage.Height = 48;
            _dependencies = String.Empty;
            _errorMessage = String.Empty;
            if (this._lvUpdateItems.SelectedItems.Count > 0)
            {
                ShowHideInfoPanelControls(true);

                SelectUpdatesDialogItem item = null;
                // The focused row wins over the first selected one, so the panel follows the row
                // the user last moved to.
                if (_lvUpdateItems.FocusedItem != null)
                {
                    item = (SelectUpdatesDialogItem)_lvUpdateItems.FocusedItem.Tag;
                }
                else
                {
                    item = (SelectUpdatesDialogItem)_lvUpdateItems.SelectedItems[0].Tag;
                }

                if (item != null)
                {
                    labelDate.Text = item.Date.ToShortDateString();
                    // Dependency and error labels are built only for non-empty text; otherwise the
                    // lower boxes keep the positions of the last layout.
                    if (!string.IsNullOrEmpty(item.DependenciesTooltip))
                    {
                        CreateDependeciesLabels(item.DependenciesTooltip);
                    }
                    labelUpdateType.Text = item.UpdateType.ToString();
                    if (!string.IsNullOrEmpty(item.ErrorMessage))
                    {
                        CreateErrorMessagesLabels(item.ErrorMessage);
                    }
                    labelName.Text = item.EntityName;
                    labelOwner.Text = item.Account;
                    // The cached size is rounded to two places, so 1.2345 shows as "1.23 MB".
                    labelSize.Text = Math.Round(this.GetFileSizesInMbForListViewItems(item.Id), 2).ToString() + " MB";
                    labelVersion.Text = item.Version;
                    btnRepository.Visible = item.IsRepositoryError;

                }

            }
            else
            {
                ShowHideInfoPanelControls(false);
            }
        }

        /// <summary>
        /// Gets the size of the files to be updated.
        /// </summary>
        /// <param name="item"> The file List.</param>
        /// <param name="listOfAlreadyCountedReferences">The files that were already counted.</param>
        /// <returns>The size in MB.</returns>
        private static float GetItemFilesSizeInMb(SelectUpdatesDialogItem item, ref List<string> listOfAlreadyCountedReferences)
        {
            // Sums the byte lengths of existing files not counted for an earlier row and divides
            // by 1,048,576 (1024 × 1024), so 3,145,728 bytes give 3.0; missing files are still
            // added to the counted list, so no later row counts them.
            float totalFileSize = 0;
            foreach (string referencedFile in item.ReferencedFiles)
            {
                if (listOfAlreadyCountedReferences.Contains(referencedFile))
                {
                    continue;
                }
                listOfAlreadyCountedReferences.Add(referencedFile);

                if (File.Exists(referencedFile))
                {
                    FileInfo fileInfo = new FileInfo(referencedFile);
                    totalFileSize += fileInfo.Length;
                }
            }

            if (totalFileSize > 0)
            {
                totalFileSize = (totalFileSize / 1048576);
                return totalFileSize;
            }
            else
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// Gets the group header.
        /// </summary>
        /// <param name="dlType">Type of the dl.</param>
        /// <returns>headerName</returns>
        private static string GetGroupHeader(EntityType dlType)
        {
            // Returns a localized header for the four types that get groups; any other type gets
            // an empty header.
            string headerName = string.Empty;
            switch (dlType)
            {
                case EntityType.CalibrationTarget:
                    headerName = QUARORIO.Localized.Resources.Properties.Resources.Calibration;
                    break;
                case EntityType.Media:
                    headerName = QUARORIO.Localized.Resources.Properties.Resources.Main_System_MediaTab;
                    break;
                case EntityType.ProofStandard:
                    headerName = QUARORIO.Localized.Resources.Properties.Resources.Main_System_StandardTab;
                    break;
                case EntityType.SpotColor:
                    headerName = QUARORIO.Localized.Resources.Properties.Resources.Main_System_SpotColorTab;
                    break;
            }
            return headerName;
        }

        /// <summary>
        /// Gets the entity update type.
        /// </summary>
        /// <param name="entityUpdateType">Type of the entity update.</param>
        /// <returns>The localized update type text.</returns>
        private static string GetEntityUpdateType(EntityUpdateType entityUpdateType)
        {
            // Update types not listed here give an empty cell.
            string updateType = string.Empty;

            switch (entityUpdateType)
            {
                case EntityUpdateType.New:
                    updateType = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_UpdateTypeNew;
                    break;
                case EntityUpdateType.Update:
                    updateType = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_UpdateTypeUpdate;
                    break;
                case EntityUpdateType.Error:
                    updateType = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_UpdateTypeError;
                    break;
                case EntityUpdateType.Installed:
                    updateType = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_UpdateTypeInstalled;
                    break;
            }

            return updateType;
        }

        /// <summary>
        /// Gets the source text.
        /// </summary>
        /// <param name="updateDataType">Type of the update data.</param>
        /// <returns>The localized source text.</returns>
        private static string GetSourceText(UpdateDataType updateDataType)
        {
            // Sources not listed here give an empty cell.
            string src = string.Empty;

            switch (updateDataType)
            {
                case UpdateDataType.File:
                    src = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_SourceFile;
                    break;
                case UpdateDataType.Import:
                    src = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_SourceImport;
                    break;
                case UpdateDataType.OpenColor:
                    src = QUARORIO.Localized.Resources.Properties.Resources.FileLoadServiceFile_SourceOpenColor;
                    break;
            }

            return src;
        }

        /// <summary>
        /// Gets the shortened string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="width">The width.</param>
        /// <param name="g"> The drawing graphics</param>
        /// <param name="font"> The text font</param>
        /// <returns>The shortened text.</returns>
        private static string GetShortenString(string text, int width, Font font, Graphics g)
        {
            // A width of 0 returns the text unchanged; otherwise, if the measured width reaches
            // the limit, the last character becomes the ellipsis and the character before it is
            // removed until it fits, turning "Standar…" into "Standa…" on a pass.
            if (width != 0)
            {
                StringBuilder shortText = new StringBuilder(text);
                Label lbl = new Label();
                lbl.Font = font;
                lbl.Text = shortText.ToString();

                if (lbl.PreferredWidth >= width)
                {
                    shortText.Remove(shortText.Length - SPLIT_STRING.Length, SPLIT_STRING.Length);
                    shortText.Append(SPLIT_STRING);
                    // The first check still measures the untrimmed text, since lbl.Text is updated
                    // only inside the loop.
                    while (lbl.PreferredWidth >= width)
                    {
                        int index = shortText.ToString().IndexOf(SPLIT_STRING);
                        shortText.Remove(--index, 1);
                        lbl.Text = shortText.ToString();
                    }

                    return shortText.ToString();
                }

                return shortText.ToString();
            }
            return text;
        }

        /// <summary>
        /// Parses the group - device links are added to spot colors, profiles are added to standard.
        /// </summary>
        /// <param name="item">item</param>
        private static EntityType ParseItemGroup(SelectUpdatesDialogItem item)
        {
            // These two remaps must match the two types UpdateGroups leaves out, or such rows
            // would get no group.
            EntityType itemGroup = item.EntityType;
            if (itemGroup == EntityType.Profile)//Show profiles in standard group
            {
                itemGroup = EntityType.ProofStandard;
            }
            if (itemGroup == EntityType.DeviceLink)
            {
                itemGroup = EntityType.SpotColor;
            }
            return itemGroup;
        }
    }
}
