/*
 * Three connection states, with Failed kept distinct from Disconnected.
 */
namespace QUARORIO.CP.Standard
{
    public enum McpConnectionStatus
    {
        Connected,
        Disconnected,
        Failed
    }
}
