/*
 * Defines a printer model for a white-ink Epson device and, through factory variant attributes,
 * supplies nested specializations of the base printer's capabilities, calibration-set instance and
 * print-mode configuration, and job settings. The static constructor builds two ink color domains
 * once and shares them with the nested classes: one with three channels and one with only the
 * white channel. GetMeasurementDeviceType asks a TCP-connected printer which built-in measurement
 * device it has and fills the current job settings' device list from that answer. The class also
 * stores when the user last shook the white ink and reports a shake as due once more than seven
 * days have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Epson Stylus Pro WT 7900", ResourceType = typeof(Resources), SearchValue = "EpsonStylusProWhite")]
    [QUARORIOId("78C7AE3A-4A90-4ad9-BF4A-4BB6554665E6")]
    [QUARORIOLicense(1528)]
    [QUARORIOImage("EPSON_x900")]

    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(Epson_White.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(global::QUARORIO.Printers.Epson_White.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(Epson_White.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(Epson_White.JobSettings))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(global::QUARORIO.Printers.Epson.x900.Ex900AdvancedPaperNGEpsonWT))]
    public class Epson_White : Ex900Base, IWhiteInkShake
    {
        /// <summary>
        /// Channel identifier added to both domains; it is the only channel of the HTM domain.
        /// </summary>
        private const string c_whiteInkConstStr = "devu::white";
        /// <summary>
        /// Both domains are static and shared by every instance of this printer and of its nested
        /// configuration classes.
        /// </summary>
        private static readonly IInkColorDomain s_inkColorDomain;
        private static readonly IInkColorDomain s_inkColorDomainHTM;

        private DateTime _lastWhiteInkShakeTimeByUser = DateTime.MinValue;
        /// <summary>
        /// Seven days, through the days-hours-minutes-seconds constructor.
        /// </summary>
        private readonly TimeSpan _maxWhiteInkShakeSpan = new TimeSpan(7, 0, 0, 0);

        static Epson_White()
        {
            // The full domain holds the channels "g", "o" and white, while the HTM domain below
            // holds white alone.
            s_inkColorDomain = InkColorDomainFactory.Create(new string[] { "g", "o", c_whiteInkConstStr });
            s_inkColorDomainHTM = InkColorDomainFactory.Create(new string[] { c_whiteInkConstStr});
            // In both domains white is registered in the main layer sub-domain collection and in
            // the unmanaged domain.
            s_inkColorDomain.MainLayerInkColorSubDomainCollection.Add(c_whiteInkConstStr);
            s_inkColorDomain.UnmanagedInkColorDomain.Add(c_whiteInkConstStr);
            s_inkColorDomainHTM.MainLayerInkColorSubDomainCollection.Add(c_whiteInkConstStr);
            s_inkColorDomainHTM.UnmanagedInkColorDomain.Add(c_whiteInkConstStr);
        }
        internal override bool GetMeasurementDeviceType()
        {
            var tcpConnection = CurrentConnection as PrinterTcpipConnection;
            var printerTcpIpAddress = tcpConnection != null ? tcpConnection.TcpIpAddress : null;
            var isTcp =  tcpConnection != null && !printerTcpIpAddress.Equals("0.0.0.0");

            var printerName = string.Empty;
            // Finds the label attribute by its type name and reads its Label as the printer name
            // for the query. SingleOrDefault throws if more than one attribute matches.
            var pAttr =
                GetType().GetCustomAttributes(true).ToList().SingleOrDefault(x => x.GetType().Name.Equals("QUARORIOLabelAttribute"));
            if (pAttr is QUARORIOLabelAttribute)
                printerName = (pAttr as QUARORIOLabelAttribute).Label;

            InternalMeasurementDevices? measurementDeviceType = null;
            if (isTcp)
                measurementDeviceType = EpsonBase.GetMeasurementDeviceType(printerName, printerTcpIpAddress);

            // The list is cleared first so that repeated calls replace the offered devices instead
            // of adding to them.
            CurrentJobSettings.ClearAvailableMeassureDeviceList();
            if (measurementDeviceType == InternalMeasurementDevices.UltraViolet)
            {
                CurrentJobSettings.AddAvailableMeassureDevice(
                    new QUARORIOPropertyItem(Resources.InternalUVDevice, InternalMeasurementDevices.UltraViolet));
                CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.UltraViolet;
            }

            else if (measurementDeviceType == InternalMeasurementDevices.Standard)
            {
                CurrentJobSettings.AddAvailableMeassureDevice(
                    new QUARORIOPropertyItem(Resources.InternalDevice, InternalMeasurementDevices.Standard));
                CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.Standard;
            }

            else
            {
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalDevice, InternalMeasurementDevices.Standard));
                CurrentJobSettings.AddAvailableMeassureDevice(new QUARORIOPropertyItem(Resources.InternalUVDevice, InternalMeasurementDevices.UltraViolet));
                CurrentJobSettings.MeasurementDevice = InternalMeasurementDevices.NoDevice;
            }
            return measurementDeviceType != null;
        }

        #region Automated Calibration Specifics

        #region IWhiteInkShake Members

        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "LastWhiteInkShakeTimeByUser")]
        public DateTime LastWhiteInkShakeTimeByUser
        {
            get { return _lastWhiteInkShakeTimeByUser; }
            set { _lastWhiteInkShakeTimeByUser = value; }
        }

        public TimeSpan MaxWhiteInkShakeSpan
        {
            get { return _maxWhiteInkShakeSpan; }
        }

        /// <summary>
        /// Compares local time with the stored time. The default DateTime.MinValue makes a shake
        /// required until a time is set. The check is strict: exactly seven days since the last
        /// shake still returns false, and seven days and one second returns true.
        /// </summary>
        public bool IsWhiteInkShakeRequired()
        {
            if ((DateTime.Now - _lastWhiteInkShakeTimeByUser) > MaxWhiteInkShakeSpan)
                return true;
            return false;
        }

        #endregion IWhiteInkShake Members

        #endregion Automated Calibration Specifics

        #region IPrinter Members

        /// <summary>
        /// This model reports no support for automatic paper feed adjustment.
        /// </summary>
        public override bool SupportAutoPaperFeedAdjustment()
        {
            return false;
        }

        #endregion IPrinter Members

        public class PrinterModelCapabilities : Ex900Base.PrinterModelCapabilities
        {
            /// <summary>
            /// Static, so every instance of this capabilities class shares one print-mode
            /// container.
            /// </summary>
            private static PaperPrintmodesContainer s_modelPaperPrintmodes = new PaperPrintmodesContainer();

            protected override PaperPrintmodesContainer PaperPrintModeContainer
            {
                get { return s_modelPaperPrintmodes; }
            }

            public override IInkColorDomain InkColorDomain
            {
                get { return s_inkColorDomain; }
            }

            /// <summary>
            /// Starts from default constraints and overrides only the limits set below, then marks
            /// sheet media as supported.
            /// </summary>
            protected override IPrinterInternalMeasurementDeviceConstraints CreateMeasureDeviceConstraints()
            {
                PrinterInternalMeasurementDeviceConstraints pidc = new PrinterInternalMeasurementDeviceConstraints();

                // The chained assignment sets the same MaxRight of 512.5 for both proof jobs and
                // calibration-check jobs.
                pidc.ProofJobLimits.MaxRight = pidc.CaliCheckJobLimits.MaxRight = 512.5;
                // MinLeft and MinTop are raised only for calibration-check jobs; proof jobs keep
                // their defaults.
                pidc.CaliCheckJobLimits.MinLeft = 30d;

                pidc.CaliCheckJobLimits.MinTop = 100d;
                pidc.SheetSupported = true;

                return pidc;
            }
        }
        /// <summary>
        /// Specializes the Epson_White.InstanceConfigurationForCaliset for Calibration Set.
        /// </summary>
        public class InstanceConfigurationForCaliset : Ex900Base.InstanceConfigurationForCaliset
        {
            #region Constructors

            public InstanceConfigurationForCaliset()
            {
            }

            #endregion Constructors

            /// <summary>
            /// Ignores target and property and always offers the single white ink entry with value
            /// 0.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection
                    {
                        new QUARORIOPropertyItem(Resources.EpsonUltraChromeHDRWhite_Ink, 0)
                    };
            }

            #region Properties

            [QUARORIOXmlSerializeProperty(NodeName = "SupportsWhite")]
            public virtual OptionsType SupportsWhite
            {
                // Read-only and constant, so the serialized SupportsWhite node always carries
                // Show.
                get { return OptionsType.Show; }
            }

            #endregion Properties
        }

        /// <summary>
        /// Specializes the Epson_White.PrintmodeConfigurationForCaliset for Calibration Set.
        /// </summary>
        public class PrintmodeConfigurationForCaliset : Ex900Base.PrintmodeConfigurationForCaliset
        {
            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // Uses the white-only HTM domain when a paper is selected and the required
                    // calibration type is not UVMania. With no paper, or with UVMania, the full
                    // three-channel domain is used.
                    return Media.CurrentPaper != null && GetRequiredCalibrationType() != CaliType.UVMania
                               ? s_inkColorDomainHTM
                               : s_inkColorDomain;
                }
            }

            /// <summary>
            /// Accepts any channel collection without inspecting it.
            /// </summary>
            public override bool AreChannelsSupported(IEnumerable<QUARORIO.Caching.Interfaces.IChannel> channelCollection)
            {
                return true;
            }

            public override bool IsLinearizationForChannelSupported(QUARORIO.Caching.Interfaces.IChannel channel)
            {
                var supported = false;

                Ex900Printmode mode;
                // Only a known print mode with CaliType UVMania yields true. An unknown
                // PrintModeGuid, ClassicColor or any other type leaves the default false.
                if (Model.AllPrintModes.TryGetValue(PrintModeGuid, out mode))
                {
                    if (mode.CaliType == CaliType.UVMania)
                        supported = true;
                    else if (mode.CaliType == CaliType.ClassicColor)
                        supported = false;
                }

                return supported;
            }

            public override bool HorizontalMirror
            {
                get
                {
                    Ex900Printmode currentModel;
                    // The mirror flag comes from the current print mode when its GUID is found;
                    // otherwise the base value applies.
                    return Model.AllPrintModes.TryGetValue(PrintModeGuid, out currentModel)
                               ? currentModel.HorizontalMirror
                               : base.HorizontalMirror;
                }
            }
        }

        /// <summary>
        /// Specializes the Epson_White.JobSettings for Calibration Set.
        /// </summary>
        public class JobSettings : Ex900Base.JobSettings
        {
            /// <summary>
            /// Backing field for ForceShortCut; its value is serialized under the ForceShortCut
            /// node.
            /// </summary>
            private bool _forceShortCut;

            [QUARORIODisplay("Force short cut on foil", "Paper", "Forces cutting directly after print data for small jobs on foil media.",
                        DisplayNameSearchValue = "ForceShortCut", DisplayDescriptionSearchValue = "ForceShortCutOnFoil",
                         ResourceType = typeof(Resources),
                         CategoryNameSearchValue = "Paper", Priority = 5)]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "ForceShortCut")]
            public bool ForceShortCut
            {
                get { return _forceShortCut; }
                set { _forceShortCut = value; }
            }

            #region Device Related

            #region MeasurementDevice

            /// <summary>
            /// Ignores target and property. When no connected devices are recorded it offers the
            /// same three choices as the fallback in GetMeasurementDeviceType; otherwise it copies
            /// the connected devices into a new collection, so callers do not get the stored list
            /// itself.
            /// </summary>
            public QUARORIOPropertyItemCollection GetDevice(object target, System.Reflection.PropertyInfo property)
            {
                var devicesForContext = new QUARORIOPropertyItemCollection();

                if (_connectedMeassureDevices.Count == 0)
                {
                    devicesForContext.Add(new QUARORIOPropertyItem(Resources.NoInternalDevice, InternalMeasurementDevices.NoDevice));
                    devicesForContext.Add(new QUARORIOPropertyItem(Resources.InternalDevice, InternalMeasurementDevices.Standard));
                    devicesForContext.Add(new QUARORIOPropertyItem(Resources.InternalUVDevice, InternalMeasurementDevices.UltraViolet));
                }
                else
                {
                    foreach (var measureDevice in _connectedMeassureDevices)
                    {
                        devicesForContext.Add(measureDevice);
                    }
                }
                return devicesForContext;
            }

            #endregion MeasurementDevice

            #endregion Device Related
        }
    }
}
