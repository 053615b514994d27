/*
 * Error reporting modes: all files, count, time interval, or all.
 */
namespace QUARORIO.CPTypes.ErrorReporting
{
    public enum TypeOfErrorReporting
    {
        AllFiles,
        Count,
        TimeIntervall,
        All,
    }
}
