/*
 * An editor control for a property grid row that shows a value as text and opens a contacts dialog
 * from a button. Assigning Value writes its string form into the text box, or an empty string for
 * null. Clicking the button finds the CPSystem through the host row's grid, shows the dialog
 * modally, then raises AddContactClick. The layout set in InitializeComponent is replaced by
 * InitData during construction.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Controls;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Controls.PropertyControls.Grid;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Controls.EmailAddContactItem
{
    public class EmailAddContactEditControl : BaseEditControl
    {
        private object _value;
        private IContainer components;
        private Button btAddContact;
        private TextBox tbEmailContacts;
        private Label lblMessage;

        public TextBox EmailContacts
        {
            get { return tbEmailContacts; }
        }

        [Browsable(false)]
        public override Label RowName
        {
            get { return lblMessage; }
        }

        public override object Value
        {
            get
            {
                return _value;
            }
            set
            {
                this._value = value;
                // The text box is refreshed on every assignment, so it always matches the value
                // just stored.
                SetValue();
            }
        }
   
        private void SetValue()
        {
            if (_value != null)
            {
                tbEmailContacts.Text = _value.ToString();
            }
            else
            {
                tbEmailContacts.Text = string.Empty;
            }
        }

        public EmailAddContactEditControl()
        {
            this.InitializeComponent();
            // Init must follow InitializeComponent because it moves controls created there; for
            // example, the button moves from (223, 54) to (220, 30).
            this.Init();
        }

        public PropertyGridEmailAddContactRow HostRow { get; set; }

        private void Init()
        {
            this.InitData();
        }

        private void InitData()
        {
            this.SuspendLayout();
            try
            {
                lblMessage.Location = new Point(15, 5);
                tbEmailContacts.Location = new Point(15, 30);
                tbEmailContacts.Size = new Size(200, 20);
                btAddContact.Location = new Point(220, 30);
                btAddContact.Size = new Size(25, 20);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        public event EventHandler<EventArgs> AddContactClick;

        private void btAddContact_Click(object sender, EventArgs e)
        {
            ICPSystem cpSystem = null;
            
            // If HostRow is null, or its grid is not a PropertyEditorGridView, cpSystem stays null
            // and the form is built with null.
            if (HostRow != null)
            {
                PropertyEditorGridView grid = HostRow.DataGridView as PropertyEditorGridView;
                if (grid != null)
                {
                    cpSystem = grid.CPSystem ;
                }
            }
            
            EmailContactsForm emailContacts = new EmailContactsForm(cpSystem);
            emailContacts.ShowDialog();

            // The event fires only after the dialog closes, and it passes on the button's sender
            // and event args.
            if (AddContactClick != null)
                AddContactClick(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btAddContact = new Button();
            this.tbEmailContacts = new TextBox();
            this.lblMessage = new Label();
            this.SuspendLayout();
            // 
            // btAddContact
            // 
            this.btAddContact.ImeMode = ImeMode.NoControl;
            this.btAddContact.Location = new Point(223, 54);
            this.btAddContact.Name = "btAddContact";
            this.btAddContact.Size = new Size(34, 19);
            this.btAddContact.TabIndex = 1;
            this.btAddContact.Text = "Add";
            this.btAddContact.UseVisualStyleBackColor = true;
            this.btAddContact.Click += new EventHandler(this.btAddContact_Click);
            // 
            // tbEmailContacts
            // 
            this.tbEmailContacts.Location = new Point(26, 54);
            this.tbEmailContacts.Name = "tbEmailContacts";
            this.tbEmailContacts.Size = new Size(191, 20);
            this.tbEmailContacts.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new Point(23, 19);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(0, 13);
            this.lblMessage.TabIndex = 2;
            // 
            // EmailAddContactEditControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.tbEmailContacts);
            this.Controls.Add(this.btAddContact);
            this.DoubleBuffered = true;
            this.Name = "EmailAddContactEditControl";
            this.Size = new Size(328, 134);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
