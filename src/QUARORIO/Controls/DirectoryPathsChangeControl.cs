namespace QUARORIO.Controls
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// This class implements a new dialog
    /// because we need another visual behaviour
    /// </summary>
    public partial class DirectoryPathsChangeControl : System.Windows.Forms.UserControl
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the old directory path.
        /// </summary>
        /// <value>The old directory path.</value>
        public string OldDirectoryPath
        {
            get
            {
                return textBoxOldDirectoryPath.Text;
            }
            set
            {
                textBoxOldDirectoryPath.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the new directory path.
        /// </summary>
        /// <value>The new directory path.</value>
        public string NewDirectoryPath
        {
            get
            {
                return openDirBox.folderName;
            }
            set
            {
                openDirBox.folderName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether new directory path is valid.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if new directory path is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewDirectoryPathValid
        {
            get
            {
                return openDirBox.FolderNameValid;
            }
        }

        /// <summary>
        /// Sets the new directory init path.
        /// </summary>
        /// <value>The new directory init path.</value>
        public string NewDirectoryInitPath
        {
            // Write-only. It sets the folder where the dialog starts, not NewDirectoryPath.
            set
            {
                openDirBox.dialogStart = value;
            }
        }

        #endregion



        #region Constructor

        public DirectoryPathsChangeControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public void ValidateFolder()
        {
            // The designer already sets this to true, so the call only has an effect after
            // validation has been switched off.
            openDirBox.validateName = true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when [folder name changed in internal dialog].
        /// </summary>
        public event EventHandler FolderNameChanged;

        /// <summary>
        /// The event is raised again with this control as the sender, so subscribers never see the
        /// inner OpenDirBox.
        /// </summary>
        private void openDirBox_FolderNameChanged(object sender, EventArgs e)
        {
            if (this.FolderNameChanged != null)
            {
                this.FolderNameChanged(this, new EventArgs());
            }
        }

        #endregion

    }
}
