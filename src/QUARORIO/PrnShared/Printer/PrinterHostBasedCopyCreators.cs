/*
 * Two fixed ICapCopyCreator answers: one always reports host-based copies and the other
 * printer-based copies, each through a constant HostBasedCopy value.
 */
using QUARORIO.CP.Printer;

namespace QUARORIO.PrnShared.Printer
{
    internal class HostBasedCopyCreator : QUARORIO.PrnShared.Api.Capabilities.ICapCopyCreator
    {
        #region ICapCopy Members

        public bool HostBasedCopy { get { return true; } }
        #endregion
    }

    internal class PrinterBasedCopyCreator : QUARORIO.PrnShared.Api.Capabilities.ICapCopyCreator
    {
        #region ICapCopy Members

        public bool HostBasedCopy { get { return false; } }
        #endregion
    }
}
