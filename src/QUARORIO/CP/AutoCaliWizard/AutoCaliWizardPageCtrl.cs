/*
 * Shows the iterations of an automatic calibration as a six-column grid, with a progress bar, an
 * info text, a warning text and a details button, all inside a framed wizard page. Each
 * constructor builds the designer controls first, then applies palette colours in Init, then
 * creates the grid once in SetupTable, which adds the columns and hooks a handler that enables the
 * details button only while some row is selected. Derived pages feed it through UpdateTable, which
 * may be called from any thread and is marshalled to the UI thread, and through UpdateTitle and
 * UpdateProgress. The grid field is shared by all of these and is created lazily, so UpdateTable
 * rebuilds it if it is still null.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.GUITools.CustomGridView;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using System.Diagnostics;
using QUARORIO.BaseWizard;

#endregion

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Wizard page control that lays out the calibration table, progress area and status texts, and
    /// exposes protected helpers so derived pages can update them.
    /// </summary>
    [ToolboxBitmap(typeof(Panel)),
     Description("basic wizard page with a title, corresponding image and alternative page")]
    public class AutoCaliWizardPageCtrl
        : WizardPageCtrl
    {
        #region Fields

        /// <summary>
        /// Font family for the regular and bold fonts of both status text controls built in
        /// InitializeComponent.
        /// </summary>
        private const string VERDANA_FONT_STR = "Verdana";

        private const string ITERATION_STR = "Iteration2";

        /// <summary>
        /// Used as the DataPropertyName of the first grid column, so the bound row type must expose
        /// a property with this name.
        /// </summary>
        private const string CYCLE_STR = "Cycle";

        private const string RESULTS_STR = "Results";

        private const string AVERAGE_DELTA_E_STR = "AutoCaliWizard_AverageDeltaE";

        private const string MAX_DELTA_E_STR = "AutoCaliWizard_MaxDeltaE";

        private const string AVERAGE_DELTA_L_STR = "AutoCaliWizard_AverageDeltaL";

        private const string MAX_DELTA_L_STR = "AutoCaliWizard_MaxDeltaL";

        // End Constants
        #endregion

        #region Controls and Components
        protected const bool DEBUG_TRACE_TABLE_DATASOURCE = false;

        /// <summary>
        /// Stays null until SetupTable runs; UpdateTable calls SetupTable again if it finds it
        /// null.
        /// </summary>
        protected QUARORIOCustomTable mTable;

        private IContainer components;

        /// <summary>
        /// Its visibility follows HasDetails, and its Enabled state follows whether any grid row is
        /// selected.
        /// </summary>
        protected Button mDetailsButton;

        protected Panel mInnerPanel;

        /// <summary>
        /// Hosts the grid; SetupTable sizes the grid to this panel and anchors it on all four
        /// sides, so the grid resizes with the panel.
        /// </summary>
        protected Panel mTablePanel;

        /// <summary>
        /// Starts with a fixed message about reaching the maximum iteration count, while the info
        /// text takes its message from the resource file.
        /// </summary>
        protected BaseWizardInfoText mCaliStatusWarningText;

        protected BaseWizardInfoText mCaliStatusInfoText;

        /// <summary>
        /// Owns the frame and the title bar; both UpdateTitle overloads write its Title.
        /// </summary>
        protected BaseWizardPage mBaseWizardPage;

        protected Panel mProgressPanel;

        protected ProgressBar mProgressBar;

        protected Label mProgressLabel;

        // End Controls and Components
        #endregion

        #region Properties

        protected bool CaliStatusInfoVisible
        {
            get { return mCaliStatusInfoText.Visible; }
            set { mCaliStatusInfoText.Visible = value; }
        }

        protected string CaliStatusInfoText
        {
            get { return mCaliStatusInfoText.InformationText; }
            set { mCaliStatusInfoText.InformationText = value; }
        }

        protected bool CaliStatusWarningVisible
        {
            get { return mCaliStatusWarningText.Visible; }
            set { mCaliStatusWarningText.Visible = value; }
        }

        protected string CaliStatusWarningText
        {
            get { return mCaliStatusWarningText.InformationText; }
            set { mCaliStatusWarningText.InformationText = value; }
        }

        /// <summary>
        /// Shows or hides the whole progress panel, so the bar and its label always appear and
        /// disappear together.
        /// </summary>
        protected bool ProgressVisible
        {
            get { return mProgressPanel.Visible; }
            set { mProgressPanel.Visible = value; }
        }

        protected ProgressBarStyle ProgressStyle
        {
            get { return mProgressBar.Style; }
            set { mProgressBar.Style = value; }
        }

        protected string ProgressText
        {
            get { return mProgressLabel.Text; }
            set { mProgressLabel.Text = value; }
        }

        /// <summary>
        /// ProgressBar throws ArgumentOutOfRangeException for values outside its Minimum..Maximum
        /// range, so callers must stay inside the range the resources give the bar.
        /// </summary>
        protected int ProgressValue
        {
            get { return mProgressBar.Value; }
            set { mProgressBar.Value = value; }
        }

        /// <summary>
        /// Defaults to true, but only the HasDetails setter changes the button; writing this field
        /// directly leaves the button as it is.
        /// </summary>
        protected bool _hasDetails = true;
        public bool HasDetails
        {
            get { return _hasDetails; }
            set { _hasDetails = value; mDetailsButton.Visible = value; }
        }

        // End Properties
        #endregion

        #region Constructors and Destructors

        public AutoCaliWizardPageCtrl()
        {
            // Only this overload logs a construction failure, with the runtime type and
            // constructor name, and then rethrows the original exception so the caller still sees
            // it.
            try
            {
                // The order matters: Init and SetupTable use controls that InitializeComponent
                // creates, and calling them earlier would hit null fields.
                InitializeComponent();
                Init();
                SetupTable();    
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}"
                                               , this.GetType(), "AutoCaliWizardPageCtrl", ex.Message));

                throw;
            }           
        }

        public AutoCaliWizardPageCtrl(string iTitle, Type iInterfaceType)
            : base(iTitle, iInterfaceType)
        {
            InitializeComponent();
            Init();
            SetupTable();
        }

        /// <summary>
        /// Same three construction steps as the other overloads; the title, interface type and
        /// picture only go to the base class.
        /// </summary>
        public AutoCaliWizardPageCtrl(string iTitle, Type iInterfaceType, Image iPicture)
            : base(iTitle, iInterfaceType, iPicture)
        {
            InitializeComponent();
            Init();
            SetupTable();
        }

        // End Constructors and Destructors
        #endregion

        public AutoCaliWizardPageCtrl(string iTitle, Type iInterfaceType, Image iPicture, AutoCaliWizardPageCtrl iAlternativePage)
            : base(iTitle, iInterfaceType, iPicture, iAlternativePage)
        {
            InitializeComponent();
            Init();
            SetupTable();
        }

        /// <summary>
        /// Replaces the hard-coded designer colours of both status texts and the page frame with
        /// colours from the current product palette, so the colours in InitializeComponent are only
        /// defaults.
        /// </summary>
        private void Init()
        {
            // rudimentary support for calibration product themeing
            mCaliStatusInfoText.ActiveStepFGC = ProductPalette.Current.GetColor(ProductColors.BORDER_FILL);
            mCaliStatusInfoText.StatusBGC = ProductPalette.Current.GetColor(ProductColors.SHAPE_BORDER);
            mCaliStatusInfoText.StepBGC = ProductPalette.Current.GetColor(ProductColors.BORDER_FILL);
            mCaliStatusWarningText.ActiveStepFGC = ProductPalette.Current.GetColor(ProductColors.BORDER_FILL);
            mCaliStatusWarningText.StatusBGC = ProductPalette.Current.GetColor(ProductColors.SHAPE_BORDER);
            mCaliStatusWarningText.StepBGC = ProductPalette.Current.GetColor(ProductColors.BORDER_FILL);
            mBaseWizardPage.FrameColor = ProductPalette.Current.GetColor(ProductColors.BORDER_FILL);
        }

        /// <summary>
        /// Lets UpdateTable pass itself to BeginInvoke when it has to re-enter on the UI thread.
        /// </summary>
        protected delegate void UpdateTableDelegate(List<CaliIterationRowData> iCaliIterationData, int iSelectedRow);
        /// <summary>
        /// Synchronized takes a lock on this instance for the whole call, so concurrent callers run
        /// one at a time; on a worker thread the lock is held only while the call is posted.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void UpdateTable(List<CaliIterationRowData> iCaliIterationData, int iSelectedRow)
        {
            // On a non-UI thread the call is queued and returns at once; the same list object is
            // handed on, and the grid reads it later on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateTableDelegate(UpdateTable), iCaliIterationData, iSelectedRow);
            }
            else
            {
                if (mTable == null)
                {
                    SetupTable();
                }

                // A null list leaves the current data source in place, but the row selection below
                // still runs.
                if (iCaliIterationData != null)
                {
                    mTable.DataSource = iCaliIterationData;
                    mTable.RefreshData();

                    // The colouring assumes the six-column layout from SetupTableColumns; an
                    // override with any other column count gets no cell styling.
                    if (mTable.Columns.Count == 6)
                    {
                        //have to hacked this way to support delta L/E/coloring
                        int count = 0;
                        DataGridViewRow row;
                        // Rows are matched to data items by position, with count as the shared
                        // index, so row N is styled from the Nth list item.
                        foreach (CaliIterationRowData item in iCaliIterationData)
                        {
                            row = mTable.Rows[count];
                            if (row != null)
                            {
                                // Every cell is reset to black, centred text first, so a value
                                // shown in red by an earlier update turns black again once it
                                // becomes valid.
                                foreach (DataGridViewCell c in row.Cells)
                                {
                                    c.Style = new DataGridViewCellStyle()
                                              {
                                                  ForeColor = Color.Black,
                                                  SelectionForeColor = Color.Black,
                                                  SelectionBackColor = Color.FromArgb(222, 232, 241),
                                                  Alignment = DataGridViewContentAlignment.MiddleCenter
                                              };
                                }

                                // Columns 2 to 5 are average colour, max colour, average black and
                                // max black delta E, in the order SetupTableColumns adds them; a
                                // value flagged invalid is shown in red, also while its row is
                                // selected.
                                if (!item.AverageColorDeltaEValid)
                                {
                                    row.Cells[mTable.Columns[2].Index].Style = new DataGridViewCellStyle()
                                                                               {
                                                                                         ForeColor = Color.Red,
                                                                                         SelectionForeColor = Color.Red,
                                                                                         SelectionBackColor = Color.FromArgb(222, 232, 241),
                                                                                         Alignment = DataGridViewContentAlignment.MiddleCenter
                                                                                     };
                                }

                                if (!item.MaxColorDeltaEValid)
                                {
                                    row.Cells[mTable.Columns[3].Index].Style = new DataGridViewCellStyle()
                                                                               {
                                                                                         ForeColor = Color.Red,
                                                                                         SelectionForeColor = Color.Red,
                                                                                         SelectionBackColor = Color.FromArgb(222, 232, 241),
                                                                                         Alignment = DataGridViewContentAlignment.MiddleCenter
                                                                                     };
                                }

                                if (!item.AverageBlackDeltaEValid)
                                {
                                    row.Cells[mTable.Columns[4].Index].Style = new DataGridViewCellStyle()
                                                                               {
                                                                                         ForeColor = Color.Red,
                                                                                         SelectionForeColor = Color.Red,
                                                                                         SelectionBackColor = Color.FromArgb(222, 232, 241),
                                                                                         Alignment = DataGridViewContentAlignment.MiddleCenter
                                                                                     };
                                }

                                if (!item.MaxBlackDeltaEValid)
                                {
                                    row.Cells[mTable.Columns[5].Index].Style = new DataGridViewCellStyle()
                                                                               {
                                                                                         ForeColor = Color.Red,
                                                                                         SelectionForeColor = Color.Red,
                                                                                         SelectionBackColor = Color.FromArgb(222, 232, 241),
                                                                                         Alignment = DataGridViewContentAlignment.MiddleCenter
                                                                                     };
                                }
                            }
                            count++;
                        }
                    }
                }

                // For example, with 5 rows, iSelectedRow 3 selects index 2, while iSelectedRow 0
                // or 6 falls through and selects the last row, index 4; an empty table selects
                // nothing.
                if (iSelectedRow > 0 && iSelectedRow <= mTable.Rows.Count) //iSelectedRow is NOT a 0 based index
                {
                    mTable.SelectRow(iSelectedRow - 1); //select row requires 0 based index
                }
                else if (mTable.Rows.Count > 0)
                {
                    mTable.SelectRow(mTable.Rows.Count - 1); //default to last row if the previously selected row no longer exists
                }
            }
        }
        /// <summary>
        /// Clears the columns before adding them, so a repeated call replaces the layout instead of
        /// appending to it. Because AutoGenerateColumns is off, only these six columns appear,
        /// bound by DataPropertyName, and their order sets the indices that UpdateTable colours. An
        /// override must keep this order to keep the red marking.
        /// </summary>
        protected virtual void SetupTableColumns()
        {
            mTable.Columns.Clear();

            DataGridViewColumn cycleColumn = new DataGridViewTextBoxColumn();
            cycleColumn.DataPropertyName = CYCLE_STR;
            cycleColumn.HeaderCell = new CustomGridHeaderCell();
            cycleColumn.HeaderText = Resources.Cycle;
            cycleColumn.MinimumWidth = 75;
            cycleColumn.ReadOnly = true;
            cycleColumn.Resizable = DataGridViewTriState.False;
            mTable.Columns.Add(cycleColumn);
           
            // The false argument makes the column treat bound values as Image objects rather than
            // Icon objects.
            DataGridViewImageColumn statusImageColumn = new DataGridViewImageColumn(false);
            statusImageColumn.DataPropertyName = "StatusImage";
            statusImageColumn.HeaderCell = new CustomGridHeaderCell();
            statusImageColumn.HeaderText = Resources.Results;
            statusImageColumn.MinimumWidth = 75;
            statusImageColumn.ReadOnly = true;
            statusImageColumn.Resizable = DataGridViewTriState.False;
            mTable.Columns.Add(statusImageColumn);

            DataGridViewColumn averageDeltaEColumn = new DataGridViewTextBoxColumn();
            averageDeltaEColumn.DataPropertyName = "AverageColorDeltaE";
            averageDeltaEColumn.HeaderCell = new CustomGridHeaderCell();
            averageDeltaEColumn.HeaderText = Resources.AutoCaliWizard_AverageDeltaE;
            // The Tag carries a key string on the column; nothing here reads it.
            averageDeltaEColumn.Tag = "CaliWizardAverageDeltaErrorKey";
            averageDeltaEColumn.MinimumWidth = 100;
            averageDeltaEColumn.ReadOnly = true;
            averageDeltaEColumn.Resizable = DataGridViewTriState.True;
            averageDeltaEColumn.Frozen = false; //changed to align col headers
            mTable.Columns.Add(averageDeltaEColumn);

            DataGridViewColumn maxDeltaEColumn = new DataGridViewTextBoxColumn();
            maxDeltaEColumn.DataPropertyName = "MaxColorDeltaE";
            maxDeltaEColumn.HeaderCell = new CustomGridHeaderCell();
            maxDeltaEColumn.HeaderText = Resources.AutoCaliWizard_MaxDeltaE;
            maxDeltaEColumn.Tag = "CaliWizardMaxDeltaErrorKey";
            maxDeltaEColumn.MinimumWidth = 100;
            maxDeltaEColumn.ReadOnly = true;
            maxDeltaEColumn.Resizable = DataGridViewTriState.True;
            maxDeltaEColumn.Frozen = false; //changed to align col headers
            mTable.Columns.Add(maxDeltaEColumn);

            DataGridViewColumn averageDeltaLColumn = new DataGridViewTextBoxColumn();
            // The two columns labelled delta L are bound to the black delta E properties of the
            // row data.
            averageDeltaLColumn.DataPropertyName = "AverageBlackDeltaE";
            averageDeltaLColumn.HeaderCell = new CustomGridHeaderCell();
            averageDeltaLColumn.HeaderText = Resources.AutoCaliWizard_AverageDeltaL;
            averageDeltaLColumn.Tag = "CaliWizardAverageLuminanceDeltaErrorKey";
            averageDeltaLColumn.MinimumWidth = 100;
            averageDeltaLColumn.ReadOnly = true;
            averageDeltaLColumn.Resizable = DataGridViewTriState.True;
            averageDeltaLColumn.Frozen = false; //changed to align col headers
            mTable.Columns.Add(averageDeltaLColumn);

            DataGridViewColumn maxDeltaLColumn = new DataGridViewTextBoxColumn();
            maxDeltaLColumn.DataPropertyName = "MaxBlackDeltaE";
            maxDeltaLColumn.HeaderCell = new CustomGridHeaderCell();
            maxDeltaLColumn.HeaderText = Resources.AutoCaliWizard_MaxDeltaL;
            maxDeltaLColumn.Tag = "CaliWizardMaxLuminanceDeltaErrorKey";
            maxDeltaLColumn.MinimumWidth = 100;
            maxDeltaLColumn.ReadOnly = true;
            maxDeltaLColumn.Resizable = DataGridViewTriState.True;
            maxDeltaLColumn.Frozen = false; //changed to align col headers
            mTable.Columns.Add(maxDeltaLColumn);
        }
        /// <summary>
        /// With fewer than two pages or no valid iteration, this falls back to the single-argument
        /// overload. Otherwise, for iteration 2 on page 1 of 3, the iteration text is formatted
        /// with "2" and then placed into the step title format together with 1 and 3.
        /// </summary>
        protected void UpdateTitle(int iIteration, int currentPage, int pageCount)
        {
            if (pageCount < 2 || iIteration < 1)
            {
                UpdateTitle(iIteration);
                return;
            }

            string title = string.Format(Resources.Iteration2, iIteration.ToString());
            title = string.Format(QUARORIO.CP.Properties.Resources.ACWStep_Title, title, currentPage, pageCount);
            mBaseWizardPage.Title = title;
        }

        /// <summary>
        /// Iteration numbers of zero or below clear the title instead of showing an iteration text.
        /// </summary>
        protected void UpdateTitle(int iIteration)
        {
            if (iIteration > 0)
            {
                mBaseWizardPage.Title = string.Format(Resources.Iteration2, iIteration.ToString());
            }
            else
            {
                mBaseWizardPage.Title = string.Empty;
            }
        }

        /// <summary>
        /// Any CurrentProgress below zero hides the panel, whatever the hint. The InVisible hint
        /// also hides it. The marquee style shows only the display string, and the block style adds
        /// the percentage; for example, a progress of 40 fills the percent format with the display
        /// string and "40".
        /// </summary>
        protected void UpdateProgress(IAutoCaliWizardState iState, string iProgressDisplayStr)
        {
            if (iState.CurrentProgress > -1)
            {
                if (iState.CurrentProgressHint == ProgressHint.InVisible)
                {
                    ProgressVisible = false;
                }
                else
                {
                    ProgressVisible = true;
                    // The value is written even for the marquee style, where the bar animates
                    // regardless of the value.
                    ProgressValue = iState.CurrentProgress;

                    if (iState.CurrentProgressHint == ProgressHint.MarqueeStyle)
                    {
                        ProgressStyle = ProgressBarStyle.Marquee;
                        ProgressText = iProgressDisplayStr;
                    }
                    else
                    {
                        ProgressStyle = ProgressBarStyle.Blocks;
                        ProgressText = string.Format(Resources.PercentThroughTask, iProgressDisplayStr, iState.CurrentProgress.ToString());
                    }
                }
            }
            else
            {
                ProgressVisible = false;
            }
        }

        #region Methods

        /// <summary>
        /// Runs its body only while mTable is null, so the handler and columns are attached once
        /// per grid even though UpdateTable may call this again.
        /// </summary>
        protected void SetupTable()
        {
            if (mTable == null)
            {
                mTable = new QUARORIOCustomTable();
                mTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
                mTable.AutoGenerateColumns = false;
                mTable.BackColor = Color.FromArgb(96, 144, 190);
                mTable.ColumnHeadersHeight = 24;
                mTable.OwnerSortable = false; //legacy functionality, set this to disable unwanted sorting
                mTable.ShowCellToolTips = true;
                mTable.ShowSortBar = false;
                mTable.BorderStyle = BorderStyle.None;
                mTable.Location = new Point(0, 0);
                mTable.Size = new Size(mTablePanel.Width, mTablePanel.Height);
                mTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                mTable.BorderStyle = BorderStyle.None;
                mTable.BackColor = Color.White;
                mTable.TabIndex = 0;
                mTable.DataSource = null;

                // The button stays disabled until TableRowStateChangedEvent sees a selected row.
                mDetailsButton.Enabled = false; //default

                mTablePanel.Controls.Add(mTable);

                SetupTableColumns(); //has to be the last call, otherwise on manual table refresh, the columns are appended to the list NOT overwriten          

                // A single subscription per grid, because the surrounding null check stops a
                // second pass for the same table.
                mTable.RowStateChangedEvent += TableRowStateChangedEvent;
            }
        }

        /// <summary>
        /// Occurs when a row selection changes on the Table control
        /// </summary>
        /// <param name="sender">The Control which raised the event</param>
        /// <param name="e">DataGridViewRowStateChangedEventArgs containing row information</param>
        private void TableRowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // The button is cleared first and then enabled on the first selected row found, so a
            // deselection that leaves no rows selected disables it again.
            mDetailsButton.Enabled = false; //default

            foreach (DataGridViewRow r in mTable.Rows)
            {
                if (r.Selected)
                {
                    mDetailsButton.Enabled = true;
                    break;
                }
            }
        }

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose; the base call then
            // runs for both paths.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Components

        #region InitializeComponent

        /// <summary>
        /// Builds the control tree: the inner panel holds the progress panel, details button, both
        /// status texts and the table panel, and the framed page holds the inner panel.
        /// ApplyResources loads localized layout and text from the resource file by control name.
        /// Layout is suspended while properties are set and resumed at the end without forcing an
        /// immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            // Resources
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoCaliWizardPageCtrl));

            mInnerPanel = new System.Windows.Forms.Panel();
            this.mProgressPanel = new System.Windows.Forms.Panel();
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mProgressLabel = new System.Windows.Forms.Label();
            this.mDetailsButton = new System.Windows.Forms.Button();
            this.mCaliStatusInfoText = new QUARORIO.BaseWizard.BaseWizardInfoText();
            this.mTablePanel = new System.Windows.Forms.Panel();
            this.mCaliStatusWarningText = new QUARORIO.BaseWizard.BaseWizardInfoText();
            this.mBaseWizardPage = new QUARORIO.BaseWizard.BaseWizardPage();

            this.mInnerPanel.SuspendLayout();
            this.mProgressPanel.SuspendLayout();
            this.mBaseWizardPage.SuspendLayout();
            this.SuspendLayout();

            //
            // mInnerPanel
            //
            resources.ApplyResources(this.mInnerPanel, "mInnerPanel");
            this.mInnerPanel.Controls.Add(this.mProgressPanel);
            this.mInnerPanel.Controls.Add(this.mDetailsButton);
            this.mInnerPanel.Controls.Add(this.mCaliStatusInfoText);
            this.mInnerPanel.Controls.Add(this.mTablePanel);
            this.mInnerPanel.Controls.Add(this.mCaliStatusWarningText);
            this.mInnerPanel.Name = "mInnerPanel";
            //
            // mProgressPanel
            //
            resources.ApplyResources(this.mProgressPanel, "mProgressPanel");
            this.mProgressPanel.Controls.Add(this.mProgressBar);
            this.mProgressPanel.Controls.Add(this.mProgressLabel);
            this.mProgressPanel.Name = "mProgressPanel";
            //
            // mProgressBar
            //
            resources.ApplyResources(this.mProgressBar, "mProgressBar");
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Step = 1;
            // 
            // mProgressLabel
            // 
            resources.ApplyResources(this.mProgressLabel, "mProgressLabel");
            this.mProgressLabel.Name = "mProgressLabel";
            //
            // mDetailsButton
            //
            resources.ApplyResources(this.mDetailsButton, "mDetailsButton");
            this.mDetailsButton.Image = global::QUARORIO.CP.Properties.Resources.search_display_search;
            this.mDetailsButton.Name = "mDetailsButton";
            this.mDetailsButton.UseVisualStyleBackColor = true;

            // 
            // mCaliStatusInfoText
            // 
            this.mCaliStatusInfoText.ActiveStepBGC = System.Drawing.Color.White;
            this.mCaliStatusInfoText.ActiveStepFGC = System.Drawing.Color.FromArgb(181, 203, 224);
            resources.ApplyResources(this.mCaliStatusInfoText, "mCaliStatusInfoText");
            this.mCaliStatusInfoText.BackColor = System.Drawing.Color.White;
            this.mCaliStatusInfoText.BoldFont = new System.Drawing.Font(VERDANA_FONT_STR, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mCaliStatusInfoText.BoldStatusFont = new System.Drawing.Font(VERDANA_FONT_STR, 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mCaliStatusInfoText.InformationText = resources.GetString("mCaliStatusInfoText.InformationText");
            this.mCaliStatusInfoText.InformationType = QUARORIO.BaseWizard.BaseWizardInfoText.InfoType.Default;
            this.mCaliStatusInfoText.Name = "mCaliStatusInfoText";
            this.mCaliStatusInfoText.StatusBGC = System.Drawing.Color.FromArgb(227, 227, 227);
            this.mCaliStatusInfoText.StatusFont = new System.Drawing.Font(VERDANA_FONT_STR, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mCaliStatusInfoText.StepBGC = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mCaliStatusInfoText.StepFGC = System.Drawing.Color.Black;
            this.mCaliStatusInfoText.TabStop = false;
            // 
            // mTablePanel
            // 
            resources.ApplyResources(this.mTablePanel, "mTablePanel");
            this.mTablePanel.BackColor = System.Drawing.Color.White;
            this.mTablePanel.Name = "mTablePanel";
            // 
            // mCaliStatusWarningText
            // 
            this.mCaliStatusWarningText.ActiveStepBGC = System.Drawing.Color.White;
            this.mCaliStatusWarningText.ActiveStepFGC = System.Drawing.Color.FromArgb(181, 203, 224);
            resources.ApplyResources(this.mCaliStatusWarningText, "mCaliStatusWarningText");
            this.mCaliStatusWarningText.BackColor = System.Drawing.Color.White;
            this.mCaliStatusWarningText.BoldFont = new System.Drawing.Font(VERDANA_FONT_STR, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mCaliStatusWarningText.BoldStatusFont = new System.Drawing.Font(VERDANA_FONT_STR, 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mCaliStatusWarningText.InformationText = "The maximum iteration count has been reached without a successful calibration.";
            this.mCaliStatusWarningText.InformationType = QUARORIO.BaseWizard.BaseWizardInfoText.InfoType.Warning;
            this.mCaliStatusWarningText.Name = "mCaliStatusWarningText";
            this.mCaliStatusWarningText.StatusBGC = System.Drawing.Color.FromArgb(227, 227, 227);
            this.mCaliStatusWarningText.StatusFont = new System.Drawing.Font(VERDANA_FONT_STR, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mCaliStatusWarningText.StepBGC = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mCaliStatusWarningText.StepFGC = System.Drawing.Color.Black;
            this.mCaliStatusWarningText.TabStop = false;
            // 
            // mBaseWizardPage
            // 
            this.mBaseWizardPage.Controls.Add(this.mInnerPanel);
            resources.ApplyResources(this.mBaseWizardPage, "mBaseWizardPage");
            this.mBaseWizardPage.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBaseWizardPage.FrameWidth = 2;
            this.mBaseWizardPage.Name = "mBaseWizardPage";
            this.mBaseWizardPage.Title = "Title";
            this.mBaseWizardPage.TitleAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mBaseWizardPage.TitleHeight = 37;
            // 
            // AutoCaliWizardPageCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mBaseWizardPage);
            resources.ApplyResources(this, "$this");
            this.Name = "AutoCaliWizardPageCtrl";

            this.mInnerPanel.ResumeLayout(false);
            this.mProgressPanel.ResumeLayout(false);
            this.mBaseWizardPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
