using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Editor of the IP address rows of the property editor: a text box that takes digits and dots
    /// only. In the grid it fills the cell; as the row's own edit control (created with a height)
    /// it shows the row name above the box.
    /// </summary>
    public class IpAddressEditingControl : BaseEditControl, IDataGridViewEditingControl
    {
        #region Fields

        private readonly Label _lblName;
        private readonly TextBox _txtValue;
        private DataGridView _dataGridView;
        private bool _valueChanged;
        private int _rowIndex;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IpAddressEditingControl"/> class, as editor
        /// inside a grid cell.
        /// </summary>
        public IpAddressEditingControl()
        {
            _lblName = new Label();
            _lblName.AutoSize = true;
            _lblName.Location = new Point(15, 5);
            _lblName.Visible = false;

            _txtValue = new TextBox();
            _txtValue.MaxLength = 15;
            _txtValue.Dock = DockStyle.Fill;
            _txtValue.KeyPress += new KeyPressEventHandler(TextBoxKeyPress);
            _txtValue.TextChanged += new EventHandler(TextBoxTextChanged);

            Controls.Add(_txtValue);
            Controls.Add(_lblName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpAddressEditingControl"/> class, as the
        /// row's own edit control with the row name above a box of the given height.
        /// </summary>
        /// <param name="height">The height of the box.</param>
        public IpAddressEditingControl(int height)
            : this()
        {
            _lblName.Visible = true;
            _txtValue.Dock = DockStyle.None;
            _txtValue.AutoSize = false;
            _txtValue.Location = new Point(15, 30);
            _txtValue.Size = new Size(200, height);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the label with the row name.
        /// </summary>
        public override Label RowName
        {
            get { return _lblName; }
        }

        /// <summary>
        /// Gets or sets the address text.
        /// </summary>
        public override object Value
        {
            get { return _txtValue.Text; }
            set { _txtValue.Text = value != null ? value.ToString() : string.Empty; }
        }

        /// <summary>
        /// Gets or sets the address text.
        /// </summary>
        public override string Text
        {
            get { return _txtValue.Text; }
            set { _txtValue.Text = value ?? string.Empty; }
        }

        #endregion Properties

        #region IDataGridViewEditingControl members

        public object EditingControlFormattedValue
        {
            get { return _txtValue.Text; }
            set { Value = value; }
        }

        public int EditingControlRowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public bool RepositionEditingControlOnValueChange
        {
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
            get { return Cursor; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle != null)
                Font = dataGridViewCellStyle.Font;
            ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                _txtValue.SelectAll();
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            return true;
        }

        #endregion IDataGridViewEditingControl members

        #region Event handlers

        /// <summary>
        /// Only digits, dots and editing keys are taken; the key is passed on to the handlers of
        /// this control.
        /// </summary>
        private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                e.Handled = true;
            OnKeyPress(e);
        }

        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            _valueChanged = true;
            if (_dataGridView != null)
                _dataGridView.NotifyCurrentCellDirty(true);
            OnTextChanged(e);
        }

        #endregion Event handlers
    }
}
