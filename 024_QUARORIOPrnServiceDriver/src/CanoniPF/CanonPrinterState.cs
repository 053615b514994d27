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
        Cancelling = 11
    }
}
