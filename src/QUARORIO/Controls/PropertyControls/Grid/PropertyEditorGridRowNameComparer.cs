using System.Collections.Generic;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents a property grid <see cref="PropertyGridRow"/> comparer. The rows are compared by the name.
	/// </summary>
	public class PropertyEditorGridRowNameComparer : IComparer<PropertyGridRow>
	{
		#region IComparer<PropertyGridRow> Members
		
		int IComparer<PropertyGridRow>.Compare(PropertyGridRow x, PropertyGridRow y)
		{
			// Culture-sensitive comparison using the current culture; a null name sorts before any
			// non-null name.
			return string.Compare(PropertyGridDataSourceManager.GetRowName(x), PropertyGridDataSourceManager.GetRowName(y));
		}
		
		#endregion
	}
}
