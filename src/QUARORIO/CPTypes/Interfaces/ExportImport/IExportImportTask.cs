/*
 * Declares the contract for a single export or import job. A caller sets options such as
 * OutputFolder, FileName, password protection and FTP upload, then calls Export or one of the
 * Import overloads. Progress, errors, required decisions and completion are followed through the
 * events declared at the end. Import state includes per-item compare results, a flag for finished
 * deserialization and the identity of a remote site. Tasks can point to other tasks through
 * RelatedExportImportTasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    using ExportImport = QUARORIO.CPTypes.ExportImport;

    public interface IExportImportTask
    {
        bool ExportReferences { get; set; }
        List<String> RefreshList { get; }
        ExportImport.DoRepairMissingFile CallDoRepairMissingFile { get; set; }
        bool Aborted { get; set; }
        string OutputFolder { get; set; }
        FileInfo FileName { get; set; }
        bool CopyToFTP { get; set; }
        bool DeleteFileAfterFtpUpload { get; set; }
        bool UsePasswordProtection { get; set; }
        string Password { get; set; }

        bool LegacyVersion { get; }

        bool CP523Version { get; }

        /// <summary>
        /// Nullable, so a task may have no thread attached; read it with a null check.
        /// </summary>
        Thread? ExecutingTread { get; set; }

        ExportImport.QuarorioExportImportConstantsEnums.QuarorioActionType ActionType { get; set; }

        int NumberOfEntitiesForExport { get; set; }
        Version CP05Version { get; set; }
        List<IQuarorioImportCompareResult> QuarorioImportCompareResults { get; set; }
        XmlDocument ResourceXml { get; }
        bool IsDeserializationFinished { get; set; }
        bool ImportAsReference { get; set; }
        Guid RemoteSiteID { get; set; }
        string RemoteSiteName { get; set; }

        /// <summary>
        /// Each Guid maps to a list, so one key can group several related tasks.
        /// </summary>
        Dictionary<Guid, List<IExportImportTask>> RelatedExportImportTasks { get; set; }

        bool CleanTempResources();
        bool Import();
        /// <summary>
        /// Returns the same kind of bool as Import() and also passes out the finished-job event
        /// arguments.
        /// </summary>
        bool Import(out ExportImport.QuarorioExportImportJobFinishedEventArgs eventArgs);
        void ContinueWithImport(string outputFolder);
        bool Export();
        void SerializeObject(bool mainObject);
        XmlDocument GetSerializeObject(bool mainObject);
        bool DeserializeObject(Guid id);
        void DeserializeSaveInColorProof(bool showProgress = false);
        void Abort();
        string CreateIdenticalItemMessage();

        // Events
        event EventHandler<ExportImport.QuarorioExportImportErrorOcuredEventArgs>? ErrorOcured;
        event EventHandler<ExportImport.QuarorioExportImportJobChangedEventArgs>? JobChanged;
        event EventHandler<ExportImport.QuarorioExportImportJobChangedEventArgs>? JobProgressMessage;
        event EventHandler<ExportImport.QuarorioExportImportProgressChangedEventArgs>? ProgressChanged;
        event EventHandler<ExportImport.QuarorioExportImportJobFinishedEventArgs>? JobFinished;
        event EventHandler<ExportImport.QuarorioExportImportJobImportFinalizedEventArgs>? ImportFinalized;
        /// <summary>
        /// Uses plain EventArgs, so handlers get no data with it.
        /// </summary>
        event EventHandler<EventArgs>? DecisionRequired;
        event EventHandler<ExportImport.QuarorioFolderPathsFixNeddedEventArgs>? FolderPathsFixNedded;
        event EventHandler<ExportImport.QuarorioExportImportInterruptedEventArgs>? ExportImportInterrupted;
    }
}
