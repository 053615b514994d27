/*
 * Contract for the paper drawn beneath the layout: it holds an IPaper and a getter-only list of
 * margin lines, and it raises property-change events.
 */
namespace QUARORIO.Controls.ImageLayout
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public interface IPaperView
    {
        IPaper Paper { get; set; }

        List<MarginLine> Margins { get; }

        void Draw(Graphics g, float pixelsPerUnit, float zoomIndex, float scrollStepX, float scrollStepY, float paperOffset);

        event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;
    }
}
