namespace QUARORIO.CP.Details
{
    public partial class PrinterTypeFastAreaGeneral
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

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mPicture = new System.Windows.Forms.PictureBox();
            this.mLinePanel = new System.Windows.Forms.Panel();
            this.mName = new System.Windows.Forms.Label();
            this.gbPrinters = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lvPrinters = new System.Windows.Forms.ListView();
            this.columnPrinters = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.mPicture)).BeginInit();
            this.gbPrinters.SuspendLayout();
            this.SuspendLayout();
            // 
            // mPicture
            // 
            this.mPicture.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mPicture.BackgroundImage = global::QUARORIO.CPTools.Controls.Properties.Resources.nav_44x44px_PrintSettings;
            this.mPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.mPicture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mPicture.Location = new System.Drawing.Point(66, 42);
            this.mPicture.MaximumSize = new System.Drawing.Size(92, 100);
            this.mPicture.MinimumSize = new System.Drawing.Size(92, 100);
            this.mPicture.Name = "mPicture";
            this.mPicture.Size = new System.Drawing.Size(92, 100);
            this.mPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.mPicture.TabIndex = 20;
            this.mPicture.TabStop = false;
            // 
            // mLinePanel
            // 
            this.mLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLinePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mLinePanel.Location = new System.Drawing.Point(8, 39);
            this.mLinePanel.Name = "mLinePanel";
            this.mLinePanel.Size = new System.Drawing.Size(245, 1);
            this.mLinePanel.TabIndex = 37;
            // 
            // mName
            // 
            this.mName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mName.AutoEllipsis = true;
            this.mName.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mName.Location = new System.Drawing.Point(10, 10);
            this.mName.Name = "mName";
            this.mName.Size = new System.Drawing.Size(210, 20);
            this.mName.TabIndex = 36;
            this.mName.Text = "Printer Name";
            // 
            // gbPrinters
            // 
            this.gbPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPrinters.BackColor = System.Drawing.Color.Transparent;
            this.gbPrinters.Controls.Add(this.lvPrinters);
            this.gbPrinters.FullHeight = 60;
            this.gbPrinters.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinters.Location = new System.Drawing.Point(8, 191);
            this.gbPrinters.Name = "gbPrinters";
            this.gbPrinters.Open = true;
            this.gbPrinters.Size = new System.Drawing.Size(245, 60);
            this.gbPrinters.TabIndex = 38;
            this.gbPrinters.Title = "Printer";
            this.gbPrinters.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            // 
            // lvPrinters
            // 
            this.lvPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPrinters.BackColor = System.Drawing.SystemColors.Window;
            this.lvPrinters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvPrinters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnPrinters});
            this.lvPrinters.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lvPrinters.ForeColor = System.Drawing.Color.Black;
            this.lvPrinters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvPrinters.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lvPrinters.Location = new System.Drawing.Point(20, 28);
            this.lvPrinters.MultiSelect = false;
            this.lvPrinters.Name = "lvPrinters";
            this.lvPrinters.Scrollable = false;
            this.lvPrinters.ShowItemToolTips = true;
            this.lvPrinters.Size = new System.Drawing.Size(223, 26);
            this.lvPrinters.TabIndex = 40;
            this.lvPrinters.UseCompatibleStateImageBehavior = false;
            this.lvPrinters.View = System.Windows.Forms.View.Details;
            this.lvPrinters.SizeChanged += new System.EventHandler(this.lvPrinters_SizeChanged);
            // 
            // PrinterTypeFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbPrinters);
            this.Controls.Add(this.mLinePanel);
            this.Controls.Add(this.mName);
            this.Controls.Add(this.mPicture);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "PrinterTypeFastAreaGeneral";
            this.Size = new System.Drawing.Size(262, 500);
            ((System.ComponentModel.ISupportInitialize)(this.mPicture)).EndInit();
            this.gbPrinters.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox mPicture;
        private System.Windows.Forms.Panel mLinePanel;
        private System.Windows.Forms.Label mName;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinters;
        private System.Windows.Forms.ListView lvPrinters;
        private System.Windows.Forms.ColumnHeader columnPrinters;

        #endregion


    }
}
