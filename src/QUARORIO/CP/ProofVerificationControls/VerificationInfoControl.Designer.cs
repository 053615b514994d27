namespace QUARORIO.CP.ProofVerificationControls
{
    partial class VerificationInfoControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerificationInfoControl));
            this._buttonPrintReport = new System.Windows.Forms.Button();
            this._buttonShowReport = new System.Windows.Forms.Button();
            this._tableLayoutPanelVerificationItems = new System.Windows.Forms.TableLayoutPanel();
            this._labelRulesErrorMessage = new System.Windows.Forms.Label();
            this._buttonPrintLabel = new System.Windows.Forms.Button();
            this.lblControlStripValue = new System.Windows.Forms.Label();
            this.lblProofStandardValue = new System.Windows.Forms.Label();
            this.lblControlStrip = new System.Windows.Forms.Label();
            this.lblProofStandard = new System.Windows.Forms.Label();
            this._btnViewResultsGamutViewer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _buttonPrintReport
            // 
            resources.ApplyResources(this._buttonPrintReport, "_buttonPrintReport");
            this._buttonPrintReport.Name = "_buttonPrintReport";
            this._buttonPrintReport.UseVisualStyleBackColor = true;
            this._buttonPrintReport.Click += new System.EventHandler(this._buttonPrintReport_Click);
            // 
            // _buttonShowReport
            // 
            resources.ApplyResources(this._buttonShowReport, "_buttonShowReport");
            this._buttonShowReport.Name = "_buttonShowReport";
            this._buttonShowReport.UseVisualStyleBackColor = true;
            this._buttonShowReport.Click += new System.EventHandler(this._buttonShowReport_Click);
            // 
            // _tableLayoutPanelVerificationItems
            // 
            resources.ApplyResources(this._tableLayoutPanelVerificationItems, "_tableLayoutPanelVerificationItems");
            this._tableLayoutPanelVerificationItems.Name = "_tableLayoutPanelVerificationItems";
            // 
            // _labelRulesErrorMessage
            // 
            this._labelRulesErrorMessage.AutoEllipsis = true;
            this._labelRulesErrorMessage.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this._labelRulesErrorMessage, "_labelRulesErrorMessage");
            this._labelRulesErrorMessage.Name = "_labelRulesErrorMessage";
            // 
            // _buttonPrintLabel
            // 
            resources.ApplyResources(this._buttonPrintLabel, "_buttonPrintLabel");
            this._buttonPrintLabel.Name = "_buttonPrintLabel";
            this._buttonPrintLabel.UseVisualStyleBackColor = true;
            this._buttonPrintLabel.Click += new System.EventHandler(this._buttonPrintLabel_Click);
            // 
            // lblControlStripValue
            // 
            resources.ApplyResources(this.lblControlStripValue, "lblControlStripValue");
            this.lblControlStripValue.AutoEllipsis = true;
            this.lblControlStripValue.Name = "lblControlStripValue";
            // 
            // lblProofStandardValue
            // 
            resources.ApplyResources(this.lblProofStandardValue, "lblProofStandardValue");
            this.lblProofStandardValue.Name = "lblProofStandardValue";
            // 
            // lblControlStrip
            // 
            resources.ApplyResources(this.lblControlStrip, "lblControlStrip");
            this.lblControlStrip.Name = "lblControlStrip";
            // 
            // lblProofStandard
            // 
            resources.ApplyResources(this.lblProofStandard, "lblProofStandard");
            this.lblProofStandard.Name = "lblProofStandard";
            // 
            // _btnViewResultsGamutViewer
            // 
            resources.ApplyResources(this._btnViewResultsGamutViewer, "_btnViewResultsGamutViewer");
            this._btnViewResultsGamutViewer.Name = "_btnViewResultsGamutViewer";
            this._btnViewResultsGamutViewer.UseVisualStyleBackColor = true;
            this._btnViewResultsGamutViewer.Click += new System.EventHandler(this._btnViewResultsGamutViewer_Click);
            // 
            // VerificationInfoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._btnViewResultsGamutViewer);
            this.Controls.Add(this.lblControlStripValue);
            this.Controls.Add(this.lblProofStandardValue);
            this.Controls.Add(this.lblControlStrip);
            this.Controls.Add(this.lblProofStandard);
            this.Controls.Add(this._buttonPrintReport);
            this.Controls.Add(this._buttonShowReport);
            this.Controls.Add(this._tableLayoutPanelVerificationItems);
            this.Controls.Add(this._labelRulesErrorMessage);
            this.Controls.Add(this._buttonPrintLabel);
            this.Name = "VerificationInfoControl";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _buttonPrintReport;
        private System.Windows.Forms.Button _buttonShowReport;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelVerificationItems;
        private System.Windows.Forms.Label _labelRulesErrorMessage;
        private System.Windows.Forms.Button _buttonPrintLabel;
        private System.Windows.Forms.Label lblControlStripValue;
        private System.Windows.Forms.Label lblProofStandardValue;
        private System.Windows.Forms.Label lblControlStrip;
        private System.Windows.Forms.Label lblProofStandard;
        private System.Windows.Forms.Button _btnViewResultsGamutViewer;
    }
}
