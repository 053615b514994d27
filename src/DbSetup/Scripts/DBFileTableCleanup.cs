/*
 * Removes File table rows whose files are gone from disk. It selects rows that no FileImage row
 * references and that have no hotfolder, then groups them by path root. Each file under a
 * reachable root is checked with File.Exists, and missing ones are deleted one by one. Every query
 * has a legacy form with bracketed names and inline values and a modern form with IDbAdaption
 * parameters; UseLegacySql picks which one runs. Progress goes to SetupStatus and to a dialog or
 * dummy. The step returns true even on failure, logging the exception message instead.
 */
using DbSetup.Migration;
using DbSetup.Migration.UI;
using DbSetup.ScriptEngine;
using DBBraraNex5_0_0.DbAdaption;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DbSetup.Scripts
{
    internal class DbFileTableCleanup : ISriptMethodExecution
    {
        /// <summary>
        /// The legacy delete puts the GUID text directly into the statement and passes no
        /// parameters.
        /// </summary>
        public (string query, IEnumerable<DbParameter> parameter) PrepareFileTableDeleteQueryLegacy(Guid fileId)
            => ($"DELETE FROM [File] WHERE ID = '{fileId}'", null);
        public (string query, IEnumerable<DbParameter> parameter) PrepareFileTableDeleteQueryModern(IDbAdaption adapt, Guid fileId) => (
            "DELETE FROM File WHERE ID = @FileID",
            new[] { adapt.CreateParameter("FileID", fileId) }
            );

        /// <summary>
        /// A hotfolder counts as absent when it is NULL or equals Guid.Empty; the modern form
        /// passes Guid.Empty as a parameter for the same test.
        /// </summary>
        public (string query, IEnumerable<DbParameter> parameter) PrepareFileTableCleanupSelectQueryLegacy()
            => ("SELECT [ID], [URL] FROM [File] WHERE ID NOT IN (SELECT [FileID] FROM [FileImage]) " +
                "AND ([HotfolderID] IS NULL OR [HotfolderID] = '00000000-0000-0000-0000-000000000000')"
                , null);
        public (string query, IEnumerable<DbParameter> parameter) PrepareFileTableCleanupSelectQueryModern(IDbAdaption adapt)
        => ("SELECT ID, URL FROM File " +
                "WHERE ID NOT IN (SELECT FileID FROM FileImage) " +
                "AND (HotfolderID IS NULL OR HotfolderID = @HotfolderID)"
                , new[] { adapt.CreateParameter("HotfolderID", Guid.Empty) });

        public bool Execute(Script theScript, SetupStatus status)
        {
            try
            {
                string statusString;
                IProgressConsumer progressDialog;
                // In an interactive session the dialog is shown modally on a thread-pool thread so
                // this thread can keep working; otherwise a ProgressDummy takes the calls.
                if (SystemInformation.UserInteractive)
                {
                    progressDialog = new ProgressDialog();
                    ThreadPool.QueueUserWorkItem(Execute, progressDialog);
                }
                else
                {
                    progressDialog = new ProgressDummy();
                }

                var dbAdapt = theScript.DbEngineAccessor.Adaption;
                string query;
                IEnumerable<DbParameter> parameter;
                if (!dbAdapt.UseLegacySql)
                {
                    (query, parameter) = PrepareFileTableCleanupSelectQueryModern(dbAdapt);

                }
                else
                {
                    (query, parameter) = PrepareFileTableCleanupSelectQueryLegacy();

                }

                // A null dataset, no tables or no rows skips straight to the final status.
                var dataset = theScript.DbEngineAccessor.ExecuteWithResults(theScript, query, parameter);
                if (((dataset != null)) && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                {
                    var hotFolders = new Dictionary<string, List<FileTableEntrySubset>>();
                    statusString = "checking file table";
                    status.AddInfoLine(statusString);
                    progressDialog.SetStatus(statusString);
                    foreach (DataRow dr in dataset.Tables[0].Rows)
                    {
                        // ID is parsed from its string form; a value that is not a GUID throws and
                        // ends the whole step through the outer catch.
                        var id = new Guid(dr["ID"].ToString());
                        var url = dr["URL"].ToString();
                        // Grouping by root lets one Directory.Exists check per drive or share
                        // decide whether its files can be judged; for example C:\scans\a.tif and
                        // C:\old\b.tif share the key C:\.
                        var root = Path.GetPathRoot(url);

                        if (hotFolders.ContainsKey(root))
                        {
                            hotFolders[root].Add(new FileTableEntrySubset(id, url));
                        }
                        else
                        {
                            var newList = new List<FileTableEntrySubset> ();
                            newList.Add(new FileTableEntrySubset(id, url));
                            hotFolders.Add(root, newList);
                        }
                    }
                    var modifiedEntries = new List<Guid>();
                    foreach (var entry in hotFolders)
                    {
                        statusString = "checking root " + entry.Key;
                        status.AddInfoLine(statusString);
                        progressDialog.SetStatus(statusString);
                        
                        // Rows under a root that cannot be reached are kept, since an unreachable
                        // drive or share says nothing about the file itself.
                        if (Directory.Exists(entry.Key))
                        {
                            foreach (var subEntry in entry.Value)
                            {
                                // An error while checking one file is ignored, and that row is
                                // kept.
                                try
                                {
                                    //if file not exist anymore
                                    if (!File.Exists(subEntry.URL))
                                    {
                                        statusString = "file not exist anymore " + subEntry.URL;
                                        status.AddInfo(statusString);
                                        progressDialog.SetStatus(statusString);
                                        modifiedEntries.Add(subEntry.ID);
                                    }
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            statusString = "not accessable " + entry.Key;
                            status.AddInfoLine(statusString);
                            progressDialog.SetStatus(statusString);
                        }
                    }

                    // counter counts successful deletes only, because the increment follows
                    // ExecuteNonQuery inside the try; with 45 deletions, lines are logged at 20
                    // and 40.
                    var counter = 1;
                    foreach (var entry in modifiedEntries)
                    {
                        try
                        {
                            // Opens the connection before each delete if it is not already open.
                            if (theScript.DbEngineAccessor.GetConnectionState(theScript) != ConnectionState.Open)
                            {
                                theScript.DbEngineAccessor.Open(theScript);
                            }

                            string execQuery;
                            IEnumerable<DbParameter> execParameter;
                            if (!dbAdapt.UseLegacySql)
                            {
                                (execQuery, execParameter) = PrepareFileTableDeleteQueryModern(dbAdapt, entry);
                            }
                            else
                            {
                                (execQuery, execParameter) = PrepareFileTableDeleteQueryLegacy(entry);

                            }
                            theScript.DbEngineAccessor.ExecuteNonQuery(theScript, execQuery, execParameter);
                            if (counter % 20 == 0)
                            {
                                statusString = "removed: " + counter;
                                status.AddInfoLine(statusString);
                                progressDialog.SetStatus(statusString);
                            }
                            counter++;
                        }
                        catch { }
                        // Closing sits outside the try, so the connection is closed after every
                        // delete, including a failed one.
                        if (theScript.DbEngineAccessor.GetConnectionState(theScript) != ConnectionState.Closed)
                        {
                            theScript.DbEngineAccessor.Close(theScript);
                        }
                    }
                }
                // Reached whether or not any rows were found.
                statusString = "Remove done... ";
                status.ExtendLastInfo(statusString);
                progressDialog.SetStatus(statusString);
                progressDialog.Stop();
            }
            catch (Exception ex)
            {
                // Any error that escapes the loops is logged, and the method still reports
                // success.
                status.AddInfoLine(ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Thread-pool entry that shows the dialog modally, swallowing an ObjectDisposedException
        /// from ShowDialog.
        /// </summary>
        private void Execute(object status)
        {
            try
            {
                (status as ProgressDialog)?.ShowDialog();
            }
            catch (ObjectDisposedException) { }
        }
        /// <summary>
        /// Pairs a row's ID with its URL while rows are grouped by root.
        /// </summary>
        internal class FileTableEntrySubset
        {
            public Guid ID;
            public string URL;
            internal FileTableEntrySubset(Guid id, string url)
            {
                ID = id;
                URL = url;
            }
        }
    }
}
