/*
 * Declares a single internal class in this namespace that has no members.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    internal class IAlarmScheduleable
    {
    }
}
