/*
 * Shared database date-time format: 24-hour clock with three-digit milliseconds.
 */
namespace QUARORIO.CPTypes.DB
{
    public static class DbFieldConsts
    {
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
    }
}
