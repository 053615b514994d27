/*
 * Polls a Mutoh printer's status over SNMP and decodes it into identity strings, numeric status
 * values and ink states. ReadStatus fetches one string value from a fixed object ID and splits it
 * into KEY:value pairs with ParseMessage, which takes Success from the NIF value. When that
 * succeeds, ReadStatus decodes the STATUS value into id/length/data items. One lock guards all
 * cached state, and the getters decode from the cache on every read.
 * EstablishStatusRequestConnection must run before ReadStatus because it creates the agent that
 * ReadStatus queries.
 */
using System;
using QUARORIO.PrnShared.Api;
using System.Net.Sockets;
using QUARORIO.CP;
using System.Collections.Generic;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Mutoh.Status
{
    /// <summary>
    /// Connection object for Mutoh printers - contains connection and communication logic
    /// </summary>
    internal class MutohStatusServer : IMutohStatusServer, IDisposable
    {
        #region Enumerations

        /// <summary>
        /// Ids used in the STATUS value. Each item's two-hex-digit id is cast straight to this
        /// enum, so the member order (0 to 10) must line up with the ids the printer sends.
        /// </summary>
        public enum MutohStatusItemIdEnum : int
        {
            StatusVersion = 0,
            OperatingState,
            CommunicationChannel,
            InkType,
            InkEmptyState,
            InkCapacity,
            InkRemaining,
            PrintAreaWidth,
            HeatingDevTemperature,
            HeatingDevCtrlState,
            RemainingMedia
        }

        #endregion

        #region Static Fields

        private const string _objectIdConstStr  = "1.3.6.1.4.1.25816.3.2.1.1";
        /// <summary>
        /// Timeout passed to the SNMP get in ReadStatus.
        /// </summary>
        private const int _timeout              = 1000;
        private const string _manufacturerKeyConstStr = "MFG";
        private const string _commandsKeyConstStr = "CMD";
        private const string _modelKeyConstStr  = "MDL";
        private const string _classKeyConstStr  = "CLASS";
        private const string _versionKeyConstStr = "VER";
        private const string _statusKeyConstStr = "STATUS";
        private const string _serialNoKeyConstStr = "SN";
        private const string _networkInformationKeyConstStr = "NIF";
        private const string _panelAppVersionConstStr = "PANEL";

        #endregion

        #region Instance Fields

        object _statusLock                  = new object();
        private SNMPAgent _agent            = null;
        /// <summary>
        /// KEY:value pairs from the last parsed message, cleared and refilled by ParseMessage.
        /// </summary>
        private Dictionary<string, string> _messages = new Dictionary<string, string>();
        /// <summary>
        /// Items decoded from the STATUS value, kept as raw hex text. ParseStatusItem converts them
        /// to numbers on demand.
        /// </summary>
        private Dictionary<MutohStatusItemIdEnum, string> _statusItems = new Dictionary<MutohStatusItemIdEnum, string>();
        /// <summary>
        /// Zero means success. The field starts at 0, so Success is true before any message
        /// carrying a NIF value has been read.
        /// </summary>
        private int _networkStatus;
        /// <summary>
        /// Last raw reply that parsed successfully. An identical reply is skipped so the cached
        /// items are not rebuilt.
        /// </summary>
        private string _oldMessage;
        private int[] _nozzleCartrigeMap;

        #endregion

        #region Properties

        /// <summary>
        /// Property containing information about printer, from printer test page
        /// </summary>
        public string Manufacturer
        {
            get
            {
                lock  (_statusLock)
                {
                    // Each identity getter tests for the PANEL key and returns "?" when it is
                    // absent.
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_manufacturerKeyConstStr] : "?";
                }
            }
        }   

        public string SupportedCommands
        {
            get
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_commandsKeyConstStr] : "?";
                }
            }
        }

        /// <summary>
        /// Property containing information about model of printer, from printer test page
        /// </summary>
        public string Model
        {
            get
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_modelKeyConstStr] : "?";
                }
            }
        }

        /// <summary>
        /// Property containing information about class of printer, from printer test page
        /// </summary>
        public string DeviceClass
        {
            get
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_classKeyConstStr] : "?";
                }
            }
        }

        /// <summary>
        /// Property containing information about version of firmware of printer, from printer test page
        /// </summary>
        public string Version
        {
            get
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_versionKeyConstStr] : "?";
                }
            }
        }

        /// <summary>
        /// Property containing information about serial number of printer
        /// </summary>
        public string SerialNo
        {
            get 
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_serialNoKeyConstStr] : "?";
                }
            }
        }

        /// <summary>
        /// Property containing information about version of panel software of printer
        /// </summary>
        public string PanelVersion
        {
            get
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_panelAppVersionConstStr] : "?";
                }
            }
        }

        /// <summary>
        /// Property containing information about network preferences of printer
        /// </summary>
        public string NetworkInformation
        {
            get
            {
                lock (_statusLock)
                {
                    return _messages.ContainsKey(_panelAppVersionConstStr) ? _messages[_networkInformationKeyConstStr] : "?";
                }
            }
        }

        public MutohStatusInkStatus InkStatus
        {
            get
            {
                lock (_statusLock)
                {
                    // A new parse on every read, done under the lock. Until a successful read has
                    // filled all four ink items, an unparsed ink status is returned.
                    MutohStatusInkStatus inkStatus = new MutohStatusInkStatus(_nozzleCartrigeMap);
                    if (_statusItems.ContainsKey(MutohStatusItemIdEnum.InkType) && _statusItems.ContainsKey(MutohStatusItemIdEnum.InkEmptyState) && _statusItems.ContainsKey(MutohStatusItemIdEnum.InkCapacity) && _statusItems.ContainsKey(MutohStatusItemIdEnum.InkRemaining))
                    {
                        inkStatus.Parse(_statusItems[MutohStatusItemIdEnum.InkType], _statusItems[MutohStatusItemIdEnum.InkEmptyState], _statusItems[MutohStatusItemIdEnum.InkCapacity], _statusItems[MutohStatusItemIdEnum.InkRemaining]);
                    }
                    return inkStatus;
                }
            }
        }

        #endregion

        #region MutohStatusServer Members

        /// <summary>
        /// Creates the SNMP agent through which data will be exchanged.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="ctx"></param>
        public virtual void EstablishStatusRequestConnection(string address, ExecutionContextDual ctx)
        {
            if (ctx.IsCancelled())
            {
                return;
            }

            // Port 161 is the standard SNMP agent port. Each call replaces any earlier agent,
            // while a cancelled context leaves the previous agent (or null) in place.
            _agent = new SNMPAgent(address, 161);
            if(_agent == null)
            {
                throw new ArgumentException();
            }
        }

        public virtual void ReadStatus()
        {            
            lock(_statusLock)
            {
                try
                {
                    SNMPObject statusInfo = new SNMPObject(_objectIdConstStr);
                    string status = statusInfo.GetSimpleValue(_agent, _timeout);

                    // An unchanged reply leaves the decoded items and the network status exactly
                    // as they were.
                    if (_oldMessage == status)
                    {
                        return;
                    }

                    // ParseMessage clears and refills _messages. Success therefore reflects this
                    // reply's NIF value when it has one, and the previous value otherwise.
                    ParseMessage(status);
                    if (Success)
                    {
                        // A reply without a STATUS key throws here and is handled by the catch
                        // below. If Success is false, _oldMessage is not updated, so the same
                        // reply is parsed again on the next call.
                        ParsePrinterStatusString(_messages[_statusKeyConstStr]);
                        _oldMessage = status;
                    }
                }
                catch
                {
                    // Any failure lands here: the SNMP get, a duplicate key, or a malformed status
                    // item. The lock is already held by this thread and C# locks are re-entrant,
                    // so this nested lock does not block. Clearing _oldMessage forces the next
                    // reply to be parsed even if it matches the last good one. Only OperatingState
                    // and PrintAreaWidth are overwritten with defaults; every other item keeps
                    // whatever is in the cache.
                    lock (_statusLock)
                    {
                        _oldMessage = String.Empty;

                        const string defaultOperationStatus = "80000000";
                        const string defaultPrintAreaWidth  = "0";
                        
                        if(_statusItems.ContainsKey(MutohStatusItemIdEnum.OperatingState))
                        {
                            _statusItems[MutohStatusItemIdEnum.OperatingState] = defaultOperationStatus;
                        }
                        else
                        {
                            _statusItems.Add(MutohStatusItemIdEnum.OperatingState, defaultOperationStatus);
                        }

                        if (_statusItems.ContainsKey(MutohStatusItemIdEnum.PrintAreaWidth))
                        {
                            _statusItems[MutohStatusItemIdEnum.PrintAreaWidth] = defaultPrintAreaWidth;
                        }
                        else
                        {
                            _statusItems.Add(MutohStatusItemIdEnum.PrintAreaWidth, defaultPrintAreaWidth);
                        }
                    }
                }
            }
        }

        public virtual bool Success
        {
            get
            {
                lock(_statusLock)
                {
                    return _networkStatus == 0;
                }
            }
        }

        public virtual int OperatingState
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(MutohStatusItemIdEnum.OperatingState);
                }
            }
        }

        public virtual int PrintAreaWidth
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(MutohStatusItemIdEnum.PrintAreaWidth);
                }
            }
        }

        public virtual int RemainingMedia
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(MutohStatusItemIdEnum.RemainingMedia);
                }
            }
        }

        public virtual int HeatingDevTemperature
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(MutohStatusItemIdEnum.HeatingDevTemperature);
                }
            }
        }

        public virtual int HeatingDevControlState
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(MutohStatusItemIdEnum.HeatingDevCtrlState);
                }
            }
        }

        public virtual bool IsHeatingDeviceON
        {
            get
            {
                // Reads through HeatingDevControlState, which takes the lock. Any nonzero control
                // state counts as on, and a missing item reads as 0 and so as off.
                return HeatingDevControlState != 0;
            }
        }

        /// <summary>
        /// Called from ReadStatus inside the lock, and takes no lock of its own. It splits on ';'
        /// into entries and each entry on ':' into key and value, skipping entries with an empty
        /// key or value. Example: "MFG:X;MDL:Y;" gives MFG→X and MDL→Y, and the trailing empty
        /// entry is dropped. A repeated key makes Dictionary.Add throw, which ReadStatus turns into
        /// its default state.
        /// </summary>
        public void ParseMessage(string message)
        {
            string[] messages = message.Split(';');
            if (messages.Length == 0)
            {
                return;
            }

            _messages.Clear();
            foreach (string stringPair in messages)
            {
                string[] valuePairs = stringPair.Split(':');
                if (!string.IsNullOrEmpty(valuePairs[0]) && !string.IsNullOrEmpty(valuePairs[1]))
                {
                    _messages.Add(valuePairs[0], valuePairs[1]);
                }
            }

            // NIF is optional; without it, _networkStatus keeps its previous value.
            if (_messages.ContainsKey(_networkInformationKeyConstStr))
            {
                ParseNetworkInformationString(_messages[_networkInformationKeyConstStr]);
            }
        }

        /// <summary>
        /// The array is stored as given, without a lock, and each later InkStatus read passes it to
        /// a new MutohStatusInkStatus.
        /// </summary>
        public void SetInkMappings(int[] nozzleCartrigeMap)
        {
            _nozzleCartrigeMap = nozzleCartrigeMap;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Decodes a run of items. Each item is two hex digits of id, two hex digits giving the
        /// data length, then that many data characters. Example: "0302AB0104FFFF" gives
        /// InkType→"AB" and OperatingState→"FFFF". Null or empty input keeps the previous items.
        /// Otherwise the old items are cleared first, so a failure part way leaves only the items
        /// decoded before it.
        /// </summary>
        private void ParsePrinterStatusString(string status)
        {
            if(string.IsNullOrEmpty(status))
            {
                return;
            }

            _statusItems.Clear();
            try
            {
                int index = 0;
                while(index < status.Length)
                {
                    string idString = status.Substring(index, 2);
                    index += idString.Length;

                    string lengthString = status.Substring(index, 2);
                    index += lengthString.Length;
                    string data = status.Substring(index, int.Parse(lengthString, System.Globalization.NumberStyles.HexNumber));
                    index += data.Length;

                    _statusItems.Add((MutohStatusItemIdEnum)int.Parse(idString, System.Globalization.NumberStyles.HexNumber), data);
                }
            }
            catch
            {
                // Any failure, including a truncated item or a repeated id, is rethrown as
                // ArgumentException, which ReadStatus catches.
                throw new ArgumentException("ParsePrinterStatusString encountered an invalid status string.");
            }
        }

        private void ParseNetworkInformationString(string networkInformation)
        {
            // Set to 1 first, so a NIF value that fails to parse leaves Success false. The parse
            // exception still propagates to ReadStatus.
            _networkStatus = 1;
            _networkStatus = int.Parse(networkInformation, System.Globalization.NumberStyles.HexNumber);
        }
        
        private int ParseStatusItem(MutohStatusItemIdEnum statusItem)
        {
            if(_statusItems.ContainsKey(statusItem))
            {
                // Data is hex, e.g. "1A" gives 26. A missing item reads as 0, and non-hex data
                // throws to the caller.
                return int.Parse(_statusItems[statusItem], System.Globalization.NumberStyles.HexNumber);
            }
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Returns fixed values for OperatingState, PrintAreaWidth and RemainingMedia and does no
    /// network work. Members not overridden still read the base cache, which this ReadStatus never
    /// fills. They therefore return 0, "?" or an empty ink list, and Success stays true.
    /// </summary>
    internal class MutohStatusServerLocal : MutohStatusServer
    {
        #region MutohStatusServer Members

        public override void EstablishStatusRequestConnection(string address, ExecutionContextDual ctx)
        {
        }

        public override void ReadStatus()
        {
        }

        public override int OperatingState
        {
            get
            {
                return 0x20000000;
            }
        }

        public override int PrintAreaWidth
        {
            get
            {
                return 1625;
            }
        }

        public override int RemainingMedia
        {
            get
            {
                //printer not supports this feature, it is here just for compatibility
                return 0;
            }
        }
        #endregion
    }

    internal class MutohStatusServerFactory
    {
        #region Intance Fields
        /// <summary>
        /// One static holder shared by GetStatusServer and Release. How instances are created and
        /// kept is decided by InstanceHolder.
        /// </summary>
        static InstanceHolder<IMutohStatusServer> s_statusServer = new InstanceHolder<IMutohStatusServer>();
        #endregion

        #region Factory method
        public static IMutohStatusServer GetStatusServer(Type type)
        {
            return s_statusServer.GetInstance(type);
        }
        #endregion

        #region Methods
        public static void Release()
        {
            s_statusServer.RealeaseInstance();
        }
        #endregion
    }
}
