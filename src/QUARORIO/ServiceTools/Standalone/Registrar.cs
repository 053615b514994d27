/*
 * Registration hooks for standalone mode; both methods do nothing.
 */
namespace QUARORIO.ServiceTools.Standalone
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
