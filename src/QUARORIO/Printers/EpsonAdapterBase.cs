/*
 * Caches the live state of a bidirectional printer link: the printer state, the extended error,
 * ink levels and the reported medium width and height. It exposes that state through getters that
 * lock. UpdateStatus and UpdateError translate raw numeric codes into the program's enums, while
 * UpdateInk and UpdatePaper turn status objects into display items and paper sizes, and each of
 * them writes under _statusLock. UpdateError reads the state stored by UpdateStatus, so its
 * outcome depends on which of the two ran last. EstablishConnection, which also runs when a
 * connection setting changes, rebuilds the remote access object for print-queue connections under
 * a separate lock and hands it to the maintenance objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared;
using QUARORIO.CPTypes.Printer;

using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Printers
{
    internal class EpsonAdapterBase : QUARORIO.Printers.Adapter.AdapterBase
    {
        #region members

        /// <summary>
        /// Replaced as a whole by InitRemoteAccessObject, and set to null when initialisation
        /// fails.
        /// </summary>
        protected QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote _remoteAccessObj;

        /// <summary>
        /// Guards only the replacement of _remoteAccessObj. It is separate from _statusLock, so
        /// status reads never wait while the remote object is cancelled, closed and rebuilt.
        /// </summary>
        protected object _remoteAccessLock = new object();

        /// <summary>
        /// Taken by the PrintStatus, PrinterError and PrinterMediumSize getters and by every update
        /// method here, so the status fields are read and written as one consistent set.
        /// </summary>
        protected readonly object _statusLock = new object();

        // Printer status info
        protected QUARORIO.CP.Printer.PrinterStatusEnum _printStatus = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
        /// <summary>
        /// Written on every UpdateStatus call, whereas _printStatus only follows the printer while
        /// _errorEx is not Unknown.
        /// </summary>
        protected QUARORIO.CP.Printer.PrinterStatusEnum _printStatusSaved = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown; 
        
        /// <summary>
        /// Returned by PrinterError; this class only reads it.
        /// </summary>
        protected PrinterErrorStatus _printerError;
        /// <summary>
        /// Swapped for a new list by each UpdateInk call and never changed in place; null until the
        /// first update.
        /// </summary>
        protected List<QUARORIO.CP.Printer.InkBiDirItem> _inkInfo;

        /// <summary>
        /// Zero means no width has been reported. In that case PrinterMediumSize returns an empty
        /// string and UpdatePaperSize computes no offset.
        /// </summary>
        protected int _printerPaperWidth;
        protected int _printerPaperHeight;

        // currently selected error, when printState == jamming or error etc.
        protected PrinterExtendedErrorStatus _errorEx;
        // to rool back if printman stat switches in absolute light
        protected PrinterExtendedErrorStatus _errorExSaved ;
        #endregion
        #region functions

        /// <summary>
        /// Returns the current list without locking. UpdateInk swaps in a fresh list rather than
        /// changing the old one, so a caller keeps a stable snapshot.
        /// </summary>
        public override List<QUARORIO.CP.Printer.InkBiDirItem> GetInks()
        {
            return _inkInfo;
        }
      
        /// <summary>
        /// Read under _statusLock, so it never sees a state from an UpdateStatus call that is only
        /// partly done.
        /// </summary>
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

        public override string PrinterMediumSize
        {
            get
            {
                lock (_statusLock)
                {
                    // Example: a reported width of 610 is formatted with the resource pattern as
                    // 610 with the unit "mm". The height is never shown.
                    if (_printerPaperWidth == 0) return string.Empty;
                    return string.Format(QUARORIO.Localized.Resources.Properties.Resources.Output_FastArea_MediaWidth, _printerPaperWidth, "mm");
                }
            }
        }

        /// <summary>
        /// A print-queue connection reads all bidirectional data and a TCP/IP connection reads
        /// none. Any other connection, and also no connection (is is false for null), falls back to
        /// reading the medium only.
        /// </summary>
        public override QUARORIO.CP.Printer.BiDirInfoStatus GetStatus()
        {
            // depends on connection type (PrinterConnectionBase)
            if (CurrentConnection is PrinterSpoolerConnection)
            {
                return BiDirInfoStatus.ReadAll;
            }
            else if (CurrentConnection is PrinterTcpipConnection)
            {
                return BiDirInfoStatus.NoBiDir;
            }
            return BiDirInfoStatus.ReadMedium;
        }

        protected virtual void UpdateInk(PrinterStatusInkSet inkSetStatus)
        {
            // A missing status object or ink set leaves the previous ink list untouched.
            if (inkSetStatus == null || inkSetStatus.InkSetStatus == null) return;
            lock (_statusLock)
            {
                // Filled separately and assigned only at the end, so _inkInfo only ever holds a
                // complete list.
                List<QUARORIO.CP.Printer.InkBiDirItem> inks = new List<InkBiDirItem>();
                foreach (IInkStatus inkSt in inkSetStatus.InkSetStatus)
                {
                    InkBiDirItem ink = new InkBiDirItem();
                    ink.Level = inkSt.Level;
                    
                    ink.Color = inkSt.Color;
                    // Maps each ink color to a swatch color and a localized name. A color without
                    // a case keeps a transparent swatch and gets no display name here.
                    switch (ink.Color)
                    {
                        case QUARORIO.CP.Printer.InkColorEnum.LightCyan:
                            ink.InkColor = Color.LightCyan;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_LightCyan;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Cyan:
                            ink.InkColor = Color.Cyan;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Cyan;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.LightMagenta:
                            ink.InkColor = Color.FromArgb(255, 255, 224, 255);
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_LightMagenta;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Magenta:
                            ink.InkColor = Color.Magenta;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Magenta;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Yellow:
                            ink.InkColor = Color.Yellow;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Yellow;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.LightBlack:
                            ink.InkColor = Color.Gray;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_LightBlack;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Black:
                            ink.InkColor = Color.Black;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Black;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.MatteBlack:
                            ink.InkColor = Color.Black;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_MatteBlack;
                            break;

                        // Epson LFP-only colors
                        case QUARORIO.CP.Printer.InkColorEnum.Orange:
                            ink.InkColor = Color.Orange;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Orange;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Red:
                            ink.InkColor = Color.Red;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Red;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Violet:
                            ink.InkColor = Color.Violet;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Violet;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.LightLightBlack:
                            ink.InkColor = Color.LightGray;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_LightLightBlack;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Green:
                            ink.InkColor = Color.Green;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Green;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.White:
                            ink.InkColor = Color.White;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_White;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.Gloss:
                            ink.InkColor = Color.Transparent;
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_Gloss;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.MetallicSilver:
                            ink.InkColor = Color.FromArgb(0xFF,51,51,51);
                            ink.DisplayName = Localized.Resources.Properties.Resources.InkCol_MetallicSilver;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.MaintenanceTank:
                            // The maintenance tank and the not-available entry both use a white
                            // swatch, and their names are set through the BiDirItemBase view of
                            // the item.
                            ink.InkColor = Color.White;
                            ((BiDirItemBase)ink).DisplayName =
                                Localized.Resources.Properties.Resources.InkCol_MaintenanceTank;
                            break;

                        case QUARORIO.CP.Printer.InkColorEnum.InfoNotAvail:
                            ink.InkColor = Color.White;
                            ((BiDirItemBase)ink).DisplayName =
                                "Information Not Available";
                            break;

                        default:
                            ink.InkColor = Color.Transparent;
                            break;
                    }
                    inks.Add(ink);
                }
                _inkInfo = inks;
            }
        }

        protected void UpdatePaper(PrinterStatusPaper paperStatus)
        {
            lock (_statusLock)
            {
                // The old width is compared before it is overwritten, so the paper-size event
                // fires only when the width changes, and its handlers run while _statusLock is
                // held. A change in height alone raises nothing.
                if (_printerPaperWidth != paperStatus.PaperSizeWidth)
                {
                    double newSize = paperStatus.PaperSizeWidth;
                    OnPrinterPaperSizeChanged(new PritnerPaperSizeEventArgs(PrinterID, newSize));//Event for caliset M
                }
                _printerPaperWidth = paperStatus.PaperSizeWidth;
                _printerPaperHeight = paperStatus.PaperSizeHeight;
            }
            // Runs after the lock is released; UpdatePaperSize takes the lock again itself.
            UpdatePaperSize();
        }

        protected override void UpdatePaperSize()
        {
            lock (_statusLock)
            {
                // While no paper pool or paper size is set, nothing is reset, so the previous
                // margin offset stays in place.
                if (PaperPool == null || this.Media.PaperSize == Guid.Empty) return;

                PrinterDynamicalMarginOffset dmg = Media.DynamicalMarginOffset;
                // The reset comes before the width check, so with an unreported printer width (0)
                // the offset ends up cleared.
                dmg.Reset();
                if (_printerPaperWidth == 0) return;
                // The right roll margin comes from fresh job settings built for this printer type,
                // not from the current media.
                PrinterJobSettings printerTypeObj = PrinterTypePool.CreatePrinterJobSettingsFromType(PrinterTypeID);
                PaperSizeSettings paperSizeInfo = PaperPool.GetPaperSizeSettings(Media.PaperSize);
                double margin = printerTypeObj.Media.PrinterTypeSettings.RollMargins.RollMarginRight;
                // Example: configured width 914, reported width 610, margin 5. Since 605 is
                // positive, OffsetRight is 914 - 610 = 304. If the printer reports 1118 instead,
                // the result -204 is clamped to 0 below. A reported width no larger than the
                // margin gives 0 directly.
                if ((_printerPaperWidth - margin) > 0)
                {
                    dmg.OffsetRight = paperSizeInfo.Width - _printerPaperWidth;
                }
                else
                {
                    dmg.OffsetRight = 0.0;
                }
                if (dmg.OffsetRight < 0) dmg.OffsetRight = 0.0;
            }
        }

        public class PrintmodeConfigurationForCaliset : QUARORIO.Printers.Adapter.AdapterBase.PrintmodeConfigurationForCaliset
        {}

        /// <summary>
        /// Translates the numeric printer state into the state enum. Codes without a case, such as
        /// 1, 8 or 9, give Unknown. Example: 2 becomes PrintActive and 11 becomes Paused.
        /// </summary>
        protected virtual void UpdateStatus(int printerState)
        {
            lock (_statusLock)
            {
                QUARORIO.CP.Printer.PrinterStatusEnum _status = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
                switch (printerState)
                {
                    case 0:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.Error;
                        break;
                    case 2:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.PrintActive;
                        break;
                    case 3:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.CancelingPrint;
                        break;
                    case 4:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.Aborting;
                        break;
                    case 5:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.InkAdjusting;
                        break;
                    case 6:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.LoadActive;
                        break;
                    case 7:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.FeedActive;
                        break;
                    case 10:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.JobReceiving;
                        break;
                    case 11:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.Paused;
                        break;
                    case 12:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.IdJobReceiving;
                        break;
                    case 14:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.PlateHeating;
                        break;
                    case 15:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.Drying;
                        break;
                    case 18:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.Dryt;
                        break;
                    case 19:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.PrintingStop;
                        break;
                    default:
                        _status = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
                        break;
                }
                // While _errorEx is Unknown, the visible state stays as it is and only the saved
                // copy below follows the printer.
                if (_errorEx != PrinterExtendedErrorStatus.Unknown)
                {
                    _printStatus = _status;
                }
                _printStatusSaved = _status; // always save status
            }
        }

        /// <summary>
        /// Only acts while the visible state is Error. In any other state it clears all errors and
        /// leaves _errorEx and _errorExSaved as they were.
        /// </summary>
        protected virtual void UpdateError(int printerError)
        {
            lock (_statusLock)
            {
                if (_printStatus == QUARORIO.CP.Printer.PrinterStatusEnum.Error)
                {
                    PrinterExtendedErrorStatus error = PrinterExtendedErrorStatus.NoError;
                    // Several codes share a meaning: 1 and 7 give BoxOpened, 16 and 46 give
                    // DevelExchange, 34 and 45 give ImageDataJamming, and 65 and 81 give
                    // ServiceCallError5. Codes 12, 82, 99 and 108, and every unlisted code, give
                    // NoError.
                    switch (printerError)
                    {
                        case 0:
                            error = PrinterExtendedErrorStatus.WateTankFull;
                            break;
                        case 1:
                            error = PrinterExtendedErrorStatus.BoxOpened;
                            break;
                        case 2:
                            error = PrinterExtendedErrorStatus.Scrape;
                            break;
                       case 4:
                            error = PrinterExtendedErrorStatus.DustBoxFull;
                            break;
                       case 5:
                            error = PrinterExtendedErrorStatus.DevelEmptyZero;
                            break;
                       case 6:
                            error = PrinterExtendedErrorStatus.FixerEmptyZero;
                            break;
                       case 7:
                            error = PrinterExtendedErrorStatus.BoxOpened; // pairing => box opened
                            break;
                       case 9:
                            error = PrinterExtendedErrorStatus.FixerReplacement;
                            break;
                       case 10:
                            error = PrinterExtendedErrorStatus.DevelReplacement;
                            break;
                       case 14:
                            error = PrinterExtendedErrorStatus.DevelAlarm; // like devel empty
                            break;
                       case 16:
                            error = PrinterExtendedErrorStatus.DevelExchange;
                            break;
                       case 23:
                            error = PrinterExtendedErrorStatus.ConfirmPlateNumber;
                            break;
                       case 24:
                            error = PrinterExtendedErrorStatus.ConfirmPlateSize;
                            break;
                       case 26:
                            error = PrinterExtendedErrorStatus.ConfirmRecycleTank;
                            break;
                       case 34:
                            error = PrinterExtendedErrorStatus.ImageDataJamming; // like not accepted print data
                            break;
                       case 36:
                            error = PrinterExtendedErrorStatus.PrinterTemperatureError;
                            break;
                       case 38:
                            error = PrinterExtendedErrorStatus.ImageDataErrorJobCanceled;
                            break;
                       case 39:
                            error = PrinterExtendedErrorStatus.UsedDevelTankHolderPairingError;
                            break;
                       case 40:
                            error = PrinterExtendedErrorStatus.UsedFixerTankHolderPairingError;
                            break;
                       case 45:
                            error = PrinterExtendedErrorStatus.ImageDataJamming; // like not accepted print data
                            break;
                       case 46:
                            error = PrinterExtendedErrorStatus.DevelExchange;
                            break;
                       case 54:
                            error = PrinterExtendedErrorStatus.RollExpired; // media is maybe realy that
                            break;
                       case 60:
                            error = PrinterExtendedErrorStatus.PrinterError;
                            break;
                       case 61:
                            error = PrinterExtendedErrorStatus.PrinterError2;
                            break;
                       case 62:
                            error = PrinterExtendedErrorStatus.ServiceCallError;
                            break;
                       case 63:
                            error = PrinterExtendedErrorStatus.ServiceCallError4;
                            break;
                       case 65:
                            error = PrinterExtendedErrorStatus.ServiceCallError5;
                            break;
                       case 66:
                            error = PrinterExtendedErrorStatus.ServiceCallError2;
                            break;
                       case 67:
                            error = PrinterExtendedErrorStatus.ServiceCallError3;
                            break;
                       case 81:
                            error = PrinterExtendedErrorStatus.ServiceCallError5;
                            break;
                        case 12:
                            break;
                        case 82:
                            break;
                        case 99:
                            break;
                        case 108:
                            break;
                        default:
                            error = PrinterExtendedErrorStatus.NoError;
                            break;
                    }
                    // Mirrors UpdateStatus: an Unknown _errorEx is never overwritten here, and
                    // while it stays Unknown it also stops UpdateStatus from changing
                    // _printStatus. Only the saved error follows the printer.
                    if (_errorEx != PrinterExtendedErrorStatus.Unknown)
                    {
                        _errorEx = error;
                        // SwitchToError is called on every update made in the Error state, even
                        // when the code has not changed, and the trace is written only when it
                        // returns true.
                        if (SwitchToError(error))
                            this.Trace(TraceLevels.Error, "new error set: " + error.ToString());
                    }
                    _errorExSaved = error; // always save errors
                }
                else
                {
                    this.Trace(TraceLevels.Verbose, "no error, so cleaning up error list...");
                    ClearAllErrors();
                }
            }
        }
    
        #endregion

        /// <summary>
        /// Matches the EventHandler shape of ConnectionChanged and rebuilds the link through
        /// EstablishConnection.
        /// </summary>
        public void OnConnectionChanged(object sender, EventArgs e)
        {
            this.EstablishConnection();
        }

        /// <summary>
        /// Maintain connection to the printer.
        /// Used by scheduler.
        /// </summary>
        public override void EstablishConnection()
        {
 	        // An adapter that is not yet initialised only gets its connection settings prepared;
 	        // no remote object is created on this call.
 	        if (InitStatus == PrinterInitStatus.NotInitialized)
            {
                this.MakeConnectionSettings();
                return;
            }
            if (InitStatus != PrinterInitStatus.Initialized)
            {
                // only try to reintialize if not in ICC_MNG 
                return;
            }

            // Other connection types get no remote object here.
            if (CurrentConnection is PrinterSpoolerConnection)
            {
                // Each call builds a new remote object after closing the old one. Entries in
                // _maintenanceList that are not EpsonMaintenanceObject are skipped.
                InitRemoteAccessObject();
                for (int i = 0; i < _maintenanceList.Count; i++) 
                {
                    if (_maintenanceList[i] is EpsonMaintenanceObject)
                    {
                        ((EpsonMaintenanceObject)_maintenanceList[i]).UpdateRemoteAccessObject(_remoteAccessObj);
                    }
                }
            }
        }

        /// <summary>
        /// Precondition: CurrentConnection must be a PrinterSpoolerConnection, or the cast throws
        /// InvalidCastException before anything is closed; EstablishConnection checks this first.
        /// If creating or initialising the new object throws, the error is traced, _remoteAccessObj
        /// is set to null and the method returns false.
        /// </summary>
        public bool InitRemoteAccessObject()
        {
            PrinterSpoolerConnection conObj = (PrinterSpoolerConnection) CurrentConnection;
            lock (_remoteAccessLock)
            {
                if (_remoteAccessObj != null)
                {
                    //Cancel any sync operation within the remote so it will fail fast
                    _remoteAccessObj.cancel();
                    //Close requesting the remoteObj to close all handles
                    _remoteAccessObj.close();
                }
                try
                {
                    // The old object is closed before the new one exists, so a failed creation
                    // leaves no remote object rather than a closed one.
                    _remoteAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
                    string dummy = GetInitXML();
                    _remoteAccessObj.init(dummy, true);
                }
                catch (Exception e)
                {
                    Trace(TraceLevels.Error, "EpsonBase::InitRemoteAccessObject(): " + e.Message);
                    _remoteAccessObj = null;
                    return false; 
                }
            }
            
            return true;
        }
    }
}
