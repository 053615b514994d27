using System;
using System.ComponentModel;
using QUARORIO.CPTypes;


namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents a property grid default row type.
	/// </summary>
	public class PropertyGridDefaultRow : PropertyGridRow
	{
		#region Fields (3) 
		
		private BaseEditControl _editControl;
		private bool _filterNumberTypes;
		private object _value;
		
		#endregion Fields 
		
		#region Properties (3) 
		
		public bool FilterNumberTypes
		{
			get { return _filterNumberTypes; }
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
			get { return _value; }
			set
			{
				// A value that breaks the min/max limits is dropped silently and the previous
				// value is kept.
				if (!IsMinMaxViolatedUntyped(value))
					_value = value;
			}
		}
		
		#endregion Properties 
		
		#region Constructors (1) 
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGridDefaultRow"/> class using the specified
		/// <paramref name="valueType"/>.
		/// </summary>
		/// <param name="valueType">The type of values displayed by the control.</param>
        /// <param name="filterNumberTypes">Indicates whether to apply only number values to the new row or any type.</param>
		public PropertyGridDefaultRow(Type valueType, bool filterNumberTypes)
		{
			ValueType = valueType;
			_filterNumberTypes = filterNumberTypes;
			InitData();
		}
		#endregion Constructors 
		
		#region Methods (2) 
		
		private void InitData()
		{
			EditType = typeof(TextBoxEditingControl);
		}
		
		/// <summary>
		/// Sets the row value and reflect the changes in the associated object
		/// </summary>
		/// <param name="value">The value that that will be assigned.</param>
		public override void SetPropertyValue(object value)
		{
			// DBNull comes from an emptied cell: a char property becomes a space and a string
			// property becomes an empty string.
			if (Descriptor.PropertyType == typeof(char) && value == DBNull.Value)
				value = ' ';
			else if (Descriptor.PropertyType == typeof(string) && value == DBNull.Value)
				value = string.Empty;

			// Any other type gets zero converted to the property type. That value is written back
			// to the value cell (index 2) so the display matches.
			if (value == DBNull.Value)
			{
				value = Descriptor.Converter.ConvertTo(0, Descriptor.PropertyType);
				Cells[2].Value = value;
			}
			base.SetPropertyValue(value);
		}
		#endregion Methods 
	}
}
