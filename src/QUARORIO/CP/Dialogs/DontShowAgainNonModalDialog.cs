/*
 * A top-most, fixed-size dialog shows a read-only message under a title set by the caller, with an
 * OK button and a "don't show again" check box. Pressing OK and closing both only hide the form,
 * so the caller can still read DontShowAgain afterwards.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.Dialogs
{
    public partial class DontShowAgainNonModalDialog : Form
    {
        public DontShowAgainNonModalDialog()
        {
            InitializeComponent();

            ShowIcon = true;
            QATools.Namer.ApplyTo(this);
        }

        #region Properties
        /// <summary>
        /// Reads the check box at the moment of the call, so the caller should query it after the
        /// dialog has been hidden.
        /// </summary>
        public bool DontShowAgain
        {
            get
            {
                return _dontShowAgainCheckBox.Checked;
            }
        }
        public string CustomTitle
        {
            set
            {
                this.Text = value;
            }
        }
        public string CustomMessage
        {
            get
            {
                return _messageTextBox.Text;
            }
            set
            {
                _messageTextBox.Text = value;
            }
        }

        #endregion

        /// <summary>
        /// Hiding instead of closing keeps the form and its check box state alive for later queries
        /// and reuse.
        /// </summary>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void DontShowAgainNonModalDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Hide();
        }
    }
}
