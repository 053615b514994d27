/*
 * Shows one tab of the database view as a four-column collapsible grid of printer type, medium,
 * calibration set, and then standard or spot colour depending on the tab type. Init stores the
 * system, makes the toolbar, subscribes one handler to seven update events and builds the first
 * tree. Every update or toolbar toggle leads to Reload, which saves the expanded state by text
 * path, builds a fresh tree from the pools, restores that state and hands the nodes to the grid.
 * The _showDisabled flag, set by the toolbar, decides in every builder whether non-activated items
 * are included.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements.DatabaseTab
{
    /// <summary>
    /// Page of the database tab: the calibration sets of every printer type and medium, each with
    /// the standards (standards tab) or spot colours (spot colours tab) that use it, as a grid of
    /// collapsible columns printer type - medium - calibration set - standard/spot colour.
    /// </summary>
    public class DatabaseTabPage : UserControl, IOutputTabPage
    {
        /// <summary>
        /// What the last column of the page lists.
        /// </summary>
        public enum TabType
        {
            StandardsTab,
            SpotColorsTab
        }

        #region Fields
        /// <summary>
        /// Fixed at construction; it picks the last column's header and whether calibration sets
        /// get standards or spot colours.
        /// </summary>
        private readonly TabType _tabType;
        private readonly IPrinterNodeImageCache _imageCache;
        private ICPSystem _cpSystem;
        private bool _active = true;
        /// <summary>
        /// False by default, so until the toolbar is checked only activated printer types, papers,
        /// calibration sets and details are listed.
        /// </summary>
        private bool _showDisabled;

        private Toolbar _toolbar;
        private DatabaseTabGridView _grid;
        #endregion

        /// <summary>
        /// Raised when the selected nodes change; the sender is the list of selected nodes.
        /// </summary>
        public event EventHandler<SelectedGridItemChangedEventArgs> SelectionChanged;

        public DatabaseTabPage(TabType tabType, PrinterNodeImageCache imageCache)
        {
            _tabType = tabType;
            _imageCache = imageCache;
            // _tabType is assigned first because InitializeComponent reads it to choose the last
            // column's header.
            InitializeComponent();
        }

        #region Properties
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public UserControl ToolBar
        {
            get { return _toolbar; }
        }

        public TabType Type
        {
            get { return _tabType; }
        }

        /// <summary>
        /// The selected nodes, in the order they were selected.
        /// </summary>
        public IList<HierarchicalDataNode> Selected
        {
            // Returns a new list, so callers can change it without touching the grid's own
            // selection.
            get { return new List<HierarchicalDataNode>(_grid.Selected); }
        }
        #endregion

        #region IOutputTabPage
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;

            // The toolbar is created here rather than in the constructor, so ToolBar returns null
            // until Init has run.
            _toolbar = new Toolbar();
            _toolbar.Name = _tabType == TabType.StandardsTab ? "StandardsToolbar" : "SpotColorsToolbar";
            _toolbar.CheckedChanged += ToolbarCheckedChanged;

            _cpSystem.UpdatesCollector.UpdatesCaliContainerEvent += UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesPaperTypeEvent += UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesPrinterTypeEvent += UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesStandardEvent += UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesStandardDetailsEvent += UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesSpotColorEvent += UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesSpotColorDetailEvent += UpdatesCollector_Updates;

            // Called last: Reload returns at once while _cpSystem is null, so the first tree can
            // only be built after the assignment above.
            Reload();
        }

        public void Exit()
        {
            // Exit before Init has nothing to unsubscribe.
            if (_cpSystem == null)
            {
                return;
            }
            _cpSystem.UpdatesCollector.UpdatesCaliContainerEvent -= UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesPaperTypeEvent -= UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesPrinterTypeEvent -= UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesStandardEvent -= UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesStandardDetailsEvent -= UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesSpotColorEvent -= UpdatesCollector_Updates;
            _cpSystem.UpdatesCollector.UpdatesSpotColorDetailEvent -= UpdatesCollector_Updates;
        }
        #endregion

        #region Tree
        /// <summary>
        /// Builds the tree again from the pools and keeps which nodes were expanded.
        /// </summary>
        public void Reload()
        {
            if (_cpSystem == null)
            {
                return;
            }

            // Expanded state is keyed by text path, not by node object, because BuildTree makes
            // all-new nodes on every reload.
            HashSet<string> expanded = new HashSet<string>();
            foreach (HierarchicalDataNode node in _grid.HierarchicalData)
            {
                CollectExpanded(node, string.Empty, expanded);
            }

            List<HierarchicalDataNode> root = BuildTree();
            foreach (HierarchicalDataNode node in root)
            {
                RestoreExpanded(node, string.Empty, expanded);
            }

            // Selection is cleared before the data is swapped, so no old node stays selected in
            // the new tree.
            _grid.ClearSelection();
            _grid.HierarchicalData = root;
            _grid.CreateFlatTable();
        }

        private List<HierarchicalDataNode> BuildTree()
        {
            ICPSystemPools pools = _cpSystem.SystemPools;
            Dictionary<Guid, PrinterNode> printerNodes = new Dictionary<Guid, PrinterNode>();
            Dictionary<string, HierarchicalDataNode> mediaNodes = new Dictionary<string, HierarchicalDataNode>();
            AppForm main = AppForm.Controling.Main;

            // Every printer type with papers shows them, also where no calibration set binds them.
            SortedList<string, Guid> printerTypes = _showDisabled ? pools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.TypesWithPapaers)
                : pools.PrinterTypePool.GetActivatedFilteredPrinterTypeIds(PrinterTypeFilter.TypesWithPapaers);
            foreach (Guid printerType in printerTypes.Values)
            {
                // A null name sorts first, and null papers are then skipped by the check below.
                foreach (PaperTypeClass paper in pools.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(printerType).Select(id => pools.PaperPool.GetPaperType(id)).OrderBy(p => p == null ? null : p.Name))
                {
                    if (paper != null && (_showDisabled || paper.ActivationStatus == CPTypes.ActivationStatus.Activated))
                    {
                        GetMediaNode(printerNodes, mediaNodes, printerType, paper.ID);
                    }
                }
            }

            // Second pass: a calibration set gets one node, with its own children, under every
            // medium of its master bindings, so a set bound to three printer/paper pairs shows
            // three times.
            foreach (CaliContainer caliSet in pools.CaliContainers.Get().OrderBy(c => c.Name))
            {
                if (!_showDisabled && caliSet.ActivationStatus != CPTypes.ActivationStatus.Activated)
                {
                    continue;
                }

                foreach (CaliContainer.Binding binding in caliSet.GetMasterBindings())
                {
                    // GetMediaNode creates missing nodes here too, so a binding whose printer type
                    // or paper was not listed in the first pass still gets a printer and medium
                    // node.
                    HierarchicalDataNode mediaNode = GetMediaNode(printerNodes, mediaNodes, binding.PrinterType, binding.PaperType);

                    CaliSetNode caliSetNode = new CaliSetNode(caliSet.Name);
                    caliSetNode.Tag = new TagInfo(caliSet.ID, caliSet.IsQUARORIOCaliContainer, false);
                    caliSetNode.Status = caliSet.ActivationStatus;
                    caliSetNode.Menu = main.CaliContainerContextMenu;
                    AddChild(mediaNode, caliSetNode);

                    if (_tabType == TabType.StandardsTab)
                    {
                        AddStandards(caliSetNode, caliSet.ID);
                    }
                    else
                    {
                        AddSpotColors(caliSetNode, caliSet.ID);
                    }
                }
            }

            // Printer types are kept by ID while building; only the finished list is sorted, by
            // displayed name.
            return printerNodes.Values.OrderBy(p => p.Text).Cast<HierarchicalDataNode>().ToList();
        }

        /// <summary>
        /// The node of the paper under the node of its printer type, both made the first time.
        /// </summary>
        private HierarchicalDataNode GetMediaNode(Dictionary<Guid, PrinterNode> printerNodes, Dictionary<string, HierarchicalDataNode> mediaNodes, Guid printerType, Guid paperType)
        {
            ICPSystemPools pools = _cpSystem.SystemPools;
            AppForm main = AppForm.Controling.Main;
            PrinterNode printerNode;
            if (!printerNodes.TryGetValue(printerType, out printerNode))
            {
                Type printerClass = pools.PrinterTypePool.GetPrinterClassType(printerType);
                string imageName = printerClass == null ? null : QUARORIOImageAttribute.GetImageNameForType(printerClass);
                printerNode = new PrinterNode(pools.PrinterTypePool.GetPrinterTypeName(printerType), _imageCache, imageName);
                printerNode.Tag = new TagInfo(printerType, false, false);
                printerNode.Menu = main.PrinterTypeContextMenu;
                printerNode.IsVisible = true;
                printerNodes.Add(printerType, printerNode);
            }

            // The key joins both IDs, so one paper used by two printer types gets a separate node
            // under each.
            string mediaKey = printerType.ToString() + paperType.ToString();
            HierarchicalDataNode mediaNode;
            if (!mediaNodes.TryGetValue(mediaKey, out mediaNode))
            {
                PaperTypeClass paper = pools.PaperPool.GetPaperType(paperType);
                // A paper ID the pool cannot resolve still gets a node, with empty text and the
                // activated status.
                mediaNode = new MediaNode(paper == null ? string.Empty : paper.Name);
                mediaNode.Tag = new TagInfo(paperType, false, false);
                mediaNode.Status = paper == null ? CPTypes.ActivationStatus.Activated : paper.ActivationStatus;
                mediaNode.Menu = main.PapersContextMenu;
                AddChild(printerNode, mediaNode);
                mediaNodes.Add(mediaKey, mediaNode);
            }
            return mediaNode;
        }

        private void AddStandards(HierarchicalDataNode caliSetNode, Guid caliSetID)
        {
            // Only details whose calibration-set list is non-null and holds this set are shown,
            // sorted by their parent's name.
            foreach (StandardDetail detail in _cpSystem.SystemPools.StdPool.GetDetail()
                .Where(d => d.CaliContainerIDs != null && d.CaliContainerIDs.Contains(caliSetID))
                .OrderBy(d => d.ParentName))
            {
                if (!_showDisabled && detail.ActivationStatus != CPTypes.ActivationStatus.Activated)
                {
                    continue;
                }
                StandardNode node = new StandardNode(detail.ParentName);
                // The tag carries the parent's ID and, in ID2, the detail's own ID.
                node.Tag = new TagInfo(detail.ParentID, detail.IsQUARORIO, false) { ID2 = detail.ID };
                node.Menu = AppForm.Controling.Main.StandardContextMenu;
                node.Status = detail.ActivationStatus;
                AddChild(caliSetNode, node);
            }
        }

        private void AddSpotColors(HierarchicalDataNode caliSetNode, Guid caliSetID)
        {
            foreach (SpotColorDetail detail in _cpSystem.SystemPools.SpotColorPool.GetDetail()
                .Where(d => d.CaliContainerIDs != null && d.CaliContainerIDs.Contains(caliSetID))
                .OrderBy(d => d.ParentName))
            {
                if (!_showDisabled && detail.ActivationStatus != CPTypes.ActivationStatus.Activated)
                {
                    continue;
                }
                SpotColorNode node = new SpotColorNode(detail.ParentName);
                // As with standards, the parent ID goes first and the detail ID in ID2.
                node.Tag = new TagInfo(detail.ParentID, false, false) { ID2 = detail.ID };
                node.Menu = AppForm.Controling.Main.SpotColorContext;
                node.Status = detail.ActivationStatus;
                AddChild(caliSetNode, node);
            }
        }

        /// <summary>
        /// Children are appended in call order, which is their display order; this is why every
        /// caller sorts before adding.
        /// </summary>
        private static void AddChild(HierarchicalDataNode parent, HierarchicalDataNode child)
        {
            child.Parent = parent;
            child.IsVisible = true;
            parent.Items.Add(child);
        }

        private static void CollectExpanded(HierarchicalDataNode node, string path, HashSet<string> expanded)
        {
            // A root "Printer" with medium "Matt" and set "Set1" gives the keys "/Printer",
            // "/Printer/Matt" and "/Printer/Matt/Set1"; nodes with the same text under the same
            // parent share one key.
            string key = path + "/" + node.Text;
            if (node.IsExpanded)
            {
                expanded.Add(key);
            }
            foreach (HierarchicalDataNode child in node.Items)
            {
                CollectExpanded(child, key, expanded);
            }
        }

        private static void RestoreExpanded(HierarchicalDataNode node, string path, HashSet<string> expanded)
        {
            string key = path + "/" + node.Text;
            // Every node is assigned, so nodes that did not exist before the reload start
            // collapsed.
            node.IsExpanded = expanded.Contains(key);
            foreach (HierarchicalDataNode child in node.Items)
            {
                RestoreExpanded(child, key, expanded);
            }
        }

        /// <summary>
        /// Expands or collapses every node of the page.
        /// </summary>
        public void ExpandCollapseAll(bool expand)
        {
            foreach (HierarchicalDataNode node in _grid.HierarchicalData)
            {
                SetExpanded(node, expand);
            }
            // The flat table is created again so the rows follow the changed flags, as Reload does
            // after setting new data.
            _grid.CreateFlatTable();
        }

        private static void SetExpanded(HierarchicalDataNode node, bool expand)
        {
            // Only nodes with children change, so leaves keep whatever flag they had.
            if (node.Items.Count > 0)
            {
                node.IsExpanded = expand;
            }
            foreach (HierarchicalDataNode child in node.Items)
            {
                SetExpanded(child, expand);
            }
        }
        #endregion

        #region Events
        private void UpdatesCollector_Updates(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // BeginInvoke needs a window handle, so updates that arrive before the handle exists
            // or after disposal are dropped.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            // The reload is queued on the control's thread and does not block the thread that
            // raised the update.
            BeginInvoke(new MethodInvoker(Reload));
        }

        private void ToolbarCheckedChanged(object sender, CheckChangedEventArgs e)
        {
            _showDisabled = e.Checked;
            // The new flag takes effect in the filters of BuildTree, AddStandards and
            // AddSpotColors during this reload.
            Reload();
        }

        private void GridSelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
            {
                // The sender is a copy of the selected nodes and the event arguments carry only
                // nulls, so handlers must read the selection from the sender.
                SelectionChanged(Selected, new SelectedGridItemChangedEventArgs(null, null));
            }
        }
        #endregion

        private void InitializeComponent()
        {
            _grid = new DatabaseTabGridView();
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            string lastColumn = _tabType == TabType.StandardsTab ? Resources.Main_System_StandardTab : Resources.Main_System_SpotColorTab;
            foreach (string header in new[] { Resources.Main_WorkflowModel_OutType, Resources.Main_System_MediaTab, Resources.Main_System_CaliSetTab, lastColumn })
            {
                DataGridViewColumn column = new DataGridViewColumn(new DataGridViewCollapsibleSpannedCell());
                column.HeaderText = header;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                _grid.Columns.Add(column);
            }
            _grid.VirtualMode = true;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.RowHeadersVisible = false;
            _grid.MultiSelect = true;
            _grid.BackgroundColor = Color.White;
            _grid.Dock = DockStyle.Fill;
            _grid.Name = "_grid";
            _grid.SelectionChanged += GridSelectionChanged;

            Controls.Add(_grid);
            Name = "DatabaseTabPage";
            Size = new Size(800, 500);
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }
    }
}
