/*
 * Keeps a snapshot of a printer's reported state that several threads can read, and turns raw
 * values into application types. The Update methods take numeric state and error codes, ink levels
 * and paper width and height. Under _statusLock they map these to PrinterStatusEnum,
 * PrinterExtendedErrorStatus, display ink items and right-margin offsets, and the overridden
 * getters read the same fields under the same lock. UpdateError branches on the _printStatus
 * written by UpdateStatus, so a poll should update status before errors. EstablishConnection, also
 * reached through OnConnectionChanged, creates the remote-access object only for spooler
 * connections in the CONNECTED state.
 */
using BasicTools.Logging;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace QUARORIO.Printers
{
    internal class HPLFPbase : AdapterBase
    {
        #region nested classes

        //------------------ nested classes: -----------------------------

        public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset
        {

            #region Attributes

            #endregion

            #region Interface

            #endregion

        }

        #endregion

        #region Fields

        /// <summary>
        /// Serialises creating, cancelling and closing _remoteAccessObj in InitRemoteAccessObject.
        /// </summary>
        protected object _remoteAccessLock = new object();
        /// <summary>
        /// Stays null until InitRemoteAccessObject succeeds, and is reset to null when its
        /// initialisation throws.
        /// </summary>
        protected QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote _remoteAccessObj = null;
        /// <summary>
        /// Guards the status, error, ink and paper fields below. Every Update method and every
        /// locked getter takes it.
        /// </summary>
        protected readonly object _statusLock = new object();
        /// <summary>
        /// The status that readers see. UpdateStatus leaves it unchanged while _errorEx holds
        /// FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED.
        /// </summary>
        protected QUARORIO.CP.Printer.PrinterStatusEnum _printStatus = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
        protected QUARORIO.CP.Printer.PrinterErrorStatus _printerError;
        /// <summary>
        /// Always receives the latest mapped status, even while that error keeps _printStatus
        /// unchanged.
        /// </summary>
        protected QUARORIO.CP.Printer.PrinterStatusEnum _printStatusSaved = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
        /// <summary>
        /// Null until the first UpdateInk call with a non-null ink set; GetInks returns it as it
        /// is.
        /// </summary>
        protected List<QUARORIO.CP.Printer.InkBiDirItem> _inkInfo;
        /// <summary>
        /// Zero means no width has been reported. PrinterMediumSize then returns an empty string,
        /// and UpdatePaperSize computes no right offset.
        /// </summary>
        protected int _printerPaperWidth = 0;
        protected int _printerPaperHeight = 0;
        /// <summary>
        /// The current extended error. While it is FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED, neither
        /// UpdateStatus nor UpdateError overwrites it or _printStatus.
        /// </summary>
        protected QUARORIO.CP.Printer.PrinterExtendedErrorStatus _errorEx;
        /// <summary>
        /// Always receives the latest error that UpdateError mapped, even while the value above is
        /// held.
        /// </summary>
        protected QUARORIO.CP.Printer.PrinterExtendedErrorStatus _errorExSaved;

        #endregion

        #region non-public

        #region Interface

        public override List<QUARORIO.CP.Printer.InkBiDirItem> GetInks()
        {
            return _inkInfo;
        }

        public override QUARORIO.CP.Printer.PrinterStatusEnum PrintStatus { get { lock (_statusLock) { return _printStatus; } } }

        public override QUARORIO.CP.Printer.PrinterErrorStatus PrinterError { get { lock (_statusLock) { return _printerError; } } }

        /// <summary>
        /// With a width of 610, the result is the resource format string filled with 610 and "mm".
        /// </summary>
        public override string PrinterMediumSize
        {
            get
            {
                lock (_statusLock)
                {
                    if (_printerPaperWidth == 0)
                        return string.Empty;

                    return string.Format(Resources.Output_FastArea_MediaWidth, _printerPaperWidth, "mm");
                }
            }
        }

        /// <summary>
        /// The result depends only on the type of the current connection: spooler, TCP/IP, or
        /// anything else (idle).
        /// </summary>
        public override QUARORIO.CP.Printer.BiDirInfoStatus GetStatus()
        {
            if (CurrentConnection is QUARORIO.CP.Printer.PrinterSpoolerConnection)
               return QUARORIO.CP.Printer.BiDirInfoStatus.ePRINTSRV_OK;
            else if (CurrentConnection is QUARORIO.CP.Printer.PrinterTcpipConnection)
                return QUARORIO.CP.Printer.BiDirInfoStatus.eTCPIP_OK;
            else
               return QUARORIO.CP.Printer.BiDirInfoStatus.eBIDIRINFO_IDLE;            
        }

        #endregion

        #region Utils

        /// <summary>
        /// Rebuilds the whole ink list from the reported ink set. A null argument or a null
        /// InkSetStatus returns early and keeps the previous list.
        /// </summary>
        protected virtual void UpdateInk(PrinterStatusInkSet inkSetStatus)
        {
            if (inkSetStatus?.InkSetStatus == null)
            {
                return;
            }

            lock (_statusLock)
            {
                // The new list is filled completely before it replaces _inkInfo, so _inkInfo never
                // holds a half-built list.
                List<QUARORIO.CP.Printer.InkBiDirItem> inkInfos = new List<QUARORIO.CP.Printer.InkBiDirItem>();
    
                foreach (QUARORIO.PrnShared.Api.Printer.IInkStatus curInk in inkSetStatus.InkSetStatus)
                {
                    QUARORIO.CP.Printer.InkBiDirItem item = new QUARORIO.CP.Printer.InkBiDirItem();

                    item.Level = curInk.Level;
                    item.Color = curInk.Color;


                    // Each reported colour gets a swatch colour and a localised name. Some colours
                    // share a swatch: Black, MatteBlack and PhotoBlack are all black, and
                    // LightBlack and Gray are both gray.
                    switch (item.Color)
                    {
                        case QUARORIO.CP.Printer.InkColorEnum.LightCyan:
                            item.InkColor = Color.LightCyan;
                            item.DisplayName = Resources.InkCol_LightCyan;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Cyan:
                            item.InkColor = Color.Cyan;
                            item.DisplayName = Resources.InkCol_Cyan;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.LightMagenta:
                            item.InkColor = Color.FromArgb(255, 255, 224, 255);
                            item.DisplayName = Resources.InkCol_LightMagenta;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Magenta:
                            item.InkColor = Color.Magenta;
                            item.DisplayName = Resources.InkCol_Magenta;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Yellow:
                            item.InkColor = Color.Yellow;
                            item.DisplayName = Resources.InkCol_Yellow;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.LightBlack:
                            item.InkColor = Color.Gray;
                            item.DisplayName = Resources.InkCol_LightBlack;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Black:
                            item.InkColor = Color.Black;
                            item.DisplayName = Resources.InkCol_Black;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.MatteBlack:
                            item.InkColor = Color.Black;
                            item.DisplayName = Resources.InkCol_MatteBlack;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Orange:
                            item.InkColor = Color.Orange;
                            item.DisplayName = Resources.InkCol_Orange;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Red:
                            item.InkColor = Color.Red;
                            item.DisplayName = Resources.InkCol_Red;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Violet:
                            item.InkColor = Color.Violet;
                            item.DisplayName = Resources.InkCol_Violet;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.LightLightBlack:
                            item.InkColor = Color.LightGray;
                            item.DisplayName = Resources.InkCol_LightLightBlack;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Green:
                            item.InkColor = Color.Green;
                            item.DisplayName = Resources.InkCol_Green;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.White:
                            item.InkColor = Color.White;
                            item.DisplayName = Resources.InkCol_White;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Gloss:
                            item.InkColor = Color.Transparent;
                            item.DisplayName = Resources.InkCol_Gloss;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.MetallicSilver:
                            item.InkColor = Color.FromArgb(255, 51, 51, 51);
                            item.DisplayName = Resources.InkCol_MetallicSilver;
                            break;



                        // The maintenance tank is listed as an ink item with a white swatch, next
                        // to the real inks.
                        case QUARORIO.CP.Printer.InkColorEnum.MaintenanceTank:
                            item.InkColor = Color.White;
                            item.DisplayName = Resources.InkCol_MaintenanceTank;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Chromaticred:
                            item.InkColor = Color.Red;
                            item.DisplayName = Resources.InkCol_ChromaticRed;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Chromaticgreen:
                            item.InkColor = Color.Green;
                            item.DisplayName = Resources.InkCol_ChromaticGreen;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.PhotoBlack:
                            item.InkColor = Color.Black;
                            item.DisplayName = Resources.InkCol_PhotoBlack;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Chromaticblue:
                            item.InkColor = Color.Blue;
                            item.DisplayName = Resources.InkCol_ChromaticBlue;
                            break;
                        case QUARORIO.CP.Printer.InkColorEnum.Gray:
                            item.InkColor = Color.Gray;
                            item.DisplayName = Resources.InkCol_Gray;
                            break;
                        // Any colour without its own case gets a transparent swatch.
                        default:
                            item.InkColor = Color.Transparent;
                            item.DisplayName = Resources.InkCol_Gloss;
                            break;
                    }


                    inkInfos.Add(item);
                }

                _inkInfo = inkInfos;
            }
        }

        /// <summary>
        /// paperStatus must not be null, because its width is read without a check.
        /// </summary>
        protected void UpdatePaper(PrinterStatusPaper paperStatus)
        {
            lock (_statusLock)
            {
                // The size-changed event is raised only when the reported width differs from the
                // stored one. It is raised inside the lock, before the new width is stored, and it
                // always carries -1.0.
                if (_printerPaperWidth != paperStatus.PaperSizeWidth)
                {
                    double last = -1.0;
                    OnPrinterPaperSizeChanged(new QUARORIO.CP.Printer.PritnerPaperSizeEventArgs(PrinterID, last));
                }

                _printerPaperWidth = paperStatus.PaperSizeWidth;
                _printerPaperHeight = paperStatus.PaperSizeHeight;
            }

            // Called after the lock is released. UpdatePaperSize takes _statusLock itself and
            // derives offsets from the width stored just above.
            UpdatePaperSize();
        }

        /// <summary>
        /// Sets the right offset so that media wider than the loaded paper is cut to the paper
        /// width. It returns early when there is no paper pool or no selected paper size.
        /// </summary>
        protected override void UpdatePaperSize()
        {
            lock (_statusLock)
            {
                if (PaperPool == null)
                    return;

                if (Media.PaperSize == Guid.Empty)
                    return;

                QUARORIO.CPTypes.Printer.PrinterDynamicalMarginOffset offsets = Media.DynamicalMarginOffset;
                // The reset runs before the zero-width check, so when no width has been reported
                // the method returns right after clearing the offsets.
                offsets.Reset();

                if (_printerPaperWidth == 0)
                    return;


                QUARORIO.CP.Printer.PrinterJobSettings printerType = PrinterTypePool.CreatePrinterJobSettingsFromType(PrinterTypeID);
                QUARORIO.CPTypes.PaperSettings.PaperSizeSettings mediaSize = PaperPool.GetPaperSizeSettings(Media.PaperSize);

                #region cut media if to small

                // The roll's right margin from the printer-type settings only decides whether the
                // loaded width is usable; it is not subtracted from the offset.
                double y = printerType.Media.PrinterTypeSettings.RollMargins.RollMarginRight;
                // Example: media width 914, loaded width 610, right margin 5. Since 610 − 5 > 0,
                // OffsetRight = 914 − 610 = 304.
                if (_printerPaperWidth - y > 0.0)
                    offsets.OffsetRight = mediaSize.Width - _printerPaperWidth;
                else
                    offsets.OffsetRight = 0.0;

                // Clamps negative offsets. Example: media width 500 on a 610 paper gives −110,
                // which becomes 0, so narrower media is never widened.
                if (offsets.OffsetRight < 0.0)
                    offsets.OffsetRight = 0.0;
                
                #endregion
            }
        }

        /// <summary>
        /// Maps the printer's numeric state to PrinterStatusEnum. Codes without a case, such as 1
        /// or 8, map to Unknown.
        /// </summary>
        protected virtual void UpdateStatus(int printerState)
        {

            lock (_statusLock)
            {
                QUARORIO.CP.Printer.PrinterStatusEnum status = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
                switch (printerState)
                {
                    case 0:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Offline;
                        break;

                    case 2:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Busy;
                        break;

                    case 3:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Printing;
                        break;

                    case 4:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Ready;
                        break;

                    case 5:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Sleeping;
                        break;

                    case 6:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.IODATA_PAUSED;
                        break;

                    case 7:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.MANUALFEED;
                        break;

                    // Code 10 maps to Ready like code 4, and codes 12 and 15 both map to
                    // Initializing.
                    case 10:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Ready;
                        break;

                    case 11:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.WAIT_FOR_SHEET;
                        break;

                    case 12:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Initializing;
                        break;

                    case 14:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.SUPPLIES;
                        break;

                    case 15:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Initializing;
                        break;

                    case 18:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.IODATA_FINISHING;
                        break;

                    case 19:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.READY_FOR_PROOF;
                        break;

                    default:
                        status = QUARORIO.CP.Printer.PrinterStatusEnum.Unknown;
                        break;
                }

                // While the FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED error is held, the visible
                // status stays frozen. The saved status still follows every update, so the latest
                // value stays available.
                if (_errorEx != QUARORIO.CP.Printer.PrinterExtendedErrorStatus.FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED)
                    _printStatus = status;
                _printStatusSaved = status;
            }
        }


        /// <summary>
        /// Maps a numeric error code only while the current status is Offline. In any other status
        /// the call clears all errors instead, so UpdateStatus must run first within a poll.
        /// </summary>
        protected virtual void UpdateError(int printerError)
        {
            lock (_statusLock)
            {
                if (_printStatus == QUARORIO.CP.Printer.PrinterStatusEnum.Offline)
                {
                    // Starts at NoError, so codes without their own mapping, including the bare
                    // cases below, leave no error set.
                    QUARORIO.CP.Printer.PrinterExtendedErrorStatus errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.NoError;


                    switch (printerError)
                    {
                        case 0:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.COMMUNICATION;
                            break;

                        case 1:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.TEST;
                            break;

                        case 2:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.FAN_PROBLEM;
                            break;

                        case 4:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.INK_OUT;
                            break;

                        case 5:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.INK_EMPTY;
                            break;

                        case 6:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.INK_PROBLEM;
                            break;

                        // Several codes share one error: 1 and 7 both map to TEST, 34 and 45 to
                        // PAPER_NO_LOAD_TRAY, 16 and 46 to PLATEN_PROBLEM, and 65 and 81 to
                        // SCAN_CALI.
                        case 7:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.TEST;
                            break;

                        case 9:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.MAINTENANCE_REQUIRED;
                            break;

                        case 10:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.MAINTENANCE_URGENT;
                            break;

                        case 14:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_CUT_PROBLEM;
                            break;

                         case 16:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PLATEN_PROBLEM;
                             break;

                         case 23:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_TYPE_UNSUPPORTED;
                             break;

                         case 24:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_SIZE_UNSUPPORTED;
                             break;

                         case 26:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.STATION_FAILURE;
                             break;

                         case 34:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_NO_LOAD_TRAY;
                             break;

                         case 36:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_NO_REMOVE_TRAY;
                             break;

                         case 38:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_NO_SET_TRAY;
                             break;

                         case 39:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_NO_LIST_TRAY;
                             break;

                         case 40:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_NO_TRAY_SELECT;
                             break;

                        case 45:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PAPER_NO_LOAD_TRAY;
                            break;

                         case 46:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.PLATEN_PROBLEM;
                             break;

                         case 54:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.INK_OUT_COMBINATION;
                             break;

                         case 60:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_MAIN;
                             break;

                         case 61:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_MOTOR;
                             break;

                         case 62:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_SENSOR;
                             break;

                         case 63:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_SOURCE;
                             break;

                         case 65:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_CALI;
                             break;

                         case 66:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_FILM;
                             break;

                         case 67:
                             errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_SET;
                             break;

                        case 81:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.SCAN_CALI;
                            break;

                        // Codes 12, 82, 99 and 108 leave errorEx at NoError, the same result as
                        // the default branch.
                        case 12:
                            break;

                        case 82:
                            break;

                        case 99:
                            break;

                        case 108:
                            break;

                        default:
                            errorEx = QUARORIO.CP.Printer.PrinterExtendedErrorStatus.NoError;
                            break;
                    }

                    // The held error is overwritten only if it is not
                    // FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED. The trace is written only when
                    // SwitchToError returns true.
                    if (_errorEx != QUARORIO.CP.Printer.PrinterExtendedErrorStatus.FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED)
                    {
                        _errorEx = errorEx;
                        if (SwitchToError(errorEx))
                        {
                            this.Trace(TraceLevels.Error, "new error set: " + errorEx.ToString());
                        }
                    }                    
                    // Always updated, so the latest mapped error is kept even while the held one
                    // blocks _errorEx.
                    _errorExSaved = errorEx;
                }
                else
                {
                    this.Trace(TraceLevels.Verbose, "no error, so cleaning up error list...");
                    ClearAllErrors();
                }
            }
        }

        /// <summary>
        /// An event handler with the standard signature that just repeats EstablishConnection.
        /// </summary>
        public void OnConnectionChanged(object sender, EventArgs e)
        {
            EstablishConnection();
        }

        /// <summary>
        /// When not connected, MakeConnectionSettings runs only during initializing, and every
        /// other state does nothing. When connected, only a spooler connection gets a remote-access
        /// object; a TCP/IP connection needs nothing here.
        /// </summary>
        public override void EstablishConnection()
        {
            if (InitStatus != QUARORIO.CP.Printer.PrinterInitStatus.CONNECTED)
            {
                if (InitStatus == QUARORIO.CP.Printer.PrinterInitStatus.initializing)
                    MakeConnectionSettings();
                return;
            }

            if (CurrentConnection is QUARORIO.CP.Printer.PrinterSpoolerConnection)
                InitRemoteAccessObject();
            
        }


        /// <summary>
        /// CurrentConnection must be a PrinterSpoolerConnection, because the cast below throws
        /// otherwise. It returns true when a new remote object was created and initialised with
        /// GetInitXML, and false after an exception.
        /// </summary>
        public bool InitRemoteAccessObject()
        {
            QUARORIO.CP.Printer.PrinterSpoolerConnection conn = (QUARORIO.CP.Printer.PrinterSpoolerConnection)CurrentConnection;

            lock (_remoteAccessLock)
            {
                // An existing object is cancelled and closed before it is replaced. These calls
                // are outside the try, so their exceptions reach the caller.
                if (_remoteAccessObj != null)
                {
                    _remoteAccessObj.cancel();
                    _remoteAccessObj.close();
                }

                try
                {
                    _remoteAccessObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
                    string xml = GetInitXML();
                    _remoteAccessObj.init(xml, true);
                }
                catch (Exception ex)
                {
                    this.Trace(TraceLevels.Error, "HPLFPbase::InitRemoteAccessObject(): " + ex.Message);
                    // A failed init leaves the field null rather than holding an uninitialised
                    // object, so later code sees that no remote access exists.
                    _remoteAccessObj = null;
                    return false;
                }
            }

            return true;
        }

        #endregion

        #endregion Non-public

    }

}
