/*
 * Holds the five result categories as shared static singletons, each created once by its static
 * field initialiser. Other code tells categories apart by reference: QuarorioResult compares its
 * category with these properties using == on the interface type, so a category only matches if it
 * is one of these very instances.
 */
using System;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// Type of result
    /// </summary>
    public static class QuarorioResultCategory
    {
        /// <summary>
        /// Operation succeeded
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory Success
        {
            get { return _success; }
        }
        /// <summary>
        /// Each getter returns the same instance on every call, which keeps those reference
        /// comparisons valid.
        /// </summary>
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory _success = new ResultCategory("Success");
        /// <summary>
        /// Operation failed
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory Error
        {
            get { return _error; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory _error = new ResultCategory("Error");
        /// <summary>
        /// Warning
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory Warning
        {
            get { return _warning; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory _warning = new ResultCategory("Warning");
        /// <summary>
        /// Trace
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory Trace
        {
            get { return _trace; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory _trace = new ResultCategory("Trace");
        /// <summary>
        /// Used to initialize Result
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory Unspecified
        {
            get { return _unspecified; }
        }
        /// <summary>
        /// Unspecified is the default category of a QuarorioResult field, and both public
        /// QuarorioResult constructors reject it with ArgumentException.
        /// </summary>
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory _unspecified = new ResultCategory("Unspecified");
    }
}
