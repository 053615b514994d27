/*
 * Handles the case where both a SQLite (.db) and a SQL Compact (.sdf) file with the configured
 * database name exist in the app data directory, and removes one of them through a cascade of
 * tests. First, any database whose version cannot be read is removed. If both files remain, the
 * DBInit registry data source picks the provider to keep; if it names neither provider, the lower
 * database version is removed; if both still remain, the file with the older write time is
 * removed. Every removal first switches the script's engine settings to the provider being
 * deleted, then runs a nested RemoveDatabase script. Exceptions are logged to status, and the
 * method always returns true.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

using DBBraraNex5_0_0.DbAdaption;

using DbSetup.ScriptEngine;
using DbSetup.Tools;
using DbSetup.XMLDBSetup;

#region using statements

using Microsoft.Win32;

#endregion

namespace DbSetup.Scripts
{
	/// <summary>
	/// Remove database files under strange circumstances.
	/// </summary>
	internal class CheckDatabaseFiles : ISriptMethodExecution
	{
		/// <summary>
		/// Removesdatabase files in certain, unusual cases...
		/// </summary>
		/// <param name="theScript">The script.</param>
		/// <returns>Allways returns true.</returns>
		public bool Execute(Script theScript, SetupStatus status)
		{
			status.ExtendLastInfo(" ");

			// The matching RemoveRecusionLevel is in the finally block, so status nesting is
			// restored on every return and exception path.
			status.AddRecursionLevel();

			try
			{
				// full path for sqllite database

				string dataDir = InstallDirManager.GetAppDataDir(theScript.VariableManager.GetVariableValue(VariableManager.Variables.AppDataDir));
				string quarorioDbName = theScript.VariableManager.GetVariableValue(VariableManager.Variables.GMGDBName);
				string pathDbLite = Path.Combine(dataDir, quarorioDbName);
				// Both paths share directory and base name and differ only in extension, so `QDb`
				// yields `QDb.db` and `QDb.sdf` side by side.
				pathDbLite = PathHelper.ChangeExtension(pathDbLite, @"db");

				// full path for sqlcompact database
				string pathDbMssql = Path.Combine(dataDir, quarorioDbName);
				pathDbMssql = PathHelper.ChangeExtension(pathDbMssql, @"sdf");

				// a db might exist, but no meta data
				string versionLite = null;
				// Write times are captured before any removal, so the last step compares the
				// original files even after the earlier steps ran.
				DateTime? lastWriteTimeLite = null;

				// a db might exist, but no meta data
				string versionCe = null;
				DateTime? lastWriteTimeCe = null;

				// now check if sqlite or ce databases exists
				bool existsSqlLite = File.Exists(pathDbLite);
				bool existsMssql = File.Exists(pathDbMssql);

				// Only a duplicate needs handling; a single database or none leaves this check
				// with nothing to do.
				if (existsSqlLite && existsMssql)
				{
					// both database exist, now we are in trouble:
					lastWriteTimeLite = File.GetLastWriteTime(pathDbLite);
					lastWriteTimeCe = File.GetLastWriteTime(pathDbMssql);
					status.AddInfoLine(quarorioDbName + " found for SQLite and SQL Compact");

					// SQLite
					theScript.SetupSettings.SwitchToSQLiteDbEngine();

					// checks for SQLite db Version

					string dbNameInUse;
					// GetDbVersion reads whichever engine is currently selected, so the engine
					// switch must come before each call.
					bool dbVersionSQLiteGood = GetDbVersion(theScript, status, out dbNameInUse, out versionLite);

					status.AddInfoLine(dbNameInUse + " database version: " + versionLite);
					status.AddInfoLine(dbNameInUse + " last modified: " + lastWriteTimeLite);

					// SQL Comapct
					theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);

					// checks for SQL Compact db Version
					string dbNameInUse2;
					bool dbVersionMSSQLGood = GetDbVersion(theScript, status, out dbNameInUse2, out versionCe);

					status.AddInfoLine(dbNameInUse2 + " database version: " + versionCe);
					status.AddInfoLine(dbNameInUse2 + " last modified: " + lastWriteTimeCe);

					// Check if one database is not good - no database version returned
					if (!dbVersionSQLiteGood)
					{
						// remove SQLite
						theScript.SetupSettings.SwitchToSQLiteDbEngine();
						string prerunDesc = "Removing inaccessible - GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
						// The engine is switched back to SQLite here because the SQL Compact check
						// above left that engine selected.
						RemoveDatabase(theScript, status, prerunDesc);
					}

					if (!dbVersionMSSQLGood)
					{
						// remove Mssql
						theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);
						string prerunDesc = "Removing inaccessible - GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
						RemoveDatabase(theScript, status, prerunDesc);
					}
				}
				else
				{
					// Returning inside try still runs the finally block, which closes the
					// recursion level and opens the next status entry.
					return true;
				}

				// both databases could still exist, check which one to clean
				existsSqlLite = File.Exists(pathDbLite);
				// The files are checked again because the removals above may have deleted one of
				// them.
				existsMssql = File.Exists(pathDbMssql);

				if (existsSqlLite && existsMssql)
				{
					// ReadReg returns null when the key or value is missing or unreadable; in that
					// case GetDatabaseProvider yields null, and the code falls back to comparing
					// versions.
					string dbProvider = CheckDatabaseFiles.ReadReg(status, @"Software\QUARORIO\System", "DBInit");

					// For example, `Data Source=C:\Data\QDb.sdf;...` gives SQLCe, so the SQLite
					// file is removed as unused.
					DbProviderOption? prefererdDbProvider = CheckDatabaseFiles.GetDatabaseProvider(dbProvider);

					if (prefererdDbProvider != null)
					{
						switch (prefererdDbProvider.Value)
						{
							case DbProviderOption.SQLCe: // Sqlcompact
								{
									// remove sqllite
									theScript.SetupSettings.SwitchToSQLiteDbEngine();
									string prerunDesc = "Removing unused - GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
									RemoveDatabase(theScript, status, prerunDesc);
									break;
								}

							case DbProviderOption.SQLite: // sqllite
								{
									// remove sqlcompact
									theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);
									string prerunDesc = "Removing unused - GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
									RemoveDatabase(theScript, status, prerunDesc);
									break;
								}
						} // switch
					}
					else
					{
						// This removes nothing when either version is empty or both versions are
						// equal; that case falls through to the write-time comparison below.
						CheckDatabaseFiles.CleanOlderVersion(theScript, status, versionLite, versionCe);
					}
				}
				else
				{
					return true;
				}

				// last case still exist: both databases exist, check last changed
				existsSqlLite = File.Exists(pathDbLite);
				existsMssql = File.Exists(pathDbMssql);

				if (existsSqlLite && existsMssql)
				{
					if (lastWriteTimeLite != null && lastWriteTimeCe != null)
					{
						// The older file is removed. Equal write times take the else branch and
						// remove SQL Compact.
						if (lastWriteTimeLite.Value < lastWriteTimeCe.Value)
						{
							// remove sqllite
							theScript.SetupSettings.SwitchToSQLiteDbEngine();
						}
						else
						{
							// remove sqlcompact
							theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);
						}

						string prerunDesc = "Removing older in time - GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
						RemoveDatabase(theScript, status, prerunDesc);
					}
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				status.AddInfoLine(ex.Message);
			}
			finally
			{
				status.RemoveRecusionLevel();
				status.AddInfo("Check for duplicated databases ");
			}

			return true;
		}
		
		/// <summary>
		/// Returns true only when a database was actually removed.
		/// </summary>
		private static bool CleanOlderVersion(Script theScript, SetupStatus status, string versionLite, string versionCe)
		{
			if (string.IsNullOrEmpty(versionLite) || string.IsNullOrEmpty(versionCe))
			{
				// avoid invalid option
				return false;
			}

			VersionNumber versionOnSQLite = new VersionNumber(versionLite);
			VersionNumber versionOnMSSQL = new VersionNumber(versionCe);

			if (versionOnSQLite == versionOnMSSQL)
			{
				return false;
			}

			// switch to newest version as default
			if (versionOnSQLite < versionOnMSSQL)
			{
				// remove sqllite
				theScript.SetupSettings.SwitchToSQLiteDbEngine();
			}
			else
			{
				// remove sqlcompact
				theScript.SetupSettings.SwitchToSqlCompactDbEngine(false);
			}

			string prerunDesc = "Removing older version - GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
			RemoveDatabase(theScript, status, prerunDesc);

			return true;
		}

		/// <summary>
		/// DetermineDbVersion is expected to publish its results in the DBPROVIDERINUSE and
		/// DBVERSION variables, which are read back here. An empty version marks the database as
		/// not good.
		/// </summary>
		private static bool GetDbVersion(Script theScript, SetupStatus status, out string provider, out string version)
		{
			theScript.SetupSettings.ScriptEngineAccessor.DetermineDbVersion(theScript, status);

			provider = theScript.VariableManager.GetVariableValue(VariableManager.Variables.DBPROVIDERINUSE);
			version = theScript.VariableManager.GetVariableValue(VariableManager.Variables.DBVERSION);

			return !string.IsNullOrEmpty(version);
		}

		private static void RemoveDatabase(Script theScript, SetupStatus status, string prerunDesc)
		{
			if (string.IsNullOrEmpty(prerunDesc))
			{
				// avoid invalid option
				prerunDesc = "Removing GMGVAR(DBPROVIDERINUSE) database: GMGVAR(GMGDBName)... ";
			}

			// The nested script runs against the current SetupSettings, so it deletes whichever
			// engine was selected last. It also inherits this script's IgnoreExceptions setting,
			// passed as a string.
			var dbScript = new DBScript
							  {
								  Name = "RemoveDatabase",
								  RunsUnderAccount = "sa",
								  PreRunDescription = prerunDesc,
								  IgnoreExceptions = theScript.IsIgnoreExceptions.ToString(),
								  FilePath = @"$$Resource.RemoveDBSetupSettings"
							  };

			Script script = Script.Create(theScript.SetupSettings, dbScript);
			script.Execute(status);
		}

		private static DbProviderOption? GetDatabaseProvider(string connectionString)
		{
			string dbPath = GetDatabasePath(connectionString);

			if (dbPath != null)
			{
				// The extension is lowercased, so `.DB` or `.SDF` also match. Any other extension
				// yields null.
				switch (Path.GetExtension(dbPath).ToLower())
				{
					case ".sdf":
						return DbProviderOption.SQLCe;
					case ".db":
						return DbProviderOption.SQLite;
				}
			}

			return null;
		}

		private static string GetDatabasePath(string connectionString)
		{
			if (string.IsNullOrWhiteSpace(connectionString))
			{
				return null;
			}

			// The pattern needs exactly one whitespace character between Data and Source, and it
			// captures everything up to the next semicolon. `DataSource=` does not match, and the
			// method returns null.
			var match = Regex.Match(connectionString, @"Data\sSource\s*=\s*([^;]+)", RegexOptions.IgnoreCase);

			if (match.Success)
			{
				return match.Groups[1].Value;
			}

			return null;
		}

		private static string ReadReg(SetupStatus status, string keyPath, string keyName)
		{
			try
			{
				// CreateSubKey opens the key, or creates it if it is missing, with read-only
				// subtree access.
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath, RegistryKeyPermissionCheck.ReadSubTree))
				{
					if (key != null)
					{
						// Open (or create) the registry key
						object value = key.GetValue(keyName, null);

						status.AddInfoLine("Registry value '" + keyName + "' is set to: '" + value + "'");

						// A value that is not a string makes this cast throw; the catch below then
						// logs the exception and returns null.
						return (string)value;
					}
					else
					{
						status.AddInfoLine("Failed to open or create the registry key: '" + keyPath + "'.");
						// no reg key
						return null;
					}
				}
			}
			catch (Exception ex)
			{
				status.AddInfo(ex);
				return null;
			}
		}
	} // internal class CheckDatabaseFiles : ISriptMethodExecution
} // namespace DbSetup.Scripts
