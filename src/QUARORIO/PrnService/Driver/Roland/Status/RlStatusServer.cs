/*
 * Polls a printer for its status through an SNMPAgent and turns the reply into typed values.
 * ReadStatus fetches one string value for a fixed object id and splits it into key/value pairs. It
 * reads the network status from the NIF pair and, when that status is zero, decodes the STATUS
 * pair into numbered items. ReadStatus and every getter use the same lock around the two
 * dictionaries. EstablishStatusRequestConnection creates the agent that ReadStatus uses, and
 * RlStatusServerLocal replaces both with no-ops and fixed values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland.Status
{
    internal class RlStatusServer : IRlStatusServer, IDisposable
    {
        /// <summary>
        /// These are the ids of the items inside the STATUS string. The numeric values must match
        /// the two-digit hex ids in the reply, because ParsePrinterStatusString casts the parsed
        /// number directly to this enum.
        /// </summary>
        public enum RlStatusItemIdEnum
        {
            StatusVersion = 0,
            OperatingState = 1,
            CommunicationChannel = 2,
            InkType = 3,
            InkEmptyState = 4,
            InkCapacity = 5,
            InkRemaining = 6,
            PrintAreaWidth = 7,
            HeatingDevTemperature = 8,
            HeatingDevCtrlState = 9,
            RemainingMedia = 10,
            PrintingAreaLength = 11, //Summarized for MPX-640
            PrintingAreaWidth = 12, //Summarized for MPX-640
            TableHeight = 13,
            RotaryUnit = 14
        }

        private const string _objectIdConstStr = "1.3.6.1.4.1.25816.3.2.1.1";
        private const int    _timeout = 1000;

        private const string _manufacturerKeyConstStr = "MFG";
        private const string _commandsKeyConstStr = "CMD";
        private const string _modelKeyConstStr = "MDL";
        private const string _classKeyConstStr = "CLASS";
        private const string _versionKeyConstStr = "VER";
        private const string _statusKeyConstStr = "STATUS";
        private const string _serialNoKeyConstStr = "SN";
        private const string _networkInformationKeyConstStr = "NIF";
        private const string _panelAppVersionConstStr = "PANEL";

        private SNMPAgent _agent;
        /// <summary>
        /// Guards _messages, _statusItems, _networkStatus and _oldMessage; the getters take it even
        /// for single reads.
        /// </summary>
        private object _statusLock = new object();
        private Dictionary<string, string> _messages = new Dictionary<string, string>();
        private Dictionary<RlStatusItemIdEnum, string> _statusItems = new Dictionary<RlStatusItemIdEnum, string>();
        private int _networkStatus;
        /// <summary>
        /// The last reply that parsed with a zero network status, kept so ReadStatus can skip
        /// identical replies.
        /// </summary>
        private string _oldMessage;
        private int[] _nozzleCartrigeMap;

        #region IStatusRequest Members

        /// <summary>
        /// Each identity getter returns "?" until a parsed message contains the PANEL key; after
        /// that it returns the value stored under its own key.
        /// </summary>
        public string Manufacturer
        {
            get
            {
                lock (_statusLock)
                {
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

        #endregion

        #region IInkStatusProvider Members

        /// <summary>
        /// Builds a new RlStatusInkStatus on every call from the four ink items of the last STATUS
        /// string. All four items must be present, because the dictionary indexer throws for a
        /// missing one.
        /// </summary>
        public RlStatusInkStatus InkStatus
        {
            get
            {
                lock (_statusLock)
                {
                    RlStatusInkStatus status = new RlStatusInkStatus(_nozzleCartrigeMap);
                    status.Parse(
                        _statusItems[RlStatusItemIdEnum.InkType],
                        _statusItems[RlStatusItemIdEnum.InkEmptyState],
                        _statusItems[RlStatusItemIdEnum.InkCapacity],
                        _statusItems[RlStatusItemIdEnum.InkRemaining]);

                    return status;
                }
            }
        }

        #endregion

        /// <summary>
        /// A cancelled context returns before any agent is created, so _agent keeps its previous
        /// value. Port 161 is the standard SNMP port.
        /// </summary>
        public virtual void EstablishStatusRequestConnection(string address, ExecutionContextDual ctx)
        {
            if (ctx.IsCancelled())
                return;

            _agent = new SNMPAgent(address, 161);
            if (_agent == null)
                throw new ArgumentException();
        }

        public virtual void ReadStatus()
        {
            lock (_statusLock)
            {
                try
                {
                    SNMPObject objstatus = new SNMPObject(_objectIdConstStr);

                    string message = objstatus.GetSimpleValue(_agent, _timeout);
                    // An unchanged reply is not parsed again, so the items from the last
                    // successful parse stay as they are.
                    if (_oldMessage == message)
                    {
                        return;
                    }

                    ParseMessage(message);
                    // The STATUS string is decoded only when the network status is zero, and only
                    // then is the reply remembered. After a nonzero status, the same reply is
                    // parsed again on the next call.
                    if (Success)
                    {
                        ParsePrinterStatusString(_messages[_statusKeyConstStr]);
                        _oldMessage = message;
                    }
                }
                catch
                {
                    // Any failure, from the request or from parsing, clears _oldMessage so that
                    // the next reply is parsed even if it is identical. It also forces
                    // OperatingState and PrintAreaWidth to fixed values and keeps the other items.
                    // Taking the lock again is allowed because C# locks are reentrant on the same
                    // thread.
                    lock (_statusLock)
                    {
                        _oldMessage = string.Empty;
                        string opState = "80000000";
                        string printArea = "0";
                        if (_statusItems.ContainsKey(RlStatusItemIdEnum.OperatingState))
                        {
                            _statusItems[RlStatusItemIdEnum.OperatingState] = opState;
                        }
                        else
                        {
                            _statusItems.Add(RlStatusItemIdEnum.OperatingState, opState);
                        }

                        if (_statusItems.ContainsKey(RlStatusItemIdEnum.PrintAreaWidth))
                        {
                            _statusItems[RlStatusItemIdEnum.PrintAreaWidth] = printArea;
                        }
                        else
                        {
                            _statusItems.Add(RlStatusItemIdEnum.PrintAreaWidth, printArea);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depends only on the last NIF value seen. It starts at 0, and a message without NIF
        /// leaves it unchanged.
        /// </summary>
        public virtual bool Success
        {
            get
            {
                lock (_statusLock)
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
                    return ParseStatusItem(RlStatusItemIdEnum.OperatingState);
                }
            }
        }

        /// <summary>
        /// Without a PrintAreaWidth item, the summarized PrintingAreaWidth is divided by 10, so
        /// "07D0" (2000) gives 200. After a failed read this fallback is never taken, because
        /// ReadStatus has stored PrintAreaWidth as "0".
        /// </summary>
        public virtual int PrintAreaWidth
        {
            get
            {
                lock (_statusLock)
                {
                    if (!_statusItems.ContainsKey(RlStatusItemIdEnum.PrintAreaWidth))
                    {
                        return ParseStatusItem(RlStatusItemIdEnum.PrintingAreaWidth) / 10;
                    }

                    return ParseStatusItem(RlStatusItemIdEnum.PrintAreaWidth);
                }
            }
        }

        /// <summary>
        /// Same fallback as PrintAreaWidth: without a RemainingMedia item, PrintingAreaLength
        /// divided by 10 is returned.
        /// </summary>
        public virtual int RemainingMedia
        {
            get
            {
                lock (_statusLock)
                {
                    if (!_statusItems.ContainsKey(RlStatusItemIdEnum.RemainingMedia))
                    {
                        return ParseStatusItem(RlStatusItemIdEnum.PrintingAreaLength) / 10;
                    }

                    return ParseStatusItem(RlStatusItemIdEnum.RemainingMedia);
                }
            }
        }

        /// <summary>
        /// Divided by 10 with truncation, so "00CD" (205) gives 20.
        /// </summary>
        public virtual int TableHeight
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(RlStatusItemIdEnum.TableHeight) / 10;
                }
            }
        }

        public virtual int HeatingDevTemperature
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(RlStatusItemIdEnum.HeatingDevTemperature);
                }
            }
        }

        public virtual int HeatingDevControlState
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseStatusItem(RlStatusItemIdEnum.HeatingDevCtrlState);
                }
            }
        }

        public virtual bool IsHeatingDeviceON
        {
            get { return HeatingDevControlState != 0; }
        }

        public virtual PrnShared.Roland.RotaryUnitState RotaryUnit
        {
            get
            {
                lock (_statusLock)
                {
                    return ParseRotaryStatusItem();
                }
            }
        }

        #region Implementation

        public void ParseMessage(string message)
        {
            // Pairs are separated by ';' and key from value by ':'. An empty pair, such as one
            // after a trailing ';', and a pair with an empty key or value are skipped. A pair
            // without ':' throws, a value containing ':' keeps only the part before the second
            // colon, and a repeated key makes Add throw.
            string[] statusItems = message.Split(';');
            if (statusItems.Length == 0)
                return;

            // The previous pairs are discarded first, so after an exception the dictionary holds
            // only the pairs read before it.
            _messages.Clear();

            foreach (string item in statusItems)
            {
                string[] keyVal = item.Split(':');
                if (!string.IsNullOrEmpty(keyVal[0]) && !string.IsNullOrEmpty(keyVal[1]))
                    _messages.Add(keyVal[0], keyVal[1]);
            }

            if (_messages.ContainsKey(_networkInformationKeyConstStr))
                ParseNetworkInformationString(_messages[_networkInformationKeyConstStr]);
        }

        public void SetInkMappings(int[] nozzleCartrigeMap)
        {
            _nozzleCartrigeMap = nozzleCartrigeMap;
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
        }

        #endregion

        #region Private Implementation

        private void ParsePrinterStatusString(string status)
        {
            // A null or empty STATUS string keeps the previous items.
            if (string.IsNullOrEmpty(status))
                return;

            _statusItems.Clear();
            try
            {
                // Each item is a two-hex-digit id, then a two-hex-digit length, then that many
                // characters of value. For example, "0D0400CD" is id 13 (TableHeight) with value
                // "00CD". A truncated string, bad hex or a repeated id ends in an
                // ArgumentException, and the items added before it stay in the dictionary.
                int i = 0;
                while (i < status.Length)
                {
                    string id = status.Substring(i, 2);
                    i += id.Length;

                    string size = status.Substring(i, 2);
                    i += size.Length;

                    string value = status.Substring(i, int.Parse(size, NumberStyles.HexNumber));
                    i += value.Length;

                    _statusItems.Add((RlStatusItemIdEnum)int.Parse(id, NumberStyles.HexNumber), value);
                }
            }
            catch
            {
                throw new ArgumentException("ParsePrinterStatusString encountered an invalid status string.");
            }
        }

        private void ParseNetworkInformationString(string networkInformation)
        {
            // Setting 1 first means that if the hex parse throws, Success already reports failure
            // when the exception reaches ReadStatus.
            _networkStatus = 1;
            _networkStatus = Int32.Parse(networkInformation, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Missing items read as 0 and present ones are parsed as hex, so a caller cannot tell a
        /// missing item from a zero value.
        /// </summary>
        private int ParseStatusItem(RlStatusItemIdEnum statusItem)
        {
            if (_statusItems.ContainsKey(statusItem))
                return int.Parse(_statusItems[statusItem], NumberStyles.HexNumber);

            return 0;
        }

        /// <summary>
        /// Enum.TryParse accepts a member name or a number; a missing or unparsable item gives
        /// NoStatus.
        /// </summary>
        private PrnShared.Roland.RotaryUnitState ParseRotaryStatusItem()
        {
            PrnShared.Roland.RotaryUnitState result = PrnShared.Roland.RotaryUnitState.NoStatus;
            if (_statusItems.ContainsKey(RlStatusItemIdEnum.RotaryUnit) &&
                !Enum.TryParse(_statusItems[RlStatusItemIdEnum.RotaryUnit], out result))
            {
                result = PrnShared.Roland.RotaryUnitState.NoStatus;
            }

            return result;
        }
        #endregion
    }

    /// <summary>
    /// Status source that needs no device: connecting and reading do nothing, and three values are
    /// fixed. Getters such as TableHeight read the empty dictionaries and return 0, and the
    /// identity getters return "?".
    /// </summary>
    internal class RlStatusServerLocal : RlStatusServer
    {
        public override int OperatingState => 0x20000000;

        public override int PrintAreaWidth => 1625;

        public override int RemainingMedia => 0;

        public override void EstablishStatusRequestConnection(string address, ExecutionContextDual ctx)
        {
        }

        public override void ReadStatus()
        {
        }
    }
}
