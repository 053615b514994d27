namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// defines all known use cases where the master job is changed
    /// </summary>
    public enum UpdateUseCase
    {
        /// <summary>
        /// NotDefined is 0, so an unset use case reads as not defined.
        /// </summary>
        NotDefined = 0,
        JobElementOperation = 1,
        Common = 2,
        Printer = 3,
        PaperSize = 4,
        ScreenInfo = 5,
        Layout = 6,
        LayoutPositionClip = 7,
        LayoutRotateMirrorScale = 8,
        LayoutTranslation = 9,
        Channel = 10,
        ChannelOrder = 11,
        ColorProcessStandard = 12,
        ColorProcessCalibration = 13,
        MeasurementTerms = 14,
        AddJobElement = 15,
        RemoveJobElement = 16,
        State = 17,
        RIP = 18,
        CTFileOffset = 19,
        SpotColorDB = 20,
        /// <summary>
        /// ISpotSetItem tags Active, Index and Priority with SpotColorSet and its other tagged
        /// properties with SpotColorDB.
        /// </summary>
        SpotColorSet = 21,
        CleanupBackup = 22,
        Input = 23,
        Workflow = 24,
        Separation = 25,
        JobElement = 26,
        Filter = 27,
        RemoveJobStripOrLabelElement = 28,
        Background = 29,
        CutPath = 30,
        AddLayerJob = 31,
        RemoveLayerJob = 32,

        /// <summary>
        /// set when OpenColor object has been changed
        /// </summary>
        OpenColor = 33,

        PaperTint = 34,
        LastChannelOrderCreationMethod = 35,
        
        /// <summary>
        /// when the job name is changed
        /// </summary>
        Name = 36,
        StripScreeningAngle = 37,
        /// <summary>
        /// Numbers are explicit and consecutive up to 38; give a new use case the next number.
        /// </summary>
        PrinterRelated = 38
    }
}
