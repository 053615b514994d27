using System;
using System.Data;
using System.Data.Common;

namespace QUARORIO.Db {
    /// <summary>
    /// Base for a column with a value
    /// </summary>
    /// <typeparam name="T">Type of the parameter value</typeparam>
    internal abstract class QUARORIOColumnValType<T> : QUARORIOBaseColumn where T : struct {
        private T? _value;
        /// <summary>
        /// Changing the value after the parameter was created has no effect on that parameter
        /// within the same context.
        /// </summary>
        public void SetColumnValue(T? newValue) {
            _value = newValue;
        }

        public QUARORIOColumnValType(string tblName, string colName, T? colValue, SqlDbType dbType)
            :base(tblName, colName, dbType) {

            _value = colValue;
        }

        public override bool IsValueNull() {
            return !_value.HasValue;
        }

        /// <summary>
        /// The nullable value is passed as is; the parameter is created on the first call for this
        /// column instance and reused afterwards.
        /// </summary>
        public override string GetValueString(IStatementCreationContext context) {
            return context.GetAssociatedParameter(this, _dbType, _value).ParameterName;
        }
    }

    /// <summary>
    /// Base for a column with a reference type as value
    /// </summary>
    /// <typeparam name="T">Type of the parameter value</typeparam>
    internal abstract class QUARORIOColumnRefType<T> : QUARORIOBaseColumn where T : class {
        private T _value;
        protected T ColumnValue {
            get { return _value; }
        }
        /// <summary>
        /// Same as for value columns: a parameter already created in a context keeps its old value.
        /// </summary>
        public void SetColumnValue(T newValue) {
            _value = newValue;
        }

        public QUARORIOColumnRefType(string tblName, string colName, T colValue, SqlDbType dbType)
            : base(tblName, colName, dbType) {

            _value = colValue;
        }

        public override bool IsValueNull() {
            return _value == null;
        }

        public override string GetValueString(IStatementCreationContext context) {
            return context.GetAssociatedParameter(this, _dbType, _value).ParameterName;
        }
    }

    /// <summary>
    /// Column used to refer to database entries
    /// </summary>
    internal class QUARORIOLongColumn : QUARORIOColumnValType<long> {
        public QUARORIOLongColumn(string tblName, string colName, long? colValue) 
            : base(tblName, colName, colValue, System.Data.SqlDbType.BigInt) { }
    }

    /// <summary>
    /// Column with general use type
    /// </summary>
    internal class QUARORIONumericColumn : QUARORIOColumnValType<Int32> {
        public QUARORIONumericColumn(string tblName, string colName, Int32? colValue) 
            : base(tblName, colName, colValue, System.Data.SqlDbType.Int) { }
    }

    /// <summary>
    /// A column with a timestamp value
    /// </summary>
    internal class QUARORIODateTimeColumn : QUARORIOColumnValType<DateTime> {

        /// <param name="tblName">Table name for the column</param>
        /// <param name="colName">Name of the column in the table</param>
        /// <param name="colValue">Timestamp value</param>
        public QUARORIODateTimeColumn(string tblName, string colName, DateTime? colValue)
            : base(tblName, colName, colValue, SqlDbType.DateTime) {
        }
    }

    /// <summary>
    /// Column with a floating point numeric value
    /// </summary>
    internal class QUARORIODoubleColumn : QUARORIOColumnValType<Double> {
        public QUARORIODoubleColumn(string tblName, string colName, Double? colValue) 
            : base(tblName, colName, colValue, System.Data.SqlDbType.Float) { }
    }

    /// <summary>
    /// Column with a guid value
    /// </summary>
    internal class QUARORIOGuidColumn : QUARORIOColumnValType<Guid> {
        public QUARORIOGuidColumn(string tblName, string colName, Guid? colValue) 
            : base(tblName, colName, colValue, SqlDbType.UniqueIdentifier) { }
    }

    internal class QUARORIOBoolColumn : QUARORIOColumnValType<bool> {
        public QUARORIOBoolColumn(string tblName, string colName, bool? colValue)
            : base(tblName, colName, colValue, SqlDbType.Bit) { }
    }

    internal class QUARORIOStringColumn : QUARORIOColumnRefType<string> {
        /// <summary>
        /// Strings are sent as NText regardless of length.
        /// </summary>
        public QUARORIOStringColumn(string tblName, string colName, string colValue)
            : base(tblName, colName, colValue, SqlDbType.NText) { }
    }

    internal class QUARORIOStringEnumColumn :QUARORIOColumnRefType<Enum> {
        public QUARORIOStringEnumColumn(string tblName, string colName, Enum colValue)
            : base(tblName, colName, colValue, SqlDbType.NVarChar) {}

        public override string GetValueString(IStatementCreationContext context) {
            // The enum is sent as its name text, not its numeric value; a null enum gives a null
            // parameter value.
            return context.GetAssociatedParameter(this, _dbType, ColumnValue?.ToString()).ParameterName;
        }

    }

    internal class QUARORIOBinaryColumn: QUARORIOColumnRefType<byte[]> {
        /// <summary>
        /// The caller chooses the binary SQL type, for example VarBinary or Image.
        /// </summary>
        public QUARORIOBinaryColumn(string tblName, string colName, byte[] colValue, SqlDbType colType)
            : base(tblName, colName, colValue, colType) { }
    }

    /// <summary>
    /// Column which is a function of other columns.
    /// Please note that no parameters will be generated for this column.
    /// </summary>
    internal class QUARORIOFunctionColumn : QUARORIOBaseColumn {
        public QUARORIOFunctionColumn(string tblName, string colName)
            : base(tblName, colName, SqlDbType.BigInt) { }

        /// <summary>
        /// Always treated as having a value, since the value comes from the expression, not a
        /// parameter.
        /// </summary>
        public override bool IsValueNull() {
            return false;
        }

        /// <summary>
        /// Only the column name is returned, so the expression in it is written into the statement
        /// as it stands.
        /// </summary>
        public override string GetColumnString() {
            return ColumnName;
        }

        /// <summary>
        /// No parameter is created; callers must expect null here and use the column string alone.
        /// </summary>
        public override string GetValueString(IStatementCreationContext context) {
            return null;
        }
    }

    /// <summary>
    /// Column which is a subquery, used to build conditions in where clauses
    /// </summary>
    internal class QUARORIOSubqueryCondition : QUARORIOBaseColumn {
        protected QUARORIOTable _subQuery;

        public QUARORIOSubqueryCondition(string tblName, string colName, QUARORIOTable subQuery)
            :base(tblName, colName, SqlDbType.BigInt) {
            _subQuery = subQuery;
        }

        /// <summary>
        /// A subquery condition always counts as having a value, so it is never treated as a null
        /// comparison.
        /// </summary>
        public override bool IsValueNull() {
            return false;
        }

        public override string GetValueString(IStatementCreationContext context) {
            // The subquery shares this context, so its parameters get names that cannot clash with
            // the outer statement's.
            return "(" + _subQuery.SelectSubQuery(context).Item1 + ")";
        }

        public override string GetConditionString(IStatementCreationContext context) {
            // Builds "column IN (subquery)"; the subquery text must select a single column for
            // this to be valid.
            return GetColumnString() + " IN " + GetValueString(context);
        }
    }
}
