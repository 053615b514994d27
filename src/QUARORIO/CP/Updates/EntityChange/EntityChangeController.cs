/*
 * Implements IEntityChangeController with three events: credential validated, upload error and
 * credential wrong. Each event is raised through a private On method that builds the matching
 * event-args object. The private handlers prefixed _czContainerServerSystem_ forward their
 * incoming event data into those raisers.
 */
using System;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace QUARORIO.CP.Updates.EntityChange
{
    public class EntityChangeController : IEntityChangeController
    {
        public void Init()
        {

        }

        public void ValidateUserForEntityChange(string username, string password)
        {
        }

        private void _czContainerServerSystem_EntityChangeOwnerIdConfirmed(object sender, UploadOwnerIdConfirmedEventArgs e)
        {
            // An owner-id confirmation is reported as both the username and the password being
            // valid.
            OnCredentialValidated(true, true); 
        }

        private void _czContainerServerSystem_UploadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
        {
            OnUploadErrorOccured(e.ErrorMessage);
        }

        public event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;
        private void OnCredentialValidated(bool isUsernameValid, bool isPasswordValid)
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation.
            EventHandler<UploadCredentialValidationEventArgs> credentialValidated = CredentialValidated;
            if (credentialValidated != null)
            {
                credentialValidated(this, new UploadCredentialValidationEventArgs(isUsernameValid, isPasswordValid));
            }
        }

        public event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;
        private void OnUploadErrorOccured(string errorMessage)
        {
            EventHandler<UploadErrorOccuredEventArgs> uploadErrorOccured = UploadErrorOccured;
            if (uploadErrorOccured != null)
            {
                uploadErrorOccured(this, new UploadErrorOccuredEventArgs(errorMessage));
            }
        }

        public event EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;
        private void OnUploadCredentialWrong(bool isUsernameWrong, bool isPassWrong)
        {
            EventHandler<UploadCredentialValidationEventArgs> uploadCredentialWrong = UploadCredentialWrong;
            if (uploadCredentialWrong != null)
            {
                uploadCredentialWrong(this, new UploadCredentialValidationEventArgs(isUsernameWrong, isPassWrong));
            }
        }
        
        private void _czContainerServerSystem_UploadCredentialWrong(object sender, UploadCredentialValidationEventArgs e)
        {
            // The two flags from the incoming arguments are passed on unchanged in a new
            // UploadCredentialValidationEventArgs, so subscribers receive the same values in the
            // same order.
            OnUploadCredentialWrong(e.IsUsernameValid, e.IsPasswordValid);
        }
    }
}
