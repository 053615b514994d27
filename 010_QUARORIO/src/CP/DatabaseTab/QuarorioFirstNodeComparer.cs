using System.Collections.Generic;

namespace QUARORIO.CP.DatabaseTab
{
	public class QuarorioFirstNodeComparer : IComparer<HierarchicalDataNode>
    {
	    public static readonly QuarorioFirstNodeComparer s_instance = new QuarorioFirstNodeComparer();

	    public int Compare(HierarchicalDataNode x, HierarchicalDataNode y)
        {
	        // Only x is checked for MediaNode. Both tags must then be non-null, and System true
	        // sorts before false.
	        if (x is MediaNode)
	        {
	            var systemCmp = y.Tag.System.CompareTo(x.Tag.System);
	            if (systemCmp != 0)
	                return systemCmp;

	            return x.Text.CompareTo(y.Text);
	        }

	        return x.Text.CompareTo(y.Text);
	    }
	}
}
