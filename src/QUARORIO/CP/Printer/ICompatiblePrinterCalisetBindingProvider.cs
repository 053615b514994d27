using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Provides printer caliset bindings that are compatible with a master binding.
    /// </summary>
    public interface ICompatiblePrinterCalisetBindingProvider
    {
        /// <summary>
        /// Creates the bindings compatible with the given master binding.
        /// </summary>
        /// <param name="masterBinding">The master binding.</param>
        /// <param name="system">Used CPSystem</param>
        List<PrinterCalisetBinding> CreateCompatibleBindings(PrinterCalisetBinding masterBinding, ICPSystem system);

        /// <summary>
        /// Determines whether the print mode is valid.
        /// </summary>
        /// <param name="pmId">The print mode ID.</param>
        bool IsValidPrintMode4CCW(Guid pmId);
    }
}
