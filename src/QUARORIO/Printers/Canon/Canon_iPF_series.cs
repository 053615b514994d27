/*
 * Turns the printer's two-way status and paper reports into adapter state and media settings, and
 * supplies this adapter's variants of the configuration types. ReConnectPrinter starts five status
 * requests the first time a printer is installed, and each request calls back one of the *_Changed
 * handlers. Those handlers write into fields guarded by _statusLock, _inkLock and _paperLock,
 * which the status properties read back under the same locks. When media synchronisation is on,
 * which is possible only over TCP/IP, PaperType_Changed maps the loaded paper onto paper type,
 * size, path and orientation. If any of these changed, it clones the printer into the pool, marks
 * calibration missing and reinitialises the installed printer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Canon;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Canon.CpAction;
using QUARORIO.PrnShared.Canon.Ipf;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIOPaper = QUARORIO.PrnShared.Printer.Paper;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers.Canon
{
    /// <summary>
    /// Each attribute pairs a base type with the concrete type named second. The nested classes
    /// below supply the variants for this adapter, and the interface-level pairs select shared
    /// hardware settings classes.
    /// </summary>
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(Canon_iPF_series.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(Canon_iPF_series.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.MediaConfiguration), typeof(Canon_iPF_series.MediaConfiguration))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(Canon_iPF_series.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(Canon_iPF_series.JobSettings))]
    [FactoryProductVariant(typeof(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings), typeof(QUARORIO.PrnShared.Common.CpAction.CpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageHwSettings), typeof(QUARORIO.PrnShared.Canon.CpAction.CnCpPrintJobPageHwSettings))]
    internal class Canon_iPF_series : QUARORIO.Printers.Adapter.AdapterBase, QUARORIO.CPTypes.Printer.IPaperMismatchSetting
    {
        /// <summary>
        /// Backing field of PaperMismatchAction. GetPaperMismatchActions coerces it to DontCheck
        /// whenever it holds anything other than DontCheck or Lock.
        /// </summary>
        protected PaperMismatchEnum _paperMismatchAction;

        public ePrinterBasedModePolicy _printerbasedmode = ePrinterBasedModePolicy.RipAvailable;

        /// <summary>
        /// Guards only _synchMediaWithPrinter, the stored synchronisation choice.
        /// </summary>
        protected object _syncLock = new object();
        protected bool _synchMediaWithPrinter;
        /// <summary>
        /// Starts true, so media counts as available until a paper status reports a user-defined
        /// paper. It is guarded by _paperLock and carried over by CopyData.
        /// </summary>
        protected bool _loadedMediaAvailable = true;
        /// <summary>
        /// Guards the status, error, model, serial, firmware and library-version fields, which the
        /// callbacks write and the overridden properties read.
        /// </summary>
        protected object _statusLock = new object();

        protected PrinterErrorStatus _printerError;
        protected string _serialNumber = string.Empty;
        protected string _firmwareVersion = string.Empty;
        protected string _modelName = string.Empty;
        protected string _libVersion = string.Empty;
        /// <summary>
        /// Stays Processing until the first printer status response arrives.
        /// </summary>
        protected PrinterStatusEnum _printStatus = PrinterStatusEnum.Processing;

        protected int _printerPaperWidth;
        protected int _printerPaperHeight;
        /// <summary>
        /// Guards _printerPaperName and _loadedMediaAvailable, which PaperType_Changed writes
        /// together.
        /// </summary>
        protected object _paperLock = new object();
        protected string _printerPaperName = string.Empty;
        protected bool _printerPaperRoll = true;

        /// <summary>
        /// Null until the first ink response, so GetInks returns null before then. Each response
        /// replaces the whole list under _inkLock.
        /// </summary>
        protected List<InkBiDirItem> _inkInfo;
        protected object _inkLock = new object();

        /// <summary>
        /// Set by the Update* helpers when a media setting actually changed. PaperType_Changed
        /// clears it before and after applying updates, and ReConnectPrinter does nothing while it
        /// is set.
        /// </summary>
        private bool _needsUpdate;

        /// <summary>
        /// Calibration defaults: 5 iterations, maximum dE 4 and average dE 3. The property setters
        /// clamp values that are out of range.
        /// </summary>
        protected int mMaxCaliIterations = 5;
        protected double mMaxPreLinDeltaE = 4d;
        protected double mAveragePreLinDeltaE = 3d;

        /// <summary>
        /// Wires the media configuration's lock callback to this adapter, so manual paper selection
        /// becomes read-only while synchronisation is active. The empty request list makes the
        /// first ReConnectPrinter create the status requests.
        /// </summary>
        public Canon_iPF_series()
        {
            Media.LockManualPaperSelectionHandler = new LockManualPaperSelectionDelegate(this.LockManualPaperSelection);
            InfoRequestList = new List<StatusRequestBase>();
        }
        
        /// <summary>
        /// Serialised under Extra|PrinterSpecifics. The choices offered come from
        /// GetPaperMismatchActions.
        /// </summary>
        [QUARORIOEnumGroup("PaperPrinterSettings")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "Media_Mismatch_Action")]
        public virtual PaperMismatchEnum PaperMismatchAction
        {
            get { return _paperMismatchAction; }
            set { _paperMismatchAction = value; }
        }

        /// <summary>
        /// The base copies the shared data. Only the loaded-media flag is added here, and a source
        /// of another type gets the base copy alone.
        /// </summary>
        public override void CopyData(PrinterBase from)
        {
            base.CopyData (from);

           
            Canon_iPF_series canonPrinter = from as Canon_iPF_series;

            // unexpected Type
            if (canonPrinter == null) return;

            this._loadedMediaAvailable = canonPrinter._loadedMediaAvailable;

        }

        /// <summary>
        /// Returns the effective synchronisation state, so manual paper selection is locked exactly
        /// when the printer dictates the media.
        /// </summary>
        bool LockManualPaperSelection(object target, PropertyInfo property)
        {
            return IsSynchMediaActive;
        }

        [QUARORIODisplay("Synchronize with medium in printer", "Paper", "The orientation of the paper", Priority = 12,
        ResourceType = typeof(Resources), DisplayNameSearchValue = "PaperChangeDialog_Property_SyncWithPrinter",
        ReadOnlySource = "LockSynchronizePapers", CategoryNameSearchValue = "Paper",
        DisplayDescriptionSearchValue = "HowPaperMismatchHandled")]
        [QUARORIOEnumGroup("PaperPrinterSettings")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "SynchronizePapers")]
        public bool IsSynchMediaActive
        {
            // Reports the stored choice only on a TCP/IP connection, and false on USB or spooler.
            // The stored value survives a change of connection and comes back when TCP/IP returns.
            get
            {
                lock (_syncLock)
                {
                    return GetStatus().Equals(BiDirInfoStatus.TcpIpBiDir) ? _synchMediaWithPrinter : false;
                }
            }
            // The setter stores the value whatever the current connection is.
            set { lock (_syncLock) { _synchMediaWithPrinter = value; } }
        }

        /// <summary>
        /// Named as ReadOnlySource of IsSynchMediaActive, so the option is editable only while the
        /// connection is TCP/IP.
        /// </summary>
        public bool LockSynchronizePapers(object target, PropertyInfo property)
        {
            return GetStatus() != BiDirInfoStatus.TcpIpBiDir;
        }

        /// <summary>
        /// Finds the paper type whose Name equals the reported name exactly, using case-sensitive
        /// string equality, among the types allowed for this printer type. Nothing happens when no
        /// name matches or when that type is already selected. Otherwise it selects the type and
        /// flags an update.
        /// </summary>
        private void UpdatePaperType(string paperName)
        {
            QUARORIO.CPTypes.PaperSettings.PaperTypeClass paper = System.Array.Find(PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(PrinterTypeID), delegate(QUARORIO.CPTypes.PaperSettings.PaperTypeClass paper1) { return paper1.Name.Equals(paperName); });
            if (paper == null) return;
            if (paper.ID == Media.PaperType) return;

            Media.PaperType = paper.ID;
            NeedsUpdate = true;
            this.Trace(TraceLevels.Info, "[PrnService] Paper changed: " + paper.Name);
        }

        /// <summary>
        /// Picks a stored paper size for the reported dimensions. It stops early without a paper
        /// pool, without a selected paper type, or when the reported ID already equals the current
        /// size. Only sizes filtered by the current paper type are considered, which is why
        /// UpdatePaperType runs first.
        /// </summary>
        private void UpdatePaperSize(PaperSizeSettings paperSettings)
        {
            if (PaperPool == null) return;
            if (Media.PaperType == System.Guid.Empty) return;
            if (Media.PaperSize == paperSettings.ID) return;

            PaperSizeSettings bestFit = null;
            PaperSizeSettings alt = null;

            QUARORIO.CPTypes.PaperSettings.PaperSizeSettings[] paperSizesFiltered = PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(PrinterTypeID, Media.PaperType);
            
            foreach (PaperSizeSettings size in paperSizesFiltered)
            {
                // Converts each candidate into the reported unit. For example, a 24 inch roll
                // becomes 609.6 mm when the printer reports mm.
                double width = this.Units.ConvertLength(size.Unit, paperSettings.Unit, size.Width);
                double height = this.Units.ConvertLength(size.Unit, paperSettings.Unit, size.Height);

                // Width must lie within ±1%; with 609.6, that is 603.5 to 615.7, so a reported 610
                // matches. The && binds tighter than ||, so for a roll the height check is skipped
                // entirely. The first candidate that matches wins.
                if (width * 0.99 <= paperSettings.Width && paperSettings.Width <= width * 1.01)
                    if (height * 0.99 <= paperSettings.Height && paperSettings.Height <= height * 1.01 || paperSettings.Roll)
                    {
                        bestFit = size;
                        break;
                    }

                // Fallback: starts at the first candidate. It moves to a candidate that is larger
                // than the reported size on both axes but smaller than the current fallback on
                // both, or smaller than the reported size but larger than the fallback on both.
                // This tightens the fallback toward the reported dimensions from either side.
                if (alt == null) alt = size;
                if (paperSettings.Width < size.Width && size.Width < alt.Width && paperSettings.Height < size.Height && size.Height < alt.Height)
                    alt = size;
                if (paperSettings.Width > size.Width && size.Width > alt.Width && paperSettings.Height > size.Height && size.Height > alt.Height)
                    alt = size;
            }

            // If the filtered list is empty, both bestFit and alt stay null, and the paper size
            // is left unchanged.
            if (bestFit == null) bestFit = alt;
            // The fallback is used only when no candidate fell within tolerance, and the media is
            // touched only if the chosen ID differs.
            if (bestFit != null && Media.PaperSize != bestFit.ID)
            {
                Media.PaperSize = bestFit.ID;
                NeedsUpdate = true;
            }
        }

        /// <summary>
        /// A roll always maps to Reel, even if the manual flag is also set. Otherwise manual feed
        /// gives SingleSheet, and anything else gives ThickManual.
        /// </summary>
        private void UpdatePaperPath(bool isRoll, bool isManual)
        {
            PaperPath paperPath;

            if (isRoll) paperPath = PaperPath.Reel;
            else if (isManual) paperPath = PaperPath.SingleSheet;
            else paperPath = PaperPath.ThickManual;

            if (CurrentJobSettings.PaperPath != paperPath)
            {
                CurrentJobSettings.PaperPath = paperPath;
                NeedsUpdate = true;
            }
        }

        /// <summary>
        /// Orientation is ignored for Reel. Because PaperType_Changed calls UpdatePaperPath just
        /// before this, the check sees the newly reported path.
        /// </summary>
        private void UpdatePaperOrientation(bool isPortrait)
        {
            if (CurrentJobSettings.PaperPath == PaperPath.Reel) return;
            PaperOrientation orientation = isPortrait ? PaperOrientation.Portrait : PaperOrientation.Landscape;
            if (Media.PaperOrientation != orientation)
            {
                Media.PaperOrientation = orientation;
                NeedsUpdate = true;
            }
        }

        /// <summary>
        /// Offers only DontCheck and Lock. As a side effect, any other stored value is reset to
        /// DontCheck, so the displayed selection is always one of the listed entries.
        /// </summary>
        public QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetPaperMismatchActions(object target, PropertyInfo property)
        {
            QUARORIOPropertyItemCollection list = new QUARORIOPropertyItemCollection();
            list.Add(Resources.PaperMismatch_IgnorePrinter, PaperMismatchEnum.DontCheck);
            list.Add(Resources.PaperMismatch_HoldPrinter, PaperMismatchEnum.Lock);
            if (_paperMismatchAction != PaperMismatchEnum.DontCheck && _paperMismatchAction != PaperMismatchEnum.Lock)
                _paperMismatchAction = PaperMismatchEnum.DontCheck;
            return list;
        }

        /// <summary>
        /// Expects millimetres. Width is rounded to whole mm first, and for an inch default it is
        /// converted and rounded to 0.1. For example, 609.6 → 610 mm → 24.0157 → 24.0, which prints
        /// as "24 inch". Reel shows only the width. Other paths show "width x height" with the
        /// height rounded the same way, and the unit text is the enum name.
        /// </summary>
        private string GetPaperSizeName(double width, double height)
        {
            width = System.Math.Round(width, 0);
            LengthUnit unit = PrinterPool.GetDefaultLenghtUnit();
            if (unit == LengthUnit.inch)
            {
                width = this.Units.ConvertLength(this.Units.GetLengthUnitID(LengthUnit.mm), this.Units.GetLengthUnitID(LengthUnit.inch), width);
                width = System.Math.Round(width, 1);
            }

            string displayValue = string.Empty;
            if (CurrentJobSettings.PaperPath == PaperPath.Reel)
            {
                displayValue = width.ToString() + " " + unit.ToString();
            }
            else
            {
                height = System.Math.Round(height, 0);
                if (unit == LengthUnit.inch)
                {
                    height = this.Units.ConvertLength(this.Units.GetLengthUnitID(LengthUnit.mm), this.Units.GetLengthUnitID(LengthUnit.inch), height);
                    height = System.Math.Round(height, 1);
                }
                displayValue = width.ToString() + " x " + height.ToString() + " " + unit.ToString();
            }
            return displayValue;
        }

        #region Overrides
        /// <summary>
        /// Without synchronisation, media is always treated as available. Otherwise the result is
        /// the flag from the last paper status, which is false for a user-defined paper.
        /// </summary>
        public override bool IsLoadedMediaAvailable()
        {
            if (!IsSynchMediaActive) return true;
            lock (_paperLock) { return _loadedMediaAvailable; }
        }

        /// <summary>
        /// Hides the base Media with this adapter's interface. The "as" cast yields null for any
        /// other configuration type, and the constructor and handlers dereference it.
        /// </summary>
        public IMediaConfiguration Media
        {
            get { return base.Media as IMediaConfiguration; }
        }

        /// <summary>
        /// Skipped while a media update is pending, so PaperType_Changed's reinitialisation is not
        /// interleaved with request setup.
        /// </summary>
        protected override void ReConnectPrinter()
        {
            if (NeedsUpdate)
                return;

            base.ReConnectPrinter();

            // The Count check creates the five requests only once. Later reconnects reuse them
            // instead of registering duplicate handlers.
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                CnStatusRequestCapabilities statusRequestCapabilities = ((IConfiguredPrinter)InstalledPrinter).GetStatusRequestCapabilities() as CnStatusRequestCapabilities;

                // Ink status
                StatusRequestBase inkRequest = new StatusRequestBase(this, statusRequestCapabilities.InkStatus, new System.EventHandler<ChangedEventArgs<IcpResponse>>(this.InkStatus_Changed));
                inkRequest.StartRequest();
                InfoRequestList.Add(inkRequest);

                // Printer Status
                StatusRequestBase printerRequestBase = new StatusRequestBase(this, statusRequestCapabilities.PrinterStatus, new System.EventHandler<ChangedEventArgs<IcpResponse>>(this.PrinterStatus_Changed));
                printerRequestBase.StartRequest();
                InfoRequestList.Add(printerRequestBase);

                // Printer Information
                StatusRequestBase printerInfoBase = new StatusRequestBase(this, statusRequestCapabilities.PrinterInfo, new System.EventHandler<ChangedEventArgs<IcpResponse>>(this.PrinterInfo_Changed));
                printerInfoBase.StartRequest();
                InfoRequestList.Add(printerInfoBase);

                // Paper Information
                StatusRequestBase paperStateInfoBase = new StatusRequestBase(this, statusRequestCapabilities.PaperType, new System.EventHandler<ChangedEventArgs<IcpResponse>>(this.PaperType_Changed));
                paperStateInfoBase.StartRequest();
                InfoRequestList.Add(paperStateInfoBase);

                // Media Integration
                StatusRequestBase mediaIntegrationInfoBase = new StatusRequestBase(this, statusRequestCapabilities.MITStatus, new System.EventHandler<ChangedEventArgs<IcpResponse>>(this.MediaIntegration_Changed));
                mediaIntegrationInfoBase.StartRequest();
                InfoRequestList.Add(mediaIntegrationInfoBase);
            }
        }     
           
        /// <summary>
        /// Forwards the printer's custom papers (an empty list is ignored by SetCustomPapers) and
        /// derives the header and text shown for the loaded media state.
        /// </summary>
        protected virtual void MediaIntegration_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            CnMediaIntegration mit = e.Current as CnMediaIntegration;
            if (mit == null) return;

            Media.SetCustomPapers(mit.CustomPapers);
            LoadedMediaState = mit.MediaStatus;

            // The general header applies to every state except success, which replaces it below.
            LoadedMediaStateHeader = Resources.GUIElements_OutputDetailsGeneral_UnloadableMedia;
            switch (LoadedMediaState)
            {
                case LoadedMediaStatus.INFOS_SUCCESS:
                    LoadedMediaStateHeader = Resources.GUIElements_OutputDetailsGeneral_UnloadableMedia_Success;
                    LoadedMediaStateText = string.Format(Resources.GUIElements_OutputDetailsGeneral_UnloadableMedia_Instruction, Resources.Print_Head_Alignment_Adv, Resources.Print_Head_Alignment_Exp, Resources.PaperFeedAdjustment);
                    break;
                case LoadedMediaStatus.INFOS_UNLOADED_MCT_UNKNOWN:
                    LoadedMediaStateText = Resources.GUIElements_OutputDetailsGenera_UnloadableMedial_Generic_Error;
                    break;
                case LoadedMediaStatus.INFOS_UNLOADED_MEDIACONFIGRATIONTOOL_NOTINSTALL:
                    LoadedMediaStateText = string.Format(Resources.GUIElements_OutputDetailsGeneral_UnloadableMedia_MCT_NotInstalled, PrinterName, ProductInfo.ProductCaption);
                    break;
                // INFOS_NONE leaves the previous state text in place.
                case LoadedMediaStatus.INFOS_NONE:
                    break;
                // An unrecognised state shows the generic error text and is then stored as the
                // not-installed state, so consumers only ever see listed values.
                default:
                    LoadedMediaStateText = Resources.GUIElements_OutputDetailsGenera_UnloadableMedial_Generic_Error;
                    LoadedMediaState = LoadedMediaStatus.INFOS_UNLOADED_MEDIACONFIGRATIONTOOL_NOTINSTALL;
                    break;
            }
        }

        /// <summary>
        /// Works in two steps. The status number gives the printer state, and the 32-bit top status
        /// code gives the error class. Both are stored together under _statusLock after
        /// CheckErrorState has run.
        /// </summary>
        protected virtual void PrinterStatus_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            CnPrinterStatus status = e.Current as CnPrinterStatus;
            if (status != null)
            {
                // The initial Idle is always overwritten, and numbers not listed fall to
                // Processing.
                PrinterStatusEnum internalStatus = PrinterStatusEnum.Idle;
                switch (status.PrinterStatus)
                {
                    case 3: internalStatus = PrinterStatusEnum.Printing; break;	            // Printing
                    case 4: internalStatus = PrinterStatusEnum.Paused; break;                 // Pause 
                    case 5: internalStatus = PrinterStatusEnum.Calibrating; break;            // Printheadadjustment	
                    case 6: internalStatus = PrinterStatusEnum.Idle; break;                   // wait
                    case 7: internalStatus = PrinterStatusEnum.Offline; break;                // offline
                    case 8: internalStatus = PrinterStatusEnum.InkLoad; break;                // Inkcharging
                    case 9: internalStatus = PrinterStatusEnum.BuffersBeingCleaned; break;    // Cleaninghead
                    case 10: internalStatus = PrinterStatusEnum.BuffersBeingReplaced; break;  // Replacehead
                    case 1: internalStatus = PrinterStatusEnum.Processing; break;             // Busy
                    case 0: internalStatus = PrinterStatusEnum.Stopping; break;               // print end
                    default: internalStatus = PrinterStatusEnum.Processing; break;
                }

                PrinterErrorStatus printererrorstatus = PrinterErrorStatus.NoError;

                // Splits the code into a category byte (bits 24–31), a hardware byte (bits 16–23)
                // and a 16-bit detail. For example, 0x01060005 gives category 1, hardware 0x06 and
                // detail 0x0005; since 0x0005 < 0x1000, the result is PaperError.
                uint topErrcode = (uint)status.PrinterTopCommonStatusCode;
                uint ssserrcode = (topErrcode & 0xff000000) >> 24;
                uint hwerrcode = (topErrcode & 0x00ff0000) >> 16;
                uint softerrcode = (topErrcode & 0x0000ffff);

                switch (ssserrcode)
                {
                    // Category 0 leaves the error at NoError. Only this exact full code overrides
                    // the printer state to NoInfo.
                    case 0:
                        // online 
                        if (topErrcode == 0x020300)
                            internalStatus = PrinterStatusEnum.NoInfo;
                        break;

                    // Categories 1 to 3 are classified by the hardware byte, some of them refined
                    // by the detail. A hardware byte not listed yields NoError here.
                    case 1:
                    case 2:
                    case 3:
                        switch (hwerrcode)
                        {
                            case 0x00: printererrorstatus = PrinterErrorStatus.PrinterError; break;
                            case 0x01: printererrorstatus = PrinterErrorStatus.HardwareError; break;
                            case 0x03: printererrorstatus = PrinterErrorStatus.Unknown; break;
                            case 0x06:
                                if (softerrcode < 0x1000)
                                {
                                    printererrorstatus = PrinterErrorStatus.PaperError;
                                }
                                else
                                {
                                    printererrorstatus = PrinterErrorStatus.MediaOut;
                                }
                                break;

                            // Only the upper byte of the detail is tested. For example, 0x0123
                            // gives (0x0123 & 0xff00) = 0x0100, which is InternalMediaJam; any
                            // other upper byte is InkEmpty.
                            case 0x81:
                                if ((softerrcode & 0xff00) == 0x0100) printererrorstatus = PrinterErrorStatus.InternalMediaJam;
                                else printererrorstatus = PrinterErrorStatus.InkEmpty;
                                break;
                            case 0x82: printererrorstatus = PrinterErrorStatus.PrinterError; break;
                            case 0x83:
                                if ((softerrcode & 0xff00) == 0x0100) printererrorstatus = PrinterErrorStatus.DoorOpen;
                                else printererrorstatus = PrinterErrorStatus.InkError;
                                break;
                            case 0x84:
                                // This hardware byte compares the full detail value: 0x1001 and
                                // 0x1101 are singled out, and every other detail is InkError.
                                if (softerrcode == 0x1001)
                                {
                                    printererrorstatus = PrinterErrorStatus.InkEmpty;
                                }
                                else if (softerrcode == 0x1101)
                                {
                                    printererrorstatus = PrinterErrorStatus.MaintenanceFull;
                                }
                                else
                                {
                                    printererrorstatus = PrinterErrorStatus.InkError;
                                }

                                break;

                            case 0x86:
                                if ((softerrcode & 0xff00) == 0x4000) printererrorstatus = PrinterErrorStatus.MediaOut;
                                else printererrorstatus = PrinterErrorStatus.PrinterError;
                                break;

                            default: printererrorstatus = PrinterErrorStatus.NoError; break;
                        }
                        break;

                    // Category 4 is a client error, and categories above 4 report NoError.
                    case 4:
                        printererrorstatus = PrinterErrorStatus.ClientError;
                        break;

                    default:
                        printererrorstatus = PrinterErrorStatus.NoError;
                        break;
                }
                // Category 3 never reports NoError. A hardware byte without its own mapping
                // becomes PrinterError.
                if (ssserrcode == 3 && printererrorstatus == PrinterErrorStatus.NoError)
                    printererrorstatus = PrinterErrorStatus.PrinterError;


                // Runs before the fields are written, so during CheckErrorState the PrinterError
                // property still returns the previous error.
                CheckErrorState(printererrorstatus);
                lock (_statusLock) { _printStatus = internalStatus; _printerError = printererrorstatus; }
            }
        }

        /// <summary>
        /// Builds a fresh list for each response and publishes it with one reference swap under
        /// _inkLock. Readers therefore get either the old list or the complete new one, never a
        /// list being filled.
        /// </summary>
        protected virtual void InkStatus_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            PrinterStatusInkSet status = e.Current as PrinterStatusInkSet;
            if (status != null && status.InkSetStatus != null)
            {
                InkBiDirItem item = null;
                List<InkBiDirItem> list = new List<InkBiDirItem>();
                foreach (PrnShared.Api.Printer.IInkStatus ink in status.InkSetStatus)
                {
                    item = new InkBiDirItem();
                    item.Level = ink.Level;
                    item.Color = ink.Color;
                    switch (item.Color)
                    {
                        case InkColorEnum.Cyan:
                            item.InkColor = Color.Cyan;
                            item.DisplayName = Resources.InkCol_Cyan;
                            break;
                        case InkColorEnum.Magenta:
                            item.InkColor = Color.Magenta;
                            item.DisplayName = Resources.InkCol_Magenta;
                            break;
                        case InkColorEnum.Yellow:
                            item.InkColor = Color.Yellow;
                            item.DisplayName = Resources.InkCol_Yellow;
                            break;
                        case InkColorEnum.PhotoBlack:
                            item.InkColor = Color.Black;
                            item.DisplayName = Resources.InkCol_PhotoBlack;
                            break;
                        case InkColorEnum.MatteBlack:
                            item.InkColor = Color.Black;
                            item.DisplayName = Resources.InkCol_MatteBlack;
                            break;
                        case InkColorEnum.PhotoMagenta:
                            item.InkColor = Color.FromArgb(255, 255, 224, 255);
                            item.DisplayName = Resources.InkCol_PhotoMagenta;
                            break;
                        case InkColorEnum.PhotoCyan:
                            item.InkColor = Color.LightCyan;
                            item.DisplayName = Resources.InkCol_PhotoCyan;
                            break;
                        case InkColorEnum.Gray:
                            item.InkColor = Color.Gray;
                            item.DisplayName = Resources.InkCol_Gray;
                            break;
                        case InkColorEnum.PhotoGray:
                            item.InkColor = Color.LightGray;
                            item.DisplayName = Resources.InkCol_PhotoGray;
                            break;
                        case InkColorEnum.Red:
                            item.InkColor = Color.Red;
                            item.DisplayName = Resources.InkCol_Red;
                            break;
                        case InkColorEnum.Green:
                            item.InkColor = Color.Green;
                            item.DisplayName = Resources.InkCol_Green;
                            break;
                        case InkColorEnum.Blue:
                            item.InkColor = Color.Blue;
                            item.DisplayName = Resources.InkCol_Blue;
                            break;
                        // Any colour not listed is reported as the maintenance tank, with its
                        // colour reset to Unknown and a white swatch.
                        default:
                            item.Color = InkColorEnum.Unknown;
                            item.InkColor = Color.White;
                            item.DisplayName = Resources.InkCol_MaintenanceTank;
                            break;
                    }

                    list.Add(item);
                }

                lock (_inkLock) { _inkInfo = list; }
            }
        }

        /// <summary>
        /// Stores the identity fields as one unit under _statusLock, so the serial number and
        /// firmware getters never mix values from two responses.
        /// </summary>
        protected virtual void PrinterInfo_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            CnPrinterInfo status = e.Current as CnPrinterInfo;
            if (status != null)
            {
                lock (_statusLock)
                {
                    _modelName = status.PrinterModel;
                    _serialNumber = status.SerialNo;
                    _firmwareVersion = status.Version;
                    _libVersion = status.LibVersion;
                }
            }
        }

        

        /// <summary>
        /// Runs only while synchronisation is active. It records the loaded paper name and
        /// availability, then applies type, size, path and orientation. This order matters: the
        /// size search filters by the just-selected type, and orientation checks the just-set path.
        /// </summary>
        protected virtual void PaperType_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            if (!IsSynchMediaActive) return;
            CnPaperStatus status = e.Current as CnPaperStatus;
            if (status == null) return;
            CnPrinterPaperStatus printerStatus = status.PaperStatus;
            if (printerStatus == null) return;

            lock (_paperLock) 
            { 
                _printerPaperName = printerStatus.PaperName;
                // A user-defined paper marks the loaded media as unavailable, which PrinterMedium
                // and IsLoadedMediaAvailable report.
                _loadedMediaAvailable = !printerStatus.UserDefined;
            }
            // With no name and no user-defined paper, only the stored fields change and no media
            // settings are touched.
            if (string.IsNullOrEmpty(printerStatus.PaperName) && !printerStatus.UserDefined) return;

            // Cleared so that only changes made by the four updates below trigger the printer
            // refresh.
            _needsUpdate = false;

            UpdatePaperType(printerStatus.PaperName);
            // The reported dimensions are wrapped in temporary settings with an empty ID and the
            // mm unit, and roll status decides whether height matters.
            UpdatePaperSize(new PaperSizeSettings(System.Guid.Empty, string.Empty, printerStatus.IsRoll, printerStatus.PaperSizeWidth, printerStatus.PaperSizeHeight, this.Units.GetLengthUnitID(LengthUnit.mm)));
            UpdatePaperPath(printerStatus.IsRoll, printerStatus.IsManualFeed);
            UpdatePaperOrientation(printerStatus.Portrait);


            // On any change, a clone with calibration marked missing replaces the pool entry, a
            // default calibration is created for it, and the installed printer is reinitialised.
            // ReConnectPrinter stays inert until the flag is cleared at the end.
            if (_needsUpdate)
            {
                PrinterBase printer = this.PrinterPool.ClonePrinter(this);
                printer.InitStatus = PrinterInitStatus.KalibMissing;
                this.PrinterPool.UpdatePrinterPoolOnly(printer);
                this.PrinterPool.CreateDefaultPrinterCali(printer.PrinterID);
                _installedPrinter.Init();
                _needsUpdate = false;
            }
        }

        #endregion

        /// <summary>
        /// Spooler and TCP/IP connections are recognised by type. Every other connection, and a
        /// null one (since "is" is false for null), is reported as USB.
        /// </summary>
        public override BiDirInfoStatus GetStatus()
        {
            BiDirInfoStatus status = BiDirInfoStatus.USBBiDir;
            if (CurrentConnection is PrinterSpoolerConnection)
                status = BiDirInfoStatus.SpoolerBiDir;
            else if (CurrentConnection is PrinterTcpipConnection)
                status = BiDirInfoStatus.TcpIpBiDir;
            
            return status;
        }

        protected bool NeedsUpdate
        {
            get { return _needsUpdate; }
            set { _needsUpdate = value; }
        }

        #region iBiDirInfo

        /// <summary>
        /// Each bidirectional getter reads its field under the lock its callback writes with.
        /// </summary>
        public override PrinterErrorStatus PrinterError
        {
            get { lock (_statusLock) { return _printerError; } }
        }

        public override string PrinterSerialNumber
        {
            get { lock (_statusLock) { return _serialNumber; } }
        }

        public override string PrinterFirmwareVersion
        {
            get { lock (_statusLock) { return _firmwareVersion; } }
        }

        public override PrinterStatusEnum PrintStatus
        {
            get { lock (_statusLock) { return _printStatus; } }
        }

        /// <summary>
        /// Returns the list object itself, not a copy, or null before the first ink response. The
        /// callback never changes a list after publishing it.
        /// </summary>
        public override List<InkBiDirItem> GetInks()
        {
            lock (_inkLock)
            {
                return _inkInfo;
            }
        }

        /// <summary>
        /// Empty on USB. When the loaded paper is user-defined, it returns a fixed not-available
        /// text. Otherwise it returns the reported name, which is empty before the first paper
        /// status.
        /// </summary>
        public override string PrinterMedium
        {
            get
            {
                if (this.CurrentConnection.ConnectType == ConnectionType.USB)
                    return string.Empty;
                lock (_paperLock) 
                {
                    if (!_loadedMediaAvailable) return Resources.PrinterDetails_LoadedPaperNotAvailable;
                    return _printerPaperName; 
                }
            }
        }

        /// <summary>
        /// Empty when there is no medium name or no selected size. A pool size name is preferred;
        /// without one, the stored dimensions are formatted by GetPaperSizeName.
        /// </summary>
        public override string PrinterMediumSize
        {
            get 
            {
                if (string.IsNullOrEmpty(this.PrinterMedium)) return string.Empty;
                if (Media.PaperSize == System.Guid.Empty) return string.Empty;
                string paperSize = PaperPool.GetPaperSizeName(Media.PaperSize);
                if (string.IsNullOrEmpty(paperSize)) 
                {
                    QUARORIO.CPTypes.PaperSettings.PaperSizeSettings paperSettings = PaperPool.GetPaperSizeSettings(Media.PaperSize);
                    paperSize = GetPaperSizeName(paperSettings.Width, paperSettings.Height);
                }
                return paperSize;  
            }
        }

        [QUARORIODisplay("Max. Iterations", "Measurement Options", "The maximum number of auto calibration iterations.", Priority = 10,
        ResourceType = typeof(Resources), DisplayNameSearchValue = "MaxIterations", CategoryNameSearchValue = "Calibration",
        DisplayDescriptionSearchValue = "MaxNumberOfAutoCaliIterations")]
        [QUARORIOEnumGroup("AutoCalibration")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "MaxCaliIterations")]
        public override int MaxCaliIterations
        {
            get { return mMaxCaliIterations; }
            set
            {
                if (value < 1)
                {
                    mMaxCaliIterations = 1;
                    return;
                }
                mMaxCaliIterations = value;
            }
        }

        [QUARORIODisplay("Maximum dE for Pre-Linearization", "Measurement Options", "The maximum dE for Pre-Linearization.", Priority = 10,
        ResourceType = typeof(Resources), DisplayNameSearchValue = "MaxDeltaEForPreLin", CategoryNameSearchValue = "Calibration",
        DisplayDescriptionSearchValue = "MaxDeltaEForPreLinearization")]
        [QUARORIOEnumGroup("PreLinearization")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationMaxDeltaE")]
        public override double PreLinearizationMaxDeltaE
        {
            get { return mMaxPreLinDeltaE; }
            set
            {
                if (value < 0d)
                {
                    mMaxPreLinDeltaE = 0d;
                    return;
                }
                mMaxPreLinDeltaE = value;
            }
        }

        [QUARORIODisplay("Maximum Average dE for Pre-Linearization", "Measurement Options", "The average dE for Pre-Linearization.", Priority = 10,
        ResourceType = typeof(Resources), DisplayNameSearchValue = "MaxAverageDeltaEForPreLin", CategoryNameSearchValue = "Calibration",
        DisplayDescriptionSearchValue = "AverageDeltaEForPreLinearization")]
        [QUARORIOEnumGroup("PreLinearization")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", NodeName = "PreLinearizationAverageDeltaE")]
        public override double PreLinearizationAverageDeltaE
        {
            get { return mAveragePreLinDeltaE; }
            set
            {
                if (value < 0d)
                {
                    mAveragePreLinDeltaE = 0d;
                    return;
                }
                mAveragePreLinDeltaE = value;
            }
        }

        /// <summary>
        /// Marked optional, so it may be missing from the XML. In that case the first get creates a
        /// default list holding one CanonMaintenanceBase for this printer.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                if (_maintenanceList == null)
                {
                    _maintenanceList = new List<PrinterMaintenanceBase>();
                    _maintenanceList.Add(new CanonMaintenanceBase(this));
                }

                return _maintenanceList;
            }
            set { _maintenanceList = value; }
        }

        
        #endregion

        /// <summary>
        /// Offers a single ink entry with value 0, and asking for the list forces the selected ink
        /// to 0 so the selection always matches it.
        /// </summary>
        public class InstanceConfigurationForCaliset : QUARORIO.Printers.Adapter.AdapterBase.InstanceConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection collection = new QUARORIOPropertyItemCollection();
                collection.Add(new QUARORIOPropertyItem(Resources.InkType_CanoniPFseriesInk, 0));
                _ink = 0;
                return collection;
            }
        }

        /// <summary>
        /// Combines both base media interfaces and adds the lock callback that the adapter's
        /// constructor sets and the custom-paper feed from MediaIntegration_Changed.
        /// </summary>
        public interface IMediaConfiguration : QUARORIO.Printers.Adapter.AdapterBase.IMediaConfiguration, QUARORIO.CP.Printer.PrinterBase.IMediaConfiguration
        {
            LockManualPaperSelectionDelegate LockManualPaperSelectionHandler { get; set; }
            void SetCustomPapers(List<CnPaper> papers);
        }

        public class MediaConfiguration : QUARORIO.Printers.Adapter.AdapterBase.MediaConfiguration, IMediaConfiguration
        {
            public LockManualPaperSelectionDelegate LockManualPaperSelectionHandler
            {
                get { return _handler; }
                set { _handler = value; }
            }

            private LockManualPaperSelectionDelegate _handler;

            #region QUARORIO.Printers.Adapter.AdapterBase

            //LockManualPaperSelectionDelegate
            public override bool LockManualPaperSelection(object target, PropertyInfo property)
            {
                if (_handler != null) return _handler(target, property);

                return base.LockManualPaperSelection(target, property);
            }

            /// <summary>
            /// Changes the settings before the base stores them, which is why the helper takes them
            /// by ref.
            /// </summary>
            protected override void PrinterTypeSettings_Set(PrinterTypeSettings value)
            {
                SetPrinterTypeSettings(ref value);
                base.PrinterTypeSettings_Set(value);
            }

            /// <summary>
            /// Collapses each borderless margin range to its minimum. For example, min 0 and max 3
            /// become 0 and 0, leaving no adjustable range.
            /// </summary>
            private void SetPrinterTypeSettings(ref PrinterTypeSettings printerTypeSettings)
            {
                printerTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMax = printerTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin;
                printerTypeSettings.VerticalBorderlessMargins.BorderlessMarginMax = printerTypeSettings.VerticalBorderlessMargins.BorderlessMarginMin;
            }

            /// <summary>
            /// Compares the paper type's original printer name with the capability papers and
            /// returns the first match's borderless flag. It returns false when there is no
            /// original name or no match.
            /// </summary>
            public override bool HasHorizontalBorderlessForPaperType(System.Guid paperTypeId)
            {
                PaperTypeClass currPaperType = this.Environment.PaperPool.GetPaperType(paperTypeId);
                if (string.IsNullOrEmpty(currPaperType.OrgPaperName)) 
                    return false;
                foreach (ICapPaper paper in InstanceConfiguration.ConfiguredPrinter.GetPrintingCapabilities().Papers)
                {
                    if (paper.Name == currPaperType.OrgPaperName) 
                        return (paper as ICnPaper).Borderless;
                }
                return false;
            }

            /// <summary>
            /// Only roll sizes can be borderless here. The width is converted to mm and scaled by
            /// ten, then compared with each capability size within ±1%. For example, a 24 inch roll
            /// gives 609.6 mm → 6096, which matches a size of 6100 (range 6039 to 6161).
            /// </summary>
            public override bool HasHorizontalBorderlessForPaperSize(System.Guid paperSizeId)
            {
                PaperSizeSettings paperSize = this.Environment.PaperPool.GetPaperSizeSettings(paperSizeId);
                if (paperSize == null) 
                    return false;
                if (!paperSize.Roll) 
                    return false;
                System.Guid mmId = this.Environment.Units.GetLengthUnitID(LengthUnit.mm);
                double width = this.Environment.Units.ConvertLength(paperSize.Unit, mmId, paperSize.Width);
                width *= 10;
                ICnPrinting printingCapabilities = InstanceConfiguration.ConfiguredPrinter.GetPrintingCapabilities() as ICnPrinting;
                if (printingCapabilities != null && printingCapabilities.BorderlessSizes != null) 
                {
                    foreach (ICapSize size in printingCapabilities.BorderlessSizes)
                    {
                        if (size.Size * 0.99 <= width && width <= size.Size * 1.01)
                            return true;
                    }
                }
                return false;
            }
            #endregion

            /// <summary>
            /// After the base sync, papers collected as unhandled by CreatePaperAssignment are
            /// reported under PrintingProfileMissing if that key is still free. A null dictionary,
            /// as passed by SetCustomPapers, skips reporting, and the result is always true.
            /// </summary>
            public override bool SyncPrinterAndDbMedias(ref Dictionary<MediaMgtResult, List<string>> dicReason2MediaNotLoadable)
            {
                base.SyncPrinterAndDbMedias(ref dicReason2MediaNotLoadable);

                if (dicReason2MediaNotLoadable == null) return true;

                if (_unhandledPapers.Count == 0) return true;
                MediaMgtResult mediaMgtResult = MediaMgtResult.PrintingProfileMissing;

                // The dictionary receives the list object itself, so later additions to
                // _unhandledPapers also show up in it.
                if (!dicReason2MediaNotLoadable.ContainsKey(mediaMgtResult))
                    dicReason2MediaNotLoadable.Add(mediaMgtResult, _unhandledPapers);

                return true;
            }
            /// <summary>
            /// Names of custom papers that have no parent paper. They accumulate across syncs, and
            /// nothing here removes them.
            /// </summary>
            private List<string> _unhandledPapers = new List<string>();
            private object _papersLock = new object();
            private List<CnPaper> _customPapers;
            /// <summary>
            /// An empty list keeps the previous custom papers. A non-empty list replaces them and
            /// triggers a resync, both under _papersLock.
            /// </summary>
            public void SetCustomPapers(List<CnPaper> papers)
            {
                lock (_papersLock)
                {
                    if (papers.Count > 0)
                    {
                        _customPapers = papers;
                        Dictionary<MediaMgtResult, List<string>> dicReason2MediaNotLoadable = null;
                        SyncPrinterAndDbMedias(ref dicReason2MediaNotLoadable);
                    }
                }
            }

            /// <summary>
            /// Base printer papers plus the names of the custom papers, read through the Paper
            /// alias.
            /// </summary>
            protected override List<string> GetNativePrinterPapers()
            {
                List<string> papers = base.GetNativePrinterPapers();

                if (_customPapers != null)
                    _customPapers.ForEach(delegate(CnPaper p) { papers.Add(((QUARORIOPaper)p).Name); });

                return papers;
            }

            /// <summary>
            /// Same list as the native papers, so custom papers count as assembly papers as well.
            /// </summary>
            protected override List<string> GetAssemblyPrinterPapers()
            {
                return GetNativePrinterPapers();
            }

            /// <summary>
            /// Returns null without custom papers. Otherwise it takes the first custom paper whose
            /// name starts with the media name, ignoring case, so "Matte" also matches "Matte
            /// Coated".
            /// </summary>
            protected override IPrinterPaper CreatePaperAssignment(string mediaName, System.Guid mediaKey)
            {
                if (_customPapers == null || _customPapers.Count == 0) return null;

                CnPaper icustom = _customPapers.Find(delegate(CnPaper p) { return ((QUARORIOPaper)p).Name.StartsWith(mediaName, System.StringComparison.InvariantCultureIgnoreCase); });
            
                // A custom paper without a parent paper cannot be assigned. Its name is recorded
                // once for the missing-profile report.
                if (icustom.ParentPaper == null)
                {
                    if (!_unhandledPapers.Contains(mediaName))
                        _unhandledPapers.Add(mediaName);
                    return null;
                }

                // Builds the advanced settings from the parent paper, links them to the parent and
                // to the media key, and attaches them to this printer type's paper assignment for
                // that key.
                CanonAdvancedPaper advancedpaper = Model.CreateAdvancedPaperUiFrontend(icustom.ParentPaper.Id) as CanonAdvancedPaper;

                advancedpaper.ParentPaper = icustom.ParentPaper.Id;
                advancedpaper.PaperType = mediaKey;

                IPrinterPaper paperassignment = this.Environment.PrinterPaperPool.GetPrinterInstancePaper(mediaKey, Model.PrinterTypeID, System.Guid.Empty);

                (paperassignment as IAdvancedPaperSettingsProvider).AdvancedSettings = advancedpaper as IAdvancedPaper;

                return paperassignment;
            }

            /// <summary>
            /// While selection is locked, which happens when synchronisation is active through the
            /// adapter's callback, and a paper type is set, the list is cut down to that one type
            /// so no other type can be chosen.
            /// </summary>
            protected override void CustomizePaperList(QUARORIOPropertyItemCollection paperCollection)
            {
                if (LockManualPaperSelection(null, null) && this.Environment.PaperPool != null)
                {
                    if (this.PaperType != System.Guid.Empty)
                    {
                        paperCollection.Clear();
                        paperCollection.Add(this.Environment.PaperPool.GetPaperTypeName(this.PaperType), this.PaperType);
                    }
                }
            }

        }

        /// <summary>
        /// Same signature as the ReadOnlySource callbacks, so the adapter's
        /// LockManualPaperSelection can be plugged in directly.
        /// </summary>
        public delegate bool LockManualPaperSelectionDelegate(object target, PropertyInfo property);

        public class PrintmodeConfigurationForCaliset : QUARORIO.Printers.Adapter.AdapterBase.PrintmodeConfigurationForCaliset
        {
            public override bool IsFormProofAvailable()
            {
                return false;
            }

            /// <summary>
            /// Needs the print mode's QuarorioPrintMode flag together with a licence. That licence
            /// is either DEVICE_LINK while the required calibration is DeviceICC, or DENSITY_SPOT
            /// on its own. Without a print mode, the result is false.
            /// </summary>
            public override bool IsDotProofAvailable()
            {
                CaliType caliType = this.GetRequiredCalibrationType();
                bool licenseAvailable = (Environment.ProductInfo.IsLicenseAvailable(Licenses.DEVICE_LINK) && caliType.CompareTo(CaliType.DeviceICC) == 0) || 
                        Environment.ProductInfo.IsLicenseAvailable(Licenses.DENSITY_SPOT);

                bool quarorioPrintModeValue = false;
                if (this.HwCalisetSettings.Printmode != null)
                {
                    quarorioPrintModeValue = this.HwCalisetSettings.Printmode.QuarorioPrintMode;
                }
                return quarorioPrintModeValue && licenseAvailable;
            }

            /// <summary>
            /// Printer pre-linearisation is needed only when the print mode requires the
            /// PreLinForCanonIPF extension; every other type needs none.
            /// </summary>
            protected override PreLinType RequiredPrelinTypeInternal
            {
                get
                {
                    if (this.HwCalisetSettings.Printmode.RequiredCaliType == ProfileExtensionType.PreLinForCanonIPF)
                        return PreLinType.Printer;
                    else
                        return PreLinType.None;
                }
            }

            /// <summary>
            /// Both domains are created once per type. The one with channels "r", "g", "b" is used
            /// for AppleWideGamutDevice calibration, and the default one for every other type.
            /// </summary>
            private static IInkColorDomain s_inkColorDomainQUARORIO = InkColorDomainFactory.Create("r", "g", "b");

            private static IInkColorDomain s_inkColorDomainCanon = InkColorDomainFactory.Create();

            public override QUARORIO.CP.Printer.IInkColorDomain CurrentChoosenInkColorDomain
            {
                get 
                {
                    return (GetRequiredCalibrationType() == CaliType.AppleWideGamutDevice) ? s_inkColorDomainQUARORIO : s_inkColorDomainCanon;
                }
            }
        }

        public class JobSettings : QUARORIO.Printers.Adapter.AdapterBase.JobSettings
        {
            [QUARORIODisplay("Paper Path", "Advanced", "The path of the media on the printer.",
            Priority = 10, SourceName = "GetPaperPathes", UpdatePropertyName = "PaperSize",
            ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "PaperPath",
            ReadOnlySource = "LockManualPaperSelection", CategoryNameSearchValue = "Advanced",
            DisplayDescriptionSearchValue = "PathOfMedia")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            public override PaperPath PaperPath
            {
                get 
                {
                    if (_paperPath == PaperPath.none)
                        _paperPath = PaperPath.Reel;
                    return _paperPath; 
                }
                set { _paperPath = value; }
            }

            /// <summary>
            /// The three paths that the paper status handler can also set: roll, manual single
            /// sheet and thick manual.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection() 
                    {{ Resources.PaperPath_Roll, PaperPath.Reel }, 
                     { Resources.PaperPath_Manual, PaperPath.SingleSheet}, 
                    { Resources.PaperPath_Thick, PaperPath.ThickManual }};
            }

            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", Priority = 11,
              ResourceType = typeof(Resources), DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Paper",
              DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            public virtual bool AutoCut
            {
                get 
                {
                    return this.HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings ? (this.HwJobSettings.HwPageSettings[0] as CnCpPrintJobPageHwSettings).AutoCut : true; 
                }
                set 
                {
                    if (this.HwJobSettings.HwPageSettings[0] is CnCpPrintJobPageHwSettings)
                        (this.HwJobSettings.HwPageSettings[0] as CnCpPrintJobPageHwSettings).AutoCut = value;
                }
            }
        }

        /// <summary>
        /// Marks the model as supporting advanced papers and as needing printer pre-linearisation
        /// before calibration.
        /// </summary>
        public class PrinterModelCapabilities : QUARORIO.Printers.Adapter.AdapterBase.PrinterModelCapabilities
        {
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }

            public override QUARORIO.BasicTypes.States.PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                get
                {
                    return PreLinType.Printer;
                }
            }
        }
    }
}
