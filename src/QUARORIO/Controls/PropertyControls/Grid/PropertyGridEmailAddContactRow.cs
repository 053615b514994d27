/*
 * Models a property grid row whose editor collects email contacts. The row keeps a plain string
 * value and owns an edit control that points back to it through HostRow. Releasing a key in the
 * contacts text box, or using the add-contact action, rebuilds an EmailAddress from the box's text
 * and pushes it to the property through SetPropertyValue.
 */
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.Controls.EmailAddContactItem;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents the email add contact property grid row.
	/// </summary>
	public class PropertyGridEmailAddContactRow : PropertyGridRow
	{
		#region Fields (2) 
		
		private string _value = string.Empty;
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
				// Null is stored as an empty string, so Value never returns null.
				if (value == null)
					_value = string.Empty;
				else
					_value = value.ToString();
			}
		}
		
		[Browsable(false)]
		public override BaseEditControl EditControl
		{
			get { return _editControl; }
			set { _editControl = value; }
		}
		
		#endregion Properties 
		
		#region Constructors (1) 
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyGridEmailAddContactRow"/> class.
		/// </summary>
		public PropertyGridEmailAddContactRow()
		{
			Init();
		}
		#endregion Constructors 
		
		#region Methods (3) 
		
		private void Init()
		{
            EditType = typeof(EmailAddContactEditingControl);
			ValueType = typeof(string);
			EditorSign = Controls.Properties.Resources.EmailAddBtnImg;
			EmailAddContactEditControl control = new EmailAddContactEditControl();
			control.HostRow = this;
            _editControl = control;			
			control.EmailContacts.KeyUp += editControl_KeyUp;
			control.AddContactClick += editControl_AddContactClick;
		}

		/// <summary>
		/// Sets the row value and reflect the changes in the associated object
		/// </summary>
		/// <param name="value">The value.</param>
		public override void SetPropertyValue(object value)
		{
            // Strings become an EmailAddress and EmailAddress values pass through. Anything else,
            // null included, becomes a new EmailAddress built with no arguments, so the base row
            // always receives an EmailAddress.
            if (value != null && value is string)
            {
                value = new EmailAddress(value.ToString());
            }
            else if (!(value is EmailAddress))
            {
                value = new EmailAddress();
            }
			base.SetPropertyValue(value);
		}
		
		private void editControl_KeyUp(object sender, System.EventArgs e)
		{
			UpdateValue();
		}

		private void editControl_AddContactClick(object sender, System.EventArgs e)
		{
			UpdateValue();
		}

		private void UpdateValue()
		{
            // Runs on every key release, so the property follows the text as it is typed, not only
            // when editing ends.
            EmailAddress value = new EmailAddress(((EmailAddContactEditControl)EditControl).EmailContacts.Text);
			SetPropertyValue(value);
		}
		#endregion Methods 
	}
}
