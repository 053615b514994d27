using System;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.UploadContainerWizard;

namespace QUARORIO.CPTypes.Interfaces.Controller.EntityChange
{
    /// <summary>
    /// Credential validation returns nothing. Its outcome arrives through CredentialValidated,
    /// UploadCredentialWrong or UploadErrorOccured.
    /// </summary>
    public interface IEntityChangeControllerUI : IDialogController
    {
        /// <summary>
        /// Uses the same model type as the upload controller, and the setter can replace it.
        /// </summary>
        UploadContainerWizardModel Model { get; set; }

        /// <summary>
        /// Saves the credentials entered by the user
        /// </summary>
        void SaveCredentialsToDB();

        /// <summary>
        /// Validates the credentials entered by the user
        /// </summary>
        void ValidateUser();

        /// <summary>
        /// Raised when an error occured during entities validation
        /// </summary>
        event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;

        /// <summary>
        /// Raised when credentials validation succeded
        /// </summary>
        event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;

        /// <summary>
        /// Raised when credentials validation fails
        /// </summary>
        event EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;
    }
}
