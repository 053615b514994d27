namespace QUARORIO.CPTypes.Interfaces.AdminPassword
{
    /// <summary>
    /// Controller responsible for setting new admin password
    /// </summary>
    public interface IAdminPasswordController
    {
        string GetCurrentPassword();
        void SetNewPassword(string newPassword);
        void RemovePassword();
        /// <summary>
        /// The master password is read separately from the current admin password.
        /// </summary>
        string GetMasterPassword();
    }
}
