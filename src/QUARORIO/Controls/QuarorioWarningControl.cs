/*
 * A WinForms user control that shows one entry at a time from a collection of warning
 * descriptions. Callers fill WarningDescriptions and then call UpdateDescriptions, which shows the
 * first entry and passes the collection to a description dialog. The up and down buttons step a
 * shared 1-based position through the entries with wraparound, and each step rewrites the
 * description label, its tooltip, the "type n/count" label and the left button's picture. Clicking
 * the description label, or activating an entry in the dialog, raises WarningDescriptionActivated.
 * Fonts and images captured at construction are disposed with the control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.ObjectModel;
using QUARORIO.CPTypes;

namespace QUARORIO.Controls
{
    public partial class QuarorioWarningControl : QuarorioBaseControl, IWarningControl
    {
        #region Private Members

        /// <summary>
        /// X position of the up/down buttons when the left panel is visible; RepositionButtons adds
        /// UpDownButtonsIndent to it and uses the indent alone when the panel is hidden.
        /// </summary>
        private const int DEF_SPIN_BTN_X_LOC = 96;
        private const int DEF_SPIN_BTN_X_LOC_WITH_BTN_HIDE = 0;
        private const string ELLIPSIS_STR = "...";
        private const string SPACE_STR = " ";
        private const string BACKSLASH_STR = @"\";

        /// <summary>
        /// Fonts and images taken from the designer-built controls in the constructor. The
        /// MessageTextFont setter compares against the fonts and never disposes them, and
        /// DisposePrivate releases all four.
        /// </summary>
        readonly Font _defaultFontRegular;
        readonly Font _defaultFontBold;
        readonly Image _downButtonBackground;
        readonly Image _upButtonBackground;

        /// <summary>
        /// Created in Init and exposed through WarningDescriptions; it is read again only when
        /// UpdateDescriptions or a navigation button runs.
        /// </summary>
        Collection<IWarningDescription> mWarningDescriptions;
        private int mUpDownButtonsIndent;
        /// <summary>
        /// 1-based position of the shown entry, so valid values run from 1 to the collection count
        /// and the entry index is this value minus one.
        /// </summary>
        private int mCurrentMessage;
        /// <summary>
        /// Toggle flag for ShowHideMessages: when true, the next call hides the messages, and when
        /// false it shows them.
        /// </summary>
        private bool mMessageDisplayed;
        /// <summary>
        /// Created once in Init and reused for every left-button click, so its subscription to
        /// WarningDescriptionActivated lasts for the control's lifetime.
        /// </summary>
        WarningDescriptionViewDialog _WarningDescriptionViewDialog;

        #endregion

        #region Properties

        /// <summary>
        /// Shows or hides the whole left panel; the panel's VisibleChanged handler then moves the
        /// spin buttons and the text area. In WinForms, Visible reads false while any parent is
        /// hidden, so the getter can return false even after true was set.
        /// </summary>
        [Browsable(false)]
        public bool ShowButton
        {
            get
            {
                return mLeftPanel.Visible;
            }
            set
            {
                mLeftPanel.Visible = value;  
            }
        }

        [Description("Gets the collection of items displayed by the current warning control.")]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content), Editor("System.Windows.Forms.Design.StringCollectionEditor , System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public Collection<IWarningDescription> WarningDescriptions
        {
            get { return mWarningDescriptions; }
        }

        /// <summary>
        /// The getter reads only the up button, and the setter paints both spin buttons.
        /// </summary>
        public Color ButtonColor
        {
            get
            {
                return mUpButton.BackColor;
            }
            set
            {
                mUpButton.BackColor = value;
                mDownButton.BackColor = value;
            }
        }

        public Color WarningButtonColor
        {
            get
            {
                return mLeftButton.OpacityColorUpSecond;
            }
            set
            {
                mLeftButton.OpacityColorUpSecond = value;
            }
        }

        /// <summary>
        /// Only the panel width changes; the spin buttons keep their positions until
        /// RepositionButtons runs.
        /// </summary>
        public int ButtonAreaWidth
        {
            get
            {
                return mLeftPanel.Size.Width;
            }
            set
            {
                mLeftPanel.Size = new Size(value, mLeftPanel.Height);
            }
        }

        public Color LeftAreaColor
        {
            get
            {
                return mLeftPanel.BackColor;
            }
            set
            {
                mLeftPanel.BackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the position of up/down buttons relative to the left edge of the warning panel when left button is visible
        /// </summary>
        public int UpDownButtonsIndent
        {
            get
            {
                return mUpDownButtonsIndent;
            }
            set
            {
                // Positions are recomputed at once, so the new indent takes effect without waiting
                // for a visibility change.
                mUpDownButtonsIndent = value;
                RepositionButtons();
            }
        }

        /// <summary>
        /// The getter returns the bold error-label font. The setter derives a bold copy for the
        /// error label and a regular copy for the description label, and creates a new Font only
        /// when the style of value differs. For example, a regular value is used as-is for the
        /// description and gets one new bold copy. Any style other than exactly Bold or Regular,
        /// such as Bold|Italic, is rebuilt with a single style.
        /// </summary>
        public Font MessageTextFont
        {
            get
            {
                return mErrorLabel.Font;
            }
            set
            {
                var errorFont = mErrorLabel.Font;
                var descFont = mDescriptionLabel.Font;

                Font boldFont = null;

                // Only fonts created here are tracked for release, so a font passed in by the
                // caller is never disposed in this call.
                Font boldFontToRelease = null;
                if (value.Style != FontStyle.Bold)
                {
                    boldFont = new Font(value, FontStyle.Bold);
                    boldFontToRelease = boldFont;
                }
                else
                {
                    boldFont = value;
                }
      
                Font normalFont = null;
                Font normalFontToRelease = null;
                if (value.Style != FontStyle.Regular)
                {
                    normalFont = new Font(value, FontStyle.Regular);
                    normalFontToRelease = normalFont;
                }
                else
                {
                    normalFont = value;
                }
        
                // The font is replaced only when it differs. The replaced font is disposed unless
                // it is the designer default, which DisposePrivate owns. When the new copy is not
                // needed, it is disposed at once.
                if (!errorFont.Equals(boldFont))
                {
                    mErrorLabel.Font = boldFont;
                    
                    if (errorFont != _defaultFontBold && errorFont != null)
                    {
                        errorFont.Dispose();
                    }
                }
                else if (boldFontToRelease != null)
                {
                    boldFontToRelease.Dispose();
                }

                if (!descFont.Equals(normalFont))
                {
                    mDescriptionLabel.Font = normalFont;

                    if (descFont != _defaultFontRegular && descFont != null)
                    {
                        descFont.Dispose();
                    }
                }
                else if (normalFontToRelease != null)
                {
                    normalFontToRelease.Dispose();
                }
            }
        }

        /// <summary>
        /// Designer serialization hook found by naming convention: the font is written only when
        /// the error label no longer uses the default bold font.
        /// </summary>
        bool ShouldSerializeMessageTextFont()
        {
            return !mErrorLabel.Font.Equals(_defaultFontBold);
        }

        /// <summary>
        /// Designer reset hook: it puts back both default fonts together, keeping the bold and
        /// regular pair consistent.
        /// </summary>
        void ResetMessageTextFont()
        {
            mErrorLabel.Font = _defaultFontBold;
            mDescriptionLabel.Font = _defaultFontRegular;            
        }

        public Color MessageTextColor
        {
            get
            {
                return mDescriptionLabel.ForeColor;
            }
            set
            {
                mDescriptionLabel.ForeColor = value;
            }
        }

        #endregion

        #region Konstruktor/Init

        public QuarorioWarningControl()
        {
            InitializeComponent();

            // Captured after InitializeComponent and before Init, so these hold the designer's own
            // instances that the font setter and DisposePrivate compare against.
            _defaultFontRegular = mDescriptionLabel.Font;
            _defaultFontBold = mErrorLabel.Font;
            _downButtonBackground = mDownButton.BackgroundImage;
            _upButtonBackground = mUpButton.BackgroundImage;

            Init();
        }

        /// <summary>
        /// Called only from Dispose(true). The left button's current picture is disposed here as
        /// well, because SetButtonImage assigns it and releases each one it replaces.
        /// </summary>
        private void DisposePrivate()
        {
            _defaultFontRegular.Dispose();
            _defaultFontBold.Dispose();

            _downButtonBackground.Dispose();
            _upButtonBackground.Dispose();

            // Resource properties generated from resx return a new image on each access, so the
            // current picture belongs to this control.
            var previousBackgroundImage = mLeftButton.Picture;
            if (previousBackgroundImage != null)
            {
                previousBackgroundImage.Dispose();
            }
        }

        /// <summary>
        /// Hides the labels and spin buttons but leaves the table panel visible, and resets the
        /// left button to the neutral dots picture. Clearing mMessageDisplayed makes the next
        /// ShowHideMessages call show the messages again.
        /// </summary>
        public void HideMessages()
        {
            mErrorLabel.Visible = false;
            mDescriptionLabel.Visible = false;
            mDownButton.Visible = false;
            mUpButton.Visible = false;
            mMessageDisplayed = false;
            mLeftButton.IsActive = false;
            SetButtonImage(WarningType.Unknown);
        }

        /// <summary>
        /// Must be called after WarningDescriptions changes; navigation reads the collection only
        /// through mCurrentMessage, which this resets to the first entry.
        /// </summary>
        public void UpdateDescriptions()
        {
            SetFirstMessage();
            if (_WarningDescriptionViewDialog != null)
            {
                _WarningDescriptionViewDialog.UpdateData(mWarningDescriptions);
            }
            Refresh();
        }
        /// <summary>
        /// Breaks a long line at spaces or backslashes into several lines
        /// </summary>
        public static void BreakLine(string lineToBreak, out string lineBreakText, out int lineCount, out int sepPosForLine2)
        {
            // Defaults returned unchanged when the text already ends with "..." or already
            // contains a line break: empty text, one line and a separator position of 0.
            lineBreakText = String.Empty;
            lineCount = 1;
            sepPosForLine2 = 0;

            if (lineToBreak.EndsWith(ELLIPSIS_STR))
                return;

            if (lineToBreak.Contains(Environment.NewLine))
                return;

            // From here the result starts as the input, lineCount counts 30-character steps and
            // sepPosForLine2 defaults to 10. Text of 30 characters or fewer skips the loop and
            // returns lineCount 0.
            lineBreakText = lineToBreak;

            int idxFndSpc = 0;
            int idxFndSlash = 0;
            int idxStart = 0;
            lineCount = 0;
            sepPosForLine2 = 10;

            // Each pass moves the search start 30 characters on, whatever position was last
            // replaced. The condition reads the current length, which grows by one for each
            // replaced character when NewLine is two characters.
            while (idxStart < lineBreakText.Length - (30))
            {
                idxStart += 30;
                ++lineCount;
                idxFndSpc = lineBreakText.IndexOf(SPACE_STR, idxStart);
                idxFndSlash = lineBreakText.IndexOf(BACKSLASH_STR, idxStart);

                // No space or backslash after the search start. On the first pass the text stays
                // unbroken and reports three lines with position 90; on later passes the loop ends
                // with the count reached so far.
                if (idxFndSpc < 0 && idxFndSlash < 0)
                {
                    if (lineCount == 1)
                    {
                        lineCount = 3;
                        sepPosForLine2 = 90;
                        return;
                    }
                    break;
                }
                else if (idxFndSpc < 0 && idxFndSlash >= 0)
                {
                    if (idxFndSlash < 30)
                    {
                        if (lineCount == 2)
                            sepPosForLine2 = idxFndSlash;
                        continue;
                    }
                    else
                        if (lineCount == 2)
                            sepPosForLine2 = idxFndSlash;
                    // The separator character itself is replaced by the line break, so it does not
                    // appear in the output.
                    lineBreakText = lineBreakText.Substring(0, idxFndSlash) + Environment.NewLine + lineBreakText.Substring(idxFndSlash + 1);
                }
                else if (idxFndSpc >= 0 && idxFndSlash < 0)
                {
                    if (lineCount == 2)
                        sepPosForLine2 = idxFndSpc;
                    lineBreakText = lineBreakText.Substring(0, idxFndSpc) + Environment.NewLine + lineBreakText.Substring(idxFndSpc + 1);
                }
                else
                {
                    // Both a space and a backslash were found after the search start. Otherwise
                    // the earlier of the two is chosen, e.g. a space at 34 and a backslash at 40
                    // give a break at 34.
                    int idxFndCtrl = 0;

                    if (idxFndSpc <= 30 && idxFndSlash <= 30)   //in first 30 character there is space and slash. so loop
                    {
                        if (lineCount == 2)
                            sepPosForLine2 = (idxFndSpc < idxFndSlash) ? idxFndSlash : idxFndSpc;
                        continue;
                    }
                    else if (idxFndSpc >= 30 && idxFndSlash < 30)
                        idxFndCtrl = idxFndSpc;
                    else if (idxFndSpc < 30 && idxFndSlash >= 30)
                        idxFndCtrl = idxFndSlash;
                    else if (idxFndSpc >= 30 && idxFndSlash >= 30)
                        idxFndCtrl = (idxFndSpc < idxFndSlash) ? idxFndSpc : idxFndSlash;

                    // Falls back to a hard break at 30 when no branch above chose a position.
                    if (idxFndCtrl == 0)
                        idxFndCtrl = 30;
                    if (lineCount == 2)
                        sepPosForLine2 = idxFndCtrl;
                    lineBreakText = lineBreakText.Substring(0, idxFndCtrl) + Environment.NewLine + lineBreakText.Substring(idxFndCtrl + 1);
                }
            }
        }

        /// <summary>
        /// Every entry whose Description matches is shown in turn, so with duplicates the last
        /// match stays visible; with no match nothing changes.
        /// </summary>
        public void ShowDescription(string desc)
        {
            for (int i = 0; i < WarningDescriptions.Count; i++)
            {
                if (desc == WarningDescriptions[i].Description)
                {
                    mCurrentMessage = i + 1;
                    SetCurrentMessage();
                }
            }
        }

        void Init()
        {
            // Toggling ShowButton fires this event, which moves the spin buttons and the text
            // area.
            mLeftPanel.VisibleChanged += mLeftPanel_VisibleChanged;
            mWarningDescriptions = new Collection<IWarningDescription>();
            mUpButton.Visible = true;
            mDownButton.Visible = true;
            mTableLayoutPanel.Visible = true;
            mLeftButton.IsActive = false;
            mErrorLabel.Text = QuarorioControlResources.QuarorioWarningControl_lblError_warning;
            SetButtonImage(WarningType.Unknown);
            _WarningDescriptionViewDialog = new WarningDescriptionViewDialog();
         
            _WarningDescriptionViewDialog.WarningDescriptionActivated += _warningDescriptionViewDialog_WarningDescriptionActivated;
        }

        /// <summary>
        /// Example with the panel visible and indent 0: the buttons sit at x 96, the 26-wide up
        /// button ends at 122, and the table panel starts at 133 and fills the 318-wide control to
        /// 184 width, leaving one pixel at the right.
        /// </summary>
        private void RepositionButtons()
        {
            if (mLeftPanel.Visible)
            {
                mDownButton.Location = new System.Drawing.Point(DEF_SPIN_BTN_X_LOC + mUpDownButtonsIndent, mDownButton.Location.Y);        
                mUpButton.Location = new System.Drawing.Point(DEF_SPIN_BTN_X_LOC + mUpDownButtonsIndent, mUpButton.Location.Y);
            }
            else
            {
                mDownButton.Location = new System.Drawing.Point(mUpDownButtonsIndent, mDownButton.Location.Y);        
                mUpButton.Location = new System.Drawing.Point(mUpDownButtonsIndent, mUpButton.Location.Y);
            }
            mTableLayoutPanel.Location = new System.Drawing.Point(mUpButton.Location.X + mUpButton.Width + 11, mTableLayoutPanel.Location.Y);
            mTableLayoutPanel.Size = new Size(Width - mTableLayoutPanel.Location.X - 1, mTableLayoutPanel.Height);
        }

        /// <summary>
        /// For an empty collection, the left button is disabled and everything is hidden. Otherwise
        /// the first entry is set up, and clearing mMessageDisplayed forces ShowHideMessages down
        /// its show path, which applies the entry again through SetCurrentMessage.
        /// </summary>
        void SetFirstMessage()
        {
            if (mWarningDescriptions.Count > 0)
            {
                string iText = "1/" + mWarningDescriptions.Count;
                mDescriptionLabel.Text = mWarningDescriptions[0].Description;
                mCurrentMessage = 1;
                SetErrorLabelText(0, iText);

                // Only entries with tooltip text get a type-specific picture; without it the
                // button shows the neutral dots even for errors.
                if (!string.IsNullOrEmpty(mWarningDescriptions[0].TooltipText))
                {
                    mToolTipDescription.SetToolTip(mDescriptionLabel, mWarningDescriptions[0].TooltipText);
                    SetButtonImage(mWarningDescriptions[0].Type);
                }
                else
                {                  
                    mToolTipDescription.SetToolTip(mDescriptionLabel, string.Empty);
                    SetButtonImage(WarningType.Unknown);
                }
                mLeftButton.Enabled = true;
                mMessageDisplayed = false;
                ShowHideMessages();
            }
            else
            {
                mLeftButton.Enabled = false;
                HideMessages();
            }
        }

        /// <summary>
        /// Example: an Error entry at position 2 of 5 yields the error resource text followed by "
        /// 2/5". Unknown types reuse the warning text.
        /// </summary>
        void SetErrorLabelText(int iIndex, string iText)
        {
            switch (mWarningDescriptions[iIndex].Type)
            { 
                case WarningType.Information:
                    mErrorLabel.Text = QuarorioControlResources.QuarorioWarningControl_lblError_info;
                    break;
                case WarningType.Warning:
                    mErrorLabel.Text = QuarorioControlResources.QuarorioWarningControl_lblError_warning;
                    break;
                case WarningType.Error:
                    mErrorLabel.Text = QuarorioControlResources.QuarorioWarningControl_lblError_error;
                    break;
                default:
                    mErrorLabel.Text = QuarorioControlResources.QuarorioWarningControl_lblError_warning;
                    break;
            }
            mErrorLabel.Text = string.Format("{0} {1}", mErrorLabel.Text, iText);

        }

        /// <summary>
        /// Wraps around. With three entries, the position moves 1, 2, 3 and then back to 1; the up
        /// button calls this.
        /// </summary>
        void DisplayNextMessage()
        {
            if (mWarningDescriptions.Count > 0)
            {
                if (mCurrentMessage + 1 <= mWarningDescriptions.Count)
                {
                    mCurrentMessage = mCurrentMessage + 1;
                }
                else 
                {
                    mCurrentMessage = 1;
                }
                SetCurrentMessage();
            }
        }

        /// <summary>
        /// Wraps the other way: from 1 it jumps to the count. The down button calls this.
        /// </summary>
        void DisplayPreviousMessage()
        {
            if (mWarningDescriptions.Count > 0)
            {
                if (mCurrentMessage - 1 > 0)
                {
                    mCurrentMessage = mCurrentMessage - 1;
                }
                else
                {
                    mCurrentMessage = mWarningDescriptions.Count;
                }
                SetCurrentMessage();
            }
        }

        /// <summary>
        /// Requires mCurrentMessage between 1 and the current count. Removing entries without
        /// calling UpdateDescriptions can leave it outside that range, so the indexing here would
        /// fail.
        /// </summary>
        void SetCurrentMessage()
        {
            string iText = mCurrentMessage + "/" + mWarningDescriptions.Count;
            mDescriptionLabel.Text = mWarningDescriptions[mCurrentMessage - 1].Description;

            if (!string.IsNullOrEmpty(mWarningDescriptions[mCurrentMessage - 1].TooltipText))
            {
                mToolTipDescription.SetToolTip(mDescriptionLabel, mWarningDescriptions[mCurrentMessage - 1].TooltipText);
                SetButtonImage(mWarningDescriptions[mCurrentMessage - 1].Type);
            }
            else
            {
                mToolTipDescription.SetToolTip(mDescriptionLabel, string.Empty);
                SetButtonImage(WarningType.Unknown);
            }
            SetErrorLabelText(mCurrentMessage - 1, iText);
        }

        /// <summary>
        /// Assigns a fresh resource image for the type and then disposes the replaced picture, so
        /// repeated navigation does not pile up undisposed bitmaps.
        /// </summary>
        void SetButtonImage(WarningType iWarningType)
        {
            var previousBackgroundImage = mLeftButton.Picture;
            
            switch (iWarningType)
            {
                case WarningType.Information:
                    mLeftButton.Picture = Properties.Resources.imginfo;
                    break;
                case WarningType.Warning:
                    mLeftButton.Picture = Properties.Resources.imgWarning;
                    break;
                case WarningType.Error:
                    mLeftButton.Picture = Properties.Resources.imgError;
                    break;
                default:
                    mLeftButton.Picture = Properties.Resources.imgDots;
                    break;
            }

            // The old picture is disposed only when a different instance replaced it.
            if (previousBackgroundImage != mLeftButton.Picture && previousBackgroundImage != null)
            {
                previousBackgroundImage.Dispose();
            }
        }

        /// <summary>
        /// Acts as a toggle on mMessageDisplayed, and showing always reapplies the entry at the
        /// current position.
        /// </summary>
        void ShowHideMessages()
        {
            if (mMessageDisplayed)
            {
                HideMessages();
            }
            else
            {
                mErrorLabel.Visible = true;
                mDescriptionLabel.Visible = true;
                mUpButton.Visible = true;
                mDownButton.Visible = true;
                mMessageDisplayed = true;
                SetCurrentMessage();
            }
        }

        #endregion

        #region Event handler

        void mLeftPanel_VisibleChanged(object sender, EventArgs e)
        {
            RepositionButtons();
        }

        #endregion

        #region Events
        /// <summary>
        /// Raises activation with the label's visible text, so listeners match by description
        /// string, as ShowDescription does.
        /// </summary>
        private void mDescriptionLabel_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(mDescriptionLabel.Text))
            {
                OnWarningDescriptionActivated(new WarningDescriptionActivatedEventArgs(mDescriptionLabel.Text));
            }
        }
         
        public event EventHandler<WarningDescriptionActivatedEventArgs> WarningDescriptionActivated;

        protected virtual void OnWarningDescriptionActivated(WarningDescriptionActivatedEventArgs e)
        {
            if (WarningDescriptionActivated != null)
            {
                WarningDescriptionActivated(this, e);
            }
        }

        /// <summary>
        /// Re-raises the dialog's event with this control as sender, so callers subscribe in one
        /// place for both sources.
        /// </summary>
        void _warningDescriptionViewDialog_WarningDescriptionActivated(object sender, WarningDescriptionActivatedEventArgs e)
        {
            OnWarningDescriptionActivated(e); 
        }

        #endregion

        #region Control Event Handler

        private void LeftButtonClick(object sender, EventArgs e)
        {
            if (_WarningDescriptionViewDialog != null)
            {                
                // FindForm supplies the owning form and is null when the control is not on a form.
                _WarningDescriptionViewDialog.Display(FindForm());    
            }
        }

        private void UpButtonClick(object sender, EventArgs e)
        {
            DisplayNextMessage();
        }

        private void DownButtonClick(object sender, EventArgs e)
        {
            DisplayPreviousMessage();            
        }

        #endregion

        /// <summary>
        /// The dialog is closed whether or not disposing is true. The fonts, images and designer
        /// components are released only on an explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_WarningDescriptionViewDialog != null)
            {
                _WarningDescriptionViewDialog.Close();
            }

            if (disposing)
            {
                DisposePrivate();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
