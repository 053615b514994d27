namespace QUARORIO.PrnShared.HP
{
    /// <summary>
    /// Same names and codes as EpStateId.
    /// </summary>
    public enum HPStateId
    {
        Unknown = -1,
        Error = 0,
        Busy = 2,
        Wait = 3,
        Idle = 4,
        PrintDisabled = 5,
        InkDrying = 6,
        Cleaning = 7,
        ShutDown = 10,
        Waiting4Paper = 11,
        PaperInitializing = 12,
        Waiting4Heater = 14,
        PrinterInitializing = 15,
        InkCirculation = 18,
        // States of the HP status server (HpStatusServer.GetStatus); no Epson code.
        Paused = 100,
        Stand_By = 101
    }
}
