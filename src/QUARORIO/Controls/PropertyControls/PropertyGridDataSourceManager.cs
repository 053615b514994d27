/*
 * Builds the grouped row model for a property grid from the objects a PropertyEditor supplies. The
 * constructor copies the editor's display settings into fields and sets up the grid's three
 * columns. It then walks every visible property of each object, plus the default-value objects
 * when any property declares one. Each property is placed in a group keyed by its category, and
 * GetRowType and GetRow choose and build a row class for it. Properties whose type has more than
 * one visible property get nested child rows through SetComplexPropertyRows. Attribute lookups go
 * through IExtendedPropertyInfo, which reads either a cached basic property info or the
 * descriptor's attribute list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls.PropertyControls.Grid;
using QUARORIO.Tools;


namespace QUARORIO.Controls.PropertyControls
{
    internal class PropertyGridDataSourceManager
    {
        #region Private fields

        /// <summary>
        /// Shared filter for every TypeDescriptor.GetProperties call here. A property with no
        /// DesignerSerializationVisibility attribute matches, because Visible is that attribute's
        /// default, while properties marked Hidden or Content are left out.
        /// </summary>
        private static readonly Attribute[] s_standardQueryattributes = new Attribute[] { new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible) };
        /// <summary>
        /// Groups in display order once the constructor has sorted them; only categories accepted
        /// at creation time are added here.
        /// </summary>
        private List<PropertyAttributeGroup> _attributeGroup;
        private bool _fileFolderEditable;
        private bool _validateFileFolderPath;
        private bool _editableLists;
        /// <summary>
        /// The settings from here down are copied once in the constructor, so later changes on the
        /// PropertyEditor do not reach rows built by this instance.
        /// </summary>
        private PropertyEditorConstants.BoolDisplayType _questionType;
        private bool _chekBoxOnLeft;
        private bool _doubleRowColor;
        private Image _comboBoxIcon;
        private Image _browseIcon;
        private Image _resetButton;
        /// <summary>
        /// Heights of zero or less are ignored by SetRowHeight, so rows keep their own default
        /// height.
        /// </summary>
        private int _groupRowHeight;
        private int _rowHeight;
        private bool _readonlyRows;
        private bool _filterNumberTypes;
        /// <summary>
        /// Category name to group lookup used while building and by TryGetGroup. It holds the same
        /// group instances as _attributeGroup.
        /// </summary>
        Dictionary<string, PropertyAttributeGroup> _hashAttributeGroup = new Dictionary<string, PropertyAttributeGroup>();
        private string _browseFileFilter;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Exposes the sorted group list; it stays empty until the constructor has finished.
        /// </summary>
        public IEnumerable<PropertyAttributeGroup> AttributeGroup { get { return _attributeGroup; } }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Does all of the building in one pass. It sets the columns, collects the objects, creates
        /// groups and rows in descriptor order, sorts rows inside each group, sorts the groups, and
        /// finally decides which default buttons and bold fonts to show.
        /// </summary>
        public PropertyGridDataSourceManager(PropertyEditorGridView gridView, PropertyEditor propertyEditor)
        {
            _resetButton = propertyEditor.ResetButton;
            _browseIcon = propertyEditor.BrowseIcon;
            _comboBoxIcon = propertyEditor.ComboBoxIcon;
            _doubleRowColor = propertyEditor.DoubleRowColor;
            _questionType = propertyEditor.QuestionType;
            _chekBoxOnLeft = propertyEditor.CheckBoxOnLeft;
            _editableLists = propertyEditor.EditableLists;
            _fileFolderEditable = propertyEditor.FileFolderEditable;
            _validateFileFolderPath = propertyEditor.ValidateFileFolderPath;
            _groupRowHeight = propertyEditor.GroupRowHeight;
            _rowHeight = propertyEditor.RowHeight;
            _readonlyRows = propertyEditor.PropertyRowsReadOnly;
            _browseFileFilter = propertyEditor.BrowseFileFilter;
            _filterNumberTypes = propertyEditor.FilterNumberTypes;

            // The objects being edited; their descriptors drive every row built below.
            object[] propertyObjects = propertyEditor.PropertyObjectArray;

            // Both flags start true and are cleared as soon as any object exposes a property named
            // PropertyDefaultValue or PropertyDefaultGroupValue; they then gate the default
            // buttons set in the final loop.
            bool isDefaultValueShownForProperty = true;
            bool isDefaultValueShownForGroup = true;

            SetColumns(gridView);

            _attributeGroup = new List<PropertyAttributeGroup>();

            List<object> allPropertiesToBeProcessed = new List<object>();

            // Refreshes the editor's default-value state before the default-value objects are read
            // further down.
            propertyEditor.RefreshPropertyDefaultValueState();

            allPropertiesToBeProcessed.AddRange(propertyObjects);
            // Default-value objects are appended after the real ones only when at least one real
            // property has a QUARORIODisplay attribute with ContainsDefaultValue set, so their
            // rows follow the real rows in each group.
            if (IsDefaultValueExists(propertyObjects))
            {
                allPropertiesToBeProcessed.AddRange(propertyEditor.PropertyObjectDefaultValueArray);
            }

            // Collects every group created in the loop, including ones kept out of
            // _attributeGroup, so their rows are still sorted below.
            List<PropertyAttributeGroup> attributeGroupsWithQuarorioEnumGroup = new List<PropertyAttributeGroup>();

            foreach (object propertyObject in allPropertiesToBeProcessed)
            {
                foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(propertyObject, s_standardQueryattributes))
                {
                    // These two names become no rows at all; finding either one turns off default
                    // buttons for the whole grid.
                    if (propertyDescriptor.Name != "PropertyDefaultValue" && propertyDescriptor.Name != "PropertyDefaultGroupValue")
                    {
                        IExtendedPropertyInfo extendedPI = CreateExtendedPropertyInfo(propertyDescriptor);

                        PropertyAttributeGroup group;
                        // The first property seen in a category creates its group, so that
                        // property alone sets the group's priority and the descriptor stored on
                        // the group row.
                        if (!_hashAttributeGroup.TryGetValue(propertyDescriptor.Category, out group))
                        {
                            group = new PropertyAttributeGroup();
                            group.Text = propertyDescriptor.Category;
                            QUARORIOEnumGroupAttribute quarorioEnumGroup = extendedPI.QUARORIOEnumGroup;
                            if (quarorioEnumGroup != null)
                            {
                                group.Priority = quarorioEnumGroup.Priority;
                            }


                            PropertyGridGroupRow groupRow = new PropertyGridGroupRow();
                            SetRowHeight(groupRow, _groupRowHeight);
                            groupRow.Color = propertyEditor.CategoryBackColor;
                            groupRow.Font = propertyEditor.Font;
                            groupRow.Descriptor = propertyDescriptor;

                            object catName = propertyDescriptor.Category;
                            // The first cell is left empty; the category name goes in the name
                            // column.
                            groupRow.CreateCells(gridView, string.Empty, catName);

                            group.GroupRow = groupRow;

                            // The "Property Default Values" category is shown and registered for
                            // lookup only when the editor's ShowPropertyEditorGroup is set.
                            if ((propertyDescriptor.Category != "Property Default Values") || (propertyEditor.ShowPropertyEditorGroup))
                            {
                                _attributeGroup.Add(group);
                                _hashAttributeGroup.Add(propertyDescriptor.Category, group);
                            }

                            attributeGroupsWithQuarorioEnumGroup.Add(group);
                        }

                        // The row class depends only on attributes and the property type; GetRow
                        // then builds it with the copied settings.
                        Type rowType = GetRowType(extendedPI);
                        PropertyGridRow row = GetRow(rowType, propertyObject, extendedPI, propertyDescriptor.IsReadOnly);
                        SetRowHeight(row, _rowHeight);

                        // The manager's read-only setting replaces any earlier value on the row.
                        // Because SetComplexPropertyRows skips read-only rows, no child rows are
                        // built when it is set.
                        row.IsReadOnly = _readonlyRows;
                        row.Descriptor = propertyDescriptor;
                        row.PropertyObject = propertyObject;

                        row.DefaultButton = null;
                        // A row that holds a default value also marks its group row, so the group
                        // can show a reset button.
                        if (row.ContainsDefaultValue)
                        {
                            PropertyGridGroupRow groupRow = group.GroupRow;
                            groupRow.ContainsDefaultValue = true;
                            groupRow.DefaultButton = _resetButton;

                            row.DefaultButton = _resetButton;
                        }

                        row.DefaultButton = _resetButton;

                        // The display value is computed for every row but only used for simple
                        // rows; complex rows show the raw property value instead.
                        object rowValue = GetRowValue(row);
                        object rowName = GetRowName(row);

                        // Complex rows act as expandable headers: they get no edit control and use
                        // the category colour, or gray text when read-only.
                        if (IsComplexRow(extendedPI))
                        {
                            row.EditControl = null;

                            if (row.IsReadOnly)
                            {
                                row.Color = SystemColors.GrayText;
                            }
                            else
                            {
                                row.Color = propertyEditor.CategoryBackColor;
                            }

                            row.Font = propertyEditor.PropertyNameFont;

                            object value = propertyDescriptor.GetValue(propertyObject);
                            row.CreateCells(gridView, string.Empty, rowName, value);

                            // Child rows come from the declared property type, not from the
                            // runtime type of the value.
                            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(propertyDescriptor.PropertyType, s_standardQueryattributes);
                            SetComplexPropertyRows(row, properties, value, gridView);
                        }
                        else
                        {
                            CreateCellsForRow(row, gridView, rowName, rowValue);
                        }
                        group.Rows.Add(row);
                    }
                    else
                    {
                        isDefaultValueShownForProperty = false;
                        isDefaultValueShownForGroup = false;
                    }
                }
            }

            // Rows are ordered by the priority comparer inside each group, independent of how the
            // groups themselves are ordered.
            PropertyEditorGridRowPriorityComparer comparer = new PropertyEditorGridRowPriorityComparer();
            foreach (PropertyAttributeGroup group in attributeGroupsWithQuarorioEnumGroup)
            {
                group.Rows.Sort(comparer);
            }

            // Groups are ordered by priority when requested; otherwise by name, case-insensitively
            // under the current culture. For example "network" sorts before "Output".
            if (propertyEditor.SortByPriority)
            {
                _attributeGroup.Sort(new PropertyAttributeGroupPriorityComparer());
            }
            else
            {
                _attributeGroup.Sort((group1, group2) => string.Compare(group1.Text, group2.Text, StringComparison.CurrentCultureIgnoreCase));
            }

            //Hide the default buttons for group and property
            foreach (PropertyAttributeGroup group in _attributeGroup)
            {
                // Only groups whose group row has a default value are considered; their rows with
                // a non-null default are also collected in RowsWithDefaultValue.
                if (group.GroupRow.DefaultValue != null)
                {
                    group.GroupRow.ShowDefaultButton = isDefaultValueShownForGroup;
                    group.GroupRow.ShowBoldFont = isDefaultValueShownForGroup || isDefaultValueShownForProperty;
                    foreach (PropertyGridRow row in group.Rows)
                    {
                        if (row.ContainsDefaultValue && row.DefaultValue != null)
                        {
                            row.ShowDefaultButton = row.ContainsDefaultValue && isDefaultValueShownForProperty;
                            row.ShowBoldFont = row.ContainsDefaultValue && isDefaultValueShownForGroup || isDefaultValueShownForProperty;
                            group.RowsWithDefaultValue.Add(row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first property whose QUARORIODisplay attribute has
        /// ContainsDefaultValue set; an empty array, or objects with no such property, give false.
        /// </summary>
        private bool IsDefaultValueExists(object[] propertyObjects)
        {
            foreach (object propertyObject in propertyObjects)
            {
                foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(propertyObject, s_standardQueryattributes))
                {
                    if (GetContainDefaultValue(CreateExtendedPropertyInfo(propertyDescriptor)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks a group up by category; hidden categories are never registered, so they are not
        /// found.
        /// </summary>
        public bool TryGetGroup(string categoryName, out PropertyAttributeGroup group)
        {
            return _hashAttributeGroup.TryGetValue(categoryName, out group);
        }

        public static string GetRowName(PropertyGridRow row)
        {
            // When the descriptor is a QUARORIOPropertyDescriptor the name is read through that
            // type, otherwise through the base PropertyDescriptor.
            QUARORIOPropertyDescriptor quarorioPD = row.Descriptor as QUARORIOPropertyDescriptor;

            return (quarorioPD != null) ? quarorioPD.DisplayName : row.Descriptor.DisplayName;
        }

        public static string GetRowCategoryName(PropertyGridRow row)
        {
            // Same choice between descriptor types as GetRowName, applied to the category.
            QUARORIOPropertyDescriptor quarorioPD = row.Descriptor as QUARORIOPropertyDescriptor;

            return (quarorioPD != null) ? quarorioPD.Category : row.Descriptor.Category;
        }

        /// <summary>
        /// Turns a property value into what the value cell shows. With a QUARORIOTypeConverter, the
        /// value is replaced by the display name of the standard item whose value has the same
        /// ToString text. For example, a stored 2 matches an item whose ItemValue prints "2" and
        /// shows that item's DisplayName. With no match, the raw value is kept.
        /// </summary>
        public static object GetRowValue(PropertyGridRow row)
        {
            object retValue = row.Descriptor.GetValue(row.PropertyObject);

            QUARORIOTypeConverter converter = row.Descriptor.Converter as QUARORIOTypeConverter;
            if (converter != null)
            {
                TypeDescriptorContext typeDescriptorContext = new TypeDescriptorContext(
                    row.PropertyObject,
                    row.Descriptor
                    );

                TypeConverter.StandardValuesCollection svc = converter.GetStandardValues(typeDescriptorContext);
                for (int j = 0; j < svc.Count; j++)
                {
                    // Every standard value from this converter is cast to QUARORIOPropertyItem, so
                    // any other item type throws here.
                    QUARORIOPropertyItem obj = (QUARORIOPropertyItem)svc[j];
                    if (retValue != null && obj.ItemValue != null && obj.ItemValue.ToString() == retValue.ToString())
                    {
                        retValue = obj.DisplayName;
                        break;
                    }
                }
            }
            else if (row is PropertyGridListRow)
            {
                TypeDescriptorContext typeDescriptorContext = new TypeDescriptorContext(
                   row.PropertyObject,
                   row.Descriptor
                   );

                if (row.Descriptor.Converter.CanConvertTo(typeDescriptorContext, typeof(string)))
                {
                    retValue = row.Descriptor.Converter.ConvertTo(typeDescriptorContext, CultureInfo.CurrentCulture, retValue, typeof(string));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Fills a simple row's cells according to its class and stores the value on the row where
        /// needed. Bool rows need a non-null boolean value, because of the ToString call and the
        /// cast below.
        /// </summary>
        private void CreateCellsForRow(PropertyGridRow row, PropertyEditorGridView gridView, object rowName, object value)
        {
            PropertyGridBooleanRow boolRow = row as PropertyGridBooleanRow;
            if (boolRow != null)
            {
                // KeepQuestionType is set by GetRow for rows that show as a left checkbox; those
                // keep their own style instead of the editor-wide one.
                if (!boolRow.KeepQuestionType)
                {
                    boolRow.QuestionType = _questionType;
                }
                // The stored value is a string; the checkbox style shows that string, while other
                // styles get the text from GetValueForBooleanRow.
                row.Value = value.ToString();
                if (boolRow.QuestionType == PropertyEditorConstants.BoolDisplayType.CheckBox)
                {
                    row.CreateCells(gridView, string.Empty, rowName, row.Value);
                }
                else
                {
                    row.CreateCells(gridView, string.Empty, rowName, boolRow.GetValueForBooleanRow((bool)value));
                }
            }
            else if (row is PropertyGridQuarorioPasswordRow)
            {
                // Password rows build their cells with their own method after taking the value.
                PropertyGridQuarorioPasswordRow passwordRow = row as PropertyGridQuarorioPasswordRow;
                passwordRow.Value = value;
                passwordRow.CreatePasswordCells(gridView, string.Empty, rowName, passwordRow.Value);
            }
            else if (row is PropertyGridSelectDaysRow)
            {
                (row as PropertyGridSelectDaysRow).SetInitialValue(value);
                (row as PropertyGridSelectDaysRow).CreateCells(gridView, string.Empty, rowName, value);
            }
            else
            {
                row.Value = value;
                row.CreateCells(gridView, string.Empty, rowName, value);
            }

            // Read-only rows and checkbox-style bool rows get no edit control, so those cells are
            // changed directly or not at all.
            if (row.IsReadOnly || (boolRow != null && boolRow.QuestionType == PropertyEditorConstants.BoolDisplayType.CheckBox))
            {
                row.EditControl = null;
            }
       }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Expects column 0 to hold the expand/collapse icon, column 1 the name and column 2 the
        /// value. Grids with fewer than three columns are left unchanged.
        /// </summary>
        private void SetColumns(PropertyEditorGridView gridView)
        {
            if (gridView.Columns.Count >= 3)
            {
                gridView.Columns[1].ReadOnly = true;
                gridView.Columns[1].CellTemplate.Style.Font = gridView.NameColumnFont;

                gridView.Columns[0].ReadOnly = true;
                gridView.Columns[0].Resizable = DataGridViewTriState.False;
                // The icon column is fixed at the collapse icon's width and cannot be resized or
                // auto-sized.
                gridView.Columns[0].Width = gridView.CollapseIcon.Width;
                gridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

                gridView.Columns[2].Resizable = DataGridViewTriState.False;

                // Without alternating row colours, the icon column takes the grid colour and the
                // value column keeps a white selection background.
                if (!_doubleRowColor)
                {
                    gridView.Columns[0].CellTemplate.Style.BackColor = gridView.GridColor;
                    gridView.Columns[2].CellTemplate.Style.SelectionBackColor = Color.White;
                    gridView.Columns[0].CellTemplate.Style.SelectionBackColor = gridView.GridColor;
                }

                gridView.Columns[2].CellTemplate.Style.SelectionForeColor = Color.Black;
                gridView.Columns[2].CellTemplate.Style.Font = gridView.GetColumnFont();
                // The value column can never be narrower than 22 pixels.
                gridView.Columns[2].MinimumWidth = 22;
            }
        }

        /// <summary>
        /// Returns false when the property has no QUARORIODisplay attribute.
        /// </summary>
        static private bool GetContainDefaultValue(IExtendedPropertyInfo extendedPI)
        {
            bool containDefaultValue = false;
            QUARORIODisplayAttribute display = extendedPI.QUARORIODisplay;
            if (display != null)
            {
                containDefaultValue = display.ContainsDefaultValue;
            }

            return containDefaultValue;
        }

        /// <summary>
        /// Only positive heights are applied; zero or negative leaves the row's height unchanged.
        /// </summary>
        static private void SetRowHeight(PropertyGridRow row, int height)
        {
            if (height > 0)
            {
                row.Height = height;
            }
        }

        /// <summary>
        /// Picks a row class in a fixed order: view attribute, editor attribute, custom edit
        /// control, a display SourceName, file or folder editor, then by property type. An earlier
        /// match wins, so a bool with a view attribute becomes a view row, not a boolean row.
        /// </summary>
        private static Type GetRowType(IExtendedPropertyInfo extendedPI)
        {
            if (extendedPI.HasQuarorioViewAttribute)
            {
                return typeof(PropertyGridQuarorioViewRow);
            }
            if (extendedPI.HasQuarorioEditorAttribute)
            {
                return typeof(PropertyGridQuarorioEditorRow);
            }
            if (extendedPI.HasCustomQuarorioEditControl)
            {
                return typeof(PropertyGridCustomEditorRow);
            }

            QUARORIODisplayAttribute display = extendedPI.QUARORIODisplay;
            // A non-empty SourceName makes a list row whatever the property type is.
            if (display != null && !string.IsNullOrEmpty(display.SourceName))
            {
                return typeof(PropertyGridListRow);
            }

            Type editorType = GetEditorAttributeType(extendedPI);

            if (editorType != null)
            {
                if (editorType == typeof(FileNameEditor) || editorType == typeof(FolderNameEditor))
                {
                    return typeof(PropertyGridFileFolderRow);
                }
            }

            Type propertyType = extendedPI.PropertyType;

            // Types with no base type, such as object or interfaces, fall through to the default
            // row.
            if (propertyType.BaseType != null)
            {
                // Structs land here, including int and Nullable<int>, which become default rows
                // unless masked as passwords. Enums have System.Enum as their base type, so they
                // skip this branch and reach the list-row check below.
                if (propertyType.BaseType == typeof(ValueType))
                {
                    if (propertyType == typeof(bool))
                    {
                        return typeof(PropertyGridBooleanRow);
                    }
                    if (display != null && display.MaskPassword)
                    {
                        return typeof(PropertyGridQuarorioPasswordRow);
                    }

                    return typeof(PropertyGridDefaultRow);
                }

                if (propertyType.BaseType == typeof(Enum))
                {
                    return typeof(PropertyGridListRow);
                }
                else if (propertyType == typeof(EmailAddress))
                {
                    return typeof(PropertyGridEmailAddContactRow);
                }
                else if (propertyType == typeof(SelectedDaysInWeek))
                {
                    return typeof(PropertyGridSelectDaysRow);
                }
                else if (propertyType == typeof(PrinterIPAddress))
                {
                    return typeof(PropertyGridIPAddressRow);
                }
                else if (propertyType == typeof(DirectoryInfo))
                {
                    return typeof(PropertyGridFileFolderRow);
                }
                else if (propertyType == typeof(FileInfo))
                {
                    Type rowType = typeof(PropertyGridFileFolderRow);
                    // A FileInfo property becomes a save-style row only when
                    // EnableNoExistingFileDialog is set and ShowSaveDialog is not; otherwise it is
                    // a plain file row.
                    if (display != null && display.EnableNoExistingFileDialog && !display.ShowSaveDialog)
                    {
                        rowType = typeof(PropertyGridSaveFileFolderRow);
                    }

                    return rowType;
                }
            }

            return typeof(PropertyGridDefaultRow);
        }

        /// <summary>
        /// Uses the basic property info attached to a QUARORIOPropertyDescriptor when the whole
        /// chain is present; any other descriptor gets the version that scans the descriptor's
        /// attributes.
        /// </summary>
        private static IExtendedPropertyInfo CreateExtendedPropertyInfo(PropertyDescriptor propertyDescriptor)
        {
            QUARORIOPropertyDescriptor quarorioPropertyDescriptor = propertyDescriptor as QUARORIOPropertyDescriptor;
            if (quarorioPropertyDescriptor != null)
            {
                var quarorioProperty = quarorioPropertyDescriptor.Property;
                if (quarorioProperty != null)
                {
                    var basicPropertyInfo = quarorioProperty.BasicPropertyInfo;
                    if (basicPropertyInfo != null)
                    {
                        return new ExtendedPropertyInfoQuarorio(basicPropertyInfo);
                    }
                }
            }

            return new ExtendedPropertyInfoSlow(propertyDescriptor);
        }

        /// <summary>
        /// Answers every query by scanning the descriptor's attributes, with no caching, so each
        /// property read repeats the search.
        /// </summary>
        private class ExtendedPropertyInfoSlow : IExtendedPropertyInfo
        {
            private readonly PropertyDescriptor _propertyDescriptor;
            public ExtendedPropertyInfoSlow(PropertyDescriptor propertyDescriptor)
            {
                _propertyDescriptor = propertyDescriptor;
            }

            Type IExtendedPropertyInfo.PropertyType { get { return _propertyDescriptor.PropertyType; } }
            string IExtendedPropertyInfo.Name { get { return _propertyDescriptor.Name; } }
            QUARORIODisplayAttribute IExtendedPropertyInfo.QUARORIODisplay { get { return GetAttribute<QUARORIODisplayAttribute>(); } }
            QUARORIOEnumGroupAttribute IExtendedPropertyInfo.QUARORIOEnumGroup { get { return GetAttribute<QUARORIOEnumGroupAttribute>(); } }
            QUARORIOViewAttribute IExtendedPropertyInfo.QUARORIOView { get { return GetAttribute<QUARORIOViewAttribute>(); } }
            QUARORIOEditorAttribute IExtendedPropertyInfo.QUARORIOEditor { get { return GetAttribute<QUARORIOEditorAttribute>(); } }
            QUARORIODisplayCheckBoxAttribute IExtendedPropertyInfo.QUARORIODisplayCheckBox { get { return GetAttribute<QUARORIODisplayCheckBoxAttribute>(); } }
            EditorAttribute IExtendedPropertyInfo.Editor { get { return GetAttribute<EditorAttribute>(); } }

            bool IExtendedPropertyInfo.HasQuarorioViewAttribute { get { return GetAttribute<QUARORIOViewAttribute>() != null; } }
            bool IExtendedPropertyInfo.HasQuarorioEditorAttribute { get { return GetAttribute<QUARORIOEditorAttribute>() != null; } }
            bool IExtendedPropertyInfo.HasCustomQuarorioEditControl
            {
                get
                {
                    EditorAttribute editorAttribute = GetAttribute<EditorAttribute>();
                    // Type.GetType resolves the editor base type by name; a name that cannot be
                    // resolved gives null and so false.
                    if (editorAttribute != null && Type.GetType(editorAttribute.EditorBaseTypeName) == typeof(GMGUITypeEditor))
                    {
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Returns the first attribute assignable to T, or null when none is present.
            /// </summary>
            private T GetAttribute<T>() where T : Attribute
            {
                foreach (Attribute att in _propertyDescriptor.Attributes)
                {
                    T value = att as T;
                    if (value != null)
                    {
                        return value;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reads display, group and editor attributes straight from the basic property info and
        /// looks the other three up once each, caching them.
        /// </summary>
        private class ExtendedPropertyInfoQuarorio : IExtendedPropertyInfo
        {
            private readonly IBasicPropertyInfo _basicPropertyInfo;
            /// <summary>
            /// The cache fields start at private sentinel instances, so a lookup that finds nothing
            /// can still be cached as null and not searched again.
            /// </summary>
            private QUARORIOViewAttribute _quarorioViewAttribute = s_uninitializedQuarorioView;
            private QUARORIOEditorAttribute _quarorioEditorAttribute = s_uninitializedQuarorioEditor;
            private QUARORIODisplayCheckBoxAttribute _quarorioDisplayCheckBoxAttribute = s_uninitializedQuarorioDisplayCheckBox;

            /// <summary>
            /// Compared by reference only; callers never see these, because the first read replaces
            /// them.
            /// </summary>
            private static readonly QUARORIOViewAttribute s_uninitializedQuarorioView = new QUARORIOViewAttribute(null, false, 0, null);
            private static readonly QUARORIOEditorAttribute s_uninitializedQuarorioEditor = new QUARORIOEditorAttribute(typeof(Type), null);
            private static readonly QUARORIODisplayCheckBoxAttribute s_uninitializedQuarorioDisplayCheckBox = new QUARORIODisplayCheckBoxAttribute(null);

            public ExtendedPropertyInfoQuarorio(IBasicPropertyInfo basicPropertyInfo)
            {
                _basicPropertyInfo = basicPropertyInfo;
            }

            Type IExtendedPropertyInfo.PropertyType { get { return _basicPropertyInfo.PropertyType; } }
            string IExtendedPropertyInfo.Name { get { return _basicPropertyInfo.Name; } }
            QUARORIODisplayAttribute IExtendedPropertyInfo.QUARORIODisplay { get { return _basicPropertyInfo.Display; } }
            QUARORIOEnumGroupAttribute IExtendedPropertyInfo.QUARORIOEnumGroup { get { return _basicPropertyInfo.Group; } }
            QUARORIOViewAttribute IExtendedPropertyInfo.QUARORIOView { get { return QUARORIOViewInternal; } }
            QUARORIOEditorAttribute IExtendedPropertyInfo.QUARORIOEditor { get { return QUARORIOEditorInternal; } }
            QUARORIODisplayCheckBoxAttribute IExtendedPropertyInfo.QUARORIODisplayCheckBox { get { return QUARORIODisplayCheckBoxInternal; } }
            EditorAttribute IExtendedPropertyInfo.Editor { get { return _basicPropertyInfo.Editor; } }

            bool IExtendedPropertyInfo.HasQuarorioViewAttribute { get { return QUARORIOViewInternal != null; } }
            bool IExtendedPropertyInfo.HasQuarorioEditorAttribute { get { return QUARORIOEditorInternal != null; } }
            bool IExtendedPropertyInfo.HasCustomQuarorioEditControl
            {
                get
                {
                    EditorAttribute editorAttribute = _basicPropertyInfo.Editor;
                    if (editorAttribute != null && Type.GetType(editorAttribute.EditorBaseTypeName) == typeof(GMGUITypeEditor))
                    {
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Returns the first attribute in AllAttributes assignable to T, or null.
            /// </summary>
            private T GetAttribute<T>() where T : Attribute
            {
                foreach (Attribute att in _basicPropertyInfo.AllAttributes)
                {
                    T value = att as T;
                    if (value != null)
                    {
                        return value;
                    }
                }
                return null;
            }

            private QUARORIOViewAttribute QUARORIOViewInternal
            {
                get
                {
                    // The first read searches and stores the result; later reads return the stored
                    // value even when it is null.
                    if (_quarorioViewAttribute == s_uninitializedQuarorioView)
                    {
                        _quarorioViewAttribute = GetAttribute<QUARORIOViewAttribute>();
                    }
                    return _quarorioViewAttribute;
                }
            }

            private QUARORIOEditorAttribute QUARORIOEditorInternal
            {
                get
                {
                    if (_quarorioEditorAttribute == s_uninitializedQuarorioEditor)
                    {
                        _quarorioEditorAttribute = GetAttribute<QUARORIOEditorAttribute>();
                    }
                    return _quarorioEditorAttribute;
                }
            }

            private QUARORIODisplayCheckBoxAttribute QUARORIODisplayCheckBoxInternal
            {
                get
                {
                    if (_quarorioDisplayCheckBoxAttribute == s_uninitializedQuarorioDisplayCheckBox)
                    {
                        _quarorioDisplayCheckBoxAttribute = GetAttribute<QUARORIODisplayCheckBoxAttribute>();
                    }
                    return _quarorioDisplayCheckBoxAttribute;
                }
            }
        }

        /// <summary>
        /// The common view of a property's type, name and attributes that row selection and
        /// construction rely on, whichever source backs it.
        /// </summary>
        interface IExtendedPropertyInfo
        {
            Type PropertyType { get; }
            string Name { get; }
            QUARORIODisplayAttribute QUARORIODisplay { get; }
            QUARORIOEnumGroupAttribute QUARORIOEnumGroup { get; }
            QUARORIOViewAttribute QUARORIOView { get; }
            QUARORIOEditorAttribute QUARORIOEditor { get; }
            QUARORIODisplayCheckBoxAttribute QUARORIODisplayCheckBox { get; }
            EditorAttribute Editor { get; }

            bool HasQuarorioViewAttribute { get; }
            bool HasQuarorioEditorAttribute { get; }
            bool HasCustomQuarorioEditControl { get; }
        }

        /// <summary>
        /// Resolves the Editor attribute's type name with Type.GetType; a missing attribute or an
        /// unresolvable name both give null.
        /// </summary>
        private static Type GetEditorAttributeType(IExtendedPropertyInfo extendedPI)
        {
            Type editorType = null;
            EditorAttribute editorAttribute = extendedPI.Editor;
            if (editorAttribute != null)
            {
                editorType = Type.GetType(editorAttribute.EditorTypeName);
            }

            return editorType;
        }

        /// <summary>
        /// Builds the row chosen by GetRowType with the copied settings, then applies the
        /// QUARORIODisplayCheckBox rules and widens the name cell padding when a checkbox sits on
        /// the left.
        /// </summary>
        private PropertyGridRow GetRow(Type rowType, object propertyObject, IExtendedPropertyInfo extendedPI, bool isReadOnly)
        {
            PropertyGridRow propertyGridRow = null;
            if (rowType == typeof(PropertyGridQuarorioViewRow))
            {
                propertyGridRow = new PropertyGridQuarorioViewRow(extendedPI.QUARORIOView, isReadOnly);
            }
            else if (rowType == typeof(PropertyGridQuarorioEditorRow))
            {
                QUARORIOEditorAttribute quarorioEditorAttribute = extendedPI.QUARORIOEditor;
                // Null attribute values pass through as null editor type and parameters.
                Type editorType = quarorioEditorAttribute == null ? null : quarorioEditorAttribute.QuarorioEditorType;
                string editorParams = quarorioEditorAttribute == null ? null : quarorioEditorAttribute.QuarorioEditorParams;
                propertyGridRow = new PropertyGridQuarorioEditorRow(editorType, editorParams);
            }
            else if (rowType == typeof(PropertyGridBooleanRow))
            {
                propertyGridRow = new PropertyGridBooleanRow(_questionType, _chekBoxOnLeft, _comboBoxIcon);
            }
            else if (rowType == typeof(PropertyGridListRow))
            {
                propertyGridRow = new PropertyGridListRow(_editableLists, _comboBoxIcon);
            }
            else if (rowType == typeof(PropertyGridEmailAddContactRow))
            {
                propertyGridRow = new PropertyGridEmailAddContactRow();
            }
            else if (rowType == typeof(PropertyGridSelectDaysRow))
            {
                propertyGridRow = new PropertyGridSelectDaysRow();
            }
            else if (rowType == typeof(PropertyGridFileFolderRow))
            {
                // The first argument is true for a file picker and false for a folder picker. An
                // explicit FileNameEditor or FolderNameEditor decides it; otherwise a FileInfo
                // property gets a file picker and anything else, such as DirectoryInfo, a folder
                // picker.
                Type editorType = GetEditorAttributeType(extendedPI);
                if (editorType != null)
                {
                    if (editorType == typeof(FileNameEditor))
                    {
                        propertyGridRow = new PropertyGridFileFolderRow(true, _fileFolderEditable, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                    if (editorType == typeof(FolderNameEditor))
                    {
                        propertyGridRow = new PropertyGridFileFolderRow(false, _fileFolderEditable, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                }

                if (propertyGridRow == null)
                {
                    if (extendedPI.PropertyType == typeof(FileInfo))
                    {
                        propertyGridRow = new PropertyGridFileFolderRow(true, _fileFolderEditable, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                    else
                    {
                        propertyGridRow = new PropertyGridFileFolderRow(false, _fileFolderEditable, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                }
            }
            else if (rowType == typeof(PropertyGridSaveFileFolderRow))
            {
                Type editorType = GetEditorAttributeType(extendedPI);
                if (editorType != null)
                {
                    if (editorType == typeof(FileNameEditor))
                    {
                        // Save-style rows always pass true as the second argument instead of the
                        // editor's FileFolderEditable setting; the file-or-folder choice follows
                        // the same rules as above.
                        propertyGridRow = new PropertyGridSaveFileFolderRow(true, true, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                    if (editorType == typeof(FolderNameEditor))
                    {
                        propertyGridRow = new PropertyGridSaveFileFolderRow(false, true, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                }

                if (propertyGridRow == null)
                {
                    if (extendedPI.PropertyType == typeof(FileInfo))
                    {
                        propertyGridRow = new PropertyGridSaveFileFolderRow(true, true, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                    else
                    {
                        propertyGridRow = new PropertyGridSaveFileFolderRow(false, true, _validateFileFolderPath, _browseIcon, _browseFileFilter);
                    }
                }
            }
            else if (rowType == typeof(PropertyGridIPAddressRow))
            {
                propertyGridRow = new PropertyGridIPAddressRow();
            }
            else if (rowType == typeof(PropertyGridCustomEditorRow))
            {
                propertyGridRow = new PropertyGridCustomEditorRow(_browseIcon, extendedPI.PropertyType);
            }
            else
            {
                // Every other row type, including the default row, ends up here: a masked display
                // gives a password row, anything else a default row using the number-filter
                // setting.
                QUARORIODisplayAttribute display = extendedPI.QUARORIODisplay;
                if (display != null && display.MaskPassword)
                {
                    propertyGridRow = new PropertyGridQuarorioPasswordRow(extendedPI.PropertyType);
                }
                else
                {
                    propertyGridRow = new PropertyGridDefaultRow(extendedPI.PropertyType, _filterNumberTypes);
                }
            }

            QUARORIODisplayCheckBoxAttribute displayCheckBox = extendedPI.QUARORIODisplayCheckBox;
            PropertyGridBooleanRow boolRow = propertyGridRow as PropertyGridBooleanRow;
            bool fakeDisplayCheckBox = false;
            // The checkbox attribute matters only for boolean rows here. If its bound property is
            // missing, not a bool, or the property itself, the row shows as its own left checkbox
            // and the attribute is dropped. A valid bound bool switches the row to Yes/No with the
            // checkbox kept.
            if (displayCheckBox != null && boolRow != null)
            {
                PropertyEditorConstants.ReferencedBoolPropertyStatus referenceBoolPropertyValue = GetReferencedBoolPropertyStatus(propertyObject, extendedPI.Name, displayCheckBox.BoundPropertyName);
                if (referenceBoolPropertyValue == PropertyEditorConstants.ReferencedBoolPropertyStatus.ReferencingItself
                    || referenceBoolPropertyValue == PropertyEditorConstants.ReferencedBoolPropertyStatus.NoDefinedProperty
                    || referenceBoolPropertyValue == PropertyEditorConstants.ReferencedBoolPropertyStatus.NoBooleanProperty)
                {
                    fakeDisplayCheckBox = true;
                    boolRow.QuestionType = PropertyEditorConstants.BoolDisplayType.CheckBox;
                    boolRow.CheckBoxOnLeft = true;
                    // Stops CreateCellsForRow from replacing this checkbox style with the
                    // editor-wide one.
                    boolRow.KeepQuestionType = true;
                    displayCheckBox = null;
                }
                else
                {
                    boolRow.QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo;
                    boolRow.CheckBoxOnLeft = false;
                }
            }

            propertyGridRow.CheckBoxAttribute = displayCheckBox;
            // Non-boolean rows keep the attribute unchanged and also get a left checkbox.
            propertyGridRow.HasCheckBoxOnLeft = (displayCheckBox != null) || fakeDisplayCheckBox;
            if ((displayCheckBox != null) || fakeDisplayCheckBox)
            {
                propertyGridRow.IncreasePropertyNameCellPadding();
            }
            return propertyGridRow;
        }

        /// <summary>
        /// Reports on the property the checkbox attribute points at. A null or empty name, or a
        /// name no property has, gives NoDefinedProperty. A non-bool property gives
        /// NoBooleanProperty, and a bool with the row's own name gives ReferencingItself. Any other
        /// bool gives True or False from its current value, for example "Enabled" holding true
        /// gives True.
        /// </summary>
        private static PropertyEditorConstants.ReferencedBoolPropertyStatus GetReferencedBoolPropertyStatus(object propertyObject, string propertyWithAttributeName, string referencedPropertyName)
        {
            PropertyEditorConstants.ReferencedBoolPropertyStatus referencedPropertyStatus = PropertyEditorConstants.ReferencedBoolPropertyStatus.NoDefinedProperty;
            if (!string.IsNullOrEmpty(referencedPropertyName))
            {
                // No attribute filter is used here, so properties hidden from the grid can still
                // be referenced.
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(propertyObject);
                for (int i = 0; i < properties.Count; i++)
                {
                    PropertyDescriptor property = properties[i];
                    if (property.Name == referencedPropertyName)
                    {
                        referencedPropertyStatus = PropertyEditorConstants.ReferencedBoolPropertyStatus.NoBooleanProperty;

                        if (property.PropertyType == typeof(bool))
                        {
                            if (referencedPropertyName == propertyWithAttributeName)
                            {
                                referencedPropertyStatus = PropertyEditorConstants.ReferencedBoolPropertyStatus.ReferencingItself;
                                break;
                            }
                            referencedPropertyStatus = (bool)property.GetValue(propertyObject) ? PropertyEditorConstants.ReferencedBoolPropertyStatus.True : PropertyEditorConstants.ReferencedBoolPropertyStatus.False;
                            break;
                        }
                    }
                }
            }
            return referencedPropertyStatus;
        }

        /// <summary>
        /// A property counts as complex when its type exposes more than one visible property and it
        /// has no custom edit control. A type with exactly one such property is not complex.
        /// Strings and the listed file, address, day and IP types never are, and a null argument
        /// gives false.
        /// </summary>
        private static bool IsComplexRow(IExtendedPropertyInfo descriptor)
        {
            if (descriptor != null && !descriptor.HasCustomQuarorioEditControl)
            {
                Type propType = descriptor.PropertyType;
                if (propType == typeof(string)
                    || propType == typeof(DirectoryInfo)
                    || propType == typeof(FileInfo)
                    || propType == typeof(EmailAddress)
                    || propType == typeof(SelectedDaysInWeek)
                    || propType == typeof(PrinterIPAddress))
                {
                    return false;
                }

                if (TypeDescriptor.GetProperties(propType, s_standardQueryattributes).Count > 1)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Builds one child row per property of the complex value, recursing into complex children.
        /// Nothing is built when the value, row or collection is null, or when the parent row is
        /// read-only. Child rows go into the parent's PropCompTypeGroup, created on first use and
        /// named after the descriptor's Name.
        /// </summary>
        private void SetComplexPropertyRows(PropertyGridRow row, PropertyDescriptorCollection properties, object component, PropertyEditorGridView gridView)
        {
            if (component != null && row != null && properties != null && !row.IsReadOnly)
            {
                if (row.PropCompTypeGroup == null)
                {
                    row.PropCompTypeGroup = new PropertyCompTypeGroup();
                    row.PropCompTypeGroup.Text = row.Descriptor.Name;
                }

                for (int i = 0; i < properties.Count; i++)
                {
                    PropertyDescriptor propertyDescriptor = properties[i];
                    if (row.PropCompTypeGroup.Rows == null)
                    {
                        row.PropCompTypeGroup.Rows = new List<PropertyGridRow>();
                    }

                    IExtendedPropertyInfo extendedPI = CreateExtendedPropertyInfo(propertyDescriptor);
                    // Children are built with isReadOnly false, and the next lines set their
                    // read-only state from the manager setting.
                    PropertyGridRow newrow = GetRow(GetRowType(extendedPI), component, extendedPI, false);

                    //to accomodate checkbox on left, add to padding, the checkbox width and cell margins
                    int adjustedWidth = 18;
                    // Each level indents 18 pixels beyond its parent, or 36 with a left checkbox.
                    // A child of a row with left padding 0 gets 18 or 36; its own children get 36
                    // or 54 and so on.
                    if (newrow.HasCheckBoxOnLeft)
                    {
                        adjustedWidth += 18;
                    }

                    Padding adjustedPadding = new Padding(row.Padding.Left + adjustedWidth, row.Padding.Top, row.Padding.Right, row.Padding.Bottom);
                    newrow.Padding = adjustedPadding;

                    SetRowHeight(newrow, _rowHeight);

                    newrow.IsReadOnly = _readonlyRows;
                    newrow.Descriptor = propertyDescriptor;
                    newrow.PropertyObject = component;

                    // Children use the plain DisplayName and the raw property value, not
                    // GetRowName and GetRowValue as top-level rows do.
                    object rowName = newrow.Descriptor.DisplayName;
                    object att = newrow.Descriptor.GetValue(component);

                    if (IsComplexRow(extendedPI))
                    {
                        newrow.EditControl = null;

                        object value = propertyDescriptor.GetValue(component);

                        // Nested complex children copy the parent's font and colour instead of
                        // using the category colour.
                        newrow.Font = row.Font;
                        newrow.Color = row.Color;

                        newrow.CreateCells(gridView, string.Empty, rowName, value);

                        SetComplexPropertyRows(newrow, TypeDescriptor.GetProperties(propertyDescriptor.PropertyType, s_standardQueryattributes), value, gridView);
                    }
                    else
                    {
                        CreateCellsForRow(newrow, gridView, rowName, att);
                    }

                    // A child reuses its parent's list instance rather than copying it, so the
                    // entry added next also appears in that shared list.
                    if (row.ParentDescriptorsPropertyObjects != null)
                    {
                        newrow.ParentDescriptorsPropertyObjects = row.ParentDescriptorsPropertyObjects;
                    }
                    else
                    {
                        newrow.ParentDescriptorsPropertyObjects = new List<DescriptorPropertyObject>();
                    }

                    newrow.ParentDescriptorsPropertyObjects.Add(new DescriptorPropertyObject(row.Descriptor, row.PropertyObject));
                    newrow.ParentRow = row;
                    row.PropCompTypeGroup.Rows.Add(newrow);
                }

                // Children are ordered with the same priority comparer used for group rows.
                row.PropCompTypeGroup.Rows.Sort(new PropertyEditorGridRowPriorityComparer());
            }
        }

        #endregion
    }
}
