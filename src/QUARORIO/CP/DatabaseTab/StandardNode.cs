/*
 * Marks a tree node for a standard, which always reports itself as collapsed.
 */
namespace QUARORIO.CP.DatabaseTab
{
	public class StandardNode : HierarchicalDataNode 
	{
		#region Init

		public StandardNode()
		{
		}

		public StandardNode(string text)
			: base(text)
		{
		}

		#endregion

        #region Properties

		public new bool IsExpanded { get { return false; } }

		#endregion
	}
}
