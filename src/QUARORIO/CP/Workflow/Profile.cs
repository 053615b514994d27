/*
 * A WinForms user control that edits the colour preprocessing settings of one colour space in the
 * workflow that the dialog controller exposes as its data root: whether the setting is on, how
 * embedded profiles are used, the input profile file and the rendering intent. Each UI event
 * handler gathers the matching IColorPreprocess entries through
 * GetCurrentColorPreprocessCollection, writes the new value into every one of them, and then calls
 * EnableForContext to recompute which controls are enabled. FillControlFromEntity works in the
 * other direction, copying entry values back into the controls. ColorDomain and IsLW choose which
 * entries are touched. Without DialogControler the entry list is empty, so edits reach nothing.
 */
namespace QUARORIO.CP.Workflow
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    using QUARORIO.BasicTypes.Interfaces;
    using QUARORIO.BasicTypes.Types;
    using QUARORIO.CP.Boundaries;
    using QUARORIO.CP.UIChecking;
    using QUARORIO.CP.Validation;
    using QUARORIO.CP.Workflow.ColorManagement;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.ColorProcessing;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.Dialog;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Types;
    using QUARORIO.Util.Interfaces;

    using System.Collections;
    #endregion

    public partial class Profile : UserControl
    {

        #region Private variables

        /// <summary>
        /// Mirrors the checkbox state. The checkbox handler and FillControlFromEntity set it;
        /// EnableForContext and the file name handler read it.
        /// </summary>
        bool _isManual;
        /// <summary>
        /// Only FillControlFromEntity changes this, from the entry's TypeOfProfile. In manual mode
        /// a true value keeps the rendering intent controls disabled.
        /// </summary>
        private bool _isMX = true;
        IDialogController<IWorkflowElement> _dialogControler;

        private EnableICCSimulationProfile _enableICCSimulationProfileHandler;
        /// <summary>
        /// Selects the colour space whose preprocess entry is edited; a value outside the five
        /// handled cases makes the entry list empty.
        /// </summary>
        private ColorSpace _colorDomain;
        /// <summary>
        /// Chooses the LW or the CT preprocess set, but only when the workflow's UseLWasCT is
        /// false; otherwise both sets are edited.
        /// </summary>
        private bool _isLW;

        #endregion

        #region Descriptors and Init

        /// <summary>
        /// Reads the checkbox itself, so it reflects the UI even before any entry has been written.
        /// </summary>
        public bool InUse
        {
            get
            {
                return _checkBoxColourDomain.Checked;
            }
        }

        public bool IsManual
        {
            get { return _isManual; }
            set { _isManual = value; }
        }

        public EnableICCSimulationProfile EnableICCSimulationProfileHandler
        {
            get { return _enableICCSimulationProfileHandler; }
            set
            {
                _enableICCSimulationProfileHandler = value;
            }
        }

        public IDialogController<IWorkflowElement> DialogControler
        {
            get { return _dialogControler; }
            // The setter resolves the default folder for the file dialog first and then installs
            // the file validator; both steps do nothing while the value is null.
            set
            {
                _dialogControler = value;
                SetDefaultPathForOpenFileBox();
                InitUIChecker();
            }
        }

        public ColorSpace ColorDomain
        {
            get { return _colorDomain; }
            set { _colorDomain = value; }
        }

        public bool IsLW
        {
            get { return _isLW; }
            set { _isLW = value; }
        }

        /// <summary>
        /// With _isManual false, the final EnableForContext call leaves only the checkbox enabled.
        /// Selecting index 0 in the two combo boxes can raise their change handlers, but with no
        /// controller yet they find no entries and only recompute the enabled state.
        /// </summary>
        public Profile()
        {
            InitializeComponent();

            _openFileBoxProfile.dialogFilter = Localized.Resources.Properties.Resources.Profile_Filter_ICCProfile;

            _isManual = false;
            _isMX = true;

            InitEmbeddedCombo();
            InitRenderingIntent();
            EnableForContext();
        }
      
        /// <summary>
        /// Converts the configured ICC profile folder into an absolute path through the system's
        /// PathTranslator. The returned path type is not used.
        /// </summary>
        private void SetDefaultPathForOpenFileBox() {

            if (_dialogControler != null)
            {
                string path = string.Empty;
                PathType type = PathType.Absolute;
                String defaultPath = global::QUARORIO.CP.Properties.Settings.Default.Default_ICC_Profiles_path;

                _dialogControler.CPSystem.PathTranslator.TranslateToAbsolutePath(defaultPath, ref path, ref type);
                _openFileBoxProfile.DefaultPathForOpenFileDlg = path;
            }       
        }

        /// <summary>
        /// Called from Dispose so that the combo boxes let go of their bound item lists.
        /// </summary>
        void CleanUp()
        {
            _comboBoxRenderingIntend.DataSource = null;
            cbEmbedded.DataSource = null;
        }

        /// <summary>
        /// Builds one ShowItem per ICCRenderingIntent member, pairing Enum.GetNames with
        /// Enum.GetValues by index; both are ordered by the underlying value, so the name and the
        /// value at index i belong to the same member. Any failed guard returns with no data source
        /// bound.
        /// </summary>
        private void InitRenderingIntent()
        {
            ArrayList dataSourceBufr = new ArrayList();
            Type enumType = typeof(ICCRenderingIntent);
            string[] names = Enum.GetNames(enumType);

            if (names == null)
                return;

            int count = names.Length;

            if (count <= 0)
                return;

            Array array = Enum.GetValues(enumType);

            if (array == null)
                return;

            if (array.Length != count)
                return;

            for (int i = 0; i < count; i++)
            {
                // The caption comes from the enum label lookup. FillControlFromEntity later
                // matches on this same caption, so both places must use the same lookup.
                string caption = QUARORIOPropertyItemCollection.GetLabelForEnum(enumType, names[i]);
                dataSourceBufr.Add(new ShowItem(array.GetValue(i), caption));
            }

            // Name is displayed and Key is the value, so SelectedValue yields the boxed enum value
            // that the intent handler tests for.
            _comboBoxRenderingIntend.DataSource = dataSourceBufr;
            _comboBoxRenderingIntend.DisplayMember = "Name";
            _comboBoxRenderingIntend.ValueMember = "Key";
            _comboBoxRenderingIntend.SelectedIndex = 0;
        }

        /// <summary>
        /// Without the override only the checkbox is active. In MX mode the intent is fixed and
        /// disabled; otherwise the file box is disabled only when Embedded is chosen.
        /// </summary>
        void EnableForContext()
        {
            _checkBoxColourDomain.Enabled = true;

            if (IsManual)
            {
                cbEmbedded.Enabled = true;
                _labelProfile.Enabled = true;

                if (_isMX)
                {
                    _labelRenderingIntend.Enabled = false;
                    _comboBoxRenderingIntend.Enabled = false;
                    _openFileBoxProfile.Enabled = true;
                }
                else
                {
                    _labelRenderingIntend.Enabled = true;
                    _comboBoxRenderingIntend.Enabled = true;

                    // The null check avoids unboxing a null SelectedValue before the data source
                    // is bound. For example, in manual and non MX mode with Embedded chosen, the
                    // file box is disabled because the embedded profile replaces the file.
                    if (cbEmbedded.SelectedValue != null && (EmbeddedICCProfile)cbEmbedded.SelectedValue == EmbeddedICCProfile.Embedded)
                    {
                        _openFileBoxProfile.Enabled = false;
                    }
                    else
                    {
                        _openFileBoxProfile.Enabled = true;
                    }
                }
            }
            else
            {
                cbEmbedded.Enabled = false;
                _labelProfile.Enabled = false;
                _labelRenderingIntend.Enabled = false;
                _openFileBoxProfile.Enabled = false;
                _comboBoxRenderingIntend.Enabled = false;
            }
        }

        /// <summary>
        /// Returns a value only when the installed validator implements IValidateProfile; when the
        /// result is null, the file name handler marks entries as in use but stores no file.
        /// </summary>
        ProfileType? GetProfileType()
        {
            IValidateProfile validator = _openFileBoxProfile.ExtraValidator as IValidateProfile;

            if (validator != null)
            {
                return validator.TypeOfProfile;
            }

            return null;
        }

        /// <summary>
        /// Installs the validator only once: it is built from the validation attributes on
        /// IMX.ContoneProfile, and a non-null ExtraValidator is never replaced.
        /// </summary>
        void InitUIChecker()
        {
            if (_openFileBoxProfile.ExtraValidator == null)
            {
                PropertyInfo bufrProperty = typeof(IMX).GetProperty("ContoneProfile");
                if (bufrProperty != null && _dialogControler != null)
                {
                    ValidatorBaseAttribute validator = ValidatorBaseAttribute.Create(bufrProperty, _dialogControler.CPSystem);
                    _openFileBoxProfile.ExtraValidator = validator;
                }
            }
        }

        /// <summary>
        /// The three options are added in a fixed order, so index 0 selects DefinedProfile.
        /// </summary>
        private void InitEmbeddedCombo()
        {
            List<ShowItem> ds = new List<ShowItem>();
            ds.Add(new ShowItem(EmbeddedICCProfile.DefinedProfile, Localized.Resources.Properties.Resources.EmbeddedICC_DefinedProfile));
            ds.Add(new ShowItem(EmbeddedICCProfile.EmbeddedIfDefined, Localized.Resources.Properties.Resources.EmbeddedICC_EmbeddedIfDefined));
            ds.Add(new ShowItem(EmbeddedICCProfile.Embedded, Localized.Resources.Properties.Resources.EmbeddedICC_Embedded));

            cbEmbedded.DataSource = ds;
            cbEmbedded.DisplayMember = "Name";
            cbEmbedded.ValueMember = "Key";
            cbEmbedded.SelectedIndex = 0;
        }

        #endregion

        #region Events

        /// <summary>
        /// Writes the chosen embedded mode into every entry. An entry that then reports
        /// UseEmbeddedICC is switched to an ICC profile type. The Enabled flag set inside the loop
        /// lasts only until EnableForContext, which disables the intent combo again in MX or
        /// non-manual mode. _isMX is not updated here.
        /// </summary>
        private void cbEmbedded_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbEmbedded.SelectedValue == null)
                return;

            IList<IColorPreprocess> bufr = GetCurrentColorPreprocessCollection();
            // Takes the key from SelectedItem through GetEmbeddedEnum rather than from
            // SelectedValue.
            EmbeddedICCProfile embeddedEnum = GetEmbeddedEnum(cbEmbedded.SelectedItem);

            foreach (IColorPreprocess item in bufr)
            {
                item.UseEmbedded = embeddedEnum;

                if (item.UseEmbeddedICC)
                {
                    item.TypeOfProfile = ProfileType.ICCProfileFromURLBase;
                    _comboBoxRenderingIntend.Enabled = true;
                }
            }

            EnableForContext();
        }

        /// <summary>
        /// Copies the checkbox state into _isManual first, so that EnableForContext and later file
        /// name changes see the new mode, and then sets InUse on every entry.
        /// </summary>
        void CheckBoxColourDomainCheckedChanged(object sender, EventArgs e)
        {
            _isManual = _checkBoxColourDomain.Checked;

            IList<IColorPreprocess> bufr = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess item in bufr)
            {
                item.InUse = _isManual;
            }

            EnableForContext();
        }

        void _comboBoxRenderingIntend_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_comboBoxRenderingIntend.SelectedValue == null)
                return;

            IList<IColorPreprocess> bufr = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess item in bufr)
            {
                // The type test skips any selected value that is not a rendering intent, leaving
                // the entries unchanged.
                if (_comboBoxRenderingIntend.SelectedValue is ICCRenderingIntent)
                    item.RenderingIntent = (ICCRenderingIntent)_comboBoxRenderingIntend.SelectedValue;
            }

            EnableForContext();
        }

        /// <summary>
        /// Ignored outside manual mode. Each entry is marked as in use, and the file is stored as
        /// an MX or an ICC profile depending on the validator's profile type.
        /// </summary>
        private void _openFileBoxProfile_FileNameChanged(object sender, EventArgs e)
        {
            if (!_isManual)
                return;

            IList<IColorPreprocess> bufr = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess item in bufr)
            {
                item.InUse = true;

                ProfileType? validProfType = GetProfileType();

                if (validProfType.HasValue)
                {
                    if (validProfType == ProfileType.MxProfile)
                    {
                        item.InputProfileMX = _openFileBoxProfile.fileName;
                        item.TypeOfProfile = ProfileType.MxProfile;
                        // Forcing DefinedProfile raises cbEmbedded_SelectedIndexChanged when the
                        // selection actually changes, and that handler rewrites UseEmbedded on all
                        // entries.
                        cbEmbedded.SelectedValue = EmbeddedICCProfile.DefinedProfile;
                    }
                    else
                    {
                        ProfileCOMInfo profileInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                        // Reads the profile header through the wrapper factory. Missing output or
                        // missing ICC info takes the else branch, which keeps the intent controls
                        // enabled.
                        profileInfo.GetProfileInfo(_openFileBoxProfile.fileName);

                        if (profileInfo.OutParams != null && profileInfo.OutParams.IccInfo != null)
                        {
                            bool isLinkProfile = profileInfo.OutParams.IccInfo.IsDeviceLink;

                            // The non-short-circuit & gives the same result as && here. Example:
                            // _isMX false and a device link profile disable the intent controls;
                            // _isMX true keeps them enabled.
                            if (!_isMX & isLinkProfile)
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
                            _labelRenderingIntend.Enabled = true;
                            _comboBoxRenderingIntend.Enabled = true;
                        }

                        item.TypeOfProfile = ProfileType.ICCProfileFromURLBase;
                        item.InputProfileICC = _openFileBoxProfile.fileName;
                    }
                }
            }
        }

        /// <summary>
        /// When the extender provider raises UpdateControls, the whole user control, including its
        /// children, is disabled.
        /// </summary>
        private void _controlExtenderProvider_PreColorProcess_UpdateControls(object sender, EventArgs e)
        {
            Enabled = false;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the enum's zero value when the item is null or not a ShowItem; otherwise it
        /// unboxes the item's key.
        /// </summary>
        EmbeddedICCProfile GetEmbeddedEnum(object selItem)
        {
            if (selItem == null)
                return 0;

            ShowItem bufrShowItem = selItem as ShowItem;

            if (bufrShowItem == null)
                return 0;

            return (EmbeddedICCProfile)bufrShowItem.Key;
        }

        /// <summary>
        /// The selection is always the controller's single data root; without a controller the list
        /// is empty.
        /// </summary>
        private IList<IWorkflowElement> GetSelection()
        {
            IList<IWorkflowElement> selection = new List<IWorkflowElement>();

            if (_dialogControler == null)
                return selection;

            selection.Add(_dialogControler.SelectionProvider.DataRoot);

            return selection;
        }

        /// <summary>
        /// Builds the same one-element selection and keeps it only if it is an IWorkflow, so a null
        /// or non-workflow data root yields an empty list.
        /// </summary>
        IList<IWorkflow> GetSelectedWorkflowCollection()
        {
            IList<IWorkflow> result = new List<IWorkflow>();

            if (_dialogControler == null)
               return result;

            // only workflow;
            IList<IWorkflowElement> selection = new List<IWorkflowElement>();
            selection.Add(_dialogControler.SelectionProvider.DataRoot);

            foreach (IWorkflowElement element in selection)
            {
                if (element is IWorkflow)
                {
                    result.Add(element as IWorkflow);
                }
            }

            return result;
        }

        /// <summary>
        /// Example: csRGB with UseLWasCT false and _isLW true gives [LWPreprocessSet.RGB]; with
        /// UseLWasCT true it gives both the LW and the CT RGB entries, in that order. Non-workflow
        /// elements and unhandled colour spaces add nothing.
        /// </summary>
        private IList<IColorPreprocess> GetCurrentColorPreprocessCollection()
        {
            IList<IWorkflowElement> selectedCollection = GetSelection();
            IList<IColorPreprocess> result = new List<IColorPreprocess>();


            foreach (IWorkflowElement element in selectedCollection)
            {
                IWorkflow bufr = null;
                if (element is IWorkflow)
                {
                    bufr = element as IWorkflow;
                    switch (_colorDomain)
                    {
                        case ColorSpace.csRGB:
                            if (bufr.ColorManagementSettings.UseLWasCT)
                            {
                                result.Add(bufr.ColorManagementSettings.LWPreprocessSet.RGB);
                                result.Add(bufr.ColorManagementSettings.CTPreprocessSet.RGB);
                            }
                            else
                            {
                                result.Add(_isLW
                                    ? bufr.ColorManagementSettings.LWPreprocessSet.RGB
                                    : bufr.ColorManagementSettings.CTPreprocessSet.RGB);
                            }
                            break;
                        case ColorSpace.csGray:
                            if (bufr.ColorManagementSettings.UseLWasCT)
                            {
                                result.Add(bufr.ColorManagementSettings.LWPreprocessSet.Gray);
                                result.Add(bufr.ColorManagementSettings.CTPreprocessSet.Gray);
                            }
                            else
                            {
                                result.Add(_isLW
                                    ? bufr.ColorManagementSettings.LWPreprocessSet.Gray
                                    : bufr.ColorManagementSettings.CTPreprocessSet.Gray);
                            }
                            break;
                        case ColorSpace.csLAB:
                            if (bufr.ColorManagementSettings.UseLWasCT)
                            {
                                result.Add(bufr.ColorManagementSettings.LWPreprocessSet.LAB);
                                result.Add(bufr.ColorManagementSettings.CTPreprocessSet.LAB);
                            }
                            else
                            {
                                result.Add(_isLW
                                    ? bufr.ColorManagementSettings.LWPreprocessSet.LAB
                                    : bufr.ColorManagementSettings.CTPreprocessSet.LAB);
                            }
                            break;
                        case ColorSpace.csCMYK:
                            if (bufr.ColorManagementSettings.UseLWasCT)
                            {
                                result.Add(bufr.ColorManagementSettings.LWPreprocessSet.CMYK);
                                result.Add(bufr.ColorManagementSettings.CTPreprocessSet.CMYK);
                            }
                            else
                            {
                                result.Add(_isLW
                                ? bufr.ColorManagementSettings.LWPreprocessSet.CMYK
                                : bufr.ColorManagementSettings.CTPreprocessSet.CMYK);
                            }
                            break;
                        case ColorSpace.csMulti:
                            if (bufr.ColorManagementSettings.UseLWasCT)
                            {
                                result.Add(bufr.ColorManagementSettings.LWPreprocessSet.Multi);
                                result.Add(bufr.ColorManagementSettings.CTPreprocessSet.Multi);
                            }
                            else
                            {
                                result.Add(_isLW
                                    ? bufr.ColorManagementSettings.LWPreprocessSet.Multi
                                    : bufr.ColorManagementSettings.CTPreprocessSet.Multi);
                            }
                            break;
                    }
                }
            }

            return result;
        }

        #endregion

        #region Implementation of IDataControler

        /// <summary>
        /// Unchecking the box raises the checkbox handler when the state changes, which writes
        /// InUse false into the entries. The embedded combo keeps its selection.
        /// </summary>
        public void ClearControl()
        {
            _checkBoxColourDomain.Checked = false;
            _comboBoxRenderingIntend.SelectedIndex = 0;
            _openFileBoxProfile.fileName = String.Empty;
        }

        /// <summary>
        /// Each entry overwrites the controls in turn, so with two entries the last one wins.
        /// Setting Checked and SelectedValue can raise handlers that write the first entry's values
        /// into every entry before the second entry is read.
        /// </summary>
        public void FillControlFromEntity()
        {
            IList<IColorPreprocess> bufrCol = GetCurrentColorPreprocessCollection();

            foreach (IColorPreprocess bufrPreproc in bufrCol)
            {
                _checkBoxColourDomain.Checked = bufrPreproc.InUse;
                cbEmbedded.SelectedValue = bufrPreproc.UseEmbedded;

                if (bufrPreproc.TypeOfProfile == ProfileType.MxProfile)
                {
                    _openFileBoxProfile.fileName = bufrPreproc.InputProfileMX;
                    _isMX = true;
                }
                else
                {
                    _openFileBoxProfile.fileName = bufrPreproc.InputProfileICC;
                    _isMX = false;
                }

                // Builds the caption the same way InitRenderingIntent did, so it can be matched
                // against the combo items by name.
                string profileRenderingIntent = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ICCRenderingIntent), bufrPreproc.RenderingIntent.ToString());

                ShowItem bufrRenderingIntend = new ShowItem(bufrPreproc.RenderingIntent, profileRenderingIntent);

                // Linear search by caption. Example: items [A, B, C] with a match on B leave i at
                // 1. With no match, i ends at Items.Count, which is outside the valid range for
                // SelectedIndex.
                int i = 0;

                foreach (var bufrItem in _comboBoxRenderingIntend.Items)
                {
                    if (bufrItem is ShowItem)
                    {
                        ShowItem showItem = bufrItem as ShowItem;

                        if (showItem.Name == profileRenderingIntent)
                        {
                            break;
                        }
                    }

                    i++;
                }

                _comboBoxRenderingIntend.SelectedIndex = i;
                int index = _comboBoxRenderingIntend.Items.IndexOf(bufrRenderingIntend);

                _comboBoxRenderingIntend.SelectedItem = bufrRenderingIntend;
                int index2 = _comboBoxRenderingIntend.Items.IndexOf("Absolut colorimetric");

                if (index2 > 0)
                {
                    _comboBoxRenderingIntend.SelectedIndex = index2;
                }

                // Synchronised here because the checkbox handler runs only when Checked actually
                // changes value.
                _isManual = _checkBoxColourDomain.Checked;

                EnableForContext();
            }
        }
        #endregion

        #region Utility class
        /// <summary>
        /// A key and caption pair bound to the combo boxes, with Key as ValueMember and Name as
        /// DisplayMember. It does not override Equals, so Items.IndexOf on a new instance compares
        /// by reference.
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

            public object Key
            {
                get { return _key; }
            }

            public string Name
            {
                get { return _name; }
            }

            public object AddParams
            {
                get { return _addParams; }
            }

            /// <summary>
            /// Returns the caption, so anything that shows the item without a DisplayMember still
            /// shows the caption.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the checkbox caption; this text labels the colour domain the control edits.
        /// </summary>
        public string ColourDomainString
        {
            get { return _checkBoxColourDomain.Text; }
            set { _checkBoxColourDomain.Text = value; }
        }
    }
}
