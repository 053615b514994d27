namespace QUARORIO.CPWebClient.Definitions
{
    /// <summary>
    /// State of the connection of the web client to its server.
    /// </summary>
    public enum ConnectionState
    {
        Disabled,
        Disconnected,
        Connected,
        ConnectionError
    }
}
