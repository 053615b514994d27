/*
 * Declares paired register and unregister operations for implementers to provide.
 */
namespace QUARORIO.ServiceTools
{
    public interface IRegistrar
    {
        void Register();

        void Unregister();
    }
}
