using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Tools.QuarorioResult
{
    /// <summary>
    /// A result type: its type text and the message a result of this type starts with. Its text is
    /// what ToString and CompareTo use.
    /// </summary>
    [ComVisible(false)]
    public class ResultType : QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType
    {
        private readonly string _type;
        private readonly string _userMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultType"/> class.
        /// </summary>
        /// <param name="type">The type text.</param>
        /// <param name="message">The message text.</param>
        public ResultType(string type, string message)
        {
            _type = type;
            _userMessage = message;
        }

        /// <summary>
        /// Gets the message text
        /// </summary>
        public string UserMessage
        {
            get { return _userMessage; }
        }

        /// <summary>
        /// Gets the type text
        /// </summary>
        public string Type
        {
            get { return _type; }
        }

        /// <summary>
        /// A result type stands for its type text.
        /// </summary>
        public static implicit operator string(ResultType resultType)
        {
            return resultType == null ? null : resultType.Type;
        }

        public override string ToString()
        {
            return _type;
        }

        /// <summary>
        /// Compares the type texts; anything that is no result type sorts before this one.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType other = obj as QUARORIO.Interfaces.QuarorioResult.IQuarorioResultType;
            if (other == null)
                return 1;
            return string.Compare(_type, other.Type, StringComparison.Ordinal);
        }
    }
}
