/*
 * Abstract base for converting a database between SQL Server Compact and SQLite, holding the
 * source and target provider factories, connection strings and access factories that subclasses
 * use in GenerateDatabase and CopyTables. The direction constructor picks the providers and builds
 * default connection strings for each side. The optional-argument constructor runs it first and
 * then replaces either connection string when a non-empty one is given. TargetDatabasePath reads
 * the file path back out of the target connection string, and Dispose only drops the provider
 * references.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;

using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db
{
    /// <summary>
    /// Base class for converters between database formats.
    /// </summary>
    public abstract class DBConverter : IDBConverter, IDisposable
    {
        #region Fields
        protected DbProviderFactory sourceProvider;
        protected DbProviderFactory targetProvider;
        protected String sourceConnStr;
        protected string targetConnStr;
        protected DbAccessFactory sourceFactory;
        protected DbAccessFactory targetFactory;
        /// <summary>
        /// Set to true only by the optional-argument constructor; a subclass that chains straight
        /// to the direction constructor leaves it false.
        /// </summary>
        protected bool useQUARORIOTables;
        #endregion
		
		/// <summary>
		/// readonly fixes only the array reference; the element values and their order are exactly
		/// as listed here.
		/// </summary>
		static public readonly String[] QUARORIOTables = new string[]
        {
	        "WorkflowProtocol",
	        "Workflow",
	        "Templates",
	        "Strip",
	        "StandardProofControl",
	        "Standard",
	        "StandardDetails",
	        "SmartHotfolderRuleDetail",
	        "SmartHotfolderRule",
	        "SideJob",
	        "RipProtocol",
	        "RemoteSite",
	        "RemoteJob",
	        "Protokoll",
	        "ProofControlEvaluation",
	        "PrinterLog",
            "PrinterCaliContainer",
            "StandardDetailsCaliContainers",
            "PrinterCaliContainerDetails",
            "PrinterCaliContainerBindings",            
            "Property",
	        "Pattern",
   	        "PaperType",
	        "Unit",
            "PrinterType",
	        "PrinterTypePaper",
            "PrinterModelStatus",
            "PaperSize",
            "PaperSizeType",
	        "Printer",
            "PrintStatus",
            "PrinterPaper",
            "PrinterCali",
	        "OrderFile",
	        "NativeTypes",
	        "MeasureResult",
	        "MeasurementDevice",
	        "Lookups",
	        "LookupValues",
	        "LockedResources",
	        "LabelTemplate",
	        "JobticketActionQueue",
	        "JobProtocol",
	        "JobInFTPHotfolder",
	        "Job",
	        "JobState",
	        "JobAccounting",
	        "InfoTitle",
	        "InfoDetails",
	        "ImageTypes",
	        "PatternPart",
	        "PatternProperty",
	        "NativeContents",
	        "Hotfolder",
	        "FrameStateTransitions",
	        "FrameJobSequencer",
	        "FileMovedTo",
	        "EntityUpdateItems",
	        "EntityConversion",
	        "EntityConversionRelation",
	        "DongleSerialNumber",
            "CpActions",
            "GalvaFenItem",
	        "Frame",
	        "File",
	        "FileImage",
	        "GalvaFenFileImage",
	        "GalvaFenTicket",
	        "GalvaFenImage",
	        "GalvaFenFile",
            "ColorConversionPolicy",
            "ChannelMappingRule",
            "ChannelMappingRuleDetails",
            "AppEvent",
            "SpotColor",
            "SpotColorDetails",
            "SpotColorDetailsCaliContainer"
        };

        #region Public Functions
        /// <summary>
        /// Gets target database path.
        /// </summary>
        public String TargetDatabasePath
        {
            get
            {
                // The group captures everything after "Data Source=" up to the next semicolon,
                // matched in any letter case: "Data Source=C:\data\cp.sdf;Max Database Size=4091"
                // yields "C:\data\cp.sdf". Without a match Groups[1].Value is an empty string, not
                // null.
                Match m = Regex.Match(this.targetConnStr, "Data Source=([^;]+)", RegexOptions.IgnoreCase);
                return (m.Groups[1].Value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the DBConverter class.
        /// </summary>
        /// <param name="conversionDirection"></param>
        public DBConverter(ConversionDirection conversionDirection)
        {
            // Both default connection strings are built whatever the direction; they are handed to
            // DbAccessFactory and assigned to string fields, so each type must convert implicitly
            // to string.
            var cSqlCeConnectionString = new SqlCeConnectionString();
            var sqliteConnectionString = new SqliteConnectionString();
            // There is no default branch, so a value outside the three members leaves every
            // provider, factory and connection string null.
            switch (conversionDirection)
            {
                case DBConverter.ConversionDirection.CeToLite:
                    this.sourceProvider = DBProvider.GetProviderFactory(DbProviderOption.SqlCe);
                    this.targetProvider = DBProvider.GetProviderFactory(DbProviderOption.Sqlite);
                    this.sourceFactory = new DbAccessFactory(cSqlCeConnectionString);
                    this.targetFactory = new DbAccessFactory(sqliteConnectionString);
                    this.sourceConnStr = cSqlCeConnectionString;
                    this.targetConnStr = sqliteConnectionString;
                    break;
                case DBConverter.ConversionDirection.LiteToCe:
                    this.sourceProvider = DBProvider.GetProviderFactory(DbProviderOption.Sqlite);
                    this.targetProvider = DBProvider.GetProviderFactory(DbProviderOption.SqlCe);
                    this.sourceFactory = new DbAccessFactory(sqliteConnectionString);
                    this.targetFactory = new DbAccessFactory(cSqlCeConnectionString);
                    this.sourceConnStr = sqliteConnectionString;
                    this.targetConnStr = cSqlCeConnectionString;
                    break;
                // Source and target share one connection string here unless the optional-argument
                // constructor replaces one of them.
                case DBConverter.ConversionDirection.CeToCe:
                    this.sourceProvider = DBProvider.GetProviderFactory(DbProviderOption.SqlCe);
                    this.targetProvider = DBProvider.GetProviderFactory(DbProviderOption.SqlCe);
                    this.sourceFactory = new DbAccessFactory(cSqlCeConnectionString);
                    this.targetFactory = new DbAccessFactory(cSqlCeConnectionString);
                    this.sourceConnStr = cSqlCeConnectionString;
                    this.targetConnStr = cSqlCeConnectionString;
                    break;
            }
        }
        /// <summary>
        /// Initializes a new instance of the DBConverter class.
        /// </summary>
        /// <param name="sourceConnectionString"></param>
        /// <param name="targetConnectionString"></param>
        /// <param name="conversionDirection"></param>
        public DBConverter(String sourceConnectionString = null, String targetConnectionString = null, ConversionDirection conversionDirection = DBConverter.ConversionDirection.CeToLite) : this(conversionDirection)
        {  
            // Null and empty both keep the defaults. Only the string fields change: sourceFactory
            // and targetFactory stay built from the default connection strings set by the chained
            // constructor.
            if (!String.IsNullOrEmpty(sourceConnectionString))
                this.sourceConnStr = sourceConnectionString;
            if (!String.IsNullOrEmpty(targetConnectionString))
                this.targetConnStr = targetConnectionString;
            this.useQUARORIOTables = true;
        }

        /// <summary>
        /// Only the two provider references are cleared; the access factories and connection
        /// strings stay as they were.
        /// </summary>
        public void Dispose()
        {
            this.sourceProvider = this.targetProvider = null;
        }

        /// <summary>
        /// The direction of conversion.
        /// </summary>
        public enum ConversionDirection
        {
            CeToLite,
            LiteToCe,
            CeToCe
        }

        /// <summary>
        /// The progress callback takes no arguments, so subclasses can only signal that a step has
        /// passed, not how far they are.
        /// </summary>
        public abstract void GenerateDatabase(Action progress);
        public abstract bool CopyTables(Action progress);

        
        #endregion
    }
}
