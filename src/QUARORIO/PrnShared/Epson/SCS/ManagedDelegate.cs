namespace QUARORIO.PrnShared.Epson.SCS
{
    /// <summary>
    /// Callback the native dashboard calls when the data of a paper bank changed
    /// (EpDashboardManaged.PrinterDataChanged).
    /// </summary>
    public delegate void ManagedDelegate(int bankNo);
}
