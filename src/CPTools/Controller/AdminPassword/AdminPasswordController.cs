/*
 * Reads, writes and clears the admin-mode password as the AdminModePassword key in the AdminMode
 * section of the database. Clearing writes an empty string rather than removing the key. The
 * master password is a constant that this class never writes to the database.
 */
using QUARORIO.CPTypes.Interfaces.AdminPassword;
using QUARORIO.Db;

namespace CPTools.Controller.AdminPassword
{
	public class AdminPasswordController : IAdminPasswordController
    {
        const string MasterPassword = "MASTER_PASSWORD_PLACEHOLDER";
        const string PasswordTitle = "AdminMode";
        const string PasswordKeyName = "AdminModePassword";

        private readonly IDbCommon _dbAccess;

		public AdminPasswordController(IDbCommon dbAccess) 
		{
			_dbAccess = dbAccess;
		}

		public string GetCurrentPassword()
		{
			string sPassword;
			// The success flag of ReadDbInfo is ignored, so the caller gets whatever the out
			// parameter was set to.
			_dbAccess.ReadDbInfo(PasswordTitle, PasswordKeyName, out sPassword);
			return sPassword;
		}

		public void SetNewPassword(string newPassword)
		{
			_dbAccess.WriteDbInfo(PasswordTitle, PasswordKeyName, newPassword);
		}

		public void RemovePassword()
		{
			_dbAccess.WriteDbInfo(PasswordTitle, PasswordKeyName, string.Empty);
		}

		public string GetMasterPassword()
		{
			return MasterPassword;
		}
	}
}
