/*
 * A dialog where the user picks an ICC/ICM profile file and a rendering intent for a profile
 * filter, with all values kept in mDataHandler. The three-argument constructor builds the
 * controls, creates the handler and then wires events, so the handler exists before anything
 * subscribes to it. Edits in the file box and the combo box are written into the handler. The
 * handler's error observer reports changes back, and the OK button is enabled only while that
 * error list is empty. On Load, UpdateUI pushes the file name into the box and runs validation;
 * only OK returns DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CP.Definitions;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialogs;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Util.Interfaces;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    [QUARORIOContextHelp("82")]
    public class EditProfileFilterDialog : QuarorioPersistentForm
    {
        /// <summary>
        /// Null when the parameterless constructor is used; the public properties and the Load
        /// handler then return defaults or do nothing.
        /// </summary>
        private AddProfileFilterDataHandler mDataHandler;

        private IContainer components;

        private OpenFileBox mOpenFileBox;
        private Label mIccProfileLabel;
        private Panel mBottomPanel;
        private Button mOkButton;
        private Button mCancelButton;
        private ErrorVisualizer mErrorVisualizer;
        private Panel mCentrePanel;
        private QUARORIOTabPage2 mBluePanel;
        private Panel mInnerPanel;
        private ComboBox mRenderingIntentComboBox;
        private Label mRenderingIntentLabel;
        private Label _labelInfo2;
        private Label _labelInfo;

        [Browsable(false)]
        public QUARORIO.CPTypes.Types.ICCRenderingIntent RenderingIntent {
            get
            {
                // Returned as-is when there is no handler.
                var code = ICCRenderingIntent.NoneSet;

                if (mDataHandler != null)
                    code = mDataHandler.RenderingIntent;

                return code;
            }
            set { if (mDataHandler != null) mDataHandler.RenderingIntent = value; }
        }

        [Browsable(false)]
        public string ProfilePath
        {
            get
            {
                var profileFile=string.Empty;

                if (mDataHandler != null)
                    profileFile = mDataHandler.FileName;

                return profileFile;
            }
            set
            {
                if (mDataHandler != null)
                {
                    mDataHandler.FileName = value;

                    // Unhooked while the box is written so that the programmatic change does not
                    // flow back into the handler through OpenFileBoxFileNameChanged; the box shows
                    // the name as the handler holds it.
                    mOpenFileBox.FileNameChanged -= OpenFileBoxFileNameChanged;
                    mOpenFileBox.fileName = mDataHandler.FileName;
                    mOpenFileBox.FileNameChanged += OpenFileBoxFileNameChanged;
                }
            }
        }

        public EditProfileFilterDialog()
        {
            InitializeComponent();

            Init();
        }

        /// <summary>
        /// Used to translate the default profile path and as the caption of the extension warning;
        /// set by either constructor or by Init(ICPSystem).
        /// </summary>
        ICPSystem _cpSystem;
        private void Init()
        {
            // Replaces the fixed frame colour set in InitializeComponent with the current product
            // palette colour.
            mBluePanel.FrameColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ColorProof);
        }

        public void Init(ICPSystem cpSystem)
        {
            // Does not create a handler, so a dialog built this way keeps mDataHandler null.
            Init();
            _cpSystem = cpSystem;
        }

        public EditProfileFilterDialog(ICPSystem iCpSystem, IList<QUARORIO.Types.IICCProfileFilter> iExistingProfileFilterList, QUARORIO.Types.IICCProfileFilter profileFilterData)
        {
            _cpSystem = iCpSystem;

            if (!DesignMode)
            {
                InitializeComponent();

                Init();
                Icon = iCpSystem.ProductInfo.ProductIcon;

                // Must come before Initialise, which subscribes to this handler's error observer
                // and reads its rendering intent.
                mDataHandler = new AddProfileFilterDataHandler(iCpSystem, iExistingProfileFilterList, profileFilterData);
                Initialise();
            }
        }

        /// <summary>
        /// Connect Events here  
        /// </summary>
        private void Initialise()
        {
            // Cancel is the default result, so closing by the window button or Cancel reports
            // Cancel; only OkButtonClick sets OK.
            DialogResult = DialogResult.Cancel;

            mDataHandler.IccProfileFilterErrorObserver.ErrorListChanged += IccProfileFilterErrorObserverErrorListChanged;
            mErrorVisualizer.Init(mDataHandler.IccProfileFilterErrorObserver);

            mOpenFileBox.dialogFilter = Resources.ICCICMProfileFileFilter;
            PathType pathtype = PathType.Relative;

            string path = string.Empty;
            // path starts empty and is filled through ref with the absolute form of the configured
            // default ICC profile folder.
            _cpSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_ICC_Profiles_path, ref path, ref pathtype);

            mOpenFileBox.DefaultPathForOpenFileDlg = path;

            mOpenFileBox.FileNameChanged += OpenFileBoxFileNameChanged;
            mOpenFileBox.FileOk += mOpenFileBox_FileOk;

            mRenderingIntentComboBox.SelectedIndexChanged += mRenderingIntentComboBox_SelectedIndexChanged;

            // Runs after SelectedIndexChanged is hooked, so preselecting the current intent writes
            // that same value back into the handler.
            FillRenderingIntentComboBox();
        }

        private void FillRenderingIntentComboBox()
        {
            var iccRenderingIntentType = typeof(ICCRenderingIntent);

            var iccRenderingIntentString = Enum.GetNames(iccRenderingIntentType);

            if (iccRenderingIntentString == null)
                return;

            int numberOfEnumsValues = iccRenderingIntentString.Length;

            if (numberOfEnumsValues <= 0)
                return;

            var iccRenderingIntentValues = Enum.GetValues(iccRenderingIntentType);

            if (iccRenderingIntentValues == null)
                return;

            // Names and values are paired by index, so both arrays must have the same length; any
            // failed guard leaves the combo box empty.
            if(iccRenderingIntentValues.Length != numberOfEnumsValues)
                return;

            for (int index = 0; index < numberOfEnumsValues; index++)
            {
                var labelForEnumRenderingIntentElement = QUARORIOPropertyItemCollection.GetLabelForEnum(iccRenderingIntentType, iccRenderingIntentString[index]);

                var iccRenderingIntent = (ICCRenderingIntent)iccRenderingIntentValues.GetValue(index);

                var comboItem = new ComboItem<ICCRenderingIntent>(iccRenderingIntent, labelForEnumRenderingIntentElement);
                mRenderingIntentComboBox.Items.Add(comboItem);

                // Preselects the entry equal to the handler's current intent; if none matches,
                // nothing is selected.
                if (iccRenderingIntent == mDataHandler.RenderingIntent)
                    mRenderingIntentComboBox.SelectedItem = comboItem;
            }
        }


        /// <summary>
        /// Update UI visible controls at initialization
        /// </summary>
        private void UpdateUI()
        {
            mOpenFileBox.fileName = mDataHandler.FileName;

            // Validation updates the error observer, which drives the OK button through
            // IccProfileFilterErrorObserverErrorListChanged.
            mDataHandler.ValidateProfileFilter();
        }

        private void UpdateOkButton()
        {
            // Any error at all, for example a count of 1, disables OK.
            if (mDataHandler.IccProfileFilterErrorObserver.GetNumberOfErrors() == 0)
            {
                mOkButton.Enabled = true;
            }
            else
            {
                mOkButton.Enabled = false;
            }
        }

        void mRenderingIntentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mDataHandler != null)
                mDataHandler.RenderingIntent =
                    ((ComboItem<ICCRenderingIntent>)mRenderingIntentComboBox.SelectedItem).ID;
        }

        private void IccProfileFilterErrorObserverErrorListChanged(object sender, EventArgs e)
        {
            // A null result is treated as "no window handle yet": the update waits for
            // HandleCreated. True means the event came from another thread, so the same method is
            // queued on the UI thread with BeginInvoke.
            var invokeReq = InvokeCheck.InvokeRequiredShort(this);

            if (invokeReq == null)
            {
                HandleCreated += AddProfileFilterDialogHandleCreated;
                return;
            }

            if (invokeReq == true)
            {
                BeginInvoke(new EventHandler(IccProfileFilterErrorObserverErrorListChanged), new object[] { sender, e });
                return;
            }
            UpdateOkButton();
        }

        private void AddProfileFilterDialogHandleCreated(object sender, EventArgs e)
        {
            // Unsubscribed first, so this deferred update runs once per registration.
            HandleCreated -= AddProfileFilterDialogHandleCreated;
            UpdateOkButton();
        }
        #region Control events

        private void OkButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            // Leaves DialogResult at the Cancel set in Initialise.
            Close();
        }

        private void OpenFileBoxFileNameChanged(object sender, EventArgs e)
        {
            // Every change of the file name, typed or picked, is copied into the handler.
            mDataHandler.FileName = mOpenFileBox.fileName;
        }

        private void mOpenFileBox_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dialog  = sender as OpenFileDialog;
            try
            {
                // The extension is compared in lower case, so "Proof.ICM" gives ".icm" and is
                // accepted, while "proof.txt" is rejected and the open-file dialog stays open
                // because Cancel is set.
                if (System.IO.Path.GetExtension(dialog.FileName.ToLower()) != ".icc" && System.IO.Path.GetExtension(dialog.FileName.ToLower()) != ".icm")
                {
                    e.Cancel = true;
                    MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ICCICMProfileNotSelected, _cpSystem.ProductInfo.ProductCaption,
                                          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch 
            {
                // Any exception, for example a sender that is not an OpenFileDialog, is treated
                // like a wrong extension.
                e.Cancel = true;
                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ICCICMProfileNotSelected, _cpSystem.ProductInfo.ProductCaption,
                                      MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion

        private void AddProfileFilterDialogLoad(object sender, EventArgs e)
        {
            if (mDataHandler != null)
            {
                // Runs only when a handler exists, so a dialog built without one keeps the
                // designer values.
                UpdateUI();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // Returning true marks F1 as handled, so the base class does not process it again.
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the localized resources set texts and positions. The file name written
        /// here is replaced in UpdateUI when a handler exists.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EditProfileFilterDialog));
            mOpenFileBox = new OpenFileBox();
            mIccProfileLabel = new Label();
            mBottomPanel = new Panel();
            mOkButton = new Button();
            mCancelButton = new Button();
            mErrorVisualizer = new ErrorVisualizer();
            mCentrePanel = new Panel();
            mBluePanel = new QUARORIOTabPage2();
            mInnerPanel = new Panel();
            _labelInfo2 = new Label();
            _labelInfo = new Label();
            mRenderingIntentComboBox = new ComboBox();
            mRenderingIntentLabel = new Label();
            mBottomPanel.SuspendLayout();
            mCentrePanel.SuspendLayout();
            mBluePanel.SuspendLayout();
            mInnerPanel.SuspendLayout();
            SuspendLayout();
            // 
            // mOpenFileBox
            // 
            resources.ApplyResources(mOpenFileBox, "mOpenFileBox");
            mOpenFileBox.DefaultPathForOpenFileDlg = "";
            mOpenFileBox.dialogDir = "";
            mOpenFileBox.dialogFilename = "";
            mOpenFileBox.dialogFilter = "";
            mOpenFileBox.dialogTitle = "";
            mOpenFileBox.EnableTextBox = true;
            mOpenFileBox.ExtraValidator = null;
            mOpenFileBox.fileName = "C:\\Program Files (x86)\\Microsoft Visual Studio 10.0\\Common7\\IDE\\Embedded Profile";
            mOpenFileBox.FireOnlyIfExist = false;
            mOpenFileBox.FullPathToolTip = false;
            mOpenFileBox.Multiselect = false;
            mOpenFileBox.Name = "mOpenFileBox";
            mOpenFileBox.onlyDialog = false;
            mOpenFileBox.validateName = false;
            // 
            // mIccProfileLabel
            // 
            resources.ApplyResources(mIccProfileLabel, "mIccProfileLabel");
            mIccProfileLabel.ForeColor = Color.FromArgb(0, 70, 185);
            mIccProfileLabel.Name = "mIccProfileLabel";
            // 
            // mBottomPanel
            // 
            mBottomPanel.BackColor = Color.White;
            mBottomPanel.Controls.Add(mOkButton);
            mBottomPanel.Controls.Add(mCancelButton);
            mBottomPanel.Controls.Add(mErrorVisualizer);
            resources.ApplyResources(mBottomPanel, "mBottomPanel");
            mBottomPanel.Name = "mBottomPanel";
            // 
            // mOkButton
            // 
            resources.ApplyResources(mOkButton, "mOkButton");
            mOkButton.Image = QUARORIO.CP.Properties.Resources.Right_Enabled;
            mOkButton.Name = "mOkButton";
            mOkButton.UseVisualStyleBackColor = true;
            mOkButton.Click += OkButtonClick;
            // 
            // mCancelButton
            // 
            resources.ApplyResources(mCancelButton, "mCancelButton");
            mCancelButton.DialogResult = DialogResult.Cancel;
            mCancelButton.Image = QUARORIO.CP.Properties.Resources.False_Enabled;
            mCancelButton.Name = "mCancelButton";
            mCancelButton.UseVisualStyleBackColor = true;
            mCancelButton.Click += CancelButtonClick;
            // 
            // mErrorVisualizer
            // 
            resources.ApplyResources(mErrorVisualizer, "mErrorVisualizer");
            mErrorVisualizer.BackColor = Color.Transparent;
            mErrorVisualizer.MessageLabelAutoEllipsis = false;
            mErrorVisualizer.MessageStartString = "Message {0}/{1}";
            mErrorVisualizer.Name = "mErrorVisualizer";
            mErrorVisualizer.ProductColor = Color.White;
            // 
            // mCentrePanel
            // 
            mCentrePanel.Controls.Add(mBluePanel);
            resources.ApplyResources(mCentrePanel, "mCentrePanel");
            mCentrePanel.Name = "mCentrePanel";
            // 
            // mBluePanel
            // 
            resources.ApplyResources(mBluePanel, "mBluePanel");
            mBluePanel.BackColor = Color.FromArgb(255, 255, 255);
            mBluePanel.Controls.Add(mInnerPanel);
            mBluePanel.FrameColor = Color.FromArgb(181, 203, 224);
            mBluePanel.FrameMargin = 5;
            mBluePanel.FuncPanel = null;
            mBluePanel.Name = "mBluePanel";
            mBluePanel.PageMargin = 5;
            // 
            // mInnerPanel
            // 
            resources.ApplyResources(mInnerPanel, "mInnerPanel");
            mInnerPanel.BackColor = Color.White;
            mInnerPanel.Controls.Add(_labelInfo2);
            mInnerPanel.Controls.Add(_labelInfo);
            mInnerPanel.Controls.Add(mRenderingIntentComboBox);
            mInnerPanel.Controls.Add(mRenderingIntentLabel);
            mInnerPanel.Controls.Add(mIccProfileLabel);
            mInnerPanel.Controls.Add(mOpenFileBox);
            mInnerPanel.Name = "mInnerPanel";
            // 
            // _labelInfo2
            // 
            resources.ApplyResources(_labelInfo2, "_labelInfo2");
            _labelInfo2.Name = "_labelInfo2";
            // 
            // _labelInfo
            // 
            resources.ApplyResources(_labelInfo, "_labelInfo");
            _labelInfo.Image = QUARORIO.CP.Properties.Resources.imgInfo2;
            _labelInfo.Name = "_labelInfo";
            // 
            // mRenderingIntentComboBox
            // 
            mRenderingIntentComboBox.FormattingEnabled = true;
            resources.ApplyResources(mRenderingIntentComboBox, "mRenderingIntentComboBox");
            mRenderingIntentComboBox.Name = "mRenderingIntentComboBox";
            // 
            // mRenderingIntentLabel
            // 
            resources.ApplyResources(mRenderingIntentLabel, "mRenderingIntentLabel");
            mRenderingIntentLabel.ForeColor = Color.FromArgb(0, 70, 185);
            mRenderingIntentLabel.Name = "mRenderingIntentLabel";
            // 
            // EditProfileFilterDialog
            // 
            AcceptButton = mOkButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            CancelButton = mCancelButton;
            Controls.Add(mCentrePanel);
            Controls.Add(mBottomPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditProfileFilterDialog";
            ShowInTaskbar = false;
            Load += AddProfileFilterDialogLoad;
            mBottomPanel.ResumeLayout(false);
            mCentrePanel.ResumeLayout(false);
            mBluePanel.ResumeLayout(false);
            mInnerPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
