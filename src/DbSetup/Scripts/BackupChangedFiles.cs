/*
 * Holds the shared routine that the backup scripts call with their own path lists. ExecuteInternal
 * reads AppDataDir and DBVERSION from the script's variables. It then passes each path to
 * BackupAndRemove, which renames an existing file to a free versioned name. A thrown exception
 * ends the loop, is logged to the status and turns the result into false.
 */
using DbSetup.ScriptEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace DbSetup.Scripts
{
    internal class BackupChangedFiles
    {
        protected bool ExecuteInternal(Script theScript, SetupStatus status, List<string> files)
        {
            var installRootPath = theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)");
            var versionStr = (theScript.VariableManager.GetVariableValue("GMGVAR(DBVERSION)"))!;
            // Dots are dropped so the version forms a plain tag; for example, "5.7.0" becomes
            // "570".
            versionStr = versionStr.Replace(".", "");
            if (files.Count == 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(versionStr))
            {
                return false;
            }

            foreach (var cf in files)
            {
                try
                {
                    BackupAndRemove(installRootPath, cf, versionStr, status);
                }
                catch (Exception ex)
                {
                    status.AddInfo(ex);
                    // Files already moved before the failing one stay moved.
                    return false;
                }
            }
            return true;
        }

        private void BackupAndRemove(string installRootPath, string systemFile, string versionStr, SetupStatus status)
        {
            var fname = systemFile.Replace("*FileSystem*", installRootPath)!;
            if (!File.Exists(fname))
            {
                return;
            }

            var extension = Path.GetExtension(fname);
            if (string.IsNullOrEmpty(extension))
            {
                // This is caught in ExecuteInternal, which logs it and returns false.
                throw new System.NullReferenceException("file needs extension");
            }

            // With version "570", ...\a_M1.csc becomes ...\a_M1_570.csc; if that name exists, the
            // loop tries a_M1_570_1.csc, then a_M1_570_2.csc and so on.
            var bakName = fname.Replace(extension, "_" + versionStr + extension);
            int counter = 1;
            while (File.Exists(bakName))
            {
                bakName = fname.Replace(extension, "_" + versionStr + "_" + counter.ToString() + extension);
                counter++;
            }
            // A move, not a copy, so the original path no longer exists afterwards.
            File.Move(fname, bakName);
            status.AddInfoLine(bakName + " created");
        }
    }
}
