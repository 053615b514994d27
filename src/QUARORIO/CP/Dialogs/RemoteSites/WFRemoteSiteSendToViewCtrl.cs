/*
 * Shows one remote site's details in read-only form: its name, color management mode, transfer
 * method and target location. The constructor builds the controls, and Init then stores the site
 * and fills the labels from it. Passing null disables the name box and hides every label in the
 * info panel instead. HighlightSelectRemoteSite only recolors the name box.
 */
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Properties;

using CPV3RemoteSiteTypes = QUARORIO.CPTypes.Interfaces.RemoteProofing;


namespace QUARORIO.CP.Dialogs.RemoteSites
{
    public class WFRemoteSiteSendToViewCtrl : UserControl
    {
        /// <summary>
        /// Set only by Init and may be null.
        /// </summary>
        private CPV3RemoteSiteTypes.IGMGRemoteSite _remoteSite;
        private System.ComponentModel.IContainer components;
        private Panel infoPanel;
        private Label lblTargetLocation;
        private Label lblTarget;
        private Label lblTransferMethod;
        private Label lblTransfer;
        private Label lblColorManagement;
        private Label lblColor;
        private Label lblTargetRemoteSite;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblHeading;
        private TextBox _textBoxRemoteSiteName;

        public WFRemoteSiteSendToViewCtrl()
        {
            InitializeComponent();
        }

        public void HighlightSelectRemoteSite(System.Drawing.Color color)
        {
            // Replaces the designer's white background until this is called again.
            _textBoxRemoteSiteName.BackColor = color;
        }

        /// <summary>
        /// Setting initial remote site values
        /// </summary>
        /// <param name="remoteSite">Remote site data</param>
        public void Init(CPV3RemoteSiteTypes.IGMGRemoteSite remoteSite)
        {
            // Stored before InitRemoteSitesData, which reads only this field.
            _remoteSite = remoteSite;
            InitRemoteSitesData();
        }

        /// <summary>
        /// Set values for selected remote site
        /// </summary>
        private void InitRemoteSitesData()
        {
            if (_remoteSite != null)
            {
                _textBoxRemoteSiteName.Text = _remoteSite.Name;
                // Any value other than EmbedColorProfiles shows the link-to-profiles text.
                lblColorManagement.Text = _remoteSite.ColorManagement == ColorManagementType.EmbedColorProfiles
                    ? Resources.RemoteSite_EmbedColorProfiles
                    : Resources.RemoteSite_LinkToColorProfiles;

                // Every transfer type other than Ftp falls through to the network location branch.
                if (_remoteSite.AutomaticTransferType == AutomaticTransferType.Ftp)
                {
                    lblTransferMethod.Text = Resources.RemoteSite_Ftp;
                    lblTargetLocation.Text = _remoteSite.FtpServerUrl;
                }
                else
                {
                    lblTransferMethod.Text = Resources.RemoteSite_NetworkLocation;
                    lblTargetLocation.Text = _remoteSite.NetworkLocation;
                }
            }
            else
            {
                // This branch leaves earlier label texts in place. Nothing in this class
                // re-enables the box or shows the labels again after a later Init.
                _textBoxRemoteSiteName.Enabled = false;
                ShowHideInfoPanelValues(false);
            }
        }

        /// <summary>
        /// Show or hide the values of the remote site info panel
        /// </summary>
        private void ShowHideInfoPanelValues(bool visible)
        {
            // The chained assignment gives all six labels, captions and values alike, the same
            // visibility.
            lblColor.Visible =
                lblTarget.Visible =
                    lblTransfer.Visible =
                        lblColorManagement.Visible =
                            lblTargetLocation.Visible = lblTransferMethod.Visible = visible;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table puts the caption in row 0, the name box in row 1, the heading in row 2 and the
        /// info panel in row 3. Texts and sizes come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFRemoteSiteSendToViewCtrl));
            this.infoPanel = new Panel();
            this.lblTargetLocation = new Label();
            this.lblTarget = new Label();
            this.lblTransferMethod = new Label();
            this.lblTransfer = new Label();
            this.lblColorManagement = new Label();
            this.lblColor = new Label();
            this.lblTargetRemoteSite = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblHeading = new Label();
            this._textBoxRemoteSiteName = new TextBox();
            this.infoPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.infoPanel.Controls.Add(this.lblTargetLocation);
            this.infoPanel.Controls.Add(this.lblTarget);
            this.infoPanel.Controls.Add(this.lblTransferMethod);
            this.infoPanel.Controls.Add(this.lblTransfer);
            this.infoPanel.Controls.Add(this.lblColorManagement);
            this.infoPanel.Controls.Add(this.lblColor);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            this.infoPanel.Name = "infoPanel";
            // 
            // lblTargetLocation
            // 
            resources.ApplyResources(this.lblTargetLocation, "lblTargetLocation");
            this.lblTargetLocation.Name = "lblTargetLocation";
            // 
            // lblTarget
            // 
            resources.ApplyResources(this.lblTarget, "lblTarget");
            this.lblTarget.Name = "lblTarget";
            // 
            // lblTransferMethod
            // 
            resources.ApplyResources(this.lblTransferMethod, "lblTransferMethod");
            this.lblTransferMethod.Name = "lblTransferMethod";
            // 
            // lblTransfer
            // 
            resources.ApplyResources(this.lblTransfer, "lblTransfer");
            this.lblTransfer.Name = "lblTransfer";
            // 
            // lblColorManagement
            // 
            resources.ApplyResources(this.lblColorManagement, "lblColorManagement");
            this.lblColorManagement.Name = "lblColorManagement";
            // 
            // lblColor
            // 
            resources.ApplyResources(this.lblColor, "lblColor");
            this.lblColor.Name = "lblColor";
            // 
            // lblTargetRemoteSite
            // 
            resources.ApplyResources(this.lblTargetRemoteSite, "lblTargetRemoteSite");
            this.lblTargetRemoteSite.ForeColor = System.Drawing.Color.FromArgb(0, 70, 186);
            this.lblTargetRemoteSite.Name = "lblTargetRemoteSite";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblTargetRemoteSite, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.infoPanel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblHeading, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._textBoxRemoteSiteName, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblHeading
            // 
            resources.ApplyResources(this.lblHeading, "lblHeading");
            this.lblHeading.Name = "lblHeading";
            // 
            // _textBoxRemoteSiteName
            // 
            this._textBoxRemoteSiteName.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._textBoxRemoteSiteName, "_textBoxRemoteSiteName");
            this._textBoxRemoteSiteName.Name = "_textBoxRemoteSiteName";
            this._textBoxRemoteSiteName.ReadOnly = true;
            // 
            // WFRemoteSiteSendToViewCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(338, 193);
            this.Name = "WFRemoteSiteSendToViewCtrl";
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
