using QUARORIO.CPTypes.QuarorioResult;
using System;

namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// Interface for printers that implement job accountlog query function
    /// </summary>
    public interface IPrinterJobAccounting
    {
        bool IsJobAccountingSupported();

        /// <summary>
        /// Out values are named in square metres and millilitres; the returned result carries the
        /// call's outcome.
        /// </summary>
        IQuarorioResult GetJobAccount(Guid aJobGuid, out double mediaUsage_SqrM, out double totalInkUsage_ml);
    }
}
