/*
 * A modal dialog where the user picks a supported blade for a cutting channel and edits its
 * cutting settings in a property grid; the result comes back as settings XML. Constructing it
 * loads the cutting defaults XML and throws if that file is missing. Callers then pass options
 * through Init, may seed an earlier description through the CutDescription setter, and call
 * UpdateData, which fills the blade combo and the grid. Picking a blade swaps the working
 * description for that blade's node from the defaults file. Grid edits and renames are saved at
 * once as blade presets through the cutting descriptor. After OK, CutDescription and
 * CutChannelName read the chosen blade and edited settings back.
 */
namespace QUARORIO.CP.CutDefinitionViews
{
    using Cut;
    using Definitions;
    using System;
    using System.Xml;
    using System.IO;
    using QUARORIO.Controls;
    using System.Linq;
    using QUARORIO.Tools.Attributes;
    using System.Drawing;
    using System.Windows.Forms;
    using global::CPTools.ProductInfo.Boundaries;
    using QUARORIO.CPTypes.ProductInfo;
    using QUARORIO.CPTypes;
    using BasicTypes;
    using QUARORIO.CPTypes.Interfaces;
    using QUARORIO.CPTypes.Printer.Cutting;
    using static QUARORIO.CPTypes.Printer.Cutting.Blades;

    /// <summary>
    /// Cutting descriptor dialog
    /// </summary>
    public class CutChannelDialog : Form
    {
        #region Attributes

        /// <summary>
        /// Options handed in through Init; UpdateData copies the blade collection and cutting
        /// descriptor from here, so Init must come first.
        /// </summary>
        private CuttingChannelOptions _options = new CuttingChannelOptions();
        /// <summary>
        /// XML last produced by the CutDescription getter; FillPropertyGrid uses it only when
        /// _cutDescription is empty.
        /// </summary>
        private string _cuttingPreference = string.Empty;
        /// <summary>
        /// Written only by the CutChannelName setter; the getter reads the combo selection instead.
        /// </summary>
        private string _cutChannelName = string.Empty;
        /// <summary>
        /// Working description XML: seeded by the CutDescription setter and replaced by the
        /// defaults node whenever the blade selection changes.
        /// </summary>
        private string _cutDescription = string.Empty;
        private string _instanceSpecificCutDescription = string.Empty;
        /// <summary>
        /// Reloaded from disk by every GetCuttingDefaultsXml call, so each blade change sees the
        /// file's current contents.
        /// </summary>
        private XmlDocument _cuttingDefaultsXml;

        //Cutting descriptors
        private CuttingChannelOptions _dynamicOptions = new CuttingChannelOptions();
        /// <summary>
        /// Same object as _dynamicOptions.CuttingDescriptor once UpdateData has run; CutDescription
        /// uses it to serialize _settings.
        /// </summary>
        private ICuttingSettingsSerializer _cuttingDescriptor;
        /// <summary>
        /// The live settings object wrapped by the grid page. Grid edits, renames and the
        /// CutDescription getter all change it, and SaveBladePreset persists it. It stays null
        /// until FillPropertyGrid runs.
        /// </summary>
        private ICuttingSettings _settings;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private Label _labelLine;
        private Button _buttonCancel;
        private Button _buttonOK;
        private QuarorioSeparatorComboBox _cbKnifeType;
        private Label _labelKnifeType;
        private QUARORIO.Controls.PropertyControls.PropertyEditor _cutPropertyTable;
        private LinkLabel btnRenameKnifePreset;

        #endregion

        #region Constructors

        public CutChannelDialog()
        {
            InitializeComponent();

            // Set after InitializeComponent, so the palette colors replace the designer's fixed
            // category and description colors.
            _cutPropertyTable.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.FramesEditControlCategoryBackground);
            _cutPropertyTable.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.FramesEditControlFixedTextBackground);

            // Loaded here only to fail early: a missing defaults file makes the constructor throw
            // FileNotFoundException.
            GetCuttingDefaultsXml();

