/*
 * Represents a clickable "add more" entry in the tree that is visible and enabled from creation
 * and reports itself as never expanded.
 */
using System;

namespace QUARORIO.CP.DatabaseTab
{
	public class AddMoreNode : HierarchicalDataNode
	{
		#region Init

		public AddMoreNode()
		{
			IsVisible = true;
			Enabled = true;
		}

		public AddMoreNode(string text)
			: base(text)
		{
			IsVisible = true;
			Enabled = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// This hides the base property only for callers typed as AddMoreNode; the base RowSpan
		/// still reads the base IsExpanded.
		/// </summary>
		public new bool IsExpanded { get { return false; } }

		public bool Enabled { get; set; }

		public bool IsSingleMenuItem { get; set; }

		#endregion

		#region Event

		public event EventHandler OnClick;

		public void Click(object sender)
		{
			// Click does nothing when no handler is attached.
			if (OnClick != null) OnClick(sender, EventArgs.Empty);
		}

		#endregion
	}
}
