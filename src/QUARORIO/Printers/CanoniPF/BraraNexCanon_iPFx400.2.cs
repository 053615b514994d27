/*
 * Registers a family of printer models by putting label, id, license and image metadata and
 * factory type pairings on thin classes, with behaviour added only where a model needs it. Two
 * intermediate bases differ only in which maintenance entry their lazily built MaintenanceList
 * starts with. The models with an internal measurement device nest their own job settings,
 * calibration chart choice and model capabilities, and their FactoryProductVariant attributes pair
 * each base type with these nested classes. Their job-settings subclasses write a model-specific
 * MachineID into the first hardware page each time the hardware settings are read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Printers.Adapter;

using QUARORIO.Printers.Canon;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.CpAction;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Job;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.Printers.CanoniPF
{
    //################################ < CanonPrografiPFx400> ##############################################
    #region <CanoniPFx400Base>

    /// <summary>
    /// Base class for the iPF 64X0 printers without internal measurement device.
    /// </summary>
    internal class CanoniPFx400 : Canon_iPF_series
    {
        /// <summary>
        ///  Gets or sets the list of Printer-maintenance-Interventione for iPF64x0.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            // On first read, a null backing field, whether never set or set to null through the
            // setter, yields a new list holding exactly one maintenance entry bound to this
            // printer. Later reads return that same list object, so anything a caller adds to it
            // changes the printer's state.
            get
            {
                if (_maintenanceList == null)
                {

                    _maintenanceList = new List<PrinterMaintenanceBase>();
                    _maintenanceList.Add(new CanoniPFx400Maintenance(this));
                }
                return _maintenanceList;
            }
            // The given list is stored by reference. An empty list stays empty, because only null
            // makes the getter rebuild the default entry.
            set
            {
                _maintenanceList = value;
            }
        }



    }

    /// <summary>
    /// Same lazy rule as the class above, but the list is seeded with the
    /// internal-measurement-device maintenance entry; CanoniPF6450 and, in the sibling file,
    /// CanoniPF6400S derive from this base.
    /// </summary>
    internal class CanonIPFx400WithMD : Canon_iPF_series
    {
        /// <summary>
        ///  Gets or sets the list of Printer-maintenance-Interventione for iPF64x0.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                if (_maintenanceList == null)
                {

                    _maintenanceList = new List<PrinterMaintenanceBase>();
                    _maintenanceList.Add(new CanoniPFx400WithInternalMdMaintenance(this));
                }
                return _maintenanceList;
            }
            set
            {
                _maintenanceList = value;
            }
        }
    }
    #endregion

    //################################ < CanoniPF6400> ##############################################
    #region <CanoniPF6400>

    /// <summary>
    /// Printer <i>CanonPrografiPF6400</i>.
    /// </summary>
    [QUARORIOLabel("Canon iPF 6400", ResourceType = typeof(Resources), SearchValue = "CanoniPF6400")]
    [QUARORIOId("CA640007-91BF-4546-B9BF-F7E9DA19F226")]
    [QUARORIOLicense(4515)]
    [QUARORIOImage("Canon_IPF6400")]
    internal class CanoniPF6400 : CanoniPFx400
    {
        #region CanonProgrProdPrinter CTor

        public CanoniPF6400()
        {
        }

        #endregion
    }
    #endregion
    //################################ < CanoniPF6410> ##############################################
    #region <CanoniPF6410>

    /// <summary>
    /// Printer <i>CanonPrografiPF6410</i>.
    /// </summary>
    [QUARORIOLabel("Canon iPF 6410", ResourceType = typeof(Resources), SearchValue = "CanoniPF6410")]
    [QUARORIOId("92885A9A-E88A-4C60-A1F3-272BE73E5F51")]
    [QUARORIOLicense(4520)]
    [QUARORIOImage("Canon_IPF6400")]
    internal class CanoniPF6410 : CanoniPFx400
    {
        #region CanonProgrProdPrinter CTor

        public CanoniPF6410()
        {
        }

        #endregion
    }
    #endregion

    //################################ < CanoniPF6450> ##############################################
    #region <CanoniPF6450>

    /// <summary>
    /// Printer <i>CanonPrografiPF6450</i>.
    /// </summary>
    [QUARORIOLabel("Canon iPF 6450", ResourceType = typeof(Resources), SearchValue = "CanoniPF6450")]
    [QUARORIOId("CA6450E9-BC82-4580-B7DC-F23AA7047ABD")]
    [QUARORIOLicense(4516)]
    [QUARORIOImage("Canon_IPF6450")]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(CanoniPF6450.JobSettingsiPF6450))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(CanoniPF6450.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(CanoniPF6450.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(CnCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(CanoniPFx400AdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaperContainer), typeof(CnCpAdvancedPaper))]

    internal class CanoniPF6450 : CanonIPFx400WithMD, IInternalMeasDevPrinter
    {

        /// <summary>
        /// The enclosing class's attribute pairs PrinterBase.JobSettings with this type. Because it
        /// derives from the nested JobSettings, an instance of it passes the as-cast in
        /// CurrentJobSettings.
        /// </summary>
        public class JobSettingsiPF6450 : CanoniPF6450.JobSettings
        {
            protected override IcpPrintJobHwSettings HwJobSettings
            {
                get
                {
                    // Every read stamps 123 into MachineID of the first page before returning, so
                    // the value is restored even if something else changed it. Pages of any other
                    // type are returned untouched, and the page collection must have at least one
                    // entry.
                    if (base.HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        ((CnCpPrintJobPageHwSettings)(base.HwJobSettings.HwPageSettings[0])).MachineID = (byte)123;
                    }
                    return base.HwJobSettings;
                }
            }
        }

        /// <summary>
        /// Auto calibration is reported as available unconditionally, whatever device or backing is
        /// selected.
        /// </summary>
        public bool IsAutoCalibrationEnabled()
        {
            return true;
        }

        /// <summary>
        /// MeasurementDevice is a plain enum, so the nullable result is always filled. The call
        /// needs CurrentJobSettings to be the nested JobSettings type, because the as-cast
        /// otherwise yields null.
        /// </summary>
        public InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            return CurrentJobSettings.MeasurementDevice;
        }

        /// <summary>
        /// Hides the base property with a typed view; the as-cast returns null instead of throwing
        /// when the settings object is some other type.
        /// </summary>
        public new CanoniPF6450.JobSettings CurrentJobSettings
        {
            get
            {
                return base.CurrentJobSettings as CanoniPF6450.JobSettings;
            }
        }

        /// <summary>
        /// Returns the model's PrinterTypeMeasDev rather than a per-instance value, so it changes
        /// only with the model object.
        /// </summary>
        public override MeasurementDeviceType PrinterInstanceMeasDev
        {
            get
            {
                return Model.PrinterTypeMeasDev;
            }
        }

        /// <summary>
        /// Its two XML-serialized properties have no fields of their own. They read and write the
        /// first hardware page, so this property and the page object always see the same value.
        /// </summary>
        public class JobSettings : QUARORIO.Printers.Canon.Canon_iPF_series.JobSettings
        {
            [QUARORIODisplay("Default Measuring Device", "Printer Settings",  "Type of measurementDevice.",
            SourceName = "GetDevice", Priority = 6, ResourceType = typeof(Resources), DisplayNameSearchValue = "PrinterDialog_PropertyEditorField_DefaultMeasuringDevice", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "MeasurementDeviceDescription")]
            [QUARORIOEnumGroup("HardwareInternalDevice")]
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "MeasurementDevice")]

            public InternalMeasurementDevices MeasurementDevice
            {
                get
                {
                    // When the first page is not a CnCpPrintJobPageHwSettings, the getter falls
                    // back to NoDevice and the setter drops the value. A set followed by a get can
                    // therefore return NoDevice.
                    if (HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        return ((CnCpPrintJobPageHwSettings)(HwJobSettings.HwPageSettings[0])).MeasurementDevice;
                    }
                    return InternalMeasurementDevices.NoDevice;
                }
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        ((CnCpPrintJobPageHwSettings)(HwJobSettings.HwPageSettings[0])).MeasurementDevice = value;
                    }
                }
            }

            [QUARORIODisplay("Measurement Device Backing", "Printer Settings", "Measurement Device Backing.",
            SourceName = "GetBacking", Priority = 5, ResourceType = typeof(Resources), DisplayNameSearchValue = "MeasurementDeviceBacking", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "MeasurementDeviceBackingDescription")]
            [QUARORIOEnumGroup("HardwareInternalDevice")]
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "Backing")]
            public InternalMeasurementDeviceBackings MeasurementDeviceBacking
            {
                get
                {
                    // Uses the same storage rule as MeasurementDevice, but when the first page has
                    // another type it falls back to WhiteBacking, not to an unset value.
                    if (HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        return ((CnCpPrintJobPageHwSettings)(HwJobSettings.HwPageSettings[0])).MeasurementDeviceBacking;
                    }
                    return InternalMeasurementDeviceBackings.WhiteBacking;
                }
                set
                {
                    if (HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        ((CnCpPrintJobPageHwSettings)(HwJobSettings.HwPageSettings[0])).MeasurementDeviceBacking = value;
                    }
                }
            }

            // device selection

            public QUARORIOPropertyItemCollection GetDevice(Object target, PropertyInfo property)
            {
                // Builds the options for the measuring-device editor, which names this method
                // through SourceName = "GetDevice", so the two names must stay in step. Three
                // items map localized captions to NoDevice and the two internal device values, and
                // a new collection is built on every call.
                return new QUARORIOPropertyItemCollection
            {
                new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice),
                new QUARORIOPropertyItem(Resources.InternalDeviceILS25M1, InternalMeasurementDevices.ILS25_M1),
                new QUARORIOPropertyItem(Resources.InternalDeviceILS25M2, InternalMeasurementDevices.ILS25_M2)
            };
            }

            public QUARORIOPropertyItemCollection GetBacking(Object target, PropertyInfo property)
            {
                // Builds the options for the backing editor, named by SourceName = "GetBacking":
                // black first, then white.
                return new QUARORIOPropertyItemCollection
            {
                new QUARORIOPropertyItem(Resources.MeasurementDevice_BlackBacking, InternalMeasurementDeviceBackings.BlackBacking),
                new QUARORIOPropertyItem(Resources.MeasurementDevice_WhiteBacking, InternalMeasurementDeviceBackings.WhiteBacking)
            };
            }

        }

        // for Caliset...

        public new class PrintmodeConfigurationForCaliset : Printers.Canon.Canon_iPF_series.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// The chart id depends only on the required calibration type: OnTheFly gives 58 and
            /// every other type gives 65. The result is always success, so callers take the outcome
            /// from the out value.
            /// </summary>
            public IQuarorioResult GetAutoCaliTestChartID(IPaperPool paperPool, IUnitPool units, out int chartDataID)
            {
                if (GetRequiredCalibrationType() == CaliType.OnTheFly)
                {
                    chartDataID = 58;
                }
                else
                {
                    chartDataID = 65;
                }

                return QuarorioResultFactory.GetSuccess();
            }

            public IQuarorioResult GetAutoCaliPreLinChartID(out int chartDataID)
            {
                // The pre-linearization chart id is fixed at 57, and success is always returned.
                chartDataID = 57;
                return QuarorioResultFactory.GetSuccess();
            }

        }

        /// <summary>
        /// The CanoniPF6460 attributes also use this class, so edits here apply to both models.
        /// </summary>
        public class PrinterModelCapabilities : QUARORIO.Printers.Canon.Canon_iPF_series.PrinterModelCapabilities
        {
            public override MeasurementDeviceType PrinterTypeMeasDev
            {
                get
                {
                    return MeasurementDeviceType.Internal_ILS25;
                }
            }

            public override IPrinterInternalMeasurementDeviceConstraints MeasureDeviceConstraints
            {
                get
                {
                    // A new constraints object is built on each read, so changes to a returned
                    // object are lost on the next access. Proof jobs are bounded by MaxRight
                    // 553.0, MinLeft 0 and MinTop 99.8, and roll media is allowed while sheets are
                    // not.
                    return new PrinterInternalMeasurementDeviceConstraints
                    {
                        ProofJobLimits = { MaxRight = 553.0, MinLeft = 0, MinTop = 99.8 },
                        RollSupported = true,
                        SheetSupported = false
                    };
                }
            }
        }
    }
    #endregion

    //################################ < CanoniPF6460> ##############################################
    #region <CanoniPF6460>

    /// <summary>
    /// Printer <i>CanonPrografiPF6460</i>.
    /// </summary>
    [QUARORIOLabel("Canon iPF 6460", ResourceType = typeof(Resources), SearchValue = "CanoniPF6460")]
    [QUARORIOId("3CC8ACC8-BF7A-4A54-A59E-1015E5029A04")]
    [QUARORIOLicense(4521)]
    [QUARORIOImage("Canon_IPF6450")]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(CanoniPF6450.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(CanoniPF6450.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(CnCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(CanoniPFx400AdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaperContainer), typeof(CnCpAdvancedPaper))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(CanoniPF6460.JobSettingsiPF6460))]

    internal class CanoniPF6460 : CanoniPF6450 , IInternalMeasDevPrinter
    {
        #region CanonProgrProdPrinter CTor

        public CanoniPF6460()
        {
        }

        #endregion

        /// <summary>
        /// Derives from CanoniPF6450.JobSettings, not from JobSettingsiPF6450, so the 123 override
        /// is not in its chain and reads write 126 instead. The enclosing class still uses the 6450
        /// calibration and capability classes.
        /// </summary>
        public new class JobSettingsiPF6460 : CanoniPF6450.JobSettings
        {
            protected override IcpPrintJobHwSettings HwJobSettings
            {
                get
                {
                    // The same stamping as in the 6450 settings, with 126, again only on the first
                    // page and only for that page type.
                    if (base.HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        ((CnCpPrintJobPageHwSettings)(base.HwJobSettings.HwPageSettings[0])).MachineID = (byte)126;
                    }
                    return base.HwJobSettings;
                }
            }
        }
    }

    #endregion

}