            _cutPropertyTable.FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_DescriptionText;
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
            _cutPropertyTable.DescriptionSplitterPosition = _cutPropertyTable.Size.Height;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the dialog with user preferences
        /// </summary>
        /// <param name="options">The cutting channel options.</param>
        public void Init(CuttingChannelOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Updates the data in UI.
        /// </summary>
        public void UpdateData()
        {
            _dynamicOptions.BladeCollection = _options.BladeCollection;
            _dynamicOptions.CuttingDescriptor = _options.CuttingDescriptor;
            // Must be set before any selection change, because the selection handler fills the
            // grid and CutDescription serializes through this descriptor.
            _cuttingDescriptor = _dynamicOptions.CuttingDescriptor;

            if(_options.PrinterSupportsCutting)
            {
                var supportedBlades = _dynamicOptions.CuttingDescriptor.GetSupportedBladesFromOfferedSet(_dynamicOptions.BladeCollection);

                _cbKnifeType.Items.Clear();

                IComboItem currentBlade = null;
                
                foreach (BladeType blade in supportedBlades)
                {
                    IComboItem bladeComboItem = new ComboItem(Guid.NewGuid(), blade.GetStringForBlade(), blade.ToString());
                    bladeComboItem.Tag = blade;
                    _cbKnifeType.Items.Add(bladeComboItem);

                    // Builds settings from the seeded description on each pass and compares its
                    // blade. The last matching supported blade becomes the one to preselect.
                    if (!string.IsNullOrEmpty(_cutDescription) && blade == _dynamicOptions.CuttingDescriptor.CreateSettings(_cutDescription).CurrentBlade)
                    {
                        currentBlade = bladeComboItem;
                    }
                }

                if (currentBlade != null)
                {
                    // Setting SelectedItem fires _cbKnifeType_SelectedIndexChanged, which
                    // overwrites _cutDescription with the defaults node for that blade. Saving and
                    // restoring it keeps the caller's seeded description, so the grid filled below
                    // shows it rather than the defaults.
                    string storedCutDescription = _cutDescription;
                    _cbKnifeType.SelectedItem = currentBlade;
                    _cutDescription = storedCutDescription;
                }
                else if (_cbKnifeType.Items.Count > 0)
                {
                    // Falls back to the first supported blade. If no blade is supported, nothing
                    // is selected and OK stays disabled.
                    _cbKnifeType.SelectedItem = _cbKnifeType.Items[0];
                }
                else
                {
                    _buttonOK.Enabled = false;
                }

                // In the preselect path this fills the grid from the restored description. In the
                // fallback path it uses the defaults node the selection handler just stored, if
                // one was found.
                FillPropertyGrid(false);
            }
            else
            {
                // Without cutting support the grid is never filled and _settings stays null.
                _cbKnifeType.Enabled = false;
                _buttonOK.Enabled = false;
            }
        }

        #endregion

        #region Property Grid

        private void FillPropertyGrid(bool userInteractionRefresh)
        {
            string[] sectionsSimpleConfig = { "Cutting Options", "Perforation Options" };
            string[] filteredPropertyGroups = { string.Empty };
            string[] propertyFilterContainers = { "Cutting", "Perforation" };

            // if the method is called because the user has changed the value for a property on the grid
            // we must not retrieve current descriptor from the stored default channel description or from 
            // the database again because otherwise, the last update will be lost
            if (!userInteractionRefresh)
            {
                // Source order: the working description, then the cached preference XML, then the
                // descriptor's current settings. For example, with _cutDescription empty and
                // _cuttingPreference set, the preference is parsed.
                if (string.IsNullOrEmpty(this._cutDescription))
                {
                    if (string.IsNullOrEmpty(this._cuttingPreference))
                    {
						this._settings = this._dynamicOptions.CuttingDescriptor.CurrentSettings;
                    }
                    else
                    {
						this._settings = this._dynamicOptions.CuttingDescriptor.CreateSettings(this._cuttingPreference);
                    }
                }
                else
                {
					this._settings = this._dynamicOptions.CuttingDescriptor.CreateSettings(this._cutDescription);
                }
            }

            QUARORIOPropertyPage page = new QUARORIOPropertyPage(new object[] { this._settings }, null, sectionsSimpleConfig, false, propertyFilterContainers, filteredPropertyGroups);
            // Detaching before assigning PropertyObject and reattaching afterwards leaves exactly
            // one subscription, however often the grid is refilled, and keeps the handler off
            // while the page is swapped.
            this._cutPropertyTable.OnPropertyValueChanged -= CutPropertyTable_OnPropertyValueChanged;
            this._cutPropertyTable.PropertyObject = page;
            this._cutPropertyTable.OnPropertyValueChanged += CutPropertyTable_OnPropertyValueChanged;
        }

        private void CutPropertyTable_OnPropertyValueChanged(object sender, System.EventArgs e)
        {
            // Saves the edited settings first, then rebuilds the page over the same _settings
            // instance, so the edit is neither reparsed nor lost.
            this.SaveBladePreset();
            this.FillPropertyGrid(true);
        }

        #endregion

        #region Properties

        public string CutChannelName
        {
            get
            {
                // Needs a selected item; with none, the cast yields null and reading Description
                // throws.
                return ((IComboItem)_cbKnifeType.SelectedItem).Description;
            }
            set
            {
                _cutChannelName = value;
            }
        }

        public string CutDescription
        {
            get
            {
                // The blade comes from the combo's Tag, so it overrides whatever blade the grid
                // settings held. This needs UpdateData to have run with a selection.
                BladeType blade = (BladeType)((IComboItem)_cbKnifeType.SelectedItem).Tag;
                this._settings.CurrentBlade = blade;
                this._settings.IsPreference = true;
                // Cached so a later FillPropertyGrid without a working description falls back to
                // this preference.
                this._cuttingPreference = this._cuttingDescriptor.GetSettingsXml(_settings);
                return this._cuttingPreference;
            }

            set
            {
                // Takes effect only on the next UpdateData or FillPropertyGrid(false), so set it
                // before calling UpdateData.
                _cutDescription = value;
            }
        }

        #endregion

        #region Event Handlers

        private void btnRenameKnifePreset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string currentBladePresetNamen = ((IComboItem)_cbKnifeType.SelectedItem).Description.ToString();

            //create a new dialog instance:
            RenameBladeDialog renameBladeDialog = new RenameBladeDialog();
            renameBladeDialog.PresetName = currentBladePresetNamen;

            // The comparison is case-sensitive and uses the trimmed name. Renaming "Blade A" to "
            // Blade A " counts as no change, so nothing is saved.
            if( renameBladeDialog.ShowDialog() == DialogResult.OK && !currentBladePresetNamen.Equals(renameBladeDialog.PresetName.Trim(), StringComparison.InvariantCulture) )
            {
                // The trimmed name goes to the settings and to both combo item texts, so the
                // preset and the list stay in step.
                this._settings.CurrentBladeName = renameBladeDialog.PresetName.Trim();
                ((IComboItem)_cbKnifeType.SelectedItem).Description = renameBladeDialog.PresetName.Trim();
                ((IComboItem)_cbKnifeType.SelectedItem).Name = renameBladeDialog.PresetName.Trim();

                // Redraws the owner-drawn combo so the new name shows at once.
                _cbKnifeType.Refresh();

                this.SaveBladePreset();
            }
        }

