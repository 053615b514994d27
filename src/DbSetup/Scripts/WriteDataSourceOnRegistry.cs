namespace DbSetup.Scripts
{
	using Microsoft.Win32;
	using System;
	using DbSetup.ScriptEngine;

	/// <summary>
	/// Write DataSrc=PATH on registry for WinStation and WebControl
	/// </summary>
	internal class WriteDataSourceOnRegistry : ISriptMethodExecution
	{
		private const string KeyPath = @"Software\QUARORIO\System";
		private const string KeyName = "DBInit";

		/// <summary>
		/// writes to registry by date source or directory
		/// </summary>
		/// <param name="theScript">The script.</param>
		/// <param name="status">Status of the script.</param>
		/// <returns>Returnes as result 'true' when execuation was OK, and 'false' if a failure occured.</returns>
		public bool Execute(Script theScript, SetupStatus status)
		{
			string dbName = theScript.VariableManager.GetVariableValue(VariableManager.Variables.GMGDBName);
			string appDataDir = theScript.VariableManager.GetVariableValue(VariableManager.Variables.AppDataDir);

			// The data source format depends on the active engine accessor. CheckDatabaseFiles
			// reads this value back to find out which engine is preferred.
			string fileDbWithPath = theScript.DbEngineAccessor.GetDataSource(appDataDir, dbName);

			return this.WriteDataSourceToRegistry(status, fileDbWithPath);
		}

		private bool WriteDataSourceToRegistry(SetupStatus status, string dataSource)
		{
			try
			{
				// Opening with write access creates the key if it does not exist. Writing under
				// HKLM needs administrative rights, and any failure returns false.
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
				{
					if (key != null)
					{
						// Open (or create) the registry key
						key.SetValue(KeyName, dataSource, RegistryValueKind.String);

						status.ExtendLastInfo("Registry value 'DBInit' has been set to: " + dataSource);

						return true;
					}
					else
					{
						status.ExtendLastInfo("Failed to open or create the registry key.");
						// no reg key
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				status.AddInfo(ex);
				return false;
			}
		}
	}
}
