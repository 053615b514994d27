/*
 * Reports a profile's extension type and profile type; both are nullable, so callers must handle
 * null.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.UIChecking
{
    public interface IValidateProfile
    {
        ProfileExtensionType? ExtensionType { get; }

        ProfileType? TypeOfProfile { get; }
    }
}
