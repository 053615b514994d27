/*
 * Whether the connection is disabled, connected or disconnected.
 */
namespace QUARORIO.CP.RemoteCaliWizard
{
    public enum RCWState
    {
        Disabled,
        Connected,
        Disconnected
    }
}
