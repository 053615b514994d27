/*
 * A fixed dialog for editing the dongle serial numbers kept in the database. It lists them sorted
 * by value and lets the user add or remove them. Every add or remove writes straight to the
 * database and then rebuilds the list from it, so the list always shows the stored state rather
 * than local edits. Enter triggers Add, and Escape or Close ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Edits the list of dongle serial numbers of the sites whose remote proof jobs are accepted
    /// when the receiving settings ask for dongle serial number protection.
    /// </summary>
    public class DongleSerialNumbersDlg : Form
    {
        private readonly IDbDongleSerialNumber _db;

        private ListBox _numbersListBox;
        private TextBox _numberTextBox;
        private Button _addButton;
        private Button _removeButton;
        private Button _closeButton;

        public DongleSerialNumbersDlg(ICPSystem cpSystem)
        {
            _db = cpSystem.SystemDB.Entities.DongleSerialNumbers;
            InitializeComponent();
            Text = Resources.DongleSerialNumberProtectionDisplayName;
            FillList();
        }

        private void FillList()
        {
            _numbersListBox.BeginUpdate();
            _numbersListBox.Items.Clear();
            // A null result from the database gives an empty list. Sorting is numeric, so 9 comes
            // before 10.
            foreach (DongleSerialNumber number in (_db.GetAllDongleSerialNumbers() ?? new System.Collections.Generic.List<DongleSerialNumber>()).OrderBy(n => n.SerialNumber))
            {
                _numbersListBox.Items.Add(new SerialNumberItem(number));
            }
            _numbersListBox.EndUpdate();
            // Clearing the items drops the selection, so Remove stays disabled after each reload
            // until an item is picked again.
            _removeButton.Enabled = _numbersListBox.SelectedItem != null;
        }

        private void AddButtonClick(object sender, EventArgs e)
        {
            long serialNumber;
            // Only positive integers in invariant format are accepted. Input such as "0", "-5" or
            // "12a" stores nothing and leaves the text selected for correction.
            if (!long.TryParse(_numberTextBox.Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out serialNumber) || serialNumber <= 0)
            {
                _numberTextBox.Focus();
                _numberTextBox.SelectAll();
                return;
            }

            // A number already in the list is not added twice.
            if (!_numbersListBox.Items.Cast<SerialNumberItem>().Any(i => i.Number.SerialNumber == serialNumber))
            {
                // Each new entry gets a fresh Guid as its database ID, and removal later goes by
                // that ID, not by the number.
                _db.AddDongleSerialNumber(new DongleSerialNumber(Guid.NewGuid(), serialNumber));
            }
            // The text is cleared and the list reloaded even when the number was a duplicate and
            // nothing was written.
            _numberTextBox.Clear();
            FillList();
        }

        private void RemoveButtonClick(object sender, EventArgs e)
        {
            SerialNumberItem item = _numbersListBox.SelectedItem as SerialNumberItem;
            if (item == null)
            {
                return;
            }
            _db.DeleteDongleSerialNumber(item.Number.ID);
            FillList();
        }

        /// <summary>
        /// Wraps an entity so the list box shows its number through ToString, while keeping the
        /// entity for its ID.
        /// </summary>
        private class SerialNumberItem
        {
            public readonly DongleSerialNumber Number;

            public SerialNumberItem(DongleSerialNumber number)
            {
                Number = number;
            }

            public override string ToString()
            {
                return Number.SerialNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Must run before FillList, since FillList uses the list box and Remove button created
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            _numbersListBox = new ListBox();
            _numberTextBox = new TextBox();
            _addButton = new Button();
            _removeButton = new Button();
            _closeButton = new Button();
            SuspendLayout();

            _numberTextBox.Location = new Point(12, 12);
            _numberTextBox.Size = new Size(200, 20);
            _numberTextBox.Name = "_numberTextBox";

            _addButton.Text = "Add";
            _addButton.Location = new Point(222, 10);
            _addButton.Size = new Size(90, 23);
            _addButton.Name = "_addButton";
            _addButton.Click += AddButtonClick;

            _numbersListBox.Location = new Point(12, 42);
            _numbersListBox.Size = new Size(200, 200);
            _numbersListBox.Name = "_numbersListBox";
            _numbersListBox.SelectedIndexChanged += delegate { _removeButton.Enabled = _numbersListBox.SelectedItem != null; };

            _removeButton.Text = Resources.Remove;
            _removeButton.Location = new Point(222, 42);
            _removeButton.Size = new Size(90, 23);
            _removeButton.Name = "_removeButton";
            _removeButton.Click += RemoveButtonClick;

            _closeButton.Text = "Close";
            _closeButton.DialogResult = DialogResult.OK;
            _closeButton.Location = new Point(222, 219);
            _closeButton.Size = new Size(90, 23);
            _closeButton.Name = "_closeButton";

            AcceptButton = _addButton;
            CancelButton = _closeButton;
            ClientSize = new Size(324, 254);
            Controls.Add(_numberTextBox);
            Controls.Add(_addButton);
            Controls.Add(_numbersListBox);
            Controls.Add(_removeButton);
            Controls.Add(_closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DongleSerialNumbersDlg";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
