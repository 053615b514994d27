namespace QUARORIO.CP.Workflow
{
    partial class WorkflowOrderControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowOrderControl));
            this.quarorioTabControl1 = new QUARORIO.Controls.QuarorioTabControl();
            this.label1 = new System.Windows.Forms.Label();
            this._workflowOrderTable = new QUARORIO.Controls.QUARORIOCustomTable();
            this.label2 = new System.Windows.Forms.Label();
            this._infoLabel = new System.Windows.Forms.Label();
            this.toolTipWorkflowOrder = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // quarorioTabControl1
            // 
            resources.ApplyResources(this.quarorioTabControl1, "quarorioTabControl1");
            this.quarorioTabControl1.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl1.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl1.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl1.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl1.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl1.HeaderItemHeight = 34;
            this.quarorioTabControl1.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl1.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl1.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl1.Name = "quarorioTabControl1";
            this.quarorioTabControl1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label1.Name = "label1";
            // 
            // _workflowOrderTable
            // 
            resources.ApplyResources(this._workflowOrderTable, "_workflowOrderTable");
            this._workflowOrderTable.AutoGenerateColumns = false;
            this._workflowOrderTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this._workflowOrderTable.BackColor = System.Drawing.Color.FromArgb(96, 144, 190);
            this._workflowOrderTable.BackgroundColor = System.Drawing.Color.White;
            this._workflowOrderTable.ColumnHeadersHeight = 18;
            this._workflowOrderTable.EdgeColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._workflowOrderTable.ForeColor = System.Drawing.Color.Black;
            this._workflowOrderTable.Name = "_workflowOrderTable";
            this._workflowOrderTable.OwnerSortable = false;
            this._workflowOrderTable.ResizeLastColumnBeyondRightEdge = false;
            this._workflowOrderTable.ShowCellToolTips = true;
            this._workflowOrderTable.ShowSortBar = true;
            this._workflowOrderTable.SelectionChanged += new System.EventHandler(this._workflowOrderTable_SelectionChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label2.Name = "label2";
            // 
            // _infoLabel
            // 
            resources.ApplyResources(this._infoLabel, "_infoLabel");
            this._infoLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this._infoLabel.Name = "_infoLabel";
            // 
            // WorkflowOrderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._workflowOrderTable);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.quarorioTabControl1);
            resources.ApplyResources(this, "$this");
            this.Name = "WorkflowOrderControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl1;
        private System.Windows.Forms.Label label1;
        private QUARORIO.Controls.QUARORIOCustomTable _workflowOrderTable;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _infoLabel;
        private System.Windows.Forms.ToolTip toolTipWorkflowOrder;
    }
}
