namespace QUARORIO.Controls
{
    /// <summary>
    /// How a <see cref="QUARORIOTabButton"/> shows its image and text.
    /// </summary>
    public enum ButtonTypeTabCtrl
    {
        /// <summary>Image and text.</summary>
        CommandButton = 0,

        /// <summary>Image only; the description is the tool-tip.</summary>
        IconOnly,

        /// <summary>Image only, filling the button.</summary>
        ImageButton,

        /// <summary>Image and text, with a drop down arrow at the right.</summary>
        DropDown,

        /// <summary>Image and text, the text below the image.</summary>
        Print
    }
}
