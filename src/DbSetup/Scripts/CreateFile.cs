/*
 * Writes a single-value text file named by the FileName variable into the app data directory. The
 * FileType variable chooses the content: either the current database version, determined first, or
 * this assembly's file version. An unknown type or a missing directory returns false without
 * writing anything. An existing file with the same name is overwritten.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    internal class CreateFile : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            string appDataDir = theScript.VariableManager.Variable2Value[VariableManager.Variables.AppDataDir];
            string fileType = theScript.VariableManager.GetVariableValue(VariableManager.Variables.FileType);
            string fileName = theScript.VariableManager.GetVariableValue(VariableManager.Variables.FileName);
            string content = string.Empty;

            // The match is case-sensitive, so `databaseversion` falls to the default branch.
            switch (fileType)
            {
                case "DatabaseVersion":
                    theScript.SetupSettings.ScriptEngineAccessor.DetermineDbVersion(theScript, status);
                    content = theScript.VariableManager.Variable2Value[VariableManager.Variables.DBVERSION];
                    break;
                
                case "ProductVersion": 
                    content = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
                    break;
                
                default: 
                    return false;
            }

            // The directory is checked only after the content is gathered, so DetermineDbVersion
            // may already have run before the call returns false.
            if (!Directory.Exists(appDataDir))
            {
                return false;
            }

            using (StreamWriter sw = File.CreateText(Path.Combine(appDataDir, fileName)))
            {
                sw.Write(content);
            }

            return true;
        }
    }
}
