using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BasicTools.Logging;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Path box with a browse button for a file or folder to be written: files are chosen with
    /// the save dialog, folders with the folder browser (which may create a new folder). A path
    /// typed in is taken over when the box loses the focus; <see cref="IsValueChange"/> then tells
    /// that the value changed.
    /// </summary>
    public class SaveFileFolderControl : UserControl
    {
        #region Members

        private string _value = string.Empty;
        private bool _isFile;
        private bool _fileFolderEditable = true;

        /// <summary>
        /// The path box.
        /// </summary>
        protected TextBox txtPath;
        private Button btnSelect;
        private SaveFileDialog sfdFile;
        private FolderBrowserDialog fbdFolder;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileFolderControl"/> class.
        /// </summary>
        public SaveFileFolderControl()
        {
            txtPath = new TextBox();
            txtPath.Dock = DockStyle.Fill;
            txtPath.LostFocus += new EventHandler(TxtPathLostFocus);
            txtPath.KeyPress += new KeyPressEventHandler(ChildKeyPress);

            btnSelect = new Button();
            btnSelect.Dock = DockStyle.Right;
            btnSelect.Width = 24;
            btnSelect.Text = "...";
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += new EventHandler(BtnSelectClick);
            btnSelect.KeyPress += new KeyPressEventHandler(ChildKeyPress);

            sfdFile = new SaveFileDialog();
            sfdFile.OverwritePrompt = false;
            sfdFile.Filter = string.Format("{0} |*.*", PropertyEditorResource.AllFilesFilter);

            fbdFolder = new FolderBrowserDialog();
            fbdFolder.ShowNewFolderButton = true;
            fbdFolder.Description = PropertyEditorResource.FolderBrowseDialog_Description;

            Controls.Add(txtPath);
            Controls.Add(btnSelect);
            BackColor = Color.Transparent;
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the path can be typed in (else it is chosen with the browse button
        /// only).
        /// </summary>
        [Browsable(false)]
        public bool FileFolderEditable
        {
            get { return _fileFolderEditable; }
            set
            {
                _fileFolderEditable = value;
                txtPath.ReadOnly = !_fileFolderEditable;
            }
        }

        /// <summary>
        /// Gets or sets whether the path is a file (else a folder).
        /// </summary>
        [Browsable(false)]
        public bool IsFile
        {
            get { return _isFile; }
            set { _isFile = value; }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [Browsable(false)]
        public string Value
        {
            get { return _value; }
            set
            {
                _value = string.IsNullOrEmpty(value) ? string.Empty : value;
                txtPath.Text = _value;
            }
        }

        /// <summary>
        /// Gets or sets whether the path was changed by the user since this was last reset.
        /// </summary>
        [Browsable(false)]
        public bool IsValueChange { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Takes over the path typed in when the box loses the focus.
        /// </summary>
        protected virtual void OnTxtPathLostFocus(object sender, EventArgs e)
        {
            if (!string.Equals(txtPath.Text, _value, StringComparison.Ordinal))
            {
                _value = txtPath.Text;
                IsValueChange = true;
            }
        }

        private void TxtPathLostFocus(object sender, EventArgs e)
        {
            OnTxtPathLostFocus(sender, e);
        }

        private void ChildKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        private void BtnSelectClick(object sender, EventArgs e)
        {
            try
            {
                string folder = string.IsNullOrEmpty(_value) ? string.Empty : (_isFile ? Path.GetDirectoryName(_value) : _value);
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                string chosen = null;
                if (_isFile)
                {
                    sfdFile.InitialDirectory = folder;
                    sfdFile.FileName = string.IsNullOrEmpty(_value) ? string.Empty : Path.GetFileName(_value);
                    if (sfdFile.ShowDialog(this) == DialogResult.OK)
                        chosen = sfdFile.FileName;
                }
                else
                {
                    fbdFolder.SelectedPath = folder;
                    if (fbdFolder.ShowDialog(this) == DialogResult.OK)
                        chosen = fbdFolder.SelectedPath;
                }

                if (chosen != null && !string.Equals(chosen, _value, StringComparison.Ordinal))
                {
                    Value = chosen;
                    IsValueChange = true;
                }
            }
            catch (Exception ex)
            {
                // A dialog or IO error leaves the current value as it is.
                Logging.LogException(ex);
            }
        }

        #endregion
    }
}
