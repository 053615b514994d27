/*
 * Provides the grid cell for a property editor, where the owning row decides which editing control
 * is used, what type its value has and where that value is stored. When editing begins,
 * InitializeEditingControl picks a setup helper by the owning row's class, and that helper fills
 * the control the grid already created. PositionEditingControl then fits the control beside row
 * extras such as the reset button, numeric arrows and the inactive-property check box. Committed
 * text goes through ParseFormattedValue and SetValue, which write the result back into the row;
 * file and save-path rows are checked first. The mouse handlers keep hover flags on the row and
 * repaint the cell whenever one of them changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Globalization;

using Convert = System.Convert;
using Math = System.Math;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Scheduler;
using BasicTools.FilePaths;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// The cell keeps little state of its own; the editing control type, value type and stored
    /// value all come from the owning row, which must be a PropertyGridRow because EditType and
    /// ValueType cast it without checking.
    /// </summary>
    public class PropertyEditorGridCell : DataGridViewTextBoxCell
    {
        #region Static fields
        /// <summary>
        /// Largest number of decimal places the number filter allows for double and float rows.
        /// </summary>
        private const int MaxDecimalPlaces = 10;

        /// <summary>
        /// Mono's grid has no editing panel and keeps the editing control of its text box cell: the
        /// cell sets up and places the EditType control itself.
        /// </summary>
        private static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;
        #endregion Static fields

        #region Instance Constructors

        public PropertyEditorGridCell()
            : base()
        {
        }

        #endregion Instance Constructors

        #region Overloaded Methods

        #region InitializeEditingControl
        /// <summary>
        /// The grid calls this when editing starts, after it has created or reused the control that
        /// EditType names. On a read-only cell the control is left exactly as it was. The row
        /// branches are tested in order and only the first `is` match runs, so a row that matches
        /// none of them gets only the base or Mono setup.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (this.ReadOnly)
            {
                return;
            }

            // Applies only to default rows with FilterNumberTypes set; for those rows
            // InitTextBoxEditingControl calls it again once the text is assigned.
            SetTextBoxFilter();

            // Mono's text box cell would swap in its own editing control for the EditType one.
            if (!OnMono)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            }
            else
            {
                ((IDataGridViewEditingControl)this.DataGridView.EditingControl).EditingControlDataGridView = this.DataGridView;
            }
            // Each helper casts DataGridView.EditingControl to one fixed control class. The row's
            // EditType must therefore name that same class, or the cast throws
            // InvalidCastException.
            if (this.OwningRow is PropertyGridQuarorioEditorRow)
            {
                this.InitQuarorioEditorControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridBooleanRow)
            {
                this.InitBooleanEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridDefaultRow)
            {
                this.InitTextBoxEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridListRow)
            {
                this.InitComboBoxEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridFileFolderRow)
            {
                this.InitFileFolderEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridSaveFileFolderRow)
            {
                this.InitSaveFileFolderEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridCustomEditorRow)
            {
                this.InitButtonEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridEmailAddContactRow)
            {
                InitEmailAddContactEditingControl(initialFormattedValue);
            }
            else if (this.OwningRow is PropertyGridIPAddressRow)
            {
                InitIpAddressEditingControl(initialFormattedValue);
            }
        }

        /// <summary>
        /// Shows the formatted value as plain text and hooks the Escape handler.
        /// </summary>
        private void InitIpAddressEditingControl(object initialFormattedValue)
        {
            IpAddressEditingControl ctrl = (IpAddressEditingControl)DataGridView.EditingControl;
            PropertyGridIPAddressRow row = OwningRow as PropertyGridIPAddressRow;
            ctrl.Text = initialFormattedValue.ToString();
            // Removing the handler before adding it leaves exactly one subscription. The grid can
            // reuse the same editing control across edits, and a second += would make
            // EditCtrl_KeyPress run twice per key.
            ctrl.KeyPress -= this.EditCtrl_KeyPress;
            ctrl.KeyPress += this.EditCtrl_KeyPress;
        }

        private void InitEmailAddContactEditingControl(object initialFormattedValue)
        {
            EmailAddContactEditingControl ctrl = (EmailAddContactEditingControl)DataGridView.EditingControl;
            PropertyGridEmailAddContactRow row = OwningRow as PropertyGridEmailAddContactRow;
            // This control takes its text through Value rather than Text; the Escape hook below
            // follows the same pattern as the IP address setup.
            ctrl.Value = initialFormattedValue.ToString();
            ctrl.KeyPress -= this.EditCtrl_KeyPress;
            ctrl.KeyPress += this.EditCtrl_KeyPress;
        }
        #endregion InitializeEditingControl

        #region Editing control initialization

        /// <summary>
        /// Hands the initial value together with the row's EditorInitParams string to the editor
        /// control, which interprets both. No key handler is attached on this path.
        /// </summary>
        private void InitQuarorioEditorControl(object initialFormatedValue)
        {
            string attrParams = ((PropertyGridQuarorioEditorRow)OwningRow).EditorInitParams;
            BaseQuarorioEditorControl quarorioEditor = (BaseQuarorioEditorControl)this.DataGridView.EditingControl;
            quarorioEditor.InitializeWithAttributeParams(initialFormatedValue, attrParams);
        }

        /// <summary>
        /// Password rows show the row's raw Value, masked with '*', and skip the number filter.
        /// Other rows set the mask back to '\0', meaning none, because a reused control may still
        /// carry the mask left by an earlier password row.
        /// </summary>
        private void InitTextBoxEditingControl(object initialFormattedValue)
        {
            TextBoxEditingControl tbEditingControl = (TextBoxEditingControl)this.DataGridView.EditingControl;
            tbEditingControl.KeyPress -= this.EditCtrl_KeyPress;
            tbEditingControl.KeyPress += this.EditCtrl_KeyPress;
            PropertyGridQuarorioPasswordRow passwordRow = this.OwningRow as PropertyGridQuarorioPasswordRow;
            if (passwordRow != null)
            {
                tbEditingControl.PasswordChar = '*';
                tbEditingControl.Text = passwordRow.Value.ToString();
            }
            else
            {
                tbEditingControl.PasswordChar = '\0';
                tbEditingControl.Text = initialFormattedValue.ToString();
                SetTextBoxFilter();
            }
        }

        /// <summary>
        /// Maps the row's ValueType to a keystroke filter, but only for a default row with
        /// FilterNumberTypes set. double and float accept decimals up to MaxDecimalPlaces. int and
        /// long accept signed whole numbers. uint, ulong and byte accept only non-negative whole
        /// numbers. Every other type, for example short or decimal, gets NoFilter. A row without
        /// FilterNumberTypes leaves the control's current filter untouched.
        /// </summary>
        private void SetTextBoxFilter()
        {
            PropertyGridDefaultRow defaultRow = this.OwningRow as PropertyGridDefaultRow;

            if (defaultRow != null && defaultRow.FilterNumberTypes)
            {
                TextBoxEditingControl tbEditingControl = (TextBoxEditingControl)this.DataGridView.EditingControl;

                if (defaultRow.ValueType == typeof(double))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.DecimalNumber;
                    tbEditingControl.DecimaPlaces = MaxDecimalPlaces;
                }
                else if (defaultRow.ValueType == typeof(float))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.DecimalNumber;
                    tbEditingControl.DecimaPlaces = MaxDecimalPlaces;
                }
                else if (defaultRow.ValueType == typeof(int))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.WholeNumber;
                }
                else if (defaultRow.ValueType == typeof(uint))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.PositiveWholeNumber;
                }
                else if (defaultRow.ValueType == typeof(long))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.WholeNumber;
                }
                else if (defaultRow.ValueType == typeof(ulong))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.PositiveWholeNumber;
                }
                else if (defaultRow.ValueType == typeof(byte))
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.PositiveWholeNumber;
                }
                else
                {
                    tbEditingControl.Filter = TextBoxEditingControl.FilterType.NoFilter;
                }
            }
        }

        /// <summary>
        /// An editable list uses DropDown, which accepts free text; otherwise DropDownList limits
        /// input to the row's items. The list is filled before the text is set, so the text can
        /// match an item.
        /// </summary>
        private void InitComboBoxEditingControl(object initialFormattedValue)
        {
            ComboBoxEditingControl cbEditingControl = (ComboBoxEditingControl)this.DataGridView.EditingControl;
            cbEditingControl.Bounds = new Rectangle(0, 0, 10, 10);

            PropertyGridListRow owningRow = (PropertyGridListRow)this.OwningRow;

            if (owningRow.EditableLists)
            {
                cbEditingControl.DropDownStyle = ComboBoxStyle.DropDown;
            }
            else
            {
                cbEditingControl.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            PropertyGridListRow.FillComboBoxEditControl(cbEditingControl, owningRow);
            cbEditingControl.Text = initialFormattedValue.ToString();

            // Text may still be empty here, either because the value was empty or because a
            // DropDownList found no matching item. Then a non-empty list opens on its first item,
            // so something is always selected.
            if (string.IsNullOrEmpty(cbEditingControl.Text) && cbEditingControl.Items.Count > 0)
            {
                cbEditingControl.SelectedIndex = 0;
            }
            cbEditingControl.KeyPress -= this.EditCtrl_KeyPress;
            cbEditingControl.KeyPress += this.EditCtrl_KeyPress;
        }

        /// <summary>
        /// Outside CheckBox mode, the row's answer strings fill a drop-down list and the formatted
        /// value is chosen by its text. In CheckBox mode the check state comes straight from the
        /// row's Value, and the formatted value is ignored.
        /// </summary>
        private void InitBooleanEditingControl(object initialFormattedValue)
        {
            if (((PropertyGridBooleanRow)this.OwningRow).QuestionType != PropertyEditorConstants.BoolDisplayType.CheckBox)
            {
                BooleanEditingControl booleanEditor =
                    (BooleanEditingControl)this.DataGridView.EditingControl;

                booleanEditor.Items.Clear();
                booleanEditor.Items.AddRange(((PropertyGridBooleanRow)this.OwningRow).RetrieveAnswerType());
                booleanEditor.DropDownStyle = ComboBoxStyle.DropDownList;
                booleanEditor.Text = initialFormattedValue.ToString();

                booleanEditor.KeyPress -= this.EditCtrl_KeyPress;
                booleanEditor.KeyPress += this.EditCtrl_KeyPress;
            }
            else
            {
                BooleanCheckBoxEditingControl checkBoxEditor =
                    (BooleanCheckBoxEditingControl)this.DataGridView.EditingControl;

                // Convert.ToBoolean takes a bool or the strings "True" and "False" in any case; it
                // returns false for null and throws FormatException for other strings.
                checkBoxEditor.Checked = Convert.ToBoolean(((PropertyGridBooleanRow)this.OwningRow).Value,
                    CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// For files the control shows the row's full Value. GetFormattedValue sends file-folder
        /// paths through FilePathsHelper.CutFilePathIfHiddenDir, so the displayed text can differ
        /// from the stored path. Folders use the formatted value.
        /// </summary>
        private void InitFileFolderEditingControl(object initialFormattedValue)
        {
            FileFolderEditingControl ffEditor = (FileFolderEditingControl)DataGridView.EditingControl;
            PropertyGridFileFolderRow row = OwningRow as PropertyGridFileFolderRow;

            ffEditor.IsFile = row.IsFile;
            ffEditor.FileFolderEditable = row.FileFolderEditable;

            if (row.IsFile)
            {
                ffEditor.Value = row.Value.ToString();
            }
            else
            {
                ffEditor.Value = initialFormattedValue.ToString();
            }

            ffEditor.KeyPress -= this.EditCtrl_KeyPress;
            ffEditor.KeyPress += this.EditCtrl_KeyPress;
        }

        /// <summary>
        /// Unlike the open file-folder setup, this one uses the formatted value for both files and
        /// folders.
        /// </summary>
        private void InitSaveFileFolderEditingControl(object initialFormattedValue)
        {
            SaveFileFolderEditingControl ffEditor = (SaveFileFolderEditingControl)DataGridView.EditingControl;
            PropertyGridSaveFileFolderRow row = OwningRow as PropertyGridSaveFileFolderRow;

            ffEditor.IsFile = row.IsFile;
            ffEditor.FileFolderEditable = row.FileFolderEditable;

            ffEditor.Value = initialFormattedValue.ToString();

            ffEditor.KeyPress -= this.EditCtrl_KeyPress;
            ffEditor.KeyPress += this.EditCtrl_KeyPress;
        }

        /// <summary>
        /// Copies the EditorTypeName of the first EditorAttribute on the property descriptor into
        /// the control. If there is no such attribute, EditControlTypeName keeps its earlier value.
        /// </summary>
        private void InitButtonEditingControl(object initialFormattedValue)
        {
            ButtonEditingControl buttonEditor = (ButtonEditingControl)DataGridView.EditingControl;
            PropertyGridCustomEditorRow customEditorRow = OwningRow as PropertyGridCustomEditorRow;

            if (customEditorRow != null)
            {
                buttonEditor.Value = initialFormattedValue.ToString();

                foreach (Attribute attribute in customEditorRow.Descriptor.Attributes)
                {
                    EditorAttribute editorAttribute = attribute as EditorAttribute;
                    if (editorAttribute != null)
                    {
                        buttonEditor.EditControlTypeName = editorAttribute.EditorTypeName;
                        break;
                    }
                }
            }

            buttonEditor.KeyPress -= this.EditCtrl_KeyPress;
            buttonEditor.KeyPress += this.EditCtrl_KeyPress;
        }
        #endregion Editing control initialization

        #region PositionEditingControl
        /// <summary>
        /// setLocation and setSize are passed as false to the base (true under Mono, which has no
        /// editing panel to place). Every branch supplies its own bounds instead.
        /// </summary>
        public override void PositionEditingControl(bool setLocation, bool setSize,
            Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle,
            bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded,
            bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            // A check-box boolean gets bounds moved one pixel right and down and made one pixel
            // shorter. In every branch the single-border flags reach the base as false.
            if (this.OwningRow is PropertyGridBooleanRow &&
                ((PropertyGridBooleanRow)OwningRow).QuestionType
                == PropertyEditorConstants.BoolDisplayType.CheckBox)
            {
                base.PositionEditingControl(OnMono, OnMono,
                    new Rectangle(cellBounds.X + 1, cellBounds.Y + 1, cellBounds.Width, cellBounds.Height - 1),
                    cellClip, cellStyle, false, false, isFirstDisplayedColumn, isFirstDisplayedRow);
            }
            else
            {
                int height;
                // Every row except the first displayed one gets one extra pixel of height; for
                // example, a 22-pixel cell gives a 23-pixel control.
                if (isFirstDisplayedRow)
                {
                    height = cellBounds.Height;
                }
                else
                {
                    height = cellBounds.Height + 1;
                }


                if (this.OwningRow is PropertyGridListRow)
                {
                    PropertyGridRow owningRow = (PropertyGridListRow)this.OwningRow;
                    // If the row shows a reset button, the width loses that button's width plus 2
                    // pixels; for example, a 200-pixel cell with a 16-pixel button gives 182.
                    int resetRowButtonWidth = 0;

                    if (owningRow != null && owningRow.ShowDefaultButton)
                    {
                        resetRowButtonWidth = owningRow.DefaultButton.Width;
                    }

                    // The division is integer division and happens before Math.Round. With a
                    // 25-pixel cell and a 20-pixel control, 5 / 2 = 2. A control taller than the
                    // cell gets a negative offset and moves up.
                    int positionOffset = (int)Math.Round((double)((Size.Height - DataGridView.EditingControl.Height) / 2), 0);

                    base.PositionEditingControl(OnMono, OnMono, new Rectangle(cellBounds.X,
                        cellBounds.Y + positionOffset, cellBounds.Width - resetRowButtonWidth - 2,
                        height), cellClip, cellStyle, false, false, isFirstDisplayedColumn, isFirstDisplayedRow);
                }
                else if ((this.OwningRow is PropertyGridBooleanRow) || (this.OwningRow is PropertyGridQuarorioEditorRow))
                {
                    // Booleans in list form and the custom editor controls are centred vertically
                    // the same way, using the full cell width.
                    int positionOffset = (int)Math.Round((double)((Size.Height - DataGridView.EditingControl.Height) / 2), 0);

                    base.PositionEditingControl(OnMono, OnMono, new Rectangle(cellBounds.X,
                        cellBounds.Y + positionOffset, cellBounds.Width,
                        height), cellClip, cellStyle, false, false, isFirstDisplayedColumn, isFirstDisplayedRow);
                }

                else if (this.OwningRow is PropertyGridDefaultRow)
                {
                    PropertyGridRow owningRow = (PropertyGridDefaultRow)this.OwningRow;
                    int numericUpDownArrowsWidth = 0;

                    // The arrows' width counts only for non-string rows that have an arrows
                    // bitmap, and the reset button counts only when the row also has a
                    // DefaultValue. The extra 2 pixels for the arrows are subtracted even when the
                    // arrows' width is 0.
                    if (owningRow != null && owningRow.NumericUpDownArrowsBitmap != null
                        && owningRow.ValueType != typeof(string))
                    {
                        numericUpDownArrowsWidth = owningRow.NumericUpDownArrowsBitmap.Width;
                    }
                    int resetRowButtonWidth = 0;
                    int checkBoxInactivePropertyAreaWidth = 0;
                    if (owningRow != null && owningRow.ShowDefaultButton && owningRow.DefaultValue != null)
                    {
                        resetRowButtonWidth = owningRow.DefaultButton.Width;
                    }
                    if (owningRow != null && owningRow.ShowCheckBoxInactiveProperty)
                    {
                        checkBoxInactivePropertyAreaWidth = owningRow.CheckBoxInactivePropertyAreaWidth + 2;
                    }
                    // Example: cell X 100, width 300, reset button 16, arrows 12,
                    // inactive-property area 20 (+2 = 22). Then X = 100 - 2 + 22 = 120 and width =
                    // 300 - 16 - 2 - 14 - 22 = 246. The clip rectangle also starts 22 pixels
                    // further right and is 22 pixels narrower.
                    base.PositionEditingControl(OnMono, OnMono, new Rectangle(cellBounds.X - 2 + checkBoxInactivePropertyAreaWidth,
                        cellBounds.Y - 1, cellBounds.Width - resetRowButtonWidth - 2 - (numericUpDownArrowsWidth + 2) -
                        checkBoxInactivePropertyAreaWidth,
                        height), new Rectangle(cellClip.X + checkBoxInactivePropertyAreaWidth, cellClip.Y,
                        cellClip.Width - checkBoxInactivePropertyAreaWidth, cellClip.Height), cellStyle, false, false, isFirstDisplayedColumn,
                        isFirstDisplayedRow);
                }
                else
                {
                    // Any other row is moved 2 pixels left and 1 up and keeps the full cell width.
                    base.PositionEditingControl(OnMono, OnMono, new Rectangle(cellBounds.X - 2,
                        cellBounds.Y - 1, cellBounds.Width,
                        height), cellClip, cellStyle, false, false, isFirstDisplayedColumn, isFirstDisplayedRow);
                }
            }
        }
        #endregion PositionEditingControl
        #endregion Overloaded Methods

        #region Overrides

        public override Type EditType
        {
            get
            {
                // The grid creates or reuses an editing control of this type, so it has to match
                // the class that InitializeEditingControl casts to for this row.
                return ((PropertyGridRow)OwningRow).EditType;
            }
        }

        public override Type ValueType
        {
            get
            {
                return ((PropertyGridRow)OwningRow).ValueType;
            }
        }

        public override object DefaultNewRowValue
        {
            // A new row starts with an empty string rather than null.
            get { return string.Empty; }
        }
        /// <summary>
        /// A DBNull value is refused: nothing is stored and false is returned. In column index 2
        /// the value is written into the owning row first, and for file and save-path rows it is
        /// checked first, which may replace it. The base then stores the value, possibly changed,
        /// in the cell. In other columns the value is stored only in the cell.
        /// </summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            if (value != DBNull.Value)
            {
                if (OwningColumn != null && OwningColumn.Index == 2)
                {
                    if (this.OwningRow is PropertyGridFileFolderRow)
                    {
                        PropertyGridFileFolderRow ownerRow = this.OwningRow as PropertyGridFileFolderRow;
                        // CheckFileFolderExistence may return something different from its input,
                        // and both the row and the cell keep that returned value.
                        value = ownerRow.CheckFileFolderExistence(value);
                        ownerRow.Value = value;
                    }
                    else if (OwningRow is PropertyGridSaveFileFolderRow)
                    {
                        PropertyGridSaveFileFolderRow ownerRow = OwningRow as PropertyGridSaveFileFolderRow;
                        // If the check fails, CheckPath returns the row's previous value, so the
                        // edit is reverted in both the row and the cell.
                        value = CheckPath(ownerRow, value);
                        ownerRow.Value = value;
                    }
                    else if (OwningRow is PropertyGridQuarorioPasswordRow)
                    {
                        (OwningRow as PropertyGridQuarorioPasswordRow).Value = value;
                    }
                    else if (OwningRow is PropertyGridEmailAddContactRow)
                    {
                        (OwningRow as PropertyGridEmailAddContactRow).Value = value;
                    }
                    else if (OwningRow is PropertyGridSelectDaysRow)
                    {
                        (OwningRow as PropertyGridSelectDaysRow).Value = value;
                    }
                    else
                    {
                        // Only this generic branch turns null into an empty string; the special
                        // rows above receive null as it is.
                        if (value == null)
                        {
                            value = string.Empty;
                        }

                        ((PropertyGridRow)OwningRow).Value = value;
                    }
                }

                return base.SetValue(rowIndex, value);
            }

            return false;
        }

        /// <summary>
        /// Accepts only rooted paths that are already in full form, that is, GetFullPath returns
        /// the same text. Example: "C:\a\b" passes, but "C:\a\..\b" or "a\b" shows the validation
        /// warning. On success the method returns the checked new path; otherwise it returns the
        /// row value as it was on entry.
        /// </summary>
        private static object CheckPath(PropertyGridSaveFileFolderRow row, object newValue)
        {
            // The result starts as the current row value, so every failure path, exceptions
            // included, returns the row value unchanged.
            object finalValue = row.Value;
            try
            {
                // GetFullPath throws on invalid characters or unsupported path formats, and the
                // catch below turns those exceptions into the incorrect-path warning instead of
                // letting them escape.
                if (newValue != null && Path.IsPathRooted(newValue.ToString())
                    && Path.GetFullPath(newValue.ToString()) == newValue.ToString())
                {
                    finalValue = row.CheckFileFolderExistence(newValue);
                    row.Value = finalValue;
                }
                else
                {
                    MessageBox.Show(PropertyEditorResource.SaveFileFolderEditingControl_ValidationFailed,
                        PropertyEditorResource.MessageBox_Title_PropertyEditor, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(PropertyEditorResource.SaveFileFolderEditingControl_IncorrectPath,
                    PropertyEditorResource.MessageBox_Title_PropertyEditor, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return finalValue;
        }

        /// <summary>
        /// Only select-days rows react, and only in column index 2; the row decides from the event
        /// whether a day check box was hit.
        /// </summary>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ColumnIndex == 2)
            {
                PropertyGridSelectDaysRow row = OwningRow as PropertyGridSelectDaysRow;
                if (row != null)
                {
                    row.SelectDayIfCheckBoxClick(e);
                }
            }
        }

        /// <summary>
        /// On each move, every hover flag is worked out again from the pointer position and stored
        /// on the row. The cell is repainted only when at least one flag has changed, so movement
        /// within a single region causes no redraw.
        /// </summary>
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove(e);
            PropertyGridRow row = OwningRow as PropertyGridRow;
            PropertyGridSelectDaysRow selectDaysRow = OwningRow as PropertyGridSelectDaysRow;
            Days newDay = Days.None;
            if (selectDaysRow != null)
            {
                newDay = selectDaysRow.IsMouseOverACheckBox(e);
            }
            // These hit tests run on every move for every row type; what they report for elements
            // a row lacks is up to the row.
            bool newIsMouseOverEditorSignValue = ((PropertyGridRow)this.OwningRow).IsEditorSignClicked(e, false);
            bool newIsMouseOverResetButton = ((PropertyGridRow)this.OwningRow).IsDefaultButtonClicked(e.RowIndex, e.ColumnIndex, e.Location);
            bool newIsMouseOverCheckBox = ((PropertyGridRow)this.OwningRow).IsCheckBoxIconHit(e, false,false);
            bool newIsMouseOverCheckBoxInactiveProperty =
                ((PropertyGridRow)this.OwningRow).IsCheckBoxInactivePropertyHit(e.RowIndex, e.ColumnIndex, e.Location);

            bool oldHandlerMouseOver;
            Days oldMovedOverDay;
            bool retVal = false;
            bool retVal2 = false;
            bool retVal3 = false;
            bool retVal4 = false;
            bool retVal5 = false;
            // Only select-days rows have MouseOverDay, so for any other row retVal5 stays false.
            if (selectDaysRow != null)
            {
                oldMovedOverDay = selectDaysRow.MouseOverDay;
                selectDaysRow.MouseOverDay = newDay;
                if (oldMovedOverDay != newDay)
                {
                    retVal5 = true;
                }
            }
            // Each flag follows the same steps, reusing oldHandlerMouseOver: read the old value,
            // store the new one, then note whether they differ.
            oldHandlerMouseOver = row.IsMouseOverEditorSign;
            row.IsMouseOverEditorSign = newIsMouseOverEditorSignValue;
            if (oldHandlerMouseOver != newIsMouseOverEditorSignValue)
            {
                retVal = true;
            }
            oldHandlerMouseOver = row.IsMouseOverResetButton;
            row.IsMouseOverResetButton = newIsMouseOverResetButton;
            if (oldHandlerMouseOver != newIsMouseOverResetButton)
            {
                retVal2 = true;
            }
            oldHandlerMouseOver = row.IsMouseOverCheckBoxInactiveProperty;
            row.IsMouseOverCheckBoxInactiveProperty = newIsMouseOverCheckBoxInactiveProperty;
            if (oldHandlerMouseOver != newIsMouseOverCheckBoxInactiveProperty)
                {
                    retVal4 = true;
                }
            oldHandlerMouseOver = row.IsMouseOverCheckBox;
            row.IsMouseOverCheckBox = newIsMouseOverCheckBox;
            if (oldHandlerMouseOver != newIsMouseOverCheckBox)
            {
                retVal3 = true;
            }

            // One InvalidateCell call covers any number of changed flags.
            if (retVal || retVal2|| retVal3 || retVal4 || retVal5)
            {
                this.DataGridView.InvalidateCell(this);
            }
        }

        /// <summary>
        /// A typed address becomes a PrinterIPAddress, as the grid's CellParsing makes it; a grid that
        /// commits without raising CellParsing (Mono's) parses it here.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Any string, even an empty one, goes to the PrinterIPAddress constructor, which
            // decides what it accepts. All other values use the base conversion through the given
            // type converters.
            if (ValueType == typeof(QUARORIO.CPTypes.PropertyEditor.PrinterIPAddress) && formattedValue is string)
            {
                return new QUARORIO.CPTypes.PropertyEditor.PrinterIPAddress((string)formattedValue);
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// Only column index 2 changes the display here. File-folder paths pass through
        /// CutFilePathIfHiddenDir, and null is shown as empty. Booleans in CheckBox mode show empty
        /// text. Everything else goes to the base formatting.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            DataGridViewColumn column = this.OwningColumn;
            if (column != null && column.Index == 2)
            {
                DataGridViewRow owningRow = this.OwningRow;

                if (owningRow is PropertyGridFileFolderRow)
                {
                    string text = value != null ? value.ToString() : string.Empty;
                    return base.GetFormattedValue(FilePathsHelper.CutFilePathIfHiddenDir(text), rowIndex,
                        ref cellStyle, valueTypeConverter,
                        formattedValueTypeConverter, context);
                }
                else if (owningRow is PropertyGridBooleanRow)
                {
                    if (((PropertyGridBooleanRow)owningRow).QuestionType == PropertyEditorConstants.BoolDisplayType.CheckBox)
                    {
                        return string.Empty;
                    }
                }
            }

            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter,
                formattedValueTypeConverter, context);
        }

        /// <summary>
        /// Clears every hover flag that OnMouseMove sets and always repaints, because the pointer
        /// has left the cell whatever state it was in.
        /// </summary>
        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            PropertyGridRow row = OwningRow as PropertyGridRow;
            PropertyGridSelectDaysRow selectDaysRow = OwningRow as PropertyGridSelectDaysRow;
            if (selectDaysRow != null)
            {
                selectDaysRow.MouseOverDay = Days.None;
            }
            row.IsMouseOverEditorSign = false;
            row.IsMouseOverResetButton = false;
            row.IsMouseOverCheckBoxInactiveProperty = false;
            row.IsMouseOverCheckBox = false;
            this.DataGridView.InvalidateCell(this);
        }
        /// <summary>
        /// The setup helpers attach this to their controls. Escape cancels the edit, which puts the
        /// cell's value back, and on a PropertyEditorGridView it also clears ValueChanging. Other
        /// keys pass through, and e.Handled is never set.
        /// </summary>
        private void EditCtrl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // DataGridView is null when the cell is not in a grid, and a reused control can still
            // raise KeyPress in that state.
            if (this.DataGridView != null)
            {
                if (e.KeyChar == Convert.ToChar(Keys.Escape, CultureInfo.InvariantCulture.NumberFormat))
                {
                    this.DataGridView.CancelEdit();
                    PropertyEditorGridView dgvEditor = this.DataGridView as PropertyEditorGridView;
                    if(dgvEditor != null) dgvEditor.ValueChanging = false;
                }
            }
        }
        #endregion Overrides
    }
}
