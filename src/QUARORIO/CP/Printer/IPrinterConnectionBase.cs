namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Interface for a printer connection.
    /// </summary>
    public interface IPrinterConnectionBase
    {
        /// <summary>
        /// Gets the printer connection type.
        /// </summary>
        ConnectionType ConnectType { get; }

        /// <summary>
        /// Validates the printer connection.
        /// </summary>
        /// <returns>True, if the printer connection is valid; otherwise, False.</returns>
        bool Validate();

        /// <summary>
        /// The connection as a string.
        /// </summary>
        /// <returns>- System.String.
        /// <para>The connection as a string.</para>
        /// </returns>
        string ToString();

        /// <summary>
        /// The connection as a string.
        /// </summary>
        /// <returns>- System.String.
        /// <para>The connection as a string.</para>
        /// </returns>
        string GetDescription();
    }
}
