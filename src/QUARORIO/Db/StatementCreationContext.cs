/*
 * Hands out one database parameter per column for a statement, created through the adaption on
 * first request and reused after that. Each gets a name not yet taken, and all are gathered for
 * the command.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace QUARORIO.Db {
    internal class StatementCreationContext : IStatementCreationContext {
        readonly CPTypes.Interfaces.Db.IDbAdaption _adapt;
        private readonly Dictionary<string, QUARORIOBaseColumn> _parameterNames = new Dictionary<string, QUARORIOBaseColumn>();
        private readonly Dictionary<QUARORIOBaseColumn, DbParameter> _parameters = new Dictionary<QUARORIOBaseColumn, DbParameter>();

        public StatementCreationContext(CPTypes.Interfaces.Db.IDbAdaption adapt) {
            _adapt = adapt;
        }

        /// <summary>
        /// The parameter is cached per column instance, so a later call for the same column returns
        /// the first parameter and ignores the new type and value.
        /// </summary>
        public DbParameter GetAssociatedParameter<T>(QUARORIOBaseColumn column, System.Data.SqlDbType type, T value) {
            DbParameter result;
            if (!_parameters.TryGetValue(column, out result)) {
                result = _adapt.CreateParameter(RegisterParameterNameFor(column), type, value);
                _parameters.Add(column, result);
            }
            return result;
        }

        public IEnumerable<DbParameter> Parameters {
            get {
                // An empty collection is reported as null, not as an empty sequence.
                if (0 < _parameters.Count)
                    return _parameters.Values;
                return null;
            }
        }
        
        private string RegisterParameterNameFor(QUARORIOBaseColumn column) {
            string paramName;
            int paramNameSuffix = 0;
            do {
                paramName = "@" + column.ColumnName;
                if (0 < paramNameSuffix) {
                    paramName += paramNameSuffix.ToString();
                }
                paramNameSuffix += 1;
            } while (_parameterNames.ContainsKey(paramName));
            _parameterNames.Add(paramName, column);
            return paramName;
        }
    }
}
