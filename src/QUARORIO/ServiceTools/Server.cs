/*
 * Base for servers that host an IService. It keeps the service and the argument text read once at
 * construction, and forwards termination requests to the service. Subclasses decide how Run,
 * Activate and StandBy behave.
 */
namespace QUARORIO.ServiceTools
{
    public abstract class Server : IServer
    {
        protected IService _service;
        private string _argument;

        public Server(ref IService service,
                      IArgumentProvider argument)
        {
            _service = service;
            _argument = argument.Argument;
        }

        protected string Argument
        {
            get { return _argument; }
        }

        public abstract void Run();

        public virtual bool SetUp()
        {
            return true;
        }

        public virtual void WrapUp()
        {
        }

        public abstract void Activate();

        public abstract void StandBy();

        public void RequestTermination()
        {
            _service.RequestTermination();
        }
    }
}
