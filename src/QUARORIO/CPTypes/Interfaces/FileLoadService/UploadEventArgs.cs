/*
 * Defines three event argument types that carry upload outcomes to handlers: two independent
 * credential validity flags, a confirmed owner identifier with its account name, and an error
 * message. Each type stores its constructor arguments unchanged in public settable properties,
 * with no validation, so any handler can read them and also overwrite them before later handlers
 * see them.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.FileLoadService
{
    public class UploadCredentialValidationEventArgs : EventArgs
    {
        #region Constructor
        /// <summary>
        /// Both flags are stored independently, so both, either or neither can be true.
        /// </summary>
        public UploadCredentialValidationEventArgs(bool isUsernameValid, bool isPasswordValid): base()
        {
            this.IsUsernameValid = isUsernameValid;
            this.IsPasswordValid = isPasswordValid;
        }
        #endregion

        #region Public Properties
        public bool IsUsernameValid { get; set; }

        public bool IsPasswordValid { get; set; }

        #endregion
    }

    public class UploadOwnerIdConfirmedEventArgs : EventArgs
    {
        #region Constructor
        /// <summary>
        /// Neither value is checked here: an empty Guid or a null account name is stored as given.
        /// </summary>
        public UploadOwnerIdConfirmedEventArgs(Guid ownerId, string accountName) : base()
        {
            this.OwnerId = ownerId;
            this.AccountName = accountName;
        }
        #endregion

        #region Public Properties
        public Guid OwnerId { get; set; }

        public string AccountName { get; set; }

        #endregion
    }

    public class UploadErrorOccuredEventArgs : EventArgs
    {
        #region Constructor
        public UploadErrorOccuredEventArgs(string errorMessage): base()
        {
            this.ErrorMessage = errorMessage;
        }

        #region Public Properties
        public string ErrorMessage { get; set; }

        #endregion
        #endregion
    }
}
