namespace QUARORIO.Shared.Measurement.Controls
{
    partial class QUARORIOMeasurePatchInfoControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOMeasurePatchInfoControl));
            this.lblInfo = new System.Windows.Forms.Label();
            this.pbPosition = new System.Windows.Forms.PictureBox();
            this.pbMeasured = new System.Windows.Forms.PictureBox();
            this.lblPosition = new System.Windows.Forms.Label();
            this.lblMeasured = new System.Windows.Forms.Label();
            this.gbColorInfo = new System.Windows.Forms.GroupBox();
            this.gbDetailInfo = new System.Windows.Forms.GroupBox();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.gbSelectedColor = new System.Windows.Forms.GroupBox();
            this.lblMeasuredSelected = new System.Windows.Forms.Label();
            this.lblPositionSelected = new System.Windows.Forms.Label();
            this.pbSelectedMeasured = new System.Windows.Forms.PictureBox();
            this.pbSelectedPosition = new System.Windows.Forms.PictureBox();
            this.gbSelectedDetails = new System.Windows.Forms.GroupBox();
            this.panelInfoSelected = new System.Windows.Forms.Panel();
            this.lblInfoSelected = new System.Windows.Forms.Label();
            this.btnNotMeasured = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.pbPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMeasured)).BeginInit();
            this.gbColorInfo.SuspendLayout();
            this.gbDetailInfo.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.gbSelectedColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedMeasured)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedPosition)).BeginInit();
            this.gbSelectedDetails.SuspendLayout();
            this.panelInfoSelected.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TextChanged += new System.EventHandler(this.lblInfo_TextChanged);
            // 
            // pbPosition
            // 
            this.pbPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pbPosition, "pbPosition");
            this.pbPosition.Name = "pbPosition";
            this.pbPosition.TabStop = false;
            // 
            // pbMeasured
            // 
            this.pbMeasured.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pbMeasured, "pbMeasured");
            this.pbMeasured.Name = "pbMeasured";
            this.pbMeasured.TabStop = false;
            // 
            // lblPosition
            // 
            resources.ApplyResources(this.lblPosition, "lblPosition");
            this.lblPosition.Name = "lblPosition";
            // 
            // lblMeasured
            // 
            resources.ApplyResources(this.lblMeasured, "lblMeasured");
            this.lblMeasured.Name = "lblMeasured";
            // 
            // gbColorInfo
            // 
            resources.ApplyResources(this.gbColorInfo, "gbColorInfo");
            this.gbColorInfo.Controls.Add(this.lblMeasured);
            this.gbColorInfo.Controls.Add(this.lblPosition);
            this.gbColorInfo.Controls.Add(this.pbMeasured);
            this.gbColorInfo.Controls.Add(this.pbPosition);
            this.gbColorInfo.Name = "gbColorInfo";
            this.gbColorInfo.TabStop = false;
            // 
            // gbDetailInfo
            // 
            resources.ApplyResources(this.gbDetailInfo, "gbDetailInfo");
            this.gbDetailInfo.Controls.Add(this.panelInfo);
            this.gbDetailInfo.Name = "gbDetailInfo";
            this.gbDetailInfo.TabStop = false;
            // 
            // panelInfo
            // 
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Controls.Add(this.lblInfo);
            this.panelInfo.Name = "panelInfo";
            // 
            // gbSelectedColor
            // 
            resources.ApplyResources(this.gbSelectedColor, "gbSelectedColor");
            this.gbSelectedColor.Controls.Add(this.lblMeasuredSelected);
            this.gbSelectedColor.Controls.Add(this.lblPositionSelected);
            this.gbSelectedColor.Controls.Add(this.pbSelectedMeasured);
            this.gbSelectedColor.Controls.Add(this.pbSelectedPosition);
            this.gbSelectedColor.Name = "gbSelectedColor";
            this.gbSelectedColor.TabStop = false;
            // 
            // lblMeasuredSelected
            // 
            resources.ApplyResources(this.lblMeasuredSelected, "lblMeasuredSelected");
            this.lblMeasuredSelected.Name = "lblMeasuredSelected";
            // 
            // lblPositionSelected
            // 
            resources.ApplyResources(this.lblPositionSelected, "lblPositionSelected");
            this.lblPositionSelected.Name = "lblPositionSelected";
            // 
            // pbSelectedMeasured
            // 
            this.pbSelectedMeasured.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pbSelectedMeasured, "pbSelectedMeasured");
            this.pbSelectedMeasured.Name = "pbSelectedMeasured";
            this.pbSelectedMeasured.TabStop = false;
            // 
            // pbSelectedPosition
            // 
            this.pbSelectedPosition.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pbSelectedPosition, "pbSelectedPosition");
            this.pbSelectedPosition.Name = "pbSelectedPosition";
            this.pbSelectedPosition.TabStop = false;
            // 
            // gbSelectedDetails
            // 
            resources.ApplyResources(this.gbSelectedDetails, "gbSelectedDetails");
            this.gbSelectedDetails.Controls.Add(this.panelInfoSelected);
            this.gbSelectedDetails.Controls.Add(this.btnNotMeasured);
            this.gbSelectedDetails.Name = "gbSelectedDetails";
            this.gbSelectedDetails.TabStop = false;
            // 
            // panelInfoSelected
            // 
            resources.ApplyResources(this.panelInfoSelected, "panelInfoSelected");
            this.panelInfoSelected.Controls.Add(this.lblInfoSelected);
            this.panelInfoSelected.Name = "panelInfoSelected";
            // 
            // lblInfoSelected
            // 
            resources.ApplyResources(this.lblInfoSelected, "lblInfoSelected");
            this.lblInfoSelected.Name = "lblInfoSelected";
            this.lblInfoSelected.TextChanged += new System.EventHandler(this.lblInfoSelected_TextChanged);
            this.lblInfoSelected.Resize += new System.EventHandler(this.lblInfoSelected_Resize);
            // 
            // btnNotMeasured
            // 
            resources.ApplyResources(this.btnNotMeasured, "btnNotMeasured");
            this.btnNotMeasured.Name = "btnNotMeasured";
            this.btnNotMeasured.UseVisualStyleBackColor = true;
            this.btnNotMeasured.Click += new System.EventHandler(this.btnNotMeasured_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gbColorInfo);
            this.splitContainer1.Panel1.Controls.Add(this.gbDetailInfo);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gbSelectedColor);
            this.splitContainer1.Panel2.Controls.Add(this.gbSelectedDetails);
            // 
            // QUARORIOMeasurePatchInfoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitContainer1);
            this.Name = "QUARORIOMeasurePatchInfoControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pbPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMeasured)).EndInit();
            this.gbColorInfo.ResumeLayout(false);
            this.gbColorInfo.PerformLayout();
            this.gbDetailInfo.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.gbSelectedColor.ResumeLayout(false);
            this.gbSelectedColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedMeasured)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedPosition)).EndInit();
            this.gbSelectedDetails.ResumeLayout(false);
            this.panelInfoSelected.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox pbPosition;
        private System.Windows.Forms.PictureBox pbMeasured;
        private System.Windows.Forms.Label lblPosition;
        private System.Windows.Forms.Label lblMeasured;
        private System.Windows.Forms.GroupBox gbColorInfo;
        private System.Windows.Forms.GroupBox gbDetailInfo;
        private System.Windows.Forms.GroupBox gbSelectedColor;
        private System.Windows.Forms.Label lblMeasuredSelected;
        private System.Windows.Forms.Label lblPositionSelected;
        private System.Windows.Forms.PictureBox pbSelectedMeasured;
        private System.Windows.Forms.PictureBox pbSelectedPosition;
        private System.Windows.Forms.GroupBox gbSelectedDetails;
        private System.Windows.Forms.Button btnNotMeasured;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label lblInfoSelected;
        private System.Windows.Forms.Panel panelInfoSelected;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
