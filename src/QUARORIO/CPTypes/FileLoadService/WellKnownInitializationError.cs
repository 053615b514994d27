/*
 * Initialization errors of the file load service; Ok is zero and None comes last, so the default
 * value is Ok, not None.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public enum WellKnownInitializationError
    {
        Ok,
        DownloadFailed,
        XmlParsingFailed,
        Other,
        CantConnectRepository,
        CantInteractRepository,
        GeneralInitializationError,
        FileCorrupted,
        FileDownloadError,
        None,
    }
}
