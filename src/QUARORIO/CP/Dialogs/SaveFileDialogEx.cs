using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// A save file dialog with an add-on panel: this control is the panel, dlgSave the dialog.
    /// On Windows the panel is embedded into the native dialog (OpenDialogNative) beside or below
    /// its controls, as StartLocation says.
    /// </summary>
    public class SaveFileDialogEx : UserControl
    {
        public delegate void PathChangedHandler(SaveFileDialogEx sender, string filePath);
        public delegate void SizeChangedHandler(SaveFileDialogEx sender, Size newSize);

        public event PathChangedHandler FileNameChanged;
        public event PathChangedHandler FolderNameChanged;
        public event SizeChangedHandler ResizedDialog;
        public event EventHandler ClosingDialog;

        protected SaveFileDialog dlgSave;

        public SaveFileDialogEx()
        {
            dlgSave = new SaveFileDialog();
            StartLocation = AddonWindowLocation.Right;
            DefaultViewMode = FolderViewMode.Default;
        }

        [DefaultValue(AddonWindowLocation.Right)]
        public AddonWindowLocation StartLocation { get; set; }

        [DefaultValue(FolderViewMode.Default)]
        public FolderViewMode DefaultViewMode { get; set; }

        /// <summary>
        /// The help topic shown for F1 or the dialog's help button.
        /// </summary>
        public string ContextHelpId { get; set; }

        /// <summary>
        /// The icon of the dialog window.
        /// </summary>
        public Icon ProductIcon { get; set; }


        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Shows the save dialog; a hidden owner window catches the dialog's first idle message
        /// to hook the native dialog and embed this panel.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (DialogHookForm hook = new DialogHookForm(this))
            {
                hook.Show(owner);
                try
                {
                    return dlgSave.ShowDialog(hook);
                }
                finally
                {
                    hook.Close();
                }
            }
        }

        internal void OnFileNameChanged(string filePath)
        {
            if (FileNameChanged != null)
                FileNameChanged(this, filePath);
        }

        internal void OnFolderNameChanged(string folderName)
        {
            if (FolderNameChanged != null)
                FolderNameChanged(this, folderName);
        }

        internal void OnResized(Size newSize)
        {
            if (ResizedDialog != null)
                ResizedDialog(this, newSize);
        }

        internal void OnClosingDialog()
        {
            if (ClosingDialog != null)
                ClosingDialog(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && dlgSave != null)
            {
                dlgSave.Dispose();
                dlgSave = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Invisible owner of the native dialog: on WM_ENTERIDLE (the dialog is up) it hooks the
        /// dialog once.
        /// </summary>
        private class DialogHookForm : Form
        {
            private const int WM_ENTERIDLE = 0x0121;
            private readonly SaveFileDialogEx _source;
            private OpenDialogNative _native;

            public DialogHookForm(SaveFileDialogEx source)
            {
                _source = source;
                ShowInTaskbar = false;
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                Location = new Point(-32000, -32000);
                Size = new Size(0, 0);
                Icon = source.ProductIcon;
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_ENTERIDLE && _native == null && m.LParam != IntPtr.Zero)
                {
                    _native = new OpenDialogNative(m.LParam, _source);
                }
                base.WndProc(ref m);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && _native != null)
                {
                    _native.Dispose();
                    _native = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
