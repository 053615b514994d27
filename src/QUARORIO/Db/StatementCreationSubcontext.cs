/*
 * Passes parameter requests to a main context, so names stay unique across the whole statement. It
 * also records, once each and in first-use order, the parameters that this part of the statement
 * used.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace QUARORIO.Db {
    internal class StatementCreationSubcontext : IStatementCreationContext {
        readonly IStatementCreationContext _mainContext;
        readonly List<DbParameter> _parameters = new List<DbParameter>();

        public StatementCreationSubcontext(IStatementCreationContext mainContext) {
            _mainContext = mainContext;
        }

        public DbParameter GetAssociatedParameter<T>(QUARORIOBaseColumn column, System.Data.SqlDbType type, T value) {
            var param = _mainContext.GetAssociatedParameter(column, type, value);
            // The main context returns the same parameter for a repeated column, so this check
            // keeps duplicates out of the list.
            if (!_parameters.Contains(param))
                _parameters.Add(param);
            return param;
        }

        public IEnumerable<DbParameter> Parameters {
            get {
                if (0 < _parameters.Count)
                    return _parameters;
                return null;
            }
        }
    }
}
