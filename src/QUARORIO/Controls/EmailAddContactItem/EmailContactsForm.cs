/*
 * Lets the user manage e-mail contacts kept by an AddressBook opened on the system folder, falling
 * back to the program's base directory. The grid mirrors _addressBook.Contacts and is refilled
 * after every add, edit or delete, each of which goes straight to the address book. Add and Edit
 * open the nested ContactDialog, which calls back into IsValid when OK is pressed and only closes
 * when the contact passes; its Contact property then gives a new trimmed Contact. Contacts are
 * found by name, so names must stay unique.
 */
using System;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.CPTypes.System;
using Resources = QUARORIO.Controls.Properties.Resources;

namespace QUARORIO.Controls.EmailAddContactItem
{
    /// <summary>
    /// Address book of the e-mail recipients: the contacts (name, To, Cc, Bcc) of
    /// <see cref="AddressBook"/> in the system folder, which can be added, edited and deleted
    /// here. Every change is saved at once.
    /// </summary>
    public class EmailContactsForm : Form
    {
        #region Fields

        private readonly AddressBook _addressBook;
        private readonly DataGridView _dgvContacts;
        private readonly Button _btnAdd;
        private readonly Button _btnEdit;
        private readonly Button _btnDelete;
        private readonly Button _btnOk;
        private readonly Button _btnCancel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailContactsForm"/> class.
        /// </summary>
        /// <param name="cpSystem">The system whose folder holds the address book; null uses the
        /// folder of the program.</param>
        public EmailContactsForm(ICPSystem cpSystem)
        {
            // Without a system or a path translator, the address book is opened in the program's
            // base directory.
            string folder = cpSystem != null && cpSystem.PathTranslator != null
                ? cpSystem.PathTranslator.SystemPath
                : AppDomain.CurrentDomain.BaseDirectory;
            _addressBook = new AddressBook(folder);

            Text = Resources.EmailContactsFormTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 320);

            _dgvContacts = new DataGridView();
            _dgvContacts.SetBounds(10, 10, 440, 300);
            // Edits happen only through the dialogs; the grid allows a single full-row selection,
            // so the first selected row is the chosen contact.
            _dgvContacts.ReadOnly = true;
            _dgvContacts.AllowUserToAddRows = false;
            _dgvContacts.AllowUserToDeleteRows = false;
            _dgvContacts.AllowUserToResizeRows = false;
            _dgvContacts.RowHeadersVisible = false;
            _dgvContacts.MultiSelect = false;
            _dgvContacts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dgvContacts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Column order must match the value order of Rows.Add in FillContacts, and
            // SelectedContact reads the name from cell 0.
            _dgvContacts.Columns.Add("Name", Resources.EmailContactsFormColumnName);
            _dgvContacts.Columns.Add("To", Resources.EmailContactsFormColumnTo);
            _dgvContacts.Columns.Add("Cc", Resources.EmailContactsFormColumnCc);
            _dgvContacts.Columns.Add("Bcc", Resources.EmailContactsFormColumnBcc);
            _dgvContacts.CellDoubleClick += new DataGridViewCellEventHandler(ContactsCellDoubleClick);
            _dgvContacts.SelectionChanged += new EventHandler(ContactsSelectionChanged);

            _btnAdd = CreateButton(Resources.EmailContactsFormbtnAdd, 10, new EventHandler(AddClick));
            _btnEdit = CreateButton(Resources.EmailContactsFormbtnEdit, 40, new EventHandler(EditClick));
            _btnDelete = CreateButton(Resources.EmailContactsFormbtnDelete, 70, new EventHandler(DeleteClick));
            // OK and Cancel have no click handlers; their DialogResult closes the form. Nothing
            // here reverts changes already passed to _addressBook, so Cancel does not undo them.
            _btnOk = CreateButton(Resources.EmailContactsFormbtnOk, 250, null);
            _btnOk.DialogResult = DialogResult.OK;
            _btnCancel = CreateButton(Resources.EmailContactsFormbtnCancel, 280, null);
            _btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;

            Controls.Add(_dgvContacts);
            FillContacts();
        }

