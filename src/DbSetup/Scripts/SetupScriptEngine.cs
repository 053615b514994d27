/*
 * Implements setup script steps as classes of ScriptEngine.ISriptMethodExecution, each of which
 * receives the running Script and the shared SetupStatus and returns a bool. Several steps hand
 * the work straight to ScriptEngineAccessor on the script's settings. Others patch GMGVAR
 * placeholders through VariableManager and run SQL via DbEngineAccessor, stop and start the SQL
 * Server Windows service, or check that no other process or connection blocks setup. Steps report
 * through SetupStatus info text and post actions such as RestartComputer, or by throwing typed
 * exceptions.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QUARORIO.DataModel;
using QUARORIO.Common;
using DbSetup.Cmd;
using QUARORIO.DataModel.Account;
using DbSetup.Util;
using DbSetup.Forms;
using DbSetup.ScriptEngine;
using DbSetup.Migration;
using DbSetup.Migration.UI;
using DbSetup.SqlServer2000;
using System.Windows.Forms.Design;
using Microsoft.SqlServer.Management.Smo;
using System.ServiceProcess;
using System.Security.Principal;
using DatabaseSetup;
using DbSetup.SqlServer;
using EnterpriseDTConnection2;
using System.Security.Cryptography;
using System.Threading;

namespace DbSetup.Scripts
{
  #region class ... Restore SQL to CE
  /// <summary>
  /// Restores migration scripts into a Sql Compact database, showing a progress dialog only when
  /// the process runs in an interactive session.
  /// </summary>
  class RestoreFinalSqlServerDbMigrationSriptsToSqlCompact : ScriptEngine.ISriptMethodExecution 
  {
    #region Interface ISriptMethodExecution
    public bool Execute(Script theScript, SetupStatus status)
    {
      IProgressConsumer progressConsumer;
      // When interactive, the dialog is shown modally on a thread-pool thread through the private
      // Execute overload, so this thread stays free to run the restore. Otherwise ProgressDummy is
      // used, so the calls below work the same way on either path.
      if (System.Windows.Forms.SystemInformation.UserInteractive)
      {
        progressConsumer = new ProgressDialog();
        progressConsumer.SetTitle("Create Sql Compact Database");
        progressConsumer.SetStatus("Restoring migration scripts ...");
        System.Threading.ThreadPool.QueueUserWorkItem(
          new System.Threading.WaitCallback(this.Execute), progressConsumer);
      }
      else
      {
        progressConsumer = new ProgressDummy();
      }



      progressConsumer.DoProgress();
      bool retVal = theScript.SetupSettings.ScriptEngineAccessor.RestoreFinalSqlServerDbMigrationSriptsToSqlCompact(
        theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"),
        theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"),
        theScript.AccountName);
      // The accessor's bool result is returned unchanged once the progress display is stopped.
      progressConsumer.Stop();
      return retVal;
    }
    #endregion

    /// <summary>
    /// Thread-pool callback that receives the progress consumer. ShowDialog blocks this worker
    /// thread until the dialog closes. Any other consumer type is ignored.
    /// </summary>
    private void Execute(object status)
    {
      try
      {
        var dlg = status as ProgressDialog;
        if (dlg != null)
        {
          dlg.ShowDialog();
        }
      }
      catch (ObjectDisposedException)
      {
        // dialog is closed
      }
    }
  }
  #endregion

  /// <summary>
  /// Thrown when other sessions are still connected to the target database.
  /// </summary>
  class ToManyConnection2DB : DbSetupException
  {
    public ToManyConnection2DB(string msg) :
      base(msg)
    {
    }

    public override QUARORIO.Common.CommandLineReturnValue ErrorCode
    {
      get
      {
        // Each read builds a new return-value object that wraps this exception with code -4.
        return new CommandLineDbSetupExceptionValue(this, -4);
      }
    }
  }

  class CheckServerConnection : ScriptEngine.ISriptMethodExecution
  {
    #region ISriptMethodExecution Members

    /// <summary>
    /// Refuses to continue while another process holds the global mutex or while other connections
    /// to the database persist.
    /// </summary>
    bool ScriptEngine.ISriptMethodExecution.Execute(Script theScript, SetupStatus status)
    {
      try
      {
        // The mutex is created with initiallyOwned true, so the WaitOne below succeeds at once
        // when this process gets ownership; a 50 ms wait that still fails means another process
        // already holds this global name, which is taken as QUARORIO.exe running.
        using (Mutex mutex = new Mutex(true, @"Global\{F2AB963D-E6BE-43c9-845D-3228C01A2625}"))
        {
          if (!mutex.WaitOne(50, false))
          {
            throw new QuarorioExeIsRunning("!!! QUARORIO.exe is running please shutdown all quarorio processes !!!");
          }
        }
        // check here for exist connection and wait max 500 ms
        // to wait -> will help for client connections an trouble when dialog box is visible (win security box for one, and SQL connetion server pending for second time)
        bool bHaveCon = false;
        var quarorioDbName = theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)");
        // Polls up to five times, passing the attempt index to HaveConnection, and stops at the
        // first poll that finds no connection. If connections are seen at i=0 and i=1 but not at
        // i=2, the loop ends after 200 ms of sleeping. If all five polls see connections, 500 ms
        // pass before the throw.
        for (int i = 0; i < 5; ++i)
        {
          bHaveCon = theScript.DbEngineAccessor.HaveConnection(theScript, status, quarorioDbName, i);
          if (!bHaveCon)
          {
            break;
          }
          System.Threading.Thread.Sleep(100);
        }

        if (bHaveCon)
        {
          throw new ToManyConnection2DB(String.Format("--- Warning: There are other user connected to this database '{0}'.\nPlease close these connections and start the setup again.", quarorioDbName));
        }
        return true;
      }
      catch (ToManyConnection2DB)
      {
        // The typed exceptions are rethrown as they are, so the general handler below does not
        // turn them into DbConnectionException.
        throw;
      }
      catch (QuarorioExeIsRunning)
      {
        throw;
      }
      catch (System.Exception exc)
      {
        // Any other failure is recorded in status and replaced by DbConnectionException, which
        // names the configured server.
        status.AddInfo(exc);
        throw new DbConnectionException("Server connection test failed '" + theScript.SetupSettings.ServerName + "')");
      }
    }
    #endregion

  }

  #region class CreateLogin
  /// <summary>
  /// Creates the login through the settings' ScriptEngineAccessor.
  /// </summary>
  class CreateLogin : ScriptEngine.ISriptMethodExecution
  {
    #region Interface ISriptMethodExecution
    public bool Execute(Script theScript, SetupStatus status)
    {
      return theScript.SetupSettings.ScriptEngineAccessor.CreateLogin(theScript, status);
    }
    #endregion
  }
  #endregion

  #region class InstallWorkflowProtocolTrigger
  class InstallWorkflowProtocolTrigger : ScriptEngine.ISriptMethodExecution
  {

    #region ISriptMethodExecution Members

    bool ScriptEngine.ISriptMethodExecution.Execute(Script theScript, SetupStatus status)
    {
      // The resource script contains GMGVAR placeholders, which must be patched before it is
      // executed.
      string createStatement = DbSetup.Properties.Resources.workflowprotocolCreateScript;

      createStatement = theScript.VariableManager.PatchVariables2String(createStatement);

      try
      {
        theScript.DbEngineAccessor.ExecuteNonQuery(theScript, createStatement);
      }
      catch (Exception exc)
      {
        // A failure is only written to trace, and the step still returns true, so setup goes on
        // without the trigger.
        Trace.WriteLine(exc.ToString());
      }
      return true;
    }

    #endregion
  }
  #endregion

  #region class ReduceDomainUserRights
  /// <summary>
  /// Reduces the domain user's rights through the settings' ScriptEngineAccessor.
  /// </summary>
  class ReduceDomainUserRights : ScriptEngine.ISriptMethodExecution
  {
    #region Interface ISriptMethodExecution
    public bool Execute(Script theScript, SetupStatus status)
    {
      return theScript.SetupSettings.ScriptEngineAccessor.ReduceDomainUserRights(theScript, status);
    }
    #endregion
  }
  #endregion

  #region class RestartSQLServer
  /// <summary>
  /// Restarts the configured SQL Server service. A service that cannot be cycled does not stop
  /// setup; a computer restart is queued instead.
  /// </summary>
  class RestartSQLServer : ScriptEngine.ISriptMethodExecution
  {
    #region Interface ISriptMethodExecution
    public bool Execute(Script theScript, SetupStatus status)
    {
      try
      {
        // Get a ServiceController for the configured service
        ServiceController sc = new ServiceController(theScript.SetupSettings.SqlServerServiceName);

        // For a service that refuses stopping, the failure is noted, RestartComputer is queued and
        // the step returns true.
        if (sc.CanStop == false)
        {
          status.ExtendLastInfo("failed (SQL Server is in use)");
          status.AddAction(SetupStatus.PostAction.RestartComputer);
          sc.Close();
          return true;
        }

        // Check oif the service can be stopped
        if (sc.Status != ServiceControllerStatus.Stopped &&
          sc.Status != ServiceControllerStatus.StopPending)
        {
          // WaitForStatus has no timeout here, so this blocks until the service reports Stopped.
          sc.Stop();
          sc.Refresh(); // get the state after the call
          sc.WaitForStatus(ServiceControllerStatus.Stopped);
        }

        // Re-checked after the wait, and handled like a service that cannot stop.
        if (sc.Status != ServiceControllerStatus.Stopped &&
          sc.Status != ServiceControllerStatus.StopPending)
        {
          status.ExtendLastInfo("failed (SQL Server is in use)");
          status.AddAction(SetupStatus.PostAction.RestartComputer);
          sc.Close();
          return true;
        }

        sc.Start();
        sc.Refresh();
        sc.WaitForStatus(ServiceControllerStatus.Running);

        // A service that did not reach Running only adds a note and a restart action, and the step
        // still succeeds.
        if (sc.Status != ServiceControllerStatus.Running)
        {
          status.ExtendLastInfo("failed (can't start SQL Server service)");
          status.AddAction(SetupStatus.PostAction.RestartComputer);
        }
        sc.Close();
      }
      catch (Exception)
      {
        // RestartComputer is queued before the exception propagates, so the post action survives
        // the failure.
        status.AddAction(SetupStatus.PostAction.RestartComputer);
        throw;
      }
      // Pauses five seconds after the service cycle before the next step runs.
      System.Threading.Thread.Sleep(5000);
      return true;
      }
    #endregion
  }
  #endregion

  #region class EnableClr
  class EnableClr : ScriptEngine.ISriptMethodExecution
  {
    #region Interface ISriptMethodExecution
    public bool Execute(Script theScript, SetupStatus status)
    {
      try
      {
        // The info text takes the MaxSQLServerMemory variable value and is appended to the last
        // status line.
        string infoMessage = theScript.VariableManager.PatchVariables2String("Set max memory usage to GMGVAR(MaxSQLServerMemory) Mb. ");
        status.ExtendLastInfo(infoMessage);

        string strSql = DbSetup.Properties.Resources.SetClrEnabled;
        strSql = theScript.VariableManager.PatchVariables2String(strSql);
        theScript.DbEngineAccessor.ExecuteNonQuery(theScript, strSql);

        // The server is restarted through the setup settings after the SQL has run.
        theScript.SetupSettings.IntermediateRestartServer(theScript, status);

        return true;
      }
      catch (System.Exception)
      {
        // Any failure, including one from the restart, is replaced by this generic exception, and
        // the original is not attached.
        throw new System.Exception("Failed to enable clr");
      }
    }
    #endregion
  }
  #endregion

  #region class UpdateColorProof5311To5401
  public class UpdateColorProof5311to5401 : ScriptEngine.ISriptMethodExecution
  {
    #region ISriptMethodExecution Members

    bool ScriptEngine.ISriptMethodExecution.Execute(Script theScript, SetupStatus status)
    {
      // A new updater is built for each run, using the current script and status, and its Run
      // result becomes the step result.
      DbSetup.Scripts.Updates.RescuePrinterAdvancedPaperTypes updater = new DbSetup.Scripts.Updates.RescuePrinterAdvancedPaperTypes(theScript, status);
      return updater.Run();
    }

    #endregion
  }
  #endregion

  #region class SetAuthentificationMixedMode
  /// <summary>
  /// Switches the server's authentication mode through the settings' ScriptEngineAccessor.
  /// </summary>
  class SetAuthentificationMixedMode : ScriptEngine.ISriptMethodExecution
  {
    #region Interface ISriptMethodExecution
    public bool Execute(Script theScript, SetupStatus status)
    {
      return theScript.SetupSettings.ScriptEngineAccessor.SetAuthentificationMixedMode(theScript, status);
    }
    #endregion
  }
  #endregion
}
