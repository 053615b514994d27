namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Used to determine in which direction the focus is to be switched.
    /// </summary>
    public enum TabDirection
    {
        /// <summary>
        /// Down moves focus to the next row, Up to the previous one.
        /// </summary>
        Down,
        Up
    }
}
