namespace QUARORIO.Controls.OverviewTable
{
    /// <summary>
    /// Determine what row image is displayed in a cell.
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// Header and Cell are generic kinds; Unknown is the fallback when no row image applies.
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
