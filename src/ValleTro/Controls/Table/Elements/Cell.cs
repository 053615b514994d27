using System;
using System.Drawing;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// One value of a table, with its type, the decimals it is shown with, the range an
	/// edited value is kept in and its colours. Color.Empty takes the colour of the column.
	/// </summary>
	[Serializable]
	public class Cell
	{
		private Type _valueType;
		private int _decimals;
		private object _minValue;
		private object _maxValue;
		private object _defaultValue;
		private object _value;
		private bool _readOnly;
		private Color _foreColor = Color.Empty;
		private Color _backColor = Color.Empty;

		/// <param name="valueType">Type of the value; an edited value is converted to it.</param>
		/// <param name="decimals">Decimal places shown for a floating point value.</param>
		/// <param name="minValue">Smallest value an edit may set.</param>
		/// <param name="maxValue">Largest value an edit may set.</param>
		/// <param name="defaultValue">Value set when an edit leaves the cell empty.</param>
		/// <param name="value">The value.</param>
		/// <param name="readOnly">If set to <c>true</c> the cell can't be edited.</param>
		public Cell(Type valueType, int decimals, object minValue, object maxValue, object defaultValue, object value, bool readOnly)
		{
			_valueType = valueType;
			_decimals = decimals;
			_minValue = minValue;
			_maxValue = maxValue;
			_defaultValue = defaultValue;
			_value = value;
			_readOnly = readOnly;
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; }
		}

		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}

		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		/// <summary>
		/// The value as shown in the table: floating point values with the cell's decimals.
		/// </summary>
		internal string FormatValue()
		{
			if (_value == null)
				return string.Empty;
			if (_value is double || _value is float || _value is decimal)
				return Convert.ToDouble(_value).ToString("F" + _decimals);
			return _value.ToString();
		}

		/// <summary>
		/// Converts an edited text to the cell's type, kept within its range; empty text gives the
		/// default value.
		/// </summary>
		internal object ParseValue(string text)
		{
			if (string.IsNullOrEmpty(text))
				return _defaultValue;
			object parsed = _valueType == null ? text : Convert.ChangeType(text, _valueType);
			IComparable comparable = parsed as IComparable;
			if (comparable != null)
			{
				if (_minValue != null && comparable.CompareTo(Convert.ChangeType(_minValue, parsed.GetType())) < 0)
					return Convert.ChangeType(_minValue, parsed.GetType());
				if (_maxValue != null && comparable.CompareTo(Convert.ChangeType(_maxValue, parsed.GetType())) > 0)
					return Convert.ChangeType(_maxValue, parsed.GetType());
			}
			return parsed;
		}
	}
}
