/*
 * Presents one color conversion policy for editing through a policy combo, a rendering-intent
 * combo and an ICC profile file box, all bound to a single IColorConversionPolicyProperty object.
 * Assigning ColorConversionPolicyProperty rebuilds the labels and combos from that object's
 * current values while the change handlers are detached, then reattaches them, so filling the UI
 * never writes back. After that, each user edit is written straight into the same property object
 * and announced through ColorConversionPolicyChanged. The chosen policy decides which of the other
 * two inputs are enabled. A profile picked in the dialog is accepted only if its extension is .icc
 * or .icm and its color space matches the input color space.
 */
using System;
using System.Windows.Forms;

using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Properties;
using System.IO;
using System.ComponentModel;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.Util.Interfaces;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.ColorConversion
{
    public class ColorConversionControl : UserControl
    {
        /// <summary>
        /// The policy object being edited, null until the property setter runs. Handlers write into
        /// it in place rather than replacing it, so the caller sees each edit on its own instance.
        /// The read-only properties below read straight through it and need it to be set first.
        /// </summary>
        private IColorConversionPolicyProperty _colorConversionPolicyProperty;
        /// <summary>
        /// holds a reference to the cpSystem object, it is used to translate offline paths into UNC paths and back.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Holds a reference to the font that was set in visual studio designer
        /// </summary>
        private readonly Font _defaultFont;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Raised after each user edit to policy, intent or profile, always carrying the property
        /// object that was just updated.
        /// </summary>
        public event ColorConversionPolicyChanged ColorConversionPolicyChanged;

        public ColorConversionControl()
        {
            InitializeComponent();

            //this must to be set to the font that is in visual designer so it can be restored later
            _defaultFont = this.Font;
        }
        /// <summary>
        /// Initializes this control with given cpSystem object.
        /// </summary>
        /// <param name="cpSystem">the cp system object </param>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            string path = string.Empty;
            PathType pathType = PathType.UNC;
            // The configured ICC profiles folder is turned into an absolute path, starting from an
            // empty path and the UNC type passed by reference, and the result becomes the file
            // dialog's starting folder.
            _cpSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_ICC_Profiles_path, ref path, ref pathType);
            _openFileBox.DefaultPathForOpenFileDlg = path;
        }

        /// <summary>
        /// Called from Dispose so the handlers this control attached to its child controls are
        /// taken off again.
        /// </summary>
        private void CleanUp()
        {
            //make sure we remove every event we addded
            this.RemoveEvents();
        }

        #region properties
        public IColorConversionPolicyProperty ColorConversionPolicyProperty
        {
            get { return _colorConversionPolicyProperty; }
            set
            {
                _colorConversionPolicyProperty = value;
                // Each assignment, including a repeated one, rebuilds the whole UI from the new
                // object; Init detaches the handlers first, so they are never attached twice.
                Init();
            }
        }

        public ColorSpace InputColorSpace
        {
            get
            {
                return _colorConversionPolicyProperty.InputColorSpace;
            }
        }
        public ColorSpace OutputColorSpace
        {
            get
            {
                return _colorConversionPolicyProperty.OutputColorSpace;
            }
        }
        public string Profile
        {
            get
            {
                return _colorConversionPolicyProperty.Profile;
            }
        }
        public ICCRenderingIntent RenderingIntent
        {
            get
            {
                return _colorConversionPolicyProperty.RenderingIntent;
            }
        }
        public eColorConversionPolicy ColorConversionPolicy
        {
            get
            {
                return _colorConversionPolicyProperty.ColorConversionPolicy;
            }
        }

        #endregion

        #region override properties

        /// <summary>
        /// The get and set only pass through to the base; the override lets the ShouldSerializeFont
        /// and ResetFont pair below apply to this property.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }
        /// <summary>
        /// Checks whether we need to serialize the font
        /// </summary>
        /// <returns>if the font was changed returns true otherwise false</returns>
        private bool ShouldSerializeFont()
        {
            //the font is changed so serialize it   
            return this.Font.Equals(_defaultFont) == false;
        }

        /// <summary>
        /// Removes the font from the designer, restores the default one
        /// </summary>
        /// <remarks>By default Window form serializes all the properties but if we mark this
        /// override and ShouldSerialize as false, it will restore the font in winform designer
        /// to the default one<remarks>
        public override void ResetFont()
        {
            // Assigning through the overridden setter returns to the font captured after
            // InitializeComponent, after which ShouldSerializeFont reports false.
            this.Font = _defaultFont;
        }
        #endregion

        /// <summary>
        /// Inits this control
        /// </summary>
        void Init()
        {
            // Detaching first stops the selections made by the Init* calls below from firing the
            // handlers, which would write the same values back and raise
            // ColorConversionPolicyChanged during setup.
            this.RemoveEvents();
            _openFileBox.dialogFilter = Resources.Profile_Filter_ICCProfile;
            this.InitUIStrings();
            // Besides filling the policy combo, this also sets the enabled state of the intent
            // combo and the file box from the current policy.
            this.InitColorConversionPolicyCombo();
            this.InitRenderingIntentCombo();
            this.InitOpenFileBox();
            // Handlers go back on only after every control shows the property's values.
            AddEvents();
        }
        /// <summary>
        /// Resets the header string
        /// </summary>
        void ResetHeaderString()
        {
            // Assigning null to the property reaches this branch and leaves the header blank.
            if (_colorConversionPolicyProperty == null)
            {
                _headerLabel.Text = string.Empty;
            }
            else
            {
                // Example: input csRGB and output csCMYK fill the format with Resources.RGB,
                // Resources.CMYK and Resources.CMYK_ProofStandards.
                string header =
                    string.Format(Resources.ColorConversionFormat, this.GetUIString(_colorConversionPolicyProperty.InputColorSpace),
                                  this.GetUIString(_colorConversionPolicyProperty.OutputColorSpace), this.GetStandardUIString(_colorConversionPolicyProperty.OutputColorSpace));
                _headerLabel.Text = header;
            }

        }

        /// <summary>
        /// Returns the ui string based on the color space.
        /// </summary>
        /// <param name="cs">ColorSpace</param>
        /// <returns>The ui string that matches the color space.</returns>
        string GetUIString(ColorSpace cs)
        {
            switch (cs)
            {
                case ColorSpace.csCMYK:
                    return Resources.CMYK;
                case ColorSpace.csRGB:
                    return Resources.RGB;
                case ColorSpace.csGray:
                    return Resources.Gray;
                case ColorSpace.csLAB:
                    return Resources.LAB;
                case ColorSpace.csMulti:
                    return Resources.MultiColour;
                // Any color space other than these five shows the Unknown text.
                default:
                    return Resources.Unknown;
            }
        }

        /// <summary>
        /// Returns the standards ui string based on the color space
        /// </summary>
        /// <param name="cs">ColorSpace</param>
        /// <returns>Returns the standards ui string based on the color space</returns>
        string GetStandardUIString(ColorSpace cs)
        {
            switch (cs)
            {
                case ColorSpace.csCMYK:
                    return Resources.CMYK_ProofStandards;
                case ColorSpace.csRGB:
                    return Resources.PhotoProofStandards;
                // Only CMYK and RGB have their own standards text; gray, LAB, multi-color and
                // anything else share the generic one.
                default:
                    return Resources.ProofStandards;
            }
        }

        /// <summary>
        /// Inits the ui strings
        /// </summary>
        void InitUIStrings()
        {
            this.ResetHeaderString();
            _labelFile.Text = Resources.UseFollowingFile;
            _labelIntent.Text = Resources.RenderingIntent;
            _labelPolicy.Text = Resources.Policy;
        }

        /// <summary>
        /// Inits the rendering intent combo box
        /// </summary>
        void InitRenderingIntentCombo()
        {
            //ICCRenderingIntent
            Type intentType = typeof(ICCRenderingIntent);

            // Names and values come from the same enum. The guards below return without touching
            // the combo if either is empty or their counts differ, which leaves any earlier items
            // in place.
            string[] names = Enum.GetNames(intentType);
            if (names == null)
            {
                return;
            }

            int namesLength = names.Length;

            if (namesLength <= 0)
            {
                return;
            }

            Array values = Enum.GetValues(intentType);
            if (values == null)
            {
                return;
            }

            if (values.Length != namesLength)
            {
                return;
            }

            // Clearing first lets Init run again for a new property without duplicating items.
            _comboIntent.Items.Clear();
            for (int i = 0; i < namesLength; ++i)
            {
                // The label shown for each enum value comes from
                // QUARORIOPropertyItemCollection.GetLabelForEnum, looked up by the member's name.
                string labelForEnum = QUARORIOPropertyItemCollection.GetLabelForEnum(intentType, names[i]);

                // Enum.GetNames and Enum.GetValues list members in the same order, sorted by
                // underlying value, so index i pairs a name with its value.
                ICCRenderingIntent value = (ICCRenderingIntent)values.GetValue(i);
                ComboItem<ICCRenderingIntent> cr = new ComboItem<ICCRenderingIntent>(value, labelForEnum);

                _comboIntent.Items.Add(cr);
                // The match is selected while items are still being added. If the current intent
                // matches no member, nothing is selected.
                if (_colorConversionPolicyProperty != null && value == _colorConversionPolicyProperty.RenderingIntent)
                {
                    _comboIntent.SelectedItem = cr;
                }
            }
        }


        /// <summary>
        /// Inits the color conversion policy combo.
        /// </summary>
        void InitColorConversionPolicyCombo()
        {
            Type colorConversionPolicyType = typeof(eColorConversionPolicy);

            string[] names = Enum.GetNames(colorConversionPolicyType);
            if (names == null)
            {
                return;
            }

            int namesLength = names.Length;

            if (namesLength <= 0)
            {
                return;
            }

            Array values = Enum.GetValues(colorConversionPolicyType);
            if (values == null)
            {
                return;
            }

            if (values.Length != namesLength)
            {
                return;
            }

            // Clearing first lets Init run again for a new property without duplicating items.
            _comboPolicy.Items.Clear();
            for (int i = 0; i < namesLength; ++i)
            {
                string labelForEnum = QUARORIOPropertyItemCollection.GetLabelForEnum(colorConversionPolicyType, names[i]);

                eColorConversionPolicy value = (eColorConversionPolicy)values.GetValue(i);
                ComboItem<eColorConversionPolicy> cr = new ComboItem<eColorConversionPolicy>(value, labelForEnum);

                _comboPolicy.Items.Add(cr);
                // As with the intent combo, the matching policy is selected while handlers are
                // detached, so the selection does not write back.
                if (_colorConversionPolicyProperty != null && value == _colorConversionPolicyProperty.ColorConversionPolicy)
                {
                    _comboPolicy.SelectedItem = cr;
                }
            }
            // With no property the control falls back to the Ignore state, which disables the
            // intent combo and the file box.
            if (_colorConversionPolicyProperty != null)
            {
                EnableControl(_colorConversionPolicyProperty.ColorConversionPolicy);
            }
            else
            {
                EnableControl(eColorConversionPolicy.eColorConversionPolicy_Ignore);
            }

        }

        /// <summary>
        /// Inits the open file box
        /// </summary>
        void InitOpenFileBox()
        {
            // With a null property, the file box keeps whatever name it already had.
            if (_colorConversionPolicyProperty != null)
            {
                // Any FileNameChanged raised by this assignment reaches no handler, because Init
                // detached them beforehand.
                _openFileBox.fileName = _colorConversionPolicyProperty.Profile;
            }
        }

        /// <summary>
        /// Adds all needed events.
        /// </summary>
        void AddEvents()
        {
            // Each subscription here has a matching removal in RemoveEvents. Keep the two lists in
            // step, since Init and Dispose depend on removing exactly what was added.
            _comboPolicy.SelectedValueChanged += comboPolicy_SelectedValueChanged;
            _comboIntent.SelectedValueChanged += comboIntent_SelectedValueChanged;
            _openFileBox.FileNameChanged += openFileBox_FileNameChanged;
            _openFileBox.FileOk += _openFileBox_FileOk;
        }

        /// <summary>
        /// Removes all the events that are added
        /// </summary>
        void RemoveEvents()
        {
            _comboPolicy.SelectedValueChanged -= comboPolicy_SelectedValueChanged;
            _comboIntent.SelectedValueChanged -= comboIntent_SelectedValueChanged;
            _openFileBox.FileNameChanged -= openFileBox_FileNameChanged;
            _openFileBox.FileOk -= _openFileBox_FileOk;
        }

        /// <summary>
        /// Enables / Disables the controls based on the color conversion policy
        /// </summary>
        /// <param name="policy">The color conversion policy</param>
        void EnableControl(eColorConversionPolicy policy)
        {
            // Ignore disables both inputs, Relative enables only the intent combo, and Simulation
            // and Convert enable both. Any other value leaves the current enabled state unchanged.
            switch (policy)
            {
                case eColorConversionPolicy.eColorConversionPolicy_Ignore:
                    _comboIntent.Enabled = false;
                    _openFileBox.Enabled = false;
                    break;

                case eColorConversionPolicy.eColorConversionPolicy_Relative:
                    _comboIntent.Enabled = true;
                    _openFileBox.Enabled = false;
                    break;
                case eColorConversionPolicy.eColorConversionPolicy_Simulation:
                case eColorConversionPolicy.eColorConversionPolicy_Convert:
                    _comboIntent.Enabled = true;
                    _openFileBox.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// The icc file name is ok. Initially We thought the icm file are icc compatible but not.
        /// There is a method to convert icm files to icc but on the application. 
        /// The method must be exposed from the color object
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the cancel events args</param>
        void _openFileBox_FileOk(object sender, CancelEventArgs e)
        {
            // The sender is cast to OpenFileDialog to read the chosen path.
            OpenFileDialog openFileDlg = sender as OpenFileDialog;

            // The extension is lower-cased so .ICC or .Icm also pass. Any other extension is
            // refused with a warning, and setting e.Cancel keeps the dialog open.
            string extension = Path.GetExtension(openFileDlg.FileName).ToLower();
            if (extension == ".icc" || extension == ".icm")
            {
                // If the factory returns null, no profile check runs and the file is accepted as
                // it is.
                ProfileCOMInfo pc = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

                if (pc != null)
                {
                    pc.GetProfileInfo(openFileDlg.FileName);

                    // A file that yields no ICC information is treated as not being a profile and
                    // is refused.
                    if (pc.OutParams != null && pc.OutParams.IccInfo != null)
                    {

                        //check if the selected color space is ok
                        if (this.InputColorSpace != pc.OutParams.IccInfo.CS)
                        {
                            // The message names the expected space by stripping the two-character
                            // prefix from the enum name, so csCMYK is shown as CMYK.
                            MessageBox.Show(
                                string.Format(Resources.ErrMsg_InputProfileColorSpaceMismatch, this.InputColorSpace.ToString().Remove(0, 2)),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        //show the error message and cancel the event
                        MessageBox.Show(Resources.ICCICMProfileNotSelected,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                //show the error message and cancel the event
                MessageBox.Show(Resources.ICCICMProfileNotSelected,
                        _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Rendering intent changed, update the color conversion cache. Also some controls may have to be enabled/disabled
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event args</param>
        void comboIntent_SelectedValueChanged(object sender, EventArgs e)
        {
            // The selected item is a ComboItem whose ID holds the enum value. A null item or a
            // missing property ends the handler without writing or raising anything.
            ComboItem<ICCRenderingIntent> cmbItem = _comboIntent.SelectedItem as ComboItem<ICCRenderingIntent>;
            if (cmbItem == null || _colorConversionPolicyProperty == null)
            {
                return;
            }

            _colorConversionPolicyProperty.RenderingIntent = cmbItem.ID;

            if (ColorConversionPolicyChanged != null)
            {
                ColorConversionPolicyChanged(this, new ColorConversionPolicyEventArgs(_colorConversionPolicyProperty));
            }
        }

        /// <summary>
        /// Color conversion policy changed, update the color conversion cache. Also some controls may have to be enabled/disabled
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event args</param>
        void comboPolicy_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboItem<eColorConversionPolicy> cmbItem = _comboPolicy.SelectedItem as ComboItem<eColorConversionPolicy>;
            if (cmbItem == null || _colorConversionPolicyProperty == null)
            {
                return;
            }

            // The policy is written first so that EnableControl and the event listeners see the
            // new value.
            _colorConversionPolicyProperty.ColorConversionPolicy = cmbItem.ID;
            EnableControl(_colorConversionPolicyProperty.ColorConversionPolicy);

            if (ColorConversionPolicyChanged != null)
            {
                ColorConversionPolicyChanged(this, new ColorConversionPolicyEventArgs(_colorConversionPolicyProperty));
            }
        }

        /// <summary>
        /// The file name is changed, update the color conversion cache
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event args</param>
        void openFileBox_FileNameChanged(object sender, EventArgs e)
        {
            // Without a property, the new name is kept nowhere and no event is raised.
            if (_colorConversionPolicyProperty == null)
            {
                return;
            }

            // The box's current file name becomes the profile, and listeners get the same object
            // as for the other edits.
            _colorConversionPolicyProperty.Profile = _openFileBox.fileName;

            if (ColorConversionPolicyChanged != null)
            {
                ColorConversionPolicyChanged(this, new ColorConversionPolicyEventArgs(_colorConversionPolicyProperty));
            }
        }

        /// <summary>
        /// Set the focus at the first control that is form inside this control
        /// </summary>
        public void FocusFirstChildControl()
        {
            // Looks the combo up by its Name, "_comboPolicy" as set in InitializeComponent, so
            // renaming it there would break this lookup.
            this.Controls[_comboPolicy.Name].Select();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // CleanUp runs only on explicit disposal and detaches the handlers from the child
                // controls.
                CleanUp();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._headerLabel = new System.Windows.Forms.Label();
            this._comboPolicy = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._comboIntent = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._openFileBox = new QUARORIO.Controls.OpenFileBox();
            this._labelPolicy = new System.Windows.Forms.Label();
            this._labelIntent = new System.Windows.Forms.Label();
            this._labelFile = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._headerLabel.Location = new System.Drawing.Point(3, 9);
            this._headerLabel.Margin = new System.Windows.Forms.Padding(3);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Size = new System.Drawing.Size(47, 13);
            this._headerLabel.TabIndex = 0;
            this._headerLabel.Text = "header";
            // 
            // _comboPolicy
            // 
            this._comboPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboPolicy.AutoAdjustItemHeight = false;
            this._comboPolicy.AutoSizeDropDownWidth = true;
            this._comboPolicy.BackColor = System.Drawing.Color.White;
            this._comboPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboPolicy.ForeColor = System.Drawing.Color.Black;
            this._comboPolicy.FormattingEnabled = true;
            this._comboPolicy.Location = new System.Drawing.Point(11, 46);
            this._comboPolicy.Name = "_comboPolicy";
            this._comboPolicy.ParentDatagridViewRowIndex = 0;
            this._comboPolicy.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboPolicy.SeparatorHeight = 1;
            this._comboPolicy.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboPolicy.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboPolicy.ShowToolTip = true;
            this._comboPolicy.Size = new System.Drawing.Size(259, 21);
            this._comboPolicy.TabIndex = 1;
            this._comboPolicy.UseBackColorForDisabledState = false;
            // 
            // _comboIntent
            // 
            this._comboIntent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._comboIntent.AutoAdjustItemHeight = false;
            this._comboIntent.AutoSizeDropDownWidth = true;
            this._comboIntent.BackColor = System.Drawing.Color.White;
            this._comboIntent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboIntent.ForeColor = System.Drawing.Color.Black;
            this._comboIntent.FormattingEnabled = true;
            this._comboIntent.Location = new System.Drawing.Point(286, 46);
            this._comboIntent.Name = "_comboIntent";
            this._comboIntent.ParentDatagridViewRowIndex = 0;
            this._comboIntent.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboIntent.SeparatorHeight = 1;
            this._comboIntent.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboIntent.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboIntent.ShowToolTip = true;
            this._comboIntent.Size = new System.Drawing.Size(156, 21);
            this._comboIntent.TabIndex = 2;
            this._comboIntent.UseBackColorForDisabledState = false;
            // 
            // _openFileBox
            // 
            this._openFileBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._openFileBox.DefaultPathForOpenFileDlg = "";
            this._openFileBox.dialogDir = "";
            this._openFileBox.dialogFilename = "";
            this._openFileBox.dialogTitle = "";
            this._openFileBox.Enabled = false;
            this._openFileBox.EnableTextBox = true;
            this._openFileBox.ExtraValidator = null;
            this._openFileBox.fileName = "";
            this._openFileBox.FireOnlyIfExist = false;
            this._openFileBox.FullPathToolTip = false;
            this._openFileBox.Location = new System.Drawing.Point(11, 90);
            this._openFileBox.Multiselect = false;
            this._openFileBox.Name = "_openFileBox";
            this._openFileBox.onlyDialog = false;
            this._openFileBox.Size = new System.Drawing.Size(431, 24);
            this._openFileBox.TabIndex = 3;
            this._openFileBox.validateName = true;
            // 
            // _labelPolicy
            // 
            this._labelPolicy.AutoSize = true;
            this._labelPolicy.Location = new System.Drawing.Point(8, 29);
            this._labelPolicy.Margin = new System.Windows.Forms.Padding(3);
            this._labelPolicy.Name = "_labelPolicy";
            this._labelPolicy.Size = new System.Drawing.Size(40, 13);
            this._labelPolicy.TabIndex = 4;
            this._labelPolicy.Text = "Policy";
            // 
            // _labelIntent
            // 
            this._labelIntent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._labelIntent.AutoSize = true;
            this._labelIntent.Location = new System.Drawing.Point(283, 29);
            this._labelIntent.Margin = new System.Windows.Forms.Padding(3);
            this._labelIntent.Name = "_labelIntent";
            this._labelIntent.Size = new System.Drawing.Size(103, 13);
            this._labelIntent.TabIndex = 5;
            this._labelIntent.Text = "Rendering Intent";
            // 
            // _labelFile
            // 
            this._labelFile.AutoSize = true;
            this._labelFile.Location = new System.Drawing.Point(8, 73);
            this._labelFile.Margin = new System.Windows.Forms.Padding(3);
            this._labelFile.Name = "_labelFile";
            this._labelFile.Size = new System.Drawing.Size(115, 13);
            this._labelFile.TabIndex = 6;
            this._labelFile.Text = "Use following file...";
            // 
            // ColorConversionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._labelFile);
            this.Controls.Add(this._labelIntent);
            this.Controls.Add(this._labelPolicy);
            this.Controls.Add(this._openFileBox);
            this.Controls.Add(this._comboIntent);
            this.Controls.Add(this._comboPolicy);
            this.Controls.Add(this._headerLabel);
            this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "ColorConversionControl";
            this.Size = new System.Drawing.Size(460, 128);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label _headerLabel;
        private QuarorioSeparatorComboBox _comboPolicy;
        private QuarorioSeparatorComboBox _comboIntent;
        /// <summary>
        /// Starts disabled from the designer; EnableControl turns it on only for Simulation and
        /// Convert.
        /// </summary>
        private OpenFileBox _openFileBox;
        private Label _labelPolicy;
        private Label _labelIntent;
        private Label _labelFile;
    }
}
