/*
 * Lets the user pick a file or a folder through a text box and a browse button, which opens the
 * file dialog when IsFile is true and the folder dialog otherwise. The chosen path is kept in
 * _value, while the text box may show another form of it: the file path passed through
 * CutFilePathIfHiddenDir, or a share path for a mapped drive root. Text set in code goes through
 * SetDisplayText, whose _updatingText flag stops OnSelectedPathChanged from copying the box text
 * back into _value. Typed text is copied. Every text change raises SelectedPathChanged, and key
 * presses in both child controls are passed on as this control's own KeyPress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Management;

using BasicTools.Logging;
using BasicTools.FilePaths;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// A file and folder cotrols for PropertyGrid
    /// </summary>
    public class FileFolderControl : UserControl
    {
        #region Members

        private string _filter;
        private string _value;
        private bool _isFile;
        private bool _fileFolderEditable;
        private bool _updatingText;

        #endregion

        #region Properties

        [Browsable(false)]
        public bool FileFolderEditable
        {
            get { return _fileFolderEditable; }
            set
            {
                _fileFolderEditable = value;
                // Only the text box becomes read-only. The browse button still lets the user pick
                // a path.
                txtPath.ReadOnly = !_fileFolderEditable;
            }
        }

        [Browsable(false)]
        public bool IsFile
        {
            get { return _isFile; }
            set { _isFile = value; }
        }

        [Browsable(false)]
        public string Value
        {
            get { return _value; }
            set { SetTextValue(value); }
        }

        public string Filter
        {
            get { return _filter; }
            set
            {
                // Replaces the default filter list set in InitData. OpenFileDialog throws
                // ArgumentException for a string that is not made of description|pattern pairs.
                _filter = value;
                ofdFile.Filter = _filter;
            }
        }

        #endregion

        public FileFolderControl()
        {
            InitializeComponent();

            InitData();
        }

        #region Methods

        public void ClickBrowse()
        {
            // Opens the same dialog as the browse button, passing a null sender.
            btnSelect_Click(null, new EventArgs());
        }

        private void InitData()
        {
            Dock = DockStyle.Fill;
            DoubleBuffered = true;

            ofdFile.CheckFileExists = true;
            ofdFile.CheckPathExists = true;
            ofdFile.Filter = "All files (*.*)|*.*" +
                "|AVI (*.avi)|*.avi" +
                "|BMP (*.bmp)|*.bmp" +
                "|JPEG (*.jpg)|*.jpg" +
                "|MP3 (*.mp3)|*.mp3" +
                "|Programs (*.exe)|*.exe" +
                "|Text (*.txt)|*.txt" +
                "|WAVE (*.wav)|*.wav" +
                "|ZIP (*.zip)|*.zip";

            fbdFolder.ShowNewFolderButton = false;
            fbdFolder.Description = PropertyEditorResource.FolderBrowseDialog_Description;

            // Every text change typed by the user copies the box text into _value.
            txtPath.TextChanged += OnSelectedPathChanged;
        }

        private void SetTextValue(string value)
        {
            // Null becomes empty, so the string calls that follow and the emptiness check in
            // SetSelectedPath see a non-null value.
            _value = string.IsNullOrEmpty(value) ? string.Empty : value;
            SetDisplayText(IsFile ? _value.CutFilePathIfHiddenDir() : _value);
        }

        private void SetDisplayText(string text)
        {
            _updatingText = true;
            try
            {
                txtPath.Text = text;
            }
            finally
            {
                _updatingText = false;
            }
        }

        private void SetSelectedPath()
        {
            try
            {
                string selectedPath = string.Empty;
                
                // The dialog starts on the desktop when no path is stored, or when the folder of
                // the stored path does not exist. For a root path, GetDirectoryName returns null,
                // Directory.Exists then returns false, and the desktop is used.
                if (string.IsNullOrEmpty(_value))
                {
                    selectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
                else
                {
                    selectedPath = IsFile ? Path.GetDirectoryName(_value) : _value;

                    if (!Directory.Exists(selectedPath))
                    {
                        selectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                }

                if(IsFile)
                {
                    ofdFile.InitialDirectory = selectedPath;

                    if (ofdFile.ShowDialog() == DialogResult.OK)
                    {
                        // _value keeps the full file name while the box shows the shortened text.
                        SetTextValue(ofdFile.FileName);
                    }
                }
                else
                {
                    fbdFolder.SelectedPath = selectedPath;

                    if (fbdFolder.ShowDialog() == DialogResult.OK)
                    {
                        string newPath = fbdFolder.SelectedPath;
                        // A path that is not a network drive root comes back unchanged, so the box
                        // and _value then hold the same text.
                        string newPathToSet = ResolvePossibleNetworkUNCPath(newPath);

                        // The box shows the share path, while _value keeps the path the dialog
                        // returned.
                        _value = newPath;
                        SetDisplayText(newPathToSet);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialogs or the WMI lookup are logged and not rethrown, so the
                // browse button never raises them.
                Logging.LogException(ex);
            }
        }

        private string ResolvePossibleNetworkUNCPath(string selectedPath)
        {
            // Maps only a selection that equals a network drive root exactly. For example, "Z:\"
            // matches the root of network drive Z, and its first two characters "Z:" go to
            // GetUNCPath. A subfolder such as "Z:\docs" is returned unchanged.
            foreach (DriveInfo theDrive in DriveInfo.GetDrives())
            {
                if (theDrive.DriveType == DriveType.Network)
                {
                    DirectoryInfo directory = theDrive.RootDirectory;

                    if (directory.FullName == selectedPath)
                        return GetUNCPath(directory.FullName.Substring(0, 2));
                }
            }

            return selectedPath;
        }

        //This function finds out the UNC path of a mapped drive  
        private String GetUNCPath(String path)
        {
            if (path.StartsWith(@"\\"))
                return path;

            ManagementObject mo = new ManagementObject();
            // Binds to the Win32_LogicalDisk instance keyed by the drive letter and colon, for
            // example Win32_LogicalDisk='Z:'. Its properties are read from that instance below.
            mo.Path = new ManagementPath(String.Format("Win32_LogicalDisk='{0}'", path));
            
            //DriveType 4 = Network Drive  
            if (Convert.ToUInt32(mo["DriveType"]) == 4)
                return Convert.ToString(mo["ProviderName"]);
            else
                return path;
        }

        #endregion

        #region Events

        private void btnSelect_Click(object sender, EventArgs e)
        {
            SetSelectedPath();
        }

        private void txtPath_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        private void btnSelect_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        public event EventHandler<EventArgs> SelectedPathChanged;

        protected virtual void OnSelectedPathChanged(object sender, EventArgs e)
        {
            // Skipped while SetDisplayText writes the box, so a shortened or share-path display
            // never overwrites the full path held in _value.
            if (!_updatingText)
                _value = this.txtPath.Text;
            if (SelectedPathChanged != null)
            {
                // Raised for typed text and for text set in code, with this control as sender.
                SelectedPathChanged(this, e);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileFolderControl));
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.ofdFile = new System.Windows.Forms.OpenFileDialog();
            this.fbdFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // txtPath
            // 
            resources.ApplyResources(this.txtPath, "txtPath");
            this.txtPath.Name = "txtPath";
            this.txtPath.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPath_KeyPress);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            this.btnSelect.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnSelect_KeyPress);
            // 
            // FileFolderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.txtPath);
            this.DoubleBuffered = true;
            this.Name = "FileFolderControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TextBox txtPath;
        private Button btnSelect;
        private OpenFileDialog ofdFile;
        private FolderBrowserDialog fbdFolder;
    }
}
