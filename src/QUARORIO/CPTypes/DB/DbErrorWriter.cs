using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QUARORIO.CPTypes.Interfaces.Db;

namespace QUARORIO.CPTypes.DB
{
    /// <summary>
    /// The error writer of an adaption. An adaption is shared by every connection of its pool, so
    /// the originator is kept per thread: a provider raises its error messages on the thread that
    /// runs the statement.
    /// </summary>
    class DbErrorWriter : IDbErrorWriter
    {
        private readonly ThreadLocal<string> _originator = new ThreadLocal<string>();

        public void AddOriginator(string originator)
        {
            _originator.Value = originator;
        }

        public void ResetOriginator()
        {
            _originator.Value = null;
        }

        /// <summary>
        /// Tags each error with the originator of the current thread, e.g. "GUIDB | error text".
        /// Null (no error collection) and errors without an originator are handed on unchanged.
        /// </summary>
        public IEnumerable<string> Write(IEnumerable<string> errors)
        {
            string originator = _originator.Value;
            if (errors == null || string.IsNullOrEmpty(originator))
                return errors;

            return errors.Select(error => originator + " | " + error);
        }
    }
}
