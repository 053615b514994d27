/*
 * Shows a titled list of file processing results, one row per report entry, each row holding a
 * status image and a localized text. SetFiles makes the number of FileStatusLabel rows in the
 * panel match the report's ResultList count and fills each row from the entry at the same
 * position. It then restacks the rows at a fixed step, sizes the panel to fit and moves the bottom
 * border line under it. Rows stay in the panel between calls, and the width, text, image and top
 * are written only when they differ from the current value.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.GUIElements.WorkflowTab.XMLFilesReport;
using QUARORIO.CP.Workflow;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.GUIElements
{
	public partial class UnrecognisedFilesFastAreaGeneral : UserControl
	{
        #region Variables

        /// <summary>
        /// One row takes 12 + 3 + 3 = 18 pixels, the step used both by RearrangeControls and by the
        /// panel height in SetFiles.
        /// </summary>
        private const int FILENAME_LABEL_HEIGHT = 12;
        private const int FILENAME_LABEL_MARGIN = 3;
        private const string VERDANA_FONT_STR = "Verdana";

        #endregion

        #region Properties

        public string Title
        {
            set { mTitle.Text = value; }
        }

        #endregion

        #region Constructor

        public UnrecognisedFilesFastAreaGeneral()
		{
            InitializeComponent();

			// The palette colours replace the fixed line colour set in InitializeComponent, so
			// these lines must run after it.
			mLineTop.BackColor = ProductPalette.Current.GetColor( ProductColors.BorderLight );
			mLineBottom.BackColor = ProductPalette.Current.GetColor( ProductColors.BorderLight );
		}

        #endregion

        #region Functions

        /// <summary>
        /// This function checks if new files are added and updates the file list display. 
        /// Files are added if they have a current status.
        /// </summary>
        /// <param name="theFileProcessingStatusReport"></param>
        public void SetFiles( FileProcessingStatusReport theFileProcessingStatusReport)
        {
            // Layout stays suspended until one of the two ResumeLayout calls below, one in each
            // branch.
            mFileLayoutPanel.SuspendLayout();

            #region add or remove the necessary amount of child controls

            // Only the Count of ResultList and the Value of each of its elements are used here.
            if (theFileProcessingStatusReport != null && theFileProcessingStatusReport.ResultList.Count > mFileLayoutPanel.Controls.Count)
            {
                while (theFileProcessingStatusReport.ResultList.Count > mFileLayoutPanel.Controls.Count)
                {
                    mFileLayoutPanel.Controls.Add(CreateFileLabel());
                }
            }
            else if (theFileProcessingStatusReport != null && theFileProcessingStatusReport.ResultList.Count < mFileLayoutPanel.Controls.Count)
            {
                while (theFileProcessingStatusReport.ResultList.Count < mFileLayoutPanel.Controls.Count)
                {
                    // Extra rows are removed from the front, and every row that remains is
                    // rewritten in the loop below.
                    mFileLayoutPanel.Controls.RemoveAt(0);
                }
            }

            #endregion

            #region update the child controls with content

            if (theFileProcessingStatusReport != null)
            {
                int aCurrentID = 0;
                foreach (var aReportEntry in theFileProcessingStatusReport.ResultList)
                {
                    // The cast holds because every row in the panel comes from CreateFileLabel.
                    // Entries map to rows by their position in ResultList's enumeration order.
                    SetFileLabel(aReportEntry.Value, (FileStatusLabel)mFileLayoutPanel.Controls[aCurrentID]);
                    aCurrentID++;
                }

                RearrangeControls();

                // Five entries, for example, give a panel height of 5 * 18 = 90 pixels.
                mFileLayoutPanel.Height = mFileLayoutPanel.Controls.Count * (FILENAME_LABEL_HEIGHT + FILENAME_LABEL_MARGIN + FILENAME_LABEL_MARGIN);

                mFileLayoutPanel.ResumeLayout();

                // The bottom line sits under the panel plus its bottom margin and takes the top
                // line's width.
                mLineBottom.Top = mFileLayoutPanel.Bottom + mFileLayoutPanel.Margin.Bottom;

                mLineBottom.Width = mLineTop.Width;
            }
            else
            {
                // With a null report the rows already shown stay as they were.
                mFileLayoutPanel.ResumeLayout();
            }

            #endregion
        }

        /// <summary>
        /// This function attaches the file info to the pass in label
        /// </summary>
        /// <param name="aFileReportEntry"></param>
        /// <param name="fileLabel"></param>
        private void SetFileLabel(FileReportEntry aFileReportEntry, FileStatusLabel fileLabel)
        {
            if (fileLabel.Width != mFileLayoutPanel.Width)
            {
                fileLabel.Width = mFileLayoutPanel.Width;
            }

            if (fileLabel.FileNameLabel.Text != aFileReportEntry.LocalizedListEntry)
            {
                fileLabel.FileNameLabel.Text = aFileReportEntry.LocalizedListEntry;
            }

            // GetImage is called up to twice. Image has no equality operator of its own, so this
            // compares references, and a different image object for the same status is still
            // assigned.
            if (fileLabel.ImageLabel.Image != FileReportEntry.GetImage(aFileReportEntry.Status))
            {
                fileLabel.ImageLabel.Image = FileReportEntry.GetImage(aFileReportEntry.Status);
            }
        }

        /// <summary>
        /// This function creates a new label that can be used to show the FileReport entry in the fast area
        /// </summary>
        /// <returns></returns>
        private FileStatusLabel CreateFileLabel()
        {
            FileStatusLabel aFileStatusLabel = new FileStatusLabel();
            aFileStatusLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            // The row and both of its inner labels take the panel's background colour.
            aFileStatusLabel.BackColor = this.mFileLayoutPanel.BackColor;
            aFileStatusLabel.ImageLabel.BackColor = mFileLayoutPanel.BackColor;
            aFileStatusLabel.FileNameLabel.BackColor = mFileLayoutPanel.BackColor;
            aFileStatusLabel.FileNameLabel.Font = new Font(VERDANA_FONT_STR, 10F, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
            aFileStatusLabel.FileNameLabel.ForeColor = Color.Black;
            aFileStatusLabel.Margin = new Padding(FILENAME_LABEL_MARGIN);
            // Rows start with the panel's current width, and SetFileLabel adjusts it again on
            // later calls.
            aFileStatusLabel.Size = new Size(mFileLayoutPanel.Width, FILENAME_LABEL_HEIGHT);

            return aFileStatusLabel;
        }

        /// <summary>
        /// This function updates the tops of the child controls, so that they are listed correctly.
        /// </summary>
        private void RearrangeControls()
        {
            // Assigns tops in collection order, so row n lands at n * 18, and a top that is
            // already right is left alone.
            int top = 0;
            foreach (Control ctrl in mFileLayoutPanel.Controls)
            {
                if (ctrl.Top != top)
                {
                    ctrl.Top = top;
                }
                top += FILENAME_LABEL_HEIGHT + FILENAME_LABEL_MARGIN + FILENAME_LABEL_MARGIN;
            }
        }

        #endregion
    }
}
