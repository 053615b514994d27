/*
 * Shows one hot folder in a scrollable panel: its name, a status icon and text, its connection (a
 * folder path link and an optional spooler) and its connected workflows, with the last three
 * sections in collapsible group boxes. Each property setter copies its value into a control and
 * usually also into that control's tooltip. SetConnection and the WorkflowNames setter open their
 * group box for a moment, measure their contents into FullHeight, and then restore its open state.
 * UpdateGroupSizes stacks the connection group, the workflow group and the bottom line under the
 * status group; it runs after SetConnection and whenever a group is collapsed or expanded.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.GUIElements
{
    public partial class HotfolderFastAreaGeneral : UserControl
    {
        #region Constructors

        /// <summary>
        /// Init and SetLocalisedStrings overwrite colours and titles on controls that
        /// InitializeComponent creates, so they must run after it.
        /// </summary>
        public HotfolderFastAreaGeneral()
        {
            InitializeComponent();
            Init();
            SetLocalisedStrings();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Each workflow row takes 12 pixels of label height plus 3 pixels of margin above and
        /// below, 18 in all, which is the per-row height used by the WorkflowNames setter.
        /// </summary>
        const int FILENAME_LABEL_HEIGHT = 12;
        const int FILENAME_LABEL_MARGIN = 3;

        const string FONT_NAME = "Verdana";

        const string ERROR2_STR = "Error2";
        const string WARNING2_STR = "Warning2";
        const string ON_HOLD_STR = "OnHold";
        const string PROCESSING_STR = "FastDialog.Processing";
        const string NO_WORKFLOW_CONNECTED_STR = "NoWorkflowConnected";

        /// <summary>
        /// One font instance is shared by every workflow label that CreateWorkflowLabel builds.
        /// </summary>
        private Font mWorkflowLabelFont = new Font(FONT_NAME, 10, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// Holds the last list that was applied, so a repeat of the same names in the same order
        /// skips the rebuild.
        /// </summary>
        private IList<string> _workflowNames = new List<string>();

        #endregion

        #region Properties

        /// <summary>
        /// The tooltip repeats the name so the full text can still be read when the fixed-width
        /// label cuts it off.
        /// </summary>
        public string HotfolderName
        {
            set
            {
                this.mHotFolderNameLabel.Text = value;
                mTooltip.SetToolTip(this.mHotFolderNameLabel, mHotFolderNameLabel.Text);
            }
        }

        public Image HotFolderStatusPicture
        {
            set
            {
                this.mHotFolderStatusPictureBox.Image = value;
            }
        }

        /// <summary>
        /// The same text goes on the status label and on the tooltips of both the label and the
        /// status icon.
        /// </summary>
        public string Status
        {
            set
            {
                this.mStatusLabel.Text = value;
                mTooltip.SetToolTip(mHotFolderStatusPictureBox, mStatusLabel.Text);
                mTooltip.SetToolTip(mStatusLabel, mStatusLabel.Text);
            }
        }

        public bool OpenConnectedWorkflow
        {
            get { return mConnectedWorkflowGroupBox.Open; }
            set { mConnectedWorkflowGroupBox.Open = value; }
        }

        public IList<string> WorkflowNames
        {
            set
            {
                //If the same Worfklows, do not change anything
                if (value != null && _workflowNames != null && value.Count == _workflowNames.Count)
                {
                    bool same = true;
                    for (int i = 0; i < _workflowNames.Count; i++)
                    {
                        // The new name at position i must sit at index i in the old list; for
                        // example, old [A,B] and new [B,A] fail at i=0 because IndexOf(B) is 1.
                        // With a repeated name, IndexOf returns the first match, so that list is
                        // always rebuilt.
                        if (_workflowNames.IndexOf(value[i]) != i)
                        {
                            same = false;
                            break;
                        }
                    }

                    if (same)
                        return;
                }
                //-----------------------------------------

                IList<string> WorkflowNames = value;
                //Make sure the group is open in order to be able to calculate the sizes correctly
                bool open = mConnectedWorkflowGroupBox.Open;
                mConnectedWorkflowGroupBox.Open = true;

                this.mWorkflowLayoutPanel.SuspendLayout();

                // The controls are copied to an array first because disposing a control takes it
                // out of its parent's collection, which would change the collection while it is
                // being iterated.
                Control[] oldControls = new Control[mWorkflowLayoutPanel.Controls.Count];
                mWorkflowLayoutPanel.Controls.CopyTo(oldControls, 0);
                foreach (Control ctrl in oldControls)
                    ctrl.Dispose();

                this.mWorkflowLayoutPanel.Controls.Clear();

                // A null list leaves the panel empty, so its height becomes 0. An empty list shows
                // a single resource placeholder label instead.
                if (WorkflowNames != null)
                {
                    Label workflowLabel = null;
                    if (WorkflowNames.Count > 0)
                    {
                        for (int i = 0; i < WorkflowNames.Count; i++)
                        {
                            workflowLabel = CreateWorkflowLabel(WorkflowNames[i]);
                            mTooltip.SetToolTip(workflowLabel, workflowLabel.Text);
                            this.mWorkflowLayoutPanel.Controls.Add(workflowLabel);
                        }
                    }
                    else
                    {
                        workflowLabel = CreateWorkflowLabel(Resources.NoWorkflowConnected);
                        mTooltip.SetToolTip(workflowLabel, workflowLabel.Text);
                        this.mWorkflowLayoutPanel.Controls.Add(workflowLabel);
                    }
                }

                //set the Height of the Panel before setting the ConnectedWorkFlowGroupBox height
                this.mWorkflowLayoutPanel.Height = this.mWorkflowLayoutPanel.Controls.Count * 18;

                //set the group height
                mConnectedWorkflowGroupBox.FullHeight = mWorkflowLayoutPanel.Top + mWorkflowLayoutPanel.Height + mWorkflowLayoutPanel.Margin.Bottom;

                //Restore the group open state
                mConnectedWorkflowGroupBox.Open = open;

                // With the designer values, three workflows make the panel 3 × 18 = 54 high, and
                // FullHeight becomes top 29 + 54 + bottom margin 7 = 90.
                if (mWorkflowLayoutPanel != null)
                    mWorkflowLayoutPanel.ResumeLayout();

                // This keeps the caller's list reference itself, so the next comparison sees any
                // later changes the caller makes to that list.
                _workflowNames = value;
                this.ResumeLayout(true);
                mConnectedWorkflowGroupBox.SizeChanged += ConnectedWorkflowGroupBoxSizeChanged;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The path always appears in the link label, and the spooler row appears only when
        /// isSpooler is true. With the designer values, FullHeight is 75 + 32 + 3 = 110 with a
        /// spooler and 29 + 32 + 3 = 64 without one. UpdateGroupSizes then moves the groups below
        /// to fit.
        /// </summary>
        public void SetConnection(bool isSpooler, string spoolerName, string hotfolderPath)
        {
            //Force open to be able to calculate the sizes correctly
            bool groupOpen = mConnectionGroupBox.Open;
            mConnectionGroupBox.Open = true;

            mHotFolderPathLabel.Text = hotfolderPath;
            linkLabel1.Text = mHotFolderPathLabel.Text;

            mTooltip.SetToolTip(mHotFolderPathLabel, mHotFolderPathLabel.Text);
            mTooltip.SetToolTip(linkLabel1, mHotFolderPathLabel.Text);
            mTooltip.SetToolTip(mHotFolderPathPictureBox, mHotFolderPathLabel.Text);

            if (isSpooler)
            {
                mSpoolerLabel.Text = spoolerName;
                this.mSpoolerLabel.Visible = true;
                this.mSpoolerPictureBox.Visible = true;

                //Need this for an accurate calculation
                mConnectionGroupBox.FullHeight = this.mSpoolerLabel.Top + this.mSpoolerLabel.Height + this.mSpoolerLabel.Margin.Bottom;
                mTooltip.SetToolTip(mSpoolerPictureBox, mSpoolerLabel.Text);
                mTooltip.SetToolTip(mSpoolerLabel, mSpoolerLabel.Text);
            }
            else
            {
                this.mSpoolerLabel.Visible = false;
                this.mSpoolerPictureBox.Visible = false;
                //Need this for an accurate calculation
                mConnectionGroupBox.FullHeight = mHotFolderPathLabel.Top + mHotFolderPathLabel.Height + mHotFolderPathLabel.Margin.Bottom;
            }

            mConnectionGroupBox.Open = groupOpen;
            UpdateGroupSizes();
        }

        /// <summary>
        /// Every separator line and group-box line takes the same ItemLine colour from the current
        /// product palette, replacing the colour set in the designer.
        /// </summary>
        private void Init()
        {
            this.mTopLinePanel.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ItemLine);
            this.mStatusGroupBox.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ItemLine);
            this.mConnectedWorkflowGroupBox.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ItemLine);
            this.mBottomLinePanel.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ItemLine);
            mConnectionGroupBox.LineColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ItemLine);
        }

        private void SetLocalisedStrings()
        {
            this.mStatusGroupBox.Title = Resources.GUIElements_HotfolderDetails_Status;
            this.mConnectionGroupBox.Title = Resources.GUIElements_HotfolderDetails_Connection;
            this.mConnectedWorkflowGroupBox.Title = Resources.GUIElements_HotfolderDetails_ConnectedWorkflows;
        }

        /// <summary>
        /// Each group is placed at the previous group's bottom plus its bottom margin. With the
        /// designer values, the status group gives 151 + 60 + 10 = 221 for the connection group's
        /// top, and a 120-high connection group puts the workflow group at 221 + 120 + 10 = 351.
        /// </summary>
        private void UpdateGroupSizes()
        {
            //Top the bottom of the status group panel
            int top = this.mStatusGroupBox.Top + mStatusGroupBox.Height + mStatusGroupBox.Margin.Bottom;

            this.mConnectionGroupBox.Top = top;
            //bottom of connection group
            top += this.mConnectionGroupBox.Height + mConnectionGroupBox.Margin.Bottom;
            //top of connected workflow group
            this.mConnectedWorkflowGroupBox.Top = top;

            //bottom of the workflow group 
            top += this.mConnectedWorkflowGroupBox.Height + mConnectedWorkflowGroupBox.Margin.Bottom;

            this.mBottomLinePanel.Top = top;
            top += mBottomLinePanel.Height + mBottomLinePanel.Margin.Bottom;
        }

        /// <summary>
        /// The label's width is the panel's width at creation time, so
        /// ConnectedWorkflowGroupBoxSizeChanged has to widen the labels again when the group
        /// resizes.
        /// </summary>
        private Label CreateWorkflowLabel(string iWorkflowName)
        {
            Label label = new Label();
            label.AutoSize = false;
            label.Dock = DockStyle.Top;
            label.BackColor = this.mWorkflowLayoutPanel.BackColor;
            label.Font = mWorkflowLabelFont;
            label.ForeColor = Color.Black;
            label.Margin = new Padding(FILENAME_LABEL_MARGIN);
            label.Size = new Size(this.mWorkflowLayoutPanel.Width, FILENAME_LABEL_HEIGHT);
            label.Text = iWorkflowName;
            label.UseCompatibleTextRendering = true;
            return label;
        }

        /// <summary>
        /// The workflow resize handler is detached while the groups are restacked and attached
        /// again afterwards. Layout is suspended so all the moves are applied in one pass when
        /// ResumeLayout(true) runs.
        /// </summary>
        private void CollapseExpandGroupBoxChanged(object sender, System.EventArgs e)
        {
            this.mConnectedWorkflowGroupBox.SizeChanged -= ConnectedWorkflowGroupBoxSizeChanged;

            this.SuspendLayout();
            this.UpdateGroupSizes();
            this.ResumeLayout(true);

            mConnectedWorkflowGroupBox.SizeChanged += ConnectedWorkflowGroupBoxSizeChanged;
        }

        /// <summary>
        /// Every Label in the workflow panel is set to the panel's current width and the fixed row
        /// height; other control types are left alone.
        /// </summary>
        private void ConnectedWorkflowGroupBoxSizeChanged(object sender, System.EventArgs e)
        {
            Label workflowLabel = null;
            foreach (Control ctrl in mWorkflowLayoutPanel.Controls)
            {
                workflowLabel = ctrl as Label;
                if (workflowLabel != null)
                    workflowLabel.Size = new Size(this.mWorkflowLayoutPanel.Width, FILENAME_LABEL_HEIGHT);
            }
        }

        /// <summary>
        /// Opens the folder in Explorer. Any quotes are stripped and the path is wrapped in one
        /// pair, so a path with spaces such as C:\Hot Folder is passed as a single argument. Any
        /// exception from starting the process is swallowed, so a failed launch does not leave the
        /// click handler.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.mHotFolderPathLabel.PathStr))
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + this.mHotFolderPathLabel.PathStr.Replace("\"", string.Empty) + "\"");
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Returning the current display location means that giving focus to a child control does
        /// not scroll the panel to that control.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            return this.DisplayRectangle.Location;
        }

        #endregion
    }
}
