/*
 * Alignment choice with two values, Left being zero.
 */
namespace QUARORIO.CPTypes.Enums
{
    public enum AlignmentMode
    {
        Left, Right
    }
}
