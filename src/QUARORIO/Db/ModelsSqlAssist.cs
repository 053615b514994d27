using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;

namespace QUARORIO.Db
{
	/// <summary>
	/// Pairs one condition with the text stored beside it. The builder writes that text between
	/// this condition and the one that follows it, so the last part's Operator never appears in a
	/// statement.
	/// </summary>
	public struct WherePart
	{
		public QUARORIOBaseColumn Condition;
		public string Operator;

		public WherePart(QUARORIOBaseColumn condition, string op)
		{
			Condition = condition;
			Operator = op;
		}
	}

	/// <summary>
	/// Collects columns, conditions, sort order and a row limit for one table and renders them as
	/// SELECT, INSERT, UPDATE or DELETE text. Values reach the statement through the creation
	/// context's parameter list.
	/// </summary>
	public class QUARORIOTable : IQuarorioTable
	{
		/// <value>
		/// Number of rows to be returned in SELECT
		/// Only possitive values are useful, negative values or zero are treated as no limit
		/// </value>
		private int _top = -1;

		/// <summary>
		/// Table name.
		/// </summary>
		protected string _table = "";

		/// <value>
		/// List of select or insert columns
		/// </value>
		protected readonly List<QUARORIOBaseColumn> _columns = new List<QUARORIOBaseColumn>();

		/// <value>
		/// List of optional "where" conidition column list.
		/// </value>
		protected readonly List<WherePart> _where = new List<WherePart>();

		/// <value>
		/// List of optional order by columns.
		/// </value>
		protected readonly List<QUARORIOSelectColumn> _sort = new List<QUARORIOSelectColumn>();

		/// <summary>
		/// Construct Statement
		/// </summary>
		/// <param name="tblName">Table name</param>
		public QUARORIOTable(string tblName)
		{
			// A null name becomes empty. Every Add method then returns false, and GetTableString
			// yields an empty string.
			_table = tblName ?? "";
		}

		/// <summary>
		/// Table name
		/// </summary>
		public string TableName
		{
			get { return _table; }
		}	 

		#region add_columns

		/// <summary>
		/// Add long type column for select query
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <returns>true - successfull</returns>
		public bool AddLongColumn(string colName)
		{
			// The same guard opens each Add method: an empty column name or table name adds
			// nothing and returns false.
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			// A null value marks this as a select column. The value overload below is the one used
			// for inserts.
			_columns.Add(new QUARORIOLongColumn(_table, colName, null));
			return true;
		}

		/// <summary>
		/// Add long type column for insert query
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <returns>true - successfull</returns>
		public bool AddLongColumn(string colName, long? colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIOLongColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Add number type column for select query
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <returns>true - successfull</returns>
		public bool AddNumericColumn(string colName)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIONumericColumn(_table, colName, null));
			return true;
		}

