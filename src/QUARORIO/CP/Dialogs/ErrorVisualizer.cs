/*
 * Shows one message at a time from an IErrorList in a small strip: a counter label, the message
 * text, up and down buttons that step through the list with wraparound, and a picture button whose
 * icon follows the message's rank and which opens a ValidationResultsViewDialog. Init must run
 * before the buttons are used, since the click handlers read _errorList without a null check. When
 * the list raises ErrorListChanged, the strip returns to the first message, refreshes the dialog
 * and raises SelectedErrorChanged, as SetMessage also does when the user steps. The message
 * label's tooltip shows the full text, broken into lines by BreakLine when long.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.ValidationResultsView;
using QUARORIO.CPTools.Controls.Properties;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.UIErrorUpdater;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

#endregion

namespace QUARORIO.CP.Dialogs
{
    public partial class ErrorVisualizer : UserControl
    {
        #region Constants

        /// <summary>
        /// BreakLine leaves a text ending in this unbroken.
        /// </summary>
        private const string ELLIPSIS_STR = "...";
        /// <summary>
        /// Separators at which BreakLine may start a new line; the separator character itself is
        /// replaced by the line break.
        /// </summary>
        private const string SPACE_STR = " ";
        private const string BACKSLASH_STR = @"\";

        #endregion

        #region Delegate/ Event

        /// <summary>
        /// Lets ErrorVisualization re-post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void ErrorVisualizationDelegate(bool visible);

        public delegate void SelectedErrorChangedDelegate(object sender, SelectedErrorChanged e);

        /// <summary>
        /// Fires when the selected error message changed.
        /// </summary>
        public event SelectedErrorChangedDelegate SelectedErrorChanged;

        #endregion

        #region Fields

        /// <summary>
        /// Zero-based index of the shown error; the counter displays it plus one, and SetMessage
        /// wraps it back into range.
        /// </summary>
        private int _noItem;
        private IErrorList _errorList;
        private ToolTip _fullErrorDescription;
        private ValidationResultsViewDialog _validationResultsViewDialog;

        #endregion

        #region Constructor

        public ErrorVisualizer()
        {
            InitializeComponent();

            // The strip and the lower gradient colour of the picture button follow the current
            // product palette, replacing the designer colours.
            panelBtn.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.NestedArea);
            quarorioNavigationButtonControl1.OpacityColorUpSecond = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.NestedArea);
            
            // Outside the designer the controls start hidden and the button disabled until the
            // error list reports content.
            if (!DesignMode)
            {
                ErrorVisualization(false);
                _noItem = 0;
            }

            CreateFurtherErrorDescriptionTooltip();
            // Subscribed after the tooltip exists, because the handler writes to it.
            msg.TextChanged += msg_TextChanged;
        }

        #endregion

        #region Properties

        public Color ProductColor
        {
            set { panelBtn.BackColor = value; }
            get { return panelBtn.BackColor; }
        }

        public bool MessageLabelAutoEllipsis
        {
            set { msg.AutoEllipsis = value; }
            get { return msg.AutoEllipsis; }
        }

        /// <summary>
        /// Used with string.Format and two arguments: the one-based position and the total count.
        /// </summary>
        private string _messageStartString = LocalizedResources.JobImageDlg_MsgCount;
        public string MessageStartString 
        {
            get => _messageStartString;
            set 
            { 
                _messageStartString = value;
                // The counter is reformatted at once only while errors are shown; otherwise the
                // next list update picks up the new string.
                if (_errorList != null && _errorList.GetNumberOfErrors() > 0) 
                {                    
                    msgCount.Text = string.Format(_messageStartString, _noItem + 1, _errorList.GetNumberOfErrors());
                }
                
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// FindForm returns null if the control is not yet on a form, so the dialog gets whatever
        /// host form exists when Init runs.
        /// </summary>
        public void Init(IErrorList errorList)
        {
            _errorList = errorList;
            _errorList.ErrorListChanged += ErrorPoolChanged;

            _validationResultsViewDialog = ValidationResultsViewDialog.Create(FindForm());
        }

        #endregion

        #region Private Methods

        private void CreateFurtherErrorDescriptionTooltip()
        {
            // Shows after 100 ms, stays up to 30 seconds, and appears even when the form is not
            // active.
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

            _fullErrorDescription.SetToolTip(msg, LocalizedResources.FurtherErrorDescription);
        }

        /// <summary>
        /// Out-of-range indexes wrap: with 3 errors, index 3 becomes 0 and index -1 becomes 2.
        /// _noItem is updated together with the local so later clicks continue from the wrapped
        /// value.
        /// </summary>
        private void SetMessage(int noItem, int itemCount)
        {
            var e = new SelectedErrorChanged();

            if (noItem > itemCount - 1)
            {
                _noItem = noItem = 0;
            }
            else if (noItem < 0)
            {
                _noItem = noItem = itemCount - 1;
            }

            // With an empty list the button is disabled, the counter shows 0 of 0 and the event's
            // Rank keeps its default.
            if (itemCount <= 0)
            {
                quarorioNavigationButtonControl1.Enabled = false;

                _noItem = noItem = 0;
                msg.Text = LocalizedResources.NoMessage;
                msgCount.Text = string.Format(_messageStartString, 0, 0);
                quarorioNavigationButtonControl1.Picture = Resources.imgDots;
            }
            else
            {
                msg.Text = _errorList.GetErrorDescription(noItem);
                msgCount.Text = string.Format(_messageStartString, noItem + 1, itemCount);
                SetButtonPic(_errorList.GetErrorMessageRank(noItem));
                quarorioNavigationButtonControl1.Enabled = true;

                e.Rank = _errorList.GetErrorMessageRank(noItem);
            }

            // Taken from the label so the event carries exactly the text on screen.
            e.Description = msg.Text;

            if (SelectedErrorChanged != null)
            {
                SelectedErrorChanged(this, e);
            }
        }

        /// <summary>
        /// Called from another thread, it posts itself asynchronously to the UI thread and returns,
        /// so the change happens later.
        /// </summary>
        private void ErrorVisualization(bool visible)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ErrorVisualizationDelegate(ErrorVisualization), visible);
                return;
            }

            msgUp.Visible = visible;
            msgDown.Visible = visible;
            tableLayoutPanel1.Visible = visible;
            quarorioNavigationButtonControl1.Enabled = visible;
        }

        /// <summary>
        /// Ranks other than Info, Warning and Error leave the current picture unchanged.
        /// </summary>
        private void SetButtonPic(MsgRank messageRank)
        {
            switch (messageRank)
            {
                case MsgRank.Info:
                    quarorioNavigationButtonControl1.Picture = Resources.imgInfo;
                    break;
                case MsgRank.Warning:
                    quarorioNavigationButtonControl1.Picture = Resources.imgWarning;
                    break;
                case MsgRank.Error:
                    quarorioNavigationButtonControl1.Picture = Resources.imgError;
                    break;
            }
        }

        /// <summary>
        /// Runs from Dispose and does nothing if Init was never called; removing the handler first
        /// stops the list from invoking this control, then the list's own CleanUp runs.
        /// </summary>
        private void CleanUp()
        {
            if (_errorList == null)
                return;

            _errorList.ErrorListChanged -= ErrorPoolChanged;
            _errorList.CleanUp();
        }

        #endregion

        #region Event Handlers

        private void msgUp_Click(object sender, EventArgs e)
        {
            // The prefix increment updates _noItem before SetMessage wraps it, so stepping past
            // the last error returns to the first.
            SetMessage(++_noItem, _errorList.GetNumberOfErrors());
        }

        private void msgDown_Click(object sender, EventArgs e)
        {
            // Stepping below the first error wraps to the last.
            SetMessage(--_noItem, _errorList.GetNumberOfErrors());
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // The dialog opens only while the button is enabled and the list holds at least one
            // error.
            if (!quarorioNavigationButtonControl1.Enabled)
                return;

            if (_errorList.GetNumberOfErrors() == 0)
                return;

            _validationResultsViewDialog.Display();
        }

        private void ErrorPoolChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // Raised by the list possibly on another thread; it is re-posted to the UI thread
                // with this control as sender.
                BeginInvoke(new EventHandler<EventArgs>(ErrorPoolChanged), this, new EventArgs());
                return;
            }
            
            var errorChanged = new SelectedErrorChanged();

            // Any change to the list resets the view to the first error.
            _noItem = 0;

            int noOfErrors = _errorList.GetNumberOfErrors();

            if (noOfErrors > 0)
            {
                msg.Text = _errorList.GetErrorDescription(0);
                msgCount.Text = string.Format(_messageStartString, 1, noOfErrors);
                SetButtonPic(_errorList.GetErrorMessageRank(0));
                ErrorVisualization(true);

                errorChanged.Rank = _errorList.GetErrorMessageRank(0);
            }
            else
            {
                msg.Text = LocalizedResources.NoMessage;
                msgCount.Text = string.Format(_messageStartString, 0, 0);
                quarorioNavigationButtonControl1.Picture = Resources.imgDots;
                ErrorVisualization(false);
            }

            // The dialog is refreshed on every change, including when the list becomes empty.
            _validationResultsViewDialog.UpdateData(_errorList);

            errorChanged.Description = msg.Text;

            if (SelectedErrorChanged != null)
            {
                SelectedErrorChanged(this, errorChanged);
            }
        }

        private void msg_TextChanged(object sender, EventArgs e)
        {
            // An empty label falls back to the generic hint text.
            if (string.IsNullOrEmpty(msg.Text))
            {
                _fullErrorDescription.SetToolTip(msg, LocalizedResources.FurtherErrorDescription);
                return;
            }

            string lineBreakText;
            int linecount, sepPos;
            BreakLine(msg.Text, out lineBreakText, out linecount, out sepPos);
            
            // Only texts broken into more than two lines get the broken version; shorter ones get
            // the plain label text.
            if (linecount > 2)
                _fullErrorDescription.SetToolTip(msg, lineBreakText);
            else
                _fullErrorDescription.SetToolTip(msg, msg.Text);
        }

        /// <summary>
        /// Steps through the text in 30-character strides and, at each stride, replaces the nearest
        /// space or backslash at or after it with Environment.NewLine. lineCount counts the strides
        /// taken, and sepPosForLine2 records the separator chosen on the second stride. Text ending
        /// in the ellipsis or already holding a line break returns an empty lineBreakText with
        /// lineCount 1.
        /// </summary>
        public static  void BreakLine(string lineToBreak, out string lineBreakText, out int lineCount, out int sepPosForLine2)
        {
            lineBreakText = string.Empty;
            lineCount = 1;
            sepPosForLine2 = 0;

            if (lineToBreak.EndsWith(ELLIPSIS_STR))
                return;
            if (lineToBreak.Contains(Environment.NewLine))
                return;

            lineBreakText = lineToBreak;

            int sepPos = 0;
            int sepPos2 = 0;
            int increaseSize = 0;
            // Example: 70 characters with one space at index 35. Stride one, from 30, finds the
            // space and replaces it. Stride two, from 60, finds nothing and leaves the loop with
            // lineCount 2, so the caller shows the unbroken text.
            lineCount = 0;
            sepPosForLine2 = 10; 

            //1. check first occurence of space or backslash (SeparatorType).
            while (increaseSize < lineBreakText.Length - 30)      //we need to reduce the 30, because at the end there could be only 30 charakters left so the while loop will not be exit, so we will exit the while loop earlier
                {
                    increaseSize += 30;
                    lineCount++;
                    sepPos = lineBreakText.IndexOf(SPACE_STR, increaseSize);
                    sepPos2 = lineBreakText.IndexOf(BACKSLASH_STR, increaseSize);
                    
                    // If the first stride finds no separator, lineCount is forced to 3 and the
                    // text is returned unbroken; on later strides the loop simply stops.
                    if (sepPos < 0 && sepPos2 < 0) //if there are not further space or backslashes
                    {
                        //but if it is the first and last round of loop
                        if (lineCount == 1)
                            {
                                lineCount = 3;
                                sepPosForLine2 = 90;
                                return;
                            }
                        //if it is not the last round of loop then this code will be executed only if there are no space and no backslash on the rest of string
                        break; 
                    }
                    
                    // A backslash at index 30 or beyond becomes the line break.
                    if (sepPos < 0 && sepPos2 >= 0) //there are no more space and a backslash was found
                        {
                            if (sepPos2 < 30)
                            {
                                if (lineCount == 2)
                                    sepPosForLine2 = sepPos2;
                                continue;
                            }
                            else               //backslash is after the maxTextLenght
                            {
                                if (lineCount == 2)
                                    sepPosForLine2 = sepPos2;
                                lineBreakText = lineBreakText.Substring(0, sepPos2) + Environment.NewLine +  lineBreakText.Substring(sepPos2 + 1);
                            }
                        }
                    
                    // A space alone becomes the line break.
                    if (sepPos > 0 && sepPos2 < 0) //there is a next space, but no backslash
                        {
                            if (lineCount == 2)
                                sepPosForLine2 = sepPos;
                            lineBreakText = lineBreakText.Substring(0, sepPos) + Environment.NewLine +  lineBreakText.Substring(sepPos + 1);
                        }
                    
                    // With both found, the nearer one at or beyond 30 is used; if neither
                    // qualifies, index 30 is used.
                    if (sepPos > 0 && sepPos2 > 0) //there is a space and a backslash
                    {
                        int sType = 0;
                        if (sepPos <= 30 && sepPos2 <= 30)
                        {
                            if (lineCount == 2)
                                sepPosForLine2 = (sepPos < sepPos2) ? sepPos2 : sepPos;
                            continue;
                        }
                        else
                        {                                                               // get Separator Position
                            if (sepPos >= 30 && sepPos2 < 30)
                                sType = sepPos; //nur das Space liegt beyond
                            if (sepPos < 30 && sepPos2 >= 30)
                                sType = sepPos2; //nur der BackSlash liegt beyond
                            if (sepPos >= 30 && sepPos2 >= 30)
                                sType = (sepPos < sepPos2) ? sepPos : sepPos2; //beide haben die Grenze überschritten
                            
                            if (sType == 0)
                                sType = 30;

                            if (lineCount == 2)
                                sepPosForLine2 = sType;
                            lineBreakText = lineBreakText.Substring(0, sType) + Environment.NewLine +  lineBreakText.Substring(sType + 1);
                        }

                    }
                }
        }
        #endregion                                                     
    }
}
