/*
 * Implicit int codes run True 0, False 1, Unknown 2, None 3 and Missing 4, so the default value is
 * True.
 */
namespace QUARORIO.CPTypes.ImageTypes
{
    public enum PreseparationValue : int
    {
        True, False, Unknown,
        None,
        Missing,
    }
}
