namespace QUARORIO.CP.Workflow
{
    partial class AddFileNameFilterDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mFileFilterLabel;
        private System.Windows.Forms.TextBox mFileFilterTextBox;
        private System.Windows.Forms.Panel mBottomPanel;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button mOkButton;
        private System.Windows.Forms.Button mCancelButton;
        private QUARORIO.CP.Dialogs.ErrorVisualizer mErrorVisualizer;
        private System.Windows.Forms.Panel mCentrePanel;
        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private System.Windows.Forms.Panel mInnerPanel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mComboFilter;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFileNameFilterDialog));
            this.mFileFilterLabel = new System.Windows.Forms.Label();
            this.mFileFilterTextBox = new System.Windows.Forms.TextBox();
            this.mBottomPanel = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mOkButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mErrorVisualizer = new QUARORIO.CP.Dialogs.ErrorVisualizer();
            this.mCentrePanel = new System.Windows.Forms.Panel();
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this.mInnerPanel = new System.Windows.Forms.Panel();
            this.mComboFilter = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mBottomPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mCentrePanel.SuspendLayout();
            this.mBluePanel.SuspendLayout();
            this.mInnerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mFileFilterLabel
            // 
            resources.ApplyResources(this.mFileFilterLabel, "mFileFilterLabel");
            this.mFileFilterLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mFileFilterLabel.Name = "mFileFilterLabel";
            // 
            // mFileFilterTextBox
            // 
            resources.ApplyResources(this.mFileFilterTextBox, "mFileFilterTextBox");
            this.mFileFilterTextBox.Name = "mFileFilterTextBox";
            // 
            // mBottomPanel
            // 
            this.mBottomPanel.BackColor = System.Drawing.Color.White;
            this.mBottomPanel.Controls.Add(this.button1);
            this.mBottomPanel.Controls.Add(this.button2);
            resources.ApplyResources(this.mBottomPanel, "mBottomPanel");
            this.mBottomPanel.Name = "mBottomPanel";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.mOkButton);
            this.panel1.Controls.Add(this.mCancelButton);
            this.panel1.Controls.Add(this.mErrorVisualizer);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mOkButton
            // 
            resources.ApplyResources(this.mOkButton, "mOkButton");
            this.mOkButton.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.UseVisualStyleBackColor = true;
            this.mOkButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // mErrorVisualizer
            // 
            resources.ApplyResources(this.mErrorVisualizer, "mErrorVisualizer");
            this.mErrorVisualizer.BackColor = System.Drawing.Color.Transparent;
            this.mErrorVisualizer.MessageLabelAutoEllipsis = false;
            this.mErrorVisualizer.MessageStartString = "Message {0}/{1}";
            this.mErrorVisualizer.Name = "mErrorVisualizer";
            this.mErrorVisualizer.ProductColor = System.Drawing.Color.White;
            // 
            // mCentrePanel
            // 
            this.mCentrePanel.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this.mCentrePanel, "mCentrePanel");
            this.mCentrePanel.Name = "mCentrePanel";
            // 
            // mBluePanel
            // 
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mBluePanel.Controls.Add(this.mInnerPanel);
            this.mBluePanel.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // mInnerPanel
            // 
            resources.ApplyResources(this.mInnerPanel, "mInnerPanel");
            this.mInnerPanel.BackColor = System.Drawing.Color.White;
            this.mInnerPanel.Controls.Add(this.mComboFilter);
            this.mInnerPanel.Controls.Add(this.mFileFilterLabel);
            this.mInnerPanel.Controls.Add(this.mFileFilterTextBox);
            this.mInnerPanel.Name = "mInnerPanel";
            // 
            // mComboFilter
            // 
            this.mComboFilter.AutoAdjustItemHeight = false;
            this.mComboFilter.AutoSizeDropDownWidth = true;
            this.mComboFilter.BackColor = System.Drawing.Color.White;
            this.mComboFilter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mComboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboFilter.ForeColor = System.Drawing.Color.Black;
            this.mComboFilter.FormattingEnabled = true;
            resources.ApplyResources(this.mComboFilter, "mComboFilter");
            this.mComboFilter.Name = "mComboFilter";
            this.mComboFilter.ParentDatagridViewRowIndex = 0;
            this.mComboFilter.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mComboFilter.SeparatorHeight = 1;
            this.mComboFilter.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mComboFilter.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mComboFilter.ShowToolTip = true;
            this.mComboFilter.UseBackColorForDisabledState = false;
            this.mComboFilter.SelectedIndexChanged += new System.EventHandler(this.mComboFilter_SelectedIndexChanged);
            // 
            // AddFileNameFilterDialog
            // 
            this.AcceptButton = this.mOkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.mCentrePanel);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddFileNameFilterDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddFileNameFilterDialogLoad);
            this.mBottomPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.mCentrePanel.ResumeLayout(false);
            this.mBluePanel.ResumeLayout(false);
            this.mInnerPanel.ResumeLayout(false);
            this.mInnerPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
