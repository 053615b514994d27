using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Base class of the QUARORIO attributes, with the lookups they share.
	/// </summary>
	public abstract class QUARORIOAttribute : Attribute
	{
		#region Methods
		/// <summary>
		/// get the attribute of the given type from the type or, if it has none, from its base classes
		/// </summary>
		/// <param name="typeItem">the Type to test</param>
		/// <param name="attributeType">type of the attribute we want</param>
		/// <returns>the attribute or null</returns>
		public static QUARORIOAttribute GetQUARORIOAttributeForType(Type typeItem, Type attributeType)
		{
			if (typeItem == null || attributeType == null)
				return null;
			object[] attributes = typeItem.GetCustomAttributes(attributeType, true);
			if (attributes == null || attributes.Length <= 0)
				return null;
			return attributes[0] as QUARORIOAttribute;
		}

		/// <summary>
		/// get the attribute of the given type from the field of an enum
		/// </summary>
		/// <param name="field">the field of the enum value</param>
		/// <param name="attributeType">type of the attribute we want</param>
		/// <returns>the attribute or null</returns>
		public static QUARORIOAttribute GetQUARORIOAttributeForEnum(FieldInfo field, Type attributeType)
		{
			if (field == null || attributeType == null)
				return null;
			object[] attributes = field.GetCustomAttributes(attributeType, true);
			if (attributes == null || attributes.Length <= 0)
				return null;
			return attributes[0] as QUARORIOAttribute;
		}

		/// <summary>
		/// true for a class whose properties can be shown on their own (not a string, not an array)
		/// </summary>
		public static bool IsClass(Type type)
		{
			if (type == null)
				return false;
			return type.IsClass && type != typeof(string) && !type.IsArray;
		}

		/// <summary>
		/// true for the string type
		/// </summary>
		public static bool IsString(Type type)
		{
			return type == typeof(string);
		}

		/// <summary>
		/// true for an array type
		/// </summary>
		public static bool IsArray(Type type)
		{
			if (type == null)
				return false;
			return type.IsArray;
		}
		#endregion
	}
}
