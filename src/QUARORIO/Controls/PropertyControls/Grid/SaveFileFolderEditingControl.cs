/*
 * The DataGridView editing control for file and folder cells. It extends SaveFileFolderControl and
 * implements IDataGridViewEditingControl by mapping the formatted value onto the inherited Value
 * as a string. When the path box loses focus it marks itself changed. If the base class has
 * flagged a value change, it then tells the grid the current cell is dirty so the edit can be
 * committed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// SaveFileFolderEditingControl
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class SaveFileFolderEditingControl : SaveFileFolderControl, IDataGridViewEditingControl
    {
        #region Variables
        // Owning grid
        private DataGridView _dataGridView;
        /// <summary>
        /// Set to true on every loss of focus, whether or not the text changed.
        /// </summary>
        private bool _valueChanged;
        private int _rowIndex;
        #endregion


        #region Properties
        public object EditingControlFormattedValue
        {
            get
            {
                return Value;
            }
            set
            {
                // Null is stored as an empty string, so Value never receives null from here.
                if (value != null)
                {
                    Value = value.ToString();
                }
                else
                {
                    Value = string.Empty;
                }

            }
        }

        public int EditingControlRowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public string TxtPath
        {
            get { return this.txtPath.Text; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            // The grid never needs to move this control after a value change.
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return _dataGridView; }
            set { _dataGridView = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return _valueChanged; }
            set { _valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Only the font comes from the given cell style; the colours come from the row's default
        /// style. The grid and row index must already be set, or the indexing below fails.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle != null)
            {
                this.Font = dataGridViewCellStyle.Font;
            }

            this.ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            this.BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        /// <summary>
        /// Nothing is selected or cleared when editing starts.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            
        }

        protected override void OnTxtPathLostFocus(object sender, EventArgs e)
        {
            _valueChanged = true;
            base.OnTxtPathLostFocus(sender, e);

            // The flag is cleared after notifying, so a later loss of focus notifies the grid
            // again only after a new change.
            if (this.IsValueChange)
            {
                this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
                this.IsValueChange = false;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return this.EditingControlFormattedValue;
        }
        /// <summary>
        /// The primary purpose of the keyData parameter is to let a generic editing control request input keys that a typical text box would normally process.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {            
            // Claims every key, so the grid does not act on any key while this control is editing.
            return true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveFileFolderEditingControl));
            this.SuspendLayout();
            this.Name = "SaveFileFolderEditingControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
