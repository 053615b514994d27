/*
 * Asks the user to confirm deleting job images. The caller sets Message, calls Init to apply the
 * localized caption and checkbox text, shows the dialog, then reads DialogResult and
 * FileSystemImagesShouldBeDeleted. The OK and Cancel buttons close the form with the matching
 * result. OnPaint and the label's SizeChanged handler grow the form so that long text fits.
 */
using System;
using QUARORIO.Tools.ControlUtilties;
using System.Windows.Forms;
using QUARORIO.Localized.Resources.Properties;
using System.Drawing;

namespace QUARORIO.CP.Dialogs
{
    public partial class QuarorioDeleteJobImageDialog : Form
    {

        #region Constructor
        public QuarorioDeleteJobImageDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public string Message
        {
            get { return labelQuarorioDeleteJobImagedialog.Text; }
            set { labelQuarorioDeleteJobImagedialog.Text = value; }
        }

        public bool FileSystemImagesShouldBeDeleted
        {
            // This is read after the dialog closes and is true only when the user ticked the
            // checkbox.
            get { return checkBoxQuarorioDeleteJobImageDialog.Checked; }
        } 
        #endregion

        #region Public functions
        public void Init()
        {
            QATools.Namer.ApplyTo(this);
            this.Text = Resources.Dialogs_QuarorioDeleteJobImageDialog_DeleteMsgCaption;
            checkBoxQuarorioDeleteJobImageDialog.Text = Resources.Dialogs_QuarorioDeleteJobImageDialog_DeleteImagesMsg;
        } 
        #endregion

        #region Private functions
        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Overridden this method to provide a good layout for the dialog
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // A label wider than the form width minus 10 gets its width capped at the form width
            // minus 70, with no height limit, so AutoSize wraps its text. For example, on a 400 px
            // form a label wider than 390 px is capped at 330 px.
            if (labelQuarorioDeleteJobImagedialog.Width > this.Width - 10)
            {
                this.labelQuarorioDeleteJobImagedialog.MaximumSize = new Size(this.Size.Width - 70, 0);
                this.labelQuarorioDeleteJobImagedialog.AutoSize = true;
            }
            if (checkBoxQuarorioDeleteJobImageDialog.Width > this.Width - 10)
            {
                this.labelQuarorioDeleteJobImagedialog.MaximumSize = new Size(this.Size.Width - 70, 0);
                this.labelQuarorioDeleteJobImagedialog.AutoSize = true;
            }
            this.AutoSize = true;
            base.OnPaint(e);
        }

        private void labelQuarorioDeleteJobImagedialog_SizeChanged(object sender, EventArgs e)
        {
            // The form height grows by the label's height minus 13. For example, a label 39 px
            // high adds 26 px.
            this.Size = new Size(this.Size.Width, this.Size.Height +  labelQuarorioDeleteJobImagedialog.Size.Height - 13);
        } 
        #endregion
    }
}
