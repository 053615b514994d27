/*
 * Shows the label templates from the system database in a read-only grid, without those that have
 * a ContextId, and offers add, edit, duplicate and delete through toolbar buttons, menu items,
 * double-click and the Delete key. Every action that changes data ends in LoadAllLabelTemplates.
 * It re-reads the database into _labelTemplates, rebinds the grid, hides all but two columns and
 * reselects one row. The selection-changed handler keeps each toolbar button and its matching menu
 * item in step, based on how many rows are selected and whether they are user-defined. Add, edit
 * and duplicate all go through one modal LabelTemplateEditDlg, and delete first asks the workflow
 * pool which workflows use the selected ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using CPTypes = QUARORIO.CPTypes;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Lists label templates that have no ContextId and lets the user add, edit, duplicate and
    /// delete them. Delete is offered only for user-defined templates, and it is refused while any
    /// workflow still uses a selected template.
    /// </summary>
    public class LabelTemplatesDlg : QuarorioPersistentForm
    {
        #region Fields

        /// <summary>
        /// Supplies the database, the workflow pool, product info and the path translator. It is
        /// set once in the constructor and read by every data operation here.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// The list the grid is bound to, and where every Id lookup through Find happens. Init
        /// creates it empty, and each reload replaces it with a new list, so lookups always see the
        /// rows of the last load.
        /// </summary>
        private List<LabelTemplateEntity> _labelTemplates;

        private IContainer components;
        private DataGridView dgvLabelTemplates;
        private Panel _bottomPanel;
        private Panel _contentPanel;
        private TableLayoutPanel tableLayoutPanel;
        private MenuStrip mainMenu;
        private ToolStripMenuItem labelTemplateToolStripMenuItem;
        private ToolStripMenuItem closeEditLabelTemplateDlgToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem duplicateToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem showHelpToolStripMenuItem;
        private ToolStrip toolStrip;
        private QUARORIO.Controls.QuarorioToolStripButton closeEditLabelTemplateDlgToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QUARORIO.Controls.QuarorioToolStripButton addToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton duplicateToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton deleteToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButton editToolStripButton;
        private QUARORIO.Controls.QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator2;
        private QUARORIO.Controls.QuarorioToolStripButton helpToolStripButton;

        #endregion Fields

        #region Constructors

        public LabelTemplatesDlg(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            // InitializeComponent must run before Init, because Init restyles the controls it
            // creates. _cpSystem must be set before the Icon line reads it.
            InitializeComponent();
            Icon = _cpSystem.ProductInfo.ProductIcon;
            // Init also creates the empty _labelTemplates list, which LoadAllLabelTemplates clears
            // on the first load.
            Init();
        }

        #endregion Constructors

        #region EventHandlers

        private void btnAdd_Click(object sender, EventArgs e)
        {
            OpenLabelTemplateDialog(LabelTemplateDialogMode.New);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            OpenLabelTemplateDialog(LabelTemplateDialogMode.Edit);
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            OpenLabelTemplateDialog(LabelTemplateDialogMode.Duplicate);
        }

        /// <summary>
        /// e is not read. The edit dialog opens on the last entry of SelectedRows, so the clicked
        /// cell matters only through the selection that the click makes.
        /// </summary>
        private void dgvLabelTemplates_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            OpenLabelTemplateDialog(LabelTemplateDialogMode.Edit);
        }

        /// <summary>
        /// The database is first read here when the form loads, not in the constructor.
        /// </summary>
        private void LabelTemplatesDlg_Load(object sender, EventArgs e)
        {
            LoadAllLabelTemplates();
            // Nothing is selected right after the first load, so all row actions start disabled.
            EnableDisableButtons(false);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteLabelTemplates();
        }

        private void dgvLabelTemplates_SelectionChanged(object sender, EventArgs e)
        {
            // There are three cases by count: several rows allow only delete, one row allows edit
            // and duplicate with delete depending on the template, and none disables all six row
            // actions.
            if (dgvLabelTemplates.SelectedRows.Count > 0)
            {
                if (dgvLabelTemplates.SelectedRows.Count > 1)
                {
                    DisableButtonsMultiselection();
                }
                else
                {
                    EnableDisableForSingleSelection();
                }
            }
            else
            {
                EnableDisableButtons(false);
                dgvLabelTemplates.ClearSelection();
            }
        }

        private void dgvLabelTemplates_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // The keyboard path does not look at the Delete button's state, so it repeats the
                // built-in check itself. The key is marked handled either way.
                if (!SelectionContainsAtLeastOneQuarorioTemplate())
                {
                    DeleteLabelTemplates();
                }

                e.Handled = true;
            }
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
        }

        #endregion EventHandlers

        #region Methodes

        /// <summary>
        /// Edit and duplicate act on a single row, so they are turned off for any multi-row
        /// selection.
        /// </summary>
        private void DisableButtonsMultiselection()
        {
            // With several rows selected, delete is allowed only if none of them is built-in.
            deleteToolStripButton.Enabled = !SelectionContainsAtLeastOneQuarorioTemplate();
            deleteToolStripMenuItem.Enabled = !SelectionContainsAtLeastOneQuarorioTemplate();
            duplicateToolStripButton.Enabled = false;
            duplicateToolStripMenuItem.Enabled = false;
            editToolStripButton.Enabled = false;
            editToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Each selected id is looked up in _labelTemplates, and the search stops at the first
        /// template whose UserDefined is false. An empty selection gives false.
        /// </summary>
        private bool SelectionContainsAtLeastOneQuarorioTemplate()
        {
            List<Guid> selectedLabelTemplates = GetSelectedLabelTemplates();

            foreach (Guid selectedRowId in selectedLabelTemplates)
            {
                LabelTemplateEntity selectedTemplate = _labelTemplates.Find(x => x.Id == selectedRowId);

                if (!selectedTemplate.UserDefined)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Edit and duplicate are always enabled here. If GetCurrentRow returns Guid.Empty, the
        /// delete button and menu item keep whatever state they already had.
        /// </summary>
        private void EnableDisableForSingleSelection()
        {
            duplicateToolStripButton.Enabled = true;
            duplicateToolStripMenuItem.Enabled = true;
            editToolStripButton.Enabled = true;
            editToolStripMenuItem.Enabled = true;
            Guid currentRowId = GetCurrentRow();

            if (currentRowId != Guid.Empty)
            {
                LabelTemplateEntity selectedTemplate = _labelTemplates.Find(x => x.Id == currentRowId);
                // A single built-in template can be edited or duplicated but not deleted.
                deleteToolStripButton.Enabled = selectedTemplate.UserDefined;
                deleteToolStripMenuItem.Enabled = selectedTemplate.UserDefined;
            }
        }

        /// <summary>
        /// Scans the rows in grid order and selects the first one whose Id cell equals currentRow,
        /// then stops. The cast requires Cells[0] to hold a Guid value.
        /// </summary>
        private void SetSavedSelection(List<Guid> savedSelection, Guid currentRow)
        {
            foreach (DataGridViewRow row in dgvLabelTemplates.Rows)
            {
                if ((Guid) row.Cells[0].Value == currentRow)
                {
                    row.Selected = true;
                    break;
                }
            }
        }

        private void LoadAllLabelTemplates()
        {
            List<Guid> selectedLabelTemplates = GetSelectedLabelTemplates();
            Guid currentRow = GetCurrentRow();

            // The selection was captured above because unbinding the grid drops its rows and
            // selection.
            _labelTemplates.Clear();
            dgvLabelTemplates.DataSource = null;

            _labelTemplates = _cpSystem.SystemDB.Entities.LabelTemplates.GetLabelTemplates(false);
            // Templates with a non-empty ContextId are never shown or offered here. They are also
            // left out of the duplicate-name set built in OpenLabelTemplateDialog.
            RemoveContextBasedTemplates();

            dgvLabelTemplates.DataSource = _labelTemplates;
            SetupDataGridView();

            closeEditLabelTemplateDlgToolStripButton.Select();
            // Binding selects a row by itself, so the selection is cleared before the saved row is
            // restored.
            dgvLabelTemplates.ClearSelection();

            // Only the row matching currentRow is reselected, so a multi-row selection comes back
            // as a single row. If currentRow is Guid.Empty, nothing is selected.
            SetSavedSelection(selectedLabelTemplates, currentRow);
        }

        private void RemoveContextBasedTemplates()
        {
            List<LabelTemplateEntity> labelTemplatesToRemove = new List<LabelTemplateEntity>();
            foreach (LabelTemplateEntity template in _labelTemplates)
            {
                // A ContextId of Guid.Empty marks a template that stays in the list. Any other
                // value sends it to the removal pass.
                if (template.ContextId != Guid.Empty)
                {
                    labelTemplatesToRemove.Add(template);
                }
            }

            // Removal happens in a second pass because removing from a List while enumerating it
            // throws InvalidOperationException.
            foreach (LabelTemplateEntity template in labelTemplatesToRemove)
            {
                _labelTemplates.Remove(template);
            }
        }

        private Guid GetCurrentRow()
        {
            Guid currentRow = Guid.Empty;
            if (dgvLabelTemplates.SelectedRows.Count > 0)
            {
                // The last entry of SelectedRows counts as the current row. Cells[0] is the hidden
                // Id column. The result is Guid.Empty when nothing is selected.
                currentRow = (Guid)dgvLabelTemplates.SelectedRows[dgvLabelTemplates.SelectedRows.Count - 1].Cells[0].Value;
            }

            return currentRow;
        }

        private void SetupDataGridView()
        {
            // These indexes follow the bound property order of LabelTemplateEntity, and only
            // columns 2 and 4 stay visible. Column 0 must stay the Id, since every selection
            // helper reads Cells[0].
            dgvLabelTemplates.Columns[0].Visible = false; // Id
            dgvLabelTemplates.Columns[1].Visible = false;
            dgvLabelTemplates.Columns[3].Visible = false;
            dgvLabelTemplates.Columns[5].Visible = false;
            dgvLabelTemplates.Columns[6].Visible = false;
            // These six assignments hide every column except 2 and 4. They need at least eight
            // bound columns, because an index outside the column collection throws
            // ArgumentOutOfRangeException.
            dgvLabelTemplates.Columns[7].Visible = false;
        }

        /// <summary>
        /// Returns one flat list of names from the workflow pool, one call per selected id. An
        /// empty result is what allows DeleteLabelTemplates to go ahead.
        /// </summary>
        private List<string> GetEntitysUsingSelectedLabelTemplates(List<Guid> selectedLabelTemplates)
        {
            List<string> entities = new List<string>();

            foreach (Guid selectedLabelTemplate in selectedLabelTemplates)
            {
                // Collects workflow names for every selected template into one list.
                entities.AddRange(_cpSystem.SystemPools.WorkflowPool.InUseLabelTemplate(selectedLabelTemplate));
            }

            return entities;
        }

        /// <summary>
        /// Returns ids in the order of SelectedRows and an empty list when nothing is selected.
        /// Here the cell value is parsed from its string form, while the other helpers cast it to
        /// Guid directly.
        /// </summary>
        private List<Guid> GetSelectedLabelTemplates()
        {
            List<Guid> guidList = new List<Guid>();

            foreach (DataGridViewRow row in dgvLabelTemplates.SelectedRows)
            {
                Guid selectedId = new Guid(row.Cells[0].Value.ToString());
                guidList.Add(selectedId);
            }

            return guidList;
        }

        /// <summary>
        /// Sets only the six row actions. Add, close and help are never changed here, so they stay
        /// enabled.
        /// </summary>
        private void EnableDisableButtons(bool enabled)
        {
            duplicateToolStripButton.Enabled = enabled;
            duplicateToolStripMenuItem.Enabled = enabled;
            deleteToolStripButton.Enabled = enabled;
            deleteToolStripMenuItem.Enabled = enabled;
            editToolStripButton.Enabled = enabled;
            editToolStripMenuItem.Enabled = enabled;
        }

        /// <summary>
        /// Flow: collect the selected ids, ask which workflows use them, then either confirm and
        /// delete or show the names of the blocking workflows.
        /// </summary>
        private void DeleteLabelTemplates()
        {
            List<Guid> selectedLabelTemplates = GetSelectedLabelTemplates();

            List<string> usedEntitys = GetEntitysUsingSelectedLabelTemplates(selectedLabelTemplates);

            // One in-use template blocks the whole batch, and nothing is deleted.
            if (usedEntitys.Count == 0)
            {
                if (MessageBox.Show(Properties.Resources.LabelsTemplate_DeleteLabelTemplate, _cpSystem.ProductInfo.ProductCaption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    // Each id is removed with its own database call, and the grid is reloaded once
                    // after all of them. Answering No leaves both the data and the grid untouched.
                    foreach(Guid templateId in selectedLabelTemplates)
                    {
                        _cpSystem.SystemDB.Entities.LabelTemplates.RemoveLabelTemplate(templateId);
                    }

                    LoadAllLabelTemplates();
                }
            }
            else
            {
                string usingEntitys = string.Empty;
                // Joins the names with ", ", e.g. ["A", "B", "C"] gives "A, B, C". A workflow
                // using several selected templates is listed once per template.
                for (int i = 0; i < usedEntitys.Count; i++)
                {
                    usingEntitys += usedEntitys[i];

                    if (i < usedEntitys.Count - 1)
                    {
                        usingEntitys += ", ";
                    }
                }
                // The joined workflow names are passed as the single format argument of the
                // localized error text.
                string errorMessage = string.Format(Localized.Resources.Properties.Resources.LabelTemplate_DeleteError, usingEntitys);
                MessageBox.Show(errorMessage, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Builds the name map, picks the template for the given mode, runs the edit dialog modally
        /// and then reloads.
        /// </summary>
        private void OpenLabelTemplateDialog(LabelTemplateDialogMode mode)
        {
            IDictionary<string,string> existingNames = new Dictionary<string, string>();

            // The map holds only templates shown in the grid, keyed by Name with DefinedUserName
            // as the value, and it is passed to the edit dialog.
            foreach(LabelTemplateEntity template in _labelTemplates)
            {
                // Template names must be unique in the shown list, because Dictionary.Add throws
                // ArgumentException on a repeated key.
                existingNames.Add(template.Name, template.DefinedUserName);
            }

            // In New mode this stays null, so the edit dialog gets no source template.
            LabelTemplateEntity selectedTemplate = null;
            if (mode == LabelTemplateDialogMode.Duplicate || mode == LabelTemplateDialogMode.Edit)
            {
                // Edit and Duplicate act on the last selected row, the same row GetCurrentRow
                // reports. At least one row must be selected.
                Guid id = new Guid(dgvLabelTemplates.SelectedRows[dgvLabelTemplates.SelectedRows.Count - 1].Cells[0].Value.ToString());
                // The template is read fresh from the database, not taken from the grid's list.
                selectedTemplate = _cpSystem.SystemDB.Entities.LabelTemplates.GetSingleLabelTemplate(id);
            }

            // The using block disposes the edit dialog once ShowDialog returns.
            using (LabelTemplateEditDlg editLabelTemplate = new LabelTemplateEditDlg())
            {
                editLabelTemplate.Init(_cpSystem.ProductInfo, _cpSystem.PathTranslator, _cpSystem.SystemDB.Entities.LabelTemplates, selectedTemplate, mode, existingNames);
                editLabelTemplate.ShowDialog();
            }

            // The list is reloaded whatever the edit dialog returned.
            LoadAllLabelTemplates();
        }

        /// <summary>
        /// Runs after InitializeComponent and before Load. It creates the backing list and then
        /// applies the current palette to the grid, the toolbar and the two top-level menu titles.
        /// </summary>
        private void Init()
        {
            _labelTemplates = new List<LabelTemplateEntity>();

            // Color
            DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
            // These palette colours replace the fixed colours set in InitializeComponent.
            alternatingRowStyle.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.Highlight);
            dgvLabelTemplates.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            dgvLabelTemplates.BackgroundColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.BrandSecondary);
            toolStrip.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.BrandPrimary);

            labelTemplateToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DialogNamesBackground);
            helpToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.DialogNamesBackground);

        }
        #endregion Methodes

        #region Processing Key

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 is caught at form level, so it works whichever control has focus. Returning true
            // stops further key processing.
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The toolbar buttons and separators were created with the components container, so
        /// disposing it releases them. The base call then disposes the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control and wires the handlers. Each toolbar button and its matching menu
        /// item get the same Click handler, so both routes behave the same. The grid is read-only,
        /// selects whole rows and hides row and column headers. Its colors, the toolbar color and
        /// the menu title colors set here are overwritten later by Init. Layout is suspended on all
        /// containers until every child is added, then resumed in one pass at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LabelTemplatesDlg));
            dgvLabelTemplates = new DataGridView();
            _bottomPanel = new Panel();
            _contentPanel = new Panel();
            tableLayoutPanel = new TableLayoutPanel();
            toolStrip = new ToolStrip();
            closeEditLabelTemplateDlgToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator1 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(components);
            addToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(components);
            duplicateToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(components);
            deleteToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(components);
            editToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator2 = new QUARORIO.Controls.QuarorioToolStripButtonSeparator(components);
            helpToolStripButton = new QUARORIO.Controls.QuarorioToolStripButton(components);
            mainMenu = new MenuStrip();
            labelTemplateToolStripMenuItem = new ToolStripMenuItem();
            closeEditLabelTemplateDlgToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            addToolStripMenuItem = new ToolStripMenuItem();
            duplicateToolStripMenuItem = new ToolStripMenuItem();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            editToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            showHelpToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)dgvLabelTemplates).BeginInit();
            _bottomPanel.SuspendLayout();
            _contentPanel.SuspendLayout();
            tableLayoutPanel.SuspendLayout();
            toolStrip.SuspendLayout();
            mainMenu.SuspendLayout();
            SuspendLayout();
            //
            // dgvLabelTemplates
            //
            dgvLabelTemplates.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(239, 239, 239);
            dgvLabelTemplates.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            dgvLabelTemplates.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvLabelTemplates.BackgroundColor = Color.White;
            dgvLabelTemplates.BorderStyle = BorderStyle.None;
            dgvLabelTemplates.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvLabelTemplates.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvLabelTemplates.ColumnHeadersVisible = false;
            resources.ApplyResources(dgvLabelTemplates, "dgvLabelTemplates");
            dgvLabelTemplates.Name = "dgvLabelTemplates";
            dgvLabelTemplates.ReadOnly = true;
            dgvLabelTemplates.RowHeadersVisible = false;
            dgvLabelTemplates.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvLabelTemplates.CellDoubleClick += new DataGridViewCellEventHandler(dgvLabelTemplates_CellDoubleClick);
            dgvLabelTemplates.SelectionChanged += new EventHandler(dgvLabelTemplates_SelectionChanged);
            dgvLabelTemplates.KeyDown += new KeyEventHandler(dgvLabelTemplates_KeyDown);
            //
            // _bottomPanel
            //
            _bottomPanel.BackColor = Color.FromArgb(175, 199, 222);
            _bottomPanel.Controls.Add(dgvLabelTemplates);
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
            toolStrip.Items.AddRange(new ToolStripItem[] {
                closeEditLabelTemplateDlgToolStripButton,
                quarorioToolStripButtonSeparator1,
                addToolStripButton,
                duplicateToolStripButton,
                deleteToolStripButton,
                editToolStripButton,
                quarorioToolStripButtonSeparator2,
                helpToolStripButton});
            toolStrip.Name = "toolStrip";
            //
            // closeEditLabelTemplateDlgToolStripButton
            //
            resources.ApplyResources(closeEditLabelTemplateDlgToolStripButton, "closeEditLabelTemplateDlgToolStripButton");
            closeEditLabelTemplateDlgToolStripButton.AutoToolTip = false;
            closeEditLabelTemplateDlgToolStripButton.Image = Properties.Resources.Infostatus_finished;
            closeEditLabelTemplateDlgToolStripButton.Name = "closeEditLabelTemplateDlgToolStripButton";
            closeEditLabelTemplateDlgToolStripButton.Click += new EventHandler(btnClose_Click);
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
            addToolStripButton.Image = Properties.Resources.tb_32x32px_Add;
            addToolStripButton.Name = "addToolStripButton";
            addToolStripButton.Click += new EventHandler(btnAdd_Click);
            //
            // duplicateToolStripButton
            //
            resources.ApplyResources(duplicateToolStripButton, "duplicateToolStripButton");
            duplicateToolStripButton.AutoToolTip = false;
            duplicateToolStripButton.Image = Properties.Resources.tb_32x32px_Duplicate;
            duplicateToolStripButton.Name = "duplicateToolStripButton";
            duplicateToolStripButton.Click += new EventHandler(btnDuplicate_Click);
            //
            // deleteToolStripButton
            //
            resources.ApplyResources(deleteToolStripButton, "deleteToolStripButton");
            deleteToolStripButton.AutoToolTip = false;
            deleteToolStripButton.Image = Properties.Resources.tb_32x32px_Delete;
            deleteToolStripButton.Name = "deleteToolStripButton";
            deleteToolStripButton.Click += new EventHandler(btnDelete_Click);
            //
            // editToolStripButton
            //
            resources.ApplyResources(editToolStripButton, "editToolStripButton");
            editToolStripButton.AutoToolTip = false;
            editToolStripButton.Image = Properties.Resources.tb_32x32px_Edit;
            editToolStripButton.Name = "editToolStripButton";
            editToolStripButton.Click += new EventHandler(btnEdit_Click);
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
            helpToolStripButton.Image = Properties.Resources.mjm_show_help;
            helpToolStripButton.Name = "helpToolStripButton";
            helpToolStripButton.Click += new EventHandler(helpToolStripButton_Click);
            //
            // mainMenu
            //
            mainMenu.BackColor = Color.LightGray;
            resources.ApplyResources(mainMenu, "mainMenu");
            mainMenu.Items.AddRange(new ToolStripItem[] {
                labelTemplateToolStripMenuItem,
                helpToolStripMenuItem});
            mainMenu.Name = "mainMenu";
            //
            // labelTemplateToolStripMenuItem
            //
            labelTemplateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                closeEditLabelTemplateDlgToolStripMenuItem,
                toolStripSeparator1,
                addToolStripMenuItem,
                duplicateToolStripMenuItem,
                deleteToolStripMenuItem,
                editToolStripMenuItem});
            labelTemplateToolStripMenuItem.ForeColor = Color.Black;
            labelTemplateToolStripMenuItem.Name = "labelTemplateToolStripMenuItem";
            labelTemplateToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            resources.ApplyResources(labelTemplateToolStripMenuItem, "labelTemplateToolStripMenuItem");
            //
            // closeEditLabelTemplateDlgToolStripMenuItem
            //
            closeEditLabelTemplateDlgToolStripMenuItem.Name = "closeEditLabelTemplateDlgToolStripMenuItem";
            resources.ApplyResources(closeEditLabelTemplateDlgToolStripMenuItem, "closeEditLabelTemplateDlgToolStripMenuItem");
            closeEditLabelTemplateDlgToolStripMenuItem.Click += new EventHandler(btnClose_Click);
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
            // helpToolStripMenuItem
            //
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                showHelpToolStripMenuItem});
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
            // LabelTemplatesDlg
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Window;
            Controls.Add(tableLayoutPanel);
            Name = "LabelTemplatesDlg";
            ShowInTaskbar = false;
            Load += new EventHandler(LabelTemplatesDlg_Load);
            ((ISupportInitialize)dgvLabelTemplates).EndInit();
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

        #endregion
    }
}
