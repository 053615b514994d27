/*
 * Moves a set of jobs to a target printer on a pool thread and reports the outcome through an
 * event. ReassignJobsToPrinterAsync copies the ids and raises a shared counter that
 * HasActiveJobReassigning reads. It then hands the ids to ReassignJobsToPrinter, which calls
 * ReassignJob once per id and sorts each job into moved or failed by whether a reason string came
 * back. Each job is read, checked for state, printer type and paper, pointed at the new printer,
 * run through the printer visitor and written back, and a failure stops only that job.
 * PrintFirstAsync separately asks the database layer to force one job first, on its own pool
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.JobManager;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Caching.Managers
{
    /// <summary>
    /// Moves waiting jobs to another printer of the same printer type. Each job is read with its
    /// frames, checked (state, printer type, paper on the new printer), given the new printer,
    /// completed by the printer visitor and written back. The work runs on a pool thread; when it
    /// is done ReassignJobsToPrinterCompleted lists the moved jobs and, with a reason, the others.
    /// </summary>
    [Log("Job")]
    public class JobReassignPrinterManager : TraceBase<JobReassignPrinterManager>, IJobReassignPrinterManager
    {
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Counts reassignments that are queued or running. It is changed only through Interlocked,
        /// so the caller's thread and pool threads agree without a lock.
        /// </summary>
        private int _activeReassignments;

        public event EventHandler<ReassignJobsToPrinterResult> ReassignJobsToPrinterCompleted;

        private JobReassignPrinterManager(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public static IJobReassignPrinterManager CreateJobReassignPrinterManager(ICPSystem cpSystem)
        {
            return new JobReassignPrinterManager(cpSystem);
        }

        /// <summary>
        /// True while a reassignment started by ReassignJobsToPrinterAsync is running.
        /// </summary>
        public bool HasActiveJobReassigning
        {
            // CompareExchange with 0 and 0 never changes the counter; it serves only as an atomic
            // read of its current value.
            get { return Interlocked.CompareExchange(ref _activeReassignments, 0, 0) > 0; }
        }

        public void ReassignJobsToPrinterAsync(ICollection<Guid> jobIds, Guid printerId, bool isManualReassign)
        {
            // The ids are copied before queuing, so the caller may change its collection
            // afterwards without affecting the work. A null collection becomes an empty list,
            // which still raises the event with both lists empty.
            List<Guid> ids = jobIds != null ? new List<Guid>(jobIds) : new List<Guid>();
            // Incremented before queuing rather than inside the work item, so
            // HasActiveJobReassigning is already true when this method returns.
            Interlocked.Increment(ref _activeReassignments);
            ThreadPool.QueueUserWorkItem(delegate
            {
                ReassignJobsToPrinterResult result;
                try
                {
                    result = ReassignJobsToPrinter(ids, printerId, isManualReassign);
                }
                finally
                {
                    // The finally keeps the counter from staying raised if ReassignJobsToPrinter
                    // throws. In that case the exception leaves the work item before the handler
                    // is read, so no event is raised.
                    Interlocked.Decrement(ref _activeReassignments);
                }

                // The counter is lowered before subscribers run, so a handler sees
                // HasActiveJobReassigning false unless another reassignment is pending. Copying
                // the delegate to a local means an unsubscribe after the null check cannot leave a
                // null to invoke.
                EventHandler<ReassignJobsToPrinterResult> handler = ReassignJobsToPrinterCompleted;
                if (handler != null)
                {
                    handler(this, result);
                }
            });
        }

        /// <summary>
        /// Lets the job be printed before the other jobs of its printer.
        /// </summary>
        public void PrintFirstAsync(Guid guid)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    // A false result and any exception are only traced; the caller receives no
                    // result from this method.
                    if (!_cpSystem.SystemDB.DBGUI.PrintAndForceJob(guid))
                    {
                        Trace(TraceLevels.Error, "PrintFirstAsync: job " + guid + " could not be printed first.");
                    }
                }
                catch (Exception ex)
                {
                    Trace(ex, "PrintFirstAsync");
                }
            });
        }

        #region private

        private ReassignJobsToPrinterResult ReassignJobsToPrinter(List<Guid> jobIds, Guid printerId, bool isManualReassign)
        {
            List<Guid> reassigned = new List<Guid>();
            List<IJobManagerArgs> notReassigned = new List<IJobManagerArgs>();
            // The target printer is looked up once for all jobs. If the lookup returns null, every
            // job fails in ReassignJob with the printer-not-compatible reason.
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);

            foreach (Guid jobId in jobIds)
            {
                string jobName;
                // A null reason means the job was moved. jobName stays empty when the job could
                // not be read.
                string reason = ReassignJob(jobId, printer, out jobName);
                if (reason == null)
                {
                    reassigned.Add(jobId);
                }
                else
                {
                    notReassigned.Add(new ReassignFailure { JobId = jobId, JobName = jobName, Message = reason });
                }
            }
            // For example, with three ids of which one job is printing, reassigned holds two ids
            // and notReassigned holds one ReassignFailure carrying the wrong-state message.
            return new ReassignJobsToPrinterResult(reassigned, notReassigned, isManualReassign);
        }

        /// <summary>
        /// Moves one job; returns null on success, else the reason.
        /// </summary>
        private string ReassignJob(Guid jobId, PrinterBase printer, out string jobName)
        {
            // An out parameter must be set on every path, so it starts empty; early failures and
            // caught exceptions still report a name.
            jobName = string.Empty;
            try
            {
                IJob job;
                IQuarorioResult result = JobUtil.ReadCompleteJob(jobId, _cpSystem.SystemDB, _cpSystem.JobAccessor, out job);
                if (!result.Succeeded || job == null)
                {
                    return Resources.JobReassignPrinterManager_UnexpectedException;
                }
                jobName = job.Name;

                if (!IsStateReassignable(job.State))
                {
                    return Resources.JobReassignPrinterManager_WrongState;
                }

                PrinterBase currentPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
                // The job's current printer must also be found in the pool. A job whose printer is
                // missing is refused as incompatible, even when the target printer exists.
                if (printer == null || currentPrinter == null || currentPrinter.PrinterTypeID != printer.PrinterTypeID)
                {
                    return Resources.JobReassignPrinterManager_PrinterNotCompatible;
                }

                // Paper is looked up by the target printer type together with the job's paper type
                // and size. A null result means the new printer cannot take that paper.
                if (_cpSystem.SystemPools.PaperPool.GetPaper(printer.PrinterTypeID, job.ColorProcess.PaperTypeID, job.PaperSizeID) == null)
                {
                    return Resources.JobReassignPrinterManager_PaperNotCompatible;
                }

                // The new printer id is set before the visitor runs, so the visitor completes the
                // job for that printer. Only WriteJobAndFrames stores it; on any earlier failure
                // the change exists only on this in-memory job.
                job.Printer = printer.PrinterID;
                result = VisitorFactory.GetPrinterVisitor(_cpSystem).Start(job);
                if (!result.Succeeded)
                {
                    Trace(result);
                    return Resources.JobReassignPrinterManager_PrinterNotCompatible;
                }

                if (!_cpSystem.SystemDB.DBGUI.WriteJobAndFrames(job))
                {
                    return Resources.JobReassignPrinterManager_UnexpectedException;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Every exception becomes the unexpected-exception reason, so one bad job does not
                // stop the loop over the others.
                Trace(ex, "ReassignJob");
                return Resources.JobReassignPrinterManager_UnexpectedException;
            }
        }

        /// <summary>
        /// Only jobs that are not being processed or printed can move.
        /// </summary>
        private static bool IsStateReassignable(PrintStatus state)
        {
            // Any state not listed here is refused with the wrong-state reason.
            return state == PrintStatus.Waiting
                || state == PrintStatus.Ready
                || state == PrintStatus.Held
                || state == PrintStatus.Error
                || state == PrintStatus.Canceled
                || state == PrintStatus.WaitForUserAction;
        }

        /// <summary>
        /// Carries one refused job, its name and its reason into the result's not-reassigned list.
        /// </summary>
        private sealed class ReassignFailure : IJobManagerArgs
        {
            public Guid JobId { get; set; }

            public string Message { get; set; }

            public string JobName { get; set; }
        }

        #endregion
    }
}
