/*
 * Shows the proof control standards of the controller's current standard in a read-only grid
 * sorted by priority, and handles the proof verification commands of the dialog's menu controller.
 * Init stores the controller, registers a handler for each command ID and fills the grid. Every
 * change to the standard is followed by UpdateUI, which rebuilds the rows, restores the selection
 * by ID and then recomputes which commands are enabled. The "generate from profile" commands ask
 * the controller to create a standard file from one of its profiles and add that file to the
 * standard's list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Proof control page of the proof standard dialog: lists the standard's proof control
    /// standards by priority (filter, backing and standard file) and carries out the dialog's
    /// proof verification commands: add a standard file, delete or replace the selected one,
    /// and generate one from the standard's contone MX, dot proof MX, output ICC, MxN or MxD
    /// profile.
    /// </summary>
    public class QUARORIOStandardProofControlAddOnCtrl : UserControl
    {
        #region Command IDs (the proof standard dialog's toolbar items)
        private const string STD_PROOF_VERIFICATION_ADD = "StandardDialog.ProofVerification.Add";
        private const string STD_PROOF_VERIFICATION_DELETE = "StandardDialog.ProofVerification.Delete";
        private const string STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD = "StandardDialog.ProofVerification.GeneratePCStandard";
        private const string STD_PROOF_VERIFICATION_EDIT = "StandardDialog.ProofVerification.Edit";
        private const string STD_PROOF_VERIFICATION_FROM_CONTONE_MX4 = "StandardDialog.ProofVerification.FromContoneMx4";
        private const string STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5 = "StandardDialog.ProofVerification.FromDotProofMx5";
        private const string STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC = "StandardDialog.ProofVerification.FromOutputIntentICC";
        private const string STD_PROOF_VERIFICATION_FROM_MXN = "StandardDialog.ProofVerification.FromMxn";
        private const string STD_PROOF_VERIFICATION_FROM_MXD = "StandardDialog.ProofVerification.FromMxd";
        #endregion

        /// <summary>
        /// Stays null until Init runs, so UpdateUI and the selection handler both check it before
        /// using it.
        /// </summary>
        private IStandardDialogController _controller;
        private DataGridView _grid;
        private DataGridViewTextBoxColumn _priorityColumn;
        private DataGridViewTextBoxColumn _filterColumn;
        private DataGridViewTextBoxColumn _backingColumn;
        private DataGridViewTextBoxColumn _fileColumn;

        public QUARORIOStandardProofControlAddOnCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before any command can reach this control. Both dot proof sources pass
        /// true to Generate, while contone, output ICC and MxN pass false.
        /// </summary>
        public void Init(IStandardDialogController controller)
        {
            _controller = controller;
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_ADD, OnAdd);
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_DELETE, OnDelete);
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_EDIT, OnEdit);
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_FROM_CONTONE_MX4, (s, e) => Generate(_controller.MxContoneProfile, false));
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5, (s, e) => Generate(_controller.MxDotProofProfile, true));
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC, (s, e) => Generate(_controller.IccOutputProfile, false));
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_FROM_MXN, (s, e) => Generate(_controller.MxnContoneProfile, false));
            _controller.MenuController.RegisterForExecuteCommand(STD_PROOF_VERIFICATION_FROM_MXD, (s, e) => Generate(_controller.MxnDotProofProfile, true));
            // Fills the grid and sets the command states right away, so the menu matches the
            // standard as soon as the page is shown.
            UpdateUI();
        }

        /// <summary>
        /// Refills the list from the standard and refreshes the state of the commands.
        /// </summary>
        public void UpdateUI()
        {
            if (_controller == null)
                return;

            // The selected ID is read before Rows.Clear, which drops the selection. After
            // refilling, the row with the same ID is selected again, so the selection survives a
            // reorder.
            Guid selectedId = SelectedId;
            _grid.Rows.Clear();
            if (!_controller.Standard.IsStandardNull)
            {
                // The entries are wrapped in helpers and sorted with the priority comparer, so the
                // row order follows priority rather than the stored order.
                List<ProofControlStandardHelper> helpers = _controller.Standard.GetStandardProofControls().ConvertAll(p => new ProofControlStandardHelper(p));
                helpers.Sort(new CompareProofStandardsByPriority());
                foreach (ProofControlStandardHelper helper in helpers)
                {
                    // Filter and backing are shown through the display text of their combo items,
                    // so the grid uses the same labels as the combo boxes.
                    int index = _grid.Rows.Add(helper.Priority,
                        new FilterComboItem((int)helper.Filter, helper.Filter).DisplayFilterText,
                        new BackingComboItem((int)helper.Backing, helper.Backing).DisplayBackingText,
                        helper.ProofStandardFileName);
                    // The row's Tag keeps its entry, and the selection and the commands read it
                    // from there.
                    _grid.Rows[index].Tag = helper;
                    _grid.Rows[index].Selected = helper.ID == selectedId;
                }
            }
            // Runs after every refill, so the enabled state always matches the rows that are now
            // shown.
            UpdateCommands();
        }

        private Guid SelectedId
        {
            get
            {
                // With no selection the ID is Guid.Empty, and the commands take that value to mean
                // nothing is selected.
                if (_grid.SelectedRows.Count == 0)
                    return Guid.Empty;
                StandardProofControl selected = _grid.SelectedRows[0].Tag as StandardProofControl;
                return selected != null ? selected.ID : Guid.Empty;
            }
        }

        private void UpdateCommands()
        {
            // The standard counts as editable only when one is loaded and it is not read-only. Add
            // and generate need only that. Delete and edit also need a selected row, and each
            // "from profile" command also needs its profile path to be non-empty. For example, if
            // the output ICC profile is empty, only that command is disabled.
            bool editable = !_controller.Standard.IsStandardNull && !_controller.Standard.IsReadOnly;
            bool hasSelection = SelectedId != Guid.Empty;
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_ADD, new UpdateUIStruct(editable, false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_DELETE, new UpdateUIStruct(editable && hasSelection, false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_EDIT, new UpdateUIStruct(editable && hasSelection, false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_GENERATE_PC_STANDARD, new UpdateUIStruct(editable, false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_FROM_CONTONE_MX4, new UpdateUIStruct(editable && !string.IsNullOrEmpty(_controller.MxContoneProfile), false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_FROM_DOTPROOF_MX5, new UpdateUIStruct(editable && !string.IsNullOrEmpty(_controller.MxDotProofProfile), false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_FROM_OUTPUT_INTENT_ICC, new UpdateUIStruct(editable && !string.IsNullOrEmpty(_controller.IccOutputProfile), false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_FROM_MXN, new UpdateUIStruct(editable && !string.IsNullOrEmpty(_controller.MxnContoneProfile), false, string.Empty));
            _controller.MenuController.UpdateUI(STD_PROOF_VERIFICATION_FROM_MXD, new UpdateUIStruct(editable && !string.IsNullOrEmpty(_controller.MxnDotProofProfile), false, string.Empty));
        }

        /// <summary>
        /// Returns the chosen path, or null when the user cancels. The dialog starts at the current
        /// file only if that file still exists.
        /// </summary>
        private string ChooseStandardFile(string currentFile)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(currentFile) && File.Exists(currentFile))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(currentFile);
                    dialog.FileName = Path.GetFileName(currentFile);
                }
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// The chosen file goes through the same add call as a generated file, then the grid is
        /// rebuilt.
        /// </summary>
        private void OnAdd(object sender, EventArgs e)
        {
            string file = ChooseStandardFile(null);
            if (file == null)
                return;
            _controller.Standard.AddGeneratedPCstandardToList(file);
            UpdateUI();
        }

        /// <summary>
        /// Without a selection (Guid.Empty) nothing is removed.
        /// </summary>
        private void OnDelete(object sender, EventArgs e)
        {
            Guid id = SelectedId;
            if (id == Guid.Empty)
                return;
            _controller.Standard.RemoveProofControlStandard(id);
            UpdateUI();
        }

        /// <summary>
        /// The selected entry's file is offered as the starting point, and the chosen file replaces
        /// its template by ID.
        /// </summary>
        private void OnEdit(object sender, EventArgs e)
        {
            if (_grid.SelectedRows.Count == 0)
                return;
            StandardProofControl selected = (StandardProofControl)_grid.SelectedRows[0].Tag;
            string file = ChooseStandardFile(selected.FilePathName);
            if (file == null)
                return;
            _controller.Standard.SetNewProofControlTemplate(selected.ID, file);
            UpdateUI();
        }

        /// <summary>
        /// Creates a proof control standard file from the given profile and adds it to the list.
        /// </summary>
        private void Generate(string inputProfile, bool isDotProof)
        {
            // An empty profile path or an empty result from the controller ends the command
            // without changing the standard.
            if (string.IsNullOrEmpty(inputProfile))
                return;
            string file = _controller.CreateProofControlStandard(inputProfile, isDotProof);
            if (string.IsNullOrEmpty(file))
                return;
            _controller.Standard.AddGeneratedPCstandardToList(file);
            UpdateUI();
        }

        /// <summary>
        /// Selection changes also fire while the grid is being built and cleared, possibly before
        /// Init, so the command states are updated only once a controller is set.
        /// </summary>
        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            if (_controller != null)
                UpdateCommands();
        }

        /// <summary>
        /// The grid is read-only and allows one full-row selection at a time, so the first selected
        /// row is always the single entry that the commands act on.
        /// </summary>
        private void InitializeComponent()
        {
            _grid = new DataGridView();
            _priorityColumn = new DataGridViewTextBoxColumn();
            _filterColumn = new DataGridViewTextBoxColumn();
            _backingColumn = new DataGridViewTextBoxColumn();
            _fileColumn = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            _priorityColumn.HeaderText = "#";
            _priorityColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            _filterColumn.HeaderText = "Filter";
            _filterColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            _backingColumn.HeaderText = "Backing";
            _backingColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            _fileColumn.HeaderText = "Proof control standard";
            _fileColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            // Columns after AllowUserToAddRows: Mono sizes AllCells columns over the new-row line.
            _grid.Columns.AddRange(new DataGridViewColumn[] { _priorityColumn, _filterColumn, _backingColumn, _fileColumn });
            _grid.MultiSelect = false;
            _grid.RowHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.BackgroundColor = System.Drawing.Color.White;
            _grid.Name = "_grid";
            _grid.SelectionChanged += Grid_SelectionChanged;

            Controls.Add(_grid);
            Name = "QUARORIOStandardProofControlAddOnCtrl";
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }
    }
}
