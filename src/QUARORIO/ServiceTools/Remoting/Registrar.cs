/*
 * Registration hooks for the remoting server; both methods do nothing.
 */
namespace QUARORIO.ServiceTools.Remoting
{
	public class Registrar : IRegistrar
	{
		public void Register()
		{
		}

		public void Unregister()
		{
		}

	}
}
