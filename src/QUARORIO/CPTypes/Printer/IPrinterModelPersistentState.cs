namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// State of a printer model that the client keeps (e.g. in the settings) to restore the model later;
    /// the client supplies the implementation.
    /// </summary>
    public interface IPrinterModelPersistentState
    {
    }
}
