/*
 * A list column with a read-only tag, name and alignment, and a settable width and visibility,
 * each paired with a change event.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IColumn
    {
        string Tag { get; }
        string Name { get; }
        HorizontalAlignment TextAlign { get; }
        int Width { get; set; }
        bool Visible { get; set; }

        event EventHandler WidthChanged;
        event EventHandler VisibilityChanged;
    }
}
