/*
 * Shared base for the LEJ and LEC drivers. It holds a static ink domain with white and gloss,
 * creates its maintenance object lazily, starts status requests on reconnect, and supplies the
 * settings UI for each print mode. Inside the nested PrintmodeConfigurationForCaliset, one chain
 * of calls keeps color mode, resolution and print mode consistent: setting ColorModeDisplay calls
 * SetResolutionWithFallback, which assigns ResolutionId, and that setter calls SetDefaultValues to
 * pick the print mode matching both values. A resolution ID packs the horizontal value in its high
 * 32 bits and the vertical value in its low 16 bits. Subclasses supply the maintenance object
 * through CreateMaintenance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Roland;
using QUARORIO.Printers.Adapter;
using QUARORIO.Printers.Roland.Versa;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.PrnShared.Roland.VersaUV;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;
using QUARORIO.PrnShared.Roland.CpAction;

namespace QUARORIO.Printers.Roland.VersaUV
{
    /// <summary>
    /// Each attribute pairs a base type with the LEJ-specific type used in its place, including the
    /// nested classes declared below.
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(RolandLEJ.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(RolandLEJ.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(RolandLEJ.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaper), typeof(RolandLEJAdvancedPaper))]
    [FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaperContainer), typeof(PrnShared.Roland.CpAction.RlCpAdvancedPaper))]
    [FactoryProductVariant(typeof(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings), typeof(RlLejCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(PrnShared.Api.CpAction.IcpPrintJobPageHwSettings), typeof(RlCpPrintJobPageHwSettingsBase))]
    abstract class RolandLEJ : RolandVersa
    {
        /// <summary>
        /// Ink identifiers used both for the static model domain and for the per-color-mode domains
        /// built in CurrentChoosenInkColorDomain.
        /// </summary>
        protected const string WhiteInkConstStr = "devu::white";
        protected const string GlossInkConstStr = "devu::gloss";
        protected const string PrimerInkConstStr = "devu::primer";

        /// <summary>
        /// Built once by the static constructor and returned by every PrinterModelCapabilities
        /// instance, so all instances share one domain object.
        /// </summary>
        protected static IInkColorDomain s_inkColorDomainCMYKWGloss;

        /// <summary>
        /// Invoked only from the MaintenanceList getter, and only while that list is still null.
        /// </summary>
        protected abstract RolandLECMaintenance CreateMaintenance();

        static RolandLEJ()
        {
            // White and gloss are each registered in the main-layer, additional-layer and
            // unmanaged sub-domains, so both inks can appear in either layer.
            s_inkColorDomainCMYKWGloss = InkColorDomainFactory.Create(new[] { WhiteInkConstStr, GlossInkConstStr });
            s_inkColorDomainCMYKWGloss.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
            s_inkColorDomainCMYKWGloss.AdditionalLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
            s_inkColorDomainCMYKWGloss.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
            s_inkColorDomainCMYKWGloss.MainLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
            s_inkColorDomainCMYKWGloss.AdditionalLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
            s_inkColorDomainCMYKWGloss.UnmanagedInkColorDomain.Add(GlossInkConstStr);
        }

        public RolandLEJ()
        {
            // ReConnectPrinter fills this list only while it is empty, so starting with an empty
            // list lets the first reconnect start the requests.
            this.InfoRequestList = new List<StatusRequestBase>();
        }

        /// <summary>
        /// Serialized as an optional sub-XML under Extra|PrinterSpecifics. If nothing is loaded, or
        /// null is assigned, the next read creates a list holding the single object from
        /// CreateMaintenance.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                if (this._maintenanceList == null)
                {
                    this._maintenanceList = new List<PrinterMaintenanceBase>();
                    this._maintenanceList.Add(this.CreateMaintenance());
                }
                return this._maintenanceList;
            }
            set
            {
                this._maintenanceList = value;
            }
        }

        /// <summary>
        /// Expects the source to be a RolandLEJ; the casts throw for any other PrinterBase. The
        /// paper size fields are copied before UpdatePaperSize, so that call works from the copied
        /// width and height.
        /// </summary>
        public override void CopyData(PrinterBase from)
        {
            base.CopyData(from);

            this._printerPaperWidth = ((RolandLEJ)from)._printerPaperWidth;
            this._printerPaperHeight = ((RolandLEJ)from)._printerPaperHeight;

            this.UpdatePaperSize();
        }

        /// <summary>
        /// The lock only guards reading the field. Callers get the list object itself, so the lock
        /// does not cover their later enumeration.
        /// </summary>
        public override List<InkBiDirItem> GetInks()
        {
            lock (this._statusLock)
            {
                return this._inkInfo;
            }
        }

        protected override void ReConnectPrinter()
        {
            base.ReConnectPrinter();

            // The zero-count guard keeps repeated reconnects from starting a second set of
            // requests. Ink status, printer status and paper type each get a request, and all
            // three report to Status_Changed.
            if (this.InstalledPrinter != null && this.InfoRequestList.Count == 0)
            {
                ICapStatusRequest capabilities = this.InstalledPrinter.GetStatusRequestCapabilities();

                StatusRequestBase request = new StatusRequestBase(this, capabilities.InkStatus, this.Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);

                request = new StatusRequestBase(this, capabilities.PrinterStatus, this.Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);

                request = new StatusRequestBase(this, capabilities.PaperType, this.Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);
            }
        }

        #region Casted PrintmodeConfigurationForCaliset

        /// <summary>
        /// Null when the current configuration is not a RolandLEJ.PrintmodeConfigurationForCaliset.
        /// </summary>
        public RolandLEJ.PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCalisetCasted
        {
            get
            {
                return this.CurrentPrintmodeConfigurationForCaliset as RolandLEJ.PrintmodeConfigurationForCaliset;
            }
        }

        #endregion

        public class PrinterModelCapabilities : RolandVersa.PrinterModelCapabilities
        {
            public override IInkColorDomain InkColorDomain
            {
                // Returns the shared static domain, not a copy.
                get { return s_inkColorDomainCMYKWGloss; }
            }
        }

        public class InstanceConfigurationForCaliset : RolandVersa.InstanceConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                // The numeric values 0 to 3 are the indices that InkSet selects in Options below.
                return new QUARORIOPropertyItemCollection 
                {
                    new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKGlW, 0),
                    new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKGlGl, 1),
                    new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKWW, 2),
                    new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKWW_S, 3)
                };
            }

            protected override IEnumerable<ICapOption> Options
            {
                get
                {
                    // A negative InkSet means no ink set is chosen, and no options are reported.
                    // Otherwise InkSet must be within 0 to 3 to index the list from GetInks.
                    if (this.InkSet < 0)
                    {
                        return null;
                    }

                    RlInkSet inkSet = new RlInkSet(this.GetInks(null, null)[this.InkSet].DisplayName);

                     return new ICapOption[] { inkSet };
                }
            }
        }

        public class PrintmodeConfigurationForCaliset : RolandVersa.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// The handler is detached from the current InstanceConfiguration before the base call
            /// can replace the environment, and then attached to the new one. This leaves exactly
            /// one subscription, on the active configuration only.
            /// </summary>
            public override void SetEnvironment(PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
            {
                if (this.Environment != null && this.InstanceConfiguration != null)
                {
                    this.InstanceConfiguration.OptionsChanged -= this.InstanceConfiguration_OptionsChanged;
                }

                base.SetEnvironment(environment);

                if (this.Environment != null && this.InstanceConfiguration != null)
                {
                    this.InstanceConfiguration.OptionsChanged += this.InstanceConfiguration_OptionsChanged;
                }
            }

            #region Print Mode stuff
            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.", SourceName = "GetModes", Priority = 8, ShortDescSource = "GetPrintModeDescription", ResourceType = typeof(Resources), DisplayNameSearchValue = "PrintMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PrintModeOfPrinter", ReadOnly = false, IgnoreShortDesc = true)]
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public override Guid PrintModeGuid
            {
                // Reads the ID from the selected hardware print mode, and gives Guid.Empty when
                // none is selected. The setter goes to the base implementation and is not mirrored
                // in this getter.
                get 
                {
                    Guid retVal = Guid.Empty;

                    if (this.HwCalisetSettings.Printmode != null)
                    {
                        retVal = this.HwCalisetSettings.Printmode.Id;
                    }

                    return retVal;
                }
                set 
                {
                    base.PrintModeGuid = value;
                }
            }

            /// <summary>
            /// Does nothing when no print modes are available. An empty or unknown ID falls back to
            /// the first print mode. Only that mode's color mode is applied; the final print mode
            /// is then chosen by SetDefaultValues from the color mode plus the resolution picked by
            /// the fallback. It can therefore differ from the requested ID when several modes share
            /// a color mode.
            /// </summary>
            public override void SetPrintmodeWithFallback(Guid printmodeId)
            {
                ICapPrintmode[] capPrintmodeArr = this.GetPrintmodesWithFallback();
                
                if (capPrintmodeArr.Length == 0)
                    return;

                ICapPrintmode capPrintmode = 
                    Array.Find(capPrintmodeArr, pm => pm.Id == printmodeId);

                if (printmodeId == Guid.Empty || capPrintmode == null)
                {
                    capPrintmode = capPrintmodeArr[0];
                }

                // Assumes every capability print mode implements IRlBasePrintMode.
                this.ColorModeDisplay = (capPrintmode as IRlBasePrintMode).GetColorMode();
            }

            #endregion

            /// <summary>
            /// In versa resolution set separately for horizontal and vertical,
            /// Other structure (e.g. RolandRipPrintmode) expects setted to both values.
            /// </summary>
            public override void SetResolution(ref CP.Printer.Resolution resObj)
            {
                // Both the target and the hardware settings must be non-null; otherwise nothing
                // changes. Example: for an ID of (720 << 32) | 1440, horizontal is 720 and
                // vertical is 1440, so Res becomes 720 dpi, and ProcessResolution gets 720 on both
                // axes.
                if (resObj != null && this.RlHwCalisetSettings != null)
                {
                    resObj.Unit = ResUnit.dpi;
                    resObj.Res = (double)Math.Min(
                        this.GetHorizontalResolution(this.ResolutionId), this.GetVerticalResolution(this.ResolutionId));

                    RlHwCalisetSettings.ProcessResolution = new PrnShared.Api.CpAction.Resolution();
                    RlHwCalisetSettings.ProcessResolution.unit = PrnShared.Api.CpAction.Resolution.Units.dpi;
                    RlHwCalisetSettings.ProcessResolution.Horizontal = RlHwCalisetSettings.ProcessResolution.Vertical = resObj.Res;
                }
            }


            internal string GetPreferredColorizedPdfSourceString()
            {
                // Printer supports both (CMYK and extended CMYK).
                // Extended CMYK could be feed to printer only if white Ink is present,
                // importer has to check for this

                // Extended CMYK is proabably more perfomant process (so use it in preference).
                // However CMYK will be required for two passes.

                return ColorContextTool.CmykPlusNSpaceStr;
            }

            #region Properties

            [QUARORIODisplay("Color Mode", "Printer Settings", "Color mode.", Priority = 5, SourceName = "GetColorModes", ShortDescSource = "GetColorModeShortDesc", ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "ColorMode", DisplayDescriptionSearchValue = "ColorMode_Desc")]
            [QUARORIOEnumGroup("Settings")]
            public RlColorModeEnum ColorModeDisplay
            {
                get
                {
                    // Stored directly in the LEJ hardware settings; there is no separate backing
                    // field.
                    return this.RlLejHwCalisetSettings.ColorMode;
                }
                set
                {
                    this.RlLejHwCalisetSettings.ColorMode = value;

                    // IF user had changed color mode, reset resolution to fallback value
                    // not to store some wrong value, which printer could drop..
                    this.SetResolutionWithFallback(value);
                }
            }

            [QUARORIODisplay("Resolution", "Printer Settings", "Resolution.", Priority = 4, SourceName = "GetResolutions", ShortDescSource = "GetResolutionShortDesc", ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "Resolution", DisplayDescriptionSearchValue = "Resolution_Desc")]
            [QUARORIOEnumGroup("Settings")]
            public long ResolutionId
            {
                get
                {
                    // Zero counts as unset, so reading the property may pick and store a fallback
                    // resolution. It stays zero when there is no paper or the paper offers no
                    // resolutions.
                    if (this.RlHwCalisetSettings.ResolutionId == 0)
                    {
                        this.SetResolutionWithFallback(this.ColorModeDisplay);
                    }

                    return this.RlHwCalisetSettings.ResolutionId;
                }
                set
                {
                    // useDefault is true only for a real change. Reassigning the same ID, as
                    // SetResolutionWithFallback does when the current ID is still valid, selects
                    // the matching print mode again but keeps the existing scan speed, overprint
                    // and bidirectional settings.
                    bool useDefault = this.RlHwCalisetSettings.ResolutionId != value;
                    this.RlHwCalisetSettings.ResolutionId = value;
                    this.SetDefaultValues(this.RlLejHwCalisetSettings.ColorMode, value, useDefault);
                }
            }

            #endregion

            #region ShortDescSource

            /// <summary>
            /// Referenced by name from the ColorModeDisplay display attribute as its value source.
            /// </summary>
            public QUARORIOPropertyItemCollection GetColorModes(object target, PropertyInfo property)
            {
                // Get all supported colormodes from printmodes
                List<RlColorModeEnum> colorModeList = new List<RlColorModeEnum>();

                // Print modes that share a color mode produce a single entry, and the list is
                // sorted by enum value before the items are built.
                Array.ForEach(this.GetPrintmodesWithFallback(), pm =>
                {
                    // Assumes every entry implements IRlBasePrintMode.
                    IRlBasePrintMode printmode = pm as IRlBasePrintMode;

                    if (!colorModeList.Contains(printmode.GetColorMode()))
                    {
                        colorModeList.Add(printmode.GetColorMode());
                    }
                });

                // Sort enum values
                colorModeList.Sort();

                // Add colormodes in sorted order into ReturnValue
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                colorModeList.ForEach(colorMode =>
                {
                    ret.Add(new QUARORIOPropertyItem(QUARORIOLabelAttribute.GetLabelForEnumItem(colorMode), colorMode));
                });

                return ret;
            }

            /// <summary>
            /// Lists the distinct resolution IDs of the print modes whose color mode matches the
            /// current one, in print-mode order.
            /// </summary>
            public QUARORIOPropertyItemCollection GetResolutions(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                Array.ForEach(this.GetPrintmodesWithFallback(), pm =>
                    {
                        IRlBasePrintMode printmode = pm as IRlBasePrintMode;
                        if (printmode.GetColorMode() == this.RlLejHwCalisetSettings.ColorMode)
                        {
                            RlPrintModeBase rlPrintmode = printmode as RlPrintModeBase;
                            if (!this.IsItemOfList(ref ret, rlPrintmode.ResolutionId))
                            {
                                // The display text always uses the two-value format, even when
                                // both axes are equal, unlike GetResolutionShortDesc.
                                ret.Add(new QUARORIOPropertyItem(this.GetResolutionString(rlPrintmode.ResolutionId), rlPrintmode.ResolutionId));
                            }
                        }
                    }
                );

                return ret;
            }

            /// <summary>
            /// Linear search; each item's ItemValue must hold a boxed long, or the cast throws.
            /// </summary>
            private bool IsItemOfList(ref QUARORIOPropertyItemCollection itemList, long resolutionId)
            {
                foreach (object item in itemList)
                {
                    if ((long)((QUARORIOPropertyItem)item).ItemValue == resolutionId)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Reading ResolutionId here can trigger the fallback selection. Equal axes use the
            /// single-value format; otherwise both values are shown.
            /// </summary>
            public string GetResolutionShortDesc()
            {
                long horizontalResolution = this.GetHorizontalResolution(this.ResolutionId);
                long verticalResolution = this.GetVerticalResolution(this.ResolutionId);

                if (horizontalResolution == verticalResolution)
                {
                    return string.Format(Resources.Resolution_Format_VertHorEqual, horizontalResolution);
                }
                else
                {
                    return string.Format(Resources.Resolution_Format_VertHorDifferent, horizontalResolution, verticalResolution);
                }
            }

            #endregion

            /// <summary>
            /// Builds a new domain on every read. The white and gloss groups whose domains come
            /// from Create register the ink in the additional layer too. The groups built with
            /// CreateSimpleColorDomain register it only in the main layer and unmanaged
            /// sub-domains. Any other color mode yields Create(null).
            /// </summary>
            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // Filled only in the two CreateSimpleColorDomain branches.
                    List<string> colorModeCollectionString = new List<string>();
                    if (this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_W
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_W_W
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_W_W
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_W_WW)
                    {
                        IInkColorDomain icdW = InkColorDomainFactory.Create(new[] { WhiteInkConstStr });
                        icdW.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
                        icdW.AdditionalLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
                        icdW.UnmanagedInkColorDomain.Add(WhiteInkConstStr);

                        return icdW;
                    } 
                    else if (this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_WW
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_WW_WW
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_WW_W
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_WW_WW)
                    {
                        colorModeCollectionString.Add(WhiteInkConstStr);
                        IInkColorDomain icdWW = InkColorDomainFactory.CreateSimpleColorDomain(colorModeCollectionString);
                        icdWW.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
                        icdWW.UnmanagedInkColorDomain.Add(WhiteInkConstStr);

                        return icdWW;
                    }
                    else if (this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_GL
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_GL_GL)
                    {
                        IInkColorDomain icdGl = InkColorDomainFactory.Create(new[] { GlossInkConstStr });
                        icdGl.MainLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
                        icdGl.AdditionalLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
                        icdGl.UnmanagedInkColorDomain.Add(GlossInkConstStr);

                        return icdGl;
                    }
                    else if (this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_GL
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Wcmky_GL_WW
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Gloss_Ex
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_GL_GL
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_GL_WW
                        || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_Gl_S)
                    {
                        colorModeCollectionString.Add(GlossInkConstStr);
                        IInkColorDomain icdGl = InkColorDomainFactory.CreateSimpleColorDomain(colorModeCollectionString);
                        icdGl.MainLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
                        icdGl.UnmanagedInkColorDomain.Add(GlossInkConstStr);

                        return icdGl;
                    }

                    return InkColorDomainFactory.Create(null);
                }
            }           

            #region HwSettings

            public RlLejCpPrintJobPageCalisetHwSettings RlLejHwCalisetSettings
            {
                get 
                {
                    // Null when the settings object is not an
                    // RlLejCpPrintJobPageCalisetHwSettings.
                    return this.RlHwCalisetSettings as RlLejCpPrintJobPageCalisetHwSettings;
                }
            }
            #endregion


            public override bool AreChannelsSupported(IEnumerable<Caching.Interfaces.IChannel> channelCollection)
            {
                // Stays true when the settings or the channel collection are null.
                bool retVal = true; 

                if(this.RlHwCalisetSettings != null && channelCollection != null)
                {
                    foreach (Caching.Interfaces.IChannel ch in channelCollection)
                    {
                        // Only plain Cmyk and Cmyk_K3Or4CMYKChar reject white-ink channels. The
                        // first such channel ends the loop with false.
                        if (ColorContextTool.HasWhiteInk(ch.ColorDefinition))
                        {
                            if (this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk
                                || this.RlLejHwCalisetSettings.ColorMode == RlColorModeEnum.Cmyk_K3Or4CMYKChar)
                            {
                                retVal = false;
                                break;
                            }
                        }
                    }
                }

                return retVal;
            }


            /// <summary>
            /// With no paper, or an empty resolution list for the current paper and
            /// ColorModeDisplay, the stored ID is left as it is. A still-valid ID is assigned
            /// again, so the print mode is re-chosen without resetting defaults. Otherwise the
            /// first listed ID is assigned.
            /// </summary>
            private void SetResolutionWithFallback(RlColorModeEnum colorMode)
            {
                // If color mode change, set resolution value to fallback id.
                // Otherwise printer might reject new color mode along with old value...

                if (this.RlHwCalisetSettings.Paper == null)
                {
                    return;
                }

                List<long> resIdCollection = (InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as IRlBasePrinting).GetResolutionList(this.RlHwCalisetSettings.Paper, ColorModeDisplay);

                if (resIdCollection.Count == 0)
                    return;

                if (resIdCollection.Contains(this.RlHwCalisetSettings.ResolutionId))
                {
                    this.ResolutionId = this.RlHwCalisetSettings.ResolutionId;
                }
                else
                {
                    this.ResolutionId = resIdCollection[0];
                }
            }

            private void SetDefaultValues(RlColorModeEnum colorMode, long resId, bool useDefault)
            {
                // Every matching mode assigns Printmode, so when several share the color mode and
                // resolution, the last one in the array wins. With no match, Printmode keeps its
                // previous value.
                Array.ForEach(this.GetPrintmodesWithFallback(), pm =>
                    {
                        IRlBasePrintMode printmode = pm as IRlBasePrintMode;
                        RlPrintModeBase rlPrintmode = pm as RlPrintModeBase;
                        if (printmode.GetColorMode() == colorMode && rlPrintmode.ResolutionId == resId )
                        {
                            this.RlHwCalisetSettings.Printmode = rlPrintmode;
                            if (useDefault)
                            {
                                // Applied only when the resolution really changed, so user
                                // adjustments survive a reassignment of the same ID.
                                this.ScanSpeed = rlPrintmode.ScanSpeed;
                                this.Overprint = rlPrintmode.Overprint;
                                this.BiDirectionActive = ((PrintMode)rlPrintmode).BiDir.ToString();
                            }
                        }
                    }
                );
            }

            private long GetHorizontalResolution(long resolutionId)
            {
                // The horizontal value is the part above bit 31; for (720 << 32) | 1440 it gives
                // 720.
                return resolutionId >> 32;
            }

            private long GetVerticalResolution(long resolutionId)
            {
                // Only the low 16 bits are used, so bits 16 to 31 are ignored; for (720 << 32) |
                // 1440 it gives 1440.
                return resolutionId & 0xFFFF;
            }

            private string GetResolutionString(long resolutionId)
            {
                return string.Format(Resources.Resolution_Format_VertHorDifferent, this.GetHorizontalResolution(resolutionId), this.GetVerticalResolution(resolutionId));
            }

            private void InstanceConfiguration_OptionsChanged(object sender, EventArgs e)
            {
                // force to set fallback print mode
                this.SetPrintmodeWithFallback(Guid.Empty);
            }
        }
    }
}
