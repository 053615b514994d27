/*
 * A modal dialog that hosts a MainSettingsControl on the job of a given dialog controller and
 * returns OK or Cancel. ShowDialog with a controller hands it to the pages, logs the form in with
 * the controller's error pool and shows the form. The pool then calls ErrorPoolChanged, which
 * enables OK only while no error of rank Error is listed and the dialog isn't read-only. The
 * controller's StartProcessing and EndProcessing set a flag that makes OK clicks do nothing in
 * between. Disposing logs out of the pool and cleans up the controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.UIErrorUpdater;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.JobImageDlg
{
    /// <summary>
    /// The job properties dialog: hosts the job and image pages (MainSettingsControl) on the job
    /// its controller edits, with OK and Cancel. OK is enabled while the error pool holds no
    /// error; the caller stores the job when the dialog returns OK.
    /// </summary>
    [QUARORIOContextHelp("18")]
    public class JobImage : Form, IDialogAccess<IJobElement>, IErrorObserver
    {
        /// <summary>
        /// Used to post the no-argument callbacks to the UI thread with BeginInvoke.
        /// </summary>
        private delegate void ChangeProcessingDelegate();

        private IDialogController<IJobElement> _dialogController;
        /// <summary>
        /// True between StartProcessing and EndProcessing. Both set it on the UI thread, where the
        /// OK click reads it.
        /// </summary>
        private bool _processing;

        public JobImage()
        {
            InitializeComponent();
            Text = QUARORIO.Localized.Resources.Properties.Resources.JobImageDlg_JobImage_Title;
            buttonOK.Text = "OK";
            buttonCancel.Text = QUARORIO.Localized.Resources.Properties.Resources.Cancel;
            BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.MidleColor_Header);
        }

        /// <summary>
        /// Returns Cancel without showing anything when no controller is given. The controller's
        /// data root must be set, because the pages are built from it.
        /// </summary>
        public DialogResult ShowDialog(IDialogController<IJobElement> dialogController, bool readOnly)
        {
            if (dialogController == null) return DialogResult.Cancel;

            _dialogController = dialogController;
            Icon = _dialogController.CPSystem.ProductInfo.ProductIcon;
            // Logged in before the form is shown, so error changes made while the pages are set up
            // already reach the OK button.
            _dialogController.ErrorPool.LogIn(this);
            mainSettingsControl.DialogController = _dialogController;
            mainSettingsControl.ReadOnly = readOnly;
            // In read-only mode OK starts disabled, and SyncErrorPoolChanged keeps it that way.
            buttonOK.Enabled = !readOnly;
            return ShowDialog();
        }

        #region IErrorObserver

        public void ErrorPoolChanged()
        {
            // Pool notifications may come from another thread. BeginInvoke queues the check on the
            // UI thread without waiting for it.
            if (InvokeRequired)
                BeginInvoke(new ChangeProcessingDelegate(SyncErrorPoolChanged));
            else
                SyncErrorPoolChanged();
        }

        private void SyncErrorPoolChanged()
        {
            IList<IError<IJobElement>> errors;
            // A failed query disables OK. A successful query with a null list leaves it enabled.
            bool allowedToSave = _dialogController.ErrorPool.GetAllErrors(out errors).Succeeded;
            if (allowedToSave && errors != null)
            {
                foreach (var error in errors)
                {
                    // Only rank Error blocks saving. For example, a list of two errors of another
                    // rank leaves OK enabled.
                    if (error.Rank == MsgRank.Error)
                    {
                        allowedToSave = false;
                        break;
                    }
                }
            }
            buttonOK.Enabled = allowedToSave && !mainSettingsControl.ReadOnly;
        }

        #endregion

        #region IDialogAccess

        public bool ExecuteErrorAction(IError<IJobElement> anError)
        {
            // Always false, so the dialog itself handles no error action.
            return false;
        }

        public void DataLoaded()
        {
        }

        public void InitializationEnd()
        {
        }

        /// <summary>
        /// OK is held back while the controller validates a change; like EndProcessing, it
        /// re-posts itself to the UI thread.
        /// </summary>
        public void StartProcessing()
        {
            // Only a definite true posts the call again. A null answer sets the flag on the
            // calling thread.
            if (true == InvokeCheck.InvokeRequiredShort(this))
            {
                // The posted call runs this method again on the UI thread, where the check passes.
                BeginInvoke(new ChangeProcessingDelegate(StartProcessing));
                return;
            }
            _processing = true;
        }

        public void EndProcessing()
        {
            if (true == InvokeCheck.InvokeRequiredShort(this))
            {
                BeginInvoke(new ChangeProcessingDelegate(EndProcessing));
                return;
            }
            _processing = false;
        }

        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A click while processing is dropped, and the dialog stays open until OK is clicked
            // again.
            if (_processing)
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The logout from the error pool comes first, so that no pool notification reaches
        /// controls that are being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dialogController != null)
                {
                    _dialogController.ErrorPool.LogOut(this);
                    // Only reached after ShowDialog was given a controller; the parameterless
                    // ShowDialog leaves nothing to release.
                    _dialogController.CleanUp();
                }
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private MainSettingsControl mainSettingsControl;
        private Panel panelButtons;
        private Button buttonOK;
        private Button buttonCancel;

        private void InitializeComponent()
        {
            this.mainSettingsControl = new MainSettingsControl();
            this.panelButtons = new Panel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainSettingsControl
            // 
            this.mainSettingsControl.Dock = DockStyle.Fill;
            this.mainSettingsControl.Name = "mainSettingsControl";
            this.mainSettingsControl.TabIndex = 0;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Size = new System.Drawing.Size(910, 40);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point(716, 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 25);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(812, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 25);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // JobImage
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(910, 660);
            this.Controls.Add(this.mainSettingsControl);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.Name = "JobImage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
