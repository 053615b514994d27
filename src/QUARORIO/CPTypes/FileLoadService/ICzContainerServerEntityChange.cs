/*
 * Contract for checking entity change credentials; the outcome comes back through events for a
 * confirmed owner id, wrong credentials or an error, not as a return value.
 */
using System;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface ICzContainerServerEntityChange
    {
        event EventHandler<UploadOwnerIdConfirmedEventArgs> EntityChangeOwnerIdConfirmed;
        event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;
        event EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;
        void CheckEntityChangeCredentials(string uploadUsername, string uploadPassword);
    }
}
