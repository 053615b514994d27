/*
 * Models a property grid row for a boolean property, shown either as a check box or as a pair of
 * answer strings such as Yes/No or On/Off. In the answer modes the row keeps the two strings,
 * false at index 0 and true at index 1, builds a radio-button edit control and uses the combo box
 * editor. Every other mode uses the check box editor and builds no edit control. The row stores
 * its value as a string, and answers from the radio buttons or the Value setter are mapped back to
 * a bool by GetBoolValue before reaching the base row's SetPropertyValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.CPTypes;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents a property grid boolean row type.
	/// </summary>
	public class PropertyGridBooleanRow : PropertyGridRow
	{
		#region Fields (8) 
		
		private string[] _answerType;
		private string _value;
		
		private BaseEditControl _editControl;
		
		private PropertyEditorConstants.BoolDisplayType _questionType;
		
		/// <summary>
		/// Set while InitRow wires the radio buttons, so the first CheckedChanged event after that
		/// is ignored.
		/// </summary>
		private bool _initializing;
		/// <summary>
		/// Starts true, so the first Value assignment only stores the string. Later assignments set
		/// the flag around their SetPropertyValue call, so a re-entrant Value assignment from there
		/// does not push the value again.
		/// </summary>
		private bool _initialValue;
		private bool _checkBoxOnLeft;
		
		private bool _keepQuestionType;
		
		#endregion Fields 
		
		#region Properties (5) 
		
		/// <summary>
		/// Gets or sets a value indicating whether the question type is kept.
		/// </summary>
		public bool KeepQuestionType
		{
			get { return _keepQuestionType; }
			set { _keepQuestionType = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the check box is displayed on the left or on the right side of the cell
		/// </summary>
		public bool CheckBoxOnLeft
		{
			get { return _checkBoxOnLeft; }
			set { _checkBoxOnLeft = value; }
		}		
		
		/// <summary>
		/// Gets or sets the type of displayed boolean control, combo box or check box.
		/// </summary>
		[Browsable(false)]
		public PropertyEditorConstants.BoolDisplayType QuestionType
		{
			get { return _questionType; }
			set { _questionType = value; }
		}
		
		/// <summary>
		/// Gets or sets the row edit control.
		/// </summary>
		[Browsable(false)]
		public override BaseEditControl EditControl
		{
			get { return _editControl; }
			set { _editControl = value; }
		}
		
		/// <summary>
		/// Gets or sets the cell value.
		/// </summary>
		[Browsable(false)]
		public override object Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Null is ignored, and an equal string is not reapplied, so repeated assignments
				// cause no property writes.
				if (value != null)
				{
					string stringValue = value is string ? (string) value : value.ToString();
					if (_value != stringValue)
					{
						_value = stringValue;
						// The value column is at index 2. That cell is only written when it holds
						// a different value.
						if (Cells.Count > 2)
						{
							DataGridViewCell valueCell = Cells[2];
							if (!stringValue.Equals(valueCell.Value))
								valueCell.Value = stringValue;
						}
						// Example: right after construction the flag is true, so the first
						// assignment only stores the string and clears the flag. The second
						// assignment then calls SetPropertyValue.
						if (!_initialValue)
						{
							_initialValue = true;
							SetPropertyValue(_value);
						}
                        _initialValue = false;
					}
				}
			}
		}
		
		
		#endregion Properties 
		
		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGridBooleanRow"/> class using
		/// the specified <paramref name="questionType"/> and editor sign.
		/// </summary>
		/// <param name="questionType">The question type.</param>
		public PropertyGridBooleanRow(PropertyEditorConstants.BoolDisplayType questionType, bool checkBoxOnLeft, Image editorSign)
		{
			_questionType = questionType;
			_checkBoxOnLeft = checkBoxOnLeft;
			InitData(editorSign);
		}
		
		#endregion Constructors 
		
		#region Methods (11) 

		private void InitData(Image editorSign)
		{
			// Keeps the first Value assignment from writing back to the property; see the Value
			// setter.
			_initialValue = true;
			ValueType = typeof(string);
			switch (_questionType)
			{
				case PropertyEditorConstants.BoolDisplayType.YesNo:
					_answerType = new string[]
						{
							Properties.Resources.PropertyGridBooleanRow_Value_No,
							Properties.Resources.PropertyGridBooleanRow_Value_Yes
						};
					InitRow(editorSign);
					break;
				case PropertyEditorConstants.BoolDisplayType.OnOff:
					_answerType = new string[]
						{
							Properties.Resources.PropertyGridBooleanRow_Value_Off,
							Properties.Resources.PropertyGridBooleanRow_Value_On
						};
					
					InitRow(editorSign);
					break;
				// Any mode other than YesNo and OnOff gets the check box editor, and _answerType
				// and _editControl stay null.
				default:
					EditType = typeof(BooleanCheckBoxEditingControl);
					break;
			}
		}
		
		private void InitRow(Image editorSign)
		{
			_initializing = true;
			_editControl = new BoolEditControl(_answerType);
			EditType = typeof(BooleanEditingControl);
			BoolEditControl editControl = _editControl as BoolEditControl;
			editControl.TrueValue.CheckedChanged += TrueValue_CheckedChanged;
			editControl.FalseValue.CheckedChanged += FalseValue_CheckedChanged;
			EditorSign = editorSign;
			
			// With no sign image, the row falls back to the base default sign.
			if (EditorSign == null)
			{
				DefaultEditorSign = true;
			}			
		}
		
		public string[] RetrieveAnswerType()
		{
			return _answerType;
		}

		private void FalseValue_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton control = ((BoolEditControl) _editControl).FalseValue;
			UpdateBoolRowValue(control);
		}

		private void TrueValue_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton control = ((BoolEditControl) _editControl).TrueValue;
			UpdateBoolRowValue(control);
		}
		
		public override void SetPropertyValue(object value)
		{
			base.SetPropertyValue(GetBoolValue(value));
		}
		
		private void UpdateBoolRowValue(RadioButton control)
		{
			string value = control.Text;
			// A toggle raises CheckedChanged on both radio buttons. Only the button that became
			// checked writes, passing its answer text.
			if (!_initializing && control.Checked)
			{
				SetPropertyValue(value);
			}
			// Cleared after the first event either way, so only one event following InitRow is
			// skipped.
			_initializing = false;
		}
		
		public string GetValueForBooleanRow(bool value)
		{
			if (QuestionType != PropertyEditorConstants.BoolDisplayType.CheckBox)
			{
				string[] answerType = RetrieveAnswerType();
				if (value)
				{
					// Index 1 holds the true answer and index 0 the false one, as built in
					// InitData.
					return answerType[1];
				}
				return answerType[0];
			}
			return string.Empty;

		}
		
		public object GetBoolValue(object value)
		{
			
			if (QuestionType != PropertyEditorConstants.BoolDisplayType.CheckBox)
			{
				// Maps the answer text to its index. The false answer (0) gives false and the true
				// answer (1) gives true. Text that matches neither gives -1, which converts to
				// true.
				value = Convert.ToBoolean(Array.IndexOf(_answerType, value.ToString()));
			}
			else
			{
                // In check box mode the passed value is not used. Instead, the row's current Value
                // is parsed with the invariant culture: "True" or "False" convert, and a null
                // Value gives false.
                value = Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
			}
			
			return value;
		}

		public override bool IsCheckBoxIconHit(DataGridViewCellMouseEventArgs e, bool examineCheckBoxAttribute, bool examineMouseButtons)
		{
			bool result = false;
			// Rows with a check box attribute, and check box rows with the box on the left, use
			// the base hit test.
			if (CheckBoxAttribute != null || (_questionType == PropertyEditorConstants.BoolDisplayType.CheckBox && _checkBoxOnLeft))
			{
				result = base.IsCheckBoxIconHit(e, examineCheckBoxAttribute, examineMouseButtons);
			}
			else if (e != null &&
					e.ColumnIndex >=0 &&
					_questionType == PropertyEditorConstants.BoolDisplayType.CheckBox && !_checkBoxOnLeft &&
					e.ColumnIndex == 2 &&
					(!examineMouseButtons || (e.Clicks == 1 && e.Button == MouseButtons.Left)))
			{
				// Hit box for a check box on the right side of the value column. Its x is the row
				// left + 9 + left padding, and its y is the row height − box height − 5. It is
				// then compared with e.Location. When examineMouseButtons is set, only a single
				// left click counts. Example: with a 20-pixel row and a 13-pixel box, y = 2.
				Rectangle rowBounds = (((PropertyEditorGridView) DataGridView).GetRowDisplayRectangle(Index, false));
                Size imageSize = PropertyEditorConstants.CheckBoxSize;
				Rectangle rect = Rectangle.Empty;
				rect = new Rectangle(rowBounds.Left + 9 + Padding.Left, rowBounds.Height - imageSize.Height - 5, imageSize.Width, imageSize.Height);
				result = rect.Contains(e.Location);
			}
			else if (e != null && 
				e.ColumnIndex >=0 &&
                _questionType == PropertyEditorConstants.BoolDisplayType.CheckBox && _checkBoxOnLeft &&
				e.ColumnIndex == 0 &&
				(!examineMouseButtons || (e.Clicks == 1 && e.Button == MouseButtons.Left)))
			{
				Rectangle rowBounds = (((PropertyEditorGridView)DataGridView).GetRowDisplayRectangle(Index, false));
				Size imageSize = PropertyEditorConstants.CheckBoxSize;
				Rectangle rect = Rectangle.Empty;
				rect = new Rectangle(rowBounds.Left + 6 + Padding.Left, rowBounds.Height - 18, imageSize.Width, imageSize.Height);
				result = rect.Contains(e.Location);
			}

			return result;
		}
		#endregion Methods 
	}
}
