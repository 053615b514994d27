/*
 * A Windows Forms control that edits one colour preprocess entry, selected by a colour-domain key,
 * on the root images of the current selection. It has an in-use checkbox, a profile file box, a
 * rendering intent combo and an embedded-profile combo. UpdateData loads an IColorPreprocess into
 * the controls while _inUpdateData is set, so the change handlers ignore those programmatic
 * changes. After that, each handler gets the selection from the dialog controller, takes the first
 * IImage child of each element, looks up the entry by _colorDomainKey in ColorPreprocessForLW or
 * ColorPreprocess depending on IsLW, and writes the edited value into it. DialogControler must be
 * set before any handler can write, because GetSelection returns null without it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.UIChecking;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Dialog;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.CP.JobImageDlg.Image.ColorManagement.ConversionCTLW
{
	/// <summary>
	/// Summary description for Profile.
	/// </summary>
	public class Profile : System.Windows.Forms.UserControl
	{
#region MEMBERS

        /// <summary>
        /// Combo item that pairs a key with display text; the combos bind it through ValueMember
        /// "Key" and DisplayMember "Name", and ToString also returns the name.
        /// </summary>
        public class ShowItem
        {
            object _key;
            string _name;
            object _addParams;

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
                get
                {
                    return _key;
                }
            }
            public string Name
            {
                get { return _name; }
            }
            public object AddParams
            { 
                get
                {
                    return _addParams;
                }
            }

            public override string ToString()
            {
                return _name;
            }
        }
		private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.OpenFileBox _openFileBoxProfile;
        private System.Windows.Forms.CheckBox _checkBoxColourDomain;
        private System.Windows.Forms.Label _labelProfile;
        private System.Windows.Forms.Label _labelRenderingIntend;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboBoxRenderingIntend;
        protected QUARORIO.Dialog.ControlExtenderProvider _controlExtenderProviderPreColorProcess;
        private QUARORIO.Controls.QuarorioSeparatorComboBox cbEmbedded;

        /// <summary>
        /// Mirrors the checkbox; EnableForContext reads it, and the file-name handler writes
        /// nothing while it is false.
        /// </summary>
        bool _isManual = false;
        bool _isLW = false;

        /// <summary>
        /// True when the loaded entry is a matrix profile; in manual mode this disables the
        /// rendering intent controls and enables the file box.
        /// </summary>
        private bool _isMX = true;
        /// <summary>
        /// Starts true, so every handler ignores the events raised by InitializeComponent and the
        /// constructor, and keeps ignoring them until the first UpdateData finishes.
        /// </summary>
        private bool _inUpdateData = true;
        /// <summary>
        /// Key used to find the entry in an image's preprocess collection; UpdateData copies it
        /// from the loaded entry, and the checkbox handler falls back to the lowercased checkbox
        /// text when it is empty.
        /// </summary>
        private string _colorDomainKey = string.Empty;
        private IDialogController<IJobElement> _dialogControler;
        private EnableICCSimulationProfile _enableICCSimulationProfileHandler;
        /// <summary>
        /// Captured right after InitializeComponent; ShouldSerializeFont compares against it and
        /// ResetFont restores it.
        /// </summary>
        private readonly Font _defaultFont;
#endregion

#region PROPERTIES

        /// <summary>
        /// Reads the checkbox itself, so it reflects what the user sees rather than the stored
        /// entry.
        /// </summary>
        public bool InUse 
        {
            get { return _checkBoxColourDomain.Checked; }            
        }

        public bool  IsManual
        {
            get { return _isManual ; }
            set { _isManual = value; }
        }
   
        public bool IsLW
        {
            get { return _isLW; }

            set { _isLW = value; }
        }

        public EnableICCSimulationProfile EnableICCSimulationProfileHandler 
        {
            get { return _enableICCSimulationProfileHandler; }

            set { _enableICCSimulationProfileHandler = value; }
        }

        /// <summary>
        /// The setter stores the controller first, because both follow-up calls read
        /// DialogControler; both do nothing when the value is null.
        /// </summary>
        public IDialogController<IJobElement> DialogControler
        {
            get { return _dialogControler; }
            set { _dialogControler = value; SetDefaultPathForOpenFileBox(); InitUIChecker(); }
        }
#endregion

#region PUBLIC FUCTIONS

        /// <summary>
        /// Clearing these controls raises their change handlers, which write to the selection
        /// unless _inUpdateData is true at that moment.
        /// </summary>
        public void Clear()
        {
            _checkBoxColourDomain.Checked = false;
            _comboBoxRenderingIntend.SelectedIndex = 0;
            _openFileBoxProfile.fileName = string.Empty;
        }

		/// <summary>
		/// A null argument is replaced by a new Standard.ColorPreprocess, so the controls show that
		/// object's defaults. The whole load runs with _inUpdateData set, so the selection is never
		/// written back while the controls are filled.
		/// </summary>
		public void UpdateData( IColorPreprocess iColorPreprocess, string embeddedProfileName, bool fullMode )
        {
            try
            {
                _inUpdateData = true;
                IColorPreprocess t_iColorPreprocess = (iColorPreprocess != null) ? iColorPreprocess : new Standard.ColorPreprocess();

                // When the entry has no key, the lowercased caption is written into the entry, but
                // _colorDomainKey stays empty until the checkbox handler fills it.
                _colorDomainKey = t_iColorPreprocess.Key;
                if (String.IsNullOrEmpty(_colorDomainKey))
                    t_iColorPreprocess.Key = ColourDomainString.ToLower();

                _checkBoxColourDomain.Checked = t_iColorPreprocess.InUse;

                _isManual = _checkBoxColourDomain.Checked;

                // The embedded combo is rebuilt first, so the value assigned next is looked up
                // among the items for this name and mode.
                ShowEmbeddedCombo(embeddedProfileName, fullMode);
                cbEmbedded.SelectedValue = t_iColorPreprocess.UseEmbedded;

                // Only the path that matches the profile type is shown, and _isMX records the type
                // for EnableForContext.
                if (t_iColorPreprocess.TypeOfProfile == ProfileType.MatrixProfile)
                {
                    _openFileBoxProfile.fileName = t_iColorPreprocess.InputProfileMX;
                    _isMX = true;

                }
                else
                {
                    _openFileBoxProfile.fileName = t_iColorPreprocess.InputProfileICC;
                    _isMX = false;
                } 
                

                // Items come from the enum in order, so a rendering intent equal to the third enum
                // value gives index 2; when nothing matches, index stays 0 and the first intent is
                // shown.
                int index = 0;
                foreach (Object obj in _comboBoxRenderingIntend.Items)
                {
                    if (obj is ShowItem)
                    {
                        ShowItem t = obj as ShowItem;
                        if ((ICCRenderingIntent)t.Key == t_iColorPreprocess.RenderingIntent)
                        {
                            index = _comboBoxRenderingIntend.Items.IndexOf(t);
                        }
                    }
                }

                if (index >=0) 
                    _comboBoxRenderingIntend.SelectedIndex = index;

                //Disable RenderingIntent for deviceLink profiles in general
                if (t_iColorPreprocess.TypeOfProfile == ProfileType.ICCProfile)
                {
                    // For an in-use ICC entry the profile file is queried. The intent controls are
                    // disabled only when the info reports a device link, and are enabled when the
                    // info is missing. InUse true also made _isManual true, and _isMX is false, so
                    // EnableForContext leaves this result untouched.
                    if (t_iColorPreprocess.InUse == true)
                    {
                        ProfileCOMInfo profileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                        profileCOMInfo.GetProfileInfo(t_iColorPreprocess.InputProfileICC);
                    
                        if (profileCOMInfo.OutParams != null)
                        {
                            if (profileCOMInfo.OutParams.IccInfo != null)
                            {
                                bool deviceLink = profileCOMInfo.OutParams.IccInfo.IsDeviceLink;
                                if (deviceLink)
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
                        }
                        else
                        {
                            _labelRenderingIntend.Enabled = true;
                            _comboBoxRenderingIntend.Enabled = true;
                        }
                    }
                }

                // The flag is cleared last, so none of the assignments above reach the handlers.
                EnableForContext();
                _inUpdateData = false;

            }
            catch (NullReferenceException ex)
            {
                // Only a NullReferenceException is caught here. It is traced and the flag is
                // cleared, so later user edits are still written, but EnableForContext is skipped
                // on this path. Any other exception leaves _inUpdateData true.
                Trace.WriteLine(ex.Message);
                _inUpdateData = false;
          
            }

		}

		/// <summary>
		/// Checkbox caption; lowercased, it serves as the fallback colour-domain key.
		/// </summary>
		public string ColourDomainString
		{
            get { return _checkBoxColourDomain.Text; }
			set { _checkBoxColourDomain.Text = value; }
		}

        public override Font Font
        {
            get
            {
                // Implement the Font property try to get Font from base class.                    
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Designer serialization hook: Font is saved only when it differs from the font captured
        /// at construction.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !base.Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            base.Font = _defaultFont;
        }

#endregion

#region CONSTRUCTOR

        /// <summary>
        /// InitializeComponent must run first so the child controls exist. The embedded combo then
        /// gets only the DefinedProfile item, because the name is empty and full mode is off. With
        /// _isManual false, EnableForContext leaves only the checkbox enabled.
        /// </summary>
        public Profile()
		{	
			// This call is required by the Windows.Forms Designer.
			//
			InitializeComponent();
		    _defaultFont = this.Font;

            _openFileBoxProfile.dialogFilter = Resources.Profile_Filter_ICCProfile;

            _isManual = false;
            _isMX = true;

            ShowEmbeddedCombo(string.Empty, false);

            InitRenderingIntent();

            EnableForContext();

        }

        #endregion

#region PRIVATE FUNCTIONS

        /// <summary>
        /// Converts the settings path for ICC profiles into an absolute path through the
        /// controller's path translator, then uses it as the file dialog's starting folder.
        /// </summary>
        private void SetDefaultPathForOpenFileBox()
        {
            if (DialogControler != null)
            {
                string defaultPath = string.Empty;
                QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.Icc_Profiles;
                string shortPath = QUARORIO.CP.Properties.Settings.Default.Default_ICC_Profiles_path;

                DialogControler.CPSystem.PathTranslator.TranslateToAbsolutePath(shortPath, ref defaultPath, ref pathType);

                _openFileBoxProfile.DefaultPathForOpenFileDlg = defaultPath;
            }
        }

        /// <summary>
        /// Detaches both combo data sources before the components are disposed.
        /// </summary>
        private void CleanUp()
        {
            _comboBoxRenderingIntend.DataSource = null;
            cbEmbedded.DataSource = null;
        }


        /// <summary>
        /// Builds one ShowItem per enum member, pairing the value with the label from
        /// GetLabelForEnum. Enum.GetNames and Enum.GetValues use the same order, so index ind names
        /// the same member in both. If there are no names or the counts differ, it returns and
        /// leaves the combo unbound.
        /// </summary>
        private void InitRenderingIntent()
        {
            ArrayList items = new ArrayList();

            Type tEnum = typeof(ICCRenderingIntent);
            string[] enums = Enum.GetNames(tEnum);
            if (enums == null)
                return;
            int numEnums = enums.Length;

            if (numEnums <= 0)
                return;

            Array intents = Enum.GetValues(tEnum);
            if (intents == null)
                return;
            if (intents.Length != numEnums)
                return;

            for (int ind = 0; ind < numEnums; ind++)
            {
                string enumLabel = QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection.GetLabelForEnum(tEnum, enums[ind]);

                items.Add(new ShowItem((ICCRenderingIntent)intents.GetValue(ind), enumLabel));
            }
            _comboBoxRenderingIntend.DataSource = items;
            _comboBoxRenderingIntend.DisplayMember = "Name";
            _comboBoxRenderingIntend.ValueMember = "Key";
            _comboBoxRenderingIntend.SelectedIndex = 0;
        }

        /// <summary>
        /// Not manual: only the checkbox is enabled. Manual with a matrix profile: the file box is
        /// enabled and rendering intent is disabled. Manual with ICC: the file box is disabled only
        /// when "Embedded" is chosen, and the rendering intent controls keep whatever state they
        /// already have.
        /// </summary>
        private void EnableForContext()
		{
            if (_isManual)
            {
                _checkBoxColourDomain.Enabled = true;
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
                    if ( (cbEmbedded.SelectedValue != null) && (EmbeddedICCProfile)cbEmbedded.SelectedValue == EmbeddedICCProfile.Embedded)
                      _openFileBoxProfile.Enabled = false;
                    else
                        _openFileBoxProfile.Enabled = true;
                }
            }
            else
            {
                _checkBoxColourDomain.Enabled = true;
                cbEmbedded.Enabled = false;
                _labelProfile.Enabled = false;
                _openFileBoxProfile.Enabled = false;
                _labelRenderingIntend.Enabled = false;
                _comboBoxRenderingIntend.Enabled = false;
            }

        }

        /// <summary>
        /// Prefers the type reported by the file box validator when it implements IValidateProfile;
        /// otherwise falls back to the image's ColorProcess. The result may be null.
        /// </summary>
        private ProfileType? GetProfileType(IImage image)
        {
            IValidateProfile validateProfile = _openFileBoxProfile.ExtraValidator as IValidateProfile;
            if (validateProfile != null)
            {
                return validateProfile.TypeOfProfile;
            }

            return image.ColorProcess.TypeOfProfile;
        }

        /// <summary>
        /// Attaches a validator only once, built from the attributes of the ContoneProfile property
        /// of IMX. It needs the controller's CPSystem, so nothing is attached while DialogControler
        /// is null.
        /// </summary>
        private void InitUIChecker()
        {
            if (_openFileBoxProfile.ExtraValidator == null)
            {
                System.Reflection.PropertyInfo propertyInfo = typeof(IMX).GetProperty("ContoneProfile");
                if (propertyInfo != null)
                {
                    if (DialogControler != null)
                    {
                        ValidatorBaseAttribute validator = ValidatorBaseAttribute.Create(propertyInfo, DialogControler.CPSystem);
                        _openFileBoxProfile.ExtraValidator = validator;
                    }
                }
            }
        }

        /// <summary>
        /// In full mode the items are DefinedProfile, EmbeddedIfDefined and Embedded, with the
        /// embedded label formatted with the profile name when one is given. Otherwise the items
        /// are DefinedProfile, plus Embedded only when a name is given; for example, an empty name
        /// gives a single item. The first item is always selected.
        /// </summary>
        private void ShowEmbeddedCombo(string embeddedProfileName, bool fullMode)
        {
            List<ShowItem> t_itemList = new List<ShowItem>();
            t_itemList.Add(new ShowItem(EmbeddedICCProfile.DefinedProfile, Resources.EmbeddedICC_DefinedProfile));

            if (fullMode)
            {
                t_itemList.Add(new ShowItem(EmbeddedICCProfile.EmbeddedIfDefined, Resources.EmbeddedICC_EmbeddedIfDefined));
                if (!String.IsNullOrEmpty(embeddedProfileName))
                    t_itemList.Add(new ShowItem(EmbeddedICCProfile.Embedded, String.Format(Resources.ValueExtaInfoFormat, Resources.EmbeddedICC_Embedded, embeddedProfileName)));
                else
                    t_itemList.Add(new ShowItem(EmbeddedICCProfile.Embedded, Resources.EmbeddedICC_Embedded));
            }
            else if (!String.IsNullOrEmpty(embeddedProfileName))
                t_itemList.Add(new ShowItem(EmbeddedICCProfile.Embedded, String.Format(Resources.ValueExtaInfoFormat, Resources.EmbeddedICC_Embedded, embeddedProfileName)));

            cbEmbedded.DataSource = t_itemList;
            cbEmbedded.DisplayMember = "Name";
            cbEmbedded.ValueMember = "Key";
            cbEmbedded.SelectedIndex = 0;

            if (t_itemList.Count <= 0)
                cbEmbedded.Enabled = false;
        }

        #endregion

#region DELEGATES

        /// <summary>
        /// Writes the chosen embedded option to each selected image's entry; when the entry then
        /// reports UseEmbeddedICC, its profile type is forced to ICC.
        /// </summary>
        private void cbEmbedded_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_inUpdateData) return;

            IList<IJobElement> t_selection = new List<IJobElement>();
            t_selection = GetSelection();
            if (t_selection != null)
            {
                foreach (IJobElement elem in t_selection)
                {
                    IImage iRootImage = null;
                    iRootImage = GetRootImageFromFrame(elem);
                    if (iRootImage != null)
                    {
                        IColorPreprocess iColorPreprocess = null;
                        if (_isLW)
                        {
                            iRootImage.ColorPreprocessForLW.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                        }
                        else
                        {
                        iRootImage.ColorPreprocess.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                        }

                        if (iColorPreprocess != null)
                        {
                            iColorPreprocess.UseEmbedded = GetEmbeddedEnum(cbEmbedded.SelectedItem);
                            if (iColorPreprocess.UseEmbeddedICC)
                                iColorPreprocess.TypeOfProfile = QUARORIO.CPTypes.ColorProcessing.ProfileType.ICCProfile;
                        }
                    }
                }
            }
        }
               
        

        /// <summary>
        /// Updates _isManual and writes the new InUse state into the entry of every selected root
        /// image. It fills in the fallback key first, so the lookup has a key even when UpdateData
        /// found none.
        /// </summary>
        private void _checkBoxColourDomain_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_inUpdateData) return;

            _isManual = _checkBoxColourDomain.Checked;

            if (String.IsNullOrEmpty(_colorDomainKey))
                _colorDomainKey = ColourDomainString.ToLower();

            IList<IJobElement> t_selection = new List<IJobElement>();
            t_selection = GetSelection();
            if (t_selection != null)
            {
                foreach (IJobElement elem in t_selection)
                {
                    IImage iRootImage = null;
                    iRootImage = GetRootImageFromFrame(elem);
                    if (iRootImage != null)
                    {
                        IColorPreprocess iColorPreprocess = null;

                                        
                        if (_isLW)
                        {
                            iRootImage.ColorPreprocessForLW.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                        }
                        else
                        {
                            iRootImage.ColorPreprocess.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                        }

                        if (iColorPreprocess != null)
                        {
                            iColorPreprocess.InUse = _isManual;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// SelectedValue can be null, for example while the data source is being replaced, and the
        /// type check keeps other values from being cast.
        /// </summary>
        private void _comboBoxRenderingIntend_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_inUpdateData) return;
            if (_comboBoxRenderingIntend.SelectedValue == null) return;

            IList<IJobElement> t_selection = new List<IJobElement>();
            t_selection = GetSelection();
            if (t_selection != null)
            {
                foreach (IJobElement elem in t_selection)
                {
                    IImage iRootImage = null;
                    iRootImage = GetRootImageFromFrame(elem);
                    if (iRootImage != null)
                    {

                        if (_comboBoxRenderingIntend.SelectedValue is ICCRenderingIntent)
                        {
                            IColorPreprocess iColorPreprocess = null;
                            if (_isLW)
                            {
                                iRootImage.ColorPreprocessForLW.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                            }
                            else
                            {
                            iRootImage.ColorPreprocess.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                            }

                            if (iColorPreprocess != null)
                            {
                                iColorPreprocess.RenderingIntent = (ICCRenderingIntent)_comboBoxRenderingIntend.SelectedValue;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only in manual mode. It marks each entry in use, then uses the profile type to
        /// choose whether the file name goes to the matrix path or the ICC path. When the type is
        /// null, only InUse changes.
        /// </summary>
        private void _openFileBoxProfile_FileNameChanged(object sender, System.EventArgs e)
        {
            if (_inUpdateData) return;
            if (!_isManual) return;

            IList<IJobElement> t_selection = new List<IJobElement>();
            t_selection = GetSelection();
            if (t_selection != null)
            {
                foreach (IJobElement elem in t_selection)
                {
                    IImage iRootImage = null;
                    iRootImage = GetRootImageFromFrame(elem);
                    if (iRootImage != null)
                    {
                        IColorPreprocess iColorPreprocess = null;

                        if (_isLW)
                        {
                            iRootImage.ColorPreprocessForLW.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                        }
                        else
                        {
                            iRootImage.ColorPreprocess.GetItemForKey(_colorDomainKey, out iColorPreprocess);
                        }

                        if (iColorPreprocess != null)
                        {
                            iColorPreprocess.InUse = true;

                            ProfileType? profileType = GetProfileType(iRootImage);
                            if (profileType.HasValue)
                            {
                                if(profileType == ProfileType.MatrixProfile)
                                {
                                    iColorPreprocess.TypeOfProfile = ProfileType.MatrixProfile;
                                    iColorPreprocess.InputProfileMX = _openFileBoxProfile.fileName;
                                    // Setting the embedded combo here raises its handler, which
                                    // writes DefinedProfile to UseEmbedded for the whole selection
                                    // as well.
                                    if (_isLW)
                                        cbEmbedded.SelectedValue = EmbeddedICCProfile.DefinedProfile;
                                }
                                else
                                {
                                    iColorPreprocess.TypeOfProfile = ProfileType.ICCProfile;
                                    iColorPreprocess.InputProfileICC = _openFileBoxProfile.fileName;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Falls back to DefinedProfile for no selection or for an item that is not a ShowItem.
        /// </summary>
        private EmbeddedICCProfile GetEmbeddedEnum(object selItem)
        {
            if (selItem == null)
                return EmbeddedICCProfile.DefinedProfile;
            else
            {
                ShowItem t_objFromList = selItem as ShowItem;
                if (t_objFromList == null)
                    return EmbeddedICCProfile.DefinedProfile;
                else
                    return (EmbeddedICCProfile)t_objFromList.Key;
            }
            
            
        }
        /// <summary>
        /// Returns the first IImage among the children of an IChilds element; the element itself is
        /// never checked, and null is returned when no child qualifies.
        /// </summary>
        private IImage GetRootImageFromFrame(IJobElement elem)
        {
            IChilds t_imagePart = elem as IChilds;

            if (t_imagePart != null)
            {
                foreach (IJobElement childElem in t_imagePart.ReadOnlyChildsList)
                {
                    IImage t_Image = childElem as IImage;
                    if (t_Image != null)
                        return t_Image;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when there is no controller, the provider reports failure, or the selection
        /// is empty, so callers need only a null check.
        /// </summary>
        private IList<IJobElement> GetSelection()
        {

            if (_dialogControler==null) return null;


            IList<IJobElement> t_selection = new List<IJobElement>();
            IQuarorioResult t_result = _dialogControler.SelectionProvider.GetSelection(ref t_selection);

            if (!t_result.Succeeded || t_selection.Count <= 0)
                return null;

            return t_selection;
        }
        
        /// <summary>
        /// Any UpdateControls event from the extender provider disables the whole control.
        /// </summary>
        private void _controlExtenderProviderPreColorProcess_UpdateControls(object sender, EventArgs e)
        {
            this.Enabled = false;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// CleanUp unbinds the combos before the components container is disposed.
			if (disposing)
			{
                CleanUp();
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
            // The own font goes last: the children use it until they are disposed.
            if (disposing)
                _defaultFont.Dispose();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
            this._openFileBoxProfile.dialogFilter = "";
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
            this._checkBoxColourDomain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._controlExtenderProviderPreColorProcess.SetGroupIDList(this._checkBoxColourDomain, "");
            this._checkBoxColourDomain.Name = "_checkBoxColourDomain";
            this._checkBoxColourDomain.UseVisualStyleBackColor = true;
            this._checkBoxColourDomain.CheckedChanged += new System.EventHandler(this._checkBoxColourDomain_CheckedChanged);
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
            this._comboBoxRenderingIntend.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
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
            this._comboBoxRenderingIntend.UseBackColorForDisabledState = false;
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
            this._controlExtenderProviderPreColorProcess.UpdateControls += new System.EventHandler<System.EventArgs>(this._controlExtenderProviderPreColorProcess_UpdateControls);
            // 
            // cbEmbedded
            // 
            resources.ApplyResources(this.cbEmbedded, "cbEmbedded");
            this.cbEmbedded.AutoAdjustItemHeight = false;
            this.cbEmbedded.AutoSizeDropDownWidth = true;
            this.cbEmbedded.BackColor = System.Drawing.Color.White;
            this.cbEmbedded.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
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
            this.cbEmbedded.UseBackColorForDisabledState = false;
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

        #endregion
    }
}
