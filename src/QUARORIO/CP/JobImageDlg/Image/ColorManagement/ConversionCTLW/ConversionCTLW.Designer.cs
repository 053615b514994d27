namespace QUARORIO.CP.JobImageDlg.Image.ColorManagement.ConversionCTLW
{
    partial class ConversionCTLW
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConversionCTLW));
            this._openFileBoxICCSimulationProfile = new QUARORIO.Controls.OpenFileBox();
            this._groupBoxLineBottom = new QUARORIO.Controls.GroupBoxLine();
            this._groupBoxLineTop = new QUARORIO.Controls.GroupBoxLine();
            this._labelProofConditionICCSimulationProfile = new System.Windows.Forms.Label();
            this._controlExtenderProviderPreColorProcess = new QUARORIO.Dialog.ControlExtenderProvider(this.components);
            this._checkBoxSyncWithCT = new System.Windows.Forms.CheckBox();
            this._profileMultiColour = new Profile();
            this._profileGray = new Profile();
            this._profileLAB = new Profile();
            this._profileRGB = new Profile();
            this._profileCMYK = new Profile();
            this.checkBoxPDF = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _openFileBoxICCSimulationProfile
            // 
            resources.ApplyResources(this._openFileBoxICCSimulationProfile, "_openFileBoxICCSimulationProfile");
            this._openFileBoxICCSimulationProfile.DefaultPathForOpenFileDlg = "";
            this._openFileBoxICCSimulationProfile.dialogDir = "";
            this._openFileBoxICCSimulationProfile.dialogFilename = "";
            this._openFileBoxICCSimulationProfile.dialogFilter = "";
            this._openFileBoxICCSimulationProfile.dialogTitle = "";
            this._openFileBoxICCSimulationProfile.EnableTextBox = true;
            this._openFileBoxICCSimulationProfile.ExtraValidator = null;
            this._openFileBoxICCSimulationProfile.fileName = "";
            this._openFileBoxICCSimulationProfile.FireOnlyIfExist = false;
            this._openFileBoxICCSimulationProfile.FullPathToolTip = false;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._openFileBoxICCSimulationProfile, "");
            this._openFileBoxICCSimulationProfile.Multiselect = false;
            this._openFileBoxICCSimulationProfile.Name = "_openFileBoxICCSimulationProfile";
            this._openFileBoxICCSimulationProfile.onlyDialog = false;
            this._openFileBoxICCSimulationProfile.validateName = true;
            this._openFileBoxICCSimulationProfile.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this._openFileBoxICCSimulationProfile_FileNameChanged);
            // 
            // _groupBoxLineBottom
            // 
            resources.ApplyResources(this._groupBoxLineBottom, "_groupBoxLineBottom");
            this._groupBoxLineBottom.Checked = false;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._groupBoxLineBottom, "");
            this._groupBoxLineBottom.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this._groupBoxLineBottom.Name = "_groupBoxLineBottom";
            this._groupBoxLineBottom.RadioBahavior = false;
            this._groupBoxLineBottom.ShowCheckBox = false;
            this._groupBoxLineBottom.TabStop = false;
            this._groupBoxLineBottom.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // _groupBoxLineTop
            // 
            resources.ApplyResources(this._groupBoxLineTop, "_groupBoxLineTop");
            this._groupBoxLineTop.Checked = false;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._groupBoxLineTop, "");
            this._groupBoxLineTop.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
            this._groupBoxLineTop.Name = "_groupBoxLineTop";
            this._groupBoxLineTop.RadioBahavior = false;
            this._groupBoxLineTop.ShowCheckBox = false;
            this._groupBoxLineTop.TabStop = false;
            this._groupBoxLineTop.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            // 
            // _labelProofConditionICCSimulationProfile
            // 
            resources.ApplyResources(this._labelProofConditionICCSimulationProfile, "_labelProofConditionICCSimulationProfile");
            this._labelProofConditionICCSimulationProfile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._labelProofConditionICCSimulationProfile, "");
            this._labelProofConditionICCSimulationProfile.Name = "_labelProofConditionICCSimulationProfile";
            // 
            // _controlExtenderProviderPreColorProcess
            // 
            this._controlExtenderProviderPreColorProcess.BackColor = System.Drawing.Color.White;
            this._controlExtenderProviderPreColorProcess.GroupIDList = ((System.Collections.Generic.List<QUARORIO.CP.Validation.UpdateGroup>)(resources.GetObject("_controlExtenderProviderPreColorProcess.GroupIDList")));
            resources.ApplyResources(this._controlExtenderProviderPreColorProcess, "_controlExtenderProviderPreColorProcess");
            this._controlExtenderProviderPreColorProcess.Name = "_controlExtenderProviderPreColorProcess";
            this._controlExtenderProviderPreColorProcess.UICheckerEnable = false;
            this._controlExtenderProviderPreColorProcess.UpdateControls += new System.EventHandler<System.EventArgs>(this._controlExtenderProviderPreColorProcess_UpdateControls);
            // 
            // _checkBoxSyncWithCT
            // 
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._checkBoxSyncWithCT, "");
            resources.ApplyResources(this._checkBoxSyncWithCT, "_checkBoxSyncWithCT");
            this._checkBoxSyncWithCT.Name = "_checkBoxSyncWithCT";
            this._checkBoxSyncWithCT.UseVisualStyleBackColor = true;
            this._checkBoxSyncWithCT.CheckedChanged += new System.EventHandler(this._checkBoxSyncWithCT_CheckedChanged);
            // 
            // _profileMultiColour
            // 
            resources.ApplyResources(this._profileMultiColour, "_profileMultiColour");
            this._profileMultiColour.BackColor = System.Drawing.Color.Transparent;
            this._profileMultiColour.ColourDomainString = "Color Domain";
            this._profileMultiColour.DialogControler = null;
            this._profileMultiColour.EnableICCSimulationProfileHandler = null;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._profileMultiColour, "");
            this._profileMultiColour.IsLW = false;
            this._profileMultiColour.IsManual = false;
            this._profileMultiColour.Name = "_profileMultiColour";
            // 
            // _profileGray
            // 
            resources.ApplyResources(this._profileGray, "_profileGray");
            this._profileGray.BackColor = System.Drawing.Color.Transparent;
            this._profileGray.ColourDomainString = "Color Domain";
            this._profileGray.DialogControler = null;
            this._profileGray.EnableICCSimulationProfileHandler = null;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._profileGray, "");
            this._profileGray.IsLW = false;
            this._profileGray.IsManual = false;
            this._profileGray.Name = "_profileGray";
            // 
            // _profileLAB
            // 
            resources.ApplyResources(this._profileLAB, "_profileLAB");
            this._profileLAB.BackColor = System.Drawing.Color.Transparent;
            this._profileLAB.ColourDomainString = "Color Domain";
            this._profileLAB.DialogControler = null;
            this._profileLAB.EnableICCSimulationProfileHandler = null;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._profileLAB, "");
            this._profileLAB.IsLW = false;
            this._profileLAB.IsManual = false;
            this._profileLAB.Name = "_profileLAB";
            // 
            // _profileRGB
            // 
            resources.ApplyResources(this._profileRGB, "_profileRGB");
            this._profileRGB.BackColor = System.Drawing.Color.Transparent;
            this._profileRGB.ColourDomainString = "Color Domain";
            this._profileRGB.DialogControler = null;
            this._profileRGB.EnableICCSimulationProfileHandler = null;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._profileRGB, "");
            this._profileRGB.IsLW = false;
            this._profileRGB.IsManual = false;
            this._profileRGB.Name = "_profileRGB";
            // 
            // _profileCMYK
            // 
            resources.ApplyResources(this._profileCMYK, "_profileCMYK");
            this._profileCMYK.BackColor = System.Drawing.Color.Transparent;
            this._profileCMYK.ColourDomainString = "Color Domain";
            this._profileCMYK.DialogControler = null;
            this._profileCMYK.EnableICCSimulationProfileHandler = null;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._profileCMYK, "");
            this._profileCMYK.IsLW = false;
            this._profileCMYK.IsManual = false;
            this._profileCMYK.Name = "_profileCMYK";
            // 
            // checkBoxPDF
            // 
            resources.ApplyResources(this.checkBoxPDF, "checkBoxPDF");
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this.checkBoxPDF, "");
            this.checkBoxPDF.Name = "checkBoxPDF";
            this.checkBoxPDF.UseVisualStyleBackColor = true;
            this.checkBoxPDF.CheckedChanged += new System.EventHandler(this.checkBoxPDF_CheckedChanged);
            // 
            // ConversionCTLW
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.checkBoxPDF);
            this.Controls.Add(this._controlExtenderProviderPreColorProcess);
            this.Controls.Add(this._profileMultiColour);
            this.Controls.Add(this._profileGray);
            this.Controls.Add(this._profileLAB);
            this.Controls.Add(this._profileRGB);
            this.Controls.Add(this._profileCMYK);
            this.Controls.Add(this._groupBoxLineTop);
            this.Controls.Add(this._checkBoxSyncWithCT);
            this.Controls.Add(this._openFileBoxICCSimulationProfile);
            this.Controls.Add(this._groupBoxLineBottom);
            this.Controls.Add(this._labelProofConditionICCSimulationProfile);
            resources.ApplyResources(this, "$this");
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this, "");
            this.Name = "ConversionCTLW";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected Profile _profileCMYK;
        protected Profile _profileRGB;
        protected Profile _profileLAB;
        protected Profile _profileGray;
        protected Profile _profileMultiColour;
        protected QUARORIO.Controls.OpenFileBox _openFileBoxICCSimulationProfile;
        protected QUARORIO.Controls.GroupBoxLine _groupBoxLineBottom;
        protected QUARORIO.Controls.GroupBoxLine _groupBoxLineTop;
        protected System.Windows.Forms.Label _labelProofConditionICCSimulationProfile;
        protected QUARORIO.Dialog.ControlExtenderProvider _controlExtenderProviderPreColorProcess;
        protected System.Windows.Forms.CheckBox _checkBoxSyncWithCT;
        private System.Windows.Forms.CheckBox checkBoxPDF;
    }
}
