/*
 * Per-printer queue info set up by Init with a printer ID, notified by PrinterChanged and the
 * StripJobListChanged handler, and released by CleanUp.
 */
using System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;


namespace QUARORIO.CPTypes.Interfaces
{
    public interface IQueuePrinterInfo
    {        
        IQuarorioResult Init(ICPSystem cpSystem, Guid printerID);

        void PrinterChanged();
        void StripJobListChanged(object sender, QueueJobInfoEventArg jobInfoArgs);

        void CleanUp();
    }
}
