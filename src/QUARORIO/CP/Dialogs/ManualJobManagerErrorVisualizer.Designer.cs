namespace QUARORIO.CP.Dialogs
{
    partial class ManualJobManagerErrorVisualizer
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualJobManagerErrorVisualizer));
            this.pbStatusIcon = new System.Windows.Forms.PictureBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.lblCount = new System.Windows.Forms.Label();
            this.lnkShowAll = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblReadyToPrint = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatusIcon)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbStatusIcon
            // 
            resources.ApplyResources(this.pbStatusIcon, "pbStatusIcon");
            this.pbStatusIcon.Name = "pbStatusIcon";
            this.pbStatusIcon.TabStop = false;
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // lnkShowAll
            // 
            this.lnkShowAll.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.lnkShowAll, "lnkShowAll");
            this.lnkShowAll.Name = "lnkShowAll";
            this.lnkShowAll.TabStop = true;
            this.lnkShowAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkShowAll_LinkClicked);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.lblMessage, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // lblReadyToPrint
            // 
            resources.ApplyResources(this.lblReadyToPrint, "lblReadyToPrint");
            this.lblReadyToPrint.Name = "lblReadyToPrint";
            // 
            // ManualJobManagerErrorVisualizer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblReadyToPrint);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.lnkShowAll);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.pbStatusIcon);
            resources.ApplyResources(this, "$this");
            this.Name = "ManualJobManagerErrorVisualizer";
            ((System.ComponentModel.ISupportInitialize)(this.pbStatusIcon)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbStatusIcon;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.LinkLabel lnkShowAll;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblReadyToPrint;
    }
}
