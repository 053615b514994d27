/*
 * Dialog that collects several smart hotfolder rule details from an editable grid. Each combo
 * column is bound to the labels and values of one match enum, and new rows start at BeginsWith.
 * Clicking OK commits the pending edit and rebuilds RuleDetails from the filled rows. It then
 * closes with DialogResult.OK. Cancel closes without touching the list, so it keeps the rows of an
 * earlier OK, or stays empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Takes several rule details of a smart hotfolder rule set at once, one grid row each: how
    /// and against what the image name is matched, and how and against what the proof standard
    /// or profile is matched. Rows with an empty image value are left out.
    /// </summary>
    public class AddMultipleSmartHotfolderRules : Form
    {
        private DataGridView _grid;
        private DataGridViewComboBoxColumn _imageTypeColumn;
        private DataGridViewTextBoxColumn _imageValueColumn;
        private DataGridViewComboBoxColumn _proofTypeColumn;
        private DataGridViewTextBoxColumn _proofValueColumn;
        private Button _okButton;
        private Button _cancelButton;
        /// <summary>
        /// Filled only by OkButtonClick, which clears it first, so each OK replaces the previous
        /// result rather than adding to it.
        /// </summary>
        private readonly List<SmartHotfolderRuleDetailsEntity> _ruleDetails = new List<SmartHotfolderRuleDetailsEntity>();

        public AddMultipleSmartHotfolderRules()
        {
            InitializeComponent();
            FillTypes(_imageTypeColumn, typeof(SmartHotfolderRuleSearchMatchImage));
            FillTypes(_proofTypeColumn, typeof(SmartHotfolderRuleSearchMatchProof));
        }

        /// <summary>
        /// The details entered, after the dialog was closed with OK.
        /// </summary>
        public IList<SmartHotfolderRuleDetailsEntity> RuleDetails
        {
            get { return _ruleDetails; }
        }

        /// <summary>
        /// Binds the column to one (label, value) item per enum member. DisplayMember and
        /// ValueMember must match the item's property names, so that a cell holds the enum value
        /// itself. OkButtonClick relies on that when it tests the cell with "is".
        /// </summary>
        private static void FillTypes(DataGridViewComboBoxColumn column, Type enumType)
        {
            List<QUARORIOPropertyItem> items = new List<QUARORIOPropertyItem>();
            foreach (object value in Enum.GetValues(enumType))
            {
                items.Add(new QUARORIOPropertyItem(QUARORIOLabelAttribute.GetLabelForEnumItem(value), value));
            }
            column.DataSource = items;
            column.DisplayMember = "DisplayName";
            column.ValueMember = "ItemValue";
        }

        /// <summary>
        /// Runs when the user starts a new row, so both match types begin at BeginsWith rather than
        /// at an empty cell.
        /// </summary>
        private void GridDefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells[_imageTypeColumn.Index].Value = SmartHotfolderRuleSearchMatchImage.BeginsWith;
            e.Row.Cells[_proofTypeColumn.Index].Value = SmartHotfolderRuleSearchMatchProof.BeginsWith;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // Commits the cell still being edited; without this, a value typed just before OK
            // would be missing from the result.
            _grid.EndEdit();
            _ruleDetails.Clear();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                // Skips the grid's trailing placeholder row, which AllowUserToAddRows keeps at the
                // end.
                if (row.IsNewRow)
                {
                    continue;
                }
                string imageValue = Convert.ToString(row.Cells[_imageValueColumn.Index].Value);
                // Convert.ToString turns a null cell into an empty string, so both untouched and
                // cleared image cells skip the row, even if a proof value was typed.
                if (string.IsNullOrEmpty(imageValue))
                {
                    continue;
                }

                SmartHotfolderRuleDetailsEntity detail = new SmartHotfolderRuleDetailsEntity();
                detail.ID = Guid.NewGuid();
                // A cell that does not hold the enum, such as a null value, falls back to
                // BeginsWith.
                detail.ImageRuleType = row.Cells[_imageTypeColumn.Index].Value is SmartHotfolderRuleSearchMatchImage
                    ? (SmartHotfolderRuleSearchMatchImage)row.Cells[_imageTypeColumn.Index].Value : SmartHotfolderRuleSearchMatchImage.BeginsWith;
                detail.ImageRuleValue = imageValue;
                detail.ProofRuleType = row.Cells[_proofTypeColumn.Index].Value is SmartHotfolderRuleSearchMatchProof
                    ? (SmartHotfolderRuleSearchMatchProof)row.Cells[_proofTypeColumn.Index].Value : SmartHotfolderRuleSearchMatchProof.BeginsWith;
                // The proof value may stay empty; only the image value decides whether the row is
                // kept.
                detail.ProofRuleValue = Convert.ToString(row.Cells[_proofValueColumn.Index].Value);
                // Starts with an empty spot set list rather than null.
                detail.SpotSets = new List<SmartHotfolderRuleDetailSpotSetEntity>();
                _ruleDetails.Add(detail);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            _grid = new DataGridView();
            _imageTypeColumn = new DataGridViewComboBoxColumn();
            _imageValueColumn = new DataGridViewTextBoxColumn();
            _proofTypeColumn = new DataGridViewComboBoxColumn();
            _proofValueColumn = new DataGridViewTextBoxColumn();
            _okButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            _imageTypeColumn.HeaderText = "Image";
            _imageTypeColumn.Width = 120;
            _imageValueColumn.HeaderText = string.Empty;
            _imageValueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _proofTypeColumn.HeaderText = "Proof";
            _proofTypeColumn.Width = 120;
            _proofValueColumn.HeaderText = string.Empty;
            _proofValueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            _grid.Columns.AddRange(new DataGridViewColumn[] { _imageTypeColumn, _imageValueColumn, _proofTypeColumn, _proofValueColumn });
            _grid.AllowUserToAddRows = true;
            _grid.RowHeadersVisible = false;
            _grid.Location = new Point(12, 12);
            _grid.Size = new Size(600, 300);
            _grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _grid.Name = "_grid";
            _grid.DefaultValuesNeeded += GridDefaultValuesNeeded;

            _okButton.Text = "OK";
            _okButton.Location = new Point(456, 322);
            _okButton.Size = new Size(75, 23);
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _okButton.Name = "_okButton";
            _okButton.Click += OkButtonClick;

            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(537, 322);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cancelButton.Name = "_cancelButton";

            CancelButton = _cancelButton;
            ClientSize = new Size(624, 357);
            Controls.Add(_grid);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AddMultipleSmartHotfolderRules";
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }
    }
}
