/*
 * Outcome of a reassignment, separating plain success and failure from automatic ones.
 */
namespace QUARORIO.CPTypes.Interfaces
{
    public enum ReassignResult
    {
        NoReassignment = 0,
        Success = 1,
        Fail = 2,
        AutomaticReassignFailed = 3,
        AutomaticReassignSucceeded = 4,
    }
}
