using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes;


namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents the property grid custom editor row type.
	/// </summary>
	public class PropertyGridCustomEditorRow : PropertyGridRow
	{
		#region Fields (2) 
		
		private object _value;
		private BaseEditControl _editControl;
		
		#endregion Fields 
		
		#region Properties (2) 
		
		public override object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		
		public override BaseEditControl EditControl
		{
			get { return _editControl; }
			set { _editControl = value; }
		}
		
		#endregion Properties 
		
		#region Constructors (1) 
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGridCustomEditorRow"/> class.
		/// </summary>
		/// <param name="browseIcon">The custom editor browse image.</param>
		/// <param name="valueType">The type of the value.</param>
        public PropertyGridCustomEditorRow(Image browseIcon, Type valueType)
		{
			// Edited through a button control. The value is stored as given, with no conversion or
			// range check. Without an icon, the default browse image is shown.
			EditType = typeof(ButtonEditingControl);
			ValueType = valueType;
			if (browseIcon != null)
			{
				EditorSign = browseIcon;
			}
			else
			{
				EditorSign = PropertyEditorResource.Browse;
			}			
		}
		#endregion Constructors 
	}
}
