/*
 * Shows the print-setting bindings of a calibration container next to those of an imported one, in
 * two tree views grouped as printer, paper and binding. Nothing is filled until Init runs. Init
 * stores the system and both containers, then builds each tree before setting its fonts. When both
 * containers are present it tints the imported tree on any difference; with only an imported
 * container it removes the existing-data column. Binding nodes hold their binding in Tag, which
 * the font pass reads to bold master bindings, and F1 opens context help.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BasicTools.Help;
using BasicTools.Logging;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.Controls;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Dialogs.CaliContainers
{
    [QUARORIOContextHelp("168")]
    public class QuarorioCaliContainerPrintSettingsImportViewCtrl : UserControl
    {
        #region Fields

        /// <summary>
        /// Image index for binding nodes; printer and paper group nodes get NoImageIndex for both
        /// their normal and selected image.
        /// </summary>
        private const int DefaultBindingImageIndex = 0;
        private const int NoImageIndex = 99;
        /// <summary>
        /// Measured in points: every node font is rebuilt at this size whatever the size of the
        /// captured tree font.
        /// </summary>
        private const float FontSize = 8.0f;

        /// <summary>
        /// Set only by Init; null means no existing container, and SetTree and SetFonts then never
        /// run.
        /// </summary>
        private CaliContainer _caliContainer;
        private CaliContainer _importedCaliContainer;
        private ICPSystem _cpSystem;
        /// <summary>
        /// Maps a printer display name (or the Undefined placeholder) to its top-level node in the
        /// existing tree; this is what merges bindings of equally named printers.
        /// </summary>
        private Dictionary<string, TreeNode> _printerNodes;
        /// <summary>
        /// Same role as _printerNodes for the imported tree, filled only by SetImportedTree.
        /// </summary>
        private Dictionary<string, TreeNode> _importedPrinterNodes;
        /// <summary>
        /// Font of the existing tree taken in Init; only its family is reused, by both font passes,
        /// for both trees.
        /// </summary>
        private Font _oldFont;

        private IContainer components;
        private DataGridViewTextBoxColumn dataGridViewColumn1;
        private DataGridViewTextBoxColumn dataGridViewColumn2;
        private TableLayoutPanel _tableLayoutPanelMain;
        private Label _labelExistingData;
        private Label _labelImportedData;
        private QuarorioTabControl quarorioTabControl;
        private TreeView _treeViewExistingData;
        private TreeView _treeViewImportedData;
        
        #endregion
        
        #region Constructor

        public QuarorioCaliContainerPrintSettingsImportViewCtrl()
        {
            // Builds the three-column table: existing data in column 0, a 20-pixel gap in column
            // 1, imported data in column 2, with labels in row 0 and trees in row 1.
            this.InitializeComponent();

            // These palette colours replace the ones set in InitializeComponent, so they must be
            // assigned after it.
            quarorioTabControl.BorderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.BorderColorLight);
            quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ToolstripStripesSelected);
            quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ButtonStatusHover);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Either container may be null. A null existing container leaves its tree empty, and a
        /// null imported container skips both the imported tree and the comparison.
        /// </summary>
        public void Init(ICPSystem cpSystem, CaliContainer caliContainer, CaliContainer importedCaliContainer)
        {
            // The system is needed by both tree builders for the printer-type, paper and printer
            // pools, so it must be non-null whenever either container is.
            this._cpSystem = cpSystem;
            this._caliContainer = caliContainer;
            this._importedCaliContainer = importedCaliContainer;
            // The existing tree's font is captured before any node fonts are set; both font
            // methods build their node fonts from its family.
            this._oldFont = this._treeViewExistingData.Font;
            // Fresh dictionaries make a repeated Init start from empty printer groups, matching
            // the cleared trees.
            _printerNodes = new Dictionary<string, TreeNode>();
            _importedPrinterNodes = new Dictionary<string, TreeNode>();

            if (this._caliContainer != null)
            {
                // The tree must exist before SetFonts, because SetFonts only touches nodes already
                // in the tree.
                SetTree();
                SetFonts();
            }

            if (this._importedCaliContainer != null)
            {
                // The imported tree is built and styled before the comparison, so the tint from
                // VisualizeDifferences is applied to a filled tree.
                SetImportedTree();
                SetImportedFonts();

                if (this._caliContainer != null)
                {
                    // Runs only with both containers present; it compares the full binding arrays,
                    // not the trees.
                    VisualizeDifferences();
                }
                else
                {
                    // With no existing data the left column would show only an empty tree, so it
                    // is removed and the imported side moves to column 0.
                    RemoveExistingDataControls();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds one binding node per binding, in array order. For example, bindings named B1 and B2
        /// that both use printer P and paper X give one node P with one child X holding B1 and B2.
        /// </summary>
        private void SetTree()
        {
            _treeViewExistingData.Nodes.Clear();

            for (int i = 0; i < this._caliContainer.Bindings.Length; i++)
            {
                TreeNode printerNode;
                // An empty or null name from the pool is shown as the Undefined placeholder in
                // angle brackets, and all such bindings fall under one placeholder node.
                string printerName = this._cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(this._caliContainer.Bindings[i].PrinterType);

                if (string.IsNullOrEmpty(printerName))
                {
                    printerName = string.Format("<{0}>", Resources.Undefined);
                }

                // Printer nodes are keyed by display name, so printer types with the same name, or
                // several unnamed ones, share one node.
                if (!_printerNodes.ContainsKey(printerName))
                {
                    // Every printer node gets the same key "printer", so nodes are told apart by
                    // text and through _printerNodes rather than by key.
                    printerNode = _treeViewExistingData.Nodes.Add("printer", printerName, NoImageIndex, NoImageIndex);
                    _printerNodes.Add(printerName, printerNode);
                }
                else
                {
                    if (!_printerNodes.TryGetValue(printerName, out printerNode))
                    {
                        printerNode = _treeViewExistingData.Nodes.Add("printer", printerName, NoImageIndex, NoImageIndex);
                    }
                }

                TreeNode paperNode = null;
                // Paper names come from the paper pool; like printers, missing names become the
                // placeholder, so unnamed papers under one printer share a node.
                string paperName = this._cpSystem.SystemPools.PaperPool.GetPaperTypeName(this._caliContainer.Bindings[i].PaperType);

                if (string.IsNullOrEmpty(paperName))
                {
                    paperName = string.Format("<{0}>", Resources.Undefined);
                }

                // Paper nodes are matched by their text under the printer node, so bindings with
                // equally named papers are grouped together.
                foreach (TreeNode childPaperNode in printerNode.Nodes)
                {
                    if (childPaperNode.Text == paperName)
                    {
                        paperNode = childPaperNode;
                        break;
                    }
                }

                // No child with this paper name yet, so a new paper group is started under the
                // current printer.
                if (paperNode == null)
                {
                    paperNode = printerNode.Nodes.Add("paper", paperName, NoImageIndex, NoImageIndex);
                }

                string label = this._caliContainer.Bindings[i].Name;
                if (string.IsNullOrEmpty(this._caliContainer.Bindings[i].Name))
                {
                    label = string.Format("<{0}>", Resources.Undefined);
                }

                // Binding nodes show image DefaultBindingImageIndex, unlike the group nodes above
                // them.
                TreeNode bindingNode = paperNode.Nodes.Add("binding", label, DefaultBindingImageIndex, DefaultBindingImageIndex);

                // Only binding nodes carry a Tag; SetFonts finds the bindings through it, and
                // group nodes must not be taken for bindings.
                printerNode.Tag = null;
                paperNode.Tag = null;
                bindingNode.Tag = this._caliContainer.Bindings[i];

                // Expanded on every pass so each printer group shows all its papers and bindings
                // once built.
                printerNode.ExpandAll();
                _treeViewExistingData.SelectedNode = bindingNode;
            }

            // The first top-level node replaces the per-binding selections made in the loop; Sort
            // then orders the nodes by text.
            if (_treeViewExistingData.Nodes.Count > 0)
            {
                _treeViewExistingData.SelectedNode = _treeViewExistingData.Nodes[0];
            }
            _treeViewExistingData.Sort();
        }

        /// <summary>
        /// Builds the imported tree with the same grouping and placeholder rules as SetTree, but
        /// into _treeViewImportedData and _importedPrinterNodes.
        /// </summary>
        private void SetImportedTree()
        {
            _treeViewImportedData.Nodes.Clear();

            // Imported bindings whose printer type is not among the activated IDs (MPS printers
            // included) are left out of the tree.
            Guid[] allPrinters = this._cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.WithMpsPrinters);

            for (int i = 0; i < this._importedCaliContainer.Bindings.Length; i++)
            {
                // A linear search of the activated-ID array for each binding; a binding that fails
                // it adds no printer, paper or binding node.
                if(allPrinters.Contains(this._importedCaliContainer.Bindings[i].PrinterType))
                {
                    TreeNode printerNode;
                    string printerName = this._cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(this._importedCaliContainer.Bindings[i].PrinterType);

                    if (string.IsNullOrEmpty(printerName))
                    {
                        printerName = string.Format("<{0}>", Resources.Undefined);
                    }

                    // Grouping by display name works as in SetTree: bindings with equally named
                    // printers share one top-level node.
                    if (!_importedPrinterNodes.ContainsKey(printerName))
                    {
                        printerNode = _treeViewImportedData.Nodes.Add("printer", printerName, NoImageIndex, NoImageIndex);
                        _importedPrinterNodes.Add(printerName, printerNode);
                    }
                    else
                    {
                        if (!_importedPrinterNodes.TryGetValue(printerName, out printerNode))
                        {
                            printerNode = _treeViewImportedData.Nodes.Add("printer", printerName, NoImageIndex, NoImageIndex);
                        }
                    }

                    TreeNode paperNode = null;
                    string paperName = this._cpSystem.SystemPools.PaperPool.GetPaperTypeName(this._importedCaliContainer.Bindings[i].PaperType);

                    if (string.IsNullOrEmpty(paperName))
                    {
                        paperName = string.Format("<{0}>", Resources.Undefined);
                    }

                    // Paper grouping is by text under the current printer only, so the same paper
                    // under two printers gives two paper nodes.
                    foreach (TreeNode childPaperNode in printerNode.Nodes)
                    {
                        if (childPaperNode.Text == paperName)
                        {
                            paperNode = childPaperNode;
                            break;
                        }
                    }

                    if (paperNode == null)
                    {
                        paperNode = printerNode.Nodes.Add("paper", paperName, NoImageIndex, NoImageIndex);
                    }

                    string label = this._importedCaliContainer.Bindings[i].Name;
                    if (string.IsNullOrEmpty(this._importedCaliContainer.Bindings[i].Name))
                    {
                        label = string.Format("<{0}>", Resources.Undefined);
                    }                    

                    // The Tag set below is the imported binding itself, which SetImportedFonts
                    // reads to decide on bold.
                    TreeNode bindingNode = paperNode.Nodes.Add("binding", label, DefaultBindingImageIndex, DefaultBindingImageIndex);

                    printerNode.Tag = null;
                    paperNode.Tag = null;
                    bindingNode.Tag = this._importedCaliContainer.Bindings[i];

                    printerNode.ExpandAll();
                    _treeViewImportedData.SelectedNode = bindingNode;
                }
            }

            // After the loop the first top-level node is selected, then Sort orders the imported
            // tree by text.
            if (_treeViewImportedData.Nodes.Count > 0)
            {
                _treeViewImportedData.SelectedNode = _treeViewImportedData.Nodes[0];
            }
            _treeViewImportedData.Sort();
        }

        /// <summary>
        /// Walks exactly three levels (printer, paper, binding), which is the depth SetTree builds.
        /// Every node gets a new 8-point font.
        /// </summary>
        private void SetFonts()
        {
            // The wait cursor is shown while the node fonts are replaced and restored at the end.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            foreach(TreeNode node in _treeViewExistingData.Nodes)
            {
                node.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point);
                
                foreach (TreeNode childNodes in node.Nodes)
                {
                    childNodes.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point);
                    
                    foreach (TreeNode child in childNodes.Nodes)
                    {
                        child.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point);

                        // Printer and paper nodes have a null Tag, and the cast gives null for
                        // them, so only binding nodes reach the master test.
                        CaliContainer.Binding binding = child.Tag as CaliContainer.Binding;
                        // Masters are bolded only when their label does not contain the Undefined
                        // text, so a placeholder or any name containing that text stays regular.
                        if (binding != null && binding.IsMaster && !child.Text.Contains(Resources.Undefined))
                        {
                            child.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Bold, GraphicsUnit.Point);
                        }
                    }
                }
            }

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Same rules as SetFonts, applied to the imported tree.
        /// </summary>
        private void SetImportedFonts()
        {
            // Walks printer, paper and binding levels of the imported tree, the depth
            // SetImportedTree builds.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            foreach (TreeNode node in _treeViewImportedData.Nodes)
            {
                node.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point);

                foreach (TreeNode childNodes in node.Nodes)
                {
                    childNodes.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point);

                    foreach (TreeNode child in childNodes.Nodes)
                    {
                        child.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point);

                        CaliContainer.Binding binding = child.Tag as CaliContainer.Binding;
                        // Same bold rule as SetFonts: a master binding whose label holds the
                        // Undefined text keeps the regular font.
                        if (binding != null && binding.IsMaster && !child.Text.Contains(Resources.Undefined))
                        {
                            child.NodeFont = new Font(this._oldFont.FontFamily, FontSize, FontStyle.Bold, GraphicsUnit.Point);
                        }
                    }
                }
            }

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Runs when there are imported data but no existing container, so that only the imported
        /// side is shown.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            // Controls are collected first because removing them while enumerating the Controls
            // collection would throw.
            List<Control> removeControls = new List<Control>();
            
            // Column 0 holds the existing-data label and tree, the two controls placed there by
            // InitializeComponent.
            foreach (Control control in this._tableLayoutPanelMain.Controls)
            {
                if (this._tableLayoutPanelMain.GetColumn(control) == 0)
                {
                    removeControls.Add(control);
                }
            }

            foreach (Control removeControl in removeControls)
            {
                this._tableLayoutPanelMain.Controls.Remove(removeControl);
            }
            // Drops the fixed 20-pixel spacer style at index 1, leaving the two 50% styles.
            _tableLayoutPanelMain.ColumnStyles.RemoveAt(1);

            // The imported label and tree sit in column 2; once the column count drops they are
            // set to column 0 so they stay in the table.
            foreach (Control control in this._tableLayoutPanelMain.Controls)
            {
                if (this._tableLayoutPanelMain.GetColumn(control) == 2)
                {
                    this._tableLayoutPanelMain.SetColumn(control, 0);
                }
            }
            // Set last, after the controls have been moved out of columns 1 and 2.
            this._tableLayoutPanelMain.ColumnCount = 1;
        }

        /// <summary>
        /// A mismatch is the imported count differing from the existing count, or any existing
        /// binding lacking an imported one with the same ID and PaperType. For example, 3 existing
        /// against 4 imported tints at once without comparing entries. The comparison uses every
        /// imported binding, including those hidden from the tree for inactive printers.
        /// </summary>
        private void VisualizeDifferences()
        {
            // Starts true and is only cleared by a count mismatch or a binding with no
            // counterpart; the tree is tinted only when it ends false.
            bool allMatch = true;

            try
            {
                // Equal counts are required because the loop below only checks existing against
                // imported, not the reverse.
                if (this._caliContainer.Bindings.Length == this._importedCaliContainer.Bindings.Length)
                {
                    // Example: existing {ID a, paper p} and {ID b, paper q} against imported {a,
                    // p} and {b, r}; b with q finds no match, so the loop stops and the tree turns
                    // yellow.
                    for (int i = 0; i < this._caliContainer.Bindings.Length; i++)
                    {
                        bool bindingFound = false;

                        for (int j = 0; j < this._importedCaliContainer.Bindings.Length; j++)
                        {
                            // Each existing binding needs an imported one with equal ID and
                            // PaperType. Duplicates are not counted: existing {a, p} twice against
                            // imported {a, p} and {c, s} passes, since both existing entries find
                            // the same imported one.
                            if (this._caliContainer.Bindings[i].ID == this._importedCaliContainer.Bindings[j].ID && this._caliContainer.Bindings[i].PaperType == this._importedCaliContainer.Bindings[j].PaperType)
                            {
                                bindingFound = true;
                                break;
                            }
                        }

                        if (!bindingFound)
                        {
                            allMatch = false;
                            break;
                        }
                    }
                }
                else
                {
                    allMatch = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method goes on, so the tint then depends on
                // allMatch as it stood when the exception was thrown.
                Logging.LogException(ex);
            }

            if (!allMatch)
            {
                // Only a mismatch sets the colour; a match leaves the tree's background as it was.
                _treeViewImportedData.BackColor = Color.LightYellow;
            }
        }

        #endregion

        #region Methods - Process command for provide F1 shortcut for all dialogs(Except message box)

        /// <summary>
        /// F1 is caught here so that help opens whichever child control has focus; the topic comes
        /// from the context-help attribute on the class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Any other key, or F1 with modifiers, which gives a different keyData, goes to the
            // base handler.
            if (keyData == Keys.F1)
            {
                // Help is shown for this control; the first argument is passed as null.
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);

                // Indicate that the keystroke has been handled
                return true;
            }

            // If not, let the base class handle it
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container when there is one, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 is a fixed 30 pixels for the labels; row 1 takes the remaining height for the
        /// trees, which fill their cells.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanelMain = new TableLayoutPanel();
            this._treeViewExistingData = new TreeView();
            this._labelImportedData = new Label();
            this._labelExistingData = new Label();
            this._treeViewImportedData = new TreeView();
            this.quarorioTabControl = new QuarorioTabControl();
            this.dataGridViewColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewColumn2 = new DataGridViewTextBoxColumn();
            this._tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelMain
            // 
            this._tableLayoutPanelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._tableLayoutPanelMain.ColumnCount = 3;
            this._tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this._tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._tableLayoutPanelMain.Controls.Add(this._treeViewExistingData, 0, 1);
            this._tableLayoutPanelMain.Controls.Add(this._labelImportedData, 2, 0);
            this._tableLayoutPanelMain.Controls.Add(this._labelExistingData, 0, 0);
            this._tableLayoutPanelMain.Controls.Add(this._treeViewImportedData, 2, 1);
            this._tableLayoutPanelMain.Location = new Point(41, 58);
            this._tableLayoutPanelMain.Name = "_tableLayoutPanelMain";
            this._tableLayoutPanelMain.RowCount = 2;
            this._tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this._tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanelMain.Size = new Size(948, 418);
            this._tableLayoutPanelMain.TabIndex = 7;
            // 
            // _treeViewExistingData
            // 
            this._treeViewExistingData.Dock = DockStyle.Fill;
            this._treeViewExistingData.Location = new Point(3, 33);
            this._treeViewExistingData.Name = "_treeViewExistingData";
            this._treeViewExistingData.Size = new Size(458, 382);
            this._treeViewExistingData.TabIndex = 11;
            // 
            // _labelImportedData
            // 
            this._labelImportedData.Dock = DockStyle.Fill;
            this._labelImportedData.Font = new Font("Verdana", 11.25F);
            this._labelImportedData.ImeMode = ImeMode.NoControl;
            this._labelImportedData.Location = new Point(487, 0);
            this._labelImportedData.Name = "_labelImportedData";
            this._labelImportedData.Size = new Size(458, 30);
            this._labelImportedData.TabIndex = 9;
            this._labelImportedData.Text = "Imported Data";
            // 
            // _labelExistingData
            // 
            this._labelExistingData.Dock = DockStyle.Fill;
            this._labelExistingData.Font = new Font("Verdana", 11.25F);
            this._labelExistingData.ImeMode = ImeMode.NoControl;
            this._labelExistingData.Location = new Point(3, 0);
            this._labelExistingData.Name = "_labelExistingData";
            this._labelExistingData.Size = new Size(458, 30);
            this._labelExistingData.TabIndex = 8;
            this._labelExistingData.Text = "Existing Data";
            // 
            // _treeViewImportedData
            // 
            this._treeViewImportedData.Dock = DockStyle.Fill;
            this._treeViewImportedData.Location = new Point(487, 33);
            this._treeViewImportedData.Name = "_treeViewImportedData";
            this._treeViewImportedData.Size = new Size(458, 382);
            this._treeViewImportedData.TabIndex = 10;
            // 
            // quarorioTabControl
            // 
            this.quarorioTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.quarorioTabControl.BackColor = Color.Transparent;
            this.quarorioTabControl.BorderColor = Color.FromArgb(181, 203, 224);
            this.quarorioTabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.quarorioTabControl.HeaderColor = Color.FromArgb(206, 225, 242);
            this.quarorioTabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.quarorioTabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.quarorioTabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.quarorioTabControl.HeaderItemHeight = 34;
            this.quarorioTabControl.HeaderSelectedColor = Color.White;
            this.quarorioTabControl.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this.quarorioTabControl.HeaderTextColor = Color.FromArgb(96, 144, 192);
            this.quarorioTabControl.Location = new Point(18, 0);
            this.quarorioTabControl.Name = "quarorioTabControl";
            this.quarorioTabControl.Size = new Size(998, 503);
            this.quarorioTabControl.TabIndex = 8;
            this.quarorioTabControl.TabStop = false;
            // 
            // dataGridViewColumn1
            // 
            this.dataGridViewColumn1.DataPropertyName = "Name";
            this.dataGridViewColumn1.HeaderText = "Linked Calibration Sets";
            this.dataGridViewColumn1.Name = "dataGridViewColumn1";
            this.dataGridViewColumn1.ReadOnly = true;
            this.dataGridViewColumn1.Resizable = DataGridViewTriState.True;
            // 
            // dataGridViewColumn2
            // 
            this.dataGridViewColumn2.DataPropertyName = "Name";
            this.dataGridViewColumn2.HeaderText = "Linked Calibration Sets";
            this.dataGridViewColumn2.Name = "dataGridViewColumn2";
            this.dataGridViewColumn2.ReadOnly = true;
            this.dataGridViewColumn2.Resizable = DataGridViewTriState.True;
            // 
            // QuarorioCaliContainerPrintSettingsImportViewCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this._tableLayoutPanelMain);
            this.Controls.Add(this.quarorioTabControl);
            this.Name = "QuarorioCaliContainerPrintSettingsImportViewCtrl";
            this.Padding = new Padding(18, 0, 18, 18);
            this.Size = new Size(1034, 537);
            this._tableLayoutPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
