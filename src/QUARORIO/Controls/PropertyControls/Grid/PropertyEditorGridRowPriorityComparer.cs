using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents a property grid <see cref="PropertyGridRow"/> comparer. The rows are compared by the priority.
	/// </summary>
	public class PropertyEditorGridRowPriorityComparer : IComparer<PropertyGridRow>
	{
		#region IComparer<PropertyGridRow> Members
		
		int IComparer<PropertyGridRow>.Compare(PropertyGridRow x, PropertyGridRow y)
		{
			int result = 0;
			try
			{
				ushort valueX = x.GetPriority();
				// The operands are swapped so higher priorities sort first: x=5 and y=2 give a
				// negative result, which places x before y.
				result = y.GetPriority().CompareTo(valueX);
			}
			catch (Exception exc)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "Compare", exc.Message));
				throw;
			}
			return result;
		}
		
		#endregion
	}
}
