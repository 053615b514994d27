using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.UploadContainerWizard;
using System;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using DownloadProgressChangedEventArgs = QUARORIO.CPTypes.FileLoadService.DownloadProgressChangedEventArgs;

namespace QUARORIO.CPTypes.Interfaces.Controller.Upload
{
    /// <summary>
    /// Progress, errors, credential checks and completion all come back through events.
    /// DownloadProgressChangedEventArgs here is the FileLoadService alias, not the System.Net type.
    /// </summary>
    public interface IUploadControllerUI : IDialogController
    {
        /// <summary>
        /// Uses the same model type as the entity change controller, and the setter can replace it.
        /// </summary>
        UploadContainerWizardModel Model { get; set; }

        /// <summary>
        /// Saves the credentials entered by the user
        /// </summary>
        void SaveCredentialsToDB();

        /// <summary>
        /// Starts the upload process
        /// </summary>
        void StartUpload();

        /// <summary>
        /// Raised to update an upload progress status
        /// </summary>
        event EventHandler<DownloadProgressChangedEventArgs> UploadProgressChanged;

        /// <summary>
        /// Raised when an error occurred during the upload
        /// </summary>
        event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;

        /// <summary>
        /// Raised when credentials validation succeded
        /// </summary>
        event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;

        /// <summary>
        /// Raised when upload has finished
        /// </summary>
        event EventHandler<UploadResultEventArgs> UploadFinished;
    }
}
