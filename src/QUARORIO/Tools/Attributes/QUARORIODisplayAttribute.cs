using System;
using System.Resources;
using QUARORIO.BasicTools.Caches;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Texts given in the constructor are fallbacks; when ResourceType is set they are replaced
	/// lazily by localized strings found under the search values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class QUARORIODisplayAttribute : QUARORIOAttribute
	{
		private string _display;
		private string _category;
		private string _description;
		private string _update;
		private bool _readOnly;
		private string _source;
		private string _shortDescSource;
		private bool _ignoreShortDesc;
		private string _readOnlySource;
		private ushort _priority;
		private bool _showSaveDialog;
		private bool _enableNoExistingFileSelection;
		private System.Type _resourceType;
		private string _displayNameSearchValue;
		private string _categoryNameSearchValue;
		private string _displayDescriptionSearchValue;
		private bool _maskPassword;
		private string _defaultValueMethod;
		private string _minimumValueMethod;
		private string _maximumValueMethod;
		private string _incrementValueMethod;
		private string _incrementStep;
		private bool _containsDefaultValue;
		private bool _showCheckBoxInactiveProperty;
		private bool _checkBoxInactivePropertyChecked;
		private string _inactivePropertyText;
		private string _inactivePropertyTextSearchValue;
		private string _checkBoxInactivePropertyCheckedPropertyName;
		private bool _resourceResolutionUpToDate;
		private string _fileFilter;
		
		/// <summary>
		/// Null arguments become empty strings so the getters and IsGroupable can compare with
		/// string.Empty without null checks.
		/// </summary>
		public QUARORIODisplayAttribute() : this(null, null, null)
		{
		}

		public QUARORIODisplayAttribute(string displayName, string categoryName, string displayDescription)
		{
			_display = string.Empty;
			if(displayName != null)
			{
				_display = displayName;
			}
			_category = string.Empty;
			if(categoryName != null)
			{
				_category = categoryName;
			}
			_description = string.Empty;
			if(displayDescription != null)
			{
				_description = displayDescription;
			}
			_update = string.Empty;
			_source = string.Empty;
			_shortDescSource = string.Empty;
			_readOnlySource = string.Empty;
			_defaultValueMethod = string.Empty;
			_minimumValueMethod = string.Empty;
			_maximumValueMethod = string.Empty;
			_incrementValueMethod = string.Empty;
			_incrementStep = string.Empty;
			// Defaults to checked, unlike the other boolean options, which default to false.
			_checkBoxInactivePropertyChecked = true;
			_inactivePropertyText = string.Empty;
			_checkBoxInactivePropertyCheckedPropertyName = string.Empty;
			_inactivePropertyTextSearchValue = string.Empty;
			_fileFilter = string.Empty;
		}

		/// <summary>
		/// This property describes where to look for the localized values of the inactive property text
		/// </summary>
		public string InactivePropertyTextSearchValue
		{
			get
			{
				return _inactivePropertyTextSearchValue;
			}
			set
			{
				_inactivePropertyTextSearchValue = value;
				// Clearing the flag makes the next read of a localized text resolve resources
				// again.
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Display Name for the Property in the Layout of the Property Window
		/// </summary>
		public string DisplayName
		{
			get
			{
				//resolve internationalized values here if ResourceType is given!
				SetLabel();

				// SetLabel runs on each read but only does work after ResourceType or a search
				// value changed.
				return _display;
			}
			set
			{
				_display = value ?? string.Empty;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Category Name for the Property in the Layout of the Property Window
		/// </summary>
		public string Category
		{
			get
			{
				//resolve internationalized values here if ResourceType is given!
				SetLabel();

				return _category;
			}
			set
			{
				_category = value ?? string.Empty;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Description for the Property in the Layout of the Property Window
		/// </summary>
		public string Description
		{
			get
			{
				//resolve internationalized values here if ResourceType is given!
				SetLabel();
				
				return _description;
			}
			set
			{
				_description = value ?? string.Empty;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// If there is a property which updates automatically the ShortDescription property of a given object (all shortdescriptions should have the same format)
		/// Description for the Property in the Layout of the Property Window
		/// </summary>
		/// <remarks>It assumes that the ShortDescription will be updated by a property which has the value of this string</remarks>
		public string UpdatePropertyName
		{
			get
			{
				return _update;
			}
			set
			{
				// Null is stored as empty so IsGroupable's comparison with string.Empty holds.
				_update = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Set to make the Property Read Only in the Layout of the Property Window
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				_readOnly = value;
			}
		}

		/// <summary>
		/// If there is a custom source for a collection of possible values for the property 
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) QUARORIOPropertyItemCollection [method name](void)
		/// 
		/// </summary>
		/// <remarks>This will happen only for a datatype other than enum! if its type is enum it will use the QUARORIOLabelAttribute</remarks>
		public string SourceName
		{
			get
			{
				return _source;
			}
			set
			{
				_source = value ?? string.Empty;
			}
		}


		/// <summary>
		/// If there is a custom source for a short description of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) string [method name](void)
		/// </summary>
		public string ShortDescSource
		{
			get
			{
				return _shortDescSource;
			}
			set
			{
				_shortDescSource = value ?? string.Empty;
			}
		}

		/// <summary>
		/// is there a short description for the property?
		/// </summary>
		public bool IgnoreShortDesc
		{
			get
			{
				return _ignoreShortDesc;
			}
			set
			{
				_ignoreShortDesc = value;
			}
		}
		
		/// <summary>
		/// If there is a custom permit for modification of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) bool [method name](void)
		/// </summary>
		public string ReadOnlySource
		{
			get
			{
				return _readOnlySource;
			}
			set
			{
				_readOnlySource = value ?? string.Empty;
			}
		}

		/// <summary>
		/// used to sort in which order properties are displayed in property grid
		/// </summary>
		public ushort Priority
		{
			get
			{
				return _priority;
			}
			set
			{
				_priority = value;
			}
		}

		/// <summary>
		/// If the property is a file path, should it offer the save dialog instead of open dialog
		/// </summary>
		public bool ShowSaveDialog
		{
			get
			{
				return _showSaveDialog;
			}
			set
			{
				_showSaveDialog = value;
			}
		}

		/// <summary>
		/// In Case of the file path, allows to enable the save dialog but select a non exsiting file.
		/// Needed for saving profiles.
		/// </summary>
		public bool EnableNoExistingFileDialog
		{
			get
			{
				return _enableNoExistingFileSelection;
			}
			set
			{
				_enableNoExistingFileSelection = value; 
			}
		}

		/// <summary>
		/// The Resource Type to use for internationalization
		/// </summary>
		public System.Type ResourceType
		{
			get
			{
				return _resourceType;
			}
			set
			{
				_resourceType = value;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Search String for DisplayName
		/// </summary>
		public string DisplayNameSearchValue
		{
			get
			{
				return _displayNameSearchValue;
			}
			set
			{
				_displayNameSearchValue = value;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Search String for CategoryName
		/// </summary>
		public string CategoryNameSearchValue
		{
			get
			{
				return _categoryNameSearchValue;
			}
			set
			{
				_categoryNameSearchValue = value;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Search String for DisplayDescription
		/// </summary>
		public string DisplayDescriptionSearchValue
		{
			get
			{
				return _displayDescriptionSearchValue;
			}
			set
			{
				_displayDescriptionSearchValue = value;
				_resourceResolutionUpToDate = false;
			}
		}

		/// <summary>
		/// Should the Text of the Property be masked e.g. a Password
		/// </summary>
		public bool MaskPassword
		{
			get
			{
				return _maskPassword;
			}
			set
			{
				_maskPassword = value;
			}
		}

		/// <summary>
		/// If there is a custom value for the default value of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) string [methodName](void)
		/// 
		/// </summary>
		public string DefaultValueMethod
		{
			get
			{
				return _defaultValueMethod;
			}
			set
			{
				// Unlike the source name setters, these setters keep null as given.
				_defaultValueMethod = value;
 			}
		}

		/// <summary>
		/// If there is a custom value for the minimum value of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) string [methodName](void)
		/// 
		/// </summary>
		public string MinimumValueMethod
		{
			get
			{
				return _minimumValueMethod;
			}
			set
			{
				_minimumValueMethod = value;
			}
		}

		/// <summary>
		/// If there is a custom value for the maximum value of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) string [methodName](void)
		/// 
		/// </summary>
		public string MaximumValueMethod
		{
			get
			{
				return _maximumValueMethod;
			}
			set
			{
				_maximumValueMethod = value;
			}
		}

		/// <summary>
		/// If there is a custom value for the increment value of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) string [methodName](void)
		/// 
		/// </summary>
		public string IncrementValueMethod
		{
			get
			{
				return _incrementValueMethod;
			}
			set
			{
				_incrementValueMethod = value; 
			}
		}

		/// <summary>
		/// If there is a custom value for increment step of the property
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) string [methodName](void)
		/// 
		/// </summary>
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

		/// <summary>
		/// Does the value of the property have a default value?
		/// </summary>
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

		/// <summary>
		/// Should the grid row of the property have an inactive property type CheckBox
		/// </summary>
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

		/// <summary>
		/// Is the inactive property CheckBox of the grid row checked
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
			}
		}

		/// <summary>
		/// Display name of the CheckBox Text in the Property Grid
		/// </summary>
		public string InactivePropertyText
		{
			get
			{
				//resolve internationalized values here if ResourceType is given!
				SetLabel();

				return _inactivePropertyText;
			}
			set
			{
				// Does not clear the resolution flag, so a later resolve only replaces this text
				// if a resource is found for its search value.
				_inactivePropertyText = value;
			}
		}

		/// <summary>
		/// If there is a custom source for the checked value of the CheckBoxInactivePropertyCheckedText property.
		/// 
		/// Should be a member method of the holding instance with following signature:
		/// 
		/// (public|protected) bool [methodName](void)
		/// 
		/// </summary>
		public string CheckBoxInactivePropertyCheckedPropertyName
		{
			get
			{
				return _checkBoxInactivePropertyCheckedPropertyName;
			}
			set
			{
				_checkBoxInactivePropertyCheckedPropertyName = value;
			}
		}

		/// <summary>
		/// Properties of several selected objects can be merged into one grid row only when neither
		/// uses a value source or update property and both show the same localized texts and
		/// read-only state.
		/// </summary>
		public bool IsGroupable(QUARORIODisplayAttribute secondAttribute)
		{
			if (secondAttribute == null) 
				return false;

			if (SourceName != string.Empty || secondAttribute.SourceName != string.Empty) 
				return false;

			if (UpdatePropertyName != string.Empty || secondAttribute.UpdatePropertyName != string.Empty) 
				return false;

			// These reads trigger resource resolution on both attributes, so localized texts are
			// compared.
			if (DisplayName != secondAttribute.DisplayName) 
				return false;

			if (Category != secondAttribute.Category) 
				return false;

			if (Description != secondAttribute.Description) 
				return false;

			if (ReadOnly != secondAttribute.ReadOnly) 
				return false;

			return true;
		}

		private void SetLabel()
		{
			// Without a ResourceType nothing is resolved and the flag stays false; the next read
			// checks again but does no work.
			if (!_resourceResolutionUpToDate && _resourceType != null)
			{
				ResourceManager temp = ResourceManagerCache.GetResourceManager(_resourceType.FullName, _resourceType.Assembly);

				// Each text keeps its constructor value when its search key is null or the
				// resource is missing or empty.
				ResolveResource(temp, _categoryNameSearchValue, ref _category);
				ResolveResource(temp, _displayNameSearchValue, ref _display);
				ResolveResource(temp, _displayDescriptionSearchValue, ref _description);
				ResolveResource(temp, _inactivePropertyTextSearchValue, ref _inactivePropertyText);

				// Set only after all four texts are resolved, so a failure in GetString leaves the
				// flag false and resolution is retried on the next read.
				_resourceResolutionUpToDate = true;
			}
		}

		private void ResolveResource(ResourceManager temp, string searchKey, ref string contentHolder)
		{
			if (searchKey != null)
			{
				string resource = temp.GetString(searchKey);
				// An empty resource string is treated as missing, so the previous text is kept.
				if (!string.IsNullOrEmpty(resource)) 
				{
					contentHolder = resource;
				}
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
	}
}
