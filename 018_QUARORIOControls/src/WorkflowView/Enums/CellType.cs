namespace QUARORIO.Controls.WorkflowView.Enums
{
    /// <summary>
    /// Determine what row image is displayed in a cell.
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// Same members as the OverviewTable CellType, kept separate per namespace.
        /// </summary>
        Header,
        Cell,
        Printer,
        HotFolder,
        WorkFlow,
        UnrecognisedFiles,
        RecognisedFiles,
        AllFiles,
        Unknown
    }
}
