/*
 * Shows the entries of an IErrorList one at a time: a status icon, the current message, an
 * index/total counter, arrows to step through entries and a link that opens a validation results
 * dialog listing them all. Init attaches the list and creates that dialog. After that, each
 * ErrorListChanged event resets the view to the first entry, or shows the ready label and icon
 * when the list is empty. The arrow handlers move the shared current index through SetMessage,
 * which wraps it around. Whenever the message text changes, BreakLine decides whether the tooltip
 * shows the full wrapped text or a generic hint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Dialogs
{
    public partial class ManualJobManagerErrorVisualizer : UserControl
    {
        /// <summary>
        /// BreakLine leaves messages that already end in this unwrapped.
        /// </summary>
        private const string ELLIPSIS_STR = "...";
        private const string SPACE_STR = " ";
        /// <summary>
        /// BreakLine breaks lines at spaces and backslashes, so paths can wrap at directory
        /// separators.
        /// </summary>
        private const string BACKSLASH_STR = "\\";

        private IErrorList _errorList;

        /// <summary>
        /// Zero-based index of the entry currently shown. The arrow buttons change it before
        /// SetMessage wraps it into range, and ErrorPoolChanged resets it to 0.
        /// </summary>
        private int _numberOfItems;

        private ToolTip _fullErrorDescription;

        private QUARORIO.CP.ValidationResultsView.ValidationResultsViewDialog _validationResultsViewDialog;

        /// <summary>
        /// Font in effect right after InitializeComponent, used as the baseline for designer
        /// serialization and for ResetFont.
        /// </summary>
        private readonly Font _defaultFont;

        /// <summary>
        /// Exposes the text of the label shown when there are no entries, so it can be set in the
        /// designer's property grid.
        /// </summary>
        [Browsable(true)]
        public string DefaultReadyMessage
        {
            get { return lblReadyToPrint.Text; }
            set { lblReadyToPrint.Text = value; }
        }

        public ManualJobManagerErrorVisualizer()
        {
            InitializeComponent();

            _defaultFont = this.Font;

            // With visible false, ErrorVisualization does not read _errorList, which is still null
            // here.
            if (!DesignMode)
            {
                ErrorVisualization(false);
                _numberOfItems = 0;
            }

            CreateFurtherErrorDescriptionTooltip();

            lblMessage.TextChanged += lblMessage_TextChanged;
        }

        /// <summary>
        /// Overridden so the ShouldSerializeFont/ResetFont pair below, which the designer finds by
        /// name, applies to this property.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        private bool ShouldSerializeFont()
        {
            // The font is written to designer code only when it differs from the captured one.
            return !base.Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            this.Font = _defaultFont;
        }

        private void CreateFurtherErrorDescriptionTooltip()
        {
            // AutomaticDelay is set first because assigning it also resets the other three delays,
            // which the later values then override. AutoPopDelay keeps the tip up for 30 seconds,
            // and ShowAlways shows it even when the form is inactive.
            _fullErrorDescription = new ToolTip
            {
                AutomaticDelay = 0,
                InitialDelay = 100,
                AutoPopDelay = 30000,
                ReshowDelay = 100,
                UseAnimation = true,
                UseFading = true,
                ShowAlways = true
            };

            // Generic hint, used until a message long enough for the full-text tooltip arrives.
            _fullErrorDescription.SetToolTip(lblMessage, Localized.Resources.Properties.Resources.FurtherErrorDescription);
        }

        private delegate void ErrorVisualizationDelegate(bool visible);
        private void ErrorVisualization(bool visible)
        {
            // Calls from other threads are re-posted asynchronously to the UI thread, because
            // controls may only be changed there.
            if (InvokeRequired)
            {
                this.BeginInvoke(new ErrorVisualizationDelegate(ErrorVisualization), new object[] { visible });
                return;   
            }

            var v = visible;
            // With a single entry there is nowhere to step, so only the arrows stay hidden while
            // the message, link and counter show. Init must have run whenever visible is true.
            if (visible && _errorList.GetNumberOfErrors() == 1)
                v = false;
            
            btnUp.Visible = v;
            btnDown.Visible = v;

            tableLayoutPanel.Visible = visible;
            lnkShowAll.Visible = visible;
            lblCount.Visible = visible;
        }

        private void SetValidatorImage(MsgRank messageRank)
        {
            // Ranks other than these three leave the previous image in place.
            switch (messageRank)
            {
                case MsgRank.Info:
                    pbStatusIcon.Image = Resources.imgInfo;
                    break;
                case MsgRank.Warning:
                    pbStatusIcon.Image = Resources.imgWarning;
                    break;
                case MsgRank.Error:
                    pbStatusIcon.Image = Resources.imgError;
                    break;
            }
        }

        private void CleanUp()
        {
            if (_errorList != null)
            {
                // Unsubscribing before the list's own cleanup stops further change events from
                // reaching this control.
                _errorList.ErrorListChanged -= ErrorPoolChanged;
                _errorList.CleanUp();
            }

            if (_fullErrorDescription != null)
            {
                _fullErrorDescription.RemoveAll();
                _fullErrorDescription.Dispose();
            }

            // This disposes the font captured in the constructor: the control's own, from its
            // resources ($this.Font), not the inherited default font.
            _defaultFont.Dispose();
        }            

        /// <summary>
        /// counts number of letters and break it into several rows if number of letters more 30.
        /// </summary>
        private void BreakLine(string lineToBreak, out string lineBreakText, out int lineCount, out int sepPosForLine2)
        {
            // The early returns keep lineCount at 1 and an empty text, which the caller treats as
            // a short message.
            lineBreakText = string.Empty;
            lineCount = 1;
            sepPosForLine2 = 0;
            //ellipsis
            if (lineToBreak.EndsWith(ELLIPSIS_STR))
            {
                return;
            }
            if (lineToBreak.Contains(Environment.NewLine))
            {
                return;
            }
            lineBreakText = lineToBreak;
            //space or slash position
            int spacePos = 0;
            int slashPos = 0;
            int rowNo = 0;
            // From here lineCount counts 30-character steps taken, so a text of 30 characters or
            // fewer takes none and ends with 0.
            lineCount = 0;
            sepPosForLine2 = 10;

            
            // Each pass advances 30 characters and searches from there for the next space or
            // backslash. The condition reads the current length, which grows when a separator is
            // swapped for a longer newline.
            while (rowNo < lineBreakText.Length - 30)
            {
                rowNo += 30;
                lineCount++;
                spacePos = lineBreakText.IndexOf(SPACE_STR, rowNo);
                slashPos = lineBreakText.IndexOf(BACKSLASH_STR, rowNo);
                //if not found symbols
                if (spacePos < 0 && slashPos < 0)
                {
                    // A long run with no separator past the first step counts as three lines, so
                    // the caller shows the full text. Example: 50 characters with no space or
                    // backslash from index 30 on gives one pass, neither is found, and lineCount
                    // becomes 3.
                    if (lineCount == 1)
                    {
                        lineCount = 3;
                        sepPosForLine2 = 90;
                        return;
                    }
                    break;
                }
                if (spacePos < 0 && slashPos >= 0)
                {
                    if (slashPos < 30)
                    {
                        if (lineCount == 2)
                        {
                            sepPosForLine2 = slashPos;
                        }
                        continue;
                    }
                    if (lineCount == 2)
                    {
                        sepPosForLine2 = slashPos;
                    }
                    // The backslash itself is replaced by the newline, so it is dropped from the
                    // tooltip text.
                    lineBreakText = lineBreakText.Substring(0, slashPos) + Environment.NewLine + lineBreakText.Substring(slashPos + 1);
                }
                else if (spacePos > 0 && slashPos < 0)
                {
                    if (lineCount == 2)
                    {
                        sepPosForLine2 = spacePos;
                    }
                    // Example: 50 characters with a space at 35. That space becomes a newline, the
                    // loop ends after one pass with lineCount 1, and the caller keeps the generic
                    // hint.
                    lineBreakText = lineBreakText.Substring(0, spacePos) + Environment.NewLine + lineBreakText.Substring(spacePos + 1);
                }
                else if (spacePos > 0 && slashPos > 0)
                {
                    var sepPush = 0;
                    if (spacePos <= 30 && slashPos <= 30)
                    {
                        if (lineCount == 2)
                        {
                            sepPosForLine2 = spacePos < slashPos ? slashPos : spacePos;
                        }
                    }
                    else
                    {
                        // IndexOf starting at rowNo only returns positions at or past it, so here
                        // the earlier of the two separators becomes the break.
                        if (spacePos >= 30 && slashPos < 30)
                        {
                            sepPush = spacePos;
                        }
                        if (spacePos < 30 && slashPos >= 30)
                        {
                            sepPush = slashPos;
                        }
                        if (spacePos >= 30 && slashPos >= 30)
                        {
                            sepPush = spacePos < slashPos ? spacePos : slashPos;
                        }
                        if (sepPush == 0)
                        {
                            sepPush = 30;
                        }
                        if (lineCount == 2)
                        {
                            sepPosForLine2 = sepPush;
                        }
                        lineBreakText = lineBreakText.Substring(0, sepPush) + Environment.NewLine
                            + lineBreakText.Substring(sepPush + 1);
                    }
                }

            }
        }

        /// <summary>
        /// Set message for list item.
        /// </summary>
        private void SetMessage(int noItem, int itemCount)
        {
            // Wraps the index: with 3 entries, 3 becomes 0 and -1 becomes 2, so the arrows cycle
            // endlessly. The field is updated too, so the next click starts from the wrapped
            // value.
            if (noItem > itemCount - 1)
            {
                _numberOfItems = noItem = 0;
            }
            else if (noItem < 0)
            {
                _numberOfItems = noItem = itemCount - 1;
            }

            // An empty list overrides the wrapping, which would leave -1, and shows the no-message
            // text with 0/0.
            if (itemCount <= 0)
            {
                _numberOfItems = noItem = 0;
                lblMessage.Text = Localized.Resources.Properties.Resources.NoMessage;
                lblCount.Text = string.Format("{0}/{1}", 0, 0);
                return;
            }
            
            lblMessage.Text = _errorList.GetErrorDescription(noItem);
            lblCount.Text = string.Format("{0}/{1}", noItem + 1, itemCount);
            SetValidatorImage(_errorList.GetErrorMessageRank(noItem));
        }

        /// <summary>
        /// Must run before any arrow, link or change event, because those read _errorList and the
        /// dialog directly. FindForm returns null while the control is not yet on a form, so call
        /// this after the control has been added.
        /// </summary>
        public void Init(IErrorList errorList)
        {
            _errorList = errorList;
            _errorList.ErrorListChanged += ErrorPoolChanged;

            _validationResultsViewDialog = QUARORIO.CP.ValidationResultsView.ValidationResultsViewDialog.Create(FindForm());
        }

        private void ErrorPoolChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // The re-posted call replaces the sender and arguments with this control and new
                // EventArgs.
                this.BeginInvoke(new EventHandler<EventArgs>(ErrorPoolChanged), new object[] { this, new EventArgs() });
                return;
            }

            // Any change to the list restarts browsing at the first entry.
            _numberOfItems = 0;

            var count = _errorList.GetNumberOfErrors();

            if (count > 0)
            {
                lblMessage.Text = _errorList.GetErrorDescription(0);
                lblCount.Text = string.Format("{0}/{1}", 1, count);
                SetValidatorImage(_errorList.GetErrorMessageRank(0));
                ErrorVisualization(true);
                lblReadyToPrint.Visible = false;
            }
            else
            {
                lblMessage.Text = Localized.Resources.Properties.Resources.NoMessage;
                lblCount.Text = string.Format("{0}/{1}", 0, 0);
                pbStatusIcon.Image = Resources.ready_icon;
                ErrorVisualization(false);
                lblReadyToPrint.Visible = true;
            }

            _validationResultsViewDialog.UpdateData(_errorList);
        }

        private void lblMessage_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(lblMessage.Text))
            {
                _fullErrorDescription.SetToolTip(lblMessage, Localized.Resources.Properties.Resources.FurtherErrorDescription);
                return;
            }
            string lineBreakText;
            int lineCount, sepPosForLine2;
            // Only texts counted at more than two lines get the full wrapped text as their
            // tooltip. Everything else, including text that ends in an ellipsis or already holds a
            // newline, gets the generic hint.
            BreakLine(lblMessage.Text, out lineBreakText, out lineCount, out sepPosForLine2);
            if (lineCount > 2)
            {
                _fullErrorDescription.SetToolTip(lblMessage, lineBreakText);
                return;
            }
            _fullErrorDescription.SetToolTip(lblMessage, Localized.Resources.Properties.Resources.FurtherErrorDescription);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // Up moves to the next index, and SetMessage wraps past the last entry back to the
            // first.
            SetMessage(++_numberOfItems, _errorList.GetNumberOfErrors());
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // Down moves to the previous index, wrapping from the first entry to the last.
            SetMessage(--_numberOfItems, _errorList.GetNumberOfErrors());
        }

        private void lnkShowAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no entries there is nothing to list, so the dialog is not opened.
            if (_errorList.GetNumberOfErrors() == 0)
            {
                return;
            }

            _validationResultsViewDialog.Display();
        }
    }    
}
