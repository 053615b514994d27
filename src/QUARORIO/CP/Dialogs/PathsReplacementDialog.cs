/*
 * Shows one row per folder of a backup that could not be restored and lets the user type or browse
 * for a replacement folder in each row. SetData fills the grid and keeps the items, row i standing
 * for item i. The browse button column opens a folder picker for its row. On closing with OK the
 * new folder cells are copied back into the items by index. Any other close asks for confirmation
 * first and stays open when the user answers No.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Asked during a system restore for folders of the backup that do not exist on this
    /// computer: each row shows the old folder and takes the folder to use instead. OK writes the
    /// chosen folders back into the items; Cancel, after a confirmation, cancels the restore.
    /// </summary>
    public class PathsReplacementDialog : Form
    {
        private Label _descriptionLabel;
        private DataGridView _grid;
        private DataGridViewTextBoxColumn _oldFolderColumn;
        private DataGridViewTextBoxColumn _newFolderColumn;
        private DataGridViewButtonColumn _browseColumn;
        private Button _okButton;
        private Button _cancelButton;
        /// <summary>
        /// Holds the items in the same order as the grid rows, because OnFormClosing matches them
        /// up by index.
        /// </summary>
        private List<QuarorioUnrestorableFolderPathItem> _items = new List<QuarorioUnrestorableFolderPathItem>();

        public PathsReplacementDialog()
        {
            InitializeComponent();
        }

        public string DialogDescriptionLabelText
        {
            get { return _descriptionLabel.Text; }
            set { _descriptionLabel.Text = value; }
        }

        /// <summary>
        /// Shows the folders; the items get the chosen folders when the dialog closes with OK.
        /// </summary>
        public void SetData(List<QuarorioUnrestorableFolderPathItem> items)
        {
            // A null list is treated as empty, which shows an empty grid and leaves nothing to
            // write back on OK.
            _items = items ?? new List<QuarorioUnrestorableFolderPathItem>();
            _grid.Rows.Clear();
            foreach (QuarorioUnrestorableFolderPathItem item in _items)
            {
                // The third value is the text of the browse button cell.
                _grid.Rows.Add(item.OldFolderPath, item.NewFolderPath, "...");
            }
        }

        private void GridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the header row (index -1) or on any other column does nothing.
            if (e.RowIndex < 0 || e.ColumnIndex != _browseColumn.Index)
            {
                return;
            }

            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                string current = _grid.Rows[e.RowIndex].Cells[_newFolderColumn.Index].Value as string;
                // The picker starts at the row's current folder only if that folder exists, so a
                // stale path from the backup is not preselected.
                if (!string.IsNullOrEmpty(current) && Directory.Exists(current))
                {
                    dlg.SelectedPath = current;
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    _grid.Rows[e.RowIndex].Cells[_newFolderColumn.Index].Value = dlg.SelectedPath;
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Commits a cell that is still being edited, so that text typed without leaving
                // the cell is included.
                _grid.EndEdit();
                // Both counts bound the loop, so a grid with fewer rows than items leaves the
                // extra items untouched.
                for (int i = 0; i < _items.Count && i < _grid.Rows.Count; i++)
                {
                    // An empty cell is stored as an empty string rather than null.
                    _items[i].NewFolderPath = (_grid.Rows[i].Cells[_newFolderColumn.Index].Value as string) ?? string.Empty;
                }
            }
            else if (MessageBox.Show(this, Resources.PathsReplacementDialog_FormClosing_Cancel_Message, Text,
                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                // Answering No cancels the close and keeps the dialog open for further edits.
                e.Cancel = true;
            }
            else
            {
                // Any confirmed close, including the window's close box, is reported as Cancel.
                DialogResult = DialogResult.Cancel;
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            _descriptionLabel = new Label();
            _grid = new DataGridView();
            _oldFolderColumn = new DataGridViewTextBoxColumn();
            _newFolderColumn = new DataGridViewTextBoxColumn();
            _browseColumn = new DataGridViewButtonColumn();
            _okButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            _descriptionLabel.Location = new Point(12, 12);
            _descriptionLabel.Size = new Size(600, 40);
            _descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _descriptionLabel.Name = "_descriptionLabel";

            _oldFolderColumn.HeaderText = "Old folder";
            _oldFolderColumn.ReadOnly = true;
            _oldFolderColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _newFolderColumn.HeaderText = "New folder";
            _newFolderColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _browseColumn.HeaderText = string.Empty;
            _browseColumn.Width = 30;

            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.Columns.AddRange(new DataGridViewColumn[] { _oldFolderColumn, _newFolderColumn, _browseColumn });
            _grid.Location = new Point(12, 58);
            _grid.Size = new Size(600, 240);
            _grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _grid.Name = "_grid";
            _grid.CellContentClick += GridCellContentClick;

            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new Point(456, 310);
            _okButton.Size = new Size(75, 23);
            _okButton.Text = "OK";
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _okButton.Name = "_okButton";

            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(537, 310);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Text = "Cancel";
            _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cancelButton.Name = "_cancelButton";

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(624, 345);
            Controls.Add(_descriptionLabel);
            Controls.Add(_grid);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PathsReplacementDialog";
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }
    }
}
