namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// No explicit values: connecting is 0, initializing 1, ready 2, so a default value reads as
    /// connecting.
    /// </summary>
    public enum PrinterInitStatus
    {
        /// <summary>
        /// The printer is trying to connect to communciation port.
        /// To use printer as output media, status must be PrinterInitStatus.ready
        /// </summary>
        connecting,

        /// <summary>
        /// The printer is initializing. To use printer as output media, status must be 
        /// PrinterInitStatus.ready
        /// </summary>
        initializing,

        /// <summary>
        /// the printer is ready to accept print jobs.
        /// </summary>
        ready,
        Suspended,
        KalibMissing,
        NotInitialized,
        Initialized,
        CompletelySet,
        InitializedAlright,
        Online,
        Finished,
        PRINTER_INIT_OK,
        CONNECTED
    }
}
