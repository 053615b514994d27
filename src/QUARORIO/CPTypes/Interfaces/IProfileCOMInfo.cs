/*
 * Reads profile info from a file name into OutParams and returns a bool.
 */
using static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IProfileCOMInfo
    {
        bool GetProfileInfo(string fileName);

        OutputParams OutParams { get; }
    }
}
