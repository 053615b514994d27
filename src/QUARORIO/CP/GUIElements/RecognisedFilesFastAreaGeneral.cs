/*
 * A user control that shows a title between two coloured rule panels and, below it, a stack of
 * file status rows built from a processing status report. SetFiles reuses the existing rows and
 * only adds or removes enough of them to match the number of report entries. It then fills each
 * row from the entry at the same position and stacks the rows at fixed vertical steps. Finally it
 * resizes the row panel to fit and moves the bottom rule under it. CreateFileLabel,
 * RearrangeControls and the height calculation all use the same height and margin constants, so
 * row positions and panel size agree.
 */
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CPTypes.ProductInfo;

using ProductBoundaries = CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.GUIElements
{
    internal class RecognisedFilesFastAreaGeneral : UserControl
    {
        #region Const

        /// <summary>
        /// Each row takes this height plus a margin above and below, so rows are placed 12 + 3 * 2
        /// = 18 pixels apart, and the panel height is computed with the same step.
        /// </summary>
        private const int FILENAME_LABEL_HEIGHT = 12;
        private const int FILENAME_LABEL_MARGIN = 3;
        private const string VERDANA_FONT_STR = "Verdana";

        #endregion

        /// <summary>
        /// InitializeComponent must run first because it creates the rule panels; their designer
        /// colours are then replaced by the current product palette's menu colour.
        /// </summary>
        public RecognisedFilesFastAreaGeneral()
        {
            InitializeComponent();
            mLineTop.BackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductColors.MenuBackColor);
            mLineBottom.BackColor = ProductBoundaries.ProductPalette.Current.GetColor(ProductColors.MenuBackColor);
        }

        #region Properties

        public string Title
        {
            set { mTitle.Text = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Layout stays suspended while rows are added, removed and refilled, and resumes only
        /// after the panel height has been set.
        /// </summary>
        public void SetFiles(WorkflowTab.XMLFilesReport.FileProcessingStatusReport theFileProcessingStatusReport)
        {
            if (theFileProcessingStatusReport != null)
            {
                mFileLayoutPanel.SuspendLayout();

                //add/ remove file status labels according to the status poll result
                if (theFileProcessingStatusReport.ResultList.Count > mFileLayoutPanel.Controls.Count)
                {
                    while (theFileProcessingStatusReport.ResultList.Count > mFileLayoutPanel.Controls.Count)
                    {
                        mFileLayoutPanel.Controls.Add(CreateFileLabel());
                    }
                }
                else if (theFileProcessingStatusReport.ResultList.Count < mFileLayoutPanel.Controls.Count)
                {
                    while (theFileProcessingStatusReport.ResultList.Count < mFileLayoutPanel.Controls.Count)
                    {
                        // Rows are removed from the front, which is harmless because every
                        // remaining row is refilled from the report in the loop below.
                        mFileLayoutPanel.Controls.RemoveAt(0);
                    }
                }

                //set the content of the file status labels
                int labelIndex = 0;
                foreach (var kvp in theFileProcessingStatusReport.ResultList)
                {
                    // The cast holds because CreateFileLabel is the only code here that adds
                    // children to the panel; row i shows the i-th entry in the ResultList
                    // enumeration order.
                    WorkflowTab.XMLFilesReport.FileStatusLabel label = (WorkflowTab.XMLFilesReport.FileStatusLabel)mFileLayoutPanel.Controls[labelIndex];
                    SetFileLabel(kvp.Value, label);
                    labelIndex++;
                }

                RearrangeControls();

                // Example: 4 report entries give a panel height of 4 * (12 + 3 * 2) = 72 pixels.
                mFileLayoutPanel.Height = mFileLayoutPanel.Controls.Count * (FILENAME_LABEL_HEIGHT + FILENAME_LABEL_MARGIN  * 2);
                mFileLayoutPanel.ResumeLayout();

                // The bottom rule is placed below the panel's bottom margin and given the top
                // rule's width, so both rules frame the list.
                mLineBottom.Top = mFileLayoutPanel.Bottom + mFileLayoutPanel.Margin.Bottom;
                mLineBottom.Width = mLineTop.Width;
            }
            else
            {
                // A null report removes every row, but the panel height and the bottom rule's
                // position are left as they were.
                mFileLayoutPanel.Controls.Clear();
            }
        }

        /// <summary>
        /// assigns the properties of the report entry to the label
        /// </summary>
        /// <param name="aFileReportEntry">the file report entry containing the status</param>
        /// <param name="fileLabel">the label assigned to display the status</param>
        private void SetFileLabel(Workflow.FileReportEntry aFileReportEntry, WorkflowTab.XMLFilesReport.FileStatusLabel fileLabel)
        {
            //- make sure the label width fits the current layout panel width
            //- fileNameLabel.AutoEllipsis doesn't seem to work if the fileNameLabel is not set to anchor left, right; so changed the width of the label directly
            if (fileLabel.Width != mFileLayoutPanel.Width)
                fileLabel.Width = mFileLayoutPanel.Width;

            // Text and image are assigned only when they differ, so a repeated poll with unchanged
            // data leaves the row untouched.
            if (fileLabel.FileNameLabel.Text != aFileReportEntry.LocalizedListEntry)
                fileLabel.FileNameLabel.Text = aFileReportEntry.LocalizedListEntry;

            if(fileLabel.ImageLabel.Image != Workflow.FileReportEntry.GetImage(aFileReportEntry.Status))
                fileLabel.ImageLabel.Image = Workflow.FileReportEntry.GetImage(aFileReportEntry.Status);
        }

        /// <summary>
        /// creates a label to display the status and name of a job input file
        /// - doesn't add the label to the file layout panel
        /// </summary>
        /// <returns></returns>
        private WorkflowTab.XMLFilesReport.FileStatusLabel CreateFileLabel()
        {
            WorkflowTab.XMLFilesReport.FileStatusLabel fileLabel = new WorkflowTab.XMLFilesReport.FileStatusLabel();
            fileLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fileLabel.BackColor = mFileLayoutPanel.BackColor;

            fileLabel.ImageLabel.BackColor = mFileLayoutPanel.BackColor;

            fileLabel.FileNameLabel.BackColor = mFileLayoutPanel.BackColor;
            // The font size is given in pixels (GraphicsUnit.Pixel), not points.
            fileLabel.FileNameLabel.Font = new Font(VERDANA_FONT_STR, 10, FontStyle.Regular, GraphicsUnit.Pixel);
            fileLabel.FileNameLabel.ForeColor = Color.Black;

            fileLabel.Margin = new Padding(FILENAME_LABEL_MARGIN); // marging also extend to the upper edge of the bounding box
            // The row starts at the panel's current width; SetFileLabel resizes it again if the
            // panel width changes later.
            fileLabel.Size = new Size(mFileLayoutPanel.Width,FILENAME_LABEL_HEIGHT);

            return fileLabel;
        }

        /// <summary>
        /// rearranges the files labels in the file layout panel
        /// </summary>
        private void RearrangeControls()
        {
            // Rows are placed in the order of the panel's Controls collection; for example, the
            // third row gets Top = 2 * 18 = 36.
            int nextPosition = 0;

            foreach (Control fileLabelControl in mFileLayoutPanel.Controls)
            {
                //arrange in a one column stack
                if (fileLabelControl.Top != nextPosition)
                    fileLabelControl.Top = nextPosition;

                //increase the vertical position
                nextPosition += FILENAME_LABEL_HEIGHT + FILENAME_LABEL_MARGIN * 2;
            }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private Panel mLineTop;
        private Panel mLineBottom;
        private Label mTitle;
        private Panel mFileLayoutPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The fixed colours set here for the rule panels are replaced by palette colours in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecognisedFilesFastAreaGeneral));
            this.mLineTop = new Panel();
            this.mLineBottom = new Panel();
            this.mTitle = new Label();
            this.mFileLayoutPanel = new Panel();
            this.SuspendLayout();
            // 
            // mLineTop
            // 
            resources.ApplyResources(this.mLineTop, "mLineTop");
            this.mLineTop.BackColor = Color.FromArgb(181, 203, 224);
            this.mLineTop.Name = "mLineTop";
            // 
            // mLineBottom
            // 
            resources.ApplyResources(this.mLineBottom, "mLineBottom");
            this.mLineBottom.BackColor = Color.FromArgb(181, 203, 224);
            this.mLineBottom.Name = "mLineBottom";
            // 
            // mTitle
            // 
            resources.ApplyResources(this.mTitle, "mTitle");
            this.mTitle.AutoEllipsis = true;
            this.mTitle.BackColor = Color.Transparent;
            this.mTitle.ForeColor = Color.FromArgb(0, 70, 185);
            this.mTitle.Name = "mTitle";
            // 
            // mFileLayoutPanel
            // 
            resources.ApplyResources(this.mFileLayoutPanel, "mFileLayoutPanel");
            this.mFileLayoutPanel.Name = "mFileLayoutPanel";
            // 
            // RecognisedFilesFastAreaGeneral
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.mFileLayoutPanel);
            this.Controls.Add(this.mTitle);
            this.Controls.Add(this.mLineBottom);
            this.Controls.Add(this.mLineTop);
            this.Name = "RecognisedFilesFastAreaGeneral";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
