/*
 * Implements IDBEntities as a hub for database entity access. Each entity property builds a new
 * access object on every read from the shared factory and, where needed, the other constructor
 * dependencies; only the db-info object is built once and reused. Read operations open a read-only
 * access inside TransactionRepeater.Run and dispose it when the delegate ends. GetJob retries
 * reading and parsing a job up to three times before adjusting it, and GetDbFileSettings merges
 * three XML fragments into one document.
 */
using QUARORIO.Util.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.Workflow;
using QUARORIO.CPTypes.Job;
using QUARORIO.Util;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Db
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ManagedDbEntities : IDBEntities
    {
        private readonly DbUnit _dbUnit;
        private readonly DbAccessFactory _factory;
        private readonly QUARORIO.Util.Interfaces.IPathTranslate _pathTranslator;
        private readonly QUARORIO.Caching.Interfaces.IJobTreeAccessor _jobTreeAccessor;
        private readonly QUARORIO.JobProtocol.IJobProtocol _jobProtocol;
        /// <summary>
        /// Built once in the constructor from _factory and shared by the DbInfo and GalvaFen
        /// properties, unlike the entity objects below, which are new on every read.
        /// </summary>
        private readonly IDbInfo _dbInfoServer;

        public ManagedDbEntities(
            QUARORIO.Caching.Interfaces.IJobTreeAccessor jobTreeAccessor, 
            DbAccessFactory factory,
            DbUnit dbUnit,
            QUARORIO.Util.Interfaces.IPathTranslate pathTranslator,
            QUARORIO.JobProtocol.IJobProtocol jobProtocol)
        {
            _factory = factory;
            _dbUnit = dbUnit;
            _pathTranslator = pathTranslator;
            _jobTreeAccessor = jobTreeAccessor;
            _jobProtocol = jobProtocol;
            _dbInfoServer = UtilityFactory.GetDbInfoTransacted(_factory);
        }

        /// <summary>
        /// Every read returns a fresh object, so two reads of the same property give two distinct
        /// instances; callers wanting one instance must keep the reference.
        /// </summary>
        IDbOrderFile IDBEntities.OrderFile
        {
            get
            {
                return new Entities.DbOrderFile(_factory);
            }
        }

        IDbAmazonJob IDBEntities.AmazonJob
        {
            get
            {
                return new Entities.DbAmazonJob(_factory);
            }
        }

        IDbInfoDetails IDBEntities.DbInfo
        {
            get
            {
                // The as cast gives null, rather than throwing, if the stored object does not
                // implement IDbInfoDetails.
                return _dbInfoServer as IDbInfoDetails;
            }
        }

        IDbGalvaFen IDBEntities.GalvaFen
        {
            // The only entity given the shared db-info object; it also receives the path
            // translator.
            get { return new GalvaFen.DbGalvaFen(_factory, _dbInfoServer, _pathTranslator); }
        }

        IDbPrinterCali IDBEntities.PrinterCali
        {
            get { return new Entities.DbPrinterCali(_factory); }
        }

        IDbEntityUpdateItem IDBEntities.DbEntityUpdateItem
        {
            get { return new Entities.DbEntityUpdateItem(_factory); }
        }

        IDbJobState IDBEntities.JobState
        {
            get { return new Entities.DbJobState(_factory); }
        }

        IDbCaliContainer IDBEntities.CaliContainer
        {
            get { return new Entities.DbCaliContainer(_factory); }
        }

        IDbPrinterPaper IDBEntities.PrinterPaper
        {
            get { return new Entities.DbPrinterPaper(_factory); }
        }

        IDbPrinterTypePaper IDBEntities.PrinterTypePaper
        {
            get { return new Entities.DbPrinterTypePaper(_factory); }
        }

        IDbProofControlData IDBEntities.ProofControlData
        {
            get { return new Entities.DbProofControlData(_factory); }
        }
        
        IDbPrinterAction IDBEntities.PrinterAction
        {
            get { return new Entities.DbPrinterAction(_factory); }
        }

        IDbChannelMappingRule IDBEntities.ChannelMappingRules
        {
            get { return new Entities.DbChannelMappingRule(_factory); }
        }

        IDbLabelTemplate IDBEntities.LabelTemplates
        {
            get { return new Entities.DbLabelTemplate(_factory); }
        }

        IDbAppEvent IDBEntities.ApplicationEvents
        {
            get { return new Entities.DbAppEvent(_factory); }
        }

        IDbDongleSerialNumber IDBEntities.DongleSerialNumbers
        {
            get { return new Entities.DbDongleSerialNumber(_factory); }
        }

        IDbNestingTemplate IDBEntities.NestingTemplate
        {
            get { return new DbNestingTemplate(_factory); }
        }

        IDbRemoteJob IDBEntities.RemoteJob
        {
            get { return new Entities.DbRemoteJobs(_factory); }
        }

        /// <summary>
        /// Template, File, Frames and Job are public members, not explicit interface
        /// implementations, so they are reachable on the class itself; Job returns the concrete
        /// DbJob type.
        /// </summary>
        public DbTemplate Template
        {
            get { return new DbTemplate(_factory); }
        }

        public IDbFile File
        {
            get { return new Entities.DbFile(_factory); }
        }

        public IDbFrame Frames
        {
            // GetFrame below goes through this property, so it too gets a new DbFrame per call.
            get { return new Entities.DbFrame(_factory, _dbUnit, _jobTreeAccessor); }
        }

        public Entities.DbJob Job
        {
            get { return new Entities.DbJob(_factory, _jobProtocol, _jobTreeAccessor, _dbUnit, _pathTranslator); }
        }

        /// <summary>
        /// Passes Guid.Empty as the id where the public GetWorkflows overload passes a hotfolder
        /// id; the delegate fills its own out parameter while hotfolders is handed to Run beside
        /// it.
        /// </summary>
        IQuarorioResult IDBEntities.GetHotfolders(out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> hotfolders)
        {
            var access = new HotfolderAccess();

            return TransactionRepeater.Run(null, out hotfolders, delegate(out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> localllHotfolders)
            {
                // The using block disposes the read-only access each time the delegate runs, also
                // when GetWorkflowElements throws.
                using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                {
                    return access.GetWorkflowElements(selector, _dbUnit, System.Guid.Empty, out localllHotfolders);
                }
            });
        }

        /// <summary>
        /// The only overload that sets a Loading callback on the WorkflowAccess; otherwise it
        /// matches the parameterless overload below.
        /// </summary>
        IQuarorioResult IDBEntities.GetWorkflows(LoadingDelegate loading, out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> workflows)
        {
            var access = new WorkflowAccess { Loading = loading };

            return TransactionRepeater.Run(null, out workflows, delegate(out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> localWorkflows)
            {
                using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                {
                    return access.GetWorkflowElements(selector, _dbUnit, System.Guid.Empty, out localWorkflows);
                }
            });
        }

        /// <summary>
        /// Public, unlike the other GetWorkflows overloads, and the only one that filters by a
        /// caller-supplied hotfolderId instead of Guid.Empty.
        /// </summary>
        public IQuarorioResult GetWorkflows(System.Guid hotfolderId, out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> workflows)
        {
            var access = new WorkflowAccess();

            return TransactionRepeater.Run(null, out workflows, delegate(out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> localWorkflows)
            {
                using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                {
                    return access.GetWorkflowElements(selector, _dbUnit, hotfolderId, out localWorkflows);
                }
            });
        }

        IQuarorioResult IDBEntities.GetWorkflows(out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> workflows)
        {
            var access = new WorkflowAccess();

            return TransactionRepeater.Run(null, out workflows, delegate(out System.Collections.Generic.List<QUARORIO.Types.IWorkflowElement> localWorkflows)
            {
                using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                {
                    return access.GetWorkflowElements(selector, _dbUnit, System.Guid.Empty, out localWorkflows);
                }
            });
        }

        /// <summary>
        /// Wraps the private GetJob in one read-only access, so its retries all run inside that
        /// access.
        /// </summary>
        IQuarorioResult IDBEntities.GetJob(System.Guid jobID, out QUARORIO.Caching.Interfaces.IJob job)
        {
            return TransactionRepeater.Run(null, out job, delegate(out QUARORIO.Caching.Interfaces.IJob localJob)
            {
                using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                {
                    return GetJob(selector, jobID, out localJob);
                }
            });
        }

        /// <summary>
        /// Reads the job XML, parses it into an IJob, then adjusts the parsed job. Read and parse
        /// failures share one counter: a failed read on try 1 and failed parses on tries 2 and 3
        /// return the parse result at try 3.
        /// </summary>
        private IQuarorioResult GetJob(IDbReadonly selector, System.Guid jobID, out QUARORIO.Caching.Interfaces.IJob job)
        {
            job = null;

            // No condition: the loop ends only through a return, and tryCount is raised at the top
            // so the first pass counts as 1.
            for (int tryCount = 0; ; )
            {
                ++tryCount;

                IQuarorioResult returnValue;

                string jobXML;

                returnValue = JobTree.JobDbUtil.ReadJob(selector, _dbUnit, jobID, false, out jobXML);

                // On tries 1 and 2 a failed read starts the next pass; on try 3 its result is
                // returned with job still null.
                if(!returnValue.Succeeded)
                {
                    if(tryCount == 3)
                    {
                        return returnValue;
                    }
                    continue;
                }

                QUARORIO.Caching.Interfaces.IJob localJob;

                returnValue =_jobTreeAccessor.CreateJob(jobXML, out localJob);

                // Parsing is tested with IsError, not Succeeded, so a CreateJob result not flagged
                // as an error goes on to the adjustments and is returned unchanged.
                if (returnValue.IsError)
                {
                    if (tryCount == 3)
                    {
                        // On the last failed parse, whatever CreateJob put into localJob is still
                        // handed back with the error.
                        job = localJob;
                        return returnValue;
                    }
                    continue;
                }

                // Create calibration process on fly
                if (!localJob.ColorProcess.HasBindingUpdate)
                {
                    // Runs only when the colour process lacks a binding update, and reuses the
                    // caller's selector, so it reads within the same access.
                    Entities.DbCaliContainer.UpdateColorCalibrationProcess(selector, localJob.ColorProcess);
                }

                // translate the job state message
                localJob.Message = JobStates.Translate(localJob.Message);

                job = localJob;

                return returnValue;
            }
        }

        IQuarorioResult IDBEntities.GetFrame(System.Guid frameId, out QUARORIO.Caching.Interfaces.IFrame frame, out System.Guid workflowId, out System.Guid jobID)
        {
            return Frames.GetFrame(frameId, out frame, out workflowId, out jobID);
        }

        public string GetPatterns()
        {
            return new DbPattern(_factory).GetPatterns();
        }

        public string GetDbFileSettings()
        {
            return GetDbFileSettings(_factory);
        }

        /// <summary>
        /// Static so it can run with only a factory; the instance overload passes _factory.
        /// </summary>
        public static string GetDbFileSettings(DbAccessFactory factory)
        {
            // Initialised because they are written as out arguments inside the delegate, which the
            // compiler cannot prove runs before they are read below.
            string nativeTypes = string.Empty, imageTypes = string.Empty, patterns = string.Empty;

            // All three reads share one read-only access; the value Run returns is not used.
            TransactionRepeater.Run(false, delegate
            {
                using (IDbCustomizeableReadonly selector = factory.BeginReadOnlyAccess())
                {
                    DbFileTypes.GetNativeTypes(selector, out nativeTypes);
                    DbFileTypes.GetImageTypes(selector, out imageTypes);
                    DbPattern.GetPatterns(selector, out patterns);

                    return true;
                }
            });

            // Builds a DbFileSettings element holding the three fragments, each parsed first so
            // only its root element, without any declaration, is copied raw.
            Tools.XML.XmlTextWriterString wrt = new Tools.XML.XmlTextWriterString();

            wrt.WriteStartDocument();
            wrt.WriteStartElement("DbFileSettings");

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(nativeTypes);

            // Native and image types both arrive as a Types element, so only their order, native
            // first, tells them apart in the output.
            wrt.WriteRaw(doc.SelectSingleNode("Types").OuterXml);

            doc = new System.Xml.XmlDocument();
            doc.LoadXml(imageTypes);

            wrt.WriteRaw(doc.SelectSingleNode("Types").OuterXml);

            doc = new System.Xml.XmlDocument();
            doc.LoadXml(patterns);

            // The patterns fragment is copied from its Patterns root, after the two Types
            // elements.
            wrt.WriteRaw(doc.SelectSingleNode("Patterns").OuterXml);

            wrt.WriteEndElement();
            wrt.WriteEndDocument();

            wrt.Close();

            return wrt.GetXml();
        }
    }
}
