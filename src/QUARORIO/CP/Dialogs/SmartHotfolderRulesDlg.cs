/*
 * Lists smart hotfolder rule sets in a grid and acts as the passive view of a rules controller.
 * Setup runs in this order: Init with the controller, then SetupViewFromModel to bind the model,
 * then CallShowDialog. The Load handler then asks the controller to load and validate. Every
 * button and menu item forwards to the controller. A selection change writes the selected ids into
 * the model and revalidates, and SetValidationResults is the entry point that refreshes the action
 * states from the model's flags. The Show methods open the edit, export, import and progress
 * dialogs and message boxes on request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools;
using BasicTools.Help;
using BasicTools.Logging;
using QUARORIO.Controls;
using QUARORIO.CP.Dialogs.OpenImageDlg;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Model;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using QUARORIO.Tools.Attributes;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Context help for this dialog is looked up through this attribute. The F1 key, the help
    /// button and the help menu item all call ShowContextHelp with a null topic, so they rely on
    /// it.
    /// </summary>
    [QUARORIOContextHelp("93")]
    public class SmartHotfolderRulesDlg : QuarorioPersistentForm, ISmartHotfolderRulesDlg
    {
        /// <summary>
        /// Used as the save dialog's default extension and in both file filters.
        /// </summary>
        private const string RULE_FILE_EXTENSION = ".shfrule";
        private ISmartHotfolderRulesController _controller;
        /// <summary>
        /// Set by SetupViewFromModel. The selection handler and ShowSmartHotfolderRuleEditDlg write
        /// into it, and SetupButtons reads its flags.
        /// </summary>
        private SmartHotfolderRulesDialogModel _model;
        private IContainer components;
        private DataGridView dgvRuleSets;
        private Panel _bottomPanel;
        private Panel _contentPanel;
        private TableLayoutPanel tableLayoutPanel;
        private MenuStrip mainMenu;
        private ToolStripMenuItem shfrsToolStripMenuItem;
        private ToolStripMenuItem closeSHFRSDlgToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem duplicateToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem showHelpToolStripMenuItem;
        private ToolStrip toolStrip;
        private QuarorioToolStripButton closeSHFRSDlgToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QuarorioToolStripButton addToolStripButton;
        private QuarorioToolStripButton duplicateToolStripButton;
        private QuarorioToolStripButton deleteToolStripButton;
        private QuarorioToolStripButton editToolStripButton;
        private QuarorioToolStripButton importToolStripButton;
        private QuarorioToolStripButton exportToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QuarorioToolStripButton helpToolStripButton;
        /// <summary>
        /// Created with the form and reused for every binding, so the handlers can refresh the grid
        /// through ResetBindings without rebinding.
        /// </summary>
        private BindingSource _bindingSource = new BindingSource();

        public SmartHotfolderRulesDlg(Icon productIcon)
        {
            InitializeComponent();
            // This must run after InitializeComponent, because it replaces the designer's fixed
            // colours with palette colours on controls created there.
            Init();
            Icon = productIcon;
        }

        /// <summary>
        /// Runs from the constructor and again from Init(controller). Each run builds a fresh cell
        /// style and font and overrides the designer colours of the grid, the toolbar and the menu
        /// headers.
        /// </summary>
        private void Init()
        {
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = ProductPalette.Current.GetColor(ProductColors.EvenRowBackground);
            // This is the same Verdana 8.25 the designer sets, so in effect only the colours
            // change.
            cellStyle.Font = new Font("Verdana", 8.25f);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            dgvRuleSets.BackgroundColor = ProductPalette.Current.GetColor(ProductColors.MainListBackgroundColor);
            dgvRuleSets.DefaultCellStyle = cellStyle;
            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.FormBackground);
            shfrsToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuBarItemForeColor);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.MenuBarItemForeColor);
        }

        /// <summary>
        /// Set the controller before the form is shown. The Load handler and every action handler
        /// call _controller without a null check.
        /// </summary>
        public void Init(ISmartHotfolderRulesController controller)
        {
            Init();
            _controller = controller;
        }

        public void SetupViewFromModel(SmartHotfolderRulesDialogModel model)
        {
            // _model is assigned before the grid is bound. Assigning a DataSource can raise
            // SelectionChanged, and that handler writes into _model.
            _model = model;
            SetupDataGridView();
        }

        /// <summary>
        /// The argument is ignored and _model is read instead, so SetupViewFromModel must already
        /// have run.
        /// </summary>
        public void SetValidationResults(SmartHotfolderRulesDialogModel model)
        {
            SetupButtons();
        }

        public void CallShowDialog()
        {
            // Modal; it returns when the form closes, and the result is discarded.
            ShowDialog();
        }

        public bool ShowYesNoMessage(string message, string caption)
        {
            bool retVal = false;
            DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation);

            // Any answer other than Yes gives false.
            if (result == DialogResult.Yes)
            {
                retVal = true;
            }
            return retVal;
        }

        public void ShowOkMessage(string message, string caption)
        {
            // Both message helpers show the box without passing an owner window.
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// The view, entity, existing names and mode are stored on _model before
        /// CreateEditController runs. EditingRuleController is read from _model only after that
        /// call, so the call is expected to set it.
        /// </summary>
        public DialogResult ShowSmartHotfolderRuleEditDlg(ICPSystem cpSystem, SmartHotfolderRuleEntity rule, SmartHotfolderRuleDialogMode mode, List<string> existingRuleSets)
        {
            // A new edit dialog is built on every call, in the given mode.
            _model.EditingRuleView = new SmartHotfolderRuleEditDlg(cpSystem, Icon, mode);
            _model.EditingRuleEntity = rule;
            _model.ExistingRuleSetsForValidation = existingRuleSets;
            _model.EditingRuleMode = mode;

            _controller.CreateEditController();

            _model.EditingRuleView.Init(_model.EditingRuleController);
            _model.EditingRuleController.Init();
            // The edit dialog's result is returned unchanged.
            return _model.EditingRuleView.CallShowDialog();
        }

        public bool ShowExportDialog(IExportImportSmartHotfolderRule exportImportMappingRule, ICPSystem iCPSystem, string name)
        {
            bool retVal = false;

            // The using block disposes the export control once its dialog has closed.
            using (ExportControl exportControl = new ExportControl(iCPSystem.ProductInfo, exportImportMappingRule))
            {
                exportControl.Title = Localized.Resources.Properties.Resources.ExportSmartHotfolderRule_SaveDialogTitle;
                exportControl.DefaultExt = RULE_FILE_EXTENSION;
                // The rule name is offered as the file name.
                exportControl.SetFileNameForSaveFileDialog(name);
                exportControl.ProductIcon = Icon;
                // With a description of "Rules" the filter becomes "Rules (*.shfrule)|*.shfrule".
                // If the filter is rejected, the exception is logged and the dialog still opens.
                try
                {
                    exportControl.Filter = string.Format("{0} (*{1})|*{2}", Localized.Resources.Properties.Resources.QuarorioSmartHotfolderRuleFileFilterDescription,
                        RULE_FILE_EXTENSION, RULE_FILE_EXTENSION);
                }
                catch (ArgumentException exc)
                {
                    Logging.LogException(exc);
                }

                // Any result other than OK returns false.
                if (exportControl.ShowDialog(this) == DialogResult.OK)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        public bool ShowImportDialog(IExportImportSmartHotfolderRule exportImportMappingRule, ICPSystem iCPSystem)
        {
            bool retVal = false;

            ImportControl importControl = new ImportControl();
            importControl.OpenDialog.Title = Localized.Resources.Properties.Resources.ImportSmartHotfolderRule_OpenFileDialog;
            try
            {
                // Same filter as export; a rejected filter is logged and the dialog is still
                // shown.
                importControl.OpenDialog.Filter = string.Format("{0} (*{1})|*{2}", Localized.Resources.Properties.Resources.QuarorioSmartHotfolderRuleFileFilterDescription,
                    RULE_FILE_EXTENSION, RULE_FILE_EXTENSION);
            }
            catch (ArgumentException exc)
            {
                Logging.LogException(exc);
            }
            // Unlike the export dialog, which uses this form's Icon, this icon comes from the
            // product info.
            importControl.ProductIcon = iCPSystem.ProductInfo.ProductIcon;
            importControl.ExportImportTask = exportImportMappingRule;
            importControl.OpenImgDlgMode = OpenImageDlg.OpenImageDlg.OpenImageDlgMode.ImportExport;

            if (importControl.ShowDialog(this) == DialogResult.OK)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Only a successful import reloads the list through _controller.Init. An export leaves the
        /// rules as they were.
        /// </summary>
        public void ShowProgressDialog(IExportImportSmartHotfolderRule exportImportSmartHotfolderRule, ICPSystem iCPSystem, ExportImportEnum exportImportEnum)
        {
            using (QuarorioExportImportProgressDialog progressDialog = new QuarorioExportImportProgressDialog(iCPSystem, exportImportSmartHotfolderRule, exportImportEnum))
            {
                // Shown modally with this form as owner; the result is read from the dialog after
                // it closes.
                progressDialog.ShowDialog(this);

                if (exportImportEnum == ExportImportEnum.Import && progressDialog.DialogResult == DialogResult.OK)
                {
                    _controller.Init();
                }
            }
        }

        #region Handlers

        private void btnAdd_Click(object sender, EventArgs e)
        {
            _controller.Add();
            // The controller changes the bound list directly, so the grid has to re-read it.
            // Passing false means the columns themselves are unchanged.
            _bindingSource.ResetBindings(false);
        }

        private void SmartHotfolderRulesDlg_Load(object sender, EventArgs e)
        {
            // Validate runs after Init so the enabled state of the actions matches the freshly
            // loaded rules.
            _controller.Init();
            _controller.Validate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Delete does not re-read the binding source here, unlike Add, Edit and Duplicate.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            _controller.Delete();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            _controller.Edit();
            // Re-read for the same reason as after Add.
            _bindingSource.ResetBindings(false);
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            _controller.Duplicate();
            _bindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Storing the ids and then validating keeps the enabled buttons in step with the
        /// selection. An empty selection stores an empty list.
        /// </summary>
        private void dgvRuleSets_SelectionChanged(object sender, EventArgs e)
        {
            List<Guid> ruleSets = GetSelectedRuleSets();

            _model.SelectedSmartHotfolderRuleEntitys = ruleSets;

            _controller.Validate();
        }

        private void dgvRuleSets_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete) // delete is pressed
            {
                _controller.Delete();
                // Marking the key handled stops the grid from processing Delete any further.
                e.Handled = true;
            }
        }

        private void dgvRuleSets_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on any cell takes the Edit path, including its ResetBindings.
            btnEdit_Click(sender, e);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // With no selected row, export does nothing. Failures are only logged and never shown
            // to the user.
            if (dgvRuleSets.SelectedRows.Count > 0)
            {
                try
                {
                    _controller.Export();
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Unlike export, import does not depend on a selected row. Its failures are likewise
            // only logged.
            try
            {
                _controller.Import();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            QuarorioRipHelp.Instance.ShowContextHelp(null, this);
        }

        #endregion

        #region Workers

        /// <summary>
        /// Each action exists as both a toolbar button and a menu item, and both are always set
        /// from the same flag. Add, Close and Help are not changed here.
        /// </summary>
        private void SetupButtons()
        {
            duplicateToolStripButton.Enabled = _model.IsDuplicateEnabled;
            duplicateToolStripMenuItem.Enabled = _model.IsDuplicateEnabled;
            deleteToolStripButton.Enabled = _model.IsDeleteEnabled;
            deleteToolStripMenuItem.Enabled = _model.IsDeleteEnabled;
            editToolStripButton.Enabled = _model.IsEditEnabled;
            editToolStripMenuItem.Enabled = _model.IsEditEnabled;
            importToolStripButton.Enabled = _model.IsImportEnabled;
            importToolStripMenuItem.Enabled = _model.IsImportEnabled;
            exportToolStripButton.Enabled = _model.IsExportEnabled;
            exportToolStripMenuItem.Enabled = _model.IsExportEnabled;
        }

        /// <summary>
        /// Columns are hidden by index, so this depends on the property order of the bound entity
        /// and needs at least seven columns. Only column 1 stays visible.
        /// </summary>
        private void SetupDataGridView()
        {
            dgvRuleSets.AllowUserToAddRows = false;
            // The grid reads the model's rule list through the binding source, so later refreshes
            // go through ResetBindings on _bindingSource.
            _bindingSource.DataSource = _model.SmartHotfolderRuleEntitys;
            dgvRuleSets.DataSource = _bindingSource;
            _bindingSource.ResetBindings(true);
            // Rows exist only after ResetBindings, so colouring has to come after it.
            RefreshRowBackground();

            // hide invisible columns
            dgvRuleSets.Columns[0].Visible = false;
            dgvRuleSets.Columns[2].Visible = false;
            dgvRuleSets.Columns[3].Visible = false;
            dgvRuleSets.Columns[4].Visible = false;
            dgvRuleSets.Columns[5].Visible = false;
            dgvRuleSets.Columns[6].Visible = false;
        }

        private List<Guid> GetSelectedRuleSets()
        {
            List<Guid> retVal = new List<Guid>();

            // Ids come from hidden column 0, one per selected row, in the grid's SelectedRows
            // order.
            foreach (DataGridViewRow row in dgvRuleSets.SelectedRows)
            {
                // The value must be a Guid string. A null cell throws NullReferenceException, and
                // any other text throws FormatException.
                Guid id = new Guid(row.Cells[0].Value.ToString());
                retVal.Add(id);
            }

            return retVal;
        }

        /// <summary>
        /// Rows 0, 2, 4 and so on get the palette colour, and odd rows get white. A row's own style
        /// takes precedence over the grid's AlternatingRowsDefaultCellStyle.
        /// </summary>
        private void RefreshRowBackground()
        {
            // Only SetupDataGridView calls this, so rows that appear through the handlers'
            // ResetBindings keep the grid's default and alternating styles.
            for (int i = 0; i < dgvRuleSets.RowCount; i++)
            {
                if (i % 2 == 0)
                {
                    dgvRuleSets.Rows[i].DefaultCellStyle.BackColor = ProductPalette.Current.GetColor(ProductColors.EvenRowBackground);
                }
                else
                {
                    dgvRuleSets.Rows[i].DefaultCellStyle.BackColor = Color.White;
                }
            }
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handled at form level so F1 opens help whichever child control has focus. Returning
            // true keeps the key from reaching that control.
            if (keyData == (Keys.F1))
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true; // indicate that you handled this keystroke
            }
            // Any other key goes through the normal form and control processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the toolbar buttons and separators that were constructed with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base call disposes the form's child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with the menu in row 0, the toolbar in row 1 and the grid panel in row
        /// 2 of the table. Each toolbar button and its matching menu item share one handler, and
        /// the Help menu entry reuses the help button's handler. The fixed colours set here for the
        /// grid, toolbar and menu headers are later replaced by Init.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle alternatingCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SmartHotfolderRulesDlg));
            dgvRuleSets = new DataGridView();
            _bottomPanel = new Panel();
            _contentPanel = new Panel();
            tableLayoutPanel = new TableLayoutPanel();
            toolStrip = new ToolStrip();
            closeSHFRSDlgToolStripButton = new QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator1 = new QuarorioToolStripButtonSeparator(components);
            addToolStripButton = new QuarorioToolStripButton(components);
            duplicateToolStripButton = new QuarorioToolStripButton(components);
            deleteToolStripButton = new QuarorioToolStripButton(components);
            editToolStripButton = new QuarorioToolStripButton(components);
            importToolStripButton = new QuarorioToolStripButton(components);
            exportToolStripButton = new QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator2 = new QuarorioToolStripButtonSeparator(components);
            helpToolStripButton = new QuarorioToolStripButton(components);
            mainMenu = new MenuStrip();
            shfrsToolStripMenuItem = new ToolStripMenuItem();
            closeSHFRSDlgToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            addToolStripMenuItem = new ToolStripMenuItem();
            duplicateToolStripMenuItem = new ToolStripMenuItem();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            editToolStripMenuItem = new ToolStripMenuItem();
            importToolStripMenuItem = new ToolStripMenuItem();
            exportToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            showHelpToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)dgvRuleSets).BeginInit();
            _bottomPanel.SuspendLayout();
            _contentPanel.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            toolStrip.SuspendLayout();
            mainMenu.SuspendLayout();
            SuspendLayout();
            //
            // dgvRuleSets
            //
            dgvRuleSets.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = Color.White;
            dgvRuleSets.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            dgvRuleSets.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvRuleSets.BackgroundColor = Color.White;
            dgvRuleSets.BorderStyle = BorderStyle.None;
            dgvRuleSets.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvRuleSets.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvRuleSets.ColumnHeadersVisible = false;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(239, 239, 239);
            defaultCellStyle.Font = new Font("Verdana", 8.25f);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvRuleSets.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(dgvRuleSets, "dgvRuleSets");
            dgvRuleSets.Name = "dgvRuleSets";
            dgvRuleSets.ReadOnly = true;
            dgvRuleSets.RowHeadersVisible = false;
            dgvRuleSets.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvRuleSets.CellDoubleClick += new DataGridViewCellEventHandler(dgvRuleSets_CellDoubleClick);
            dgvRuleSets.SelectionChanged += new EventHandler(dgvRuleSets_SelectionChanged);
            dgvRuleSets.KeyDown += new KeyEventHandler(dgvRuleSets_KeyDown);
            //
            // _bottomPanel
            //
            _bottomPanel.BackColor = Color.FromArgb(175, 199, 222);
            _bottomPanel.Controls.Add(dgvRuleSets);
            resources.ApplyResources(_bottomPanel, "_bottomPanel");
            _bottomPanel.Name = "_bottomPanel";
            //
            // _contentPanel
            //
            _contentPanel.Controls.Add(_bottomPanel);
            resources.ApplyResources(_contentPanel, "_contentPanel");
            _contentPanel.Name = "_contentPanel";
            //
            // tableLayoutPanel
            //
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(toolStrip, 0, 1);
            tableLayoutPanel.Controls.Add(_contentPanel, 0, 2);
            tableLayoutPanel.Controls.Add(mainMenu, 0, 0);
            tableLayoutPanel.Name = "tableLayoutPanel";
            //
            // toolStrip
            //
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.BackColor = Color.FromArgb(223, 233, 242);
            toolStrip.ImageScalingSize = new Size(32, 32);
            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                closeSHFRSDlgToolStripButton,
                quarorioToolStripButtonSeparator1,
                addToolStripButton,
                duplicateToolStripButton,
                deleteToolStripButton,
                editToolStripButton,
                importToolStripButton,
                exportToolStripButton,
                quarorioToolStripButtonSeparator2,
                helpToolStripButton
            });
            toolStrip.Name = "toolStrip";
            //
            // closeSHFRSDlgToolStripButton
            //
            resources.ApplyResources(closeSHFRSDlgToolStripButton, "closeSHFRSDlgToolStripButton");
            closeSHFRSDlgToolStripButton.AutoToolTip = false;
            closeSHFRSDlgToolStripButton.Image = Resources.Infostatus_finished;
            closeSHFRSDlgToolStripButton.Name = "closeSHFRSDlgToolStripButton";
            closeSHFRSDlgToolStripButton.Click += new EventHandler(btnClose_Click);
            //
            // quarorioToolStripButtonSeparator1
            //
            resources.ApplyResources(quarorioToolStripButtonSeparator1, "quarorioToolStripButtonSeparator1");
            quarorioToolStripButtonSeparator1.Margin = new Padding(10, 0, 0, 0);
            quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            //
            // addToolStripButton
            //
            resources.ApplyResources(addToolStripButton, "addToolStripButton");
            addToolStripButton.AutoToolTip = false;
            addToolStripButton.Image = Resources.tb_32x32px_Add;
            addToolStripButton.Name = "addToolStripButton";
            addToolStripButton.Click += new EventHandler(btnAdd_Click);
            //
            // duplicateToolStripButton
            //
            resources.ApplyResources(duplicateToolStripButton, "duplicateToolStripButton");
            duplicateToolStripButton.AutoToolTip = false;
            duplicateToolStripButton.Image = Resources.tb_32x32px_Duplicate;
            duplicateToolStripButton.Name = "duplicateToolStripButton";
            duplicateToolStripButton.Click += new EventHandler(btnDuplicate_Click);
            //
            // deleteToolStripButton
            //
            resources.ApplyResources(deleteToolStripButton, "deleteToolStripButton");
            deleteToolStripButton.AutoToolTip = false;
            deleteToolStripButton.Image = Resources.tb_32x32px_Delete;
            deleteToolStripButton.Name = "deleteToolStripButton";
            deleteToolStripButton.Click += new EventHandler(btnDelete_Click);
            //
            // editToolStripButton
            //
            resources.ApplyResources(editToolStripButton, "editToolStripButton");
            editToolStripButton.AutoToolTip = false;
            editToolStripButton.Image = Resources.tb_32x32px_Edit;
            editToolStripButton.Name = "editToolStripButton";
            editToolStripButton.Click += new EventHandler(btnEdit_Click);
            //
            // importToolStripButton
            //
            resources.ApplyResources(importToolStripButton, "importToolStripButton");
            importToolStripButton.AutoToolTip = false;
            importToolStripButton.Image = Resources.tb_32x32px_Import;
            importToolStripButton.Name = "importToolStripButton";
            importToolStripButton.Click += new EventHandler(btnImport_Click);
            //
            // exportToolStripButton
            //
            resources.ApplyResources(exportToolStripButton, "exportToolStripButton");
            exportToolStripButton.AutoToolTip = false;
            exportToolStripButton.Image = Resources.tb_32x32px_Export;
            exportToolStripButton.Name = "exportToolStripButton";
            exportToolStripButton.Click += new EventHandler(btnExport_Click);
            //
            // quarorioToolStripButtonSeparator2
            //
            resources.ApplyResources(quarorioToolStripButtonSeparator2, "quarorioToolStripButtonSeparator2");
            quarorioToolStripButtonSeparator2.Margin = new Padding(10, 0, 0, 0);
            quarorioToolStripButtonSeparator2.Name = "quarorioToolStripButtonSeparator2";
            //
            // helpToolStripButton
            //
            resources.ApplyResources(helpToolStripButton, "helpToolStripButton");
            helpToolStripButton.AutoToolTip = false;
            helpToolStripButton.Image = Resources.mjm_show_help;
            helpToolStripButton.Name = "helpToolStripButton";
            helpToolStripButton.Click += new EventHandler(helpToolStripButton_Click);
            //
            // mainMenu
            //
            mainMenu.BackColor = Color.LightGray;
            resources.ApplyResources(mainMenu, "mainMenu");
            mainMenu.Items.AddRange(new ToolStripItem[]
            {
                shfrsToolStripMenuItem,
                helpToolStripMenuItem
            });
            mainMenu.Name = "mainMenu";
            //
            // shfrsToolStripMenuItem
            //
            shfrsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                closeSHFRSDlgToolStripMenuItem,
                toolStripSeparator1,
                addToolStripMenuItem,
                duplicateToolStripMenuItem,
                deleteToolStripMenuItem,
                editToolStripMenuItem,
                importToolStripMenuItem,
                exportToolStripMenuItem
            });
            shfrsToolStripMenuItem.ForeColor = Color.Black;
            shfrsToolStripMenuItem.Name = "shfrsToolStripMenuItem";
            shfrsToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            resources.ApplyResources(shfrsToolStripMenuItem, "shfrsToolStripMenuItem");
            //
            // closeSHFRSDlgToolStripMenuItem
            //
            closeSHFRSDlgToolStripMenuItem.Name = "closeSHFRSDlgToolStripMenuItem";
            resources.ApplyResources(closeSHFRSDlgToolStripMenuItem, "closeSHFRSDlgToolStripMenuItem");
            closeSHFRSDlgToolStripMenuItem.Click += new EventHandler(btnClose_Click);
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            //
            // addToolStripMenuItem
            //
            addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(addToolStripMenuItem, "addToolStripMenuItem");
            addToolStripMenuItem.Click += new EventHandler(btnAdd_Click);
            //
            // duplicateToolStripMenuItem
            //
            duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            resources.ApplyResources(duplicateToolStripMenuItem, "duplicateToolStripMenuItem");
            duplicateToolStripMenuItem.Click += new EventHandler(btnDuplicate_Click);
            //
            // deleteToolStripMenuItem
            //
            deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(deleteToolStripMenuItem, "deleteToolStripMenuItem");
            deleteToolStripMenuItem.Click += new EventHandler(btnDelete_Click);
            //
            // editToolStripMenuItem
            //
            editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(editToolStripMenuItem, "editToolStripMenuItem");
            editToolStripMenuItem.Click += new EventHandler(btnEdit_Click);
            //
            // importToolStripMenuItem
            //
            importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(importToolStripMenuItem, "importToolStripMenuItem");
            importToolStripMenuItem.Click += new EventHandler(btnImport_Click);
            //
            // exportToolStripMenuItem
            //
            exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(exportToolStripMenuItem, "exportToolStripMenuItem");
            exportToolStripMenuItem.Click += new EventHandler(btnExport_Click);
            //
            // helpToolStripMenuItem
            //
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                showHelpToolStripMenuItem
            });
            helpToolStripMenuItem.ForeColor = Color.Black;
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            resources.ApplyResources(helpToolStripMenuItem, "helpToolStripMenuItem");
            //
            // showHelpToolStripMenuItem
            //
            showHelpToolStripMenuItem.Name = "showHelpToolStripMenuItem";
            resources.ApplyResources(showHelpToolStripMenuItem, "showHelpToolStripMenuItem");
            showHelpToolStripMenuItem.Click += new EventHandler(helpToolStripButton_Click);
            //
            // SmartHotfolderRulesDlg
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Window;
            Controls.Add(tableLayoutPanel);
            Name = "SmartHotfolderRulesDlg";
            Load += new EventHandler(SmartHotfolderRulesDlg_Load);
            ((ISupportInitialize)dgvRuleSets).EndInit();
            _bottomPanel.ResumeLayout(false);
            _contentPanel.ResumeLayout(false);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            mainMenu.ResumeLayout(false);
            mainMenu.PerformLayout();
            ResumeLayout(false);
        }
    }
}
