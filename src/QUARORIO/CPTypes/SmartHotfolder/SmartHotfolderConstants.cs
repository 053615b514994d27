/*
 * Defines one public string constant whose value is the text Unknown.
 */
namespace QUARORIO.CPTypes.SmartHotfolder
{
    public class SmartHotfolderConstants
    {
        public const string SMARTHOTFOLDER_STANDARD_NAME_UNKNOWN = "Unknown";
    }
}
