using System.Collections.Generic;

namespace QUARORIO.Controls.PropertyControls.Grid
{
	/// <summary>
	/// Represents a <see cref="PropertyAttributeGroup"/> comparer class. The comparation is made on the priority attribute.
	/// </summary>
	public class PropertyAttributeGroupPriorityComparer : IComparer<PropertyAttributeGroup>
	{
		#region IComparer<PropertyAttributeGroup> Members

		/// <summary>
		/// Implements the <see cref="IComparer{PropertyAttributeGroup}.Compare(PropertyAttributeGroup, PropertyAttributeGroup)"/> method.
		/// </summary>
		/// <param name="x">The first <see cref="PropertyAttributeGroup"/> to compare.</param>
		/// <param name="y">The second <see cref="PropertyAttributeGroup"/> to compare.</param>
		/// <returns>A signed integer that indicates the relative values of x and y, as shown in the following table.
		/// Value - Meaning
		/// less than zero - x is less than y.
		/// zero - x equals y.
		/// greater than zero - x is greater than y.</returns>
		public int Compare(PropertyAttributeGroup x, PropertyAttributeGroup y)
		{
			// Ascending order, so lower priorities come first. This is the reverse of the row
			// priority comparer. Both groups must be non-null because Priority is read directly.
			if (x.Priority > y.Priority)
				return 1;
			if (x.Priority < y.Priority)
				return -1;
			return 0;
		}

		#endregion
	}
}
