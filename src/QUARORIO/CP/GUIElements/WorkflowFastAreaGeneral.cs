/*
 * Shows one workflow's details in a vertically stacked panel: name, status picture, connection,
 * priority, proof standard, nesting template and seven filter lists, each with a tooltip that
 * mirrors its text. Callers push values through write-only setters that update labels and
 * tooltips; the filter setters also show or hide their detail. UpdateFilterSize stacks the visible
 * filters, sizes the filter group box, then calls UpdateGroupSizes, which recomputes every group
 * box Top below the status box and rebuilds the optional Multiply button. Group expand or collapse
 * events rerun UpdateGroupSizes. The log button and the Multiply button both find the workflow by
 * the trimmed name label text, so that label is the shared lookup key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BasicTools;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.JobProtocol;
using QUARORIO.Types;
using QUARORIO.WorkflowProtocol;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Side panel for a single workflow. Callers push values through the write-only properties,
    /// then call UpdateFilterSize to lay out the filters and re-stack the groups.
    /// </summary>
    public class WorkflowFastAreaGeneral : UserControl
    {
        /// <summary>
        /// System services for the workflow pool, the database log query, app settings and the
        /// product icon. Only the ICPSystem constructor assigns it, and every button handler and
        /// the Multiply branch of UpdateGroupSizes dereference it.
        /// </summary>
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        private const string WORKFLOW_LOG_STR = "workflowlog";

        #region Properties

        /// <summary>
        /// The text set here is more than display: after trimming, it is the name looked up by the
        /// log button and by the Multiply copy, and UpdateGroupSizes offers the Multiply button
        /// only while it is not blank.
        /// </summary>
        public string WorkflowName
        {
            set
            {
                mWorkflowNameLabel.Text = value;
                // The tooltip reads back the label's Text rather than the raw value, so both
                // always agree.
                mTooltip.SetToolTip(mWorkflowNameLabel, mWorkflowNameLabel.Text);
            }
        }

        public string Connection
        {
            set
            {
                mConnectionLabel.Text = value;
                // The connection label uses AutoEllipsis, so long text is cut off on screen; the
                // tooltip carries the full text.
                mTooltip.SetToolTip(mConnectionLabel, mConnectionLabel.Text);
            }
        }

        public string Priority
        {
            set
            {
                // Shown exactly as passed; no formatting or number parsing happens here.
                mWorkflowPrioritylabel.Text = value;
                mTooltip.SetToolTip(mWorkflowPrioritylabel, mWorkflowPrioritylabel.Text);
            }
        }

        public string Standard
        {
            set
            {
                mStandardNameLabel.Text = value;
                mTooltip.SetToolTip(mStandardNameLabel, mStandardNameLabel.Text);
            }
        }

        public string NestingTemplate
        {
            set
            {
                mNestingTemplateNameLabel.Text = value;
                mTooltip.SetToolTip(mNestingTemplateNameLabel, mNestingTemplateNameLabel.Text);
            }
        }

        public Image ImageStatus
        {
            set
            {
                mWorkflowStatusPictureBox.Image = value;
                // The tooltip goes on the workflow picture, not on the status icon, and takes the
                // status label's current text. Set Status before ImageStatus so the tooltip shows
                // the new status.
                mTooltip.SetToolTip(mWorkflowPictureBox, mStatusLabel.Text);
            }
        }

        public string Status
        {
            set
            {
                // Besides its own tooltip, this text is copied onto the workflow picture's
                // tooltip, but only the next time ImageStatus is set.
                mStatusLabel.Text = value;
                mTooltip.SetToolTip(mStatusLabel, mStatusLabel.Text);
            }
        }

        /// <summary>
        /// The same sequence repeats in the six filter setters below, each on its own
        /// WorkflowFilterDetail: store the list, hide the detail when empty, otherwise show it and
        /// set a tooltip.
        /// </summary>
        public string EmbeddedIccProfileWorkflowFilterDetail
        {
            set
            {
                // The value is stored first and the emptiness test reads it back from the control,
                // so what counts as empty is whatever FilterListText returns after assignment.
                mEmbeddedIccProfileWorkflowFilterDetail.FilterListText = value;
                // A null or empty list hides this filter detail and leaves its tooltip untouched.
                // UpdateFilterSize then skips it when stacking.
                if (String.IsNullOrEmpty(mEmbeddedIccProfileWorkflowFilterDetail.FilterListText))
                {
                    mEmbeddedIccProfileWorkflowFilterDetail.Visible = false;
                    return;
                }
                // Visible is set back to true explicitly, so a detail hidden by an earlier empty
                // value reappears when it gets text again.
                mEmbeddedIccProfileWorkflowFilterDetail.Visible = true;
                // Tooltip text is the filter title and its list, combined through the localized
                // ItemValueFormat.
                mTooltip.SetToolTip(mEmbeddedIccProfileWorkflowFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, mEmbeddedIccProfileWorkflowFilterDetail.TitleText, mEmbeddedIccProfileWorkflowFilterDetail.FilterListText));
            }
        }

        public string IncludeFileNameWorkflowFilterDetail
        {
            set
            {
                mIncludeFileNameWorkflowFilterDetail.FilterListText = value;
                if (String.IsNullOrEmpty(mIncludeFileNameWorkflowFilterDetail.FilterListText))
                {
                    mIncludeFileNameWorkflowFilterDetail.Visible = false;
                    return;
                }
                mIncludeFileNameWorkflowFilterDetail.Visible = true;
                mTooltip.SetToolTip(mIncludeFileNameWorkflowFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, mIncludeFileNameWorkflowFilterDetail.TitleText, mIncludeFileNameWorkflowFilterDetail.FilterListText));
            }
        }

        public string IgnoreFileNameWorkflowFilterDetail
        {
            set
            {
                mIgnoreFileNameWorkflowFilterDetail.FilterListText = value;
                if (String.IsNullOrEmpty(mIgnoreFileNameWorkflowFilterDetail.FilterListText))
                {
                    mIgnoreFileNameWorkflowFilterDetail.Visible = false;
                    return;
                }
                mIgnoreFileNameWorkflowFilterDetail.Visible = true;
                mTooltip.SetToolTip(mIgnoreFileNameWorkflowFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, mIgnoreFileNameWorkflowFilterDetail.TitleText, mIgnoreFileNameWorkflowFilterDetail.FilterListText));
            }
        }

        public string FileFormatWorkflowFilterDetail
        {
            set
            {
                mFileFormatWorkflowFilterDetail.FilterListText = value;
                if (String.IsNullOrEmpty(mFileFormatWorkflowFilterDetail.FilterListText))
                {
                    mFileFormatWorkflowFilterDetail.Visible = false;
                    return;
                }
                mFileFormatWorkflowFilterDetail.Visible = true;
                mTooltip.SetToolTip(mFileFormatWorkflowFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, mFileFormatWorkflowFilterDetail.TitleText, mFileFormatWorkflowFilterDetail.FilterListText));
            }
        }

        /// <summary>
        /// In UpdateFilterSize the PDF property detail is stacked last, after file format.
        /// </summary>
        public string PDFPropertyFilterDetail
        {
            set
            {
                _wfPDFPropertyFilterDetail.FilterListText = value;
                if (String.IsNullOrEmpty(_wfPDFPropertyFilterDetail.FilterListText))
                {
                    _wfPDFPropertyFilterDetail.Visible = false;
                    return;
                }
                _wfPDFPropertyFilterDetail.Visible = true;
                mTooltip.SetToolTip(_wfPDFPropertyFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, _wfPDFPropertyFilterDetail.TitleText, _wfPDFPropertyFilterDetail.FilterListText));
            }
        }

        /// <summary>
        /// Colour spaces is stacked fourth, right after the ignore file name detail.
        /// </summary>
        public string ColorSpacesWorkflowFilterDetail
        {
            set
            {
                mColorSpacesWorkflowFilterDetail.FilterListText = value;
                if (String.IsNullOrEmpty(mColorSpacesWorkflowFilterDetail.FilterListText))
                {
                    mColorSpacesWorkflowFilterDetail.Visible = false;
                    return;
                }
                mColorSpacesWorkflowFilterDetail.Visible = true;
                mTooltip.SetToolTip(mColorSpacesWorkflowFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, mColorSpacesWorkflowFilterDetail.TitleText, mColorSpacesWorkflowFilterDetail.FilterListText));
            }
        }

        /// <summary>
        /// Colour depth is stacked between colour spaces and file format, not in the order these
        /// setters appear.
        /// </summary>
        public string ColorDepthFilterDetail
        {
            set
            {
                _wfColorDepthFilterDetail.FilterListText = value;
                if (String.IsNullOrEmpty(_wfColorDepthFilterDetail.FilterListText))
                {
                    _wfColorDepthFilterDetail.Visible = false;
                    return;
                }
                _wfColorDepthFilterDetail.Visible = true;
                mTooltip.SetToolTip(_wfColorDepthFilterDetail, String.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, _wfColorDepthFilterDetail.TitleText, _wfColorDepthFilterDetail.FilterListText));
            }
        }

        /// <summary>
        /// Reads and sets whether the filter group box is expanded.
        /// </summary>
        public bool OpenFilter
        {
            // Reads the group box's own state; no copy is kept in this class.
            get { return mFilterGroupBox.Open; }
            // No re-stacking runs here directly; the boxes below move only through the
            // ShowHideChanged handler wired in InitializeComponent, if the group box raises that
            // event.
            set { mFilterGroupBox.Open = value; }
        }

        #endregion

        #region Constructors

        public WorkflowFastAreaGeneral()
        {
            InitializeComponent();
            Init();
        }
      
        /// <summary>
        /// Replaces the designer's fixed line colours with the current product palette colour. It
        /// must run after InitializeComponent, once the controls exist.
        /// </summary>
        private void Init()
        {
            // The same palette colour is fetched once per control, so the two line panels and all
            // six group box borders end up one colour, replacing the fixed designer RGB. Title
            // colours and the name label colour keep their designer values.
            this.mLinePanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mStatusGroupBox.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mConnectionGroupBox.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mPriorityGroupBox.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mNestingTemplateGroupBox.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mStandardGroupBox.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mFilterGroupBox.LineColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
            this.mBottomLinePanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.ClrIdent20);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the localized
        /// titles are applied. The parameterless constructor alone keeps the designer's English
        /// texts and leaves _cpSystem null.
        /// </summary>
        public WorkflowFastAreaGeneral(ICPSystem cpSystem) : this()
        {
            // Stored for the button handlers and UpdateGroupSizes; SetLocalisedStrings itself does
            // not use it.
            _cpSystem = cpSystem;
            // Runs after the chained constructor has built the controls, so every titled control
            // already exists when the titles are replaced.
            SetLocalisedStrings();
        }

        #endregion

        #region Private Methodes

        /// <summary>
        /// Applies localized group titles, button text and filter titles over the designer
        /// defaults.
        /// </summary>
        private void SetLocalisedStrings()
        {
            mStatusGroupBox.Title = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_Status;
            mConnectionGroupBox.Title = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_Connection;
            mPriorityGroupBox.Title = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_Priority;
            mNestingTemplateGroupBox.Title = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_NestingTemplate;
            mStandardGroupBox.Title = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_ProofStandard;
            mFilterGroupBox.Title = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_Filters;
            mShowProtocolButton.Text = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_ShowProtocolButton;

            // The filter titles set here also feed the filter tooltips, which copy TitleText when
            // a filter setter runs, so these must be set before any filter value arrives.
            mEmbeddedIccProfileWorkflowFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_EmbeddedIccProfileWorkflowFilterDetail;
            mIncludeFileNameWorkflowFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_IncludeFileNameWorkflowFilterDetail;
            mIgnoreFileNameWorkflowFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_IgnoreFileNameWorkflowFilterDetail;
            mFileFormatWorkflowFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_FileFormatWorkflowFilterDetail;
            mColorSpacesWorkflowFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_ColorSpacesWorkflowFilterDetail;
            _wfColorDepthFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_ColorDepthFilterDetail;
            _wfPDFPropertyFilterDetail.TitleText = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_WorkflowDetails_PDFPropertyFilterDetail;
        }

        /// <summary>
        /// Stacks only the filter details that have text, in this fixed order: ICC, include,
        /// ignore, colour spaces, colour depth, file format, PDF. Each one is sized to its
        /// BestHeight. Call this after setting the filter properties, because the setters only
        /// toggle visibility.
        /// </summary>
        public void UpdateFilterSize()
        {
            try
            {
                // Layout is suspended so the many Top and Height assignments below lead to a
                // single layout pass rather than one per change.
                this.SuspendLayout();
                // Offsets are relative to mFilterPanel, which holds the details. Empty filters add
                // nothing: with ICC at 24, include empty and ignore at 22, ICC sits at 0, ignore
                // at 24 and the offset reaches 46.
                int currentOffset = 0;

                if (!String.IsNullOrEmpty(mEmbeddedIccProfileWorkflowFilterDetail.FilterListText))
                {
                    mEmbeddedIccProfileWorkflowFilterDetail.Top = currentOffset;
                    // Height follows BestHeight rather than the designer size of 22 or 24, so each
                    // detail gets the height its BestHeight reports.
                    mEmbeddedIccProfileWorkflowFilterDetail.Height = mEmbeddedIccProfileWorkflowFilterDetail.BestHeight;
                    currentOffset += mEmbeddedIccProfileWorkflowFilterDetail.Height;
                }

                if (!String.IsNullOrEmpty(mIncludeFileNameWorkflowFilterDetail.FilterListText))
                {
                    mIncludeFileNameWorkflowFilterDetail.Top = currentOffset;
                    mIncludeFileNameWorkflowFilterDetail.Height = mIncludeFileNameWorkflowFilterDetail.BestHeight;
                    currentOffset += mIncludeFileNameWorkflowFilterDetail.Height;
                }

                if (!String.IsNullOrEmpty(mIgnoreFileNameWorkflowFilterDetail.FilterListText))
                {
                    mIgnoreFileNameWorkflowFilterDetail.Top = currentOffset;
                    mIgnoreFileNameWorkflowFilterDetail.Height = mIgnoreFileNameWorkflowFilterDetail.BestHeight;
                    currentOffset += mIgnoreFileNameWorkflowFilterDetail.Height;
                }

                if (!String.IsNullOrEmpty(mColorSpacesWorkflowFilterDetail.FilterListText))
                {
                    mColorSpacesWorkflowFilterDetail.Top = currentOffset;
                    mColorSpacesWorkflowFilterDetail.Height = mColorSpacesWorkflowFilterDetail.BestHeight;
                    currentOffset += mColorSpacesWorkflowFilterDetail.Height;
                }

                if (!String.IsNullOrEmpty(_wfColorDepthFilterDetail.FilterListText))
                {
                    _wfColorDepthFilterDetail.Top = currentOffset;
                    _wfColorDepthFilterDetail.Height = _wfColorDepthFilterDetail.BestHeight;
                    currentOffset += _wfColorDepthFilterDetail.Height;
                }

                if (!String.IsNullOrEmpty(mFileFormatWorkflowFilterDetail.FilterListText))
                {
                    mFileFormatWorkflowFilterDetail.Top = currentOffset;
                    mFileFormatWorkflowFilterDetail.Height = mFileFormatWorkflowFilterDetail.BestHeight;
                    currentOffset += mFileFormatWorkflowFilterDetail.Height;
                }

                if (!String.IsNullOrEmpty(_wfPDFPropertyFilterDetail.FilterListText))
                {
                    _wfPDFPropertyFilterDetail.Top = currentOffset;
                    _wfPDFPropertyFilterDetail.Height = _wfPDFPropertyFilterDetail.BestHeight;
                    currentOffset += _wfPDFPropertyFilterDetail.Height;
                }

                // With every filter empty the offset is still 5, so the full height becomes the
                // panel Top plus 5, which is 34 with the designer Top of 29.
                currentOffset += 5; //space between filter area and bottom line

                // FullHeight includes the filter panel's own offset inside the group box. For
                // example, panel Top 29 with three filters of 22 each gives 29 + 66 + 5 = 100.
                mFilterGroupBox.FullHeight = mFilterPanel.Top + currentOffset;

                // The filter box height may have changed, so everything below it is re-stacked.
                UpdateGroupSizes();
            }
            catch (Exception ex)
            {
                // The trace line has the form type: UpdateFilterSize: message, without the stack;
                // the bare throw that follows keeps the original stack for the caller.
                System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateFilterSize", ex.Message));
                // The error is traced and rethrown, and the finally block still resumes layout.
                throw;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Stacks the group boxes downward from the status box: each Top is the previous Top plus
        /// Height plus bottom margin. With the designer values, status Top 160 + Height 60 + margin
        /// 10 puts the connection box at 230. The status box itself is never moved.
        /// </summary>
        private void UpdateGroupSizes()
        {
            // Uses each box's current Height, so a collapsed box passes on its smaller height and
            // everything below it moves up.
            int currentOffset = mStatusGroupBox.Top + mStatusGroupBox.Height + mStatusGroupBox.Margin.Bottom;

            mConnectionGroupBox.Top = currentOffset;
            // With the connection box at 230, Height 50 and bottom margin 10, the priority box
            // goes to 290.
            currentOffset += mConnectionGroupBox.Height + mConnectionGroupBox.Margin.Bottom;

            mPriorityGroupBox.Top = currentOffset;
            currentOffset += mPriorityGroupBox.Height + mPriorityGroupBox.Margin.Bottom;

            // Standard is placed before nesting template, the same order as the designer Tops of
            // 359 and 422.
            mStandardGroupBox.Top = currentOffset;
            currentOffset += mStandardGroupBox.Height + mStandardGroupBox.Margin.Bottom;

            mNestingTemplateGroupBox.Top = currentOffset;
            currentOffset += mNestingTemplateGroupBox.Height + mNestingTemplateGroupBox.Margin.Bottom;

            mFilterGroupBox.Top = currentOffset;
            currentOffset += mFilterGroupBox.Height + mFilterGroupBox.Margin.Bottom;

            mBottomLinePanel.Top = currentOffset;
            currentOffset += mBottomLinePanel.Height + mBottomLinePanel.Margin.Bottom;

            // The log button is the last stacked item; its own bottom margin of 10 is not added,
            // since nothing else is placed from this offset.
            mShowProtocolButton.Top = currentOffset;

            // The multiply button is only considered once a workflow name is shown. From here on
            // _cpSystem must be set, which only the ICPSystem constructor does.
            if (string.IsNullOrEmpty(mWorkflowNameLabel.Text.Trim()) == false)
            {
                bool addMultiplyJobOrWorkflowButton = false;
                // The button appears only when the "AddMultiplyJobOrWorkflowButton" app setting
                // exists and parses as true. A missing or unparsable value leaves it off.
                if (_cpSystem.SystemDefaults.Config.AppSettings.Settings["AddMultiplyJobOrWorkflowButton"] != null)
                {
                    string value = _cpSystem.SystemDefaults.Config.AppSettings.Settings["AddMultiplyJobOrWorkflowButton"].Value;
                    try
                    {
                        // bool.TryParse accepts true in any letter case, such as "True" or "TRUE";
                        // values like "1" or "yes" leave the flag false.
                        bool.TryParse(value, out addMultiplyJobOrWorkflowButton);
                    }
                    catch { }

                    if (addMultiplyJobOrWorkflowButton == true)
                    {
                        // UpdateGroupSizes runs again on every expand or collapse. Any earlier
                        // "btnMultiply" is removed first so buttons do not pile up.
                        Control[] controlList = mShowProtocolButton.Parent.Controls.Find("btnMultiply", true);
                        // Find with true also searches nested controls. Only the first match is
                        // removed, and each pass adds exactly one button, so at most one remains.
                        if ((controlList != null) && (controlList.Length > 0))
                        {
                            mShowProtocolButton.Parent.Controls.Remove(controlList[0]);
                        }
                        // A new button is built on each pass. With the designer's log button Left
                        // 10 and Width 120 it lands at X 150 on the log button's row.
                        Button btnMultiply = new Button();
                        // This name is what the Find above searches for, so the two strings must
                        // stay identical.
                        btnMultiply.Name = "btnMultiply";
                        // Placed 20 pixels to the right of the log button, on the same row. This
                        // runs after the log button's Top has been set above, so both move
                        // together.
                        btnMultiply.Location = new System.Drawing.Point(mShowProtocolButton.Left + mShowProtocolButton.Width + 20, mShowProtocolButton.Top);
                        // The caption is fixed English text, not taken from the localized
                        // resources used elsewhere in this panel.
                        btnMultiply.Text = "Multiply";
                        // Only the height is matched to the log button; the width stays the Button
                        // default.
                        btnMultiply.Height = mShowProtocolButton.Height;
                        btnMultiply.Click += new EventHandler(multiplyButton_Click);
                        // Added to the log button's parent, which InitializeComponent makes this
                        // panel, so the Find above searches the same collection.
                        mShowProtocolButton.Parent.Controls.Add(btnMultiply);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread, so it takes an object to fit Thread.Start(object) and unboxes
        /// it to int. Zero or a negative count creates nothing. Any exception is logged and
        /// swallowed, and copies made before the failure stay in the pool.
        /// </summary>
        private void StartMultiply(object numOfCopies)
        {
            try
            {
                // Only a boxed int fits this cast; any other argument throws InvalidCastException,
                // which the catch below logs.
                int numberOfCopies = (int)numOfCopies;

                if (numberOfCopies > 0)
                {
                    // The source workflow is found by the trimmed name label text. If no workflow
                    // has that name, nothing is copied.
                    var wfToMultiply = _cpSystem.SystemPools.WorkflowPool.GetWorkflowByName(mWorkflowNameLabel.Text.Trim());
                    if (wfToMultiply != null)
                    {
                        for (int i = 1; i <= numberOfCopies; i++)
                        {
                            // Every clone is taken from the source's ID, not from the previous
                            // copy, so suffixes do not pile up: the second copy is "Proof_2",
                            // never "Proof_1_2".
                            var wfCopy = _cpSystem.SystemPools.WorkflowPool.CloneWorkflow(wfToMultiply.ID);
                            // Each clone gets a fresh Guid so it is stored as a new workflow
                            // rather than replacing the source. The source's current state is
                            // carried over on the next line.
                            wfCopy.ID = System.Guid.NewGuid();
                            wfCopy.CurrentWorkflowState = wfToMultiply.CurrentWorkflowState;
                            // Suffixes start at 1, so a clone named "Proof" asked for 3 copies
                            // gives "Proof_1", "Proof_2" and "Proof_3".
                            wfCopy.Name = wfCopy.Name + "_" + i.ToString();
                            // Each copy is written to the pool with its new ID and suffixed name
                            // before the next clone is made.
                            _cpSystem.SystemPools.WorkflowPool.UpdateWorkflowPool(wfCopy);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // This runs on the worker thread, so nothing reaches the user; the thread ends
                // after logging.
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        private void multiplyButton_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog whether it is confirmed or cancelled.
            using (JobMultiplyDialog jobMultiplyDialog = new JobMultiplyDialog())
            {
                if (jobMultiplyDialog.ShowDialog() == DialogResult.OK)
                {
                    int numberOfCopies = jobMultiplyDialog.NumberOfCopies;

                    // Copying happens off the UI thread so the panel stays responsive. The count
                    // is read above, before the using block disposes the dialog.
                    Thread jobMultiplyThread = new Thread(StartMultiply);
                    // A new Thread is a foreground thread by default, so the process stays alive
                    // until the copy loop ends. No code here waits for it or reports when it
                    // finishes.
                    jobMultiplyThread.Start(numberOfCopies);
                }
            }
        }

        #endregion

        #region Eventhandlers
        /// <summary>
        /// Opening or closing a group changes its height, so the boxes below are re-stacked.
        /// ResumeLayout(true) applies the new positions at once.
        /// </summary>
        private void GroupBoxExpandedStateChanged(object sender, System.EventArgs e)
        {
            this.SuspendLayout();
            UpdateGroupSizes();
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Forwards to the shared handler, so it behaves exactly like the group box ShowHideChanged
        /// events.
        /// </summary>
        private void mProcessStepsGroup_ShowHideChanged(object sender, System.EventArgs e)
        {
            this.GroupBoxExpandedStateChanged(sender, e);
        }

        /// <summary>
        /// Shows the workflow whose name is on the label. If no such workflow is found, the click
        /// does nothing.
        /// </summary>
        private void mShowProtocolButton_Click(object sender, EventArgs e)
        {
            // Like Multiply, this needs the ICPSystem constructor, because _cpSystem is used at
            // once. The trimmed name label is the lookup key.
            IWorkflow currentWorkflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflowByName(mWorkflowNameLabel.Text.Trim());
            if (currentWorkflow == null)
            {
                return;
            }

            XmlDocument outputDocument = new XmlDocument();
            string workflowProtocol;

            // The log is requested by the workflow's ID with WorkflowProtocolFilter.None; the text
            // comes back through the out parameter and success through the returned result.
            IQuarorioResult result = _cpSystem.SystemDB.DBGUI.GetWorkflowProtocol(currentWorkflow.ID, WorkflowProtocolFilter.None,
                out workflowProtocol);
            if (!result.Succeeded)
            {
                // On failure only the result's user message is shown, and no log dialog opens.
                MessageBox.Show(result.UserMessage);
            }
            else
            {
                // An empty or unparsable log is not an error. The dialog still opens, with an
                // empty document.
                if (!string.IsNullOrEmpty(workflowProtocol))
                {
                    try
                    {
                        outputDocument.LoadXml(workflowProtocol);
                    }
                    catch (Exception)
                    { }
                }

                // The dialog gets _cpSystem and uses the product's icon from it.
                ShowJobLogDialog dlg = new ShowJobLogDialog(_cpSystem) { Icon = _cpSystem.ProductInfo.ProductIcon };

                // WORKFLOW_LOG_STR is the key passed to the dialog alongside the fixed "Workflow
                // Log" title.
                dlg.Init(outputDocument, "Workflow Log", WORKFLOW_LOG_STR);
                // Shown modally with this panel as owner, so the click handler returns only after
                // the dialog closes.
                dlg.ShowDialog(this);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds the tooltip created in InitializeComponent; Dispose releases it when disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mWorkflowNameLabel;
        private System.Windows.Forms.Panel mLinePanel;
        private System.Windows.Forms.Panel mImagePanel;
        /// <summary>
        /// Protected, so derived classes can reach the status picture that ImageStatus sets.
        /// </summary>
        protected System.Windows.Forms.PictureBox mWorkflowStatusPictureBox;
        private System.Windows.Forms.Panel mWorkflowPanel;
        private System.Windows.Forms.TableLayoutPanel mImageTableLayoutPanel;
        private System.Windows.Forms.PictureBox mWorkflowPictureBox;
        private QUARORIO.Controls.QUARORIOGroupBox mStatusGroupBox;
        private System.Windows.Forms.Label mStatusLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mConnectionGroupBox;
        private System.Windows.Forms.Label mConnectionLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mPriorityGroupBox;
        private System.Windows.Forms.Label mWorkflowPrioritylabel;
        private QUARORIO.Controls.QUARORIOGroupBox mNestingTemplateGroupBox;
        private System.Windows.Forms.Label mNestingTemplateNameLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mStandardGroupBox;
        private System.Windows.Forms.Label mStandardNameLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mFilterGroupBox;
        /// <summary>
        /// Each WorkflowFilterDetail shows one filter title and list. All seven are children of
        /// mFilterPanel and are positioned by UpdateFilterSize.
        /// </summary>
        private WorkflowFilterDetail mEmbeddedIccProfileWorkflowFilterDetail;
        private WorkflowFilterDetail mIncludeFileNameWorkflowFilterDetail;
        private WorkflowFilterDetail mIgnoreFileNameWorkflowFilterDetail;
        private WorkflowFilterDetail mFileFormatWorkflowFilterDetail;
        private WorkflowFilterDetail mColorSpacesWorkflowFilterDetail;
        /// <summary>
        /// Holds the filter details; its Top inside the filter group box is added to that box's
        /// FullHeight in UpdateFilterSize.
        /// </summary>
        private System.Windows.Forms.Panel mFilterPanel;
        private System.Windows.Forms.Panel mBottomLinePanel;
        /// <summary>
        /// One tooltip component serves every label, filter detail and the workflow picture in this
        /// panel.
        /// </summary>
        private System.Windows.Forms.ToolTip mTooltip;
        private WorkflowFilterDetail _wfPDFPropertyFilterDetail;
        private WorkflowFilterDetail _wfColorDepthFilterDetail;
        /// <summary>
        /// Protected. Its position anchors the Multiply button, and its parent is where that button
        /// is found, removed and added.
        /// </summary>
        protected System.Windows.Forms.Button mShowProtocolButton;

        /// <summary>
        /// Disposes the components container, and with it the tooltip, only on an explicit dispose;
        /// the base call handles the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The group box Tops here are starting values that UpdateGroupSizes
        /// overwrites, every group box's ShowHideChanged is wired to GroupBoxExpandedStateChanged,
        /// and every filter detail starts with non-empty list text, so all seven stay visible until
        /// their setters run.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowFastAreaGeneral));
            this.mWorkflowNameLabel = new System.Windows.Forms.Label();
            this.mLinePanel = new System.Windows.Forms.Panel();
            this.mImagePanel = new System.Windows.Forms.Panel();
            this.mWorkflowPictureBox = new System.Windows.Forms.PictureBox();
            this.mWorkflowStatusPictureBox = new System.Windows.Forms.PictureBox();
            this.mWorkflowPanel = new System.Windows.Forms.Panel();
            this.mImageTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mStatusGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.mConnectionGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mConnectionLabel = new System.Windows.Forms.Label();
            this.mPriorityGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mWorkflowPrioritylabel = new System.Windows.Forms.Label();
            this.mNestingTemplateGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mNestingTemplateNameLabel = new System.Windows.Forms.Label();
            this.mStandardGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mStandardNameLabel = new System.Windows.Forms.Label();
            this.mFilterGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mFilterPanel = new System.Windows.Forms.Panel();
            this._wfColorDepthFilterDetail = new WorkflowFilterDetail();
            this._wfPDFPropertyFilterDetail = new WorkflowFilterDetail();
            this.mEmbeddedIccProfileWorkflowFilterDetail = new WorkflowFilterDetail();
            this.mIncludeFileNameWorkflowFilterDetail = new WorkflowFilterDetail();
            this.mIgnoreFileNameWorkflowFilterDetail = new WorkflowFilterDetail();
            this.mFileFormatWorkflowFilterDetail = new WorkflowFilterDetail();
            this.mColorSpacesWorkflowFilterDetail = new WorkflowFilterDetail();
            this.mBottomLinePanel = new System.Windows.Forms.Panel();
            this.mTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.mShowProtocolButton = new System.Windows.Forms.Button();
            this.mImagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mWorkflowPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mWorkflowStatusPictureBox)).BeginInit();
            this.mWorkflowPanel.SuspendLayout();
            this.mImageTableLayoutPanel.SuspendLayout();
            this.mStatusGroupBox.SuspendLayout();
            this.mConnectionGroupBox.SuspendLayout();
            this.mPriorityGroupBox.SuspendLayout();
            this.mNestingTemplateGroupBox.SuspendLayout();
            this.mStandardGroupBox.SuspendLayout();
            this.mFilterGroupBox.SuspendLayout();
            this.mFilterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mWorkflowNameLabel
            // 
            this.mWorkflowNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mWorkflowNameLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mWorkflowNameLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mWorkflowNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mWorkflowNameLabel.Location = new System.Drawing.Point(10, 10);
            this.mWorkflowNameLabel.Name = "mWorkflowNameLabel";
            this.mWorkflowNameLabel.Size = new System.Drawing.Size(227, 20);
            this.mWorkflowNameLabel.TabIndex = 0;
            this.mWorkflowNameLabel.Text = "Workflow Name";
            // 
            // mLinePanel
            // 
            this.mLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mLinePanel.Location = new System.Drawing.Point(8, 39);
            this.mLinePanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 7);
            this.mLinePanel.Name = "mLinePanel";
            this.mLinePanel.Size = new System.Drawing.Size(268, 1);
            this.mLinePanel.TabIndex = 1;
            // 
            // mImagePanel
            // 
            this.mImagePanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mImagePanel.Controls.Add(this.mWorkflowPictureBox);
            this.mImagePanel.Controls.Add(this.mWorkflowStatusPictureBox);
            this.mImagePanel.Location = new System.Drawing.Point(53, 0);
            this.mImagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.mImagePanel.Name = "mImagePanel";
            this.mImagePanel.Size = new System.Drawing.Size(123, 91);
            this.mImagePanel.TabIndex = 5;
            // 
            // mWorkflowPictureBox
            // 
            this.mWorkflowPictureBox.BackgroundImage = global::QUARORIO.CP.Properties.Resources._0320_070613_Info_Workflow;
            this.mWorkflowPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mWorkflowPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mWorkflowPictureBox.Location = new System.Drawing.Point(0, 0);
            this.mWorkflowPictureBox.Margin = new System.Windows.Forms.Padding(0);
            this.mWorkflowPictureBox.Name = "mWorkflowPictureBox";
            this.mWorkflowPictureBox.Size = new System.Drawing.Size(91, 91);
            this.mWorkflowPictureBox.TabIndex = 39;
            this.mWorkflowPictureBox.TabStop = false;
            // 
            // mWorkflowStatusPictureBox
            // 
            this.mWorkflowStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mWorkflowStatusPictureBox.Image = global::QUARORIO.CP.Properties.Resources.Infostatus_error;
            this.mWorkflowStatusPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mWorkflowStatusPictureBox.Location = new System.Drawing.Point(91, 56);
            this.mWorkflowStatusPictureBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.mWorkflowStatusPictureBox.Name = "mWorkflowStatusPictureBox";
            this.mWorkflowStatusPictureBox.Size = new System.Drawing.Size(32, 32);
            this.mWorkflowStatusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mWorkflowStatusPictureBox.TabIndex = 38;
            this.mWorkflowStatusPictureBox.TabStop = false;
            // 
            // mWorkflowPanel
            // 
            this.mWorkflowPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mWorkflowPanel.Controls.Add(this.mImageTableLayoutPanel);
            this.mWorkflowPanel.Location = new System.Drawing.Point(9, 54);
            this.mWorkflowPanel.Margin = new System.Windows.Forms.Padding(3, 15, 3, 12);
            this.mWorkflowPanel.Name = "mWorkflowPanel";
            this.mWorkflowPanel.Size = new System.Drawing.Size(229, 91);
            this.mWorkflowPanel.TabIndex = 3;
            // 
            // mImageTableLayoutPanel
            // 
            this.mImageTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mImageTableLayoutPanel.ColumnCount = 3;
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 123F));
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mImageTableLayoutPanel.Controls.Add(this.mImagePanel, 1, 0);
            this.mImageTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mImageTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mImageTableLayoutPanel.Name = "mImageTableLayoutPanel";
            this.mImageTableLayoutPanel.RowCount = 1;
            this.mImageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mImageTableLayoutPanel.Size = new System.Drawing.Size(229, 91);
            this.mImageTableLayoutPanel.TabIndex = 0;
            // 
            // mStatusGroupBox
            // 
            this.mStatusGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusGroupBox.CloseImage = ((System.Drawing.Image)(resources.GetObject("mStatusGroupBox.CloseImage")));
            this.mStatusGroupBox.Controls.Add(this.mStatusLabel);
            this.mStatusGroupBox.FullHeight = 60;
            this.mStatusGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mStatusGroupBox.Location = new System.Drawing.Point(9, 160);
            this.mStatusGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mStatusGroupBox.Name = "mStatusGroupBox";
            this.mStatusGroupBox.Open = true;
            this.mStatusGroupBox.OpenImage = ((System.Drawing.Image)(resources.GetObject("mStatusGroupBox.OpenImage")));
            this.mStatusGroupBox.Size = new System.Drawing.Size(225, 60);
            this.mStatusGroupBox.TabIndex = 4;
            this.mStatusGroupBox.Title = "Status";
            this.mStatusGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mStatusGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.GroupBoxExpandedStateChanged);
            // 
            // mStatusLabel
            // 
            this.mStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusLabel.AutoEllipsis = true;
            this.mStatusLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mStatusLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mStatusLabel.Location = new System.Drawing.Point(20, 29);
            this.mStatusLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mStatusLabel.Name = "mStatusLabel";
            this.mStatusLabel.Size = new System.Drawing.Size(206, 29);
            this.mStatusLabel.TabIndex = 5;
            this.mStatusLabel.Text = "No connection";
            this.mStatusLabel.UseCompatibleTextRendering = true;
            // 
            // mConnectionGroupBox
            // 
            this.mConnectionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionGroupBox.CloseImage = ((System.Drawing.Image)(resources.GetObject("mConnectionGroupBox.CloseImage")));
            this.mConnectionGroupBox.Controls.Add(this.mConnectionLabel);
            this.mConnectionGroupBox.FullHeight = 50;
            this.mConnectionGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mConnectionGroupBox.Location = new System.Drawing.Point(9, 233);
            this.mConnectionGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mConnectionGroupBox.Name = "mConnectionGroupBox";
            this.mConnectionGroupBox.Open = true;
            this.mConnectionGroupBox.OpenImage = ((System.Drawing.Image)(resources.GetObject("mConnectionGroupBox.OpenImage")));
            this.mConnectionGroupBox.Size = new System.Drawing.Size(228, 50);
            this.mConnectionGroupBox.TabIndex = 6;
            this.mConnectionGroupBox.Title = "Connection";
            this.mConnectionGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mConnectionGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.GroupBoxExpandedStateChanged);
            // 
            // mConnectionLabel
            // 
            this.mConnectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionLabel.AutoEllipsis = true;
            this.mConnectionLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mConnectionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mConnectionLabel.Location = new System.Drawing.Point(20, 29);
            this.mConnectionLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mConnectionLabel.Name = "mConnectionLabel";
            this.mConnectionLabel.Size = new System.Drawing.Size(206, 17);
            this.mConnectionLabel.TabIndex = 6;
            this.mConnectionLabel.Text = "Connection";
            this.mConnectionLabel.UseCompatibleTextRendering = true;
            // 
            // mPriorityGroupBox
            // 
            this.mPriorityGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPriorityGroupBox.CloseImage = ((System.Drawing.Image)(resources.GetObject("mPriorityGroupBox.CloseImage")));
            this.mPriorityGroupBox.Controls.Add(this.mWorkflowPrioritylabel);
            this.mPriorityGroupBox.FullHeight = 50;
            this.mPriorityGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mPriorityGroupBox.Location = new System.Drawing.Point(9, 296);
            this.mPriorityGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mPriorityGroupBox.Name = "mPriorityGroupBox";
            this.mPriorityGroupBox.Open = true;
            this.mPriorityGroupBox.OpenImage = ((System.Drawing.Image)(resources.GetObject("mPriorityGroupBox.OpenImage")));
            this.mPriorityGroupBox.Size = new System.Drawing.Size(226, 50);
            this.mPriorityGroupBox.TabIndex = 45;
            this.mPriorityGroupBox.Title = "Priority";
            this.mPriorityGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mPriorityGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.GroupBoxExpandedStateChanged);
            // 
            // mWorkflowPrioritylabel
            // 
            this.mWorkflowPrioritylabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mWorkflowPrioritylabel.AutoEllipsis = true;
            this.mWorkflowPrioritylabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mWorkflowPrioritylabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mWorkflowPrioritylabel.Location = new System.Drawing.Point(20, 29);
            this.mWorkflowPrioritylabel.Margin = new System.Windows.Forms.Padding(3);
            this.mWorkflowPrioritylabel.Name = "mWorkflowPrioritylabel";
            this.mWorkflowPrioritylabel.Size = new System.Drawing.Size(204, 17);
            this.mWorkflowPrioritylabel.TabIndex = 7;
            this.mWorkflowPrioritylabel.Text = "Workflow Priorty : 1";
            this.mWorkflowPrioritylabel.UseCompatibleTextRendering = true;
            // 
            // mNestingTemplateGroupBox
            // 
            this.mNestingTemplateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mNestingTemplateGroupBox.CloseImage = ((System.Drawing.Image)(resources.GetObject("mNestingTemplateGroupBox.CloseImage")));
            this.mNestingTemplateGroupBox.Controls.Add(this.mNestingTemplateNameLabel);
            this.mNestingTemplateGroupBox.FullHeight = 50;
            this.mNestingTemplateGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mNestingTemplateGroupBox.Location = new System.Drawing.Point(9, 422);
            this.mNestingTemplateGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mNestingTemplateGroupBox.Name = "mNestingTemplateGroupBox";
            this.mNestingTemplateGroupBox.Open = true;
            this.mNestingTemplateGroupBox.OpenImage = ((System.Drawing.Image)(resources.GetObject("mNestingTemplateGroupBox.OpenImage")));
            this.mNestingTemplateGroupBox.Size = new System.Drawing.Size(229, 50);
            this.mNestingTemplateGroupBox.TabIndex = 10;
            this.mNestingTemplateGroupBox.Title = "Nesting Template";
            this.mNestingTemplateGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mNestingTemplateGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.GroupBoxExpandedStateChanged);
            // 
            // mNestingTemplateNameLabel
            // 
            this.mNestingTemplateNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mNestingTemplateNameLabel.AutoEllipsis = true;
            this.mNestingTemplateNameLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mNestingTemplateNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mNestingTemplateNameLabel.Location = new System.Drawing.Point(20, 29);
            this.mNestingTemplateNameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mNestingTemplateNameLabel.Name = "mNestingTemplateNameLabel";
            this.mNestingTemplateNameLabel.Size = new System.Drawing.Size(207, 17);
            this.mNestingTemplateNameLabel.TabIndex = 11;
            this.mNestingTemplateNameLabel.Text = "Nesting Template Name";
            this.mNestingTemplateNameLabel.UseCompatibleTextRendering = true;
            // 
            // mStandardGroupBox
            // 
            this.mStandardGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mStandardGroupBox.CloseImage = ((System.Drawing.Image)(resources.GetObject("mStandardGroupBox.CloseImage")));
            this.mStandardGroupBox.Controls.Add(this.mStandardNameLabel);
            this.mStandardGroupBox.FullHeight = 50;
            this.mStandardGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mStandardGroupBox.Location = new System.Drawing.Point(9, 359);
            this.mStandardGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mStandardGroupBox.Name = "mStandardGroupBox";
            this.mStandardGroupBox.Open = true;
            this.mStandardGroupBox.OpenImage = ((System.Drawing.Image)(resources.GetObject("mStandardGroupBox.OpenImage")));
            this.mStandardGroupBox.Size = new System.Drawing.Size(229, 50);
            this.mStandardGroupBox.TabIndex = 8;
            this.mStandardGroupBox.Title = "Proof Standard";
            this.mStandardGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mStandardGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.GroupBoxExpandedStateChanged);
            // 
            // mStandardNameLabel
            // 
            this.mStandardNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mStandardNameLabel.AutoEllipsis = true;
            this.mStandardNameLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mStandardNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mStandardNameLabel.Location = new System.Drawing.Point(20, 29);
            this.mStandardNameLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mStandardNameLabel.Name = "mStandardNameLabel";
            this.mStandardNameLabel.Size = new System.Drawing.Size(207, 17);
            this.mStandardNameLabel.TabIndex = 9;
            this.mStandardNameLabel.Text = "Proof Standard";
            this.mStandardNameLabel.UseCompatibleTextRendering = true;
            // 
            // mFilterGroupBox
            // 
            this.mFilterGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilterGroupBox.CloseImage = ((System.Drawing.Image)(resources.GetObject("mFilterGroupBox.CloseImage")));
            this.mFilterGroupBox.Controls.Add(this.mFilterPanel);
            this.mFilterGroupBox.FullHeight = 150;
            this.mFilterGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mFilterGroupBox.Location = new System.Drawing.Point(9, 485);
            this.mFilterGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mFilterGroupBox.Name = "mFilterGroupBox";
            this.mFilterGroupBox.Open = true;
            this.mFilterGroupBox.OpenImage = ((System.Drawing.Image)(resources.GetObject("mFilterGroupBox.OpenImage")));
            this.mFilterGroupBox.Size = new System.Drawing.Size(229, 150);
            this.mFilterGroupBox.TabIndex = 12;
            this.mFilterGroupBox.Title = "Filters";
            this.mFilterGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mFilterGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.GroupBoxExpandedStateChanged);
            // 
            // mFilterPanel
            // 
            this.mFilterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilterPanel.Controls.Add(this._wfColorDepthFilterDetail);
            this.mFilterPanel.Controls.Add(this._wfPDFPropertyFilterDetail);
            this.mFilterPanel.Controls.Add(this.mEmbeddedIccProfileWorkflowFilterDetail);
            this.mFilterPanel.Controls.Add(this.mIncludeFileNameWorkflowFilterDetail);
            this.mFilterPanel.Controls.Add(this.mIgnoreFileNameWorkflowFilterDetail);
            this.mFilterPanel.Controls.Add(this.mFileFormatWorkflowFilterDetail);
            this.mFilterPanel.Controls.Add(this.mColorSpacesWorkflowFilterDetail);
            this.mFilterPanel.Location = new System.Drawing.Point(20, 29);
            this.mFilterPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mFilterPanel.Name = "mFilterPanel";
            this.mFilterPanel.Size = new System.Drawing.Size(209, 169);
            this.mFilterPanel.TabIndex = 46;
            // 
            // _wfColorDepthFilterDetail
            // 
            this._wfColorDepthFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._wfColorDepthFilterDetail.BackColor = System.Drawing.Color.White;
            this._wfColorDepthFilterDetail.DisplayImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_channel_depth;
            this._wfColorDepthFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this._wfColorDepthFilterDetail.Location = new System.Drawing.Point(0, 96);
            this._wfColorDepthFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this._wfColorDepthFilterDetail.Name = "_wfColorDepthFilterDetail";
            this._wfColorDepthFilterDetail.Size = new System.Drawing.Size(207, 22);
            this._wfColorDepthFilterDetail.TabIndex = 6;
            this._wfColorDepthFilterDetail.TitleText = "Color Depth Filter";
            // 
            // _wfPDFPropertyFilterDetail
            // 
            this._wfPDFPropertyFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._wfPDFPropertyFilterDetail.BackColor = System.Drawing.Color.White;
            this._wfPDFPropertyFilterDetail.DisplayImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_input_format;
            this._wfPDFPropertyFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this._wfPDFPropertyFilterDetail.Location = new System.Drawing.Point(0, 144);
            this._wfPDFPropertyFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this._wfPDFPropertyFilterDetail.Name = "_wfPDFPropertyFilterDetail";
            this._wfPDFPropertyFilterDetail.Size = new System.Drawing.Size(207, 22);
            this._wfPDFPropertyFilterDetail.TabIndex = 5;
            this._wfPDFPropertyFilterDetail.TitleText = "PDF Property Filter";
            // 
            // mEmbeddedIccProfileWorkflowFilterDetail
            // 
            this.mEmbeddedIccProfileWorkflowFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mEmbeddedIccProfileWorkflowFilterDetail.BackColor = System.Drawing.Color.White;
            this.mEmbeddedIccProfileWorkflowFilterDetail.DisplayImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_embedded_icc_prof;
            this.mEmbeddedIccProfileWorkflowFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this.mEmbeddedIccProfileWorkflowFilterDetail.Location = new System.Drawing.Point(0, 0);
            this.mEmbeddedIccProfileWorkflowFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this.mEmbeddedIccProfileWorkflowFilterDetail.Name = "mEmbeddedIccProfileWorkflowFilterDetail";
            this.mEmbeddedIccProfileWorkflowFilterDetail.Size = new System.Drawing.Size(207, 24);
            this.mEmbeddedIccProfileWorkflowFilterDetail.TabIndex = 0;
            this.mEmbeddedIccProfileWorkflowFilterDetail.TitleText = "Embedded ICC Profile Filter";
            // 
            // mIncludeFileNameWorkflowFilterDetail
            // 
            this.mIncludeFileNameWorkflowFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mIncludeFileNameWorkflowFilterDetail.BackColor = System.Drawing.Color.White;
            this.mIncludeFileNameWorkflowFilterDetail.DisplayImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_naming_convention;
            this.mIncludeFileNameWorkflowFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this.mIncludeFileNameWorkflowFilterDetail.Location = new System.Drawing.Point(0, 24);
            this.mIncludeFileNameWorkflowFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this.mIncludeFileNameWorkflowFilterDetail.Name = "mIncludeFileNameWorkflowFilterDetail";
            this.mIncludeFileNameWorkflowFilterDetail.Size = new System.Drawing.Size(207, 24);
            this.mIncludeFileNameWorkflowFilterDetail.TabIndex = 1;
            this.mIncludeFileNameWorkflowFilterDetail.TitleText = "Include File Name Filter";
            // 
            // mIgnoreFileNameWorkflowFilterDetail
            // 
            this.mIgnoreFileNameWorkflowFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mIgnoreFileNameWorkflowFilterDetail.BackColor = System.Drawing.Color.White;
            this.mIgnoreFileNameWorkflowFilterDetail.DisplayImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_ignore;
            this.mIgnoreFileNameWorkflowFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this.mIgnoreFileNameWorkflowFilterDetail.Location = new System.Drawing.Point(0, 48);
            this.mIgnoreFileNameWorkflowFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this.mIgnoreFileNameWorkflowFilterDetail.Name = "mIgnoreFileNameWorkflowFilterDetail";
            this.mIgnoreFileNameWorkflowFilterDetail.Size = new System.Drawing.Size(207, 22);
            this.mIgnoreFileNameWorkflowFilterDetail.TabIndex = 2;
            this.mIgnoreFileNameWorkflowFilterDetail.TitleText = "Ignore File Name Filter";
            // 
            // mFileFormatWorkflowFilterDetail
            // 
            this.mFileFormatWorkflowFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFileFormatWorkflowFilterDetail.BackColor = System.Drawing.Color.White;
            this.mFileFormatWorkflowFilterDetail.DisplayImage = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_input_format;
            this.mFileFormatWorkflowFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this.mFileFormatWorkflowFilterDetail.Location = new System.Drawing.Point(0, 120);
            this.mFileFormatWorkflowFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this.mFileFormatWorkflowFilterDetail.Name = "mFileFormatWorkflowFilterDetail";
            this.mFileFormatWorkflowFilterDetail.Size = new System.Drawing.Size(207, 22);
            this.mFileFormatWorkflowFilterDetail.TabIndex = 3;
            this.mFileFormatWorkflowFilterDetail.TitleText = "File Format Filter";
            // 
            // mColorSpacesWorkflowFilterDetail
            // 
            this.mColorSpacesWorkflowFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mColorSpacesWorkflowFilterDetail.BackColor = System.Drawing.Color.White;
            this.mColorSpacesWorkflowFilterDetail.DisplayImage = ((System.Drawing.Image)(resources.GetObject("mColorSpacesWorkflowFilterDetail.DisplayImage")));
            this.mColorSpacesWorkflowFilterDetail.FilterListText = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this.mColorSpacesWorkflowFilterDetail.Location = new System.Drawing.Point(0, 72);
            this.mColorSpacesWorkflowFilterDetail.Margin = new System.Windows.Forms.Padding(0);
            this.mColorSpacesWorkflowFilterDetail.Name = "mColorSpacesWorkflowFilterDetail";
            this.mColorSpacesWorkflowFilterDetail.Size = new System.Drawing.Size(207, 22);
            this.mColorSpacesWorkflowFilterDetail.TabIndex = 4;
            this.mColorSpacesWorkflowFilterDetail.TitleText = "Color Space Filter";
            // 
            // mBottomLinePanel
            // 
            this.mBottomLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mBottomLinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBottomLinePanel.Location = new System.Drawing.Point(9, 828);
            this.mBottomLinePanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 7);
            this.mBottomLinePanel.Name = "mBottomLinePanel";
            this.mBottomLinePanel.Size = new System.Drawing.Size(271, 1);
            this.mBottomLinePanel.TabIndex = 48;
            // 
            // mTooltip
            // 
            this.mTooltip.AutoPopDelay = 0;
            this.mTooltip.InitialDelay = 500;
            this.mTooltip.ReshowDelay = 0;
            this.mTooltip.ShowAlways = true;
            // 
            // mShowProtocolButton
            // 
            this.mShowProtocolButton.AutoSize = true;
            this.mShowProtocolButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mShowProtocolButton.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mShowProtocolButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mShowProtocolButton.Location = new System.Drawing.Point(10, 635);
            this.mShowProtocolButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.mShowProtocolButton.Name = "mShowProtocolButton";
            this.mShowProtocolButton.Size = new System.Drawing.Size(120, 26);
            this.mShowProtocolButton.TabIndex = 50;
            this.mShowProtocolButton.Text = "Show Log File";
            this.mShowProtocolButton.UseVisualStyleBackColor = true;
            this.mShowProtocolButton.Click += new System.EventHandler(this.mShowProtocolButton_Click);
            // 
            // WorkflowFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 12);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mBottomLinePanel);
            this.Controls.Add(this.mShowProtocolButton);
            this.Controls.Add(this.mFilterGroupBox);
            this.Controls.Add(this.mStandardGroupBox);
            this.Controls.Add(this.mNestingTemplateGroupBox);
            this.Controls.Add(this.mPriorityGroupBox);
            this.Controls.Add(this.mConnectionGroupBox);
            this.Controls.Add(this.mStatusGroupBox);
            this.Controls.Add(this.mWorkflowPanel);
            this.Controls.Add(this.mLinePanel);
            this.Controls.Add(this.mWorkflowNameLabel);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "WorkflowFastAreaGeneral";
            this.Size = new System.Drawing.Size(240, 922);
            this.mImagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mWorkflowPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mWorkflowStatusPictureBox)).EndInit();
            this.mWorkflowPanel.ResumeLayout(false);
            this.mImageTableLayoutPanel.ResumeLayout(false);
            this.mStatusGroupBox.ResumeLayout(false);
            this.mConnectionGroupBox.ResumeLayout(false);
            this.mPriorityGroupBox.ResumeLayout(false);
            this.mNestingTemplateGroupBox.ResumeLayout(false);
            this.mStandardGroupBox.ResumeLayout(false);
            this.mFilterGroupBox.ResumeLayout(false);
            this.mFilterPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
