using System;
using System.Resources;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public class QUARORIOPropertyEditorLabelAttribute : QUARORIOLabelAttribute
	{
		#region Variables
		private string _valueDescription;
		private string _valueDescriptionSearch;

		/// <summary>
		/// the resource key of the description
		/// </summary>
		public string ValueDescriptionSearch
		{
			get { return _valueDescriptionSearch; }
			set
			{
				_valueDescriptionSearch = value;
				// Re-reads label and description together, so the description key may be set
				// before or after the resource type and label key.
				SetLabel(ResourceType, SearchValue);
			}
		}

		/// <summary>
		/// long description of the label, can be a template for the real description
		/// ie: '%Description_for_Object%' - will get the value for the property 'Description_for_Object'
		/// </summary>
		public string ValueDescription
		{
			get { return _valueDescription; }
			set
			{
				_valueDescription = value;
			}
		}
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="label">the Label</param>
		/// <param name="description">the Description</param>
		public QUARORIOPropertyEditorLabelAttribute(string label, string description) : base(label)
		{
			_valueDescription = description;
		}
		#endregion

		#region Properties
		#endregion

		#region Methods

		protected override void SetLabel(Type resourceType, string searchValue)
		{
			base.SetLabel(resourceType, searchValue);
			if (null != resourceType && null != _valueDescriptionSearch)
			{
				// This lookup uses the current UI culture, not the thread culture used for the
				// label, and creates a new manager on each call.
				ResourceManager manager = new ResourceManager(resourceType.FullName, resourceType.Assembly);
				// A missing key sets the description to null, replacing the text given to the
				// constructor.
				_valueDescription = manager.GetString(_valueDescriptionSearch);
			}
		}
		#endregion
	}
}
