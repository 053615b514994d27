/*
 * Routes calibration start requests to one of several wizards and reports failures in message
 * boxes. StartCalibration looks the printer up in the system printer pool and sends it to the
 * automatic wizard or the standard cali wizard, depending on its measurement device. The public
 * creation-wizard entry points resolve a printer by ID or by printer type and both funnel into one
 * private StartCaliCreationWizard. When network quality is poor, the creation and standard wizards
 * log an application event, while the automatic wizard shows a self-closing warning if the system
 * defaults allow it. Measurement device lists come from freshly reloaded application settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.CP.Calibration;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.CaliWizard;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Threading;
using System.Runtime.ExceptionServices;
using System.Collections.Specialized;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Some handlers for actions while calibration starts.
    /// </summary>
    public static class CalibrationStartForActionHandlers
    {
        /// <summary>
        /// The implementation of an own message box which automatically closes after a certain period of time.
        /// </summary>
        private class AutoClosingMessageBox
        {
            /// <summary>
            /// One-shot timer that closes the box; its own callback disposes it.
            /// </summary>
            System.Threading.Timer _timeoutTimer;
            /// <summary>
            /// The box is found again by its window title, so the caption doubles as the lookup
            /// key.
            /// </summary>
            string _caption;

            /// <summary>
            /// With a null class name, FindWindow matches any top-level window whose title equals
            /// the given text and returns IntPtr.Zero when none matches.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
            static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
            /// <summary>
            /// Win32 message that asks a window to close, as its close button would.
            /// </summary>
            const uint WM_CLOSE = 0x0010;

            AutoClosingMessageBox(string text, string caption, int timeout, MessageBoxButtons buttons, MessageBoxIcon mbIcon)
            {
                _caption = caption;
                // The timer must start before MessageBox.Show, because Show blocks this thread
                // until the box closes. Due time is the timeout in milliseconds and the period is
                // Infinite, so it fires once; for example, 10000 closes the box after 10 seconds.
                _timeoutTimer = new System.Threading.Timer(OnTimerElapsed,
                    null, timeout, System.Threading.Timeout.Infinite);
                MessageBox.Show(text, caption);
            }

            public static void Show(string text, string caption, int timeout, MessageBoxButtons buttons, MessageBoxIcon mbIcon)
            {
                // The constructor does all the work and the instance is not kept; the call returns
                // only once the box is closed, by the user or by the timer.
                new AutoClosingMessageBox(text, caption, timeout, buttons, mbIcon);
            }

            void OnTimerElapsed(object state)
            {
                // Runs on a thread-pool thread. If the user already closed the box, no window is
                // found and no message is sent.
                IntPtr mbWnd = FindWindow(null, _caption);
                if(mbWnd != IntPtr.Zero)
                    SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                _timeoutTimer.Dispose();
            }
        }

        /// <summary>
        /// Checks the printer and decides to show the Auto Cali Wizard or the Cali Wizard.
        /// If printer is known, default attributes are shown. Otherwise a blank Auto Cali Wizard will be shown.
        /// </summary>
        /// <param name="calibrationParams">The calibration parameters.</param>
        /// <param name="cpSystem">The cp system.</param>
        public static void StartCalibration(CalibrationParams calibrationParams, ICPSystem cpSystem)
        {
            // An unknown printer ID ends the call silently, without any message.
            var printer = cpSystem.SystemPools.PrinterPool.GetPrinter(calibrationParams.SelectedPrinterID);
            if (printer == null)
                return;

            // Every device type other than eSpectroLino goes to the automatic wizard.
            if (printer.PrinterInstanceMeasDev != MeasurementDeviceType.eSpectroLino)
            {
                StartAutoCaliWizard(calibrationParams, cpSystem);
            }
            else
            {
                StartCaliWizard(calibrationParams, cpSystem);
            }
        }

        public static void StartCaliCreationWizardForPrinter(Guid printerId, ICPSystem cpSystem, Boolean waitUntilFinished)
        {
            var printer = cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);
            // Guid.Empty makes the private overload fall back to the paper type of the printer's
            // media.
            StartCaliCreationWizard(printer, Guid.Empty, cpSystem, waitUntilFinished);
        }

        public static void StartCaliCreationWizard(Guid printerTypeId, Guid paperTypeId, ICPSystem cpSystem, Boolean waitUntilFinished)
        {
            // Filters the printers of the given type to those whose model offers a creation
            // wizard; only the first match is used.
            var printer = cpSystem.SystemPools.PrinterPool.GetAllPrinters(new[] { printerTypeId }).Where(x => x.Model.HaveCaliCreationWizard).ToArray();
            //get all printers with wizards
            if (printer.Length == 0)
            {
                MessageBox.Show("No printer", cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var firstPrinter = printer[0];
            StartCaliCreationWizard(firstPrinter, paperTypeId, cpSystem, waitUntilFinished);
        }

        /// <summary>
        /// Starts the cali creation wizard for the given printer.
        /// If no paper type is given, the paper type of the printer's media is used.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <param name="paperTypeId">The paper type id.</param>
        /// <param name="cpSystem">The cp system.</param>
        /// <param name="waitUntilFinished">Whether to wait until the wizard has finished.</param>
        private static void StartCaliCreationWizard(PrinterBase printer, Guid paperTypeId, ICPSystem cpSystem, Boolean waitUntilFinished)
        {
            // Poor network quality is only logged; the wizard still starts.
            if (printer.NetworkQualityState != NetworkQuality.Good)
            {
                cpSystem.SystemDB.DBCommon.WriteApplicationEvent("CaliCreationWizard", Resources.StartCalibrationeWhenPrinterNetworkIslowQuality);
            }

            var wizardSupport = new CaliCreationWizardSupport(cpSystem);
            // If no default devices are configured, an error box is shown and an empty collection
            // comes back, and the start goes ahead with it.
            var measurmentDevices = GetDefaultUsedMeasurementDevices(cpSystem);
            var printerID = printer.PrinterID;

            if (paperTypeId == Guid.Empty)
                paperTypeId = printer.Media.PaperType;

            // The result is taken before the optional Wait, so when waiting, any failure box
            // appears only after the wizard has finished.
            var hresult = wizardSupport.StartCaliCreation(printerID, paperTypeId, measurmentDevices);

            if (waitUntilFinished)
                wizardSupport.Wait();

            if (hresult.Succeeded == false)
            {
                GenericTrace.StaticTrace("Internal: CalibrationStartForActionHandlers", hresult);
                MessageBox.Show(Resources.CaliWizard_Startup_FailedFormat(hresult.UserMessage), cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts the cali wizard.
        /// </summary>
        /// <param name="calibrationParams">The calibration parameters.</param>
        /// <param name="cpSystem">The cp system.</param>
        private static void StartCaliWizard(CalibrationParams calibrationParams, ICPSystem cpSystem)
        {
            var printerPrinterPool = cpSystem.SystemPools.PrinterPool;
            // Looks the printer up again by the same ID that StartCalibration already resolved.
            PrinterBase printer = printerPrinterPool.GetPrinter(calibrationParams.SelectedPrinterID);
            if (printer.NetworkQualityState != NetworkQuality.Good)
            {
                cpSystem.SystemDB.DBCommon.WriteApplicationEvent("AutoCaliWizard",  Resources.StartCalibrationeWhenPrinterNetworkIslowQuality);
            }

            // ReSharper disable RedundantAssignment
            CaliWizardStartParams wizardStartParams = null;
            // ReSharper restore RedundantAssignment
            var caliWizardSupport = new CaliWizardSupport(cpSystem);
            StringCollection usedMeasurementDevices = GetDefaultUsedMeasurementDevices(cpSystem);
            QUARORIOPropertyItemCollection gmgprops;
            // On success, both out values are expected to be set. If one is null, the else branch
            // below only traces it and still continues.
            IQuarorioResult hresult = caliWizardSupport.GetStartParameter(calibrationParams.SelectedPrinterID, calibrationParams.CaliSetID, calibrationParams.PrinterCaliID, usedMeasurementDevices, PreLinType.None, out wizardStartParams, out gmgprops);
            if (!hresult.Succeeded)
            {
                GenericTrace.StaticTrace("Internal: CalibrationStartForActionHandlers", hresult);
                MessageBox.Show(Resources.CaliWizard_Startup_FailedFormat(hresult.UserMessage), cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                GenericTrace.StaticTraceIf(wizardStartParams == null, "Internal: CalibrationStartForActionHandlers", TraceLevels.Error, "Internal Error: wizardStartParams is null");
                GenericTrace.StaticTraceIf(gmgprops == null, "Internal: CalibrationStartForActionHandlers", TraceLevels.Error, "Internal Error: measureDevs is null");

                // Printer is Resourcesaving if the Color Domain is with White
                bool isResourceSaving = printer.Model.InkColorDomain.IsWhiteInInkColorDomain();

                hresult = caliWizardSupport.StartCalibratePrinter(wizardStartParams, gmgprops, false, isResourceSaving);
                // Always blocks until the wizard ends, so a start failure is shown only after Wait
                // returns.
                caliWizardSupport.Wait();

                if (hresult.Succeeded == false)
                {
                    GenericTrace.StaticTrace("Internal: CalibrationStartForActionHandlers", hresult);
                    MessageBox.Show(Resources.CaliWizard_Startup_FailedFormat(hresult.UserMessage), cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Starts the automatic cali wizard.
        /// </summary>
        /// <param name="calibrationParams">The calibration parameters.</param>
        /// <param name="cpSystem">The cp system.</param>
        private static void StartAutoCaliWizard(CalibrationParams calibrationParams, ICPSystem cpSystem)
        {
            var printerPool = cpSystem.SystemPools.PrinterPool;
            PrinterBase printer = printerPool.GetPrinter(calibrationParams.SelectedPrinterID);
            // The warning depends on two things: poor network quality and a system default that
            // enables warnings to the user.
            if (printer.NetworkQualityState != NetworkQuality.Good && cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser)
            {
                // Blocks for up to 10000 ms, that is 10 seconds, before the wizard starts, unless
                // the user closes it sooner.
                AutoClosingMessageBox.Show(Resources.StartCalibrationeWhenPrinterNetworkIslowQuality, cpSystem.ProductInfo.ProductCaption, 10000, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            var caliContainerPool = cpSystem.SystemPools.CaliContainers;
            // Looks up the calibration container by the calibration set ID.
            var calibration = caliContainerPool.Get(calibrationParams.CaliSetID);
            var hresult = cpSystem.AutoCaliWizardSupport.AutoCalibratePrinter(printer, calibration, calibrationParams.PrinterCaliID, CallSource.CaliPage);
            // Waits on a static handle shared through AutoCaliWizardSupport, so this thread stays
            // blocked until that handle is signalled.
            AutoCaliWizardSupport.CaliWizardSync.WaitOne();

            if (hresult.Succeeded == false)
            {
                MessageBox.Show(hresult.UserMessage, Resources.StartAutoCaliWizardErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets the default used measurement devices.
        /// </summary>
        /// <returns></returns>
        private static StringCollection GetDefaultUsedMeasurementDevices(ICPSystem cpSystem)
        {
            StringCollection usedMeasurementDevices = new StringCollection();
            // Reload re-reads the stored settings, so values saved elsewhere since startup are
            // picked up.
            global::QUARORIO.CP.Properties.Settings.Default.Reload();
            if (global::QUARORIO.CP.Properties.Settings.Default.Default_UsedMeasurementDevices != null && global::QUARORIO.CP.Properties.Settings.Default.Default_UsedMeasurementDevices.Count > 0)
            {
                // Copies the setting into an array and then into a new collection, so callers
                // never hold the settings object itself.
                string[] strArray = new string[global::QUARORIO.CP.Properties.Settings.Default.Default_UsedMeasurementDevices.Count];
                global::QUARORIO.CP.Properties.Settings.Default.Default_UsedMeasurementDevices.CopyTo(strArray, 0);
                usedMeasurementDevices.AddRange(strArray);
            }
            else // this case should not happen
            {
                // Reports the empty case but still returns the empty collection; callers do not
                // stop on it.
                MessageBox.Show(Resources.CaliWizard_NoDevice_Selected, cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return usedMeasurementDevices;
        }
    }
}
