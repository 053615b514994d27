/*
 * Declares a server lifecycle with setup, run, shutdown and active/standby switching.
 */
namespace QUARORIO.ServiceTools
{
    public interface IServer
    {
        bool SetUp();
        void Run();
        void WrapUp();
        void RequestTermination();

        void Activate();
        void StandBy();
    }
}
