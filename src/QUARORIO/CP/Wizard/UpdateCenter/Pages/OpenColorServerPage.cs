/*
 * A wizard step page that collects a database location and an automatic-install preference. Init
 * must run after construction: it fills the combo box from the comma-separated list of recent
 * connections saved in app config, then loads the auto-install flag from the current user's
 * registry into the checkbox. Editing the combo text raises SourceChanged with that text. Toggling
 * the checkbox writes the flag back to the registry and then raises AutoInstallChanged.
 */
using System;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.Controller.MultiColorProofStandard;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.SDK.Controls;
using QUARORIO.Tools.Registry;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
    public class OpenColorServerPage : StepPage, ISourcePage
    {
        #region Fields

        private const string RegPath = @"Software\QUARORIO\UpdateCenter";
        private const string RegKeyName = "AutoInstallFromOpenColorServer";

        private QuarorioStandardDialogPersistence _quarorioStandardDialogPersistence;

        private System.ComponentModel.IContainer components;
        private Label _labelDatabaseLocation;
        private QuarorioSeparatorComboBox _comboBoxDatabaseLocation;
        private CheckBox _cbAutoInstall;

        #endregion

        public OpenColorServerPage()
        {
            InitializeComponent();
            _titleLabel.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_TitleOpenColor;
            _descriptionLabel.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_DescriptionOpenColor;
            _labelDatabaseLocation.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_DatabaseLocation;
            _cbAutoInstall.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_AutomaticallyInstalUpdates;
            _headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.Gray4);
            if (ProductPalette.Current.UseFlatButtons)
            {
                _headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.Gray4);
            }
        }

        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        public event EventHandler<CheckedChangedEventArgs> AutoInstallChanged;

        public void Init()
        {
            _quarorioStandardDialogPersistence = new QuarorioStandardDialogPersistence();
            _quarorioStandardDialogPersistence.RestorePersistenceDataFromAppConfig();

            // If the persistence data has no entry under this key, the combo box gets no items and
            // the user must type a location.
            if (_quarorioStandardDialogPersistence.PersistenceData.ContainsKey("TenLastUsedDataBaseConnections"))
            {
                var lastUsedDataBaseConnections = _quarorioStandardDialogPersistence.PersistenceData["TenLastUsedDataBaseConnections"];
                // Empty segments are skipped below, so "a,,b," adds only "a" and "b". Duplicates
                // are added as they appear.
                var lastUsedDataBaseConnectionsArray = lastUsedDataBaseConnections.Split(new[] { ',' });
                foreach (var lastUsedDataBaseConnection in lastUsedDataBaseConnectionsArray)
                {
                    if (!string.IsNullOrEmpty(lastUsedDataBaseConnection))
                    { 
                        _comboBoxDatabaseLocation.Items.Add(lastUsedDataBaseConnection);
                    }
                }
            }
            // Runs after the items are loaded. If the stored value is true, setting Checked fires
            // CheckedChanged, which writes the value back and raises AutoInstallChanged for any
            // handlers attached before Init.
            ReadAutoInstallFromRegistry();
        }

        /// <summary>
        /// Assigning this property raises TextChanged whenever the text actually changes, so
        /// SourceChanged fires for programmatic changes as well as for typing.
        /// </summary>
        public string SearchPath
        {
            get { return _comboBoxDatabaseLocation.Text; }
            set { _comboBoxDatabaseLocation.Text = value; }
        }

        private void _comboBoxDatabaseLocation_TextChanged(object sender, EventArgs e)
        {
            if (SourceChanged != null)
            {
                SourceChanged(this, new SourceChangedEventArgs(_comboBoxDatabaseLocation.Text));
            }
        }

        private void SaveAutoInstallToRegistry()
        {
            var val = _cbAutoInstall.Checked;
            try
            {
                // If the write fails, the exception is only logged, and the checkbox keeps the
                // state the user chose.
                RegTool.WriteRegistryObjectCurrentUser(RegPath, RegKeyName, val);
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
        }

        private void ReadAutoInstallFromRegistry()
        {
            var val = false;
            try
            {
                // A missing value falls back to "false". bool.Parse ignores case, and any other
                // string throws; that exception is logged and the checkbox is left unchecked.
                val = bool.Parse(RegTool.ReadRegistryStringCurrentUser(RegPath, RegKeyName, "false"));
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
            _cbAutoInstall.Checked = val;
        }

        /// <summary>
        /// Fires on every change of Checked, including the assignment made in
        /// ReadAutoInstallFromRegistry. Saving happens before subscribers are notified.
        /// </summary>
        private void _cbAutoInstall_CheckedChanged(object sender, EventArgs e)
        {
            SaveAutoInstallToRegistry();
            if (AutoInstallChanged != null)
            {
                AutoInstallChanged(this, new CheckedChangedEventArgs(_cbAutoInstall.Checked));
            }
        }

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
            this._labelDatabaseLocation = new System.Windows.Forms.Label();
            this._comboBoxDatabaseLocation = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._cbAutoInstall = new System.Windows.Forms.CheckBox();
            this._headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            this._headerPanel.Size = new System.Drawing.Size(560, 95);
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._descriptionLabel.Size = new System.Drawing.Size(424, 47);
            // 
            // _titleLabel
            // 
            this._titleLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
            this._titleLabel.Size = new System.Drawing.Size(440, 40);
            // 
            // _pictureLabel
            // 
            this._pictureLabel.Location = new System.Drawing.Point(457, 3);
            // 
            // _labelDatabaseLocation
            // 
            this._labelDatabaseLocation.AutoSize = true;
            this._labelDatabaseLocation.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._labelDatabaseLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDatabaseLocation.Location = new System.Drawing.Point(13, 142);
            this._labelDatabaseLocation.Name = "_labelDatabaseLocation";
            this._labelDatabaseLocation.Size = new System.Drawing.Size(218, 16);
            this._labelDatabaseLocation.TabIndex = 39;
            this._labelDatabaseLocation.Text = "Database Location (IP Address)";
            this._labelDatabaseLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxDatabaseLocation
            // 
            this._comboBoxDatabaseLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxDatabaseLocation.AutoAdjustItemHeight = false;
            this._comboBoxDatabaseLocation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this._comboBoxDatabaseLocation.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this._comboBoxDatabaseLocation.AutoSizeDropDownWidth = true;
            this._comboBoxDatabaseLocation.BackColor = System.Drawing.Color.White;
            this._comboBoxDatabaseLocation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboBoxDatabaseLocation.Font = new System.Drawing.Font("Verdana", 8.25F);
            this._comboBoxDatabaseLocation.ForeColor = System.Drawing.Color.Black;
            this._comboBoxDatabaseLocation.FormattingEnabled = true;
            this._comboBoxDatabaseLocation.Location = new System.Drawing.Point(14, 162);
            this._comboBoxDatabaseLocation.Name = "_comboBoxDatabaseLocation";
            this._comboBoxDatabaseLocation.ParentDatagridViewRowIndex = 0;
            this._comboBoxDatabaseLocation.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxDatabaseLocation.SeparatorHeight = 1;
            this._comboBoxDatabaseLocation.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboBoxDatabaseLocation.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxDatabaseLocation.ShowToolTip = true;
            this._comboBoxDatabaseLocation.Size = new System.Drawing.Size(522, 22);
            this._comboBoxDatabaseLocation.TabIndex = 41;
            this._comboBoxDatabaseLocation.UseBackColorForDisabledState = true;
            this._comboBoxDatabaseLocation.TextChanged += new System.EventHandler(this._comboBoxDatabaseLocation_TextChanged);
            // 
            // _cbAutoInstall
            // 
            this._cbAutoInstall.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbAutoInstall.AutoSize = true;
            this._cbAutoInstall.Font = new System.Drawing.Font("Verdana", 9.75F);
            this._cbAutoInstall.Location = new System.Drawing.Point(16, 190);
            this._cbAutoInstall.Name = "_cbAutoInstall";
            this._cbAutoInstall.Size = new System.Drawing.Size(217, 20);
            this._cbAutoInstall.TabIndex = 44;
            this._cbAutoInstall.Text = "Automatically install updates";
            this._cbAutoInstall.UseVisualStyleBackColor = true;
            this._cbAutoInstall.CheckedChanged += new System.EventHandler(this._cbAutoInstall_CheckedChanged);
            // 
            // OpenColorServerPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._cbAutoInstall);
            this.Controls.Add(this._labelDatabaseLocation);
            this.Controls.Add(this._comboBoxDatabaseLocation);
            this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "OpenColorServerPage";
            this.Size = new System.Drawing.Size(560, 400);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this._comboBoxDatabaseLocation, 0);
            this.Controls.SetChildIndex(this._labelDatabaseLocation, 0);
            this.Controls.SetChildIndex(this._cbAutoInstall, 0);
            this._headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
