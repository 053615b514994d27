/*
 * Answers, across a remoting boundary, whether a given printer and calibration set can produce
 * white. IsWhiteSupported finds the printer in the system's printer pool and rejects printer types
 * without white support. It then scans the calibration container bindings for the printer's type,
 * paper and hardware. It looks for one that is activated, matches the requested ID and uses an ink
 * color domain with white. For QUARORIO containers, the background mode must also be something
 * other than none or auto-generate.
 */
using System;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;

using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using System.Runtime.InteropServices;

namespace QUARORIO.CP.RemoteCaliWizard
{
    [ComVisible(false)]
    public class RemoteEnabler : MarshalByRefObject, QUARORIO.CPTypes.IColorProof
    {
        private QUARORIO.CPTypes.System.ICPSystem _system;
        public RemoteEnabler(QUARORIO.CPTypes.System.ICPSystem system)
        {
            _system = system;
        }
        /// <summary>
        /// Returning null gives the remoted instance an unlimited lease, so client proxies to it do
        /// not expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
                return null;
        }

        /// <summary>
        /// Returns true if the currently loaded printer for the passed caliset & and the calibration itself
        /// is able to create white
        /// -- in the case of QUARORIO caliset, it additionally checks for the underbackground mode.
        /// </summary>
        public bool IsWhiteSupported(Guid printerId, Guid caliId)
        {
            bool result = false;

            QUARORIO.CP.Printer.PrinterBase theNewPrinter = _system.SystemPools.PrinterPool.GetPrinter(printerId);

            if (theNewPrinter == null)
            {
                return result;
            }

            string curHardwareXml = theNewPrinter.GetHardwareXml();
            //first check whether the printer type supports white at all
            bool isWhiteSupported = _system.SystemPools.PrinterTypePool.IsWhiteProductPartSupportedForPrinterType(theNewPrinter.PrinterTypeID);
            if (!isWhiteSupported)
            {
                    return result;
            }
            // Bindings are selected by the printer's type, its loaded media paper type and its
            // current hardware description.
            CaliContainer.Binding[] bindings = _system.SystemPools.CaliContainers.GetCaliContainerBindings(
                                                                            theNewPrinter.PrinterTypeID,
                                                                            theNewPrinter.Media.PaperType,
                                                                            curHardwareXml, string.Empty);

            foreach (CaliContainer.Binding binding in bindings)
            {
                PrinterCalisetBinding calisetBinding = PrinterUtil.GetPrinterCalisetBinding(_system.SystemPools.PrinterTypePool, binding);

                // Only the activated container whose ID equals caliId can qualify; every other
                // binding is skipped.
                if (binding.ParentCaliContainer.ActivationStatus != ActivationStatus.Activated || binding.ParentCaliContainer.ID != caliId)
                {
                    continue;
                }

                if (!calisetBinding.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain.IsWhiteInInkColorDomain())
                {
                    continue;
                }

                if (binding.ParentCaliContainer.IsQUARORIOCaliContainer)
                {
                    IBackgroundChannels backgroundChannel = ChannelHelper.GetBackgroundChannels(binding.ParentCaliContainer.GetCalibrationRules());
                    // No background channel, or mode None or AutoGenerate, means no
                    // underbackground mode, so this QUARORIO container does not count as
                    // supporting white.
                    if (backgroundChannel == null || backgroundChannel.BackgroundMode == QUARORIO.BasicTypes.Types.BackgroundModeType.None ||
                        backgroundChannel.BackgroundMode == QUARORIO.BasicTypes.Types.BackgroundModeType.AutoGenerate)
                    {
                        continue;
                    }
                }

                result = true;

                // The first qualifying binding is enough; if none qualifies, result stays false.
                break;
            }

            return result;
        }

    }
}
