using System;
namespace QUARORIO.Colors.SpotColors.Dialogs
{
    /// <summary>
    /// It defines the which Type of the ColorDefinition should be shown
    /// </summary>
    public enum ImgComboBoxItemType
    {
        /// <summary>
        /// Cmyk and Lab choose a colour model; the other values choose a single channel.
        /// </summary>
        Cmyk,
        Lab,
        Red,
        Green,
        Blue,
        Cyan,
        Magenta,
        Yellow,
        Black,
        Gray
    }
}
