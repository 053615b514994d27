/*
 * Categories of result messages, with a fixed Guid attribute and explicit int values from 0 to 13,
 * so the codes stay stable even if members are reordered. Unspecified is 0 and therefore the
 * default.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.QuarorioResult
{
    [Guid("662DECD2-3A9D-4af9-9F59-0C00C53A2F3D")]
    public enum QuarorioResultCategory : int
    {
        Unspecified = 0,
        Success = 1,
        Trace = 2,
        Warning = 3,
        Error = 4,
        SUCCEEDED_INCOMPLETE = 5,
        Interop = 6,
        Error_NoTraceLog = 7,
        SystemPools = 8,
        Information = 9,
        UserMessage = 10,
        Debug = 11,
        Tmp_CustomWarning = 12,
        S3 = 13,
    }
}
