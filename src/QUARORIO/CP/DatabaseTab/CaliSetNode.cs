/*
 * Marks a tree node that stands for a calibration set.
 */
using QUARORIO.CP.GUIElements;

namespace QUARORIO.CP.DatabaseTab
{
	public class CaliSetNode : HierarchicalDataNode
	{
		#region Init

		public CaliSetNode()
		{
		}

		public CaliSetNode(string text) : base(text)
		{
		}

		#endregion
	}
}
