/*
 * Contract for downloading containers from a container server and tracking each container ticket
 * through download, registration and installation, with progress and errors reported through
 * events. A batch download starts from a download id and an environment, and per-ticket calls can
 * set the ticket's state along with a message.
 */
using System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface ICzContainerServerDownload
    {
        event EventHandler<DownloadProgressChangedEventArgs> TicketValidationProgressChanged;
        event EventHandler<UploadErrorOccuredEventArgs> DownloadErrorOccured;

        IDbGalvaFen Db { get; }

        void StartContainersDownload(Guid downloadId, IFileLoadServiceEnv env);
        void StartContainerDownload(DTOGalvaFenContainerTicket containerTicket);
        void SetTicketState(DTOGalvaFenContainerTicket containerTicket, JobTicketState containerTicketState, string message);
        void StartContainerRegistration(DTOGalvaFenContainerTicket containerTicket, IFileLoadServiceEnv fileLoadServiceFileEnv);
        void FinishContainerInstallation(DTOGalvaFenContainerTicket containerTicket);
    }
}
