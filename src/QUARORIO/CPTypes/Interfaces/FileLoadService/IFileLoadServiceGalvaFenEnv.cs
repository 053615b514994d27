/*
 * Environment that gives file load services their connection settings and the container download
 * communication object.
 */
using QUARORIO.CPTypes.Interfaces.GalvaFen;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.CPTypes.Interfaces.FileLoadService
{
    public interface IFileLoadServiceGalvaFenEnv
    {
        IGalvaFenSettings GalvaFenSettings { get; }
        ICzContainerServerDownload ContainerServerCommunication { get; }
    }
}
