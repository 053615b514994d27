/*
 * Marks a class with the name of the log its traces go to. Only one is allowed per class,
 * subclasses inherit it, and the name is fixed when the attribute is constructed.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicTools.Logging
{
	[ComVisible(false)]
	[AttributeUsage(System.AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class LogAttribute : Attribute
	{
		public LogAttribute(string LogName)
		{
			this.LogName = LogName;
		}

		private string _LogName;
		public string LogName { get { return _LogName; } private set { _LogName = value; } }
	}
}
