/*
 * Declares a service lifecycle with a boolean setup result and running/terminated state flags.
 */
namespace QUARORIO.ServiceTools
{
    public interface IService
    {
        bool SetUp();

        void Serve();

        void WrapUp();

        void RequestTermination();

        bool IsRunning { get; }
        bool IsTerminated { get; }
    }
}
