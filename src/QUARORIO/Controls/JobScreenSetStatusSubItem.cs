using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls.Properties;

namespace QUARORIO.Controls
{
    /// <summary>
    /// SubItem for the Status of the Job Output within the Screen Set
    /// </summary>
    public class JobScreenSetStatusSubItem : QuarorioListViewSubItem
    {
        #region Fields

        /// <summary>
        /// Holds whether or not to display warning icon
        /// </summary>
        private bool mShowWarning = false;

        /// <summary>
        /// Holds the image to use for warnings
        /// </summary>
        private Image mWarningImage = null;

        /// <summary>
        /// Holds the image to use to show status is fine
        /// </summary>
        private Image mOkImage = null;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Shows the current state picture as a centred background; the sub-item holds no other
        /// child control.
        /// </summary>
        private PictureBox mPictureBox;

        #endregion

        #region Properties

        /// <summary>
        /// Image to use for warning state
        /// </summary>
        public Image WarningImage
        {
            get
            {
                return mWarningImage;
            }
            set
            {
                // Only the picture for the active state is pushed to the box; an image for the
                // other state is stored and shown when ShowWarning flips.
                mWarningImage = value;

                if(mShowWarning)
                {
                    mPictureBox.BackgroundImage = mWarningImage;
                }
            }
        }

        /// <summary>
        /// Image to use for no warning state
        /// </summary>
        public Image OkImage
        {
            get
            {
                return mOkImage;
            }
            set
            {
                mOkImage = value;

                // Until OkImage is first set, the box keeps the Accept_Disabled picture from
                // InitializeComponent.
                if(!mShowWarning)
                {
                    mPictureBox.BackgroundImage = mOkImage;
                }
            }
        }

        /// <summary>
        /// Indictates whether or not to display the warning status
        /// </summary>
        public bool ShowWarning
        {
            set
            {
                // Assigning the same value does nothing, so a changed image is only applied
                // through WarningImage or OkImage, not by setting ShowWarning again.
                if (mShowWarning != value)
                {
                    mShowWarning = value;

                    if (mShowWarning)
                    {
                        // A null image here leaves the box blank rather than falling back to the
                        // other state.
                        mPictureBox.BackgroundImage = mWarningImage;
                    }
                    else
                    {
                        mPictureBox.BackgroundImage = mOkImage;
                    }
                }
            }
            get
            {
                return mShowWarning;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public JobScreenSetStatusSubItem()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Wired to both the box and the sub-item itself, because the box fills the whole cell and
        /// would otherwise swallow clicks.
        /// </summary>
        private void SubItemMouseClick(object sender, MouseEventArgs e)
        {
            SendSubItemMouseClickedEvent(e);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mPictureBox = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mPictureBox
            // 
            this.mPictureBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mPictureBox.BackgroundImage = Resources.Accept_Disabled;
            this.mPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mPictureBox.Location = new Point(0, 0);
            this.mPictureBox.Margin = new Padding(0);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new Size(105, 22);
            this.mPictureBox.TabIndex = 1;
            this.mPictureBox.TabStop = false;
            this.mPictureBox.MouseClick += new MouseEventHandler(this.SubItemMouseClick);
            // 
            // JobScreenSetStatusSubItem
            // 
            this.Controls.Add(this.mPictureBox);
            this.Name = "JobScreenSetStatusSubItem";
            this.Size = new Size(105, 22);
            this.MouseClick += new MouseEventHandler(this.SubItemMouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
