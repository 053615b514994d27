/*
 * Declares an empty type with no members or behavior.
 */
namespace QUARORIO.CPTypes.System {
    public class ConsistencyCheckRepositoryItem
    {
    }
}
