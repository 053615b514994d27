using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    /// <summary>
    /// This COM interface derives from IUnknown only, and its GUID and member order form the vtable
    /// contract. Append members, and never reorder or insert them.
    /// </summary>
    [GuidAttribute("0CC74E11-AAFE-4283-A0CB-5E570D9ABEF1")]
    [ComVisibleAttribute(true)]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbActionForJobTicket
    {
        /// <summary>
        /// Obtains the print actions for a specific printer
        /// </summary>
        /// <param name="printerId">Subject printer</param>
        /// <param name="printerActions">Set of actions</param>
        bool GetAllPrinterActions(Guid printerId, ref string printerActions);

    }
}
