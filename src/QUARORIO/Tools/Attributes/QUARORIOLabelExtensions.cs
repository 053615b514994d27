using System;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Extension form of QUARORIOLabelAttribute.GetLabelForEnumItem: the display label of an enum value
	/// (its QUARORIOLabel, else its name).
	/// </summary>
	public static class QUARORIOLabelExtensions
	{
		public static string GetLabelForEnumItem(this Enum enumItem)
		{
			return QUARORIOLabelAttribute.GetLabelForEnumItem(enumItem);
		}
	}
}
