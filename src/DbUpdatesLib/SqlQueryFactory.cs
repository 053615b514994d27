/*
 * Builds SQL text that reads row changes within a window of sequence numbers: inserts and updates
 * of one table, deletes of several tables from a shared deleted-rows table, and entries of a
 * central change log. Table and column names are placed into the text by string formatting. The
 * window bounds stay as @LCSN and @ECSN parameters, which the caller must bind. The window is open
 * at the bottom and closed at the top, so a value equal to @LCSN is excluded and one equal to
 * @ECSN is included.
 */
using System.Collections.Generic;
using System.Text;
using BasicTools;
using BasicTools.Logging;

namespace DbUpdatesLib
{
    [Log("ManagedDbUpdates")]
    internal class SqlQueryFactory : TraceBase<SqlQueryFactory>
    {
        /// <summary>
        /// Each of inserts (OP 0) and updates (OP 1) is matched two ways: directly on the row's
        /// BSN when no commit-sequence row exists, and through __sysTxCommitSequence on the commit
        /// sequence number. The two ways are exclusive, so each row is returned once per OP.
        /// </summary>
        private const string CmdEnumerateInsertsUpdates = "SELECT 0 as OP, ut.__sysInsertTxBsn as TxBsn, {1} "
                                                        + "FROM [{0}] as ut LEFT OUTER JOIN __sysTxCommitSequence as txcs ON ut.__sysInsertTxBsn = txcs.__sysTxBsn "
                                                        + "WHERE txcs.__sysTxBsn IS NULL AND ut.__sysInsertTxBsn > @LCSN AND ut.__sysInsertTxBsn <= @ECSN "
                                                        + "UNION ALL "
                                                        + "SELECT 0 as OP, ut.__sysInsertTxBsn as TxBsn, {1} "
                                                        + "FROM [{0}] as ut INNER JOIN __sysTxCommitSequence as txcs ON ut.__sysInsertTxBsn = txcs.__sysTxBsn "
                                                        + "WHERE txcs.__sysTxCsn > @LCSN AND txcs.__sysTxCsn <= @ECSN "
                                                        + "UNION ALL "
                                                        + "SELECT 1 as OP, ut.__sysChangeTxBsn as TxBsn, {1} "
                                                        + "FROM [{0}] as ut LEFT OUTER JOIN __sysTxCommitSequence as txcs ON ut.__sysChangeTxBsn = txcs.__sysTxBsn "
                                                        + "WHERE txcs.__sysTxBsn IS NULL AND ut.__sysChangeTxBsn > @LCSN AND ut.__sysChangeTxBsn <= @ECSN "
                                                        + "UNION ALL "
                                                        + "SELECT 1 as OP, ut.__sysChangeTxBsn as TxBsn, {1} "
                                                        + "FROM [{0}] as ut INNER JOIN __sysTxCommitSequence as txcs ON ut.__sysChangeTxBsn = txcs.__sysTxBsn "
                                                        + "WHERE txcs.__sysTxCsn > @LCSN AND txcs.__sysTxCsn <= @ECSN ";

        /// <summary>
        /// Returns deleted rows of the listed tables whose delete falls in the window. The delete
        /// is matched by BSN when no commit-sequence row exists and by CSN otherwise. A row
        /// inserted inside the same window is left out, so a row both created and removed in one
        /// window is not reported as a delete. The explicit IS NULL test is needed because NOT
        /// applied to a comparison with NULL yields NULL, which would drop rows that have no insert
        /// CSN.
        /// </summary>
        private const string CmdEnumerateMultipleDeletes = "SELECT " +
                                                           "ut.__sysRK AS ID, " +
                                                           "ut.__sysDeleteTxBsn, " +
                                                           "ut.__sysTName " +
                                                           "FROM " +
                                                           "   __sysOcsDeletedRows AS ut LEFT OUTER JOIN " +
                                                           "__sysTxCommitSequence as txcs ON ut.__sysDeleteTxBsn = txcs.__sysTxBsn " +
                                                           "WHERE " +
                                                           "   ut.__sysTName IN ({0}) " +
                                                           "  AND " +
                                                           "   ( " +
                                                           "      NOT (ut.__sysInsertTxCsn > @LCSN AND ut.__sysInsertTxCsn <= @ECSN)" +
                                                           "        OR ut.__sysInsertTxCsn IS NULL " +
                                                           "  ) " +
                                                           "   AND " +
                                                           "   ( " +
                                                           "       (txcs.__sysTxBsn IS NULL AND ut.__sysDeleteTxBsn > @LCSN AND ut.__sysDeleteTxBsn <= @ECSN) " +
                                                           "       OR " +
                                                           "       (txcs.__sysTxCsn > @LCSN AND txcs.__sysTxCsn <= @ECSN) " +
                                                           "  )";

        /// <summary>
        /// The central change log of SQLite: one entry per changed row, numbered by ID, with the
        /// observed columns of the row as AltID1..AltID3.
        /// </summary>
        private const string CmdEnumerateChangeLog = "SELECT ID, Operation, AltID1, AltID2, AltID3 FROM [DbChangeLog] "
                                                   + "WHERE TableName = @TableName AND ID > @LCSN AND ID <= @ECSN ORDER BY ID";

        private const string CmdColumnName = "ut.{0}";
        /// <summary>
        /// Each column gets a leading comma, and GenerateColumnSql strips the comma from the first
        /// one.
        /// </summary>
        private const string CommaCmdColumnName = ",ut.{0}";

        #region Public Method

        /// <summary>
        /// Fills {0} with the table name and {1} with its column list; the table's ColumnNames must
        /// be set and non-empty.
        /// </summary>
        internal static string GenerateCollectInsertedUpdatedRowsScript(TableEntityBase table)
        {
            return string.Format(CmdEnumerateInsertsUpdates, table.TableName, GenerateColumnSql(table.ColumnNames));
        }

        internal static string GenerateCollectChangeLogScript()
        {
            return CmdEnumerateChangeLog;
        }

        /// <summary>
        /// Turns the names into a quoted SQL list; for example, [A, B'C] becomes 'A','B''C'. Single
        /// quotes are doubled so that a name cannot end its literal early, and a null name becomes
        /// ''.
        /// </summary>
        internal static string GenerateCollectMultipleDeletedRowsScript(IList<string> tableNames)
        {
            var tableNameSql = new StringBuilder();

            foreach (string tableName in tableNames)
            {
                tableNameSql.AppendFormat(",'{0}'", tableName?.Replace("'", "''"));
            }

            // Strips the comma before the first name; the list must hold at least one name, since
            // Remove on an empty builder throws ArgumentOutOfRangeException.
            tableNameSql.Remove(0, 1);
            return string.Format(CmdEnumerateMultipleDeletes, tableNameSql.ToString());

        }

        /// <summary>
        /// Joins the columns as ut-prefixed names, matching the ut alias used in the queries; for
        /// example, [Id, Name] gives "ut.Id,ut.Name". Each name comes from ColumnName.ToString().
        /// </summary>
        internal static string GenerateColumnSql(List<ColumnName> colNames)
        {
            var sbldr = new StringBuilder();

            foreach (ColumnName colName in colNames)
            {
                sbldr.AppendFormat(CommaCmdColumnName, colName.ToString());
            }

            // Drops the leading comma of the first column; an empty list throws here because there
            // is no character to remove.
            sbldr.Remove(0, 1);

            return sbldr.ToString();
        }

        #endregion
    }
}
