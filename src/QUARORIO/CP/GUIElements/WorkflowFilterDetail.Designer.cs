namespace QUARORIO.CP.GUIElements
{
    partial class WorkflowFilterDetail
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mFilterIconLabel = new System.Windows.Forms.Label();
            this.mFilterLabel = new System.Windows.Forms.Label();
            this.mFilterListLabel = new System.Windows.Forms.Label();
            this.mTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // mFilterIconLabel
            // 
            this.mFilterIconLabel.Image = global::QUARORIO.CP.Properties.Resources._0320_070612_filter_color_space;
            this.mFilterIconLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.mFilterIconLabel.Location = new System.Drawing.Point(0, 0);
            this.mFilterIconLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mFilterIconLabel.Name = "mFilterIconLabel";
            this.mFilterIconLabel.Size = new System.Drawing.Size(25, 22);
            this.mFilterIconLabel.TabIndex = 0;
            // 
            // mFilterLabel
            // 
            this.mFilterLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.mFilterLabel.AutoEllipsis = true;
            this.mFilterLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mFilterLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mFilterLabel.Location = new System.Drawing.Point(28, 5);
            this.mFilterLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.mFilterLabel.Name = "mFilterLabel";
            this.mFilterLabel.Size = new System.Drawing.Size(200, 17);
            this.mFilterLabel.TabIndex = 1;
            this.mFilterLabel.Text = "Filter";
            this.mFilterLabel.UseCompatibleTextRendering = true;
            // 
            // mFilterListLabel
            // 
            this.mFilterListLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilterListLabel.AutoEllipsis = true;
            this.mFilterListLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mFilterListLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mFilterListLabel.Location = new System.Drawing.Point(28, 22);
            this.mFilterListLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mFilterListLabel.Name = "mFilterListLabel";
            this.mFilterListLabel.Size = new System.Drawing.Size(200, 40);
            this.mFilterListLabel.TabIndex = 2;
            this.mFilterListLabel.Text = "Filter, Filter2, Filter3, Filter4, Filter5, Filter6";
            this.mFilterListLabel.UseCompatibleTextRendering = true;
            // 
            // mTooltip
            // 
            this.mTooltip.AutoPopDelay = 0;
            this.mTooltip.InitialDelay = 500;
            this.mTooltip.ReshowDelay = 0;
            this.mTooltip.ShowAlways = true;
            // 
            // WorkflowFilterDetail
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mFilterListLabel);
            this.Controls.Add(this.mFilterLabel);
            this.Controls.Add(this.mFilterIconLabel);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WorkflowFilterDetail";
            this.Size = new System.Drawing.Size(228, 62);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label mFilterIconLabel;
        private System.Windows.Forms.Label mFilterLabel;
        private System.Windows.Forms.Label mFilterListLabel;
        private System.Windows.Forms.ToolTip mTooltip;
    }
}
