/*
 * Contract for uploading containers to a container server. Every method returns nothing, so
 * results come back through events: progress, errors, owner id confirmation, confirmation of the
 * containers marked for upload, server validation errors, and the finish or failure of a
 * container.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface ICzContainerServerUpload
    {
        event EventHandler<UploadProgressChangedEventArgs> UploadProgressChanged;
        event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;
        event EventHandler<UploadOwnerIdConfirmedEventArgs> UploadOwnerIdConfirmed;
        event EventHandler<UploadMarkForUploadConfirmedEventArgs> UploadMarkForUploadConfirmed;
        event EventHandler<UploadErrorOccuredEventArgs> UploadServerValidationErrors;
        event EventHandler<UploadFinishedEventArgs> UploadFinished;
        event EventHandler<UploadFailedEventArgs> UploadFailed;
        event EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;

        void CheckUploadCredentials(string uploadUsername, string uploadPassword);

        /// <summary>
        /// Passes on the containers marked for upload, their item graph and an owner id, along with
        /// the upload credentials.
        /// </summary>
        void SendUploadValidationPassed(List<DTOGalvaFenContainer> markedForUpload,
                                        List<GraphItem> itemsGraph,
                                        Guid ownerId,
                                        string uploadUsername,
                                        string uploadPassword);

        /// <summary>
        /// Starts uploading the selected containers with the given credentials; progress and
        /// outcome are reported through the events above.
        /// </summary>
        void StartContainersUpload(List<DTOGalvaFenContainer> uploadSelection, string uploadUsername, string uploadPassword);
    }
}
