using System;
using System.Collections;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class QUARORIOEnumGroupAttribute : QUARORIOAttribute
	{
		#region Variables
		private SortedList _groups;
		private int _priority;
		#endregion

		#region Properties

		/// <summary>
		/// the priority of the enum item
		/// </summary>
		public int Priority
		{
			get { return _priority; }
			set { _priority = value; }
		}
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="groups">the groups in which the enum is defined
		/// if you set "*" then it belongs to all groups</param>
		public QUARORIOEnumGroupAttribute(params string[] groups)
		{
			if (null == groups)
			{
				return;
			}
			int length = groups.Length;
			if (length <= 0)
			{
				return;
			}
			// SortedList keys must be unique and not null: a repeated group name or a null entry
			// throws ArgumentException in the constructor.
			_groups = new SortedList(length);
			for (int count = 0; count < length; count++)
			{
				_groups.Add(groups[count], null);
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// tests, if the given group is isnide the possible groups
		/// </summary>
		/// <param name="group">the group</param>
		/// <returns>true when it's inside</returns>
		public bool HasGroup(string group)
		{
			if ((null == group) || (_groups == null))
			{
				return false;
			}
			// "*" matches every non-null group, checked before the exact name.
			if (_groups.ContainsKey("*"))
			{
				return true;
			}
			if (_groups.ContainsKey(group))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// get all groups concancentate within a ,
		/// </summary>
		/// <returns>the groups as string</returns>
		public string GetAllGroups()
		{
			if ((_groups == null) || (_groups.Count == 0))
			{
				return string.Empty;
			}
			string output = string.Empty;
			// Keys come out in SortedList order, so e.g. ("b","a") is returned as "a,b".
			foreach (string group in _groups.Keys)
			{
				if (!string.IsNullOrEmpty(output))
				{
					output += ",";
				}
				output += group;
			}
			return output;
		}
		#endregion
	}
}
