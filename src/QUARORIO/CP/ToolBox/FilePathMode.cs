/*
 * Whether stored file paths are relative or absolute.
 */
namespace QUARORIO.CP.ToolBox
{
    public enum FilePathMode
    {
        Relative,
        Absolute
    }
}
