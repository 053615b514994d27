/*
 * Defines the abstract base row of a DataGridView property editor: each row binds one
 * PropertyDescriptor to the object it reads and writes, and paints extras over the standard cells.
 * Assigning Descriptor fills the row's state from the descriptor's QUARORIO display attribute, its
 * property instance or application settings, in an order where later steps read earlier results.
 * The Draw helpers and the hit-test methods share one layout, with the Reset button at the right
 * of the value cell and the numeric arrows or editor sign to its left. SetPropertyValue writes
 * edits, pushes them up the parent-object chain and raises OnPropertyValueChanged.
 */
namespace QUARORIO.Controls.PropertyControls.Grid
{

    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Configuration;
    using System.Globalization;
    using QUARORIO.CPTypes.Scheduler;
    using QUARORIO.Tools.Attributes;

    using QUARORIO.Controls.Properties;
    using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;

    #endregion

    /// <summary>
    /// Abstract class that defines the row of the PropertyGrid
    /// </summary>
    public abstract class PropertyGridRow : DataGridViewRow
    {
        #region Constants

        // Static values
        static readonly Image s_defaultButton = PropertyEditorResource.DefaultButton;
        /// <summary>
        /// Arrow images for numeric rows, shared by every row; the first constructed row renders
        /// them from a temporary NumericUpDown and later rows reuse them. Painting and hit testing
        /// take their width and height as the size of the arrow area.
        /// </summary>
        static Bitmap s_numericUpDownArrowsBitmap = null;
        /// <summary>
        /// Greyed variant, drawn instead of the normal image while the inactive-property checkbox
        /// is shown and unchecked.
        /// </summary>
        static Bitmap s_numericUpDownArrowsBitmapDisabled = null;
        /// <summary>
        /// Names that were looked up in Properties.Settings.Default without success, shared by all
        /// rows so that a name not found once is not searched again; GatherFallbackObjectVal reads
        /// and extends it, and nothing here removes entries.
        /// </summary>
        static IList<string> s_propertiesNotInSettings = new List<string>();

        // Show InactiveProperty CheckBox
        const int CheckBoxInactivePropertyWidth = 14;
        /// <summary>
        /// With the checkbox shown, 14 + 11 = 25 pixels are reserved ahead of the value text (see
        /// CheckBoxInactivePropertyAreaWidth); the 11-pixel indent alone is also the left offset of
        /// the inactive checkbox and of the first day checkbox inside the value cell.
        /// </summary>
        const int IndentForCheckBoxInactiveProperty = 11;
        #endregion

        #region Private Fields

        /// <summary>
        /// Set only through the Descriptor property, whose setter derives most of the settings
        /// below from it; GetPropertyValue and SetPropertyValue read and write through it against
        /// _propertyObject.
        /// </summary>
        private PropertyDescriptor _descriptor;
        private Type _editType;
        private Type _valueType;
        private PropertyCompTypeGroup _propCompTypeGroup;
        /// <summary>
        /// Padding of the property-name cell; its Left value shifts the expand/collapse icon and
        /// the left-side checkbox in painting and in hit tests alike, and grows by 18 with each
        /// IncreasePropertyNameCellPadding call.
        /// </summary>
        private Padding _padding;
        private Image _editorSign;
        private bool _defaultEditorSign;
        private bool _isMouseOverEditorSign;
        private bool _isMouseOverResetButton;
        private object _propertyObject;
        /// <summary>
        /// Chain of enclosing objects for a nested property, outermost at index 0; SetPropertyValue
        /// writes the edited object into the last entry and then each entry's object into the one
        /// before it. Null for a top-level property.
        /// </summary>
        private List<DescriptorPropertyObject> _parentDescriptorsPropertyObjects;
        private Font _font;
        private Color _color;

        private PropertyGridRow _parentRow;

        private bool _hidden;
        private int _rowIndex;
        /// <summary>
        /// Converted default or a value read from settings; null when the row has no default, in
        /// which case PaintCells and IsDefaultButtonClicked leave out the Reset button.
        /// </summary>
        private object _defaultValue;
        /// <summary>
        /// Raw default string from the property instance, kept before conversion; DrawDefaultValue
        /// prints it as is.
        /// </summary>
        private string _outsideDefaultValue;
        private bool _valueCantBeSet = false;
        /// <summary>
        /// Lower and upper limits as boxed values of the row's value type, or whatever the settings
        /// returned; null means no limit on that side. IsMinMaxViolated unboxes them to T, so they
        /// must hold exactly that type.
        /// </summary>
        private object _minValue;
        private object _maxValue;
        private Image _defaultButton;
        private bool _containsDefaultValue;
        private string _incrementStep;
        private string _fileFilter;
        private bool _isReadOnly;

        private int _top;

        /// <summary>
        /// When set, the row draws a checkbox on the left whose state mirrors the bool property
        /// named by the attribute's BoundPropertyName on PropertyObject.
        /// </summary>
        private QUARORIODisplayCheckBoxAttribute _checkBoxAttribute;
        private bool _hasCheckBoxOnLeft;
        private bool _isMouseOverCheckBox;
        private bool _showDefaultButtons;
        private bool _showBoldFont;

        // Show InactiveProperty CheckBox
        private bool _showCheckBoxInactiveProperty;
        private bool _isMouseOverCheckBoxInactiveProperty;
        /// <summary>
        /// While the checkbox is shown and this is false, the inactive text replaces the value, the
        /// Reset button, arrows and default editor sign are drawn disabled, the Reset and arrow hit
        /// tests report no click, and the grid row is made read-only.
        /// </summary>
        private bool _checkBoxInactivePropertyChecked;
        private string _inactivePropertyText;
        #endregion

        #region Events

        /// <summary>
        /// Raised by SetPropertyValue after the descriptor write and the parent-chain write-back
        /// both succeed, carrying the descriptor name and the new and old values; a failure in
        /// either step means no event.
        /// </summary>
        public event EventHandler<PropertyValueChangedEventArgs> OnPropertyValueChanged;

        #endregion

        #region Private Nested Enums

        /// <summary>
        /// Result of IsNumericUpDownButtonClicked: which half of the drawn arrow area a click
        /// landed in, or None when it missed or arrows do not apply.
        /// </summary>
        public enum NumericArrowType { None, UpArrow, DownArros };

        #endregion

        #region Public Properties

        /// <summary>
        /// Drawing code reads this: DrawText and IsDefaultValueSelected check it for null, while
        /// the select-days and boolean checkbox paths call ToString on it directly.
        /// </summary>
        public abstract object Value { get; set; }

        public abstract BaseEditControl EditControl
        {
            get;
            set;
        }

        public string InactivePropertyText
        {
            get
            {
                return _inactivePropertyText;
            }

            set
            {
                _inactivePropertyText = value;
            }
        }

        /// <summary>
        /// Example: with the checkbox shown this is 14 + 11 = 25, and DrawText and DrawInactiveText
        /// start their text 25 + 2 pixels past the first two cells; with it hidden the value is 0.
        /// </summary>
        public int CheckBoxInactivePropertyAreaWidth
        {
            get
            {
                if (_showCheckBoxInactiveProperty)
                {
                    return CheckBoxInactivePropertyWidth + IndentForCheckBoxInactiveProperty;
                }
                else
                {
                    return 0;
                }
            }
        }

        public bool ValueCantBeSet
        {
            get
            {
                return _valueCantBeSet;
            }
            set
            {
                _valueCantBeSet = value;
            }
        }

        /// <summary>
        /// Returns the shared normal-state arrow image, the same object for every row.
        /// </summary>
        public Bitmap NumericUpDownArrowsBitmap
        {
            get
            {
                return s_numericUpDownArrowsBitmap;
            }
        }

        public bool ShowDefaultButton
        {
            get
            {
                return _showDefaultButtons;
            }
            set
            {
                _showDefaultButtons = value;
            }
        }

        /// <summary>
        /// The setter also pushes the value into the display attribute and the property instance
        /// through SetCheckBoxInactivePropertyChecked(bool), which does nothing unless
        /// ShowCheckBoxInactiveProperty is already true; the row's ReadOnly flag is changed only by
        /// the parameterless overload.
        /// </summary>
        public bool CheckBoxInactivePropertyChecked
        {
            get
            {
                return _checkBoxInactivePropertyChecked;
            }
            set
            {
                _checkBoxInactivePropertyChecked = value;
                SetCheckBoxInactivePropertyChecked(value);
            }
        }

        public bool ShowCheckBoxInactiveProperty
        {
            get
            {
                return _showCheckBoxInactiveProperty;
            }
            set
            {
                _showCheckBoxInactiveProperty = value;
            }
        }

        public bool ShowBoldFont
        {
            get
            {
                return _showBoldFont;
            }
            set
            {
                _showBoldFont = value;
            }
        }

        public Image DefaultButton
        {
            get
            {
                return _defaultButton;
            }
            set
            {
                _defaultButton = value;

                // A null assignment falls back to the shared image from PropertyEditorResource, so
                // once this setter has run the field is non-null; its Width and Height size the
                // Reset button in both painting and hit testing.
                if (_defaultButton == null)
                {
                    _defaultButton = s_defaultButton;
                }
            }
        }

        public bool ContainsDefaultValue
        {
            get
            {
                return _containsDefaultValue;
            }

            set
            {
                _containsDefaultValue = value;
            }
        }

        public string IncrementStep
        {
            get
            {
                return _incrementStep;
            }
            set
            {
                _incrementStep = value;
            }
        }

