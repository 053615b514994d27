/*
 * Serves as the base tree node for the database tab. It holds text, tag, status, UI flags, a
 * parent link and lazily created children. It also computes how many rows a subtree occupies.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.GUIElements;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.DatabaseTab
{	
	public class HierarchicalDataNode
	{		
		protected List<HierarchicalDataNode> _items;
		private bool _isVisible;

		#region Init

		public HierarchicalDataNode()
		{
		}

		public HierarchicalDataNode(string text)
		{
			Text = text;
		}

		#endregion

		#region Properties

		public List<HierarchicalDataNode> Items
		{
			get
			{
				// Items is created on first access, so it is never null for callers.
				if (_items != null)
					return _items;
				_items = new List<HierarchicalDataNode>();
				return _items;
			}
		}

		public HierarchicalDataNode Parent { get; set; }

		/// <summary>
		/// The row span
		/// </summary>
		public Int32 RowSpan
		{
			// A hidden node spans 0 rows and a collapsed visible node spans 1. An expanded visible
			// node spans the sum of its children, e.g. two collapsed visible children plus one
			// hidden give 2, and an expanded node with no children gives 0.
			get
			{
				Int32 retVal = 0;
				if (IsVisible)
				{
					if (IsExpanded)
					{
						foreach (HierarchicalDataNode item in Items)
							retVal += item.RowSpan;
					}
					else
						++retVal;
				}
				return retVal;
			}
		}

		/// <summary>
		/// AddMoreNode entries are ignored, so a node holding only an "add more" entry has no
		/// visible items.
		/// </summary>
		public bool HasVisibleItems { get { return Items.Exists(item => !(item is AddMoreNode) && item.IsVisible); } }

		public ActivationStatus Status { get; set; }

		public TagInfo Tag { get; set; }

		public String Text { get; set; }

		public bool IsSelected { get; set; }

		public bool IsExpanded { get; set; }

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				// OnVisibleChanged runs only on an actual change, not on setting the same value
				// again.
				if (_isVisible != value)
				{
					_isVisible = value;
					OnVisibleChanged(value);
				}
			}
		}

		public bool IsMouseOver { get; set; }

		public ContextMenuStrip Menu { get; set; }

		#endregion

		protected virtual void OnVisibleChanged(bool newValue)
		{
		}
	}
}
