namespace QUARORIO.Controls.WorkflowView.Enums
{
    /// <summary>
    /// Determines the part of the table that a cell is part of and is used to get a different 
    /// border type depending on the selection
    /// </summary>
    public enum CellDragBorderPart
    {
        /// <summary>
        /// This is the hotfolder name column
        /// </summary>
        HotfolderName,
        /// <summary>
        /// This is part of the hotfolder
        /// </summary>
        HotfolderStandard,
        /// <summary>
        /// This is the workflow name column
        /// </summary>
        WorkflowName,
        /// <summary>
        /// Each Standard member marks the ordinary cells of the part named before it, as opposed to
        /// its name column.
        /// </summary>
        WorkflowStandard,
        Unrecognized,
        UnrecognizedStandard,
        Recognized,
        RecognizedStandard,
        /// <summary>
        /// Cells where a dragged item may not be dropped.
        /// </summary>
        NotDropArea
    }
}
