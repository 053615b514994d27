using System;
using System.ComponentModel;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Property ), ReadOnly(true)]
	public sealed class QUARORIOPropertyEditorDisplayAttribute : QUARORIODisplayAttribute
	{
		#region Variables
		private string _defaultValue;
		#endregion

		#region Properties
		/// <summary>
		/// get the DefaultValue for drawing on the PropertyInspector
		/// </summary>
		public string DefaultValue { get { return _defaultValue; } }
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="displayName">the Label or DisplayName</param>
		/// <param name="categoryName">the CategoryName</param>
		/// <param name="displayDescription">the Description</param>
		/// <param name="defaultValue">the DefaultValue</param>
		public QUARORIOPropertyEditorDisplayAttribute(string displayName, string categoryName, string displayDescription, string defaultValue)
			: base(displayName, categoryName, displayDescription)
		{
			// Stored as given, without conversion; the text is only used for drawing in the
			// property inspector.
			_defaultValue = defaultValue;
		}
		#endregion
	}
}
