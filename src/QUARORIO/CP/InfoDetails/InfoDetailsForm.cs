/*
 * Shows a list of text lines read-only in a resizable, scrollable box. Close, Enter and Escape all
 * end the dialog with OK, since the close button is both the accept and the cancel button.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.InfoDetails
{
    /// <summary>
    /// Shows detail lines (e.g. the network quality log of a printer) read-only, one per line.
    /// </summary>
    public class InfoDetailsForm : Form
    {
        private TextBox mDetailsTextBox;
        private Button mCloseButton;

        public InfoDetailsForm(IEnumerable<string> details)
        {
            InitializeComponent();
            // InitializeComponent has to run first so the text box exists. The sequence is read
            // once, and later changes to it are not shown.
            mDetailsTextBox.Lines = new List<string>(details).ToArray();
        }

        private void InitializeComponent()
        {
            this.mDetailsTextBox = new TextBox();
            this.mCloseButton = new Button();
            this.SuspendLayout();
            // 
            // mDetailsTextBox
            // 
            this.mDetailsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mDetailsTextBox.Location = new Point(12, 12);
            this.mDetailsTextBox.Multiline = true;
            this.mDetailsTextBox.Name = "mDetailsTextBox";
            this.mDetailsTextBox.ReadOnly = true;
            this.mDetailsTextBox.ScrollBars = ScrollBars.Both;
            this.mDetailsTextBox.Size = new Size(460, 240);
            this.mDetailsTextBox.WordWrap = false;
            // 
            // mCloseButton
            // 
            this.mCloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mCloseButton.DialogResult = DialogResult.OK;
            this.mCloseButton.Location = new Point(372, 262);
            this.mCloseButton.Name = "mCloseButton";
            this.mCloseButton.Size = new Size(100, 23);
            this.mCloseButton.Text = Locals.Close;
            // 
            // InfoDetailsForm
            // 
            this.AcceptButton = this.mCloseButton;
            this.CancelButton = this.mCloseButton;
            this.ClientSize = new Size(484, 297);
            this.Controls.Add(this.mDetailsTextBox);
            this.Controls.Add(this.mCloseButton);
            this.MinimizeBox = false;
            this.Name = "InfoDetailsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Locals.General_Title;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
