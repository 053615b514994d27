namespace QUARORIO.ColorProof.JobGridView
{
    partial class JobGridCtrl
    {
        private System.ComponentModel.IContainer components = null;
        private JobGridView _jobGridView;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PrivateDispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._jobGridView = new JobGridView();
            ((System.ComponentModel.ISupportInitialize)(this._jobGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _jobGridView
            // 
            this._jobGridView.AllowUserToAddRows = false;
            this._jobGridView.AllowUserToDeleteRows = false;
            this._jobGridView.AllowUserToOrderColumns = true;
            this._jobGridView.AllowUserToResizeRows = false;
            this._jobGridView.AlternateJobBackColor = System.Drawing.Color.Empty;
            this._jobGridView.BackgroundColor = System.Drawing.Color.White;
            this._jobGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._jobGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this._jobGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._jobGridView.ColumnHeadersHeight = 25;
            this._jobGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._jobGridView.DefaultCellStyle = dataGridViewCellStyle1;
            this._jobGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._jobGridView.GridColor = System.Drawing.Color.White;
            this._jobGridView.HoverBackColor = System.Drawing.Color.Empty;
            this._jobGridView.JobBackColor = System.Drawing.Color.Empty;
            this._jobGridView.JobForeColor = System.Drawing.Color.Empty;
            this._jobGridView.JobHoverBorderColor = System.Drawing.Color.Empty;
            this._jobGridView.JobSelectionBorderColor = System.Drawing.Color.Empty;
            this._jobGridView.Location = new System.Drawing.Point(0, 0);
            this._jobGridView.Name = "_jobGridView";
            this._jobGridView.ReadOnly = true;
            this._jobGridView.RowHeadersVisible = false;
            this._jobGridView.SelectedItemBackColor = System.Drawing.Color.Empty;
            this._jobGridView.SelectedItemForeColor = System.Drawing.Color.Empty;
            this._jobGridView.SelectedJobBackColor = System.Drawing.Color.Empty;
            this._jobGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._jobGridView.Size = new System.Drawing.Size(150, 150);
            this._jobGridView.TabIndex = 0;
            this._jobGridView.VirtualMode = true;
            // 
            // JobGridCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._jobGridView);
            this.DoubleBuffered = true;
            this.Name = "JobGridCtrl";
            ((System.ComponentModel.ISupportInitialize)(this._jobGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
