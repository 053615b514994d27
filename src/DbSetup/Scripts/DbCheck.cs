  /*
   * Checks databases through a strategy chosen by the type of the script's database accessor, and
   * offers static helpers for locating a database and comparing versions. Execute gets its
   * strategy from GetStrategy and forwards the call. GetDbInfo and TryGetDbInfo search the
   * available accessors for a named database, and IsCompatible compares source and target
   * versions. SwitchToTarget and DetermineDBVersion act through the script's setup settings and a
   * generated script.
   */
  using System;
  using System.Linq;

  using DBBraraNex5_0_0.DbAdaption;

namespace DbSetup.Scripts
{
  internal class DbCheck : ScriptEngine.ISriptMethodExecution
  {
      public bool Execute(ScriptEngine.Script theScript, SetupStatus status)
      {
          return GetStrategy(theScript).Execute(theScript, status);
      }

      /// <summary>
      /// Only an accessor that implements IHibernateConfiguration is handled. Any other type makes
      /// Execute throw NotImplementedException instead of returning a result.
      /// </summary>
      private static ScriptEngine.ISriptMethodExecution GetStrategy(ScriptEngine.Script theScript)
      {
          // Check for HibernateAccessor strategy
          if (theScript.DbEngineAccessor is ScriptEngine.IHibernateConfiguration)
          {
              return new DbCheckHibernate();
          }
          
          throw new NotImplementedException("No suitable strategy found for the provided accessor type.");
      }

    /// <summary>
    /// Returns the first accessor that reports a non-empty version for dbName, together with its
    /// provider and parsed version. When DBPROVIDERTARGET parses as a provider, only accessors
    /// using that provider are tried, so the order of AvailableEngineAccessors decides which one
    /// wins. Throws DbConnectionException when no accessor finds the database; the Version
    /// constructor throws on a string it cannot parse.
    /// </summary>
    internal static void GetDbInfo(ScriptEngine.Script theScript, string dbName, out ScriptEngine.IDbScriptEngineAccessor dbAccessor, out DbProviderOption dbProvider, out Version dbVersion)
    {
      DbProviderOption providerTarget;

      ScriptEngine.IDbScriptEngineAccessor[] engineAccessors = theScript.SetupSettings.AvailableEngineAccessors;
      if (Enum.TryParse(theScript.VariableManager.GetVariableValue("GMGVAR(DBPROVIDERTARGET)"), out providerTarget))
      {
        engineAccessors = engineAccessors.Where(x => x.Adaption.UsedProvider == providerTarget).ToArray();
      }

      foreach (var accessor in engineAccessors)
      {
        string strDbVersion = accessor.SelectDatabaseVersion(theScript, dbName);
        if (!string.IsNullOrEmpty(strDbVersion))
        { 
          dbAccessor = accessor;
          dbProvider = accessor.Adaption.UsedProvider;
          dbVersion = new Version(strDbVersion);
          return;
        }
      }

      throw new DbConnectionException("Database not found: " + dbName);
    }

    /// <summary>
    /// Wraps GetDbInfo so that any failure, whether the database is not found or the version string
    /// is bad, yields false with every output null.
    /// </summary>
    internal static Boolean TryGetDbInfo(ScriptEngine.Script theScript, string dbName, out ScriptEngine.IDbScriptEngineAccessor dbAccessor, out DbProviderOption? dbProvider, out Version dbVersion)
    {
      try
      {
        // GetDbInfo needs a non-nullable out variable, so its value is copied into the nullable
        // parameter afterwards.
        DbProviderOption dbProviderOption = default(DbProviderOption);
        GetDbInfo(theScript, dbName, out dbAccessor, out dbProviderOption, out dbVersion);
        dbProvider = dbProviderOption;
        return true;
      }
      catch (Exception)
      {
        dbAccessor = null;
        dbProvider = default(DbProviderOption?);
        dbVersion = null;
        return false;
      }
    }

    /// <summary>
    /// Looks up both databases, throwing if either is not found, then compares only their versions;
    /// the accessors found are not compared.
    /// </summary>
    public static Boolean IsCompatible(ScriptEngine.Script theScript, SetupStatus status, string sourceDb, string targetDb, out Version version)
    {
      DbProviderOption sourceDbProvider;
      Version sourceDbVersion;
      DbProviderOption targetDbProvider;
      Version targetDbVersion;
      ScriptEngine.IDbScriptEngineAccessor dbAccessor;

      GetDbInfo(theScript, sourceDb, out dbAccessor, out sourceDbProvider, out sourceDbVersion);
      GetDbInfo(theScript, targetDb, out dbAccessor, out targetDbProvider, out targetDbVersion);
      return IsCompatible(theScript, status, sourceDbVersion, targetDbVersion, out version);
    }

    internal static Boolean IsCompatible(ScriptEngine.Script theScript, SetupStatus status, Version sourceVersion, Version targetVersion, out Version version)
    {
      version = null;
      Version check = new Version("5.1.1.5");
      if (sourceVersion == check || targetVersion == check)
      {
        Version version4 = new Version("5.1.1.4");
        if (sourceVersion == version4 || targetVersion == version4)
        {
          version = check;
          return true;
        }
      }
      if (sourceVersion == targetVersion)
      {
        version = sourceVersion;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Logs the target provider, then asks the setup settings to switch to it, passing false as the
    /// second argument.
    /// </summary>
    internal static void SwitchToTarget(ScriptEngine.Script theScript, SetupStatus status, DbProviderOption target)
    {
      status.AddInfoLine(String.Format("Switch to {0} database... ", target));
      theScript.SetupSettings.SwithToTarget(target, false);
    }

    /// <summary>
    /// Builds an in-memory script definition that runs under the sa account and copies the caller's
    /// IgnoreExceptions flag as a string. It is executed at once with the same setup settings and
    /// status.
    /// </summary>
    internal static void DetermineDBVersion(ScriptEngine.Script theScript, SetupStatus status)
    {
      XMLDBSetup.DBScript script = new XMLDBSetup.DBScript();
      script.Name = "DetermineDBVersion";
      script.RunsUnderAccount = "sa";
      script.PreRunDescription = "Determining version of GMGVAR(DBPROVIDERINUSE) database GMGVAR(GMGDBName)... ";
      script.PostRunDescription = "Version of GMGVAR(GMGDBName) (GMGVAR(DBPROVIDERINUSE)): GMGVAR(DBVERSION) ";
      script.IgnoreExceptions = theScript.IsIgnoreExceptions.ToString();
      script.FilePath = "$$.Net.DbSetup.Scripts.DetermineDBVersion";

        ScriptEngine.Script.Create(theScript.SetupSettings, script).Execute(status);
    }
  }
}