        #endregion Constructors

        #region Methods

        private Button CreateButton(string text, int top, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            // All buttons share one column at x 460; the top argument places each one in it.
            button.SetBounds(460, top, 90, 24);
            button.UseVisualStyleBackColor = true;
            if (click != null)
                button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Shows the contacts of the address book.
        /// </summary>
        private void FillContacts()
        {
            // Rebuilt from scratch, so the grid never shows a stale row after a change; the button
            // state is refreshed because the rebuild changes the selection.
            _dgvContacts.Rows.Clear();
            foreach (Contact contact in _addressBook.Contacts)
                _dgvContacts.Rows.Add(contact.Name, contact.To, contact.Cc, contact.Bcc);
            UpdateButtons();
        }

        private Contact SelectedContact
        {
            get
            {
                if (_dgvContacts.SelectedRows.Count == 0)
                    return null;
                // The name shown in the first cell is the key back into the address book; Find
                // uses ordinal, case-sensitive comparison and gives null if no contact has that
                // name.
                string name = (string)_dgvContacts.SelectedRows[0].Cells[0].Value;
                return _addressBook.Contacts.Find(c => string.Equals(c.Name, name));
            }
        }

        private void UpdateButtons()
        {
            bool selected = _dgvContacts.SelectedRows.Count > 0;
            _btnEdit.Enabled = selected;
            _btnDelete.Enabled = selected;
        }

        /// <summary>
        /// Asks for a contact in the contact dialog; null when cancelled.
        /// </summary>
        private Contact AskForContact(string title, Contact contact, string oldName)
        {
            // The result is read inside the using block, before the dialog and its text boxes are
            // disposed.
            using (ContactDialog dialog = new ContactDialog(title, contact, this, oldName))
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.Contact : null;
        }

        /// <summary>
        /// Checks a contact as the contact dialog is closed with OK; shows what is wrong.
        /// </summary>
        private bool IsValid(Contact contact, string oldName)
        {
            // Name and To are required; Cc and Bcc may be empty.
            if (string.IsNullOrEmpty(contact.Name) || string.IsNullOrEmpty(contact.To))
            {
                MessageBox.Show(this, Resources.EmailContactsNameOrAddressMissing, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // When editing, keeping the old name is allowed; for a new contact oldName is null, so
            // any existing contact with the same name fails. The comparison is case-sensitive, so
            // names differing only in case both pass.
            if (!string.Equals(contact.Name, oldName) && _addressBook.Contacts.Exists(c => string.Equals(c.Name, contact.Name)))
            {
                MessageBox.Show(this, Resources.EmailContactsNameAlreadyExist, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Each list is checked on its own; the first failure shows one shared warning.
            if (!AreAddressesValid(contact.To) || !AreAddressesValid(contact.Cc) || !AreAddressesValid(contact.Bcc))
            {
                MessageBox.Show(this, Resources.EmailContactsInvalidEmailAddress, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whether every address of a ';' or ',' separated list is a valid e-mail address.
        /// </summary>
        private static bool AreAddressesValid(string addresses)
        {
            if (string.IsNullOrEmpty(addresses))
                return true;

            foreach (string address in addresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string trimmed = address.Trim();
                if (trimmed.Length == 0)
                    continue;
                try
                {
                    if (new MailAddress(trimmed).Address != trimmed)
                        return false;
                }
                catch (FormatException)
                {
                    // Text that MailAddress cannot parse makes the whole list invalid.
                    return false;
                }
            }
            return true;
        }

        #endregion Methods

        #region Event handlers

        private void AddClick(object sender, EventArgs e)
        {
            // A blank Contact fills the dialog with empty fields, and no old name means every
            // existing name counts as taken.
            Contact contact = AskForContact(Resources.AddNewContactFormTitle, new Contact(), null);
            if (contact == null)
                return;

            // The contact is handed to the address book through AddNewContact and also appended to
            // its Contacts list, from which FillContacts then rebuilds the grid.
            _addressBook.AddNewContact(contact);
            _addressBook.Contacts.Add(contact);
            FillContacts();
        }

        private void EditClick(object sender, EventArgs e)
        {
            Contact selected = SelectedContact;
            if (selected == null)
                return;

            // The selected contact prefills the dialog; its name is passed so that keeping it is
            // not taken as a duplicate.
            Contact contact = AskForContact(Resources.EditEmailContactFormTitle, selected, selected.Name);
            if (contact == null)
                return;

            // The old name tells the address book which entry the edited values replace, which
            // allows renaming.
            _addressBook.EditContact(contact, selected.Name);
            FillContacts();
        }

        private void DeleteClick(object sender, EventArgs e)
        {
            Contact selected = SelectedContact;
            if (selected == null)
                return;

            // The contact's name is placed into the confirmation text; any answer but Yes leaves
            // the book unchanged.
            if (MessageBox.Show(this, string.Format(Resources.EmailContactsFormDeleteContactConfirmMsg, selected.Name), Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            _addressBook.RemoveContact(selected.Name);
            FillContacts();
        }

        private void ContactsCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the column header, which does not open the editor.
            if (e.RowIndex >= 0)
                EditClick(sender, e);
        }

        private void ContactsSelectionChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        #endregion Event handlers

        /// <summary>
        /// Dialog for the fields of one contact.
        /// </summary>
        private class ContactDialog : Form
        {
            /// <summary>
            /// Kept so that OK can run the owner's IsValid against the owner's contact list.
            /// </summary>
            private readonly EmailContactsForm _owner;
            private readonly string _oldName;
            private readonly TextBox _tbName;
            private readonly TextBox _tbTo;
            private readonly TextBox _tbCc;
            private readonly TextBox _tbBcc;

            public ContactDialog(string title, Contact contact, EmailContactsForm owner, string oldName)
            {
                _owner = owner;
                _oldName = oldName;

                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(380, 170);

                _tbName = AddField(Resources.EmailContactsFormlblName, contact.Name, 10);
                _tbTo = AddField(Resources.EmailContactsFormColumnTo, contact.To, 40);
                _tbCc = AddField(Resources.EmailContactsFormColumnCc, contact.Cc, 70);
                _tbBcc = AddField(Resources.EmailContactsFormColumnBcc, contact.Bcc, 100);

                // OK has no DialogResult, so it closes the dialog only when OkClick finds the
                // contact valid; Cancel closes at once.
                Button ok = new Button();
                ok.Text = Resources.EmailContactsFormbtnOk;
                ok.SetBounds(190, 135, 85, 24);
                ok.Click += new EventHandler(OkClick);
                Button cancel = new Button();
                cancel.Text = Resources.EmailContactsFormbtnCancel;
                cancel.SetBounds(285, 135, 85, 24);
                cancel.DialogResult = DialogResult.Cancel;
                Controls.Add(ok);
                Controls.Add(cancel);
                AcceptButton = ok;
                CancelButton = cancel;
            }

            /// <summary>
            /// The contact as entered.
            /// </summary>
            public Contact Contact
            {
                get
                {
                    // A new Contact on every read, with all fields trimmed; the contact passed in
                    // is never changed by this dialog.
                    Contact contact = new Contact();
                    contact.Name = _tbName.Text.Trim();
                    contact.To = _tbTo.Text.Trim();
                    contact.Cc = _tbCc.Text.Trim();
                    contact.Bcc = _tbBcc.Text.Trim();
                    return contact;
                }
            }

            private TextBox AddField(string label, string value, int top)
            {
                Label caption = new Label();
                caption.Text = label;
                caption.AutoSize = false;
                caption.SetBounds(10, top + 3, 80, 20);
                TextBox box = new TextBox();
                // A null field shows as an empty box.
                box.Text = value ?? string.Empty;
                box.SetBounds(95, top, 275, 20);
                Controls.Add(caption);
                Controls.Add(box);
                return box;
            }

            private void OkClick(object sender, EventArgs e)
            {
                // Validates the values as entered; on failure IsValid has already shown a warning
                // and the dialog stays open for correction.
                if (_owner.IsValid(Contact, _oldName))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
    }
}
