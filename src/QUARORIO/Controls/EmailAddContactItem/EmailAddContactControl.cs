using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Controls.EmailAddContactItem
{
    /// <summary>
    /// Box for e-mail recipients (addresses or contact names) with a button that opens the address
    /// book (<see cref="EmailContactsForm"/>).
    /// </summary>
    public class EmailAddContactControl : UserControl
    {
        #region Fields

        /// <summary>
        /// The recipients box.
        /// </summary>
        protected TextBox tbEmailContacts;
        private Button btAddContact;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAddContactControl"/> class.
        /// </summary>
        public EmailAddContactControl()
        {
            btAddContact = new Button();
            btAddContact.Dock = DockStyle.Right;
            btAddContact.Width = 25;
            btAddContact.Image = Properties.Resources.EmailAddBtnImg;
            btAddContact.UseVisualStyleBackColor = true;
            btAddContact.Click += new EventHandler(AddContactButtonClick);
            btAddContact.KeyPress += new KeyPressEventHandler(ChildKeyPress);

            tbEmailContacts = new TextBox();
            tbEmailContacts.Dock = DockStyle.Fill;
            tbEmailContacts.KeyPress += new KeyPressEventHandler(ChildKeyPress);

            Controls.Add(tbEmailContacts);
            Controls.Add(btAddContact);
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the recipients text.
        /// </summary>
        public string Value
        {
            get { return tbEmailContacts.Text; }
            set { tbEmailContacts.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Gets the system whose address book is opened; null uses the address book beside the
        /// program.
        /// </summary>
        protected virtual ICPSystem CPSystem
        {
            get { return null; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Opens the address book, as the button does.
        /// </summary>
        public void BtnClick()
        {
            using (EmailContactsForm emailContacts = new EmailContactsForm(CPSystem))
                emailContacts.ShowDialog(this);
        }

        private void AddContactButtonClick(object sender, EventArgs e)
        {
            BtnClick();
        }

        private void ChildKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        #endregion Methods
    }
}
