namespace QUARORIO.CP.Dialogs.Media
{
	partial class MediaExchangePrinterDialogView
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaExchangePrinterDialogView));
			this._outerPanel = new System.Windows.Forms.Panel();
			this._buttonCancel = new System.Windows.Forms.Button();
			this._buttonOK = new System.Windows.Forms.Button();
			this._outerBorderPanel = new System.Windows.Forms.Panel();
			this._blueLinePanel = new System.Windows.Forms.Panel();
			this._innerPanel = new System.Windows.Forms.Panel();
			this._dgv = new System.Windows.Forms.DataGridView();
			this._exchangingMediaLabel = new System.Windows.Forms.Label();
			this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._checkBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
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
			this._outerPanel.Controls.Add(this._buttonCancel);
			this._outerPanel.Controls.Add(this._buttonOK);
			this._outerPanel.Controls.Add(this._outerBorderPanel);
			resources.ApplyResources(this._outerPanel, "_outerPanel");
			this._outerPanel.Name = "_outerPanel";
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
			// _outerBorderPanel
			// 
			resources.ApplyResources(this._outerBorderPanel, "_outerBorderPanel");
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
			this._innerPanel.Controls.Add(this._dgv);
			this._innerPanel.Controls.Add(this._exchangingMediaLabel);
			resources.ApplyResources(this._innerPanel, "_innerPanel");
			this._innerPanel.Name = "_innerPanel";
			// 
			// _dgv
			// 
			this._dgv.AllowUserToAddRows = false;
			this._dgv.AllowUserToDeleteRows = false;
			this._dgv.AllowUserToResizeRows = false;
			resources.ApplyResources(this._dgv, "_dgv");
			this._dgv.BackgroundColor = System.Drawing.Color.White;
			this._dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dgv.Columns.Add(this._checkBoxColumn);
			this._dgv.Columns.Add(this._printerColumn);
			this._dgv.Name = "_dgv";
			this._dgv.ReadOnly = true;
			this._dgv.RowHeadersVisible = false;
			this._dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// _exchangingMediaLabel
			// 
			resources.ApplyResources(this._exchangingMediaLabel, "_exchangingMediaLabel");
			this._exchangingMediaLabel.AutoEllipsis = true;
			this._exchangingMediaLabel.Name = "_exchangingMediaLabel";
			// 
			// dataGridViewCheckBoxColumn1
			// 
			resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
			this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
			this.dataGridViewCheckBoxColumn1.ReadOnly = true;
			this.dataGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// _checkBoxColumn
			// 
			resources.ApplyResources(this._checkBoxColumn, "_checkBoxColumn");
			this._checkBoxColumn.Name = "_checkBoxColumn";
			this._checkBoxColumn.ReadOnly = true;
			this._checkBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// _printerColumn
			// 
			this._printerColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this._printerColumn, "_printerColumn");
			this._printerColumn.Name = "_printerColumn";
			this._printerColumn.ReadOnly = true;
			// 
			// MediaExchangePrinterDialogView
			// 
			this.AcceptButton = this._buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._buttonCancel;
			this.Controls.Add(this._outerPanel);
			this.MinimizeBox = false;
			this.Name = "MediaExchangePrinterDialogView";
			this._outerPanel.ResumeLayout(false);
			this._outerBorderPanel.ResumeLayout(false);
			this._blueLinePanel.ResumeLayout(false);
			this._innerPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._dgv)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel _outerPanel;
		private System.Windows.Forms.Panel _outerBorderPanel;
		private System.Windows.Forms.Panel _blueLinePanel;
		private System.Windows.Forms.Panel _innerPanel;
		private System.Windows.Forms.Button _buttonCancel;
		private System.Windows.Forms.Button _buttonOK;
		private System.Windows.Forms.DataGridView _dgv;
		private System.Windows.Forms.Label _exchangingMediaLabel;
		private System.Windows.Forms.DataGridViewCheckBoxColumn _checkBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn _printerColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
	}
}
