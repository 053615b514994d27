namespace QUARORIO.Controls
{
    /// <summary>
    /// How a <see cref="QUARORIOPropertyNode"/> is shown and edited in the
    /// <see cref="QUARORIOTreeViewProperty"/>.
    /// </summary>
    public enum NodeStyle
    {
        /// <summary>Text only (a group).</summary>
        None = 0,

        /// <summary>A check box.</summary>
        CheckBox,

        /// <summary>An editable text.</summary>
        MenuEdit
    }
}
