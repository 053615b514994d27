/*
 * A property-editor control that holds a file or folder path in a text box with a browse button.
 * The constructor's isFile flag picks the label text and decides whether the button opens the file
 * dialog or the folder dialog. Assigning Value shows its text in the box, and a dialog confirmed
 * with OK writes the chosen path into the same box. BrowseFileFilter replaces the file dialog's
 * filter list that InitData sets.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    public partial class BrowseFileFolderEditControl : BaseEditControl
    {
        #region Fields

        private bool _isFile;
        /// <summary>
        /// Holds the object last assigned to Value. A path picked through a dialog only changes
        /// txtValue.Text, so Value does not return it.
        /// </summary>
        object _value;
        string _browseFileFilter;
        #endregion

        #region Properties

        public string BrowseFileFilter
        {
            get
            {
                return _browseFileFilter;
            }
            set
            {
                _browseFileFilter = value;
                // Applies the filter at once, so it replaces the fixed list from InitData or any
                // filter set earlier.
                SetBrowseFileFilter();
            }
        }

        /// <summary>
        /// Label
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Label RowName
        {
            get { return this.lblMessage; }
        }

        /// <summary>
        /// TextBox
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TextBox Path
        {
            get { return this.txtValue; }
        }

        /// <summary>
        /// Button
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Button Browse
        {
            get { return this.btnBrowse; }
        }

        /// <summary>
        /// Value
        /// </summary>
        public override object Value
        {
            get { return _value; }
            set
            {
                _value = value;

                SetLabelTextValue();
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Set text value on the label
        /// </summary>
        private void SetLabelTextValue()
        {
            // A non-null value shows its ToString() text, so a string path appears as-is. Null
            // clears the box.
            if (_value != null)
            {
                txtValue.Text = _value.ToString();
                return;
            }

            txtValue.Text = string.Empty;
        }

        #endregion

        #region Constructors

        public BrowseFileFolderEditControl(bool isFile)
        {
            InitializeComponent();
            // _isFile is set before InitData because InitData reads it to choose the label text.
            _isFile = isFile;
            InitData();
        }
        #endregion

        #region Initilization Method

        private void InitData()
        {
            // Layout is suspended for the batch of moves and resumed in finally, so an exception
            // during a resource lookup cannot leave it suspended.
            this.SuspendLayout();
            try
            {
                lblMessage.Location = new System.Drawing.Point(15, 5);
                if (_isFile)
                {
                    lblMessage.Text = PropertyEditorResource.lblMessage_Text_BrowseFilePath;
                }
                else
                {
                    lblMessage.Text = PropertyEditorResource.lblMessage_Text_BrowseFolderPath;
                }
                txtValue.Location = new System.Drawing.Point(15, 30);
                txtValue.Size = new System.Drawing.Size(200, 20);
                btnBrowse.Location = new System.Drawing.Point(220, 30);
                btnBrowse.Size = new System.Drawing.Size(25, 20);
                // The file dialog rejects file names and paths that do not exist.
                ofdFile.CheckFileExists = true;
                ofdFile.CheckPathExists = true;
                // Filter strings alternate a description and a pattern, separated by '|'. This
                // list stays until BrowseFileFilter is assigned.
                ofdFile.Filter = "All files (*.*)|*.*|AVI (*.avi)|*.avi|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|MP3 (*.mp3)|*.mp3|Programs (*.exe)|*.exe|Text (*.txt)|*.txt|WAVE (*.wav)|*.wav|ZIP (*.zip)|*.zip";
                // Clears the initial file name that InitializeComponent gave the dialog.
                ofdFile.FileName = string.Empty;
                fbdFolder.ShowNewFolderButton = false;
                fbdFolder.Description = PropertyEditorResource.FolderBrowseDialog_Description;
            }
            finally
            {
                this.ResumeLayout();
            }
        }
        #endregion

        #region Form Events

        private void SetBrowseFileFilter()
        {
            if (string.IsNullOrEmpty(_browseFileFilter))
            {
                // With a null or empty filter, the dialog gets a single entry: the localized
                // all-files description paired with the *.* pattern.
                ofdFile.Filter = string.Format("{0} |*.*", PropertyEditorResource.AllFilesFilter);
            }
            else
            {
                ofdFile.Filter = _browseFileFilter;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            DisplaySelectedPath();
        }

        #endregion

        #region Methods

        private void DisplaySelectedPath()
        {
            // Cancelling either dialog leaves the text box unchanged. Only OK copies the selected
            // file name or folder path into it.
            if (_isFile)
            {
                if (ofdFile.ShowDialog() == DialogResult.OK)
                {
                    txtValue.Text = ofdFile.FileName;
                }
            }
            else
            {
                if (fbdFolder.ShowDialog() == DialogResult.OK)
                {
                    txtValue.Text = fbdFolder.SelectedPath;
                }
            }


        }
        #endregion
    }
}
