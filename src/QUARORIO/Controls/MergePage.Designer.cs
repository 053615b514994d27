namespace QUARORIO.Controls
{
    partial class MergePage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelRipOutput;
        private MergeTable _filesTable;
        private System.Windows.Forms.Label rasterTableLabel;
        private System.Windows.Forms.Button _buttRemoveFile;
        private System.Windows.Forms.Button _buttAddFile;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label _ImageTypePrompt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _displaySizeMB;
        private System.Windows.Forms.Label _displaySize;
        private System.Windows.Forms.Label _displayImageType;
        private System.Windows.Forms.Label _displayFileName;
        private System.Windows.Forms.Label _displayColorSpace;
        private System.Windows.Forms.Label _displayCreationTime;
        private System.Windows.Forms.Label _displayCTLWOffset;
        private System.Windows.Forms.Label _displayResolution;
        private System.Windows.Forms.CheckBox _autoMeasureCB;
        private System.Windows.Forms.ComboBox _chartSelectionCB;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MergePage));
            this.panelRipOutput = new System.Windows.Forms.Panel();
            this._chartSelectionCB = new System.Windows.Forms.ComboBox();
            this._autoMeasureCB = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._displayColorSpace = new System.Windows.Forms.Label();
            this._displayCreationTime = new System.Windows.Forms.Label();
            this._displayCTLWOffset = new System.Windows.Forms.Label();
            this._displayResolution = new System.Windows.Forms.Label();
            this._displaySizeMB = new System.Windows.Forms.Label();
            this._displaySize = new System.Windows.Forms.Label();
            this._displayImageType = new System.Windows.Forms.Label();
            this._displayFileName = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._ImageTypePrompt = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._buttRemoveFile = new System.Windows.Forms.Button();
            this._buttAddFile = new System.Windows.Forms.Button();
            this.rasterTableLabel = new System.Windows.Forms.Label();
            this._filesTable = new MergeTable();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelRipOutput.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRipOutput
            // 
            resources.ApplyResources(this.panelRipOutput, "panelRipOutput");
            this.panelRipOutput.BackColor = System.Drawing.Color.White;
            this.panelRipOutput.Controls.Add(this._chartSelectionCB);
            this.panelRipOutput.Controls.Add(this._autoMeasureCB);
            this.panelRipOutput.Controls.Add(this.label1);
            this.panelRipOutput.Controls.Add(this.panel1);
            this.panelRipOutput.Controls.Add(this._buttRemoveFile);
            this.panelRipOutput.Controls.Add(this._buttAddFile);
            this.panelRipOutput.Controls.Add(this.rasterTableLabel);
            this.panelRipOutput.Controls.Add(this._filesTable);
            this.panelRipOutput.Name = "panelRipOutput";
            // 
            // _chartSelectionCB
            // 
            resources.ApplyResources(this._chartSelectionCB, "_chartSelectionCB");
            this._chartSelectionCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._chartSelectionCB.FormattingEnabled = true;
            this._chartSelectionCB.Name = "_chartSelectionCB";
            this._chartSelectionCB.SelectedIndexChanged += new System.EventHandler(this._chartSelectionCB_SelectedIndexChanged);
            // 
            // _autoMeasureCB
            // 
            resources.ApplyResources(this._autoMeasureCB, "_autoMeasureCB");
            this._autoMeasureCB.ForeColor = System.Drawing.Color.Black;
            this._autoMeasureCB.Name = "_autoMeasureCB";
            this.toolTip1.SetToolTip(this._autoMeasureCB, resources.GetString("_autoMeasureCB.ToolTip"));
            this._autoMeasureCB.UseVisualStyleBackColor = true;
            this._autoMeasureCB.CheckedChanged += new System.EventHandler(this.OnAutoMeasureCBChecked);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this._displayColorSpace);
            this.panel1.Controls.Add(this._displayCreationTime);
            this.panel1.Controls.Add(this._displayCTLWOffset);
            this.panel1.Controls.Add(this._displayResolution);
            this.panel1.Controls.Add(this._displaySizeMB);
            this.panel1.Controls.Add(this._displaySize);
            this.panel1.Controls.Add(this._displayImageType);
            this.panel1.Controls.Add(this._displayFileName);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this._ImageTypePrompt);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Name = "panel1";
            // 
            // _displayColorSpace
            // 
            resources.ApplyResources(this._displayColorSpace, "_displayColorSpace");
            this._displayColorSpace.Name = "_displayColorSpace";
            // 
            // _displayCreationTime
            // 
            resources.ApplyResources(this._displayCreationTime, "_displayCreationTime");
            this._displayCreationTime.Name = "_displayCreationTime";
            // 
            // _displayCTLWOffset
            // 
            resources.ApplyResources(this._displayCTLWOffset, "_displayCTLWOffset");
            this._displayCTLWOffset.Name = "_displayCTLWOffset";
            // 
            // _displayResolution
            // 
            resources.ApplyResources(this._displayResolution, "_displayResolution");
            this._displayResolution.Name = "_displayResolution";
            // 
            // _displaySizeMB
            // 
            resources.ApplyResources(this._displaySizeMB, "_displaySizeMB");
            this._displaySizeMB.Name = "_displaySizeMB";
            // 
            // _displaySize
            // 
            resources.ApplyResources(this._displaySize, "_displaySize");
            this._displaySize.Name = "_displaySize";
            // 
            // _displayImageType
            // 
            resources.ApplyResources(this._displayImageType, "_displayImageType");
            this._displayImageType.Name = "_displayImageType";
            // 
            // _displayFileName
            // 
            resources.ApplyResources(this._displayFileName, "_displayFileName");
            this._displayFileName.Name = "_displayFileName";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _ImageTypePrompt
            // 
            resources.ApplyResources(this._ImageTypePrompt, "_ImageTypePrompt");
            this._ImageTypePrompt.Name = "_ImageTypePrompt";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _buttRemoveFile
            // 
            resources.ApplyResources(this._buttRemoveFile, "_buttRemoveFile");
            this._buttRemoveFile.Image = QUARORIO.CPTools.Controls.Properties.Resources._0296_Bild_Entfernen;
            this._buttRemoveFile.Name = "_buttRemoveFile";
            this.toolTip1.SetToolTip(this._buttRemoveFile, resources.GetString("_buttRemoveFile.ToolTip"));
            this._buttRemoveFile.UseVisualStyleBackColor = true;
            this._buttRemoveFile.Click += new System.EventHandler(this._buttRemoveFile_Click);
            // 
            // _buttAddFile
            // 
            resources.ApplyResources(this._buttAddFile, "_buttAddFile");
            this._buttAddFile.Image = QUARORIO.CPTools.Controls.Properties.Resources._0296_Bild_Hinzufuegen;
            this._buttAddFile.Name = "_buttAddFile";
            this.toolTip1.SetToolTip(this._buttAddFile, resources.GetString("_buttAddFile.ToolTip"));
            this._buttAddFile.UseVisualStyleBackColor = true;
            this._buttAddFile.Click += new System.EventHandler(this._buttAddFile_Click);
            // 
            // rasterTableLabel
            // 
            resources.ApplyResources(this.rasterTableLabel, "rasterTableLabel");
            this.rasterTableLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.rasterTableLabel.Name = "rasterTableLabel";
            // 
            // _filesTable
            // 
            resources.ApplyResources(this._filesTable, "_filesTable");
            this._filesTable.BackColor = System.Drawing.Color.FromArgb(96, 144, 190);
            this._filesTable.FileList = null;
            this._filesTable.Name = "_filesTable";
            this._filesTable.SelectedRow = -1;
            this._filesTable.RowStateChangedEvent += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this._filesTable_RowStateChangedEvent);
            this._filesTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._filesTable_CellValueChanged);
            // 
            // MergePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelRipOutput);
            resources.ApplyResources(this, "$this");
            this.Name = "MergePage";
            this.panelRipOutput.ResumeLayout(false);
            this.panelRipOutput.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
