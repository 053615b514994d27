using System.Data;

namespace QUARORIO.Db {
    /// <summary>
    /// Base of every column of a QUARORIOTable statement: renders the column's name, its value
    /// (as a parameter of the statement creation context) and the condition it stands for.
    /// </summary>
    public abstract class QUARORIOBaseColumn {
        protected readonly string _tableName;
        protected readonly SqlDbType _dbType;
        private Comparasion _compType = Comparasion.equal;

        protected QUARORIOBaseColumn(string tblName, string colName, SqlDbType dbType) {
            _tableName = tblName;
            ColumnName = colName;
            _dbType = dbType;
        }

        public string ColumnName { get; }

        public void SetCompType(Comparasion compType) {
            _compType = compType;
        }

        public abstract bool IsValueNull();

        public abstract string GetValueString(IStatementCreationContext context);

        /// <summary>
        /// The column qualified with its table: [table].[column]
        /// </summary>
        public virtual string GetColumnString() {
            if (string.IsNullOrEmpty(ColumnName)) { return string.Empty; }
            if (string.IsNullOrEmpty(_tableName)) { return GetColumnNameString(); }
            return "[" + _tableName + "].[" + ColumnName + "]";
        }

        /// <summary>
        /// The bare column name: [column]
        /// </summary>
        public virtual string GetColumnNameString() {
            if (string.IsNullOrEmpty(ColumnName)) { return string.Empty; }
            return "[" + ColumnName + "]";
        }

        /// <summary>
        /// Assignment with the qualified column, as the legacy statements write it.
        /// </summary>
        public virtual string GetAssignmentString(IStatementCreationContext context) {
            return Assignment(GetColumnString(), context);
        }

        /// <summary>
        /// Assignment with the bare column name.
        /// </summary>
        public virtual string GetUpdateAssignmentString(IStatementCreationContext context) {
            return Assignment(GetColumnNameString(), context);
        }

        private string Assignment(string column, IStatementCreationContext context) {
            string value = GetValueString(context);
            if (string.IsNullOrEmpty(column) || string.IsNullOrEmpty(value)) { return string.Empty; }
            return column + " = " + value;
        }

        /// <summary>
        /// The condition "column operator value"; a null value compares with IS NULL / IS NOT NULL.
        /// </summary>
        public virtual string GetConditionString(IStatementCreationContext context) {
            string column = GetColumnString();
            if (string.IsNullOrEmpty(column)) { return string.Empty; }
            if (IsValueNull()) {
                return column + (_compType == Comparasion.non_equal ? " IS NOT NULL" : " IS NULL");
            }
            string value = GetValueString(context);
            if (string.IsNullOrEmpty(value)) { return string.Empty; }
            return column + " " + GetOperatorString() + " " + value;
        }

        private string GetOperatorString() {
            switch (_compType) {
                case Comparasion.non_equal: return "<>";
                case Comparasion.less: return "<";
                case Comparasion.less_equal: return "<=";
                case Comparasion.greater: return ">";
                case Comparasion.greater_equal: return ">=";
                case Comparasion.like: return "LIKE";
                default: return "=";
            }
        }
    }
}
