using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using System;
using System.Collections.Generic;
using DownloadProgressChangedEventArgs = QUARORIO.CPTypes.FileLoadService.DownloadProgressChangedEventArgs;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    /// <summary>
    /// Both uploads take credentials on each call and a map from a guid to a list of guids.
    /// Progress, credential validation, errors and UploadFinished come back through events.
    /// DownloadProgressChangedEventArgs here is the FileLoadService alias, not the System.Net type.
    /// </summary>
    public interface IUploadController
    {
        /// <summary>
        /// Starts the process of uploading standards to api
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="standardIds"></param>
        void StartStandardUpload(String username, String password, Dictionary<Guid, List<Guid>> standardIds);

        /// <summary>
        /// Starts the process of uploading spots to api
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="spotIds"></param>
        void StartSpotUpload(String username, String password, Dictionary<Guid, List<Guid>> spotIds);

        /// <summary>
        /// Raised when an exception has occurred during credentials validation
        /// </summary>
        event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;

        /// <summary>
        /// Raised to update an upload progress status
        /// </summary>
        event EventHandler<DownloadProgressChangedEventArgs> UploadProgressChanged;

        /// <summary>
        /// Raised when upload has finished
        /// </summary>
        event EventHandler<UploadResultEventArgs> UploadFinished;

        /// <summary>
        /// Raised when credentials validation succeded
        /// </summary>
        event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;
    }
}
