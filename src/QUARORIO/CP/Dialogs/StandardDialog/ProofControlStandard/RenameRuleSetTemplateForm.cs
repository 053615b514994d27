/*
 * Shows a fixed-size dialog with one name field and OK and Cancel buttons, started with the
 * caption it is given; the caller fills and reads the name through NewName once the dialog closes.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    /// <summary>
    /// Asks for the name of a rule set template (a new one, or a new name for an existing one);
    /// the caller checks the name.
    /// </summary>
    public class RenameRuleSetTemplateForm : Form
    {
        private TextBox _textBoxName;
        private Button _buttonOK;
        private Button _buttonCancel;

        public RenameRuleSetTemplateForm(string caption)
        {
            InitializeComponent();
            Text = caption;
        }

        public string NewName
        {
            // Leading and trailing blanks are cut off, so an entry of only spaces reads back as an
            // empty name.
            get { return _textBoxName.Text.Trim(); }
            set { _textBoxName.Text = value; }
        }

        private void InitializeComponent()
        {
            _textBoxName = new TextBox();
            _buttonOK = new Button();
            _buttonCancel = new Button();
            SuspendLayout();

            _textBoxName.Location = new System.Drawing.Point(12, 12);
            _textBoxName.Size = new System.Drawing.Size(300, 20);
            _textBoxName.Name = "_textBoxName";
            _buttonOK.DialogResult = DialogResult.OK;
            _buttonOK.Location = new System.Drawing.Point(156, 45);
            _buttonOK.Size = new System.Drawing.Size(75, 23);
            _buttonOK.Text = "OK";
            _buttonCancel.DialogResult = DialogResult.Cancel;
            _buttonCancel.Location = new System.Drawing.Point(237, 45);
            _buttonCancel.Size = new System.Drawing.Size(75, 23);
            _buttonCancel.Text = "Cancel";

            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
            ClientSize = new System.Drawing.Size(324, 80);
            Controls.AddRange(new Control[] { _textBoxName, _buttonOK, _buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "RenameRuleSetTemplateForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
