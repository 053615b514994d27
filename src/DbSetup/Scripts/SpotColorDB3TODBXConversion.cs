/*
 * Converts every spot color file referenced by the SpotColorDetails table by running an external
 * converter once per distinct path, in parallel. Per-file outcomes and a summary go to the setup
 * status and a progress display. In an interactive session that display is a ProgressDialog shown
 * modally on a thread-pool thread, while the public Execute keeps working and drives it through
 * IProgressConsumer; otherwise a ProgressDummy takes the same calls. The converter's exit code
 * decides whether a file counts as converted, already current or failed.
 */
using DbSetup.Migration;
using DbSetup.Migration.UI;
using DbSetup.ScriptEngine;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DbSetup.Scripts
{
    internal class SpotColorDB3TODBXConversion : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            // Check
            if (!new FileInfo($@"{new FileInfo(Assembly.GetAssembly(typeof(SpotColorDB3TODBXConversion)).Location).DirectoryName}\spotDBFormatConverterW.exe").Exists)
            {
                // The missing converter is logged first and then thrown, so the script stops
                // before any dialog or database query.
                status.AddInfo("spotDBFormatConverterW.exe missed");
                throw new FileNotFoundException("spotDBFormatConverterW.exe");
            }

            // Dialog
            IProgressConsumer progressDialog = null;
            if (SystemInformation.UserInteractive)
            {
                progressDialog = new ProgressDialog();

                // Show threaded
                var threadData = new ThreadData { progressDialog = progressDialog, status = status };
                // ShowDialog blocks, so it runs on a pool thread through the private Execute
                // overload; ThreadData carries the dialog and status there because
                // QueueUserWorkItem passes a single state object.
                ThreadPool.QueueUserWorkItem(this.Execute, threadData);
            }
            else
            {
                progressDialog = new ProgressDummy();
            }

            // Select all
            string sqlQuery = @"SELECT CAST([SpotColorDetails].[InputPath] AS NVARCHAR(1024)) FROM [SpotColorDetails] GROUP BY CAST([SpotColorDetails].[InputPath] AS NVARCHAR(1024))";
            // Both queries cut InputPath to 1024 characters and group on it, so each distinct path
            // comes back once as column 0; the second form is used when the adaption does not ask
            // for legacy SQL.
            if (theScript.DbEngineAccessor.Adaption.UseLegacySql == false)
            {
                sqlQuery = @"SELECT substr(InputPath, 1, 1024) AS path FROM SpotColorDetails GROUP BY path";
            }

            var result = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sqlQuery)!;
            var installRootPath = theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)");

            // Conversion
            int all = result.Tables[0].Rows.Count;
            int conv = 0;
            int noConv = 0;
            int notExist = 0;
            int errConv = 0;

            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                int step = 0;
                progressDialog.SetMaximum(result.Tables[0].Rows.Count + 1);
                // Rows are handled concurrently, so the counters and step are changed with
                // Interlocked. Paths that do not exist after the placeholder is replaced are
                // skipped without a status line.
                System.Threading.Tasks.Parallel.ForEach(result.Tables[0].Rows.Cast<object>(), (row) =>
                {
                    progressDialog.SetProgress(step);
                    Interlocked.Increment(ref step);
                    string file = ((System.Data.DataRow)row)[0].ToString().Replace("*FileSystem*", installRootPath);

                    if (new FileInfo(file).Exists)
                    {
                        var convResult = "";
                        var convRequired = true;
                        // The converter's exit code decides the branch: 2 counts as converted, any
                        // other non-negative code as not required, and a negative code as failed.
                        // An exception from the call escapes Parallel.ForEach as an
                        // AggregateException, and then the summary below is not written.
                        if (ExecuteCoreConverter(file, ref convRequired) == true)
                        {
                            if (convRequired)
                            {
                                convResult = @"Conversion done: " + file;
                                Interlocked.Increment(ref conv);
                            }
                            else
                            {
                                convResult = @"Conversion not required: " + file;
                                Interlocked.Increment(ref noConv);
                            }
                        }
                        else
                        {
                            convResult = @"Conversion failed " + file;
                            Interlocked.Increment(ref errConv);
                        }

                        // Show status
                        status.AddInfoLine(convResult);
                        progressDialog.SetStatus(convResult);
                    }

                    return;
                });
            }

            // Finish
            string statusText = @"Spot db conversion finished: all: " + all.ToString() + @" succ: " + conv.ToString() + @" no: " + noConv.ToString() + @" not exist: " + notExist.ToString() + @" error: " + errConv.ToString();
            status.AddInfoLine(statusText);
            progressDialog.SetStatus(statusText);
            progressDialog.Stop();

            return true;
        }

        class ThreadData
        {
            public IProgressConsumer progressDialog;
            public SetupStatus status;
        }
        /// <summary>
        /// Pool-thread entry for the modal dialog. A state that is not ThreadData is ignored, and
        /// any exception from showing the dialog is logged to the status instead of escaping the
        /// pool thread.
        /// </summary>
        private void Execute(object? status)
        {
            // Get data
            var threadData = status as ThreadData;

            if (threadData == null)
                return;

            // Try handle
            try
            {
                // Synchron call
                var dialog = (ProgressDialog)threadData.progressDialog;
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                threadData.status?.AddInfo(ex);
            }
        }

        private bool ExecuteCoreConverter(string file, ref bool conversionRequired)
        {
            bool result = true;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo($@"{new FileInfo(Assembly.GetAssembly(typeof(SpotColorDB3TODBXConversion)).Location).DirectoryName}\spotDBFormatConverterW.exe");
                // The path is wrapped in quotes so a path containing spaces reaches the converter
                // as one argument.
                startInfo.Arguments = $@"42 ""{file}""";
                Process proc = new Process();
                proc.StartInfo = startInfo;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.UseShellExecute = false;
                proc.ErrorDataReceived += new DataReceivedEventHandler(Proc_ErrorDataReceived);
                proc.OutputDataReceived += new DataReceivedEventHandler(Proc_OutputDataReceived);
                if (proc.Start())
                {
                    // Asynchronous reads drain both redirected pipes while WaitForExit blocks, so
                    // a converter writing a lot of output cannot stall on a full pipe buffer.
                    proc.BeginErrorReadLine();
                    proc.BeginOutputReadLine();
                    proc.WaitForExit();
                    conversionRequired = proc.ExitCode == 2;
                    result = proc.ExitCode >= 0;
                    proc.Close();
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
                throw;
            }


            return result;
        }

        /// <summary>
        /// Both handlers read each line and drop it, so converter output never reaches the status.
        /// </summary>
        private void Proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            var data = e.Data;
        }

        private void Proc_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            var data = e.Data;
        }
    }
}
