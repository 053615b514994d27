/*
 * Connects an upload wizard's login model to the shared entity-change controller and to the system
 * database. Init stores the model, subscribes to three events of the shared controller and then
 * loads saved credentials into the model. Each subscribed handler raises this object's event of
 * the same name with this object as sender and new event args carrying the same values.
 * SaveCredentialsToDB and FillLoginModel read and write the same three info entries under one
 * section key, with the password encrypted for the current Windows user and Base64 encoded. Init
 * must run before ValidateUser or SaveCredentialsToDB, which both read Model.
 */
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.Controller.EntityChange;
using QUARORIO.CPTypes.UploadContainerWizard;
using System;
using System.Security.Cryptography;
using System.Text;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Controller.EntityChange
{
    public class EntityChangeControllerUI : DialogController, IEntityChangeControllerUI
    {
        #region Fields

        /// <summary>
        /// SaveCredentialsToDB and FillLoginModel both use these entry names under Upload_TitleKey,
        /// so changing one side alone breaks loading of saved credentials.
        /// </summary>
        public readonly string InfoDetails_UploadSaveCredentials = "UploadSaveCredentials";
        public readonly string InfoDetails_UploadUserName = "UploadUserName";
        public readonly string InfoDetails_UploadPassword = "UploadPassword";
        public readonly string Upload_TitleKey = "Upload";

        #endregion

        #region Properties
        
        public UploadContainerWizardModel Model
        {
            get;
            set;
        }
        #endregion
        #region Constructors

        /// <summary>
        /// EntityChangeController constructor
        /// </summary>
        /// <param name="factory">Controller factory</param>
        internal EntityChangeControllerUI(ControllerFactory factory)
            : base(factory, DialogAccessLevel.FullAccess, false)
        {
        }

        #endregion
        #region Methods
        
        public void Init(UploadContainerWizardModel model)
        {
            // Model has to be set before FillLoginModel runs, because that method writes the
            // loaded values into it.
            Model = model;

            //upload validation events
            CPSystem.EntityUpdate.EntityChangeController.CredentialValidated += new System.EventHandler<UploadCredentialValidationEventArgs>(EntityChangeController_CredentialValidated);
            // Each call to Init adds these handlers again, and nothing in this class removes them,
            // so a second Init would relay each event twice.
            CPSystem.EntityUpdate.EntityChangeController.UploadErrorOccured += new System.EventHandler<UploadErrorOccuredEventArgs>(EntityChangeController_UploadErrorOccured);
            CPSystem.EntityUpdate.EntityChangeController.UploadCredentialWrong += new System.EventHandler<UploadCredentialValidationEventArgs>(EntityChangeController_UploadCredentialWrong);
            
            FillLoginModel();
        }

        public void ValidateUser()
        {
            try
            {
                // No result comes back from this call; listeners only learn the outcome through
                // the events relayed from the shared controller.
                CPSystem.EntityUpdate.EntityChangeController.ValidateUserForEntityChange(Model.UploadUserName, Model.UploadPassword);
            }
            catch (Exception ex)
            {
                BasicTools.Logging.Logging.LogException(ex);
            }
        }

        public void SaveCredentialsToDB()
        {
            try
            {
                bool isSaveCredentials = Model.SaveCredentials;

                // The flag is stored as bool.ToString text ("True" or "False"), which
                // FillLoginModel parses back with Convert.ToBoolean.
                CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadSaveCredentials, isSaveCredentials.ToString());

                if (isSaveCredentials)
                {
                    ////save credentials
                    CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadUserName, Model.UploadUserName);
                    // Protect uses no extra entropy and CurrentUser scope, so only the same
                    // Windows user can decrypt the value later. The encrypted bytes are turned
                    // into Base64 text so they can be stored as a string. A null password makes
                    // GetBytes throw after the flag and user name are already written.
                    CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadPassword, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(Model.UploadPassword), null, DataProtectionScope.CurrentUser)));
                }
                else
                {
                    ////saved credentials write empty
                    CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadUserName, string.Empty);
                    // Overwriting with empty strings removes previously saved credentials, so they
                    // are not left in the database once saving is turned off.
                    CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadPassword, string.Empty);
                }
            }
            catch (Exception ex)
            {
                BasicTools.Logging.Logging.LogException(ex);
            }
        }

        public event System.EventHandler<UploadCredentialValidationEventArgs> UploadCredentialWrong;
        public event System.EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;
        public event System.EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;

        private void FillLoginModel()
        {
            try
            {
                string credentialsSavedStr = string.Empty;
                string userName = string.Empty;
                string userPass = string.Empty;

                CPSystem.SystemDB.DBCommon.ReadDbInfo(Upload_TitleKey, InfoDetails_UploadSaveCredentials, out credentialsSavedStr);
                // A missing or empty flag counts as false. Text that is not a boolean makes
                // Convert.ToBoolean throw, so the catch block runs and the model is left
                // unchanged.
                bool isSaveCredentials = !string.IsNullOrEmpty(credentialsSavedStr) ? System.Convert.ToBoolean(credentialsSavedStr) : false;

                if (isSaveCredentials)
                {
                    CPSystem.SystemDB.DBCommon.ReadDbInfo(Upload_TitleKey, InfoDetails_UploadUserName, out userName);
                    CPSystem.SystemDB.DBCommon.ReadDbInfo(Upload_TitleKey, InfoDetails_UploadPassword, out userPass);
                    // Unprotect fails with an exception when the data was encrypted by another
                    // Windows user; the catch block then logs it and skips all three model
                    // assignments.
                    userPass = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(userPass), null, DataProtectionScope.CurrentUser));
                    
                }

                // The three model values are set together only after every read has succeeded.
                // When the flag is false, the user name and password are set to empty strings.
                Model.SaveCredentials = isSaveCredentials;
                Model.UploadUserName = userName;
                Model.UploadPassword = userPass;
            }
            catch (Exception ex)
            {
                BasicTools.Logging.Logging.LogException(ex);
            }
        }
        private void EntityChangeController_CredentialValidated(object sender, UploadCredentialValidationEventArgs e)
        {
            OnCredentialValidated(e.IsUsernameValid, e.IsPasswordValid);
        }

        private void EntityChangeController_UploadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
        {
            OnUploadErrorOccured(e.ErrorMessage);
        }

        private void EntityChangeController_UploadCredentialWrong(object sender, UploadCredentialValidationEventArgs e)
        {
            OnUploadCredentialWrong(e.IsUsernameValid, e.IsPasswordValid);
        }

        private void OnUploadErrorOccured(string errorMessage)
        {
            // When nothing is subscribed, the relayed event is dropped silently.
            if (UploadErrorOccured != null)
            {
                UploadErrorOccured.Invoke(this, new UploadErrorOccuredEventArgs(errorMessage));
            }
        }

        private void OnCredentialValidated(bool isUsernameValid, bool isPasswordValid)
        {
            if (CredentialValidated != null)
            {
                CredentialValidated.Invoke(this, new UploadCredentialValidationEventArgs(isUsernameValid, isPasswordValid));
            }
        }

        private void OnUploadCredentialWrong(bool isUsernameWrong, bool isPassWrong)
        {
            if (UploadCredentialWrong != null)
            {
                UploadCredentialWrong.Invoke(this, new UploadCredentialValidationEventArgs(isUsernameWrong, isPassWrong));
            }
        }
        #endregion
    }
}
