/*
 * Hosts a property grid for an array of objects, with an optional description pane and an optional
 * side edit area, and writes edits made in the grid back into the edited properties. Assigning
 * PropertyObjectArray or PropertyObject rebuilds the grid's data source and binds it grouped by
 * category or alphabetically, following the shared grouping flag. Row entry fills the description
 * labels, selection changes swap in a row's edit control, and the end of an edit runs
 * ChangeRowValue to store the value. Two default-value flags are mirrored in application settings
 * and saved on every assignment.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PropertyEditorConstants = QUARORIO.Controls.PropertyControls.PropertyEditorConstants;

using QUARORIO.Controls.PropertyControls.Grid;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using QUARORIO.Controls.Properties;
using System.Drawing.Drawing2D;
using BasicTools.Logging;
using System.Drawing.Text;
using System.IO;
using System.Runtime.Serialization.Formatters;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// InitializeComponent builds the panels, labels and grid, and InitData then configures them.
    /// Most appearance properties read and write those child controls directly instead of keeping
    /// their own copy.
    /// </summary>
    public class PropertyEditor : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Passed to the grid in InitData and again on every LoadPropertyObject, so a value
        /// assigned through CPSystem reaches the grid at the next load. Its AdminMode also decides
        /// which ignore lists PropertyObjectDefaultValueArray passes on.
        /// </summary>
        private ICPSystem _cpSystem = null;
        /// <summary>
        /// Owned by this control: SetPropertyNameColumnFont disposes the previous instance when a
        /// different font is assigned, so a caller must not keep using a font it handed over
        /// earlier.
        /// </summary>
        private Font mPropertyNameFont = null;
        /// <summary>
        /// Owned the same way as mPropertyNameFont, through SetPropertyValueColumnFont.
        /// </summary>
        private Font mPropertyValueFont = null;
        /// <summary>
        /// Null until PropertyDescriptionFont is set, and while null the getter falls back to the
        /// description label's own font. A replaced instance is disposed.
        /// </summary>
        private Font _propertyDescriptionFont = null;
        /// <summary>
        /// Null until PropertyDescriptionTitleFont is set, and while null the getter falls back to
        /// the title label's font. A replaced instance is disposed.
        /// </summary>
        private Font _propertyDescriptionTitleFont = null;
        /// <summary>
        /// Shown in the title label instead of the selected row's name whenever
        /// mShowFixedDescription is true.
        /// </summary>
        private string mFixedDescriptionText = string.Empty;
        private bool mShowFixedDescription = false;
        private bool mShowDescription = false;
        private bool mShowAlterEditControl = false;
        private bool mShowEditorSign = false;
        private Color mCategoryBackColor = SystemColors.Control;
        private Color mFrameBackColor = SystemColors.Window;
        /// <summary>
        /// The objects being edited. The array is stored by reference, so PropertyObject's setter
        /// writes into whatever array was last given to PropertyObjectArray. InitData starts it as
        /// a one-element array so PropertyObject can be used before any array is assigned.
        /// </summary>
        private object[] _propertyObject;
        /// <summary>
        /// One-element array reused by every read of PropertyObjectDefaultValueArray; each read
        /// replaces its only element with a new property page.
        /// </summary>
        private object[] _propertyObject1;
        /// <summary>
        /// Chooses between Group and SortByAlphabet in LoadPropertyObject. Those two methods also
        /// set it, and the group and sort handlers read it to skip rebinding into the mode already
        /// active. InitData turns it on.
        /// </summary>
        private bool _grouped = false;
        private bool _sortByPriority = false;
        private bool _fileFolderEditable = false;
        private bool _validateFileFolderPath = false;
        private bool _editableLists = false;

        private bool _showPropertyEditorGroup = false;
        private PropertyEditorConstants.BoolDisplayType _questionType = PropertyEditorConstants.BoolDisplayType.CheckBox;
        private bool _checkBoxOnLeft = false;
        /// <summary>
        /// True between CellMouseDown and CellMouseUp on the grid, that is while a mouse button is
        /// held on a cell. It enables editing-control refreshes on mouse move and suppresses the
        /// invalid-value message in dgProperties_DataError.
        /// </summary>
        private bool _redraw = false;
        /// <summary>
        /// Set by CellValueChanged and cleared by dgProperties_CellEndEdit, so ChangeRowValue runs
        /// at the end of an edit only when a cell value changed during it.
        /// </summary>
        private bool _valueChanged = false;
        private bool _doubleRowColor = false;
        private Color _alternatingRowBackColor;
        private Image _comboBoxIcon;
        private Image _browseIcon = null;
        private Image _resetButton;
        private int _groupRowHeight;
        private int _rowHeight;
        private bool _propertyRowsReadOnly = false;
        private bool _filterNumberTypes = false;
        /// <summary>
        /// Cached copy of Settings.Default.UseDefaultPropertyEditorValues; ReloadPropertyObject
        /// compares the two to decide whether to rebuild the grid.
        /// </summary>
        private bool _showDefaultValue = false;
        /// <summary>
        /// Cached copy of Settings.Default.UseDefaultPropertyEditorGroupValues, compared the same
        /// way by ReloadPropertyObject.
        /// </summary>
        private bool _showDefaultGroupValues = false;     

        private bool _dontBoldValueText = false;

        private string _browseFileFilter = null;

        // The default font is set in the InitializeComponent method.
        // This is the font used when the DataGridView is drawn.
        private readonly Font _defaultCellFont;
        /// <summary>
        /// Captured in the constructor right after InitializeComponent, so it holds the
        /// designer-assigned font; disposed in PrivateDispose.
        /// </summary>
        private readonly Font _defaultAlternateCellFont;
        /// <summary>
        /// Baseline for ShouldSerializePropertyDescriptionTitleFont and the font restored by
        /// ResetPropertyDescriptionTitleFont.
        /// </summary>
        private readonly Font _defaultPropertyNameLabelFont;

        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null.
        /// </summary>
        private IContainer components = null;
        private SplitContainer mMainSplitContainer;
        private SplitContainer mGridSplitContainer;
        private TableLayoutPanel mDescriptionTableLayoutPanel;
        private Panel mDescriptionPanel;
        private Label mPropertyNameLabel;
        private TableLayoutPanel mGridTableLayoutPanel;
        private Panel mGridPanel;
        private PropertyEditorGridView mPropertyEditorGridView;
        private TableLayoutPanel mEditTableLayoutPanel;
        private Panel mEditPanel;
        private Label mPropertyDescriptionLabel;

        #endregion


        #region ShowPropertyEditorGroup Property

        /// <summary>
        /// Plain flag with no side effects; InitData resets it to false on construction.
        /// </summary>
        public bool ShowPropertyEditorGroup
        {
            get
            {
                return _showPropertyEditorGroup;
            }
            set
            {
                _showPropertyEditorGroup = value;
            }
        }

        #endregion


        #region ShowDefaultValue Property

        /// <summary>
        /// Gets or sets the displaying Default Value Property Editor group
        /// </summary>
        [QUARORIODisplayAttribute("Use Property Default Values",
                   "Property Default Values",
                   "Select this option to enable usage of property default values",
                   ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "PropertyDefaultValue", CategoryNameSearchValue = "PropertyDefaultValues", DisplayDescriptionSearchValue = "PropertyValue", Priority = 1, ReadOnly = false)]
        [QUARORIOEnumGroup(new string[] { "Property Default Values Notification" }, Priority = 17)]
        public bool PropertyDefaultValue
        {
            get
            {
                return _showDefaultValue;
            }
            set
            {
                // Every assignment writes the application setting and saves it immediately, so the
                // choice persists. Because field and setting then agree, a later
                // ReloadPropertyObject sees no difference and does not reload.
                _showDefaultValue = value;
                Settings.Default.UseDefaultPropertyEditorValues = _showDefaultValue;
                Settings.Default.Save();
            }
        }

        #endregion

        #region ShowDefaultValueForGroups Property

        /// <summary>
        /// Gets or sets the displaying Default Value for groups Property Editor group
        /// </summary>
        [QUARORIODisplayAttribute("Use Property Default Values for Groups",
                   "Property Default Values",
                   "Select this option to enable usage of group property default values",
                   ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "PropertyDefaultGroupValue", CategoryNameSearchValue = "PropertyDefaultValues", DisplayDescriptionSearchValue = "PropertyValue", Priority = (ushort)(0), ReadOnly = false)]
        [QUARORIOEnumGroup(new string[] { "Property Default Values Notification" }, Priority = 17)]
        public bool PropertyDefaultGroupValue
        {
            get
            {
                return _showDefaultGroupValues;
            }
            set
            {
                // Persisted and saved on every assignment, as for PropertyDefaultValue.
                _showDefaultGroupValues = value;
                Settings.Default.UseDefaultPropertyEditorGroupValues = _showDefaultGroupValues;
                Settings.Default.Save();
            }
        }

        #endregion

        #region CPSystem Property
        
        /// <summary>
        /// Gets or sets ICPSystem object
        /// </summary>
        public ICPSystem CPSystem
        {
            get
            {
                return _cpSystem;
            }
            set
            {
                _cpSystem = value;
            }
        }

        #endregion


        #region ShowFixedDescription Property

        /// <summary>
        /// Gets or sets the visibility of description panel title row.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the displaying of a fixed string for the property description title")]
        public bool ShowFixedDescription
        {
            get
            {
                return mShowFixedDescription;
            }

            set
            {
                mShowFixedDescription = value;
                // Only switching the fixed title on updates the label at once; switching it off
                // leaves the fixed text in place until SetPropertyInformation writes the next row
                // name.
                if (mShowFixedDescription == true)
                {
                    mPropertyNameLabel.Text = mFixedDescriptionText;
                }
            }
        }

        #endregion


        #region FixedDescriptionText

        /// <summary>
        /// Gets or sets the visibility of description panel title row.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the text of a fixed string for the property description title")]
        public string FixedDescriptionText
        {
            get
            {
                return mFixedDescriptionText;
            }

            set
            {
                mFixedDescriptionText = value;
                // The new text is shown immediately only while the fixed title is active;
                // otherwise it is kept until ShowFixedDescription is turned on.
                if (mShowFixedDescription == true)
                {
                    mPropertyNameLabel.Text = mFixedDescriptionText;
                }
            }
        }


        #endregion


        #region Font Property

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The grid receives the font along with the base control, so both agree;
                // SetFontWithBoldStyle later derives its bold value font from this Font.
                mPropertyEditorGridView.Font = value;  // Ambient Font PROPERTY

                base.Font = value;

            }
        }

        #endregion

        #region PropertyNameFont Property

        /// <summary>
        /// Gets or sets the property name font.
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the font of column that contains the names of properties.")]
        public Font PropertyNameFont
        {
            get
            {
                return mPropertyNameFont;
            }

            set
            {
                // Null fonts and fonts whose family has no bold style are ignored, leaving the
                // current font in place; see SetPropertyNameColumnFont.
                SetPropertyNameColumnFont(value);
            }
        }

        #endregion

        #region PropertyValueFont Property

        /// <summary>
        /// Gets or sets the Property value font.
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the font of column that contains the values of properties.")]
        public Font PropertyValueFont
        {
            get
            {
                return mPropertyValueFont;
            }

            set
            {
                SetPropertyValueColumnFont(value);
            }
        }

        #endregion


        #region PropertyDescriptionFont  Property

        /// <summary>
        /// Gets or sets the font for the property description.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the font for the property description.")]
        public Font PropertyDescriptionFont
        {
            get
            {
                // Falls back to the label's current font while no explicit font has been assigned.
                return _propertyDescriptionFont == null
                    ? mPropertyDescriptionLabel.Font
                    : _propertyDescriptionFont;
            }

            set
            {
                // Reassigning the same instance does nothing, so it is not disposed while still in
                // use; a different font disposes the one this control held before.
                if (_propertyDescriptionFont != value)
                {
                    if (_propertyDescriptionFont != null)
                    {
                        _propertyDescriptionFont.Dispose();
                    }

                    _propertyDescriptionFont = value;
                    mPropertyDescriptionLabel.Font = value;
                }
            }
        }
        #endregion


        #region PropertyDescriptionTitleFont  Property

        /// <summary>
        /// Gets or sets the font for the property title description.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the font for the property title description.")]
        public Font PropertyDescriptionTitleFont
        {
            get
            {
                return _propertyDescriptionTitleFont == null
                    ? mPropertyNameLabel.Font
                    : _propertyDescriptionTitleFont;
            }

            set
            {
                // Same ownership rule as PropertyDescriptionFont: the previously held title font
                // is disposed when a different one is assigned.
                if (_propertyDescriptionTitleFont != value)
                {
                    if (_propertyDescriptionTitleFont != null)
                    {
                        _propertyDescriptionTitleFont.Dispose();
                    }

                    _propertyDescriptionTitleFont = value;
                    mPropertyNameLabel.Font = value;
                }
            }
        }

        /// <summary>
        /// Designer serialization hook found by name: the font is written only when the title
        /// label's font differs from the one captured after InitializeComponent.
        /// </summary>
        private bool ShouldSerializePropertyDescriptionTitleFont()
        {
            return !mPropertyNameLabel.Font.Equals(_defaultPropertyNameLabelFont);
        }

        /// <summary>
        /// Designer reset hook found by name; puts the title label back on the font captured after
        /// InitializeComponent.
        /// </summary>
        private void ResetPropertyDescriptionTitleFont()
        {
            mPropertyNameLabel.Font = _defaultPropertyNameLabelFont;
        }
        #endregion


        #region ShowPropertyGridBorder Property

        /// <summary>
        /// Gets or sets the borders of grid.
        /// </summary>
        [Category("Appearance")]
        [Description("Displays the borders around the PropertyGrid")]
        public bool ShowPropertyGridBorder
        {
            get
            {
                bool show;

                // Any cell border style other than None reads as shown; the setter only ever
                // applies Single or None.
                if (mGridTableLayoutPanel.CellBorderStyle != TableLayoutPanelCellBorderStyle.None)
                {
                    show = true;
                }
                else
                {
                    show = false;
                }

                return show;
            }

            set
            {

                if (value == true)
                {
                    mGridTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                }
                else
                {
                    mGridTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
                }

            }
        }

        #endregion

        #region ShowDescriptionBorder Property

        /// <summary>
        /// Gets or sets the borders of description.
        /// </summary>
        [Category("Appearance")]
        [Description("Displays the borders around the Description")]
        public bool ShowDescriptionBorder
        {
            get
            {
                bool show;

                // Same rule as ShowPropertyGridBorder, applied to the description frame.
                if (mDescriptionTableLayoutPanel.CellBorderStyle != TableLayoutPanelCellBorderStyle.None)
                {
                    show = true;
                }
                else
                {
                    show = false;
                }

                return show;
            }

            set
            {

                if (value == true)
                {
                    mDescriptionTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                }
                else
                {
                    mDescriptionTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
                }

            }
        }

        #endregion


        #region ShowEditBorder Property

        /// <summary>
        /// Gets or sets the borders of edit.
        /// </summary>
        [Category("Appearance")]
        [Description("Displays the borders around the Edit")]
        public bool ShowEditBorder
        {
            get
            {
                bool show;

                // Same rule as ShowPropertyGridBorder, applied to the edit frame.
                if (mEditTableLayoutPanel.CellBorderStyle != TableLayoutPanelCellBorderStyle.None)
                {
                    show = true;
                }
                else
                {
                    show = false;
                }

                return show;
            }

            set
            {

                if (value == true)
                {
                    mEditTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
                }
                else
                {
                    mEditTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
                }

            }
        }

        #endregion


        #region ShowDescription Property

        /// <summary>
        /// Gets or sets whether description panel should be shown.
        /// </summary>
        [Category("Behavior")]
        [Description("Determines whether a description should be displayed.")]
        public bool ShowDescription
        {
            get
            {
                return mShowDescription;
            }

            set
            {
                mShowDescription = value;
                // Hiding the description pane may collapse the lower main panel;
                // CollapseOrExpandMainPanel2 collapses it only when the edit frame is hidden too.
                mDescriptionPanel.Visible = mShowDescription;

                CollapseOrExpandMainPanel2();
            }
        }

        #endregion


        #region PropertyRowsReadOnly Property

        /// <summary>
        /// Gets or sets whether all rows should be readonly
        /// </summary>
        [Category("Behavior")]
        [Description("Sets a value indicating should all rows be readonly.")]
        public bool PropertyRowsReadOnly
        {
            get 
            {
                return _propertyRowsReadOnly;
            }
            set 
            {
                _propertyRowsReadOnly = value;
            }
        }
        #endregion


        #region RowHeight Property

        /// <summary>
        /// Gets or sets the height of the row.
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the height of the row.")]
        public int RowHeight
        {
            get
            {
                return _rowHeight;
            }
            set
            {
                _rowHeight = value;
            }
        }

        #endregion

        #region GroupRowHeight Property

        /// <summary>
        /// Gets or sets the height of the group row.
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the height of the group row.")]
        public int GroupRowHeight
        {
            get
            {
                return _groupRowHeight;
            }
            set
            {
                _groupRowHeight = value;
            }
        }

        #endregion

        #region ResetButton Property

        /// <summary>
        /// Gets or sets the image of the reset button.
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the image for the reset button.")]
        public Image ResetButton
        {
            get
            {
                return _resetButton;
            }
            set
            {
                _resetButton = value;
            }
        }

        #endregion

        #region ComboBoxIcon Property

        /// <summary>
        /// Gets or sets the icon for the combo box type edit control
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the ComboBox edit icon.")]
        public Image ComboBoxIcon
        {
            get
            {
                return _comboBoxIcon;
            }
            set
            {
                _comboBoxIcon = value;
            }
        }

        #endregion

        #region BrowseIcon Property

        /// <summary>
        /// Gets or sets the icon for the browse type edit control
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the browse edit icon.")]
        public Image BrowseIcon
        {
            get
            {
                return _browseIcon;
            }
            set
            {
                _browseIcon = value;
            }
        }

        #endregion


        #region AlternatingRowBackColor Property

        /// <summary>
        /// Gets or sets the color of the alternating rows.
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the color of the alternating rows.")]
        public Color AlternatingRowBackColor
        {
            get
            {
                return _alternatingRowBackColor;
            }
            set
            {
                _alternatingRowBackColor = value;
                // Kept locally and forwarded; the grid does the actual row colouring.
                mPropertyEditorGridView.AlternatingRowBackColor = value;
            }
        }

        #endregion

        #region FrameBackColor Property

        /// <summary>
        /// Gets or sets the color of Frame
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the background color of the frames around the grid, description and editor.")]
        public Color FrameBackColor
        {
            get
            {
                return mFrameBackColor;
            }
            set
            {
                // Routed through SetFrameBackColor so the three frame panels share one colour.
                SetFrameBackColor(value);
            }
        }

        #endregion


        #region PropertyDescriptionTitleColor  Property

        /// <summary>
        /// Gets or sets the text color of the property description title
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the text color of the property description title")]
        public Color PropertyDescriptionTitleColor
        {
            get
            {
                return mPropertyNameLabel.ForeColor;
            }
            set
            {
                mPropertyNameLabel.ForeColor = value;
            }
        }

        #endregion


        #region DescriptionBackColor Property

        /// <summary>
        /// Gets or sets the color of the property description
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the background color of the property description")]
        public Color DescriptionBackColor
        {
            get
            {
                return mDescriptionPanel.BackColor;
            }
            set
            {
                // Both the inner panel and its framing table panel are painted so the frame cells
                // match the description area.
                mDescriptionPanel.BackColor = value;
                mDescriptionTableLayoutPanel.BackColor = value;
            }
        }

        #endregion

        #region PropertyDescriptionBackColor  Property

        /// <summary>
        /// Gets or sets the color of the property description
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the background color of the property description")]
        public Color PropertyDescriptionBackColor
        {
            get
            {
                return mPropertyDescriptionLabel.BackColor;
            }
            set
            {
                mPropertyDescriptionLabel.BackColor = value;
            }
        }

        #endregion


        #region ShowAlterEditControl Property

        /// <summary>
        /// Gets or sets whether alter edit control should be used.
        /// </summary>
        [Category("Behavior")]
        [Description("Determins whether an alter edit contol should be used.")]
        public bool ShowAlterEditControl
        {
            get
            {
                return mShowAlterEditControl;
            }

            set
            {
                mShowAlterEditControl = value;
                // Also gates dgProperties_SelectedRowChanged, so row edit controls are only placed
                // while this is on.
                mEditTableLayoutPanel.Visible = mShowAlterEditControl;
                
                CollapseOrExpandMainPanel2();
            }
        }

        #endregion


        #region CheckBoxOnLeft Property

        /// <summary>
        /// Gets or sets value indicating whether the CheckBox icon, in case of Boolean property, should be on left side of text.
        /// </summary>
        [Category("Behavior")]
        [Description("Determins whether the CheckBox icon, in case of Boolean property, should be on left side of text.")]
        public bool CheckBoxOnLeft
        {
            get
            {
                return _checkBoxOnLeft;
            }
            set
            {
                _checkBoxOnLeft = value;
            }
        }

        #endregion


        #region DoubleRowColor Property
        /// <summary>
        /// Gets or sets whether we would be use alter cell behaviour
        /// </summary>
        [Category("Appearance")]
        [Description("Determins whether to use standard or alter behaviour.")]
        public bool DoubleRowColor
        {
            get
            {
                return _doubleRowColor;
            }
            set
            {
                _doubleRowColor = value;
                // Forwarded to the grid, which applies the alternating colours.
                mPropertyEditorGridView.DoubleRowColor = value;
            }
        }
        #endregion

        #region CategoryBackColor Property

        /// <summary>
        /// Gets or sets the category cells backcolor
        /// </summary>
        [Category("Appearance")]
        [Description("Sets the color of category rows.")]
        public Color CategoryBackColor
        {
            get
            {
                return mCategoryBackColor;
            }
            set
            {
                mCategoryBackColor = value;
                // The category colour doubles as the grid line colour and the icon column
                // background.
                mPropertyEditorGridView.IconColumnBackColor = value;
                mPropertyEditorGridView.GridColor = value;
            }
        }

        #endregion


        #region QuestionType Property
        /// <summary>
        /// Gets or sets what type of ansver questions should have.
        /// </summary>
        [Category("Behavior")]
        [Description("Determines which of the given question types will be used for representing rows of True/False type.")]
        public PropertyEditorConstants.BoolDisplayType QuestionType
        {
            get
            {
                return _questionType;
            }
            set
            {
                _questionType = value;
            }
        }
        #endregion


        #region EditableLists Property

        /// <summary>
        /// Gets or sets whether combo boxes should be editable.
        /// </summary>
        [Category("Behavior")]
        [Description("Determines are combo boxes going to be editable.")]
        public bool EditableLists
        {
            get
            {
                return _editableLists;
            }
            set
            {
                _editableLists = value;
            }
        }
        #endregion


        #region ValidateFileFolderPath Property

        /// <summary>
        /// Gets or sets whether the file/folder path should be validated for existence.
        /// </summary>
        [Category("Behavior")]
        [Description("If set to true, File/Folder existence will be checked.")]
        public bool ValidateFileFolderPath
        {
            get
            {
                return _validateFileFolderPath;
            }
            set
            {
                _validateFileFolderPath = value;
            }
        }

        #endregion


        #region FileFolderEditable Property

        /// <summary>
        /// Gets or sets whether the file/folder path should be edited from the textbox.
        /// </summary>
        [Category("Behavior")]
        [Description("If set to true, FileFolder editing controls will be editable.")]
        public bool FileFolderEditable
        {
            get
            {
                return _fileFolderEditable;
            }
            set
            {
                _fileFolderEditable = value;
            }
        }

        #endregion


        #region FilterNumberTypes Property

        /// <summary>
        /// Gets or sets whether number types should be filterred.
        /// </summary>
        [Category("Behavior")]
        [Description("If set to true, filters number types.")]
        public bool FilterNumberTypes
        {
            get
            {
                return _filterNumberTypes;
            }
            set
            {
                _filterNumberTypes = value;
            }
        }

        #endregion


        #region BrowseFileFilter Property

        /// <summary>
        /// Gets or sets the filter in the Dialog for browsing files.
        /// </summary>
        [Category("Behavior")]
        [Description("Sets the filter of dialog for browsing files in FileFolder row type.")]
        public string BrowseFileFilter
        {
            get
            {
                return _browseFileFilter;
            }
            set
            {
                _browseFileFilter = value;
            }
        }

        #endregion


        #region RowsBackColor Property

        public Color RowsBackColor
        {
            get
            {
                return mPropertyEditorGridView.DefaultCellStyle.BackColor;
            }
            set 
            {
                // Reads and writes the grid's default cell style directly; no copy is kept here.
                mPropertyEditorGridView.DefaultCellStyle.BackColor = value;
            }
        }
        #endregion

        #region PropertyObjectArray Property

        /// <summary>
        /// Gets or sets propertyObject array
        /// </summary>
        public object[] PropertyObjectArray
        {
            get
            {
                return _propertyObject;
            }
            set
            {
                // A null assignment is ignored and the previous objects stay loaded; any non-null
                // array, even an empty one, triggers a full reload.
                if (value != null)
                {
                    _propertyObject = value;
                    LoadPropertyObject();
                }

            }
        }

        #endregion


        #region PropertyObjectDefaultValueArray Property

        public object[] PropertyObjectDefaultValueArray
        {
            get
            {
                // Builds a page that edits this PropertyEditor itself, whose two attributed
                // properties are the default-value switches.
                object[] propertyObjectList = new object[1];
                propertyObjectList[0] = this;

                // Group name matching the QUARORIOEnumGroup attribute on PropertyDefaultValue and
                // PropertyDefaultGroupValue; converted to string[] for the page constructor.
                ArrayList supperIgnoreValue = new ArrayList() { "Property Default Values Notification" };
                string[] supperIgnore = (string[])supperIgnoreValue.ToArray(typeof(string));


                // In admin mode only this list is passed; other users get an extra list holding
                // one empty string ahead of it, in the page constructor's argument order.
                if (_cpSystem != null && _cpSystem.AdminMode == true)
                {
                    _propertyObject1[0] = new QUARORIOPropertyPage(propertyObjectList, null, null, false, supperIgnore);
                }
                else
                {
                    string[] userIgnore = new string[] { string.Empty };

                    _propertyObject1[0] = new QUARORIOPropertyPage(propertyObjectList, null, null, false, userIgnore, supperIgnore);
                }     

                // The same array instance is returned each time, so a caller holding an earlier
                // result sees its element replaced by the next read.
                return _propertyObject1;
            }
        }

        #endregion

        #region PropertyObject Property

        /// <summary>
        /// Gets or sets propertyObject
        /// </summary>
        public object PropertyObject
        {
            get
            {
                // Returns element 0 of the current array; with several objects loaded, the rest
                // are reachable only through PropertyObjectArray.
                return _propertyObject[0];
            }
            set
            {
                // Writes into the stored array, which is the caller's own array if one was
                // assigned through PropertyObjectArray, then reloads the grid.
                _propertyObject[0] = value;
                LoadPropertyObject();
            }
        }

        #endregion

        #region ShowEditorSign Property

        /// <summary>
        /// Gets or sets the value of whether to display edit sign
        /// </summary>
        [Category("Appearance")]
        [Description("If set to true, editor sign will be shown.")]
        public bool ShowEditorSign
        {
            get
            {
                return mShowEditorSign;
            }
            set
            {
                mShowEditorSign = value;
                mPropertyEditorGridView.ShowEditorSign = mShowEditorSign;
            }
        }

        #endregion

        #region DontBoldValueText Property

        /// <summary>
        /// Gets or sets whether to bold property value text
        /// </summary>
        [Category("Appearance")]
        [Description("Sets a value indicating whether to bold property value text.")]
        public bool DontBoldValueText
        {
            get
            {
                return _dontBoldValueText;
            }
            set
            {
                _dontBoldValueText = value;
                mPropertyEditorGridView.DontBoldValueText = _dontBoldValueText;
            }
        }

        #endregion


        #region Grouped Property

        /// <summary>
        /// Gets or sets whether properties should be groupped or not.
        /// </summary>
        [Browsable(false)]
        public bool Grouped
        {
            get
            {
                return _grouped;
            }
            set
            {
                _grouped = value;
            }
        }

        #endregion


        #region SortByPriority Property

        /// <summary>
        /// Gets or sets whether properties should be sorted by priority or not.
        /// </summary>
        [Browsable(false)]
        public bool SortByPriority
        {
            get
            {
                return _sortByPriority;
            }
            set
            {
                _sortByPriority = value;
            }
        }

        #endregion

        #region DescriptionPanelSize Property

        /// <summary>
        /// Position of the splitter between the grid area and the description area, clamped so the
        /// lower panel keeps at least Panel2MinSize pixels. With height 463 and minimum 40: 400 is
        /// applied as is (463 - 400 = 63), 440 becomes 423 (463 - 40), and nothing changes when the
        /// height is 40 or less.
        /// </summary>
        public int DescriptionSplitterPosition
        {
            get
            {
                return mMainSplitContainer.SplitterDistance;
            }
            set
            {
                if (this.Size.Height - value >= mMainSplitContainer.Panel2MinSize)
                {
                    mMainSplitContainer.SplitterDistance = value;
                }
                else if (this.Size.Height > mMainSplitContainer.Panel2MinSize)
                {
                    mMainSplitContainer.SplitterDistance = this.Size.Height - mMainSplitContainer.Panel2MinSize;
                }
            }
        }

        #endregion

        #region  DescriptionPanelMinSize Property

        /// <summary>
        /// Gets or sets an integer value representing the minimum size in pixels of the description panel.
        /// </summary>
        public int DescriptionPanelMinSize
        {
            get
            {
                return mMainSplitContainer.Panel2MinSize;
            }
            set
            {
                // InitData sets this to 40 as its last step, after the splitter has been moved.
                mMainSplitContainer.Panel2MinSize = value;
            }
        }

        #endregion


        #region OnPropertyValueChanged delegate/event
        /// <summary>
        /// Raised before OnPropertyValueChangedDescriptive for each change the grid reports;
        /// carries no details.
        /// </summary>
        public event EventHandler OnPropertyValueChanged;
        /// <summary>
        /// Carries the property name and the new and old values as received from the grid's own
        /// change event.
        /// </summary>
        public event EventHandler<PropertyValueChangedEventArgs> OnPropertyValueChangedDescriptive;

        #endregion
        /// <summary>
        /// Raised with this editor as sender whenever the grid gets focus.
        /// </summary>
        public event EventHandler GridGotFocus;
        /// <summary>
        /// Declared on this class, so it is separate from the inherited Control.Click; handlers
        /// attached through a Control-typed reference go to the inherited event. Raised when the
        /// grid is clicked.
        /// </summary>
        public event EventHandler Click;
        


        #region Constructors

        /// <summary>
        /// PropertyEditor constructor
        /// </summary>
        public PropertyEditor()
        {
            // Default fonts are captured after the designer code so they reflect its values, and
            // before InitData assigns the column fonts.
            InitializeComponent();
            _defaultCellFont = mPropertyEditorGridView.DefaultCellStyle.Font;
            _defaultAlternateCellFont = mPropertyEditorGridView.AlternatingRowsDefaultCellStyle.Font;
            _defaultPropertyNameLabelFont = mPropertyNameLabel.Font;
            InitData();
        }

        #endregion


        #region Private Methods

        #region InitData Method

        private void InitData()
        {
            // _cpSystem is still null at this point; LoadPropertyObject sends the current value
            // again on every load.
            mPropertyEditorGridView.CPSystem = _cpSystem;

            // One-element arrays let PropertyObject and PropertyObjectDefaultValueArray index
            // element 0 before any objects are assigned.
            _propertyObject = new object[1];
            _propertyObject1 = new object[1];
            _showPropertyEditorGroup = false;  
            // Loads the cached default-value flags from settings so ReloadPropertyObject starts in
            // sync.
            _showDefaultValue = Settings.Default.UseDefaultPropertyEditorValues;
            _showDefaultGroupValues = Settings.Default.UseDefaultPropertyEditorGroupValues;

            // Splitters are placed first, and their minimum sizes are dropped to 0 afterwards.
            mMainSplitContainer.SplitterDistance = mMainSplitContainer.Height - 100;
            mGridSplitContainer.SplitterDistance = mGridSplitContainer.Height - 100;
            mMainSplitContainer.Panel1MinSize = 0;
            mMainSplitContainer.Panel2MinSize = 0;
            mGridSplitContainer.Panel1MinSize = 0;
            mGridSplitContainer.Panel2MinSize = 0;

            // The side edit area starts collapsed and is opened only by SetEditControl for rows
            // that have an edit control.
            mGridSplitContainer.Panel2Collapsed = true;

            _dontBoldValueText = true;

            _grouped = true;
            // Assigned through the properties so the grid receives the colour and fonts; the two
            // new fonts become owned by this control.
            CategoryBackColor = SystemColors.ControlLight;
            PropertyNameFont = new Font("Verdana", (float)8.25);
            PropertyValueFont = new Font("Verdana", (float)8.25);

            // The whole control is repainted on resize and painted through a back buffer.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            
            // SelectedRowChanged, the mouse, dirty-state, value-change, view-control, focus, click
            // and resize events are wired here; CellClick, CellEndEdit, CellPainting, DataError
            // and RowEnter are wired in InitializeComponent.
            mPropertyEditorGridView.SelectedRowChanged += new EventHandler<SelectedRowChangedEventArgs>(dgProperties_SelectedRowChanged);
            mPropertyEditorGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(dgProperties_CellMouseDown);
            mPropertyEditorGridView.CellMouseUp += new DataGridViewCellMouseEventHandler(dgProperties_CellMouseUp);
            mPropertyEditorGridView.CellMouseMove += new DataGridViewCellMouseEventHandler(dgProperties_CellMouseMove);
            mPropertyEditorGridView.CurrentCellDirtyStateChanged += new EventHandler(dgProperties_CurrentCellDirtyStateChanged);
            mPropertyEditorGridView.OnPropertyValueChanged += new EventHandler<PropertyValueChangedEventArgs>(dgProperties_OnPropertyValueChanged);
            mPropertyEditorGridView.CellValueChanged += new DataGridViewCellEventHandler(dgProperties_CellValueChanged);
            mPropertyEditorGridView.ViewControlChanged += new EventHandler<ViewControChangedlEventArgs>(mPropertyEditorGridView_ViewControlChanged);
            mPropertyEditorGridView.GotFocus += new EventHandler(mPropertyEditorGridView_GotFocus);
            mPropertyEditorGridView.Click += new EventHandler(mPropertyEditorGridView_Click);
            mPropertyEditorGridView.Resize += new EventHandler(mPropertyEditorGridView_Resize);

            _redraw = false;
            _valueChanged = false;
            SetFrameBackColor(mFrameBackColor);
            // With Panel2MinSize still 0, the splitter is placed at the full control height before
            // the 40-pixel minimum is applied.
            mMainSplitContainer.SplitterDistance = this.Size.Height - mMainSplitContainer.Panel2MinSize;
            DescriptionPanelMinSize = 40;
        }

        #endregion


        #region LoadPropertyObject Method

        /// <summary>
        /// Rebuilds the grid for the current objects: a new data source manager is created over the
        /// grid and this editor, then Group or SortByAlphabet binds the data according to _grouped.
        /// WaitWhileLoadingObject is raised for the whole rebuild and lowered at the end.
        /// </summary>
        private void LoadPropertyObject()
        {
            mPropertyEditorGridView.WaitWhileLoadingObject = true;

            mPropertyEditorGridView.DataSource = new PropertyGridDataSourceManager(mPropertyEditorGridView, this);
            // Re-sent on each load so a CPSystem assigned after construction reaches the grid.
            mPropertyEditorGridView.CPSystem = _cpSystem;
            if (_grouped == true)
            {
                Group();
            }
            else
            {
                SortByAlphabet();
            }

            // With nothing selected after rebinding, stale description text is cleared; the title
            // is kept when a fixed title is in use.
            if (mPropertyEditorGridView.SelectedRows.Count <= 0)
            {
                mPropertyDescriptionLabel.Text = string.Empty;
                if (!mShowFixedDescription)
                {
                    mPropertyNameLabel.Text = string.Empty;
                }
            }

            mPropertyEditorGridView.WaitWhileLoadingObject = false;
        }

        /// <summary>
        /// Synchronize current state od Default State with reg value.
        /// </summary>
        public void RefreshPropertyDefaultValueState()
        {
            // Copies the persisted settings into the cached flags without reloading the grid.
            _showDefaultValue = Settings.Default.UseDefaultPropertyEditorValues;
            _showDefaultGroupValues = Settings.Default.UseDefaultPropertyEditorGroupValues;
        }
        /// <summary>
        /// Reloads PropertyObject
        /// </summary>
        public void ReloadPropertyObject()
        {
            // Reloads only when a setting differs from its cached flag, for example cached false
            // and setting true. The flags are synced after the load, so a second call does nothing
            // until a setting changes again.
            if (_showDefaultValue != Settings.Default.UseDefaultPropertyEditorValues
                || _showDefaultGroupValues != Settings.Default.UseDefaultPropertyEditorGroupValues
                )
            {
                LoadPropertyObject();
                RefreshPropertyDefaultValueState();
            }
        }

        #endregion


        /// <summary>
        /// Returns bool value that indicates whether Property object should be serialized or not.
        /// </summary>
        /// <returns></returns>
        private bool ShouldSerializePropertyObjectArray()
        {
            // Designer hook found by name: the edited objects are never written into generated
            // code.
            return false;
        }


        /// <summary>
        /// Reset description area background color to White.
        /// </summary>
        public void ResetDescriptionBackColor()
        {
            // Designer reset hook for DescriptionBackColor; restores white to both the panel and
            // its frame.
            mDescriptionPanel.BackColor = Color.White;
            mDescriptionTableLayoutPanel.BackColor = Color.White;
        }


        /// <summary>
        /// Perform cleanup operation
        /// </summary>
        private void PrivateDispose()
        {
            // Releases the default fonts captured in the constructor and any description fonts
            // assigned through the properties.
            if (_defaultCellFont != null)
            {
                _defaultCellFont.Dispose();
            }

            if (_defaultAlternateCellFont != null)
            {
                _defaultAlternateCellFont.Dispose();
            }

            if (_defaultPropertyNameLabelFont != null)
            {
                _defaultPropertyNameLabelFont.Dispose();
            }

            if (_propertyDescriptionFont != null)
            {
                _propertyDescriptionFont.Dispose();
            }

            if (_propertyDescriptionTitleFont != null)
            {
                _propertyDescriptionTitleFont.Dispose();
            }
        }

        #region ClearSelection Method

        public void ClearSelection()
        {
            // Clears only the grid's row selection; the description labels keep their text.
            mPropertyEditorGridView.ClearSelection();
        }

        #endregion


        #region CollapseOrExpandMainPanel2 Method

        private void CollapseOrExpandMainPanel2()
        {
            // The lower main panel collapses only when both the edit frame and the description
            // panel are hidden; either one visible expands it.
            if ((mEditTableLayoutPanel.Visible == false) && (mDescriptionPanel.Visible == false))
            {
                mMainSplitContainer.Panel2Collapsed = true;
            }
            else
            {
                mMainSplitContainer.Panel2Collapsed = false;
            }
        }

        #endregion


        #region SetFrameBackColor Method

        private void SetFrameBackColor(Color iFrameBackColor)
        {
            // Stores the colour and applies it to the description, grid and edit frame panels.
            mFrameBackColor = iFrameBackColor;
            mDescriptionTableLayoutPanel.BackColor = iFrameBackColor;
            mGridTableLayoutPanel.BackColor = iFrameBackColor;
            mEditTableLayoutPanel.BackColor = iFrameBackColor;
        }

        #endregion


        #region SetPropertyValueColumnFont Method

        /// <summary>
        /// Ignores null and fonts whose family has no bold style, leaving the current font in
        /// place. A different font disposes the previously owned one; the stored font is then sent
        /// to the grid, so reassigning the same font just re-sends it.
        /// </summary>
        private void SetPropertyValueColumnFont(Font font)
        {
            if (font != null)
            {
                // The family object exists only for the bold check and is disposed right after it.
                using (FontFamily fontFamily = new FontFamily(font.Name))
                {
                    if (fontFamily.IsStyleAvailable(FontStyle.Bold) == true)
                    {
                        if (mPropertyValueFont != font)
                        {
                            if (mPropertyValueFont != null)
                            {
                                mPropertyValueFont.Dispose();
                            }
                            mPropertyValueFont = font;
                        }
                        mPropertyEditorGridView.ValueColumnFont = mPropertyValueFont;
                    }
                }
            }
        }

        #endregion


        #region SetPropertyNameColumnFont Method

        /// <summary>
        /// Same rules as SetPropertyValueColumnFont, applied to the name column.
        /// </summary>
        private void SetPropertyNameColumnFont(Font font)
        {
            if (font != null)
            {
                using (FontFamily fontFamily = new FontFamily(font.Name))
                {
                    if (fontFamily.IsStyleAvailable(FontStyle.Bold) == true)
                    {
                        if (mPropertyNameFont != font)
                        {
                            if (mPropertyNameFont != null)
                            {
                                mPropertyNameFont.Dispose();
                            }
                            mPropertyNameFont = font;
                        }
                        mPropertyEditorGridView.NameColumnFont = font;
                    }
                }
            }
        }

        #endregion


        #region FirePropertyValueChangedEvent Method

        /// <summary>
        /// Causes the PropertyValueChanged event.
        /// </summary>
        private void FirePropertyValueChangedEvent(string propertyName, object newValue, object oldValue)
        {
            // The plain notification goes first, then the descriptive one with name, new and old
            // value.
            if (OnPropertyValueChanged != null)
            {
                OnPropertyValueChanged(this, new EventArgs());
            }

            if (OnPropertyValueChangedDescriptive != null)
            {
                OnPropertyValueChangedDescriptive(this, new PropertyValueChangedEventArgs(propertyName, newValue, oldValue));
            }
        }

        #endregion


        #region PerformEndEdit Method

        /// <summary>
        /// Called when the current cell becomes dirty. Default, e-mail add-contact and IP-address
        /// rows keep editing open; every other row type commits at once through the grid's
        /// EndEditOutside.
        /// </summary>
        private void PerformEndEdit()
        {
            if ((mPropertyEditorGridView.CurrentRow is Grid.PropertyGridDefaultRow)
                || (mPropertyEditorGridView.CurrentRow is Grid.PropertyGridEmailAddContactRow)
                || (mPropertyEditorGridView.CurrentRow is Grid.PropertyGridIPAddressRow))
            {
                return;
            }
            mPropertyEditorGridView.EndEditOutside();
        }

        #endregion


        #region SelectValueColumn Method

        private void SelectValueColumn(DataGridViewCellEventArgs e)
        {
            PropertyGridRow row = (PropertyGridRow)mPropertyEditorGridView.Rows[e.RowIndex];
        }


        #endregion


        #region Sort by alphabet Method

        /// <summary>
        /// Sorts property editor data by Name.
        /// </summary>
        public void SortByAlphabet()
        {
            _grouped = false;
            mPropertyEditorGridView.BindData(_grouped);
        }

        #endregion


        #region Group Method

        /// <summary>
        /// Groups property editor data by Category.
        /// </summary>
        public void Group()
        {
            _grouped = true;
            mPropertyEditorGridView.BindData(_grouped);
        }

        #endregion


        #region ShowMessage Method

        /// <summary>
        /// Shows a warning box, right-aligned with right-to-left reading when the effective
        /// RightToLeft of this control is Yes.
        /// </summary>
        private void ShowMessage(string message)
        {
            MessageBoxOptions options = 0;
            RightToLeft controlRightToLeft = this.RightToLeft;
            // Walks up the parent chain while the value is Inherit to find the first explicit
            // setting; the loop has no body and all work is in its header.
            for (Control control = this;
                    controlRightToLeft == RightToLeft.Inherit
                        && control != null;
                            control = control.Parent, controlRightToLeft = control.RightToLeft)
            {

            }
            if (controlRightToLeft == RightToLeft.Yes)
            {
                options = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
            MessageBox.Show(message, PropertyEditorResource.MessageBox_Title_PropertyEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
        }

        #endregion


        #region SetPropertyInformation Method

        /// <summary>
        /// Fills the description pane for the row at rowIndex when descriptions are shown and a row
        /// is selected; otherwise collapses the lower main panel.
        /// </summary>
        private void SetPropertyInformation(int rowIndex)
        {
            if ((mShowDescription == true)
                && (mPropertyEditorGridView.SelectedRows.Count > 0))
            {
                // Ordinary rows show their descriptor description and row name; group rows show an
                // empty description and their trimmed category as title. The fixed title, when on,
                // is never overwritten.
                if ((mPropertyEditorGridView.Rows[rowIndex] is PropertyGridGroupRow) == false)
                {
                    mPropertyDescriptionLabel.Text = ((PropertyGridRow)mPropertyEditorGridView.Rows[rowIndex]).Descriptor.Description;
                    if (mShowFixedDescription == false)
                    {
                        mPropertyNameLabel.Text = PropertyGridDataSourceManager.GetRowName((PropertyGridRow)mPropertyEditorGridView.Rows[rowIndex]);
                    }
                }
                else
                {
                    mPropertyDescriptionLabel.Text = string.Empty;
                    if (mShowFixedDescription == false)
                    {
                        mPropertyNameLabel.Text = ((PropertyGridRow)mPropertyEditorGridView.Rows[rowIndex]).Descriptor.Category.Trim();
                    }
                }
            }
            else
            {
                // Also runs when no row is selected, so an empty selection hides the lower panel.
                mMainSplitContainer.Panel2Collapsed = true;
            }
        }

        #endregion


        #region ChangeRowValue Method

        /// <summary>
        /// Writes the cell value at (rowIndex, columnIndex) into the row's property, choosing how
        /// by row type, then re-reads the cell from the property when ComparePropertyValue returns
        /// false. Null and DBNull take a separate path where only some row types store anything.
        /// </summary>
        private void ChangeRowValue(int rowIndex, int columnIndex)
        {
            PropertyGridRow row = (PropertyGridRow)mPropertyEditorGridView.Rows[rowIndex];
            object value = mPropertyEditorGridView[columnIndex, rowIndex].Value;

            if (value != null && value != DBNull.Value)
            {
                PropertyGridBooleanRow booleanRow = row as PropertyGridBooleanRow;
                PropertyGridFileFolderRow fileFolderRow = row as PropertyGridFileFolderRow;
                PropertyGridSaveFileFolderRow saveFileFolderRow = row as PropertyGridSaveFileFolderRow;
                PropertyGridListRow listRow = row as PropertyGridListRow;
                PropertyEditorListItem listItemValue = value as PropertyEditorListItem;
                PropertyGridQuarorioPasswordRow passwordRow = row as PropertyGridQuarorioPasswordRow;
                PropertyGridEmailAddContactRow emailAddContactRow = row as PropertyGridEmailAddContactRow;
                PropertyGridSelectDaysRow selectDaysRow = row as PropertyGridSelectDaysRow;
                if (booleanRow != null)
                {
                    // The grid's change handler is detached around the write, so storing a boolean
                    // value raises neither OnPropertyValueChanged nor
                    // OnPropertyValueChangedDescriptive from this control.
                    mPropertyEditorGridView.OnPropertyValueChanged -= new EventHandler<PropertyValueChangedEventArgs>(dgProperties_OnPropertyValueChanged);
                    row.SetPropertyValue(value);
                    mPropertyEditorGridView.OnPropertyValueChanged += new EventHandler<PropertyValueChangedEventArgs>(dgProperties_OnPropertyValueChanged);
                }
                else if (fileFolderRow != null)
                {
                    row.SetPropertyValue(value);
                }
                else if (saveFileFolderRow != null)
                {
                    row.SetPropertyValue(value);
                }
                else if (listRow != null)
                {
                    // List cells may hold a PropertyEditorListItem wrapper; its Value is stored
                    // rather than the wrapper.
                    if (listItemValue != null)
                    {
                        row.SetPropertyValue(listItemValue.Value);
                    }
                    else
                    {
                        row.SetPropertyValue(value);
                    }
                }
                else if (passwordRow != null)
                {
                    // Password rows store their own Value rather than the cell value, and that
                    // Value replaces value for the comparison below.
                    passwordRow.SetPropertyValue(passwordRow.Value);
                    value = passwordRow.Value;
                }
                else if (emailAddContactRow != null)
                {
                    row.SetPropertyValue(value);
                }
                else if (selectDaysRow != null)
                {
                    // Detached around the write for the same reason as boolean rows.
                    mPropertyEditorGridView.OnPropertyValueChanged -= new EventHandler<PropertyValueChangedEventArgs>(dgProperties_OnPropertyValueChanged);
                    row.SetPropertyValue(value);
                    mPropertyEditorGridView.OnPropertyValueChanged += new EventHandler<PropertyValueChangedEventArgs>(dgProperties_OnPropertyValueChanged);
                }
                else
                {
                    // Any other row type stores row.Value, not the cell value read above.
                    row.SetPropertyValue(row.Value);
                }

                object temp = value;

                if (booleanRow != null)
                {
                    // Boolean cells are converted with GetBoolValue before the comparison, so the
                    // raw cell value is not compared directly.
                    temp = booleanRow.GetBoolValue(value);
                }

                if (row.ComparePropertyValue(temp) == false)
                {


                    // When the comparison fails, the cell is overwritten with GetRowValue(row), so
                    // the grid displays what the property holds.
                    mPropertyEditorGridView[columnIndex, rowIndex].Value = PropertyGridDataSourceManager.GetRowValue(row);
                }
            }
            else
            {
                PropertyGridDefaultRow defaultRow = row as PropertyGridDefaultRow;
                PropertyGridQuarorioPasswordRow passwordRow = row as PropertyGridQuarorioPasswordRow;
                PropertyGridEmailAddContactRow emailAddContactRow = row as PropertyGridEmailAddContactRow;
                PropertyGridSelectDaysRow selectDaysRow = row as PropertyGridSelectDaysRow;
                // With no value, e-mail add-contact and select-days rows store null, default and
                // password rows re-store their own Value, and other rows store nothing.
                if (emailAddContactRow != null)
                {
                    row.SetPropertyValue(value);
                }
                if (selectDaysRow != null)
                {
                    row.SetPropertyValue(value);
                }
                if (defaultRow != null)
                {
                    row.SetPropertyValue(row.Value);
                    return;
                }

                if (passwordRow != null)
                {
                    row.SetPropertyValue(passwordRow.Value);
                    return;
                }
            }
        }

        #endregion


        #region SetEditControl Method

        /// <summary>
        /// Moves the selected row's edit control into the side edit area and opens it, or collapses
        /// the area when the row has none.
        /// </summary>
        private void SetEditControl(int rowIndex)
        {
            PropertyGridRow row = (PropertyGridRow)mPropertyEditorGridView.Rows[rowIndex];

            // Clears the edit frame's children, which removes the previous row's control, and
            // mEditPanel as well, before the new one is added.
            mGridSplitContainer.Panel2.Controls[0].Controls.Clear();
            if (row.EditControl != null)
            {
                mGridSplitContainer.Panel2Collapsed = false;
                row.EditControl.Location = new Point(0, 0);
                // The edit control starts from the row's column-2 cell value.
                row.EditControl.Value = row.Cells[2].Value;
                mGridSplitContainer.Panel2.Controls[0].Controls.Add(row.EditControl);
                // Anchored on all four sides so it resizes with the edit area.
                row.EditControl.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            }
            else
            {
                mGridSplitContainer.Panel2Collapsed = true;
            }
        }

        #endregion

        #endregion


        #region Event Handlers


        #region dgProperties_CurrentCellDirtyStateChanged Method

        private void dgProperties_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Marks the grid as mid-change, which blocks the group and sort handlers, then commits
            // at once for row types that allow it.
            if (mPropertyEditorGridView.IsCurrentCellDirty)
            {
                mPropertyEditorGridView.ValueChanging = true;
                PerformEndEdit();
            }
        }

        #endregion


        #region dgProperties_CellValueChanged Method

        private void dgProperties_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Consumed and reset by dgProperties_CellEndEdit.
            _valueChanged = true;
        }

        #endregion


        #region dgProperties_OnPropertyValueChanged Method

        private void dgProperties_OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Re-raises the grid's per-property notification as this control's two events.
            FirePropertyValueChangedEvent(e.PropertyName, e.NewValue, e.OldValue);
        }
        #endregion


        #region dgProperties_CellMouseMove Method

        private void dgProperties_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // While a mouse button is held and an editing control is open on a file/folder, save
            // file/folder, e-mail add-contact or select-days row, the editing control is repainted
            // on each move.
            if (_redraw == true
                && mPropertyEditorGridView.EditingControl != null
                && mPropertyEditorGridView.SelectedRows.Count > 0
                && mPropertyEditorGridView.SelectedRows[0] is Grid.PropertyGridFileFolderRow)
            {
                mPropertyEditorGridView.EditingControl.Refresh();
                return;
            }

            if (_redraw == true
                && mPropertyEditorGridView.EditingControl != null
                && mPropertyEditorGridView.SelectedRows.Count > 0
                && mPropertyEditorGridView.SelectedRows[0] is Grid.PropertyGridSaveFileFolderRow)
            {
                mPropertyEditorGridView.EditingControl.Refresh();
                return;
            }

            if (_redraw == true
                && mPropertyEditorGridView.EditingControl != null
                && mPropertyEditorGridView.SelectedRows.Count > 0
                && mPropertyEditorGridView.SelectedRows[0] is Grid.PropertyGridEmailAddContactRow)
            {
                mPropertyEditorGridView.EditingControl.Refresh();
                return;
            }
            if (_redraw == true
                && mPropertyEditorGridView.EditingControl != null
                && mPropertyEditorGridView.SelectedRows.Count > 0
                && mPropertyEditorGridView.SelectedRows[0] is Grid.PropertyGridSelectDaysRow)
            {
                mPropertyEditorGridView.EditingControl.Refresh();
            }
        }

        #endregion


        #region dgProperties_CellMouseUp Method

        private void dgProperties_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clears the flag tested by dgProperties_CellMouseMove and dgProperties_DataError.
            _redraw = false;
        }

        #endregion


        #region dgProperties_CellMouseDown Method

        private void dgProperties_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Marks a button as held; dgProperties_CellMouseUp clears it again.
            _redraw = true;
        }

        #endregion


        #region btnGroup_Click Method

        private void btnGroup_Click(object sender, EventArgs e)
        {
            // Ignored while a value change is in progress or when already grouped; after
            // regrouping, each group row's collapsed state is applied again.
            if (mPropertyEditorGridView.ValueChanging == false && _grouped == false)
            {
                Group();
                mPropertyEditorGridView.SetCollapsedPropertyForAllGroupRows();
            }
        }

        #endregion


        #region btnSort_Click Method

        private void btnSort_Click(object sender, EventArgs e)
        {
            // Ignored while a value change is in progress or when already in alphabetical order.
            if (mPropertyEditorGridView.ValueChanging == false && _grouped == true)
            {
                SortByAlphabet();
            }
        }

        #endregion


        #region dgProperties_RowEnter Method

        private void dgProperties_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The entered row is selected explicitly before the description is refreshed, so
            // SetPropertyInformation's selected-row check sees it.
            PropertyGridRow row = mPropertyEditorGridView.Rows[e.RowIndex] as PropertyGridRow;
            if (row != null)
            {
                row.Selected = true;
            }
            SetPropertyInformation(e.RowIndex);
        }

        #endregion


        #region btnCollapse_Click Method

        private void btnCollapse_Click(object sender, EventArgs e)
        {
            mPropertyEditorGridView.ExpandAll();
        }

        #endregion


        #region btnExpand_Click Method

        private void btnExpand_Click(object sender, EventArgs e)
        {
            mPropertyEditorGridView.CollapseAll();
        }

        #endregion


        #region dgProperties_DataError Method

        private void dgProperties_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Errors are reported only when no mouse button is held on a cell: the event is
            // cancelled, a warning shown and the edit cancelled. While a button is held this
            // handler does nothing.
            if (_redraw == false)
            {
                e.Cancel = true;
                ShowMessage(PropertyEditorResource.MessageBox_Text_InvalidValue);
                mPropertyEditorGridView.CancelEdit();
            }
        }

        #endregion


        #region dgProperties_CellEndEdit Method

        private void dgProperties_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Writes back only edits that changed a cell; the flag is cleared afterwards so the
            // next edit starts clean.
            if (_valueChanged)
            {
                ChangeRowValue(e.RowIndex, e.ColumnIndex);
                _valueChanged = false;
            }
        }

        #endregion


        #region dgProperties_CellPainting Method

        private void dgProperties_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Column 1 gets the row's padding, plus 18 pixels on the left for rows with a
            // component type group; column 2 turns bold when the row asks for bold and its default
            // value is selected.
            PropertyGridRow row = mPropertyEditorGridView.Rows[e.RowIndex] as PropertyGridRow;

            if (e.ColumnIndex == 1 && row.PropCompTypeGroup != (PropertyCompTypeGroup)null)
            {
                e.CellStyle.Padding = new Padding(row.Padding.Left + 18, row.Padding.Top, row.Padding.Right, row.Padding.Bottom);
            }

            else if (e.ColumnIndex == 1)
            {
                e.CellStyle.Padding = row.Padding;
            }

            else if (e.ColumnIndex == 2
                     && row.ShowBoldFont
                     && row.IsDefaultValueSelected())
            {
                SetFontWithBoldStyle(e);
            }

            // Read-only rows, and every row while the editor is disabled, draw their text grey
            // whether selected or not.
            if (row.IsReadOnly || !this.Enabled)
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
                e.CellStyle.SelectionForeColor = SystemColors.GrayText;
            }
        }


        private void SetFontWithBoldStyle(DataGridViewCellPaintingEventArgs e)
        {
            // The bold font is derived from this control's Font, not from the cell's own font.
            Font updatedFont = new Font(Font, FontStyle.Bold);
            e.CellStyle.Font = updatedFont;
        }

        #endregion


        #region dgProperties_SelectedRowChanged Method

        private void dgProperties_SelectedRowChanged(object sender, SelectedRowChangedEventArgs e)
        {
            // Edit controls are swapped only when the side edit area is enabled and a row is
            // selected.
            if (mShowAlterEditControl && mPropertyEditorGridView.SelectedRows.Count > 0)
            {
                SetEditControl(e.RowIndex);
            }
        }

        #endregion


        #region dgProperties_CellClick Method

        private void dgProperties_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            SelectValueColumn(e);
        }

        #endregion


        #region mPropertyEditorGridView_ViewControlChanged

        private void mPropertyEditorGridView_ViewControlChanged(object sender, ViewControChangedlEventArgs e)
        {
            // Nothing to do when no object is loaded.
            if (PropertyObject == null)
            {
                return;
            }

            // For each property page among the loaded objects, every property whose name equals
            // the event's ControlName is set to a fixed string value on the page's Base objects.
            // Entries that are not pages are logged and skipped.
            QuarorioButtonViewControlEventDescription customArguments = e.CustomArguments as QuarorioButtonViewControlEventDescription;

            List<QUARORIOPropertyPage> propertyObjects = new List<QUARORIOPropertyPage>();

            for (int counter = 0; counter < PropertyObjectArray.Length; counter++)
            {
                QUARORIOPropertyPage propertyPage = PropertyObjectArray[counter] as QUARORIOPropertyPage;
                if (propertyPage != null)
                {
                    propertyObjects.Add(propertyPage);
                }
                else
                {
                    Logging.LogMessage("Internal error: mPropertyEditorGridView_ViewControlChanged unexpected error");
                }
            }

            foreach (QUARORIOPropertyPage page in propertyObjects)
            {
                foreach (PropertyDescriptor pd in page.GetProperties())
                {
                    if (pd.Name == customArguments.ControlName)
                    {
                        pd.SetValue((object[])page.Base, "Q");
                    }
                }
            }
        }

        #endregion


        #region mPropertyEditorGridView_GotFocus

        private void mPropertyEditorGridView_GotFocus(object sender, EventArgs e)
        {
            // Re-raised with this editor as the sender.
            if (GridGotFocus != null)
            {
                GridGotFocus(this, new EventArgs());
            }
        }

        #endregion


        #region mPropertyEditorGridView_Click

        private void mPropertyEditorGridView_Click(object sender, EventArgs e)
        {
            if (Click != null)
            {
                Click(this, new EventArgs());
            }
        }

        #endregion

        #region mPropertyEditorGridView_Resize

        private void mPropertyEditorGridView_Resize(object sender, EventArgs e)
        {
            // Every grid resize moves focus to this editor.
            this.Focus();
        }

        #endregion

        #endregion


        #region Public Methods

        /// <summary>
        /// End Editing Outside
        /// </summary>
        public void EndEditOutside()
        {
            // Public commit for callers outside the grid: ends the current edit, then stores the
            // value unless the current row is a group row. Unlike dgProperties_CellEndEdit it does
            // not check _valueChanged, so the value is written even when unchanged.
            if (mPropertyEditorGridView != null && mPropertyEditorGridView.CurrentCell != null)
            {
                mPropertyEditorGridView.EndEdit();
                if (!(mPropertyEditorGridView.Rows[mPropertyEditorGridView.CurrentCell.RowIndex] is PropertyGridGroupRow))
                {
                    ChangeRowValue(mPropertyEditorGridView.CurrentCell.RowIndex, mPropertyEditorGridView.CurrentCell.ColumnIndex);
                }
            }
        }

        #endregion


        #region Overrides

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = false;

            // Enter is reported as handled without calling the base method, so the key stops here
            // instead of being passed on to the parent chain and the form.
            if (keyData == Keys.Return)
            {
                result = true;
            }
            else
            {
                result = base.ProcessCmdKey(ref msg, keyData);
            }

            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
        }

        #region Dispose method

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing explicitly: owned fonts first, then the
            // component container, then the base class.
            if (disposing == true)
            {
                PrivateDispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout: a horizontal main split holds, above, a second horizontal split
        /// with the grid frame on top and the edit frame below, and, below, the description frame
        /// with the title and description labels. It also sets the grid's default cell styles and
        /// wires CellClick, CellEndEdit, CellPainting, DataError and RowEnter.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.mMainSplitContainer = new SplitContainer();
            this.mGridSplitContainer = new SplitContainer();
            this.mGridTableLayoutPanel = new TableLayoutPanel();
            this.mGridPanel = new Panel();
            this.mPropertyEditorGridView = new PropertyEditorGridView();
            this.mEditTableLayoutPanel = new TableLayoutPanel();
            this.mEditPanel = new Panel();
            this.mDescriptionTableLayoutPanel = new TableLayoutPanel();
            this.mDescriptionPanel = new Panel();
            this.mPropertyDescriptionLabel = new Label();
            this.mPropertyNameLabel = new Label();
            ((ISupportInitialize)(this.mMainSplitContainer)).BeginInit();
            this.mMainSplitContainer.Panel1.SuspendLayout();
            this.mMainSplitContainer.Panel2.SuspendLayout();
            this.mMainSplitContainer.SuspendLayout();
            ((ISupportInitialize)(this.mGridSplitContainer)).BeginInit();
            this.mGridSplitContainer.Panel1.SuspendLayout();
            this.mGridSplitContainer.Panel2.SuspendLayout();
            this.mGridSplitContainer.SuspendLayout();
            this.mGridTableLayoutPanel.SuspendLayout();
            this.mGridPanel.SuspendLayout();
            ((ISupportInitialize)(this.mPropertyEditorGridView)).BeginInit();
            this.mEditTableLayoutPanel.SuspendLayout();
            this.mDescriptionTableLayoutPanel.SuspendLayout();
            this.mDescriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mMainSplitContainer
            // 
            this.mMainSplitContainer.Dock = DockStyle.Fill;
            this.mMainSplitContainer.Location = new Point(0, 0);
            this.mMainSplitContainer.Name = "mMainSplitContainer";
            this.mMainSplitContainer.Orientation = Orientation.Horizontal;
            // 
            // mMainSplitContainer.Panel1
            // 
            this.mMainSplitContainer.Panel1.BackColor = Color.White;
            this.mMainSplitContainer.Panel1.Controls.Add(this.mGridSplitContainer);
            // 
            // mMainSplitContainer.Panel2
            // 
            this.mMainSplitContainer.Panel2.BackColor = Color.White;
            this.mMainSplitContainer.Panel2.Controls.Add(this.mDescriptionTableLayoutPanel);
            this.mMainSplitContainer.Size = new Size(440, 463);
            this.mMainSplitContainer.SplitterDistance = 364;
            this.mMainSplitContainer.TabIndex = 5;
            // 
            // mGridSplitContainer
            // 
            this.mGridSplitContainer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mGridSplitContainer.BackColor = Color.White;
            this.mGridSplitContainer.Location = new Point(0, 0);
            this.mGridSplitContainer.Margin = new Padding(0);
            this.mGridSplitContainer.Name = "mGridSplitContainer";
            this.mGridSplitContainer.Orientation = Orientation.Horizontal;
            // 
            // mGridSplitContainer.Panel1
            // 
            this.mGridSplitContainer.Panel1.BackColor = Color.White;
            this.mGridSplitContainer.Panel1.Controls.Add(this.mGridTableLayoutPanel);
            // 
            // mGridSplitContainer.Panel2
            // 
            this.mGridSplitContainer.Panel2.BackColor = Color.White;
            this.mGridSplitContainer.Panel2.Controls.Add(this.mEditTableLayoutPanel);
            this.mGridSplitContainer.Size = new Size(441, 363);
            this.mGridSplitContainer.SplitterDistance = 255;
            this.mGridSplitContainer.TabIndex = 0;
            // 
            // mGridTableLayoutPanel
            // 
            this.mGridTableLayoutPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mGridTableLayoutPanel.BackColor = Color.White;
            this.mGridTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.mGridTableLayoutPanel.ColumnCount = 1;
            this.mGridTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.mGridTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.mGridTableLayoutPanel.Controls.Add(this.mGridPanel, 0, 0);
            this.mGridTableLayoutPanel.Location = new Point(0, 0);
            this.mGridTableLayoutPanel.Margin = new Padding(0);
            this.mGridTableLayoutPanel.Name = "mGridTableLayoutPanel";
            this.mGridTableLayoutPanel.RowCount = 1;
            this.mGridTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.mGridTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.mGridTableLayoutPanel.Size = new Size(440, 255);
            this.mGridTableLayoutPanel.TabIndex = 0;
            // 
            // mGridPanel
            // 
            this.mGridPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mGridPanel.BackColor = Color.White;
            this.mGridPanel.Controls.Add(this.mPropertyEditorGridView);
            this.mGridPanel.Location = new Point(4, 4);
            this.mGridPanel.Name = "mGridPanel";
            this.mGridPanel.Size = new Size(432, 247);
            this.mGridPanel.TabIndex = 0;
            // 
            // mPropertyEditorGridView
            // 
            this.mPropertyEditorGridView.AllowUserToAddRows = false;
            this.mPropertyEditorGridView.AllowUserToDeleteRows = false;
            this.mPropertyEditorGridView.AllowUserToResizeRows = false;
            this.mPropertyEditorGridView.AlternatingRowBackColor = Color.Empty;
            dataGridViewCellStyle1.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            this.mPropertyEditorGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.mPropertyEditorGridView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mPropertyEditorGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.mPropertyEditorGridView.BackgroundColor = Color.White;
            this.mPropertyEditorGridView.BorderStyle = BorderStyle.None;
            this.mPropertyEditorGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.mPropertyEditorGridView.CollapseIcon = Properties.Resources.ColapseIcon;
            this.mPropertyEditorGridView.ColumnHeadersVisible = false;
            this.mPropertyEditorGridView.CPSystem = null;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.White;
            dataGridViewCellStyle2.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.mPropertyEditorGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.mPropertyEditorGridView.DontBoldValueText = false;
            this.mPropertyEditorGridView.DoubleRowColor = false;
            this.mPropertyEditorGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.mPropertyEditorGridView.ExpandIcon = Properties.Resources.ExpandIcon;
            this.mPropertyEditorGridView.GridColor = SystemColors.ControlLight;
            this.mPropertyEditorGridView.IconColumnBackColor = Color.Empty;
            this.mPropertyEditorGridView.Location = new Point(0, 0);
            this.mPropertyEditorGridView.MultiSelect = false;
            this.mPropertyEditorGridView.Name = "mPropertyEditorGridView";
            this.mPropertyEditorGridView.NameColumnFont = null;
            this.mPropertyEditorGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.mPropertyEditorGridView.RowHeadersVisible = false;
            this.mPropertyEditorGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.mPropertyEditorGridView.ScrollBars = ScrollBars.Vertical;
            this.mPropertyEditorGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.mPropertyEditorGridView.ShowEditorSign = false;
            this.mPropertyEditorGridView.Size = new Size(432, 247);
            this.mPropertyEditorGridView.TabIndex = 4;
            this.mPropertyEditorGridView.ValueChanging = false;
            this.mPropertyEditorGridView.ValueColumnFont = null;
            this.mPropertyEditorGridView.WaitWhileLoadingObject = false;
            this.mPropertyEditorGridView.CellClick += new DataGridViewCellEventHandler(this.dgProperties_CellClick);
            this.mPropertyEditorGridView.CellEndEdit += new DataGridViewCellEventHandler(this.dgProperties_CellEndEdit);
            this.mPropertyEditorGridView.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgProperties_CellPainting);
            this.mPropertyEditorGridView.DataError += new DataGridViewDataErrorEventHandler(this.dgProperties_DataError);
            this.mPropertyEditorGridView.RowEnter += new DataGridViewCellEventHandler(this.dgProperties_RowEnter);
            // 
            // mEditTableLayoutPanel
            // 
            this.mEditTableLayoutPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mEditTableLayoutPanel.BackColor = Color.White;
            this.mEditTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.mEditTableLayoutPanel.ColumnCount = 1;
            this.mEditTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mEditTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.mEditTableLayoutPanel.Controls.Add(this.mEditPanel, 0, 0);
            this.mEditTableLayoutPanel.Location = new Point(0, 0);
            this.mEditTableLayoutPanel.Margin = new Padding(0);
            this.mEditTableLayoutPanel.Name = "mEditTableLayoutPanel";
            this.mEditTableLayoutPanel.RowCount = 1;
            this.mEditTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mEditTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 97F));
            this.mEditTableLayoutPanel.Size = new Size(440, 104);
            this.mEditTableLayoutPanel.TabIndex = 0;
            // 
            // mEditPanel
            // 
            this.mEditPanel.BackColor = Color.White;
            this.mEditPanel.Dock = DockStyle.Fill;
            this.mEditPanel.Location = new Point(4, 4);
            this.mEditPanel.Name = "mEditPanel";
            this.mEditPanel.Size = new Size(432, 96);
            this.mEditPanel.TabIndex = 0;
            // 
            // mDescriptionTableLayoutPanel
            // 
            this.mDescriptionTableLayoutPanel.BackColor = Color.White;
            this.mDescriptionTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.mDescriptionTableLayoutPanel.ColumnCount = 1;
            this.mDescriptionTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mDescriptionTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.mDescriptionTableLayoutPanel.Controls.Add(this.mDescriptionPanel, 0, 0);
            this.mDescriptionTableLayoutPanel.Dock = DockStyle.Fill;
            this.mDescriptionTableLayoutPanel.Location = new Point(0, 0);
            this.mDescriptionTableLayoutPanel.Margin = new Padding(0);
            this.mDescriptionTableLayoutPanel.Name = "mDescriptionTableLayoutPanel";
            this.mDescriptionTableLayoutPanel.RowCount = 1;
            this.mDescriptionTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mDescriptionTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 88F));
            this.mDescriptionTableLayoutPanel.Size = new Size(440, 95);
            this.mDescriptionTableLayoutPanel.TabIndex = 0;
            // 
            // mDescriptionPanel
            // 
            this.mDescriptionPanel.BackColor = Color.White;
            this.mDescriptionPanel.Controls.Add(this.mPropertyDescriptionLabel);
            this.mDescriptionPanel.Controls.Add(this.mPropertyNameLabel);
            this.mDescriptionPanel.Dock = DockStyle.Fill;
            this.mDescriptionPanel.Location = new Point(4, 4);
            this.mDescriptionPanel.Name = "mDescriptionPanel";
            this.mDescriptionPanel.Size = new Size(432, 87);
            this.mDescriptionPanel.TabIndex = 0;
            // 
            // mPropertyDescriptionLabel
            // 
            this.mPropertyDescriptionLabel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.mPropertyDescriptionLabel.AutoEllipsis = true;
            this.mPropertyDescriptionLabel.BackColor = Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(156)))), ((int)(((byte)(156)))));
            this.mPropertyDescriptionLabel.Location = new Point(0, 26);
            this.mPropertyDescriptionLabel.Margin = new Padding(0);
            this.mPropertyDescriptionLabel.Name = "mPropertyDescriptionLabel";
            this.mPropertyDescriptionLabel.Size = new Size(432, 58);
            this.mPropertyDescriptionLabel.TabIndex = 9;
            // 
            // mPropertyNameLabel
            // 
            this.mPropertyNameLabel.AutoEllipsis = true;
            this.mPropertyNameLabel.AutoSize = true;
            this.mPropertyNameLabel.Font = new Font("Verdana", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.mPropertyNameLabel.ForeColor = Color.Blue;
            this.mPropertyNameLabel.Location = new Point(2, 2);
            this.mPropertyNameLabel.Margin = new Padding(0);
            this.mPropertyNameLabel.Name = "mPropertyNameLabel";
            this.mPropertyNameLabel.Size = new Size(181, 22);
            this.mPropertyNameLabel.TabIndex = 8;
            this.mPropertyNameLabel.Text = "mPropertyNameLabel";
            this.mPropertyNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.mPropertyNameLabel.UseCompatibleTextRendering = true;
            // 
            // PropertyEditor
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.mMainSplitContainer);
            this.DoubleBuffered = true;
            this.Name = "PropertyEditor";
            this.Size = new Size(440, 463);
            this.mMainSplitContainer.Panel1.ResumeLayout(false);
            this.mMainSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.mMainSplitContainer)).EndInit();
            this.mMainSplitContainer.ResumeLayout(false);
            this.mGridSplitContainer.Panel1.ResumeLayout(false);
            this.mGridSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.mGridSplitContainer)).EndInit();
            this.mGridSplitContainer.ResumeLayout(false);
            this.mGridTableLayoutPanel.ResumeLayout(false);
            this.mGridPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.mPropertyEditorGridView)).EndInit();
            this.mEditTableLayoutPanel.ResumeLayout(false);
            this.mDescriptionTableLayoutPanel.ResumeLayout(false);
            this.mDescriptionPanel.ResumeLayout(false);
            this.mDescriptionPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
