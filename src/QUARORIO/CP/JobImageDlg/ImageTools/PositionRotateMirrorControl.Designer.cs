namespace QUARORIO.CP.JobImageDlg.ImageTools
{
    partial class PositionRotateMirrorControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PositionRotateMirrorControl));
            this._positionPanel = new System.Windows.Forms.Panel();
            this._labelX = new System.Windows.Forms.Label();
            this._positionY = new QUARORIO.Controls.StringEdit();
            this._positionX = new QUARORIO.Controls.StringEdit();
            this._labelY = new System.Windows.Forms.Label();
            this._labelHeader = new System.Windows.Forms.Label();
            this._rotatePanel = new System.Windows.Forms.Panel();
            this._moveRightButton = new System.Windows.Forms.Button();
            this._moveLeftButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._rotateRightButton = new System.Windows.Forms.Button();
            this._rotateLeftButton = new System.Windows.Forms.Button();
            this._rotLabel = new System.Windows.Forms.Label();
            this._mirrorPanel = new System.Windows.Forms.Panel();
            this._mirrorButtonHorizontal = new System.Windows.Forms.Button();
            this._mirrorButtonVertical = new System.Windows.Forms.Button();
            this._mirrLabel = new System.Windows.Forms.Label();
            this.mQuarorioTooltip = new System.Windows.Forms.ToolTip(this.components);
            this._positionPanel.SuspendLayout();
            this._rotatePanel.SuspendLayout();
            this._mirrorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _positionPanel
            // 
            this._positionPanel.Controls.Add(this._labelX);
            this._positionPanel.Controls.Add(this._positionY);
            this._positionPanel.Controls.Add(this._positionX);
            this._positionPanel.Controls.Add(this._labelY);
            this._positionPanel.Controls.Add(this._labelHeader);
            resources.ApplyResources(this._positionPanel, "_positionPanel");
            this._positionPanel.Name = "_positionPanel";
            // 
            // _labelX
            // 
            resources.ApplyResources(this._labelX, "_labelX");
            this._labelX.Name = "_labelX";
            // 
            // _positionY
            // 
            this._positionY.BackColor = System.Drawing.Color.White;
            this._positionY.DisplayString = "mm";
            this._positionY.ForeColor = System.Drawing.Color.Black;
            this._positionY.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._positionY, "_positionY");
            this._positionY.Name = "_positionY";
            this._positionY.ReadOnly = false;
            this._positionY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._positionY.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._positionY_ValueChanged);
            // 
            // _positionX
            // 
            this._positionX.BackColor = System.Drawing.Color.White;
            this._positionX.DisplayString = "mm";
            this._positionX.ForeColor = System.Drawing.Color.Black;
            this._positionX.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._positionX, "_positionX");
            this._positionX.Name = "_positionX";
            this._positionX.ReadOnly = false;
            this._positionX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._positionX.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._positionX_ValueChanged);
            // 
            // _labelY
            // 
            resources.ApplyResources(this._labelY, "_labelY");
            this._labelY.Name = "_labelY";
            // 
            // _labelHeader
            // 
            this._labelHeader.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            resources.ApplyResources(this._labelHeader, "_labelHeader");
            this._labelHeader.Name = "_labelHeader";
            // 
            // _rotatePanel
            // 
            this._rotatePanel.Controls.Add(this._moveRightButton);
            this._rotatePanel.Controls.Add(this._moveLeftButton);
            this._rotatePanel.Controls.Add(this.label1);
            this._rotatePanel.Controls.Add(this._rotateRightButton);
            this._rotatePanel.Controls.Add(this._rotateLeftButton);
            this._rotatePanel.Controls.Add(this._rotLabel);
            resources.ApplyResources(this._rotatePanel, "_rotatePanel");
            this._rotatePanel.Name = "_rotatePanel";
            // 
            // _moveRightButton
            // 
            this._moveRightButton.BackColor = System.Drawing.Color.Transparent;
            this._moveRightButton.Image = global::QUARORIO.CP.Properties.Resources.Move_Right;
            resources.ApplyResources(this._moveRightButton, "_moveRightButton");
            this._moveRightButton.Name = "_moveRightButton";
            this.mQuarorioTooltip.SetToolTip(this._moveRightButton, resources.GetString("_moveRightButton.ToolTip"));
            this._moveRightButton.UseVisualStyleBackColor = false;
            this._moveRightButton.Click += new System.EventHandler(this._moveRightButton_Click);
            // 
            // _moveLeftButton
            // 
            this._moveLeftButton.BackColor = System.Drawing.Color.Transparent;
            this._moveLeftButton.Image = global::QUARORIO.CP.Properties.Resources.Move_Left;
            resources.ApplyResources(this._moveLeftButton, "_moveLeftButton");
            this._moveLeftButton.Name = "_moveLeftButton";
            this.mQuarorioTooltip.SetToolTip(this._moveLeftButton, resources.GetString("_moveLeftButton.ToolTip"));
            this._moveLeftButton.UseVisualStyleBackColor = false;
            this._moveLeftButton.Click += new System.EventHandler(this._moveLeftButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.AutoEllipsis = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label1.Name = "label1";
            // 
            // _rotateRightButton
            // 
            this._rotateRightButton.Image = global::QUARORIO.CP.Properties.Resources._0296_Drehen_rechts;
            resources.ApplyResources(this._rotateRightButton, "_rotateRightButton");
            this._rotateRightButton.Name = "_rotateRightButton";
            this.mQuarorioTooltip.SetToolTip(this._rotateRightButton, resources.GetString("_rotateRightButton.ToolTip"));
            this._rotateRightButton.UseVisualStyleBackColor = true;
            this._rotateRightButton.Click += new System.EventHandler(this._rotateRightButton_Click);
            // 
            // _rotateLeftButton
            // 
            this._rotateLeftButton.Image = global::QUARORIO.CP.Properties.Resources._0296_Drehen_links;
            resources.ApplyResources(this._rotateLeftButton, "_rotateLeftButton");
            this._rotateLeftButton.Name = "_rotateLeftButton";
            this.mQuarorioTooltip.SetToolTip(this._rotateLeftButton, resources.GetString("_rotateLeftButton.ToolTip"));
            this._rotateLeftButton.UseVisualStyleBackColor = true;
            this._rotateLeftButton.Click += new System.EventHandler(this._rotateLeftButton_Click);
            // 
            // _rotLabel
            // 
            resources.ApplyResources(this._rotLabel, "_rotLabel");
            this._rotLabel.AutoEllipsis = true;
            this._rotLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._rotLabel.Name = "_rotLabel";
            // 
            // _mirrorPanel
            // 
            this._mirrorPanel.Controls.Add(this._mirrorButtonHorizontal);
            this._mirrorPanel.Controls.Add(this._mirrorButtonVertical);
            this._mirrorPanel.Controls.Add(this._mirrLabel);
            resources.ApplyResources(this._mirrorPanel, "_mirrorPanel");
            this._mirrorPanel.Name = "_mirrorPanel";
            // 
            // _mirrorButtonHorizontal
            // 
            this._mirrorButtonHorizontal.Image = global::QUARORIO.CP.Properties.Resources._0296_Spiegeln_Horizontal;
            resources.ApplyResources(this._mirrorButtonHorizontal, "_mirrorButtonHorizontal");
            this._mirrorButtonHorizontal.Name = "_mirrorButtonHorizontal";
            this.mQuarorioTooltip.SetToolTip(this._mirrorButtonHorizontal, resources.GetString("_mirrorButtonHorizontal.ToolTip"));
            this._mirrorButtonHorizontal.UseVisualStyleBackColor = true;
            this._mirrorButtonHorizontal.Click += new System.EventHandler(this._mirrorButtonHorizontal_Click);
            // 
            // _mirrorButtonVertical
            // 
            this._mirrorButtonVertical.Image = global::QUARORIO.CP.Properties.Resources._0296_Spiegeln_Vertikal;
            resources.ApplyResources(this._mirrorButtonVertical, "_mirrorButtonVertical");
            this._mirrorButtonVertical.Name = "_mirrorButtonVertical";
            this.mQuarorioTooltip.SetToolTip(this._mirrorButtonVertical, resources.GetString("_mirrorButtonVertical.ToolTip"));
            this._mirrorButtonVertical.UseVisualStyleBackColor = true;
            this._mirrorButtonVertical.Click += new System.EventHandler(this._mirrorButtonVertical_Click);
            // 
            // _mirrLabel
            // 
            resources.ApplyResources(this._mirrLabel, "_mirrLabel");
            this._mirrLabel.AutoEllipsis = true;
            this._mirrLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._mirrLabel.Name = "_mirrLabel";
            // 
            // mQuarorioTooltip
            // 
            this.mQuarorioTooltip.AutoPopDelay = 0;
            this.mQuarorioTooltip.InitialDelay = 500;
            this.mQuarorioTooltip.ReshowDelay = 0;
            this.mQuarorioTooltip.ShowAlways = true;
            // 
            // PositionRotateMirrorControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._mirrorPanel);
            this.Controls.Add(this._rotatePanel);
            this.Controls.Add(this._positionPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "PositionRotateMirrorControl";
            this._positionPanel.ResumeLayout(false);
            this._rotatePanel.ResumeLayout(false);
            this._mirrorPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel _positionPanel;
        private System.Windows.Forms.Label _labelHeader;
        private QUARORIO.Controls.StringEdit _positionY;
        private QUARORIO.Controls.StringEdit _positionX;
        private System.Windows.Forms.Label _labelY;
        private System.Windows.Forms.Panel _rotatePanel;
        private System.Windows.Forms.Label _rotLabel;
        private System.Windows.Forms.Panel _mirrorPanel;
        private System.Windows.Forms.Label _mirrLabel;
        private System.Windows.Forms.Button _rotateLeftButton;
        private System.Windows.Forms.Button _mirrorButtonHorizontal;
        private System.Windows.Forms.Button _mirrorButtonVertical;
        private System.Windows.Forms.Button _rotateRightButton;
        private System.Windows.Forms.Label _labelX;
        private System.Windows.Forms.ToolTip mQuarorioTooltip;
        private System.Windows.Forms.Button _moveRightButton;
        private System.Windows.Forms.Button _moveLeftButton;
        private System.Windows.Forms.Label label1;
    }
}
