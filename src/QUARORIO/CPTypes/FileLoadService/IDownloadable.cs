/*
 * Item with a repository location, a settable temporary location and a download state.
 */
namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IDownloadable
    {
        string LocationInRepository { get; }

        string TemporalLocation { get; set; }

        void SetState(DownloadState state);
    }
}
