/*
 * Defines the abstract base for Roland printers in this family that also cut, and uses
 * FactoryProductVariant attributes to register which Vs-specific type to create in place of each
 * general printer type. A static constructor builds one ink color domain holding white, silver and
 * silver-blended inks, which every instance shares. The nested model capabilities return that
 * shared domain, while the printmode configuration builds a narrower domain from the chosen
 * printmode's color mode and falls back to the shared one. On reconnect the printer starts ink,
 * printer-status and paper-type status requests once, all reporting to Status_Changed. Ink data is
 * read under the status lock. Other nested classes supply the ink set list, the cutting blades and
 * a drying feed job setting.
 */
using QUARORIO.Printers.Roland.Versa;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaCamm;
using QUARORIO.PrnShared.Roland.VersaCamm.Capabilities;
using QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesXi;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Printer.Cutting;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Printer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using RlDryingFeedEnum = QUARORIO.PrnShared.Roland.VersaCamm.RlDryingFeedEnum;

namespace QUARORIO.Printers.Roland.VersaCamm
{
    /// <summary>
    /// Each attribute pairs a base product type with the Vs-specific type to create in its place.
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(RolandVs.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(RolandVs.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(RolandVs.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(RolandVsAdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(RlVsCpAdvancedPaper))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(RlCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(RlCpPrintJobPageHwSettings))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(RolandVs.JobSettings))]
    internal abstract class RolandVs : Versa.RolandVersa, ICuttingPrinter
    {
        /// <summary>
        /// These ink identifiers are shared by the static domain and the per-printmode domains.
        /// Silver-blended is left out of the supported-ink array passed to Create everywhere except
        /// in the SilverBlended color mode; elsewhere it appears only in sub-domains.
        /// </summary>
        protected const string WhiteInkConstStr = "devu::white";
        protected const string SilverInkConstStr = "devu::silver";
        protected const string SilverBlendedConstStr = "devu::silverblended";

        /// <summary>
        /// Built once in the static constructor. PrinterModelCapabilities.InkColorDomain returns
        /// it, and CurrentChoosenInkColorDomain uses it as a fallback, so all callers see the same
        /// object.
        /// </summary>
        private static IInkColorDomain s_inkColorDomainForPrinterType;

        public RolandVs()
        {
            // Starts empty. ReConnectPrinter treats an empty list as the sign that the status
            // requests have not been started yet.
            InfoRequestList = new List<StatusRequestBase>();
        }

        static RolandVs()
        {
            // White and silver are added as supported inks and to both the main and additional
            // layers. Silver-blended is added only to the main layer and to the unmanaged set.
            s_inkColorDomainForPrinterType = InkColorDomainFactory.Create(new[] { WhiteInkConstStr, SilverInkConstStr });
            s_inkColorDomainForPrinterType.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
            s_inkColorDomainForPrinterType.MainLayerInkColorSubDomainCollection.Add(SilverInkConstStr);
            s_inkColorDomainForPrinterType.MainLayerInkColorSubDomainCollection.Add(SilverBlendedConstStr);

            s_inkColorDomainForPrinterType.AdditionalLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
            s_inkColorDomainForPrinterType.AdditionalLayerInkColorSubDomainCollection.Add(SilverInkConstStr);

            s_inkColorDomainForPrinterType.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
            s_inkColorDomainForPrinterType.UnmanagedInkColorDomain.Add(SilverInkConstStr);
            s_inkColorDomainForPrinterType.UnmanagedInkColorDomain.Add(SilverBlendedConstStr);
        }

        /// <summary>
        /// Defaults to a RolandCuttingDescriptor; the setter can replace it with any serializer.
        /// </summary>
        protected ICuttingSettingsSerializer _cuttingDescriptor = new Versa.RolandCuttingDescriptor();

        public virtual ICuttingSettingsSerializer CuttingDescriptor
        {
            get
            {
                return _cuttingDescriptor;
            }
            set
            {
                _cuttingDescriptor = value;
            }
        }

        /// <summary>
        /// Returns null when the current descriptor does not implement IRlCpCuttingSettings, for
        /// example after CuttingDescriptor has been replaced.
        /// </summary>
        public IRlCpCuttingSettings CuttingSettings
        {
            get
            {
                return _cuttingDescriptor as IRlCpCuttingSettings;
            }
        }

        /// <summary>
        /// Return a list of the maintenances supported by this printer.
        /// <para>
        /// The list of supported maintenances <b>must not</b> changed after the printer class was
        /// loaded.
        /// </para>
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // Creates the list lazily on first read, with a single RolandVsMaintenance in it.
                // A list assigned through the setter, such as one read from XML, is used as given.
                // Assigning null brings the lazy default back on the next read.
                if (_maintenanceList == null)
                {
                    _maintenanceList = new List<PrinterMaintenanceBase>();
                    _maintenanceList.Add(CreateMaintenance());
                }
                return _maintenanceList;
            }
            set
            {
                _maintenanceList = value;
            }
        }

        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);

            // Expects from to be a RolandVs, since the cast throws otherwise. The paper size is
            // then recomputed from the copied width and height.
            _printerPaperWidth = ((RolandVs)(object)from)._printerPaperWidth;
            _printerPaperHeight = ((RolandVs)(object)from)._printerPaperHeight;
            UpdatePaperSize();
        }

        public override List<InkBiDirItem> GetInks()
        {
            // Reads _inkInfo under _statusLock, so the read is ordered with any other code that
            // takes the same lock.
            lock (_statusLock)
            {
                return _inkInfo;
            }
        }

        protected override void ReConnectPrinter()
        {
            base.ReConnectPrinter();

            // Requests are created only when a printer is installed and none exist yet, so
            // repeated reconnects do not start duplicates. If InstalledPrinter is null this time,
            // a later reconnect tries again.
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                // Casts InstalledPrinter to IConfiguredPrinter to get the status capabilities that
                // each request watches.
                ICapStatusRequest capStatusRequest = ((IConfiguredPrinter)InstalledPrinter).GetStatusRequestCapabilities();

                // Each request is started before it is added to InfoRequestList, and all three
                // report to Status_Changed. They are started in the order ink, printer status,
                // paper type.
                StatusRequestBase inkRequest = new StatusRequestBase(this, capStatusRequest.InkStatus, Status_Changed);
                inkRequest.StartRequest();
                InfoRequestList.Add(inkRequest);

                StatusRequestBase cuttingInfoRequest = new StatusRequestBase(this, capStatusRequest.PrinterStatus, Status_Changed);
                cuttingInfoRequest.StartRequest();
                InfoRequestList.Add(cuttingInfoRequest);

                StatusRequestBase paperTypeRequest = new StatusRequestBase(this, capStatusRequest.PaperType, Status_Changed);
                paperTypeRequest.StartRequest();
                InfoRequestList.Add(paperTypeRequest);
            }

        }

        /// <summary>
        /// Used by MaintenanceList for its default entry; it passes this printer to the
        /// maintenance.
        /// </summary>
        protected RolandVsMaintenance CreateMaintenance()
        {
            return new RolandVsMaintenance(this);
        }

        public class PrinterModelCapabilities :
            Versa.RolandVersa.PrinterModelCapabilities,
            ICuttingPrinterModel
        {
            public override AdvancedPaperBase CreateAdvancedPaperUiFrontend(Guid paperType, AdvancedPaperBase orig)
            {
                // When orig is null, falls back to the model's default settings for paperType
                // before building the frontend. The as cast passes null on if that default is not
                // an AdvancedPaperBase.
                IAdvancedPaper requiredPaper = orig;
                if (requiredPaper == null)
                {
                    requiredPaper = this.GetDefaultPaperSettings(paperType);
                }

                return base.CreateAdvancedPaperUiFrontend(paperType, requiredPaper as AdvancedPaperBase);
            }

            /// <summary>
            /// Returns the shared static domain for every model, whatever the printmode.
            /// </summary>
            public override IInkColorDomain InkColorDomain
            {
                get 
                {
                    return RolandVs.s_inkColorDomainForPrinterType;
                }
            }

            #region IPrinterModel Members

            /// <summary>
            /// Returns Blades.GetDefaultList() on each read.
            /// </summary>
            public IList<BladeType> OfferedBladeCollection
            {
                get { return Blades.GetDefaultList(); }
            }

            #endregion

        }

        public class InstanceConfigurationForCaliset : Versa.RolandVersa.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Gets the supported inks of the printer.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                // Order matters here: each entry's value is its position, and Options looks up the
                // chosen InkSet by index in this list. So InkSet 1 selects the second entry.
                QUARORIOPropertyItemCollection inkTypes = new QUARORIOPropertyItemCollection();
                inkTypes.Add(new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKLcLmWMt, 0));
                inkTypes.Add(new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKLcLmLk, 1));
                return inkTypes;
            }

            protected override IEnumerable<ICapOption> Options
            {
                get
                {
                    // A negative InkSet means no ink set has been chosen, and no options are
                    // returned.
                    if (InkSet < 0)
                    {
                        return null;
                    }

                    // Calls GetInks with null arguments, which this override ignores, and wraps
                    // the chosen entry's display name in a single RlInkSet option.
                    ICapOption inkSetChoosed = new RlInkSet(GetInks(null, null)[InkSet].DisplayName);

                    return new ICapOption[] { inkSetChoosed };
                }
            }
        }

        public class PrintmodeConfigurationForCaliset :
            Versa.RolandVersa.PrintmodeConfigurationForCaliset
        {
            public override bool IsDotProofAvailable()
            {
                // Dot proof availability is read from the printmode in the caliset hardware
                // settings.
                return (HwCalisetSettings.Printmode as PrintMode).DpAvailable;
            }

            /// <summary>
            /// Sets the selected  printmode.
            /// </summary>
            public override void SetPrintmodeWithFallback(Guid printmodeId)
            {
                // The base call selects the printmode first, so the scan speed is then checked
                // against the printmode actually set.
                base.SetPrintmodeWithFallback(printmodeId);
                ValidateScanSpeedValue();
            }

            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // Used only by the Color_W and Color_S cases.
                    List<string> supportedColors = new List<string>();

                    IInkColorDomain inkColorDomain = null;
                    QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPrintMode printMode;
                    // The printmode is read with an as cast, so a printmode of another type
                    // becomes null, and the shared domain is returned.
                    printMode = ((CpPrintJobPageCalisetHwSettings)RlHwCalisetSettings).Printmode as QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPrintMode;

                    if (printMode == null)
                    {
                        return s_inkColorDomainForPrinterType;
                    }

                    switch (printMode.ColorMode)
                    {
                        // White and WhiteAndColor both get a domain whose only supported ink is
                        // white. White goes in the main layer and the unmanaged set, and nothing
                        // goes in the additional layer.
                        case RlColorModeEnum.WhiteAndColor:
                        case RlColorModeEnum.White:
                            #region White
                            inkColorDomain = InkColorDomainFactory.Create(new string[] { WhiteInkConstStr });
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);

                            inkColorDomain.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
                            #endregion

                            break;

                        // Silver is the only mode that also fills the additional layer: silver
                        // goes there, while the main layer gets both silver and silver-blended.
                        case RlColorModeEnum.Silver:
                            #region Silver
                            inkColorDomain = InkColorDomainFactory.Create(new string[] { SilverInkConstStr });
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(SilverInkConstStr);
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(SilverBlendedConstStr);

                            inkColorDomain.AdditionalLayerInkColorSubDomainCollection.Add(SilverInkConstStr);

                            inkColorDomain.UnmanagedInkColorDomain.Add(SilverInkConstStr);
                            inkColorDomain.UnmanagedInkColorDomain.Add(SilverBlendedConstStr);
                            #endregion

                            break;
                        case RlColorModeEnum.SilverBlended:

                            #region SilverBlended
                            inkColorDomain = InkColorDomainFactory.Create(new string[] { SilverBlendedConstStr });
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(SilverBlendedConstStr);

                            inkColorDomain.UnmanagedInkColorDomain.Add(SilverBlendedConstStr);
                            #endregion

                            break;
                        // These modes build their domain with CreateSimpleColorDomain from a list
                        // instead of Create from an array. Their sub-domain contents match the
                        // White case.
                        case RlColorModeEnum.Color_W_Opaque:
                        case RlColorModeEnum.Color_W_Transparent:
                            #region ColorW
                            supportedColors.Add(WhiteInkConstStr);
                            inkColorDomain = InkColorDomainFactory.CreateSimpleColorDomain(supportedColors);
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);

                            inkColorDomain.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
                            #endregion
                            break;

                        case RlColorModeEnum.Color_S_Opaque:
                            #region ColorS
                            supportedColors.Add(SilverInkConstStr);
                            inkColorDomain = InkColorDomainFactory.CreateSimpleColorDomain(supportedColors);
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(SilverInkConstStr);

                            inkColorDomain.UnmanagedInkColorDomain.Add(SilverInkConstStr);
                            #endregion
                            break;

                        // Builds the same white-only domain as the White case, through Create.
                        case RlColorModeEnum.Color_GW:
                        case RlColorModeEnum.Color_WW:
                            #region ColorGW/ColorWW
                            inkColorDomain = InkColorDomainFactory.Create(new string[] { WhiteInkConstStr });
                            inkColorDomain.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);

                            inkColorDomain.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
                            #endregion
                            break;

                        default:
                            // Any other color mode gets a domain created from a null ink array.
                            inkColorDomain = InkColorDomainFactory.Create((string[])null);
                            break;
                    }

                    // Every case assigns a domain, so the shared one is returned here only if the
                    // factory itself returned null.
                    if (inkColorDomain != null)
                        return inkColorDomain;

                    return s_inkColorDomainForPrinterType;
                }
            }

            /// <summary>
            /// Returns true for any channel collection without inspecting it.
            /// </summary>
            public override bool AreChannelsSupported(IEnumerable<QUARORIO.Caching.Interfaces.IChannel> channelCollection)
            {
                return true;
            }
        }

        public class JobSettings : Versa.RolandVersa.JobSettings
        {
            #region Adavnced Settings Properties

            /// <summary>
            /// SourceName refers to GetDyingFeedValues by name, so the string must match that
            /// method name exactly.
            /// </summary>
            [QUARORIODisplay("Page Space", "AdvancedSettings", "Amount of spacing between continous pages (in milimeters).", Priority = 5, ResourceType = typeof(Resources),
            SourceName = "GetDyingFeedValues", IncrementValueMethod = "SpaceStep", CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSettings_DryingFeed", DisplayDescriptionSearchValue = "PrinterAdvancedSettings_DryingFeed_Desc")]
            [QUARORIOEnumGroup("Processing")]
            public RlDryingFeedEnum DyingFeed
            {
                get
                {
                    // Reads from the first page's hardware settings when they are
                    // RlCpPrintJobPageHwSettings; other settings types fall through to the line
                    // below.
                    if (HwJobSettings.HwPageSettings[0] is RlCpPrintJobPageHwSettings)
                    {
                        return (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettings).DryingFeed;
                    }

                    return ee.DryingFeed;
                }
                set
                {
                    // Writes only to the first page's settings, which is also where the getter
                    // reads from.
                    RlCpPrintJobPageHwSettings rlCpPrintJobPageHwSettings = HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettings;
                    rlCpPrintJobPageHwSettings.DryingFeed = value;
                }
            }

            /// <summary>
            /// The choices carry enum values rather than names, unlike the heater mode lists. The
            /// target and property arguments are not used.
            /// </summary>
            public QUARORIOPropertyItemCollection GetDyingFeedValues(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection dryingFeedCollection = new QUARORIOPropertyItemCollection();
                // Default leaves the drying feed to the printer's own setting.
                dryingFeedCollection.Add(new QUARORIOPropertyItem(Resources.PrinterDefaultSettings, RlDryingFeedEnum.Default));
                dryingFeedCollection.Add(new QUARORIOPropertyItem(Resources.Main_On, RlDryingFeedEnum.On));
                dryingFeedCollection.Add(new QUARORIOPropertyItem(Resources.Main_Off, RlDryingFeedEnum.Off));
                return dryingFeedCollection;
            }
            #endregion
        }
    }
}
