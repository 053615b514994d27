using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// The PaperMismatchEnum type comes from QUARORIO.CP.Printer, not from CPTypes.
    /// </summary>
    public interface IPaperMismatchSetting
    {
        PaperMismatchEnum PaperMismatchAction { get; set; }
    }
}
