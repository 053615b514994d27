namespace DbUpdatesLib
{
    /// <summary>
    /// Tables whose changes can be observed; each name is also the table's name in the database.
    /// </summary>
    public enum TableName
    {
        AppEvent,
        CpActions,
        EntityUpdateItems,
        File,
        FileMovedTo,
        Frame,
        GalvaFenTicket,
        Hotfolder,
        InfoDetails,
        Job,
        JobProtocol,
        JobState,
        LabelTemplate,
        MeasureResult,
        PaperType,
        PrintStatus,
        Printer,
        PrinterCali,
        PrinterCaliContainer,
        PrinterType,
        PrinterTypePaper,
        ProofControlEvaluation,
        RemoteJob,
        RemoteSite,
        SpotColor,
        SpotColorDetails,
        Standard,
        StandardDetails,
        Strip,
        Workflow,
        WorkflowProtocol,
    }
}
