using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using BasicTools.Logging;

using QUARORIO.BasicTools.Caches;

using QUARORIO.BasicTypes.States;

using QUARORIO.Caching;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;

using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Network;

using QUARORIO.Types;


using QUARORIO.Workflow;
using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CPInterop;

using QUARORIO.Db.Workflow;
using QUARORIO.WorkflowProtocol;

using QUARORIO.Db.Entities;
using QUARORIO.Db.JobTree;


namespace QUARORIO.Db
{
    [Guid("71138C71-486D-4728-B1B4-AF22459B67E8")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class DbLocalHotFolder : DbLocal, IDbHotFolder2
    {
        #region subordinated classes, interfaces, enums, structs

        internal interface IWorkflowProtocolSink
        {
            // add a log entry to the file combination context.
            void AddLogEntry(WorkflowProtocolEntry entry);
        }

        /// <summary>
        /// collects workflow protocol entries during a file combination transaction.
        /// </summary>
        private class FileCombinationContext : IWorkflowProtocolSink
        {
            #region private

            /// <summary>
            /// the workflow ID of this context
            /// </summary>
            private readonly Guid _workflowID;

            /// <summary>
            /// lock to enable adding entries asynchronously.
            /// </summary>
            private readonly object _lock = new object();
            
            /// <summary>
            /// protocols states and errors that are reported during operation of IDbHotFolder2.CombineHFFiles(...)
            /// Replacing the content of a protocol-file may require several steps that must be finished in order to have
            /// a valid output.
            /// This collection must be cleared in StartHFCombine and used with CreateProofXml, CombineHFFilesIntern,
            /// and modified withing IDbHotfolder2.CombineHFFilesError implementation.
            /// In StopHFCombine this container is read out and after the operation finished successfully completly,
            /// the document is created in the file system. In case of failures in the StopHFCombine call, a last entry is
            /// added with the error message an the resulting document will contain this message also.
            /// </summary>
            private readonly IList<WorkflowProtocolEntry> _combineHFFilesTransactionProtocolCollection = new List<WorkflowProtocolEntry>();

            #endregion

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="workflowID">the workflow ID of this context</param>
            public FileCombinationContext(Guid workflowID)
            {
                _workflowID = workflowID;
            }

            /// <summary>
            /// ID of the workflow to which this context belongs
            /// </summary>
            public Guid WorkflowID
            {
                get { return _workflowID; }
            }

            /// <summary>
            /// record a log entry to this context
            /// </summary>
            /// <param name="entry">entry to be recorded</param>
            public void AddLogEntry(WorkflowProtocolEntry entry)
            {
                lock (_lock) { _combineHFFilesTransactionProtocolCollection.Add(entry); }
            }

            /// <summary>
            /// finds out if this protocol container contains any error entries.
            /// </summary>
            /// <returns>true if the container contains an error entry, otherwise false.</returns>
            public bool HasErrorInLog()
            {
                bool foundError = false;
                // The entries are read without the lock that AddLogEntry uses, so adding in
                // parallel while reading can throw.
                foreach (WorkflowProtocolEntry entry in _combineHFFilesTransactionProtocolCollection)
                {
                    if (!(entry.Result.Succeeded))
                    {
                        foundError = true;
                        break;
                    }
                }
                return foundError;
            }

            /// <summary>
            /// make the number of log entries visible for our outside world
            /// </summary>
            public int NumberOfLogEntries
            {
                get
                {
                    return _combineHFFilesTransactionProtocolCollection.Count;
                }
            }

            /// <summary>
            /// make all log entries visible (and accessible) for our outside world
            /// </summary>
            public IEnumerable<WorkflowProtocolEntry> AllLogEntries
            {
                get
                {
                    // This returns the live list rather than a copy.
                    return _combineHFFilesTransactionProtocolCollection;
                }
            }
        }

        /// <summary>
        /// container for protocolling recent log-entries.
        /// </summary>
        private class RecentLogContainer
        {
            /// <summary>
            /// lock to enable recording information asynchronously.
            /// </summary>
            private readonly object _lock = new object();

            /// <summary>
            /// records the last entry for a specific workflow id
            /// </summary>
            private readonly IDictionary<Guid, IList<WorkflowProtocolEntry>> _lastEntryWritten =
                new Dictionary<Guid, IList<WorkflowProtocolEntry>>();

            /// <summary>
            /// autpupulates the list with a new collection of workflow protocol entries
            /// identifies the to workflow protocol entries of the same workflow as equal 
            /// if they have the same log entries and updates _lastEntryWritten appropriately.
            /// </summary>
            /// <param name="context">protocol container which shall be recored.</param>
            /// <returns>
            /// false is returned if a workflow protocol entry exists with the same content,
            /// otherwise true.
            /// </returns>
            public bool IsNewErrorGraph(FileCombinationContext context)
            {
                lock (_lock)
                {
                    IList<WorkflowProtocolEntry> lastEntryCollection;
                    // try to get the last entry collection written record 
                    if (_lastEntryWritten.TryGetValue(context.WorkflowID, out lastEntryCollection))
                    {
                        // verify if we have ever written this number of log entries!
                        if (lastEntryCollection.Count == context.NumberOfLogEntries)
                        {
                            // comparing the newly recorded content would have be nice,
                            // but unfortunatly we don't have the memory for this garbage on the long 
                            // run our application is operation ...

                            // this reults in the fact that we cannot ensure, that the HF
                            // protocol is correct every time when workflows are recalculated
                            // but unfortunatly this is a risk we have to take 

                            // => cause we know there won't be many changes to a workflow after the first
                            // error has apeard.
                            return false;
                        }
                        else _lastEntryWritten.Remove(context.WorkflowID);
                    }

                    IList<WorkflowProtocolEntry> newCollection = new List<WorkflowProtocolEntry>();
                    foreach (WorkflowProtocolEntry entry in context.AllLogEntries)
                    {
                        // Only the time, workflow, success flag and message are kept, and every
                        // error is stored as a custom error.
                        newCollection.Add(new WorkflowProtocolEntry(entry.Time, entry.WorkflowID,
                            entry.Result.Succeeded ? QuarorioResultFactory.GetSuccess(entry.Result.UserMessage)
                                : QuarorioResultFactory.GetCustomError(entry.Result.UserMessage)));
                    }
                    _lastEntryWritten.Add(context.WorkflowID, newCollection);

                    return true;
                }
            }
        }

        /// <summary>
        /// used to trace execptions that orrur in the db local hotfolder code of db lib.
        /// coppied and slightly modified from DbLocalBilling since it has been made public
        /// anyhow but the constructor was anonymous ... wouldn't have been possible to
        /// inherit from DbLocalBilling.BillingTracer!?!?!!!
        /// </summary>
        [global::BasicTools.Logging.Log("HotfolderDb")]
        protected class DbLocalHotFolderTracer : global::BasicTools.TraceBase<DbLocalHotFolderTracer>
        {
            /// <summary>
            /// to crate debug strings
            /// </summary>
            /// <returns>debug string</returns>
            public override string ToString()
            {
                return "DbLocalHotFolder";
            }
        }

        #endregion

        #region CombineFilesException

        public class CombineHFFilesException : Exception
        {
            public CombineHFFilesException() : base() { }
            public CombineHFFilesException(string msg) : base(msg) { }
            public CombineHFFilesException(IQuarorioResult res) : base(res.UserMessage) { }
        }

        #endregion

        #region private fields

        private const int _maxDatabaseRetryCount = 3;
        private const int _allowedNonUIWaitingTime = 30; // seconds [s]

        /// <summary>
        /// named Db3Connector instances
        /// </summary>
        private static readonly ObjectPool2<IDb3Connector> s_db3Connectors =
            new ObjectPool2<IDb3Connector>(() => DbLightExternalPortal.CreateDb3Connector(new CPInterop.Interop()));

        /// <summary>
        /// handle and write workflow protocol informations for `CombineHFFiles` commands.
        /// </summary>
        private readonly IWorkflowProtocol _combineHFFilesStateProtocoler;

        /// <summary>
        /// store recent logs for proceeded protocolled commands per `WorkflowID`,
        /// which allows us to reduce the number of write operations executed onto the disk! 
        /// </summary>
        private readonly RecentLogContainer _recentLogs = new RecentLogContainer();

        /// <summary>
        /// hotfolder interop tools
        /// </summary>
        private readonly HFTools _hfTools;
        private readonly FolderShareUtility _folderUtil = new FolderShareUtility();

        /// <summary>
        /// collects transaction protocol entries for each file combination
        /// and is used by IDbHotFolderInternal.CombineHFFilesError
        /// </summary>
        private FileCombinationContext _currentCombineContext;

        /// <summary>
        /// cache for file-specific data used by FileScanner
        /// </summary>
        private readonly Dictionary<Guid, FileScanContext> _allScanContexts = new Dictionary<Guid, FileScanContext>();

        private readonly object _lockWorkflowCacheAccess = new object();
        private readonly object _lockCombineContextManagement = new object();

        private readonly IWorkflowCache _workflowCache;

        /// <summary>
        /// used to cache access to all db3 infos
        /// </summary>
        private readonly IDbInfoCache _dbInfoCache;

        /// <summary>
        /// collection of all ImageTypesID which are needed for creating ignore files XML
        /// </summary>
        private readonly List<Guid> _imageTypeIDForIgnorePatternCollection = new List<Guid>
        {
            ImageTypes.PDF,
            ImageTypes.PostScript,
            ImageTypes.Photoshop_EPS,
            NativeTypes.Photoshop_DCS
        };

        /// <summary>
        /// uset to trace unusual things
        /// </summary>
        private readonly DbLocalHotFolderTracer _tracer;

        /// <summary>
        /// API som file handling during hot folder registration;
        /// </summary>
        private readonly DbFile _dbFile;

        #endregion

        #region construction

        /// <summary>
        /// constructor using default constructed connection string
        /// </summary>
        public DbLocalHotFolder() : this(new QUARORIOConnectString())
        {
        }

        /// <summary>
        /// constructor with specific connection string.
        /// <param name="connectionString">connection string</param>
        /// </summary>
        public DbLocalHotFolder(ConnectionStringBase connectionString)
            : base(connectionString ?? throw new ArgumentNullException("connectionString is mandatory"))
        {
            _tracer = new DbLocalHotFolderTracer();
            _hfTools = new HFTools();
            HFTools.SetUseAlternativeColorSpace(() =>
            {
                bool useAlternativeColorSpace;
                string val;
                // When the setting is missing, the alternative color space is used. When it
                // exists, only a value that parses as true enables it.
                return !ReadDbInfo("DefaultViewSettings", "DefaultSpotColorSettingsFromPDf", out val)
                       || (bool.TryParse(val, out useAlternativeColorSpace) && useAlternativeColorSpace);
            });
            _workflowCache = EntityCacheFactory.CreateWorkflowCacheWithoutValidation(this);
            _dbInfoCache = DBEntitiesInternal.DbInfo.CreateDbInfoCache;

            _dbFile = new DbFile(Factory, _maxDatabaseRetryCount, _allowedNonUIWaitingTime);

            _combineHFFilesStateProtocoler =
                WorkflowProtocol.WorkflowProtocolerFactory.GetWorkflowProtocoler(
                    Resources.HFService_Protocol_TryImageCreationForFiles,
                    Resources.HFService_Protocol_TryImageCreationForFiles);
            // A missing protocoler is only traced, and DeleteOldAndWriteNewProtocol would then
            // throw.
            if (_combineHFFilesStateProtocoler == null)
                _tracer.Trace(TraceLevels.Error, "_workflowProtocoler is null");
        }

        #endregion

        #region implementation of IDbHotFolder2 methodes

        private FileScanContext GetOrCreateFileContext(Guid hotfolderID)
        {
            FileScanContext scanContext;
            lock (_allScanContexts)
            {
                // Check and insert happen under one lock, so parallel calls for the same hotfolder
                // share a single context.
                if (!_allScanContexts.TryGetValue(hotfolderID, out scanContext))
                {
                    scanContext = new FileScanContext(hotfolderID);
                    _allScanContexts.Add(hotfolderID, scanContext);
                }
            }
            return scanContext;
        }

        /// <summary>
        /// used to start registration of hotfolder files to the system.
        /// If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="hotfolderID">id of the hotfolder to load data for</param>
        /// <returns>true in any case, exceptions won't be swallowed - but handled ..</returns>
        bool IDbHotFolder2.StartHFFile(Guid hotfolderID)
        {
            _tracer.Trace(TraceLevels.Error, "StartHFFile: " + hotfolderID);
            try
            {
                // refresh the network map to ensure that the folder below was renamed are known ;)
                _folderUtil.RefreshNetMap();
                FileScanContext currentScanContext = GetOrCreateFileContext(hotfolderID);
                // The database content is loaded fresh at the start of each round, and files
                // registered afterwards are compared against it.
                List<HFRegisterFile> newContent = _dbFile.Get(hotfolderID);
                currentScanContext.NewRound(newContent);
                return true;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// reports a file to the service for registration. If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="hotfolderID">id of the hotfolder the file will belonging to</param>
        /// <param name="fileName">full file path and name, specified as UNC</param>
        /// <param name="createdTime">the time the file was created in C# DateTime notation, ticks count</param>
        /// <param name="lastModifiedTime">the time the file was last modified in C# DateTime notation, ticks count</param>
        /// <param name="useCreated">specifies if to use created or last modified time for registration</param>
        /// <param name="useModified">
        /// specifies if to register a file as modified if the last modified
        /// time has changed (is different)
        /// </param>
        /// <param name="hfParams">XML serialized version of hotfolder.CleanupSettings</param>
        /// <returns>true or false, exceptions won't be swallowed - but handled ..</returns>
        bool IDbHotFolder2.RegisterHFFile(Guid hotfolderID, String fileName, long createdTime,
            long lastModifiedTime, bool useCreated, bool useModified, String hfParams)
        {
            #region tracing

            _tracer.Trace(TraceLevels.Error, "RegisterHFFile " + fileName);

            #endregion

            try
            {
                IHotfolder hf = (IHotfolder)GenericXmlTypeClassSerializer.LoadXmlFromString(hfParams);
                // Filtered files report success without being registered, so they also count as
                // vanished in StopHFFile if they were known from an earlier round.
                if(IsUnwantedFileForHFRegister(fileName, hf.Filter))
                {
                    #region tracing

                    _tracer.Trace(TraceLevels.Error, "IsUnwantedFileForHFRegister = true");

                    #endregion

                    return true;
                }

                FileScanContext currentScanContext = GetOrCreateFileContext(hotfolderID);
                bool ret = RegisterHFFileIntern(currentScanContext, fileName, createdTime, lastModifiedTime,
                    useCreated, useModified, hf);
                return ret;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// Check if a file is unwanted for HF scanning. 
        /// Usable if instead of HF-full file scan, we use .NET file system watcher to scan for new files.
        /// </summary>
        /// <param name="fileName">Full combined file name, including file extension</param>
        /// <param name="filter">hotfolder filter</param>
        /// <returns>Return true if the file is unwanted according to the settings in filter</returns>
        private bool IsUnwantedFileForHFRegister(string fileName, IFileFilter filter)
        {
            FileInfo fi;
            try
            {
                fi = new FileInfo(fileName);
            }
            catch (Exception ex)
            {
                _tracer.Trace(ex, "DbLocalHotFolder.IsUnwantedFileForHFRegister: " + fileName);
                // A path that FileInfo cannot parse is treated as unwanted instead of failing the
                // scan.
                return true;
            }

            // is hidden so it is accepted from file watcher mechanism, but from legacy file scanner we don't want it
            if ((fi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                return true;

            foreach (string ignoreNameFilter in filter.NameIgnoreFilters)
            {
                // The name filters compare without regard to case, while the prefix and suffix
                // filters below use the default culture-sensitive, case-sensitive comparison.
                if (String.Compare(fi.Name, ignoreNameFilter, true) == 0)
                {
                    return true;
                }
            }

            foreach (string ignorePrefixFilter in filter.PrefixIgnoreFilters)
            {
                if (fi.Name.StartsWith(ignorePrefixFilter))
                {
                    return true;
                }
            }

            foreach (string ignoreAppendixFilter in filter.AppendixIgnoreFilters)
            {
                if (fi.Name.EndsWith(ignoreAppendixFilter))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// used to terminate the regitration of hotfolder files.
        /// If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="hotfolderID">id of the hotfolder to register</param>
        /// <param name="cancelRun">if is false - deletes all files that don't appear in this run</param>
        /// <returns>true in any case, exceptions won't be swallowed - but handled ..</returns>
        bool IDbHotFolder2.StopHFFile(Guid hotfolderID, bool cancelRun)
        {
            _tracer.Trace(TraceLevels.Error, "StopHFFile: " + hotfolderID);
            try
            {
                FileScanContext currentScanContext = GetOrCreateFileContext(hotfolderID);
                // A cancelled run keeps every known file and does not delete the ones missing from
                // this round.
                if (cancelRun)
                {
                    currentScanContext.UpdateAll();
                    return true;
                }

                // Files registered in an earlier round that did not show up in this round count as
                // vanished, and only they are deleted.
                List<Guid> filesWithoutCurrentContext = currentScanContext.GetFilesWithoutCurrentContext();
                // Returns early when nothing vanished, so no transaction is opened.
                if (filesWithoutCurrentContext.Count == 0) return true;

                return
                    TransactionRepeater.Run(false, () =>
                    {
                        using (IDbCommitableModify accessor = Factory.BeginTransaction())
                        {
                            if (!StopHFFile(accessor, filesWithoutCurrentContext)) return false;

                            // commit only if there was something to delete ...
                            accessor.Commit();
                            // The scan cache is updated only after a successful commit, so a
                            // rollback leaves the cache consistent with the database.
                            currentScanContext.RemoveFiles(filesWithoutCurrentContext);

                            return true;
                        }
                    });
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// structural helper for StopHFFile
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="filesWithoutCurrentContext"></param>
        /// <returns></returns>
        private bool StopHFFile(IDbModify accessor, List<Guid> filesWithoutCurrentContext)
        {
            Dictionary<Guid, List<DeleteableEntry>> framesToDelete = new Dictionary<Guid, List<DeleteableEntry>>();
            var selectQuery = ExtraDAL.GetSelectFilesHFQuery(accessor.Adaption, filesWithoutCurrentContext);
            // Returns false, and nothing is deleted, only when the select itself fails. Later
            // delete failures are traced but still return true, so the caller commits.
            if (accessor.Select(selectQuery, reader =>
            {
                int idxHfFrameId = reader.GetOrdinal("HfFrameID");
                int idxJobId = reader.GetOrdinal("JobID");
                int idxJobState = reader.GetOrdinal("JobState");
                int idxNumberOfImageFramesInJob = reader.GetOrdinal("NumberOfImageFramesInJob");

                while (reader.Read())
                {
                    PrintStatus jobState = PrintStatus.NotDefined;
                    if (!reader.IsDBNull(idxJobState))
                    {
                        string jobStateString = reader.GetString(idxJobState);
                        if (!String.IsNullOrEmpty(jobStateString))
                        {
                            PrintStatus jobStateTmp;
                            if (Enum.TryParse<PrintStatus>(jobStateString, out jobStateTmp))
                                jobState = jobStateTmp;
                        }
                    }

                    // Any state that fails to parse, or that is null or empty, stays NotDefined,
                    // so such jobs count as deletable.
                    bool isJobToDelete =
                        jobState == PrintStatus.Controlled || jobState == PrintStatus.TicketFailed
                        || jobState == PrintStatus.TicketFailedToChange
                        || jobState == PrintStatus.TicketFailedToUse || jobState == PrintStatus.NotDefined
                        || jobState == PrintStatus.Printed_P1 || jobState == PrintStatus.Printing_P1;

                    DeleteableEntry entry = new DeleteableEntry()
                    {
                        FrameId = reader.IsDBNull(idxHfFrameId) ? Guid.Empty : reader.GetGuid(idxHfFrameId),
                        JobId = reader.IsDBNull(idxJobId) ? Guid.Empty : reader.GetGuid(idxJobId),
                        IsJobToDelete = isJobToDelete,
                        NumberOfImageFramesInJob = reader.IsDBNull(idxNumberOfImageFramesInJob)
                            ? 0
                            : reader.GetInt32(idxNumberOfImageFramesInJob)
                    };

                    List<DeleteableEntry> values;
                    // Rows are grouped by job ID, so the row count per job can be compared with
                    // NumberOfImageFramesInJob in DeleteRelatedFramesAndJobs.
                    if (framesToDelete.TryGetValue(entry.JobId, out values))
                        values.Add(entry);
                    else
                    {
                        values = new List<DeleteableEntry>() { entry };
                        framesToDelete.Add(entry.JobId, values);
                    }
                }
                return true;
            }))
            {
                var deleteQuery = ExtraDAL.GetDeleteFilesHfQuery(accessor.Adaption, filesWithoutCurrentContext);
                // The file-image links are deleted before the frames and jobs, and the files
                // themselves are deleted last. A negative result is only traced and does not abort
                // the transaction.
                if (accessor.Delete(deleteQuery) < 0)
                    _tracer.Trace(TraceLevels.Error, "StopHFFile: Delete file image failed.");

                // delete associated Discarded frames and Jobs
                DeleteRelatedFramesAndJobs(accessor, framesToDelete);

                // the files we took out the frames for, has to be deleted
                if (!DbFileAccess.DeleteFiles(accessor, filesWithoutCurrentContext))
                    _tracer.Trace(TraceLevels.Error, "StopHFFile: Delete files failed.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// used to start file typing of hotfolder files.
        /// If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="hotfolderID">id of the hotfolder that shall be typen</param>
        /// <param name="fileXML">receive file xmld, to be types by the service</param>
        /// <returns>true in any case, exceptions won't be swallowed - but handled ..</returns>
        bool IDbHotFolder2.StartHFType(Guid hotfolderID, ref string fileXML)
        {
            #region tracing

            _tracer.Trace(TraceLevels.Error, "StartHFType: " + hotfolderID);

            #endregion

            try
            {
                bool ret = TransactionRepeater.Run(false, ref fileXML, (ref string localFileXML) =>
                {
                    using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                    {
                        return StartHFType(accessor, hotfolderID, ref localFileXML);
                    }
                });
                return ret;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// structural helper for StartHFType
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="hotfolderID"></param>
        /// <param name="fileXML"></param>
        /// <returns></returns>
        private bool StartHFType(IDbReadonly selector, Guid hotfolderID, ref string fileXML)
        {
            using (DataSet ds = DbFileAccess.GetHotfolderWatch(selector, hotfolderID))
            {
                // A null data set returns false, and fileXML is left unchanged.
                if (ds == null) return false;
                DbOrderFile dbOrder = new DbOrderFile();
                IDbField2Model ch = selector.Adaption.FieldCast.Item1;

                List<OrderFile> orderFiles
                    = dbOrder.Get(selector, hotfolderID);
                XmlTextWriterString wrt = new XmlTextWriterString();
                wrt.WriteStartDocument();
                wrt.WriteStartElement("FilesWithoutType");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Guid id = ch.Cast<Guid>(dr["ID"]);
                    String url = ch.Cast<String>(dr["URL"]);
                    int stat = ch.Cast<int>(dr["Status"]);
                    wrt.WriteStartElement("File");
                    wrt.WriteElementString("ID", id.ToString());
                    wrt.WriteElementString("URL", url);
                    wrt.WriteElementString("Status", stat.ToString());
                    // The order is matched by trimmed, lower-cased path, and only the first match
                    // is used.
                    OrderFile orderFile = orderFiles.Find(o =>
                        o.FilePath.Trim().ToLower() == url.Trim().ToLower());
                    if (orderFile != null)
                    {
                        String orderXml =
                            GenericXmlTypeClassSerializer.SaveXmlToInnerString(orderFile);
                        wrt.WriteStartElement("Order");
                        wrt.WriteRaw(orderXml);
                        wrt.WriteEndElement();
                    }
                    wrt.WriteEndElement();
                }
                wrt.WriteEndElement();
                wrt.WriteEndDocument();
                wrt.Close();
                fileXML = wrt.GetXml();
            }
            return true;
        }

        /// <summary>
        /// used to file typing of a given hotfolder file.
        /// If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="fileID">is of the file typing to
        /// <param name="workflowID">id of the workflow asigned to the processed file</param>
        /// <param name="fileParams">xml file params, serialized version of IFileBase.Parameters</param>
        /// <param name="fileStatus">status the file will receive</param>
        /// <returns>true in any case, exceptions won't be swallowed - but handled ..</returns>
        bool IDbHotFolder2.TypeHFFile(Guid fileID, Guid workflowID, String fileParams, int fileStatus)
        {
            try
            {
                // The cast does not check the value, so an int with no matching member is stored
                // as it is.
                FileStatus fileStat = (FileStatus)fileStatus;

                #region tracing

                _tracer.Trace(TraceLevels.Error, "TypeHFFile: "
                    + fileID + " " + workflowID + " " + fileStat);

                #endregion

                #region Check if the number of channels exceeds the supported max number of channels

                if (!String.IsNullOrEmpty(fileParams))
                {
                    try
                    {
                        XmlDocument xmlDocParameters = new XmlDocument();
                        xmlDocParameters.LoadXml(fileParams);
                        XmlNodeList channels = xmlDocParameters.SelectNodes("Properties/page/colors/color");
                        // Files with more than 128 color channels are stored with empty parameters
                        // and InvalidPageNumber. An XML parse error is only traced, and the
                        // parameters are kept as they were.
                        if (channels.Count > 128)
                        {
                            fileParams = string.Empty;
                            fileStat = FileStatus.InvalidPageNumber;
                            _tracer.Trace(TraceLevels.Error, "Too much channels found in file " + fileID);
                        }
                    }
                    catch (Exception e) { _tracer.Trace(e, ""); }
                }

                #endregion

                if (!_dbFile.UpdateFile(fileID, fileStat, workflowID, fileParams))
                {
                    _tracer.Trace(TraceLevels.Error, "TypeHFFile: Update file failed.");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// used to terminate the typing of hotfolder-files.
        /// The calls remains unimplemented, but a trace statement will be recorded!
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <returns>true</returns>
        bool IDbHotFolder2.StopHFType()
        {
            #region tracing

            _tracer.Trace(TraceLevels.Error, "StopHFType");

            #endregion

            return true;
        }

        /// <summary>
        /// used initiate the collecting of hotfolder-files.
        /// If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="workflowID">id of the workflow to process</param>
        /// <param name="hotfolderID">id of the hotfloder for the given workspace and hotfolder-type</param>
        /// <param name="fileXMLUsePattern">a exported xml serializde version of the complete hotfoldre combine content</param>
        /// <param name="fileXMLIgnorePattern">a exported xml serialized version of the complete hotfoldre combine content</param>
        /// <returns>true or a raised exception</returns>
        bool IDbHotFolder2.StartHFCombine(Guid workflowID, Guid hotfolderID, ref string fileXMLUsePattern,
            ref string fileXMLIgnorePattern)
        {
            #region tracing

            _tracer.Trace(TraceLevels.Error, "StartHFCombine: " + workflowID
                + " " + hotfolderID);

            #endregion

            HFCombineFileCollection hFCombineFileCollectionUsePattern, hFCombineFileCollectionIgnorePattern;
            bool ret = StartHFCombine(workflowID, hotfolderID, out hFCombineFileCollectionUsePattern, out hFCombineFileCollectionIgnorePattern);
            fileXMLIgnorePattern = hFCombineFileCollectionIgnorePattern.GetXml();
            fileXMLUsePattern = hFCombineFileCollectionUsePattern.GetXml();
            return ret;
        }

        public bool StartHFCombine(Guid workflowID, Guid hotfolderID, out HFCombineFileCollection patternFiles,
            out HFCombineFileCollection filesToIgnore)
        {
            try
            {
                lock (_lockCombineContextManagement) _currentCombineContext = new FileCombinationContext(workflowID);
                StartHFCombineIntern(workflowID, hotfolderID, out patternFiles, out filesToIgnore);
                return true;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// Reads the files of the hotfolder that wait for the workflow to combine them (typed,
        /// combined or ready to combine) and splits them into the files the pattern combines and
        /// the files it ignores (untyped, of an ignored type, or proofs whose parts are not all
        /// there).
        /// </summary>
        private void StartHFCombineIntern(Guid workflowID, Guid hotfolderID, out HFCombineFileCollection patternFiles,
            out HFCombineFileCollection filesToIgnore)
        {
            patternFiles = new HFCombineFileCollection();
            filesToIgnore = new HFCombineFileCollection();

            IWorkflow workflow;
            lock (_lockWorkflowCacheAccess) workflow = _workflowCache.Get(workflowID);
            bool isSmartWorkflow = IsSmartWorkflow(workflow);

            List<HFCombineFile> files = TransactionRepeater.Run(new List<HFCombineFile>(), () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    return DbFileAccess.GetForStartHFCombine(selector, workflowID, hotfolderID, isSmartWorkflow);
                }
            });

            foreach (HFCombineFile file in files)
            {
                if (IsFileToIgnore(file, files))
                    filesToIgnore.Add(file);
                else
                    patternFiles.Add(file);
            }
        }

        /// <summary>
        /// structural helper for StartHFCombine
        /// all Proof files need to have same attributes;
        /// For a proof we need to obtain al files which are part of this proof;
        /// </summary>
        private bool IsProofFileToIgnore(HFCombineFile proofFile, List<HFCombineFile> allFiles)
        {
            try
            {
                XmlDocument pdPageFrameAsDoc = new XmlDocument();
                pdPageFrameAsDoc.LoadXml(proofFile.paramsStr);
                XmlNodeList files = pdPageFrameAsDoc.SelectNodes("Properties/page/files/file");
                foreach (XmlNode file in files)
                {
                    HFCombineFile dependentFile = allFiles.Find(x => x.filePathName.ToLower().EndsWith(file.InnerText.ToLower()));
                    // A proof is ignored when any file it refers to is missing, untyped, or of one
                    // of the ignore-pattern types. The match is by case-insensitive path suffix.
                    if (dependentFile == null || !dependentFile.typeID.HasValue || _imageTypeIDForIgnorePatternCollection.Contains(dependentFile.typeID.Value))
                        return true;
                }
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.Log(ex);
                // Parameters that cannot be parsed cause the proof to be ignored rather than
                // combined.
                return true;
            }
            return false;
        }

        /// <summary>
        /// structural helper for StartHFCombine
        /// </summary>
        /// <param name="file"></param>
        /// <param name="allFiles"></param>
        /// <returns></returns>
        private bool IsFileToIgnore(HFCombineFile file, List<HFCombineFile> allFiles)
        {
            // Untyped files are always ignored.
            if (!file.typeID.HasValue) return true;
            if (file.typeID == ImageTypes.Proof) return IsProofFileToIgnore(file, allFiles);
            return _imageTypeIDForIgnorePatternCollection.Contains(file.typeID.Value);
        }

        private bool IsSmartWorkflow(IWorkflow workflow)
        {
            if (workflow?.Filter == null)
                return false;

            var fileTypes = workflow.Filter.FileFormatFilterCollection;
            if (fileTypes.Count <= 0)
                return false;

            return fileTypes.Contains(ImageTypes.Proof);
        }

        private bool IsHasTypeStateNeeded(IWorkflow workflow, HFCombineFile file)
        {
            if (workflow?.Filter == null)
                return false;

            if (file.stat != FileStatus.Typed || file.typeID == null)
                return false;

            var fileTypes = workflow.Filter.FileFormatFilterCollection;
            if (fileTypes.Count == 0)
                return false;

            // This fixed type ID is checked against the BarcoLen filter entry instead of its own
            // ID.
            if (file.typeID.Value == new Guid("C33C1CB1-8698-4153-B2D5-F66C1704684C"))//Workaround for Eps LEN
            {
                if (!fileTypes.Contains(ImageTypes.BarcoLen))
                    return false;
            }
            else
            {
                if (!fileTypes.Contains(file.typeID.Value))
                    return false;
            }

            if (!IsSmartWorkflow(workflow))
            {
                // Non-smart workflows always wait for the separation timeout. Smart workflows skip
                // the wait only for PDF and TIFF.
                if (!HasSeparationTimeOut(workflow, new FileInfo(file.filePathName)))
                    return false;
            }
            else
            {
                List<Guid> fileTypeIdWithSeparationTimetout = new List<Guid> { ImageTypes.PDF, ImageTypes.Tiff };
                if (!fileTypeIdWithSeparationTimetout.Contains(file.typeID.Value) && !HasSeparationTimeOut(workflow, new FileInfo(file.filePathName)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// creates a proof xml file.
        /// </summary>
        /// <param name="workflowID"></param>
        /// <param name="patternID"></param>
        /// <param name="filesXML"></param>
        /// <param name="pageNumber"></param>
        /// <param name="isRecognized"></param>
        /// <param name="proofFileXml"></param>
        /// <returns></returns>
        bool IDbHotFolder2.CreateProofXml(Guid workflowID,
            Guid patternID, string filesXML, int pageNumber, out bool isRecognized, ref string proofFileXml)
        {
            // The out and ref values are set first, so every return path, including exceptions,
            // yields an empty XML.
            proofFileXml = String.Empty;

            try
            {
                using (var obj = s_db3Connectors.Alloc())
                {
                    using (var context = Factory.BeginReadOnlyAccess())
                    {
                        context.RetryMax = _maxDatabaseRetryCount;
                        context.CommandTimeOut = _allowedNonUIWaitingTime;

                        var workflow = _workflowCache.Get(workflowID);
                        var env = new FilesCombinerEnvironment(this, context, _pathTranslator, _jobTreeAccessor,
                            obj, UnitHlp, _dbInfoCache);
                        var result =
                            ProofXmlCreator.CreateProofXml(env, workflow, patternID,
                                filesXML, pageNumber, out isRecognized, out proofFileXml);
                        if (!(result.Succeeded))
                        {
                            global::BasicTools.Logging.Logging.Log(result);
                            LogException(
                                new CombineHFFilesException(),
                                "failed FilesCombiner.CreateProofXmlIntern(" + filesXML);
                            return false;
                        }
                    }
                }

                // this looks double with code in CombineHFFilesError, but it is needed if we have not
                // called CombineHFFiles on some of the items we are having in the filesXML, but
                // StartHFCombine has already issued (improperly) Write operations onto the db so to 
                // comply with the requierments of workflow automation developers within QUARORIO.
                using (var accessor = Factory.BeginTransaction())
                {
                    accessor.RetryMax = _maxDatabaseRetryCount;
                    accessor.CommandTimeOut = _allowedNonUIWaitingTime;

                    String postAction = FrameDbUtil.GetPostActionFromWorkflow(accessor, workflowID);

                    FileImageCollection filesCollection = new FileImageCollection(filesXML);
                    // The files are marked Imposed even when CombineHFFiles never ran for them. A
                    // single failed update drops the whole transaction.
                    foreach (FileImage fileImage in filesCollection)
                    {
                        if (!DbFileAccess.UpdateFileStatus(accessor, fileImage.FileID, FileStatus.Imposed, postAction))
                        {
                            _tracer.Log(new CombineHFFilesException(), "Update file failed: accessor.Update(tblFile)" + filesXML);
                            return false;
                        }
                    }
                    accessor.Commit();
                }
            }
            catch (Exception e)
            {
                global::BasicTools.Logging.Logging.Log(e, ColorProofProductThread.Red, "Catched, operation considered to be failed.");
                // Any exception is reported as a false return instead of being rethrown, unlike
                // the other interface methods.
                isRecognized = false;
                return false;
            }
            return true;
        }

        private struct DeleteableEntry
        {
            public Guid FrameId;
            public Guid JobId;
            public int NumberOfImageFramesInJob;
            public bool IsJobToDelete;
        }


        /// <summary>
        /// used to log an error/abort on the hotfolder-combine operation (so basically the call CombineHFFiles has never been finished).
        /// Every cleanup that needs to be done on this stage may be covert, but if any process fails an exception should be thrown anyhow!
        /// The data aggregated within the caches of the service should be cleaned in advance before issuing a new pattern recognition run.
        /// </summary>
        /// <param name="filesXML">original file xml as passed to IDbHotFolder2.CombineHFFiles, in case we want to adjust the statusses (e.g. "aborted"?)</param>
        /// <returns>false if the status of the full workflow (or anything that's necessary to comply to this first level of abort) could not be set to "aborted" or something!?</returns>
        bool IDbHotFolder2.CombineHFFilesError(string filesXML)
        {
            #region tracing

            _tracer.Trace(TraceLevels.Error, "CombineHFFilesError");

            #endregion

            try
            {
                return TransactionRepeater.Run(false, () =>
                {
                    // sr-17.06.2009 workaround: set current language to base: no explicitely given culture settings in DateTime.Parse(...,IFormat), or double.Parse(..)
                    QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();

                    using (IDbCommitableModify accessor = Factory.BeginTransaction())
                    {
                        accessor.RetryMax = _maxDatabaseRetryCount;
                        accessor.CommandTimeOut = _allowedNonUIWaitingTime;
                        if (!CombineHFFilesInvalidPageNumber(accessor, filesXML)) return false;
                        accessor.Commit();
                        return true;
                    }
                });
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// New round of pattern recognition is needed to ensure that always a valid set of workflows is used!
        /// </summary>
        /// <returns>true</returns>
        bool IDbHotFolder2.NextRoundHF()
        {
            _workflowCache.NextRound();
            _dbInfoCache.NextRound();
            return true;
        }

        /// <summary>
        /// cmputes preview xml
        /// </summary>
        /// <param name="previewXmlList">gather file preview informations computed during a single call of CombineHFFiles</param>
        /// <returns>resulting xml string</returns>
        private string CreatePreviewXml(List<string> previewXmlList)
        {
            XmlTextWriterString xmlString = new XmlTextWriterString();
            xmlString.WriteStartDocument();
            xmlString.WriteStartElement("Previews");
            foreach (string doc in previewXmlList)
            {
                // Empty previews are skipped. The rest are inserted as raw XML, so each must be a
                // well-formed fragment.
                if (!String.IsNullOrEmpty(doc)) xmlString.WriteRaw(doc);
            }
            xmlString.WriteEndElement();
            xmlString.WriteEndDocument();
            xmlString.Close();
            return xmlString.GetXml();
        }

        /// <summary>
        /// merges pages to this ID
        /// </summary>
        /// <param name="workflowID">workflow the pages belongs to</param>
        /// <param name="patternID">class to do pattern recognition</param>
        /// <param name="filesXML">files and pages which to be merged</param>
        /// <param name="pageNumber"> page to merge, start by 0 </param>
        /// <returns>true in any cases exception won't be swalled out.</returns>
        bool IDbHotFolder2.CombineHFFiles(Guid workflowID, Guid patternID, string filesXML,
            out Guid newFrameID, ref string imageTreeXml, int pageNumber)
        {
            #region tracing

            _tracer.Trace(TraceLevels.Error, "CombineHFFiles: " + workflowID
                + " " + patternID);

            #endregion

            try
            {
                return TransactionRepeater.Run(false, ref imageTreeXml, out newFrameID, (ref string localImageTreeXml, out Guid localNewFrameID) =>
                {
                    // sr-17.06.2009 workaround: set current language to base: no explicitely given culture settings in DateTime.Parse(...,IFormat), or double.Parse(..)
                    LanguageUtil.SetThreadLanguage();
                    // A page number of -1 marks the files as InvalidPageNumber instead of
                    // combining them.
                    if (-1 == pageNumber)
                    {
                        localNewFrameID = Guid.Empty;
                        using (IDbCommitableModify accessor = Factory.BeginTransaction())
                        {
                            accessor.RetryMax = _maxDatabaseRetryCount;
                            accessor.CommandTimeOut = _allowedNonUIWaitingTime;
                            if (!CombineHFFilesInvalidPageNumber(accessor, filesXML)) return false;
                            accessor.Commit();
                            return true;
                        }
                    }
                    else
                    {
                        // make sure we have a workflow protocol container available.
                        FileCombinationContext currentCombineContext = null;
                        lock (_lockCombineContextManagement)
                        {
                            // When no context is set, CombineHFFilesIntern fails with a null
                            // reference on its first log entry.
                            currentCombineContext = _currentCombineContext;
                        }

                        return CombineHFFilesIntern(currentCombineContext, workflowID, patternID, filesXML, out localNewFrameID, ref localImageTreeXml, pageNumber);
                    }
                });
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }
        
        /// <summary>
        /// structural helper for CombineHFFiles
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="filesXML"></param>
        /// <returns></returns>
        private bool CombineHFFilesInvalidPageNumber(IDbModify accessor, string filesXML)
        {
            FileImageCollection filesCollection = new FileImageCollection(filesXML);

            foreach (FileImage fileImage in filesCollection)
            {
                // A failure on any file leaves all of them unchanged, because the caller commits
                // only on true.
                if (!DbFileAccess.UpdateFileStatus(accessor, fileImage.FileID, FileStatus.InvalidPageNumber, string.Empty))
                {
                    _tracer.Log(new CombineHFFilesException(), "Update file failed: _executor.Update(tblFile)" + filesXML);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// structural helper for CombineHFFiles
        /// </summary>
        /// <param name="filesXML"></param>
        /// <param name="newFrameID"></param>
        /// <param name="imageTreeXml"></param>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        private bool CombineHFFilesIntern(FileCombinationContext context, Guid workflowID,
            Guid patternID, string filesXML, out Guid newFrameID, ref string imageTreeXml, int pageNumber)
        {
            newFrameID = Guid.Empty;
            imageTreeXml = String.Empty;

            // The entry is written before any work starts, so the log is never empty once a
            // combine was attempted.
            context.AddLogEntry(new WorkflowProtocolEntry(DateTime.Now, workflowID,
                QuarorioResultFactory.GetSuccess(Resources.HFService_Protocol_CombineHFFilesEnter)));

            using (var obj = s_db3Connectors.Alloc())
            {
                // this section has been made threadsafe, since in former implementations
                // it was very likely that different threads endlessly request workflow information
                // if the workflow has been changed within the same round.
                // this has to be avoided cause it is very time comsuming, because the workflow cache
                // is not available and a new fetch of workflow information from db has to be triggered!
                //
                // if the problem occours that the cached content is not up to date due to changes within the same round
                // in another thread, it is possible to trigger a validation round, or to remove the content from 
                // cache!

                IWorkflow workflow = null;
                // The lock keeps parallel calls in the same round from fetching the workflow
                // repeatedly when the cache has no entry for it.
                lock (_lockWorkflowCacheAccess) workflow = _workflowCache.Get(workflowID);
                if (workflow == null)
                {
                    global::BasicTools.Logging.Logging.Log(new CombineHFFilesException(), ColorProofProductThread.Red, "workflow is null");
                    return false;
                }

                List<FilesCombiner.FrameEntry> frameIDList;
                using (IDbCustomizeableReadonly accessor = Factory.BeginReadOnlyAccess())
                {
                    accessor.RetryMax = _maxDatabaseRetryCount;
                    accessor.CommandTimeOut = _allowedNonUIWaitingTime;
                    var env = new FilesCombinerEnvironment(this, accessor, _pathTranslator, _jobTreeAccessor, obj, UnitHlp,
                        _dbInfoCache);
                    List<string> previewXmlList;
                    if (!FilesCombiner.CombineFilesIntern(env, context, filesXML, pageNumber,
                        patternID, workflow, out frameIDList, out previewXmlList))
                    {
                        LogException(new CombineHFFilesException(), "FilesCombiner.CombineFilesIntern(" + filesXML);
                        return false;
                    }
                    imageTreeXml = CreatePreviewXml(previewXmlList);
                }

                // When no frames were produced, true is returned with no database writes and the
                // file status is left unchanged.
                if (frameIDList.Count == 0)
                {
                    LogException(new CombineHFFilesException(), "frameIDList.Count == 0" + filesXML);
                    return true;	// optimization fuer C++ Client im Standardoperationsmodus der HotFolder
                }

                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    accessor.RetryMax = _maxDatabaseRetryCount;
                    accessor.CommandTimeOut = _allowedNonUIWaitingTime;

                    // tblImageFrame ist fertig, nun tblFileImage schreiben:

                    foreach (FilesCombiner.FrameEntry frameEntry in frameIDList)
                    {
                        // All frames must be written before any file-image link that refers to
                        // them. The first failure returns before the commit, so the whole
                        // transaction is dropped.
                        IQuarorioResult res = FrameDbUtil.WriteFrame(accessor, frameEntry.FrameXml, workflowID);
                        if (!res.Succeeded)
                        {
                            LogException(new CombineHFFilesException(), "FC.CFI FrameDbUtil.WriteFrame");
                            if (res.NestedResults != null && res.NestedResults.Count > 0)
                                LogException(new CombineHFFilesException(res.NestedResults[0].UserMessage), "inner exception info");
                            return false;
                        }
                    }

                    //the imaging action of the workspace
                    String postAction = FrameDbUtil.GetPostActionFromWorkflow(accessor, workflowID);

                    FileImageCollection filesCollection = new FileImageCollection(filesXML);
                    foreach (FileImage fileImage in filesCollection)
                    {
                        // Every file page is linked to every frame produced. The file status is
                        // set once per frame, and every pass sets the same value.
                        foreach (FilesCombiner.FrameEntry usedFrame in frameIDList)
                        {
                            var fg = ExtraDAL.FileDAL.GetInsertIfNeededStatement(accessor.Adaption, usedFrame.Id, fileImage.FileID, fileImage.FilePageNo);

                            if (accessor.Insert(fg) < 0)
                            {
                                _tracer.Log(new CombineHFFilesException(), "Insert file failed.: accessor.Insert(tblFileImg)" + filesXML);
                                return false;
                            }
                            if (!DbFileAccess.UpdateFileStatus(accessor, fileImage.FileID, FileStatus.Combined, postAction))
                            {
                                _tracer.Log(new CombineHFFilesException(), "Update file failed.: accessor.Update(tblFile)" + filesXML);
                                return false;
                            }
                        }
                    }
                    accessor.Commit();
                }
                // Only the first frame's ID is returned to the caller, even when several frames
                // were produced.
                if (frameIDList.Count != 0) newFrameID = frameIDList[0].Id;
            }
            return true;
        }

        /// <summary>
        /// used to end file collecting for hotfolder-files.
        /// If any process fails an exception will be thrown and the data will not be committed.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="statusString">message string from the server which needs to be protocolled.</param>
        /// <param name="isError">flags if the statoc call of if calling CombineHFFilesIntern has failed</param>
        /// <returns>true in any cases, exception won't be swallowd.</returns>
        bool IDbHotFolder2.StopHFCombine(String statusString, bool isError)
        {
            _tracer.Trace(TraceLevels.Error, "StopHFCombine: " + statusString);
            try
            {
                // use the context of the current file combination
                FileCombinationContext context = null;
                // The context is copied under the lock, but the entries are added and read outside
                // it.
                lock (_lockCombineContextManagement) context = _currentCombineContext;

                // make sure to add the error information (message) into the context of the file combination
                // -> prior to the call if any is passed to this function.
                if (isError)
                {
                    // If no StartHFCombine has set a context, context is null here and this
                    // throws.
                    context.AddLogEntry(new WorkflowProtocolEntry(DateTime.Now, context.WorkflowID,
                        QuarorioResultFactory.GetCustomError(statusString)));
                }


                // Error logs are written only when their entry count differs from the last error
                // log written for the workflow, which cuts repeated writes. A successful log is
                // always written.
                if (context.HasErrorInLog())
                {
                    // protocol only if the error message flow differs from the last one recorded!
                    if (_recentLogs.IsNewErrorGraph(context))
                    {
                        DeleteOldAndWriteNewProtocol(context);
                    }
                }
                else
                {
                    // always write a success or pop.count message.
                    DeleteOldAndWriteNewProtocol(context);
                }

                // set the current context to null so no entries will be protocolled for `HF Protocol`
                // on a file combination after this call.
                lock (_lockCombineContextManagement) _currentCombineContext = null;

                return true;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// used to query page counts for given hotfolder files.
        /// Override this with care!!!
        /// If overridden please call the implementation in the main assembly to ensure
        /// that all data will remain within cache!
        /// </summary>
        /// <param name="file">the file to query</param>
        /// <param name="patternID">the id of the pattern-type to query with: usually unidentified - but maybe specified later on?</param>
        /// <param name="pageCount">the page count to return</param>
        /// <param name="pageNumbers">the page-number to return</param>
        /// <param name="imagesXml">the xml equivalent of the to discover page per page attributes</param>
        void IDbHotFolder2.GetPageCount(string file, Guid patternID, out int pageCount, out string[] pageNumbers,
            out String imagesXml)
        {
            #region tracing
            _tracer.Trace(TraceLevels.Error, "GetPageCount: " + file);
            #endregion

            try
            {
                Dictionary<String, IPageSelectionInfo> files = new Dictionary<string, IPageSelectionInfo>();
                if (!String.IsNullOrEmpty(file)) files.Add(file, null);

                string dbConfig = ManagedDbEntities.GetDbFileSettings(Factory);
                _hfTools.GetPageCount(files, patternID, dbConfig, out pageCount, out pageNumbers, out imagesXml);
                if (pageCount > 128)
                {
                    FileCombinationContext context = null;
                    lock (_lockCombineContextManagement) context = _currentCombineContext;
                    context.AddLogEntry(new WorkflowProtocolEntry(DateTime.Now, context.WorkflowID,
                        QuarorioResultFactory.GetSuccess(string.Format(Resources.WFProtocol_ToMuchPagesInImageFile, file))));
                }
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// translates a time from C# format to db format adjusting properly
        /// the granularity and handling invalid values by correcting them
        /// </summary>
        /// <param name="time">Some C# time that need adjustion</param>
        /// <returns>the equivelent db adjusted time</returns>
        private DateTime Translate(long time)
        {
            // Truncates the tick count to whole multiples of 100000 ticks (10 ms), so a time read
            // from the file system compares equal to the value stored in the database. Example:
            // 637000000012345678 becomes 637000000012300000.
            time = (time / 100000) * 100000;
            DateTime t = new DateTime(time);
            // Values outside the SQL datetime range are clamped to its limits instead of failing
            // on insert, so a tick count of 0 is stored as the SQL minimum date.
            if (t < System.Data.SqlTypes.SqlDateTime.MinValue) return System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            else if (t > System.Data.SqlTypes.SqlDateTime.MaxValue) return System.Data.SqlTypes.SqlDateTime.MaxValue.Value;
            return t;
        }

        /// <summary>
        /// structural helper for RegisterHFFile
        /// </summary>
        /// <param name="currentScanContext"></param>
        /// <param name="fileName"></param>
        /// <param name="createdTime"></param>
        /// <param name="lastModifiedTime"></param>
        /// <param name="useCreated"></param>
        /// <param name="useModified"></param>
        /// <param name="hf"></param>
        /// <returns></returns>
        private bool RegisterHFFileIntern(FileScanContext currentScanContext, string fileName, long createdTime,
            long lastModifiedTime, bool useCreated, bool useModified, IHotfolder hf)
        {
            String url = _folderUtil.GetURLFromPath(fileName);
            DateTime created = Translate(createdTime);
            DateTime modified = Translate(lastModifiedTime);

            // fetch the old file info
            HFRegisterFile oldFile = currentScanContext.GetFile(url, useCreated, created);

            if (oldFile != null)
            {
                // A changed modification time takes precedence. Only an unchanged file still in
                // Registered status is re-registered as changed.
                if (oldFile.LastModified != modified)
                {
                    if (!_dbFile.RegisterModifiedFile(oldFile, modified, useModified, fileName, JobProtocoler))
                    {
                        return false;
                    }
                }
                else
                {
                    if (oldFile.stat == FileStatus.Registered)
                    {
                        if (!_dbFile.RegisterChangedFile(oldFile)) return false;
                    }
                }
            }
            else
            {
                #region tracing

                _tracer.Trace(TraceLevels.Error, "RegisterHFFileIntern new " + currentScanContext.HotfolderID + " " + fileName);

                #endregion

                #region create/register a new file

                String cleanupSettings = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(hf.CleanupSettings);
                HFRegisterFile newHfFile = new HFRegisterFile()
                {
                    HotfolderID = currentScanContext.HotfolderID, 
                    URL = url, 
                    id = Guid.NewGuid(), 
                    Created = created, 
                    LastModified = modified, 
                    stat = FileStatus.Registered
                };
                oldFile = newHfFile;
                
                if (!_dbFile.RegisterNewFile(oldFile, cleanupSettings)) return false;
                #endregion
            }
            // The cache is updated only after the database write succeeded, so a failed
            // registration still counts as unseen in this round.
            currentScanContext.UpdateFile(oldFile);
            return true;
        }

        /// <summary>
        /// clensing jobs and frames cassociated to HF files
        /// to be deleted after the HF file itself.
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="framesToDelete"></param>
        private void DeleteRelatedFramesAndJobs(IDbModify accessor, Dictionary<Guid, List<DeleteableEntry>> framesToDelete)
        {
            foreach (var entries in framesToDelete)
            {
                // A job is deleted as a whole only when it has a non-empty ID, its state allows
                // deletion, and every image frame of the job is among the frames being removed.
                // Example: a job with NumberOfImageFramesInJob = 3 and only 2 matching rows keeps
                // the job and deletes just those 2 frames.
                if (entries.Key != Guid.Empty && entries.Value[0].IsJobToDelete && entries.Value[0].NumberOfImageFramesInJob == entries.Value.Count)
                {
                    DbJob job = new DbJob(Factory, JobProtocoler, _jobTreeAccessor, UnitHlp, _pathTranslator);
                    // The result of the job deletion is not checked, so a failed job delete does
                    // not stop the remaining deletions or the commit.
                    IQuarorioResult res = job.DeleteJobWithProtocol(accessor, entries.Key);
                }
                else
                {
                    // Rows grouped under Guid.Empty (files without a job) always take this path. A
                    // frame ID of Guid.Empty is passed to DeleteFrame as it is.
                    foreach (var val in entries.Value)
                    {
                        if (!FrameDbUtil.DeleteFrame(accessor, val.FrameId, false).Succeeded)
                        {
                            _tracer.Trace(TraceLevels.Error, String.Format("{0}: {1}: {2}", "DeleteRelatedFramesAndJobs", val.FrameId, "Delete frame failed."));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Return if in a workflow were not encountered any files in the last time (specified in the workflow parameters; usally 3 seconds).
        /// </summary>
        /// <param name="workflowInst">Worflow which contains a timeout variable, which normally by default is 30 sec for server³ and 1 sec for server_ultra</param>
        /// <param name="nf">The files was created in the server. Related to this variable was computed the boolean value which is returned.</param>
        /// <returns>Return true if the file was not modified over 3 seconds, else return false.</returns>
        private bool HasSeparationTimeOut(IWorkflow workflowInst, FileInfo nf)
        {
            FileInfo file = nf;
            DateTime FileCreateTime = file.CreationTime;
            DateTime CurrentTime = System.DateTime.Now;
            int nSeapatatorTimeout = 3;
            if (workflowInst.InputSeparation != null) nSeapatatorTimeout = workflowInst.InputSeparation.SeparationTimeout;

            // The timeout is limited to 1 to 3 minutes: 0 becomes the default of 3, and anything
            // above 3 is capped at 3. Negative values pass through unchanged.
            if (nSeapatatorTimeout == 0) nSeapatatorTimeout = 3;
            else if (nSeapatatorTimeout > 3) nSeapatatorTimeout = 3;

            TimeSpan ts = new TimeSpan(CurrentTime.Ticks - FileCreateTime.Ticks);
            // Compared in minutes against the creation time. Example: with a timeout of 3, a file
            // created 2.5 minutes ago has no separation timeout yet, so this returns false.
            if (ts.TotalMinutes <= nSeapatatorTimeout) return false;

            return true;
        }

        /// <summary>
        /// used to write protocol entries from a context container for a specific `WorkflowProtocolSinkHF` object.
        /// also removes all entries for the previously written workflow protocols. It is expected that old 
        /// workflow protocols will not survive the failure or the success of StartHFCombine ...CombineHFFiles ... StopHFCombine.
        /// </summary>
        /// <param name="context">context in which the entries have been recorded during a file combination transaction</param>
        private void DeleteOldAndWriteNewProtocol(FileCombinationContext context)
        {
            TransactionRepeater.Run(TransactionRepeater.EscalateException, () =>
            {
                using (var accessor = Factory.BeginTransaction())
                {
                    // remove the last workflow protocol entries for this work flow.
                    IQuarorioResult result = _combineHFFilesStateProtocoler.DeleteWorkflowProtocol(accessor,
                        context.WorkflowID);
                    // A failed delete of the old protocol is only traced, and the new entries are
                    // still written and committed.
                    if (!result.Succeeded)
                    {
                        _tracer.Trace(TraceLevels.Error, 
                            String.Format("{0}: {1}: {2}", GetType().ToString(), "DeleteOldAndWriteNewProtocol", result.UserMessage));
                    }

                    // write the log entries
                    foreach (WorkflowProtocolEntry entry in context.AllLogEntries)
                    {
                        result = _combineHFFilesStateProtocoler.SetWorkflowProtocolEntry(accessor, entry.WorkflowID,
                            entry.Result, entry.Time);
                        if (!result.Succeeded)
                        {
                            _tracer.Trace(TraceLevels.Error, 
                                String.Format("{0}: {1}: {2}", GetType().ToString(), "DeleteOldAndWriteNewProtocol", result.UserMessage));
                        }
                    }

                    accessor.Commit();
                }
            });
        }
        #endregion
    }
}
