/*
 * Service contract adding busy state and a settable filter string.
 */
namespace QUARORIO.ExportImport.Interfaces
{
    interface IFtpDownloadEngine : IService
    {
        bool HasActiveDownloads { get; }
        string Filter { get; set; }
    }
}
