/*
 * A serializable exception type that adds no members of its own; each constructor passes its
 * arguments unchanged to Exception.
 */
using System;

namespace QUARORIO.Shared.Measurement
{
    [Serializable()]
    public class QUARORIOMeasureStepException : Exception
    {
        public QUARORIOMeasureStepException() : base() { }
        public QUARORIOMeasureStepException(string message) : base(message) { }
        public QUARORIOMeasureStepException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// The serialization formatter calls this constructor to rebuild the exception from
        /// SerializationInfo, because Exception implements ISerializable.
        /// </summary>
        protected QUARORIOMeasureStepException(
                       System.Runtime.Serialization.SerializationInfo info,
                       System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
