/*
 * Command-line front end that picks a setup script for the requested database task, runs it and
 * turns the outcome into the process exit code. The constructor registers every command word and
 * option, with the names each one conflicts with and any script-variable alias it accepts. Run
 * maps the current command to a settings resource or an external config file and hands it to
 * RunProcess; "encode" goes to Encode instead. RunProcess copies the arguments into the script's
 * variables, runs SetupProcess synchronously and relays its status messages to the console, and
 * EvalReturnValue prints the result and returns its Number. Two return-value types at the end give
 * a DbSetup exception and a fixed -2 their own exit codes.
 */
namespace DbSetup.Cmd
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using DbSetup.ScriptEngine;
    using DbSetup.Tools;
    using QUARORIO.Common;

    #endregion

    /// <summary>
    /// SetupConsole - Commandline interface for DbSetup
    /// </summary>
    public class SetupConsole : CommandLineProgram
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupConsole"/> class.
        /// </summary>
        public SetupConsole()
        {
            // EvalReturnValue writes the status text to the log only while this flag is false, and
            // sets it to true when it does; with true set here, that extra write is skipped unless
            // the flag is cleared before an error is evaluated.
            WriteLogFile = true;
            // dialog
            CommandLineParameter csDialog = this.CreateCommand(
                "", "Dialog mode for update and create if not exist");
            // The dialog command is registered under the empty name, so each AddEnemy("") in this
            // constructor refers to dialog mode.
            csDialog.AddEnemy("h");
            csDialog.AddEnemy("d");
            csDialog.AddEnemy("l");
            csDialog.AddEnemy("q");

            // show
            CommandLineParameter csShow = this.CreateCommand(
                "show",
                "Command line mode shows databases with version and install directory");
            // These are the same four conflicting names that the dialog command lists.
            csShow.AddEnemy("h");
            csShow.AddEnemy("d");
            csShow.AddEnemy("l");
            csShow.AddEnemy("q");

            // silent
            this.CreateCommand(
                "silent", "Command line mode for update and create if not exist");

            // remove
            this.CreateCommand(
                "remove", "Command line mode for database removal");

            // restore
            this.CreateCommand(
                "restore", "Command line mode for database restore");

            // prepare
            this.CreateCommand("prepare", "Command line mode for database setup preparation");

            // finalize
            this.CreateCommand("finalize", "Command line mode for database setup finalization");

            // path
            CommandLineParameter csPath = this.CreateCommand(
                "path", "Command line mode for register database");
            // The path command lists the same four conflicting names as dialog and show.
            csPath.AddEnemy("h");
            csPath.AddEnemy("d");
            csPath.AddEnemy("l");
            csPath.AddEnemy("q");

            // backup
            this.CreateCommand(
                "backup", "Command line mode for database backup").AddEnemy("backup");

            // check
            this.CreateCommand("check", "Command line mode for database check");

            // init
            this.CreateCommand("init", "Command line mode for export of initialised database (removes original)");

            // repair
            CommandLineParameter csrepair = CreateOptional(
                "repair", 
                "Check: Enable DbRepair. (Prepare: Disable DbRepair)");
            // The repair option is not excluded from silent, check or prepare; ReadScriptVariables
            // gives it a meaning only next to check (DBREPAIR = 1) or prepare (DBREPAIR = 0).
            csrepair.AddEnemy("remove");
            csrepair.AddEnemy("restore");
            csrepair.AddEnemy("backup");
            csrepair.AddEnemy("finalize");
            csrepair.AddEnemy("show");
            csrepair.AddEnemy("init");
            csrepair.AddEnemy("help");
            csrepair.AddEnemy("path");
            csrepair.AddEnemy("encode");
            csrepair.AddEnemy("");

            // minus m
            CommandLineParameter csQuarorioDbCopyName = CreateOptionalWithValue(
                "m", "database", "Source database name to compare with a database");
            // Check is the only command this list leaves open, so -m can only be combined with
            // check; its value is stored as GMGDBCopyName.
            csQuarorioDbCopyName.AddEnemy("remove");
            csQuarorioDbCopyName.AddEnemy("restore");
            csQuarorioDbCopyName.AddEnemy("backup");
            csQuarorioDbCopyName.AddEnemy("prepare");
            csQuarorioDbCopyName.AddEnemy("finalize");
            csQuarorioDbCopyName.AddEnemy("silent");
            csQuarorioDbCopyName.AddEnemy("init");
            csQuarorioDbCopyName.AddEnemy("show");
            csQuarorioDbCopyName.AddEnemy("help");
            csQuarorioDbCopyName.AddEnemy("path");
            csQuarorioDbCopyName.AddEnemy("encode");
            csQuarorioDbCopyName.AddEnemy("");

            // name
            CommandLineParameter csName = this.CreateOptionalWithValue("name", "database", "Database name");
            // The database name is accepted with every command except dialog mode, help, show and
            // encode.
            csName.AddEnemy("");
            csName.AddEnemy("help");
            csName.AddEnemy("show");
            csName.AddEnemy("encode");
            // The alias lets the name be given in the variable form that GetExampleString uses,
            // -gmgvar(gmgdbname)=...
            csName.AddAlias("GMGVAR(GMGDBName)");

            // config
            CommandLineParameter csConfig = this.CreateOptionalWithValue("config", "Filename", "Extern config file");
            // An external config file is only accepted without a named command, and Run loads it
            // whenever this option is given.
            csConfig.AddEnemy("remove");
            csConfig.AddEnemy("restore");
            csConfig.AddEnemy("backup");
            csConfig.AddEnemy("prepare");
            csConfig.AddEnemy("finalize");
            csConfig.AddEnemy("show");
            csConfig.AddEnemy("check");
            csConfig.AddEnemy("init");
            csConfig.AddEnemy("help");
            csConfig.AddEnemy("path");
            csConfig.AddEnemy("encode");
            csConfig.AddEnemy("");

            // backup
            CommandLineParameter csbackup = this.CreateOptional(
                "backup", "Backup ColorProof database. Prepare, finalize and remove always backup databases.");
            // This optional uses the same word as the backup command above. It is left open only
            // for silent, restore, check and backup.
            csbackup.AddEnemy("");
            csbackup.AddEnemy("prepare");
            csbackup.AddEnemy("finalize");
            csbackup.AddEnemy("remove");
            csbackup.AddEnemy("show");
            csbackup.AddEnemy("help");
            csbackup.AddEnemy("path");
            csbackup.AddEnemy("init");
            csbackup.AddEnemy("encode");
           
            // regup0
            CommandLineParameter csregup0 = this.CreateOptionalWithValue(
                "reg", "True|False", "Update DBInit registry value. Default: True");
            // The value is stored in UPDATEREGISTRY exactly as typed, with no check against True
            // or False. Only silent and finalize are left open.
            csregup0.AddEnemy("remove");
            csregup0.AddEnemy("restore");
            csregup0.AddEnemy("backup");
            csregup0.AddEnemy("prepare");
            csregup0.AddEnemy("init");
            csregup0.AddEnemy("show");
            csregup0.AddEnemy("check");
            csregup0.AddEnemy("help");
            csregup0.AddEnemy("path");
            csregup0.AddEnemy("encode");
            csregup0.AddEnemy("");
            csregup0.AddAlias("GMGVAR(UPDATEREGISTRY)");

            // rollback
            CommandLineParameter escrollback = this.CreateOptionalWithValue(
                "e", "1|0", "Do Rollback if error occurs. Default: 1");
            // Silent is the only command this list leaves open; the value is passed to
            // WITHROLLBACK as typed.
            escrollback.AddEnemy("remove");
            escrollback.AddEnemy("restore");
            escrollback.AddEnemy("backup");
            escrollback.AddEnemy("prepare");
            escrollback.AddEnemy("finalize");
            escrollback.AddEnemy("init");
            escrollback.AddEnemy("show");
            escrollback.AddEnemy("check");
            escrollback.AddEnemy("help");
            escrollback.AddEnemy("path");
            escrollback.AddEnemy("encode");
            escrollback.AddEnemy("");
            escrollback.AddAlias("GMGVAR(WITHROLLBACK)");
            
            // backup
            CommandLineParameter csusebackup = this.CreateOptional(
                "b", "Use last version for restore");
            // Restore is the only command left open. The option also conflicts with -file, and
            // whatever value it has, ReadScriptVariables stores "1".
            csusebackup.AddEnemy("remove");
            csusebackup.AddEnemy("silent");
            csusebackup.AddEnemy("backup");
            csusebackup.AddEnemy("prepare");
            csusebackup.AddEnemy("finalize");
            csusebackup.AddEnemy("show");
            csusebackup.AddEnemy("check");
            csusebackup.AddEnemy("init");
            csusebackup.AddEnemy("help");
            csusebackup.AddEnemy("path");
            csusebackup.AddEnemy("encode");
            csusebackup.AddEnemy("file");
            csusebackup.AddEnemy("");
            csusebackup.AddAlias("GMGVAR(USELASTVERSION)");
             
            // p
            CommandLineParameter cspDbProvider = CreateOptionalWithValue(
                "p", "SQLCe|SQLite", "Set desired DB provider. Default: SQLite");
            // Any value other than SQLCe, compared without regard to case, selects SQLite in
            // ReadScriptVariables. The help text shows both names.
            cspDbProvider.AddEnemy("help");
            cspDbProvider.AddEnemy("encode");
            cspDbProvider.AddEnemy("show");
            cspDbProvider.AddEnemy("");
            cspDbProvider.AddAlias("GMGVAR(DBPROVIDERTARGET)");

            // file
            CommandLineParameter csfile = CreateOptionalWithValue(
                "file", "Backup file", "Input database file");
            // File is left open for silent, restore, check and encode; Run's encode branch reads
            // its value directly as the file to transform.
            csfile.AddEnemy("remove");
            csfile.AddEnemy("backup");
            csfile.AddEnemy("prepare");
            csfile.AddEnemy("finalize");
            csfile.AddEnemy("init");
            csfile.AddEnemy("show");
            csfile.AddEnemy("help");
            csfile.AddEnemy("path");
            csfile.AddEnemy("");
            csfile.AddAlias("GMGVAR(DBFILE)");
            
            // out
            CommandLineParameter csout = CreateOptionalWithValue(
                "out", "Backup file", "Output database file");
            // Output is left open for backup, init and path. Unlike -file, its path is stored as
            // given and is not resolved against the application data directory.
            csout.AddEnemy("remove");
            csout.AddEnemy("silent");
            csout.AddEnemy("prepare");
            csout.AddEnemy("finalize");
            csout.AddEnemy("restore");
            csout.AddEnemy("show");
            csout.AddEnemy("check");
            csout.AddEnemy("help");
            csout.AddEnemy("encode");
            csout.AddEnemy("");

            // version
            CommandLineParameter csMinVersion = CreateOptionalWithValue(
                "s", "Version", "Update from minimum version");
            // The minimum version is left open for silent, prepare, finalize and init, the same
            // set as -v, and is stored as MINVERSION.
            csMinVersion.AddEnemy("remove");
            csMinVersion.AddEnemy("restore");
            csMinVersion.AddEnemy("backup");
            csMinVersion.AddEnemy("check");
            csMinVersion.AddEnemy("show");
            csMinVersion.AddEnemy("help");
            csMinVersion.AddEnemy("path");
            csMinVersion.AddEnemy("encode");
            csMinVersion.AddEnemy("");

            // version
            CommandLineParameter csVersion = CreateOptionalWithValue(
                "v", "Version", "Update to Version");
            // The target version is stored as UPDATEVERSION and can also be given through its
            // variable alias.
            csVersion.AddEnemy("remove");
            csVersion.AddEnemy("restore");
            csVersion.AddEnemy("backup");
            csVersion.AddEnemy("check");
            csVersion.AddEnemy("show");
            csVersion.AddEnemy("help");
            csVersion.AddEnemy("path");
            csVersion.AddEnemy("encode");
            csVersion.AddEnemy("");
            csVersion.AddAlias("GMGVAR(UPDATEVERSION)");

            // log
            CommandLineParameter cslog = CreateOptional(
                "log", "Does nothing. For compatibility. Logging always enabled.");
            // Log is left open for silent, remove, restore, backup and init. ReadScriptVariables
            // never maps it to a variable.
            cslog.AddEnemy("");
            cslog.AddEnemy("help");
            cslog.AddEnemy("finalize");
            cslog.AddEnemy("show");
            cslog.AddEnemy("prepare");
            cslog.AddEnemy("check");
            cslog.AddEnemy("path");
            cslog.AddEnemy("encode");
        }

        /// <summary>
        /// Gets the example string.
        /// </summary>
        /// <returns>string</returns>
        protected override string GetExampleString()
        {
            // The two example lines are joined with Environment.NewLine, and both use the
            // variable-alias spelling of options.
            string examples = "silent -gmgvar(gmgdbname)=colorProof -backup -l dbSetup.log" 
                + Environment.NewLine
                + "check -GMGVAR(DBFILE)=colorProof.dbb -repair";
            return examples;
        }

        /// <summary>
        /// Gets the name of the string.
        /// </summary>
        /// <returns>string</returns>
        protected override string GetNameString()
        {
            // The version suffix comes from the Windows Forms Application.ProductVersion of the
            // running assembly.
            return "QUARORIO ColorProof Database Maintenance Tool V" + System.Windows.Forms.Application.ProductVersion;
        }

        /// <summary>
        /// Runs this instance.
        /// </summary>
        /// <returns>
        /// int
        /// </returns>
        protected override int Run()
        {
            // Each named command loads its own embedded settings resource and returns at once. The
            // order of the checks matters only for backup, config and init, which can fall through
            // to the code below.
            SetupSettings settings = null;
            if (this.Args.CurrentCommand == "show")
            {
                settings = SetupSettings.LoadFromResource("ShowSettings");
                return this.RunProcess(settings);
            }

            if (this.Args.CurrentCommand == "path")
            {
                settings = SetupSettings.LoadFromResource("PathSettings");
                return this.RunProcess(settings);
            }

            if (this.Args.CurrentCommand == "backup")
            {
                settings = SetupSettings.LoadFromResource("BackupSettings");
                int bRetVal = this.RunProcess(settings);
                // A result of 1 does not return here. Control runs on past the other command
                // checks, and because settings still holds the backup resource, it reaches the
                // final RunProcess call with it.
                if (bRetVal != 1)
                {
                    return bRetVal;
                }
            }

            if (this.Args.CurrentCommand == "check")
            {
                settings = SetupSettings.LoadFromResource("DbSetupCheckAndRepair");
                return this.RunProcess(settings);
            }

            if (this.Args.CurrentCommand == "remove")
            {
                settings = SetupSettings.LoadFromResource("RemoveDBSetupSettings");
                return this.RunProcess(settings);
            }

            if (this.Args.CurrentCommand == "restore")
            {
                settings = SetupSettings.LoadFromResource("RestoreSettings");
                return this.RunProcess(settings);
            }

            if (this.Args.CurrentCommand == "encode")
            {
                // Without -file, encode returns -1 at once and prints nothing.
                if (!this.Args.ContainsKey("file"))
                {
                    return -1;
                }

                return this.Encode(this.Args["file"]);
            }

            if (this.Args.CurrentCommand == "prepare")
            {
                settings = SetupSettings.LoadFromResource("DbSetupPreparationSettings");
                return this.RunProcess(settings);
            }

            if (this.Args.CurrentCommand == "finalize")
            {
                settings = SetupSettings.LoadFromResource("DbSetupFinalizationSettings");
                return this.RunProcess(settings);

            }

            // Only reached when no earlier command returned. A config file that fails to load
            // prints the exception message and ends with -1 before any setup runs.
            if (this.Args.ContainsKey("config"))
            {
                // try get config file
                try
                {
                    settings = SetupSettings.LoadFile(Args["config"]);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("DBSetup failed! Can't load config file ('" + Args["config"] + "')\nReason:\n" + ex.Message);
                    return -1;
                }
            }
            // Init comes after the config block, so its resource replaces any settings loaded from
            // a config file.
            if (this.Args.CurrentCommand == "init")
            {
                settings = SetupSettings.LoadFromResource("DbSetupInitialiseDatabase");
                return this.RunProcess(settings);
            }

            // Dialog mode (the empty command) and silent both end here, using the silent-update
            // resource unless a config file was loaded.
            if (settings == null)
            {
                settings = SetupSettings.LoadFromResource("DbSetupSilentUpdate");
            }

            return this.RunProcess(settings);
        }

        /// <summary>
        /// Reads the script variables.
        /// </summary>
        /// <param name="setupSettings">The setup settings.</param>
        private void ReadScriptVariables(SetupSettings setupSettings)
        {
            // read cmdline variables into setup
            foreach (KeyValuePair<string, string> var in this.Args)
            {
                // Every argument is first offered to the variable manager in the form
                // "/key=value"; for example an option name with value db becomes "/name=db", and
                // only pairs that ExtractFromParameter accepts are stored.
                String key;
                String value;
                if (VariableManager.ExtractFromParameter("/" + var.Key + "=" + var.Value, out key, out value))
                {
                    setupSettings.VariableManager.StoreVariableValue(key, value);
                }
            }

            // The explicit mappings below run after the loop, so for the same variable name they
            // are the later store.
            if (this.Args.ContainsKey("b"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(USELASTVERSION)", "1");
            }

            if (this.Args.ContainsKey("reg"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(UPDATEREGISTRY)", this.Args["reg"]);
            }

            if (this.Args.ContainsKey("e"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(WITHROLLBACK)", this.Args["e"]);
            }

            if (this.Args.ContainsKey("file"))
            {
                string dbfile = this.Args["file"];
                // A relative file name is resolved against the application data directory that
                // GetAppDataDir derives from the base directory; for example db.dbb becomes that
                // directory combined with db.dbb, while a rooted path is kept unchanged.
                if (!System.IO.Path.IsPathRooted(dbfile))
                {
                    dbfile = System.IO.Path.Combine(DbSetup.ScriptEngine.InstallDirManager.GetAppDataDir(AppDomain.CurrentDomain.BaseDirectory), dbfile);
                }

                setupSettings.VariableManager.StoreVariableValue("GMGVAR(DBFILE)", dbfile);
            }

            if (this.Args.ContainsKey("out"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(DBOUTFILE)", this.Args["out"]);
            }

            if (this.Args.ContainsKey("v"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(UPDATEVERSION)", this.Args["v"]);
            }

            if (this.Args.ContainsKey("s"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(MINVERSION)", this.Args["s"]);
            }

            if (this.Args.ContainsKey("name"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(GMGDBName)", this.Args["name"]);
            }

            // The two repair checks are independent. Check yields "1" and prepare yields "0"; the
            // constructor's conflict lists leave only one of these commands per run.
            if (this.Args.ContainsKey("repair") && this.Args.ContainsKey("check"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(DBREPAIR)", "1");
            }

            if (this.Args.ContainsKey("repair") && this.Args.ContainsKey("prepare"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(DBREPAIR)", "0");
            }

            if (this.Args.ContainsKey("m"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(GMGDBCopyName)", this.Args["m"]);
            }

            // Silent mode is signalled to the script as "1" only when the silent key is present;
            // dialog mode leaves the variable unset.
            if (this.Args.ContainsKey("silent"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(SilentInstallMode)", "1");
            }

            // Show runs through RunProcess too, so this flag reaches the show settings' script.
            if (this.Args.ContainsKey("show"))
            {
                setupSettings.VariableManager.StoreVariableValue("GMGVAR(ONLYFORCECOMMAND)", "1");
            }

            if (this.Args.ContainsKey("p"))
            {
                // Only a case-insensitive match with the SQLCe name selects SQL Server Compact;
                // every other value falls back to SQLite.
                if (String.Equals(Args["p"], DBBraraNex5_0_0.DbAdaption.DbProviderOption.SQLCe.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    setupSettings.VariableManager.StoreVariableValue("GMGVAR(DBPROVIDERTARGET)", DBBraraNex5_0_0.DbAdaption.DbProviderOption.SQLCe.ToString());
                }
                else
                {
                    setupSettings.VariableManager.StoreVariableValue("GMGVAR(DBPROVIDERTARGET)", DBBraraNex5_0_0.DbAdaption.DbProviderOption.SQLite.ToString());
                }
            }
        }
        /// <summary>
        /// Encodes the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns> Returns code <see cref="int"/>.</returns>
        private int Encode(string file)
        {
            // Encode uses its own SetupStatus, not the one RunProcess builds, and subscribes to it
            // only for the length of this call.
            SetupStatus setupstatus = new SetupStatus();
            CommandLineReturnValue rval = null;
            setupstatus.NotifyInfoChangeEvent += this.status_NotifyInfoChangeEvent;
            if (System.IO.File.Exists(file))
            {
                // The whole file text is ROT13-transformed and written beside the input as file +
                // ".upd"; for example update.sql produces update.sql.upd, and the input file is
                // not modified.
                string updateFileContent = Rot13.Transform(System.IO.File.ReadAllText(file));
                System.IO.File.WriteAllText(file + ".upd", updateFileContent);
                rval = new CommandLineReturnValue();
            }
            else
            {
                setupstatus.AddInfo("File not found");
                // A missing file yields an error return value, so EvalReturnValue takes its error
                // path and prints through PrintLineError.
                rval = new CommandLineErrorCode();
            }

            // The handler is detached before the status text is flushed and evaluated.
            setupstatus.NotifyInfoChangeEvent -= this.status_NotifyInfoChangeEvent;
            return this.EvalReturnValue(rval, setupstatus.FlushToText());
        }
        /// <summary>
        /// Runs the process.
        /// </summary>
        /// <param name="setupSettings">The setup settings.</param>
        /// <returns>
        /// int
        /// </returns>
        private int RunProcess(SetupSettings setupSettings)
        {
            // Variables must be stored before the run, because RunSync reads them from the same
            // settings object.
            this.ReadScriptVariables(setupSettings);

            // DebugMode is passed to the status object, which collects messages for the console
            // and for the log text.
            SetupStatus status = new SetupStatus(DebugMode);
            CommandLineReturnValue bRet = null;

            status.NotifyInfoChangeEvent += this.status_NotifyInfoChangeEvent;
           
            try
            {
                // do setup
                SetupProcess setup = new SetupProcess(status);
                // The run is synchronous, so every status event arrives on this thread before the
                // handler is detached.
                bRet = setup.RunSync(setupSettings);
            }
            catch (Exception ex)
            {
                // An exception from the setup is added to the status rather than rethrown, so its
                // text becomes part of the flushed status output.
                status.AddInfo(ex);
            }

            status.NotifyInfoChangeEvent -= this.status_NotifyInfoChangeEvent;
            return this.EvalReturnValue(bRet, status.FlushToText());
        }

        /// <summary>
        /// Evaluates the return value.
        /// </summary>
        /// <param name="bRet">The b ret.</param>
        /// <param name="statusText">The status text.</param>
        /// <returns>
        /// int
        /// </returns>
        private int EvalReturnValue(CommandLineReturnValue bRet, string statusText)
        {
            // On success only the message and number are printed. On error the collected status
            // text can also go to the log before the error line is printed.
            if (!bRet.IsError)
            {
                this.PrintLine(bRet.Message + " " + bRet.Number);
            }
            else
            {
                // After the first logged error the flag is set to true, so later calls on this
                // instance do not log the status text again.
                if (!this.WriteLogFile)
                {
                    this.WriteLogFile = true;
                    this.Log(statusText);
                }

                this.PrintLineError(bRet.Message + " " + bRet.Number);
            }

            // The process exit code is the return value's Number; for example,
            // CommandLineQuarorioExeRunningValue yields -2.
            return bRet.Number;
        }

        /// <summary>
        /// Statuses the notify info change event.
        /// </summary>
        /// <param name="source">The source.</param>
        private void status_NotifyInfoChangeEvent(object source)
        {
            // Status events pass their text as the source object; a source that is not a string
            // reaches Print as null.
            this.Print(source as String);
        }
    }

    /// <summary>
    /// CommandLineDbSetupExceptionValue
    /// </summary>
    internal class CommandLineDbSetupExceptionValue : CommandLineReturnValue
    {
        /// <summary>
        /// The exception supplies only the message text; the exit code is kept apart in _errorCode.
        /// </summary>
        private DbSetupException _exc;
        /// <summary>
        /// The initial -1 is overwritten by the only constructor, so Number always returns the code
        /// passed in.
        /// </summary>
        private int _errorCode = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLineDbSetupExceptionValue"/> class.
        /// </summary>
        /// <param name="exc">The exc.</param>
        /// <param name="errorCode">The error code.</param>
        internal CommandLineDbSetupExceptionValue(
            DbSetupException exc, int errorCode)
        {
            this._exc = exc;
            this._errorCode = errorCode;
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override int Number
        {
            get { return this._errorCode; }
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public override string Message
        {
            get { return this._exc.Message; }
        }
    }

    /// <summary>
    /// CommandLineQuarorioExeRunningValue
    /// </summary>
    public class CommandLineQuarorioExeRunningValue : CommandLineErrorCode
    {
        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override int Number
        {
            // The fixed exit code -2 is the same for every instance, and Message and IsError come
            // from CommandLineErrorCode.
            get { return -2; }
        }

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the CommandLineQuarorioExeRunningValue class.
        /// </summary>
        public CommandLineQuarorioExeRunningValue()
        {
        }

        #endregion Constructors 
    }
}
