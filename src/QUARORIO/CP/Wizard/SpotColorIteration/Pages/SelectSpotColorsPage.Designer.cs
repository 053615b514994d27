using System.ComponentModel;
using QUARORIO.Controls;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    /// <summary>
    /// Step page for selecting the spot colors to iterate
    /// </summary>
    partial class SelectSpotColorsPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSpotColorsPage));
            this._selectProofingModeLabel = new System.Windows.Forms.Label();
            this._dotProofRadio = new System.Windows.Forms.RadioButton();
            this._cantoneProofRadio = new System.Windows.Forms.RadioButton();
            this._infoImagePictureBox = new System.Windows.Forms.PictureBox();
            this._infoLabel = new System.Windows.Forms.Label();
            this._selectColorLabel = new System.Windows.Forms.Label();
            this._selectAllButton = new System.Windows.Forms.Button();
            this._deselectAllButton = new System.Windows.Forms.Button();
            this._dgwSpotColors = new System.Windows.Forms.DataGridView();
            this._searchTextBox = new System.Windows.Forms.TextBox();
            this._infoPanel = new System.Windows.Forms.Panel();
            this._errorImgPictureBox = new System.Windows.Forms.PictureBox();
            this._noSelectedLabel = new System.Windows.Forms.Label();
            this._selectedLabel = new System.Windows.Forms.Label();
            this._totalLabel = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._progressBarLabel = new System.Windows.Forms.Label();
            this._searchIconPictureBox = new System.Windows.Forms.PictureBox();
            this._testchartTemplatesComboBox = new QuarorioSeparatorComboBox();
            this._headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dgwSpotColors)).BeginInit();
            this._infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorImgPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._searchIconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            resources.ApplyResources(this._headerPanel, "_headerPanel");
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            // 
            // _pictureLabel
            // 
            resources.ApplyResources(this._pictureLabel, "_pictureLabel");
            // 
            // _selectProofingModeLabel
            // 
            resources.ApplyResources(this._selectProofingModeLabel, "_selectProofingModeLabel");
            this._selectProofingModeLabel.Name = "_selectProofingModeLabel";
            // 
            // _dotProofRadio
            // 
            resources.ApplyResources(this._dotProofRadio, "_dotProofRadio");
            this._dotProofRadio.Name = "_dotProofRadio";
            this._dotProofRadio.TabStop = true;
            this._dotProofRadio.UseVisualStyleBackColor = true;
            this._dotProofRadio.CheckedChanged += new System.EventHandler(this._dotProofRadio_CheckedChanged);
            // 
            // _cantoneProofRadio
            // 
            resources.ApplyResources(this._cantoneProofRadio, "_cantoneProofRadio");
            this._cantoneProofRadio.Name = "_cantoneProofRadio";
            this._cantoneProofRadio.TabStop = true;
            this._cantoneProofRadio.UseVisualStyleBackColor = true;
            this._cantoneProofRadio.CheckedChanged += new System.EventHandler(this._cantoneProofRadio_CheckedChanged);
            // 
            // _infoImagePictureBox
            // 
            resources.ApplyResources(this._infoImagePictureBox, "_infoImagePictureBox");
            this._infoImagePictureBox.Name = "_infoImagePictureBox";
            this._infoImagePictureBox.TabStop = false;
            // 
            // _infoLabel
            // 
            resources.ApplyResources(this._infoLabel, "_infoLabel");
            this._infoLabel.Name = "_infoLabel";
            // 
            // _selectColorLabel
            // 
            resources.ApplyResources(this._selectColorLabel, "_selectColorLabel");
            this._selectColorLabel.Name = "_selectColorLabel";
            // 
            // _selectAllButton
            // 
            resources.ApplyResources(this._selectAllButton, "_selectAllButton");
            this._selectAllButton.Name = "_selectAllButton";
            this._selectAllButton.UseVisualStyleBackColor = true;
            this._selectAllButton.Click += new System.EventHandler(this._selectAllButton_Click);
            // 
            // _deselectAllButton
            // 
            resources.ApplyResources(this._deselectAllButton, "_deselectAllButton");
            this._deselectAllButton.Name = "_deselectAllButton";
            this._deselectAllButton.UseVisualStyleBackColor = true;
            this._deselectAllButton.Click += new System.EventHandler(this._deselectAllButton_Click);
            // 
            // _dgwSpotColors
            // 
            this._dgwSpotColors.AllowUserToAddRows = false;
            this._dgwSpotColors.AllowUserToDeleteRows = false;
            this._dgwSpotColors.AllowUserToResizeRows = false;
            this._dgwSpotColors.AlternatingRowsDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
                                                                     {BackColor = System.Drawing.Color.White};
            resources.ApplyResources(this._dgwSpotColors, "_dgwSpotColors");
            this._dgwSpotColors.BackgroundColor = System.Drawing.Color.White;
            this._dgwSpotColors.ColumnHeadersHeightSizeMode =
                System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dgwSpotColors.Name = "_dgwSpotColors";
            this._dgwSpotColors.RowHeadersVisible = false;
            this._dgwSpotColors.RowsDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle
                                                           {BackColor = System.Drawing.Color.FromArgb(239, 239, 239)};
            this._dgwSpotColors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dgwSpotColors.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dgwSpotColors_CellContentClick);
            this._dgwSpotColors.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dgwSpotColors_CellMouseDown);
            this._dgwSpotColors.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._dgwSpotColors_CellPainting);
            this._dgwSpotColors.CurrentCellDirtyStateChanged += new System.EventHandler(this._dgwSpotColors_CurrentCellDirtyStateChanged);
            // 
            // _searchTextBox
            // 
            resources.ApplyResources(this._searchTextBox, "_searchTextBox");
            this._searchTextBox.Name = "_searchTextBox";
            this._searchTextBox.TextChanged += new System.EventHandler(this._searchTextBox_TextChanged);
            this._searchTextBox.Enter += new System.EventHandler(this._searchTextBox_Enter);
            this._searchTextBox.Leave += new System.EventHandler(this._searchTextBox_Leave);
            // 
            // _infoPanel
            // 
            resources.ApplyResources(this._infoPanel, "_infoPanel");
            this._infoPanel.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._infoPanel.Controls.Add(this._errorImgPictureBox);
            this._infoPanel.Controls.Add(this._noSelectedLabel);
            this._infoPanel.Controls.Add(this._selectedLabel);
            this._infoPanel.Controls.Add(this._totalLabel);
            this._infoPanel.Name = "_infoPanel";
            // 
            // _errorImgPictureBox
            // 
            resources.ApplyResources(this._errorImgPictureBox, "_errorImgPictureBox");
            this._errorImgPictureBox.Name = "_errorImgPictureBox";
            this._errorImgPictureBox.TabStop = false;
            // 
            // _noSelectedLabel
            // 
            resources.ApplyResources(this._noSelectedLabel, "_noSelectedLabel");
            this._noSelectedLabel.Name = "_noSelectedLabel";
            // 
            // _selectedLabel
            // 
            resources.ApplyResources(this._selectedLabel, "_selectedLabel");
            this._selectedLabel.Name = "_selectedLabel";
            // 
            // _totalLabel
            // 
            resources.ApplyResources(this._totalLabel, "_totalLabel");
            this._totalLabel.Name = "_totalLabel";
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // _progressBarLabel
            // 
            resources.ApplyResources(this._progressBarLabel, "_progressBarLabel");
            this._progressBarLabel.Name = "_progressBarLabel";
            // 
            // _searchIconPictureBox
            // 
            resources.ApplyResources(this._searchIconPictureBox, "_searchIconPictureBox");
            this._searchIconPictureBox.Name = "_searchIconPictureBox";
            this._searchIconPictureBox.TabStop = false;
            // 
            // _testchartTemplatesComboBox
            // 
            this._testchartTemplatesComboBox.AutoAdjustItemHeight = false;
            this._testchartTemplatesComboBox.AutoSizeDropDownWidth = true;
            this._testchartTemplatesComboBox.BackColor = System.Drawing.Color.White;
            this._testchartTemplatesComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._testchartTemplatesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._testchartTemplatesComboBox, "_testchartTemplatesComboBox");
            this._testchartTemplatesComboBox.ForeColor = System.Drawing.Color.Black;
            this._testchartTemplatesComboBox.FormattingEnabled = true;
            this._testchartTemplatesComboBox.Name = "_testchartTemplatesComboBox";
            this._testchartTemplatesComboBox.ParentDatagridViewRowIndex = 0;
            this._testchartTemplatesComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._testchartTemplatesComboBox.SeparatorHeight = 1;
            this._testchartTemplatesComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._testchartTemplatesComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._testchartTemplatesComboBox.ShowToolTip = true;
            this._testchartTemplatesComboBox.UseBackColorForDisabledState = false;
            this._testchartTemplatesComboBox.SelectedIndexChanged += new System.EventHandler(this._testchartTemplatesComboBox_SelectedIndexChanged);
            // 
            // SelectSpotColorsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._searchIconPictureBox);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._progressBarLabel);
            this.Controls.Add(this._infoPanel);
            this.Controls.Add(this._searchTextBox);
            this.Controls.Add(this._dgwSpotColors);
            this.Controls.Add(this._infoImagePictureBox);
            this.Controls.Add(this._deselectAllButton);
            this.Controls.Add(this._selectAllButton);
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this._testchartTemplatesComboBox);
            this.Controls.Add(this._selectColorLabel);
            this.Controls.Add(this._dotProofRadio);
            this.Controls.Add(this._cantoneProofRadio);
            this.Controls.Add(this._selectProofingModeLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "SelectSpotColorsPage";
            this.Controls.SetChildIndex(this._selectProofingModeLabel, 0);
            this.Controls.SetChildIndex(this._cantoneProofRadio, 0);
            this.Controls.SetChildIndex(this._dotProofRadio, 0);
            this.Controls.SetChildIndex(this._selectColorLabel, 0);
            this.Controls.SetChildIndex(this._testchartTemplatesComboBox, 0);
            this.Controls.SetChildIndex(this._infoLabel, 0);
            this.Controls.SetChildIndex(this._selectAllButton, 0);
            this.Controls.SetChildIndex(this._deselectAllButton, 0);
            this.Controls.SetChildIndex(this._infoImagePictureBox, 0);
            this.Controls.SetChildIndex(this._dgwSpotColors, 0);
            this.Controls.SetChildIndex(this._searchTextBox, 0);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this._infoPanel, 0);
            this.Controls.SetChildIndex(this._progressBarLabel, 0);
            this.Controls.SetChildIndex(this._progressBar, 0);
            this.Controls.SetChildIndex(this._searchIconPictureBox, 0);
            this._headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._infoImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dgwSpotColors)).EndInit();
            this._infoPanel.ResumeLayout(false);
            this._infoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorImgPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._searchIconPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _selectProofingModeLabel;
        private System.Windows.Forms.RadioButton _dotProofRadio;
        private System.Windows.Forms.RadioButton _cantoneProofRadio;
        private QuarorioSeparatorComboBox _testchartTemplatesComboBox;
        private System.Windows.Forms.PictureBox _infoImagePictureBox;
        private System.Windows.Forms.Label _infoLabel;
        private System.Windows.Forms.Label _selectColorLabel;
        private System.Windows.Forms.Button _selectAllButton;
        private System.Windows.Forms.Button _deselectAllButton;
        private System.Windows.Forms.DataGridView _dgwSpotColors;
        private System.Windows.Forms.TextBox _searchTextBox;
        private System.Windows.Forms.Panel _infoPanel;
        private System.Windows.Forms.Label _selectedLabel;
        private System.Windows.Forms.Label _totalLabel;
        private System.Windows.Forms.PictureBox _searchIconPictureBox;
        private System.Windows.Forms.Label _progressBarLabel;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.Label _noSelectedLabel;
        private System.Windows.Forms.PictureBox _errorImgPictureBox;
    }
}
