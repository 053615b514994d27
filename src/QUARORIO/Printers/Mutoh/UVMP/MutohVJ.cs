namespace QUARORIO.Printers.Mutoh.UVMP
{
    using CPTypes;
    using CPTypes.PaperSettings;
    using CPTypes.Printer;
    using CPTypes.Printer.Cutting;
    using CPTypes.System;
    using QUARORIO.CP.Printer;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.Printers;
    using QUARORIO.Printers.Adapter;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Api.Printer;
    using QUARORIO.PrnShared.Common.CpAction;
    using QUARORIO.PrnShared.Mutoh;
    using QUARORIO.PrnShared.Mutoh.Api;
    using QUARORIO.PrnShared.Mutoh.Capabilities;
    using QUARORIO.PrnShared.Mutoh.CpAction;
    using QUARORIO.PrnShared.Mutoh.VJ;
    using QUARORIO.PrnShared.Printer;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Tools.XML;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Class to handle VJ devices..
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(MutohVJ.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(MutohVJ.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(MutohVJ.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(MutohVJCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(MutohVJAdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(MutohCpAdvancedPaperProperties))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(MutohVJ.JobSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(MutohCpPrintJobPageHwSettingsBase))]
    internal abstract class MutohVJ : AdapterBase
    {
        /// <summary>
        /// White const string
        /// </summary>
        protected const string WhiteInkConstStr = "devu::white";

        /// <summary>
        /// Gloss const string
        /// </summary>
        protected const string GlossInkConstStr = "devu::gloss";

        /// <summary>
        /// Ink domain of CMYKGlW
        /// </summary>
        protected static IInkColorDomain s_inkColorDomainCMYKWGloss;

        /// <summary>
        /// Initializes static members of the <see cref="MutohVJ"/> class.
        /// </summary>
        static MutohVJ()
        {
            // The shared domain is built once, in the static constructor, and every
            // PrinterModelCapabilities.InkColorDomain read returns this same object. Each of the
            // two extra inks is added to the main-layer, additional-layer and unmanaged
            // collections. The per-mode domains in CurrentChoosenInkColorDomain build their own,
            // narrower objects instead of editing this one.
            s_inkColorDomainCMYKWGloss = InkColorDomainFactory.Create(WhiteInkConstStr, GlossInkConstStr);
            s_inkColorDomainCMYKWGloss.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
            s_inkColorDomainCMYKWGloss.AdditionalLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
            s_inkColorDomainCMYKWGloss.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
            s_inkColorDomainCMYKWGloss.MainLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
            s_inkColorDomainCMYKWGloss.AdditionalLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
            s_inkColorDomainCMYKWGloss.UnmanagedInkColorDomain.Add(GlossInkConstStr);
        }

        /// <summary>
        /// locker
        /// </summary>
        protected object _statusLock = new object();

        /// <summary>
        /// printer error
        /// </summary>
        protected PrinterErrorStatus _printerError;

        /// <summary>
        /// printer paper width
        /// </summary>
        protected int _printerPaperWidth;

        /// <summary>
        /// printer paper height
        /// </summary>
        protected int _printerPaperHeight;

        /// <summary>
        /// printer status
        /// </summary>
        protected PrinterStatusEnum _printStatus = PrinterStatusEnum.Idle;

        /// <summary>
        /// List of inks
        /// </summary>
        protected List<InkBiDirItem> _inkInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="MutohVJ" /> class.
        /// </summary>
        public MutohVJ()
            : base()
        {
            Media.PaperSizeChanged += new EventHandler(Media_PaperSizeChanged);
            // InfoRequestList starts empty, and ReConnectPrinter treats Count == 0 as its signal
            // to create the status requests. They are therefore created on the first reconnect
            // that finds an installed printer, and not again afterwards.
            InfoRequestList = new List<StatusRequestBase>();
        }

        /// <summary>
        /// Gets actual print status of printer.
        /// </summary>
        /// <value>The print status.</value>
        public override PrinterStatusEnum PrintStatus
        {
            get
            {
                // The lock makes this read wait while Status_Changed is in the middle of
                // converting a response and writing the status fields.
                lock (_statusLock)
                {
                    return _printStatus;
                }
            }
        }

        /// <summary>
        /// Gets the error of the printer.
        /// </summary>
        /// <value>The error of the printer.</value>
        public override PrinterErrorStatus PrinterError
        {
            get
            {
                // Holds the last error converted from a device status response; until the first
                // printer-status response arrives it holds the enum's default value.
                lock (_statusLock)
                {
                    return _printerError;
                }
            }
        }

        /// <summary>
        /// Gets the name the printer medium.
        /// </summary>
        /// <value>The name of the printer medium.</value>
        public override string PrinterMedium
        {
            get
            {
                lock (_statusLock)
                {
                    // GetStatus is called while _statusLock is held and takes no lock itself. A
                    // spooler connection yields FromCache, so a stored width is hidden whenever
                    // the printer is reached through the spooler.
                    if (GetStatus() == BiDirInfoStatus.FromCache)
                    {
                        return Resources.Output_FastArea_MediaNotAvailable;
                    }

                    // Zero means no paper response has stored a width yet, or the device reported
                    // zero.
                    if (_printerPaperWidth == 0)
                    {
                        return Resources.Output_FastArea_MediaNotAvailable;
                    }

                    // Example: with 1370 stored and a live connection, the MediaWidth resource
                    // text is filled with 1370 and "mm".
                    return string.Format(Resources.Output_FastArea_MediaWidth, _printerPaperWidth, "mm");
                }
            }
        }

        /// <summary>
        /// Gets the measured height of the media.
        /// </summary>
        /// <returns>Measured height of the media.</returns>
        public override string PrinterMediumSize
        {
            get
            {
                lock (_statusLock)
                {
                    // The height check comes before the connection check here, the reverse of
                    // PrinterMedium; either way a zero height or a spooler connection gives an
                    // empty string rather than a not-available label.
                    if (_printerPaperHeight == 0)
                    {
                        return string.Empty;
                    }

                    if (GetStatus() == BiDirInfoStatus.FromCache)
                    {
                        return string.Empty;
                    }

                    // format decimal number
                    if (((decimal)_printerPaperHeight / 1000) < 3.5m)
                    {
                        // The stored height is shown raw with "mm" in this branch and is divided
                        // by 1000 into metres to pick the format. The decimal cast keeps the
                        // comparison exact: 2500 gives "2500" with "mm", 3499 stays in this branch
                        // and 3500 moves to the next.
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:D}", _printerPaperHeight), "mm");
                    }
                    else if (((decimal)_printerPaperHeight / 1000) < 20.0m)
                    {
                        // From 3.5 m up to under 20 m two decimals are shown: 12340 gives "12.34"
                        // with "m".
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:F2}", (decimal)_printerPaperHeight / 1000), "m");
                    }
                    else if (((decimal)_printerPaperHeight / 1000) < 100.0m)
                    {
                        // From 20 m up to under 100 m one decimal is shown: 45600 gives "45.6"
                        // with "m".
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:F1}", (decimal)_printerPaperHeight / 1000), "m");
                    }
                    else
                    {
                        // From 100 m on, integer division drops the fraction instead of rounding:
                        // 150999 / 1000 gives 150, shown as "150" with "m".
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:D}", _printerPaperHeight / 1000), "m");
                    }
                }
            }
        }

        //// Properties

        /// <summary>
        /// Gets or sets the maintenance list.
        /// </summary>
        /// <value>The maintenance list.</value>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // The list is created lazily with a single MutohMaintenance bound to this adapter.
                // Because the setter accepts any value, assigning null makes the next read build
                // the default one-entry list again.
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

        /// <summary>
        /// Creates specified maintenance task.
        /// </summary>
        /// <returns>Maintenance task.</returns>
        protected QUARORIO.Printers.Mutoh.MutohMaintenance CreateMaintenance()
        {
            // A new task is created on each call and receives this adapter, so each task is tied
            // to the instance that created it.
            return new QUARORIO.Printers.Mutoh.MutohMaintenance(this);
        }

        //// Methods

        /// <summary>
        /// Copy data to derived class.
        /// </summary>
        /// <param name="from">The derived class from whicht to copy.</param>
        public override void CopyData(PrinterBase from)
        {
            // The source must be a MutohVJ, otherwise the casts throw InvalidCastException. Width
            // and height are copied before UpdatePaperSize runs, so the margin offset is
            // recomputed from the copied measurements rather than this instance's previous ones.
            base.CopyData(from);
            _printerPaperWidth = ((MutohVJ)from)._printerPaperWidth;
            _printerPaperHeight = ((MutohVJ)from)._printerPaperHeight;
            UpdatePaperSize();
        }

        /// <summary>
        /// Reads the ink settings.
        /// </summary>
        /// <returns>Get list of ink setting files.</returns>
        public override List<InkBiDirItem> GetInks()
        {
            // Returns the list reference that Status_Changed last stored, or null before any ink
            // response has arrived. Status_Changed builds a new list and swaps the reference
            // instead of editing the old one, so a caller that keeps the returned list holds a
            // fixed snapshot.
            lock (_statusLock)
            {   
                return _inkInfo;
            }
        }

        /// <summary>
        /// Reconnects the printer.
        /// </summary>
        protected override void ReConnectPrinter()
        {
            // The base reconnect runs first; the status requests below are built from whatever
            // InstalledPrinter holds after it.
            base.ReConnectPrinter();

            // The Count == 0 guard makes this set-up happen once: after the three requests are
            // added, later reconnects leave them in place. With no installed printer nothing is
            // created, and the next reconnect tries again.
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                ICapStatusRequest statusReqCaps = InstalledPrinter.GetStatusRequestCapabilities();

                StatusRequestBase statusRequest = new StatusRequestBase(
                    this, statusReqCaps.InkStatus, Status_Changed);
                // All three requests report to the same Status_Changed callback, which tells them
                // apart by the runtime type of the response. Each request is started before it is
                // added to the list.
                statusRequest.StartRequest();
                InfoRequestList.Add(statusRequest);

                StatusRequestBase printerStatusRequest = new StatusRequestBase(
                    this, statusReqCaps.PrinterStatus, Status_Changed);
                printerStatusRequest.StartRequest();
                InfoRequestList.Add(printerStatusRequest);

                StatusRequestBase papertypeStatusRequest = new StatusRequestBase(
                    this, statusReqCaps.PaperType, Status_Changed);
                papertypeStatusRequest.StartRequest();
                InfoRequestList.Add(papertypeStatusRequest);
            }
        }

        /// <summary>
        /// Gets the current printmode configuration for caliset.
        /// </summary>
        /// <value>The current printmode configuration for caliset.</value>
        public PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCalisetCasted
        {
            get
            {
                // Null when the current configuration is not this file's nested
                // PrintmodeConfigurationForCaliset type.
                return (CurrentPrintmodeConfigurationForCaliset as PrintmodeConfigurationForCaliset);
            }
        }

        /// <summary>
        /// Reads the current bi directional settings of the printer.
        /// </summary>
        /// <returns>
        /// Returns the information about the bi directional settings of the printer
        /// </returns>
        public override BiDirInfoStatus GetStatus()
        {
            // The result depends only on the runtime type of CurrentConnection: a spooler
            // connection gives FromCache, a TCP/IP connection gives FromPrinter, and any other
            // type, or null, gives NotAvailable. PrinterMedium and PrinterMediumSize use this to
            // hide measurements that are not read live.
            if (CurrentConnection is PrinterSpoolerConnection)
            {
                return BiDirInfoStatus.FromCache;
            }
            else if (CurrentConnection is PrinterTcpipConnection)
            {
                return BiDirInfoStatus.FromPrinter;
            }

            return BiDirInfoStatus.NotAvailable;
        }

        #region callback

        /// <summary>
        /// Method, which get called if the ink and printer status changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        protected void Status_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            // The whole update runs under _statusLock, and UpdatePaperSize locks it again on the
            // same thread; C# monitor locks are re-entrant, so this nesting does not block. The
            // response is tested against the printer-status, ink-set and paper types in that
            // order, and only the first match is handled.
            lock (_statusLock)
            {
                MutohPrinterStatusRequest oPrinterStatus = e.Current as MutohPrinterStatusRequest;
                if (oPrinterStatus != null)
                {
                    int status = oPrinterStatus.Status;

                    PrinterStatusEnum printStatus = default(PrinterStatusEnum);
                    PrinterErrorStatus printError = PrinterErrorStatus.NoError;
                    // The raw integer status is cast to MutohStatusEnum and mapped to a general
                    // status and error; printError is preset to NoError before the call.
                    QUARORIO.PrnShared.Printer.PrinterStatus.ConvertStatus<MutohStatusEnum>((MutohStatusEnum)status, ref printStatus, ref printError);

                    // Errors are reported only on a change. Going from one error to another first
                    // clears the old error's label and then sets the new one; going from an error
                    // to NoError only clears; going from NoError to an error only sets. The same
                    // error repeated in later responses produces no calls.
                    if (_printerError != printError)
                    {
                        string message = string.Empty;

                        if (_printerError != PrinterErrorStatus.NoError)
                        {
                            // The cleared message is the old enum item's label, the same text
                            // SetError received when that error was set, so both calls must keep
                            // using GetLabelForEnumItem.
                            message = _printerError.GetLabelForEnumItem();
                            ClearError(ErrorType.PrinterState, message);
                        }

                        if (printError != PrinterErrorStatus.NoError)
                        {
                            message = printError.GetLabelForEnumItem();
                            SetError(ErrorType.PrinterState, message);
                        }
                    }

                    // The fields are written after the error bookkeeping so the comparison above
                    // runs against the previous error.
                    _printStatus = printStatus;
                    _printerError = printError;
                }
                else
                {
                    PrinterStatusInkSet oInkStatus = e.Current as PrinterStatusInkSet;
                    if (oInkStatus != null && oInkStatus.InkSetStatus != null)
                    {
                        // A fresh list is built for each ink response and replaces _inkInfo as a
                        // whole. An ink response whose InkSetStatus is null leaves the previous
                        // list in place and falls through to the paper check.
                        List<InkBiDirItem> inkInfo = new List<InkBiDirItem>();
                        foreach (IInkStatus inkStatus in oInkStatus.InkSetStatus)
                        {
                            InkBiDirItem state = new InkBiDirItem();
                            state.Level = inkStatus.Level;
                            state.Color = inkStatus.Color;

                            // Each reported ink color maps to a display color and a localized
                            // name. Most map to the matching System.Drawing color; light magenta
                            // and metallic silver use explicit ARGB values, and light black is
                            // drawn as Gray.
                            switch (state.Color)
                            {
                                case InkColorEnum.LightCyan:
                                    state.InkColor = Color.LightCyan;
                                    state.DisplayName = Resources.InkCol_LightCyan;
                                    break;
                                case InkColorEnum.Cyan:
                                    state.InkColor = Color.Cyan;
                                    state.DisplayName = Resources.InkCol_Cyan;
                                    break;
                                case InkColorEnum.Orange:
                                    state.InkColor = Color.Orange;
                                    state.DisplayName = Resources.InkCol_Orange;
                                    break;
                                case InkColorEnum.Red:
                                    state.InkColor = Color.Red;
                                    state.DisplayName = Resources.InkCol_Red;
                                    break;
                                case InkColorEnum.LightMagenta:
                                    state.InkColor = Color.FromArgb(255, 255, 224, 255);
                                    state.DisplayName = Resources.InkCol_LightMagenta;
                                    break;
                                case InkColorEnum.Magenta:
                                    state.InkColor = Color.Magenta;
                                    state.DisplayName = Resources.InkCol_Magenta;
                                    break;
                                case InkColorEnum.Yellow:
                                    state.InkColor = Color.Yellow;
                                    state.DisplayName = Resources.InkCol_Yellow;
                                    break;
                                case InkColorEnum.LightBlack:
                                    state.InkColor = Color.Gray;
                                    state.DisplayName = Resources.InkCol_LightBlack;
                                    break;
                                case InkColorEnum.Black:
                                    state.InkColor = Color.Black;
                                    state.DisplayName = Resources.InkCol_Black;
                                    break;
                                case InkColorEnum.White:
                                    state.InkColor = Color.White;
                                    state.DisplayName = Resources.InkCol_White;
                                    break;
                                case InkColorEnum.Gloss:
                                    state.InkColor = Color.Transparent;
                                    state.DisplayName = Resources.InkCol_Gloss;
                                    break;
                                case InkColorEnum.MetallicSilver:
                                    state.InkColor = Color.FromArgb(255, 51, 51, 51);
                                    state.DisplayName = Resources.InkCol_MetallicSilver;
                                    break;
                                // Any color not listed above falls back to the gloss appearance:
                                // transparent with the gloss label.
                                default:
                                    state.InkColor = Color.Transparent;
                                    state.DisplayName = Resources.InkCol_Gloss;
                                    break;
                            }

                            inkInfo.Add(state);
                        }

                        _inkInfo = inkInfo;
                    }
                    else
                    {
                        PrinterStatusPaper oMedium = e.Current as PrinterStatusPaper;
                        if (oMedium != null)
                        {
                            // The size-change event is raised only when the width differs from the
                            // stored one, and at the moment it is raised the field still holds the
                            // old width and _statusLock is held. Example: stored 0, response 1370
                            // raises the event with 1370; a second response with 1370 raises
                            // nothing.
                            if (_printerPaperWidth != oMedium.PaperSizeWidth)
                            {
                                double newWidth = oMedium.PaperSizeWidth;

                                OnPrinterPaperSizeChanged(new PritnerPaperSizeEventArgs(PrinterID, newWidth));
                            }

                            // Height is stored on every paper response even when the width is
                            // unchanged, and the margin offset is recomputed each time.
                            _printerPaperWidth = oMedium.PaperSizeWidth;
                            _printerPaperHeight = oMedium.PaperSizeHeight;
                            UpdatePaperSize();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the size of the paper.
        /// </summary>
        protected override void UpdatePaperSize()
        {
            // Reset runs before any new value is computed, so when the measured width is zero or
            // negative the offset stays as Reset leaves it instead of keeping an earlier result.
            lock (_statusLock)
            {
                // With no paper pool or no selected paper size there is nothing to compare
                // against, and the offset is not touched at all, not even reset.
                if (PaperPool == null || Media.PaperSize == Guid.Empty)
                {
                    return;
                }

                PrinterJobSettings printerJobSettings = PrinterTypePool.CreatePrinterJobSettingsFromType(PrinterTypeID);
                PaperSizeSettings paperSettings = PaperPool.GetPaperSizeSettings(Media.PaperSize);
                PrinterDynamicalMarginOffset dynamicalMarginOffset = Media.DynamicalMarginOffset;

                dynamicalMarginOffset.Reset();

                if (_printerPaperWidth > 0)
                {
                    // The right margin comes from the printer type's job settings, not from the
                    // media; roll margins are used when the selected paper size is a roll, sheet
                    // margins otherwise.
                    double rightMargin = Media.IsPaperSizeRoll() ?
                        printerJobSettings.Media.PrinterTypeSettings.RollMargins.RollMarginRight :
                        printerJobSettings.Media.PrinterTypeSettings.SheetMargins.SheetMarginRight;

                    // The offset is the selected paper width minus the measured width, used only
                    // when the measured width exceeds the right margin. Example: selected 1600,
                    // measured 1300, margin 5 gives 300; measured 1700 gives -100, clamped to 0
                    // below; measured 4 with margin 5 gives 0 directly.
                    if (_printerPaperWidth - rightMargin > 0)
                    {
                        dynamicalMarginOffset.OffsetRight = paperSettings.Width - _printerPaperWidth;
                    }
                    else
                    {
                        dynamicalMarginOffset.OffsetRight = 0;
                    }

                    if (dynamicalMarginOffset.OffsetRight < 0)
                    {
                        dynamicalMarginOffset.OffsetRight = 0;
                    }
                }
            }
        }
        #endregion // callback

        //// Inner classes

        /// <summary>
        /// Capability object
        /// </summary>
        public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities, ICompatiblePrinterCalisetBindingProvider
        {
            /// <summary>
            /// string constant for the relative printer caliset directory
            /// </summary>
            private const string RELATIVE_PRINTER_CALISET_DIR = @"Calibrations\Mutoh\VJ";
            
            /// <summary>
            /// Gets the relative printer caliset directory.
            /// </summary>
            /// <returns>RelativePrinterCalisetDirectory string.</returns>

            public override string GetRelativePrinterCalisetDirectory()
            {
                // The constant does not depend on the instance, so every VJ capabilities object
                // points to the same calibration subdirectory.
                return RELATIVE_PRINTER_CALISET_DIR;
            }

            /// <summary>
            /// Gets the offered blade collection.
            /// </summary>
            /// <value>The offered blade collection.</value>
            public IList<Blades.BladeType> OfferedBladeCollection
            {
                get { return Blades.GetDefaultList(); }
            }

            /// <summary>
            /// Gets the ink color domain.
            /// </summary>
            /// <value>The ink color domain.</value>
            public override IInkColorDomain InkColorDomain
            {
                get
                {
                    // Every instance returns the same static domain built in the static
                    // constructor, so a change made to it through one capabilities object is seen
                    // through all of them.
                    return s_inkColorDomainCMYKWGloss;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance has cali creation wizard.
            /// </summary>
            /// <value>
            /// 	<c>true</c> if this instance has cali creation wizard; otherwise, <c>false</c>.
            /// </value>
            public override bool HaveCaliCreationWizard
            {
                get
                {
                    // Both this flag and IsAdvancedPaperSupported are fixed to true for every VJ
                    // model.
                    return true;
                }
            }

            /// <summary>
            /// Determines whether Advanced paper is supported or not
            /// </summary>
            /// <returns>
            /// 	<c>true</c> if this instance has advanced paper support; otherwise, <c>false</c>.
            /// </returns>
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }

            /// <summary>
            /// Creates the compatible bindings.
            /// </summary>
            /// <param name="masterBinding">The master binding.</param>
            /// <param name="system">The system.</param>
            /// <returns>List of compatible PrinterCalisetBindings.</returns>
            public List<PrinterCalisetBinding> CreateCompatibleBindings(PrinterCalisetBinding masterBinding, ICPSystem system)
            {
                // The result grows from the master binding with clones of it, each differing from
                // the master in one setting: either the ink set or the print-mode GUID.
                List<PrinterCalisetBinding> printerCalisetBindingList = new List<PrinterCalisetBinding>();

                // add master PrinterCalisetBinding
                printerCalisetBindingList.Add(masterBinding);

                // The master binding always comes first in the result. Extra bindings are added
                // only for calibratable, non-Quarorio print modes.
                Guid selectedPmId = masterBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid;

                // The print-mode lookup uses First, so a master whose print mode GUID is not among
                // the model's modes throws InvalidOperationException. The code relies on the
                // capabilities being a MutohPrinting and the found mode a MutohPrintMode.
                MutohPrinting compatPrinterModelCapabilities = PrinterModel.GetPrintingCapabilities(null, null) as MutohPrinting;
                MutohPrintMode selectedPm = compatPrinterModelCapabilities.PrintModes.First(pm => pm.Id.Equals(selectedPmId)) as MutohPrintMode;

                // The parent paper is read by reflection: the first PrinterTypePaper instance of
                // the master's paper type is asked for its ParentPaper property, whose value must
                // be a Guid. That GUID selects the model paper whose print modes are iterated
                // below.
                List<object> children = system.SystemPools.PrinterPaperPool.GetPrinterInstancePaper(masterBinding.Media.PaperType, PrinterTypeID, Guid.Empty).GetPropertyInstances("PrinterTypePaper");
                PropertyInfo propInf = children[0].GetType().GetProperty("ParentPaper");
                Guid parentPaperId = (Guid)propInf.GetValue(children[0], null);

                // find paper which is added for this workflow and printer
                ICapPaper parentPaperInfo = compatPrinterModelCapabilities.Papers.First(p => p.Id == parentPaperId);

                // Quarorio print modes and color modes that IsAble2Calibrate rejects get no extra
                // bindings; the caller receives just the master.
                if (selectedPm.QuarorioPrintMode || (!IsAble2Calibrate(selectedPm.ColorMode)))
                {
                    return printerCalisetBindingList;
                }

                // cycle through list of print modes of compatible printer model
                foreach (PrintMode pmComp in compatPrinterModelCapabilities.GetPrintmodes(parentPaperInfo))
                {
                    // found print mode in miraded list
                    if (pmComp.Id.Equals(selectedPmId))
                    {
                        // For the master's own mode, one clone is made per EpScsInk value that
                        // differs from the master's ink set. Example: with a master on CMYK_GlW, a
                        // clone on CMYK_OReGlW is added, and each further enum value would add one
                        // more.
                        foreach (EpScsInk item in Enum.GetValues(typeof(EpScsInk)))
                        {
                            if (masterBinding.CurrentInstanceConfigurationForCaliset.InkSet != (int)item)
                            {
                                PrinterCalisetBinding compPrinterCalisetBinding = system.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(PrinterTypeID);
                                // The clone takes the master's paper type plus its hardware and
                                // settings XML, so it starts as a copy of the master before its
                                // single field is overridden.
                                compPrinterCalisetBinding.SetXml(
                                    masterBinding.Media.PaperType,
                                    masterBinding.GetHardwareXml(),
                                    masterBinding.GetSettingsXml());

                                // override some settings
                                compPrinterCalisetBinding.CurrentInstanceConfigurationForCaliset.InkSet = (int)item;

                                // insert new binding to cali list
                                printerCalisetBindingList.Add(compPrinterCalisetBinding);
                            }
                        }
                    }
                    else
                    {
                        // The first half of this check always holds, because the method already
                        // returned earlier when the mode could not be calibrated; the result
                        // hinges only on the Quarorio flags.
                        if (IsAble2Calibrate(selectedPm.ColorMode) && (!(((PrintMode)selectedPm).QuarorioPrintMode || pmComp.QuarorioPrintMode)))
                        {
                            // create new PrinterCalisetBinding
                            PrinterCalisetBinding compPrinterCalisetBinding = system.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(PrinterTypeID);
                            compPrinterCalisetBinding.SetXml(
                                masterBinding.Media.PaperType,
                                masterBinding.GetHardwareXml(),
                                masterBinding.GetSettingsXml());

                            // override some settings
                            compPrinterCalisetBinding.CurrentInstanceConfigurationForCaliset.InkSet = (int)masterBinding.CurrentInstanceConfigurationForCaliset.InkSet;
                            // Here the ink set stays the master's and only the print-mode GUID
                            // changes; if the clone's configuration is this file's
                            // PrintmodeConfigurationForCaliset, its setter falls back to the first
                            // available mode for an unknown GUID.
                            compPrinterCalisetBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid = pmComp.Id;

                            // insert new binding to cali list
                            printerCalisetBindingList.Add(compPrinterCalisetBinding);
                        }
                    }
                }

                // Order of the result: master first, then clones in the order GetPrintmodes
                // returns the modes, with the ink-set clones at the position of the master's own
                // mode.
                return printerCalisetBindingList;
            }

            /// <summary>
            /// Only the eight listed color modes count as calibratable; every other
            /// MutohColorModeEnum value, for example CMYKReW or CMYKW7Color, returns false. Used by
            /// CreateCompatibleBindings and IsValidPrintMode4CCW.
            /// </summary>
            private bool IsAble2Calibrate(MutohColorModeEnum colorMode)
            {
                switch (colorMode)
                {
                    case MutohColorModeEnum.CMYK:
                    case MutohColorModeEnum.CMYKGlW:
                    case MutohColorModeEnum.CMYKOrReGlW:
                    case MutohColorModeEnum.CMYKOrRe:
                    case MutohColorModeEnum.CMYKW:
                    case MutohColorModeEnum.CMYKW4Color:
                    case MutohColorModeEnum.CMYKWW:
                    case MutohColorModeEnum.CMYKRe:

                        return true;
                }
                return false;
            }
            /// <summary>
            /// A GUID that matches no print mode makes First throw InvalidOperationException, which
            /// is caught and turned into false; a match is accepted only when IsAble2Calibrate
            /// approves its color mode.
            /// </summary>
            public bool IsValidPrintMode4CCW(Guid pmId)
            {
                MutohPrinting compatPrinterModelCapabilities = PrinterModel.GetPrintingCapabilities(null, null) as MutohPrinting;
                ICapPrintmode fpm = null;
                try
                {
                    fpm = compatPrinterModelCapabilities.PrintModes.First(pm => pm.Id.Equals(pmId));
                }
                catch (InvalidOperationException) { }

                if (fpm == null)
                    return false;
                MutohPrintMode selectedPm = fpm as MutohPrintMode;
                return IsAble2Calibrate(selectedPm.ColorMode);
            }
        }

        /// <summary>
        /// Inkconfiguration object.
        /// </summary>
        public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Gets the ink setting.
            /// </summary>
            /// <param name="target">The target.</param>
            /// <param name="property">The property.</param>
            /// <returns>
            /// Setting reference number, for example 4Color
            /// </returns>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                // The item values are the EpScsInk integers that InkSet stores; the labels come
                // from the resources.
                return new QUARORIOPropertyItemCollection
                {
                    new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKGlW, (int)EpScsInk.CMYK_GlW ),
                    new QUARORIOPropertyItem(Resources.InkType_Roland_CMYKOrReGlW, (int)EpScsInk.CMYK_OReGlW )
                };
            }

            /// <summary>
            /// Gets the options.
            /// </summary>
            protected override IEnumerable<ICapOption> Options
            {
                get
                {
                    // With this class's InkSet getter, a negative backing value is already
                    // replaced by the CMYK_GlW default before this check.
                    if (InkSet < 0)
                    {
                        return null;
                    }

                    // InkSet is used as a position in the collection from GetInks, so the chosen
                    // integer selects the entry at that index, and its display name becomes the
                    // MutohInkSet option. GetInks is called with null arguments, which it does not
                    // use.
                    MutohInkSet inkSetCap = new MutohInkSet(GetInks(null, null)[InkSet].DisplayName);

                    ICapOption[] options =
                    {
                        inkSetCap
                    };

                    return options;
                }
            }

            /// <summary>
            /// Gets or sets the type of the ink.
            /// </summary>
            /// <value>The type of the ink.</value>
            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName = "GetInks",
                Priority = 4,
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "InkSet", 
                DisplayDescriptionSearchValue = "TypeOfInk")]
            [QUARORIOEnumGroup(new string[] { "HardwareEx" })]
            [QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            public override int InkSet
            {
                get
                {
                    // A negative backing value means no ink set was chosen and reads as CMYK_GlW;
                    // any non-negative value is returned as stored, whether or not GetInks offers
                    // it.
                    if (_ink < 0)
                    {
                        return (int)EpScsInk.CMYK_GlW;// Default ink set is CMYK+Gl+W
                    }

                    return _ink;
                }

                set
                {
                    // The change notice follows the store, so listeners read the new ink set.
                    // PrintmodeConfigurationForCaliset handles OptionsChanged by resetting to the
                    // first available print mode, so changing the ink set discards the current
                    // print-mode choice.
                    _ink = value;
                    OnOptionsChanged();
                }
            }
        }

        /// <summary>
        /// PrintModeConfiguration for caliset object
        /// </summary>
        public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// Sets the printmode with fallback.
            /// </summary>
            /// <param name="printmodeId">The printmode id.</param>
            public override void SetPrintmodeWithFallback(Guid printmodeId)
            {
                // The available modes come from GetPrintmodesWithFallback; with none, the call
                // does nothing and the current settings stay.
                ICapPrintmode[] pms = GetPrintmodesWithFallback();

                if (pms.Length == 0)
                {
                    return;
                }

                ICapPrintmode oPrintmode = Array.Find(pms, pm => { return pm.Id == printmodeId; });

                // An empty GUID or one not in the list selects the first mode. Example:
                // InstanceConfiguration_OptionsChanged passes Guid.Empty and so lands on pms[0].
                if (printmodeId == Guid.Empty || oPrintmode == null)
                {
                    oPrintmode = pms[0];
                }

                MutohPrintMode currentPrintMode = oPrintmode as MutohPrintMode;

                // Order matters: the color mode is set first so that SetDefaultValues, called by
                // the ResolutionId setter, searches modes of this color. That setter may assign
                // another mode with the same color and resolution and reloads speed, overprint and
                // direction only if the resolution changed; the Printmode assignments below then
                // force the chosen mode.
                MutohHwCalisetSettings.ColorMode = currentPrintMode.ColorMode;
                ResolutionId = currentPrintMode.ResolutionId;
                // MutohHwCalisetSettings returns HwCalisetSettings cast to the VJ type, so when
                // the cast succeeds both lines write the same object.
                HwCalisetSettings.Printmode = oPrintmode;

                MutohHwCalisetSettings.Printmode = oPrintmode;
            }

            /// <summary>
            /// Sets and gets bi directional type of printmode.
            /// </summary>
            [QUARORIODisplay("Printing", "Printer Settings", "Printing direction.",
                Priority = 2,
                SourceName = "GetPrintingDirections",
                ShortDescSource = "GetPrintingDirectionShortDesc",
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "PrintingDirection", 
                DisplayDescriptionSearchValue = "UniOrBiDirPrinting")]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            public string BiDirectionActive
            {
                get
                {
                    // The enum's name is exposed as a string so it matches the "OFF" and "ON"
                    // values that GetPrintingDirections offers.
                    return MutohHwCalisetSettings.BiDirection.ToString();
                }

                set
                {
                    // Parsing ignores case, so "on" and "ON" both work; a string that names no
                    // BiDirection member makes Enum.Parse throw ArgumentException.
                    MutohHwCalisetSettings.BiDirection = (BiDirection)Enum.Parse(typeof(BiDirection), value, true);
                }
            }

            /// <summary>
            /// Gets or sets the speed.
            /// </summary>
            /// <value>The speed.</value>
            [QUARORIODisplay("Scan Speed", "Printer Settings", "Scan speed.",
                Priority = 1,
                ShortDescSource = "GetScanSpeedShortDesc",
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "ScanSpeed",
                DisplayDescriptionSearchValue = "SpeedInScanDirection")]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            public int ScanSpeed
            {
                get
                {
                    // Every read validates against the current print mode and may rewrite the
                    // stored speed, so a value that was valid for an earlier mode is corrected on
                    // the next read.
                    ValidateScanSpeedValue();
                    return MutohHwCalisetSettings.ScanSpeed;
                }

                set
                {
                    // The change of this setting results in the change of the overprint
                    if (MutohHwCalisetSettings.ScanSpeed != value)
                    {
                        // Validation runs only when the value actually changes; writing the same
                        // value again skips both the store and the check.
                        MutohHwCalisetSettings.ScanSpeed = value;
                        ValidateScanSpeedValue();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the overprint.
            /// </summary>
            /// <value>The overprint.</value>
            [QUARORIODisplay("Overprint", "Printer Settings", "Overprint.",
                Priority = 3,
                MinimumValueMethod = "OverprintMin",
                MaximumValueMethod = "OverprintMax",
                IncrementValueMethod = "OverprintStep",
                ShortDescSource = "GetOverPrintShortDesc",
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "Overprint", 
                DisplayDescriptionSearchValue = "Overprint_Desc")]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            public int Overprint
            {
                get
                {
                    // No range check happens here; the 1 to 3 range with step 1 is only offered
                    // through OverprintMin, OverprintMax and OverprintStep, which the display
                    // attribute names.
                    return MutohHwCalisetSettings.Overprint;
                }

                set
                {
                    MutohHwCalisetSettings.Overprint = value;
                }
            }

            /// <summary>
            /// Overprints the min.
            /// </summary>
            /// <returns>Minimum value.</returns>
            public string OverprintMin()
            {
                return "1";
            }

            /// <summary>
            /// Overprints the max.
            /// </summary>
            /// <returns>Maximum value.</returns>
            public string OverprintMax()
            {
                return "3";
            }

            /// <summary>
            /// Overprints the step.
            /// </summary>
            /// <returns>Iteration value.</returns>
            public string OverprintStep()
            {
                return "1";
            }

            /// <summary>
            /// Gets the scan speed short desc.
            /// </summary>
            /// <returns>Scan speed in string format.</returns>
            public string GetScanSpeedShortDesc()
            {
                // Reading ScanSpeed runs validation, so producing the short description can
                // correct the stored speed.
                return ScanSpeed.ToString();
            }

            /// <summary>
            /// Gets the bi dir short desc.
            /// </summary>
            /// <returns>String that for print with a specific printmode.</returns>
            public string GetOverPrintShortDesc()
            {
                // Example: an overprint of 2 is inserted into the Parameter_Ntimes_Format resource
                // text.
                return string.Format(Resources.Parameter_Ntimes_Format, Overprint);
            }

            /// <summary>
            /// Gets the printing direction short desc.
            /// </summary>
            /// <returns>Printing direction in string.</returns>
            public string GetPrintingDirectionShortDesc()
            {
                // Any direction other than OFF, compared without case, is reported as
                // bidirectional.
                if (!BiDirectionActive.Equals(BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return Resources.Bidir;
                }

                return Resources.Unidir;
            }

            /// <summary>
            /// Gets printing direction.
            /// </summary>
            /// <returns>Printing directions</returns>
            public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection
                {
                     new QUARORIOPropertyItem(Resources.Unidirectional, "OFF"),
                     new QUARORIOPropertyItem(Resources.Bidirectional, "ON")
                };
            }

            /// <summary>
            /// Validates the scan speed value.
            /// </summary>
            protected void ValidateScanSpeedValue()
            {
                if (HwCalisetSettings.Printmode is MutohPrintMode)
                {
                    // Speed validation needs a MutohPrintMode; with no print mode or another type
                    // the stored speed is left unchanged. ValidateScanSped takes the speed by
                    // reference, and the possibly adjusted value is written back.
                    MutohPrintMode currentMutohPrintMode = HwCalisetSettings.Printmode as MutohPrintMode;
                    int scanSpeed = MutohHwCalisetSettings.ScanSpeed;

                    currentMutohPrintMode.ValidateScanSped(ref scanSpeed);
                    MutohHwCalisetSettings.ScanSpeed = scanSpeed;
                }
            }

            /// <summary>
            /// Gets the mutoh hw caliset settings.
            /// </summary>
            /// <value>The mutoh hw caliset settings.</value>
            public MutohVJCpPrintJobPageCalisetHwSettings MutohHwCalisetSettings
            {
                get
                {
                    // Returns null when the settings object is not the VJ type; SetResolution and
                    // AreChannelsSupported test for that.
                    return HwCalisetSettings as MutohVJCpPrintJobPageCalisetHwSettings;
                }
            }

            /// <summary>
            /// Gets the instance configuration.
            /// </summary>
            /// <value>The instance configuration.</value>
            protected MutohVJ.InstanceConfigurationForCaliset InstanceConfiguration
            {
                get
                {
                    // Null when the environment's instance configuration is not this file's
                    // InstanceConfigurationForCaliset.
                    return Environment.InstanceConfiguration as MutohVJ.InstanceConfigurationForCaliset;
                }
            }

            /// <summary>
            /// Sets the environment.
            /// </summary>
            /// <param name="environment">The environment.</param>
            public override void SetEnvironment(PrinterFactoryUtil.IPrintmodeConfigurationEnvironment environment)
            {
                // The handler is removed from the old instance configuration before the base
                // replaces the environment and added to the new one afterwards, so only the
                // current configuration's OptionsChanged resets the print mode, and repeated calls
                // do not attach it twice.
                if (Environment != null && InstanceConfiguration != null)
                {
                    InstanceConfiguration.OptionsChanged -= new EventHandler(InstanceConfiguration_OptionsChanged);
                }

                base.SetEnvironment(environment);

                if (Environment != null && InstanceConfiguration != null)
                {
                    InstanceConfiguration.OptionsChanged += new EventHandler(InstanceConfiguration_OptionsChanged);
                }
            }

            /// <summary>
            /// Gets or sets the type of the printmode.
            /// </summary>
            /// <value>The type of the printmode.</value>
            [QUARORIODisplay("Print Mode", "Printer Settings", "The print mode of the printer.",
                SourceName = "GetModes",
                Priority = 8,
                ShortDescSource = "GetPrintModeDescription",
                ResourceType = typeof(Resources),
                DisplayNameSearchValue = "PrintMode",
                CategoryNameSearchValue = "PrinterSettings",
                DisplayDescriptionSearchValue = "PrintModeOfPrinter",
                ReadOnly = false,
                IgnoreShortDesc = true)]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintMode")]
            public override Guid PrintModeGuid
            {
                get
                {
                    // Empty while no print mode is stored; the value mirrors the mode held in the
                    // hardware settings.
                    Guid ret = Guid.Empty;
                    if (HwCalisetSettings.Printmode != null)
                    {
                        ret = HwCalisetSettings.Printmode.Id;
                    }

                    return ret;
                }

                set
                {
                    // The base setter runs first and then the fallback selection, so an unknown
                    // GUID ends up as the first available mode and the getter then reports that
                    // mode's id, not the value that was assigned.
                    base.PrintModeGuid = value;
                    SetPrintmodeWithFallback(value);
                }
            }

            /// <summary>
            /// Sets the resolution.
            /// </summary>
            /// <param name="resObj">The resolution object.</param>
            public override void SetResolution(ref QUARORIO.CP.Printer.Resolution resObj)
            {
                if (resObj != null && MutohHwCalisetSettings != null)
                {
                    // The processing resolution is the smaller of the two axes. Example: a
                    // ResolutionId with horizontal 720 and vertical 1440 gives 720 dpi, and both
                    // ProcessResolution axes are set to 720.
                    resObj.Unit = ResUnit.dpi;
                    resObj.Res = Math.Min(this.GetHorizontalResolution(ResolutionId), this.GetVerticalResolution(ResolutionId));

                    // A new ProcessResolution object replaces the previous one on each call.
                    MutohHwCalisetSettings.ProcessResolution = new QUARORIO.PrnShared.Api.CpAction.Resolution();
                    MutohHwCalisetSettings.ProcessResolution.unit = QUARORIO.PrnShared.Api.CpAction.Resolution.Units.dpi;
                    MutohHwCalisetSettings.ProcessResolution.Horizontal = MutohHwCalisetSettings.ProcessResolution.Vertical = resObj.Res;
                }
            }

            /// <summary>
            /// Gets or sets the color mode.
            /// </summary>
            /// <value>The color mode.</value>
            [QUARORIODisplay("Color Mode", "Printer Settings", "Color mode.",
                Priority = 5,
                SourceName = "GetColorModes",
                ShortDescSource = "GetColorModeShortDesc",
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "ColorMode", 
                DisplayDescriptionSearchValue = "ColorMode_Desc")]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            public MutohColorModeEnum ColorModeDisplay
            {
                get
                {
                    return MutohHwCalisetSettings.ColorMode;
                }

                set
                {
                    // After the color mode changes, the resolution is kept when the paper still
                    // offers it for the new color mode, otherwise the first offered one is taken;
                    // that assignment also reselects the print mode.
                    MutohHwCalisetSettings.ColorMode = value;
                    SetResolutionWithFallback(value);
                }
            }

            /// <summary>
            /// Resolutions from the actual printmode
            /// </summary>
            [QUARORIODisplay("Resolution", "Printer Settings", "Resolution.",
                Priority = 4,
                SourceName = "GetResolutions",
                ShortDescSource = "GetResolutionShortDesc",
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "Resolution",
                DisplayDescriptionSearchValue = "Resolution_Desc")]
            [QUARORIOEnumGroup(new string[] { "Settings" })]
            public long ResolutionId
            {
                get
                {
                    // Zero means no resolution is chosen; the read then runs the fallback, which
                    // may assign one from the paper's list. With no paper or an empty list, zero
                    // is returned.
                    if (MutohHwCalisetSettings.ResolutionId == 0)
                    {
                        SetResolutionWithFallback(this.ColorModeDisplay);
                    }

                    return MutohHwCalisetSettings.ResolutionId;
                }

                set
                {
                    // default values (OperatingMode and ResolutionID) would be set if reselected ResolutionId
                    // otherwise they could be reset to Horizontal = 0 in edit mode
                    bool useDefault = MutohHwCalisetSettings.ResolutionId != value;
                    // useDefault is computed before the store, so reselecting the current id
                    // reselects the print mode without overwriting speed, overprint and direction.
                    MutohHwCalisetSettings.ResolutionId = value;
                    SetDefaultValues(MutohHwCalisetSettings.ColorMode, value, useDefault);
                }
            }

            /// <summary>
            /// Gets the color modes.
            /// </summary>
            /// <returns>list of color modes. </returns>
            public QUARORIOPropertyItemCollection GetColorModes(object target, PropertyInfo property)
            {
                List<MutohColorModeEnum> colorModeList = new List<MutohColorModeEnum>();

                // Color modes are collected from all available print modes without duplicates and
                // sorted by enum value, so the list order does not depend on print-mode order.
                // Each mode must implement IMutohBasePrintMode for the cast to work.
                Array.ForEach(GetPrintmodesWithFallback(), pm =>
                {
                    IMutohBasePrintMode _printMode = pm as IMutohBasePrintMode;
                    if (!colorModeList.Contains(_printMode.GetColorMode()))
                    {
                        colorModeList.Add(_printMode.GetColorMode());
                    }
                });

                colorModeList.Sort();

                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                colorModeList.ForEach(colorMode =>
                {
                    ret.Add(new QUARORIOPropertyItem(colorMode.GetLabelForEnumItem(), colorMode));
                });

                return ret;
            }

            /// <summary>
            /// Gets the sets of resultion for actual color mode.
            /// </summary>
            public QUARORIOPropertyItemCollection GetResolutions(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

                // Only modes with the current color mode contribute, and each resolution appears
                // once, in the order the modes are listed; unlike GetColorModes, this list is not
                // sorted.
                Array.ForEach(GetPrintmodesWithFallback(), pm =>
                {
                    IMutohBasePrintMode _printMode = pm as IMutohBasePrintMode;
                    // The comparison uses the color mode stored in the settings, so the offered
                    // resolutions follow whatever ColorModeDisplay last set.
                    if (_printMode.GetColorMode() == MutohHwCalisetSettings.ColorMode)
                    {
                        MutohPrintMode mutohPrintMode = _printMode as MutohPrintMode;

                        if (!this.IsItemOfList(ref ret, mutohPrintMode.ResolutionId))
                        {
                            // The label uses the two-value format even when both axes are equal,
                            // unlike GetResolutionShortDesc.
                            ret.Add(new QUARORIOPropertyItem(GetResolutionString(mutohPrintMode.ResolutionId), mutohPrintMode.ResolutionId));
                        }
                    }
                });

                return ret;
            }

            /// <summary>
            /// A linear scan that unboxes each item's value as a long; it relies on each item
            /// having been added with a long ResolutionId, as GetResolutions does.
            /// </summary>
            private bool IsItemOfList(ref QUARORIOPropertyItemCollection itemList, long resolutionId)
            {
                foreach (var item in itemList)
                {
                    if ((long)(item as QUARORIOPropertyItem).ItemValue == resolutionId)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Dummy method, which is called by a framwork functionality to display current selected value.
            /// </summary>
            /// <returns>the match string of the current resolution ID</returns>
            public string GetResolutionShortDesc()
            {
                long horizontalRes = GetHorizontalResolution(ResolutionId);
                long verticalRes = GetVerticalResolution(ResolutionId);

                // Example: 720 by 720 uses the single-value format; 720 by 1440 uses the two-value
                // format with horizontal first.
                if (horizontalRes == verticalRes)
                {
                    return string.Format(Resources.Resolution_Format_VertHorEqual, horizontalRes);
                }

                return string.Format(Resources.Resolution_Format_VertHorDifferent, horizontalRes, verticalRes);
            }

            /// <summary>
            /// Gets the current ink color domain.
            /// </summary>
            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // A new domain is built on every read, chosen by the current color mode in
                    // four groups: two groups get white ink and two get gloss ink, each either as
                    // a full domain or as a simple one.
                    List<string> lst = new List<string>();
                    if ((MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKW)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKW4Color)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKOrRe)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKWW))
                    {

                        // The full white domain lists white in the main-layer, additional-layer
                        // and unmanaged collections, like the static domain does for both inks.
                        IInkColorDomain wd = InkColorDomainFactory.Create(WhiteInkConstStr);

                        wd.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
                        wd.AdditionalLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
                        wd.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
                        return wd;
                    }

                    else if ((MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKRe4Color)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKRe7Color)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKW7Color)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKReW7Color))
                    {
                        lst.Add(WhiteInkConstStr);
                        // Simple domains built from the list get the extra ink only in the
                        // main-layer and unmanaged collections, not in the additional-layer
                        // collection that the full domains fill.
                        IInkColorDomain wd = InkColorDomainFactory.CreateSimpleColorDomain(lst);

                        wd.MainLayerInkColorSubDomainCollection.Add(WhiteInkConstStr);
                        wd.UnmanagedInkColorDomain.Add(WhiteInkConstStr);
                        return wd;
                    }

                    else if ((MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKGlW)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKOrReGlW))
                    {
                        // The two gloss-white color modes get a full gloss domain.
                        IInkColorDomain wd = InkColorDomainFactory.Create(GlossInkConstStr);

                        wd.MainLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
                        wd.AdditionalLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
                        wd.UnmanagedInkColorDomain.Add(GlossInkConstStr);
                        return wd;
                    }

                    else if ((MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKReW)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKReW4Color)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKReWW)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKWWGl)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKReWWGl)
                        || (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKRe7ColorGl))
                    {
                        // These red-white and gloss combinations get a simple gloss domain, with
                        // no additional-layer entry.
                        lst.Add(GlossInkConstStr);
                        IInkColorDomain wd = InkColorDomainFactory.CreateSimpleColorDomain(lst);

                        wd.MainLayerInkColorSubDomainCollection.Add(GlossInkConstStr);
                        wd.UnmanagedInkColorDomain.Add(GlossInkConstStr);
                        return wd;
                    }

                    // Color modes outside all four groups, such as plain CMYK, get a domain
                    // created with a null extra ink.
                    return InkColorDomainFactory.Create(null);
                }
            }

            /// <summary>
            /// Determines whether the specified channel is supported for the current printer.
            /// </summary>
            /// <param name="channelCollection">The channels.</param>
            /// <returns>
            /// 	<c>true</c> if the specified channel is supported for the current printer; otherwise, <c>false</c>.
            /// </returns>
            public override bool AreChannelsSupported(IEnumerable<QUARORIO.Caching.Interfaces.IChannel> channelCollection)
            {
                bool able = true;

                // With no VJ settings or no channel list the answer is true. Otherwise the loop
                // stops at the first channel with white ink while the color mode is CMYK or CMYKRe
                // and returns false; white ink in any other color mode, or channels without white,
                // keep true.
                if (MutohHwCalisetSettings != null && channelCollection != null)
                {
                    foreach (QUARORIO.Caching.Interfaces.IChannel ch in channelCollection)
                    {
                        // some of the printmodes does not support white ink
                        if (QUARORIO.CPTypes.ColorDefinition.ColorContextTool.HasWhiteInk(ch.ColorDefinition))
                        {
                            if (MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYK ||
                                MutohHwCalisetSettings.ColorMode == MutohColorModeEnum.CMYKRe)
                            {
                                able = false;
                                break;
                            }
                        }
                    }
                }

                return able;
            }

            /// <summary>
            /// Sets the resolution with fallback.
            /// </summary>
            /// <param name="colorMode">The color mode.</param>
            private void SetResolutionWithFallback(MutohColorModeEnum colorMode)
            {
                // Without paper no resolution list can be fetched, so the current resolution
                // stays; the same holds when the paper offers no resolutions for the current color
                // mode.
                if (MutohHwCalisetSettings.Paper == null)
                {
                    return;
                }

                // The list is fetched for the color mode currently stored in the settings, read
                // through ColorModeDisplay.
                List<long> resList = (InstanceConfiguration.GetPrintingCapabilitiesWithFallback() as IMutohBasePrinting).GetResolutionList(MutohHwCalisetSettings.Paper, this.ColorModeDisplay);

                if (resList.Count == 0)
                {
                    return;
                }

                // Keeping the current id still assigns it through the setter; useDefault is then
                // false, so only the print mode is reselected. Taking resList[0] as a new id
                // reloads speed, overprint and direction from the matching mode. Example: if
                // 720x1440 is not in the list for the new color mode, the first listed resolution
                // is taken.
                if (resList.Contains(MutohHwCalisetSettings.ResolutionId))
                {
                    ResolutionId = MutohHwCalisetSettings.ResolutionId;
                }
                else
                {
                    ResolutionId = resList[0];
                }
            }

            /// <summary>
            /// Sets the default values.
            /// </summary>
            /// <param name="colorMode">The color mode.</param>
            /// <param name="resId">The resolution id.</param>
            /// <param name="useDefault">If set to <c>true</c> default values is set.</param>
            private void SetDefaultValues(MutohColorModeEnum colorMode, long resId, bool useDefault)
            {
                // Every mode that matches both color mode and resolution is assigned in turn, so
                // the last match in list order remains. The print mode is set before ScanSpeed so
                // the speed is validated against the newly chosen mode.
                Array.ForEach(GetPrintmodesWithFallback(), pm =>
                {
                    IMutohBasePrintMode _printMode = pm as IMutohBasePrintMode;
                    MutohPrintMode mutohPrintMode = pm as MutohPrintMode;

                    if (_printMode.GetColorMode() == colorMode && mutohPrintMode.ResolutionId == resId)
                    {
                        MutohHwCalisetSettings.Printmode = mutohPrintMode;

                        if (useDefault)
                        {
                            ScanSpeed = mutohPrintMode.ScanSpeed;
                            Overprint = mutohPrintMode.Overprint;
                            // The direction is written as the enum's name and parsed back by the
                            // BiDirectionActive setter.
                            BiDirectionActive = mutohPrintMode.BiDir.ToString();
                        }
                    }
                });
            }

            /// <summary>
            /// Changes resolution horizontal and vertical integer parts of resolution id to string.
            /// </summary>
            /// <param name="resolutionId">horizontal and vertical resoluttion integer parts.</param>
            /// <returns>new string representation of resolution id</returns>
            private long GetHorizontalResolution(long resolutionId)
            {
                // The horizontal value is the upper 32 bits. Example: (720L << 32) | 1440 gives
                // 720 here.
                return (resolutionId >> 32);
            }

            /// <summary>
            /// Gets the vertical resolution.
            /// </summary>
            /// <param name="resolutionId">The resolution id.</param>
            /// <returns>vertical resolution</returns>
            private long GetVerticalResolution(long resolutionId)
            {
                // The vertical value is taken from the low 16 bits. Example: (720L << 32) | 1440
                // gives 1440.
                return resolutionId & 0xFFFFL;
            }

            /// <summary>
            /// Returns the string representation of the resolution identifier.
            /// </summary>
            /// <param name="resolutionId">The resolution identifier.</param>
            /// <returns>Show the string representation of the resolution identifier</returns>
            private string GetResolutionString(long resolutionId)
            {
                // Horizontal goes first in the two-value format.
                return string.Format(Resources.Resolution_Format_VertHorDifferent, GetHorizontalResolution(resolutionId),
                              GetVerticalResolution(resolutionId));
            }

            /// <summary>
            /// Handles the OptionsChanged event of the InstanceConfiguration control.
            /// </summary>
            /// <param name="sender">The source of the event.</param>
            /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
            private void InstanceConfiguration_OptionsChanged(object sender, EventArgs e)
            {
                // Passing Guid.Empty makes the fallback pick the first available print mode, which
                // also resets color mode and resolution to that mode's values.
                SetPrintmodeWithFallback(Guid.Empty);
            }

            /// <summary>
            /// Gets Mutoh CpCalisetSettings.
            /// </summary>
            public MutohVJCpPrintJobPageCalisetHwSettings MutohCalisetSettings
            {
                get
                {
                    // Returns the same object as MutohHwCalisetSettings, or null when the cast
                    // fails.
                    return MutohHwCalisetSettings;
                }
            }

        }

        /// <summary>
        /// Joboptions object
        /// </summary>
        public class JobSettings : AdapterBase.JobSettings
        {
            /// <summary>
            /// Indicate is this properaty active or not
            /// </summary>
            private bool _cleanIntervalActive;

            /// <summary>
            /// for default values
            /// </summary>
            protected MutohCpPrintJobPageHwSettingsBase _defaultSettings = new MutohCpPrintJobPageHwSettingsBase();

            /// <summary>
            /// Initializes a new instance of the <see cref="JobSettings" /> class.
            /// </summary>
            public JobSettings()
                : base()
            {
                // The stored path starts as Roll, while the PaperPath getter below derives its
                // answer from the selected paper size.
                _paperPath = PaperPath.Roll;
            }

            /// <summary>
            /// Gets or sets the type of the paper path (Roll of Manual).
            /// </summary>
            /// <value>The type of the paper path.</value>
            [QUARORIODisplay("Paper Path", "Paper", "The path of the media on the printer.",
                SourceName = "GetPaperPathes",
                Priority = 9,
                ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
                DisplayNameSearchValue = "PaperPath",
                CategoryNameSearchValue = "Paper", 
                DisplayDescriptionSearchValue = "PathOfMedia")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            [QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            public override PaperPath PaperPath
            {
                get
                {
                    // ManualFeed is reported only when a paper size is selected, that size is not
                    // a roll, and the pool has a non-empty name for it; every other case,
                    // including no selection, reads as Roll. Example: a named sheet size gives
                    // ManualFeed, a sheet size with an empty name gives Roll.
                    if (Media.PaperSize != Guid.Empty
                        && !Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize)
                        && !string.IsNullOrEmpty(Environment.PaperPool.GetPaperSizeName(Media.PaperSize)))
                    {
                        return PaperPath.ManualFeed;
                    }

                    return PaperPath.Roll;
                }

                set
                {
                    _paperPath = value;
                }
            }

            /// <summary>
            /// Gets or sets the automatic cut.
            /// </summary>
            /// <value>The automatic cut.</value>
            [QUARORIODisplay("Automatic Cut", "Advanced", "Enables the printer to cut the paper automatically after printing.",
                Priority = 11,
                ResourceType = typeof(Resources),
                ReadOnlySource = "GetAutoCutReadOnlyFlag",
                DisplayNameSearchValue = "AutomaticCut",
                CategoryNameSearchValue = "Advanced", 
                DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")]
            [QUARORIOEnumGroup("Processing")]
            public bool AutoCut
            {
                get
                {
                    // When page 0 is not a MutohCpPrintJobPageHwSettingsBase the getter returns
                    // true without touching any settings.
                    if (HwJobSettings.HwPageSettings[0] is MutohCpPrintJobPageHwSettingsBase)
                    {
                        // Reading enforces the rule that automatic cut and return-to-origin are
                        // not both on: if the stored settings have both set, the read clears
                        // AutoCut and returns false, so a getter call can change the page
                        // settings.
                        if ((HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).AutoCut && ReturnToOrigin)
                        {
                            (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).AutoCut = false;
                        }

                        return (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).AutoCut;
                    }

                    return true;
                }

                set
                {
                    // Turning cut on switches return-to-origin off first. That setter receives
                    // false and so does not call back into AutoCut, which keeps the two setters
                    // from recursing. Writes go to page 0, which must be a
                    // MutohCpPrintJobPageHwSettingsBase.
                    if (value && ReturnToOrigin)
                    {
                        ReturnToOrigin = false;
                    }

                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).AutoCut = value;
                }
            }

            /// <summary>
            /// Gets or sets the drying feed.
            /// </summary>
            /// <value>The drying feed.</value>
            [QUARORIODisplay("Page Space", "AdvancedSettings", "Amount of spacing between continous pages (in milimeters).",
                Priority = 5,
                ResourceType = typeof(Resources),
                SourceName = "GetDryingFeedValues", 
                IncrementValueMethod = "SpaceStep",
                CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_DryingFeed",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_DryingFeed_Desc")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public MutohCpPrintJobPageHwSettingsBase.MutohDryingFeedEnum DryingFeed
            {
                get
                {
                    // A page 0 of another type reads the value from the default settings object.
                    var pageBase = HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase;
                    if (pageBase != null)
                    {
                        return pageBase.DryingFeed;
                    }
                    return _defaultSettings.DryingFeed;
                }
                set
                {
                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).DryingFeed = value;
                }
            }

            /// <summary>
            /// Gets the possible status carriage drying values.
            /// </summary>
            /// <param name="target">The target.</param>
            /// <param name="property">The property.</param>
            /// <returns>List of status carriage drying values.</returns>
            public QUARORIOPropertyItemCollection GetDryingFeedValues(object target, PropertyInfo property)
            {
                // The three item values are MutohDryingFeedEnum members, matching the DryingFeed
                // property type.
                return new QUARORIOPropertyItemCollection
                {
                    new QUARORIOPropertyItem(Resources.PrinterDefaultSettings, MutohDryingFeedEnum.Default),
                    new QUARORIOPropertyItem(Resources.Main_On, MutohDryingFeedEnum.On),
                    new QUARORIOPropertyItem(Resources.Main_Off, MutohDryingFeedEnum.Off)
                };
            }

            /// <summary>
            /// Gets or sets the space.
            /// </summary>
            /// <value>The space.</value>
            [QUARORIODisplay("Page Space", "AdvancedSettings", "Amount of spacing between continous pages (in milimeters).",
                Priority = 6,
                ResourceType = typeof(Resources),
                MinimumValueMethod = "SpaceMin",
                MaximumValueMethod = "SpaceMax",
                IncrementValueMethod = "SpaceStep",
                CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSetting_PaperFeedAmount",
                DisplayDescriptionSearchValue = "PrinterAdvancedSetting_PaperFeedAmount_Desc")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public int Space
            {
                get
                {
                    // Reads fall back to the default settings object when page 0 is not a Mutoh
                    // page.
                    if (HwJobSettings.HwPageSettings[0] is MutohCpPrintJobPageHwSettingsBase)
                    {
                        return (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).SpaceAmount;
                    }

                    return _defaultSettings.SpaceAmount;
                }

                set
                {
                    // Adding 5 before integer division rounds to the nearest multiple of 10, then
                    // the result is clamped to 0..200, matching SpaceMin, SpaceMax and SpaceStep.
                    // Examples: 37 gives 40, 34 gives 30, 45 gives 50, -7 gives 0 because -2 / 10
                    // truncates to 0, and 260 gives 200.
                    int val = (value + 5) / 10 * 10;
                    val = Math.Max(val, 0);
                    val = Math.Min(val, 200);

                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).SpaceAmount = val;
                }
            }

            /// <summary>
            /// Gets the paper pathes.
            /// </summary>
            /// <returns>Paperpath Roll or sheet</returns>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();

                // The offered paths mirror the PaperPath getter: with no paper size both are
                // offered; a roll size, or one the pool has no name for, offers only Roll; a named
                // sheet size offers only ManualFeed.
                if (Media.PaperSize == Guid.Empty)
                {
                    retVal.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    retVal.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                }
                else if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize) || string.IsNullOrEmpty(Environment.PaperPool.GetPaperSizeName(Media.PaperSize)))
                {
                    retVal.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                }
                else
                {
                    retVal.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                }

                return retVal;
            }

            /// <summary>
            /// Gets or sets a value indicating whether [return to origin].
            /// </summary>
            /// <value><c>true</c> if [return to origin]; otherwise, <c>false</c>.</value>
            [QUARORIODisplay("Return to origin", "Advanced", "Print Images on top of Each Other",
                Priority = 10,
                ResourceType = typeof(Resources),
                UpdatePropertyName = "AutoCut",
                CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_Property_ReturnToOrigin",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_Description_ReturnToOrigin")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public bool ReturnToOrigin
            {
                get
                {
                    if (HwJobSettings.HwPageSettings[0] is MutohCpPrintJobPageHwSettingsBase)
                    {
                        return (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).ReturnToOrigin;
                    }

                    return _defaultSettings.ReturnToOrigin;
                }

                set
                {
                    // Mirrors the AutoCut setter. Example: with AutoCut true, setting
                    // ReturnToOrigin to true sets AutoCut to false, whose setter skips its
                    // ReturnToOrigin branch because the value is false, and then ReturnToOrigin is
                    // stored as true. Reading AutoCut here may itself clear a stored cut flag.
                    if (value && AutoCut)
                    {
                        AutoCut = false;
                    }

                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).ReturnToOrigin = value;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [clean while printing].
            /// </summary>
            /// <value>
            /// 	<c>true</c> if [clean while printing]; otherwise, <c>false</c>.
            /// </value>
            [QUARORIODisplay("Clean while printing", "AdvancedSettings", "Clean print heads during printing",
                Priority = 9,
                ResourceType = typeof(Resources),
                UpdatePropertyName = "CleanLevel",
                CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_CleanWhilePrinting",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_CleanWhilePrinting_Description")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public bool CleanWhilePrinting
            {
                get
                {
                    // This flag drives IsCleaningInactive, which makes CleanInterval and
                    // CleanLevel read-only while cleaning during printing is off.
                    if (HwJobSettings.HwPageSettings[0] is MutohCpPrintJobPageHwSettingsBase)
                    {
                        return (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).UseCleanWhilePrinting;
                    }

                    return _defaultSettings.UseCleanWhilePrinting;
                }

                set
                {
                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).UseCleanWhilePrinting = value;
                }
            }

            /// <summary>
            /// Gets or sets the clean interval.
            /// </summary>
            /// <value>The clean interval.</value>
            [QUARORIODisplay("Cleaning interval", "AdvancedSettings", "Cleaning interval during printing",
                Priority = 8,
                ResourceType = typeof(Resources),
                UpdatePropertyName = "CleanLevel",
                ReadOnlySource = "IsCleaningInactive",
                ShowCheckBoxInactiveProperty = true,
                InactivePropertyTextSearchValue = "PrinterDefaultSettings",
                CheckBoxInactivePropertyCheckedPropertyName = "CleanIntervalActive",
                MinimumValueMethod = "CleanIntervalMin",
                MaximumValueMethod = "CleanIntervalMax", 
                CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_CleanInterval",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_CleanInterval_Description")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public int CleanInterval
            {
                get
                {
                    // The setter enforces no range; 1 to 1000 is only advertised through
                    // CleanIntervalMin and CleanIntervalMax.
                    if (HwJobSettings.HwPageSettings[0] is MutohCpPrintJobPageHwSettingsBase)
                    {
                        return (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).CleanInterval;
                    }

                    return _defaultSettings.CleanInterval;
                }

                set
                {
                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).CleanInterval = value;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [clean interval active].
            /// </summary>
            /// <value><c>true</c> if [clean interval active]; otherwise, <c>false</c>.</value>
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public bool CleanIntervalActive
            {
                // The checkbox state lives only in this job-settings object, not in page 0's
                // hardware settings.
                get { return _cleanIntervalActive; }
                set { _cleanIntervalActive = value; }
            }

            /// <summary>
            /// Gets the clean interval minimum.
            /// </summary>
            /// <returns>Minimal numeral value.</returns>
            public string CleanIntervalMin()
            {
                return "1";
            }

            /// <summary>
            /// Gets the clean interval maximum.
            /// </summary>
            /// <returns>Maximal numeral value.</returns>
            public string CleanIntervalMax()
            {
                return "1000";
            }

            /// <summary>
            /// Gets or sets the clean level.
            /// </summary>
            /// <value>The clean level.</value>
            [QUARORIODisplay("Cleaning level", "AdvancedSettings", "Clean print heads during printing",
                Priority = 7,
                SourceName = "GetCleaningLevels",
                ReadOnlySource = "IsCleaningInactive",
                ResourceType = typeof(Resources),
                CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_CleanLevel",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_CleanLevel_Description")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public int CleanLevel
            {
                get
                {
                    // The level is stored as an int; the offered values are the CleaningStrength
                    // members cast to int in GetCleaningLevels.
                    if (HwJobSettings.HwPageSettings[0] is MutohCpPrintJobPageHwSettingsBase)
                    {
                        return (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).CleanLevel;
                    }

                    return _defaultSettings.CleanLevel;
                }

                set
                {
                    (HwJobSettings.HwPageSettings[0] as MutohCpPrintJobPageHwSettingsBase).CleanLevel = value;
                }
            }

            /// <summary>
            /// Gets the automatic cut read only flag.
            /// </summary>
            /// <param name="target">The target.</param>
            /// <param name="property">The property.</param>
            /// <returns>indicate if property is read only</returns>
            public bool GetAutoCutReadOnlyFlag(object target, PropertyInfo property)
            {
                // AutoCut is shown read-only while return-to-origin is on, so return-to-origin has
                // to be cleared before AutoCut can be turned on there.
                return ReturnToOrigin;
            }

            /// <summary>
            /// Gets a value indicating whether this instance is cleaning inactive.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is cleaning inactive; otherwise, <c>false</c>.
            /// </value>
            public bool IsCleaningInactive(object target, PropertyInfo property)
            {
                // CleanInterval and CleanLevel both name this method as their ReadOnlySource, so
                // both become read-only when CleanWhilePrinting is off.
                return !CleanWhilePrinting;
            }

            /// <summary>
            /// Gets the space min.
            /// </summary>
            /// <returns>Minimum for space.</returns>
            public string SpaceMin()
            {
                return "0";
            }

            /// <summary>
            /// Gets the space max.
            /// </summary>
            /// <returns>Maximum for space.</returns>
            public string SpaceMax()
            {
                return "200";
            }

            /// <summary>
            /// Gets the space target.
            /// </summary>
            /// <returns>Iteration for space.</returns>
            public string SpaceStep()
            {
                // The step of 10 matches the rounding in the Space setter; DryingFeed also names
                // this method for its increment.
                return "10";
            }

            /// <summary>
            /// Getss the cleaning levels.
            /// </summary>
            /// <returns>List of cleaning levels.</returns>
            public QUARORIOPropertyItemCollection GetCleaningLevels(object target, PropertyInfo property)
            {
                // Four levels are offered in the order wiping, quick, normal, power; their values
                // are the CleaningStrength members cast to int.
                QUARORIOPropertyItemCollection col = new QUARORIOPropertyItemCollection
                {
                     new QUARORIOPropertyItem(Resources.PrinterSettings_CleaningByWiping, (int)Mutoh.VJ.CleaningStrength.CLEANING_BY_WIPING),
                     new QUARORIOPropertyItem(Resources.PrinterSettings_QuickCleaning, (int)Mutoh.VJ.CleaningStrength.QUICK_CLEANING),
                     new QUARORIOPropertyItem(Resources.PrinterSettings_NormalCleaning, (int)Mutoh.VJ.CleaningStrength.NORMAL_CLEANING),
                     new QUARORIOPropertyItem(Resources.PrinterSettings_PowerCleaning, (int)Mutoh.VJ.CleaningStrength.POWER_CLEANING)
                };
                return col;
            }

        }
    }
}
