/*
 * Kind of data an update carries; File is the zero default.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum UpdateDataType
    {
        File,
        Import,
        OpenColor,
        Database,
        GalvaFen,
        Unknown,
        GalvaFenTicket,
    }
}
