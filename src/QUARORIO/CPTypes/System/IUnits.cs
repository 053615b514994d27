/*
 * Gives access to the unit pool through one read-only property.
 */
namespace QUARORIO.CPTypes.System
{
    public interface IUnits
    {
        IUnitPool Units { get; }
    }
}
