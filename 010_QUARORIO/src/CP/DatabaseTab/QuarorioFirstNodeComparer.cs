using System.Collections.Generic;

namespace QUARORIO.CP.DatabaseTab
{
	public class QuarorioFirstNodeComparer : IComparer<HierarchicalDataNode>
    {
	    public static readonly QuarorioFirstNodeComparer s_instance = new QuarorioFirstNodeComparer();

	    public int Compare(HierarchicalDataNode x, HierarchicalDataNode y)
        {
	        // Nodes that are not MediaNode, or have no tag, count as non-System, and System true
	        // sorts before false.
	        var xSystem = x is MediaNode && x.Tag != null && x.Tag.System;
	        var ySystem = y is MediaNode && y.Tag != null && y.Tag.System;
	        if (xSystem || ySystem)
	        {
	            var systemCmp = ySystem.CompareTo(xSystem);
	            if (systemCmp != 0)
	                return systemCmp;

	            return x.Text.CompareTo(y.Text);
	        }

	        return x.Text.CompareTo(y.Text);
	    }
	}
}
