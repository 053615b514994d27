/*
 * Marks a tree node that stands for a media entry.
 */
namespace QUARORIO.CP.DatabaseTab
{
	public class MediaNode : HierarchicalDataNode
	{
		#region Init

		public MediaNode()
		{
		}

		public MediaNode(string text)
			: base(text)
		{
		}

		#endregion
	}
}
