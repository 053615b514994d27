using System.Data;

namespace QUARORIO.Db {
    /// <summary>
    /// A column without a value, used to name a column, for example in ORDER BY.
    /// </summary>
    public class QUARORIOSelectColumn : QUARORIOBaseColumn {
        public QUARORIOSelectColumn(string tblName, string colName)
            : base(tblName, colName, SqlDbType.NVarChar) { }

        public Sorting SortType { get; set; }

        public override bool IsValueNull() {
            return true;
        }

        /// <summary>
        /// A select column carries no value, so no parameter is made for it.
        /// </summary>
        public override string GetValueString(IStatementCreationContext context) {
            return null;
        }
    }
}
