namespace QUARORIO.CP.ExportImportGUI.Workflow.LoadBalancing
{
    partial class WFLoadBalancingItem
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
            this.mLoadBalancingMediaSubItem = new QUARORIO.CP.GUIElements.LoadBalancingMediaSubItem();
            this.mLoadBalancingSubItem = new QUARORIO.CP.GUIElements.LoadBalancingSubItem();
            this.mLoadBalancingCheckSubItem = new QUARORIO.CP.GUIElements.LoadBalancingCheckSubItem();
            this.SuspendLayout();
            // 
            // mLoadBalancingMediaSubItem
            // 
            this.mLoadBalancingMediaSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mLoadBalancingMediaSubItem.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.mLoadBalancingMediaSubItem.Location = new System.Drawing.Point(166, 1);
            this.mLoadBalancingMediaSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mLoadBalancingMediaSubItem.Name = "mLoadBalancingMediaSubItem";
            this.mLoadBalancingMediaSubItem.ShowToolTips = true;
            this.mLoadBalancingMediaSubItem.Size = new System.Drawing.Size(224, 25);
            this.mLoadBalancingMediaSubItem.TabIndex = 2;
            // 
            // mLoadBalancingSubItem
            // 
            this.mLoadBalancingSubItem.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.mLoadBalancingSubItem.Location = new System.Drawing.Point(39, 1);
            this.mLoadBalancingSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mLoadBalancingSubItem.Name = "mLoadBalancingSubItem";
            this.mLoadBalancingSubItem.PrinterName = "PrinterName";
            this.mLoadBalancingSubItem.ShowToolTips = true;
            this.mLoadBalancingSubItem.Size = new System.Drawing.Size(127, 25);
            this.mLoadBalancingSubItem.TabIndex = 1;
            this.mLoadBalancingSubItem.TabStop = false;
            // 
            // mLoadBalancingCheckSubItem
            // 
            this.mLoadBalancingCheckSubItem.Checked = System.Windows.Forms.CheckState.Unchecked;
            this.mLoadBalancingCheckSubItem.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.mLoadBalancingCheckSubItem.Location = new System.Drawing.Point(1, 1);
            this.mLoadBalancingCheckSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mLoadBalancingCheckSubItem.Name = "mLoadBalancingCheckSubItem";
            this.mLoadBalancingCheckSubItem.ShowCheck = true;
            this.mLoadBalancingCheckSubItem.ShowToolTips = true;
            this.mLoadBalancingCheckSubItem.Size = new System.Drawing.Size(38, 25);
            this.mLoadBalancingCheckSubItem.TabIndex = 0;
            this.mLoadBalancingCheckSubItem.TabStop = false;
            // 
            // WFLoadBalancingItem
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mLoadBalancingCheckSubItem);
            this.Controls.Add(this.mLoadBalancingSubItem);
            this.Controls.Add(this.mLoadBalancingMediaSubItem);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "WFLoadBalancingItem";
            this.Size = new System.Drawing.Size(394, 27);
            this.ResumeLayout(false);

        }

        #endregion

        private QUARORIO.CP.GUIElements.LoadBalancingMediaSubItem mLoadBalancingMediaSubItem;
        private QUARORIO.CP.GUIElements.LoadBalancingSubItem mLoadBalancingSubItem;
        private QUARORIO.CP.GUIElements.LoadBalancingCheckSubItem mLoadBalancingCheckSubItem;
    }
}
