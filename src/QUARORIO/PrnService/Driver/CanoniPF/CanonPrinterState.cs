namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /// <summary>
    /// Offline is zero, so a default-initialized value reads as Offline rather than Unknown.
    /// </summary>
    public enum CanonPrinterState : int
    {
        Offline = 0,
        Unknown = 1,
        Standby = 2,
        Initializing = 3,
        ShuttingDown = 4,
        Sleeping = 5,
        Ready = 6,
        Executing = 7,
        Interaction = 8,
        Maintenance = 9,
        ServiceCall = 10,
        Cancelling = 11,
        // States under the names the status requests and the exclusive mode use.
        Idle = 12,
        Processing = 13,
        Paused = 14,
        Processing_Cancel = 15,
        Busy = 16,
        kPrintActive = 17,
        kWaitUserOutputLoop = 18
    }
}