        /// <summary>
        /// Handles the Click event of the _buttonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _buttonOK_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the _cbKnifeType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _cbKnifeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Tag holds the blade value; its string form is matched against CurrentBlade text
            // in the defaults file.
            string selectedBladeType = ((IComboItem)_cbKnifeType.SelectedItem).Tag.ToString();
            // Reloading here can throw FileNotFoundException if the file has been removed since
            // the dialog was built.
            GetCuttingDefaultsXml();

            // Picks the first settings node under /Printers/Defaults whose CurrentBlade child text
            // equals the blade's string form.
            XmlNode bladeTypeNode = this._cuttingDefaultsXml.SelectSingleNode(String.Format("/Printers/Defaults/InterfaceSerializerOfIcpCuttingSettings[CurrentBlade = '{0}']", selectedBladeType));

            // If no node matches, the working description and the grid stay as they were.
            if (bladeTypeNode != null)
            {
                _cutDescription = bladeTypeNode.OuterXml;
                this.FillPropertyGrid(false);
            }
        }

        private void GetCuttingDefaultsXml()
        {
            // The file lives in the PrinterSettings folder under the suite's application data
            // path.
            string cuttingDefaultsXmlPath = Path.Combine(QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "PrinterSettings",
                                        "CuttingPrinterDefaults.xml");

            if (File.Exists(cuttingDefaultsXmlPath))
            {
                _cuttingDefaultsXml = new XmlDocument();
                _cuttingDefaultsXml.Load(cuttingDefaultsXmlPath);
            }
            else
            {
                // The missing file is logged before the exception is thrown, so the message is
                // recorded even if a caller catches it.
                string noFileMessage = "CuttingPrinterDefaults xml not found on file system.";
                global::BasicTools.Logging.Logging.LogMessage(noFileMessage);
                throw new FileNotFoundException(noFileMessage, cuttingDefaultsXmlPath);
            }
        }

        #endregion

        #region Private functions

        private void SaveBladePreset()
        {
            // Persists whatever _settings holds now, so FillPropertyGrid must have run first.
            this._dynamicOptions.CuttingDescriptor.SaveBladePreset(this._settings);
        }

        #endregion

        #region Designer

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

        /// <summary>
        /// Cancel is both the form's CancelButton and a DialogResult.Cancel button, so Escape
        /// cancels. OK closes the dialog through its DialogResult, since its Click handler does
        /// nothing.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CutChannelDialog));
            this._labelLine = new Label();
            this._buttonCancel = new Button();
            this._buttonOK = new Button();
            this._cbKnifeType = new QuarorioSeparatorComboBox();
            this._labelKnifeType = new Label();
            this._cutPropertyTable = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            this.btnRenameKnifePreset = new LinkLabel();
            this.SuspendLayout();
            // 
            // _labelLine
            // 
            resources.ApplyResources(this._labelLine, "_labelLine");
            this._labelLine.BackColor = Color.FromArgb(127, 157, 185);
            this._labelLine.Name = "_labelLine";
            // 
            // _buttonCancel
            // 
            resources.ApplyResources(this._buttonCancel, "_buttonCancel");
            this._buttonCancel.DialogResult = DialogResult.Cancel;
            this._buttonCancel.Image = QUARORIO.CPTools.Controls.Properties.Resources.False_Enabled;
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.DialogResult = DialogResult.OK;
            this._buttonOK.Image = QUARORIO.CPTools.Controls.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new EventHandler(this._buttonOK_Click);
            // 
            // _cbKnifeType
            // 
            this._cbKnifeType.AutoAdjustItemHeight = false;
            this._cbKnifeType.AutoSizeDropDownWidth = true;
            this._cbKnifeType.BackColor = Color.White;
            this._cbKnifeType.DrawMode = DrawMode.OwnerDrawVariable;
            this._cbKnifeType.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cbKnifeType.ForeColor = Color.Black;
            this._cbKnifeType.FormattingEnabled = true;
            resources.ApplyResources(this._cbKnifeType, "_cbKnifeType");
            this._cbKnifeType.Name = "_cbKnifeType";
            this._cbKnifeType.ParentDatagridViewRowIndex = 0;
            this._cbKnifeType.SeparatorColor = SystemColors.ControlDark;
            this._cbKnifeType.SeparatorHeight = 1;
            this._cbKnifeType.SeparatorMargin = new Padding(1, 0, 1, 0);
            this._cbKnifeType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._cbKnifeType.ShowToolTip = true;
            this._cbKnifeType.UseBackColorForDisabledState = false;
            this._cbKnifeType.SelectedIndexChanged += new EventHandler(this._cbKnifeType_SelectedIndexChanged);
            // 
            // _labelKnifeType
            // 
            resources.ApplyResources(this._labelKnifeType, "_labelKnifeType");
            this._labelKnifeType.ForeColor = Color.FromArgb(0, 70, 185);
            this._labelKnifeType.Name = "_labelKnifeType";
            // 
            // _cutPropertyTable
            // 
            this._cutPropertyTable.AlternatingRowBackColor = Color.Empty;
            resources.ApplyResources(this._cutPropertyTable, "_cutPropertyTable");
            this._cutPropertyTable.BackColor = Color.White;
            this._cutPropertyTable.BrowseFileFilter = null;
            this._cutPropertyTable.BrowseIcon = null;
            this._cutPropertyTable.CategoryBackColor = Color.FromArgb(181, 203, 224);
            this._cutPropertyTable.CheckBoxOnLeft = false;
            this._cutPropertyTable.ComboBoxIcon = null;
            this._cutPropertyTable.CPSystem = null;
            this._cutPropertyTable.DescriptionBackColor = Color.White;
            this._cutPropertyTable.DescriptionPanelMinSize = 80;
            this._cutPropertyTable.DescriptionSplitterPosition = 64;
            this._cutPropertyTable.DontBoldValueText = true;
            this._cutPropertyTable.DoubleRowColor = false;
            this._cutPropertyTable.EditableLists = false;
            this._cutPropertyTable.FileFolderEditable = true;
            this._cutPropertyTable.FilterNumberTypes = false;
            this._cutPropertyTable.FixedDescriptionText = "Description";
            this._cutPropertyTable.FrameBackColor = Color.White;
            this._cutPropertyTable.Grouped = true;
            this._cutPropertyTable.GroupRowHeight = 0;
            this._cutPropertyTable.Name = "_cutPropertyTable";
            this._cutPropertyTable.PropertyDefaultGroupValue = false;
            this._cutPropertyTable.PropertyDefaultValue = false;
            this._cutPropertyTable.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            this._cutPropertyTable.PropertyDescriptionFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this._cutPropertyTable.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this._cutPropertyTable.PropertyDescriptionTitleFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._cutPropertyTable.PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._cutPropertyTable.PropertyObject = null;
            this._cutPropertyTable.PropertyRowsReadOnly = false;
            this._cutPropertyTable.PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._cutPropertyTable.QuestionType = QUARORIO.Controls.PropertyControls.PropertyEditorConstants.BoolDisplayType.CheckBox;
            this._cutPropertyTable.ResetButton = null;
            this._cutPropertyTable.RowHeight = 0;
            this._cutPropertyTable.RowsBackColor = Color.White;
            this._cutPropertyTable.ShowAlterEditControl = false;
            this._cutPropertyTable.ShowDescription = true;
            this._cutPropertyTable.ShowDescriptionBorder = false;
            this._cutPropertyTable.ShowEditBorder = true;
            this._cutPropertyTable.ShowEditorSign = true;
            this._cutPropertyTable.ShowFixedDescription = true;
            this._cutPropertyTable.ShowPropertyEditorGroup = false;
            this._cutPropertyTable.ShowPropertyGridBorder = true;
            this._cutPropertyTable.SortByPriority = false;
            this._cutPropertyTable.TabStop = false;
            this._cutPropertyTable.ValidateFileFolderPath = false;
            // 
            // btnRenameKnifePreset
            // 
            this.btnRenameKnifePreset.ActiveLinkColor = Color.FromArgb(0, 70, 185);
            this.btnRenameKnifePreset.ForeColor = Color.FromArgb(0, 70, 185);
            this.btnRenameKnifePreset.LinkColor = Color.FromArgb(0, 70, 185);
            resources.ApplyResources(this.btnRenameKnifePreset, "btnRenameKnifePreset");
            this.btnRenameKnifePreset.Name = "btnRenameKnifePreset";
            this.btnRenameKnifePreset.TabStop = true;
            this.btnRenameKnifePreset.LinkClicked += new LinkLabelLinkClickedEventHandler(this.btnRenameKnifePreset_LinkClicked);
            // 
            // CutChannelDialog
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = SystemColors.ControlLightLight;
            this.CancelButton = this._buttonCancel;
            this.Controls.Add(this.btnRenameKnifePreset);
            this.Controls.Add(this._cutPropertyTable);
            this.Controls.Add(this._cbKnifeType);
            this.Controls.Add(this._labelKnifeType);
            this.Controls.Add(this._labelLine);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CutChannelDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
