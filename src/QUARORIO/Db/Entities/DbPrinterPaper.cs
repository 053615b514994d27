/*
 * Stores per-printer paper settings. Each PrinterPaper row links a printer to a shared
 * PrinterTypePaper row and may hold its own Advanced XML that differs from the type's default. The
 * interface methods open a read-only or transactional context through the factory inside
 * TransactionRepeater.Run, and they commit only when the static helper returns true. All reads go
 * through one mapper over a join of both tables, which builds a PrinterTypePaper before the
 * PrinterPaper that references it. Saving writes the type-paper row first. It then either upserts
 * the printer's own row or deletes it when its XML is empty or equal to the default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.BasicTools.Util;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.Db.Utilities;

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
    public class DbPrinterPaper : DbEntity<PrinterPaper>, IDbPrinterPaper
    {
        public DbPrinterPaper(DbAccessFactory factory) : base(factory) { }

        #region - "CPLib.PrinterPaperAssignment" communication

        /// <summary>
        /// Returns the first joined row for this PrinterPaper ID, or null both when nothing matches
        /// and when the select reports failure.
        /// </summary>
        PrinterPaper IDbPrinterPaper.Get(Guid id)
        {
            return TransactionRepeater.Run<PrinterPaper>((PrinterPaper)null, () =>
                {
                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        var data = PrinterPaperWithIDSQL(context.Adaption, id);
                        var results = Get(context, data);
                        return ((null == results) || (0 == results.Length))
                            ? null
                            : results[0];
                    }
                });
        }

        /// <summary>
        /// Loads every PrinterPaper joined with its PrinterTypePaper. Null means the select failed,
        /// while an empty array means there are no rows.
        /// </summary>
        PrinterPaper[] IDbPrinterPaper.Get()
        {
            return TransactionRepeater.Run<PrinterPaper[]>((PrinterPaper[])null, () =>
                {
                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        return Get(context, PrinterPaperSQL());
                    }
                });
        }

        bool IDbPrinterPaper.Set(PrinterPaper printerPaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        // A false result returns before Commit, so none of the writes made in this
                        // context are committed.
                        if (!Set(context, printerPaper))
                            return false;

                        context.Commit();
                    }

                    return true;
                });
        }

        bool IDbPrinterPaper.Set(IEnumerable<PrinterPaper> printerPapers)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        // All items share one transaction. The first failing item stops the loop,
                        // and nothing from the batch is committed.
                        if (!Set(context, printerPapers))
                            return false;

                        context.Commit();
                    }

                    return true;
                });
        }

        bool IDbPrinterPaper.Remove(PrinterPaper printerPaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        if (!Remove(context, printerPaper))
                            return false;

                        context.Commit();
                    }

                    return true;
                });
        }

        bool IDbPrinterPaper.Remove(IEnumerable<PrinterPaper> printerPapers, bool removePrinterTypePaper)
        {
            return TransactionRepeater.Run<bool>(false, () =>
                {
                    using (var context = Factory.BeginTransaction())
                    {
                        // With removePrinterTypePaper set, each item's shared PrinterTypePaper row
                        // is deleted too, inside the same transaction.
                        if (!Remove(context, printerPapers, removePrinterTypePaper))
                            return false;

                        context.Commit();
                    }

                    return true;
                });
        }

        #endregion

        #region - Not accessed via "CPLib.PrinterPaperAssignment"

        /// <summary>
        /// Finds the PrinterPaper of one printer for one printer-type and paper-type pair. Set
        /// calls it with its write accessor to locate the row to delete within the same
        /// transaction.
        /// </summary>
        internal static PrinterPaper Get(IDbReadonly selector, Guid printerID, Guid printerTypeID, Guid paperTypeID)
        {
            var data = PrinterPaperWithPrinterTypePaperSQL(selector.Adaption, printerID, printerTypeID, paperTypeID);
            var items = Get(selector, data);
            return ((null == items) || (0 == items.Length))
                        ? null
                        : items[0];
        }

        /// <summary>
        /// Deletes every PrinterPaper row of the printer and leaves PrinterTypePaper rows
        /// untouched. Only a negative Delete count fails; zero deleted rows still counts as
        /// success.
        /// </summary>
        public static bool RemoveForPrinter(IDbModify accessor, Guid printerID)
        {
            var data = new QUARORIOTable("PrinterPaper");

            // The Printer column is also passed as a set value, apparently as something
            // QUARORIOTable needs for a delete; the condition below is what picks the rows.
            data.AddStringColumn("Printer", printerID);
            data.AddGuidCondition("Printer", printerID, Comparasion.equal, true);

            return accessor.Delete(data) >= 0;
        }

        #endregion

        #region - Implementation

        private static (string stmt, IEnumerable<DbParameter> par) PrinterPaperSQL()
        {
            // PTP.ID and PTP.Advanced are aliased to PrinterTypePaper and AdvancedDefault so the
            // mapper can read them apart from PP.ID and PP.Advanced. The comma join with this
            // WHERE acts as an inner join, so a PrinterPaper whose PrinterTypePaper row is missing
            // is not returned.
            return ("SELECT PP.ID, PP.Printer, PTP.PaperType, PP.Advanced, PTP.PrinterType, PTP.ID as PrinterTypePaper, PTP.Advanced as AdvancedDefault " +
                    "FROM PrinterPaper as PP, PrinterTypePaper as PTP " +
                    "WHERE PP.PrinterTypePaper = PTP.ID",
                    null);
        }

        private static (string stmt, IEnumerable<DbParameter> par) PrinterPaperWithIDSQL(IDbAdaption adapt, Guid id)
        {
            // Same column list as PrinterPaperSQL, so the shared mapper finds every alias; the ID
            // is passed as a parameter created by the database adaption.
            return ("SELECT PP.ID, PP.Printer, PTP.PaperType, PP.Advanced, PTP.PrinterType, PTP.ID as PrinterTypePaper, PTP.Advanced as AdvancedDefault\r\n" +
                    "    FROM PrinterPaper as PP, PrinterTypePaper as PTP\r\n" +
                    "    WHERE PP.PrinterTypePaper = PTP.ID AND PP.ID = @id",
                    new[]
                    {
                        adapt.CreateParameter("id", id),
                    });
        }

        private static (string stmt, IEnumerable<DbParameter> par) PrinterPaperWithPrinterTypePaperSQL(IDbAdaption adapt, Guid printerID, Guid printerTypeID, Guid paperTypeID)
        {
            // All three filters must match. The printer-type and paper-type IDs are checked on the
            // joined PrinterTypePaper row, because PrinterPaper only stores a reference to it.
            return ("SELECT PP.ID, PP.Printer, PTP.PaperType, PP.Advanced, PTP.PrinterType, PTP.ID as PrinterTypePaper, PTP.Advanced as AdvancedDefault\r\n" +
                    "    FROM PrinterPaper as PP, PrinterTypePaper as PTP\r\n" +
                    "    WHERE PP.PrinterTypePaper = PTP.ID AND PP.Printer = @printerID AND PTP.PrinterType = @printerTypeID And PTP.PaperType = @paperTypeID",
                    new[]
                    {
                        adapt.CreateParameter("printerID", printerID),
                            adapt.CreateParameter("printerTypeID", printerTypeID),
                            adapt.CreateParameter("paperTypeID", paperTypeID),
                    });
        }

        private static PrinterPaper[] Get(IDbReadonly selector, (string stmt, IEnumerable<DbParameter> par) stmt)
        {
            var result = new List<PrinterPaper>();

            bool ok = selector.Select(stmt, (reader) =>
                {
                    // Ordinals are resolved once by alias before the loop, so the statement may
                    // list its columns in any order as long as every alias is present.
                    int idxPrinterTypePaperID = reader.GetOrdinal("PrinterTypePaper");
                    int idxPrinterTypeID = reader.GetOrdinal("PrinterType");
                    int idxPaperTypeID = reader.GetOrdinal("PaperType");
                    int idxDefaultAdvanced = reader.GetOrdinal("AdvancedDefault");

                    int idxPaperID = reader.GetOrdinal("ID");
                    int idxPrinterID = reader.GetOrdinal("Printer");
                    int idxAdvanced = reader.GetOrdinal("Advanced");

                    // iterate over all found items
                    while (reader.Read())
                    {
                        // Both Advanced columns are read with GetString, so each returned row
                        // needs non-NULL text in them.
                        PrinterTypePaper printerTypePaper = PrinterTypePaper.Create(
                            reader.GetGuid(idxPrinterTypePaperID),
                            reader.GetGuid(idxPrinterTypeID),
                            reader.GetGuid(idxPaperTypeID),
                            reader.GetString(idxDefaultAdvanced));

                        PrinterPaper printerPaper = PrinterPaper.CreatePrinterPaper(
                            reader.GetGuid(idxPaperID),
                            printerTypePaper,
                            reader.GetGuid(idxPrinterID),
                            reader.GetString(idxAdvanced));

                        result.Add(printerPaper);
                    }

                    return true;
                });

            // A failed select yields null, while a successful select with no rows yields an empty
            // array; the single-row Get methods treat both as "not found".
            return ok ? result.ToArray() : null;
        }

        /// <summary>
        /// Deletes only this PrinterPaper row by ID, and the referenced PrinterTypePaper stays. A
        /// count of zero, such as for a row that was already gone, is still success.
        /// </summary>
        private static bool Remove(IDbModify accessor, PrinterPaper printerPaper)
        {
            var data = new QUARORIOTable("PrinterPaper");

            data.AddStringColumn("ID", printerPaper.ID);
            data.AddGuidCondition("ID", printerPaper.ID, Comparasion.equal, true);

            return accessor.Delete(data) >= 0;
        }

        private static bool Remove(IDbModify accessor, IEnumerable<PrinterPaper> printerPapers, bool removePrinterTypePaper)
        {
            foreach (var item in printerPapers)
            {
                if (!Remove(accessor, item))
                    return false;

                // When asked, the item's PrinterTypePaper row is deleted right after its
                // PrinterPaper row, item by item.
                if (removePrinterTypePaper)
                    if (!DbPrinterTypePaper.Remove(accessor, item.PrinterTypePaper))
                        return false;
            }

            return true;
        }

        private static bool Set(IDbModify accessor, PrinterPaper printerPaper)
        {
            // The type-paper row is written first, so it exists before a PrinterPaper row refers
            // to it. If PrinterID is Guid.Empty, the method stops after this step and only the
            // type-level default is saved.
            if (!DbPrinterTypePaper.Set(accessor, printerPaper.PrinterTypePaper))
                return false;

            if (Guid.Empty != printerPaper.PrinterID)
            {
                // A printer-specific row is kept only when its XML is non-empty and differs from
                // the type default. For example, if both texts are equal, the else branch runs and
                // deletes any stored row, so the default is never duplicated per printer.
                if ((printerPaper.AdvancedXml != printerPaper.PrinterTypePaper.AdvancedXml) && !string.IsNullOrEmpty(printerPaper.AdvancedXml))
                {
                    // search for the item and update
                    var data = new QUARORIOTable("PrinterPaper");
                    data.AddStringColumn("ID", printerPaper.ID);
                    // The update finds the row by Printer and PrinterTypePaper rather than by ID,
                    // and it also writes the caller's ID into that row.
                    data.AddGuidCondition("Printer", printerPaper.PrinterID, Comparasion.equal, true);
                    data.AddGuidCondition("PrinterTypePaper", printerPaper.PrinterTypePaperID, Comparasion.equal, true);
                    data.AddStringColumn("PrinterTypePaper", printerPaper.PrinterTypePaperID);
                    if (printerPaper.AdvancedXml.Length > 0)
                        data.AddStringColumn("Advanced", printerPaper.AdvancedXml);

                    // A negative count signals failure. Zero means no row exists yet for this
                    // printer and type-paper pair.
                    int count = accessor.Update(data);
                    if (count < 0)
                        return false;

                    if (count == 0)
                    {
                        // not found -> create new
                        data.AddStringColumn("Printer", printerPaper.PrinterID);
                        // The insert reuses the same table object and adds Printer as a value only
                        // now, since the update matched on Printer through its condition.
                        count = accessor.Insert(data);
                        if (count < 0)
                            return false;
                    }
                }
                else
                {
                    // we remove the element
                    var item = Get(accessor, printerPaper.PrinterID, printerPaper.PrinterTypeID, printerPaper.PaperTypeID);
                    if (item != null)
                        if (!Remove(accessor, item))
                            return false;
                }
            }

            return true;
        }

        private static bool Set(IDbModify accessor, IEnumerable<PrinterPaper> printerPapers)
        {
            foreach (var item in printerPapers)
            {
                // Items are saved in enumeration order, and the first failure stops the loop; the
                // caller then skips Commit.
                if (!Set(accessor, item))
                    return false;
            }

            return true;
        }

        #endregion
    }
}
