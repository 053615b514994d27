/*
 * Declares a standby flag and a take-over call that reports success.
 */
namespace QUARORIO.ServiceTools
{
    public interface IStandby
    {
        bool IsInStandby { get; }

        bool TakeOver(string arguments);
    }
}
