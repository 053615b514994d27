namespace QUARORIO.Controls.WorkflowView.Enums
{
    /// <summary>
    /// Determine what row image is displayed in a cell.
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// The OverviewTable CellType's members, kept separate per namespace, plus the header rows
        /// of the workflow overview.
        /// </summary>
        Header,
        Cell,
        Printer,
        HotFolder,
        WorkFlow,
        UnrecognisedFiles,
        RecognisedFiles,
        AllFiles,
        Unknown,
        ProofHeader,
        StandardHeader,
        CaliSetHeader,
        SoftproofingHeader,
        DeviceLinkHeader,
        SpectroPropertyHeader
    }
}
