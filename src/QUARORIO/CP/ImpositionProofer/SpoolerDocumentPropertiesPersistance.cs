/*
 * Stores a printer's device-mode bytes in a per-printer file under the suite's app-data folder and
 * reads them back into unmanaged memory. Both methods build the file name from
 * printerName.GetHashCode() plus ".data", so they must combine the path the same way to meet.
 * Failures while opening or copying the file are logged and swallowed rather than thrown.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;

namespace QUARORIO.CP.ImpositionProofer
{
    [Log("ImpositionProofer")]
    public class SpoolerDocumentPropertiesPersistance : TraceBase<SpoolerDocumentPropertiesPersistance>, ISpoolerDocumentPropertiesPersistance
    {
        /// <summary>
        /// Creates the settings folder if needed, outside the try, so folder errors reach the
        /// caller while file errors are only logged.
        /// </summary>
        public void SaveSettings(int sizeNeeded, IntPtr ptrDevModeOutput, string printerName)
        {
            if (!Directory.Exists(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), ImpositionProoferConstants.ImpositionProoferSettingsFolderName)))
            {
                Trace(TraceLevels.Verbose, "ImpositionProoferSettings folder is created");
                Directory.CreateDirectory(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), ImpositionProoferConstants.ImpositionProoferSettingsFolderName));
            }

            FileStream fs = null;
            try
            {
                fs = File.Open(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), ImpositionProoferConstants.ImpositionProoferSettingsFolderName, printerName.GetHashCode().ToString() + ".data"),
                    FileMode.OpenOrCreate);

                // Copies exactly sizeNeeded bytes one at a time, so the pointer must cover at
                // least that many bytes.
                for (int i = 0; i < sizeNeeded; ++i)
                {
                    fs.WriteByte(Marshal.ReadByte(ptrDevModeOutput, i));
                }
                Trace(TraceLevels.Verbose, string.Format("Document Properties for {0} saved in ImpositionProoferSettings folder", printerName));
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            finally
            {
                // Closes the stream on both the success and the logged-failure paths.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero when the folder or file is missing. Otherwise it returns a block
        /// from Marshal.AllocHGlobal holding the whole file, and releasing that block falls to the
        /// caller.
        /// </summary>
        public IntPtr GetSavedSettings(string printerName)
        {
            if (!Directory.Exists(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), ImpositionProoferConstants.ImpositionProoferSettingsFolderName)))
            {
                Trace(TraceLevels.Verbose, string.Format("Document Properties for {0} does not exist in ImpositionProoferSettings folder", printerName));
                return IntPtr.Zero;
            }

            IntPtr intPtr = IntPtr.Zero;
            FileStream fs = null;
            try
            {
                string filePath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), ImpositionProoferConstants.ImpositionProoferSettingsFolderName, printerName.GetHashCode().ToString() + ".data");
                if (File.Exists(filePath))
                {
                    fs = File.Open(filePath, FileMode.Open);
                    // The buffer is sized from the file length, so the block handed back matches
                    // the size the file holds.
                    var devmode = new byte[fs.Length];
                    fs.Read(devmode, 0, devmode.Length);
                    intPtr = Marshal.AllocHGlobal(devmode.Length);
                    for (int i = 0; i < devmode.Length; i++)
                    {
                        Marshal.WriteByte(intPtr, i, devmode[i]);
                    }
                    Trace(TraceLevels.Verbose, string.Format("Document Properties for {0} read from ImpositionProoferSettings folder", printerName));
                }
                else
                {
                    Trace(TraceLevels.Verbose, string.Format("Document Properties for {0} does not exist in ImpositionProoferSettings folder", printerName));
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return intPtr;
        }
    }
}
