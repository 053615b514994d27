// Stand-in for the upload side of the container server connection (the cloud service that takes
// uploaded standards and spot colours). The service is not reachable from here: every request
// ends in UploadErrorOccured with the connection failure text, which the upload wizard shows.
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace CPTools.Updates
{
    /// <summary>
    /// Each of the three public methods ignores its arguments and calls ConnectionFailed, so a
    /// subscriber receives the failure text synchronously, on the caller's thread, before the
    /// method returns.
    /// </summary>
    public class CzContainerServerSystem : ICzContainerServerUpload
    {
#pragma warning disable 67 // the service never answers, so only the error is raised
        public event EventHandler<UploadProgressChangedEventArgs> UploadProgressChanged;
        public event EventHandler<UploadOwnerIdConfirmedEventArgs> UploadOwnerIdConfirmed;
        public event EventHandler<UploadMarkForUploadConfirmedEventArgs> UploadMarkForUploadConfirmed;
        public event EventHandler<UploadErrorOccuredEventArgs> UploadServerValidationErrors;
        public event EventHandler<UploadFinishedEventArgs> UploadFinished;
        public event EventHandler<UploadFailedEventArgs> UploadFailed;
        public event EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;
#pragma warning restore 67
        /// <summary>
        /// The only event this class raises; a caller that does not subscribe gets no sign that a
        /// request failed.
        /// </summary>
        public event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;

        /// <summary>
        /// The credentials are never checked, so valid and invalid ones end the same way, with no
        /// UploadCredentialWrong.
        /// </summary>
        public void CheckUploadCredentials(string uploadUsername, string uploadPassword)
        {
            ConnectionFailed();
        }

        /// <summary>
        /// Neither list, the owner id nor the credentials are read; nothing is marked or confirmed.
        /// </summary>
        public void SendUploadValidationPassed(List<DTOGalvaFenContainer> markedForUpload, List<GraphItem> itemsGraph,
            Guid ownerId, string uploadUsername, string uploadPassword)
        {
            ConnectionFailed();
        }

        public void StartContainersUpload(List<DTOGalvaFenContainer> uploadSelection, string uploadUsername, string uploadPassword)
        {
            ConnectionFailed();
        }

        private void ConnectionFailed()
        {
            // Copying the delegate first means a handler removed on another thread after the null
            // check cannot cause a null invocation.
            EventHandler<UploadErrorOccuredEventArgs> handler = UploadErrorOccured;
            if (handler != null)
                handler(this, new UploadErrorOccuredEventArgs(Resources.AppForm_GalvaFen_ConnectionFailed));
        }
    }
}
