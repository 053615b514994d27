/*
 * Polls a printer status object over SNMP and decodes it into cached properties.
 * EstablishStatusRequestConnection must run first to build the agent, which is kept and reused
 * until the connection parameters change. ReadStatus then fetches the status string, checks its
 * ASCII prefix in VerifyMessage and hands the bytes to ParseMessage. ParseMessage walks
 * id/length/data records and updates ink, heater, paper, HID, cancel and job values. Reading and
 * parsing run under one lock, and an unchanged status string is not parsed again.
 */
using System;
using System.CodeDom;
using System.Text;
using System.Xml.Linq;


using CPTools.ProductInfo;

using QUARORIO.CP.Printer;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Epson.HTM2Impl;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
    class EpStatusServer: IEpStatusServer
    {
        public static readonly string OID_ENTERPRISE_EPSON = "1.3.6.1.4.1.1248.";
        /// <summary>
        /// The status object read on every ReadStatus, built by appending to the enterprise prefix
        /// above.
        /// </summary>
        public static readonly string OID_PRN_STATUS = OID_ENTERPRISE_EPSON + "1.2.2.1.1.1.4.1";

        /// <summary>
        /// Passed to GetSimpleValue as the timeout for each status read.
        /// </summary>
        private const int _timeout = 2000;

        private SNMPAgentBase _agent;
        private ConnPar _agentConnPar;
        /// <summary>
        /// Raw status string from the last verified read. An identical next read skips parsing, and
        /// an empty value forces the next read to be parsed.
        /// </summary>
        private string _oldMessage;


        public EpStatusInkStatus InkStatus { get { return _inkStatus; } }

        /// <summary>
        /// Set only when a cancel-code record arrives, so it keeps its last value across messages
        /// that lack one.
        /// </summary>
        public virtual bool IsCanceled { get; private set; }

        /// <summary>
        /// Stays -1 until a message is parsed. It goes back to -1 after a failed read or when a
        /// parsed message has no status record.
        /// </summary>
        public virtual int PrinterState { get; private set; } = -1;
            
        public virtual int PrinterError { get; private set; } = -1;


        /// <summary>
        /// Remembers the parameters the current agent was built from. Field-by-field equality of
        /// this struct decides whether a new agent is needed.
        /// </summary>
        private struct ConnPar
        {
            public SNMPV3Properties _properties;
            public string _address;
            public int _port;
        }


        /// <summary>
        /// Must be called before ReadStatus. A cancelled context returns without touching the
        /// agent. A new agent is built only when the properties reference, address or port differ
        /// from the last build. With null properties, SNMPAgent is built from the address alone and
        /// the port is not used.
        /// </summary>
        public virtual void EstablishStatusRequestConnection(SNMPV3Properties properties, string address, int port, ExecutionContextDual ctx)
        {
            if (ctx.IsCancelled())
            {
                return; // quit from job operations based on cancel state
            }

            var connPar = new ConnPar() { _properties = properties, _address = address, _port = port };

            if (!connPar.Equals(_agentConnPar))
            {
                if (null != properties)
                {
                    _agent = new SNMPAgentV3(properties, address, port);
                }
                else
                {
                    _agent = new SNMPAgent(address);
                }

                _agentConnPar = connPar;
            }

            // There is no agent here only when none was ever built and the parameters equal the
            // default ConnPar, for example a first call with null properties, null address and
            // port 0.
            if (_agent == null)
            {
                throw new ArgumentException();
            }
        }

        public virtual void ReadStatus()
        {
            // The lock keeps the fetch, the comparison and all property updates of one read
            // together, so concurrent ReadStatus calls cannot interleave their parsing.
            lock (_statusLock)
            {
                try
                {
                    SNMPObject oidStatus = new SNMPObject(OID_PRN_STATUS);
                    string status = oidStatus.GetSimpleValue(_agent, _timeout);
                    // When the status is unchanged, every cached value, including the ink and
                    // heater lists, stays as it was.
                    if (_oldMessage == status)
                        return; // we only update our status information if the status info has changed

                    byte[] buffer = System.Text.Encoding.ASCII.GetBytes(status);
                    // A message that fails verification is ignored without updating _oldMessage or
                    // any property, so the next identical string is checked again.
                    if (VerifyMessage(buffer))
                    {
                        _oldMessage = status;
                        ParseMessage(buffer);
                        Logger.LogDetail("EpStatusServer: Parsed new status");
                    }
                }
                catch
                {
                    Logger.LogDetail("EpStatusServer: Failed to read new status");
                    // Clearing the remembered message makes the next read parse even if it returns
                    // the same string. Only state and error are reset; paper, ink, heater and the
                    // other values keep what was last parsed.
                    _oldMessage = string.Empty;
                    PrinterState = -1;
                    PrinterError = -1;
                };
            }
        }

        /// <summary>
        /// Decodes the records that follow the prefix and the two version bytes. Each record is one
        /// id byte, one length byte and that many data bytes, and records with an unexpected length
        /// or an unlisted id are skipped. State, error and job name are collected in locals and
        /// always written at the end, so a message without those records yields -1, -1 and null.
        /// The other properties change only when their record is present.
        /// </summary>
        private void ParseMessage(byte[] buffer)
        {
            int curIndex = STATUS_PREFIX.Length;

            curIndex += 2; // Skip major version and minor version.

            int status = -1;
            int error = -1;
            string jobName = null;

            byte curLength;
            StatusId statusId;

            while (curIndex < buffer.Length)
            {
                statusId = (StatusId)buffer[curIndex++];
                curLength = buffer[curIndex++];

                int curDataIndex = curIndex;
                // A record whose data would run past the buffer is not decoded, but the index
                // still moves past it, which ends the loop.
                if (curDataIndex + curLength <= buffer.Length)
                {
                    switch (statusId)
                    {
                        case StatusId.Status:
                            if (curLength == 1)
                                status = buffer[curDataIndex];
                            break;

                        case StatusId.Error:
                            if (curLength == 1)
                                error = buffer[curDataIndex];
                            break;

                        // The single data byte becomes the level of one WASTE_INK maintenance
                        // item, which replaces any earlier one.
                        case StatusId.InkRemainInformation:
                            if (curLength == 1)
                            {
                                _inkStatus.ResetMaintenanceList();
                                EpStatusItemInk maintenanceInk = new EpStatusItemInk(InkColorEnum.WASTE_INK, (int)buffer[curDataIndex]);                                    
                                _inkStatus.AddMaintenanceItem(maintenanceInk);
                            }
                            break;

                        // The first data byte is the entry size and must be 4. The rest is a run
                        // of 4-byte entries: the first byte picks the colour and the third is
                        // stored as the level. For example, length 9 holds the size byte and two
                        // entries.
                        case StatusId.InkCartridgeAndInkInformation:
                            var curDataIndex0 = curIndex;

                            var count = buffer[curDataIndex0++];

                            if (count != 4)
                                break;

                            // The cartridge list is cleared only after the size check, so a record
                            // with another entry size leaves the previous cartridges in place.
                            _inkStatus.ResetInkList();
                            while (curDataIndex0 < (curIndex + curLength))
                            {
                                EpStatusItemInk ink = new EpStatusItemInk(buffer[curDataIndex0], buffer[curDataIndex0 + 1], buffer[curDataIndex0 + 2], buffer[curDataIndex0 + 3]);
                                curDataIndex0 += 4;

                                if (ink.Color != InkColorEnum.Unknown) // Skip unknown ink.
                                    _inkStatus.AddInkItem(ink);
                                else
                                {
                                    // With length 5 the record holds exactly one entry. If that
                                    // entry's colour is unknown, a DUMMY_QUARORIO_0X21 placeholder
                                    // with level 0 is listed instead of leaving the list empty.
                                    if (curLength == 5)
                                    {
                                        _inkStatus.AddInkItem(new EpStatusItemInk(InkColorEnum.DUMMY_QUARORIO_0X21, 0));
                                    }
                                        
                                }
                            }
                            break;
                        case StatusId.CancelCode:
                            if (curLength == 1)
                            {
                                var cancelCode = buffer[curDataIndex];
                                // A code of 1 clears the flag; any other value sets it and is
                                // logged in hex.
                                IsCanceled = cancelCode != 1;
                                if (cancelCode != 1)
                                    Logger.LogDetail("EpStatusServer: Epson status server got cancel code {0:X}", cancelCode);
                            }
                            break;
                        case StatusId.HidInformation:
                            // The data is HidSize minus 2 bytes. The copy starts two bytes
                            // earlier, at the record's id byte, so Hid holds the id, length and
                            // data, HidSize bytes in all.
                            if (curLength == (EpsonSCSManaged.HidSize - 2 /* alias, boot ID */))
                            {
                                // The array is allocated only when missing or of another size, so
                                // later HID records overwrite the same array a caller may already
                                // hold.
                                if (Hid?.Length != EpsonSCSManaged.HidSize)
                                {
                                    Hid = new byte[EpsonSCSManaged.HidSize];
                                }
                                System.Array.Copy(buffer, curDataIndex - 2, Hid, 0, EpsonSCSManaged.HidSize);
                            }
                            break;

                        case StatusId.RemainingPaperCounterInformation:
                            if (curLength == 3)
                            {
                                byte unit = buffer[curDataIndex];
                                // Two bytes, low byte first, scaled by the unit byte. With unit 0,
                                // bytes 0x2C 0x01 give 300 and store 3000; with unit 1 they store
                                // 300 × 304.8 = 91440. Any other unit stores 0.
                                int paperLength = buffer[curDataIndex + 1] + buffer[curDataIndex + 2] * 256;

                                if (unit == 0)
                                {
                                    paperLength *= 10; //1m
                                }
                                else if (unit == 1)
                                {
                                    paperLength = (int)(paperLength * 304.8); //1ft
                                }
                                else
                                {
                                    paperLength = 0; //Unknown
                                }
                                PaperLength = paperLength;
                            }
                            break;

                        case StatusId.MediaWidthInformation:
                            if (curLength == 2)
                            {
                                // Two bytes, low byte first, multiplied by 25.4 / 360 and
                                // truncated: 7200 gives 508.
                                PaperWidth = (int)((buffer[curDataIndex] + buffer[curDataIndex + 1] * 256) * 25.4 / 360.0);
                            }
                            break;

                        case StatusId.PaperSettingInformation:
                            if (curLength == 16)
                            {
                                // Only data bytes 5 to 7 of the 16 are used: the unit at offset 5
                                // and a two-byte width, low byte first, at 6 and 7. A width of
                                // 2540 gives 254 with unit 0 and 10 with unit 1. Any other unit
                                // leaves PaperSettingWidth unchanged.
                                byte unit = buffer[curDataIndex + 5];
                                double paperSettingWidth = buffer[curDataIndex + 6] + buffer[curDataIndex + 7] * 256;
                                if (unit == 0)
                                {
                                    PaperSettingWidth = (int)(paperSettingWidth / 10.0);
                                }
                                else if (unit == 1)
                                {
                                    PaperSettingWidth = (int)(paperSettingWidth / 254.0);
                                }
                            }
                            break;

                        case StatusId.MediaTypeInformation:
                            if (curLength == 2)
                            {
                                // CustomPaperNo is set only when the first byte is 0x02; otherwise
                                // it keeps its previous value.
                                if (buffer[curDataIndex] == 0x02)
                                {
                                    CustomPaperNo = buffer[curDataIndex + 1];
                                }
                            }
                            break;

                        case StatusId.HeaterTemperature:
                            if (curLength == 10)
                            {
                                // A zero in byte 0 marks cool-down for all three heaters. Bytes 1
                                // to 9 form three groups of three, one per heater, each passing
                                // its first two bytes as they are and whether bit 0 of the third
                                // byte is clear.
                                bool isCoolDownInProgress = (buffer[curDataIndex] == 0x00);
                                _heaterStatus.Reset();
                                _heaterStatus.AddHeater(new QUARORIO.PrnShared.Epson.SCS.EpStatusItemHeater("Pre-Heater", buffer[curDataIndex + 1], buffer[curDataIndex + 2],(buffer[curDataIndex + 3] & 0x01) == 0x00, isCoolDownInProgress));
                                _heaterStatus.AddHeater(new QUARORIO.PrnShared.Epson.SCS.EpStatusItemHeater("Platen-Heater", buffer[curDataIndex + 4], buffer[curDataIndex + 5], (buffer[curDataIndex + 6] & 0x01) == 0x00, isCoolDownInProgress));
                                _heaterStatus.AddHeater(new QUARORIO.PrnShared.Epson.SCS.EpStatusItemHeater("After-Heater", buffer[curDataIndex + 7], buffer[curDataIndex + 8], (buffer[curDataIndex + 9] & 0x01) == 0x00, isCoolDownInProgress));
                            }
                            break;

                        case StatusId.MaintenancePartsInformation:
                            if (curLength == 1)
                            {
                                RemainingWiper = buffer[curDataIndex];
                            }
                            break;

                        case StatusId.JobNameInformation:
                            // The name is the ASCII text from Status0x19nameOffset within the data
                            // to the end of the record. A record no longer than that offset leaves
                            // jobName null.
                            if (curLength > EpsonJobIdManaged.Status0x19nameOffset)
                            {
                                jobName = Encoding.ASCII.GetString(buffer, curDataIndex + EpsonJobIdManaged.Status0x19nameOffset, curLength - EpsonJobIdManaged.Status0x19nameOffset);
                            }
                            break;
                    }
                }

                // Moving by the declared length keeps records aligned even when one was skipped or
                // not decoded.
                curIndex += curLength;
            }

            // A status of 0 is also logged with its error code; the values are stored the same way
            // for every status.
            if (status == 0)
            {
                Logger.LogDetail("EpStatusServer: Parsed error status, error code is {0:X}", error);
            }

            PrinterState = status;
            PrinterError = error;
            CurrentJobName = jobName;
        }

        /// <summary>
        /// Checks only that the buffer starts with STATUS_PREFIX and has at least the two version
        /// bytes after it. The records themselves are bounds-checked in ParseMessage.
        /// </summary>
        private bool VerifyMessage(byte[] buffer)
        {
            int curIndex = STATUS_PREFIX.Length;
            if (buffer.Length < curIndex + 2)
            {
                return false;
            }

            for (int i = 0; i < curIndex; i++)
            {
                if (buffer[i] != STATUS_PREFIX[i])
                {
                    return false;
                }
            }

            return true;
        }

        public virtual int PaperWidth { get; private set; }

        public virtual int PaperSettingWidth { get; private set; }

        public virtual int PaperLength { get; private set; }

        public virtual byte[] Hid { get; private set; }

        public virtual int RemainingWiper { get; private set; }

        public EpStatusHeaterStatus HeaterStatus { get { return _heaterStatus; } }

        public virtual int CustomPaperNo { get; private set; }

        public virtual string CurrentJobName { get; private set; }


        public void Dispose()
        {
        }

        private readonly object _statusLock = new object();
        private readonly EpStatusInkStatus _inkStatus = new EpStatusInkStatus();
        private readonly EpStatusHeaterStatus _heaterStatus = new EpStatusHeaterStatus();

        /// <summary>
        /// Every accepted message must begin with these ASCII bytes, and ParseMessage starts
        /// reading right after them.
        /// </summary>
        private static readonly byte[] STATUS_PREFIX = System.Text.Encoding.ASCII.GetBytes("@BDC ST2\r\n");
    }
}
