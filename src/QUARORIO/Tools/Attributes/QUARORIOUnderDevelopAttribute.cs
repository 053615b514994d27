using System;
using System.Windows.Forms;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class QUARORIOUnderDevelopAttribute : QUARORIOAttribute
	{
		#region Variables
		private bool _enable;
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="enable">true when the class is under development</param>
		public QUARORIOUnderDevelopAttribute(bool enable)
		{
			_enable = enable;
		}
		#endregion

		#region Properties
		/// <summary>
		/// true when the class is under development
		/// </summary>
		public bool Enable
		{
			get { return _enable; }
			set { _enable = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns false both for a null type and for a type without the attribute, so only an
		/// explicit true marks it under development.
		/// </summary>
		public static bool GetPrinterUnderDevelop(Type typeItem)
		{
			if (typeItem == null)
			{
				return false;
			}
			bool enable = false;
			QUARORIOUnderDevelopAttribute underdevAttr = (QUARORIOUnderDevelopAttribute)QUARORIOUnderDevelopAttribute.GetQUARORIOAttributeForType(typeItem, typeof(QUARORIOUnderDevelopAttribute));
			if (underdevAttr != null)
			{
				enable = underdevAttr.Enable;
			}
			return enable;

		}
		#endregion
	}
}
