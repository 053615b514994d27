namespace QUARORIO.Controls
{
    partial class RIPOutput
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            CleanUp();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RIPOutput));
            this.panelRipOutput = new System.Windows.Forms.Panel();
            this.checkboxScreenSet = new System.Windows.Forms.CheckBox();
            this.rasterTableLabel = new System.Windows.Forms.Label();
            this.screenTable = new QUARORIO.Controls.ScreenTable();
            this.comboRasterSet = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.panelRipOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRipOutput
            // 
            resources.ApplyResources(this.panelRipOutput, "panelRipOutput");
            this.panelRipOutput.Controls.Add(this.checkboxScreenSet);
            this.panelRipOutput.Controls.Add(this.rasterTableLabel);
            this.panelRipOutput.Controls.Add(this.screenTable);
            this.panelRipOutput.Controls.Add(this.comboRasterSet);
            this.panelRipOutput.Name = "panelRipOutput";
            // 
            // checkboxScreenSet
            // 
            resources.ApplyResources(this.checkboxScreenSet, "checkboxScreenSet");
            this.checkboxScreenSet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.checkboxScreenSet.Name = "checkboxScreenSet";
            this.checkboxScreenSet.UseVisualStyleBackColor = true;
            this.checkboxScreenSet.CheckedChanged += checkboxScreenSet_CheckedChanged;
            // 
            // rasterTableLabel
            // 
            resources.ApplyResources(this.rasterTableLabel, "rasterTableLabel");
            this.rasterTableLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.rasterTableLabel.Name = "rasterTableLabel";
            // 
            // screenTable
            // 
            resources.ApplyResources(this.screenTable, "screenTable");
            this.screenTable.BackColor = System.Drawing.Color.Transparent;
            this.screenTable.ChannelList = null;
            this.screenTable.ListComboItems = null;
            this.screenTable.Name = "screenTable";
            this.screenTable.SelectRow = -1;
            this.screenTable.OnRowChanged += new QUARORIO.Controls.ScreenTable.RowChanged(screenTable_OnRowChanged);
            // 
            // comboRasterSet
            // 
            resources.ApplyResources(this.comboRasterSet, "comboRasterSet");
            this.comboRasterSet.AutoAdjustItemHeight = false;
            this.comboRasterSet.AutoSizeDropDownWidth = true;
            this.comboRasterSet.BackColor = System.Drawing.Color.White;
            this.comboRasterSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboRasterSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRasterSet.ForeColor = System.Drawing.Color.Black;
            this.comboRasterSet.FormattingEnabled = true;
            this.comboRasterSet.Name = "comboRasterSet";
            this.comboRasterSet.ParentDatagridViewRowIndex = 0;
            this.comboRasterSet.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboRasterSet.SeparatorHeight = 1;
            this.comboRasterSet.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboRasterSet.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboRasterSet.ShowToolTip = true;
            this.comboRasterSet.UseBackColorForDisabledState = false;
            this.comboRasterSet.SelectedIndexChanged += new System.EventHandler(this.comboRasterSet_SelectedIndexChanged);
            // 
            // RIPOutput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelRipOutput);
            resources.ApplyResources(this, "$this");
            this.Name = "RIPOutput";
            this.panelRipOutput.ResumeLayout(false);
            this.panelRipOutput.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelRipOutput;
        private QuarorioSeparatorComboBox comboRasterSet;
        private ScreenTable screenTable;
        private System.Windows.Forms.Label rasterTableLabel;
        private System.Windows.Forms.CheckBox checkboxScreenSet;

    }
}
