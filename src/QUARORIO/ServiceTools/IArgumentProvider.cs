/*
 * Exposes one read-only argument string for implementers to supply.
 */
namespace QUARORIO.ServiceTools
{
    public interface IArgumentProvider
    {
        string Argument { get; }
    }
}
