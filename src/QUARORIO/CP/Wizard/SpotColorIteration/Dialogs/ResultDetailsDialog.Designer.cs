using QUARORIO.Controls;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Dialogs
{
    partial class ResultDetailsDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemActualValues;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemAverageDeltaE;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemColorName;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemDeltaE;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemInGamut;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemMaximumDeltaE;
        private QuarorioToolStripMenuItem quarorioToolStripMenuItemTargetValues;
        private QuarorioToolStripSeparator quarorioToolStripSeparator1;
        private QuarorioToolStripSeparator quarorioToolStripSeparator2;
        private QUARORIOCustomTable _resultDetailsTable;
        private System.Windows.Forms.Label _lblSpotColor;
        private System.Windows.Forms.Label _lblInGamut;
        private System.Windows.Forms.Label _lblTargetValues;
        private System.Windows.Forms.Label _lblActualValues;
        private System.Windows.Forms.Label _lblFullTone;
        private System.Windows.Forms.Label _lblGradient;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultDetailsDialog));
            this._btnClose = new System.Windows.Forms.Button();
            this._lblSpotColor = new System.Windows.Forms.Label();
            this._lblInGamut = new System.Windows.Forms.Label();
            this._lblTargetValues = new System.Windows.Forms.Label();
            this._lblActualValues = new System.Windows.Forms.Label();
            this._lblFullTone = new System.Windows.Forms.Label();
            this._lblGradient = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.quarorioToolStripMenuItemColorName = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripMenuItemInGamut = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripSeparator1 = new QUARORIO.Controls.QuarorioToolStripSeparator();
            this.quarorioToolStripMenuItemTargetValues = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripMenuItemActualValues = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripSeparator2 = new QUARORIO.Controls.QuarorioToolStripSeparator();
            this.quarorioToolStripMenuItemDeltaE = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripMenuItemAverageDeltaE = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this.quarorioToolStripMenuItemMaximumDeltaE = new QUARORIO.Controls.QuarorioToolStripMenuItem();
            this._resultDetailsTable = new QUARORIO.Controls.QUARORIOCustomTable();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnClose
            // 
            resources.ApplyResources(this._btnClose, "_btnClose");
            this._btnClose.Name = "_btnClose";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _lblSpotColor
            // 
            resources.ApplyResources(this._lblSpotColor, "_lblSpotColor");
            this._lblSpotColor.Name = "_lblSpotColor";
            this._lblSpotColor.Tag = "colName";
            // 
            // _lblInGamut
            // 
            resources.ApplyResources(this._lblInGamut, "_lblInGamut");
            this._lblInGamut.Name = "_lblInGamut";
            this._lblInGamut.Tag = "colInGamut";
            // 
            // _lblTargetValues
            // 
            resources.ApplyResources(this._lblTargetValues, "_lblTargetValues");
            this._lblTargetValues.Name = "_lblTargetValues";
            this._lblTargetValues.Tag = "colTargetL";
            // 
            // _lblActualValues
            // 
            resources.ApplyResources(this._lblActualValues, "_lblActualValues");
            this._lblActualValues.Name = "_lblActualValues";
            this._lblActualValues.Tag = "colActualL";
            // 
            // _lblFullTone
            // 
            resources.ApplyResources(this._lblFullTone, "_lblFullTone");
            this._lblFullTone.Name = "_lblFullTone";
            this._lblFullTone.Tag = "coldE";
            // 
            // _lblGradient
            // 
            resources.ApplyResources(this._lblGradient, "_lblGradient");
            this._lblGradient.Name = "_lblGradient";
            this._lblGradient.Tag = "colAveragedE";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quarorioToolStripMenuItemColorName,
            this.quarorioToolStripMenuItemInGamut,
            this.quarorioToolStripSeparator1,
            this.quarorioToolStripMenuItemTargetValues,
            this.quarorioToolStripMenuItemActualValues,
            this.quarorioToolStripSeparator2,
            this.quarorioToolStripMenuItemDeltaE,
            this.quarorioToolStripMenuItemAverageDeltaE,
            this.quarorioToolStripMenuItemMaximumDeltaE});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.ShowCheckMargin = true;
            this.contextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // quarorioToolStripMenuItemColorName
            // 
            this.quarorioToolStripMenuItemColorName.Checked = true;
            this.quarorioToolStripMenuItemColorName.CheckOnClick = true;
            this.quarorioToolStripMenuItemColorName.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemColorName, "quarorioToolStripMenuItemColorName");
            this.quarorioToolStripMenuItemColorName.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemColorName.Name = "quarorioToolStripMenuItemColorName";
            this.quarorioToolStripMenuItemColorName.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemColorName.Tag = "colName";
            // 
            // quarorioToolStripMenuItemInGamut
            // 
            this.quarorioToolStripMenuItemInGamut.Checked = true;
            this.quarorioToolStripMenuItemInGamut.CheckOnClick = true;
            this.quarorioToolStripMenuItemInGamut.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemInGamut, "quarorioToolStripMenuItemInGamut");
            this.quarorioToolStripMenuItemInGamut.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemInGamut.Name = "quarorioToolStripMenuItemInGamut";
            this.quarorioToolStripMenuItemInGamut.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemInGamut.Tag = "colInGamut";
            // 
            // quarorioToolStripSeparator1
            // 
            this.quarorioToolStripSeparator1.Name = "quarorioToolStripSeparator1";
            resources.ApplyResources(this.quarorioToolStripSeparator1, "quarorioToolStripSeparator1");
            // 
            // quarorioToolStripMenuItemTargetValues
            // 
            this.quarorioToolStripMenuItemTargetValues.Checked = true;
            this.quarorioToolStripMenuItemTargetValues.CheckOnClick = true;
            this.quarorioToolStripMenuItemTargetValues.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemTargetValues, "quarorioToolStripMenuItemTargetValues");
            this.quarorioToolStripMenuItemTargetValues.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemTargetValues.Name = "quarorioToolStripMenuItemTargetValues";
            this.quarorioToolStripMenuItemTargetValues.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemTargetValues.Tag = "TargetValues";
            // 
            // quarorioToolStripMenuItemActualValues
            // 
            this.quarorioToolStripMenuItemActualValues.Checked = true;
            this.quarorioToolStripMenuItemActualValues.CheckOnClick = true;
            this.quarorioToolStripMenuItemActualValues.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemActualValues, "quarorioToolStripMenuItemActualValues");
            this.quarorioToolStripMenuItemActualValues.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemActualValues.Name = "quarorioToolStripMenuItemActualValues";
            this.quarorioToolStripMenuItemActualValues.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemActualValues.Tag = "ActualValues";
            // 
            // quarorioToolStripSeparator2
            // 
            this.quarorioToolStripSeparator2.Name = "quarorioToolStripSeparator2";
            resources.ApplyResources(this.quarorioToolStripSeparator2, "quarorioToolStripSeparator2");
            // 
            // quarorioToolStripMenuItemDeltaE
            // 
            this.quarorioToolStripMenuItemDeltaE.Checked = true;
            this.quarorioToolStripMenuItemDeltaE.CheckOnClick = true;
            this.quarorioToolStripMenuItemDeltaE.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemDeltaE, "quarorioToolStripMenuItemDeltaE");
            this.quarorioToolStripMenuItemDeltaE.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemDeltaE.Name = "quarorioToolStripMenuItemDeltaE";
            this.quarorioToolStripMenuItemDeltaE.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemDeltaE.Tag = "coldE";
            // 
            // quarorioToolStripMenuItemAverageDeltaE
            // 
            this.quarorioToolStripMenuItemAverageDeltaE.Checked = true;
            this.quarorioToolStripMenuItemAverageDeltaE.CheckOnClick = true;
            this.quarorioToolStripMenuItemAverageDeltaE.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemAverageDeltaE, "quarorioToolStripMenuItemAverageDeltaE");
            this.quarorioToolStripMenuItemAverageDeltaE.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemAverageDeltaE.Name = "quarorioToolStripMenuItemAverageDeltaE";
            this.quarorioToolStripMenuItemAverageDeltaE.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemAverageDeltaE.Tag = "colAveragedE";
            // 
            // quarorioToolStripMenuItemMaximumDeltaE
            // 
            this.quarorioToolStripMenuItemMaximumDeltaE.Checked = true;
            this.quarorioToolStripMenuItemMaximumDeltaE.CheckOnClick = true;
            this.quarorioToolStripMenuItemMaximumDeltaE.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.quarorioToolStripMenuItemMaximumDeltaE, "quarorioToolStripMenuItemMaximumDeltaE");
            this.quarorioToolStripMenuItemMaximumDeltaE.ForeColor = System.Drawing.Color.Black;
            this.quarorioToolStripMenuItemMaximumDeltaE.Name = "quarorioToolStripMenuItemMaximumDeltaE";
            this.quarorioToolStripMenuItemMaximumDeltaE.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.quarorioToolStripMenuItemMaximumDeltaE.Tag = "colMaximumdE";
            // 
            // _resultDetailsTable
            // 
            resources.ApplyResources(this._resultDetailsTable, "_resultDetailsTable");
            this._resultDetailsTable.AutoGenerateColumns = false;
            this._resultDetailsTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this._resultDetailsTable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(190)))));
            this._resultDetailsTable.BackgroundColor = System.Drawing.Color.White;
            this._resultDetailsTable.ColumnHeadersHeight = 22;
            this._resultDetailsTable.ContextMenuStrip = this.contextMenuStrip;
            this._resultDetailsTable.EdgeColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._resultDetailsTable.ForeColor = System.Drawing.Color.Black;
            this._resultDetailsTable.Name = "_resultDetailsTable";
            this._resultDetailsTable.OwnerSortable = false;
            this._resultDetailsTable.ResizeLastColumnBeyondRightEdge = false;
            this._resultDetailsTable.ShowCellToolTips = false;
            this._resultDetailsTable.ShowSortBar = false;
            // 
            // ResultDetailsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._lblGradient);
            this.Controls.Add(this._lblFullTone);
            this.Controls.Add(this._lblActualValues);
            this.Controls.Add(this._lblTargetValues);
            this.Controls.Add(this._lblInGamut);
            this.Controls.Add(this._lblSpotColor);
            this.Controls.Add(this._resultDetailsTable);
            this.Controls.Add(this._btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResultDetailsDialog";
            this.ShowInTaskbar = false;
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
