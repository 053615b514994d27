using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    partial class QuarorioWarningControl 
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioWarningControl));
            this.mToolTipDescription = new System.Windows.Forms.ToolTip(this.components);
            this.mLeftPanel = new System.Windows.Forms.Panel();
            this.mLeftButton = new QuarorioNavigationButtonControl();
            this.mDownButton = new System.Windows.Forms.Button();
            this.mUpButton = new System.Windows.Forms.Button();
            this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mErrorLabel = new System.Windows.Forms.Label();
            this.mDescriptionLabel = new System.Windows.Forms.Label();
            this.mLeftPanel.SuspendLayout();
            this.mTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mToolTipDescription
            // 
            // 
            // mLeftPanel
            // 
            this.mLeftPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)));
            this.mLeftPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mLeftPanel.Controls.Add(this.mLeftButton);
            this.mLeftPanel.Location = new System.Drawing.Point(0, 0);
            this.mLeftPanel.Name = "mLeftPanel";
            this.mLeftPanel.Size = new System.Drawing.Size(90, 50);
            this.mLeftPanel.TabIndex = 2;
            // 
            // mLeftButton
            // 
            this.mLeftButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.mLeftButton.ButtonText = "";
            this.mLeftButton.ButtonType = QUARORIO.Controls.QuarorioControlConstants.ButtonType.Normal;
            this.mLeftButton.Content = null;
            this.mLeftButton.EdgeColorBottom = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(171)))), ((int)(((byte)(191)))));
            this.mLeftButton.EdgeColorTop = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mLeftButton.IsActive = false;
            this.mLeftButton.Location = new System.Drawing.Point(16, 2);
            this.mLeftButton.MultiLineText = false;
            this.mLeftButton.Name = "mLeftButton";
            this.mLeftButton.OpacityColorActiveFirst = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(206)))), ((int)(((byte)(209)))));
            this.mLeftButton.OpacityColorActiveSecond = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mLeftButton.OpacityColorOverFirst = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(206)))), ((int)(((byte)(209)))));
            this.mLeftButton.OpacityColorOverSecond = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(229)))), ((int)(((byte)(240)))));
            this.mLeftButton.OpacityColorUpFirst = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.mLeftButton.OpacityColorUpSecond = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mLeftButton.OpacityWidth = 18D;
            this.mLeftButton.Picture = Properties.Resources.imgDots;
            this.mLeftButton.PictureCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.Center;
            this.mLeftButton.PictureLocation = new System.Drawing.Point(0, 0);
            this.mLeftButton.ShadowOpacColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(144)))), ((int)(((byte)(161)))));
            this.mLeftButton.ShadowUpperRightFill = false;
            this.mLeftButton.ShadowWidth = 6;
            this.mLeftButton.Size = new System.Drawing.Size(71, 45);
            this.mLeftButton.TabIndex = 1;
            this.mLeftButton.TabStop = false;
            this.mLeftButton.TextActiveColor = System.Drawing.Color.Empty;
            this.mLeftButton.TextActiveFont = null;
            this.mLeftButton.TextCentering = QUARORIO.Controls.QuarorioControlConstants.Centering.Center;
            this.mLeftButton.TextColor = System.Drawing.Color.Empty;
            this.mLeftButton.TextFont = null;
            this.mLeftButton.TextLocation = new System.Drawing.Point(0, 0);
            this.mLeftButton.TextOverColor = System.Drawing.Color.Empty;
            this.mLeftButton.TextOverFont = null;
            this.mLeftButton.TextUpColor = System.Drawing.Color.Empty;
            this.mLeftButton.TextUpFont = null;
            this.mLeftButton.Tooltip = null;
            this.mLeftButton.Click += new System.EventHandler(this.LeftButtonClick);
            // 
            // mDownButton
            // 
            this.mDownButton.BackColor = System.Drawing.Color.Transparent;
            this.mDownButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mDownButton.BackgroundImage")));
            this.mDownButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mDownButton.Location = new System.Drawing.Point(DEF_SPIN_BTN_X_LOC, 27);
            this.mDownButton.Name = "mDownButton";
            this.mDownButton.Size = new System.Drawing.Size(26, 15);
            this.mDownButton.TabIndex = 7;
            this.mDownButton.UseVisualStyleBackColor = false;
            this.mDownButton.Click += new System.EventHandler(this.DownButtonClick);
            // 
            // mUpButton
            // 
            this.mUpButton.BackColor = System.Drawing.Color.Transparent;
            this.mUpButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mUpButton.BackgroundImage")));
            this.mUpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mUpButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(159)))), ((int)(((byte)(202)))));
            this.mUpButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(220)))), ((int)(((byte)(222)))));
            this.mUpButton.Location = new System.Drawing.Point(DEF_SPIN_BTN_X_LOC, 6);
            this.mUpButton.Name = "mUpButton";
            this.mUpButton.Size = new System.Drawing.Size(26, 15);
            this.mUpButton.TabIndex = 6;
            this.mUpButton.UseVisualStyleBackColor = false;
            this.mUpButton.Click += new System.EventHandler(this.UpButtonClick);
            // 
            // mTableLayoutPanel
            // 
            this.mTableLayoutPanel.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right))));
            this.mTableLayoutPanel.ColumnCount = 2;
            this.mTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.mTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.mTableLayoutPanel.Controls.Add(this.mErrorLabel, 0, 0);
            this.mTableLayoutPanel.Controls.Add(this.mDescriptionLabel, 3, 0);
            this.mTableLayoutPanel.Location = new System.Drawing.Point(141, 4);
            this.mTableLayoutPanel.Name = "mTableLayoutPanel";
            this.mTableLayoutPanel.RowCount = 1;
            this.mTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 41F));
            this.mTableLayoutPanel.Size = new System.Drawing.Size(174, 41);
            this.mTableLayoutPanel.TabIndex = 8;
            // 
            // mErrorLabel
            // 
            this.mErrorLabel.AutoSize = true;
            this.mErrorLabel.Font = new System.Drawing.Font("Verdana", 11F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Pixel);
            this.mErrorLabel.Location = new System.Drawing.Point(0, 0);
            this.mErrorLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.mErrorLabel.Name = "mErrorLabel";
            this.mErrorLabel.Size = new System.Drawing.Size(0, 13);
            this.mErrorLabel.TabIndex = 0;
            // 
            // mDescriptionLabel
            // 
            this.mDescriptionLabel.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right))));
            this.mDescriptionLabel.Font = new System.Drawing.Font("Verdana", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Pixel);
            this.mDescriptionLabel.Location = new System.Drawing.Point(6, 0);
            this.mDescriptionLabel.Name = "mDescriptionLabel";
            this.mDescriptionLabel.Size = new System.Drawing.Size(165, 41);
            this.mDescriptionLabel.TabIndex = 1;
            this.mDescriptionLabel.Text = "-";
            this.mDescriptionLabel.Click += new System.EventHandler(this.mDescriptionLabel_Click);
            // 
            // QuarorioWarningControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mTableLayoutPanel);
            this.Controls.Add(this.mDownButton);
            this.Controls.Add(this.mUpButton);
            this.Controls.Add(this.mLeftPanel);
            this.Name = "QuarorioWarningControl";
            this.Size = new System.Drawing.Size(318, 50);
            this.mLeftPanel.ResumeLayout(false);
            this.mTableLayoutPanel.ResumeLayout(false);
            this.mTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Designer Variables

        private ToolTip mToolTipDescription;
        private Panel mLeftPanel;
        private QuarorioNavigationButtonControl mLeftButton;
        private Button mDownButton;
        private Button mUpButton;
        private TableLayoutPanel mTableLayoutPanel;
        private Label mErrorLabel;
        private Label mDescriptionLabel;

        #endregion
    }
}
