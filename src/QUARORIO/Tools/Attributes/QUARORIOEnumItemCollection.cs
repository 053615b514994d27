using System;
using System.Reflection;
using System.Windows.Forms;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Enum item with Displaytext, the display text comes from a QUARORIOLabelAttribute.
	/// </summary>
	public class QUARORIOEnumItem
	{
		#region Variables
		private string _name = "";
		private string _display = "";
		private object _value = null;
		private int _priority = 0;
		#endregion

		#region Constructors
		public QUARORIOEnumItem(string enumName, string enumDisplay, object enumValue, int priority)
			: this(enumName, enumDisplay, enumValue)
		{
			_priority = priority;
		}
		public QUARORIOEnumItem(string enumName, string enumDisplay, object enumValue)
		{
			if (null != enumName)
			{
				_name = enumName;
			}
			if (null != enumDisplay)
			{
				_display = enumDisplay;
			}
			_value = enumValue;
			// An empty or null display text falls back to the name, so DisplayName is empty only
			// when the name is too.
			if (_display == "")
			{
				_display = _name;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// the name of the enum
		/// </summary>
		public string Name { get { return _name; } }

		/// <summary>
		/// the dispaly string of the enum
		/// </summary>
		public string DisplayName { get { return _display; } }

		/// <summary>
		/// the value of the enum
		/// </summary>
		public object Value { get { return _value; } }
		#endregion

		#region Methods
		public override string ToString()
		{
			return DisplayName;
		}
		#endregion
	}

	/// <summary>
	/// Collection of Enum items with Displaytext, use the QUARORIOEnumGroupAttribute to define some group
	/// </summary>
	public class QUARORIOEnumItemCollection : System.Collections.CollectionBase
	{
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public QUARORIOEnumItemCollection()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// returns the item at the index
		/// </summary>
		public QUARORIOEnumItem this[int index]
		{
			get { return (QUARORIOEnumItem)List[index]; }
			set { List[index] = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// add the value to the intern List
		/// </summary>
		/// <param name="value">the value</param>
		/// <returns>the index where the value was added</returns>
		public int Add(QUARORIOEnumItem value)
		{
			return List.Add(value);
		}

		public int Add(string itemName, string itemDisplay, object itemValue, int priority)
		{
			return List.Add(new QUARORIOEnumItem(itemName, itemDisplay, itemValue, priority));
		}

		/// <summary>
		/// get the index of the value
		/// </summary>
		/// <param name="value">the value</param>
		/// <returns>the index of the val or -1 if not found</returns>
		public int IndexOf(QUARORIOEnumItem value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// get the index of the enum values
		/// </summary>
		/// <param name="itemValue">the enumValue</param>
		/// <returns>the index or -1</returns>
		public int Find(object itemValue)
		{
			if ((null == itemValue) || (List.Count <= 0))
			{
				return -1;
			}
			for (int count = 0; count < List.Count; count++)
			{
				// Uses Equals of the searched value, so a boxed enum matches only a value of the
				// same enum type, not its underlying integer.
				if (itemValue.Equals(((QUARORIOEnumItem)List[count]).Value))
				{
					return count;
				}
			}
			return -1;
		}
		#endregion

		#region static Methods
		public static QUARORIOEnumItemCollection GetEnumItems(object objectItem)
		{
			if (null == objectItem)
			{
				return new QUARORIOEnumItemCollection();
			}
			Type typeItem = objectItem.GetType();
			return GetEnumItems(typeItem, null);
		}

		public static QUARORIOEnumItemCollection GetEnumItems(object objectItem, string group)
		{
			if (null == objectItem)
			{
				return new QUARORIOEnumItemCollection();
			}
			Type typeItem = objectItem.GetType();
			return GetEnumItems(typeItem, group);
		}

		public static QUARORIOEnumItemCollection GetEnumItems(Type typeItem)
		{
			return GetEnumItems(typeItem, null);
		}

		/// <summary>
		/// A null group lists every member with its label; a non-null group keeps only members
		/// whose group attribute has that group or "*".
		/// </summary>
		public static QUARORIOEnumItemCollection GetEnumItems(Type typeItem, string group)
		{
			QUARORIOEnumItemCollection itemCollection = new QUARORIOEnumItemCollection();
			if (typeItem == null)
			{
				return itemCollection;
			}

			if (!(typeItem.IsEnum))
			{
				return itemCollection;
			}
			FieldInfo[] fieldInfos = typeItem.GetFields();
			Array enumValues = Enum.GetValues(typeItem);
			string[] enumNames = Enum.GetNames(typeItem);
			// Names and values are both in the same sorted value order, which the loop relies on
			// to pair enumValues.GetValue(count) with enumNames[count].
			if ((null == fieldInfos) || (null == enumValues) || (null == enumNames))
			{
				return itemCollection;
			}
			int length = enumNames.Length;
			int fieldInfosCount = fieldInfos.Length;
			if (
				(length <= 0) ||
				(fieldInfosCount <= 0) ||
				((enumValues.Length != length))
			)
			{
				return itemCollection;
			}
			string enumName = "";
			string enumDisplay = "";
			QUARORIOLabelAttribute labelAttr = null;
			QUARORIOEnumGroupAttribute groupAttr = null;
			FieldInfo foundFieldInfo = null;
			for (int count = 0; count < length; count++)
			{
				enumName = enumNames[count];
				if (enumName != null)
				{
					//Ok, now try to find the AttributeType in The FieldInfos
					for (int fieldCount = 0; fieldCount < fieldInfosCount; fieldCount++)
					{
						foundFieldInfo = fieldInfos[fieldCount];
						if ((foundFieldInfo.Name != null) && (foundFieldInfo.Name == enumName))
						{
							//found the field
							break;
						}
						// Cleared each pass so a missing name leaves null instead of the last
						// field compared.
						foundFieldInfo = null;
					}
				}
				if (foundFieldInfo != null)
				{
					labelAttr = (QUARORIOLabelAttribute)QUARORIOLabelAttribute.GetQUARORIOAttributeForEnum(foundFieldInfo, typeof(QUARORIOLabelAttribute));
					if (null != labelAttr)
					{
						enumDisplay = labelAttr.Label;
					}
					// A label attribute holding an empty string also falls back to the member
					// name.
					if (enumDisplay == "")
					{
						//if not found, set it to the name of the enum
						enumDisplay = enumName;
					}
					int priority = 0;
					if (null != group)
					{
						//search the group
						groupAttr = (QUARORIOEnumGroupAttribute)QUARORIOLabelAttribute.GetQUARORIOAttributeForEnum(foundFieldInfo, typeof(QUARORIOEnumGroupAttribute));
						if (null == groupAttr)
						{
							//ignore it, it's not in no group
							enumDisplay = "";
						}
						else
						{
							priority = groupAttr.Priority;
							if (!(groupAttr.HasGroup(group)))
							{
								//ignore it, it's not in this group
								enumDisplay = "";
							}
						}
					}
					if (enumDisplay != "")
					{
						//ok we have the Name and the Value, add it to the ItemCollection
						itemCollection.Add(enumName, enumDisplay, enumValues.GetValue(count), priority);
					}
				}
				// All per-member state is reset, because otherwise a previous member's label would
				// carry over to a member without one.
				foundFieldInfo = null;
				labelAttr = null;
				groupAttr = null;
				enumName = "";
				enumDisplay = "";
			}
			return itemCollection;
		}

		/// <summary>
		/// Fill the given ComboBox with the enum values, when the object or the values or the 
		/// combobox are null, it will return with out adding items
		/// when object is not of type enum, will return with out adding Items
		/// </summary>
		/// <param name="combo">the combobox</param>
		/// <param name="objectItem">the object</param>
		public static void FillEnumCombo(ComboBox combo, object objectItem)
		{
			if (null == objectItem)
			{
				return;
			}
			Type typeItem = objectItem.GetType();
			FillEnumCombo(combo, typeItem, null);
		}

		/// <summary>
		/// Fill the given ComboBox with the enum values, when the object or the values or the 
		/// combobox are null, it will return with out adding items
		/// when object is not of type enum, will return with out adding Items
		/// </summary>
		/// <param name="combo">the combobox</param>
		/// <param name="objectItem">the object</param>
		/// <param name="group">the group for the items</param>
		public static void FillEnumCombo(ComboBox combo, object objectItem, string group)
		{
			if (null == objectItem)
			{
				return;
			}
			Type typeItem = objectItem.GetType();
			FillEnumCombo(combo, typeItem, group);
		}

		/// <summary>
		/// Fill the given ComboBox with the enum values, when the object or the values or the 
		/// combobox are null, it will return with out adding items
		/// when object is not of type enum, will return with out adding Items
		/// </summary>
		/// <param name="combo">the combobox</param>
		/// <param name="typeItem">the type</param>
		public static void FillEnumCombo(ComboBox combo, Type typeItem)
		{
			FillEnumCombo(combo, typeItem, null);
		}

		/// <summary>
		/// Fill the given ComboBox with the enum values, when the object or the values or the 
		/// combobox are null, it will return with out adding items
		/// when object is not of type enum, will return with out adding Items
		/// </summary>
		/// <param name="combo">the combobox</param>
		/// <param name="typeItem">the type</param>
		/// <param name="group">the group for the items</param>
		public static void FillEnumCombo(ComboBox combo, Type typeItem, string group)
		{
			if (null == combo)
			{
				return;
			}
			// The combo is cleared before anything else, so an unknown or non-enum type leaves it
			// empty rather than unchanged.
			combo.Items.Clear();
			QUARORIOEnumItemCollection itemCollection = GetEnumItems(typeItem, group);
			if (null == itemCollection)
			{
				return;
			}
			int count = itemCollection.Count;
			if (count <= 0)
			{
				return;
			}
			for (int index = 0; index < count; index++)
			{
				// The combo shows each item through ToString, which returns DisplayName; the enum
				// value is read back from the selected item's Value.
				combo.Items.Add(itemCollection[index]);
			}
		}
		#endregion
	}
}
