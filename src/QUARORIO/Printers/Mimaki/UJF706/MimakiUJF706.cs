/*
 * Connects the Mimaki UJF-706 to the printer adapter framework and supplies its model-specific
 * configuration classes. The outer adapter class tracks printer status, error and ink levels. It
 * gets them from two status requests that ReConnectPrinter starts once and that report back
 * through Status_Changed under a shared lock. Nested classes expose capabilities, ink choice,
 * media orientation, print-mode settings and job settings as attributed properties. The print-mode
 * and job classes store their values in the calibration-set and first-page hardware settings
 * objects. JobSettings subscribes to the print-mode configuration's ColorModeChanged event so that
 * a color mode forcing UV curing moves the curing mode off None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.Printer;
using System.Reflection;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Mimaki.UJF706;
using QUARORIO.PrnShared.Mimaki.UJF706.CpAction;
using System.Globalization;

namespace QUARORIO.Printers.Mimaki.UJF706
{
    // Each FactoryProductVariant pairs a framework base type with the class used for this model,
    // mostly the nested classes below. Renaming or removing a nested class requires changing its
    // entry here.
    [QUARORIOLabel("Mimaki UJF-706")]
    [QUARORIOId("716FFB07-CA83-4fcf-A89F-2AE85C53B8EE")]
    [QUARORIOLicense(new uint[] { 3703u })]
    [QUARORIOImage("Mimaki_UJF_706")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(QUARORIO.Printers.Mimaki.UJF706.MimakiUJF706.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(QUARORIO.Printers.Mimaki.UJF706.MimakiUJF706.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.MediaConfiguration), typeof(QUARORIO.Printers.Mimaki.UJF706.MimakiUJF706.MediaConfiguration))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(QUARORIO.Printers.Mimaki.UJF706.MimakiUJF706.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(QUARORIO.Printers.Adapter.AdapterAdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(QUARORIO.Printers.Mimaki.UJF706.MimakiUJF706.JobSettings))]
    [FactoryProductVariant(typeof(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings), typeof(QUARORIO.PrnShared.Mimaki.UJF706.CpAction.MiCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageHwSettings), typeof(QUARORIO.PrnShared.Mimaki.UJF706.CpAction.MiCpPrintJobPageHwSettings))]
    class MimakiUJF706 : QUARORIO.Printers.Adapter.AdapterBase
    {
        protected object _inkLock = new object();
        // Guards _printStatus, _printerError and _inkInfo, which status callbacks write and the
        // public getters read from other threads.
        protected object _statusLock = new object();
        // Ink identifiers used only by the static constructor to build the CMYKW ink color domain.
        protected const string _whiteInkConstStr = "devu::white";
        protected const string _glossInkConstStr = "devu::gloss";
        // Bounds and increment for JobSettings.PaperFeedAmount, which stores them in
        // MediaFeedAmountMm, so they are millimetres; the UI receives them as invariant-culture
        // strings from the ...Str methods.
        protected const double PaperFeedAmountMin = 0;
        protected const double PaperFeedAmountMax = 600;
        protected const double PaperFeedAmountStep = 0.1;

        // Stays null until the first ink-set response arrives; Status_Changed then replaces the
        // whole list on each response.
        protected List<InkBiDirItem> _inkInfo;
        protected PrinterErrorStatus _printerError;
        // Reported as Ready until the first printer status response overwrites it.
        protected QUARORIO.CP.Printer.PrinterStatusEnum _printStatus = QUARORIO.CP.Printer.PrinterStatusEnum.Ready;

        private QUARORIO.CP.Printer.IInkColorDomain _currentInkColorDomainForChoosenColorModeByCalibration = InkColorDomainFactory.Create((string[])null);

        // Built once by the static constructor and returned by every PrinterModelCapabilities
        // instance, so all instances share one object.
        private static QUARORIO.CP.Printer.IInkColorDomain s_inkColorDomainCMYKW;

        // Creates the domain from the white ink id, then adds both white and gloss to the
        // main-layer sub-domain collection and to the unmanaged domain.
        static MimakiUJF706()
        {
            s_inkColorDomainCMYKW = InkColorDomainFactory.Create(_whiteInkConstStr);
            s_inkColorDomainCMYKW.MainLayerInkColorSubDomainCollection.Add(_whiteInkConstStr);
            s_inkColorDomainCMYKW.UnmanagedInkColorDomain.Add(_whiteInkConstStr);
            s_inkColorDomainCMYKW.MainLayerInkColorSubDomainCollection.Add(_glossInkConstStr);
            s_inkColorDomainCMYKW.UnmanagedInkColorDomain.Add(_glossInkConstStr);
        }

        // InfoRequestList starts empty because ReConnectPrinter treats an empty list as the sign
        // that the status requests still have to be created.
        public MimakiUJF706()
        {
            InfoRequestList = new List<QUARORIO.Printers.Adapter.StatusRequestBase>();
        }

        // Reads under _statusLock so the value is never observed while Status_Changed is updating
        // status and error together.
        public override QUARORIO.CP.Printer.PrinterStatusEnum PrintStatus
        {
            get
            {
                lock (_statusLock)
                {
                    return _printStatus;
                }
            }
        }

        public override PrinterErrorStatus PrinterError
        {
            get
            {
                lock (_statusLock)
                {
                    return _printerError;
                }
            }
        }

        // Returns the stored list reference itself. This is safe to enumerate after the lock is
        // released because Status_Changed always assigns a fresh list instead of editing this one.
        // The result is null before any ink response.
        public override List<InkBiDirItem> GetInks()
        {
            lock (_statusLock)
            {
                return _inkInfo;
            }
        }

        // Bidirectional status is reported as supported only for spooler connections; USB
        // connections are reported as unsupported comms, and any other or missing connection as
        // unknown.
        public override BiDirInfoStatus GetStatus()
        {
            if (CurrentConnection is PrinterSpoolerConnection)
            {
                return BiDirInfoStatus.SUPPORTED;
            }
            if (CurrentConnection is PrinterUSBConnection)
            {
                return BiDirInfoStatus.UnsupportedComms;
            }
            return BiDirInfoStatus.Unknown;
        }

        // The base reconnect runs first so InstalledPrinter is current before its status
        // capabilities are queried.
        protected override void ReConnectPrinter()
        {
            base.ReConnectPrinter();
            // The empty-list check keeps repeated reconnects from starting a second pair of
            // requests and doubling the callbacks.
            if (this.InstalledPrinter != null && this.InfoRequestList.Count == 0)
            {
                // Two requests are started, one for printer status and one for ink status. Both
                // report to Status_Changed, which tells them apart by the response type.
                QUARORIO.PrnShared.Api.Capabilities.ICapStatusRequest statidrequest = InstalledPrinter.GetStatusRequestCapabilities();
                QUARORIO.Printers.Adapter.StatusRequestBase reqp = new QUARORIO.Printers.Adapter.StatusRequestBase(this, statidrequest.PrinterStatus, Status_Changed);
                reqp.StartRequest();
                this.InfoRequestList.Add(reqp);

                QUARORIO.Printers.Adapter.StatusRequestBase reqi = new QUARORIO.Printers.Adapter.StatusRequestBase(this, statidrequest.InkStatus, Status_Changed);
                reqi.StartRequest();
                this.InfoRequestList.Add(reqi);
            }
        }

        // Runs the whole update inside _statusLock. Status, error and ink list therefore change
        // together with respect to the getters.
        protected virtual void Status_Changed(object sender, QUARORIO.PrnShared.Api.CpAction.ChangedEventArgs<PrnShared.Api.CpAction.IcpResponse> e)
        {
            lock (_statusLock)
            {
                if (e.Current is QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest)
                {
                    var miRequest = ((QUARORIO.PrnShared.Mimaki.MiPrinterStatusRequest)e.Current);
                    int status = miRequest.Status;

                    QUARORIO.CP.Printer.PrinterStatusEnum printStatus = default(QUARORIO.CP.Printer.PrinterStatusEnum);
                    QUARORIO.CP.Printer.PrinterErrorStatus errorStatus = QUARORIO.CP.Printer.PrinterErrorStatus.NoError;

                    // ConvertStatus turns the raw Mimaki status code into the framework status and
                    // an error value, with the error prefilled as NoError.
                    QUARORIO.PrnShared.Printer.PrinterStatus.ConvertStatus(((QUARORIO.PrnShared.Mimaki.MiStatusEnum)status), ref printStatus, ref errorStatus);
                    this._printStatus = printStatus;

                    // An error reported by the request itself takes precedence. For example, if
                    // Error() returns NoError, the error that ConvertStatus derived from the
                    // status code is stored instead.
                    this._printerError = miRequest.Error() != QUARORIO.CP.Printer.PrinterErrorStatus.NoError ? miRequest.Error() : errorStatus;
                }
                else if (e.Current is QUARORIO.PrnShared.Printer.PrinterStatusInfo)
                {
                    // General status info responses are ignored and change no state.
                    return;
                }
                else if (e.Current is QUARORIO.PrnShared.Printer.PrinterStatusInkSet && ((QUARORIO.PrnShared.Printer.PrinterStatusInkSet)e.Current).InkSetStatus != null)
                {
                    QUARORIO.CP.Printer.InkBiDirItem i = null;
                    List<QUARORIO.CP.Printer.InkBiDirItem> inklist = new List<QUARORIO.CP.Printer.InkBiDirItem>();
                    // minlevel starts at 100 and falls to the lowest level seen. The comparison
                    // runs before the color switch, so levels of inks skipped below still count.
                    // For example, a skipped DarkGray at 3 with all other inks at 50 gives
                    // minlevel 3.
                    int minlevel = 100;
                    foreach (var ink in ((QUARORIO.PrnShared.Printer.PrinterStatusInkSet)e.Current).InkSetStatus)
                    {
                        i = new QUARORIO.CP.Printer.InkBiDirItem();
                        if (ink.Level < minlevel) minlevel = ink.Level;
                        // Negative levels are shown as 0, but the raw negative value stays in
                        // minlevel and leads to INK_ERROR below.
                        i.Level = ink.Level < 0 ? 0 : ink.Level;
                        i.Color = ink.Color;

                        // Maps each known ink to a display color and a localized name. Transparent
                        // is shown with the gloss label. LightMagenta uses an explicit ARGB color.
                        switch (i.Color)
                        {
                            case InkColorEnum.Black:
                                i.InkColor = System.Drawing.Color.Black;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Black;
                                break;
                            case InkColorEnum.Cyan:
                                i.InkColor = System.Drawing.Color.Cyan;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cyan;
                                break;
                            case InkColorEnum.Magenta:
                                i.InkColor = System.Drawing.Color.Magenta;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Magenta;
                                break;
                            case InkColorEnum.Yellow:
                                i.InkColor = System.Drawing.Color.Yellow;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Yellow;
                                break;
                            case InkColorEnum.LightMagenta:
                                i.InkColor = System.Drawing.Color.FromArgb(255, 255, 224, 255);
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightMagenta;
                                break;
                            case InkColorEnum.LightCyan:
                                i.InkColor = System.Drawing.Color.LightCyan;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_LightCyan;
                                break;
                            case InkColorEnum.White:
                                i.InkColor = System.Drawing.Color.White;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_White;
                                break;
                            case InkColorEnum.Transparent:
                                i.InkColor = System.Drawing.Color.Transparent;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Gloss;
                                break;
                            case InkColorEnum.Cleaning:
                                i.InkColor = System.Drawing.Color.Gray;
                                i.DisplayName = QUARORIO.Localized.Resources.Properties.Resources.InkCol_Cleaning;
                                break;
                            // These inks, and any unrecognized color, continue to the next ink
                            // without being added, so they never appear in the list.
                            case InkColorEnum.DarkGray:
                                continue;
                            case InkColorEnum.LightLightCyan:
                                continue;
                            case InkColorEnum.LightLightMagenta:
                                continue;
                            default:
                                //Unknown ink
                                continue;
                        }

                        inklist.Add(i);
                    }
                    // Thresholds applied to the lowest level: -1 gives INK_ERROR, 0 gives
                    // InkEmpty, and 1 to 7 give InkLow. At 8 or above, _printerError keeps the
                    // value from the last printer status response.
                    if (minlevel < 0)
                    {
                        _printerError = PrinterErrorStatus.INK_ERROR;
                    }
                    else if (minlevel == 0)
                    {
                        _printerError = PrinterErrorStatus.InkEmpty;
                    }
                    else if (minlevel < 8)
                    {
                        _printerError = PrinterErrorStatus.InkLow;
                    }
                    // Assigned as a new list so readers holding the previous list from GetInks are
                    // not affected.
                    _inkInfo = inklist;
                }
            }
        }

        // USB connections for this model use the Mimaki-specific connection class.
        protected override PrinterUSBConnection CreateUsbConnectonClass()
        {
            return new MimakiUSBConnection();
        }

        // Reports success without reading or changing initXML.
        protected override bool OpenDeviceByUSB(ref string initXML)
        {
            return true;
        }


        #region PrinterModelCapabilities

        public class PrinterModelCapabilities : QUARORIO.Printers.Adapter.AdapterBase.PrinterModelCapabilities
        {
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }

            /// <summary>
            /// Every capabilities instance returns the same static domain, so any change made to it
            /// through one instance is seen by all.
            /// </summary>
            public override QUARORIO.CP.Printer.IInkColorDomain InkColorDomain
            {
                get
                {
                    return MimakiUJF706.s_inkColorDomainCMYKW;
                }
            }
        }

        #endregion

        #region InstanceConfigurationForCaliset

        public class InstanceConfigurationForCaliset : QUARORIO.Printers.Adapter.AdapterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Offers one ink entry with value 0. It also sets _ink to 0 so the stored selection
            /// always matches the only choice offered.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection inks = new QUARORIOPropertyItemCollection();
                inks.Add(new QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.InkType_Mimaki_UJF706, 0));
                this._ink = 0;
                return inks;
            }
        }
        #endregion

        #region MediaConfiguration

        public class MediaConfiguration : QUARORIO.Printers.Adapter.AdapterBase.MediaConfiguration
        {
            /// <summary>
            /// Orientation is fixed. The getter always returns Portrait and the setter discards its
            /// value, so deserialized or edited values have no effect and serialization always
            /// writes Portrait.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodeName = "PaperOrientation")]
            public override QUARORIO.CP.Printer.PaperOrientation PaperOrientation
            {
                get
                {
                    return QUARORIO.CP.Printer.PaperOrientation.Portrait;
                }
                set
                {
                }
            }
        }

        #endregion

        #region PrintmodeConfigurationForCaliset

        public class PrintmodeConfigurationForCaliset : QUARORIO.Printers.Adapter.AdapterBase.PrintmodeConfigurationForCaliset
        {
            #region Events

            /// <summary>
            /// Raised on every read of ColorModeId, not only when the id changes. JobSettings
            /// listens to it to re-check the UV curing mode.
            /// </summary>
            public event EventHandler ColorModeChanged;

            #endregion

            #region Properties

            [QUARORIODisplay("Color Mode", "Printer Settings", "Color mode.",
                Priority = 10, SourceName = "GetColorModes", ShortDescSource = "ColorModeShortDesc", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "ColorMode", DisplayDescriptionSearchValue = "ColorMode_Desc")]
            [QUARORIOEnumGroup("Settings")]
            public Guid ColorModeId
            {
                get
                {
                    // An empty id triggers lazy selection of a default color mode. When no paper
                    // is set, that step returns without setting anything, so Guid.Empty can still
                    // be returned below.
                    if (MiHwCalisetSettings.Id == Guid.Empty)
                    {
                        InitColorModeWithFallBack();
                    }

                    if (ColorModeChanged != null)
                    {
                        ColorModeChanged.Invoke(this, EventArgs.Empty);
                    }

                    return MiHwCalisetSettings.Id;
                }
                set { MiHwCalisetSettings.Id = value; }
            }

            /// <summary>
            /// Always Guid.Empty, and assignments are ignored; the print mode is described by the
            /// separate properties kept in MiHwCalisetSettings.
            /// </summary>
            public override Guid PrintModeGuid
            {
                get
                {
                    return Guid.Empty;
                }
                set
                {
                }
            }

            [QUARORIODisplay("Resolution", "Printer Settings", "Resolution.",
                Priority = 9, SourceName = "GetResolutions", ShortDescSource = "ResolutionShortDesc", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "Resolution", DisplayDescriptionSearchValue = "Resolution_Desc")]
            [QUARORIOEnumGroup("Settings")]
            public int Resolution
            {
                get
                {
                    // A resolution of 0 means unset and triggers the same kind of lazy default as
                    // ColorModeId.
                    if (MiHwCalisetSettings.Resolution == 0)
                    {
                        InitResolutionWithFallback();
                    }

                    return MiHwCalisetSettings.Resolution;
                }
                // Setting a resolution also overwrites print mode, passes, fast print and
                // overprint with the defaults of the matching print mode. Resolution must
                // therefore be set before those properties, or their values are lost.
                set
                {
                    MiHwCalisetSettings.Resolution = value;
                    SetDefaultValues(value);
                }
            }

            [QUARORIODisplay("Passes", "Printer Settings", "Number of passes.",
                Priority = 4, SourceName = "GetPasses", UpdatePropertyName = "HighSpeed", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "CaliSettings_Passes", DisplayDescriptionSearchValue = "NumberOfPasses")]
            [QUARORIOEnumGroup("Settings")]
            public int Passes
            {
                get { return MiHwCalisetSettings.Passes; }
                set
                {
                    // Stored as a byte. Fast print is re-validated afterwards because moving to
                    // the first pass count of the resolution makes it read-only.
                    MiHwCalisetSettings.Passes = (byte)value;
                    ValidateHighSpeed();
                }
            }

            [QUARORIODisplay("Fast Print", "Printer Settings", "Fast print.",
                Priority = 3, ReadOnlySource = "IsHighSpeedReadOnly", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "CaliSettings_FastPrint", DisplayDescriptionSearchValue = "CaliSettings_FastPrint_Desc")]
            [QUARORIOEnumGroup("Settings")]
            public bool HighSpeed
            {
                // Reads false whenever fast print is read-only, whatever value is stored.
                get { return !IsHighSpeedReadOnly(null, null) && MiHwCalisetSettings.HighSpeed; }
                set
                {
                    MiHwCalisetSettings.HighSpeed = GetValidHighSpeed(value);
                }
            }

            /// <summary>
            /// Overprint is stored as an sbyte; the UI limits come from OverprintMin and
            /// OverprintMax.
            /// </summary>
            [QUARORIODisplay("Overprint", "Printer Settings", "Fast print.",
                Priority = 2, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), MinimumValueMethod = "OverprintMin", MaximumValueMethod = "OverprintMax", ShortDescSource = "OverPrintShortDesc", CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "Overprint", DisplayDescriptionSearchValue = "Overprint_Desc")]
            [QUARORIOEnumGroup("Settings")]
            public int Overprint
            {
                get
                {
                    return MiHwCalisetSettings.Overprint;
                }
                set
                {
                    MiHwCalisetSettings.Overprint = (sbyte)value;
                }
            }

            /// <summary>
            /// Lower and upper overprint limits, 1 and 9, returned as strings as the display
            /// attribute's MinimumValueMethod and MaximumValueMethod expect.
            /// </summary>
            public string OverprintMin()
            {
                return "1";
            }

            public string OverprintMax()
            {
                return "9";
            }

            #endregion

            #region Get Value List

            /// <summary>
            /// Lists the color modes that the printing capabilities allow for the current paper,
            /// each as name and id.
            /// </summary>
            public QUARORIOPropertyItemCollection GetColorModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
                Array.ForEach((InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as MiUjfPrinting).GetColorModes(MiHwCalisetSettings.Paper), cm => ret.Add(cm.Name, cm.Id));

                return ret;
            }

            /// <summary>
            /// Reading ColorModeId here may select a default color mode and also raises
            /// ColorModeChanged.
            /// </summary>
            public string ColorModeShortDesc()
            {
                return (InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as MiUjfPrinting).FindColorMode(ColorModeId).ShortName;
            }

            public string OverPrintShortDesc()
            {
                return string.Format(QUARORIO.Localized.Resources.Properties.Resources.Parameter_Ntimes_Format, Overprint);
            }

            /// <summary>
            /// The pass choices depend on the current resolution, so this list changes when
            /// Resolution changes.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPasses(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
                foreach (int pass in MiUjfPrinting.GetPassList(Resolution))
                {
                    ret.Add(new QUARORIOPropertyItem(pass.ToString(), pass));
                }
                return ret;
            }

            /// <summary>
            /// Fast print is read-only when the pass count equals the first entry of the pass list
            /// for the current resolution.
            /// </summary>
            public bool IsHighSpeedReadOnly(object target, PropertyInfo property)
            {
                return Passes == MiUjfPrinting.GetPassList(Resolution)[0];
            }

            /// <summary>
            /// Collects each distinct horizontal resolution of the available print modes and sorts
            /// them ascending. For example, modes at 600, 1200 and 600 yield the entries 600 and
            /// 1200.
            /// </summary>
            public QUARORIOPropertyItemCollection GetResolutions(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
                List<int> resolutionList = new List<int>();

                Array.ForEach(GetPrintmodesWithFallback(), (pm) => 
                {
                    if(!resolutionList.Contains(pm.HorizontalResolution))
                    {
                        resolutionList.Add(pm.HorizontalResolution);
                    }
                });

                resolutionList.Sort();

                resolutionList.ForEach(resolution => ret.Add(GetResolutionString(resolution), resolution));

                return ret;
            }

            public string ResolutionShortDesc()
            {
               return GetResolutionString(Resolution);
            }

            #endregion

            #region Validation methods

            /// <summary>
            /// Dot proof availability comes from the currently selected print mode, which is cast
            /// to MiUjfPrintMode.
            /// </summary>
            public override bool IsDotProofAvailable()
            {
                return (MiHwCalisetSettings.Printmode as MiUjfPrintMode).DpAvailable;
            }

            /// <summary>
            /// Every channel collection is accepted.
            /// </summary>
            public override bool AreChannelsSupported(IEnumerable<QUARORIO.Caching.Interfaces.IChannel> channelCollection)
            {
                return true;
            }

            #endregion

            #region Helper methods

            /// <summary>
            /// Typed view of the base HwCalisetSettings; the as cast yields null if the underlying
            /// object is a different type.
            /// </summary>
            public MiCpPrintJobPageCalisetHwSettings MiHwCalisetSettings
            {
                get { return HwCalisetSettings as MiCpPrintJobPageCalisetHwSettings; }
            }

            /// <summary>
            /// Keeps the current color mode if the current paper still allows it, and otherwise
            /// switches to the first allowed mode. Reading ColorModeId in the predicate can itself
            /// trigger lazy initialisation.
            /// </summary>
            protected override void SetColorModeWithFallback()
            {
                var availableColorModes = (InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as MiUjfPrinting).GetColorModes(HwCalisetSettings.Paper);
                var colorMode = Array.Find(availableColorModes, cm => cm.Id == ColorModeId);

                if (colorMode == null)
                {
                    colorMode = availableColorModes[0];
                }

                ColorModeId = colorMode.Id;                
            }

            /// <summary>
            /// Without paper the id is left empty. When the paper allows no color modes, the first
            /// mode of the unfiltered list is used instead.
            /// </summary>
            private void InitColorModeWithFallBack()
            {
                if (MiHwCalisetSettings.Paper == null)
                {
                    return;
                }

                MiUjfPrinting printing = InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as MiUjfPrinting;
                var availableColorModes = printing.GetColorModes(MiHwCalisetSettings.Paper);

                if(availableColorModes == null || availableColorModes.Length == 0)
                {
                    availableColorModes = printing.GetColorModes();
                }
                
                ColorModeId = availableColorModes[0].Id;
            }

            /// <summary>
            /// Assigns through the Resolution setter so that SetDefaultValues also applies that
            /// resolution's print-mode defaults. The first resolution offered for the paper is
            /// preferred, and the first print mode's horizontal resolution is the fallback.
            /// </summary>
            private void InitResolutionWithFallback()
            {
                if (MiHwCalisetSettings.Paper == null)
                {
                    return;
                }

                var availableResolutions = (InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as MiUjfPrinting).GetResolutionList(MiHwCalisetSettings.Paper);

                if (availableResolutions != null && availableResolutions.Count > 0)
                {
                    Resolution = availableResolutions[0];
                    return;
                }

                Resolution = GetPrintmodesWithFallback()[0].HorizontalResolution;
            }

            /// <summary>
            /// Applies the settings of each print mode whose ResolutionId equals resId. If several
            /// modes match, the last one in the array wins. A nonzero HighSpeed byte counts as
            /// true.
            /// </summary>
            private void SetDefaultValues(int resId)
            {
                Array.ForEach(GetPrintmodesWithFallback(), (pm) =>
                {
                    MiUjfPrintMode ujfPm = pm as MiUjfPrintMode;
                    if (ujfPm.ResolutionId == resId)
                    {
                        MiHwCalisetSettings.Printmode = ujfPm;
                        MiHwCalisetSettings.Passes = ujfPm.Passes;
                        MiHwCalisetSettings.HighSpeed = ujfPm.HighSpeed == 0 ? false : true;
                        MiHwCalisetSettings.Overprint = ujfPm.Overprint;
                    }
                });
            }

            /// <summary>
            /// Because the HighSpeed getter already returns false when read-only, this stores false
            /// in that case and otherwise keeps the stored value.
            /// </summary>
            private void ValidateHighSpeed()
            {
                MiHwCalisetSettings.HighSpeed = GetValidHighSpeed(HighSpeed);
            }

            /// <summary>
            /// Forces fast print off when the current pass count makes it read-only; otherwise
            /// returns the requested value.
            /// </summary>
            private bool GetValidHighSpeed(bool value)
            {
                if (IsHighSpeedReadOnly(null, null))
                {
                    return false;
                }

                return value;
            }

            /// <summary>
            /// A color mode that forces UV turns None into Default; every other mode passes
            /// through. With no color mode the request is returned unchanged.
            /// </summary>
            public MiUvMode GetValidUvMode(MiUvMode mode)
            {
                if (MiHwCalisetSettings.MiColorMode == null)
                {
                    return mode;
                }

                if (MiHwCalisetSettings.MiColorMode.ForceUV && mode == MiUvMode.None)
                {
                    return MiUvMode.Default;
                }

                return mode;
            }

            /// <summary>
            /// Formats one resolution value with the localized format string for equal vertical and
            /// horizontal resolution.
            /// </summary>
            private string GetResolutionString(int resolution)
            {
                return string.Format(QUARORIO.Localized.Resources.Properties.Resources.Resolution_Format_VertHorEqual, resolution);
            }

            #endregion
        }
        #endregion

        #region JobSettings

        public class JobSettings : QUARORIO.Printers.Adapter.AdapterBase.JobSettings
        {
            #region ICalisetJobSettings Members

            [QUARORIODisplay("Paper Path", "Paper", "The path of the media on the printer.",
                SourceName = "GetPaperPathes", Priority = 9, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "PaperPath", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "PathOfMedia")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            public override PaperPath PaperPath
            {
                // The path is derived from the media on each read. A known paper size that is not
                // a roll gives COUPLING; a roll size, or no size at all, gives Roll.
                get
                {
                    if (Media.PaperSize != Guid.Empty &&
                        !Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                    {
                        return CP.Printer.PaperPath.COUPLING;
                    }

                    return CP.Printer.PaperPath.Roll;
                }
                set
                {
                    this._paperPath = value;
                }
            }

            /// <summary>
            /// Offers choices consistent with the getter: both paths when no paper size is set,
            /// otherwise only the path that matches the size.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection list = new QUARORIOPropertyItemCollection();

                if (Media.PaperSize == Guid.Empty)
                {
                    list.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll);
                    list.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_PrinterDefault, PaperPath.COUPLING);
                }
                else if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    list.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll);
                }
                else
                {
                    list.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_PrinterDefault, PaperPath.COUPLING);
                }

                return list;
            }

            [QUARORIODisplay("Paper Feed", "AdvancedSettings", "Advance paper after finishing the job.",
                Priority = 6, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSettings_PaperFeed", DisplayDescriptionSearchValue = "PrinterAdvancedSettings_PaperFeed_Description")]
            [QUARORIOEnumGroup("Processing")]
            public bool PaperFeed
            {
                // Paper feed and its amount are stored in the first page's hardware settings. The
                // amount is read-only while feed is off.
                get { return MiHwPageSettings.MediaFeedActive; }
                set { MiHwPageSettings.MediaFeedActive = value; }
            }

            [QUARORIODisplay("Paper Feed Amount", "AdvancedSettings", "Amount of paper feed after finishing the job.",
                Priority = 5, ReadOnlySource = "IsPaperFeedAmountReadOnly", MinimumValueMethod = "PaperFeedAmountMinStr", MaximumValueMethod = "PaperFeedAmountMaxStr", IncrementValueMethod = "PaperFeedAmountStepStr", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSetting_PaperFeedAmount", DisplayDescriptionSearchValue = "PrinterAdvancedSetting_PaperFeedAmount_Description")]
            [QUARORIOEnumGroup("Processing")]
            public double PaperFeedAmount
            {
                get { return MiHwPageSettings.MediaFeedAmountMm; }
                set { MiHwPageSettings.MediaFeedAmountMm = value; }
            }

            public string PaperFeedAmountMinStr()
            {
                return PaperFeedAmountMin.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            public string PaperFeedAmountMaxStr()
            {
                return PaperFeedAmountMax.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            public string PaperFeedAmountStepStr()
            {
                return PaperFeedAmountStep.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            [QUARORIODisplay("Curing Intensity during Printing", "Advanced", "Intesity level of UV curing during printing.",
                Priority = 3, SourceName = "GetCuringIntensityValues", ReadOnlySource = "IsCuringReadOnly", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSetting_CuringIntensity", DisplayDescriptionSearchValue = "PrinterAdvancedSetting_CuringIntensityDescription")]
            [QUARORIOEnumGroup("Processing")]
            public int UvCuringIntensity
            {
                // The intensity is only editable in Custom curing mode, and its choices come from
                // GetCuringIntensityValues.
                get { return MiHwPageSettings.UvIntensity; }
                set { MiHwPageSettings.UvIntensity = value; }
            }

            [QUARORIODisplay("Curing Mode", "Advanced", "Define custom curing settings or use the default from printer.",
                Priority = 4, SourceName = "GetCuringModes", UpdatePropertyName = "UvCuringIntensity", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSetting_CuringMode", DisplayDescriptionSearchValue = "PrinterAdvancedSetting_CuringModeDescription")]
            [QUARORIOEnumGroup("Processing")]
            public MiUvMode UvCuringMode
            {
                get { return MiHwPageSettings.UvCuring; }
                // Validated against the current color mode, so None becomes Default when that mode
                // forces UV.
                set
                {
                    MiHwPageSettings.UvCuring = CurrentPrintmodeConfigurationForCalisetCasted.GetValidUvMode(value);
                }
            }

            public bool IsPaperFeedAmountReadOnly(object target, PropertyInfo property)
            {
                return !PaperFeed;
            }
            #endregion

            /// <summary>
            /// Intensity is editable only when the curing mode is Custom.
            /// </summary>
            public bool IsCuringReadOnly(object target, PropertyInfo property)
            {
                return UvCuringMode != MiUvMode.Custom;
            }

            /// <summary>
            /// Each UvValueList entry's Value is the label shown and its Key is the value stored in
            /// UvCuringIntensity.
            /// </summary>
            public QUARORIOPropertyItemCollection GetCuringIntensityValues(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
                foreach (var item in MiUjfPrinting.UvValueList)
                {
                    coll.Add(item.Value, item.Key);
                }
                return coll;
            }

            /// <summary>
            /// None is offered only when a color mode is known and does not force UV. Custom and
            /// Default are always offered.
            /// </summary>
            public QUARORIOPropertyItemCollection GetCuringModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();
                MiUjfColorMode cm = CurrentPrintmodeConfigurationForCalisetCasted.MiHwCalisetSettings.MiColorMode;

                if (cm != null && !cm.ForceUV)
                { 
                    ret.Add(QUARORIO.Localized.Resources.Properties.Resources.None, MiUvMode.None);
                }

                ret.Add(QUARORIO.Localized.Resources.Properties.Resources.UserDefined, MiUvMode.Custom);

                ret.Add(QUARORIO.Localized.Resources.Properties.Resources.PrinterDefaultSettings, MiUvMode.Default);

                return ret;
            }

            /// <summary>
            /// Detaches the handler from the old print-mode configuration before the base class
            /// replaces the environment, then attaches it to the new one. Without the first step, a
            /// stale configuration would keep calling into these settings, and repeated calls would
            /// stack handlers.
            /// </summary>
            public override void SetEnvironment(QUARORIO.CP.Printer.PrinterFactoryUtil.IJobSettingsEnvironment environment)
            {
                if (Environment != null && CurrentPrintmodeConfigurationForCalisetCasted != null)
                {
                    CurrentPrintmodeConfigurationForCalisetCasted.ColorModeChanged -= CurrentPrintmodeConfigurationForCalisetCasted_ColorModeChanged;
                }

                base.SetEnvironment(environment);

                if (Environment != null && CurrentPrintmodeConfigurationForCalisetCasted != null)
                {
                    CurrentPrintmodeConfigurationForCalisetCasted.ColorModeChanged += CurrentPrintmodeConfigurationForCalisetCasted_ColorModeChanged;
                }
            }

            /// <summary>
            /// Only the first page's settings are used, cast to the Mimaki type.
            /// </summary>
            protected MiCpPrintJobPageHwSettings MiHwPageSettings
            {
                get { return HwJobSettings.HwPageSettings[0] as MiCpPrintJobPageHwSettings; }
            }

            protected PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCalisetCasted
            {
                get { return Environment.PrintmodeConfigurationForCaliset as PrintmodeConfigurationForCaliset; }
            }

            /// <summary>
            /// Re-checks the curing mode whenever the color mode is read, since a color mode that
            /// forces UV rules out None.
            /// </summary>
            void CurrentPrintmodeConfigurationForCalisetCasted_ColorModeChanged(object sender, EventArgs e)
            {
                ValidateCuringMode();
            }

            /// <summary>
            /// Writes the validated value back directly instead of through the UvCuringMode setter,
            /// which would apply the same validation.
            /// </summary>
            private void ValidateCuringMode()
            {
                MiHwPageSettings.UvCuring = CurrentPrintmodeConfigurationForCalisetCasted.GetValidUvMode(UvCuringMode);
            }
        }

        #endregion
    }
}
