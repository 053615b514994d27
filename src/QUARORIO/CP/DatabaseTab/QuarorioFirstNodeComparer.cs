using System.Collections.Generic;

namespace QUARORIO.CP.DatabaseTab
{
	public class QuarorioFirstNodeComparer : IComparer<HierarchicalDataNode>
    {
	    public static readonly QuarorioFirstNodeComparer s_instance = new QuarorioFirstNodeComparer();

	    public int Compare(HierarchicalDataNode x, HierarchicalDataNode y)
        {
	        // Nodes that are not MediaNode, or have no tag, count as non-System, and System true
	        // sorts before false; ties fall back to the text order.
	        var xSystem = x is MediaNode && x.Tag != null && x.Tag.System;
	        var ySystem = y is MediaNode && y.Tag != null && y.Tag.System;
	        int c = ySystem.CompareTo(xSystem);
	        return c != 0 ? c : x.Text.CompareTo(y.Text);
	    }
	}
}
