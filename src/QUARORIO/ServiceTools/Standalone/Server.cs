/*
 * Runs the service directly on the calling thread: SetUp, then Serve, then WrapUp, stopping early
 * if SetUp fails. Activate and StandBy do nothing.
 */
namespace QUARORIO.ServiceTools.Standalone
{
    public class Server: ServiceTools.Server
    {
        public Server(ref IService service,
                      IArgumentProvider argument)
            : base(ref service, argument)
        {
        }

        public override void Run()
        {
            if (!_service.SetUp())
                return;

            _service.Serve();
            _service.WrapUp();
        }

        public override void Activate()
        {
        }

        public override void StandBy()
        {
        }
    }
}
