/*
 * Provides the shared base for database converters. The constructor picks a provider factory and
 * an adaption for each side from the conversion direction and stores both connection strings.
 * Derived classes then implement GenerateDatabase and CopyTables using those protected fields.
 * QUARORIOTables names the tables a copy walks through, in list order. TargetDatabasePath reads
 * the file path back out of the target connection string.
 */
using DBBraraNex5_0_0.DbAdaption;
using System;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace DbSetup.LiteMigration
{
    /// <summary>
    /// Derived classes only read the fields set here. Their schema and copy steps depend on the
    /// constructor having run with a direction it handles.
    /// </summary>
    public abstract class DBConverter : IDBConverter, IDisposable
    {
        /// <summary>
        /// Each CreateConnection call on these factories returns a new, unopened connection. The
        /// caller sets the connection string, opens it and disposes it.
        /// </summary>
        protected DbProviderFactory sourceProvider;
        protected DbProviderFactory targetProvider;
        /// <summary>
        /// Both strings are stored exactly as passed. A null is not checked here and fails only
        /// when a connection is opened or TargetDatabasePath is read.
        /// </summary>
        protected string sourceConnStr;
        protected string targetConnStr;
        /// <summary>
        /// Nothing in this class reads the adaptions. They are chosen together with the matching
        /// provider for each side.
        /// </summary>
        protected IDbAdaption sourceAdaption;
        protected IDbAdaption targetAdaption;

        /// <summary>
        /// This class assigns the flag but never reads it.
        /// </summary>
        protected bool useQUARORIOTables;

        /// <summary>
        /// Takes the text after "Data Source=" up to the next semicolon, without regard to case.
        /// For "Data Source=C:\db\a.sdf;Max Database Size=4091" it gives "C:\db\a.sdf"; with no
        /// match it gives an empty string. A null targetConnStr throws.
        /// </summary>
        public string TargetDatabasePath => Regex.Match(targetConnStr,
                "Data Source=([^;]+)", RegexOptions.IgnoreCase).Groups[1].Value;

        /// <summary>
        /// The shown derived class creates the database and then runs every table script before any
        /// foreign-key script, calling progress after each step. It must run before CopyTables so
        /// the target tables exist.
        /// </summary>
        public abstract void GenerateDatabase(Action progress);

        /// <summary>
        /// In the shown derived class, the result is false if any table fails. The remaining tables
        /// are still attempted.
        /// </summary>
        public abstract bool CopyTables(Action progress);

        /// <summary>
        /// Directions missing from the switch leave the factories null, so the first
        /// CreateConnection call on them throws NullReferenceException.
        /// </summary>
        public DBConverter(string sourceConnectionString, string targetConnectionString, ConversionDirection conversionDirection)
        {
            sourceConnStr = sourceConnectionString;
            targetConnStr = targetConnectionString;
            // Sets provider and adaption for each side. The Ce side always gets true in
            // GetAdaption, except as the target of CeToCe. Any direction not listed leaves all
            // four null.
            switch (conversionDirection)
            {
                case ConversionDirection.CeToLite:
                    {
                        sourceProvider = DBProvider.GetProviderFactory(DbProviderOption.SQLCe);
                        targetProvider = DBProvider.GetProviderFactory(DbProviderOption.SQLite);
                        sourceAdaption = DBProvider.GetAdaption(DbProviderOption.SQLCe, true);
                        targetAdaption = DBProvider.GetAdaption(DbProviderOption.SQLite, false);
                        break;
                    }
                case ConversionDirection.LiteToCe:
                    {
                        sourceProvider = DBProvider.GetProviderFactory(DbProviderOption.SQLite);
                        targetProvider = DBProvider.GetProviderFactory(DbProviderOption.SQLCe);
                        sourceAdaption = DBProvider.GetAdaption(DbProviderOption.SQLite, false);
                        targetAdaption = DBProvider.GetAdaption(DbProviderOption.SQLCe, true);
                        break;
                    }
                // Source and target use the same factory here. Only the adaption flag and the
                // connection string tell the two sides apart.
                case ConversionDirection.CeToCe:
                    {
                        sourceProvider = DBProvider.GetProviderFactory(DbProviderOption.SQLCe);
                        targetProvider = DBProvider.GetProviderFactory(DbProviderOption.SQLCe);
                        sourceAdaption = DBProvider.GetAdaption(DbProviderOption.SQLCe, true);
                        targetAdaption = DBProvider.GetAdaption(DbProviderOption.SQLCe, false);
                        break;
                    }
            }
            // Set for every direction, including ones not handled by the switch.
            useQUARORIOTables = true;
        }

        /// <summary>
        /// Application tables carried over by a conversion. Each name must match an existing table
        /// name exactly.
        /// </summary>
        public static readonly string[] QUARORIOTables = new[]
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
        /// <summary>
        /// Only the provider references are cleared; nothing owned by this object is closed here.
        /// </summary>
        public void Dispose()
        {
            // After this, any call that creates a connection throws on the null factory, so the
            // converter cannot be reused. Calling Dispose again just assigns null again.
            sourceProvider = null;
            targetProvider = null;
        }
    }

}
