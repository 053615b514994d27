namespace QUARORIO.CP.Dialogs.Media
{
	partial class MediaExchangeDialogView
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaExchangeDialogView));
			this._outerPanel = new System.Windows.Forms.Panel();
			this._outerBorderPanel = new System.Windows.Forms.Panel();
			this._blueLinePanel = new System.Windows.Forms.Panel();
			this._innerPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this._dgv = new System.Windows.Forms.DataGridView();
			this._buttonCancel = new System.Windows.Forms.Button();
			this._buttonOK = new System.Windows.Forms.Button();
			this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._selectedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this._currentMediaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._targetMediaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._printerColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._outerPanel.SuspendLayout();
			this._outerBorderPanel.SuspendLayout();
			this._blueLinePanel.SuspendLayout();
			this._innerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dgv)).BeginInit();
			this.SuspendLayout();
			// 
			// _outerPanel
			// 
			this._outerPanel.BackColor = System.Drawing.Color.White;
			this._outerPanel.Controls.Add(this._outerBorderPanel);
			this._outerPanel.Controls.Add(this._buttonCancel);
			this._outerPanel.Controls.Add(this._buttonOK);
			resources.ApplyResources(this._outerPanel, "_outerPanel");
			this._outerPanel.Name = "_outerPanel";
			// 
			// _outerBorderPanel
			// 
			resources.ApplyResources(this._outerBorderPanel, "_outerBorderPanel");
			this._outerBorderPanel.BackColor = System.Drawing.Color.White;
			this._outerBorderPanel.Controls.Add(this._blueLinePanel);
			this._outerBorderPanel.Name = "_outerBorderPanel";
			// 
			// _blueLinePanel
			// 
			this._blueLinePanel.BackColor = System.Drawing.Color.FromArgb(175, 199, 222);
			this._blueLinePanel.Controls.Add(this._innerPanel);
			resources.ApplyResources(this._blueLinePanel, "_blueLinePanel");
			this._blueLinePanel.Name = "_blueLinePanel";
			// 
			// _innerPanel
			// 
			this._innerPanel.BackColor = System.Drawing.Color.White;
			this._innerPanel.Controls.Add(this.label1);
			this._innerPanel.Controls.Add(this._dgv);
			resources.ApplyResources(this._innerPanel, "_innerPanel");
			this._innerPanel.Name = "_innerPanel";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _dgv
			// 
			this._dgv.AllowUserToAddRows = false;
			this._dgv.AllowUserToDeleteRows = false;
			this._dgv.AllowUserToResizeRows = false;
			resources.ApplyResources(this._dgv, "_dgv");
			this._dgv.BackgroundColor = System.Drawing.Color.White;
			this._dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dgv.Columns.Add(this._selectedColumn);
			this._dgv.Columns.Add(this._currentMediaColumn);
			this._dgv.Columns.Add(this._targetMediaColumn);
			this._dgv.Columns.Add(this._printerColumn);
			this._dgv.Name = "_dgv";
			this._dgv.ReadOnly = true;
			this._dgv.RowHeadersVisible = false;
			this._dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// _buttonCancel
			// 
			resources.ApplyResources(this._buttonCancel, "_buttonCancel");
			this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._buttonCancel.Image = QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
			this._buttonCancel.Name = "_buttonCancel";
			this._buttonCancel.UseVisualStyleBackColor = true;
			this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
			// 
			// _buttonOK
			// 
			resources.ApplyResources(this._buttonOK, "_buttonOK");
			this._buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._buttonOK.Image = QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
			this._buttonOK.Name = "_buttonOK";
			this._buttonOK.UseVisualStyleBackColor = true;
			this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
			// 
			// dataGridViewCheckBoxColumn1
			// 
			this.dataGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.dataGridViewCheckBoxColumn1.FillWeight = 20F;
			resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
			this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
			this.dataGridViewCheckBoxColumn1.ReadOnly = true;
			this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// _selectedColumn
			// 
			this._selectedColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this._selectedColumn.FillWeight = 20F;
			resources.ApplyResources(this._selectedColumn, "_selectedColumn");
			this._selectedColumn.Name = "_selectedColumn";
			this._selectedColumn.ReadOnly = true;
			this._selectedColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// _currentMediaColumn
			// 
			this._currentMediaColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			resources.ApplyResources(this._currentMediaColumn, "_currentMediaColumn");
			this._currentMediaColumn.Name = "_currentMediaColumn";
			this._currentMediaColumn.ReadOnly = true;
			// 
			// _targetMediaColumn
			// 
			this._targetMediaColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			resources.ApplyResources(this._targetMediaColumn, "_targetMediaColumn");
			this._targetMediaColumn.Name = "_targetMediaColumn";
			this._targetMediaColumn.ReadOnly = true;
			// 
			// _printerColumn
			// 
			this._printerColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this._printerColumn, "_printerColumn");
			this._printerColumn.Name = "_printerColumn";
			this._printerColumn.ReadOnly = true;
			// 
			// MediaExchangeDialogView
			// 
			this.AcceptButton = this._buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._buttonCancel;
			this.Controls.Add(this._outerPanel);
			this.MinimizeBox = false;
			this.Name = "MediaExchangeDialogView";
			this._outerPanel.ResumeLayout(false);
			this._outerBorderPanel.ResumeLayout(false);
			this._blueLinePanel.ResumeLayout(false);
			this._innerPanel.ResumeLayout(false);
			this._innerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._dgv)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel _outerPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button _buttonCancel;
		private System.Windows.Forms.Button _buttonOK;
		private System.Windows.Forms.DataGridView _dgv;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.Panel _outerBorderPanel;
		private System.Windows.Forms.Panel _blueLinePanel;
		private System.Windows.Forms.Panel _innerPanel;
		private System.Windows.Forms.DataGridViewCheckBoxColumn _selectedColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn _currentMediaColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn _targetMediaColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn _printerColumn;
	}
}
