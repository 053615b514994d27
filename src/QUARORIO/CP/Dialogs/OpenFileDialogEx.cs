using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.SaveFileDialogClasses.Controls;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// An open file dialog with an add-on panel: this control is the panel (its controls set the
    /// options of the open), dlgOpen the dialog. The folder last used is kept per dialog mode for
    /// the session.
    /// </summary>
    public class OpenFileDialogEx : UserControl
    {
        private static readonly Dictionary<OpenImageDlg.OpenImageDlg.OpenImageDlgMode, string> s_lastFolders =
            new Dictionary<OpenImageDlg.OpenImageDlg.OpenImageDlgMode, string>();

        protected OpenFileDialog dlgOpen;

        public OpenFileDialogEx()
        {
            dlgOpen = new OpenFileDialog();
            StartLocation = AddonWindowLocation.Right;
            OpenImgDlgMode = OpenImageDlg.OpenImageDlg.OpenImageDlgMode.CreateJob;
        }

        [DefaultValue(AddonWindowLocation.Right)]
        public AddonWindowLocation StartLocation { get; set; }

        /// <summary>
        /// What the dialog opens files for; the last folder is remembered per mode.
        /// </summary>
        public OpenImageDlg.OpenImageDlg.OpenImageDlgMode OpenImgDlgMode { get; set; }

        /// <summary>
        /// The help topic shown for F1 or the dialog's help button.
        /// </summary>
        public string ContextHelpId { get; set; }

        /// <summary>
        /// The icon of the dialog window.
        /// </summary>
        public Icon ProductIcon { get; set; }

        public OpenFileDialog OpenDialog
        {
            get { return dlgOpen; }
        }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            string lastFolder;
            lock (s_lastFolders)
            {
                if (string.IsNullOrEmpty(dlgOpen.InitialDirectory) && s_lastFolders.TryGetValue(OpenImgDlgMode, out lastFolder))
                    dlgOpen.InitialDirectory = lastFolder;
            }

            DialogResult result = owner == null ? dlgOpen.ShowDialog() : dlgOpen.ShowDialog(owner);
            if (result == DialogResult.OK && !string.IsNullOrEmpty(dlgOpen.FileName))
            {
                lock (s_lastFolders)
                {
                    s_lastFolders[OpenImgDlgMode] = Path.GetDirectoryName(dlgOpen.FileName);
                }
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && dlgOpen != null)
            {
                dlgOpen.Dispose();
                dlgOpen = null;
            }
            base.Dispose(disposing);
        }
    }
}
