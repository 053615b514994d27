using System;
using System.Reflection;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
	public class QUARORIOIdAttribute : QUARORIOAttribute
	{
		#region Variables
		private Guid _id = Guid.Empty;
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="guidString">Guid as String</param>
		public QUARORIOIdAttribute(string guidString)
		{
			_id = Guid.Empty;
			if (null != guidString)
			{
				try
				{
					// A string that is not in a Guid format leaves Id as Guid.Empty instead of
					// throwing, so callers cannot tell a bad string from no attribute.
					_id = new Guid(guidString);
				}
				catch (FormatException)
				{
					//guidString no guid, set Empty
					_id = Guid.Empty;
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// get the Id property
		/// </summary>
		public Guid Id { get { return _id; } }
		#endregion

		#region Methods
		/// <summary>
		/// get the QUARORIOIdAttribute for this object
		/// </summary>
		/// <param name="objectItem">the object or null</param>
		/// <returns>the QUARORIOIdAttribute or Guid.Empty</returns>
		public static Guid GetIdForObject(object objectItem)
		{
			if (null == objectItem)
			{
				return Guid.Empty;
			}
			Type typeItem = objectItem.GetType();
			return GetIdForType(typeItem);
		}

		/// <summary>
		/// test, if type or some base class is instaled, and then get the QUARORIOIdAttribute
		/// </summary>
		/// <param name="typeItem">the Type to test</param>
		/// <returns>the QUARORIOIdAttribute or Guid.Empty</returns>
		public static Guid GetIdForType(Type typeItem)
		{
			if (typeItem == null)
			{
				return Guid.Empty;
			}
			// The lookup helper also searches base classes, per the summary; a missing attribute
			// yields Guid.Empty.
			QUARORIOIdAttribute quarorioIdAttr = (QUARORIOIdAttribute)QUARORIOAttribute.GetQUARORIOAttributeForType(typeItem, typeof(QUARORIOIdAttribute));
			if (null == quarorioIdAttr)
			{
				return Guid.Empty;
			}
			return quarorioIdAttr.Id;
		}

		/// <summary>
		/// get the QUARORIOIdAttribute for this enum
		/// </summary>
		/// <param name="enumVar">the enum value or null</param>
		/// <returns>the Id of the QUARORIOIdAttribute or Guid.Empty</returns>
		public static Guid GetIdForEnum(object enumVar)
		{
			if (null == enumVar)
			{
				return Guid.Empty;
			}
			Type enumType = enumVar.GetType();
			if (null == enumType)
			{
				return Guid.Empty;
			}
			if (!(enumType.IsEnum))
			{
				return Guid.Empty;
			}
			//Ok, now try to find the Field for the given EnumValue
			FieldInfo[] fieldInfos = enumType.GetFields();
			int length = 0;
			if (null != fieldInfos)
			{
				length = fieldInfos.Length;
			}
			if ((null == fieldInfos) || (length <= 0))
			{
				return Guid.Empty;
			}
			//this is the string which should be match
			string enumStr = enumVar.ToString();
			if (null == enumStr)
			{
				return Guid.Empty;
			}
			FieldInfo foundFieldInfo = null;
			for (int count = 0; count < length; count++)
			{
				foundFieldInfo = fieldInfos[count];
				if ((null != foundFieldInfo.Name) && (foundFieldInfo.Name == enumStr))
				{
					//found the field
					break;
				}
				// Reset so that an unmatched last field leaves null rather than the last inspected
				// field.
				foundFieldInfo = null;
			}
			if (null == foundFieldInfo)
			{
				return Guid.Empty;
			}
			QUARORIOAttribute quarorioAttr = QUARORIOAttribute.GetQUARORIOAttributeForEnum(foundFieldInfo, typeof(QUARORIOIdAttribute));
			if (null == quarorioAttr)
			{
				return Guid.Empty;
			}
			if (!(quarorioAttr is QUARORIOIdAttribute))
			{
				return Guid.Empty;
			}
			QUARORIOIdAttribute quarorioIdAttr = (QUARORIOIdAttribute)quarorioAttr;
			return quarorioIdAttr.Id;
		}
		#endregion
	}
}
