/*
 * Reads and writes rows of the PrinterTypePaper table, which assigns a paper type to a printer
 * type and carries free-form Advanced text. Each explicit IDbPrinterTypePaper member opens one
 * access context from Factory inside TransactionRepeater.Run: a read-only one for queries, and for
 * changes a transaction that is committed only when every step returned true. These members hand
 * the context to the internal static Get, Set and Remove, which take a caller-supplied accessor,
 * so several calls can share one context, as the list overloads do. GetSelectStatement builds the
 * queries as QUARORIOTable statements, and TryGet maps the rows to PrinterTypePaperAssignment
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.Db.Utilities;
using QUARORIO.BasicTools.Util;
using QUARORIO.BasicTools.Util;

namespace QUARORIO.Db.Entities
{
    /* DB-Definition:
     * PrinterPaper (
     *      ID                  GUID,
     *      PrinterTypePaper    GUID,
     *      Advanced            LONGTEXT,
     *      Printer             GUID
     *      )
     * 
     * PrinterTypePaper(
     *      ID              GUID,
     *      PrinterType     GUID,
     *      PaperType       GUID,
     *      Advanced        LONGTEXT
     *      )
     */
    [LogAttribute("PrinterPaper")]
    [ComVisible(false)]
    public class DbPrinterTypePaper : DbEntity<PrinterTypePaperAssignment>, IDbPrinterTypePaper
    {
        /// <summary>
        /// The factory goes to the base entity, and each interface method reads it back through
        /// Factory when it opens its context.
        /// </summary>
        public DbPrinterTypePaper(DbAccessFactory factory) : base(factory) { }

        #region - "CPLib.PrinterTypePaperAssignment" communication

        /// <summary>
        /// Returns null when the read fails, and an empty array when the table has no rows.
        /// </summary>
        PrinterTypePaperAssignment[] IDbPrinterTypePaper.Get()
        {
            // The context is created inside the delegate, so each run of it opens and disposes its
            // own read-only access; the null passed first is the typed value for the failure case.
            return TransactionRepeater.Run<PrinterTypePaperAssignment[]>((PrinterTypePaperAssignment[])null, () =>
                {
                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        return Get(context);
                    }
                });
        }

        /// <summary>
        /// Looks up the assignment for one printer type and paper type pair; null when the read
        /// fails or no row matches.
        /// </summary>
        PrinterTypePaperAssignment IDbPrinterTypePaper.Get(Guid printerType, Guid paperType)
        {
            return TransactionRepeater.Run<PrinterTypePaperAssignment>((PrinterTypePaperAssignment)null, () =>
                {
                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        return Get(context, printerType, paperType);
                    }
                });
        }

        /// <summary>
        /// Commit is reached only when Set reports a row updated or inserted; otherwise the context
        /// is disposed without it and false is returned.
        /// </summary>
        bool IDbPrinterTypePaper.Set(PrinterTypePaperAssignment printerTypePaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        if (!Set(context, printerTypePaper))
                            return false;

                        context.Commit();
                    }

                    return true;
                });
        }

        /// <summary>
        /// All items share one transaction and are committed together by a single Commit after the
        /// last one succeeds; an empty sequence still commits and returns true.
        /// </summary>
        bool IDbPrinterTypePaper.Set(IEnumerable<PrinterTypePaperAssignment> printerTypePaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        // Stops at the first failing item without committing, so the items before
                        // it are discarded too.
                        foreach (var item in printerTypePaper)
                        {
                            if (!Set(context, item))
                                return false;
                        }
                        context.Commit();
                    }

                    return true;
                });
        }

        /// <summary>
        /// Because Remove counts zero deleted rows as success, removing an ID that no longer exists
        /// still commits and returns true.
        /// </summary>
        bool IDbPrinterTypePaper.Remove(PrinterTypePaperAssignment printerTypePaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        if (!Remove(context, printerTypePaper))
                            return false;

                        context.Commit();
                    }

                    return true;
                });
        }

        /// <summary>
        /// As in the list overload of Set, a failing item returns false before Commit, so none of
        /// the removals are committed.
        /// </summary>
        bool IDbPrinterTypePaper.Remove(IEnumerable<PrinterTypePaperAssignment> printerTypePaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        foreach (var item in printerTypePaper)
                        {
                            if (!Remove(context, item))
                                return false;
                        }
                        context.Commit();
                    }

                    return true;
                });
        }

        #endregion

        #region - Not accessed via "CPLib.PrinterPaperAssignment"

        /// <summary>
        /// When several rows match the pair, the first row the reader returns is taken; an empty
        /// result and a failed read both give null, so callers cannot tell them apart.
        /// </summary>
        internal static PrinterTypePaperAssignment Get(IDbReadonly selector, Guid printerType, Guid paperType)
        {
            var data = GetSelectStatement(printerType, paperType);

            return TryGet(selector, data, out PrinterTypePaperAssignment[] papers) && ((papers != null) && (0 < papers.Length))
                        ? papers[0]
                        : null;
        }

        /// <summary>
        /// Unlike the keyed overload, an empty table gives an empty array here, and only a failed
        /// read gives null.
        /// </summary>
        internal static PrinterTypePaperAssignment[] Get(IDbReadonly selector)
        {
            var data = GetSelectStatement();

            return TryGet(selector, data, out PrinterTypePaperAssignment[] papers)
                        ? papers
                        : null;
        }

        /// <summary>
        /// This is an upsert keyed on the PrinterType and PaperType pair, not on the ID. On insert
        /// a fresh ID is generated, so printerTypePaper.ID is never written.
        /// </summary>
        internal static bool Set(IDbModify accessor, PrinterTypePaperAssignment printerTypePaper)
        {
            // The same table object serves first for Update and then, with two more columns added,
            // for Insert.
            var data = new QUARORIOTable("PrinterTypePaper");

            data.AddGuidCondition("PrinterType", printerTypePaper.PrinterType, Comparasion.equal, true);
            data.AddGuidCondition("PaperType", printerTypePaper.PaperType, Comparasion.equal, true);

            // Update rewrites PaperType with the value it was matched on, plus Advanced; ID and
            // PrinterType are added only after the Update, so an existing row keeps both.
            data.AddStringColumn("PaperType", printerTypePaper.PaperType);
            data.AddStringColumn("Advanced", printerTypePaper.AdvancedXml);

            int count = accessor.Update(data);
            // A negative Update count is not treated as "not found": it skips the insert and fails
            // through the count > 0 check.
            if (count == 0)
            {
                // not found -> create new
                data.AddStringColumn("ID", Guid.NewGuid());
                data.AddStringColumn("PrinterType", printerTypePaper.PrinterType);

                // Example: an unknown pair gives count 0 from Update, the insert then writes
                // PaperType, Advanced, ID and PrinterType, and a count of 1 from Insert makes the
                // method return true.
                count = accessor.Insert(data);
            }

            return count > 0;
        }

        internal static bool Remove(IDbModify accessor, PrinterTypePaperAssignment printerTypePaper)
        {
            var data = new QUARORIOTable("PrinterTypePaper");

            // Deletes by ID only, so a PrinterPaper row that still refers to this ID is left in
            // place.
            data.AddGuidCondition("ID", printerTypePaper.ID, Comparasion.equal, true);

            // Success only means Delete did not report a negative count; 0 rows deleted is still
            // true.
            return accessor.Delete(data) >= 0;
        }

        #endregion

        #region - Implementation

        /// <summary>
        /// Selects all four columns with no condition, so every assignment in the table is read.
        /// </summary>
        private static QUARORIOTable GetSelectStatement()
        {
            var data = new QUARORIOTable("PrinterTypePaper");
            data.AddStringColumn("ID");
            data.AddStringColumn("PrinterType");
            data.AddStringColumn("PaperType");
            data.AddStringColumn("Advanced");

            return data;
        }

        /// <summary>
        /// Uses the same column list as the unconditional overload; TryGet looks the columns up by
        /// these names, so both lists must keep ID, PrinterType, PaperType and Advanced.
        /// </summary>
        private static QUARORIOTable GetSelectStatement(Guid printerType, Guid paperType)
        {
            var data = new QUARORIOTable("PrinterTypePaper");
            data.AddStringColumn("ID");
            data.AddStringColumn("PrinterType");
            data.AddStringColumn("PaperType");
            data.AddStringColumn("Advanced");
            data.AddGuidCondition("PrinterType", printerType, Comparasion.equal, true);
            data.AddGuidCondition("PaperType", paperType, Comparasion.equal, true);

            return data;
        }

        /// <summary>
        /// Returns false with a null array when there is no statement or Select fails. Advanced may
        /// be null, because DBNull is mapped to null here.
        /// </summary>
        private static bool TryGet(IDbReadonly selector, QUARORIOTable data, out PrinterTypePaperAssignment[] printerTypePapers)
        {
            printerTypePapers = null;

            if (data == null)
                return false;

            var result = new List<PrinterTypePaperAssignment>();
            bool ok = selector.Select(data, (reader) =>
                {
                    // Ordinals are looked up once per result set and reused for every row.
                    int idxID = reader.GetOrdinal("ID");
                    int idxPrinterTypeID = reader.GetOrdinal("PrinterType");
                    int idxPaperTypeID = reader.GetOrdinal("PaperType");
                    int idxAdvanced = reader.GetOrdinal("Advanced");

                    // Equal Advanced texts across rows share one string instance, which cuts
                    // memory for large, often repeated settings.
                    var stringTable = new StringDeduplicator();

                    // Rows are collected into result inside the callback, but the array is handed
                    // out only after Select returns true.
                    while (reader.Read())
                    {
                        string advanced = default;
                        if (!reader.IsDBNull(idxAdvanced))
                        {
                            advanced = reader.GetString(idxAdvanced);
                        }

                        // ID, PrinterType and PaperType are read with GetGuid and passed to the
                        // constructor in that order, ahead of the deduplicated Advanced text.
                        var item = new PrinterTypePaperAssignment(
                            reader.GetGuid(idxID),
                            reader.GetGuid(idxPrinterTypeID),
                            reader.GetGuid(idxPaperTypeID),
                            stringTable.Deduplicate(advanced));

                        result.Add(item);
                    }

                    // The callback returns true whenever it reaches the end of the rows, so ok
                    // reflects what Select itself reports.
                    return true;
                });

            if (ok)
                printerTypePapers = result.ToArray();

            return ok;
        }

        #endregion
    }
}
