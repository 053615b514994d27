/*
 * Registers further printer models by putting metadata attributes on thin classes. One model with
 * an internal measurement device carries a full set of nested job settings, calibration chart
 * choice and capabilities. A second model derives from it, reuses those nested classes through its
 * attributes and changes only the MachineID written into the first hardware page. The remaining
 * classes add no members: two bases pair IAdvancedPaper with AdapterAdvancedPaper, and the
 * concrete models under them carry only label, id, license and image metadata.
 */
using System;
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
    #region CanoniPF6400S

    /// <summary>
    /// Printer <i>CanonPrografiPF6400S</i>
    /// </summary>
    [QUARORIOLabel("Canon iPF 6400S", ResourceType = typeof(Resources), SearchValue = "CanoniPF6400S")]
    [QUARORIOId("067CD496-F6CE-4690-9EC4-E6F5A8EAD80C")]
    [QUARORIOLicense(4522)]
    [QUARORIOImage("Canon_IPF64X0S")]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(CanoniPF6400S.JobSettingsiPF6400S))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(CanoniPF6400S.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(CanoniPF6400S.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(CnCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(CanoniPFx400AdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaperContainer), typeof(CnCpAdvancedPaper))]

    internal class CanoniPF6400S : CanonIPFx400WithMD, IInternalMeasDevPrinter
    {
        /// <summary>
        /// The enclosing class's attribute maps PrinterBase.JobSettings to this type. Because it
        /// derives from the nested JobSettings, its instances pass the as-cast in
        /// CurrentJobSettings.
        /// </summary>
        public class JobSettingsiPF6400S: QUARORIO.Printers.CanoniPF.CanoniPF6400S.JobSettings
        {
            protected override IcpPrintJobHwSettings HwJobSettings
            {
                get
                {
                    // Each read writes 150 into MachineID of the first page when that page has the
                    // specific type, then returns the same settings object, so any other stored
                    // value is replaced. The page collection must have at least one entry.
                    if (base.HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        ((CnCpPrintJobPageHwSettings)(base.HwJobSettings.HwPageSettings[0])).MachineID = (byte)150;
                    }
                    return base.HwJobSettings;
                }
            }
        }

        /// <summary>
        /// Auto calibration is reported as available unconditionally.
        /// </summary>
        public bool IsAutoCalibrationEnabled()
        {
            return true;
        }

        /// <summary>
        /// The nullable result is always filled, since MeasurementDevice is a plain enum.
        /// CurrentJobSettings must be the nested JobSettings type, or the as-cast below yields
        /// null.
        /// </summary>
        public InternalMeasurementDevices? GetInternalMeasurementDevices()
        {
            return CurrentJobSettings.MeasurementDevice;
        }

        /// <summary>
        /// Hides the base property with a typed view; a settings object of another type comes back
        /// as null rather than throwing.
        /// </summary>
        public new QUARORIO.Printers.CanoniPF.CanoniPF6400S.JobSettings CurrentJobSettings
        {
            get
            {
                return base.CurrentJobSettings as CanoniPF6400S.JobSettings;
            }
        }

        /// <summary>
        /// Reports the model's measurement device type, not a per-instance one.
        /// </summary>
        public override MeasurementDeviceType PrinterInstanceMeasDev
        {
            get
            {
                return Model.PrinterTypeMeasDev;
            }
        }

        /// <summary>
        /// Both properties store their values in the first hardware page rather than in fields, so
        /// their serialized values and the page object never diverge.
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
                    // If the first page is another type, reads give NoDevice and writes are
                    // dropped. Example: setting ILS25_M1 on such a page and reading back yields
                    // NoDevice.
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
                    // Uses the same page rule, but the fallback for a page of another type is
                    // WhiteBacking.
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
                // The device editor finds this method by the string in SourceName, so a rename
                // needs a matching attribute edit. Each call returns a new three-item collection.
                return new QUARORIOPropertyItemCollection
            {
                new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice),
                new QUARORIOPropertyItem(Resources.InternalDeviceILS25M1, InternalMeasurementDevices.ILS25_M1),
                new QUARORIOPropertyItem(Resources.InternalDeviceILS25M2, InternalMeasurementDevices.ILS25_M2)
            };
            }

            public QUARORIOPropertyItemCollection GetBacking(Object target, PropertyInfo property)
            {
                // Returns a new two-item collection for the backing editor, named by SourceName =
                // "GetBacking", listing black before white.
                return new QUARORIOPropertyItemCollection
            {
                new QUARORIOPropertyItem(Resources.MeasurementDevice_BlackBacking, InternalMeasurementDeviceBackings.BlackBacking),
                new QUARORIOPropertyItem(Resources.MeasurementDevice_WhiteBacking, InternalMeasurementDeviceBackings.WhiteBacking)
            };
            }

        }

        public  class  PrintmodeConfigurationForCaliset : QUARORIO.Printers.Canon.Canon_iPF_series.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// Only the required calibration type decides the chart: OnTheFly gives 58 and any
            /// other type gives 65. Success is returned in both cases.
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
                // The pre-linearization chart is always 57, with success.
                chartDataID = 57;
                return QuarorioResultFactory.GetSuccess();
            }

        }

        /// <summary>
        /// The CanoniPF6410S attributes also point at this class, so its type and limits apply to
        /// both models.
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
                    // Each read creates a new constraints object, so changes to a returned
                    // instance do not persist. The limits are MaxRight 553.0, MinLeft 0 and MinTop
                    // 99.8, with roll supported and sheet not.
                    return new PrinterInternalMeasurementDeviceConstraints
                    {
                        ProofJobLimits = { MaxRight = 553.0, MinLeft = 0, MinTop = 99.8},
                        RollSupported = true,
                        SheetSupported = false
                    };
                }
            }
        }
    }
    #endregion


    #region CanoniPF6410S

    /// <summary>
    /// Printer CanonPrografiPF6410S
    /// </summary>
    [QUARORIOLabel("Canon iPF 6410S", ResourceType = typeof(Resources), SearchValue = "CanoniPF6410S")]
    [QUARORIOId("3F439AA1-A0B0-45D9-8E55-4CBE49AA0086")]
    [QUARORIOLicense(4523)]
    [QUARORIOImage("Canon_IPF64X0S")]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(CanoniPF6410S.JobSettingsiPF6410S))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(CanoniPF6400S.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(CanoniPF6400S.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(CnCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(CanoniPFx400AdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaperContainer), typeof(CnCpAdvancedPaper))]

    internal class CanoniPF6410S : Printers.CanoniPF.CanoniPF6400S, IInternalMeasDevPrinter
    {
        /// <summary>
        /// Derives from CanoniPF6400S.JobSettings rather than JobSettingsiPF6400S, so the 150 stamp
        /// is not in its chain and reads write 151 instead. The calibration and capability classes
        /// come from CanoniPF6400S.
        /// </summary>
        public new class JobSettingsiPF6410S : CanoniPF6400S.JobSettings
        {
            protected override IcpPrintJobHwSettings HwJobSettings
            {
                get
                {
                    // The same stamping as for the 6400S, with 151, on the first page only and
                    // only when that page has the specific type.
                    if (base.HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                    {
                        ((CnCpPrintJobPageHwSettings)(base.HwJobSettings.HwPageSettings[0])).MachineID = (byte)151;
                    }
                    return base.HwJobSettings;
                }
            }
        }
    }
    #endregion


    #region < CanoniPF83x0S >

    /// <summary>
    /// The base adds no members; this attribute, pairing IAdvancedPaper with AdapterAdvancedPaper,
    /// is the only thing it adds to its parent.
    /// </summary>
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(AdapterAdvancedPaper))]

    internal class CanoniPF83x0SBase : Printers.Canon.CanoniPF83x0Base
    {

    }

    #endregion
    #region < CanoniPF8300S >

    /// <summary>
    /// Printer <i>CanonPrografiPF8300S</i>.
    /// 
    /// </summary>
    [QUARORIOLabel("Canon iPF 8300S", ResourceType = typeof(Resources), SearchValue = "CanoniPF8300S")]
    [QUARORIOId("CA830026-7F38-4C69-995E-EC8EE6673AC8")]
    [QUARORIOLicense(4512)]
    [QUARORIOImage("Canon_IPF8300S")]
    internal class CanoniPF8300S : CanoniPF83x0SBase
    {

    }

    #endregion
    #region < CanoniPF8310S >

    /// <summary>
    /// Printer <i>CanonPrografiPF8310S</i>.
    /// 
    /// </summary>
    [QUARORIOLabel("Canon iPF 8310S", ResourceType = typeof(Resources), SearchValue = "CanoniPF8310S")]
    [QUARORIOId("CA831017-435F-4CC4-B805-91B4B47DA36A")]
    [QUARORIOLicense(4513)]
    [QUARORIOImage("Canon_IPF8300S")]
    internal class CanoniPF8310S : CanoniPF83x0SBase
    {

    }

    #endregion
    #region < CanoniPF84X0S >

    /// <summary>
    /// It has the same parent class and the same single attribute as the 83x0S base above, so the
    /// two bases differ only in name.
    /// </summary>
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(AdapterAdvancedPaper))]

    internal class CanoniPF84X0SBase : Printers.Canon.CanoniPF83x0Base
    {
    }

    #endregion
    #region < CanoniPF8400S >

    /// <summary>
    /// Printer <i>CanonPrografiPF8400S</i>.
    /// 
    /// </summary>
    [QUARORIOLabel("Canon iPF 8400S", ResourceType = typeof(Resources), SearchValue = "CanoniPF8400S")]
    [QUARORIOId("93CBA9B2-F7A0-4489-98EA-41325B3C8A3D")]
    [QUARORIOLicense(4524)]
    [QUARORIOImage("Canon_IPF84X0S")]
    internal class CanoniPF8400S : CanoniPF84X0SBase
    {
    }

    #endregion
    #region < CanoniPF8410S >
    /// <summary>
    /// Printer <i>CanonPrografiPF8410S</i>.
    /// 
    /// </summary>
    [QUARORIOLabel("Canon iPF 8410S", ResourceType = typeof(Resources), SearchValue = "CanoniPF8410S")]
    [QUARORIOId("E7559976-EA28-4F63-9516-F6233AAA3397")]
    [QUARORIOLicense(4525)]
    [QUARORIOImage("Canon_IPF84X0S")]
    internal class CanoniPF8410S : CanoniPF84X0SBase
    {

    }
    #endregion
}
