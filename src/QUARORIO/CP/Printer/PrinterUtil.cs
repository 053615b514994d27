/*
 * Static helpers that sit between printers, their calibration bindings and the UI. Some build a
 * PrinterCalisetBinding from a printer type ID plus stored hardware, settings and paper type,
 * returning null when the binding rejects that XML. They then ask its printmode configuration
 * about channels, dot proof or the required calibration type. Others go the opposite way and write
 * a binding's hardware and settings fragments back into a printer as one Printer document. The
 * remaining helpers sort printers, pick images, produce UI status text and compare product variant
 * types between printer types.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Xml;
using BasicTools.Logging;
using Pen = System.Drawing.Pen;

namespace QUARORIO.CP.Printer
{

    /// <summary>
    /// Utilities for dealing with printers and their settings.
    /// </summary>
    public static class PrinterUtil
    {
        /// <summary>
        /// Resource name used when a printer has no image name of its own.
        /// </summary>
        private const string DEFAULT_PRINTER_IMAGE = "default_image";

        /// <summary>
        /// Returns list of sorted printers
        /// </summary>
        /// <param name="allPrinters"></param>
        /// <returns></returns>
        public static List<PrinterBase> GetPrinterListSortedByName(PrinterBase[] allPrinters)
        {
            // Copies the array into a new list so sorting leaves the caller's array in its
            // original order; an empty array gives an empty list.
            List<PrinterBase> sortedPrinters = new List<PrinterBase>();
            for (int i = 0; i < allPrinters.Length; i++)
            {
                PrinterBase printer = allPrinters[i];
                sortedPrinters.Add(printer);
            }
            //Sorting by name
            sortedPrinters.Sort(delegate(PrinterBase p1, PrinterBase p2)
            {
                return p1.PrinterName.CompareTo(p2.PrinterName);
            });

            
            return sortedPrinters;
        }

        /// <summary>
        /// Returns the name of the printer ink loaded in the printer.
        /// </summary>
        /// <param name="cpSystem"></param>
        /// <param name="printer"></param>
        /// <returns></returns>
        public static string GetPrinterInkName(ICPSystem cpSystem, PrinterBase printer)
        {
            // Fallback result: the configured ink description, returned when there is no binding
            // or when reading the binding's settings fails.
            string inkName = printer.CurrentInstanceConfigurationForCaliset.GetInkDescription();
            CaliContainer.Binding caliBinding = null;
            CaliContainer.Binding[] caliSetBindings =
                cpSystem.SystemPools.CaliContainers.GetCaliContainerMasterBindings(printer.PrinterTypeID, printer.Media.PaperType);
            // Only the first master binding for this printer type and paper type is consulted.
            if (caliSetBindings != null && caliSetBindings.Length != 0) caliBinding = caliSetBindings[0];
            if (caliBinding != null)
                try
                {
                    XmlDocument mCaliSetBindingSettings = new XmlDocument();
                    mCaliSetBindingSettings.LoadXml(caliBinding.Settings);
                    // Starts from the same description so that, without an InkTypeIndex node,
                    // inkName ends up unchanged.
                    string inkType = printer.CurrentInstanceConfigurationForCaliset.GetInkDescription();
                    XmlNode inkTypeIndex =
                        mCaliSetBindingSettings.DocumentElement.SelectSingleNode("PrinterSpecifics/InkTypeIndex");
                    if ((inkTypeIndex != null) && (!string.IsNullOrWhiteSpace(inkTypeIndex.InnerText)))
                    {
                        int inkTypeArrayIndex;
                        // A value that does not parse leaves the index at 0, so the first ink is
                        // chosen; for example "2" selects inks[2], while "x" selects inks[0].
                        Int32.TryParse(inkTypeIndex.InnerText, out inkTypeArrayIndex);
                        QUARORIOPropertyItemCollection inks = printer.CurrentInstanceConfigurationForCaliset.GetInks(null, null);
                        // The object cast makes this a plain reference null check, bypassing any
                        // == operator the collection type may define. An out-of-range index throws
                        // here and is caught below, leaving the fallback description.
                        if ((object)inks != null) inkType = inks[inkTypeArrayIndex].DisplayName;
                    }

                    inkName = inkType;
                }
                catch (Exception ex)
                {
                    // Malformed settings XML or a failed lookup is logged and swallowed; inkName
                    // keeps the description assigned before the try.
                    Logging.LogException(ex);
                }

            return inkName;
        }

        /// <summary>
        /// Obtains the state of a printer to be displayed in the UI.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <returns></returns>
        public static string GetPrinterUIState(ICPSystem cpSystem, PrinterBase printer)
        {
            // Returns the raw queue status name, except that a printing or paused printer held by
            // a calibration wizard reports Calibrating.
            switch (printer.PrinterStatus)
            {
                case QUARORIO.BasicTypes.States.QueueStatus.Printing:
                case QUARORIO.BasicTypes.States.QueueStatus.Paused:
                    if (IsPrinterCalibrating(cpSystem, printer))
                    {
                        return PrinterStatusEnum.Calibrating.ToString();
                    }
                    return printer.PrinterStatus.ToString();
                case QUARORIO.BasicTypes.States.QueueStatus.Hold:
                case QUARORIO.BasicTypes.States.QueueStatus.Ready:
                default:
                    return printer.PrinterStatus.ToString();
            }
        }

        public static string GetPrinterUIStateEx(ICPSystem cpSystem, PrinterBase printer)
        {
            // Calibration takes precedence over every other state: it is checked first and returns
            // the localized Calibrating label.
            if (printer.PrinterStatus == QUARORIO.BasicTypes.States.QueueStatus.Printing ||
                printer.PrinterStatus == QUARORIO.BasicTypes.States.QueueStatus.Paused)
            {
                if (IsPrinterCalibrating(cpSystem, printer))
                {
                    return QUARORIOPropertyItemCollection.GetLabelForEnum(typeof (PrinterStatusEnum),
                        PrinterStatusEnum.Calibrating.ToString());
                }
            }

            // BiDir printers report their PrintStatus, looked up as a PrinterStatusEnum label; all
            // other printers get the converted text of their queue status.
            if (printer.Model.IsBiDirPrinter())
            {
                return QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(PrinterStatusEnum), printer.PrintStatus.ToString());
            }

            return QUARORIO.BasicTypes.States.StateToTextConverter<QUARORIO.BasicTypes.States.QueueStatus>.Convert(printer.PrinterStatus);
        }

        private static bool IsPrinterCalibrating(ICPSystem cpSystem, PrinterBase printer)
        {
            bool isConsumerWorking = false;
            // True when any of the three listed calibration wizard consumers holds this printer's
            // ID, as reported through the out parameter.
            cpSystem.SystemResourceManager.QueryConsumersResource(new List<ResourceConsumerID>()
            {
                ResourceConsumerID.AutoCaliWizard,
                ResourceConsumerID.RemoteCaliWizard,
                ResourceConsumerID.CaliWizard
            }, printer.PrinterID, out isConsumerWorking);
            return isConsumerWorking;
        }

        #region Images

        public static Image GetImageForPrinter(PrinterBase printer)
        {
            // The image name comes from GetImageNameForObject on the printer object.
            return GetImageForPrinterImageName(QUARORIOImageAttribute.GetImageNameForObject(printer));
        }

        public static Image GetImageForPrinterImageName(string name)
        {
            // A null or empty name falls back to the default image; a name missing from the
            // resources makes GetObject return null, so callers can receive a null image.
            if (string.IsNullOrEmpty(name))
            {
                name = DEFAULT_PRINTER_IMAGE;
            }
            return (Image)CPT.Resources.Images.ResourceManager.GetObject(name);
        }
        #endregion

        #region ColorBinding handling

        public static void ApplyPrinterCalisetBindingToBinding(PrinterCalisetBinding printerBinding,
            ref CaliContainer.Binding binding)
        {
            // Overwrites only the Hardware and Settings strings of the binding with the XML
            // produced by the printer binding; its printer type and paper type are left as they
            // were.
            string strHardware = printerBinding.GetHardwareXml();
            string strSettings = printerBinding.GetSettingsXml();

            binding.Hardware = strHardware;
            binding.Settings = strSettings;
        }

        /// <summary>
        ///   Applies the color binding to the printer.
        /// </summary>
        /// <param name = "printerCali">The printer cali.</param>
        public static void ApplyToPrinter(PrinterCali printerCali, ref PrinterBase printer)
        {
            // The hardware and settings fragments are concatenated inside one Printer root element
            // so they form a single document for SetXML; for example <Hardware/> and <Settings/>
            // become <Printer><Hardware/><Settings/></Printer>.
            StringBuilder xml = new StringBuilder();
            xml.Append("<Printer>");
            xml.Append(printerCali.Hardware);
            xml.Append(printerCali.Settings);
            xml.Append("</Printer>");
            printer.SetXML(xml.ToString());

            // The paper type is carried separately from the XML and assigned on its own after
            // SetXML.
            printer.Media.PaperType = printerCali.PaperType;
        }

        public static void ApplyToPrinter(CaliContainer.Binding binding, ref PrinterBase printer)
        {
            // Rejects a binding made for another printer type before anything on the printer
            // changes, by throwing ArgumentException.
            if (binding.PrinterType != printer.Model.PrinterTypeID)
                throw new ArgumentException("Invalid Printer Model");

            StringBuilder xml = new StringBuilder();
            xml.Append("<Printer>");
            xml.Append(binding.Hardware);
            xml.Append(binding.Settings);
            xml.Append("</Printer>");
            printer.SetXML(xml.ToString());

            printer.Media.PaperType = binding.PaperType;
        }

        public static PrinterCalisetBinding BuildPrinterCalisetBinding(
            IPrinterTypePool printerTypePool, Guid printerTypeID, IColorProcessCalibration colorProcessCalibration)
        {
            // SetXml reports through its result whether the paper type, hardware and settings were
            // accepted; on false null is returned instead of the binding.
            PrinterCalisetBinding binding = printerTypePool.CreatePrinterCalisetBindingFromType(printerTypeID);
            if (!binding.SetXml(colorProcessCalibration.PaperTypeID, colorProcessCalibration.Hardware,
                colorProcessCalibration.Settings))
            {
                return null;
            }
            return binding;
        }

        public static bool AreChannelsSupported(IPrinterTypePool printerTypePool, Guid printerTypeID,
            IColorProcessCalibration colorProcessCalibration, IEnumerable<QUARORIO.Caching.Interfaces.IChannel> 
            channelsOfInterestCollection)
        {
            // A calibration that SetXml rejects yields a null binding and is reported as not
            // supported.
            var binding = BuildPrinterCalisetBinding(printerTypePool, printerTypeID, colorProcessCalibration);
            if (binding == null) return false;
            return binding.CurrentPrintmodeConfigurationForCaliset.AreChannelsSupported(channelsOfInterestCollection);
        }

        public static bool DotProofIsSupportedByCaliset(
            IPrinterTypePool printerTypePool, Guid printerTypeID, IColorProcessCalibration colorProcessCalibration)
        {
            // As in AreChannelsSupported: a rejected calibration yields a null
            // binding here and is reported as not supported.
            var binding = BuildPrinterCalisetBinding(printerTypePool, printerTypeID, colorProcessCalibration);
            if (binding == null) return false;
            return binding.CurrentPrintmodeConfigurationForCaliset.IsDotProofAvailable();
        }

        /// <summary>
        /// Returns null in three cases: no pool, no binding created for the type ID, or calibration
        /// XML that SetXml rejects; only a fully applied binding is asked for its required
        /// calibration type.
        /// </summary>
        public static CaliType? GetRequiredCalibrationType(
            IPrinterTypePool printerTypePool, Guid printerTypeID,
            IColorProcessCalibration colorProcessCalibration)
        {
            if (printerTypePool == null)
            {
                return null;
            }

            PrinterCalisetBinding binding = printerTypePool.CreatePrinterCalisetBindingFromType(printerTypeID);
            if (binding == null)
            {
                return null;
            }

            if (!binding.SetXml(colorProcessCalibration.PaperTypeID, colorProcessCalibration.Hardware,
                colorProcessCalibration.Settings))
            {
                return null;
            }

            return binding.CurrentPrintmodeConfigurationForCaliset.GetRequiredCalibrationType();
        }

        public static PrinterCalisetBinding GetPrinterCalisetBinding(IPrinterTypePool printerTypePool,
            CaliContainer.Binding binding)
        {
            // Same construction as BuildPrinterCalisetBinding, but taking the type ID, paper type
            // and XML from a stored container binding; null means SetXml rejected them.
            PrinterCalisetBinding printerCalisetBinding = printerTypePool.CreatePrinterCalisetBindingFromType(binding.PrinterType);
            if (!printerCalisetBinding.SetXml(binding.PaperType, binding.Hardware, binding.Settings))
            {
                return null;
            }
            return printerCalisetBinding;
        }
        #endregion ColorBinding handling


        #region Variants equality exploration

        public static bool IsPrintmodeConfigCompatible(IPrinterTypePool printerTypePool, Guid sourcePrinterTypeID,
            Guid targetPrinterTypeID)
        {
            // Compatible when both printer types map to the same product variant type for the
            // printmode configuration.
            return IsProductVariantCompatible<PrinterBase.PrintmodeConfigurationForCaliset>(printerTypePool,
                sourcePrinterTypeID, targetPrinterTypeID);
        }

        public static bool IsInstanceConfigCompatible(IPrinterTypePool printerTypePool, Guid sourcePrinterTypeID,
            Guid targetPrinterTypeID)
        {
            return IsProductVariantCompatible<PrinterBase.InstanceConfigurationForCaliset>(printerTypePool,
                sourcePrinterTypeID, targetPrinterTypeID);
        }

        public static bool IsJobSettingsCompatible(IPrinterTypePool printerTypePool, Guid sourcePrinterTypeID,
            Guid targetPrinterTypeID)
        {
            return IsProductVariantCompatible<PrinterBase.JobSettings>(printerTypePool,
                sourcePrinterTypeID, targetPrinterTypeID);
        }

        /// <summary>
        /// Identical IDs are compatible without consulting the pool. Otherwise each ID is resolved
        /// to its printer class and the product variant type for T is compared: for example, two
        /// different printer types whose classes declare the same JobSettings variant are
        /// job-settings compatible even if their instance configuration variants differ. An ID the
        /// pool cannot resolve gives false.
        /// </summary>
        static bool IsProductVariantCompatible<T>(IPrinterTypePool printerTypePool, Guid sourcePrinterTypeID,
            Guid targetPrinterTypeID) where T: class
        {
            if (sourcePrinterTypeID == targetPrinterTypeID)
            {
                return true;
            }

            Type sourceType = printerTypePool.GetPrinterClassType(sourcePrinterTypeID);
            Type targetType = printerTypePool.GetPrinterClassType(targetPrinterTypeID);
            if (sourceType != null && targetType != null)
            {
                Type sourceVariant = FactoryProductVariantAttribute.GetProductVariantTypeFor<T>(sourceType);
                Type targetVariant = FactoryProductVariantAttribute.GetProductVariantTypeFor<T>(targetType);
                if (sourceVariant.Equals(targetVariant))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
