/*
 * Collects string constants shared by the setup scripts: variable names written as GMGVAR(...)
 * tokens that serve as keys for the script variable manager, values for some of them, and the file
 * extensions for the SQL Compact and SQLite databases. The SQLite accessor, for example, reads
 * APPDATA_DIR_VAR and DBNAME_VAR to locate the database file and uses the extension constants to
 * name data and backup files.
 */
namespace DbSetup.ScriptEngine
{
    public class VariableConstants
    {
        public const string DBUSERNAME = "braranex";
        public const string DBPASSWORD = "<DB_PASSWORD>";

        /// <summary>
        /// The arrays can list constants declared below them because const fields are compile-time
        /// values that do not depend on static initializer order.
        /// </summary>
        public static readonly string[] DBBACKUPEXTENSIONS = { DBBACKUPEXTENSIONSQLCOMPACT, DBBACKUPEXTENSIONSQLITE };

        /// <summary>
        /// Extensions carry no leading dot; callers add it, e.g. "*." plus "db" gives the search
        /// pattern *.db.
        /// </summary>
        public const string DBBACKUPEXTENSIONSQLCOMPACT = "dbb";
        public const string DBBACKUPEXTENSIONSQLITE = "dbl";

        /// <summary>
        /// DBEXTENSIONS and DBBACKUPEXTENSIONS line up by index, SQL Compact first and SQLite
        /// second, so index 1 gives db and dbl.
        /// </summary>
        public static readonly string[] DBEXTENSIONS = { DBEXTENSIONSQLCOMPACT, DBEXTENSIONSQLITE };

        public const string DBEXTENSIONSQLCOMPACT = "sdf";
        public const string DBEXTENSIONSQLITE = "db";

        public const string ISSILENTMODEVARIABLE = "GMGVAR(SilentInstallMode)";

        /// <summary>
        /// The doubled backslash is C# escaping; the runtime value has a single backslash between
        /// (local) and the instance name.
        /// </summary>
        public const string SERVERNAME = "(local)\\QUARORIO";
        public const string DBUSERNAMEVARIABLE = "GMGVAR(username)";
        public const string DBPASSWORDVARIABLE = "GMGVAR(password)";
        public const string SYSADMINUSERNAME = "sa";
        public const string SYSADMINPASSWORD = "<SYSADMIN_PASSWORD>";
        public const string SYSADMINPASSWORD_STRONG = "<SYSADMIN_PASSWORD_STRONG>";
        public const string INSTALL_DIR_VAR = "GMGVAR(InstallDir)";
        public const string APPDATA_DIR_VAR = "GMGVAR(AppDataDir)";
        public const string SERVERSERVICENAME_VAR = "GMGVAR(SQLServiceName)";
        public const string SERVERSERVICENAME_VALUE = "MSSQL$QUARORIO";
        /// <summary>
        /// DBNAME_VAR is the variable key and DBNAME_VALUE a name for it; ShowDatabases in the
        /// SQLite accessor overwrites this variable for each file it reports.
        /// </summary>
        public const string DBNAME_VAR = "GMGVAR(GMGDBName)";
        public const string DBNAME_VALUE = "colorProof";
        public const string DBSCHEMA_VAR = "GMGVAR(GMGDBSchema)";
        public const string DBSCHEMA_VALUE = "dbo";
        public const string DBREPAIR_VAR = "GMGVAR(DBREPAIR)";
        public const string CURRENTBACKUP_VAR = "GMGVAR(CURRENTBACKUP)";
        public const string SECONDDATABASE_VAR = "GMGVAR(GMGDBCopyName)";
        public const string RESTOREDDATABASE_VAR = "GMGVAR(RESTOREDDATABASE)";
        public const string DBVERSION_VAR = "GMGVAR(DBVERSION)";
        public const string DBVERSIONBEFOREUPDATE_VAR = "GMGVAR(DBVERSIONBEFOREUPDATE)";
        public const string SETDBVERSION_VAR = "GMGVAR(SETDBVERSION)";
        /// <summary>
        /// The value begins with the same token text as APPDATA_DIR_VAR, so it holds a path written
        /// in variable form rather than a resolved path.
        /// </summary>
        public const string CURRENTBACKUP_VALUE = "GMGVAR(AppDataDir)\\colorProof";
        public const string ROLLBACKONERROR_VAR = "GMGVAR(WITHROLLBACK)";
        public const string DBFILEVARIABLE = "GMGVAR(DBFILE)";
        public const string DBOUTFILEVARIABLE = "GMGVAR(DBOUTFILE)";
        public const string LOGICALDBFILENAMEVARIABLE = "GMGVAR(LOGICALDBFILENAME)";
        public const string LOGICALDBDIRECTORYVARIABLE = "GMGVAR(LOGICALDBDIRECTORY)";
        public const string LOCALFILETOCHECK = "GMGVAR(LOCALFILETOCHECK)";
        public const string LASTFILECHECK = "GMGVAR(LASTFILECHECK)";
        public const string USELASTVERSION = "GMGVAR(USELASTVERSION)";
        public const string REQUIREDUPDATETOVERSION = "GMGVAR(REQUIREDUPDATEVERSION)";
        public const string UPDATETOVERSION = "GMGVAR(UPDATEVERSION)";
        public const string MINIMUMVERSION = "GMGVAR(MINVERSION)";
        public const string AUTODETERMINVERSION = "GMGVAR(AUTODETERMINVERSION)";
        public const string ISNOFRESHVERSION = "GMGVAR(ISFRESHVERSION)";
        public const string PATHDETERMINED_VAR = "GMGVAR(PATHDETERMINED)";
        public const string UPDATEREGISTRY_VAR = "GMGVAR(UPDATEREGISTRY)";
        /// <summary>
        /// Stored as the text "True", the same form bool.ToString produces.
        /// </summary>
        public const string UPDATEREGISTRY_DEFAULT = "True";

        public const string SQLCOMPACTSWITCHVERSION_VALUE = "5.6.0.2";

        public const string SQLITESWITCHVERSION_VALUE = "100.0.10.2";

        public const string SQLSERVERINUSE_VAR = "GMGVAR(SQLSERVERINUSE)";

        public const string DBPROVIDERINUSE_VAR = "GMGVAR(DBPROVIDERINUSE)";

        public const string DBPROVIDERTARGET_VAR = "GMGVAR(DBPROVIDERTARGET)";
        public const string SQLSERVERINUSEEVER_VAR = "GMGVAR(SQLSERVERINUSEEVER)";
        public const string SQLCEINUSEEVER_VAR = "GMGVAR(SQLCEINUSEEVER)";
        public const string FORCESQLSERVER_VAR = "GMGVAR(FORCESQLSERVER)";
        public const string ONLYFORCECOMMAND_VAR = "GMGVAR(ONLYFORCECOMMAND)";
    }
}
