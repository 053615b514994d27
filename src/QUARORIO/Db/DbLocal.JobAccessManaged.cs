/*
 * Collects the file paths that job frames store in their image definition XML, handles file-moved
 * records, and renames a file inside a job's frames. Reads run in TransactionRepeater.Run on a
 * read-only accessor and writes run through RunModify. The history listing gets job ids per state
 * with GetJobIdsInState and then calls ReadJobFiles for each job. The single-job listing calls
 * ReadJobFiles directly, so both listings parse and deduplicate files the same way through
 * LoadImageDefXml and AddJobFile. A frame whose XML is empty or does not parse is skipped and does
 * not fail the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db.FileMovedTo;
using QUARORIO.Db.JobTree;

namespace QUARORIO.Db
{
    /// <summary>
    /// The IDbJobAccessManaged members of DbLocal, used by the job file watcher and the printer
    /// client action pool. The files of a job are read from the ImageDefXml of its image frames:
    /// the FilePathName of each ImageDef (FileType "FilePathName") and the original file of each
    /// source file info, typed "PDFFilePathName" when it is a PDF, else "OrigFilePathName".
    /// </summary>
    public abstract partial class DbLocal : IDbJobAccessManaged
    {
        /// <summary>
        /// These names are used both as element names searched in the ImageDefXml and as the
        /// FileType values written to DbJobFile; cPdfFilePathName is only ever a FileType, never an
        /// element name.
        /// </summary>
        private const string cFilePathName = "FilePathName";
        private const string cOrigFilePathName = "OrigFilePathName";
        private const string cPdfFilePathName = "PDFFilePathName";

        #region IDbJobAccessManaged

        /// <summary>
        /// Lists the files of every job in either history state as one list. If the id query for a
        /// state fails, or reading any single job fails, the whole call returns false. Duplicates
        /// are removed per job only, so a path shared by two jobs appears once for each job.
        /// </summary>
        public bool GetFilePaths4AllHistoryJobs(out List<DbJobFile> allHistoryJobsFiles)
        {
            return TransactionRepeater.Run<bool, List<DbJobFile>>(false, out allHistoryJobsFiles, (out List<DbJobFile> localFiles) =>
            {
                // The list is created inside the lambda, so a repeated run does not keep files
                // from an earlier attempt.
                localFiles = new List<DbJobFile>();
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    // InHistory is read before InHistoryImagesDeleted, and each file carries the
                    // state it was found under.
                    foreach (PrintStatus state in new[] { PrintStatus.InHistory, PrintStatus.InHistoryImagesDeleted })
                    {
                        List<Guid> jobIds;
                        if (!GetJobIdsInState(selector, state, out jobIds))
                            return false;
                        foreach (Guid jobId in jobIds)
                        {
                            if (!ReadJobFiles(selector, jobId, state, localFiles))
                                return false;
                        }
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// The job's current state is read first and stamped on every file it returns.
        /// </summary>
        public bool GetFilePaths4Job(Guid JobID, out List<DbJobFile> jobFiles)
        {
            return TransactionRepeater.Run<bool, List<DbJobFile>>(false, out jobFiles, (out List<DbJobFile> localFiles) =>
            {
                localFiles = new List<DbJobFile>();
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return ReadJobFiles(selector, JobID, JobDbUtil.GetState(selector, JobID), localFiles);
            });
        }

        /// <summary>
        /// Only the first matching row is read. When there is no row, both names stay null and the
        /// call returns false.
        /// </summary>
        public bool GetFileMovedTo(Guid ID, out string OldFileName, out string NewFileName)
        {
            return TransactionRepeater.Run<bool, string, string>(false, out OldFileName, out NewFileName, (out string localOld, out string localNew) =>
            {
                localOld = null;
                localNew = null;
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    DataSet ds = selector.Select(ExtraDAL.GetFileMovedTo(selector.Adaption, ID));
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return false;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    localOld = f2M.Cast<string>(ds.Tables[0].Rows[0]["OldFileName"]);
                    localNew = f2M.Cast<string>(ds.Tables[0].Rows[0]["NewFileName"]);
                }
                return true;
            });
        }

        /// <summary>
        /// Whatever RunModify reports is discarded, so the caller never learns whether a row was
        /// deleted.
        /// </summary>
        public void DeleteFileMovedToEntry(Guid id)
        {
            RunModify(accessor => FileMoved2Writer.Delete(accessor, id));
        }

        /// <summary>
        /// Replaces oldName by newName in every file path of the job's image frames that names it.
        /// </summary>
        public bool ReplaceFileName4Job(Guid jobID, string oldName, string newName)
        {
            // A node matches only when its whole text equals oldName, ignoring case: "C:\A.TIF"
            // matches "c:\a.tif" but not "C:\A.TIF.bak". Matching nodes are FilePathName and
            // OrigFilePathName elements at any depth.
            return RunModify(accessor =>
            {
                DataSet ds = accessor.Select(ExtraDAL.GetFrameFileNamesDataRowsForJob(accessor.Adaption, jobID));
                // A failed query returns false, while a job with no frames returns true without
                // changing anything.
                if (ds == null || ds.Tables.Count == 0)
                    return false;
                var f2M = accessor.Adaption.FieldCast.Item1;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    XmlDocument doc = LoadImageDefXml(f2M.Cast<string>(row["ImageDefXml"]));
                    if (doc == null)
                        continue;
                    bool changed = false;
                    foreach (XmlNode node in doc.SelectNodes("//" + cFilePathName + " | //" + cOrigFilePathName))
                    {
                        if (string.Equals(node.InnerText, oldName, StringComparison.OrdinalIgnoreCase))
                        {
                            node.InnerText = newName;
                            changed = true;
                        }
                    }
                    // Frames with no matching node are not written back.
                    if (!changed)
                        continue;
                    var table = new QUARORIOTable("Frame");
                    // DocumentElement.OuterXml leaves out any XML declaration, so the stored XML
                    // loses it when the frame is rewritten.
                    table.AddStringColumn("ImageDefXml", doc.DocumentElement.OuterXml);
                    table.AddGuidCondition("ID", f2M.Cast<Guid>(row["ID"]));
                    // If an update matches no row, the loop stops and returns false, and frames
                    // already updated in this pass are not revisited.
                    if (accessor.Update(table) <= 0)
                        return false;
                }
                return true;
            });
        }

        public List<Guid> GetAllReadyJobIds()
        {
            // Returns null when the read does not succeed.
            return TransactionRepeater.Run<List<Guid>>((List<Guid>)null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return JobDbUtil.GetAllReadyJobIds(selector);
            });
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The ids of all jobs whose JobState row holds the given state (stored by name).
        /// </summary>
        private static bool GetJobIdsInState(IDbReadonly selector, PrintStatus state, out List<Guid> jobIds)
        {
            // The state is compared by its enum name, because JobState stores it as text.
            var table = new QUARORIOTable("JobState");
            table.AddStringCondition("State", state.ToString(), Comparasion.equal, true);
            table.AddStringColumn("Job");
            var result = new List<Guid>();
            // jobIds is assigned before the query runs, so it is never null, even when the select
            // fails.
            jobIds = result;
            return selector.Select(table, delegate (DbDataReader reader)
            {
                int ordinal = reader.GetOrdinal("Job");
                while (reader.Read())
                    result.Add(reader.GetGuid(ordinal));
                return true;
            });
        }

        /// <summary>
        /// Adds the files of the job's image frames to jobFiles, each path once per job; the
        /// original files come first, so a PDF keeps its "PDFFilePathName" type when the
        /// image's FilePathName names the same file.
        /// </summary>
        private static bool ReadJobFiles(IDbReadonly selector, Guid jobID, PrintStatus jobState, List<DbJobFile> jobFiles)
        {
            // seen is local to one call, so the same path is deduplicated within a job only,
            // ignoring case. For example, an original "a.pdf" typed iftPDF and a FilePathName
            // "A.PDF" give one entry typed PDFFilePathName.
            DataSet ds = selector.Select(ExtraDAL.GetFrameFileNamesDataRowsForJob(selector.Adaption, jobID));
            if (ds == null || ds.Tables.Count == 0)
                return false;
            var f2M = selector.Adaption.FieldCast.Item1;
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                XmlDocument doc = LoadImageDefXml(f2M.Cast<string>(row["ImageDefXml"]));
                if (doc == null)
                    continue;
                // Finds every ImageDef element at any depth, nested ones included, and not only
                // the root.
                foreach (XmlNode imageNode in doc.SelectNodes("descendant-or-self::ImageDef"))
                {
                    foreach (XmlNode origNode in imageNode.SelectNodes("SourceImageDescription/FileInfos//" + cOrigFilePathName))
                    {
                        // The PDF test reads the sibling OrigFileType and compares it to the enum
                        // name case-sensitively, so a value written in other case counts as
                        // non-PDF.
                        XmlNode typeNode = origNode.ParentNode.SelectSingleNode("OrigFileType");
                        bool isPdf = typeNode != null && typeNode.InnerText == QUARORIO.CPTypes.ImageTypes.FileType.iftPDF.ToString();
                        AddJobFile(jobFiles, seen, jobID, jobState, isPdf ? cPdfFilePathName : cOrigFilePathName, origNode);
                    }
                    // Only a direct FilePathName child counts. It is added after the originals, so
                    // an original that names the same file keeps its type.
                    AddJobFile(jobFiles, seen, jobID, jobState, cFilePathName, imageNode.SelectSingleNode(cFilePathName));
                }
            }
            return true;
        }

        private static void AddJobFile(List<DbJobFile> jobFiles, HashSet<string> seen, Guid jobID, PrintStatus jobState, string fileType, XmlNode pathNode)
        {
            // seen.Add both tests and records the path, so the first entry for a path
            // (case-insensitive) wins and later ones are dropped.
            if (pathNode == null || string.IsNullOrEmpty(pathNode.InnerText) || !seen.Add(pathNode.InnerText))
                return;
            jobFiles.Add(new DbJobFile { JobID = jobID, JobState = jobState, FileType = fileType, FileName = pathNode.InnerText });
        }

        /// <summary>
        /// The stored image definition as a document, or null when the frame holds none or it
        /// does not parse.
        /// </summary>
        private static XmlDocument LoadImageDefXml(string imageDefXml)
        {
            if (string.IsNullOrEmpty(imageDefXml))
                return null;
            var doc = new XmlDocument();
            try
            {
                // Only XmlException is caught. A malformed definition yields null, and callers
                // skip that frame.
                doc.LoadXml(imageDefXml);
            }
            catch (XmlException)
            {
                return null;
            }
            return doc;
        }

        #endregion
    }
}
