/*
 * Marks a tree node for a spot color, which never shows as expanded.
 */
namespace QUARORIO.CP.DatabaseTab
{
    public class SpotColorNode : HierarchicalDataNode
    {
        #region Init

        public SpotColorNode()
        {
        }

        public SpotColorNode(string text) : base(text)
        {
        }
        #endregion

        #region Properties

        public new bool IsExpanded { get { return false; } }  // To disable the toggle button

        #endregion
    }
}
