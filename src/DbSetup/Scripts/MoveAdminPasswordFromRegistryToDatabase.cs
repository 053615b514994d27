/*
 * Moves the AdminPassword value from the HKLM Common key, falling back to the Wow6432Node path,
 * into an InfoTitle row and an InfoDetails row. The registry value is deleted only after both
 * inserts have run. When the database adaption uses legacy SQL, the values are inlined as
 * literals; otherwise they are passed as parameters. Both forms use the same fixed IDs, so the
 * details row's Title always references the title row just inserted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Microsoft.Win32;

using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
	/// <summary>
	/// Move AdminMode password from registry to database
	/// </summary>
	internal class MoveAdminPasswordFromRegistryToDatabase : ISriptMethodExecution
	{
		private const string KeyPathDefault = @"Software\QUARORIO\Common";
		private const string KeyPath6432 = @"Software\Wow6432Node\QUARORIO\Common";
		private const string KeyName = "AdminPassword";

		public bool Execute(Script theScript, SetupStatus status)
		{
			string adminPassword = MoveAdminPasswordFromRegistryToDatabase.GetAdminPassword();

			if (!string.IsNullOrEmpty(adminPassword))
			{
				// Escaping is needed only for the inlined legacy statement: `a'b` becomes `a''b`.
				// The parameterized form passes the raw password.
				string escapedPassword = adminPassword.Replace("'", "''");

				var title_legacySql =
@"INSERT INTO InfoTitle (ID, TitleKey) VALUES ('9eb62f8b-15d2-4486-86de-3281547fe9e2', 'AdminMode')";

				var in_info_legacySql =
					"INSERT INTO InfoDetails (ID, Title, DetailsKey, Info) " +
					$"VALUES ('9d01d96e-a24d-4c5d-9c93-975136aa1bb1', '9eb62f8b-15d2-4486-86de-3281547fe9e2', 'AdminModePassword', '{escapedPassword}')";

				var titleSql =
@"INSERT INTO InfoTitle (ID, TitleKey) VALUES (@paramID, @paramTitle)";

				var detailsSql =
@"INSERT INTO InfoDetails (ID, Title, DetailsKey, Info) VALUES (@paramID, @paramTitle, @paramDK, @paramInfo)";

				// Each tuple pairs the statement text with its parameter list; the legacy form
				// carries null parameters.
				var T = theScript.DbEngineAccessor.Adaption.UseLegacySql
						? (title_legacySql, (IEnumerable<DbParameter>)null)
						: (titleSql, (IEnumerable<DbParameter>)new DbParameter[]
								{
									theScript.DbEngineAccessor.Adaption.CreateParameter(
										"paramID", new Guid("9eb62f8b-15d2-4486-86de-3281547fe9e2")),
									theScript.DbEngineAccessor.Adaption.CreateParameter<string>(
										"paramTitle", SqlDbType.NVarChar, "AdminMode"),
								});

				var D = theScript.DbEngineAccessor.Adaption.UseLegacySql
						? (in_info_legacySql, (IEnumerable<DbParameter>)null)
						: (detailsSql, (IEnumerable<DbParameter>)new DbParameter[]
								{
									theScript.DbEngineAccessor.Adaption.CreateParameter(
										"paramID", new Guid("9d01d96e-a24d-4c5d-9c93-975136aa1bb1")),
									theScript.DbEngineAccessor.Adaption.CreateParameter(
										"paramTitle", new Guid("9eb62f8b-15d2-4486-86de-3281547fe9e2")),
									theScript.DbEngineAccessor.Adaption.CreateParameter<string>(
										"paramDK", SqlDbType.NVarChar, "AdminModePassword"),
									theScript.DbEngineAccessor.Adaption.CreateParameter<string>(
										"paramInfo", SqlDbType.NText, adminPassword),
								});

				// The title row is inserted before the details row that references its ID.
				theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, T.Item1, T.Item2);
				theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, D.Item1, D.Item2);

				// If either insert throws, this line is never reached and the password stays in
				// the registry.
				MoveAdminPasswordFromRegistryToDatabase.RemoveAdminPasswordFromRegistry(status);
			}
			else
			{
				status.ExtendLastInfo("No admin password set. ");
			}

			return true;
		}

		public static string GetAdminPassword()
		{
			var adminPassword = string.Empty;
			// A missing key, or a missing value, leaves the result empty.
			var key = Registry.LocalMachine.OpenSubKey(KeyPathDefault);

			if (key != null)
			{
				adminPassword = key.GetValue(KeyName, string.Empty).ToString();
				key.Close();
			}

			// The 32-bit view path is tried only when the default path yields nothing.
			if (string.IsNullOrEmpty(adminPassword))
			{
				key = Registry.LocalMachine.OpenSubKey(KeyPath6432);

				if (key != null)
				{
					adminPassword = key.GetValue(KeyName, string.Empty).ToString();
					key.Close();
				}
			}

			return adminPassword;
		}

		private static void RemoveAdminPasswordFromRegistry(SetupStatus status)
		{
			try
			{
				var key = Registry.LocalMachine.OpenSubKey(KeyPathDefault, RegistryKeyPermissionCheck.ReadWriteSubTree);

				// The value is deleted only where it is present; both paths are checked, since the
				// read may have found the value in either one.
				if (key != null && key.GetValue(KeyName) != null)
				{
					key.DeleteValue(KeyName);
					key.Close();
				}

				key = Registry.LocalMachine.OpenSubKey(KeyPath6432, RegistryKeyPermissionCheck.ReadWriteSubTree);

				if (key != null && key.GetValue(KeyName) != null)
				{
					key.DeleteValue(KeyName);
					key.Close();
				}
			}
			catch (Exception ex)
			{
				// Failures to delete are logged and not rethrown, so Execute still returns true.
				status.AddInfo(ex);
			}
		}
	}
}
