/*
 * Wraps one property of one or more selected objects for a property grid. The constructor reads
 * the property info from the first base object, takes display text, priority and read-only state
 * from its QUARORIODisplayAttribute, builds child properties through a nested QUARORIOPropertyPage
 * for a single reference-type value, and assembles the attribute array the grid sees. Accessors
 * obtained from the provider for the first object then answer the allowed-value,
 * short-description, dynamic read-only, default, minimum, maximum and increment queries, each
 * against _base[0]. Translate later swaps display, description and category for resource strings
 * and category prefixes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using QUARORIO.BasicTools.Caches;

namespace QUARORIO.Tools.Attributes
{
	public class QUARORIOProperty
	{
		/// <summary>
		/// Static, so it is shared by all instances: once any lookup throws
		/// MissingManifestResourceException, Translate skips resource lookups for every property
		/// from then on, since this class never clears it.
		/// </summary>
		private static bool s_missingManifest;

		/// <summary>
		/// Holds more than one object only for multi-select; every accessor-based query uses only
		/// the first element.
		/// </summary>
		private readonly object[] _base;
		private readonly Type _type;

		private readonly Attribute[] _attributes;

		private readonly QUARORIOPropertyInfo _property;
		private readonly string _updatePropertyName;

		private readonly PropertyDescriptorCollection _children;

		private readonly QUARORIODisplayAttribute _displayAttr;

		private readonly string _name = string.Empty;
		/// <summary>
		/// Empty unless multiSelect; when set, Category returns it and Description prefixes the
		/// category.
		/// </summary>
		private readonly string _title = string.Empty;

		/// <summary>
		/// Not readonly because Translate rewrites these texts after construction.
		/// </summary>
		private string _category = string.Empty;
		private string _description = string.Empty;
		private string _display = string.Empty;

		private readonly IBasicPropertyInfo _propInfo;


		private readonly bool _canRead;
		private readonly bool _canWrite;

		private readonly bool _showSaveDialog;

		private ushort _priority;

        private readonly QUARORIOPropertyItemCollection _collection;

		/// <summary>
		/// Propertyrelated Accessors
		/// </summary>
		private readonly IPropertyRelatedAccessors _accessors;

		/// <summary>
		/// Returns early when the property info, its base objects, the first base object or its
		/// basic property info is missing, leaving every field at its initial value.
		/// </summary>
		public QUARORIOProperty(PropertyProviderCache providerCache,QUARORIOPropertyInfo quarorioPropInfo, bool multiSelect, bool forceReadOnly, Type resourceSource, string[] categories, bool forceSplit)
		{
			if (quarorioPropInfo == null)
				return;

			object[] gMeP = quarorioPropInfo.GetBaseObjects();
			if (gMeP == null)
				return;

			if (gMeP.Length == 0)
				return;

			if (gMeP[0] == null)
				return;

			IBasicPropertyInfo prop = quarorioPropInfo.GetPropertyInfo(gMeP[0]);
			if (prop == null)
				return;

			this._propInfo = prop;
			this._base = gMeP;
			this._type = prop.PropertyType;
			this._property = quarorioPropInfo;
			this._name = prop.Name;
			this._display = prop.Name;
			// Provisional values; the display attribute's texts replace them further down, even
			// when those texts are empty strings.
			this._category = "Misc";
			this._description = prop.Name;
			this._canRead = prop.CanRead;
			this._canWrite = prop.CanWrite;

			if (multiSelect)
			{
				this._title = _property.GetTitle(providerCache);
			}

			IPropertyProvider provider;

			// Reference-type values of a single object get child properties from a nested page; a
			// null value, or an object whose properties are already being collected, gets no child
			// properties.
			if (prop.HasReferenceType && _base.Length == 1)
			{
				object[] objArr = new object[1];
				objArr[0] = quarorioPropInfo.GetValue();
				if (objArr[0] != null && !QUARORIOPropertyPage.IsVisited(objArr[0]))
				{
					QUARORIOPropertyPage page = new QUARORIOPropertyPage(objArr, resourceSource, categories, forceSplit);
					this._children = page.GetProperties();
				}
			}
			// Reading these getters makes the attribute resolve localized text through its
			// ResourceType, if one is set.
			this._displayAttr = prop.Display;
			this._display = this._displayAttr.DisplayName;
			this._category = this._displayAttr.Category;
			this._description = this._displayAttr.Description;

			this._priority = this._displayAttr.Priority;

			this._showSaveDialog = _displayAttr.ShowSaveDialog;

			provider = providerCache.GetPropertyProvider(gMeP[0]);

			// Accessors are bound to the first object only, matching how every query method later
			// passes _base[0].
			this._accessors = provider.GetRelatedAccessors(gMeP[0], prop);

			// GetDynamicReadOnly reads _accessors, so this check must come after that assignment;
			// any one of the three sources makes the property read-only.
			if (this._displayAttr.ReadOnly || forceReadOnly || GetDynamicReadOnly() == true)
			{
				this._canWrite = false;
			}
			// May rewrite _display through the reference.
			quarorioPropInfo.CheckDisplay(providerCache,ref this._display);

			List<Attribute> attrList = new List<Attribute>();
			Attribute[] attrArr = prop.AllAttributes;

			bool canWrite = _canWrite;

			// For a non-writable property, EditorAttribute entries are dropped so the grid offers
			// no editor; all other attributes pass through unchanged.
			foreach (Attribute attr in attrArr)
			{
				if (canWrite || !(attr is EditorAttribute))
				{
					attrList.Add(attr);
				}
			}

			// Value sources, enums and child properties are shown through QUARORIOTypeConverter
			// unless the property declares its own converter.
			bool requiresTypeConverter = !string.IsNullOrEmpty(this._displayAttr.SourceName) || this._type.IsEnum || this._children != null;

			if ((prop.Converter == null) && requiresTypeConverter)
			{
				attrList.Add(new TypeConverterAttribute(typeof(QUARORIOTypeConverter)));
			}

			// Repaint is added only when the property does not declare its own RefreshProperties
			// setting.
			if (prop.RefreshProperties == null)
			{
				attrList.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
			}

			this._attributes = new Attribute[attrList.Count];
			attrList.CopyTo(this._attributes);

			// Stays null unless the named property exists on the first object; UpdatePropertyName
			// then reports an empty string.
			if (provider.IsPropertyExist(gMeP[0], this._displayAttr.UpdatePropertyName))
				this._updatePropertyName = this._displayAttr.UpdatePropertyName;
            // The enum collection is built only when no SourceName is given; GetSource returns it
            // whenever the accessors have no allowed-value list.
            if (string.IsNullOrEmpty(this._displayAttr.SourceName) && this._type.IsEnum)
			{
                this._collection = QUARORIOPropertyItemCollection.GetCollectionForEnumType(this._type);
			}
		}

		public Type PropertyType
		{
			get { return _type; }
		}

		public Attribute[] Attributes
		{
			get { return _attributes; }
		}

		public QUARORIODisplayAttribute DisplayAttribute
		{
			get
			{
				return _displayAttr;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string DisplayName
		{
			get
			{
				return GetDisplayName();
			}
		}

		/// <summary>
		/// With multi-select the title replaces the category, grouping rows by that title.
		/// </summary>
		public string Category
		{
			get
			{
				if (_title == string.Empty)
				{
					return _category;
				}
				return _title;
			}
		}

		public bool ShowSaveDialog
		{
			get
			{
				return _showSaveDialog;
			}
		}

		/// <summary>
		/// With a title set, category "Layout" and description "Width" give "Layout: Width"; an
		/// empty category gives just "Width".
		/// </summary>
		public string Description
		{
			get
			{
				if (_title == string.Empty)
				{
					return _description;
				}
				string retVal = this._category;
				if (!string.IsNullOrEmpty(retVal))
				{
					retVal += ": ";
				}
				return retVal + this._description;
			}
		}

		/// <summary>
		/// Returns null for unreadable properties; the setter silently ignores writes to
		/// non-writable ones and unwraps a QUARORIOPropertyItem to its ItemValue, so an entry
		/// picked from GetSource stores the underlying value.
		/// </summary>
		public object PropertyValue
		{
			get
			{
				if (_property == null)
					return null;
				if (!_canRead)
					return null;
				return _property.GetValue();
			}
			set
			{
				if (_property == null)
					return;
				if (!_canWrite)
					return;
				if (value is QUARORIOPropertyItem)
				{
					this._property.SetValue(((QUARORIOPropertyItem)value).ItemValue);
				}
				else
				{
					this._property.SetValue(value);
				}
			}
		}

		public bool CanRead
		{
			get
			{
				return _canRead;
			}
		}

		public bool CanWrite
		{
			get
			{
				return _canWrite;
			}
		}

		public string UpdatePropertyName
		{
			get
			{
				return _updatePropertyName ?? String.Empty;
			}
		}

		public PropertyDescriptorCollection Children
		{
			get
			{
				return _children;
			}
		}

		public ushort Priority
		{
			get
			{
				return this._priority;
			}
			set
			{
				this._priority = value;
			}
		}

		public IBasicPropertyInfo BasicPropertyInfo
		{
			get
			{
				return _propInfo;
			}
		}

		/// <summary>
		/// Without an allowed-value list this returns the enum collection, which is null for
		/// non-enum types; otherwise the list is asked from the first object.
		/// </summary>
		public QUARORIOPropertyItemCollection GetSource()
		{
			if (_accessors.HasAllowedValueList == false)
				return this._collection;

			if (this._base == null || this._base.Length == 0 || this._property == null)
				return new QUARORIOPropertyItemCollection();

			QUARORIOPropertyItemCollection gcCol = _accessors.GetAllowedValueList(_base[0]);
			return gcCol;
		}

		/// <summary>
		/// Uses the first QUARORIODisplayAttribute found in the attribute array, and false when
		/// there is none.
		/// </summary>
		public bool IgnoreShortDescription()
		{
			bool ignoreShortDescription = false;
			foreach (Attribute attr in this._attributes)
			{
				if ((attr is QUARORIODisplayAttribute))
				{
					ignoreShortDescription = (attr as QUARORIODisplayAttribute).IgnoreShortDesc;
					break;
				}
			}

			return ignoreShortDescription;
		}

		/// <summary>
		/// Yields an empty string when there is no short-description accessor or it returns null.
		/// </summary>
		public string GetShortDescription()
		{
			string ret = null;
			if (_accessors.HasShortDescription && this._base != null && this._base.Length > 0 && this._property != null)
			{
				ret = _accessors.GetShortDescription(_base[0]);
			}
			return ret ?? String.Empty;
		}

		public string GetDisplayName()
		{
			return this._display;
		}

		/// <summary>
		/// False unless the accessors supply a dynamic read-only value for the first object.
		/// </summary>
		public bool GetDynamicReadOnly()
		{
			bool retVal = false;
			if (_accessors.HasDynamicReadOnly && this._base != null && this._base.Length > 0 && this._property != null)
			{
				retVal = _accessors.GetDynamicReadOnly(this._base[0]);
			}
			return retVal;
		}

		/// <summary>
		/// When the current value is not in the source, it is replaced by the first entry, or by
		/// null for an empty source; for source {A, B} and value C the value becomes A. The write
		/// goes through PropertyValue, so a non-writable property stays unchanged.
		/// </summary>
		public void RefreshProperty()
		{
			if (_property == null)
				return;

			if (!_canRead) return;

            object val = _property.GetValue();

            QUARORIOPropertyItemCollection col = GetSource();
            if (col == null || val == null)
				return;
			
			// Find compares with Equals against each ItemValue.
			int valIndex = col.Find(val);
			if (valIndex < 0)
			{
				if (col.Count > 0)
				{
					PropertyValue = col[0].ItemValue;
				}
				else
				{
					PropertyValue = null;
				}
			}
		}

		/// <summary>
		/// True only when this property names sourceProperty as its update property and wraps
		/// exactly one object that sourceProperty also wraps.
		/// </summary>
		public bool IsUpdateable(QUARORIOProperty sourceProperty)
		{
			if (sourceProperty == null)
				return false;

			if (this.UpdatePropertyName == string.Empty)
				return false;

			if (sourceProperty.Name == null)
				return false;

			if (sourceProperty.Name != this.UpdatePropertyName)
				return false;

			if (this._base == null)
				return false;

			if (this._base.Length != 1)
				return false;

			if (!sourceProperty.HasSameObject(this._base[0]))
				return false;

			return true;
		}

		/// <summary>
		/// Compares by reference, since both operands are typed object.
		/// </summary>
		public bool HasSameObject(object source)
		{
			if (this._base == null || source == null)
				return false;
				
			int count = this._base.Length;
			if (count <= 0)
				return false;

			for (int i = 0; i < count; i++)
			{
				if (this._base[i] != null && source == this._base[i])
					return true;
			}

			return false;
		}

		/// <summary>
		/// Each current text is used as a resource key and kept when the lookup returns null or
		/// empty. The prefix is looked up with the category as it was before translation, so for
		/// prefix {"General": "1 "} and a category translated from "General" to "Common" the result
		/// is "1 Common".
		/// </summary>
		public void Translate(System.Resources.ResourceManager resources, Dictionary<string, string> prefix)
		{
			string cat = this._category;
			
            if (resources != null && !QUARORIOProperty.s_missingManifest)
			{
				// The flag is false on entry here, so if it becomes true a catch has set ex before
				// it is logged.
				Exception ex = null;
				string value;
				if (!string.IsNullOrEmpty(this._display))
				{
					try
					{
						value = resources.GetString(this._display);
					}
					catch (MissingManifestResourceException manifestEx)
					{
						ex = manifestEx;
						QUARORIOProperty.s_missingManifest = true;
						value = string.Empty;
						System.Diagnostics.Trace.WriteLine("Internal Message: MissingManifestResource " + this._display);
					}
					if (!string.IsNullOrEmpty(value))
					{
						this._display = value;
					}
				}
				if (!string.IsNullOrEmpty(this._description))
				{
					try
					{
						value = resources.GetString(this._description);
					}
					catch (MissingManifestResourceException manifestEx2)
					{
						ex = manifestEx2;
						QUARORIOProperty.s_missingManifest = true;
						value = string.Empty;
						System.Diagnostics.Trace.WriteLine("Internal Message: MissingManifestResource " + this._description);
					}
					if (!string.IsNullOrEmpty(value))
					{
						this._description = value;
					}
				}
				if (!string.IsNullOrEmpty(this._category))
				{
					try
					{
						value = resources.GetString(this._category);
					}
					catch (MissingManifestResourceException manifestEx3)
					{
						ex = manifestEx3;
						QUARORIOProperty.s_missingManifest = true;
						value = string.Empty;
						System.Diagnostics.Trace.WriteLine("Internal Message: MissingManifestResource " + this._category);
					}
					if (!string.IsNullOrEmpty(value))
					{
						this._category = value;
					}
				}
                if (QUARORIOProperty.s_missingManifest)
				{
					global::BasicTools.Logging.Logging.LogException(ex);
				}
			}

            if (prefix != null)
			{
				if (!string.IsNullOrEmpty(cat) && prefix.ContainsKey(cat))
				{
					this._category = prefix[cat] + this._category;
				}
			}
		}

		#region Inactive Property Check For CheckBox

		/// <summary>
		/// Inactive-checkbox state is read from and written to the first object only, and only when
		/// the accessors support it.
		/// </summary>
		public bool HasCheckBoxInactivePropertyCheckedValue
		{
            get
            {
                return _accessors.HasInactivePropertyCheckedValue;
            }
		}

		public bool GetCheckBoxInactivePropertyCheckedValue()
		{
			bool retVal = false;
            if (_accessors.HasInactivePropertyCheckedValue && this._base != null && this._base.Length > 0 && this._property != null)
			{
                retVal = _accessors.GetInactivePropertyCheckedValue(_base[0]);
			}
			return retVal;
		}

		public void SetCheckBoxInactivePropertyCheckedValue(bool value)
		{
            if (_accessors.HasInactivePropertyCheckedValue && this._base != null && this._base.Length > 0 && this._property != null)
			{
                _accessors.SetInactivePropertyCheckedValue(_base[0], value);
			}
		}

		#endregion

		#region Default Value

		/// <summary>
		/// This and the minimum, maximum and increment getters return an empty string rather than
		/// null when the accessor is missing or returns null.
		/// </summary>
		public bool HasDefaultValue
		{
            get
            {
                return _accessors.HasDefaultValue;
            }
		}

		public string GetDefaultValue()
		{
			string ret = null;
            if (_accessors.HasDefaultValue && this._base != null && this._base.Length > 0 && this._property != null)
			{
                ret = _accessors.GetDefaultValue(_base[0]);
			}
			return ret ?? String.Empty;
		}

		#endregion

		#region Minimum Value

		/// <summary>
		/// Reports whether the accessors expose a minimum for the first object; GetMinimumValue
		/// relies on the same flag.
		/// </summary>
		public bool HasMinimumValue
		{
            get
            {
                return _accessors.HasMinimumValue;
            }
		}

		public string GetMinimumValue()
		{
			string ret = null;
            if (_accessors.HasMinimumValue && this._base != null && this._base.Length > 0 && this._property != null)
			{
                ret = _accessors.GetMinimumValue(_base[0]);
			}
			return ret ?? String.Empty;
		}

		#endregion

		#region Maximum Value

		/// <summary>
		/// Reports whether the accessors expose a maximum; GetMaximumValue is gated by the same
		/// flag plus a non-empty base.
		/// </summary>
		public bool HasMaximumValue
		{
            get
            {
                return _accessors.HasMaximumValue;
            }
		}


		public string GetMaximumValue()
		{
			string ret = null;
            if (_accessors.HasMaximumValue && this._base != null && this._base.Length > 0 && this._property != null)
			{
                ret = _accessors.GetMaximumValue(_base[0]);
			}
			return ret ?? String.Empty;
		}

		#endregion

		#region Increment Step

		/// <summary>
		/// The increment step is returned as text, like the default, minimum and maximum values,
		/// and read from the first object.
		/// </summary>
		public bool HasIncrementStep
		{
            get
            {
                return _accessors.HasIncrementStep;
            }
		}

		public string GetIncrementStep()
		{
			string ret = null;
            if (_accessors.HasIncrementStep && this._base != null && this._base.Length > 0 && this._property != null)
			{
                ret = _accessors.GetIncrementStep(_base[0]);
			}
			return ret ?? String.Empty;
		}

		#endregion
	}
}
