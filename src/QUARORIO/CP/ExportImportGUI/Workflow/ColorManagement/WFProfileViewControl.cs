/*
 * Shows and edits the preprocessing entry for one color space inside a workflow's color management
 * settings: whether it is used, the embedded-profile choice, the input profile file and the
 * rendering intent. ColorDomain and IsLW, together with the workflow's UseLWasCT flag, pick the
 * entries through GetCurrentColorPreprocessCollection, which the loader and all four change
 * handlers use. The handlers write the control's new value into every picked entry, so with
 * UseLWasCT one edit updates both the LW and the CT entry. FillControlFromEntity copies entries
 * into the controls with the workflow detached, so the handlers it triggers write nothing, and
 * then locks the panel. CPSystem must be set before a chosen file can be classed as MX or ICC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.CP.UIChecking;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.BasicTypes.Types;
using System.Reflection;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    public class WFProfileViewControl : UserControl
    {
        #region Members

        /// <summary>
        /// Mirrors the checkbox after each click or load and gates the file-name handler; while it
        /// is false, picking a file writes nothing into the entries.
        /// </summary>
        private bool _isManual;
        /// <summary>
        /// Color space whose entries are edited; a value outside CMYK, RGB, Gray, Multi and LAB
        /// selects no entries, so every handler writes nothing.
        /// </summary>
        private ColorSpace _colorDomain;
        /// <summary>
        /// Chooses the LW entry over the CT entry only when the workflow does not use LW as CT;
        /// otherwise both entries are taken and this flag is ignored.
        /// </summary>
        private bool _isLW;
        private IWorkflow _workflow;
        /// <summary>
        /// Records whether the last loaded entry held an MX profile; with an ICC entry loaded, a
        /// device-link file disables the rendering intent.
        /// </summary>
        private bool _isMX = true;

        internal ICPSystem _cpSystem;

        private IContainer components;
        private OpenFileBox _openFileBoxProfile;
        private CheckBox _checkBoxColourDomain;
        private Label _labelProfile;
        private Label _labelRenderingIntend;
        private QuarorioSeparatorComboBox _comboBoxRenderingIntend;
        private QuarorioSeparatorComboBox cbEmbedded;
        #endregion

        #region Constructors

        /// <summary>
        /// Binds both combos before any workflow is attached, so the SelectedIndexChanged events
        /// they raise find no entries and change nothing.
        /// </summary>
        public WFProfileViewControl()
        {
            InitializeComponent();

            _openFileBoxProfile.dialogFilter = Resources.Profile_Filter_ICCProfile;
            _isManual = false;
            _isMX = true;

            InitEmbeddedCombo();
            InitRenderingIntent();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Each assignment stores the system, but only the first one builds the file box validator;
        /// a later value does not replace the validator already in place.
        /// </summary>
        public ICPSystem CPSystem
        {
            set
            {
                _cpSystem = value;
                InitUIChecker();
            }
        }

        /// <summary>
        /// Reads the checkbox, not the entries, so it reports what was last loaded or clicked.
        /// </summary>
        public bool InUse => _checkBoxColourDomain.Checked;

        public bool IsManual
        {
            get => _isManual;
            set => _isManual = value;
        }

        public ColorSpace ColorDomain
        {
            get => _colorDomain;
            set => _colorDomain = value;
        }

        public bool IsLW
        {
            get => _isLW;
            set => _isLW = value;
        }
        #endregion

        #region Methods
        /// <summary>
        /// With a workflow attached, these assignments can raise the change handlers and so write
        /// InUse false and the first rendering intent into the current entries; with Workflow null
        /// only the screen is cleared.
        /// </summary>
        public void ClearControl()
        {
            _checkBoxColourDomain.Checked = false;
            _comboBoxRenderingIntend.SelectedIndex = 0;
            _openFileBoxProfile.fileName = string.Empty;
        }

        /// <summary>
        /// Source of the entries; null makes GetCurrentColorPreprocessCollection return an empty
        /// list, which turns every handler into a no-op.
        /// </summary>
        public IWorkflow Workflow
        {
            get => _workflow;
            set
            {
                _workflow = value;
            }
        }
        
        /// <summary>
        /// Loads the controls from the entries. With two entries (UseLWasCT), each pass overwrites
        /// the controls, so the CT entry's values are the ones shown. Setting Checked and
        /// SelectedValue here raises their change handlers; Workflow is null meanwhile, so they
        /// write nothing back to the entries. The panel always ends read-only, even if the list is
        /// empty.
        /// </summary>
        public void FillControlFromEntity()
        {
            // Taken before _workflow is cleared, so the loop still has the entries while the
            // handlers raised below find none.
            IList<IColorPreprocess> entityCollection = GetCurrentColorPreprocessCollection();
            IWorkflow workflow = _workflow;
            _workflow = null;

            foreach (IColorPreprocess entity in entityCollection)
            {
                _checkBoxColourDomain.Checked = entity.InUse;

                cbEmbedded.SelectedValue = entity.UseEmbedded;

                // Only the path matching the entry's profile type is shown, and _isMX records
                // which one for the device-link check in the file handler.
                if (entity.TypeOfProfile == ProfileType.MxProfile)
                {
                    _openFileBoxProfile.fileName = entity.InputProfileMX;
                    _isMX = true;
                }
                else
                {
                    _openFileBoxProfile.fileName = entity.InputProfileICC;
                    _isMX = false;
                }

                // Rendering Intent
                string displayedText = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ICCRenderingIntent), entity.RenderingIntent.ToString());
                ShowItem tmpItem = new ShowItem(entity.RenderingIntent, displayedText);


                // Counts the items up to the first one whose label equals the entry's label,
                // giving that item's position.
                Int32 myIndex = 0;
                foreach (object item in _comboBoxRenderingIntend.Items)
                {
                    if (item is ShowItem)
                    {
                        ShowItem showItem = item as ShowItem;
                        if (showItem.Name == displayedText)
                            break;
                    }
                    myIndex++;
                }
                _comboBoxRenderingIntend.SelectedIndex = myIndex;

                Int32 intendIndex = _comboBoxRenderingIntend.Items.IndexOf(tmpItem);
                _comboBoxRenderingIntend.SelectedItem = tmpItem;

                Int32 absoluteIndex = _comboBoxRenderingIntend.Items.IndexOf(@"Absolut colorimetric");
                if (absoluteIndex > 0)
                {
                    _comboBoxRenderingIntend.SelectedIndex = absoluteIndex;
                }

                // Set here as well because CheckedChanged does not fire when Checked already had
                // the entry's value, so the checkbox handler may not run.
                _isManual = _checkBoxColourDomain.Checked;
            }

            // Reattached only after the loop; the panel is then locked against edits.
            _workflow = workflow;
            SetControlReadOnly();
        }


        public string ColourDomainString
        {
            get => _checkBoxColourDomain.Text;
            set
            {
                _checkBoxColourDomain.Text = value;
            }
        }
        public void HighlightColorDomainCheckbox(System.Drawing.Color color)
        {
            _checkBoxColourDomain.BackColor = color;
        }
        public void HighlightEmbeddedCheckbox(System.Drawing.Color color)
        {
            cbEmbedded.BackColor = color;
        }

        public void HighlightIccProfile(System.Drawing.Color color)
        {
            _openFileBoxProfile.BackColor = color;
        }
        public void HighlightRenderingIntentCombo(System.Drawing.Color color)
        {
            _comboBoxRenderingIntend.BackColor = color;
        }
        #endregion

        #region Control Fillers

        /// <summary>
        /// Disables the four input controls; the rendering intent label keeps its state.
        /// </summary>
        private void SetControlReadOnly()
        {
            _checkBoxColourDomain.Enabled = false;
            cbEmbedded.Enabled = false;
            _openFileBoxProfile.Enabled = false;
            _comboBoxRenderingIntend.Enabled = false;
        }

        /// <summary>
        /// Unbinds both combos from their ShowItem lists; called from Dispose.
        /// </summary>
        private void CleanUp()
        {
            _comboBoxRenderingIntend.DataSource = null;
            cbEmbedded.DataSource = null;

        }

        /// <summary>
        /// Builds one ShowItem per ICCRenderingIntent member, pairing each value with its localized
        /// label. If there are no names or names and values differ in count, the combo stays
        /// unbound. Binding Name and Key makes SelectedValue the enum value itself, which the
        /// rendering intent handler relies on.
        /// </summary>
        private void InitRenderingIntent()
        {
            ArrayList arrayListColorSrc = new ArrayList();
            Type t = typeof(ICCRenderingIntent);

            string[] names = Enum.GetNames(t);
            if (names == null)
            {
                return;
            }

            Int32 minNum = names.Length;

            if (minNum <= 0)
            {
                return;
            }

            Array valuesAry = Enum.GetValues(t);
            if (valuesAry == null)
            {
                return;
            }

            if (valuesAry.Length != minNum)
            {
                return;
            }

            // Enum.GetNames and Enum.GetValues return members in the same order, so index i pairs
            // a name with its own value.
            for (Int32 i = 0; i < minNum; i++)
            {
                String display = QUARORIOPropertyItemCollection.GetLabelForEnum(t, names[i]);
                arrayListColorSrc.Add(new ShowItem(valuesAry.GetValue(i), display));
            }

            _comboBoxRenderingIntend.DataSource = arrayListColorSrc;
            _comboBoxRenderingIntend.DisplayMember = "Name";
            _comboBoxRenderingIntend.ValueMember = "Key";
            // The first enum member is the default until an entry is loaded.
            _comboBoxRenderingIntend.SelectedIndex = 0;
        }


        /// <summary>
        /// Classes the chosen file by asking the validator built in InitUIChecker; returns null
        /// when no validator exists yet or it is not an IValidateProfile, in which case the file
        /// handler stores no path.
        /// </summary>
        private ProfileType? GetProfileType()
        {
            IValidateProfile validator = _openFileBoxProfile.ExtraValidator as IValidateProfile;
            if (validator != null)
            {
                return validator.TypeOfProfile;
            }

            return null;
        }


        private void InitUIChecker()
        {
            if (_openFileBoxProfile.ExtraValidator == null) // search only one time
            {
                // The validator is built from the IMX ContoneProfile property found by reflection;
                // if that property is absent, no validator is set and GetProfileType keeps
                // returning null.
                PropertyInfo pProfileMX = typeof(IMX).GetProperty("ContoneProfile");

                if (pProfileMX != null)
                {
                    ValidatorBaseAttribute validator = ValidatorBaseAttribute.Create(pProfileMX, _cpSystem);
                    _openFileBoxProfile.ExtraValidator = (IValidateObject)validator;
                }
            }
        }

        /// <summary>
        /// Offers two choices with DefinedProfile first and selects it, so a new control starts on
        /// the defined profile.
        /// </summary>
        private void InitEmbeddedCombo()
        {
            List<ShowItem> myDataSrc = new List<ShowItem>();
            myDataSrc.Add(new ShowItem(EmbeddedICCProfile.DefinedProfile, Resources.EmbeddedICC_DefinedProfile));
            myDataSrc.Add(new ShowItem(EmbeddedICCProfile.EmbeddedIfDefined, Resources.EmbeddedICC_EmbeddedIfDefined));

            cbEmbedded.DataSource = myDataSrc;
            cbEmbedded.DisplayMember = "Name";
            cbEmbedded.ValueMember = "Key";
            cbEmbedded.SelectedIndex = 0;
        }


        /// <summary>
        /// Writes the chosen embedded option into each entry; when the entry then reports
        /// UseEmbeddedICC, it is switched to an ICC profile and the rendering intent combo is
        /// enabled, otherwise the combo keeps its state.
        /// </summary>
        private void cbEmbedded_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the moments when no item is selected.
            if (cbEmbedded.SelectedValue == null)
                return;

            IList<IColorPreprocess> entityCollection = GetCurrentColorPreprocessCollection();

            var embeddedVal = GetEmbeddedEnum(cbEmbedded.SelectedItem);

            foreach (IColorPreprocess entity in entityCollection)
            {
                entity.UseEmbedded = embeddedVal;

                if (entity.UseEmbeddedICC)
                {
                    entity.TypeOfProfile = ProfileType.ICCProfile;
                    _comboBoxRenderingIntend.Enabled = true;
                }
            }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Sets both the manual flag and InUse from the checkbox, so unchecking also stops the file
        /// handler from writing paths.
        /// </summary>
        private void OnCheckBoxColourDomainCheckedChanged(object sender, EventArgs e)
        {
            _isManual = _checkBoxColourDomain.Checked;

            IList<IColorPreprocess> entityCollection = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess entity in entityCollection)
            {
                entity.InUse = _isManual;
            }
        }

        /// <summary>
        /// Only an ICCRenderingIntent value is written; any other SelectedValue leaves the entries
        /// unchanged.
        /// </summary>
        private void OnComboBoxRenderingIntendSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_comboBoxRenderingIntend.SelectedValue == null)
                return;

            IList<IColorPreprocess> entityCollection = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess entity in entityCollection)
            {
                if (_comboBoxRenderingIntend.SelectedValue is ICCRenderingIntent)
                {
                    entity.RenderingIntent = (ICCRenderingIntent)_comboBoxRenderingIntend.SelectedValue;
                }
            }
        }

        /// <summary>
        /// Runs only in manual mode. Each entry is marked in use, then the file's type decides
        /// where the path goes: an MX file sets InputProfileMX and forces the embedded choice back
        /// to DefinedProfile, which raises the embedded handler; any other type is inspected
        /// through the profile COM wrapper and stored as InputProfileICC.
        /// </summary>
        private void OnOpenFileBoxProfileFileNameChanged(object sender, EventArgs e)
        {
            if (!_isManual)
                return;

            IList<IColorPreprocess> entityCollection = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess entity in entityCollection)
            {
                entity.InUse = true;

                // Asked once per entry, so with two entries both receive the same type and path.
                ProfileType? type = GetProfileType();
                if (type != null)
                {
                    if (type == ProfileType.MxProfile)
                    {
                        entity.InputProfileMX = _openFileBoxProfile.fileName;
                        entity.TypeOfProfile = ProfileType.MxProfile;

                        cbEmbedded.SelectedValue = EmbeddedICCProfile.DefinedProfile;
                    }
                    else
                    {
                        ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                        profileInfo.GetProfileInfo(_openFileBoxProfile.fileName);
                        if ((profileInfo.OutParams != null) && (profileInfo.OutParams.IccInfo != null))
                        {
                            Boolean isDevLink = profileInfo.OutParams.IccInfo.IsDeviceLink;
                            // Example: an ICC entry was loaded (_isMX false) and the new file is a
                            // device link, so the rendering intent is disabled; with an MX entry
                            // loaded, or a file that is not a device link, it is enabled.
                            if (_isMX == false && isDevLink == true)
                            {
                                _labelRenderingIntend.Enabled = false;
                                _comboBoxRenderingIntend.Enabled = false;
                            }
                            else
                            {
                                _labelRenderingIntend.Enabled = true;
                                _comboBoxRenderingIntend.Enabled = true;
                            }
                        }
                        else
                        {
                            // When the wrapper returns no ICC info, the rendering intent stays
                            // selectable.
                            _labelRenderingIntend.Enabled = true;
                            _comboBoxRenderingIntend.Enabled = true;
                        }


                        entity.TypeOfProfile = ProfileType.ICCProfile;
                        entity.InputProfileICC = _openFileBoxProfile.fileName;
                    }

                }
            }
        }


        /// <summary>
        /// Falls back to DefinedProfile when nothing is selected or the item is not a ShowItem;
        /// otherwise casts the item's key.
        /// </summary>
        private EmbeddedICCProfile GetEmbeddedEnum(object selItem)
        {
            if (selItem == null)
                return EmbeddedICCProfile.DefinedProfile;

            var tmpItem = selItem as ShowItem;

            if (tmpItem == null)
                return EmbeddedICCProfile.DefinedProfile;

            return (EmbeddedICCProfile)tmpItem.Key;
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Builds the list of entries to edit from the attached workflow. Example: ColorDomain RGB
        /// with IsLW true gives the LW RGB entry; with UseLWasCT set it gives LW RGB then CT RGB,
        /// whatever IsLW says. A null workflow fails the type test and yields an empty list.
        /// </summary>
        private IList<IColorPreprocess> GetCurrentColorPreprocessCollection()
        {
            IList<IWorkflowElement> wfElements = new List<IWorkflowElement>();
            wfElements.Add(_workflow);

            IList<IColorPreprocess> retVal = new List<IColorPreprocess>();

            foreach (IWorkflowElement wfElement in wfElements)
            {
                IWorkflow wf = null;

                if (wfElement is IWorkflow)
                {
                    wf = wfElement as IWorkflow;

                    switch (_colorDomain)
                    {
                        case ColorSpace.csCMYK:
                        {
                            if (wf.ColorManagementSettings.UseLWasCT)
                            {
                                retVal.Add(wf.ColorManagementSettings.LWPreprocessSet.CMYK);
                                retVal.Add(wf.ColorManagementSettings.CTPreprocessSet.CMYK);
                            } else
                            {
                                retVal.Add((_isLW ? wf.ColorManagementSettings.LWPreprocessSet : wf.ColorManagementSettings.CTPreprocessSet).CMYK);
                            }
                            break;
                        }
                        case ColorSpace.csRGB:
                        {
                            if (wf.ColorManagementSettings.UseLWasCT)
                            {
                                retVal.Add(wf.ColorManagementSettings.LWPreprocessSet.RGB);
                                retVal.Add(wf.ColorManagementSettings.CTPreprocessSet.RGB);
                            }
                            else
                            {
                                retVal.Add((_isLW ? wf.ColorManagementSettings.LWPreprocessSet : wf.ColorManagementSettings.CTPreprocessSet).RGB);
                            }
                            break;
                        }
                        case ColorSpace.csGray:
                        {
                            if (wf.ColorManagementSettings.UseLWasCT)
                            {
                                retVal.Add(wf.ColorManagementSettings.LWPreprocessSet.Gray);
                                retVal.Add(wf.ColorManagementSettings.CTPreprocessSet.Gray);
                            }
                            else
                            {
                                retVal.Add((_isLW ? wf.ColorManagementSettings.LWPreprocessSet : wf.ColorManagementSettings.CTPreprocessSet).Gray);
                            }
                            break;
                        }
                        case ColorSpace.csMulti:
                        {
                            if (wf.ColorManagementSettings.UseLWasCT)
                            {
                                retVal.Add(wf.ColorManagementSettings.LWPreprocessSet.Multi);
                                retVal.Add(wf.ColorManagementSettings.CTPreprocessSet.Multi);
                            }
                            else
                            {
                                retVal.Add((_isLW ? wf.ColorManagementSettings.LWPreprocessSet : wf.ColorManagementSettings.CTPreprocessSet).Multi);
                            }
                            break;
                        }
                        case ColorSpace.csLAB:
                        {
                            if (wf.ColorManagementSettings.UseLWasCT)
                            {
                                retVal.Add(wf.ColorManagementSettings.LWPreprocessSet.LAB);
                                retVal.Add(wf.ColorManagementSettings.CTPreprocessSet.LAB);
                            }
                            else
                            {
                                retVal.Add((_isLW ? wf.ColorManagementSettings.LWPreprocessSet : wf.ColorManagementSettings.CTPreprocessSet).LAB);
                            }
                            break;
                        }
                    }    
                }
            }

            return retVal;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Unbinds the combos before disposing the designer components.
        /// </summary>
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

        /// <summary>
        /// Creates the child controls, applies the localized layout from the resources and wires
        /// the four change handlers; it runs before the constructor binds the combos, so that first
        /// binding already raises the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WFProfileViewControl));
            this._openFileBoxProfile = new OpenFileBox();
            this._checkBoxColourDomain = new CheckBox();
            this._labelProfile = new Label();
            this._labelRenderingIntend = new Label();
            this._comboBoxRenderingIntend = new QuarorioSeparatorComboBox();
            this.cbEmbedded = new QuarorioSeparatorComboBox();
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
            this._openFileBoxProfile.Multiselect = false;
            this._openFileBoxProfile.Name = "_openFileBoxProfile";
            this._openFileBoxProfile.onlyDialog = false;
            this._openFileBoxProfile.validateName = true;
            this._openFileBoxProfile.FileNameChanged += new OpenFileBox.FileNameChangedEvent(this.OnOpenFileBoxProfileFileNameChanged);
            // 
            // _checkBoxColourDomain
            // 
            resources.ApplyResources(this._checkBoxColourDomain, "_checkBoxColourDomain");
            this._checkBoxColourDomain.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._checkBoxColourDomain.Name = "_checkBoxColourDomain";
            this._checkBoxColourDomain.UseVisualStyleBackColor = true;
            this._checkBoxColourDomain.CheckedChanged += new EventHandler(this.OnCheckBoxColourDomainCheckedChanged);
            // 
            // _labelProfile
            // 
            resources.ApplyResources(this._labelProfile, "_labelProfile");
            this._labelProfile.Name = "_labelProfile";
            // 
            // _labelRenderingIntend
            // 
            resources.ApplyResources(this._labelRenderingIntend, "_labelRenderingIntend");
            this._labelRenderingIntend.Name = "_labelRenderingIntend";
            // 
            // _comboBoxRenderingIntend
            // 
            resources.ApplyResources(this._comboBoxRenderingIntend, "_comboBoxRenderingIntend");
            this._comboBoxRenderingIntend.AutoAdjustItemHeight = false;
            this._comboBoxRenderingIntend.AutoSizeDropDownWidth = true;
            this._comboBoxRenderingIntend.BackColor = System.Drawing.Color.White;
            this._comboBoxRenderingIntend.DrawMode = DrawMode.OwnerDrawVariable;
            this._comboBoxRenderingIntend.DropDownStyle = ComboBoxStyle.DropDownList;
            this._comboBoxRenderingIntend.ForeColor = System.Drawing.Color.Black;
            this._comboBoxRenderingIntend.FormattingEnabled = true;
            this._comboBoxRenderingIntend.Name = "_comboBoxRenderingIntend";
            this._comboBoxRenderingIntend.ParentDatagridViewRowIndex = 0;
            this._comboBoxRenderingIntend.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboBoxRenderingIntend.SeparatorHeight = 1;
            this._comboBoxRenderingIntend.SeparatorMargin = new Padding(1, 0, 1, 0);
            this._comboBoxRenderingIntend.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboBoxRenderingIntend.ShowToolTip = true;
            this._comboBoxRenderingIntend.SelectedIndexChanged += new EventHandler(this.OnComboBoxRenderingIntendSelectedIndexChanged);
            // 
            // cbEmbedded
            // 
            resources.ApplyResources(this.cbEmbedded, "cbEmbedded");
            this.cbEmbedded.AutoAdjustItemHeight = false;
            this.cbEmbedded.AutoSizeDropDownWidth = true;
            this.cbEmbedded.BackColor = System.Drawing.Color.White;
            this.cbEmbedded.DrawMode = DrawMode.OwnerDrawVariable;
            this.cbEmbedded.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbEmbedded.ForeColor = System.Drawing.Color.Black;
            this.cbEmbedded.FormattingEnabled = true;
            this.cbEmbedded.Name = "cbEmbedded";
            this.cbEmbedded.ParentDatagridViewRowIndex = 0;
            this.cbEmbedded.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.cbEmbedded.SeparatorHeight = 1;
            this.cbEmbedded.SeparatorMargin = new Padding(1, 0, 1, 0);
            this.cbEmbedded.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cbEmbedded.ShowToolTip = true;
            this.cbEmbedded.SelectedIndexChanged += new EventHandler(this.cbEmbedded_SelectedIndexChanged);
            // 
            // WFProfileViewControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cbEmbedded);
            this.Controls.Add(this._comboBoxRenderingIntend);
            this.Controls.Add(this._labelRenderingIntend);
            this.Controls.Add(this._labelProfile);
            this.Controls.Add(this._checkBoxColourDomain);
            this.Controls.Add(this._openFileBoxProfile);
            resources.ApplyResources(this, "$this");
            this.Name = "WFProfileViewControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Key and label pair bound to the combos: Key serves as the ValueMember and Name as the
        /// DisplayMember, and ToString returns the label.
        /// </summary>
        public class ShowItem
        {
            private object _key;
            private string _name;
            private object _addParams;

            public ShowItem(object key, string name)
            {
                _key = key;
                _name = name;
                _addParams = null;
            }

            public ShowItem(object key, string name, object addParams)
            {
                _key = key;
                _name = name;
                _addParams = addParams;
            }

            public object Key => _key;

            public string Name => _name;

            public object AddParams => _addParams;

            public override string ToString()
            {
                return _name;
            }
        }

        #endregion
    }
}
