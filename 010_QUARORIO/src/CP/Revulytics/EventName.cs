namespace QUARORIO.CP.Revulytics
{
    /// <summary>
    /// No explicit values, so each name's number is its position; StartupConfiguration_General is
    /// 0, and inserting a name shifts all later numbers.
    /// </summary>
    public enum EventName
    {
        StartupConfiguration_General,
        /// <summary>
        /// Wizards and adjustments are tracked as _Start/_Stop pairs, one event at each end.
        /// </summary>
        CaliWizard_Start,
        CaliWizard_Stop,
        AutoCaliWizard_Start,
        AutoCaliWizard_Stop,
        AutoCaliPreCheckWizard_Start,
        AutoCaliPreCheckWizard_Stop,
        RemoteCaliWizard_Start,
        RemoteCaliWizard_Stop,
        PaperFeedAdjust_Start,
        PaperFeedAdjust_Stop,
        Media,
        Printer,
        Job_Stop,
        AutoPatch,
        JobDuplicate,
        JobNew,
        JobEdit,
        JobExportWithDynamicProfileCreation,
        Open,
        Close,
        Save,
        Print,
        Cancel,

        //UIFlowMJM 
        TabCTLWTab,
        AutoPlacementTab,
        CenterTab,
        ChannelTab,
        CleanUpTab,
        CropTab,
        JobLabelTab,
        JobSettingsTab,
        JobStripTab,
        LabelTab,
        LabelV3Tab,
        LayerTab,
        MarkerTab,
        MergeTab,
        MultiCopyTab,
        OneBitTab,
        PosAndRotateTab,
        ScaleTab,
        StripTab,
        ZoomTab,
        PrinterAdvancedTab,
        RipOutputTab, 
        RipSettingsTab,
        ChangeStd,
        ChannelChanged,
        ImageStrip,
        JobStrip,
        AddImage,
        RemoveImage,
        Scale,
        Crop,
        AutoPlacement,
        WebClientChannel,
		WebClient,
        CP_GO,
        SpectralPaperTone,
        /// <summary>
        /// This pair sits apart from the other wizard pairs; it was appended, which keeps the
        /// earlier numbers unchanged.
        /// </summary>
        CaliCreationWizard_Start,
        CaliCreationWizard_Stop,
        ShowPCIReport,
        PrintPCIReport,
        AutoSetup,
        DbService,
        DefaultChannelMappingRuleMJM,
        DefaultLandingTabMJM
    }
}
