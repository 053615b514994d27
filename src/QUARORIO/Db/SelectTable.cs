/*
 * Builds the FROM and WHERE text of a SELECT that can chain INNER or LEFT OUTER joins onto other
 * SelectTable instances. Callers register joins with AddJoin and add conditions and sort columns
 * that are qualified by a joined table's name. When the base class asks for the table part,
 * GetTableString writes this table, with an alias if one applies, and then every join, recursing
 * into each subselect's own joins. GetWhereString likewise appends every subselect's WHERE text
 * after this table's own, joined with AND.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BasicTools;
using QUARORIO.CPTypes;

namespace QUARORIO.Db
{
    public class SelectTable : QUARORIOTable
    {
        /// <summary>
        /// AppendJoinClause maps Inner to INNER JOIN and LeftOuter to LEFT OUTER JOIN; any other
        /// value cast into this enum makes SQL building throw InvalidOperationException.
        /// </summary>
        public enum JoinSolutionType
        {
            Inner = 0,
            LeftOuter
        }

        /// <summary>
        /// Joins in insertion order; each is rendered into the FROM text and also supplies its
        /// subselect's WHERE conditions.
        /// </summary>
        private readonly List<Join> _joins = new List<Join>();

        public string OriginalTableName => _originalTableName;

        public SelectTable(string tblName) : base(tblName)
        {
        }

        /// <summary>
        /// originalTableName is the real table, and tblName becomes its alias whenever the two
        /// differ.
        /// </summary>
        public SelectTable(string tblName, string originalTableName) : base(tblName)
        {
            _originalTableName = originalTableName;
        }

        readonly string _originalTableName;

        /// <summary>
        /// Returns false and adds nothing when colName or this table's _table is null or empty.
        /// </summary>
        public bool AddFunctionalColumn(string colName)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table))
                return false;

            _columns.Add(new QUARORIOFunctionColumn(_table, colName));
            return true;
        }

        /// <summary>
        /// Shorthand for an inner join whose left-hand column is qualified by this table's own
        /// TableName.
        /// </summary>
        public void AddJoin(string columnName, SelectTable subselect)
        {
            _joins.Add(new Join(JoinSolutionType.Inner, TableName, columnName, subselect));
        }

        public void AddJoin(JoinSolutionType joinSolution, string tableName, string columnName, SelectTable subselect)
        {
            _joins.Add(new Join(joinSolution, tableName, columnName, subselect));
        }

        /// <summary>
        /// The condition column is qualified by the other table's name but stored in this table's
        /// where list, with AND or OR chosen by bAnd as its connector; returns false with nothing
        /// added if a name is empty or table is null. The Guid, numeric, double and DateTime
        /// variants below follow the same rules, passing their nullable value into the matching
        /// column type.
        /// </summary>
        public bool AddJoinStringCondition(string colName, string colValue, Comparasion colComp, bool bAnd, SelectTable table)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table) || table == null || string.IsNullOrEmpty(table.TableName))
                return false;

            QUARORIOBaseColumn column = new QUARORIOStringColumn(table.TableName, colName, colValue);
            column.SetCompType(colComp);
            _where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
            return true;
        }

        public bool AddJoinGuidCondition(string colName, Guid? colValue, Comparasion colComp, bool bAnd, SelectTable table)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table) || table == null || string.IsNullOrEmpty(table.TableName))
                return false;

            QUARORIOBaseColumn column = new QUARORIOGuidColumn(table.TableName, colName, colValue);
            column.SetCompType(colComp);
            _where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
            return true;
        }

        public bool AddJoinNumericCondition(string colName, int? colValue, Comparasion colComp, bool bAnd, SelectTable table)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table) || table == null || string.IsNullOrEmpty(table.TableName))
                return false;

            QUARORIOBaseColumn column = new QUARORIONumericColumn(table.TableName, colName, colValue);
            column.SetCompType(colComp);
            _where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
            return true;
        }

        public bool AddJoinDoubleCondition(string colName, double? colValue, Comparasion colComp, bool bAnd, SelectTable table)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table) || table == null || string.IsNullOrEmpty(table.TableName))
                return false;

            QUARORIOBaseColumn column = new QUARORIODoubleColumn(table.TableName, colName, colValue);
            column.SetCompType(colComp);
            _where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
            return true;
        }

        public bool AddJoinDateTimeCondition(string colName, DateTime? colValue, Comparasion colComp, bool bAnd, SelectTable table)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table) || table == null || string.IsNullOrEmpty(table.TableName))
                return false;

            QUARORIOBaseColumn column = new QUARORIODateTimeColumn(table.TableName, colName, colValue);
            column.SetCompType(colComp);
            _where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
            return true;
        }

        /// <summary>
        /// Same checks as the join conditions; the sort column is qualified by the other table's
        /// name and appended to this table's sort list.
        /// </summary>
        public bool AddJoinSortingColumn(string colName, bool sortAscending, SelectTable table)
        {
            if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table) || table == null || string.IsNullOrEmpty(table.TableName))
                return false;

            QUARORIOSelectColumn column = new QUARORIOSelectColumn(table.TableName, colName);
            if (sortAscending)
                column.SortType = Sorting.ascending;
            else
                column.SortType = Sorting.descending;
            _sort.Add(column);

            return true;
        }

        /// <summary>
        /// Produces the whole FROM part: this table, possibly aliased, followed by every join in
        /// order.
        /// </summary>
        protected override string GetTableString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(GetTableNameWithAlias());

            AppendJoinClause(sb);

            return sb.ToString();
        }

        private string GetTableNameWithAlias()
        {
            // For example, original "Orders" with TableName "o" yields "[Orders] [o]"; equal or
            // missing names fall back to the base rendering.
            if (!string.IsNullOrEmpty(OriginalTableName) && OriginalTableName != TableName)
                return $"[{OriginalTableName}] [{TableName}]";

            // Calls the base implementation rather than the override, so that rendering a
            // subselect's name does not append its joins a second time.
            return base.GetTableString();
        }

        private void AppendJoinClause(StringBuilder sb)
        {
            foreach (Join joinClause in _joins)
            {
                string joinSolution;
                switch (joinClause.JoinSolution)
                {
                    case JoinSolutionType.Inner:
                        joinSolution = "INNER JOIN";
                        break;
                    case JoinSolutionType.LeftOuter:
                        joinSolution = "LEFT OUTER JOIN";
                        break;
                    default:
                        throw new InvalidOperationException("Unsupported join type");
                }

                // The left side is built from the join's table and column only; the null value is
                // irrelevant because only the column text is used.
                string col1 = new QUARORIOStringColumn(joinClause.TableName, joinClause.ColumnName, null).GetColumnString();
                // The join target is the subselect's first column, so a subselect must have at
                // least one column before SQL is built.
                string col2 = joinClause.Subselect._columns[0].GetColumnString();

                // With an inner join on column "Id" this appends text such as " INNER JOIN [Items]
                // [i] ON <left column>=<first column of i>".
                sb.Append($" {joinSolution} {joinClause.Subselect.GetTableNameWithAlias()} ON {col1}={col2}");

                // Appending the subselect's own joins right after it flattens nested joins into
                // one FROM chain in depth-first order.
                joinClause.Subselect.AppendJoinClause(sb);
            }
        }

        /// <summary>
        /// Starts from this table's conditions, then adds each subselect's, which themselves
        /// include their subselects' conditions through this same override.
        /// </summary>
        protected override string GetWhereString(IStatementCreationContext context)
        {
            StringBuilder sb = new StringBuilder(base.GetWhereString(context));

            foreach (var j in _joins)
            {
                string where = j.Subselect.GetWhereString(context);
                if (!string.IsNullOrEmpty(where))
                {
                    // Empty subselect conditions are skipped, and AND is written only when text
                    // already precedes, so no dangling connector appears.
                    if (sb.Length > 0)
                    {
                        sb.AppendFormat(" AND ");
                    }
                    sb.Append(where);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Immutable record of one join: the join kind, the left table and column, and the
        /// subselect supplying the right side.
        /// </summary>
        private class Join
        {
            public readonly string ColumnName;
            public readonly string TableName;
            public readonly SelectTable Subselect;
            public readonly JoinSolutionType JoinSolution;

            public Join(JoinSolutionType joinSolution, string tableName, string columnName, SelectTable subselect)
            {
                ColumnName = columnName;
                TableName = tableName;
                Subselect = subselect;
                JoinSolution = joinSolution;
            }
        }
    }
}
