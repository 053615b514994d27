/*
 * Contract for a collapsible property grid group that holds its rows and can be sorted through
 * IComparable.
 */
using System.Collections.Generic;   

namespace QUARORIO.Controls.PropertyControls
{
    public interface IPropertyGridGroup : System.IComparable
    {
        string Text { get; set; }
        object Value { get; set; }
        bool Collapsed { get; set; }
        int ItemCount { get; set; }
        int Height { get; set; }
        List<QUARORIO.Controls.PropertyControls.Grid.PropertyGridRow> Rows { get; }
    }
}
