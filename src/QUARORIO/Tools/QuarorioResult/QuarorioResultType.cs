using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// Class QuarorioResultType
    /// </summary>
    [ComVisible(false)]
    public static class QuarorioResultType
    {
        /// <summary>
        /// Result type Exception
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType Exception
        {
            get { return _exception; }
        }
        /// <summary>
        /// Every built-in type has an empty message, so results built from these keep an empty
        /// message unless one is set.
        /// </summary>
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _exception = new ResultType("Exception", "");
        /// <summary>
        /// Result type Success
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType Success
        {
            get { return _success; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _success = new ResultType("Success", "");
        /// <summary>
        /// Custom type 
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType Custom
        {
            get { return _custom; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _custom = new ResultType("Custom", "");
        /// <summary>
        /// Unknwon type
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType UnknownError
        {
            get { return _unknownError; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _unknownError = new ResultType("UnknownError", "");
        /// <summary>
        /// Success result with warnings inside
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType SucceededWithWarning
        {
            get { return _succeededWithWarning; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _succeededWithWarning = new ResultType("SucceededWithWarning", "");
        /// <summary>
        /// Succeeded / failed operation with interior subcomopents that are yet failed
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType OneOrMoreNestedErrors
        {
            get { return _nestedError; }
        }
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _nestedError = new ResultType("OneOrMoreNestedErrors", "");
        /// <summary>
        /// Operation depends of a preceeding one - which has failed before
        /// </summary>
        public static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType DepenencyError
        {
            get { return _dependencyError; }
        }
        /// <summary>
        /// The property name is spelled differently from the type text; the text is what ToString
        /// and CompareTo use.
        /// </summary>
        private static QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _dependencyError = new ResultType("DependencyError", "");


    }
}
