using QUARORIO.CPTypes.Interfaces.FileLoadService;
using System;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    /// <summary>
    /// Validation returns nothing. The outcome is raised as CredentialValidated or
    /// UploadCredentialWrong, and exceptions are raised as UploadErrorOccured.
    /// </summary>
    public interface IEntityChangeController
    {
        /// <summary>
        /// Starts the process of user validation
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        void ValidateUserForEntityChange(string username, string password);
        
        /// <summary>
        /// Raised when credentials validation succeded
        /// </summary>
        event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;
        
        /// <summary>
        /// Raised when an exception has occurred during credentials validation
        /// </summary>
        event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;

        /// <summary>
        /// Raised when credentials validation fails
        /// </summary>
        event EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;
    }
}
