/*
 * Reports a percent and a text, optionally letting the receiver request cancellation through a ref
 * flag.
 */
namespace QUARORIO.CPTypes.Interfaces
{
    public interface IProgress
    {
        void ShowProgress(double percent, string displayValue);
        void ShowProgress(double percent, string displayValue, ref bool cancel);
    }
}
