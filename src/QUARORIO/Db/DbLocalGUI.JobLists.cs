/*
 * Backs the GUI's job, history and queue lists, printing, restarting and deleting of jobs, frame
 * and hotfolder file queries, nesting and analysis lookups, printer and paper data, and helpers
 * for removing items, loading calibration sets, finding unused items and writing paper sizes.
 * Results are built from DataSet rows converted by the adaption's field caster (FieldCast.Item1),
 * and are either written into XML strings or collected into lists. Several interface members route
 * to one private helper, such as GetJobListXml, DeleteJob, GetJobNamesFromFrames, ReadJobsInStates
 * or AllowedToRemove, so changing a helper changes every member built on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db.Entities;

namespace QUARORIO.Db
{
    /// <summary>
    /// The IDbGUI members for printing and deleting jobs, the job lists, printer states and paper
    /// sizes: reads run on a read-only accessor, writes in a transaction committed on success.
    /// </summary>
    public partial class DbLocalGUI
    {
        private readonly CPTypes.JobList.IJobAccounting _jobAccounting = new QUARORIO.Db.JobTree.JobAccounting();

        #region Printing and cancelling

        bool IDbGUI.PrintJob(Guid jobID, PrintStatus currentJobState)
        {
            // A job that is already on its way to the printer is left as it is.
            if (currentJobState == PrintStatus.Waiting || currentJobState == PrintStatus.InRip || currentJobState == PrintStatus.Processing)
                return true;
            // Every other state, history and Held included, is set to Waiting, passing false and
            // an empty message to SetJobStateWithPutOnHold.
            return SetJobStateWithPutOnHold(jobID, (int)PrintStatus.Waiting, false, string.Empty);
        }

        /// <summary>
        /// Like PrintJob, and releases a hold on the job as well.
        /// </summary>
        bool IDbGUI.PrintAndForceJob(Guid jobID)
        {
            // There is no state check here, so a job already in the RIP or processing is written
            // back to Waiting as well.
            return SetJobStateWithPutOnHold(jobID, (int)PrintStatus.Waiting, false, string.Empty);
        }

        /// <summary>
        /// Queues a finished nesting job for printing as PrintJob does (NestingPrinted is the state
        /// of the child jobs of a printed nesting job).
        /// </summary>
        bool IDbGUI.PrintNestingJob(Guid jobID)
        {
            // Writes Waiting without looking at the current state.
            return SetJobStateWithPutOnHold(jobID, (int)PrintStatus.Waiting, false, string.Empty);
        }

        /// <summary>
        /// Prints the job the image (frame) belongs to.
        /// </summary>
        bool IDbGUI.PrintImage(Guid imageID)
        {
            Guid jobID;
            // The members are explicit interface implementations, so they are reached through an
            // IDbGUI cast. If no job is found for the frame, nothing is printed.
            if (!((IDbGUI)this).GetJobIdFromFrame(imageID, out jobID))
                return false;
            return ((IDbGUI)this).PrintJob(jobID);
        }

        /// <summary>
        /// Cancels the job the image (frame) belongs to.
        /// </summary>
        bool IDbGUI.CancelImage(Guid imageID)
        {
            Guid jobID;
            if (!((IDbGUI)this).GetJobIdFromFrame(imageID, out jobID))
                return false;
            return ((IDbGUI)this).CancelJob(jobID);
        }

        /// <summary>
        /// Works in two steps: it reads the ids of the printer's jobs on a read-only accessor, then
        /// opens one transaction that re-reads each job's state and requeues the matching ones.
        /// Commit runs once after the loop, and a failing SetJobState returns before it.
        /// </summary>
        IQuarorioResult IDbGUI.TryToRestart(Guid printerID, int waitForUserActionUseCase)
        {
            return TransactionRepeater.Run(TransactionRepeater.ReportExceptionAsQuarorioResult, () =>
            {
                var jobs = new List<Guid>();
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var printerJobs = new QUARORIOTable("Job");
                    printerJobs.AddStringColumn("ID");
                    printerJobs.AddGuidCondition("Printer", printerID);
                    var ds = selector.Select(printerJobs);
                    // A failed read gives an error result with an empty message.
                    if (ds == null)
                        return QuarorioResultFactory.GetCustomError("");
                    var f2M = selector.Adaption.FieldCast.Item1;
                    foreach (DataRow row in ds.Tables[0].Rows)
                        jobs.Add(f2M.Cast<Guid>(row["ID"]));
                }

                // Only jobs that wait for this user action are started again.
                using (var accessor = Factory.BeginTransaction())
                {
                    foreach (Guid jobID in jobs)
                    {
                        var state = JobTree.JobDbUtil.ReadJobState(accessor, jobID);
                        // Jobs without a state row, or in any state other than WaitForUserAction,
                        // are left alone.
                        if (state == null || state.State != PrintStatus.WaitForUserAction)
                            continue;
                        // The use case is stored by name (a number where the name is unknown).
                        BasicTypes.States.WaitForUserActionUseCase useCase;
                        // Enum.TryParse ignores case and also accepts numeric text. A stored use
                        // case whose value differs from waitForUserActionUseCase is skipped. An
                        // empty or unparseable entry is not compared at all, so that job is
                        // restarted whatever the requested use case.
                        if (!string.IsNullOrEmpty(state.WaitForUserActionState) && Enum.TryParse(state.WaitForUserActionState, true, out useCase) && (int)useCase != waitForUserActionUseCase)
                            continue;
                        if (!SetJobState(accessor, jobID, (int)PrintStatus.Waiting, string.Empty))
                            return QuarorioResultFactory.GetCustomError("");
                    }
                    // The single Commit covers every requeued job of the printer.
                    accessor.Commit();
                }
                return QuarorioResultFactory.GetSuccess();
            });
        }

        #endregion

        #region Deleting jobs

        bool IDbGUI.DeleteJob(Guid jobID)
        {
            // Deletes without the RIP resource check.
            return DeleteJob(jobID, false);
        }

        bool IDbGUI.ForceDeleteJob(Guid jobID)
        {
            // Takes the same path as DeleteJob, with no resource check.
            return DeleteJob(jobID, false);
        }

        /// <summary>
        /// Deletes the job only when none of its frames holds RIP resources (in or waiting for
        /// the RIP).
        /// </summary>
        bool IDbGUI.DeleteJobWithoutJobResources(Guid jobID)
        {
            return DeleteJob(jobID, true);
        }

        /// <summary>
        /// The resource check and the delete share one transaction, so the frame states are read in
        /// the same transaction that deletes the job. Commit is reached only when DeleteJobComplete
        /// succeeds.
        /// </summary>
        private bool DeleteJob(Guid jobID, bool onlyWithoutResources)
        {
            return TransactionRepeater.Run(false, () =>
            {
                using (var accessor = Factory.BeginTransaction())
                {
                    if (onlyWithoutResources && FramesUseResources(accessor, jobID))
                        return false;
                    if (!CreateDbJob().DeleteJobComplete(accessor, jobID).Succeeded)
                        return false;
                    accessor.Commit();
                }
                return true;
            });
        }

        /// <summary>
        /// Reports whether any frame of the job is in the RIP, ripping or waiting for the RIP.
        /// </summary>
        private static bool FramesUseResources(IDbReadonly selector, Guid jobID)
        {
            var frames = new QUARORIOTable("Frame");
            frames.AddStringColumn("State");
            frames.AddGuidCondition("JobID", jobID);
            var ds = selector.Select(frames);
            // A failed read counts as "uses resources", so DeleteJobWithoutJobResources refuses
            // the delete instead of deleting blind.
            if (ds == null)
                return true;
            var f2M = selector.Adaption.FieldCast.Item1;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string state = f2M.Cast<string>(row["State"]);
                // Frame states are accepted either as the enum name or as the enum's integer
                // written as text, because either form can be stored.
                if (state == QUARORIO.Caching.Interfaces.FrameState.InRip.ToString() || state == QUARORIO.Caching.Interfaces.FrameState.Ripping.ToString() || state == QUARORIO.Caching.Interfaces.FrameState.WaitingForRip.ToString()
                    || state == ((int)QUARORIO.Caching.Interfaces.FrameState.InRip).ToString() || state == ((int)QUARORIO.Caching.Interfaces.FrameState.Ripping).ToString() || state == ((int)QUARORIO.Caching.Interfaces.FrameState.WaitingForRip).ToString())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the new priority and creation time of the job, so it sorts where the user
        /// dragged it (callers pass the creation time of its new neighbour plus a tick).
        /// </summary>
        bool IDbGUI.UpdateJobPriorityAndUpdateTimeColums(Guid jobID, int prirority, DateTime updateTime)
        {
            // Returns false when no Job row has the id.
            return RunModify(accessor =>
            {
                var job = new QUARORIOTable("Job");
                job.AddNumericColumn("Priority", prirority);
                job.AddDateTimeColumn("Created", updateTime);
                job.AddGuidCondition("ID", jobID);
                return accessor.Update(job) > 0;
            });
        }

        #endregion

        #region Job lists

        bool IDbGUI.GetJobList(string sortedCol, bool sortAscending, ref string items)
        {
            // Active jobs are those outside the history and not Deleted or ReadyToDelete. A job
            // with no JobState row shows as Unknown and passes this filter.
            return GetJobListXml(Guid.Empty, s => !IsHistoryState(s) && !IsDeletedState(s), sortedCol, sortAscending, ref items);
        }

        bool IDbGUI.GetHistoryList(string sortedCol, bool sortAscending, ref string items)
        {
            return GetJobListXml(Guid.Empty, IsHistoryState, sortedCol, sortAscending, ref items);
        }

        bool IDbGUI.GetAllJobsList(string sortedCol, bool sortAscending, ref string items)
        {
            // No state filter is applied, so deleted jobs are listed too.
            return GetJobListXml(Guid.Empty, s => true, sortedCol, sortAscending, ref items);
        }

        /// <summary>
        /// The jobs of one printer that are not in the history.
        /// </summary>
        bool IDbGUI.GetQueueItems(Guid printerID, ref string items)
        {
            // A null sort column falls back to the default order of Priority DESC, Created ASC.
            return GetJobListXml(printerID, s => !IsHistoryState(s) && !IsDeletedState(s), null, true, ref items);
        }

        private static bool IsHistoryState(PrintStatus state)
        {
            return state == PrintStatus.InHistory || state == PrintStatus.InHistoryImagesDeleted;
        }

        private static bool IsDeletedState(PrintStatus state)
        {
            return state == PrintStatus.Deleted || state == PrintStatus.ReadyToDelete;
        }

        /// <summary>
        /// Sets both the element order inside each Job and the only names accepted as a sort
        /// column, so adding a column here does both.
        /// </summary>
        private static readonly string[] s_jobListColumns = { "ID", "Name", "SerialNr", "Printer", "Priority", "Copies", "Comment", "Created", "LastPrinted", "Purpose", "JobType" };

        /// <summary>
        /// &lt;Jobs&gt; with one &lt;Job&gt; per job (its columns, State and Message), sorted by
        /// sortedCol when that is one of the listed columns, else by priority and creation time.
        /// </summary>
        private bool GetJobListXml(Guid printerID, Func<PrintStatus, bool> stateFilter, string sortedCol, bool sortAscending, ref string items)
        {
            // Runs two selects: the Job rows, limited to one printer unless printerID is
            // Guid.Empty, and every JobState row. It then joins them in memory by job id.
            return RunRead(ref items, selector =>
            {
                var job = new QUARORIOTable("Job");
                foreach (string column in s_jobListColumns)
                    job.AddStringColumn(column);
                if (printerID != Guid.Empty)
                    job.AddGuidCondition("Printer", printerID);
                var jobs = selector.Select(job);
                if (jobs == null)
                    return null;

                var jobState = new QUARORIOTable("JobState");
                jobState.AddStringColumn("Job");
                jobState.AddStringColumn("State");
                jobState.AddStringColumn("Message");
                var states = selector.Select(jobState);
                if (states == null)
                    return null;

                var f2M = selector.Adaption.FieldCast.Item1;
                var stateOfJob = new Dictionary<Guid, KeyValuePair<PrintStatus, string>>();
                foreach (DataRow row in states.Tables[0].Rows)
                {
                    PrintStatus state;
                    try
                    {
                        // A state that cannot be cast becomes Unknown, so one bad row does not
                        // fail the whole list.
                        state = f2M.Cast<PrintStatus>(row["State"]);
                    }
                    catch (Exception)
                    {
                        state = PrintStatus.Unknown;
                    }
                    // The indexer overwrites, so if a job has several JobState rows the last one
                    // read wins. A null message becomes an empty string.
                    stateOfJob[f2M.Cast<Guid>(row["Job"])] = new KeyValuePair<PrintStatus, string>(state, f2M.Cast<string>(row["Message"]) ?? string.Empty);
                }

                DataView view = jobs.Tables[0].DefaultView;
                // Only a name from s_jobListColumns reaches the sort expression, wrapped in
                // brackets. For example, "Name" with sortAscending false gives "[Name] DESC",
                // while "Foo" or an empty value gives "[Priority] DESC, [Created] ASC".
                view.Sort = !string.IsNullOrEmpty(sortedCol) && s_jobListColumns.Contains(sortedCol)
                    ? "[" + sortedCol + "]" + (sortAscending ? " ASC" : " DESC")
                    : "[Priority] DESC, [Created] ASC";

                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Jobs");
                doc.AppendChild(root);
                foreach (DataRowView rowView in view)
                {
                    Guid id = f2M.Cast<Guid>(rowView["ID"]);
                    KeyValuePair<PrintStatus, string> state;
                    if (!stateOfJob.TryGetValue(id, out state))
                        state = new KeyValuePair<PrintStatus, string>(PrintStatus.Unknown, string.Empty);
                    // The filter runs while walking the sorted view, so the kept jobs stay in
                    // sorted order.
                    if (!stateFilter(state.Key))
                        continue;

                    XmlElement jobNode = doc.CreateElement("Job");
                    foreach (string column in s_jobListColumns)
                    {
                        XmlElement value = doc.CreateElement(column);
                        object field = rowView[column];
                        // Dates use round-trip format and ID and Printer use Guid text. Other
                        // values use invariant culture, so the XML does not depend on the machine
                        // locale. DBNull leaves the element empty.
                        if (field is DateTime)
                            value.InnerText = XmlConvert.ToString((DateTime)field, XmlDateTimeSerializationMode.RoundtripKind);
                        else if (field != null && field != DBNull.Value)
                            value.InnerText = column == "ID" || column == "Printer" ? f2M.Cast<Guid>(field).ToString() : Convert.ToString(field, System.Globalization.CultureInfo.InvariantCulture);
                        jobNode.AppendChild(value);
                    }
                    XmlElement stateNode = doc.CreateElement("State");
                    stateNode.InnerText = state.Key.ToString();
                    jobNode.AppendChild(stateNode);
                    XmlElement messageNode = doc.CreateElement("Message");
                    messageNode.InnerText = state.Value;
                    jobNode.AppendChild(messageNode);
                    root.AppendChild(jobNode);
                }
                return doc.OuterXml;
            });
        }

        /// <summary>
        /// The names of the jobs one of whose frames refers to the strip in its strip XML.
        /// </summary>
        bool IDbGUI.GetJobNamesFromFramesForStripID(Guid stripID, out string[] jobNames)
        {
            // The strip matches when its id, as Guid text, appears anywhere in a frame's StripXml.
            return GetJobNamesFromFrames(ExtraDAL.GetJobNamesAndStripXmlFromFrames(), "StripXml", stripID, out jobNames);
        }

        /// <summary>
        /// The names of the jobs one of whose images uses the standard detail.
        /// </summary>
        bool IDbGUI.GetJobNamesFromFramesForStdDetailID(Guid standardDetailID, out string[] jobNames)
        {
            return GetJobNamesFromFrames(ExtraDAL.GetJobNamesAndImageDefXmlFromFrames(), "ImageDefXml", standardDetailID, out jobNames);
        }

        /// <summary>
        /// Reads every frame row returned by the query and checks the id by a case-insensitive
        /// substring search of its default Guid text in xmlColumn, so the id counts wherever it
        /// appears in the XML. Names are listed once each, and a null name becomes an empty string.
        /// On a failed read the call returns false with an empty array.
        /// </summary>
        private bool GetJobNamesFromFrames((string, IEnumerable<System.Data.Common.DbParameter>) query, string xmlColumn, Guid id, out string[] jobNames)
        {
            return TransactionRepeater.Run<bool, string[]>(false, out jobNames, (out string[] names) =>
            {
                names = new string[0];
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(query);
                    if (ds == null)
                        return false;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    string idText = id.ToString();
                    var found = new List<string>();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string xml = f2M.Cast<string>(row[xmlColumn]);
                        if (string.IsNullOrEmpty(xml) || xml.IndexOf(idText, StringComparison.OrdinalIgnoreCase) < 0)
                            continue;
                        string name = f2M.Cast<string>(row["Name"]) ?? string.Empty;
                        if (!found.Contains(name))
                            found.Add(name);
                    }
                    names = found.ToArray();
                }
                return true;
            });
        }

        #endregion

        #region Frames

        /// <summary>
        /// The stored state of the frame as &lt;Frame&gt; with ID, JobID and State.
        /// </summary>
        bool IDbGUI.ReadFrameStateXml(Guid frameID, out string frameXml)
        {
            // Set before RunRead so the out value is assigned on every path.
            frameXml = string.Empty;
            return RunRead(ref frameXml, selector =>
            {
                var frame = new QUARORIOTable("Frame");
                frame.AddStringColumn("JobID");
                frame.AddStringColumn("State");
                frame.AddGuidCondition("ID", frameID);
                var ds = selector.Select(frame);
                // A missing frame, or a result that is not exactly one row, yields null.
                if (ds == null || ds.Tables[0].Rows.Count != 1)
                    return null;
                var f2M = selector.Adaption.FieldCast.Item1;
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Frame");
                doc.AppendChild(root);
                AppendElement(root, "ID", frameID.ToString());
                AppendElement(root, "JobID", f2M.Cast<Guid>(ds.Tables[0].Rows[0]["JobID"]).ToString());
                AppendElement(root, "State", f2M.Cast<string>(ds.Tables[0].Rows[0]["State"]) ?? string.Empty);
                return doc.OuterXml;
            });
        }

        private static void AppendElement(XmlElement parent, string name, string text)
        {
            // The child is created by the parent's own document, because XmlDocument rejects nodes
            // from another document.
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            child.InnerText = text;
            parent.AppendChild(child);
        }

        /// <summary>
        /// The connect information stored with the frame (image); false when there is no such
        /// frame.
        /// </summary>
        private static bool DoGetImageConnectJobInfo(DbAccessFactory factory, Guid frameID, ref string imageConnectInfoXML)
        {
            // Static and given the factory explicitly. The connect info reaches the caller through
            // the ref string, and only Succeeded is returned.
            using (var selector = factory.BeginReadOnlyAccess())
            {
                return JobTree.FrameDbUtil.ReadFrameConnectInfo(selector, frameID, ref imageConnectInfoXML).Succeeded;
            }
        }

        #endregion

        #region Printer states and printers for paper

        CPTypes.Types.PrinterProperties IDbGUI.GetPrinterStatus(Guid printerID)
        {
            // A fresh DbPrinterStatus is built on the current Factory for each call; the overload
            // below does the same for all printers.
            return new DbPrinterStatus(Factory).Get(printerID);
        }

        CPTypes.Types.PrinterProperties[] IDbGUI.GetPrinterStatus()
        {
            return new DbPrinterStatus(Factory).Get();
        }

        bool IDbGUI.GetPrintersForPaper(Guid paperTypeID, out ICollection<IPrintersForPaperEntry> result)
        {
            // Each row becomes one entry. A null InUse counts as false, and a value above zero
            // counts as true. Null names and XML become empty strings. A failed read returns false
            // with an empty collection.
            return TransactionRepeater.Run<bool, ICollection<IPrintersForPaperEntry>>(false, out result, (out ICollection<IPrintersForPaperEntry> entries) =>
            {
                var list = new List<IPrintersForPaperEntry>();
                entries = list;
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.PrintersForPaperDataAccessLayer.GetPrintersForPaper(selector.Adaption, paperTypeID));
                    if (ds == null)
                        return false;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        list.Add(new PrintersForPaperEntry(
                            f2M.Cast<Guid>(row["PrinterType"]),
                            f2M.Cast<string>(row["PrinterName"]) ?? string.Empty,
                            !row.IsNull("InUse") && Convert.ToInt32(row["InUse"]) > 0,
                            f2M.Cast<string>(row["Advanced"]) ?? string.Empty));
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// An immutable snapshot of one row from GetPrintersForPaper.
        /// </summary>
        private class PrintersForPaperEntry : IPrintersForPaperEntry
        {
            public PrintersForPaperEntry(Guid printerType, string printerName, bool isInUse, string advancedPaperXml)
            {
                PrinterType = printerType;
                PrinterName = printerName;
                IsInUse = isInUse;
                AdvancedPaperXml = advancedPaperXml;
            }

            public Guid PrinterType { get; }
            public string PrinterName { get; }
            public bool IsInUse { get; }
            public string AdvancedPaperXml { get; }
        }

        #endregion

        #region Removing hotfolders, templates, patterns and standard details

        /// <summary>
        /// Each removal asks the supervisor first; a refusal gives its message as errorXml. The
        /// caller commits only on true.
        /// </summary>
        private bool AllowedToRemove(IDbReadonly selector, string tableIdentifier, Guid id, out string errorXml)
        {
            // errorXml stays empty when removal is allowed. A refusal wraps the supervisor's user
            // message with GetErrorXml.
            errorXml = string.Empty;
            IQuarorioResult allowed = SystemSupervisor.AllowToRemove(selector, tableIdentifier, id);
            if (allowed.Succeeded)
                return true;
            errorXml = GetErrorXml(allowed.UserMessage);
            return false;
        }

        private bool RemoveHotfolder(IDbModify accessor, Guid hotfolderID, out string errorXml)
        {
            // The && short-circuits, so nothing is removed unless the supervisor allows it. When
            // the removal itself fails, errorXml stays empty.
            return AllowedToRemove(accessor, SystemSupervisorLight.HOTFOLDER_TABLE_IDENTIFIER, hotfolderID, out errorXml)
                && _hotfolderAccessor.RemoveWorkflowElement(accessor, hotfolderID);
        }

        private bool RemoveTemplate(IDbModify accessor, Guid templateID, out string errorXml)
        {
            return AllowedToRemove(accessor, SystemSupervisorLight.TEMPLATE_TABLE_IDENTIFIER, templateID, out errorXml)
                && QUARORIO.Templates.TemplateAccess.RemoveTemplate(accessor, templateID);
        }

        private bool RemovePattern(IDbModify accessor, Guid patternID, out string errorXml)
        {
            return AllowedToRemove(accessor, SystemSupervisorLight.PATTERN_TABLE_IDENTIFIER, patternID, out errorXml)
                && DbPattern.RemovePattern(accessor, patternID);
        }

        private bool RemoveStandardDetail(IDbModify accessor, Guid standardDetID, out string errorXml)
        {
            return AllowedToRemove(accessor, SystemSupervisorLight.STANDARDDETAIL_TABLE_IDENTIFIER, standardDetID, out errorXml)
                && RemoveStandardDetailWithoutValidation(accessor, standardDetID);
        }

        private static bool DeleteStandardsWithNoDetails(IDbModify accessor)
        {
            // A result of 0 rows still counts as success; only a negative result fails.
            return accessor.Delete(ExtraDAL.DeleteStandardsWithNoDetails()) >= 0;
        }

        #endregion

        #region Output types and calibration sets

        /// <summary>
        /// The calibration sets with a binding for the printer type and paper type (and, when
        /// given, containing the hardware and printer settings), with all their details and
        /// bindings.
        /// </summary>
        private static bool GetPrinterCaliContainerObjects(IDbReadonly selector, Guid printerTypeID, Guid paperTypeID, string hardwareXML, string printerSettingsXML, out CP.CaliContainers.CaliContainer[] caliContainers)
        {
            // The Func builds a fresh binding subquery each time it is called, so each of the
            // three selects gets its own table object. Hardware and Settings are compared with
            // like and left out when empty. The bindings returned are all bindings of the matched
            // containers, not only the matching ones.
            Func<QUARORIOTable> matchingContainers = () =>
            {
                var bindings = new QUARORIOTable("PrinterCaliContainerBindings");
                bindings.AddStringColumn("Container");
                bindings.AddGuidCondition("PrinterType", printerTypeID);
                bindings.AddGuidCondition("PaperType", paperTypeID);
                if (!string.IsNullOrEmpty(hardwareXML))
                    bindings.AddStringCondition("Hardware", hardwareXML, Comparasion.like);
                if (!string.IsNullOrEmpty(printerSettingsXML))
                    bindings.AddStringCondition("Settings", printerSettingsXML, Comparasion.like);
                return bindings;
            };
            var containers = new QUARORIOTable("PrinterCaliContainer");
            containers.AddInSubqueryCondition("ID", matchingContainers(), true);
            var details = new QUARORIOTable("PrinterCaliContainerDetails");
            details.AddInSubqueryCondition("Container", matchingContainers(), true);
            var allBindings = new QUARORIOTable("PrinterCaliContainerBindings");
            allBindings.AddInSubqueryCondition("Container", matchingContainers(), true);
            return DbCaliContainer.LoadCaliContainers(selector, containers, details, allBindings, out caliContainers);
        }

        /// <summary>
        /// The calibration set holding the detail, with only that detail and all its bindings.
        /// </summary>
        private static bool GetPrinterCaliContainerObjects(IDbReadonly selector, Guid caliContainerDetailID, out CP.CaliContainers.CaliContainer[] caliContainers)
        {
            // Containers and bindings are limited to the container of the detail through a
            // subquery, while details are limited to the one detail id.
            Func<QUARORIOTable> containerOfDetail = () =>
            {
                var detail = new QUARORIOTable("PrinterCaliContainerDetails");
                detail.AddStringColumn("Container");
                detail.AddGuidCondition("ID", caliContainerDetailID);
                return detail;
            };
            var containers = new QUARORIOTable("PrinterCaliContainer");
            containers.AddInSubqueryCondition("ID", containerOfDetail(), true);
            var details = new QUARORIOTable("PrinterCaliContainerDetails");
            details.AddGuidCondition("ID", caliContainerDetailID);
            var bindings = new QUARORIOTable("PrinterCaliContainerBindings");
            bindings.AddInSubqueryCondition("Container", containerOfDetail(), true);
            return DbCaliContainer.LoadCaliContainers(selector, containers, details, bindings, out caliContainers);
        }

        #endregion

        #region Hotfolder files

        /// <summary>
        /// The files of the hotfolder that are in images of active jobs, as Files with one
        /// Combo (URL, WorkflowID, PrinterID, JobID, ImageID, State) each.
        /// </summary>
        bool IDbGUI.GetHotfolderFileInfos(Guid hotfolderID, ref string items)
        {
            // Null id columns are written as Guid.Empty's text, so every Combo has all six
            // elements.
            return RunRead(ref items, selector =>
            {
                var ds = selector.Select(ExtraDAL.GetHotfolderFileInfos(selector.Adaption, hotfolderID));
                if (ds == null)
                    return null;
                var f2M = selector.Adaption.FieldCast.Item1;
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Files");
                doc.AppendChild(root);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    XmlElement combo = doc.CreateElement("Combo");
                    AppendElement(combo, "URL", f2M.Cast<string>(row["URL"]) ?? string.Empty);
                    AppendElement(combo, "WorkflowID", GuidText(f2M, row, "WorkflowID"));
                    AppendElement(combo, "PrinterID", GuidText(f2M, row, "Printer"));
                    AppendElement(combo, "JobID", GuidText(f2M, row, "ID"));
                    AppendElement(combo, "ImageID", GuidText(f2M, row, "Image"));
                    AppendElement(combo, "State", f2M.Cast<string>(row["State"]) ?? string.Empty);
                    root.AppendChild(combo);
                }
                return doc.OuterXml;
            });
        }

        /// <summary>
        /// Turns a nullable Guid column into text, writing Guid.Empty's text when the column is
        /// null.
        /// </summary>
        private static string GuidText(CPTypes.DB.IDbField2Model f2M, DataRow row, string column)
        {
            return row.IsNull(column) ? Guid.Empty.ToString() : f2M.Cast<Guid>(row[column]).ToString();
        }

        /// <summary>
        /// The files of the hotfolder that wait in a workflow on hold (Workflow.Status Hold), as
        /// Files with one Combo (URL, WorkflowID) each.
        /// </summary>
        bool IDbGUI.GetHotfolderFileInfosOfHeldWorkflow(Guid hotfolderID, ref string items)
        {
            // Held workflows are found by their Status stored as the enum name. Files are kept
            // when their Workflow is one of them.
            return RunRead(ref items, selector =>
            {
                var heldWorkflows = new QUARORIOTable("Workflow");
                heldWorkflows.AddStringColumn("ID");
                heldWorkflows.AddStringCondition("Status", QUARORIO.Types.WorkflowState.Hold.ToString());
                var files = new QUARORIOTable("File");
                files.AddStringColumn("URL");
                files.AddStringColumn("Workflow");
                files.AddGuidCondition("HotfolderID", hotfolderID);
                files.AddInSubqueryCondition("Workflow", heldWorkflows, true);
                var ds = selector.Select(files);
                if (ds == null)
                    return null;
                var f2M = selector.Adaption.FieldCast.Item1;
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Files");
                doc.AppendChild(root);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    XmlElement combo = doc.CreateElement("Combo");
                    AppendElement(combo, "URL", f2M.Cast<string>(row["URL"]) ?? string.Empty);
                    AppendElement(combo, "WorkflowID", GuidText(f2M, row, "Workflow"));
                    root.AppendChild(combo);
                }
                return doc.OuterXml;
            });
        }

        /// <summary>
        /// Counts as GetHotfolderFileCounts does (recognized: typed and beyond; not recognized:
        /// error or unrecognized backup), leaving out the proof files (type Proof).
        /// </summary>
        bool IDbGUI.GetHotfolderFileCountWithoutProofFiles(Guid hotfolderID, out int overallCount, out int recognizedCount, out int notRecognisedCount)
        {
            // Proof files are not counted at all. Error and InUnrecognizedBackup count as not
            // recognised, and New, Changed and TempType count only in the overall total. For
            // example, one Proof, one Error, one New and two files in other states give overall 4,
            // notRecognised 1 and recognized 2.
            int overall = 0, recognized = 0, notRecognised = 0;
            bool success = TransactionRepeater.Run(false, () =>
            {
                // The counters are reset at the start of each run, so a repeated run does not add
                // twice.
                overall = recognized = notRecognised = 0;
                var files = new QUARORIOTable("File");
                files.AddNumericColumn("Status");
                files.AddStringColumn("Params");
                files.AddGuidCondition("HotfolderID", hotfolderID);
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(files);
                    if (ds == null)
                        return false;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (DbFileAccess.ReadFileTypeID(f2M.Cast<string>(row["Params"])) == CPTypes.ImageTypes.ImageTypes.Proof)
                            continue;
                        var status = (BasicTypes.States.FileStatus)f2M.Cast<int>(row["Status"]);
                        overall++;
                        if (status == BasicTypes.States.FileStatus.Error || status == BasicTypes.States.FileStatus.InUnrecognizedBackup)
                            notRecognised++;
                        else if (status != BasicTypes.States.FileStatus.New && status != BasicTypes.States.FileStatus.Changed && status != BasicTypes.States.FileStatus.TempType)
                            recognized++;
                    }
                }
                return true;
            });
            // Out parameters cannot be captured by a lambda, so the counts go through locals and
            // are copied out here, even after a failure.
            overallCount = overall;
            recognizedCount = recognized;
            notRecognisedCount = notRecognised;
            return success;
        }

        /// <summary>
        /// The files of the hotfolder in one processing state, with their creation time.
        /// </summary>
        List<CPTypes.DB.FileReportEntryBase> IDbGUI.GetHotfolderFileByStatus(Guid hotfolderID, BasicTypes.States.FileProcessState fileProcessState)
        {
            return TransactionRepeater.Run<List<CPTypes.DB.FileReportEntryBase>>((List<CPTypes.DB.FileReportEntryBase>)null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    (string, IEnumerable<System.Data.Common.DbParameter>) query;
                    // The four not-recognised states share one query, and any state not listed
                    // uses the found-files query.
                    switch (fileProcessState)
                    {
                        case BasicTypes.States.FileProcessState.Recognized:
                            query = ExtraDAL.GetHotfolderRecognizedFiles(selector.Adaption, hotfolderID);
                            break;
                        case BasicTypes.States.FileProcessState.Unrecognized:
                        case BasicTypes.States.FileProcessState.UnRecognized:
                        case BasicTypes.States.FileProcessState.UnrecognizedByUserWF:
                        case BasicTypes.States.FileProcessState.Failed:
                            query = ExtraDAL.GetHotfolderNotRecognizedFiles(selector.Adaption, hotfolderID);
                            break;
                        case BasicTypes.States.FileProcessState.Processing:
                            query = ExtraDAL.GetHotfolderProcessingFiles(selector.Adaption, hotfolderID);
                            break;
                        case BasicTypes.States.FileProcessState.Processed:
                            query = ExtraDAL.GetHotfolderPrintedFiles(selector.Adaption, hotfolderID);
                            break;
                        default:
                            query = ExtraDAL.GetHotfolderFoundFiles(selector.Adaption, hotfolderID);
                            break;
                    }
                    var ds = selector.Select(query);
                    if (ds == null)
                        return null;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    var entries = new List<CPTypes.DB.FileReportEntryBase>();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // A null Created becomes DateTime.MinValue rather than failing the row.
                        DateTime created = row.IsNull("Created") ? DateTime.MinValue : f2M.Cast<DateTime>(row["Created"]);
                        entries.Add(new CPTypes.DB.FileReportEntryBase(f2M.Cast<string>(row["URL"]), fileProcessState, created));
                    }
                    return entries;
                }
            });
        }

        /// <summary>
        /// Deletes the files of the hotfolder that were not recognized and belong to no image.
        /// </summary>
        bool IDbGUI.DeleteUnrecognizedFiles(Guid hotfolderID)
        {
            // Deletes one File row per id returned by the not-recognised query. A delete that
            // removes 0 rows is still counted as success.
            return RunModify(accessor =>
            {
                var ds = accessor.Select(ExtraDAL.GetHotfolderNotRecognizedFiles(accessor.Adaption, hotfolderID));
                if (ds == null)
                    return false;
                var f2M = accessor.Adaption.FieldCast.Item1;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    var file = new QUARORIOTable("File");
                    file.AddGuidCondition("ID", f2M.Cast<Guid>(row["ID"]));
                    if (accessor.Delete(file) < 0)
                        return false;
                }
                return true;
            });
        }

        /// <summary>
        /// Removes the link of the frame's files to the frame, so the files can be cleaned up.
        /// </summary>
        bool IDbGUI.TrytoReleaseFile(Guid frameID)
        {
            return RunModify(accessor => JobTree.FileDbUtil.RemoveFileImages(accessor, frameID).Succeeded);
        }

        #endregion

        #region Frames, nesting and analysis

        bool IDbGUI.DeleteFrame(Guid frameID)
        {
            return RunModify(accessor => JobTree.FrameDbUtil.DeleteFrame(accessor, frameID, false).Succeeded);
        }

        /// <summary>
        /// The workflows the frames of the job came from, as Workflows with one WorkflowID each.
        /// </summary>
        bool IDbGUI.GetParticipatedWorkflowIDsFromJob(Guid jobID, out string workflowIDsXML)
        {
            // Frames without a workflow, or with Guid.Empty, are skipped, and each workflow id is
            // written once.
            workflowIDsXML = string.Empty;
            return RunRead(ref workflowIDsXML, selector =>
            {
                var frames = new QUARORIOTable("Frame");
                frames.AddStringColumn("WorkflowID");
                frames.AddGuidCondition("JobID", jobID);
                var ds = selector.Select(frames);
                if (ds == null)
                    return null;
                var f2M = selector.Adaption.FieldCast.Item1;
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Workflows");
                doc.AppendChild(root);
                var seen = new HashSet<Guid>();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row.IsNull("WorkflowID"))
                        continue;
                    Guid workflowID = f2M.Cast<Guid>(row["WorkflowID"]);
                    if (workflowID != Guid.Empty && seen.Add(workflowID))
                        AppendElement(root, "WorkflowID", workflowID.ToString());
                }
                return doc.OuterXml;
            });
        }

        /// <summary>
        /// Lets the job observers see the jobs again: the change counter of their state rows is
        /// raised.
        /// </summary>
        bool IDbGUI.ForceJobUpdate(Guid[] jobIDs)
        {
            return RunModify(accessor =>
            {
                foreach (Guid jobID in jobIDs)
                {
                    // Increments LastUpdate in place with a parameterised statement. A job with no
                    // state row updates 0 rows and is not treated as a failure.
                    if (accessor.Update(("UPDATE [JobState] SET [LastUpdate] = [LastUpdate] + 1 WHERE [Job] = @job",
                            new[] { accessor.Adaption.CreateParameter("job", jobID) })) < 0)
                        return false;
                }
                return true;
            });
        }

        /// <summary>
        /// The frames of the jobs waiting for the RIP or being analysed, each with its job.
        /// </summary>
        IQuarorioResult IDbGUI.GetFramesForAnalysis(out List<IFrame> frames, out List<Guid> jobIds)
        {
            var frameList = new List<IFrame>();
            var jobList = new List<Guid>();
            // Both lists are assigned before any read, so the out values are never null, even when
            // an error result is returned.
            frames = frameList;
            jobIds = jobList;
            List<Guid> jobs = ReadJobsInStates(new[] { PrintStatus.Waiting, PrintStatus.Analyzing });
            if (jobs == null)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("GetFramesForAnalysis"));
            DbFrame dbFrame = CreateDbFrame();
            foreach (Guid jobID in jobs)
            {
                List<IFrame> jobFrames;
                // A job whose frames cannot be read is skipped, and the call still reports
                // success.
                if (!dbFrame.ReadFrames(jobID, out jobFrames))
                    continue;
                foreach (IFrame frame in jobFrames)
                {
                    frameList.Add(frame);
                    // The lists grow in step, so jobIds[i] is the job of frames[i].
                    jobList.Add(jobID);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The jobs in nesting; null when they cannot be read.
        /// </summary>
        List<IJob> IDbGUI.GetJobsForNesting()
        {
            List<Guid> jobs = ReadJobsInStates(new[] { PrintStatus.Nesting });
            return jobs == null ? null : ReadJobs(jobs);
        }

        /// <summary>
        /// The jobs that have a nesting template but wait to be printed outside the nesting; null
        /// when they cannot be read.
        /// </summary>
        List<IJob> IDbGUI.GetJobsNotInNesting()
        {
            List<Guid> jobs = ReadJobsInStates(new[] { PrintStatus.Waiting, PrintStatus.Held });
            if (jobs == null)
                return null;
            List<IJob> result = ReadJobs(jobs);
            // Only jobs with a NestingTemplateID are kept; the others in Waiting or Held are
            // dropped.
            return result.FindAll(job => job.NestingTemplateID != Guid.Empty);
        }

        /// <summary>
        /// Returns null when the read fails, and duplicate job ids are removed.
        /// </summary>
        private List<Guid> ReadJobsInStates(PrintStatus[] states)
        {
            return TransactionRepeater.Run<List<Guid>>((List<Guid>)null, () =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(ExtraDAL.GetJobsInStates(selector.Adaption, states));
                    if (ds == null)
                        return null;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    return ds.Tables[0].Rows.Cast<DataRow>().Select(row => f2M.Cast<Guid>(row["Job"])).Distinct().ToList();
                }
            });
        }

        private List<IJob> ReadJobs(IEnumerable<Guid> jobIDs)
        {
            var jobs = new List<IJob>();
            foreach (Guid jobID in jobIDs)
            {
                IJob job;
                // Jobs that cannot be read, or read as null, are dropped, so the result can be
                // shorter than the list of ids.
                if (((IDbGUI)this).ReadJob(jobID, out job) && job != null)
                    jobs.Add(job);
            }
            return jobs;
        }

        /// <summary>
        /// The nesting template of the workflow the frame came from (its stored XML).
        /// </summary>
        bool IDbGUI.GetNestingParametersForFrame(Guid frameID, ref string nestingParametersXML)
        {
            return RunRead(ref nestingParametersXML, selector =>
            {
                var workflow = new QUARORIOTable("Workflow");
                workflow.AddStringColumn("NestingTemplateID");
                var frame = new QUARORIOTable("Frame");
                frame.AddStringColumn("WorkflowID");
                frame.AddGuidCondition("ID", frameID);
                // The workflow is found through a subquery on the frame's WorkflowID. No workflow,
                // a null template id or a missing template row all yield null.
                workflow.AddInSubqueryCondition("ID", frame, true);
                var ds = selector.Select(workflow);
                if (ds == null || ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Rows[0].IsNull("NestingTemplateID"))
                    return null;
                var f2M = selector.Adaption.FieldCast.Item1;
                var template = new QUARORIOTable("Templates");
                template.AddStringColumn("Xml");
                template.AddGuidCondition("ID", f2M.Cast<Guid>(ds.Tables[0].Rows[0]["NestingTemplateID"]));
                var templates = selector.Select(template);
                if (templates == null || templates.Tables[0].Rows.Count == 0)
                    return null;
                return f2M.Cast<string>(templates.Tables[0].Rows[0]["Xml"]) ?? string.Empty;
            });
        }

        /// <summary>
        /// The label and strip settings stored with the printer.
        /// </summary>
        bool IDbGUI.GetPrinterJobAddons(Guid printerID, ref string labelXML, ref string stripXML)
        {
            // The ref parameters are written only when the read succeeds, so on failure the caller
            // keeps its own values.
            string label = null, strip = null;
            bool read = TransactionRepeater.Run(false, () =>
            {
                var printer = new QUARORIOTable("Printer");
                printer.AddStringColumn("LabelXml");
                printer.AddStringColumn("StripXml");
                printer.AddGuidCondition("ID", printerID);
                using (var selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(printer);
                    if (ds == null || ds.Tables[0].Rows.Count == 0)
                        return false;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    label = f2M.Cast<string>(ds.Tables[0].Rows[0]["LabelXml"]) ?? string.Empty;
                    strip = f2M.Cast<string>(ds.Tables[0].Rows[0]["StripXml"]) ?? string.Empty;
                    return true;
                }
            });
            if (read)
            {
                labelXML = label;
                stripXML = strip;
            }
            return read;
        }

        #endregion

        #region Workflow protocol and proof control

        IQuarorioResult IDbGUI.SetWorkflowProtocolEntry(Guid workflowID, IQuarorioResult operationResult, DateTime time)
        {
            return TransactionRepeater.Run(TransactionRepeater.ReportExceptionAsQuarorioResult, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    // The protocol entry is written inside the transaction, and Commit runs only
                    // when the result succeeded; the result is returned either way.
                    var result = WorkflowProtocol.WorkflowProtocolerFactory.GetWorkflowProtocoler(string.Empty, string.Empty)
                        .SetWorkflowProtocolEntry(accessor, workflowID, operationResult, time);
                    if (result.Succeeded)
                        accessor.Commit();
                    return result;
                }
            });
        }

        IQuarorioResult IDbGUI.GetWorkflowProtocol(Guid workflowID, WorkflowProtocol.WorkflowProtocolFilter filter, out string workflowProtocolXML)
        {
            return TransactionRepeater.Run<IQuarorioResult, string>(TransactionRepeater.ReportExceptionAsQuarorioResult, out workflowProtocolXML, (out string xml) =>
            {
                using (var selector = Factory.BeginReadOnlyAccess())
                    return WorkflowProtocol.WorkflowProtocolerFactory.GetWorkflowProtocoler(string.Empty, string.Empty)
                        .GetWorkflowProtocol(selector, workflowID, filter, out xml);
            });
        }

        IQuarorioResult IProofControlAccess.GetRelatedProofControlEvalResultsForJob(Guid jobID, out Guid caliSetID, out IDictionary<Guid, KeyValuePair<string, List<string>>> frameToEvalResultsLUT)
        {
            // Runs the static GetRelatedProofControlEvalResultsForJob with this instance inside
            // TransactionRepeater.Run. Exceptions are reported as a result.
            return TransactionRepeater.Run<IQuarorioResult, Guid, IDictionary<Guid, KeyValuePair<string, List<string>>>>(TransactionRepeater.ReportExceptionAsQuarorioResult,
                out caliSetID, out frameToEvalResultsLUT,
                (out Guid caliSet, out IDictionary<Guid, KeyValuePair<string, List<string>>> lut) => GetRelatedProofControlEvalResultsForJob(this, jobID, out caliSet, out lut));
        }

        #endregion

        #region Writing standards and spot colours

        private bool SetStandardEntityIntern(IDbModify accessor, CP.Standard.Standard standardEntity)
        {
            return StandardRelated.StandardSpotColorDbUtil.WriteStandard(accessor, _pathTranslator, standardEntity);
        }

        /// <summary>
        /// standardName only names the standard the details belong to; they are written under
        /// standardID.
        /// </summary>
        private bool SetStandardDetailsIntern(IDbModify accessor, Guid standardID, IEnumerable<CP.Standard.StandardDetail> details, string standardName, bool updateCalibrations)
        {
            return StandardRelated.StandardSpotColorDbUtil.WriteStandardDetails(accessor, standardID, details, updateCalibrations);
        }

        private bool SetSpotColorIntern(IDbModify accessor, CP.SpotColors.SpotColor spotColorEntity)
        {
            return StandardRelated.StandardSpotColorDbUtil.WriteSpotColor(accessor, spotColorEntity);
        }

        private bool SetSpotColorDetailsIntern(IDbModify accessor, Guid spotColorID, IEnumerable<CP.SpotColors.SpotColorDetail> details, bool updateCalibrations)
        {
            return StandardRelated.StandardSpotColorDbUtil.WriteSpotColorDetails(accessor, spotColorID, details, updateCalibrations);
        }

        #endregion

        #region Unused items

        /// <summary>
        /// Collects what is installed, not deactivated and used nowhere: printer types without an
        /// installed printer, and paper types, calibration sets, standard details and spot colour
        /// details the supervisor would allow to remove.
        /// </summary>
        private bool GetAllUnusedItemsIntern(ref IActivationItemsHandle handle)
        {
            // A null handle is replaced by a new one. An existing handle's lists are added to
            // without duplicates, so repeated calls accumulate.
            if (handle == null)
                handle = new CPTypes.SystemActivationDialog.ActivationItemsHandle();
            IActivationItemsHandle items = handle;

            using (var selector = Factory.BeginReadOnlyAccess())
            {
                var f2M = selector.Adaption.FieldCast.Item1;
                // Reads the first column of each row as a Guid, skipping nulls. It returns null on
                // a failed read.
                Func<(string, IEnumerable<System.Data.Common.DbParameter>), List<Guid>> readIDs = query =>
                {
                    var ds = selector.Select(query);
                    if (ds == null)
                        return null;
                    var ids = new List<Guid>();
                    foreach (DataRow row in ds.Tables[0].Rows)
                        if (!row.IsNull(0))
                            ids.Add(f2M.Cast<Guid>(row[0]));
                    return ids;
                };

                var printerTypes = readIDs(ExtraDAL.GetIDsFromNotDeactivatedPrinterTypes(selector.Adaption));
                var installedTypes = readIDs(ExtraDAL.GetTypeIDsFromInstalledPrinters());
                var paperTable = new QUARORIOTable("PaperType");
                paperTable.AddStringColumn("ID");
                paperTable.AddStringCondition("ActivationStatus", ActivationStatus.Deactivated.ToString(), Comparasion.non_equal);
                var paperTypes = readIDs(paperTable.SelectQuery(selector.Adaption));
                var caliContainers = readIDs(ExtraDAL.GetIDsFromNotDeactivatedCaliContainerAll(selector.Adaption));
                var standardDetails = readIDs(ExtraDAL.GetIDsForNotDeactivatedStandardDetailsAll(selector.Adaption));
                var spotColorDetails = readIDs(ExtraDAL.GetIDsFromNotDeactivatedSpotColorDetailsAll(selector.Adaption));
                // If any read fails, the call returns false before any list is changed, though a
                // null handle has already been replaced.
                if (printerTypes == null || installedTypes == null || paperTypes == null || caliContainers == null || standardDetails == null || spotColorDetails == null)
                    return false;

                // Printer types count as unused when no installed printer has them. These are not
                // checked with the supervisor.
                items.Printers.AddRange(printerTypes.Where(id => !installedTypes.Contains(id) && !items.Printers.Contains(id)));
                Action<List<Guid>, string, List<Guid>> addUnused = (candidates, tableIdentifier, target) =>
                {
                    foreach (Guid id in candidates)
                        if (!target.Contains(id) && SystemSupervisor.AllowToRemove(selector, tableIdentifier, id).Succeeded)
                            target.Add(id);
                };
                addUnused(paperTypes, SystemSupervisorLight.PAPERTYPE_TABLE_IDENTIFIER, items.Papers);
                addUnused(caliContainers, SystemSupervisorLight.CALICONTAINER_TABLE_IDENTIFIER, items.Calibrations);
                addUnused(standardDetails, SystemSupervisorLight.STANDARDDETAIL_TABLE_IDENTIFIER, items.Standards);
                addUnused(spotColorDetails, SystemSupervisorLight.SPOTCOLORDETAIL_TABLE_IDENTIFIER, items.SpotColors);
            }
            return true;
        }

        #endregion

        #region Paper sizes

        /// <summary>
        /// A size is in use when an installed printer has a paper of that size loaded.
        /// </summary>
        private static void EvaluateUsage(IDbReadonly selector, ICollection<PaperSizeSettings> paperSizes)
        {
            var used = new QUARORIOTable("PaperSizeType");
            used.AddStringColumn("Size");
            var printers = new QUARORIOTable("Printer");
            printers.AddStringColumn("Paper");
            // Finds the sizes of every paper type some printer has loaded. A failed read leaves
            // every InUse value unchanged.
            used.AddInSubqueryCondition("ID", printers, true);
            var ds = selector.Select(used);
            if (ds == null)
                return;
            var f2M = selector.Adaption.FieldCast.Item1;
            var usedSizes = new HashSet<Guid>();
            foreach (DataRow row in ds.Tables[0].Rows)
                usedSizes.Add(f2M.Cast<Guid>(row["Size"]));
            foreach (PaperSizeSettings paperSize in paperSizes)
                paperSize.InUse = usedSizes.Contains(paperSize.ID);
        }

        /// <summary>
        /// Writes each size (update, or insert when the row does not exist yet); an empty ID stops
        /// the whole batch.
        /// </summary>
        private bool UpdatePaperSizes(IDbModify accessor, IEnumerable<PaperSizeSettings> paperSizes, out string errorXml)
        {
            errorXml = string.Empty;
            foreach (PaperSizeSettings item in paperSizes)
            {
                // Items before the empty id have already been written through the accessor when
                // the batch stops.
                if (item.ID == Guid.Empty)
                {
                    errorXml = GetErrorXml("PaperSize with Empty ID");
                    return false;
                }

                var table = new QUARORIOTable("PaperSize");
                table.AddGuidCondition("ID", item.ID);
                table.AddStringColumn("Name", item.Name);
                table.AddNumericColumn("Roll", item.Roll ? 1 : 0);
                table.AddNumericColumn("UserDefined", item.UserDefined ? 1 : 0);
                table.AddDoubleColumn("Width", item.Width);
                // A roll has no fixed height, so Height is written as null.
                table.AddDoubleColumn("Height", item.Roll ? (double?)null : item.Height);
                table.AddStringColumn("Unit", item.Unit);

                int resultCode = accessor.Update(table);
                // An update that matches no row means the size is new. The ID column is added only
                // for the insert, because the update finds the row by its condition.
                if (resultCode == 0)
                {
                    table.AddStringColumn("ID", item.ID);
                    resultCode = accessor.Insert(table);
                }
                if (resultCode < 0)
                    return false;
            }
            return true;
        }

        bool IDbGUI.RemovePaperSizes(IEnumerable<PaperSizeSettings> paperSizes, out string errorXml)
        {
            // Each size is checked with the supervisor before anything of it is deleted. Its
            // PaperSizeType links are removed before the PaperSize row. The first refusal stops
            // the batch and returns the refusal message.
            return TransactionRepeater.Run<bool, string>(false, out errorXml, Transacted((IDbModify accessor, out string innerErrorXml) =>
            {
                innerErrorXml = string.Empty;
                foreach (PaperSizeSettings item in paperSizes)
                {
                    IQuarorioResult allowed = SystemSupervisor.AllowToRemove(accessor, SystemSupervisorLight.PAPERSIZE_TABLE_IDENTIFIER, item.ID);
                    if (!allowed.Succeeded)
                    {
                        innerErrorXml = GetErrorXml(allowed.UserMessage);
                        return false;
                    }

                    var paperSizeType = new QUARORIOTable("PaperSizeType");
                    paperSizeType.AddGuidCondition("Size", item.ID);
                    accessor.Delete(paperSizeType);

                    var paperSize = new QUARORIOTable("PaperSize");
                    paperSize.AddGuidCondition("ID", item.ID);
                    if (accessor.Delete(paperSize) < 0)
                        return false;
                }
                return true;
            }));
        }

        /// <summary>
        /// The unit lengths of the other system are given in: inch for millimetre, else millimetre.
        /// </summary>
        private Guid GetConvertUnit(Guid unit)
        {
            // A unit whose length sign is mm gives the inch unit's id, and any other unit gives
            // the mm unit's id.
            LengthUnit other = UnitHlp.GetUnitEntry(unit).LengthSign == LengthUnit.mm ? LengthUnit.inch : LengthUnit.mm;
            return UnitHlp.GetIDFromLength(other.ToString());
        }

        #endregion
    }
}
