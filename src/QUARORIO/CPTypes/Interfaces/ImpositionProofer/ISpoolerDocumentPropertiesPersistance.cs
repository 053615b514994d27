/*
 * Stores and returns raw device-mode data per printer name through IntPtr pointers.
 */
using System;
namespace QUARORIO.CPTypes.Interfaces.ImpositionProofer
{
    public interface ISpoolerDocumentPropertiesPersistance
    {
        void SaveSettings(int sizeNeeded, IntPtr ptrDevModeOutput, string printerName);
        IntPtr GetSavedSettings(string printerName);
    }
}
