using System;
using System.Collections;
using System.Reflection;
using System.Linq;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Summary description for PropertyItem.
	/// </summary>
	public class QUARORIOPropertyItem
	{
		private readonly string _display = string.Empty;
		private readonly object _value;
        private readonly int _priority = 0;

		public QUARORIOPropertyItem(string display, object value, int priority) : this(display, value)
		{
			this._priority = priority;
		}

		/// <summary>
		/// A null value becomes the boxed int 0 and an empty display falls back to the value's type
		/// name, e.g. "Int32" for a null value.
		/// </summary>
		public QUARORIOPropertyItem(string display, object value)
		{
			if (display != null)
				this._display = display;

			if (value != null)
				this._value = value;

			if (_value == null)
				_value = 0;

			if (_display == string.Empty)
			{
				var valType = _value.GetType();
				_display = valType.Name;
			}
		}

		public string DisplayName 
		{ 
			get 
			{ 
                return this._display; 
			} 
		}

        public int Priority
        {
            get
            {
                return _priority;
            }
        }

        public object ItemValue 
        { 
            get 
            { 
                return this._value; 
            } 
        } 


		public override string ToString()
		{
			return _display;
		}
	}

	/// <summary>
	/// Summary description for PropertyItemCollection.
	/// </summary>
    public class QUARORIOPropertyItemCollection : CollectionBase
	{
		public QUARORIOPropertyItem this[int index] 
		{ 
			get 
			{ 
						return ((QUARORIOPropertyItem)this.List[index]); 
					} 
			set 
			{ 
						this.List[index] = value; 
					} 
		}

        /// <summary>
        /// Add a PropertyItem based on a display string and a value.
        /// </summary>
        /// <param name="displayText">text to display</param>
        /// <param name="itemValue">value of the item</param>
        /// <returns>Index of the item being newly added</returns>
        public int Add(string displayText, object itemValue)
        {
            return List.Add(new QUARORIOPropertyItem(displayText, itemValue));
        }

		public int Add(string displayText, object itemValue, int priority)
		{
			return List.Add(new QUARORIOPropertyItem(displayText, itemValue, priority));
		}

        /// <summary>
        /// Add a prefilled QUARORIOPropertyItem object to be added to the collection. (Used in VA)
        /// </summary>
        /// <param name="newItem">QUARORIOPropertyItem</param>
        /// <returns>Index of the item being newly added</returns>
        public int Add(QUARORIOPropertyItem newItem)
        {
            return List.Add(newItem);
        }

		public int IndexOf(QUARORIOPropertyItem value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Compares with Equals on the item value, so a boxed value must have the same runtime
		/// type; an int 1 does not match an enum member with value 1.
		/// </summary>
		public int Find(object valuePart)
		{
			if (valuePart == null || List.Count <= 0)
				return -1;
			int count = List.Count;
			for (int i = 0; i < count; i++)
			{
				if (valuePart.Equals(((QUARORIOPropertyItem)List[i]).ItemValue))
					return i;
			}
			return -1;
		}

		public int FindText(string valuePart)
		{
			if (valuePart == null || List.Count <= 0)
				return -1;
			int count = List.Count;
			for (int i = 0; i < count; i++)
			{
				if (valuePart == ((QUARORIOPropertyItem)List[i]).DisplayName)
					return i;
			}
			return -1;
		}
        /// <summary>
        /// Higher priority first, then display name in ascending order; see
        /// QUARORIOPropertyItemComparer.
        /// </summary>
        public void Sort()
        {
            InnerList.Sort(new QUARORIOPropertyItemComparer());
        }
		/// <summary>
		/// Creates a collection based on a given enum type.
		/// 
		/// This function also resolve QUARORIOLabelAttributes. 
		/// </summary>
		/// <param name="enumType">enum type</param>
		/// <returns>a collection based on a given enum type</returns>
		public static QUARORIOPropertyItemCollection GetCollectionForEnumType(Type enumType)
		{
			if (enumType == null)
				return null;
			if (!enumType.IsEnum)
				return null;
			
			string[] names = Enum.GetNames(enumType);
			if (names == null)
				return null;
			int count = names.Length;
			if (count <= 0)
				return null;
			// Enum.GetNames and GetValues come back in the same order, so index i names the value
			// at index i.
			Array items = Enum.GetValues(enumType);
			if (items == null)
				return null;
			if (items.Length != count)
				return null;
            
			QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
			if (coll == null)
				return null;

			// GetFields includes the instance value__ field; it never matches a member name and is
			// skipped in the search.
			FieldInfo[] fieldsArray = enumType.GetFields();
			
			for (int i = 0; i < count; i++)
			{
                string enumName = names[i];
				//hide obsolete
				if (enumType.GetMember(enumName).Any((member) => Attribute.IsDefined(member, typeof(ObsoleteAttribute))))
					continue;
				
                //Check if this enum has a Label attribute
                QUARORIOLabelAttribute attr = (QUARORIOLabelAttribute)GetQUARORIOAttributeForEnum(enumName, fieldsArray, typeof(QUARORIOLabelAttribute));
                // A label replaces only the shown text; the stored value stays the enum member.
                if (attr != null && (attr.Label != null) && (attr.Label != string.Empty))
                {
                    enumName = attr.Label;
                }

				coll.Add(enumName, items.GetValue(i));
			}
			return coll;
		}

		/// <summary>
		/// Creates a string based on a given enum item type.
		/// 
		/// This function also resolve QUARORIOLabelAttributes. 
		/// </summary>
		/// <param name="enumType">enum type</param>
        /// <param name="enumName">name of the enum</param>
		/// <returns>a string based on a given enum item type</returns>
		public static string GetLabelForEnum(Type enumType, string enumName)
		{
			if (enumType == null)
				return enumName;
			if (!enumType.IsEnum)
				return enumName;
			
			string[] names = Enum.GetNames(enumType);
			if (names == null)
				return enumName;
			int count = names.Length;
			if (count <= 0)
				return enumName;
			Array items = Enum.GetValues(enumType);
			if (items == null)
				return enumName;
			if (items.Length != count)
				return enumName;

			FieldInfo[] fieldsArray = enumType.GetFields();

			for (int i = 0; i < count; i++)
			{
				// If the name is found but has no label, the loop keeps scanning and the plain
				// name is returned.
				if (enumName == names[i])
				{
                    QUARORIOLabelAttribute attr = (QUARORIOLabelAttribute) GetQUARORIOAttributeForEnum(enumName, fieldsArray, typeof(QUARORIOLabelAttribute));
                    if(attr != null && !string.IsNullOrEmpty(attr.Label))
                    {
						enumName = attr.Label; 
						break;
                    }
				}
			}
			return enumName;
		}

		/// <summary>
		/// Search for the given attribute type in the name array.
		/// </summary>
		/// <param name="enumName">name of the field of the enum</param>
		/// <param name="fieldsArray">array of the enum reflected fieldsArray</param>
		/// <param name="attributeType">type of the attribute we want</param>
		/// <returns>returns the attribute we are searching for if it was found, otherwise null</returns>
		protected static QUARORIOAttribute GetQUARORIOAttributeForEnum(string enumName, FieldInfo[] fieldsArray, Type attributeType)
		{
			if (enumName == null)
				return null;
			
			if (enumName == string.Empty || fieldsArray == null)
				return null;

			int count = fieldsArray.Length;
			if (count <= 0)
				return null;
			
			FieldInfo currentField = null;

			for (int j = 0; j < count; j++)
			{
				currentField = fieldsArray[j];
				if (currentField != null && currentField.Name != null && currentField.Name == enumName)
					break;
				currentField = null;
			}
			return GetQUARORIOAttributeForEnum(currentField, attributeType);
		}

		protected static QUARORIOAttribute GetQUARORIOAttributeForEnum(FieldInfo field, Type attributeType)
		{
			if (field == null || attributeType == null)
				return null;
			
			object[] attributes = field.GetCustomAttributes(attributeType, true);
			if (attributes == null)
				return null;
			
			// Only a single exact match counts: several attributes, or one of a derived attribute
			// type, give null.
			if (attributes.Length != 1)
				return null;

			if (attributes[0] == null)
				return null;

			Type type = attributes[0].GetType();

			if (type == null)
				return null;
			
			if (!type.Equals(attributeType))
				return null;

            return (QUARORIOAttribute) attributes[0];
		}
	}

	/// <summary>
	/// Summary description for PropertyItemComparer.
	/// </summary>
	class QUARORIOPropertyItemComparer : IComparer
	{
		#region IComparer Members

		/// <summary>
		/// Items with equal priority sort by display name; otherwise higher priority comes first.
		/// Non-item entries would throw NullReferenceException.
		/// </summary>
		public int Compare(object x, object y)
		{
			QUARORIOPropertyItem c1 = x as QUARORIOPropertyItem;
			QUARORIOPropertyItem c2 = y as QUARORIOPropertyItem;

			if (c1.Priority == c2.Priority)
			{
				return c1.DisplayName.CompareTo(c2.DisplayName);
			}
			else
			{
				return c2.Priority.CompareTo(c1.Priority);
			}
		}

		#endregion
	}
}
