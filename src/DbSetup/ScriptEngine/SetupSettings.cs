/*
 * Loads database setup definitions from XML into a variable store and an ordered list of scripts,
 * then runs those scripts against a SQL Compact or SQLite engine. The constructor seeds default
 * variables, overlays the ones from the XML, builds the scripts and marks version-dependent
 * variables as true or false. ExecuteAllScripts picks an engine if none is selected yet,
 * initialises accounts, connects and runs each script in turn. On a failed script it can start a
 * second setup loaded from the embedded rollback resource. The engine selection is held in a
 * static field, so it is shared by every instance, including that rollback setup, until Reset
 * clears it.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

using DBBraraNex5_0_0.DbAdaption;
using DbSetup.XMLDBSetup;
using QUARORIO.Common;
using System.Windows.Forms;

namespace DbSetup.ScriptEngine {
	public class SetupSettings {
		public static string[] ROLLBACKONERROR_VALUE = new string[] { "1", "true" };

		/// <summary>
		/// Instance field that reads the static accessors below; this works because static fields
		/// are initialised before any instance is built.
		/// </summary>
		public readonly IDbScriptEngineAccessor[] AvailableEngineAccessors = new IDbScriptEngineAccessor[] { _sqlCompactDbEngineAccessor, _sqliteDbEngineAccessor };

		private static SqlCompactDbEngineAccessor _sqlCompactDbEngineAccessor = new SqlCompactDbEngineAccessor();

		private static SQLiteDbEngineAccessor _sqliteDbEngineAccessor = new SQLiteDbEngineAccessor();



		/// <summary>
		/// Static, so the engine chosen by one setup is reused by the rollback setup and any later
		/// instance until Reset sets it back to null.
		/// </summary>
		private static IDbEngineAccessor _dbEngineAccessor;

		private BackgroundWorker _backgroundWorker;

		readonly DBSetupSettings _dbSetupSettings;

		private readonly VariableManager _variableManager;
		/// <summary>
		/// This is the root variable manager for all scripts.
		/// </summary>
		public VariableManager VariableManager { get { return _variableManager; } }

		#region readonly Properties
		public string ServerName { get { return _dbSetupSettings.ServerName; } }
		public string DatabaseName { get { return this.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"); } }
		public string DatabaseSchema { get { return this.VariableManager.GetVariableValue("GMGVAR(GMGDBSchema)"); } }
		/// <summary>
		/// True when WITHROLLBACK, lowered, equals "1" or "true"; for example "True" gives true,
		/// while "yes" or "0" give false.
		/// </summary>
		public bool DoRollbackOnError {
			get {
				List<string> trueAreList = new List<string>(ROLLBACKONERROR_VALUE);
				string rollback = this.VariableManager.GetVariableValue("GMGVAR(WITHROLLBACK)").ToLower();
				return (trueAreList.Contains(rollback));
			}
		}

		public VersionNumber UpdateVersion {
			get {
				return VersionNumber.Create(_variableManager.GetVariableValue("GMGVAR(UPDATEVERSION)"));
			}
		}

		public string SqlServerServiceName { get { return this.VariableManager.GetVariableValue("GMGVAR(SQLServiceName)"); } }
		#endregion

		public BackgroundWorker BackgroundWorker {
			get {
				return _backgroundWorker;
			}
			set {
				_backgroundWorker = value;
			}
		}

		#region Contructors
		private readonly List<Script> _allScript = new List<Script>();
		public IList<Script> AllScripts { get { return _allScript.AsReadOnly(); } }


		internal IList<DBAccount> DBAccounts { get { return _dbSetupSettings.DBAccounts.AsReadOnly(); } }


		public IDbScriptEngineAccessor ScriptEngineAccessor {
			get { return _dbEngineAccessor; }
		}

		public SetupSettings(DBSetupSettings dbSetupSettings) {
			this._dbSetupSettings = dbSetupSettings;
			this._variableManager = new VariableManager();

			// Defaults are stored first so that variables from the XML can override them below.
			this._variableManager.StoreVariableValue("GMGVAR(SQLServiceName)", "MSSQL$QUARORIO");
			this._variableManager.StoreVariableValue("GMGVAR(GMGDBName)", "colorProof");
			this._variableManager.StoreVariableValue("GMGVAR(DBPROVIDERTARGET)", DbProviderOption.SQLite.ToString());
			this._variableManager.StoreVariableValue("GMGVAR(GMGDBSchema)", "dbo");
			this._variableManager.StoreVariableValue("GMGVAR(UPDATEREGISTRY)", "True");
			this._variableManager.StoreVariableValue("GMGVAR(AUTODETERMINVERSION)", "0");
			this._variableManager.StoreVariableValue("GMGVAR(ISFRESHVERSION)", "1");
			this._variableManager.StoreVariableValue("GMGVAR(DBFILE)", @"GMGVAR(AppDataDir)\colorProof");
			foreach(DBScriptVariable variable in _dbSetupSettings.DBScriptVariables) {
				this._variableManager.StoreVariableValue(variable.Name, variable.Value);
			}
			// Stored after the XML variables, so InstallDir and AppDataDir always point to the
			// startup path whatever the XML holds.
			this._variableManager.StoreVariableValue("GMGVAR(InstallDir)", Application.StartupPath);
			this._variableManager.StoreVariableValue("GMGVAR(AppDataDir)", Application.StartupPath);

			// Scripts are built before version flags are set; ReadDatabaseVersions runs again at
			// the start of each execution.
			InitScripts();
			this.ReadDatabaseVersions();
		}
		#endregion


		/// <summary>
		/// For each variable a script depends on whose name yields a version, stores "False" when
		/// that version is above UpdateVersion and "True" otherwise; for example, with
		/// UpdateVersion 5 a variable for version 6 becomes False. A null UpdateVersion marks every
		/// such variable True.
		/// </summary>
		public void ReadDatabaseVersions() {
			foreach(DBScript script in _dbSetupSettings.DBScripts) {
				if(script.DependsOnVariables == null)
					continue;
				foreach(DBScriptVariable variable in script.DependsOnVariables) {
					VersionNumber foundVersion = VersionNumber.CreateFromVariable(variable.Name);
					if(foundVersion != null) {
						if(UpdateVersion != null && UpdateVersion < foundVersion) {
							_variableManager.StoreVariableValue(variable.Name, false.ToString());
						}
						else {
							_variableManager.StoreVariableValue(variable.Name, true.ToString());
						}
					}
				}
			}
		}


		public CommandLineReturnValue ExecuteAllScripts(SetupStatus status) {
			try {
				this.ReadDatabaseVersions();
				status.CurrentDatabase = _variableManager.GetVariableValue("GMGVAR(GMGDBName)");
				status.CurrentVersion = string.Empty;
				// The engine is chosen only once; after that every execution reuses the shared
				// accessor until Reset.
				if(_dbEngineAccessor == null) {
					SwithToTarget(true);
					InstallDirManager.DetermineInstallDir(_dbEngineAccessor, _variableManager, null, null);
				}

				InitAccounts(status);

				status.AddInfoLine("Executing " + _dbSetupSettings.Name + " on " + _dbEngineAccessor.Adaption.UsedProvider.ToString() + " database " + VariableManager.GetVariableValue("GMGVAR(GMGDBName)"));
				_dbEngineAccessor.Connect();

				foreach(Script currentScript in _allScript) {
					// Cancellation is checked only between scripts, so a script that is already
					// running finishes first.
					if(_backgroundWorker != null && _backgroundWorker.CancellationPending) {
						status.AddInfo("*** Canceled by user ***");
						return new CommandLineErrorCode();
					}
					CommandLineReturnValue exeResult = currentScript.Execute(status);
					if(exeResult.IsError) {
						if(this.DoRollbackOnError) {
							// The connection is closed before the rollback setup runs its own
							// scripts on the same shared accessor.
							_dbEngineAccessor.Disconnect();
							DoRollback(status);
						}
						return exeResult;
					}
				}
				return new CommandLineReturnValue();
			}
			catch(Exception exception) {
				status.AddInfo(exception);
				return new CommandLineErrorCode();
			}
			finally {
				// Runs on every exit path, including after a rollback that has already
				// disconnected.
				_dbEngineAccessor.Disconnect();
			}
		}

		private void DoRollback(SetupStatus status) {
			// Prepare Rollback
			string backupDirectory = this.VariableManager.GetVariableValue("GMGVAR(CURRENTBACKUP)");

			string dabataseName = this.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
			// For these two database names the backup variable is made global and emptied before
			// the rollback setup copies the variables.
			if(dabataseName == "colorProofRepair" || dabataseName == "colorProofUpdate") {
				this.VariableManager.SetOnlyGlobalVariable("GMGVAR(CURRENTBACKUP)");
				this.VariableManager.StoreVariableValue("GMGVAR(CURRENTBACKUP)", String.Empty);
			}

			SetupSettings rollbackSetup = LoadXml(Properties.Resources.RollbackSettings);

			// The rollback setup resolves unknown variables through this setup and also takes a
			// copy of its current values.
			rollbackSetup.VariableManager.SetParentVariableManager(this._variableManager);
			rollbackSetup._variableManager.CopyVariables(_variableManager);

			foreach(Script script in rollbackSetup.AllScripts) {
				// Rollback scripts are bound to this setup, not to the rollback setup that owns
				// them.
				script.SetupSettings = this;
				script.VariableManager.SetParentVariableManager(rollbackSetup.VariableManager);
			}

			// Do ROLLBACK
			try {
				rollbackSetup.ExecuteAllScripts(status);
			}
			catch(Exception e) {
				// Builds one message from the whole inner-exception chain, one line per level.
				string exceptionMessage = string.Empty;

				while(e != null) {
					exceptionMessage += " SERVER: " + e.Message + Environment.NewLine;
					e = e.InnerException;
				}

				status.AddInfo(exceptionMessage);
			}
		}

		/// <summary>
		/// The handlers below make any unknown attribute, element, node or unreferenced object
		/// abort deserialisation with an InvalidOperationException.
		/// </summary>
		public static SetupSettings LoadXml(string xml) {
			Type[] types = new Type[] {
				typeof(DBAccount),
				typeof(DBScript),
				typeof(DBScriptVariable)
			};
			XmlSerializer serializer = new XmlSerializer(typeof(DBSetupSettings), types);
			serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
			serializer.UnknownElement += new XmlElementEventHandler(serializer_UnknownElement);
			serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
			serializer.UnreferencedObject += new UnreferencedObjectEventHandler(serializer_UnreferencedObject);
			// The string is encoded as UTF-16 so the bytes handed to the reader match what it
			// detects from the content.
			XmlTextReader reader = new XmlTextReader(new MemoryStream(Encoding.Unicode.GetBytes(xml)));
			SetupSettings result = new SetupSettings((DBSetupSettings)serializer.Deserialize(reader));

			return result;
		}

		static void serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e) {
			throw new InvalidOperationException("Unreferenced object '" + e.UnreferencedId + "'.");
		}

		static void serializer_UnknownNode(object sender, XmlNodeEventArgs e) {
			throw new InvalidOperationException("Unknown node '" + e.Name + "'.");
		}

		static void serializer_UnknownElement(object sender, XmlElementEventArgs e) {
			throw new InvalidOperationException("Unknown element '" + e.Element.Name + "'.");
		}

		static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e) {
			throw new InvalidOperationException("Unknown attribute '" + e.Attr.Name + "'.");
		}

		/// <summary>
		/// Unlike LoadXml, no unknown-content handlers are attached here.
		/// </summary>
		public static SetupSettings LoadFile(string fileName) {
			XmlSerializer serializer = new XmlSerializer(typeof(DBSetupSettings));
			XmlTextReader reader = new XmlTextReader(fileName);
			SetupSettings result = new SetupSettings((DBSetupSettings)serializer.Deserialize(reader));

			return result;
		}

		public static SetupSettings LoadFromResource(string resourceName) {
			string xml = Properties.Resources.ResourceManager.GetString(resourceName);
			return LoadXml(xml);
		}

		public static void Reset() {
			_dbEngineAccessor = null;
		}

		/// <summary>
		/// Returns a file name that does not exist.
		/// </summary>
		/// <param name="filename">A filename.
		/// Every occurence of {0} is replaced by a number.</param>
		/// <returns>A filename.</returns>
		public static string GetUniqueFileName(string filename) {
			// The first candidate replaces {0} with nothing; for "log{0}.xml" the tries are
			// "log.xml", then "log1.xml", "log2.xml" and so on until a name is free.
			string resultFilename;
			resultFilename = String.Format(filename, "");
			int number = 1;
			while(System.IO.File.Exists(resultFilename)) {
				resultFilename = String.Format(filename, number.ToString());
				++number;
			}
			return resultFilename;
		}

		public static string GetUniqueLogFileWithPath(string filename) {
			return GetUniqueFileName(Path.Combine(GetTempPath(), filename));
		}

		public static string UniqueLogFile { get { return GetUniqueLogFileWithPath("DbSetup_log{0}.xml"); } }




		/// <summary>
		/// Falls back to the plain temp directory when the subfolder cannot be created.
		/// </summary>
		private static string GetTempPath() {
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "QUARORIO_Temp");
			if(!System.IO.Directory.Exists(path)) {
				try {
					System.IO.Directory.CreateDirectory(path);
				}
				catch(Exception) {
					return System.IO.Path.GetTempPath();
				}
			}
			return path;
		}

		/// <summary>
		/// Connections are initialised only on the SQL Compact accessor, whichever engine is
		/// currently selected.
		/// </summary>
		internal void InitAccounts(SetupStatus status) {
			if(_sqlCompactDbEngineAccessor == null) {

				_sqlCompactDbEngineAccessor = new SqlCompactDbEngineAccessor();
			}

			foreach(DBAccount account in _dbSetupSettings.SqlCompactsAccounts) {
				// The resolved password is written back to the account object.
				account.Password = GetPassword(account);
				_sqlCompactDbEngineAccessor.InitConnection(account.Username, account.Password);
			}
		}

		private string GetPassword(DBAccount dbAccount) {
			// Only an "sa" account, compared case-insensitively, with an empty or null password
			// gets a fixed password; other accounts keep their own.
			if(dbAccount.Username.Equals("sa", StringComparison.InvariantCultureIgnoreCase) && string.IsNullOrEmpty(dbAccount.Password))
				return "SA_PASSWORD_PLACEHOLDER";
			else
				return dbAccount.Password;
		}


		private void InitScripts() {
			foreach(DBScript script in _dbSetupSettings.DBScripts) {
				try {
					Script currentScript = Script.Create(this, script);
					_allScript.Add(currentScript);
				}
				catch(Exception exp) {
					// Wraps the failure with the script and setup names, so one bad script stops
					// construction of the whole setup.
					throw new Exception("Error in script '" + script.Name + "' of setup '" + _dbSetupSettings.Name + " '.\n" + exp.Message);
				}
			}
		}


		public void SwitchToSqlCompactDbEngine(bool ignoreSQLCEINUSEEVER_VAR = false) {
			if(_sqlCompactDbEngineAccessor == null) {
				_sqlCompactDbEngineAccessor = new SqlCompactDbEngineAccessor();
			}
			_dbEngineAccessor = _sqlCompactDbEngineAccessor;

			// Each flag is made global before it is stored, so the value applies across the
			// variable hierarchy.
			this._variableManager.SetOnlyGlobalVariable("GMGVAR(SQLSERVERINUSE)");
			this._variableManager.StoreVariableValue("GMGVAR(SQLSERVERINUSE)", false.ToString().ToLowerInvariant());

			this._variableManager.SetOnlyGlobalVariable("GMGVAR(DBPROVIDERINUSE)");
			this._variableManager.StoreVariableValue("GMGVAR(DBPROVIDERINUSE)", DbProviderOption.SQLCe.ToString());

			// When the flag is set, the SQLCEINUSEEVER marker is left untouched, as happens on the
			// automatic selection inside ExecuteAllScripts.
			if(!ignoreSQLCEINUSEEVER_VAR) {
				this._variableManager.SetOnlyGlobalVariable("GMGVAR(SQLCEINUSEEVER)");
				this._variableManager.StoreVariableValue("GMGVAR(SQLCEINUSEEVER)", true.ToString().ToLowerInvariant());
			}
		}

		public void SwitchToSQLiteDbEngine() {
			if(_sqliteDbEngineAccessor == null) {
				_sqliteDbEngineAccessor = new SQLiteDbEngineAccessor();
			}
			_dbEngineAccessor = _sqliteDbEngineAccessor;
			this._variableManager.SetOnlyGlobalVariable("GMGVAR(SQLSERVERINUSE)");
			this._variableManager.StoreVariableValue("GMGVAR(SQLSERVERINUSE)", false.ToString().ToLowerInvariant());

			this._variableManager.SetOnlyGlobalVariable("GMGVAR(DBPROVIDERINUSE)");
			this._variableManager.StoreVariableValue("GMGVAR(DBPROVIDERINUSE)", DbProviderOption.SQLite.ToString());


		}

		public void SwithToTarget(bool ignoreSQLCEINUSEEVER_VAR = false) {
			DbProviderOption providerTarget;
			// An unparsable target falls back to SQL Compact. The constructor's default is SQLite.
			if(!Enum.TryParse<DbProviderOption>(this._variableManager.GetVariableValue("GMGVAR(DBPROVIDERTARGET)"), out providerTarget)) {
				providerTarget = DbProviderOption.SQLCe;
			}
			SwithToTarget(providerTarget, ignoreSQLCEINUSEEVER_VAR);
		}

		public void SwithToTarget(DbProviderOption target, bool ignoreSQLCEINUSEEVER_VAR = false) {
			switch(target) {
				case DbProviderOption.SQLite:
					SwitchToSQLiteDbEngine();
					break;
				case DbProviderOption.SQLCe:
				// Any value other than SQLite, including undefined enum values, selects SQL
				// Compact.
				default:
					SwitchToSqlCompactDbEngine(ignoreSQLCEINUSEEVER_VAR);
					break;
			}
		}
	}
}
