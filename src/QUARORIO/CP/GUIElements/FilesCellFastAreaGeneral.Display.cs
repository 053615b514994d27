/*
 * Shows a titled list of file names as a stack of one-line labels inside a panel between two
 * border lines. SetFiles first grows or shrinks the panel's set of labels to match the list, then
 * writes each name into the label at the same index. It then restacks the labels from top to
 * bottom, sizes the panel to fit them and moves the bottom line just under it. The labels stay in
 * the panel between calls, so later calls reuse them instead of rebuilding the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;


namespace QUARORIO.CP.GUIElements
{
	public partial class FilesCellFastAreaGeneral : UserControl
	{
        #region Variables

        /// <summary>
        /// Each row takes the label height plus a margin above and below, so one row is 12 + 3 + 3
        /// = 18 pixels. RearrangeControls and the panel height in SetFiles both use this step.
        /// </summary>
        private const int FILENAME_LABEL_HEIGHT = 12;
        private const int FILENAME_LABEL_MARGIN = 3;
        private const string VERDANA_FONT_STR = "Verdana";

        #endregion

        #region Constructor

        public FilesCellFastAreaGeneral()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the palette colour replaces the fixed colour the
            // designer gives the two lines.
            Init();
        }

        #endregion

        #region Properties

        public string Title
        {
            set { mTitle.Text = value; }
        }

        #endregion

        #region Functions

        private void Init()
        {
            mLineBottom.BackColor = ProductPalette.Current.GetColor(ProductColors.BorderLight );
            mLineTop.BackColor = ProductPalette.Current.GetColor(ProductColors.BorderLight );
        }

        /// <summary>
        /// This function checks if new files are added and updates the file list display. 
        /// </summary>
        /// <param name="fileNames"></param>
        public void SetFiles(List<string> fileNames)
        {
            // Layout stays suspended for the whole update, and each branch below resumes it, the
            // null case included.
            mFileLayoutPanel.SuspendLayout();

            #region add or remove the necessary amount of child controls

            if (fileNames != null && fileNames.Count > mFileLayoutPanel.Controls.Count)
            {
                while (fileNames.Count > mFileLayoutPanel.Controls.Count)
                {
                    mFileLayoutPanel.Controls.Add(CreateFileLabel());
                }
            }
            else if (fileNames != null && fileNames.Count < mFileLayoutPanel.Controls.Count)
            {
                while (fileNames.Count < mFileLayoutPanel.Controls.Count)
                {
                    // Extra labels are removed from the front, and every label that remains gets
                    // new text in the loop below.
                    mFileLayoutPanel.Controls.RemoveAt(0);
                }
            }

            #endregion

            #region update the child controls with content

            if (fileNames != null)
            {
                int aCurrentID = 0;
                foreach (var aFileName in fileNames)
                {
                    // The index always exists because the label count now equals the list length.
                    // For three names, labels 0, 1 and 2 get them in list order.
                    SetFileLabel(aFileName, (Label)mFileLayoutPanel.Controls[aCurrentID]);
                    aCurrentID++;
                }

                RearrangeControls();

                // Three files, for example, give a panel height of 3 * 18 = 54 pixels.
                mFileLayoutPanel.Height = mFileLayoutPanel.Controls.Count * (FILENAME_LABEL_HEIGHT + FILENAME_LABEL_MARGIN + FILENAME_LABEL_MARGIN);

                mFileLayoutPanel.ResumeLayout();

                // The bottom line is placed below the panel plus its bottom margin and takes the
                // top line's width, so both borders match.
                mLineBottom.Top = mFileLayoutPanel.Bottom + mFileLayoutPanel.Margin.Bottom;

                mLineBottom.Width = mLineTop.Width;
            }
            else
            {
                // With a null list nothing is added, removed or rewritten, so the labels already
                // shown stay as they were.
                mFileLayoutPanel.ResumeLayout();
            }

            #endregion
        }

        /// <summary>
        /// This function attaches the file info to the pass in label
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileLabel"></param>
        private void SetFileLabel(string fileName, Label fileLabel)
        {
            // The width is set again on every call, so labels follow the panel's current width
            // even if it changed after they were created.
            fileLabel.Width = mFileLayoutPanel.Width;
            fileLabel.Text = fileName;
        }

        /// <summary>
        /// This function creates a new label that can be used to show a file name in the fast area
        /// </summary>
        /// <returns></returns>
        private Label CreateFileLabel()
        {
            Label fileTitelLabel = new Label();
            fileTitelLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) |
            AnchorStyles.Right)));
            fileTitelLabel.BackColor = this.mFileLayoutPanel.BackColor;
            // Each label gets its own Font, sized in pixels rather than points.
            fileTitelLabel.Font = new Font(VERDANA_FONT_STR, 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            fileTitelLabel.ForeColor = Color.Black;
            fileTitelLabel.Margin = new Padding(FILENAME_LABEL_MARGIN);
            fileTitelLabel.Size = new Size(this.mFileLayoutPanel.Width, FILENAME_LABEL_HEIGHT);
            fileTitelLabel.AutoEllipsis = true;

            return fileTitelLabel;
        }

        /// <summary>
        /// This function updates the tops of the child controls, so that they are listed correctly.
        /// </summary>
        private void RearrangeControls()
        {
            // Walks the labels in collection order, the same order SetFiles fills by index, so the
            // first name sits at top 0, the second at 18, and so on.
            int top = 0;
            foreach (Control ctrl in mFileLayoutPanel.Controls)
            {
                ctrl.Top = top;
                top += FILENAME_LABEL_HEIGHT + FILENAME_LABEL_MARGIN + FILENAME_LABEL_MARGIN;
            }
        }

        #endregion
    }
}
