using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// Class InvalidFileResultArg
    /// </summary>
    public class InvalidFileResultArg : QUARORIO.Interfaces.QuarorioResult.IQuarorioResultArgs
    {
        /// <summary>
        /// Filename of the invalid file
        /// </summary>
        private string _filename;

        /// <summary>
        /// Gets or sets the filename of the invalid file
        /// </summary>
        /// <value>The filename.</value>
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFileResultArg"/> class.
        /// </summary>
        /// <param name="filename">The filename of the invalid file.</param>
        public InvalidFileResultArg(string filename)
        {
            // Stores the name as given; null or empty is accepted, since nothing here checks it.
            _filename = filename;
        }

        #region IQuarorioResultArgs Members

        /// <summary>
        /// Gets the result args. Not supported by this argument type.
        /// </summary>
        /// <value>The result args.</value>
        public object ResultArgs
        {
            // This argument type carries only a filename, so callers reading ResultArgs through
            // the interface get NotSupportedException and must read Filename instead.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Formats the user message. Not supported by this argument type.
        /// </summary>
        /// <param name="formatString">The format string.</param>
        /// <returns></returns>
        public string FormatUserMessage(string formatString)
        {
            // Any code that formats user messages generically over IQuarorioResultArgs has to
            // catch or avoid this type, because it always throws.
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Represents an exception on the result stack
    /// </summary>
    [ComVisible(false)]
    public class ExceptionResultArgs : QUARORIO.Interfaces.QuarorioResult.IQuarorioResultArgs
    {
        private Exception _exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionResultArgs"/> class.
        /// </summary>
        /// <param name="ex">The ex.</param>
        public ExceptionResultArgs(Exception ex)
        {
            // Rejecting null here lets ResultArgs and FormatUserMessage use the exception without
            // checks later.
            if (ex == null) throw new System.ArgumentNullException("ex");
            _exception = ex;
        }
        #region IQuarorioResultArgs Members

        /// <summary>
        /// Gets the result args.
        /// </summary>
        /// <value>The result args.</value>
        object QUARORIO.Interfaces.QuarorioResult.IQuarorioResultArgs.ResultArgs
        {
            // Exposes the exception object itself, so callers can cast back to Exception and read
            // its inner exceptions or stack.
            get { return _exception; }
        }

        /// <summary>
        /// Formats the user message.
        /// </summary>
        /// <param name="formatString">The format string.</param>
        /// <returns></returns>
        string QUARORIO.Interfaces.QuarorioResult.IQuarorioResultArgs.FormatUserMessage(string formatString)
        {
            // The format string is ignored; the exception's own message is returned unchanged
            // whatever is passed.
            return _exception.Message;
        }

        #endregion
    }

    /// <summary>
    /// Class QuarorioDetailResultType
    /// </summary>
    public class QuarorioDetailedResultType : ResultType, QUARORIO.Interfaces.QuarorioResult.IQuarorioDetailedResultType
    {
        /// <summary>
        /// The detail value
        /// </summary>
        private int _detail;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioDetailedResultType"/> class.
        /// </summary>
        /// <param name="type">The type text.</param>
        /// <param name="message">The message text.</param>
        /// <param name="detail">The detail value.</param>
        public QuarorioDetailedResultType(string type, string message, int detail)
            :
            base(type, message)
        {
            _detail = detail;
        }

        /// <summary>
        /// Gets the detail value
        /// </summary>
        /// <value>The detail value.</value>
        public int Detail
        {
            get { return _detail; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Appends the detail in brackets, e.g. a detail of 7 gives the base text followed by
            // "(7)".
            return base.ToString() + "(" + _detail + ")";
        }

        /// <summary>
        /// Compares to result type object.
        /// </summary>
        /// <param name="obj">The result type to compare with.</param>
        /// <returns></returns>
        public override int CompareTo(object obj)
        {
            int result;

            // The cast throws InvalidCastException if obj is not a ResultType, and the comparison
            // is made against the Type member rather than this instance.
            result = Type.CompareTo(((ResultType)(obj)));

            // The detail only breaks ties; comparing with a plain ResultType never looks at it, so
            // a detailed type equal in Type to a plain one compares as 0.
            if ((result == 0) && (obj is QuarorioDetailedResultType))
            {
                return Detail.CompareTo(((QuarorioDetailedResultType)obj).Detail);
            }
            return result;
        }
    }

    /// <summary>
    /// Represents the result of an operation
    /// </summary>
    [ComVisible(false)]
    internal class QuarorioResult : QUARORIO.Interfaces.QuarorioResult.IQuarorioResult
    {
        #region IComparable<IQuarorioResult> and IEquatable<IQuarorioResult> Members

        /// <summary>
        /// Compares to result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public int CompareTo(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result)
        {
            if (result == null)
                return 1;
            // A null message sorts before any non-null one, which keeps string.Compare below from
            // deciding null order on its own.
            if (_UserMessage == null && result.UserMessage != null)
                return -1;
            else if (UserMessage != null && result.UserMessage == null)
                return 1;

            // Uses the culture-sensitive comparison, so ordering of messages can depend on the
            // current culture.
            int resultValue = string.Compare(_UserMessage, result.UserMessage);

            if (resultValue != 0)
                return resultValue;

            // Fewer nested results sort first; the element-wise walk below only runs when both
            // lists are the same length, so indexing the other list cannot run past its end.
            resultValue = _NestedResults.Count.CompareTo(result.NestedResults.Count);

            if (resultValue != 0)
                return resultValue;

            for (int i = 0; i < _NestedResults.Count; i++)
            {
                // Recurses into each nested pair in order; the first difference decides, so the
                // order of nested results matters for equality.
                resultValue = _NestedResults[i].CompareTo(result.NestedResults[i]);
                if (resultValue != 0)
                {
                    return resultValue;
                }
            }

            // Category, type, stack trace and Result are not compared, so two results differing
            // only in these count as equal.
            return 0;
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public bool Equals(QUARORIO.Interfaces.QuarorioResult.IQuarorioResult other)
        {
            bool result;
            int r;
            // Equality is defined as CompareTo returning 0, so it inherits the same blind spots:
            // category and type are ignored.
            r = CompareTo(other);
            result = (r == 0);
            return result;
        }
        #endregion

        #region private members

        /// <summary>
        /// Type of this result
        /// </summary>
        protected QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType _ResultType;

        /// <summary>
        /// Arguments of the result
        /// </summary>
        protected QUARORIO.Interfaces.QuarorioResult.IQuarorioResultArgs _Result;

        /// <summary>
        /// The user message
        /// </summary>
        protected String _UserMessage = String.Empty;

        /// <summary>
        /// StackTrace
        /// </summary>
        protected String _StackTrace = String.Empty;

        /// <summary>
        /// Result category
        /// </summary>
        protected QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory _ResultCategory = QuarorioResultCategory.Unspecified;

        /// <summary>
        /// Nested results
        /// </summary>
        protected IList<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> _NestedResults = new List<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult>();
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioResult"/> class.
        /// </summary>
        internal QuarorioResult() { }

        /// <summary>
        /// Initializes a new result object
        /// </summary>
        /// <param name="category">type of result</param>
        /// <param name="ex">exception</param>
        public QuarorioResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory category, Exception ex)
        {
            // Unspecified is reserved as the initial value of the field, so constructors refuse it
            // to guarantee every built result has a real category.
            if (QuarorioResultCategory.Unspecified == category)
                throw new ArgumentException("QuarorioResult constructor: invalid result category passed!", "category");

            _ResultCategory = category;
            _ResultType = QuarorioResultType.Exception;
            // ex is used without a null check; a null exception throws NullReferenceException
            // here, after the category check has passed.
            _UserMessage = ex.Message;
            _StackTrace = ex.StackTrace;

            // in case the exception has no stack trace try to construct one
            if (string.IsNullOrEmpty(_StackTrace))
            {
                // An exception that was never thrown has no stack trace, so the current call stack
                // is captured instead; this stack includes the constructor and factory frames.
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                _StackTrace = stackTrace.ToString();
            }
        }

        /// <summary>
        /// Initializes a new result object
        /// </summary>
        /// <param name="category">type of result</param>
        /// <param name="resultType">result identification</param>
        public QuarorioResult(QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory category, QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType resultType)
        {
            if (QuarorioResultCategory.Unspecified == category)
                throw new ArgumentException("QuarorioResult constructor: invalid result category passed!", "category");

            _ResultCategory = category;
            _ResultType = resultType;

            // Success results do not take the type's message, so a success starts with an empty
            // message unless a caller sets one afterwards.
            if (QuarorioResultCategory.Success != category)
            {
                // An empty type message leaves the default empty string rather than copying null.
                if (!string.IsNullOrEmpty(resultType.UserMessage))
                    _UserMessage = resultType.UserMessage;
            }

            // in case the result is an error and no stack trace exists try to construct a stack trace
            if (QuarorioResultCategory.Error == category && string.IsNullOrEmpty(_StackTrace))
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                _StackTrace = stackTrace.ToString();
            }
        }
        #endregion

        #region public properties. IQuarorioResult interface impl.

        /// <summary>
        /// Internal so the factory can copy the captured stack into a trace child; it is not part
        /// of the public interface.
        /// </summary>
        internal string StackTrace
        {
            get { return _StackTrace; }
        }

        /// <summary>
        /// Gets or sets the user message.
        /// </summary>
        /// <value>The user message.</value>
        public string UserMessage
        {
            get { return _UserMessage; }
            set { _UserMessage = value; }
        }

        /// <summary>
        /// Gets or sets the result category.
        /// </summary>
        /// <value>The result category.</value>
        public QUARORIO.Interfaces.QuarorioResult.IQuarorioResultCategory ResultCategory
        {
            get { return _ResultCategory; }
            // Category and type can be changed only inside this assembly, so outside code cannot
            // reset a result to Unspecified.
            internal set { _ResultCategory = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType Type
        {
            get { return _ResultType; }
            internal set { _ResultType = value; }
        }

        /// <summary>
        /// Gets the nested results.
        /// </summary>
        /// <value>The nested results.</value>
        public IList<QUARORIO.Interfaces.QuarorioResult.IQuarorioResult> NestedResults
        {
            // Returns the live list, not a copy; adding to it changes this result, and a context
            // result built from it shares the same list.
            get { return _NestedResults; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="QuarorioResult"/> is succeeded.
        /// </summary>
        /// <value><c>true</c> if succeeded; otherwise, <c>false</c>.</value>
        public bool Succeeded
        {
            // Categories are compared by reference to the shared singletons, so only the instances
            // from QuarorioResultCategory are recognised.
            get { return QuarorioResultCategory.Success == _ResultCategory; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is trace.
        /// </summary>
        /// <value><c>true</c> if this instance is trace; otherwise, <c>false</c>.</value>
        public bool IsTrace
        {
            get { return QuarorioResultCategory.Trace == _ResultCategory; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is warning.
        /// </summary>
        /// <value><c>true</c> if this instance is warning; otherwise, <c>false</c>.</value>
        public bool IsWarning
        {
            get { return QuarorioResultCategory.Warning == _ResultCategory; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is error.
        /// </summary>
        /// <value><c>true</c> if this instance is error; otherwise, <c>false</c>.</value>
        public bool IsError
        {
            get { return QuarorioResultCategory.Error == _ResultCategory; }
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public QUARORIO.Interfaces.QuarorioResult.IQuarorioResultArgs Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        #endregion
    }
}
