/*
 * Shows a calibration wizard's advanced settings in a property editor and keeps them in the
 * system's info table. The constructor builds the editor, applies palette colors, stores the
 * system and subscribes to value changes, but nothing loads until the CaliWizard property is
 * assigned. On assignment the three stored values are read into the wizard's settings and the
 * editor page is built around that settings object. Each later edit writes all three values back
 * and rebuilds the page. The wizard and the system are shared by every method, and each one checks
 * them for null before use.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls.PropertyControls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Interfaces.QuarorioResult;
using System.Xml;

namespace QUARORIO.Dialogs.CaliWizard
{
    #region Dialog

    /// <summary>
    /// Wizard step that edits CaliWizard.AdvancedSettings in a property editor and keeps the values
    /// in the info table under the CaliWizardAdvancedProperties section.
    /// </summary>
    public class QuarorioCaliWizardSettingsStepAdvancedSettingsControl :QuarorioPersistentUserControl
    {       
        #region members

        /// <summary>
        /// Info table section that holds all three values; the key names below must match between
        /// the read and write methods, or stored values are no longer found.
        /// </summary>
        private const string CALI_WIZARD_ADVANCED_PROPERTIES = "CaliWizardAdvancedProperties";
        private const string USE_PAPER_DRY = "UsePaperDry";
        private const string INK_DRYING_TIME = "InkDryingTime";
        private const string NUMBER_OF_ITERATIONS = "NumberOfIterations";
                
        /// <summary>
        /// Wizard whose AdvancedSettings object the page is built on; null until CaliWizard is
        /// assigned.
        /// </summary>
        ICaliWizard _caliWizard;        
        /// <summary>
        /// Supplies the info table pool; it is set once in the constructor, and if it is null,
        /// nothing is read or stored.
        /// </summary>
        ICPSystem _cpSystem;               

        private IContainer components;
        private PropertyEditor advancedSettingsPropertyEditor;

        #endregion       

        #region properties

        public ICaliWizard CaliWizard
        {
            get { return _caliWizard; }
            // Setting the wizard reloads its advanced settings from the info table, so stored
            // values replace whatever the assigned wizard held, and then the editor page is
            // rebuilt.
            set { _caliWizard = value; InitPropertyObject(); }
        }        

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public QuarorioCaliWizardSettingsStepAdvancedSettingsControl(ICPSystem cpSystem)
        {
            // Must run first, because Init and InitPropertyEditor use
            // advancedSettingsPropertyEditor, which is created here.
            InitializeComponent();
            Init();
            InitData(cpSystem);
            InitPropertyEditor();
            // _caliWizard is still null here, so this call does nothing; loading happens when
            // CaliWizard is assigned.
            InitPropertyObject();
            // Uses the editor height as set by the resources applied in InitializeComponent.
            advancedSettingsPropertyEditor.DescriptionSplitterPosition = this.advancedSettingsPropertyEditor.Size.Height;
        }

        #region Methodes
       
        private void Init()
        {
            // These palette colors replace the fixed colors set in InitializeComponent, so Init
            // has to run after it.
            advancedSettingsPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.ToolbarMiddle);
            advancedSettingsPropertyEditor.DescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.UserEditorsBackground);
            advancedSettingsPropertyEditor.FrameBackColor = ProductPalette.Current.GetColor(ProductColors.ToolbarMiddle);
            advancedSettingsPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.UserEditorsBackground);
        }

        private void InitData(ICPSystem cpSystem)
        {
            this._cpSystem = cpSystem;
        }

        private void InitPropertyEditor()
        {
            // The handler is attached to the editor, not to the page, so it still fires after
            // UpdatePropertyEditor replaces the page.
            advancedSettingsPropertyEditor.OnPropertyValueChanged += new EventHandler(advancedSettingsPropertyEditor_OnPropertyValueChanged);
        }

        private void InitPropertyObject()
        {
            // Reading comes before the rebuild so that the page shows the stored values rather
            // than the ones the wizard held before.
            ReadCaliWizardAdvancedPropertiesFromDB();
            UpdatePropertyEditor();
        }

        /// <summary>
        /// Each edit writes all three values and rebuilds the page, so switching UsePaperDry shows
        /// or hides the Paper Dry Settings category at once.
        /// </summary>
        void advancedSettingsPropertyEditor_OnPropertyValueChanged(object sender, EventArgs e)
        {
            // Storing comes first, taking the values from the settings object that the page was
            // built around; the rebuild then picks up a changed UsePaperDry.
            WriteCaliWizardAdvancedPropertiesToDB();
            UpdatePropertyEditor();
        } 
        
        private void UpdatePropertyEditor()
        {
            if (_caliWizard != null)
            {
                // The settings object is passed in a one-element array as the list of objects the
                // page edits.
                object[] objParameter = { _caliWizard.AdvancedSettings };

                ArrayList arrayListBrowsableCategories = new ArrayList();
                // With UsePaperDry false the layout groups are {"Advanced Options"}; with true
                // they are {"Advanced Options", "Paper Dry Settings"}.
                arrayListBrowsableCategories.Add("Advanced Options");
                    
                // Only the Advanced Options category is shown unless paper drying is on.
                if (_caliWizard.AdvancedSettings.UsePaperDry == true)
                {
                    arrayListBrowsableCategories.Add("Paper Dry Settings");
                }
                                                                                              
                // An empty array, so the page has no radio groups.
                string[] strArrRadioGroup = (string[])new ArrayList().ToArray(typeof(string));
                string[] strArrLayoutGroup = (string[])arrayListBrowsableCategories.ToArray(typeof(string));

                // A new page is created on every call and replaces the previous one in the editor.
                advancedSettingsPropertyEditor.PropertyObject = new QUARORIOPropertyPage(objParameter, null, null, false, strArrLayoutGroup, strArrRadioGroup);                
            }            
        }               

        /// <summary>
        /// A failed read or an empty stored value leaves the current setting unchanged. A stored
        /// value that does not parse throws from Convert or XmlConvert.
        /// </summary>
        private void ReadCaliWizardAdvancedPropertiesFromDB()
        {
            // This is skipped when either reference is null, as in the constructor call, where the
            // wizard is not yet set.
            if (_cpSystem != null && _caliWizard != null)
            {
                //Read UsePaperDry
                string entryValue = string.Empty;
                IQuarorioResult result = _cpSystem.SystemPools.InfoTablePool.ReadInfo(CALI_WIZARD_ADVANCED_PROPERTIES, USE_PAPER_DRY,out entryValue);
                if (result.Succeeded == true)
                {
                    if (!string.IsNullOrEmpty(entryValue))
                    {
                        // Convert.ToBoolean ignores case, so "True" and "False" as written by
                        // bool.ToString read back correctly.
                        _caliWizard.AdvancedSettings.UsePaperDry = Convert.ToBoolean(entryValue);
                    }
                }

                //Read InkDryTime
                entryValue = string.Empty;
                result = _cpSystem.SystemPools.InfoTablePool.ReadInfo(CALI_WIZARD_ADVANCED_PROPERTIES, INK_DRYING_TIME, out entryValue);
                if (result.Succeeded == true)
                {
                    if (!string.IsNullOrEmpty(entryValue))
                    {
                        // XmlConvert parses culture-invariant integers, e.g. "30" gives 30;
                        // out-of-range text throws an OverflowException.
                        _caliWizard.AdvancedSettings.InkDryingTime = XmlConvert.ToInt32(entryValue);
                    }
                }

                //Read NumberOfIterations
                entryValue = string.Empty;
                // The value is parsed like InkDryingTime; no range check is made here, so any
                // stored int is assigned as it is.
                result = _cpSystem.SystemPools.InfoTablePool.ReadInfo(CALI_WIZARD_ADVANCED_PROPERTIES, NUMBER_OF_ITERATIONS, out entryValue);
                if (result.Succeeded == true)
                {
                    if (!string.IsNullOrEmpty(entryValue))
                    {
                        _caliWizard.AdvancedSettings.NumberOfIterations = XmlConvert.ToInt32(entryValue);
                    }
                }
            }                
        }

        private void WriteCaliWizardAdvancedPropertiesToDB()
        {
            // Does nothing until both the system and the wizard are set, so edits made before then
            // are not stored.
            if (_cpSystem != null && _caliWizard != null)
            {
                // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back.
                _cpSystem.SystemPools.InfoTablePool.WriteInfo(CALI_WIZARD_ADVANCED_PROPERTIES, USE_PAPER_DRY, _caliWizard.AdvancedSettings.UsePaperDry.ToString());
                // All three keys are rewritten on every edit, even when only one value changed.
                _cpSystem.SystemPools.InfoTablePool.WriteInfo(CALI_WIZARD_ADVANCED_PROPERTIES, INK_DRYING_TIME, _caliWizard.AdvancedSettings.InkDryingTime.ToString());
                _cpSystem.SystemPools.InfoTablePool.WriteInfo(CALI_WIZARD_ADVANCED_PROPERTIES, NUMBER_OF_ITERATIONS, _caliWizard.AdvancedSettings.NumberOfIterations.ToString());
            }
        }

        #endregion                        

        #region Component Designer generated code

        /// <summary>
        /// When disposing, the designer container is released before the base control, which also
        /// disposes child controls such as the editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout; resources.ApplyResources sets localized properties such as size and
        /// position from the control's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioCaliWizardSettingsStepAdvancedSettingsControl));
            this.advancedSettingsPropertyEditor = new PropertyEditor();
            this.SuspendLayout();
            // 
            // advancedSettingsPropertyEditor
            // 
            this.advancedSettingsPropertyEditor.AlternatingRowBackColor = Color.Empty;
            resources.ApplyResources(this.advancedSettingsPropertyEditor, "advancedSettingsPropertyEditor");
            this.advancedSettingsPropertyEditor.BackColor = Color.White;
            this.advancedSettingsPropertyEditor.BrowseIcon = null;
            this.advancedSettingsPropertyEditor.CategoryBackColor = Color.FromArgb(181, 203, 224);
            this.advancedSettingsPropertyEditor.CheckBoxOnLeft = false;
            this.advancedSettingsPropertyEditor.ComboBoxIcon = null;
            this.advancedSettingsPropertyEditor.DescriptionBackColor = Color.FromArgb(239, 239, 239);
            this.advancedSettingsPropertyEditor.DescriptionPanelMinSize = 50;
            this.advancedSettingsPropertyEditor.DoubleRowColor = false;
            this.advancedSettingsPropertyEditor.EditableLists = false;
            this.advancedSettingsPropertyEditor.FileFolderEditable = false;
            this.advancedSettingsPropertyEditor.FilterNumberTypes = false;
            this.advancedSettingsPropertyEditor.FixedDescriptionText = "Description";
            this.advancedSettingsPropertyEditor.FrameBackColor = Color.FromArgb(181, 203, 224);
            this.advancedSettingsPropertyEditor.Grouped = true;
            this.advancedSettingsPropertyEditor.GroupRowHeight = 24;
            this.advancedSettingsPropertyEditor.Name = "advancedSettingsPropertyEditor";
            this.advancedSettingsPropertyEditor.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            this.advancedSettingsPropertyEditor.PropertyDescriptionFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.advancedSettingsPropertyEditor.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this.advancedSettingsPropertyEditor.PropertyDescriptionTitleFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.advancedSettingsPropertyEditor.PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.advancedSettingsPropertyEditor.PropertyObject = null;
            this.advancedSettingsPropertyEditor.PropertyRowsReadOnly = false;
            this.advancedSettingsPropertyEditor.PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.advancedSettingsPropertyEditor.QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo;
            this.advancedSettingsPropertyEditor.ResetButton = null;
            this.advancedSettingsPropertyEditor.RowHeight = 24;
            this.advancedSettingsPropertyEditor.ShowAlterEditControl = false;
            this.advancedSettingsPropertyEditor.ShowDescription = true;
            this.advancedSettingsPropertyEditor.ShowDescriptionBorder = false;
            this.advancedSettingsPropertyEditor.ShowEditBorder = true;
            this.advancedSettingsPropertyEditor.ShowEditorSign = false;
            this.advancedSettingsPropertyEditor.ShowFixedDescription = true;
            this.advancedSettingsPropertyEditor.ShowPropertyGridBorder = false;
            this.advancedSettingsPropertyEditor.ValidateFileFolderPath = false;
            // 
            // QuarorioCaliWizardSettingsStepAdvancedSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.advancedSettingsPropertyEditor);
            this.MinimumSize = new Size(633, 226);
            this.Name = "QuarorioCaliWizardSettingsStepAdvancedSettingsControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
    #endregion
}
