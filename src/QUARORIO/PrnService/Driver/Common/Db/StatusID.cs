namespace QUARORIO.PrnService.Driver.Common.Db
{
    /// <summary>
    /// Printer states as IDbAdapter.GetPrinterStatus and SetPrinterStatus store them: the queue
    /// states the printer list shows.
    /// </summary>
    public static class StatusID
    {
        public const int Ok = (int)QUARORIO.BasicTypes.States.QueueStatus.Ready;
        public const int Error = (int)QUARORIO.BasicTypes.States.QueueStatus.Error;
        public const int Offline = (int)QUARORIO.BasicTypes.States.QueueStatus.Offline;
    }
}
