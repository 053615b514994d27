/*
 * Collects ping results for one printer and writes them to the product log in batches of about an
 * hour. LogPing stores only timeouts and pings over 1 ms, and merely counts the others. On its
 * first call it writes a start block, and once the batch start is more than an hour old it writes
 * the batch and resets it. EndLog writes the pending batch and a stop block. Logging happens under
 * a lock on the entry list, and exceptions are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

using BasicTools.Logging;

namespace QUARORIO.CP.Printer
{
    public class PrinterConnectionWatch
    {
        /// <summary>
        /// One stored ping. GetLogEntry prints its stamp followed by either "TimeOut" or the ping
        /// time in milliseconds.
        /// </summary>
        public class LogEntry
        {
            private DateTime _stamp;
            private bool _timeOut;
            private long _pingTime;

            public LogEntry( DateTime stamp, bool timeOut, long pingTime)
            {
                _stamp      = stamp;
                _timeOut    = timeOut;
                _pingTime   = pingTime;
            }

            public string GetLogEntry()
            {
                if (_timeOut) return string.Format("{0}                                   : PingTime: TimeOut", _stamp.ToString());

                return string.Format("{0}                                   : PingTime: {1} ms", _stamp.ToString(), _pingTime.ToString());
            }
        }

        // Start Log entry

        DateTime _startLog;
        string _printerName;
        string _printerAdrsess;

        // no correct entries (all <= 1ms)
        int _noCorrectLogs;

        /// <summary>
        /// The local host address written in headers; the constructor sets it to "-" when none is
        /// chosen.
        /// </summary>
        string _ipAdress;

        /// <summary>
        /// Once EndLog has set this flag, further EndLog calls return early; StartLog clears it
        /// again.
        /// </summary>
        bool _endlogging;

        List<LogEntry> _entryList = new List<LogEntry>();

        /// <summary>
        /// Placeholders: {0} is the batch start, {1} the current time, {2} the count of pings of 1
        /// ms or less, and {3} the call id.
        /// </summary>
        const string _noLogEntryMsg = "{0} - {1} {3}: All loggings < 1ms (Entries: {2})";

        const string _noLogEntryHeader = "{0} - {1} {5}: Printer: {2} ({3}) Local Host: {4}";

        const string _startEntry = "{0}                        {3}: Start Printer Logging {1} ({2})";

        //Threads[no] /192.168.1.250/PS7500 - Ping  1.0: Stopp Printer Logging 31.08.2021 15:42:50 (3f35f7f0-ef89-4e3f-a354-07fc278b8399)
        const string _stopEntry = "{0}                        {3}: Stopp Printer Logging {1} ({2})";

        const string _exceptionEntry = "{0}                        {3}: Exception! {1} ({2})";	



        public PrinterConnectionWatch(string printerName, string ipAdress)
        {
            _printerAdrsess = ipAdress;
            _printerName = printerName;

            // A sentinel date: a start time at or before it means no start block has been written
            // yet, which LogPing checks.
            _startLog = new DateTime(1999, 1, 1);

            IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());

            // Takes the second address that resolving the host name returns; with one address or
            // none, "-" is used instead.
            if (hostAddresses != null && hostAddresses.Length > 1) {
                _ipAdress = hostAddresses[1].ToString();
            } else {
                _ipAdress = "-";
            }
        }
        public void LogPing( long time, bool timeout, Guid id = default(Guid))
        {
            ColorProofProductThread LogThreadID         = ColorProofProductThread.PrinterConnectionWatch;

            lock (_entryList) {
                try {
                    // A timeout or a time above 1 ms is stored with the current time. A
                    // non-timeout of 0 or 1 ms only increments the counter.
                    if (timeout || time > 1 ) {
                        _entryList.Add(new LogEntry(DateTime.Now, timeout, time));
                    } else {
                        _noCorrectLogs++;
                    }

                    // On the first call, the start block is written, and it also writes the batch
                    // so far, which holds at most the entry just added.
                    if (_startLog <= new DateTime(1999, 1, 1)) {
                        _startLog = DateTime.Now;
                        StartLog(id);
                    }

                    // For example, a batch started at minute 0 is flushed and reset by the first
                    // call after minute 60. The reset restarts the hour window from that call.
                    if (_startLog.AddHours( 1) < DateTime.Now) {
                        LogEntries(id);
                        ResetEntries();
                    }

                } catch (Exception exc ) {
                    Logging.Log(string.Format(_exceptionEntry, DateTime.Now, exc.Message, _ipAdress, id), LogThreadID);
                    Logging.LogException(exc);
                }
            }			
        }

        /// <summary>
        /// The flag is checked and set before the lock is taken, so only the first call writes the
        /// final batch and stop block.
        /// </summary>
        public void EndLog(Guid id)
        {
            if (_endlogging) return;
            _endlogging = true;

            lock (_entryList) {
                try {
                    ColorProofProductThread LogThreadID         = ColorProofProductThread.PrinterConnectionWatch;

                    LogEntries(id);

                    Logging.Log("------------------------------------------------------------------------------------------------------------------------------", LogThreadID);

                    Logging.Log(string.Format(_stopEntry, _startLog.ToString(), _printerName, _printerAdrsess, id), LogThreadID);

                    Logging.Log("------------------------------------------------------------------------------------------------------------------------------", LogThreadID);
                    
                } catch (Exception exc) {
                    Logging.Log(string.Format(_exceptionEntry, DateTime.Now, exc.Message, _ipAdress, id), ColorProofProductThread.PrinterConnectionWatch);
                    Logging.LogException(exc);
                }
            }
        }

        /// <summary>
        /// Called only from LogPing while the entry-list lock is held.
        /// </summary>
        void StartLog( Guid id)
        {
            try {
                ColorProofProductThread LogThreadID         = ColorProofProductThread.PrinterConnectionWatch;

                _endlogging = false;

                Logging.Log("------------------------------------------------------------------------------------------------------------------------------", LogThreadID);

                Logging.Log(string.Format(_startEntry, _startLog.ToString(), _printerName, _printerAdrsess, id), LogThreadID);

                LogEntries(id);
            }
            catch (Exception exc) {
                Logging.Log(string.Format(_exceptionEntry, DateTime.Now, exc.Message, _ipAdress, id), ColorProofProductThread.PrinterConnectionWatch);
                Logging.LogException(exc);
            }
        }


        /// <summary>
        /// Does not lock by itself, so it relies on the caller holding the entry-list lock, as
        /// LogPing does.
        /// </summary>
        void ResetEntries()
        {
            _startLog = DateTime.Now;
            _entryList.Clear();
            _noCorrectLogs = 0;
        }
        /// <summary>
        /// Writes a header, every stored entry and a summary with the count of fast pings. It does
        /// not clear anything, which leaves that to ResetEntries.
        /// </summary>
        void LogEntries(Guid id)
        {
            ColorProofProductThread LogThreadID         = ColorProofProductThread.PrinterConnectionWatch;

            Logging.Log("------------------------------------------------------------------------------------------------------------------------------", LogThreadID);
            Logging.Log(
                string.Format(_noLogEntryHeader, _startLog.ToString(), DateTime.Now.ToString(),                   _printerName, _printerAdrsess,              _ipAdress, id),
                LogThreadID);

            if (_entryList.Count > 0) {
                foreach(LogEntry entry in _entryList) {
                    Logging.LogMessage(entry.GetLogEntry(), LogThreadID);
                }
            }

            Logging.LogMessage(
                string.Format(_noLogEntryMsg, _startLog.ToString(), DateTime.Now.ToString(), _noCorrectLogs, id),
                LogThreadID);


            Logging.Log("------------------------------------------------------------------------------------------------------------------------------", LogThreadID);
        }
    }
}