		/// <summary>
		/// Add numeric type column for insert query
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">column value</param>
		/// <returns>true - successfull</returns>
		public bool AddNumericColumn(string colName, int? colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIONumericColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Add double type column for select query
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <returns>true - successfull</returns>
		public bool AddDoubleColumn(string colName)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIODoubleColumn(_table, colName, null));
			return true;
		}

		/// <summary>
		/// Add double type column for table insert
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <returns>true - successful</returns>
		public bool AddDoubleColumn(string colName, double? colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIODoubleColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Add string type column for select query
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <returns>true - successful</returns>
		public bool AddStringColumn(string colName)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIOStringColumn(_table, colName, null));
			return true;
		}

		public bool AddGuidColumn(string colName)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			// Unlike the other select-only overloads, this stores Guid.Empty rather than null as
			// the value.
			_columns.Add(new QUARORIOGuidColumn(_table, colName, Guid.Empty));
			return true;
		}

		/// <summary>
		/// Add string type column for table insert
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <returns>true - successfull</returns>
		public bool AddStringColumn(string colName, string colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIOStringColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Add boolean type column for table insert
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <returns>true - successfull</returns>
		public bool AddStringColumn(string colName, bool colValue)
		{
			// This overload is named AddStringColumn but adds a bool-typed column, chosen by the
			// argument type.
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIOBoolColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Add integer type column for table insert
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <returns>true - successfull</returns>
		public bool AddStringColumn(string colName, int colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			// The int overload adds a numeric column, the same type AddNumericColumn creates.
			_columns.Add(new QUARORIONumericColumn(_table, colName, colValue));
			return true;
		}

		public bool AddStringColumn(string colName, Guid? colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIOGuidColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Add enum type column for table insert
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <returns>true - successfull</returns>
		public bool AddStringColumn(string colName, Enum colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			// An Enum argument adds a string enum column.
			_columns.Add(new QUARORIOStringEnumColumn(_table, colName, colValue));
			return true;
		}

		public bool AddDateTimeColumn(string colName)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIODateTimeColumn(_table, colName, null));
			return true;
		}

		public bool AddDateTimeColumn(string colName, DateTime? colValue)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIODateTimeColumn(_table, colName, colValue));
			return true;
		}

		/// <summary>
		/// Only the first column with this name is examined. If that column is not a Guid column,
		/// this returns false and changes nothing, even if a later column with the same name
		/// matches.
		/// </summary>
		public bool ChangeColumnValue(string colName, Guid? colValue)
		{
			if (string.IsNullOrEmpty(colName)) { return false; }
			if (!(_columns.Find(col => col.ColumnName == colName) is QUARORIOGuidColumn column)) { return false; }
			column.SetColumnValue(colValue);
			return true;
		}

		public bool ChangeColumnValue(string colName, String colValue)
		{
			if (string.IsNullOrEmpty(colName)) { return false; }
			// Only the first column with this name is examined. A match of another type returns
			// false.
			if (!(_columns.Find(col => col.ColumnName == colName) is QUARORIOStringColumn column)) { return false; }
			column.SetColumnValue(colValue);
			return true;
		}

		/// <summary>
		/// Add binary type column for table insert
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Column value</param>
		/// <param name="colType">SQL type of bytes column (Defines if it's ntext or image)</param>
		/// <returns>true - successful</returns>
		public bool AddBinaryColumn(string colName, byte[] colValue, SqlDbType colType = SqlDbType.Image)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			_columns.Add(new QUARORIOBinaryColumn(_table, colName, colValue, colType));
			return true;
		}

		#endregion		

		#region statement_config

		/// <summary>
		/// Set TOP condidgion for table select 
		/// </summary>
		/// <param name="num">Number of top results return</param>
		/// <returns>true - successfull</returns>
		public bool SetTopCondition(int num)
		{
			// Zero and negatives are rejected and leave the current limit unchanged, so _top is
			// only ever -1 or a positive number.
			if (num <= 0) { return false; }
			_top = num;
			return true;
		}

		/// <summary>
		/// Add sorting column
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="sortAscending">Sorting type</param>
		/// <returns>bool - successfull</returns>
		public bool AddSortingColumn(string colName, bool sortAscending = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIOSelectColumn column = new QUARORIOSelectColumn(_table, colName);
			// SelectQuery writes " DESC" only for descending. Ascending adds no keyword and relies
			// on the database default.
			column.SortType = sortAscending ? Sorting.ascending : Sorting.descending;
			_sort.Add(column);
			return true;
		}
		
		#endregion

		#region where_string

		/// <summary>
		/// Add number where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddNumericCondition(string colName, int? colValue, Comparasion colComp = Comparasion.equal, bool bAnd = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIONumericColumn column = new QUARORIONumericColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			// The operator chosen here is written after this condition, joining it to the
			// condition added next, not to the previous one. For A(bAnd=false) then B(bAnd=true),
			// the result is "A OR B", and B's " AND " is dropped because nothing follows it.
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));		
			return true;
		}

		/// <summary>
		/// Add double where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddDoubleCondition(string colName, double? colValue, Comparasion colComp = Comparasion.equal, bool bAnd = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIODoubleColumn column = new QUARORIODoubleColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));		
			return true;
		}

		/// <summary>
		/// Clears sorting and conditions only. Columns and the TOP limit stay, so the same object
		/// can be reused with new filters.
		/// </summary>
		public void ResetSortingAndConditions()
		{
			_sort.Clear();
			_where.Clear();
		}

		/// <summary>
		/// Add string where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddStringCondition(string colName, string colValue, Comparasion colComp = Comparasion.equal, bool bAnd = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIOStringColumn column = new QUARORIOStringColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));		
			return true;
		}

		/// <summary>
		/// Add boolean where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddStringCondition(string colName, bool colValue, Comparasion colComp, bool bAnd)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIOBoolColumn column = new QUARORIOBoolColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));		
			return true;
		}

		/// <summary>
		/// Add enum where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddStringCondition(string colName, System.Enum colValue, Comparasion colComp = Comparasion.equal, bool bAnd = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIOStringEnumColumn column = new QUARORIOStringEnumColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
			return true;
		}

		/// <summary>
		/// Add GUID where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddGuidCondition(string colName, Guid? colValue, Comparasion colComp = Comparasion.equal, bool bAnd = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIOGuidColumn column = new QUARORIOGuidColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));
			return true;
		}

		/// <summary>
		/// Add DateTime where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="colValue">Value to compare</param>
		/// <param name="colComp">Comparation</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddDateTimeCondition(string colName, DateTime? colValue, Comparasion colComp = Comparasion.equal, bool bAnd = true)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			QUARORIODateTimeColumn column = new QUARORIODateTimeColumn(this._table, colName, colValue);
			column.SetCompType(colComp);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));		
			return true;
		}

		/// <summary>
		/// Add subselect where condidtion
		/// </summary>
		/// <param name="colName">Column name</param>
		/// <param name="subQuery">Subquery</param>
		/// <param name="bAnd">true - column should be combined with the next column by AND; otherwise - by OR</param>
		/// <returns>bool - successfull</returns>
		public bool AddInSubqueryCondition(string colName, QUARORIOTable subQuery, bool bAnd)
		{
			if (string.IsNullOrEmpty(colName) || string.IsNullOrEmpty(_table)) { return false; }
			// A null subquery is rejected here because it would only be rendered when the WHERE
			// text is built.
			if (subQuery == null) { return false; }
			QUARORIOSubqueryCondition column = new QUARORIOSubqueryCondition(_table, colName, subQuery);
			_where.Add(new WherePart(column, bAnd ? " AND " : " OR "));		
			return true;
		}

		#endregion

		#region sql_statements		

		/// <summary>
		/// Create SQL Select statement for the defined conditions
		/// </summary>
		/// <param name="adapt">Adaption</param>
		/// <returns>Statement</returns>
		public (string, IEnumerable<System.Data.Common.DbParameter>) SelectQuery(CPTypes.Interfaces.Db.IDbAdaption adapt)
		{
			// Each top-level statement gets a fresh context, so parameters from an earlier call
			// are not carried over.
			return SelectQuery(new StatementCreationContext(adapt));
		}

		public (string query, IEnumerable<System.Data.Common.DbParameter> p) SelectSubQuery(IStatementCreationContext mainContext)
		{
			// A subquery renders into a context derived from the outer statement's context instead
			// of a fresh one, so its parameters belong to the outer statement's creation.
			return SelectQuery(new StatementCreationSubcontext(mainContext));
		}

		/// <summary>
		/// Create SQL Update statement for the defined conditions
		/// </summary>
		/// <param name="adapt">Adaption</param>
		/// <returns>Statement</returns>
		public (string, IEnumerable<System.Data.Common.DbParameter>) UpdateQuery(CPTypes.Interfaces.Db.IDbAdaption adapt)
		{
			StatementCreationContext context = new StatementCreationContext(adapt);

			StringBuilder result = new StringBuilder();
			result.Append("UPDATE ");
			result.Append(GetTableString());
			result.Append(" SET ");

			// Assignments are rendered before the conditions, so any parameters they register come
			// ahead of those from the WHERE part.
			string columnsAssignments = GetUpdateColumnsAssignments(adapt.UseLegacySql, context);
			// No usable column gives the default tuple, with a null query and a null parameter
			// list, instead of an UPDATE with an empty SET list.
			if (string.IsNullOrEmpty(columnsAssignments)) { return default; }
			result.Append(columnsAssignments);

			string conditions = GetWhereString(context);
			// Conditions that were set but could not be rendered give the default tuple. Only when
			// there are no conditions is the statement left with no WHERE clause.
			if (_where.Count > 0 && string.IsNullOrEmpty(conditions)) { return default; }
			if (!string.IsNullOrEmpty(conditions))
			{
				result.Append(" WHERE (");
				result.Append(conditions);
				result.Append(")");
			}

			return (result.ToString(), context.Parameters);
		}

		/// <summary>
		/// Create SQL Insert statement for the defined conditions
		/// </summary>
		/// <param name="adapt">Adaption</param>
		/// <returns>Statement</returns>
		public (string, IEnumerable<System.Data.Common.DbParameter>) InsertQuery(CPTypes.Interfaces.Db.IDbAdaption adapt)
		{
			StatementCreationContext context = new StatementCreationContext(adapt);

			StringBuilder result = new StringBuilder();
			result.Append("INSERT INTO ");
			result.Append(GetTableString());
			result.Append(" (");

			// In legacy mode the column list uses the same column strings as SELECT. Otherwise it
			// uses bare column names.
			string columns = GetInsertColumns(adapt.UseLegacySql);
			if (string.IsNullOrEmpty(columns)) { return default; }
			result.Append(columns);

			result.Append(") VALUES (");

			// Values are rendered after the column list. The context gathers parameters only from
			// this step.
			string values = GetValues(context);
			// Either list being empty gives the default tuple with a null query and null
			// parameters.
			if (string.IsNullOrEmpty(values)) { return default; }
			result.Append(values);

			result.Append(")");

			return (result.ToString(), context.Parameters);
		}

		/// <summary>
		/// Create SQL delete statement for the defined conditions
		/// </summary>
		/// <param name="adapt">Adaption</param>
		/// <returns>Statement</returns>
		public (string, IEnumerable<System.Data.Common.DbParameter>) DeleteQuery(CPTypes.Interfaces.Db.IDbAdaption adapt)
		{
			StatementCreationContext context = new StatementCreationContext(adapt);

			StringBuilder result = new StringBuilder();
			result.Append("DELETE FROM ");
			result.Append(GetTableString());

			string conditions = GetWhereString(context);
			// No WHERE clause is written when there are no conditions. Conditions that could not be
			// rendered give the default tuple.
			if (_where.Count > 0 && string.IsNullOrEmpty(conditions)) { return default; }
			if (!string.IsNullOrEmpty(conditions))
			{
				result.Append(" WHERE (");
				result.Append(conditions);
				result.Append(")");
			}

			return (result.ToString(), context.Parameters);
		}

		/// <summary>
		/// This is the shared SELECT builder. The public overloads differ only in the context they
		/// pass, and subclasses may override it.
		/// </summary>
		protected virtual (string query, IEnumerable<System.Data.Common.DbParameter> p) SelectQuery(IStatementCreationContext context)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT ");

			// The guard is >= 0, but SetTopCondition keeps _top at -1 or a positive value, so "TOP
			// 0" is never written. For example, SetTopCondition(10) yields "SELECT TOP 10 ".
			if (_top >= 0)
			{
				sb.Append("TOP ");
				sb.Append(_top);
				sb.Append(" ");
			}

			string columns = GetColumns();
			// A SELECT with no usable columns is not produced. The caller receives the default
			// tuple.
			if (string.IsNullOrEmpty(columns))
			{
				return default;
			}
			sb.Append(columns);

			sb.Append(" FROM ");
			sb.Append(GetTableString());

			string conditions = GetWhereString(context);
			if (!string.IsNullOrEmpty(conditions))
			{
				sb.Append(" WHERE (");
				sb.Append(conditions);
				sb.Append(")");
			}

			if (_sort.Count > 0)
			{
				sb.Append(" ORDER BY ");
				bool bFirst = true;
				foreach (QUARORIOSelectColumn c in _sort)
				{
					if (c == null)
					{
						// A single unusable sort column discards the whole statement rather than
						// just that column.
						return default;
					}
					string sortColumn = c.GetColumnString();
					if (string.IsNullOrEmpty(sortColumn))
					{
						return default;
					}

					if (!bFirst)
					{
						sb.Append(", ");
					}
					bFirst = false;

					sb.Append(sortColumn);
					if (c.SortType == Sorting.descending)
					{
						sb.Append(" DESC");
					}
				}
			}
			// The parameter list is whatever the context gathered, which for a SELECT comes from
			// the WHERE conditions alone.
			return (sb.ToString(), context.Parameters);
		}

		private delegate string BaseColumnToStringDelegate(QUARORIOBaseColumn c);

		/// <summary>
		/// Produces a SQL string of the collected columns with a delimiter of comma
		/// </summary>
		/// <param name="getter">Method used to extract a string from a single column.</param>
		/// <returns>Concatenation of column expressions.</returns>
		private string BuildCommaSeparatedColumnList(BaseColumnToStringDelegate getter)
		{
			// Returns empty when there are no columns or no getter, which every caller treats as
			// "no statement".
			if (_columns.Count <= 0 || getter == null) { return string.Empty; }

			StringBuilder sb = new StringBuilder();

			foreach (QUARORIOBaseColumn c in _columns)
			{
				// Null columns and columns that render to empty text are skipped, not treated as
				// errors.
				if (c == null) { continue; }

				string term = getter(c);
				if (string.IsNullOrEmpty(term)) { continue; }

				// A separator is written only once something has been appended, so skipped entries
				// never leave stray or leading commas.
				if (sb.Length > 0) { sb.Append(", "); }
				sb.Append(term);
			}

			return sb.ToString();
		}

		private string GetColumns()
		{
			return BuildCommaSeparatedColumnList(col => col.GetColumnString());
		}

		private string GetInsertColumns(bool useLegacySql)
		{
			// The delegate choice decides whether INSERT names match SELECT column strings
			// (legacy) or plain names.
			return useLegacySql ? GetColumns() : BuildCommaSeparatedColumnList(col => col.GetColumnNameString());
		}

		private string GetValues(StatementCreationContext context)
		{
			return BuildCommaSeparatedColumnList(col => col.GetValueString(context));
		}

		private string GetUpdateColumnsAssignments(bool useLegacySql, StatementCreationContext context)
		{
			// The legacy and non-legacy paths call different assignment renderers on the same
			// columns, and both register values in the context.
			return useLegacySql
				? BuildCommaSeparatedColumnList(col => col.GetAssignmentString(context))
				: BuildCommaSeparatedColumnList(col => col.GetUpdateAssignmentString(context));
		}

		protected virtual string GetTableString()
		{
			// table name
			if (string.IsNullOrEmpty(_table)) { return string.Empty; }
			// The name is wrapped in square brackets as written. Brackets inside the name are not
			// escaped.
			return "[" + _table + "]";
		}

		protected virtual string GetWhereString(IStatementCreationContext context)
		{
			if (_where.Count <= 0) { return string.Empty; }

			StringBuilder resultStringBuilder = new StringBuilder();
			// The operator is held back until the next part arrives, so none is written before the
			// first condition or after the last one.
			string pendingOperator = null;

			foreach (WherePart w in _where)
			{
				QUARORIOBaseColumn c = w.Condition;
				// A null condition or one that renders empty abandons the whole WHERE text, not
				// just that part. SELECT then has no WHERE clause; UPDATE and DELETE return the default tuple.
				if (c == null) { return string.Empty; }
				string nextBitResult = c.GetConditionString(context);
				if (string.IsNullOrEmpty(nextBitResult)) { return string.Empty; }

				// The separator comes from the previous part. For parts A, B and C with operators
				// " OR ", " AND " and " AND ", the result is "A OR B AND C", which the callers
				// wrap in one pair of parentheses.
				if (pendingOperator != null) resultStringBuilder.Append(pendingOperator);
				resultStringBuilder.Append(nextBitResult);
				pendingOperator = w.Operator;
			}

			return resultStringBuilder.ToString();
		}

		#endregion
	}
}
