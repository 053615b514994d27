namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// GUI type
    /// </summary>
    public enum GUIType
    {
        /// <summary>
        /// No GUI type specified.
        /// </summary>
        None = -1,


        /// <summary>
        /// Image GUI type.
        /// </summary>
        Image = 0,

        /// <summary>
        /// Print GUI type.
        /// </summary>
        Print = 1,

        /// <summary>
        /// Hotfolder GUI type.
        /// </summary>
        Hotfolder = 2,

        /// <summary>
        /// Standard GUI type.
        /// </summary>
        Standard = 3,

        /// <summary>
        /// OutputType GUI type.
        /// </summary>
        OutputType = 4,

        /// <summary>
        /// OutputDevice GUI type.
        /// </summary>
        OutputDevice = 5,

        /// <summary>
        /// Blank GUI type.
        /// </summary>
        Blank = 6,

        /// <summary>
        /// OldImage GUI type.
        /// </summary>
        OldImage = 7,

        /// <summary>
        /// Workflow GUI type.
        /// </summary>
        Workflow = 8,

        /// <summary>
        /// Unrecognised_File GUI type.
        /// </summary>
        Unrecognised_File = 9,

        /// <summary>
        /// Recognised_File GUI type.
        /// </summary>
        Recognised_File = 16,

        /// <summary>
        /// All_Files GUI type.
        /// </summary>
        All_Files = 17,

        /// <summary>
        /// Cell GUI type.
        /// </summary>
        Cell = 10,

        /// <summary>
        /// CaliSet GUI type.
        /// </summary>
        CaliSet = 11,

        /// <summary>
        /// Media GUI type.
        /// </summary>
        Media = 12,
        
        /// <summary>
        /// Nesting GUI type.
        /// </summary>
        Nesting = 13,
        
        /// <summary>
        /// Strip GUI type.
        /// </summary>
        Strip = 14,
        
        /// <summary>
        /// SpotColor GUI type.
        /// </summary>
         SpotColor = 15,
        PrintersGUI = 18,
        CaliSetHeaderGUI = 19,
        CalisetsGUI = 20,
        DeviceLinkGUI = 21,
        HistoryGUI = 22,
        JobListGUI = 23,
        NestGUI = 24,
        PrinterTypesGUI = 25,
        ProofHeaderGUI = 26,
        SoftProofingDetailViewer = 27,
        SpectroPropertyHeader = 28,
        SpotColorDetailViewer = 29,
        StandardHeaderGUI = 30,
        StandardsGUI = 31,
        StripGUI = 32,
        ThumbnailGUI = 33,
        TreeMediaGUI = 34,
    
    }
}
