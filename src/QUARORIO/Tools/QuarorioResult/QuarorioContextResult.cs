using System;
using System.Runtime.InteropServices;
using QUARORIO.Interfaces.QuarorioResult;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// Special result class with support for an context
    /// </summary>
    [ComVisible(false)]
    class QuarorioContextResult : QuarorioResult, IQuarorioContextResult
    {
        #region constructors

        /// <summary>
        /// Initializes a new result object
        /// </summary>
        /// <param name="category">type of result</param>
        /// <param name="ex">exception</param>
        public QuarorioContextResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory category, Exception ex)
            :base(category,ex)
        {
        }

        /// <summary>
        /// Initializes a new result object
        /// </summary>
        /// <param name="category">type of result</param>
        /// <param name="type">result identification</param>
        public QuarorioContextResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory category, QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType type)
            :base(category,type)
        {
        }

        /// <summary>
        /// Initialize result form 
        /// </summary>
        /// <param name="result"></param>
        public QuarorioContextResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result)
            : base(result.ResultCategory, result.Type)
        {
            // Shares the source's nested list rather than copying it, so changes through either
            // result show in both.
            _NestedResults = result.NestedResults;
            _Result = result.Result;
            // Set after base construction because the base constructor drops type messages for
            // success and would not copy this message.
            this.UserMessage = result.UserMessage;
        }

        /// <summary>
        /// Context is set after the copy made by the chained constructor.
        /// </summary>
        public QuarorioContextResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result, object context)
            : this(result)
        {
            _context = context;
        }

        /// <summary>
        /// Initializes a new result object
        /// </summary>
        /// <param name="category">type of result</param>
        /// <param name="ex">exception</param>
        /// <param name="context">context of the result</param>
        public QuarorioContextResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory category, Exception ex, object context)
            : this(category, ex)
        {
            _context = context;
        }

        /// <summary>
        /// Initializes a new result object
        /// </summary>
        /// <param name="category">type of result</param>
        /// <param name="type">result identification</param>
        /// <param name="context">context of the result</param>
        public QuarorioContextResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory category, QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType type, object context)
            : this(category, type)
        {
            _context = context;
        }
        #endregion

        #region IQuarorioContextResult Members

        private object _context;
        /// <summary>
        /// Any object may be stored; CorrectResult stores a list of child results here.
        /// </summary>
        public object Context
        {
            get
            {
                return _context;
            }
            set
            {
                _context = value;
            }
        }

        #endregion
    }
}
