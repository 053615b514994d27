/*
 * Runs one setup step described by a DBScript entry and reports the outcome as a command line
 * return value. Create rejects entries that have nothing to run. Execute first checks the variable
 * dependencies, logs the descriptions, and calls Run, which dispatches to a .NET class, a nested
 * resource setup, or SQL batches. Nested setups run their scripts recursively through Execute on
 * the same status object. All text passes through this script's variable manager before use, and
 * exceptions are turned into return values so a caller can decide whether to go on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DbSetup.XMLDBSetup;
using QUARORIO.Common;

namespace DbSetup.ScriptEngine
{
    /// <summary>
    /// One step of a setup, built from a DBScript entry. Its FilePath says what it runs:
    /// "$$.Net.Type" runs an ISriptMethodExecution class of this program, "$$Resource.Name" runs the
    /// setup settings of that resource as nested scripts, anything else is a SQL file (relative to
    /// GMGVAR(InstallDir)); without FilePath the embedded SQL runs. SQL is split at "GO" lines.
    /// Each script has its own variables on top of the settings' variables.
    /// </summary>
    public class Script
    {
        /// <summary>
        /// Both prefixes are checked with a case-sensitive StartsWith, so "$$.net." is not treated
        /// as a .NET step.
        /// </summary>
        private const string NetPrefix = "$$.Net.";
        private const string ResourcePrefix = "$$Resource.";

        private readonly DBScript _dbScript;
        private readonly VariableManager _variableManager;

        private Script(SetupSettings setupSettings, DBScript dbScript)
        {
            SetupSettings = setupSettings;
            _dbScript = dbScript;
            // The script's own variable manager is built from the settings' manager and the
            // script's declared variables.
            _variableManager = new VariableManager(setupSettings.VariableManager, dbScript.DBScriptVariables);
        }

        public static Script Create(SetupSettings setupSettings, DBScript dbScript)
        {
            if (dbScript == null) throw new ArgumentNullException(nameof(dbScript));
            // Rejecting an entry with neither source here guarantees that Run always has either a
            // file path or embedded SQL.
            if (string.IsNullOrEmpty(dbScript.FilePath) && string.IsNullOrEmpty(dbScript.EmbeddedSript))
                throw new Exception("The script has neither a file path nor an embedded script.");
            return new Script(setupSettings, dbScript);
        }

        public SetupSettings SetupSettings { get; set; }
        public VariableManager VariableManager => _variableManager;
        public IDbScriptEngineAccessor DbEngineAccessor => SetupSettings.ScriptEngineAccessor;
        public string Name => _dbScript.Name;
        /// <summary>
        /// Variables in the account name are patched on every read, so it reflects their current
        /// values.
        /// </summary>
        public string AccountName => _variableManager.PatchVariables2String(_dbScript.RunsUnderAccount);
        public bool IsIgnoreExceptions => _dbScript.IsIgnoreExceptions;
        public List<DBScriptVariable> DependsOnVariables => _dbScript.DependsOnVariables;
        public bool IsNestedScript => _dbScript.FilePath != null && _dbScript.FilePath.StartsWith(ResourcePrefix);

        public SetupSettings CreateSetupSettingsForNestedScript()
        {
            // The resource name is the text after the prefix, so "$$Resource.Upgrade" loads the
            // "Upgrade" settings.
            SetupSettings nested = SetupSettings.LoadFromResource(_dbScript.FilePath.Substring(ResourcePrefix.Length));
            // The nested manager gets this script as its parent and a copy of its variables, so
            // nested scripts see values set here.
            nested.VariableManager.SetParentVariableManager(_variableManager);
            nested.VariableManager.CopyVariables(_variableManager);
            foreach (Script script in nested.AllScripts)
            {
                // Nested scripts are pointed back at the outer settings, so their DbEngineAccessor
                // is the outer one.
                script.SetupSettings = SetupSettings;
            }
            return nested;
        }

        /// <summary>
        /// A dependency holds when its variable is "true"/"1" (a version dependency) or, for a
        /// dependency with a Value, equals that value; "Empty" dependencies need an empty variable.
        /// With SmallerThanVersion, the database version (GMGVAR(DBVERSION)) must also be lower.
        /// </summary>
        private bool DependenciesFulfilled()
        {
            // Every dependency must hold, and an empty dependency list always passes.
            foreach (DBScriptVariable dependency in DependsOnVariables)
            {
                if (!string.IsNullOrEmpty(dependency.SmallerThanVersion))
                {
                    VersionNumber current = VersionNumber.Create(_variableManager.GetVariableValue(VariableConstants.DBVERSION_VAR));
                    VersionNumber limit = VersionNumber.Create(dependency.SmallerThanVersion);
                    // If either version fails to parse, the version check is skipped. Otherwise
                    // equal versions fail, because only current < limit passes.
                    if (current != null && limit != null && !(current < limit)) return false;
                }
                // A variable that is missing is treated as empty.
                string value = _variableManager.GetVariableValue(dependency.Name) ?? string.Empty;
                if (dependency.MustBeEmpty)
                {
                    if (value.Length != 0) return false;
                }
                else if (!string.IsNullOrEmpty(dependency.Value))
                {
                    // The expected value is patched first, so it can refer to other variables, and
                    // it is compared ignoring case.
                    if (!string.Equals(value, _variableManager.PatchVariables2String(dependency.Value), StringComparison.OrdinalIgnoreCase)) return false;
                }
                else if (!(value.Equals("true", StringComparison.OrdinalIgnoreCase) || value == "1"))
                {
                    return false;
                }
            }
            return true;
        }

        public CommandLineReturnValue Execute(SetupStatus status)
        {
            if (!DependenciesFulfilled())
            {
                // A skipped script returns a success value, so the scripts after it still run.
                status.AddVerbose("Skipped " + Name);
                return new CommandLineReturnValue();
            }
            status.AddInfoLine(_variableManager.PatchVariables2String(_dbScript.PreRunDescription));
            try
            {
                CommandLineReturnValue result = Run(status);
                // The post-run description is appended to the status only when Run succeeded.
                if (!result.IsError)
                    status.ExtendLastInfo(_variableManager.PatchVariables2String(_dbScript.PostRunDescription));
                return result;
            }
            catch (DbSetupException e)
            {
                // A DbSetupException returns its own error code even when IsIgnoreExceptions is
                // set.
                status.AddInfo(e);
                return e.ErrorCode;
            }
            catch (Exception e)
            {
                status.AddInfo(e);
                // Any other exception becomes a generic error code unless the script is marked to
                // ignore exceptions, in which case it reports success.
                if (IsIgnoreExceptions)
                {
                    status.AddInfoLine("Exception ignored for script " + Name);
                    return new CommandLineReturnValue();
                }
                return new CommandLineErrorCode();
            }
        }

        private CommandLineReturnValue Run(SetupStatus status)
        {
            string filePath = _dbScript.FilePath;
            if (filePath != null && filePath.StartsWith(NetPrefix))
            {
                string typeName = filePath.Substring(NetPrefix.Length);
                // The type is looked up first in this assembly and then by Type.GetType with
                // throwOnError. A missing type therefore throws, and Execute catches it.
                Type type = GetType().Assembly.GetType(typeName, false) ?? Type.GetType(typeName, true);
                // Passing true to CreateInstance allows non-public constructors, which internal
                // step classes such as RestoreDatabase need.
                var execution = (ISriptMethodExecution)Activator.CreateInstance(type, true);
                return execution.Execute(this, status) ? new CommandLineReturnValue() : new CommandLineErrorCode();
            }
            if (IsNestedScript)
            {
                SetupSettings nested = CreateSetupSettingsForNestedScript();
                // The recursion level is raised around the nested run and always lowered in
                // finally, even when a nested script throws.
                status.AddRecursionLevel();
                try
                {
                    foreach (Script script in nested.AllScripts)
                    {
                        CommandLineReturnValue result = script.Execute(status);
                        // The first nested script that fails stops the rest, and its result is
                        // returned unchanged.
                        if (result.IsError) return result;
                    }
                }
                finally
                {
                    status.RemoveRecusionLevel();
                }
                return new CommandLineReturnValue();
            }
            string sql;
            if (!string.IsNullOrEmpty(filePath))
            {
                string path = _variableManager.PatchVariables2String(filePath);
                // A path that is still relative after patching is resolved against the
                // GMGVAR(InstallDir) variable.
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(_variableManager.GetVariableValue("GMGVAR(InstallDir)"), path);
                sql = File.ReadAllText(path);
            }
            else
            {
                sql = _dbScript.EmbeddedSript;
            }
            // Variables are patched into the SQL before it is split, so a variable's value may
            // itself contain GO lines.
            foreach (string batch in SplitBatches(_variableManager.PatchVariables2String(sql)))
            {
                DbEngineAccessor.ExecuteNonQuery(this, batch);
            }
            return new CommandLineReturnValue();
        }

        private static IEnumerable<string> SplitBatches(string sql)
        {
            // A separator is a line holding only GO in any case, with optional surrounding
            // whitespace and an optional semicolon. "go;" splits the SQL, but "GOTO x" does not,
            // and batches that are only whitespace are dropped.
            foreach (string batch in Regex.Split(sql ?? string.Empty, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length > 0)
                    yield return batch;
            }
        }
    }
}
