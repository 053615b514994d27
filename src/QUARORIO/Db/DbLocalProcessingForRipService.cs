/*
 * Database access for a RIP service: finding frames and jobs to process, reading and writing
 * frames, setting job states, and registering jobs against RIP service process IDs. Most methods
 * wrap their work in a TransactionRepeater.Run delegate that opens its own access from _factory:
 * read-only access for queries, and a committable transaction for changes and for the
 * RipLoadBalancer calls. Query text comes from ExtraDAL or a QUARORIOTable. Job and frame work
 * goes through JobDbUtil, FrameDbUtil and DbFrame. Changes are committed only where the code calls
 * Commit.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db.Entities;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.RipRelated;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
#endregion

namespace QUARORIO.Db
{
    /// <summary>
    /// Builds on DbLocalProcessingForJobTicket, whose _factory and _unitHlp fields are used
    /// throughout. Members implemented explicitly for IDbCommonForRipService can be called only
    /// through a reference of that interface type.
    /// </summary>
    public class DbLocalProcessingForRipService : DbLocalProcessingForJobTicket, IDbCommonForRipService
    {
        /// <summary>
        /// A null connection string throws ArgumentNullException before the base constructor runs.
        /// </summary>
        public DbLocalProcessingForRipService(ConnectionStringBase connectionString)
            : base(connectionString ?? throw new ArgumentNullException($"{nameof(connectionString)} is mandatory"))
        {
        }

        #region IDbCommonForRipService Members

        /// <summary>
        /// Sets hasElements to whether any file row matches fileName and returns true. Returns
        /// false when the select yields null, and also when a DbException escapes the repeater,
        /// after tracing its message.
        /// </summary>
        bool IDbCommonForRipService.GetReferencedFiles(string fileName, ref bool hasElements)
        {
            try
            {
                return TransactionRepeater.Run(false, ref hasElements,
                    delegate (ref bool localHasElements)
                    {
                        //Opens connection on database
                        using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                        {
                            // The retry count and command timeout are raised on this selector
                            // only, before its first select.
                            selector.RetryMax = 10;
                            selector.CommandTimeOut = 60;

                            DataSet ds = selector.Select(ExtraDAL.GetFilesByPathName(selector.Adaption, fileName));

                            if (ds == null)
                                return false;

                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                localHasElements = true;
                            }
                            else
                                localHasElements = false;
                        }

                        return true;
                    });
            }
            catch (DbException ex)
            {
                Trace.WriteLine($"{this.GetType().ToString()}: {nameof(IDbCommonForRipService.GetReferencedFiles)}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Fills framesXML with the frames that ExtraDAL's query reports as running for the RIP. A
        /// DbException is traced and turned into false.
        /// </summary>
        public bool GetRunningFramesForRip(ref string framesXML)
        {
            try
            {
                return TransactionRepeater.Run(false, ref framesXML, Callback);
            }
            catch (DbException ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes one FrameForRip element, holding FrameID and JobID, per returned row, so no rows
        /// give an empty FramesForRip root. On a null DataSet it returns false without touching
        /// localFramesXML, so the caller's value survives.
        /// </summary>
        private bool Callback(ref string localFramesXML)
        {
            using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
            {
                selector.RetryMax = 10;
                selector.CommandTimeOut = 60;

                DataSet ds = selector.Select(ExtraDAL.GetRunningFramesForRip(selector.Adaption));
                if (ds == null)
                    return false;

                IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;

                XmlTextWriterString w = new XmlTextWriterString();

                w.WriteStartDocument();

                w.WriteStartElement("FramesForRip");

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    w.WriteStartElement("FrameForRip");

                    w.WriteElementString("FrameID", field2Model.Cast<Guid>(row["ID"]).ToString());
                    w.WriteElementString("JobID", field2Model.Cast<Guid>(row["JobID"]).ToString());

                    w.WriteEndElement();
                }

                w.WriteEndDocument();

                localFramesXML = w.GetXml();

                w.Close();
            }

            return true;
        }

        /// <summary>
        /// Uses a committable transaction rather than read-only access, and commits it after
        /// RipLoadBalancer builds the map from each RIP process ID to the job IDs it is processing.
        /// </summary>
        public bool GetPIDsOfRipProcessesWithIdsOfCurrentlyProcessingJobs(out Dictionary<int, List<Guid>> processPIDsWithJobIDs)
        {
            return TransactionRepeater.Run
            (
                false
                , out processPIDsWithJobIDs
                , delegate (out Dictionary<int, List<Guid>> localProcessPIDsWithJobIDs)
                {
                    using (var transaction = _factory.BeginTransaction())
                    {
                        localProcessPIDsWithJobIDs = RipLoadBalancer.GetPIDsOfRipProcessesWithIdsOfCurrentlyProcessingJobs(transaction);
                        transaction.Commit();

                        return true;
                    }
                }
             );
        }

        /// <summary>
        /// Asks for the frame of one job. localFrameId is set to Guid.Empty first, so true with
        /// Guid.Empty means no row came back, while false means the select failed. Only the first
        /// row's ID is taken.
        /// </summary>
        bool IDbCommonForRipService.GetJobFrameForRip(Guid jobId, out Guid frameId)
        {
            return TransactionRepeater.Run(false, out frameId,
                delegate (out Guid localFrameId)
                {
                    //Opens connection on database
                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        localFrameId = Guid.Empty;
                        // Retries here are bounded by a 60-second OperationRetryTimeframe instead
                        // of the RetryMax of 10 that the other queries set.
                        selector.OperationRetryTimeframe = TimeSpan.FromSeconds(60);                 
                        selector.CommandTimeOut = 60;

                        DataSet ds = selector.Select(ExtraDAL.GetJobFrameForRipNoWait(
                            selector.Adaption, jobId));

                        if (ds == null)
                            return false;

                        IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;

                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            localFrameId = field2Model.Cast<Guid>(ds.Tables[0].Rows[0]["ID"]);
                        }
                    }

                    return true;
                });
        }

        /// <summary>
        /// Same contract as GetJobFrameForRip but for any frame, using ExtraDAL's SkipLocked query.
        /// A result of true with Guid.Empty means there is nothing to pick up.
        /// </summary>
        bool IDbCommonForRipService.GetFrameForRip(out Guid frameId)
        {
            return TransactionRepeater.Run(false, out frameId,
                delegate (out Guid localFrameId)
                {
                    //Opens connection on database
                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        localFrameId = Guid.Empty;
                        selector.RetryMax = 10;
                        selector.CommandTimeOut = 60;

                        DataSet ds = selector.Select(ExtraDAL.GetFrameForRipSkipLocked(selector.Adaption));

                        if (ds == null)
                            return false;

                        IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;

                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            localFrameId = field2Model.Cast<Guid>(ds.Tables[0].Rows[0]["ID"]);
                        }
                    }

                    return true;
                });
        }


        /// <summary>
        /// Runs outside TransactionRepeater. A new job tree accessor and DbFrame are created on
        /// every call from the base class's _factory and _unitHlp, and DbFrame.ReadFrame produces
        /// the result.
        /// </summary>
        public bool ReadFrame(Guid frameID, out string frameXml)
        {
            QUARORIO.Caching.Interfaces.IJobTreeAccessor jobTreeAccessor = QUARORIO.Caching.Managers.JobTreeAccessorFactory.CreateJobTreeAccessor();
            QUARORIO.Db.Entities.DbFrame frame = new QUARORIO.Db.Entities.DbFrame(base._factory, base._unitHlp, jobTreeAccessor);

            return frame.ReadFrame(frameID, out frameXml);
        }

        /// <summary>
        /// Returns the Succeeded flag of JobDbUtil.ReadJob. localJobXml is whatever ReadJob wrote
        /// to its out argument.
        /// </summary>
        public bool ReadJob(Guid jobID, out string jobXml)
        {
            return TransactionRepeater.Run(false, out jobXml,
                delegate (out string localJobXml)
                {
                    //Opens connection on database
                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        var result = JobDbUtil.ReadJob(selector, this._unitHlp, jobID, true, out localJobXml);
                        return result.Succeeded;
                    }
                });
        }

        /// <summary>
        /// Passes TransactionRepeater.SupressException and drops the result, so the caller learns
        /// the outcome only through the two ref values that JobDbUtil.GetState fills.
        /// </summary>
        public void GetJobState(Guid jobID, ref PrintStatus state, ref string stateMessage)
        {
            TransactionRepeater.Run(TransactionRepeater.SupressException, ref state, ref stateMessage,
                delegate (ref PrintStatus localState, ref string localStateMessage)
                {
                    //Opens connection on database
                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        JobDbUtil.GetState(selector, jobID, out localState, ref localStateMessage);
                    }
                });
        }

        /// <summary>
        /// A null list from FrameDbUtil gives null frameIDs and false. An empty list gives an empty
        /// array and true.
        /// </summary>
        public bool GetFramesForJob(Guid jobID, out Guid[] frameIDs)
        {
            return TransactionRepeater.Run(false, out frameIDs,
                delegate (out Guid[] localFrameIDs)
                {
                    //Opens connection on database
                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {
                        var frameIDsAsList = FrameDbUtil.GetFramesForJob(selector, jobID);        
                        localFrameIDs = frameIDsAsList?.ToArray();

                        if (frameIDsAsList == null)
                        {
                            return false;
                        }
                    }

                    return true;
                });
        }

        /// <summary>
        /// Writes the frame XML through FrameDbUtil inside a BeginToDo transaction, passing
        /// Guid.Empty as the third argument, and commits only when the write succeeded.
        /// </summary>
        public bool WriteFrame(string frameXml)
        {
            return TransactionRepeater.Run(false, delegate ()
            {
                using (IDbCommitableModify transaction = _factory.BeginToDo())
                {
                    var result = FrameDbUtil.WriteFrame(transaction, frameXml, Guid.Empty);

                    if (result.Succeeded)
                    {
                        transaction.Commit();
                    }

                    return result.Succeeded;
                }
            });
        }

        /// <summary>
        /// Reads the JobID column of the Frame row with this ID. Any result other than exactly one
        /// table with exactly one row returns false, with jobID left as Guid.Empty.
        /// </summary>
        public bool GetJobIdFromFrame(Guid frameID, out Guid jobID)
        {
            return TransactionRepeater.Run(false, out jobID,
                delegate (out Guid localJobID)
                {
                    localJobID = Guid.Empty;

                    //Opens connection on database
                    using (IDbCustomizeableReadonly selector = _factory.BeginReadOnlyAccess())
                    {                       
                        QUARORIOTable t = new QUARORIOTable("Frame");
                        t.AddGuidColumn("JobID");
                        t.AddGuidCondition("ID", frameID);

                        DataSet ds = selector.Select(t);         
                        if (ds == null)
                            return false;

                        if (ds.Tables.Count != 1)
                            return false;

                        if (ds.Tables[0].Rows.Count != 1)
                            return false;

                        IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;

                        localJobID = field2Model.Cast<Guid>(ds.Tables[0].Rows[0]["JobID"]);
                    }

                    return true;
                });
        }

        #endregion

        /// <summary>
        /// Sets the state through the SetJobState overload that takes a transaction, and commits
        /// only when that call returns true.
        /// </summary>
        public bool SetJobState(Guid jobID, int jobState, string stateMessage)
        {
            return TransactionRepeater.Run(false, delegate ()
            {
                using (IDbCommitableModify transaction = _factory.BeginTransaction())
                {
                    if (!SetJobState(transaction, jobID, jobState, stateMessage))
                        return false;

                    transaction.Commit();
                    
                    return true;
                }
            });
        }

        /// <summary>
        /// Builds the state message from a resource. Null or empty pagesToPrint uses the all-pages
        /// text with fileName as its only format argument; otherwise the page text gets
        /// pagesToPrint as argument 0 and fileName as argument 1. Example: "3-5" and "a.pdf" go in
        /// that order.
        /// </summary>
        public bool SetJobStateForRipMultiPage(Guid jobID, int jobState, string pagesToPrint, string fileName)
        {
            var information = string.Empty;

            if (string.IsNullOrEmpty(pagesToPrint))
            {
                information = string.Format(Resources.JobInRipAllPagesOfFileInformation, fileName);
            }
            else
            {
                information = string.Format(Resources.JobInRipPageOfFileInformation, pagesToPrint, fileName);
            }

            return SetJobState(jobID, jobState, information);
        }

        /// <summary>
        /// The check and the registration share one transaction. An already registered job commits
        /// and returns false, so false means either already registered or a registration that did
        /// not succeed. The commit also happens when the registration result did not succeed.
        /// </summary>
        public bool RegisterJobForRipServiceInstance(int ripServicePID, Guid cpJobId)
        {
            return TransactionRepeater.Run(false, delegate ()
            {
                using (IDbCommitableModify transaction = _factory.BeginTransaction())
                {
                    if (!RipLoadBalancer.IsJobAlreadyRegistered(transaction, cpJobId))
                    {
                        var result = RipLoadBalancer.RegisterJobForRipServiceInstance(transaction, ripServicePID, cpJobId);
                        transaction.Commit();
                        return result.Succeeded;
                    }
                    else
                    {
                        transaction.Commit();
                        return false;
                    }
                }
            });
        }


        /// <summary>
        /// A pure check, yet it runs in a committable transaction that is committed before the
        /// result is returned.
        /// </summary>
        public bool IsJobRegisteredForRipInstance(int ripServicePID, Guid cpJobId)
        {
            return TransactionRepeater.Run(false, delegate ()
            {
                using (IDbCommitableModify transaction = _factory.BeginTransaction())
                {
                    bool result = RipLoadBalancer.IsJobRegisteredForRipInstance(transaction, ripServicePID, cpJobId);
                    transaction.Commit();
                    return result;
                }
            });
        }

        /// <summary>
        /// Removes every registration held by one RIP process ID. The transaction is committed only
        /// when RipLoadBalancer reports success.
        /// </summary>
        public bool UnregisterJobsFromRipService(int ripServicePID)
        {
            return TransactionRepeater.Run(false, delegate ()
            {
                using (IDbCommitableModify transaction = _factory.BeginTransaction())
                {
                    if (!RipLoadBalancer.UnregisterJobsFromRipService(transaction, ripServicePID).Succeeded)
                    {
                        return false;
                    }

                    transaction.Commit();
                    return true;
                }
            });
        }

        /// <summary>
        /// Removes the registration of one job, whichever instance holds it. The commit comes
        /// before the result is checked, so an unregister that did not succeed is still committed.
        /// </summary>
        public bool UnregisterJobFromRipInstance(Guid cpJobId)
        {
            return TransactionRepeater.Run(false, delegate ()
            {
                using (var transaction = _factory.BeginTransaction())
                {
                    var result = RipLoadBalancer.UnregisterJobFromRipInstance(transaction, cpJobId);
                    transaction.Commit();
                    return result.Succeeded;
                }
            });
        }
    }
}
