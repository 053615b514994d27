/*
 * Creates the database file under the GMGVAR(AppDataDir) directory with the name from
 * GMGVAR(GMGDBName), and shows a progress dialog while it runs if the process is interactive. The
 * dialog is shown modally on a thread-pool thread, while the calling thread creates the database
 * and then calls Stop on the dialog.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace DbSetup.Scripts
{
    using DbSetup.ScriptEngine;
    using DbSetup.Migration;


    class CreateSqlCompactDatabase : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            IProgressConsumer dialog;

            // progress dialog only for UI mode...
            if (SystemInformation.UserInteractive)
            {
                dialog = new Migration.UI.ProgressDialog();
                dialog.SetTitle("Create Sql Compact Database");
                dialog.SetStatus("Restoring database initialization scripts ...");
                // ShowDialog blocks until the dialog closes, so it runs on a pool thread and the
                // creation below is not held up.
                ThreadPool.QueueUserWorkItem(Execute, dialog);
            }
            else dialog = new Migration.UI.ProgressDummy();

            dialog.DoProgress();
            bool success = theScript.DbEngineAccessor.CreateDatabase(theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"),
                theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"), theScript.AccountName);

            dialog.Stop();

            return success;
        }

        private void Execute(object status)
        {
            try
            {
                var dlg = status as Migration.UI.ProgressDialog;
                // The as-cast yields null for any other IProgressConsumer, so nothing is shown
                // then. An ObjectDisposedException raised while showing is swallowed, so the
                // worker thread just ends.
                if (dlg != null) dlg.ShowDialog();
            }
            catch (ObjectDisposedException)
            {
            
             //just end the thread
            }
        }
    }
}