        public object DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
            }
        }

        public object MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        public object MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }

        public string FileFilter
        {
            get
            {
                return _fileFilter;
            }
            set
            {
                _fileFilter = value;
            }
        }
        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }

            set
            {
                _rowIndex = value;
            }
        }

        public bool Hidden
        {
            get
            {
                return _hidden;
            }

            set
            {
                _hidden = value;

                // Keeps the DataGridView Visible flag the inverse of Hidden, so hiding a row also
                // removes it from display.
                Visible = !_hidden;
            }
        }

        [Browsable(false)]
        public Image EditorSign
        {
            get
            {
                return _editorSign;
            }

            set
            {
                _editorSign = value;
            }
        }

        /// <summary>
        /// When true, DrawEditorSign paints a drop-down button instead of the EditorSign image, and
        /// IsEditorSignClicked treats the sign as clickable even when no image is set.
        /// </summary>
        public bool DefaultEditorSign
        {
            get
            {
                return _defaultEditorSign;
            }
            set
            {
                _defaultEditorSign = value;
            }
        }

        public bool IsMouseOverEditorSign
        {
            get
            {
                return _isMouseOverEditorSign;
            }

            set
            {
                _isMouseOverEditorSign = value;
            }
        }

        public bool IsMouseOverResetButton
        {
            get
            {
                return _isMouseOverResetButton;
            }

            set
            {
                _isMouseOverResetButton = value;
            }
        }

        public bool IsMouseOverCheckBoxInactiveProperty
        {
            get
            {
                return _isMouseOverCheckBoxInactiveProperty;
            }

            set
            {
                _isMouseOverCheckBoxInactiveProperty = value;
            }
        }

        [Browsable(false)]
        public PropertyGridRow ParentRow
        {
            get
            {
                return _parentRow;
            }

            set
            {
                _parentRow = value;
            }
        }

        [Browsable(false)]
        public Color Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
            }
        }

        [Browsable(false)]
        public Font Font
        {
            get
            {
                return _font;
            }

            set
            {
                _font = value;
            }
        }

        /// <summary>
        /// The object the descriptor reads from and writes to; GetReferencedBoolPropertyStatus and
        /// SetReferencedBoolPropertyValue also search its other properties by name.
        /// </summary>
        [Browsable(false)]
        public virtual object PropertyObject
        {
            get
            {
                return _propertyObject;
            }

            set
            {
                _propertyObject = value;
            }
        }

        [Browsable(false)]
        public List<DescriptorPropertyObject> ParentDescriptorsPropertyObjects
        {
            get
            {
                return _parentDescriptorsPropertyObjects;
            }

            set
            {
                _parentDescriptorsPropertyObjects = value;
            }
        }

        [Browsable(false)]
        public Padding Padding
        {
            get
            {
                return _padding;
            }

            set
            {
                _padding = value;
            }
        }

        /// <summary>
        /// Non-null for a row that heads a complex, expandable property; such rows paint an
        /// expand/collapse icon and take part in IsIconHit, and IsComplexRowCollapsed reads the
        /// group's Collapsed flag.
        /// </summary>
        [Browsable(false)]
        public PropertyCompTypeGroup PropCompTypeGroup
        {
            get
            {
                return _propCompTypeGroup;
            }

            set
            {
                _propCompTypeGroup = value;
            }
        }

        [Browsable(false)]
        public Type EditType
        {
            get
            {
                return _editType;
            }

            set
            {
                _editType = value;
            }
        }

        [Browsable(false)]
        public Type ValueType
        {
            get
            {
                return _valueType;
            }

            set
            {
                _valueType = value;
            }
        }

        [Browsable(false)]
        public virtual PropertyDescriptor Descriptor
        {
            get
            {
                return _descriptor;
            }
            set
            {
                _descriptor = value;

                // ContainsDefaultValue must be known before SetDefaultValue runs below, because
                // SetDefaultValue leaves the default null when it is false.
                ContainsDefaultValue = GetContainDefaultValue();
                FileFilter = GetFileFilter();
                // ShowCheckBoxInactiveProperty is set before the checked state because
                // GetCheckBoxInactivePropertyChecked, and the setter it feeds, both do nothing
                // while it is false.
                ShowCheckBoxInactiveProperty = GetShowCheckBoxInactiveProperty();
                CheckBoxInactivePropertyChecked = GetCheckBoxInactivePropertyChecked();
                InactivePropertyText = GetInactivePropertyText();
                // Labels the edit control with the row name, if the concrete row already provides
                // an edit control.
                SetPropertyNameForEditControl();

                // Each of these four replaces its field, clearing it first and, where the property
                // instance gives no value, falling back to application settings or, for the
                // increment step, the display attribute.
                SetDefaultValue();
                SetMinimumValue();
                SetMaximumValue();
                SetIncrementStep();

                // Now that the checked state is known, the grid row becomes read-only while the
                // inactive-property checkbox is unchecked.
                SetCheckBoxInactivePropertyChecked();

                SetFileFilter();

                // This only ever raises IsReadOnly: a writable descriptor leaves whatever value
                // IsReadOnly already had.
                if (_descriptor.IsReadOnly)
                {
                    _isReadOnly = true;
                }
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            set
            {
                _isReadOnly = value;
            }
        }
        public int Top
        {
            get
            {
                return _top;
            }

            set
            {
                _top = value;
            }
        }

        public QUARORIODisplayCheckBoxAttribute CheckBoxAttribute
        {
            get
            {
                return _checkBoxAttribute;
            }

            set
            {
                _checkBoxAttribute = value;
            }
        }

        public bool HasCheckBoxOnLeft
        {
            get
            {
                return _hasCheckBoxOnLeft;
            }

            set
            {
                _hasCheckBoxOnLeft = value;
            }
        }

        public bool IsMouseOverCheckBox
        {
            get
            {
                return _isMouseOverCheckBox;
            }

            set
            {
                _isMouseOverCheckBox = value;
            }
        }

        #endregion

        #region Ctors & Dtor

        /// <summary>
        /// Defines a new PropertyGridRow object.
        /// </summary>
        protected PropertyGridRow()
        {
            _valueCantBeSet = false;
            // No setter has assigned ValueType yet while the base constructor runs, so the test
            // passes here; the first row built creates the shared arrow bitmaps, and the null
            // check stops later rows from rebuilding them.
            if (ValueType != typeof(string))
            {
                if (s_numericUpDownArrowsBitmap == null)
                {
                    // A throwaway NumericUpDown supplies the native look: its first child control
                    // holds the arrow buttons and is rendered into a bitmap of exactly its size.
                    NumericUpDown d = new NumericUpDown();
                    d.BorderStyle = BorderStyle.None;
                    s_numericUpDownArrowsBitmap = new Bitmap(d.Controls[0].Width, d.Controls[0].Height);
                    Rectangle scrollRect = new Rectangle(0, 0, d.Controls[0].Width, d.Controls[0].Height);
                    d.Controls[0].DrawToBitmap(s_numericUpDownArrowsBitmap, scrollRect);

                    // Rendering the same child again after disabling the control gives the greyed
                    // image used for inactive properties.
                    d.Enabled = false;
                    s_numericUpDownArrowsBitmapDisabled = new Bitmap(d.Controls[0].Width, d.Controls[0].Height);
                    Rectangle scrollRectDisabled = new Rectangle(0, 0, d.Controls[0].Width, d.Controls[0].Height);
                    d.Controls[0].DrawToBitmap(s_numericUpDownArrowsBitmapDisabled, scrollRectDisabled);

                    // The bitmaps keep their pixels after the temporary control is released.
                    d.Dispose();
                }
            }
        }

        /// <summary>
        /// Finalizes the PropertyGridRow object.
        /// </summary>
        ~PropertyGridRow()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged resources used by an PropertyGridRow
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed
        /// and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Increases the left padding of the property name cell.
        /// </summary>
        public void IncreasePropertyNameCellPadding()
        {
            // Padding is a struct, so it is copied, changed and stored back; Left 0 becomes 18,
            // and a second call makes it 36. DrawCheckBoxIcon and IsCheckBoxIconHit subtract 18
            // from Padding.Left for the left-side checkbox in column 1.
            Padding r = _padding;
            r.Left = r.Left + 18;
            _padding = r;
        }

        /// <summary>
        /// False when the descriptor has no display attribute, which is the case for any descriptor
        /// that is not a QUARORIOPropertyDescriptor.
        /// </summary>
        public bool GetContainDefaultValue()
        {
            QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
            return displayAttribute != null && displayAttribute.ContainsDefaultValue;
        }

        public bool GetCheckBoxInactivePropertyChecked()
        {
            bool _checked = false;
            // Precedence: a checked value stored on the property instance wins, then the display
            // attribute's flag; if the checkbox is not shown at all, the answer is false whatever
            // either holds.
            if (_showCheckBoxInactiveProperty)
            {
                if (QuarorioPropertyInstance != null && QuarorioPropertyInstance.HasCheckBoxInactivePropertyCheckedValue)
                {
                    _checked = GetCheckBoxInactivePropertyCheckedValue();
                }
                else
                {
                    QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
                    _checked = displayAttribute != null && displayAttribute.CheckBoxInactivePropertyChecked;
                }
            }
            return _checked;
        }

        public bool GetShowCheckBoxInactiveProperty()
        {
            QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
            return displayAttribute != null && displayAttribute.ShowCheckBoxInactiveProperty;
        }

        public void SetCheckBoxInactivePropertyChecked(bool _checked)
        {
            // Mirrors the new state into both the display attribute and the property instance so
            // that later GetCheckBoxInactivePropertyChecked calls read it back; nothing happens
            // while the checkbox is hidden.
            if (_showCheckBoxInactiveProperty)
            {
                QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
                if (displayAttribute != null)
                {
                    displayAttribute.CheckBoxInactivePropertyChecked = _checked;
                }

                SetCheckBoxInactivePropertyCheckedValue(_checked);
            }
        }

        // Show InactiveProperty CheckBox
        public string GetInactivePropertyText()
        {
            // Returns an empty string rather than null when there is no display attribute;
            // DrawInactiveText draws nothing for an empty or null text.
            QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
            if (displayAttribute != null)
            {
                return displayAttribute.InactivePropertyText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the priority of the property used by the PropertyGrid
        /// </summary>
        public ushort GetPriority()
        {
            QUARORIODisplayAttribute displayAttribute = DisplayAttribute;

            // Rows without a display attribute get priority 0.
            if (displayAttribute != null)
            {
                return displayAttribute.Priority;
            }

            return 0;
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Every attribute-driven setting goes through here; descriptors of other types yield null,
        /// and each caller then uses its false, empty or zero fallback.
        /// </summary>
        private QUARORIODisplayAttribute DisplayAttribute
        {
            get
            {
                QUARORIOPropertyDescriptor quarorioPropertyDescriptor = _descriptor as QUARORIOPropertyDescriptor;
                if (quarorioPropertyDescriptor != null)
                {
                    return quarorioPropertyDescriptor.Property.DisplayAttribute;
                }

                return null;
            }
        }

        /// <summary>
        /// The property instance behind the descriptor; its per-property values (default, minimum,
        /// maximum, increment step, inactive checkbox state) take precedence over the display
        /// attribute and the settings.
        /// </summary>
        private QUARORIOProperty QuarorioPropertyInstance
        {
            get
            {
                QUARORIOPropertyDescriptor quarorioPropertyDescriptor = _descriptor as QUARORIOPropertyDescriptor;
                if (quarorioPropertyDescriptor != null)
                {
                    return quarorioPropertyDescriptor.Property;
                }

                return null;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Search in Properties.Settings.Default for property with 
        /// name identical with first parameter and sets value in second one.
        /// </summary>
        private void GatherFallbackObjectVal(string propertyName, ref object anObject)
        {
            // The result starts as null so that every exit without a match, including a cached
            // miss, reports nothing found.
            anObject = null;

            // The static miss list short-circuits repeated searches for the same name across all
            // rows.
            if (!s_propertiesNotInSettings.Contains(propertyName))
            {
                try
                {
                    // The settings metadata is scanned by name before indexing, so a missing name
                    // is never passed to the indexer; any exception during the scan is swallowed
                    // and also counts as a miss.
                    foreach (SettingsProperty aProperty in Properties.Settings.Default.Properties)
                    {
                        if (aProperty.Name == propertyName)
                        {
                            anObject = Properties.Settings.Default[propertyName];
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Reached only without a match; for example, asking for SpeedMinimum when no such
                // setting exists records that name, and the next row asking for it gets null at
                // once.
                s_propertiesNotInSettings.Add(propertyName);
            }
        }

        /// <summary>
        /// Gets the IncrementStep from the display attribute
        /// </summary>
        private string GetIncrementStep()
        {
            // Returns the display attribute's step or an empty string; SetIncrementStep uses it
            // only when the property instance gives none.
            QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
            if (displayAttribute != null)
            {
                return displayAttribute.IncrementStep;
            }

            return string.Empty;
        }

        private string GetFileFilter()
        {
            QUARORIODisplayAttribute displayAttribute = DisplayAttribute;
            if (displayAttribute != null)
            {
                return displayAttribute.FileFilter;
            }

            return string.Empty;
        }

        private void SetPropertyNameForEditControl()
        {
            // There is nothing to label until a concrete row supplies an EditControl.
            if (EditControl != null)
            {
                EditControl.RowName.Text = PropertyGridDataSourceManager.GetRowName(this);
            }
        }

        #endregion

        #region Protected Methods

        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow)
        {
            // Only group rows get custom painting here; every row, group or not, then runs the
            // standard base painting at the end.
            PropertyGridGroupRow row = this as PropertyGridGroupRow;

            if (row != null)
            {
                PropertyEditorGridView grid = (PropertyEditorGridView)this.DataGridView;

                using (Brush bkgndBrush = new SolidBrush(row.Color))
                {
                    // X origin for the group text: just past the first cell plus one pixel. For a
                    // row at x = 0 with a 120-pixel first cell, the category name is drawn at x =
                    // 129 and its dotted focus box starts at x = 127.
                    int propertyNameColWidth = Cells[0].Size.Width + 1;
                    // Drawing uses a copy of the row font, disposed at the end, so the row's own
                    // Font object is left untouched.
                    Font f = new Font(row.Font, row.Font.Style);

                    graphics.FillRectangle(bkgndBrush, rowBounds.Left, rowBounds.Top, rowBounds.Width, rowBounds.Height - 1);
                    // The title is the descriptor's category with surrounding whitespace removed,
                    // drawn 18 pixels above the row bottom.
                    string groupName = row.Descriptor.Category.Trim();

                    graphics.DrawString(groupName, f, Brushes.Black, propertyNameColWidth + 8, rowBounds.Bottom - 18);

                    SizeF groupNameSize = graphics.MeasureString(groupName, f);
                    if (this.Selected)
                    {
                        // Centres the dotted focus rectangle vertically; a 22-pixel row with
                        // 14-pixel text gives an offset of 4.
                        int offsetY = (int)(rowBounds.Height - groupNameSize.Height) / 2;
                        Pen dotPen = new Pen(Brushes.Black, 1);
                        dotPen.DashStyle = (DashStyle.Dot);
                        graphics.DrawRectangle(dotPen, rowBounds.Left + propertyNameColWidth + 6, rowBounds.Top + offsetY, groupNameSize.Width + 4, groupNameSize.Height);
                        dotPen.Dispose();
                    }

                    graphics.FillRectangle(bkgndBrush, rowBounds.Left, rowBounds.Bottom - 1, rowBounds.Width - 1, 1);

                    //Draw vertical line if is necessary.
                    if (grid.CellBorderStyle == DataGridViewCellBorderStyle.SingleVertical
                        || grid.CellBorderStyle == DataGridViewCellBorderStyle.Single)
                    {
                        // When the grid draws single or vertical cell borders, the right-most
                        // pixel column is covered with the background as well.
                        graphics.FillRectangle(bkgndBrush, rowBounds.Left + rowBounds.Width - 1, rowBounds.Top, 1, rowBounds.Height);
                    }

                    Size iconsSize = PropertyEditorConstants.CollapseExpandIconSize;

                    // A collapsed group shows the expand icon and an expanded one the collapse
                    // icon, 4 pixels in from the left and 6 above the bottom; a null icon is
                    // skipped.
                    if (row.Collapsed)
                    {
                        if (grid.ExpandIcon != null)
                        {
                            graphics.DrawImage(grid.ExpandIcon, rowBounds.Left + 4, rowBounds.Bottom - iconsSize.Height - 6, iconsSize.Width, iconsSize.Height);
                        }
                    }
                    else
                    {
                        if (grid.CollapseIcon != null)
                        {
                            graphics.DrawImage(grid.CollapseIcon, rowBounds.Left + 4, rowBounds.Bottom - iconsSize.Height - 6, iconsSize.Width, iconsSize.Height);
                        }
                    }

                    f.Dispose();
                }
            }

            base.Paint(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow);
        }

        protected override void PaintCells(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow, DataGridViewPaintParts paintParts)
        {
            // The casts pick the extras: group rows only get the Reset button, complex rows an
            // expand/collapse icon, and other rows arrows, inactive-property text, Reset button,
            // default value and editor sign in that order, each drawn over the earlier ones,
            // before the checkboxes and day boxes.
            PropertyGridGroupRow thisGroupRow = this as PropertyGridGroupRow;
            PropertyGridBooleanRow thisBooleanRow = this as PropertyGridBooleanRow;
            PropertyGridSelectDaysRow thisSelectDaysRow = this as PropertyGridSelectDaysRow;

            if (thisGroupRow == null)
            {
                PropertyEditorGridView grid = (PropertyEditorGridView)this.DataGridView;
                int propertyNameColWidth = Cells[0].Size.Width + 1;

                if (this.PropCompTypeGroup != null)
                {
                    base.PaintCells(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow, paintParts);
                    Size iconsSize = PropertyEditorConstants.CollapseExpandIconSize;
                    // The collapsed state comes from PropCompTypeGroup.Collapsed; the icon sits
                    // after the name cell, shifted right by Padding.Left.
                    Image iconToDraw = IsComplexRowCollapsed(this) ? grid.ExpandIcon : grid.CollapseIcon;
                    if (iconToDraw != null)
                    {
                        graphics.DrawImage(iconToDraw, rowBounds.Left + 4 + Padding.Left + propertyNameColWidth, rowBounds.Bottom - iconsSize.Height - 6, iconsSize.Width, iconsSize.Height);
                    }
                }
                else
                {
                    base.PaintCells(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow, paintParts);
                    // Only default rows get arrow buttons, and DrawNumericUpDownArrowButtons
                    // further skips string-typed rows.
                    if (this is PropertyGridDefaultRow)
                    {
                        DrawNumericUpDownArrowButtons(graphics, rowBounds);
                    }
                    if (_showCheckBoxInactiveProperty)
                    {
                        // FIRST DRAWING TEXT IN BOX
                        DrawText(graphics, rowBounds);
                        // THEN DRAWING TEXT FOR INACTIVE
                        DrawInactiveText(graphics, rowBounds);
                        // WE WOULD LIKE TO HAVE CHECKBOX ON THE TOP
                        DrawCheckBoxInactiveProperty(graphics, rowBounds);
                    }
                    // The Reset button needs a default to reset to and an image to size it;
                    // DrawDefaultButton also requires ShowDefaultButton.
                    if (ContainsDefaultValue && (_defaultValue != null) && (_defaultButton != null))
                    {
                        DrawDefaultButton(graphics, rowBounds);
                    }
                    // When a value cannot be set, DrawDefaultValue repaints the row and shows the
                    // raw default string instead.
                    if (_valueCantBeSet)
                    {
                        DrawDefaultValue(graphics, rowBounds);
                    }
                    // The editor sign is hidden while the value cell (index 2) is being edited,
                    // and for boolean rows shown as a checkbox, which get the checkbox instead.
                    if (grid.ShowEditorSign && !this.Cells[2].IsInEditMode)
                    {
                        if (thisBooleanRow == null || thisBooleanRow.QuestionType != PropertyEditorConstants.BoolDisplayType.CheckBox)
                        {
                            DrawEditorSign(graphics, rowBounds);
                        }
                    }
                }
                // Draws a checkbox for rows tied to a bool property through the checkbox attribute
                // and for boolean rows in checkbox mode; this runs for complex rows too.
                if (_checkBoxAttribute != null || (thisBooleanRow != null && thisBooleanRow.QuestionType == PropertyEditorConstants.BoolDisplayType.CheckBox))
                {
                    DrawCheckBoxIcon(this, graphics, rowBounds);
                }
                if (thisSelectDaysRow != null)
                {
                    DrawSelectDays(this, graphics, rowBounds);
                }
            }
            else
            {
                if (ContainsDefaultValue && (_defaultValue != null) && (_defaultButton != null))
                {
                    DrawDefaultButton(graphics, rowBounds);
                }
            }
        }

        private void DrawSelectDays(PropertyGridRow row, System.Drawing.Graphics g, System.Drawing.Rectangle rowBounds)
        {
            // b anchors the first day checkbox 11 pixels into the value cell and 3 below the row
            // top; d is the whole value cell less one pixel on the right and bottom, cleared with
            // the cell background before drawing.
            Rectangle b = new System.Drawing.Rectangle(rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + IndentForCheckBoxInactiveProperty, rowBounds.Y + 3, Cells[2].Size.Width, Cells[2].Size.Height);
            Rectangle d = new System.Drawing.Rectangle(rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + 1, rowBounds.Y, Cells[2].Size.Width - 1, Cells[2].Size.Height - 1);

            // The row's Value is expected to be the semicolon-separated day string parsed below;
            // MouseOverDay picks the one box drawn in the hot state.
            DrawSelectDaysEditingControl(g, b, d, Value.ToString(), Cells[2].InheritedStyle.BackColor, ((PropertyGridSelectDaysRow)row).MouseOverDay);
        }

        private void DrawSelectDaysEditingControl(Graphics g, Rectangle bounds, Rectangle cellBounds, string value, Color bgrColor, Days mouseOverDay)
        {
            // Each day's checkbox and label take a 50-pixel slot; starting at x = 300 with a
            // 13-pixel glyph, Monday's box is at 300 and its label at 317, Tuesday's at 350 and
            // 367, up to Sunday's box at 600.
            int offset = 50;

            SelectedDaysInWeek scheduledDays = new SelectedDaysInWeek();
            if (!string.IsNullOrEmpty(value))
            {
                // Exactly seven Boolean tokens are expected, Monday first, such as
                // True;False;True;False;True;False;False; any other count leaves scheduledDays as
                // newly constructed, and each token must parse with bool.Parse.
                string[] splittedValues = value.Split(new char[] { ';' });
                if (splittedValues.Length == 7)
                {
                    scheduledDays.Monday = bool.Parse(splittedValues[0]);
                    scheduledDays.Tuesday = bool.Parse(splittedValues[1]);
                    scheduledDays.Wednesday = bool.Parse(splittedValues[2]);
                    scheduledDays.Thursday = bool.Parse(splittedValues[3]);
                    scheduledDays.Friday = bool.Parse(splittedValues[4]);
                    scheduledDays.Saturday = bool.Parse(splittedValues[5]);
                    scheduledDays.Sunday = bool.Parse(splittedValues[6]);
                }
            }

            Font daysFont = new Font("Verdana", 8, FontStyle.Regular);

            Rectangle dayRectangle = new Rectangle();
            // The label area starts just past the checkbox glyph and is 35 pixels wide, inside the
            // 50-pixel slot.
            dayRectangle.X = bounds.X + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
            dayRectangle.Y = bounds.Y;
            dayRectangle.Width = 35;
            dayRectangle.Height = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Height;

            PointF dayTextStart = new PointF();
            dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
            dayTextStart.Y = bounds.Y;

            using (Brush cellBrush = new SolidBrush(bgrColor))
            {
                g.FillRectangle(cellBrush, cellBounds);
            }

            CheckBoxState mondayState = scheduledDays.Monday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxState tuesdayState = scheduledDays.Tuesday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxState wednesdayState = scheduledDays.Wednesday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxState thursdayState = scheduledDays.Thursday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxState fridayState = scheduledDays.Friday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxState saturdayState = scheduledDays.Saturday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxState sundayState = scheduledDays.Sunday ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;

            // Only the hovered day switches to the hot variant of its checked or unchecked state.
            if (mouseOverDay == Days.Monday)
            {
                mondayState = scheduledDays.Monday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            if (mouseOverDay == Days.Tuesday)
            {
                tuesdayState = scheduledDays.Tuesday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            if (mouseOverDay == Days.Wednesday)
            {
                wednesdayState = scheduledDays.Wednesday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            if (mouseOverDay == Days.Thursday)
            {
                thursdayState = scheduledDays.Thursday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            if (mouseOverDay == Days.Friday)
            {
                fridayState = scheduledDays.Friday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            if (mouseOverDay == Days.Saturday)
            {
                saturdayState = scheduledDays.Saturday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            if (mouseOverDay == Days.Sunday)
            {
                sundayState = scheduledDays.Sunday ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }

            using (Brush daysBrush = new SolidBrush(Color.Black))
            {
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, mondayState);
                g.DrawString(Resources.Monday, daysFont, daysBrush, dayTextStart);

                // The anchor, the label start and the label rectangle move together so that each
                // day keeps the same internal layout.
                bounds.Offset(offset, 0);
                dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
                dayRectangle.Offset(offset, 0);
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, tuesdayState);
                g.DrawString(Resources.Tuesday, daysFont, daysBrush, dayTextStart);

                bounds.Offset(offset, 0);
                dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
                dayRectangle.Offset(offset, 0);
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, wednesdayState);
                g.DrawString(Resources.Wednesday, daysFont, daysBrush, dayTextStart);

                bounds.Offset(offset, 0);
                dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
                dayRectangle.Offset(offset, 0);
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, thursdayState);
                g.DrawString(Resources.Thursday, daysFont, daysBrush, dayTextStart);

                bounds.Offset(offset, 0);
                dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
                dayRectangle.Offset(offset, 0);
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, fridayState);
                g.DrawString(Resources.Friday, daysFont, daysBrush, dayTextStart);

                bounds.Offset(offset, 0);
                dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
                dayRectangle.Offset(offset, 0);
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, saturdayState);
                g.DrawString(Resources.Saturday, daysFont, daysBrush, dayTextStart);

                bounds.Offset(offset, 0);
                dayTextStart.X = bounds.X + 4 + CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal).Width;
                dayRectangle.Offset(offset, 0);
                CheckBoxRenderer.DrawCheckBox(g, bounds.Location, dayRectangle, string.Empty, daysFont, false, sundayState);
                g.DrawString(Resources.Sunday, daysFont, daysBrush, dayTextStart);
            }
        }

        /// <summary>
        /// Draws the default button.
        /// </summary>
        /// <param name="g">Graphics instance.</param>
        /// <param name="rowBounds">Rectangle object.</param>
        private void DrawDefaultButton(Graphics g, Rectangle rowBounds)
        {
            if (_showDefaultButtons)
            {
                // Example: with cells 120, 20 and 200 wide and a 40 × 18 image, the button is
                // drawn at x = row left + 340 - 41 = left + 299 and y = row bottom - 20.
                Rectangle rect = new Rectangle(rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + Cells[2].Size.Width - (_defaultButton.Width + 1),
                                    rowBounds.Bottom - _defaultButton.Height - 2, _defaultButton.Width, _defaultButton.Height);

                Font font = new Font("Verdana", 8, FontStyle.Regular);
                // The button is drawn disabled while the inactive-property checkbox is shown and
                // unchecked, hot under the mouse, and normal otherwise; its caption is the fixed
                // text Reset.
                if (_showCheckBoxInactiveProperty && !CheckBoxInactivePropertyChecked)
                {
                    ButtonRenderer.DrawButton(g, rect, "Reset", font, false, System.Windows.Forms.VisualStyles.PushButtonState.Disabled);
                }
                else if (IsMouseOverResetButton)
                {
                    ButtonRenderer.DrawButton(g, rect, "Reset", font, false, System.Windows.Forms.VisualStyles.PushButtonState.Hot);
                }
                else
                {
                    ButtonRenderer.DrawButton(g, rect, "Reset", font, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                }
                font.Dispose();
            }
        }

        private void DrawCheckBoxInactiveProperty(Graphics g, Rectangle rowBounds)
        {
            // The checkbox sits 11 pixels into the value cell and 5 pixels above the row bottom,
            // inside the cell-relative hit area from x = 6 that IsCheckBoxInactivePropertyHit
            // tests.
            Rectangle rect = new Rectangle(rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + IndentForCheckBoxInactiveProperty,
                rowBounds.Bottom - PropertyEditorConstants.CheckBoxSize.Height - 5,
                PropertyEditorConstants.CheckBoxSize.Width,
                PropertyEditorConstants.CheckBoxSize.Height);

            // Read-only rows show a disabled box that still reflects the checked state; otherwise
            // the hover flag picks the hot or normal variant.
            if (IsReadOnly)
            {
                if (_checkBoxInactivePropertyChecked)
                {
                    CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.CheckedDisabled);
                }
                else
                {
                    CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.UncheckedDisabled);
                }
            }
            else
            {
                if (IsMouseOverCheckBoxInactiveProperty)
                {
                    if (_checkBoxInactivePropertyChecked)
                    {
                        CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.CheckedHot);
                    }
                    else
                    {
                        CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.UncheckedHot);
                    }
                }
                else
                {
                    if (_checkBoxInactivePropertyChecked)
                    {
                        CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.CheckedNormal);
                    }
                    else
                    {
                        CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.UncheckedNormal);
                    }
                }
            }
        }

        // Show DefaultValue
        private void DrawDefaultValue(Graphics g, Rectangle rowBounds)
        {
            if (_showDefaultButtons)
            {
                // This runs only when default buttons are shown: the whole row is filled with the
                // row Color, then the raw default string is printed in bold 9 pixels past the
                // first two cells.
                Font font = new Font("Verdana", 8, FontStyle.Bold);

                using (Brush bkgndBrush = new SolidBrush(Color))
                {
                    int propertyNameColWidth = Cells[0].Size.Width + Cells[1].Size.Width + 1;

                    g.FillRectangle(bkgndBrush, rowBounds.Left, rowBounds.Top, rowBounds.Width, rowBounds.Height - 1);

                    g.DrawString(_outsideDefaultValue, font, Brushes.Black, propertyNameColWidth + 8, rowBounds.Bottom - 18);
                }

                font.Dispose();
            }
        }

        private void DrawInactiveText(Graphics g, Rectangle rowBounds)
        {
            // Drawn only for an unchecked inactive-property checkbox with non-empty text; the
            // value area is blanked white first so the cell's own text does not show through.
            if (_showCheckBoxInactiveProperty && !_checkBoxInactivePropertyChecked && !string.IsNullOrEmpty(_inactivePropertyText))
            {
                Font font = new Font("Verdana", 8, FontStyle.Regular);

                using (Brush _inactiveBackgroundBrush = new SolidBrush(System.Drawing.Color.White))
                {
                    // The white area spans the value cell less the Reset image width, the arrow
                    // image width and 10 pixels; a 340-pixel row with cells of 120 and 20, a
                    // 40-pixel button and 16-pixel arrows gives a width of 134.
                    Rectangle rect = new Rectangle(rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + 1, rowBounds.Top,
                                                    rowBounds.Width - Cells[0].Size.Width - Cells[1].Size.Width - _defaultButton.Width - s_numericUpDownArrowsBitmap.Width - 10,
                                                    rowBounds.Height - 1);
                    g.FillRectangle(_inactiveBackgroundBrush, rect);
                }
                using (Brush bkgndBrush = new SolidBrush(Color))
                {
                    int propertyNameColWidth = Cells[0].Size.Width + Cells[1].Size.Width + CheckBoxInactivePropertyAreaWidth;
                    // Gray text starts after the checkbox area: the widths of cells 0 and 1, plus
                    // 25, plus 2.
                    g.DrawString(_inactivePropertyText, font, Brushes.Gray, propertyNameColWidth + 2, rowBounds.Bottom - 18);
                }
                font.Dispose();
            }
        }

        private void DrawText(Graphics g, Rectangle rowBounds)
        {
            // The checked counterpart of DrawInactiveText: with the checkbox shown and checked,
            // the value area is blanked and the value text is redrawn starting after the checkbox
            // area.
            if (_showCheckBoxInactiveProperty && _checkBoxInactivePropertyChecked)
            {
                Font font;

                string s_value = string.Empty;
                string s_defaultValue = string.Empty;
                bool IsDefaultColor = false;
                if (_defaultValue != null)
                {
                    s_defaultValue = _defaultValue.ToString();
                }
                if (Value != null)
                {
                    s_value = Value.ToString();
                }
                // A value whose text equals the default's switches to bold 7-point, so default 5
                // with value 5 matches; an empty default or an empty value never counts as the
                // default.
                if ((s_defaultValue != string.Empty) && (s_value != string.Empty))
                {
                    IsDefaultColor = String.Equals(s_defaultValue, s_value);
                }

                if (_showDefaultButtons & IsDefaultColor)
                {
                    font = new Font("Verdana", 7, FontStyle.Bold);
                }
                else
                {
                    font = new Font("Verdana", 8, FontStyle.Regular);
                }
                using (Brush _inactiveBackgroundBrush = new SolidBrush(System.Drawing.Color.White))
                {
                    Rectangle rect = new Rectangle(rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + 1, rowBounds.Top,
                                                    rowBounds.Width - Cells[0].Size.Width - Cells[1].Size.Width - _defaultButton.Width - s_numericUpDownArrowsBitmap.Width - 10,
                                                    rowBounds.Height - 1);
                    g.FillRectangle(_inactiveBackgroundBrush, rect);
                }
                using (Brush bkgndBrush = new SolidBrush(Color))
                {
                    int propertyNameColWidth = Cells[0].Size.Width + Cells[1].Size.Width + CheckBoxInactivePropertyAreaWidth;
                    // Read-only rows draw the value in gray, others in black.
                    if (IsReadOnly)
                    {
                        g.DrawString(s_value, font, Brushes.Gray, propertyNameColWidth + 2, rowBounds.Bottom - 18);
                    }
                    else
                    {
                        g.DrawString(s_value, font, Brushes.Black, propertyNameColWidth + 2, rowBounds.Bottom - 18);
                    }
                }
                font.Dispose();
            }
        }

        /// <summary>
        /// Draws the numeric up down arrow buttons.
        /// </summary>
        /// <param name="g">Graphics instance.</param>
        /// <param name="rowBounds">Rectangle object.</param>
        private void DrawNumericUpDownArrowButtons(Graphics g, Rectangle rowBounds)
        {
            // String rows get no arrows, and a missing bitmap counts as zero width for placement.
            if (ValueType != typeof(string))
            {
                // Get arrow buttons bitmap's width
                int arrowButtonWidth = 0;
                int arrowButtonWidthDisabled = 0;

                if (s_numericUpDownArrowsBitmap != null)
                {
                    arrowButtonWidth = s_numericUpDownArrowsBitmap.Width;
                }

                if (s_numericUpDownArrowsBitmapDisabled != null)
                {
                    arrowButtonWidthDisabled = s_numericUpDownArrowsBitmapDisabled.Width;
                }

                int defaultButtonWidth = 0;
                // Arrows move left by the Reset width plus one when that button is shown; a value
                // cell ending at x = 340, a 40-pixel button and a 16-pixel image put them at x =
                // 340 - 41 - 18 = 281, 2 pixels above the row bottom.
                if (_showDefaultButtons && ContainsDefaultValue && (_defaultValue != null))
                {
                    defaultButtonWidth = _defaultButton.Width + 1;
                }
                float y = 2;

                // Disabled arrows are drawn while the inactive-property checkbox is shown and
                // unchecked, the same condition under which IsNumericUpDownButtonClicked returns
                // None.
                if (_showCheckBoxInactiveProperty && !CheckBoxInactivePropertyChecked)
                {
                    g.DrawImage(s_numericUpDownArrowsBitmapDisabled,
                        rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + Cells[2].Size.Width - defaultButtonWidth - (arrowButtonWidthDisabled + 2),
                        rowBounds.Bottom - s_numericUpDownArrowsBitmapDisabled.Height - y, s_numericUpDownArrowsBitmapDisabled.Width, s_numericUpDownArrowsBitmapDisabled.Height);
                }
                else
                {
                    g.DrawImage(s_numericUpDownArrowsBitmap,
                        rowBounds.Left + Cells[0].Size.Width + Cells[1].Size.Width + Cells[2].Size.Width - defaultButtonWidth - (arrowButtonWidth + 2),
                        rowBounds.Bottom - s_numericUpDownArrowsBitmap.Height - y, s_numericUpDownArrowsBitmap.Width, s_numericUpDownArrowsBitmap.Height);
                }
            }
        }

        /// <summary>
        /// Draws the editor sign.
        /// </summary>
        /// <param name="g">Graphics instance.</param>
        /// <param name="rowBounds">Rectangle object.</param>
        private void DrawEditorSign(Graphics g, Rectangle rowBounds)
        {
            Size editorSignSize = PropertyEditorConstants.EditorSignSize;
            // The sign sits 3 pixels from the row's right edge, further left by the Reset width
            // when that button is shown, and 2 pixels above the bottom.
            int signX = rowBounds.Right - editorSignSize.Width - 3;
            if (_showDefaultButtons && ContainsDefaultValue && (_defaultValue != null))
            {
                signX = rowBounds.Right - editorSignSize.Width - _defaultButton.Width - 3;
            }

            Point signBounds = new Point(signX, rowBounds.Bottom - editorSignSize.Height - 2);
            Rectangle rect = new Rectangle(signBounds, editorSignSize);

            if (_defaultEditorSign)
            {
                // ComboBoxRenderer works only with visual styles; when it is unsupported or throws
                // InvalidOperationException, a classic raised button with a drop arrow is drawn by
                // hand below.
                bool isComboBoxRendererSupported = false;
                try
                {
                    isComboBoxRendererSupported = ComboBoxRenderer.IsSupported;
                    if (isComboBoxRendererSupported)
                    {
                        ComboBoxState state = ComboBoxState.Normal;
                        // State precedence: disabled for an unchecked inactive-property checkbox,
                        // then hot under the mouse, then normal.
                        if (_showCheckBoxInactiveProperty && !_checkBoxInactivePropertyChecked)
                        {
                            state = ComboBoxState.Disabled;
                        }
                        else
                        {
                            if (this.IsMouseOverEditorSign)
                            {
                                state = ComboBoxState.Hot;
                            }
                            else
                            {
                                state = ComboBoxState.Normal;
                            }
                        }

                        ComboBoxRenderer.DrawDropDownButton(g, rect, state);
                    }
                }
                catch (InvalidOperationException)
                {
                    isComboBoxRendererSupported = false;
                }

                if (!isComboBoxRendererSupported)
                {
                    // Paint reduced size control just one pixel lower than original one
                    editorSignSize = new Size(editorSignSize.Width - 2, editorSignSize.Height - 3);
                    signBounds = new Point(signBounds.X, signBounds.Y + 1); // Move down by 1 px
                    rect = new Rectangle(signBounds, editorSignSize);

                    using (Brush bkgndBrush = new SolidBrush(System.Drawing.Color.FromKnownColor(KnownColor.Control)))
                    {
                        g.FillRectangle(bkgndBrush, rect);
                    }

                    using (Pen borderPen = new Pen(System.Drawing.Color.FromKnownColor(KnownColor.ButtonHighlight)))
                    {
                        g.DrawRectangle(borderPen, new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2));
                    }

                    using (Pen shadowPen = new Pen(System.Drawing.Color.FromKnownColor(KnownColor.ButtonShadow)))
                    {
                        g.DrawLine(shadowPen, rect.X + 1, rect.Y + rect.Height - 1, rect.X + rect.Width - 1, rect.Y + rect.Height - 1);
                        g.DrawLine(shadowPen, rect.X + rect.Width - 1, rect.Y + 1, rect.X + rect.Width - 1, rect.Y + rect.Height - 1);
                    }

                    using (Pen darkShadowPen = new Pen(System.Drawing.Color.FromKnownColor(KnownColor.ControlDarkDark)))
                    {
                        g.DrawLine(darkShadowPen, rect.X, rect.Y + rect.Height, rect.X + rect.Width, rect.Y + rect.Height);
                        g.DrawLine(darkShadowPen, rect.X + rect.Width, rect.Y, rect.X + rect.Width, rect.Y + rect.Height);
                    }

                    // The arrow is a downward triangle 7 pixels wide and 4 tall, centred in the
                    // box; a 14 × 15 box puts its corners at (+3, +6), (+10, +6) and (+6, +10)
                    // from the box origin.
                    Point[] pArrow = {
                                        new Point(signBounds.X + (editorSignSize.Width - 7) / 2, signBounds.Y + (editorSignSize.Height - 3) / 2),
                                        new Point(signBounds.X + (editorSignSize.Width - 7) / 2 + 7, signBounds.Y + (editorSignSize.Height - 3) / 2),
                                        new Point(signBounds.X + (editorSignSize.Width - 7) / 2 + 3, signBounds.Y + (editorSignSize.Height - 3) / 2 + 4)
                                     };

                    using (Brush arrowBrush = new SolidBrush(System.Drawing.Color.FromKnownColor(KnownColor.WindowFrame)))
                    {
                        g.FillPolygon(arrowBrush, pArrow);
                    }
                }
            }
            else if (EditorSign != null)
            {
                // Without the default sign, a custom EditorSign image is drawn into the same
                // rectangle; with neither, nothing is drawn.
                g.DrawImage(_editorSign, rect);
            }
        }

        private void DrawCheckBoxIcon(PropertyGridRow row, Graphics g, Rectangle rowBounds)
        {
            PropertyGridBooleanRow boolRow = row as PropertyGridBooleanRow;
            if (row._checkBoxAttribute != null)
            {
                // An attribute-bound checkbox is always placed on the left and shows checked only
                // for a True status; a bound property that is missing or not a bool shows
                // unchecked.
                PropertyEditorConstants.ReferencedBoolPropertyStatus referencedBoolPropertyStatus = GetReferencedBoolPropertyStatus(row._checkBoxAttribute.BoundPropertyName);
                DrawCheckBoxIcon(g, rowBounds, true, IsReadOnly, referencedBoolPropertyStatus == PropertyEditorConstants.ReferencedBoolPropertyStatus.True);
            }
            else if (boolRow != null)
            {
                if (boolRow.CheckBoxOnLeft)
                {
                    // Boolean rows compare Value's text with true.ToString(), which is True, and
                    // place the box left or right according to CheckBoxOnLeft.
                    DrawCheckBoxIcon(g, rowBounds, true, IsReadOnly, (Value.ToString() == true.ToString()));
                }
                else
                {
                    DrawCheckBoxIcon(g, rowBounds, false, IsReadOnly, (Value.ToString() == true.ToString()));
                }
            }
        }

        private void DrawCheckBoxIcon(Graphics g, Rectangle rowBounds, bool checkBoxOnLeft, bool isDisabled, bool isChecked)
        {
            Size checkBoxSize = PropertyEditorConstants.CheckBoxSize;
            Rectangle rect;

            bool propertyIsMouseOver = IsMouseOverCheckBox;
            CheckBoxState state;

            // Disabled takes precedence over hover, and hover comes from the row-wide
            // IsMouseOverCheckBox flag.
            if (isDisabled)
            {
                state = isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
            }
            else
            {
                if (propertyIsMouseOver)
                {
                    state = isChecked ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
                }
                else
                {
                    state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                }
            }

            if (checkBoxOnLeft)
            {
                // Left placement is checkbox width + 8 + Padding.Left - 18 in from the row's left,
                // so a 13-pixel box with Padding.Left 18 gives x = left + 21; right placement is
                // 10 pixels into the value cell. The vertical offset uses the box width.
                rect = new Rectangle(rowBounds.Left + checkBoxSize.Width + 8 + Padding.Left - 18, rowBounds.Bottom - checkBoxSize.Width - 5, checkBoxSize.Width, checkBoxSize.Height);
            }
            else
            {
                rect = new Rectangle(rowBounds.Right - Cells[2].Size.Width + 10, rowBounds.Bottom - checkBoxSize.Width - 5, checkBoxSize.Width, checkBoxSize.Height);
            }
            CheckBoxRenderer.DrawCheckBox(g, rect.Location, rect, string.Empty, null, false, state);
        }

        #endregion

        #region Public Methods

        public PropertyEditorConstants.ReferencedBoolPropertyStatus GetReferencedBoolPropertyStatus(string propertyName)
        {
            // NoDefinedProperty for an empty name or no property of that name, NoBooleanProperty
            // when it exists but is not bool, else True or False from its current value; a
            // non-bool match does not stop the loop.
            PropertyEditorConstants.ReferencedBoolPropertyStatus result = PropertyEditorConstants.ReferencedBoolPropertyStatus.NoDefinedProperty;
            if (!string.IsNullOrEmpty(propertyName))
            {
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(PropertyObject))
                {
                    if (descriptor.Name == propertyName)
                    {
                        result = PropertyEditorConstants.ReferencedBoolPropertyStatus.NoBooleanProperty; // reset result to default

                        if (descriptor.PropertyType == typeof(bool))
                        {
                            result = ((bool)descriptor.GetValue(PropertyObject)) ? PropertyEditorConstants.ReferencedBoolPropertyStatus.True : PropertyEditorConstants.ReferencedBoolPropertyStatus.False;
                            break;
                        }
                    }
                }
            }

            return result;
        }
        public bool SetReferencedBoolPropertyValue(string propertyName, bool newValue)
        {
            bool result = false;
            // Writes only to a bool property with that exact name and reports whether one was
            // found; no other property of PropertyObject is touched.
            if (!string.IsNullOrEmpty(propertyName))
            {
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(PropertyObject))
                {
                    if (descriptor.Name == propertyName && descriptor.PropertyType == typeof(bool))
                    {
                        descriptor.SetValue(PropertyObject, newValue);
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Return true if GetPropertyValue() is equal to compVal given as paramater,
        /// else return false. Value is compared as object.
        /// </summary>
        public virtual bool ComparePropertyValue(object compVal)
        {
            // object.Equals compares boxed values by value, so a boxed 5 equals a boxed 5, but an
            // int 5 does not equal a double 5.0.
            return object.Equals(GetPropertyValue(), compVal);
        }

        /// <summary>
        /// Returns the property value from the property object using the descriptor.
        /// </summary>
        public object GetPropertyValue()
        {
            // Reads through the descriptor, so the result reflects PropertyObject's current state.
            return _descriptor.GetValue(_propertyObject);
        }

        private bool GetCheckBoxInactivePropertyCheckedValue()
        {
            QUARORIOProperty quarorioPropertyInstance = QuarorioPropertyInstance;
            return quarorioPropertyInstance != null && quarorioPropertyInstance.GetCheckBoxInactivePropertyCheckedValue();
        }
        public void SetCheckBoxInactivePropertyCheckedValue(bool value)
        {
            QUARORIOProperty quarorioPropertyInstance = QuarorioPropertyInstance;
            if (quarorioPropertyInstance != null)
            {
                quarorioPropertyInstance.SetCheckBoxInactivePropertyCheckedValue(value);
            }
        }

        /// <summary>
        /// Convert value given as second parameter to the value type and save it to first parameter.
        /// </summary>
        private void ConvertAndSetValueToDestinationObject(ref object destinationObject, string defaultValue)
        {
            // The target is cleared first, so an unsupported type or row kind, or a parse error
            // caught below, leaves null rather than an older value.
            destinationObject = null;
            Type theType = ValueType;

            // Default rows convert to decimal, double or int with the current culture's Parse;
            // list rows accept only string types, copied as is; every other row yields null.
            PropertyGridDefaultRow defaultTypeRow = (this as PropertyGridDefaultRow);
            PropertyGridListRow listRow = (this as PropertyGridListRow);

            try
            {
                if (defaultTypeRow != null)
                {
                    if (theType == typeof(decimal))
                    {
                        destinationObject = decimal.Parse(defaultValue);
                    }
                    else if (theType == typeof(double))
                    {
                        destinationObject = double.Parse(defaultValue);
                    }
                    else if (theType == typeof(int))
                    {
                        destinationObject = int.Parse(defaultValue);
                    }
                }
                else if (listRow != null)
                {
                    if (theType == typeof(string))
                    {
                        destinationObject = defaultValue;
                    }
                }
            }
            catch
            {
                // Parse failures end here and never reach the caller; for example, abc for an int
                // property gives null.
                destinationObject = null;
            }
        }

        /// <summary>
        /// Sets _value to the given paramater in properties specified by 
        /// its propertyObject and descriptor.
        /// </summary>
        public virtual void SetPropertyValue(object value)
        {
            try
            {
                object oldValue = null;
                try
                {
                    // The old value is read before writing so that the change event can report
                    // both values.
                    oldValue = _descriptor.GetValue(_propertyObject);
                    _descriptor.SetValue(_propertyObject, value);
                }
                catch (Exception)
                {
                    // If the typed write throws, the value is retried as text for descriptors that
                    // accept strings; a null value makes ToString throw and drops to the outer
                    // handler.
                    _descriptor.SetValue(_propertyObject, value.ToString());
                }

                // The edited object may sit inside a chain of parent objects. The last entry gets
                // the edited object written back into its own object. Each entry i from Count-2
                // down to 0 then gets the object of entry i+1 written into its own object, so the
                // new state moves outward along the chain.
                if (ParentDescriptorsPropertyObjects != null)
                {
                    ParentDescriptorsPropertyObjects[ParentDescriptorsPropertyObjects.Count - 1].Descriptor.SetValue(
                        ParentDescriptorsPropertyObjects[ParentDescriptorsPropertyObjects.Count - 1].PropertyObject, _propertyObject);
                    for (int i = ParentDescriptorsPropertyObjects.Count - 2; i >= 0; i--)
                    {
                        ParentDescriptorsPropertyObjects[i].Descriptor.SetValue(ParentDescriptorsPropertyObjects[i].PropertyObject,
                            ParentDescriptorsPropertyObjects[i + 1].PropertyObject);
                    }
                }

                FirePropertyValueChangedEvent(_descriptor.Name, value, oldValue);
            }
            catch (Exception ex)
            {
                // Any failure is logged with the row type and method name and then swallowed; no
                // event is raised and the caller is not told.
                System.Diagnostics.Trace.TraceError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}: {2}",
                    this.GetType().ToString(), "SetPropertyValue", ex.Message));
            }
        }

        private void FirePropertyValueChangedEvent(string propertyName, object newValue, object oldValue)
        {
            // Without subscribers no event arguments are built.
            if (OnPropertyValueChanged != null)
            {
                OnPropertyValueChanged(this, new PropertyValueChangedEventArgs(propertyName, newValue, oldValue));
            }
        }

        /// <summary>
        /// Sets DefaultValue to the value specified by the property or, failing that, by the settings
        /// </summary>
        protected virtual void SetDefaultValue()
        {
            // Cleared first, so a row without a default, or a failed lookup, ends with null and
            // therefore no Reset button.
            _defaultValue = null;
            try
            {
                if (ContainsDefaultValue)
                {
                    string defaultValue = string.Empty;

                    QUARORIOProperty quarorioPropertyInstance = QuarorioPropertyInstance;
                    // The property's own default string is preferred; when it is missing or empty,
                    // the setting named exactly like the descriptor is used instead.
                    if (quarorioPropertyInstance != null && quarorioPropertyInstance.HasDefaultValue)
                    {
                        defaultValue = quarorioPropertyInstance.GetDefaultValue();
                    }

                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        try
                        {
                            // The raw string is kept for DrawDefaultValue before conversion, even
                            // when conversion yields null.
                            _outsideDefaultValue = defaultValue;
                            ConvertAndSetValueToDestinationObject(ref _defaultValue, defaultValue);
                        }
                        catch
                        {
                            _defaultValue = ReadValueFromAssemblySettings(_descriptor.Name);
                        }

                    }
                    else
                    {
                        _defaultValue = ReadValueFromAssemblySettings(_descriptor.Name);
                    }
                }
            }
            catch (Exception)
            {
                _defaultValue = null;
            }
        }
        private object ReadValueFromAssemblySettings(string propertyName)
        {
            // Turns the ref-based lookup into a return value; null when the name is absent,
            // already cached as absent, or the lookup failed.
            object _res = null;
            GatherFallbackObjectVal(propertyName, ref _res);
            return _res;
        }

        protected void SetMinimumValue()
        {
            // Same pattern as SetDefaultValue but run whether or not a default exists: the
            // property's minimum string, else the setting named after the descriptor plus Minimum,
            // such as SpeedMinimum for Speed.
            _minValue = null;
            try
            {
                string minValue = string.Empty;

                QUARORIOProperty quarorioPropertyInstance = QuarorioPropertyInstance;
                if (quarorioPropertyInstance != null && quarorioPropertyInstance.HasMinimumValue)
                {
                    minValue = quarorioPropertyInstance.GetMinimumValue();
                }

                if (!string.IsNullOrEmpty(minValue))
                {
                    try
                    {
                        ConvertAndSetValueToDestinationObject(ref _minValue, minValue);
                    }
                    catch
                    {
                        string sMinValPropertyName = _descriptor.Name;
                        sMinValPropertyName += "Minimum";
                        _minValue = ReadValueFromAssemblySettings(sMinValPropertyName);
                    }
                }
                else
                {
                    string sMinValPropertyName = _descriptor.Name;
                    sMinValPropertyName += "Minimum";
                    _minValue = ReadValueFromAssemblySettings(sMinValPropertyName);
                }

            }
            catch
            {
                _minValue = null;
            }
        }

        protected void SetMaximumValue()
        {
            // Mirrors SetMinimumValue with the property's maximum string, else the setting named
            // after the descriptor plus Maximum, such as SpeedMaximum for Speed.
            _maxValue = null;
            try
            {

                string maxValue = string.Empty;

                QUARORIOProperty quarorioPropertyInstance = QuarorioPropertyInstance;
                if (quarorioPropertyInstance != null && quarorioPropertyInstance.HasMaximumValue)
                {
                    maxValue = quarorioPropertyInstance.GetMaximumValue();
                }

                if (!string.IsNullOrEmpty(maxValue))
                {
                    try
                    {
                        ConvertAndSetValueToDestinationObject(ref _maxValue, maxValue);
                    }
                    catch
                    {
                        string sMaxValuePropertyName = _descriptor.Name;
                        sMaxValuePropertyName += "Maximum";
                        _maxValue = ReadValueFromAssemblySettings(sMaxValuePropertyName);
                    }
                }
                else
                {
                    string sMaxValuePropertyName = _descriptor.Name;
                    sMaxValuePropertyName += "Maximum";
                    _maxValue = ReadValueFromAssemblySettings(sMaxValuePropertyName);
                }
            }
            catch
            {
                _maxValue = null;
            }
        }

        protected void SetIncrementStep()
        {
            // The property instance's step is used first, then the display attribute's when that
            // is null or empty; an exception leaves null.
            _incrementStep = null;
            try
            {
                QUARORIOProperty quarorioPropertyInstance = QuarorioPropertyInstance;
                if (quarorioPropertyInstance != null && quarorioPropertyInstance.HasIncrementStep)
                {
                    _incrementStep = quarorioPropertyInstance.GetIncrementStep();
                }

                if (string.IsNullOrEmpty(_incrementStep))
                {
                    _incrementStep = GetIncrementStep();
                }
            }
            catch
            {
                _incrementStep = null;
            }
        }

        protected void SetCheckBoxInactivePropertyChecked()
        {
            // ReadOnly here is the DataGridViewRow flag, so the grid blocks editing while the
            // inactive checkbox is unchecked; without the checkbox the flag is left alone.
            if (_showCheckBoxInactiveProperty)
            {
                ReadOnly = !CheckBoxInactivePropertyChecked;
            }
        }

        private void SetFileFilter()
        {
        }

        /// <summary>
        /// Returns  if default value is selected in row.
        /// 
        /// This method is used only for items that are not in list 
        /// and have the default values set.
        /// </summary>
        public bool IsDefaultValueSelected()
        {
            // Compares only when both runtime types match and are string, int or double; Value 5
            // (int) with default 5 (int) gives true, while 5 (int) against 5.0 (double), or any
            // decimal pair, gives false.
            if ((Value != null) && (DefaultValue != null))
            {
                Type laValueType = Value.GetType();
                Type defaultValueType = DefaultValue.GetType();

                if (laValueType == defaultValueType)
                {
                    if ((laValueType == typeof(string)) && ((string)Value == (string)DefaultValue))
                    {
                        return true;
                    }
                    if ((laValueType == typeof(int)) && ((int)Value == (int)DefaultValue))
                    {
                        return true;
                    }
                    if ((laValueType == typeof(double)) && ((double)Value == (double)DefaultValue))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if given value is the default value. Only string
        /// values are compared.
        /// </summary>
        public bool IsDefaultValueSelected(object value)
        {
            // A null on either side, or a runtime type that differs from the default's, gives
            // false.
            if ((value != null) && (DefaultValue != null))
            {
                Type valueType = value.GetType();
                Type defaultValueType = DefaultValue.GetType();

                if (valueType == defaultValueType)
                {
                    if ((valueType == typeof(string)) && ((string)value == (string)DefaultValue))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the min/max limit is violated, shows message
        /// and return violation state.
        /// Returns true if violation occurs, false otherwise.
        /// </summary>
        public bool IsMinMaxViolated<T>(T value)
        {
            bool isViolated = false;

            // The minimum is checked first, and a low value shows one warning and skips the
            // maximum check; with int limits 0 and 10, value 12 passes the minimum and then shows
            // the greater-than-maximum message.
            if (!isViolated && _minValue != null)
            {
                // (T)_minValue unboxes, so the stored limit must be exactly T; Comparer<T>.Default
                // then orders by T's IComparable implementation.
                isViolated = Comparer<T>.Default.Compare(value, (T)_minValue) < 0; // it checks value lower range limit
                if (isViolated)
                {
                    MessageBox.Show(string.Format(Resources.MessageValueLessThanMinimum, _minValue), Resources.MessageInvalidValueTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            if (!isViolated && _maxValue != null)
            {
                isViolated = Comparer<T>.Default.Compare(value, (T)_maxValue) > 0; // it checks upper range limit
                if (isViolated)
                {
                    MessageBox.Show(
                        string.Format(Resources.MessageValueGreaterThanMaximum, _maxValue),
                        Resources.MessageInvalidValueTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            return isViolated;
        }

        public bool IsMinMaxViolatedUntyped(object value)
        {
            // Dispatches on ValueType to the typed check, and value must box exactly that type;
            // other types, or no limits at all, return false without a message.
            if ((_minValue != null) || (_maxValue != null))
            {
                Type theType = this.ValueType;
                if (theType == typeof(decimal))
                {
                    return IsMinMaxViolated<decimal>((decimal)value);
                }
                else if (theType == typeof(double))
                {
                    return IsMinMaxViolated<double>((double)value);
                }
                else if (theType == typeof(int))
                {
                    return IsMinMaxViolated<int>((int)value);
                }
            }
            return false;
        }

        public static bool IsComplexRowCollapsed(PropertyGridRow row)
        {
            // True only for a non-null row whose PropCompTypeGroup reports Collapsed.
            if (row == null || !row.PropCompTypeGroup.Collapsed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Is CheckBoxIcon Hit.
        /// </summary>
        public virtual bool IsCheckBoxIconHit(DataGridViewCellMouseEventArgs e, bool examineCheckBoxAttribute, bool examineMouseButtons)
        {
            bool result = false;

            if (e != null)
            {
                // With examineCheckBoxAttribute false the test runs for every row; with it true,
                // only rows that carry a checkbox attribute qualify.
                bool testOnlyIfDefinedCheckBoxAttribute = (!examineCheckBoxAttribute || this._checkBoxAttribute != null);
                if (testOnlyIfDefinedCheckBoxAttribute && e.ColumnIndex == 1)
                {
                    Rectangle rowRect = ((PropertyEditorGridView)this.DataGridView).GetRowDisplayRectangle(this.Index, false);
                    Size checkBoxSize = PropertyEditorConstants.CheckBoxSize;
                    Rectangle checkBoxRect = Rectangle.Empty;
                    // examineMouseButtons restricts the test to a single left click; otherwise any
                    // mouse event is tested.
                    if (!examineMouseButtons || ((e.Clicks == 1) && (e.Button == MouseButtons.Left)))
                    {
                        // Coordinates are cell-relative (the event's Location): in column 1 the
                        // box starts at row left + 3 + Padding.Left - 18, in column 0 at row left
                        // + 3 + Padding.Left, and it ends 5 pixels above the row height.
                        checkBoxRect =
                            new Rectangle(rowRect.Left + 3 + this.Padding.Left - 18, rowRect.Height - checkBoxSize.Height - 5,
                                        checkBoxSize.Width, checkBoxSize.Height);
                        result = checkBoxRect.Contains(e.Location);
                    }
                }
                else if (testOnlyIfDefinedCheckBoxAttribute && e.ColumnIndex == 0)
                {
                    Rectangle rowRect = ((PropertyEditorGridView)this.DataGridView).GetRowDisplayRectangle(this.Index, false);
                    Size checkBoxSize = PropertyEditorConstants.CheckBoxSize;
                    Rectangle checkBoxRect = Rectangle.Empty;
                    if (!examineMouseButtons || ((e.Clicks == 1) && (e.Button == MouseButtons.Left)))
                    {
                        checkBoxRect =
                            new Rectangle(rowRect.Left + 3 + this.Padding.Left, rowRect.Height - checkBoxSize.Height - 5,
                                        checkBoxSize.Width, checkBoxSize.Height);
                        result = checkBoxRect.Contains(e.Location);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Determines wether the row icons are clicked on given location.
        /// </summary>
        /// <returns>true if one of the icons are hit, false otherwise.</returns>
        internal bool IsIconHit(DataGridViewCellMouseEventArgs e)
        {
            bool isHit = false;
            // Negative column indexes, such as the row header, are never hits.
            if (e.ColumnIndex >= 0)
            {
                System.Drawing.Rectangle rowRect = ((PropertyEditorGridView)this.DataGridView).GetRowDisplayRectangle(this.Index, false);
                Size iconsSize = PropertyEditorConstants.CollapseExpandIconSize;
                if (this is PropertyGridGroupRow || this.PropCompTypeGroup != null)
                {
                    if (e.Clicks == 1 && e.Button == MouseButtons.Left)
                    {
                        // Icon hit area: row left + 3 + Padding.Left across, ending 6 pixels above
                        // the row height in cell coordinates and icon-sized; only a single left
                        // click on a group or complex row counts.
                        Rectangle iconsMinRect = new Rectangle(rowRect.Left + 3 + this.Padding.Left, rowRect.Height - iconsSize.Height - 6,
                            iconsSize.Width, iconsSize.Height);
                        isHit = iconsMinRect.Contains(e.X, e.Y);
                    }
                }
            }
            return isHit;
        }

        public bool IsDefaultButtonClicked(int rowIndex, int collIndex, System.Drawing.Point location)
        {
            // The button counts only when it is shown, active (inactive checkbox absent or
            // checked), on the value column, and backed by both a default and an image.
            if (!ShowDefaultButton)
            {
                return false;
            }
            if (_showCheckBoxInactiveProperty && !_checkBoxInactivePropertyChecked)
            {
                return false;
            }
            if (collIndex != 2 || _defaultValue == null || _defaultButton == null)
            {
                return false;
            }

            Rectangle rect = ((PropertyEditorGridView)this.DataGridView).GetCellDisplayRectangle(collIndex, rowIndex, true);
            // A cell-relative rectangle flush with the cell's right edge; a 200 × 22 cell and a 40
            // × 18 image give x 160 and y 2.
            int buttonX = rect.Width - _defaultButton.Width;
            int buttonY = rect.Height - _defaultButton.Height - 2;
            int buttonW = _defaultButton.Width;
            int buttonH = _defaultButton.Height;

            Rectangle defaultValueButtonRect = new Rectangle(buttonX, buttonY, buttonW, buttonH);
            if (defaultValueButtonRect.Contains(location))
            {
                return true;
            }

            return false;
        }

        public bool IsCheckBoxInactivePropertyHit(int rowIndex, int columnIndex, System.Drawing.Point location)
        {
            if (!ShowCheckBoxInactiveProperty)
            {
                return false;
            }
            if (columnIndex != 2)
            {
                return false;
            }
            if (IsReadOnly)
            {
                return false;
            }

            Rectangle rect = ((PropertyEditorGridView)this.DataGridView).GetCellDisplayRectangle(columnIndex, rowIndex, true);
            // Hit area inside the value cell: from x = 6, checkbox width + 5 wide and the cell
            // height less 2 tall, which covers the box drawn 11 pixels in.
            int buttonX = 6;
            int buttonY = 1;
            int buttonW = PropertyEditorConstants.CheckBoxSize.Width + 5;
            int buttonH = rect.Height - 2;

            Rectangle checkBoxButtonRect = new Rectangle(buttonX, buttonY, buttonW, buttonH);
            if (checkBoxButtonRect.Contains(location))
            {
                return true;
            }

            return false;
        }

        public NumericArrowType IsNumericUpDownButtonClicked(DataGridViewCellMouseEventArgs e)
        {
            if (_showCheckBoxInactiveProperty && !_checkBoxInactivePropertyChecked)
            {
                return NumericArrowType.None;
            }
            // Only non-string default rows carry arrows.
            if ((this is PropertyGridDefaultRow) && (ValueType != typeof(string)))
            {
                if (e.ColumnIndex != 2)
                {
                    return NumericArrowType.None;
                }

                Rectangle rect = ((PropertyEditorGridView)this.DataGridView).GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

                int defaultButtonWidth = 0;
                if (ShowDefaultButton && (_defaultValue != null) && (_defaultButton != null))
                {
                    defaultButtonWidth = _defaultButton.Width;
                }

                // A cell-relative area at the bottom right, left of the Reset button; its upper
                // half returns UpArrow and its lower half DownArros. With a 22-pixel cell and a
                // 20-pixel image, y 2 to 11 is up and 12 to 21 is down.
                int upDownButtonX = rect.Width - defaultButtonWidth - s_numericUpDownArrowsBitmap.Width;
                int upDownButtonY = rect.Height - s_numericUpDownArrowsBitmap.Height;
                int upDownButtonW = s_numericUpDownArrowsBitmap.Width;
                int upDownButtonH = s_numericUpDownArrowsBitmap.Height;

                Rectangle upDownButtonRect = new Rectangle(upDownButtonX, upDownButtonY, upDownButtonW, upDownButtonH);
                if (upDownButtonRect.Contains(e.Location))
                {
                    upDownButtonH = s_numericUpDownArrowsBitmap.Height / 2;
                    upDownButtonRect = new Rectangle(upDownButtonX, upDownButtonY, upDownButtonW, upDownButtonH);
                    if (upDownButtonRect.Contains(e.Location))
                    {
                        return NumericArrowType.UpArrow;
                    }

                    return NumericArrowType.DownArros;
                }
            }

            return NumericArrowType.None;
        }

        /// <summary>
        /// Determines wether editor sign is hit by mouse.
        /// </summary>
        internal bool IsEditorSignClicked(DataGridViewCellMouseEventArgs e)
        {
            // Convenience overload that requires a single left click.
            return IsEditorSignClicked(e, true);
        }

        /// <summary>
        /// Determines wether editor sign is hit by mouse.
        /// </summary>
        /// <returns>true if editor sign is hit, false otherwise.</returns>
        internal bool IsEditorSignClicked(DataGridViewCellMouseEventArgs e, bool checkMouseButtons)
        {
            bool isHit = false;
            // A click is possible only when some sign exists (an image or the default drop-down)
            // and, when mouse buttons are checked, it is a single left click.
            bool isPossibleClick = ((_editorSign != null || _defaultEditorSign) && (!checkMouseButtons || (e.Button == MouseButtons.Left && e.Clicks == 1)));
            Rectangle rect = ((PropertyEditorGridView)this.DataGridView).GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
            Size editorSignSize = PropertyEditorConstants.EditorSignSize;
            // The area sits 2 pixels from the cell's right and bottom edges, moved left past the
            // Reset button plus 3 pixels when that button is shown.
            int editorSignX = rect.Width - editorSignSize.Width - 2;
            int editorSignY = rect.Height - editorSignSize.Height - 2;
            int editorSignW = editorSignSize.Width;
            int editorSignH = editorSignSize.Height;
            if (_showDefaultButtons && ContainsDefaultValue && _defaultValue != null && _defaultButton != null)
            {
                editorSignX = rect.Width - editorSignSize.Width - _defaultButton.Width - 3;
            }

            Rectangle editorSignRect = new Rectangle(editorSignX, editorSignY, editorSignW, editorSignH);
            bool isEditorSignHit = editorSignRect.Contains(e.Location);
            if (isPossibleClick && isEditorSignHit)
            {
                isHit = true;
            }

            return isHit;
        }
        #endregion
    }
}
