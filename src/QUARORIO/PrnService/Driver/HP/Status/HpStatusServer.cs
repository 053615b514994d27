/*
 * Polls an HP printer over its web status service and maps the answer onto properties: engine
 * state, the first error alert, cartridge levels, loaded media size and media id.
 * EstablishStatusRequestConnection has to run first, because ReadStatus and ReadJobStatus take the
 * address and credentials it stores. It builds an SNMP agent only when its connection parameters
 * change. Both reads serialize on one lock, block on the asynchronous request, and on any failure
 * send a wake-up HTTP request. The ink and heater containers are created once and exposed by
 * reference, so readers see them refilled in place.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Security;

using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnService.Driver.Common;
using System.Linq;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.HP;

namespace QUARORIO.PrnService.Driver.HP.Status
{
    class HpStatusServer : IHpStatusServer, IDisposable
    {
        public static readonly string OID_ENTERPRISE_HP = "1.3.6.1.4.1.1248.";
        /// <summary>
        /// The enterprise prefix ends with a dot, so appending a relative path to it yields a
        /// complete dotted OID.
        /// </summary>
        public static readonly string OID_PRN_STATUS = OID_ENTERPRISE_HP + "1.2.2.1.1.1.4.1";

        static readonly byte[] STATUS_PREFIX = Encoding.ASCII.GetBytes("@BDC ST2\r\n");// @BDC ST2<CR><LF>

        #region class members and properties
        /// <summary>
        /// ReadStatus and ReadJobStatus both lock on this, so a status refresh and a job refresh
        /// never update the properties at the same time.
        /// </summary>
        readonly object _statusLock = new object();
        SNMPAgentBase _agent;

        /// <summary>
        /// Remembers the SNMP properties and port the current agent was built with. It starts as
        /// the default struct, with null properties and port 0.
        /// </summary>
        ConnPar _agentConnPar;

        /// <summary>
        /// These instances are readonly and never replaced: a refresh clears and refills their
        /// lists, so any reference a caller holds stays current.
        /// </summary>
        readonly HpStatusInkStatus _inkStatus = new HpStatusInkStatus();
        readonly HpStatusHeaterStatus _heaterStatus = new HpStatusHeaterStatus();
        #endregion


        /// <summary>
        /// Ink Status property
        /// </summary>
        public HpStatusInkStatus InkStatus
        {
            get { return _inkStatus; }
        }

        /// <summary>
        /// Only ReadJobStatus sets this, and only to true; nothing here resets it to false.
        /// </summary>
        public virtual bool IsCanceled
        {
            get;
            private set;
        }

        public virtual int PaperWidth
        {
            get;
            private set;
        }

        public virtual int PaperLength
        {
            get;
            private set;
        }

        public virtual byte[] Hid
        {
            get;
            private set;
        }

        /// <summary>
        /// -1 means no successful read yet or a failed last read; otherwise it holds an HPStateId
        /// value cast to int.
        /// </summary>
        public virtual int PrinterState
        {
            get;
            private set;
        } = -1;

        /// <summary>
        /// -1 until a read finds an error state with at least one error alert. A later read without
        /// such an alert keeps the previous value, unless the read fails, which resets it to -1.
        /// </summary>
        public virtual int PrinterError
        {
            get;
            private set;
        } = -1;

        public virtual int RemainingWiper
        {
            get;
            private set;
        }

        public HpStatusHeaterStatus HeaterStatus
        {
            get { return _heaterStatus; }
        }

        /// <summary>
        /// Holds 0 when the media id of the first paper path is missing or not an integer.
        /// </summary>
        public virtual int CustomPaperNo
        {
            get;
            private set;
        }

        public virtual string CurrentJobName
        {
            get;
            private set;
        }

        public virtual Guid CurrentJobId
        {
            get;
            private set;
        }

        public virtual string Address
        {
            get;
            private set;
        }

        public virtual string Username
        {
            get;
            private set;
        }

        public virtual string Password
        {
            get;
            private set;
        }

        private void AddInkStatusItem(IInkStatus i)
        {
            InkStatus.AddInkItem(i);
        }

        /// <summary>
        /// Cancellation is checked first, so a cancelled context leaves the address, the
        /// credentials and the agent unchanged.
        /// </summary>
        public virtual void EstablishStatusRequestConnection(SNMPV3Properties properties, string address, int port, ExecutionContextDual ctx, string username = "", string password = "")
        {
            if (ctx.IsCancelled())
            {
                return;
            }

            Address = address;
            Username = username;
            Password = password;

            // The address is not part of ConnPar, so only a change of SNMP properties or port
            // replaces the agent. For example, a first call with null properties and port 0 equals
            // the default ConnPar, no agent is built, and the check below throws.
            var newConnPar = new ConnPar { _properties = properties, _port = port };
            if (!newConnPar.Equals(_agentConnPar))
            {
                // Null properties select an SNMP v1 agent on the address alone, and the port is
                // not passed to it; otherwise a v3 agent gets the properties, address and port.
                _agent = properties != null ? new SNMPAgentV3(properties, address, port) : new SNMPAgent(address, VersionCode.V1);
                _agentConnPar = newConnPar;
            }

            // Reached only when no agent has ever been built. The exception carries no message.
            if (_agent == null)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Cleared when a status read fails; nothing in this class reads it.
        /// </summary>
        string _oldMessage;

        public virtual void ReadStatus()
        {
            lock (_statusLock)
            {
                try
                {
                    // Blocks on the asynchronous request through Result, so the lock is held for
                    // the whole network round trip. A failure surfaces as an exception and is
                    // handled by the outer catch.
                    var status = LFP.WebAccess.Serviceability.GetHPZStatus(Address, LFP.WebAccess.HPRequestType.RequestType.open_status, default(Guid)).Result;

                    PrinterState = GetStatus(status.PrinterStatus.PrintEngine);

                    // Only alerts whose severity is exactly "Error" (a case-sensitive match)
                    // count. If none exist, the state drops to Idle and PrinterError keeps its
                    // previous value.
                    if (PrinterState == (int)HPStateId.Error)
                    {
                        var alerts = status.PrinterStatus.Alerts.Alert.Where(i => { return i.Severity == "Error"; }).ToList();
                        if (alerts.Count > 0)
                            PrinterError = GetAlert(alerts[0]);
                        else
                            PrinterState = (int)HPStateId.Idle;
                    }

                    // The cartridge list is cleared before refilling, so if the read fails partway
                    // the list stays empty or partly filled. Maintenance items are not touched.
                    InkStatus.ResetInkList();
                    GetInkSet(status).ForEach(i => { InkStatus.AddInkItem(i); });
                    // Only the first paper path is read. XmlConvert parses with invariant culture,
                    // so a dot is always the decimal separator.
                    var width = System.Xml.XmlConvert.ToDouble(status.PrinterStatus.PaperLoadedInfo.PaperPath[0].MediaWidth);
                    var length = System.Xml.XmlConvert.ToDouble(status.PrinterStatus.PaperLoadedInfo.PaperPath[0].MediaLength);
                    var factor = System.Xml.XmlConvert.ToDouble(status.PrinterStatus.PaperLoadedInfo.PaperPath[0].MediaFactorForInches);

                    // The media value divided by its units-per-inch factor gives inches, and
                    // multiplying by 25.4 gives millimetres, rounded down. For example, a width of
                    // 24000 with factor 1000 gives 24 inches, 609.6 mm, stored as 609.
                    PaperWidth = (int)Math.Floor(width / factor * 25.4);
                    PaperLength = (int)Math.Floor(length / factor * 25.4);

                    // A bad or missing media id is absorbed here so it does not discard the state,
                    // ink and size values already set.
                    try
                    {
                        CustomPaperNo = System.Xml.XmlConvert.ToInt32(status.PrinterStatus.PaperLoadedInfo.PaperPath[0].MediaTypeSelected.Media.MediumId);
                    }
                    catch
                    {
                        CustomPaperNo = 0;
                    }
                    return;
                }
                catch
                {
                    // Any failure, including one from the blocking request, ends here: the state
                    // and error go back to -1 so consumers see an unknown printer.
                    Logger.LogDetail($"HpStatusServer: Failed to read new status");
                    _oldMessage = string.Empty;
                    PrinterState = -1;
                    PrinterError = -1;
                    // The wake-up request is started but not awaited, so its outcome and any
                    // exception it raises are not observed here.
                    var wake = new Remoting.http.HPZHttpRequest().WakeupAsync(Address, Username, Password);
                }
            }
        }

        /// <summary>
        /// Refreshes cancellation and job id from the accounting data for the given job. The same
        /// lock keeps it from overlapping ReadStatus.
        /// </summary>
        public virtual void ReadJobStatus(Guid jobId)
        {
            lock (_statusLock)
            {
                try
                {
                    var status = LFP.WebAccess.Serviceability.GetHPZStatus(Address, LFP.WebAccess.HPRequestType.RequestType.open_accounting, jobId).Result;

                    // Only the first accounting entry is checked. A status value of 3 sets
                    // IsCanceled, and any other value leaves it as it was.
                    if (int.Parse(status.JobsAccountingInfo.AccountingInfoList[0].JOBSTATUS.Value) == 3)
                        IsCanceled = true;

                    // Guid.Parse throws on a malformed UUID, which sends control to the catch and
                    // keeps the previous CurrentJobId.
                    CurrentJobId = Guid.Parse(status.JobsAccountingInfo.AccountingInfoList[0].UUID.Value);
                }
                catch
                {
                    // On failure no property is reset here, unlike in ReadStatus; the old job
                    // values remain and a wake-up request is sent.
                    var wake = new Remoting.http.HPZHttpRequest().WakeupAsync(Address, Username, Password);
                }
            }
        }

        /// <summary>
        /// Maps the engine status string to an HPStateId with a case-sensitive match, so unlisted
        /// or differently cased strings become Unknown. Any activity name other than "NoActivity"
        /// then overrides the result with Paused. For example, "WithAlerts" during an activity
        /// gives Paused, so ReadStatus skips its error-alert branch. A null Activity throws, and
        /// ReadStatus catches it.
        /// </summary>
        private int GetStatus(LFP.WebAccess.PrintEngine printEngine)
        {
            HPStateId result = HPStateId.Unknown;

            switch (printEngine.Status)
            {
                case "Awake":
                    result = HPStateId.Idle;
                    break;
                case "Sleep":
                    result = HPStateId.Stand_By;
                    break;
                case "Unreachable":
                    result = HPStateId.Unknown;
                    break;
                case "TurnOff":
                    result = HPStateId.ShutDown;
                    break;
                case "LegacyUserReportedTopLevelStatus":
                    result = HPStateId.Unknown;
                    break;
                case "WithAlerts":
                    result = HPStateId.Error;
                    break;
                case "BusyWithActivities":
                    result = HPStateId.Paused;
                    break;
                case "WithSystemErrors":
                    result = HPStateId.Error;
                    break;
                case "NotInitialized":
                    result = HPStateId.Unknown;
                    break;
                default:
                    result = HPStateId.Unknown;
                    break;
            }
            if (printEngine.Activity.Name != "NoActivity")
                result = HPStateId.Paused;

            return (int)result;
        }

        /// <summary>
        /// Maps an alert id to an HPErrorId by case-sensitive string match. The initial value is
        /// always overwritten: a null alert or an unlisted id gives Undef. Most cartridge ids give
        /// ReplaceInkCartridge, while "CartridgeLow" and "CartridgeVeryLow" give ReplaceInk.
        /// Printhead and maintenance-kit ids give ServicePrinter, and the network-related ids give
        /// NoError.
        /// </summary>
        private int GetAlert(LFP.WebAccess.Alert alert)
        {
            HPErrorId result = HPErrorId.ReplaceInkCartridge;
            if (alert != null)
            {
                switch (alert.AlertID)
                {
                    case "CartridgeEmpty":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeError":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeExpired":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeLow":
                        result = HPErrorId.ReplaceInk;
                        break;
                    case "CartridgeMissing":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeNonHP":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeAltered":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeReseat":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeVeryLow":
                        result = HPErrorId.ReplaceInk;
                        break;
                    case "CartridgeWrongModel":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeWrongRegion":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeInSafeStopMode":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "CartridgeWarning":
                        result = HPErrorId.ReplaceInkCartridge;
                        break;
                    case "PrintheadMissing":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadReplace":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadReplacementIncomplete":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadReseat":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadTestSeparately":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadWrong":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadMonitorPQ":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadRecover":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadAlignmentCalibrationIncomplete":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadCleaningKitNotPresent":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadCleaningKitLevelAlmostReached":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PrintheadCleaningKitLevelReached":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "CleaningContainerNotPresent":
                        result = HPErrorId.ReplaceCleaningContainer;
                        break;
                    case "CleaningContainerLevelAlmostReached":
                        result = HPErrorId.ReplaceCleaningContainer;
                        break;
                    case "CleaningContainerLevelReached":
                        result = HPErrorId.ReplaceCleaningContainer;
                        break;
                    case "MediaInputDrawerJamOpened":
                        result = HPErrorId.PaperJam;
                        break;
                    case "MediaInputDrawerOpened":
                        result = HPErrorId.RollPaperMissing;
                        break;
                    case "CoverOpen":
                        result = HPErrorId.PrinterCoverOpen;
                        break;
                    case "MediaJam":
                        result = HPErrorId.PaperJam;
                        break;
                    case "MediaInputInTrayAlmostOutOfMedia":
                        result = HPErrorId.AddmorePrintMedias;
                        break;
                    case "MediaInputInTrayIncorrectlyLoaded":
                        result = HPErrorId.MediaCutterOpen;
                        break;
                    case "MediaInputInTrayInvalidWidth":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayOutOfMedia":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayLengthExhausted":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayNotCalibrated":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayNotColorProfiled":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayNotColorCalibrated":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayNotAdvanceCalibrated":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayBadLengthPlots":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayBadMediaMovements":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTrayHardwareError":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputInTraySensitiveMedia":
                        result = HPErrorId.Error;
                        break;
                    case "MediaInputIncorrectlyLoaded":
                        result = HPErrorId.NoMediaLoaded;
                        break;
                    case "MediaInputOutOfMedia":
                        result = HPErrorId.AddmorePrintMedias;
                        break;
                    case "MediaOutputDeviceDisabled":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceCableDisconnected":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceCommError":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceError":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceDetached":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceOpened":
                        result = HPErrorId.OutputCoverOpen;
                        break;
                    case "MediaOutputDeviceFull":
                        result = HPErrorId.OutputCoverOpen;
                        break;
                    case "MediaOutputDeviceCollectPrintedPages":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceJobWaitingPrintedPagesCollected":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceAlmostOutOfTabs":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceOutOfTabs":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceAlmostFull":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceUpdatingFirmware":
                        result = HPErrorId.Error;
                        break;
                    case "MediaOutputDeviceInitializing":
                        result = HPErrorId.PrinterInitializing;
                        break;
                    case "MediaOutputDeviceWarmingUp":
                        result = HPErrorId.PrinterInitializing;
                        break;
                    case "MediaOutputDeviceOfflineFold":
                        result = HPErrorId.OutputCoverOpen;
                        break;
                    case "MediaOutputBinAlmostFull":
                        result = HPErrorId.SwitchPrinterOff;
                        break;
                    case "MediaOutputBinFull":
                        result = HPErrorId.Optimizing;
                        break;
                    case "MediaOutputBinOpened":
                        result = HPErrorId.BinCoverOpen;
                        break;
                    case "MediaOutputBinError":
                        result = HPErrorId.BinCoverOpen;
                        break;
                    case "JobsOnHoldForConflict":
                        result = HPErrorId.NoError;
                        break;
                    case "MediaSingleInTrayMode":
                        result = HPErrorId.Error;
                        break;
                    case "PreventiveMaintenanceKitThresholdAlmostReached":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "PreventiveMaintenanceKitThresholdReached":
                        result = HPErrorId.ServicePrinter;
                        break;
                    case "FirmwareUpdateAvailableForDownload":
                        result = HPErrorId.FirmwarUpatde;
                        break;
                    case "FirmwareUpdateReadyToInstall":
                        result = HPErrorId.FirmwarUpatde;
                        break;
                    case "InternetConnectionNotPosible":
                        result = HPErrorId.NoError;
                        break;
                    case "EthernetCableDisconected":
                        result = HPErrorId.NoError;
                        break;
                    case "IpAddressDuplicated":
                        result = HPErrorId.NoError;
                        break;
                    default:
                        result = HPErrorId.Undef;
                        break;
                }
            }
            else
            {
                result = HPErrorId.Undef;
            }

            return (int)result;
        }

        /// <summary>
        /// A settable IInkStatus used to return web-service cartridge data, whose level is already
        /// a percentage, unlike the byte-based item type.
        /// </summary>
        public class HPZInkStatus : IInkStatus
        {
            public InkColorEnum Color { get; set; }

            public int Level { get; set; }
        }


        /// <summary>
        /// Builds one ink item per cartridge in the order the service lists them. Callers get a new
        /// list and add its items themselves.
        /// </summary>
        private List<IInkStatus> GetInkSet(LFP.WebAccess.Serviceability HPZStatus)
        {
            List<IInkStatus> inkSet = new List<IInkStatus>();
            foreach (var cartridge in HPZStatus.PrinterStatus.Cartridges.Cartridge)
            {
                InkColorEnum c;
                // Spaces are removed and the parse ignores case, so "Light Cyan" becomes
                // LightCyan. Unmatched names give None. Enum.TryParse also accepts numeric
                // strings.
                if (!Enum.TryParse(cartridge.Color.Replace(" ", ""), true, out c))
                {
                    c = InkColorEnum.None;
                }

                HPZInkStatus ink = new HPZInkStatus()
                {
                    Color = c,
                    Level = (int)(Convert.ToDouble(cartridge.InkLevel) / Convert.ToDouble(cartridge.Capacity) * 100)
                };
                inkSet.Add(ink);
            }

            return inkSet;
        }



        /// <summary>
        /// Compared through the default struct Equals, which checks both fields, so the agent is
        /// rebuilt only when the SNMP properties or the port differ.
        /// </summary>
        struct ConnPar
        {
            public SNMPV3Properties _properties;
            public int _port;
        }

        public void Dispose()
        {

        }
    }


}
