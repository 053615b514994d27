/*
 * Stores, reads and deletes rows of the AppEvent table by building QUARORIOTable or SelectTable
 * descriptions and passing them to the accessor interfaces the caller supplies. Writing shortens
 * Source and Message with TruncateLongMessage, and stamps each row with a new Guid and the local
 * time. Both read methods map rows the same way: LogTime is taken as a DateTime when the provider
 * reports that type, and is parsed from text otherwise. The delete methods run inside a
 * transaction that the caller owns, and nothing here commits it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using BasicTools.Logging;

using QUARORIO.CPTypes.AppEvent;

namespace QUARORIO.Db
{
    public
    class
    DbAppEventHelper
    {
        /// <summary>
        /// Both limits include the three-character RemainingString marker, so a truncated Source is
        /// exactly 100 characters long and a truncated Message exactly 500.
        /// </summary>
        private const int MaxAllowedSourceLength = 100;
        private const int MaxAllowedMessageLength = 500;
        private const string RemainingString = "...";

        /// <summary>
        /// Builds a single-row insert and reports true only when the accessor says at least one row
        /// was inserted. A null or empty source or message is stored as an empty string.
        /// </summary>
        public static bool WriteAppEvent(IDbModify accessor, string source, string message)
        {
            QUARORIOTable table = new QUARORIOTable("AppEvent");
            // A fresh Guid is generated on every call, so writing the same source and message
            // twice produces two separate rows.
            table.AddStringColumn("ID", Guid.NewGuid());
            table.AddStringColumn("Source", TruncateLongMessage(source, MaxAllowedSourceLength));
            table.AddStringColumn("Message", TruncateLongMessage(message, MaxAllowedMessageLength));
            // LogTime holds local time from DateTime.Now, and ClearEventsOlderThan compares its
            // cutoff against this stored value.
            table.AddDateTimeColumn("LogTime", DateTime.Now);
            return (accessor.Insert(table) > 0);
        }
        /// <summary>
        /// Looks up one event by ID. It returns null when no row matches or when Select reports
        /// false. If a second matching row turns up, the reader callback logs the duplicate and
        /// returns false instead of finishing.
        /// </summary>
        public
        static
        QUARORIO.CPTypes.AppEvent.AppEvent
        ReadAppEvent(IDbReadonly selector, Guid id)
        {
            SelectTable table = new SelectTable("AppEvent");
            table.AddGuidCondition("ID", id, Comparasion.equal, true);
            table.AddStringColumn("ID");
            table.AddStringColumn("Source");
            table.AddStringColumn("Message");
            table.AddStringColumn("LogTime");
            QUARORIO.CPTypes.AppEvent.AppEvent ret = null;
            if
            (
                false ==
                selector.Select
                (
                    table,
                    delegate(System.Data.Common.DbDataReader source)
                    {
                        int ordinalID = source.GetOrdinal("ID");
                        int ordinalSource = source.GetOrdinal("Source");
                        int ordinalMessage = source.GetOrdinal("Message");
                        int ordinalLogTime = source.GetOrdinal("LogTime");

                        // Counts the rows read so that a duplicate ID is caught on the second row,
                        // before that row overwrites the first one's values.
                        int all = 0;
                        while (source.Read())
                        {
                            if ((++all) > 1)
                            {
                                Logging.LogMessage(String.Format("More than one AppEvent exists for ID {0}", id));
                                return false;
                            }
                            ret = new QUARORIO.CPTypes.AppEvent.AppEvent();
                            ret.Id = source.GetGuid(ordinalID);
                            ret.Source = source.GetString(ordinalSource);
                            ret.Message = source.GetString(ordinalMessage);
                            // When the provider returns LogTime as a native DateTime, that value
                            // is used directly; a text column goes through the parsing below.
                            if (source.GetFieldType(ordinalLogTime) == typeof(DateTime))
                            {
                                ret.LogTime = source.GetDateTime(ordinalLogTime);
                            }
                            else
                            {
                                try
                                {
                                    // Text in the fixed year-month-day form with milliseconds is
                                    // parsed with the invariant culture, so the machine's regional
                                    // settings don't affect it.
                                    ret.LogTime = DateTime.ParseExact(source.GetString(ordinalLogTime), "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    // old format might be inserted?
                                    string logTimeText = source.GetString(ordinalLogTime);
                                    Logging.LogMessage(String.Format("DB Problem: DateTimeFormat: {0} Region: {1}", logTimeText, System.Globalization.CultureInfo.InstalledUICulture));
                                    // Fallback for text in any other layout: the raw value and the
                                    // culture are logged, then the text is parsed with the
                                    // installed UI culture. If this parse also fails, the
                                    // exception is not caught in this callback.
                                    ret.LogTime = DateTime.Parse(logTimeText, System.Globalization.CultureInfo.InstalledUICulture);
                                }
                            }
                        }
                        return true;
                    }
                )
            )
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// Reads every AppEvent row; the query has no filter or ordering. It returns null when
        /// Select reports false. The list is created when the callback runs, so an empty table
        /// gives an empty list rather than null.
        /// </summary>
        public static IList<QUARORIO.CPTypes.AppEvent.AppEvent> ReadAppEvents(IDbReadonly selector)
        {
            SelectTable table = new SelectTable("AppEvent");
            table.AddStringColumn("ID");
            table.AddStringColumn("Source");
            table.AddStringColumn("Message");
            table.AddStringColumn("LogTime");
            List<QUARORIO.CPTypes.AppEvent.AppEvent> ret = null;
            if
            (
                false ==
                selector.Select
                (
                    table,
                    delegate(System.Data.Common.DbDataReader source)
                    {
                        ret = new List<QUARORIO.CPTypes.AppEvent.AppEvent>();
                        int ordinalID = source.GetOrdinal("ID");
                        int ordinalSource = source.GetOrdinal("Source");
                        int ordinalMessage = source.GetOrdinal("Message");
                        int ordinalLogTime = source.GetOrdinal("LogTime");
                        while (source.Read())
                        {
                            QUARORIO.CPTypes.AppEvent.AppEvent ev = new QUARORIO.CPTypes.AppEvent.AppEvent();
                            ev.Id = source.GetGuid(ordinalID);
                            ev.Source = source.GetString(ordinalSource);
                            ev.Message = source.GetString(ordinalMessage);
                            // Same LogTime handling as in ReadAppEvent: use a native DateTime,
                            // then try the invariant fixed format, then fall back to the installed
                            // UI culture.
                            if (source.GetFieldType(ordinalLogTime) == typeof(DateTime))
                            {
                                ev.LogTime = source.GetDateTime(ordinalLogTime);
                            }
                            else
                            {
                                try
                                {
                                    ev.LogTime = DateTime.ParseExact(source.GetString(ordinalLogTime), "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    // old format might be inserted?
                                    string logTimeText = source.GetString(ordinalLogTime);
                                    Logging.LogMessage(String.Format("DB Problem: DateTimeFormat: {0} Region: {1}", logTimeText, System.Globalization.CultureInfo.InstalledUICulture));
                                    ev.LogTime = DateTime.Parse(logTimeText, System.Globalization.CultureInfo.InstalledUICulture);
                                }
                            }
                            ret.Add(ev);
                        }
                        return true;
                    }
                )
            )
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// Returns each distinct Source value. The command text and parameters come from ExtraDAL
        /// instead of a SelectTable. It returns null when Select reports false.
        /// </summary>
        public static IList<string> ReadDistinctSources(IDbReadonly selector)
        {
            System.ValueTuple<string, IEnumerable<System.Data.Common.DbParameter>> cmd = ExtraDAL.GetDistinctAppEventSources();
            List<string> ret = null;
            if
            (
                false ==
                selector.Select
                (
                    cmd,
                    delegate(System.Data.Common.DbDataReader source)
                    {
                        ret = new List<string>();
                        int ordinalSource = source.GetOrdinal("Source");
                        while (source.Read())
                        {
                            ret.Add(source.GetString(ordinalSource));
                        }
                        return true;
                    }
                )
            )
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// Deletes every AppEvent row inside the caller's transaction. If the table was already
        /// empty, zero rows are deleted and the result is false.
        /// </summary>
        public static bool ClearAllAppEvents(IDbCommitableModify transaction)
        {
            QUARORIOTable table = new QUARORIOTable("AppEvent");
            return transaction.Delete(table) > 0;
        }

        /// <summary>
        /// Deletes the rows whose LogTime compares less than date. Like ClearAllAppEvents, it
        /// returns false when no row matched and leaves committing to the caller.
        /// </summary>
        public static bool ClearEventsOlderThan(IDbCommitableModify transaction, DateTime date)
        {
            QUARORIOTable table = new QUARORIOTable("AppEvent");
            table.AddDateTimeCondition("LogTime", date, Comparasion.less, false);
            return transaction.Delete(table) > 0;
        }
        /// <summary>
        /// Returns an empty string for null or empty input and the input unchanged when it fits.
        /// Otherwise it returns the first length minus three characters followed by the marker.
        /// length must be at least 3, or Substring throws.
        /// </summary>
        private static
        string
        TruncateLongMessage(string message, int length)
        {
            if (string.IsNullOrEmpty(message))
            {
                return string.Empty;
            }
            string ret = message;
            if (message.Length > length)
            {
                // Example: a 120-character source with length 100 keeps Substring(0, 97), and the
                // marker brings the result to exactly 100 characters.
                ret = message.Substring(0, length - 3);
                ret += RemainingString;
            }
            return ret;
        }
    }
}
