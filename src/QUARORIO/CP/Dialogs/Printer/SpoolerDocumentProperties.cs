/*
 * Shows the Windows printer document settings dialog for a named printer and stores the result
 * through the persistence object it is given. Edit first asks DocumentProperties for the DEVMODE
 * size. It then uses the saved settings as the dialog's input, or the printer defaults if nothing
 * is saved. It shows the dialog and saves the output buffer only when the user confirms. Both
 * native buffers are freed at the end, whatever happens.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using BasicTools.Logging;

namespace QUARORIO.CP.Dialogs.Printer
{
    class SpoolerDocumentProperties
    {
        #region External Functions

        [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);
        #endregion

        #region Methods

        #region Static
        public static void Edit(IntPtr hwnd, string printerName, ISpoolerDocumentPropertiesPersistance spoolerDocumentPropertiesPersistance)
        {
            IntPtr inBuffer = IntPtr.Zero, outBuffer = IntPtr.Zero;

            // With no persistence object there is nowhere to read or store settings, so no native
            // call is made.
            if (spoolerDocumentPropertiesPersistance==null)
            {
                return;
            }

            try
            {
                // With fMode 0, DocumentProperties only returns the number of bytes a full DEVMODE
                // for this printer needs. Both buffers are still IntPtr.Zero here.
                int sizeNeeded = DocumentProperties(hwnd, IntPtr.Zero, printerName, outBuffer, inBuffer, 0);

                inBuffer = spoolerDocumentPropertiesPersistance.GetSavedSettings(printerName);
                if (inBuffer == IntPtr.Zero)
                {
                    inBuffer = Marshal.AllocHGlobal(sizeNeeded);
                    // Fill the buffer with the printer's default DEVMODE (DM_OUT_BUFFER = 2).
                    DocumentProperties(hwnd, IntPtr.Zero, printerName, inBuffer, IntPtr.Zero, 2);
                }

                // Mode 14 is DM_IN_PROMPT, DM_IN_BUFFER and DM_OUT_BUFFER together: show the
                // dialog, start from inBuffer, and write the result into outBuffer.
                outBuffer = Marshal.AllocHGlobal(sizeNeeded);

                //open the printproperties dialog so the user can select the setting
                int result = DocumentProperties(hwnd, IntPtr.Zero, printerName, outBuffer, inBuffer, 14);
                // A cancelled dialog returns IDCANCEL (2), so nothing is saved.
                if (result == 1) // result = 1 if is modified
                {
                    spoolerDocumentPropertiesPersistance.SaveSettings(sizeNeeded, outBuffer, printerName);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            finally
            {

                // FreeHGlobal does nothing for IntPtr.Zero. The buffer returned by
                // GetSavedSettings is freed here too, so that call must hand over memory from
                // AllocHGlobal.
                Marshal.FreeHGlobal(outBuffer);
                Marshal.FreeHGlobal(inBuffer);

            }
        }
        #endregion


        #endregion
    }
}
