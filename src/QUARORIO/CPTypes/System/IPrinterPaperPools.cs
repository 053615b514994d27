using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines interface for operations printer and paper items
    /// </summary>
    public interface IPrinterPaperPools : IUnits
    {
        #region - Pools -

        /// <summary>
        /// This interface extends IUnits, as IMainPools does. IJCPools combines the two.
        /// </summary>
        IPrinterTypePool PrinterTypePool { get; }
        IPrinterPool PrinterPool { get; }
        IPaperPool PaperPool { get; }
        IPrinterPaperPool PrinterPaperPool { get; }

        #endregion
    }
}
