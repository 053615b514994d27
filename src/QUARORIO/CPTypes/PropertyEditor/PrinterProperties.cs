/*
 * Builds QUARORIOPropertyPage objects for printer maintenance, hardware and settings pages. Each
 * method gathers the objects to show and a set of group names. Depending on admin or read-only
 * mode, it passes those names either in the fifth or the sixth constructor argument, and usually
 * fills the other one with a single empty string. The maintenance builders return null when given
 * no maintenance objects. The settings builder extends its group names with dynamic groups from
 * the printer's current print mode configuration.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.Tools;

namespace QUARORIO.CPTypes.PropertyEditor
{
    public class PrinterProperties
    {
        #region Constants
        protected const string MEASURE_PROPERTIES_STR = "MeasurementProperties";
        protected const string MAINTENANCE_STR = "Maintenance";
        protected const string PRINTER_STR = "Printer";
        protected const string PRINTER_OPEN_XML_STR = "<Printer>";
        protected const string PRINTER_CLOSE_XML_STR = "</Printer>";
        protected const string HARDWARE_EX_STR = "HardwareEx";
        protected const string SETTINGS_STR = "Settings";

        #endregion

        #region Public Static Methods
        public static QUARORIOPropertyPage GetMaintenancePropertyPage(List<PrinterMaintenanceBase> lServiceList, bool isAdminMode, Type resourceType)
        {
            object[] propertiesList = null;
            if (lServiceList != null && lServiceList.Count > 0)
            {
                // ToArray yields a PrinterMaintenanceBase[] that is only viewed as object[]
                // through array covariance, so storing any other type in it would throw
                // ArrayTypeMismatchException.
                object[] list = lServiceList.ToArray();
                propertiesList = list;
            }

            // no sense for us to show this page if no list of status monitors provided
            if (propertiesList == null)
                return null;

            string[] pageName = null;
            string[] enumGroupsToAddMore = null;
            string[] enumGroupsToRemove = null;

            pageName = new string[]{
                                        MAINTENANCE_STR,
                                        PRINTER_STR
                                    };

            // In admin mode, the group names go in the sixth constructor argument; otherwise they
            // go in the fifth. The other argument gets a single empty string.
            if (isAdminMode)
            {
                enumGroupsToRemove = new string[]   {
                                                        MAINTENANCE_STR,
                                                        PRINTER_STR
                                                    };

                enumGroupsToAddMore = new string[]  {
                                                        string.Empty
                                                    };
            }
            else
            {
                enumGroupsToAddMore = new string[]  {
                                                        MAINTENANCE_STR,
                                                        PRINTER_STR
                                                    };

                enumGroupsToRemove = new string[]   {
                                                        string.Empty
                                                    };
            }

            return new QUARORIOPropertyPage(propertiesList, resourceType, pageName, true, enumGroupsToAddMore, enumGroupsToRemove);
        }

        public static QUARORIOPropertyPage GetMaintenancePage(
            List<PrinterMaintenanceBase> lServiceList,
            Type resourceType,
            bool hideConstraints,
            bool isAdminMode)
        {
            object[] propertiesList = null;
            if (lServiceList != null && lServiceList.Count > 0)
            {
                object[] list = lServiceList.ToArray();
                propertiesList = list;
            }

            // no sense for us to show this page if no list of status monitors provided
            if (propertiesList == null)
                return null;

            string[] pageName = null;
            string[] enumGroupsToAddMore = null;
            string[] enumGroupsToRemove = null;

            pageName = new[] {
                                         MAINTENANCE_STR,
                                         "ScheduledMaintenance",
                                         PRINTER_STR,
                                         "AutoCalibrationConstraints",
                                         "AutomaticActions",
                                         "AutoScheduledMaintenance",
                                         "AutoCaliVerification",
                                         "AutoCalibrationConstraints_Dependent"
                            };

            // Both arrays have eight slots, matching the eight names in pageName. Slots that are
            // never assigned stay null rather than empty.
            enumGroupsToAddMore = new string[8];
            enumGroupsToRemove = new string[8];

            if (!isAdminMode)
            {
                // Outside admin mode, all eight names go into the fifth argument, and the sixth
                // array keeps only null entries.
                enumGroupsToAddMore[0] = MAINTENANCE_STR;
                enumGroupsToAddMore[1] = "ScheduledMaintenance";
                enumGroupsToAddMore[2] = PRINTER_STR;
                enumGroupsToAddMore[3] = "AutoCalibrationConstraints";
                enumGroupsToAddMore[4] = "AutomaticActions";
                enumGroupsToAddMore[5] = "AutoScheduledMaintenance";
                enumGroupsToAddMore[6] = "AutoCaliVerification";
                enumGroupsToAddMore[7] = "AutoCalibrationConstraints_Dependent";
            }
            else
            {
                // In admin mode, the first seven names move to the sixth argument. Only
                // AutoCalibrationConstraints_Dependent moves between the two arrays according to
                // hideConstraints.
                enumGroupsToRemove[0] = MAINTENANCE_STR;
                enumGroupsToRemove[1] = "ScheduledMaintenance";
                enumGroupsToRemove[2] = PRINTER_STR;
                enumGroupsToRemove[3] = "AutoCalibrationConstraints";
                enumGroupsToRemove[4] = "AutomaticActions";
                enumGroupsToRemove[5] = "AutoScheduledMaintenance";
                enumGroupsToRemove[6] = "AutoCaliVerification";
                enumGroupsToAddMore[1] = string.Empty;
                enumGroupsToAddMore[2] = string.Empty;
                enumGroupsToAddMore[3] = string.Empty;
                enumGroupsToAddMore[4] = string.Empty;
                enumGroupsToAddMore[5] = string.Empty;
                enumGroupsToAddMore[6] = string.Empty;
                enumGroupsToAddMore[7] = string.Empty;
                // With hideConstraints set, the dependent group sits in slot 0 of the fifth array
                // and slot 7 of the sixth stays null. Otherwise, slot 0 is empty and the group
                // goes into slot 7 of the sixth array.
                if (hideConstraints)
                {
                    enumGroupsToAddMore[0] = "AutoCalibrationConstraints_Dependent";
                }
                else
                {
                    enumGroupsToAddMore[0] = string.Empty;
                    enumGroupsToRemove[7] = "AutoCalibrationConstraints_Dependent";
                }
            }

            return new QUARORIOPropertyPage(propertiesList, resourceType, pageName, true, enumGroupsToAddMore, enumGroupsToRemove);
        }

        public static QUARORIOPropertyPage GetHardwarePage(PrinterCalisetBinding pcb, bool isReadOnly)
        {
            string[] pageName = new string[]
                                {
                                    SETTINGS_STR
                                };

            string[] enumGroupsToRemove = new string[]
                                {
                                    string.Empty // ""
                                };

            object[] propertiesList = new object[]
                                      {
                                          pcb
                                      };

            // Read-only mode puts Settings in the fifth argument; editable mode swaps the two
            // arrays. This is the same placement GetPrinterSettingsPage uses.
            if (isReadOnly)
            {
                return new QUARORIOPropertyPage(propertiesList, null, null, true, pageName, enumGroupsToRemove);
            }
            else
            {
                return new QUARORIOPropertyPage(propertiesList, null, null, true, enumGroupsToRemove, pageName);
            }
        }

        public static QUARORIOPropertyPage GetPrinterSettingsPage(PrinterBase printer, bool readOnly)
        {
            // Casting to object selects the private overload. Without the cast, the call would
            // bind to this method again and recurse.
            return GetPrinterSettingsPage(printer as object, readOnly);
        }

        public static QUARORIOPropertyPage GetPrinterSettingsPage(PrinterCalisetBinding pcb, bool readOnly)
        {
            return GetPrinterSettingsPage(pcb as object, readOnly);
        }

        private static QUARORIOPropertyPage GetPrinterSettingsPage(object obj, bool readOnly)
        {
            // A null argument also fails this check, because "is" returns false for null.
            if (!(obj is PrinterBase) && !(obj is PrinterCalisetBinding))
            {
                throw new ArgumentException();
            }

            List<string> pageName = new List<string>();
            pageName.Add(HARDWARE_EX_STR); 
            pageName.Add(SETTINGS_STR);

            if (obj is PrinterBase)
            {
                PrinterBase printer = obj as PrinterBase;
                // The dynamic groups are appended after the two fixed names. For example, if the
                // configuration returns {"A"}, the names become {"HardwareEx", "Settings", "A"}.
                if (printer.CurrentPrintmodeConfigurationForCaliset is IDynamicEnumGroups)
                {
                    pageName.AddRange((printer.CurrentPrintmodeConfigurationForCaliset as IDynamicEnumGroups).GetDynamicEnumGroups());
                }
            }
            else if (obj is PrinterCalisetBinding)
            {
                PrinterCalisetBinding pcb = obj as PrinterCalisetBinding;
                if (pcb.CurrentPrintmodeConfigurationForCaliset is IDynamicEnumGroups)
                {
                    pageName.AddRange((pcb.CurrentPrintmodeConfigurationForCaliset as IDynamicEnumGroups).GetDynamicEnumGroups());
                }
            }

            string[] enumGroupsToRemove = null;
            string[] enumGroupsToAdd = null;

            object[] propertiesList = new object[] { obj };

            // When the page is editable, every name goes in the sixth argument; when it is
            // read-only, they go in the fifth.
            if (!readOnly)
            {
                enumGroupsToRemove = pageName.ToArray();
                enumGroupsToAdd = new string[] { string.Empty };
            }
            else
            {
                enumGroupsToAdd = pageName.ToArray();
                enumGroupsToRemove = new string[] { string.Empty };
            }
            
            return new QUARORIOPropertyPage(propertiesList, null, null, true, enumGroupsToAdd, enumGroupsToRemove);
        }

        #endregion Public Static Methods
    }
}
