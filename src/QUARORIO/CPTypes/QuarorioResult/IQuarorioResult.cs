namespace QUARORIO.CPTypes.QuarorioResult
{
    /// <summary>
    /// Interface covering ResultType and additional properties for CPTypes environment.
    /// </summary>
    public interface IQuarorioResult : QUARORIO.Interfaces.QuarorioResult.IQuarorioResult
    {
        /// <summary>
        /// Indicates the QUARORIOResultType enumerator value related to the current instance of an result occurance.
        /// </summary>
        QuarorioResultType ResultType
        {
            get;
        }

        /// <summary>
        /// Indicates the Category of the message.
        /// </summary>
        QuarorioResultCategory Category
        {
            get;
        }

        /// <summary>
        /// To give the developer the possibility to get additional informations in the event occures.
        /// </summary>
        object Tag
        {
            // Unlike ResultType and Category, Tag is writable, so any holder of the result can
            // replace it after the result is created.
            get;
            set;
        }
    }
}
