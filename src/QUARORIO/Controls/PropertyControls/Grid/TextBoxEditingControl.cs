/*
 * Hosts a TextBox as the grid's in-cell text editor, with optional numeric input filtering. Filter
 * and DecimaPlaces build a regular expression from the current culture's negative sign and decimal
 * separator, and the text is kept equal to the first match of that expression in it. OnKeyPress
 * refuses a keystroke whose resulting text would not match in full. OnTextChanged trims text that
 * arrives by other routes, and _changeInPorgress tells the two paths apart. Every accepted change
 * marks the current cell dirty, so the grid reads the new text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Media;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using QUARORIO.Controls.Properties;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents the textbox edtiting control.
	/// </summary>
	public class TextBoxEditingControl : TextBox, IDataGridViewEditingControl
	{
		#region Fields (7) 
		
		private DataGridView _dataGridView;
		private bool _valueChanged;
		private int _rowIndex;
		/// <summary>
		/// The maximum of 255 allows up to 255 digits after the separator, which in practice sets
		/// no limit.
		/// </summary>
		private byte _decimalPlaces = byte.MaxValue;
		
		/// <summary>
		/// Set when a keystroke has already been checked, or when OnTextChanged rewrites Text
		/// itself. The next OnTextChanged then skips the filter and clears the flag.
		/// </summary>
		private bool _changeInPorgress;
		
		private string _currentFilterPattern = string.Empty;
		private string _customFilterPattern = string.Empty;
		private FilterType _filter;
		
		/// <summary>
		/// Null under NoFilter; otherwise it is compiled from _currentFilterPattern.
		/// </summary>
		private Regex _regexFilter;
		
		#endregion Fields 
		
		#region Public Properties (4) 
		
		/// <summary>
		/// Specifies what data filter should be applied to the text box entered text.
		/// </summary>
		[Category("Filter"), DefaultValue(FilterType.NoFilter)]
		public FilterType Filter
		{
			get { return _filter; }
			set
			{
				_filter = value;
				switch (_filter)
				{
					case FilterType.NoFilter:
						_currentFilterPattern = GetFilterPattern(FilterType.NoFilter, _decimalPlaces);
						_regexFilter = null;
						break;
					case FilterType.WholeNumber:
						_currentFilterPattern = GetFilterPattern(FilterType.WholeNumber, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
					case FilterType.DecimalNumber:
						_currentFilterPattern = GetFilterPattern(FilterType.DecimalNumber, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
					case FilterType.NegativeWholeNumber:
						_currentFilterPattern = GetFilterPattern(FilterType.NegativeWholeNumber, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
					case FilterType.NegativeDecimalNumber:
						_currentFilterPattern = GetFilterPattern(FilterType.NegativeDecimalNumber, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
					case FilterType.PositiveWholeNumber:
						_currentFilterPattern = GetFilterPattern(FilterType.PositiveWholeNumber, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
					case FilterType.PositiveDecimalNumber:
						_currentFilterPattern = GetFilterPattern(FilterType.PositiveDecimalNumber, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
					default:
						_currentFilterPattern = GetFilterPattern(_filter, _decimalPlaces);
						_regexFilter = new Regex(_currentFilterPattern);
						break;
				}
				
				if (_filter != FilterType.NoFilter)
				{
					// Trims the existing text to the pattern's first match. Example: WholeNumber
					// with "-" as the negative sign turns "-12.5" into "-12". Text such as "ab12"
					// becomes empty, because the pattern already matches the empty string at
					// position 0.
					Text = _regexFilter.Match(Text).Value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the number of decimal places to accept after the decmail 'point'.
		/// </summary>
		/// <exception cref="Exception">Decimal places can not be smaller then 1.</exception>
		[Category("Filter"), DefaultValue(byte.MaxValue)]
		public byte DecimaPlaces
		{
			get { return _decimalPlaces; }
			set
			{
				// Zero is refused. Any value from 1 to 255 rebuilds the regex for the current
				// filter and trims the text again.
				if (value < 1)
				{
					throw new Exception("Decimal places can not be smaller then 1.");
				}
				_decimalPlaces = value;
				_currentFilterPattern = GetFilterPattern(_filter, _decimalPlaces);
				_regexFilter = new Regex(_currentFilterPattern);
				Text = _regexFilter.Match(Text).Value;
			}
		}
		
		#endregion Public Properties 
		
		#region IDataGridViewEditingControl Members (9)

		#region Properties (8) 

		public bool RepositionEditingControlOnValueChange
		{
			get
			{
				return false;
			}
		}

		public DataGridView EditingControlDataGridView
		{
			get
			{
				return _dataGridView;
			}
			set
			{
				_dataGridView = value;
			}
		}

		public bool EditingControlValueChanged
		{
			get
			{
				return _valueChanged;
			}
			set
			{
				_valueChanged = value;
			}
		}

		public Cursor EditingPanelCursor
		{
			get { return Cursor; }
		}

		public object EditingControlFormattedValue
		{
			get
			{
				return Text;
			}
			set
			{
				if (value != null)
				{
					// Password rows show the row's own Value rather than the formatted value
					// handed in. A null value sets an empty string.
					if (_dataGridView.Rows[_rowIndex] is PropertyGridQuarorioPasswordRow)
					{
						Text = ((PropertyGridQuarorioPasswordRow) _dataGridView.Rows[_rowIndex]).Value.ToString();
					}
					else
					{
					Text = value.ToString();
				}
				}
				else
				{
					Text = string.Empty;
				}
			}
		}

		public int EditingControlRowIndex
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

		#endregion Properties 

		#region Constructors (1) 

		public TextBoxEditingControl()
		{
		}

		#endregion Constructors 

		#region Methods (10) 

		public void PrepareEditingControlForEdit(bool selectAll)
		{
            // No preparation needs to be done.
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			// Unlike the Boolean editors, colours are applied only when a style is passed. Both
			// paths need the grid and the row index to be set already.
			if (dataGridViewCellStyle != null)
			{
				Font = dataGridViewCellStyle.Font;
				ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
				BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
			}
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return EditingControlFormattedValue;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			return true;
		}

		protected override void OnEnter(EventArgs e)
		{
			// Selecting all text on entry lets typing replace the whole value. Under a filter,
			// OnKeyPress then tests the typed character alone against the pattern.
			SelectionStart = 0;
			SelectionLength = Text.Length;
			base.OnEnter(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Without a filter, every change is accepted and reported.
			if (_filter == FilterType.NoFilter)
			{
				_valueChanged = true;
				EditingControlDataGridView.NotifyCurrentCellDirty(true);
				base.OnTextChanged(e);
			}
			else
			{
				// Already checked: either OnKeyPress accepted the keystroke, or this is the nested
				// call that sees the trimmed text.
				if (_changeInPorgress)
				{
					_valueChanged = true;
					EditingControlDataGridView.NotifyCurrentCellDirty(true);
					base.OnTextChanged(e);
					_changeInPorgress = false;
				}
				else
				{
					// Text from other routes, such as paste or code, is cut to its first match.
					// Example: under PositiveWholeNumber, pasted "12ab" matches "12", so Text is
					// set to "12". The nested call reports that change and clears the flag, and
					// this outer call then reports again.
					string matchedValue = _regexFilter.Match(Text).Value;
					if (matchedValue != Text)
					{
						_changeInPorgress = true;
						Text = matchedValue;
					}
					_valueChanged = true;
					EditingControlDataGridView.NotifyCurrentCellDirty(true);
					base.OnTextChanged(e);
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Base handlers still see Return. Suppressing the key press keeps it from reaching
			// OnKeyPress and the text box.
			if (e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Control characters, such as Backspace (8), always pass, because any text they change
			// is filtered in OnTextChanged.
			if (char.IsControl(e.KeyChar) || _filter == FilterType.NoFilter)
			{
				base.OnKeyPress(e);
				return;
			}

			StringBuilder testSB = new StringBuilder();
			// Builds the text as it would be after the key replaces the current selection.
			// Example: typing "-" with "12" and the caret at the end gives "12-", whose first
			// match under WholeNumber is "12", so the key is refused. Typed at the start, it gives
			// "-12", which is accepted.
			testSB.Append(Text.Substring(0, SelectionStart));
			testSB.Append(e.KeyChar);
			testSB.Append(Text.Substring(SelectionStart + SelectionLength));
			
			string testString = testSB.ToString();
			// Accepted only when the first match is the whole candidate text.
			if (_regexFilter.Match(testString).Value != testString)
			{
				e.Handled = true;
				SystemSounds.Beep.Play();
			}
			else
			{
				// Tells OnTextChanged that the resulting change needs no further filtering.
				_changeInPorgress = true;
			}
			base.OnKeyPress(e);
		}

		#endregion Methods 
		#endregion
		/// <summary>
		/// Gets the filter string 
		/// </summary>
		/// <param name="filter">The flter text value.</param>
		/// <param name="decimalPlaces">The number of decimal places.</param>
		/// <returns>The needed filter tring value</returns>
		private string GetFilterPattern(FilterType filter, byte decimalPlaces)
		{
			// Reads the culture at call time. Patterns are only rebuilt when Filter or
			// DecimaPlaces is set, so a later culture change has no effect until then.
			NumberFormatInfo numberFormatInfo = Thread.CurrentThread.CurrentCulture.NumberFormat;
			switch (filter)
			{
				case FilterType.NoFilter:
					return "";
				case FilterType.WholeNumber:
					return @"[" + numberFormatInfo.NegativeSign + @"]?\d*";
				case FilterType.DecimalNumber:
					// Example with "-", "." and 2 places: [-]?\d*[.]?\d{0,2} accepts "-3.14" but
					// trims "3.14159" to "3.14".
					return @"[" + numberFormatInfo.NegativeSign + @"]?\d*[" + numberFormatInfo.NumberDecimalSeparator + @"]?\d{0," + decimalPlaces + @"}";
				case FilterType.NegativeWholeNumber:
					// The sign is required, so the first character typed into an empty box must be
					// the negative sign.
					return @"[" + numberFormatInfo.NegativeSign + @"]\d*";
				case FilterType.NegativeDecimalNumber:
					return @"[" + numberFormatInfo.NegativeSign + @"]\d*[" + numberFormatInfo.NumberDecimalSeparator + @"]?\d{0," + decimalPlaces + @"}";
				case FilterType.PositiveWholeNumber:
					// Positive patterns contain no sign character, so a typed negative sign is
					// always refused.
					return @"\d*";
				case FilterType.PositiveDecimalNumber:
					return @"\d*[" + numberFormatInfo.NumberDecimalSeparator + @"]?\d{0," + decimalPlaces + @"}";
				default:
					return "";
			}
		}
		
		/// <summary>
		/// Represents the type of filter that should be applied to input data {text}. Each filter can apply different data types filtering.
		/// </summary>
		public enum FilterType : byte
		{
			/// <summary>
			/// No filtering should be applied.
			/// </summary>
			NoFilter,
			/// <summary>
			/// Applies whole number filtering.
			/// </summary>
			WholeNumber,
			/// <summary>
			/// Applies decimal number filtering.
			/// </summary>
			DecimalNumber,
			/// <summary>
			/// Applies positive whole number filtering.
			/// </summary>
			PositiveWholeNumber,
			/// <summary>
			/// Applies positive decimal number filtering.
			/// </summary>
			PositiveDecimalNumber,
			/// <summary>
			/// Applies negative whole number filtering.
			/// </summary>
			NegativeWholeNumber,
			/// <summary>
			/// Applies negative decimal number filtering.
			/// </summary>
			NegativeDecimalNumber
		}
	}
}
