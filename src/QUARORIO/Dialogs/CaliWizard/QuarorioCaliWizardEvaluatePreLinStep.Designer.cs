#pragma warning disable 108 // Disable CS0108 Warning: xyz hides inherited member. Use new keyword if hiding was intended.

using System.ComponentModel;
using System.Windows.Forms;


namespace QUARORIO.Dialogs.CaliWizard
{
  partial class QuarorioCaliWizardEvaluatePreLinStep
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    private Panel pnlActionGrid;
    private Label lblHeadline;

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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardEvaluateStep));
      this.pnlActionGrid = new System.Windows.Forms.Panel();
      this.actionGridView = new QUARORIO.Dialogs.CaliWizard.ActionGridView();
      this._IterationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this._AverageDeltaEDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this._MaxDeltaEDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this._AverageDeltaLDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this._MaxDeltaLDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this._ResultDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.lblHeadline = new System.Windows.Forms.Label();
      this.btnDetails = new System.Windows.Forms.Button();
      this.pnlRecalibration = new System.Windows.Forms.Panel();
      this.btnRecalibrate = new System.Windows.Forms.Button();
      this.lblInformation = new System.Windows.Forms.Label();
      this.lblExclamation = new System.Windows.Forms.Label();
      this.pbInfo = new System.Windows.Forms.PictureBox();
      this.pbExclamation = new System.Windows.Forms.PictureBox();
      this.pnlActionGrid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.actionGridView)).BeginInit();
      this.pnlRecalibration.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbExclamation)).BeginInit();
      this.SuspendLayout();
      // 
      // pnlActionGrid
      // 
      this.pnlActionGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlActionGrid.Controls.Add(this.actionGridView);
      this.pnlActionGrid.Location = new System.Drawing.Point(46, 57);
      this.pnlActionGrid.MinimumSize = new System.Drawing.Size(596, 111);
      this.pnlActionGrid.Name = "pnlActionGrid";
      this.pnlActionGrid.Size = new System.Drawing.Size(598, 111);
      this.pnlActionGrid.TabIndex = 0;
      // 
      // actionGridView
      // 
      this.actionGridView.AllowUserToAddRows = false;
      this.actionGridView.AllowUserToDeleteRows = false;
      this.actionGridView.AllowUserToResizeRows = false;
      this.actionGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.actionGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.actionGridView.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      this.actionGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.actionGridView.CaliWizard = null;
      this.actionGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.actionGridView.ColumnHeadersHeight = 22;
      this.actionGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.actionGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._IterationDataGridViewTextBoxColumn,
            this._AverageDeltaEDataGridViewTextBoxColumn,
            this._MaxDeltaEDataGridViewTextBoxColumn,
            this._AverageDeltaLDataGridViewTextBoxColumn,
            this._MaxDeltaLDataGridViewTextBoxColumn,
            this._ResultDataGridViewTextBoxColumn});
      this.actionGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.actionGridView.Location = new System.Drawing.Point(2, 2);
      this.actionGridView.MeasureActions = null;
      this.actionGridView.MinimumSize = new System.Drawing.Size(400, 22);
      this.actionGridView.MultiSelect = false;
      this.actionGridView.Name = "actionGridView";
      this.actionGridView.ReadOnly = true;
      this.actionGridView.RowHeadersVisible = false;
      this.actionGridView.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.actionGridView.ScrollBarSelected = false;
      this.actionGridView.SelectedMeasureAction = null;
      this.actionGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.actionGridView.Size = new System.Drawing.Size(594, 107);
      this.actionGridView.TabIndex = 0;
      this.actionGridView.UseActionGridScrollBar = false;
      // 
      // _IterationDataGridViewTextBoxColumn
      // 
      this._IterationDataGridViewTextBoxColumn.FillWeight = 98.25504F;
      this._IterationDataGridViewTextBoxColumn.MinimumWidth = 88;
      this._IterationDataGridViewTextBoxColumn.Name = "dataGridViewTextBoxColumn283";
      this._IterationDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // _AverageDeltaEDataGridViewTextBoxColumn
      // 
      this._AverageDeltaEDataGridViewTextBoxColumn.FillWeight = 98.25504F;
      this._AverageDeltaEDataGridViewTextBoxColumn.MinimumWidth = 100;
      this._AverageDeltaEDataGridViewTextBoxColumn.Name = "dataGridViewTextBoxColumn284";
      this._AverageDeltaEDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // _MaxDeltaEDataGridViewTextBoxColumn
      // 
      this._MaxDeltaEDataGridViewTextBoxColumn.FillWeight = 98.25504F;
      this._MaxDeltaEDataGridViewTextBoxColumn.MinimumWidth = 100;
      this._MaxDeltaEDataGridViewTextBoxColumn.Name = "dataGridViewTextBoxColumn285";
      this._MaxDeltaEDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // _AverageDeltaLDataGridViewTextBoxColumn
      // 
      this._AverageDeltaLDataGridViewTextBoxColumn.FillWeight = 98.25504F;
      this._AverageDeltaLDataGridViewTextBoxColumn.MinimumWidth = 100;
      this._AverageDeltaLDataGridViewTextBoxColumn.Name = "dataGridViewTextBoxColumn286";
      this._AverageDeltaLDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // _MaxDeltaLDataGridViewTextBoxColumn
      // 
      this._MaxDeltaLDataGridViewTextBoxColumn.FillWeight = 98.25504F;
      this._MaxDeltaLDataGridViewTextBoxColumn.MinimumWidth = 100;
      this._MaxDeltaLDataGridViewTextBoxColumn.Name = "dataGridViewTextBoxColumn287";
      this._MaxDeltaLDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // _ResultDataGridViewTextBoxColumn
      // 
      this._ResultDataGridViewTextBoxColumn.FillWeight = 108.7248F;
      this._ResultDataGridViewTextBoxColumn.MinimumWidth = 108;
      this._ResultDataGridViewTextBoxColumn.Name = "dataGridViewTextBoxColumn288";
      this._ResultDataGridViewTextBoxColumn.ReadOnly = true;
      this._ResultDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // lblHeadline
      // 
      this.lblHeadline.AutoSize = true;
      this.lblHeadline.Location = new System.Drawing.Point(21, 18);
      this.lblHeadline.Name = "lblHeadline";
      this.lblHeadline.Size = new System.Drawing.Size(35, 13);
      this.lblHeadline.TabIndex = 5;
      this.lblHeadline.Text = "label1";
      // 
      // btnDetails
      // 
      this.btnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDetails.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Magnifer_Enabled;
      this.btnDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnDetails.Location = new System.Drawing.Point(557, 182);
      this.btnDetails.Name = "btnDetails";
      this.btnDetails.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
      this.btnDetails.Size = new System.Drawing.Size(87, 24);
      this.btnDetails.TabIndex = 6;
      this.btnDetails.Text = "&Details";
      this.btnDetails.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnDetails.UseVisualStyleBackColor = true;
      // 
      // pnlRecalibration
      // 
      this.pnlRecalibration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlRecalibration.Controls.Add(this.btnRecalibrate);
      this.pnlRecalibration.Controls.Add(this.lblInformation);
      this.pnlRecalibration.Controls.Add(this.lblExclamation);
      this.pnlRecalibration.Controls.Add(this.pbInfo);
      this.pnlRecalibration.Controls.Add(this.pbExclamation);
      this.pnlRecalibration.Location = new System.Drawing.Point(41, 207);
      this.pnlRecalibration.MinimumSize = new System.Drawing.Size(596, 0);
      this.pnlRecalibration.Name = "pnlRecalibration";
      this.pnlRecalibration.Size = new System.Drawing.Size(603, 202);
      this.pnlRecalibration.TabIndex = 7;
      // 
      // btnRecalibrate
      // 
      this.btnRecalibrate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnRecalibrate.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Return_Enabled;
      this.btnRecalibrate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnRecalibrate.Location = new System.Drawing.Point(349, 137);
      this.btnRecalibrate.Name = "btnRecalibrate";
      this.btnRecalibrate.Padding = new System.Windows.Forms.Padding(5, 0, 7, 0);
      this.btnRecalibrate.Size = new System.Drawing.Size(254, 24);
      this.btnRecalibrate.TabIndex = 6;
      this.btnRecalibrate.Text = "button1";
      this.btnRecalibrate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btnRecalibrate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnRecalibrate.UseVisualStyleBackColor = true;
      // 
      // lblInformation
      // 
      this.lblInformation.Location = new System.Drawing.Point(28, 114);
      this.lblInformation.Name = "lblInformation";
      this.lblInformation.Size = new System.Drawing.Size(565, 61);
      this.lblInformation.TabIndex = 5;
      this.lblInformation.Text = "label2";
      // 
      // lblExclamation
      // 
      this.lblExclamation.Location = new System.Drawing.Point(28, 32);
      this.lblExclamation.Name = "lblExclamation";
      this.lblExclamation.Size = new System.Drawing.Size(565, 84);
      this.lblExclamation.TabIndex = 4;
      this.lblExclamation.Text = "label1";
      // 
      // pbInfo
      // 
      this.pbInfo.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Information_Enabled;
      this.pbInfo.Location = new System.Drawing.Point(0, 112);
      this.pbInfo.Name = "pbInfo";
      this.pbInfo.Size = new System.Drawing.Size(18, 15);
      this.pbInfo.TabIndex = 2;
      this.pbInfo.TabStop = false;
      // 
      // pbExclamation
      // 
      this.pbExclamation.Image = global::QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Exclamation_Mark_Enabled;
      this.pbExclamation.Location = new System.Drawing.Point(0, 30);
      this.pbExclamation.Name = "pbExclamation";
      this.pbExclamation.Size = new System.Drawing.Size(18, 15);
      this.pbExclamation.TabIndex = 1;
      this.pbExclamation.TabStop = false;
      // 
      // QuarorioCaliWizardEvaluateStep
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.BackColor = System.Drawing.Color.White;
      this.CausesValidation = false;
      this.Controls.Add(this.pnlRecalibration);
      this.Controls.Add(this.btnDetails);
      this.Controls.Add(this.lblHeadline);
      this.Controls.Add(this.pnlActionGrid);
      this.MinimumSize = new System.Drawing.Size(690, 445);
      this.Name = "QuarorioCaliWizardEvaluateStep";
      this.Size = new System.Drawing.Size(690, 445);
      this.Resize += new System.EventHandler(this.QuarorioCaliWizardEvaluateStep_Resize);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuarorioCaliWizardEvaluateStep_Paint);
      this.pnlActionGrid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.actionGridView)).EndInit();
      this.pnlRecalibration.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbExclamation)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private ActionGridView actionGridView;
    private PictureBox pbExclamation;
    private PictureBox pbInfo;
    private Label lblExclamation;
    private Label lblInformation;
    private Button btnDetails;
    private Panel pnlRecalibration;
    private Button btnRecalibrate;
    private DataGridViewTextBoxColumn _IterationDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn _AverageDeltaEDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn _MaxDeltaEDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn _AverageDeltaLDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn _MaxDeltaLDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn _ResultDataGridViewTextBoxColumn;
  }
}
