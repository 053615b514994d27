/*
 * Describes a paper's size, fixed length, margins, color and unit, as either sheet or roll, and
 * raises an event when a property changes.
 */
using QUARORIO.Controls.ImageLayout;
using System;
using System.Drawing;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Controls.ImageLayout
{
    public interface IPaper
    {
        float Width { get; set; }
        float Height { get; set; }
        float FixedLength { get; set; }
        PaperType PaperType { get; set; }
        System.Drawing.Color Color { get; set; }
        float TopMargin { get; set; }
        float BottomMargin { get; set; }
        float LeftMargin { get; set; }
        float RightMargin { get; set; }
        LengthUnit Unit { get; set; }

        event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;
    }
    /// <summary>
    /// The paper form, where Sheet is 0 and Roll is 1.
    /// </summary>
    public enum PaperType
    {
        Sheet,
        Roll
    }
}
