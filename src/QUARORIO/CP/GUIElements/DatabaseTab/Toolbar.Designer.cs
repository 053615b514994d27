namespace QUARORIO.CP.GUIElements.DatabaseTab
{
    partial class Toolbar
    {
        private QUARORIO.Controls.QUARORIOTabButton btnCollapseAll;
        private QUARORIO.Controls.QUARORIOTabButton btnExpandAll;
        private QUARORIO.Controls.QUARORIOTabButton btnImport;
        private QUARORIO.Controls.QUARORIOTabButton btnExport;
        private QUARORIO.Controls.QUARORIOTabButton btnUpload;
        private QUARORIO.Controls.QUARORIOTabButton btnDuplicate;
        private QUARORIO.Controls.QUARORIOTabButton btnRemove;
        private QUARORIO.Controls.QUARORIOTabButton btnEdit;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnGroupEdit = new QUARORIO.Controls.QuarorioButtonGroup();
            this.btnGroupRemove = new QUARORIO.Controls.QuarorioButtonGroup();
            this.btnGroupStandard = new QUARORIO.Controls.QuarorioButtonGroup();
            this.chkShowDisabled = new System.Windows.Forms.CheckBox();
            this.btnGroupCollapseExpand = new QUARORIO.Controls.QuarorioButtonGroup();
            this.btnActivateAll = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnGroupEdit
            // 
            this.btnGroupEdit.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(155)))), ((int)(((byte)(172)))));
            this.btnGroupEdit.InnerShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(140)))), ((int)(((byte)(156)))));
            this.btnGroupEdit.Location = new System.Drawing.Point(189, 0);
            this.btnGroupEdit.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnGroupEdit.Name = "btnGroupEdit";
            this.btnGroupEdit.OuterShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.btnGroupEdit.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.btnGroupEdit.Size = new System.Drawing.Size(53, 27);
            this.btnGroupEdit.TabIndex = 0;
            this.btnGroupEdit.TabStop = false;
            // 
            // btnGroupRemove
            // 
            this.btnGroupRemove.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(155)))), ((int)(((byte)(172)))));
            this.btnGroupRemove.InnerShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(140)))), ((int)(((byte)(156)))));
            this.btnGroupRemove.Location = new System.Drawing.Point(152, 0);
            this.btnGroupRemove.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnGroupRemove.Name = "btnGroupRemove";
            this.btnGroupRemove.OuterShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.btnGroupRemove.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.btnGroupRemove.Size = new System.Drawing.Size(27, 27);
            this.btnGroupRemove.TabIndex = 1;
            this.btnGroupRemove.TabStop = false;
            // 
            // btnGroupStandard
            // 
            this.btnGroupStandard.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(155)))), ((int)(((byte)(172)))));
            this.btnGroupStandard.InnerShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(140)))), ((int)(((byte)(156)))));
            this.btnGroupStandard.Location = new System.Drawing.Point(64, 0);
            this.btnGroupStandard.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnGroupStandard.Name = "btnGroupStandard";
            this.btnGroupStandard.OuterShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.btnGroupStandard.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.btnGroupStandard.Size = new System.Drawing.Size(78, 27);
            this.btnGroupStandard.TabIndex = 2;
            this.btnGroupStandard.TabStop = false;
            // 
            // chkShowDisabled
            // 
            this.chkShowDisabled.AutoSize = true;
            this.chkShowDisabled.Location = new System.Drawing.Point(266, 7);
            this.chkShowDisabled.Name = "chkShowDisabled";
            this.chkShowDisabled.Size = new System.Drawing.Size(166, 17);
            this.chkShowDisabled.TabIndex = 3;
            this.chkShowDisabled.Text = "Show Deactivated Items";
            this.chkShowDisabled.UseVisualStyleBackColor = true;
            this.chkShowDisabled.CheckedChanged += new System.EventHandler(this.chkShowDisabled_CheckedChanged);
            // 
            // btnGroupCollapseExpand
            // 
            this.btnGroupCollapseExpand.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(155)))), ((int)(((byte)(172)))));
            this.btnGroupCollapseExpand.InnerShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(140)))), ((int)(((byte)(156)))));
            this.btnGroupCollapseExpand.Location = new System.Drawing.Point(0, 0);
            this.btnGroupCollapseExpand.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnGroupCollapseExpand.Name = "btnGroupCollapseExpand";
            this.btnGroupCollapseExpand.OuterShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.btnGroupCollapseExpand.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.btnGroupCollapseExpand.Size = new System.Drawing.Size(54, 27);
            this.btnGroupCollapseExpand.TabIndex = 4;
            this.btnGroupCollapseExpand.TabStop = false;
            // 
            // btnActivateAll
            // 
            this.btnActivateAll.Location = new System.Drawing.Point(438, 1);
            this.btnActivateAll.Name = "btnActivateAll";
            this.btnActivateAll.Size = new System.Drawing.Size(88, 23);
            this.btnActivateAll.TabIndex = 5;
            this.btnActivateAll.Text = "Activate All";
            this.toolTip1.SetToolTip(this.btnActivateAll, "Activate All Items");
            this.btnActivateAll.UseVisualStyleBackColor = true;
            this.btnActivateAll.Click += new System.EventHandler(this.btnActivateAll_Click);
            // 
            // Toolbar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.Controls.Add(this.btnActivateAll);
            this.Controls.Add(this.btnGroupCollapseExpand);
            this.Controls.Add(this.chkShowDisabled);
            this.Controls.Add(this.btnGroupEdit);
            this.Controls.Add(this.btnGroupRemove);
            this.Controls.Add(this.btnGroupStandard);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "Toolbar";
            this.Size = new System.Drawing.Size(694, 27);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private QUARORIO.Controls.QuarorioButtonGroup btnGroupEdit;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupRemove;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupStandard;
        private System.Windows.Forms.CheckBox chkShowDisabled;
        private QUARORIO.Controls.QuarorioButtonGroup btnGroupCollapseExpand;
        private System.Windows.Forms.Button btnActivateAll;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
