namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Interface for printer error message sink.
    /// </summary>
    public interface IErrorMessageSink
    {
        /// <summary>
        /// Sets the error.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="msg">The MSG.</param>
        void SetError(ErrorType type, string msg);

        /// <summary>
        /// Clears the error.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="msg">The MSG.</param>
        void ClearError(ErrorType type, string msg);
    }
}
