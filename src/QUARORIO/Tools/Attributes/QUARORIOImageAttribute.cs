/*
 * Names the image shown for a class. The lookup returns the attribute's ImageName when it is set
 * and non-empty, and otherwise falls back to the plain type name.
 */
using System;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class QUARORIOImageAttribute : QUARORIOAttribute
	{
		#region Variables
		private string _imageName = string.Empty;
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="imageName">the name of the image</param>
		public QUARORIOImageAttribute(string imageName)
		{
			_imageName = imageName;
		}
		#endregion

		#region Properties
		public string ImageName { get { return _imageName; } }
		#endregion

		#region Methods
		public static string GetImageNameForObject(object objectItem)
		{
			if (null == objectItem)
			{
				// A null object gives an empty string rather than null.
				return "";
			}
			Type typeItem = objectItem.GetType();
			return GetImageNameForType(typeItem);
		}

		public static string GetImageNameForType(Type typeItem)
		{
			if (typeItem == null)
			{
				return "";
			}
			string imageName = "";
			if (null != typeItem.Name)
			{
				imageName = typeItem.Name;
			}
			// The attribute is found through the shared QUARORIOAttribute type lookup. An empty or
			// null ImageName keeps the type name; for example, class Foo marked
			// [QUARORIOImage("")] yields "Foo".
			QUARORIOImageAttribute imageAttr = (QUARORIOImageAttribute)QUARORIOImageAttribute.GetQUARORIOAttributeForType(typeItem, typeof(QUARORIOImageAttribute));
			if ((null != imageAttr) && (null != imageAttr.ImageName) && (!string.IsNullOrEmpty(imageAttr.ImageName)))
			{
				imageName = imageAttr.ImageName;
			}
			return imageName;
		}
		#endregion
	}
}
