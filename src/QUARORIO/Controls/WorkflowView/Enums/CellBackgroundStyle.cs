namespace QUARORIO.Controls.WorkflowView.Enums
{
    /// <summary>
    /// Determines the background type that the cell will be drawn with
    /// </summary>
    public enum CellBackgroundStyle
    {
        /// <summary>
        /// This will draw the cell differently depending on where it is located in the Hotfolder
        /// Row
        /// </summary>
        Hotfolder,
        /// <summary>
        /// This will draw the cell with the background color for inactive printer cells.
        /// </summary>
        InactivePrinter,
        /// <summary>
        /// This will draw the cell with the background color for standard workflow cells.
        /// </summary>
        Default
    }
}
