/*
 * Lists the groups that tracked events belong to. Values follow declaration order, so inserting a
 * member in the middle renumbers every later one.
 */
namespace QUARORIO.CP.Revulytics
{
    /// <summary>
    /// No explicit values: Feature is 0 and the default group.
    /// </summary>
    public enum EventGroup
    {
        Feature,
        UIFlow_MJM,
        Performance,
        Status,
        Hardware,
        PaperFeedAdjustment,
        Jobs,
        Operation,
        CaliSets,
        EditingFeatures,
        GuiInteraction,
        View,
        AddJob,
        RightPanel,
        ProofSetup,
        Customize,
        QUARORIOControl,
        ModelDisplayViewed,
        Calibration,
        Warning,
        Documents,
        JOB,
        MainApp,
        Usage,
        ColorConversion,
        DbMonitoring,
        DlgImage,
        /// <summary>
        /// Dlg_Image (27) and DlgImage (26) are distinct values, as are JOB (21) and Jobs (6).
        /// </summary>
        Dlg_Image,
        JobDialog,
        JobImageDlg,
        JobManager,
        ModalDialog,
        SelectControl,
    }
}
