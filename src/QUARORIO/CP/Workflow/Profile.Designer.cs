namespace QUARORIO.CP.Workflow
{
    partial class Profile
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Profile));
            this._openFileBoxProfile = new QUARORIO.Controls.OpenFileBox();
            this._checkBoxColourDomain = new System.Windows.Forms.CheckBox();
            this._labelProfile = new System.Windows.Forms.Label();
            this._labelRenderingIntend = new System.Windows.Forms.Label();
            this._comboBoxRenderingIntend = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._controlExtenderProviderPreColorProcess = new QUARORIO.Dialog.ControlExtenderProvider(this.components);
            this.cbEmbedded = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.SuspendLayout();
            // 
            // _openFileBoxProfile
            // 
            resources.ApplyResources(this._openFileBoxProfile, "_openFileBoxProfile");
            this._openFileBoxProfile.DefaultPathForOpenFileDlg = "";
            this._openFileBoxProfile.dialogDir = "";
            this._openFileBoxProfile.dialogFilename = "";
            this._openFileBoxProfile.dialogTitle = "Conversion Profile";
            this._openFileBoxProfile.EnableTextBox = true;
            this._openFileBoxProfile.ExtraValidator = null;
            this._openFileBoxProfile.fileName = "";
            this._openFileBoxProfile.FireOnlyIfExist = false;
            this._openFileBoxProfile.FullPathToolTip = false;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._openFileBoxProfile, "");
            this._openFileBoxProfile.Multiselect = false;
            this._openFileBoxProfile.Name = "_openFileBoxProfile";
            this._openFileBoxProfile.onlyDialog = false;
            this._openFileBoxProfile.validateName = true;
            this._openFileBoxProfile.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this._openFileBoxProfile_FileNameChanged);
            // 
            // _checkBoxColourDomain
            // 
            resources.ApplyResources(this._checkBoxColourDomain, "_checkBoxColourDomain");
            this._checkBoxColourDomain.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._checkBoxColourDomain, "");
            this._checkBoxColourDomain.Name = "_checkBoxColourDomain";
            this._checkBoxColourDomain.UseVisualStyleBackColor = true;
            this._checkBoxColourDomain.CheckedChanged += new System.EventHandler(this.CheckBoxColourDomainCheckedChanged);
            // 
            // _labelProfile
            // 
            resources.ApplyResources(this._labelProfile, "_labelProfile");
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._labelProfile, "");
            this._labelProfile.Name = "_labelProfile";
            // 
            // _labelRenderingIntend
            // 
            resources.ApplyResources(this._labelRenderingIntend, "_labelRenderingIntend");
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._labelRenderingIntend, "");
            this._labelRenderingIntend.Name = "_labelRenderingIntend";
            // 
            // _comboBoxRenderingIntend
            // 
            resources.ApplyResources(this._comboBoxRenderingIntend, "_comboBoxRenderingIntend");
            this._comboBoxRenderingIntend.AutoAdjustItemHeight = false;
            this._comboBoxRenderingIntend.AutoSizeDropDownWidth = true;
            this._comboBoxRenderingIntend.BackColor = System.Drawing.Color.White;
            this._comboBoxRenderingIntend.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboBoxRenderingIntend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxRenderingIntend.ForeColor = System.Drawing.Color.Black;
            this._comboBoxRenderingIntend.FormattingEnabled = true;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._comboBoxRenderingIntend, "");
            this._comboBoxRenderingIntend.Name = "_comboBoxRenderingIntend";
            this._comboBoxRenderingIntend.ParentDatagridViewRowIndex = 0;
            this._comboBoxRenderingIntend.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxRenderingIntend.SeparatorHeight = 1;
            this._comboBoxRenderingIntend.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboBoxRenderingIntend.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxRenderingIntend.ShowToolTip = true;
            this._comboBoxRenderingIntend.SelectedIndexChanged += new System.EventHandler(this._comboBoxRenderingIntend_SelectedIndexChanged);
            // 
            // _controlExtenderProviderPreColorProcess
            // 
            this._controlExtenderProviderPreColorProcess.BackColor = System.Drawing.Color.White;
            this._controlExtenderProviderPreColorProcess.GroupIDList = ((System.Collections.Generic.List<QUARORIO.CP.Validation.UpdateGroup>)(resources.GetObject("_controlExtenderProviderPreColorProcess.GroupIDList")));
            resources.ApplyResources(this._controlExtenderProviderPreColorProcess, "_controlExtenderProviderPreColorProcess");
            this._controlExtenderProviderPreColorProcess.Name = "_controlExtenderProviderPreColorProcess";
            this._controlExtenderProviderPreColorProcess.TabStop = false;
            this._controlExtenderProviderPreColorProcess.UICheckerEnable = false;
            this._controlExtenderProviderPreColorProcess.UpdateControls += new System.EventHandler<System.EventArgs>(this._controlExtenderProvider_PreColorProcess_UpdateControls);
            // 
            // cbEmbedded
            // 
            resources.ApplyResources(this.cbEmbedded, "cbEmbedded");
            this.cbEmbedded.AutoAdjustItemHeight = false;
            this.cbEmbedded.AutoSizeDropDownWidth = true;
            this.cbEmbedded.BackColor = System.Drawing.Color.White;
            this.cbEmbedded.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbEmbedded.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEmbedded.ForeColor = System.Drawing.Color.Black;
            this.cbEmbedded.FormattingEnabled = true;
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this.cbEmbedded, "");
            this.cbEmbedded.Name = "cbEmbedded";
            this.cbEmbedded.ParentDatagridViewRowIndex = 0;
            this.cbEmbedded.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cbEmbedded.SeparatorHeight = 1;
            this.cbEmbedded.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.cbEmbedded.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbEmbedded.ShowToolTip = true;
            this.cbEmbedded.SelectedIndexChanged += new System.EventHandler(this.cbEmbedded_SelectedIndexChanged);
            // 
            // Profile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cbEmbedded);
            this.Controls.Add(this._controlExtenderProviderPreColorProcess);
            this.Controls.Add(this._comboBoxRenderingIntend);
            this.Controls.Add(this._labelRenderingIntend);
            this.Controls.Add(this._labelProfile);
            this.Controls.Add(this._checkBoxColourDomain);
            this.Controls.Add(this._openFileBoxProfile);
            resources.ApplyResources(this, "$this");
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this, "");
            this.Name = "Profile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.OpenFileBox _openFileBoxProfile;
        private System.Windows.Forms.CheckBox _checkBoxColourDomain;
        private System.Windows.Forms.Label _labelProfile;
        private System.Windows.Forms.Label _labelRenderingIntend;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxRenderingIntend;
        protected QUARORIO.Dialog.ControlExtenderProvider _controlExtenderProviderPreColorProcess;
        private QUARORIO.Controls.QuarorioSeparatorComboBox cbEmbedded;
    }
}
