/*
 * Extends the file load service strategy with an update search that is driven by a container
 * ticket.
 */
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IFileLoadServiceContainer: IFileLoadServiceStrategy
    {
        SearchForUpdateResult SearchForUpdates(DTOGalvaFenContainerTicket ticket);
    }
}
