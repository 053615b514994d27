/*
 * Builds SQL text and a matching set of DbParameter objects for the database layer, and returns
 * each as a (string, IEnumerable<DbParameter>) tuple; nothing here opens a connection or executes
 * a statement. Most public members read adapt.UseLegacySql and hand off to one of two variants.
 * The Legacy variant writes values into the text as literals, with single quotes doubled. The
 * Modern variant binds named parameters and uses LIMIT, LENGTH and boolean expressions. Nested
 * static classes group the file, printer status, printer-per-paper, paper size and info
 * statements. Shared private helpers turn id lists and state lists into G- and S-numbered
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.Interfaces.Db;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace QUARORIO.Db
{
    public partial class ExtraDAL
    {
        private static readonly Guid s_quarorioCreator = new Guid("{BD1A98C5-4DF2-4a41-A79B-553FB8938B34}");

        /// <summary>
        /// Returns workflow ids only from image frames (non-empty ImageDefXml) that have a workflow
        /// set.
        /// </summary>
        private const string _getWorkflowIdFromImageFrameForJob = "SELECT [Frame].[WorkflowID] " +
                                                                  "FROM [Frame] " +
                                                                  "WHERE [Frame].[JobID] = @ID " +
                                                                  "AND [Frame].[WorkflowID] <> N'00000000-0000-0000-0000-000000000000'" +
                                                                  "AND NOT ([Frame].[ImageDefXml] LIKE '')";

        /// <summary>
        /// The first part takes closed frames not yet assigned to a job (JobID is Guid.Empty) whose
        /// workflow is active. The second part takes all frames of jobs in Nesting. UNION ALL keeps
        /// both sets without removing duplicates.
        /// </summary>
        private const string _framesForNestingLegacy =
            "SELECT" +
            "\t [Frame].[ID]" +
            " FROM" +
            "\t [Frame]" +
            " INNER JOIN " +
            " Workflow" +
            " ON " +
            " [Frame].WorkflowID = [Workflow].ID" +
            " WHERE [Frame].State = N'Closed'" +
            " AND [Frame].JobID = '00000000-0000-0000-0000-000000000000'" +
            " AND [Workflow].Status IN (N'Process', N'Ready', N'Warn')" +
            " AND NOT [Frame].ImageDefXml LIKE ''" +
            " UNION ALL" +
            " SELECT" +
            "\t [Frame].[ID]" +
            " FROM" +
            " JobState" +
            " INNER JOIN" +
            " Frame" +
            " ON" +
            " JobState.Job = Frame.JobID" +
            " WHERE JobState.State = N'Nesting'" +
            " AND NOT [Frame].ImageDefXml LIKE '' ";

        /// <summary>
        /// The inner join with JobState means a job with no JobState row returns no row at all, not
        /// a row with a NULL state. GetJobEssential binds the job id under the shared ID name and
        /// uses this text in both dialects without a branch. Column order is Printer, Priority,
        /// State, Created, SerialNr, Purpose, which readers of the result depend on by position or
        /// name.
        /// </summary>
        private const string _getJobEssential = "SELECT Job.Printer, Job.Priority, JobState.State, Job.Created, Job.SerialNr, Job.Purpose FROM Job INNER JOIN JobState" +
                                                " ON Job.ID = JobState.Job WHERE Job.ID = @ID";

        private const string _paramNameHotfolderPath = "HotfolderID";
        private const string _paramNameID = "ID";

        /// <summary>
        /// Returns a single row only when some frame or side job of the job is not ReadyForPrint.
        /// An empty result means all are ready, or there are none.
        /// </summary>
        private const string _hasFrameOrSidejobNotInReadyState = "SELECT 1 WHERE EXISTS( " +
                                                                 "SELECT 1 FROM [Frame] WHERE [Frame].[State]<>'ReadyForPrint' AND [Frame].[JobID]=@ID) " +
                                                                 "OR EXISTS( " +
                                                                 "SELECT 1 FROM [SideJob] WHERE [SideJob].[State]<>'ReadyForPrint' AND [SideJob].[MainJobID]=@ID)";

        private const string _checkStateTransitionForFrame = "SELECT [FrameStateTransitions].[JobStateTo], [Frame].[JobID]" +
                                                             "FROM [FrameStateTransitions] INNER JOIN [Frame] ON [FrameStateTransitions].[StateFrom] = [Frame].[State]" +
                                                             "WHERE [Frame].[ID] = @ID AND [FrameStateTransitions].[StateTo] = @StateTo";

        private const string _paramNameStateTo = "StateTo";

        /// <summary>
        /// Statement builders for the File and FileImage tables. They link a file to a frame once,
        /// find files by URL together with an optional link to one frame, update many files at once
        /// with a status guard, and insert file rows through reusable parameters. Every member only
        /// returns text and parameters, and the caller executes them.
        /// </summary>
        static public class FileDAL
        {
            /// <summary>
            /// NOT EXISTS on FileID plus Image makes repeated calls for the same file and frame
            /// insert at most one row.
            /// </summary>
            private const string InsertFileImageIfNeeded = "INSERT INTO [FileImage] ([FileID] ,[Image] ,[FilePageNo]) SELECT @FileID, @Image, @FilePageNo WHERE NOT EXISTS (SELECT 1 FROM [FileImage] as X WHERE X.[FileID] = @FileID AND X.[Image] = @Image )";
            /// <summary>
            /// Names used only by the legacy InsertFileImageIfNeeded text; each must match a
            /// placeholder there. The modern insert binds its own names (NewGuid, fileID, frameID,
            /// filePageNo) instead, so renaming these has no effect on it.
            /// </summary>
            private const string FileIDParamName = "FileID";
            private const string ImageParamName = "Image";
            private const string FilePageNoParamName = "FilePageNo";


            /// <summary>
            /// Format template: {0} receives the comma-separated list of quoted URLs and {1} the
            /// frame id. The frame filter sits in the ON clause rather than in WHERE. So every file
            /// with a matching URL is returned, and FileImageID is NULL when that file has no link
            /// to the given frame. Moving the filter into WHERE would drop the unlinked files.
            /// </summary>
            private const string SelectFilesAndImagesByMultipleUrl = "SELECT " +
                                                                     "[File].[ID], " +
                                                                     "[File].[Url], " +
                                                                     "[File].[Status], " +
                                                                     "[File].[PostAction], " +
                                                                     "[FileImage].[ID] as FileImageID " +
                                                                     "FROM [File] " +
                                                                     "LEFT OUTER JOIN [FileImage] ON [File].[ID] = [FileImage].[FileID] " +
                                                                     "AND [FileImage].[Image] = '{1}' " +
                                                                     "WHERE [Url] IN ({0})";

            private const string UpdatePostActionStatusForMultipleFiles = "UPDATE " +
                                                                           "[File] " +
                                                                           "SET " +
                                                                           "[PostAction]=@PostAction, " +
                                                                           "[Status]= CASE [Status] WHEN @StatusSource THEN @Status ELSE [Status] END " +
                                                                           "WHERE [ID] IN ({0})";

            /// <summary>
            /// The same guarded CASE as the template above, without touching PostAction. {0} is
            /// filled with the quoted id list from GuidListToString, so this template carries no id
            /// parameters.
            /// </summary>
            private const string UpdateStatusForMultipleFiles = "UPDATE " +
                                                                "[File] " +
                                                                "SET " +
                                                                "[Status]= CASE [Status] WHEN @StatusSource THEN @Status ELSE [Status] END " +
                                                                "WHERE [ID] IN ({0})";

            private const string paramNamePostAction = "PostAction";
            private const string paramNameStatus = "Status";
            private const string paramNameStatusCondition = "StatusSource";

            /// <summary>
            /// Entry point for linking a file to a frame: the frame id goes into the Image column
            /// and the file id into FileID. In both dialects a null or empty page number is bound
            /// as DBNull, so FilePageNo is stored as NULL rather than as an empty string.
            /// </summary>
            static public (string, IEnumerable<DbParameter>) GetInsertIfNeededStatement(IDbAdaption adapt, Guid frameID, Guid fileID, string filePageNo) => adapt.UseLegacySql
                                                                                                                                                                  ? GetInsertIfNeededStatementLegacy(adapt, frameID, fileID, filePageNo)
                                                                                                                                                                  : GetInsertIfNeededStatementModern(adapt, frameID, fileID, filePageNo);
            static private (string, IEnumerable<DbParameter>) GetInsertIfNeededStatementLegacy(IDbAdaption adapt, Guid frameID, Guid fileID, string filePageNo) =>
                    (InsertFileImageIfNeeded,
                             new[]
                             {
                                 adapt.CreateParameter(FileIDParamName, System.Data.SqlDbType.UniqueIdentifier, fileID),
                                 adapt.CreateParameter(ImageParamName, System.Data.SqlDbType.UniqueIdentifier, frameID),
                                 adapt.CreateParameter(FilePageNoParamName, System.Data.SqlDbType.NVarChar, string.IsNullOrEmpty(filePageNo) ? (object)DBNull.Value : filePageNo)
                             });
            /// <summary>
            /// Same duplicate guard as the legacy form. The modern table also needs an explicit ID,
            /// so a new Guid is supplied.
            /// </summary>
            static private (string, IEnumerable<DbParameter>) GetInsertIfNeededStatementModern(IDbAdaption adapt, Guid frameID, Guid fileID, string filePageNo) =>
                    ("""

                     INSERT INTO [FileImage] ([ID], [FileID], [Image], [FilePageNo])
                     SELECT @NewGuid, @fileID, @frameID, @filePageNo
                     WHERE NOT EXISTS (
                         SELECT 1 FROM [FileImage] as X WHERE X.[FileID] = @fileID AND X.[Image] = @frameID
                     )
                     """,
                         new[]
                         {
                             adapt.CreateParameter("NewGuid", Guid.NewGuid()), 
                             adapt.CreateParameter("fileID", fileID),
                             adapt.CreateParameter("frameID", frameID),
                             adapt.CreateParameter("filePageNo", System.Data.SqlDbType.NVarChar, string.IsNullOrEmpty(filePageNo) ? (object)DBNull.Value : filePageNo),
                         });

            /// <summary>
            /// Writes the URLs and the frame id into the text as literals, so no parameters are
            /// returned. The urls sequence must not be empty. With no entries the builder stays
            /// empty, and Remove(0, 1) on an empty StringBuilder throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            static private (string, IEnumerable<DbParameter>) GetSelectFilesAndImagesByMultipleUrlLegacy(IEnumerable<String> urls, Guid frameID)
            {
                // Collects the formatted list entries; each entry brings its own leading comma,
                // which is removed once after the loop.
                StringBuilder fileNamesList = new StringBuilder();
                // Escaped copies of the URLs. They are stored first and formatted in the second
                // loop, so the quote doubling runs exactly once per URL.
                var newUrlFileNames = new List<string>();
                // Single quotes are doubled, so a URL like O'Neil becomes 'O''Neil' inside the
                // literal list.
                foreach (var filePath in urls) newUrlFileNames.Add(filePath.Replace("'", "''"));

                // Example: for the URLs O'Neil and A, the builder holds ,'O''Neil','A' before the
                // leading comma is removed. The result then fills {0} of the template.
                foreach (var filePath in newUrlFileNames)
                    fileNamesList.AppendFormat(",'{0}'", filePath);

                // Drops the leading comma that AppendFormat put before the first entry.
                fileNamesList.Remove(0, 1);
                // {1} in the template is filled with the frame id, which becomes the quoted Image
                // value of the join.
                return (String.Format(SelectFilesAndImagesByMultipleUrl, fileNamesList.ToString(), frameID), null);
            }
            /// <summary>
            /// Only the frame id is bound as a parameter. The URLs are still placed into the text
            /// as quoted literals with doubled single quotes. With an empty urls sequence the join
            /// yields an empty string and the text reads IN ().
            /// </summary>
            static private (string, IEnumerable<DbParameter>) GetSelectFilesAndImagesByMultipleUrlModern(IDbAdaption adapt, IEnumerable<String> urls, Guid frameID)
            {
                // Each URL is quoted with doubled single quotes and the results are joined by
                // commas.
                var urlsCondition = string.Join(",", urls.Select(u => $"'{u.Replace("'", "''")}'"));

                // Replace substitutes every occurrence of the marker text. So the word
                // UrlsCondition must not appear anywhere else in this statement, or it would be
                // replaced too.
                return ("""

                        SELECT [File].[ID], [File].[Url], [File].[Status], [File].[PostAction], [FileImage].[ID] as FileImageID
                        FROM [File]
                            LEFT OUTER JOIN [FileImage] ON [File].[ID] = [FileImage].[FileID] AND [FileImage].[Image] = @frameID
                        WHERE [Url] IN (UrlsCondition)
                        """.Replace("UrlsCondition", urlsCondition),
                        new[] { adapt.CreateParameter("frameID", frameID) });
            }
            /// <summary>
            /// Both dialects return the same columns: the file ID, Url, Status, PostAction and the
            /// FileImage ID aliased as FileImageID. There is one row per matching file, plus extra
            /// rows only if several FileImage rows link that file to the same frame.
            /// </summary>
            static public (string, IEnumerable<DbParameter>) GetSelectFilesAndImagesByMultipleUrl(IDbAdaption adapt, IEnumerable<String> urls, Guid frameID) => adapt.UseLegacySql
                                                                                                                                                                 ? GetSelectFilesAndImagesByMultipleUrlLegacy(urls, frameID)
                                                                                                                                                                 : GetSelectFilesAndImagesByMultipleUrlModern(adapt, urls, frameID);

            /// <summary>
            /// Overload that also writes PostAction, where a null or empty postAction becomes NULL.
            /// Status is set to status only for rows whose Status equals statusFrom when the
            /// statement runs. PostAction, by contrast, is overwritten on every listed id.
            /// </summary>
            static public (string, IEnumerable<DbParameter>) GetUpdateMultipleFilesStatement(IDbAdaption adapt, IEnumerable<Guid> ids, string postAction, FileStatus statusFrom, FileStatus status) => adapt.UseLegacySql
                                                                                                                                                                                                   ? GetUpdateMultipleFilesStatementLegacy(adapt, ids, postAction, statusFrom, status)
                                                                                                                                                                                                   : GetUpdateMultipleFilesStatementModern(adapt, ids, postAction, statusFrom, status);

            /// <summary>
            /// The ids become quoted literals through GuidListToString, while the three values are
            /// parameters. PostAction is typed as NText, and both status values are bound as their
            /// Int enum values.
            /// </summary>
            static private (string, IEnumerable<DbParameter>) GetUpdateMultipleFilesStatementLegacy(IDbAdaption adapt, IEnumerable<Guid> ids, string postAction, FileStatus statusFrom, FileStatus status) =>
                (String.Format(UpdatePostActionStatusForMultipleFiles, GuidListToString(adapt, ids)),
                 new[]
                 {
                     adapt.CreateParameter(paramNamePostAction, System.Data.SqlDbType.NText, string.IsNullOrEmpty(postAction) ? (object)DBNull.Value : postAction),
                     adapt.CreateParameter(paramNameStatusCondition, System.Data.SqlDbType.Int, (Int32)statusFrom),
                     adapt.CreateParameter(paramNameStatus, System.Data.SqlDbType.Int, (Int32)status),
                 }
                );

            static private (string, IEnumerable<DbParameter>) GetUpdateMultipleFilesStatementModern(IDbAdaption adapt, IEnumerable<Guid> ids, string postAction, FileStatus statusFrom, FileStatus status)
            {
                // The id parameters are G0…Gn. The named parameters here are postAction,
                // statusFrom and status, so the names do not overlap.
                var (idsCondition, idsParameters) = GuidInList(adapt, ids);
                // Example: for two ids, the WHERE clause becomes [ID] IN (@G0, @G1), and the
                // returned array holds postAction, statusFrom, status, G0 and G1 in that order.
                return ("""

                        UPDATE [File] SET
                            [PostAction]=@postAction,
                            [Status]= CASE [Status] WHEN @statusFrom THEN @status ELSE [Status] END
                        WHERE [ID] IN (IdsCondition)
                        """.Replace("IdsCondition", idsCondition),
                        new[]
                        {
                            adapt.CreateParameter("postAction", System.Data.SqlDbType.NText, string.IsNullOrEmpty(postAction) ? (object)DBNull.Value : postAction),
                            adapt.CreateParameter("statusFrom", System.Data.SqlDbType.Int, (Int32)statusFrom),
                            adapt.CreateParameter("status", System.Data.SqlDbType.Int, (Int32)status),
                        }.Concat(idsParameters).ToArray()
                        );
            }

            /// <summary>
            /// Status-only overload: PostAction is left untouched. Otherwise it follows the same
            /// guarded CASE as the overload above, and both dialects return the same effect.
            /// </summary>
            static public (string, IEnumerable<DbParameter>) GetUpdateMultipleFilesStatement(IDbAdaption adapt, IEnumerable<Guid> ids, FileStatus statusFrom, FileStatus status) => adapt.UseLegacySql
                                                                                                                                                                                  ? GetUpdateMultipleFilesStatementLegacy(adapt, ids, statusFrom, status)
                                                                                                                                                                                  : GetUpdateMultipleFilesStatementModern(adapt, ids, statusFrom, status);

            /// <summary>
            /// Only two parameters are returned. The id list is placed into the text as quoted
            /// literals produced by GuidListToString.
            /// </summary>
            static private (string, IEnumerable<DbParameter>) GetUpdateMultipleFilesStatementLegacy(IDbAdaption adapt, IEnumerable<Guid> ids, FileStatus statusFrom, FileStatus status) =>
                (String.Format(UpdateStatusForMultipleFiles, GuidListToString(adapt, ids)),
                 new[]
                 {
                     adapt.CreateParameter(paramNameStatusCondition, System.Data.SqlDbType.Int, (Int32)statusFrom),
                     adapt.CreateParameter(paramNameStatus, System.Data.SqlDbType.Int, (Int32)status),
                 }
                );
            /// <summary>
            /// The same shape as the PostAction variant without that column. The two status
            /// parameters come first, followed by G0 through Gn for the ids. An empty ids sequence
            /// leaves IN () in the text.
            /// </summary>
            static private (string, IEnumerable<DbParameter>) GetUpdateMultipleFilesStatementModern(IDbAdaption adapt, IEnumerable<Guid> ids, FileStatus statusFrom, FileStatus status)
            {
                var (idsCondition, idsParameters) = GuidInList(adapt, ids);
                return ("""

                        UPDATE [File] SET
                            [Status]= CASE [Status] WHEN @statusFrom THEN @status ELSE [Status] END
                        WHERE [ID] IN (IdsCondition)
                        """.Replace("IdsCondition", idsCondition),
                        new[]
                        {
                            adapt.CreateParameter("statusFrom", System.Data.SqlDbType.Int, (Int32)statusFrom),
                            adapt.CreateParameter("status", System.Data.SqlDbType.Int, (Int32)status),
                        }.Concat(idsParameters).ToArray()
                        );
            }

            /// <summary>
            /// Reusable insert for one File row. The constructor creates the six parameter objects
            /// once, and each Bind overwrites their values, so many rows can be inserted without
            /// creating new parameters. The statement text is fixed and the same in both dialects,
            /// because the caller always supplies the row ID.
            /// </summary>
            public class InsertParameters
            {
                /// <summary>
                /// The column list and the VALUES list must stay in the same order. The ID comes
                /// from the fileID passed to Bind, so the caller chooses the key of the new row.
                /// </summary>
                private const string Statement = "INSERT" +
                                                 " INTO [File] ([ID], [URL], [Created], [LastModified], [Status], [PostAction])" +
                                                 " VALUES (@ID, @URL, @Created, @LastModified, @Status, @PostAction)";
                /// <summary>
                /// Each name matches one placeholder in Statement. Renaming a name here without
                /// changing the text would leave that placeholder unbound.
                /// </summary>
                private const string paramNameID = "ID";
                private const string paramNameUrl = "URL";
                private const string paramNameCreated = "Created";
                private const string paramNameLastModified = "LastModified";
                private const string paramNameStatus = "Status";
                private const string paramNamePostAction = "PostAction";

                /// <summary>
                /// The model-to-database cast, taken from the second element of the adaption's
                /// FieldCast tuple. Bind passes every value through it before storing it on a
                /// parameter.
                /// </summary>
                private readonly IModel2DbField _model2db;
                /// <summary>
                /// Kept as separate fields so that Bind can set each value directly, without
                /// looking up the parameter by name in _parameters.
                /// </summary>
                private readonly DbParameter _paramId, _paramUrl, _paramCreated, _paramLastModified, _paramStatus, _paramPostAction;
                /// <summary>
                /// The array instance that every Bind returns. It holds the six parameters in
                /// Statement's column order.
                /// </summary>
                private readonly DbParameter[] _parameters;

                /// <summary>
                /// Creates the six parameters once, with placeholder values. Bind overwrites their
                /// values in place.
                /// </summary>
                public InsertParameters(IDbAdaption adapt)
                {
                    // Only the second element of FieldCast is needed here; the first element is
                    // not used by this class.
                    _model2db = adapt.FieldCast.Item2;
                    // The initial values only stand until the first Bind replaces them. The
                    // SqlDbType given here stays with each parameter for all later Bind calls.
                    _paramId = adapt.CreateParameter(paramNameID, System.Data.SqlDbType.UniqueIdentifier, default(Guid));
                    _paramUrl = adapt.CreateParameter(paramNameUrl, System.Data.SqlDbType.NVarChar, (string)null);
                    _paramCreated = adapt.CreateParameter(paramNameCreated, System.Data.SqlDbType.DateTime, default(DateTime));
                    _paramLastModified = adapt.CreateParameter(paramNameLastModified, System.Data.SqlDbType.DateTime, default(DateTime));
                    _paramStatus = adapt.CreateParameter(paramNameStatus, System.Data.SqlDbType.Int, 0);
                    _paramPostAction = adapt.CreateParameter(paramNamePostAction, System.Data.SqlDbType.NText, (string)null);
                    // The array references the same objects as the fields, so a value set through
                    // a field is visible in the returned array.
                    _parameters = new[] { _paramId, _paramUrl, _paramCreated, _paramLastModified, _paramStatus, _paramPostAction };
                }

                /// <summary>
                /// Returns the same parameter objects on every call. The statement from one Bind
                /// must therefore be executed before the next Bind, and one instance must not be
                /// shared across concurrent inserts.
                /// </summary>
                public (string, IEnumerable<DbParameter>) Bind(Guid fileID, string url,
                    DateTime createdTime, DateTime lastModifiedTime, FileStatus status, string postAction)
                {
                    // Every value goes through _model2db with an explicit type argument. Status is
                    // first turned into its int value, so the stored column holds a number, not
                    // the enum name.
                    _paramId.Value = _model2db.Cast<Guid>(fileID);
                    _paramUrl.Value = _model2db.Cast<String>(url);
                    _paramCreated.Value = _model2db.Cast<DateTime>(createdTime);
                    _paramLastModified.Value = _model2db.Cast<DateTime>(lastModifiedTime);
                    _paramStatus.Value = _model2db.Cast<Int32>((int)status);
                    // An empty or null post action is stored as NULL, not as an empty string.
                    _paramPostAction.Value = _model2db.Cast<object>(string.IsNullOrEmpty(postAction) ? DBNull.Value : postAction);
                    // Returns the constant Statement and the same array every time. Only the
                    // values inside it differ from call to call.
                    return (Statement, _parameters);
                }
            }
        }
        /// <summary>
        /// Statement builders for the PrintStatus table in two dialects. The modern texts drop the
        /// table prefix on columns, and the modern insert adds an explicit ID column. Every text
        /// uses the same three named parameters from CreateParameters.
        /// </summary>
        static public class PrinterStatusDataAccessLayer
        {
            /// <summary>
            /// Not valid SQL on its own: it ends inside an open parenthesis, with [Message] still
            /// waiting for a comparison. It is only used through the two suffixed constants below.
            /// </summary>
            private const string StatusUpdateCore = "UPDATE [PrintStatus] SET " +
                                                    "[PrintStatus].[Status] = @Status, " +
                                                    "[PrintStatus].[Message] = @Message " +
                                                    "WHERE [PrintStatus].[Printer] = @Printer " +
                                                    "AND ([PrintStatus].[Status] <> @Status OR [PrintStatus].[Message] ";
            /// <summary>
            /// Inserts only when no row exists yet for the printer, so running the update and then
            /// this insert leaves one row per printer.
            /// </summary>
            private const string StatusInsert = "INSERT INTO [PrintStatus] " +
                                                "([PrintStatus].[Printer], [PrintStatus].[Status], [PrintStatus].[Message]) " +
                                                "SELECT @Printer, @Status, @Message WHERE NOT EXISTS " +
                                                "(SELECT 1 FROM [PrintStatus] AS PS WHERE PS.[Printer] = @Printer)";

            /// <summary>
            /// Names shared by the legacy and modern texts. CreateParameters binds these three for
            /// both dialects, and the modern insert adds IdParamName as a fourth parameter.
            /// </summary>
            private const string StatusParamName = "Status";
            private const string MessageParamName = "Message";
            private const string PrinterParamName = "Printer";

            /// <summary>
            /// Completes the open parenthesis left at the end of StatusUpdateCore. Both suffixes
            /// must close it.
            /// </summary>
            private const string StatusUpdateNoMessage = StatusUpdateCore + "IS NOT NULL)";
            private const string StatusUpdateWithMessage = StatusUpdateCore + "IS NULL OR [PrintStatus].[Message] <> @Message)";

            /// <summary>
            /// The same open-parenthesis fragment as StatusUpdateCore, with unqualified column
            /// names. It is completed only by the two modern suffixed constants.
            /// </summary>
            private const string StatusUpdateCoreModern = "UPDATE [PrintStatus] SET " +
                                                          "[Status] = @Status, " +
                                                          "[Message] = @Message " +
                                                          "WHERE [Printer] = @Printer " +
                                                          "AND ([Status] <> @Status OR [Message] ";
            /// <summary>
            /// The same NOT EXISTS guard as StatusInsert, plus an ID column that GetInsertStatement
            /// fills with a new Guid on every call.
            /// </summary>
            private const string StatusInsertModern = "INSERT INTO [PrintStatus] " +
                                                      "([ID], [Printer], [Status], [Message]) " +
                                                      "SELECT @ID, @Printer, @Status, @Message WHERE NOT EXISTS " +
                                                      "(SELECT 1 FROM [PrintStatus] AS PS WHERE PS.[Printer] = @Printer)";

            private const string IdParamName = "ID";
            /// <summary>
            /// These suffixes mirror the legacy pair, so both dialects decide in the same way
            /// whether an update writes anything.
            /// </summary>
            private const string StatusUpdateNoMessageModern = StatusUpdateCoreModern + "IS NOT NULL)";
            private const string StatusUpdateWithMessageModern = StatusUpdateCoreModern + "IS NULL OR [Message] <> @Message)";

            /// <summary>
            /// Chooses one of four texts, by dialect and by whether printerMessage is empty. The
            /// parameters are the same for all four. An empty message is bound as NULL, so an empty
            /// string is never stored through this path.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetUpdateStatement(IDbAdaption adapt, Guid printerId, int printerStatus, string printerMessage)
            {
                // When there is no message, the guard is "Message IS NOT NULL", so only a change
                // of status or a stored message forces a write. When there is a message, "IS NULL
                // OR <>" is needed because comparing a NULL column with <> is never true. Either
                // way, the row is written only when something actually changes.
                var (statement, parameters) = adapt.UseLegacySql
                                                  ? (string.IsNullOrEmpty(printerMessage)
                                                         ? StatusUpdateNoMessage
                                                         : StatusUpdateWithMessage, CreateParameters(adapt, printerId, printerStatus, printerMessage))
                                                  : (string.IsNullOrEmpty(printerMessage)
                                                         ? StatusUpdateNoMessageModern
                                                         : StatusUpdateWithMessageModern, CreateParameters(adapt, printerId, printerStatus, printerMessage));
                return (statement, parameters);
            }

            /// <summary>
            /// Returns an insert that adds a row only when printerId has none yet. Running it while
            /// a row already exists changes nothing, in either dialect.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetInsertStatement(IDbAdaption adapt, Guid printerId, int printerStatus, string printerMessage)
            {
                // The modern table has no database-generated ID, so a fresh Guid is supplied with
                // each insert.
                if (!adapt.UseLegacySql) return (StatusInsertModern, CreateParameters(adapt, printerId, printerStatus, printerMessage).Concat(new[] { adapt.CreateParameter(IdParamName, System.Data.SqlDbType.UniqueIdentifier, Guid.NewGuid()), }));
                return (StatusInsert, CreateParameters(adapt, printerId, printerStatus, printerMessage));
            }

            /// <summary>
            /// Creates three fresh parameters on each call: the printer Guid, the status as Int,
            /// and the message as NVarChar with null or empty turned into DBNull. The update and
            /// the insert therefore never share parameter objects.
            /// </summary>
            private static DbParameter[] CreateParameters(IDbAdaption adapt, Guid printerId, int printerStatus, string printerMessage) =>
                new[]
                {
                    adapt.CreateParameter(PrinterParamName, System.Data.SqlDbType.UniqueIdentifier, printerId),
                    adapt.CreateParameter(StatusParamName, System.Data.SqlDbType.Int, printerStatus),
                    adapt.CreateParameter(MessageParamName, System.Data.SqlDbType.NVarChar, string.IsNullOrEmpty(printerMessage) ? (object)DBNull.Value : printerMessage),
                };
        }
        /// <summary>
        /// Lists printer types together with their paper bindings, and adds an InUse flag that
        /// tells whether any installed printer of that type uses a paper size of that paper type.
        /// </summary>
        static public class PrintersForPaperDataAccessLayer
        {
            /// <summary>
            /// The Usage subquery counts printers per paper type and printer type, going through
            /// PaperSizeType. SIGN turns any positive count into 1. The LEFT JOIN leaves InUse as
            /// NULL, not 0, for a binding with no installed printer. Example: three printers of
            /// type T on sizes of paper P give COUNT 3 and InUse 1.
            /// </summary>
            private const string PrintersForPaperBody = "SELECT [PrinterTypePaper].[PrinterType], " +
                                                        "[PrinterType].[Name] AS [PrinterName], " +
                                                        "[PrinterTypePaper].[Advanced], " +
                                                        "[PrinterTypePaper].[PaperType], " +
                                                        "Usage.InUse " +
                                                        "FROM [PrinterType] " +
                                                        "INNER JOIN [PrinterTypePaper] ON [PrinterType].[ID] = [PrinterTypePaper].[PrinterType] " +
                                                        "LEFT OUTER JOIN " +
                                                        "(\tSELECT SIGN(COUNT(*)) AS InUse, [PaperSizeType].[Type] AS PaperTypeID, [Printer].[Type] AS PrinterTypeID " +
                                                        "FROM [PaperSizeType] " +
                                                        "INNER JOIN [Printer] ON [PaperSizeType].[ID] = [Printer].[Paper] " +
                                                        "GROUP BY [PaperSizeType].[Type], [Printer].[Type] " +
                                                        ") AS Usage ON [PaperType] = Usage.PaperTypeID AND [PrinterType] = Usage.PrinterTypeID ";
            /// <summary>
            /// Sorts by the PrinterName alias from the select list, so that alias must keep its
            /// name.
            /// </summary>
            private const string PrintersForPaperOrder = " ORDER BY [PrinterName]";

            private const string PrintersForPaperParamName = "PaperType";

            /// <summary>
            /// No WHERE clause, so every printer type and paper binding pair is returned, sorted by
            /// printer name.
            /// </summary>
            private const string PrintersForAllPaper = PrintersForPaperBody + PrintersForPaperOrder;
            /// <summary>
            /// The WHERE clause is placed between the body and ORDER BY. PrintersForPaperBody
            /// therefore must end with a space and must not already contain a WHERE.
            /// </summary>
            private const string PrintersForPaper = PrintersForPaperBody + "WHERE [PaperType] = @PaperType" + PrintersForPaperOrder;

            public static (string, IEnumerable<DbParameter>) GetPrintersForPaper(IDbAdaption adapt, Guid paperTypeId) => (
                PrintersForPaper,
                new[] { adapt.CreateParameter(PrintersForPaperParamName, paperTypeId), });
            /// <summary>
            /// Returns null parameters, because the text has no placeholder at all.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetPrintersForAllPaper() => (
                PrintersForAllPaper,
                null);
        }
        /// <summary>
        /// Builds paper size queries from constant fragments that are joined at compile time: a
        /// column list, an optional usage column with its LEFT JOIN, an optional WHERE, and ORDER
        /// BY width. Each fragment ends with a space, so the joined text keeps its tokens apart.
        /// </summary>
        static public class PaperSizeDal
        {
            private const string PaperTypeParamName = "PaperType";
            private const string PaperSizeIdParamName = "PaperSizeID";
            /// <summary>
            /// Ends with a space after Unit, so that either UsageSelect or From can follow
            /// directly.
            /// </summary>
            private const string Body = "SELECT [PaperSize].[ID], " +
                                        "[PaperSize].[Name], " +
                                        "[PaperSize].[Roll], " +
                                        "[PaperSize].[UserDefined], " +
                                        "[PaperSize].[Width], " +
                                        "[PaperSize].[Height], " +
                                        "[PaperSize].[Unit] ";
            /// <summary>
            /// The leading comma continues the column list. This fragment is only valid right after
            /// Body and before From.
            /// </summary>
            private const string UsageSelect = ", Usage.InUseByPrinter ";
            private const string From = "FROM [PaperSize] ";
            /// <summary>
            /// Counts printers per paper size. SIGN limits InUseByPrinter to 1; sizes with no
            /// printer come out as NULL through the LEFT JOIN.
            /// </summary>
            private const string UsageBegin = "LEFT OUTER JOIN ( " +
                                              "SELECT SIGN(COUNT(*)) AS InUseByPrinter, [PaperSizeType].[Size] AS UsageSize " +
                                              "FROM [PaperSizeType] ";
            private const string UsagePaperTypeCondition = "WHERE " +
                                                           " [PaperSizeType].[ID] IN (SELECT [Printer].[Paper] FROM [Printer]) " +
                                                           "AND [PaperSizeType].[Type] = @PaperType ";
            /// <summary>
            /// Closes the subquery, names it Usage, and joins it back to PaperSize on the size id.
            /// </summary>
            private const string UsageEnd = "GROUP BY [PaperSizeType].[Size]) AS Usage ON [Usage].[UsageSize] = [PaperSize].[ID] ";
            private const string WherePart = "WHERE ";
            private const string SizeIdCondition = "[PaperSize].[ID] = @PaperSizeID ";
            private const string PaperTypeCondition = "[PaperSize].[ID] IN (SELECT [PaperSizeType].[Size] FROM [PaperSizeType] WHERE [PaperSizeType].[Type] = @PaperType) ";
            private const string Order = "ORDER BY [PaperSize].[Width]";

            /// <summary>
            /// A plain list of all sizes with no join. GetPaperSizesAll returns it when
            /// evaluateUsage is false.
            /// </summary>
            private const string AllNoUsage = Body + From + Order;
            /// <summary>
            /// A usage filter on printers only, without a paper type. A size counts as used when
            /// any printer uses it, under any paper type.
            /// </summary>
            private const string UsagePrinterCondition = "WHERE [PaperSizeType].[ID] IN (SELECT [Printer].[Paper] FROM [Printer]) ";
            /// <summary>
            /// The fragment order is: column list, usage column, FROM, the joined usage subquery,
            /// then ORDER BY. No outer WHERE is needed because all sizes are listed.
            /// </summary>
            private const string AllWithUsage = Body + UsageSelect + From + UsageBegin + UsagePrinterCondition + UsageEnd + Order;

            private const string ForPaperTypeNoUsage = Body + From + WherePart + PaperTypeCondition + Order;
            private const string ForPaperTypeWithUsage = Body + UsageSelect + From +
                                                         UsageBegin + UsagePaperTypeCondition + UsageEnd +
                                                         WherePart + PaperTypeCondition + Order;

            /// <summary>
            /// Filters by size id only and never adds the usage join, so a lookup by id never
            /// returns InUseByPrinter.
            /// </summary>
            private const string ForSizeIdNoUsage = Body + From + WherePart + SizeIdCondition + Order;

            public static (string, IEnumerable<DbParameter>) GetPaperSizeById(IDbAdaption adapt, Guid paperSizeId) => (
                ForSizeIdNoUsage,
                new[] { adapt.CreateParameter(PaperSizeIdParamName, paperSizeId), });
            public static (string, IEnumerable<DbParameter>) GetPaperSizeForPaperType(IDbAdaption adapt, Guid paperTypeId, bool evaluateUsage) => (
                evaluateUsage
                    ? ForPaperTypeWithUsage
                    : ForPaperTypeNoUsage,
                new[] { adapt.CreateParameter(PaperTypeParamName, paperTypeId), });
            /// <summary>
            /// Neither variant has a placeholder, so no parameters are passed.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetPaperSizesAll(bool evaluateUsage) => (
                evaluateUsage
                    ? AllWithUsage
                    : AllNoUsage, null);
        }
        /// <summary>
        /// Reads and updates Info values that are addressed by a title key and a detail key across
        /// the InfoTitle and InfoDetails tables.
        /// </summary>
        static public class InfoDAL
        {
            /// <summary>
            /// Returns only the Info column. The inner join means there is no row unless a title
            /// with TitleKey has a detail with DetailsKey.
            /// </summary>
            private const string ReadInfo = @"SELECT [InfoDetails].[Info] FROM [InfoDetails] INNER JOIN [InfoTitle] ON [InfoDetails].[Title]=[InfoTitle].[ID] WHERE [InfoDetails].[DetailsKey] = @DetailsKey AND [InfoTitle].[TitleKey] = @TitleKey";
            private const string DetailsParamName = "DetailsKey";
            private const string TitleParamName = "TitleKey";
            /// <summary>
            /// The same text is used in both dialects, with both keys bound as NVarChar parameters.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetReadStatement(IDbAdaption adapt, string titleKey, string detailKey) =>
                (ReadInfo,
                 new[]
                 {
                     adapt.CreateParameter(DetailsParamName, System.Data.SqlDbType.NVarChar, detailKey),
                     adapt.CreateParameter(TitleParamName, System.Data.SqlDbType.NVarChar, titleKey),
                 }
                );

            /// <summary>
            /// A title with no details at all yields one row with DetailsKey NULL. A title whose
            /// details all have other keys yields no row, because those rows fail the filter. An
            /// unknown title yields no row either.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetInfoDetailForUpdate(IDbAdaption adapt, string titleKey, string detailKey) =>
                adapt.UseLegacySql
                    ? GetInfoDetailForUpdateLegacy(titleKey, detailKey)
                    : GetInfoDetailForUpdateModern(adapt, titleKey, detailKey);

            /// <summary>
            /// Single quotes in both keys are doubled before they are placed in the N'' literals. A
            /// null key becomes an empty literal.
            /// </summary>
            private static (string, IEnumerable<DbParameter>) GetInfoDetailForUpdateLegacy(string titleKey, string detailKey) =>
                (
                    string.Format("SELECT InfoTitle.ID AS TitleID, InfoTitle.TitleKey, InfoDetails.DetailsKey, InfoDetails.Info FROM InfoTitle LEFT OUTER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title WHERE TitleKey = N'{0}' AND (DetailsKey IS NULL OR DetailsKey = N'{1}') ORDER BY InfoDetails.DetailsKey DESC, TitleID", titleKey?.Replace("'", "''"), detailKey?.Replace("'", "''"))
                    , null);

            /// <summary>
            /// The same query as the legacy form, with both keys bound as NVarChar instead of
            /// written as literals. Columns and sort order are the same.
            /// </summary>
            private static (string, IEnumerable<DbParameter>) GetInfoDetailForUpdateModern(IDbAdaption adapt, string titleKey, string detailKey) =>
                ("""

                 SELECT InfoTitle.ID AS TitleID, InfoTitle.TitleKey, InfoDetails.DetailsKey, InfoDetails.Info
                 FROM InfoTitle
                     LEFT OUTER JOIN InfoDetails ON InfoTitle.ID = InfoDetails.Title
                 WHERE TitleKey = @titleKey AND (DetailsKey IS NULL OR DetailsKey = @detailKey)
                 ORDER BY InfoDetails.DetailsKey DESC, TitleID
                 """,
                     new[]
                     {
                         adapt.CreateParameter("titleKey", System.Data.SqlDbType.NVarChar, titleKey), 
                         adapt.CreateParameter("detailKey", System.Data.SqlDbType.NVarChar, detailKey)
                     });

            /// <summary>
            /// The arguments fill the placeholders in the order title {0}, detail {1}, info {2}.
            /// Changing the order of the arguments changes which column receives which value.
            /// </summary>
            private static (string, IEnumerable<DbParameter>) GetBuildUpdateOnInfoDetailLegacy(string titleKey, string detailKey, string info) =>
                    (String.Format("UPDATE InfoDetails SET InfoDetails.Info = N'{2}' WHERE InfoDetails.DetailsKey = N'{1}' AND InfoDetails.Title IN (SELECT InfoTitle.ID FROM InfoTitle WHERE InfoTitle.TitleKey = N'{0}')", titleKey?.Replace("'", "''"), detailKey?.Replace("'", "''"), info?.Replace("'", "''")), null);

            /// <summary>
            /// Changes Info only on detail rows that already exist; nothing is inserted, so a
            /// missing detail makes the update affect zero rows. The modern form binds info as
            /// NText and the two keys as NVarChar.
            /// </summary>
            public static (string, IEnumerable<DbParameter>) GetBuildUpdateOnInfoDetail(IDbAdaption adapt, string titleKey, string detailKey, string info) => adapt.UseLegacySql
                                                                                                                                                                ? GetBuildUpdateOnInfoDetailLegacy(titleKey, detailKey, info)
                                                                                                                                                                : ("""

                                                                                                                                                                   UPDATE InfoDetails SET Info = @info 
                                                                                                                                                                   WHERE InfoDetails.DetailsKey = @detailKey
                                                                                                                                                                       AND InfoDetails.Title IN (SELECT InfoTitle.ID FROM InfoTitle WHERE InfoTitle.TitleKey = @titleKey)
                                                                                                                                                                   """,
                                                                                                                                                                   new[]
                                                                                                                                                                   {
                                                                                                                                                                       adapt.CreateParameter("titleKey", System.Data.SqlDbType.NVarChar, titleKey),
                                                                                                                                                                       adapt.CreateParameter("detailKey", System.Data.SqlDbType.NVarChar, detailKey),
                                                                                                                                                                       adapt.CreateParameter("info", System.Data.SqlDbType.NText, info),
                                                                                                                                                                   });
        }

        /// <summary>
        /// Returns every paper type with two usage flags. InUseByPrinter comes from paper sizes
        /// installed on printers, and InUseByCaliset from calibration container bindings.
        /// SIGN(COUNT(*)) gives 1 for any count, and the LEFT JOINs leave NULL for unused types.
        /// The result is sorted by Priority descending, then by Name, with no parameters in either
        /// dialect.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetAllPaperTypes() => (
            "SELECT " +
                "[PaperType].[ID], " +
                "[PaperType].[Name], " +
                "[PaperType].[NewPaperName], " +
                "[PaperType].[NewPaperNameInUse], " +
                "[PaperType].[UserDefined], " +
                "[PaperType].[Priority],  " +
                "[PaperType].[Creator], " +
                "[PaperType].[NameAliases], " +
                "[PaperType].[InstallationVersion], " +
                "[PaperType].[InstallationDate], " +
                "[PaperType].[ActivationStatus], " +
                "[PaperType].[AccountName], " +
                "PrinterUsage.InUseByPrinter, " +
                "CaliUsage.InUseByCaliset " +
                "FROM [PaperType] " +
                "LEFT OUTER JOIN " +
                "( " +
                "SELECT SIGN(COUNT(*)) AS InUseByPrinter, [PaperSizeType].[Type] AS PaperTypeID " +
                "FROM [PaperSizeType] " +
                "INNER JOIN [Printer] ON [PaperSizeType].[ID] = [Printer].[Paper] " +
                "GROUP BY [PaperSizeType].[Type] " +
                ") AS PrinterUsage ON [ID] = PrinterUsage.PaperTypeID " +
                "LEFT OUTER JOIN " +
                "( " +
                "SELECT SIGN(COUNT(*)) AS InUseByCaliset, [PrinterCaliContainerBindings].[PaperType] AS BindingPaperTypeID " +
                "FROM [PrinterCaliContainerBindings] " +
                "GROUP BY [PrinterCaliContainerBindings].[PaperType] " +
                ") AS CaliUsage ON [ID] = CaliUsage.BindingPaperTypeID " +
                "ORDER BY [PaperType].[Priority] DESC, [PaperType].[Name]",
            null
        );

        /// <summary>
        /// Joins a printer's calibration rows to their container details, bindings and containers,
        /// filtered by printer, paper type and hardware. Hardware is compared with LIKE, so % and _
        /// inside hardwareXml act as wildcards. A value without them must match the whole stored
        /// text.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetPrinterCaliWithContainers(IDbAdaption adapt, Guid printerId, Guid paperTypeId, string hardwareXml) =>
            adapt.UseLegacySql
                ? GetPrinterCaliWithContainersLegacy(printerId, paperTypeId, hardwareXml)
                : GetPrinterCaliWithContainersModern(adapt, printerId, paperTypeId, hardwareXml);

        /// <summary>
        /// The Guids are written as N'' literals without escaping. Only hardwareXml has its single
        /// quotes doubled, and a null hardwareXml becomes an empty pattern.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetPrinterCaliWithContainersLegacy(Guid printerId, Guid paperTypeId, string hardwareXml) => (
            string.Format("SELECT PrinterCali.ID, PrinterCali.Printer, PrinterCali.CaliContainerDetail, " +
                "PrinterCali.Properties, PrinterCali.Calibration, PrinterCaliContainerDetails.MeasurementProperties AS MeasurementPropertiesCS, " +
                "PrinterCaliContainer.CalibrationRules AS CalibrationRulesCS, " +
                "PrinterCaliContainer.CustomizedCalibrationRules AS CustomizedCalibrationRulesCS, " +
                "PrinterCaliContainer.PrinterICC " +
                "FROM PrinterCali " +
                "INNER JOIN PrinterCaliContainerDetails ON PrinterCaliContainerDetails.ID = PrinterCali.CaliContainerDetail " +
                "INNER JOIN PrinterCaliContainerBindings ON PrinterCaliContainerBindings.Container = PrinterCaliContainerDetails.Container " +
                "INNER JOIN PrinterCaliContainer ON PrinterCaliContainer.ID = PrinterCaliContainerDetails.Container " +
                "WHERE PrinterCali.Printer = N'{0}' AND PrinterCaliContainerBindings.PaperType = N'{1}' AND PrinterCaliContainerBindings.Hardware LIKE N'{2}'",
                printerId, paperTypeId, hardwareXml?.Replace("'", "''")),
                null
        );
        /// <summary>
        /// Binds hardwareXml as NText and the two ids without an explicit SqlDbType. The columns
        /// and joins match the legacy text.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetPrinterCaliWithContainersModern(IDbAdaption adapt, Guid printerId, Guid paperTypeId, string hardwareXml) => ("""

                                                                                     SELECT PrinterCali.ID, PrinterCali.Printer, PrinterCali.CaliContainerDetail,
                                                                                         PrinterCali.Properties, PrinterCali.Calibration,
                                                                                         PrinterCaliContainerDetails.MeasurementProperties AS MeasurementPropertiesCS,
                                                                                         PrinterCaliContainer.CalibrationRules AS CalibrationRulesCS,
                                                                                         PrinterCaliContainer.CustomizedCalibrationRules AS CustomizedCalibrationRulesCS,
                                                                                         PrinterCaliContainer.PrinterICC
                                                                                     FROM PrinterCali
                                                                                         INNER JOIN PrinterCaliContainerDetails ON PrinterCaliContainerDetails.ID = PrinterCali.CaliContainerDetail
                                                                                         INNER JOIN PrinterCaliContainerBindings ON PrinterCaliContainerBindings.Container = PrinterCaliContainerDetails.Container
                                                                                         INNER JOIN PrinterCaliContainer ON PrinterCaliContainer.ID = PrinterCaliContainerDetails.Container
                                                                                     WHERE PrinterCali.Printer = @printerId AND PrinterCaliContainerBindings.PaperType = @paperTypeId
                                                                                         AND PrinterCaliContainerBindings.Hardware LIKE @hardwareXml
                                                                                     """,
                                                                                     new[]
                                                                                     {
                                                                                         adapt.CreateParameter("printerId", printerId),
                                                                                         adapt.CreateParameter("paperTypeId", paperTypeId),
                                                                                         adapt.CreateParameter("hardwareXml", System.Data.SqlDbType.NText, hardwareXml),
                                                                                     });

        /// <summary>
        /// Builds the statement and its parameters once and returns a function that only rebinds
        /// values. The same reuse rule as InsertParameters.Bind applies: execute each result before
        /// calling the function again.
        /// </summary>
        public static Func<Guid, Guid, (string, IEnumerable<DbParameter>)> GetPaperTypeSizeUpdateStatement(IDbAdaption adapt) {
            // Links a paper size to a paper type at most once. The NOT EXISTS guard turns a
            // repeated pair into a statement that changes nothing.
            var statement = adapt.UseLegacySql
                                ? "INSERT INTO [PaperSizeType] " +
                                  "([Size] ,[Type]) " +
                                  "SELECT @PaperSizeID, @PaperTypeID " +
                                  "WHERE NOT EXISTS( " +
                                  "SELECT 1 " +
                                  "FROM [PaperSizeType] AS A " +
                                  "WHERE [A].[Size]=@PaperSizeID AND [A].[Type]=@PaperTypeID " +
                                  ") "
                                : """

                                  INSERT INTO [PaperSizeType] ([ID], [Size] ,[Type])
                                  SELECT @NewGuid, @PaperSizeID, @PaperTypeID
                                  WHERE NOT EXISTS(
                                      SELECT 1
                                      FROM [PaperSizeType] AS A
                                      WHERE [A].[Size]=@PaperSizeID
                                          AND [A].[Type]=@PaperTypeID
                                  )
                                  """;
            // The legacy table needs no explicit ID, so there the parameter is null and is left
            // out of the parameter array.
            DbParameter parameterId = adapt.UseLegacySql ? null : adapt.CreateParameter("NewGuid", System.Data.SqlDbType.UniqueIdentifier, Guid.Empty);
            // The Guid.Empty values are only initial values. The returned function overwrites them
            // before every use.
            DbParameter parameterSizeId = adapt.CreateParameter("PaperSizeID", System.Data.SqlDbType.UniqueIdentifier, Guid.Empty);
            DbParameter parameterPaperTypeId = adapt.CreateParameter("PaperTypeID", System.Data.SqlDbType.UniqueIdentifier, Guid.Empty);
            // The tuple and its parameter array are built once and captured by the closure. So
            // every call returns the same array, holding the new values.
            var stmt = (statement,
                        adapt.UseLegacySql
                            ? new[] { parameterSizeId, parameterPaperTypeId }
                            : new[] { parameterId, parameterSizeId, parameterPaperTypeId });
            // model2db is captured by the lambda, and each value passes through its Guid cast
            // before being stored on a parameter.
            var (_, model2db) = adapt.FieldCast;
            return (sizeId, typeId) =>
            {
                // A new Guid is drawn on every call. If the NOT EXISTS guard skips the insert,
                // that Guid is simply unused.
                if (parameterId != null) parameterId.Value = model2db.Cast<Guid>(Guid.NewGuid());
                // The size and type values are set on every call. Nothing from an earlier call
                // stays in these two parameters.
                parameterSizeId.Value = model2db.Cast<Guid>(sizeId);
                parameterPaperTypeId.Value = model2db.Cast<Guid>(typeId);
                // Returns the captured text and array. The values set by the previous call are
                // overwritten, not kept.
                return (stmt.Item1, stmt.Item2);
            };
        }

        /// <summary>
        /// Reads the calibration rules of the container behind one calibration container detail,
        /// for one printer. Both forms list the tables in FROM and join them with equality
        /// conditions in WHERE, which acts as inner joins.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetPrinterCaliContainersDetails(IDbAdaption adapt, Guid printerId, Guid caliContainerDetailsId) => adapt.UseLegacySql
                                                                                                                                                              ? GetPrinterCaliContainersDetailsLegacy(printerId, caliContainerDetailsId)
                                                                                                                                                              : GetPrinterCaliContainersDetailsModern(adapt, printerId, caliContainerDetailsId);

        /// <summary>
        /// Both ids are Guids written into N'' text. Their text form contains no quote characters.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetPrinterCaliContainersDetailsLegacy(Guid printerId, Guid caliContainerDetailsId) => (
            string.Format("SELECT PC.ID, PC.Printer, PC.CaliContainerDetail, PCC.CalibrationRules, PCC.CustomizedCalibrationRules FROM PrinterCali as PC, " +
                          "PrinterCaliContainerDetails as PCCD, PrinterCaliContainer as PCC " +
                          "WHERE PC.Printer = N'{0}' AND PC.CaliContainerDetail = N'{1}' AND PC.CaliContainerDetail = PCCD.ID AND PCCD.Container = PCC.ID",
                printerId, caliContainerDetailsId),
                null
        );

        /// <summary>
        /// Binds both ids without an explicit SqlDbType. Otherwise the text matches the legacy one.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetPrinterCaliContainersDetailsModern(IDbAdaption adapt, Guid printerId, Guid caliContainerDetailsId) => ("""

                                                                                                             SELECT PC.ID, PC.Printer, PC.CaliContainerDetail, PCC.CalibrationRules, PCC.CustomizedCalibrationRules
                                                                                                             FROM PrinterCali as PC, PrinterCaliContainerDetails as PCCD, PrinterCaliContainer as PCC
                                                                                                             WHERE PC.Printer = @printerId AND PC.CaliContainerDetail = @caliContainerDetailsId
                                                                                                                 AND PC.CaliContainerDetail = PCCD.ID AND PCCD.Container = PCC.ID
                                                                                                             """,
                                                                                                                 new[]
                                                                                                                 {
                                                                                                                     adapt.CreateParameter("printerId", printerId),
                                                                                                                     adapt.CreateParameter("caliContainerDetailsId", caliContainerDetailsId),
                                                                                                                 });

        /// <summary>
        /// Returns one row with NumberOfEntries, which is 0 when the job has no entries. The same
        /// text is used in both dialects.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetNumerOfJobProtocolEntries(IDbAdaption adapt, Guid jobId) => (
            "SELECT Count(*) AS NumberOfEntries FROM [JobProtocol] WHERE [JobProtocol].[Job] = @jobId",
            new[]
            {
                adapt.CreateParameter("jobId", jobId),
            }
        );

        /// <summary>
        /// num is written straight into the text, as TOP in the legacy dialect and as LIMIT in the
        /// modern one, because row limits take different syntax in each.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetLatestJobProtocolEntries(IDbAdaption adapt, Guid jobId, int num) {
            // {num} is interpolated into the text, while @{"jobId"} interpolates the literal word
            // and so yields @jobId. Example: num 5 gives TOP 5 in the legacy text and Limit 5 in
            // the modern one. Newest entries come first, and rows with equal Time fall back to
            // Order descending.
            var stmt = adapt.UseLegacySql
                           ? ($"""

                               SELECT TOP {num} [ID], [Job], [OperationResult], [Time], [StateBeforeResult] 
                               FROM [JobProtocol] 
                               WHERE [JobProtocol].[Job] = @{"jobId"}
                               ORDER BY [Time] DESC, [Order] DESC
                               """,
                                  new[]
                                  {
                                      adapt.CreateParameter("jobId", jobId),
                                  })
                           : ($"""

                               SELECT  [ID], [Job], [OperationResult], [Time], [StateBeforeResult] 
                               FROM [JobProtocol] 
                               WHERE [JobProtocol].[Job] = @{"jobId"}
                               ORDER BY [Time] DESC, [Order] DESC Limit {num}
                               """,
                                  new[]
                                  {
                                      adapt.CreateParameter("jobId", jobId),
                                  });
            return (stmt.Item1, stmt.Item2);
        }

        /// <summary>
        /// Returns the files of one workflow and hotfolder whose status is HasType, Combined or
        /// CanCombine, sorted by URL in both dialects.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFilesForStartHfCombine(IDbAdaption adapt, Guid workflowId, Guid hotfolderID) =>
            adapt.UseLegacySql
                ? GetFilesForStartHfCombineLegacy(workflowId, hotfolderID)
                : GetFilesForStartHfCombineModern(adapt, workflowId, hotfolderID);

        /// <summary>
        /// The Guids are concatenated as text, and the statuses are written as integer enum values,
        /// matching the numeric Status column.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFilesForStartHfCombineLegacy(Guid workflowId, Guid hotfolderID) => (
                    "SELECT [File].[ID], [File].[URL], [File].[Params], [File].[Status] " +
                    " FROM [File] WHERE (" +
                    "[File].[Workflow] = N'" + workflowId.ToString() + "'" +
                    " AND [File].[HotfolderID] = N'" + hotfolderID.ToString() + "'" +
                    " AND ([File].[Status] = " + ((int)QUARORIO.BasicTypes.States.FileStatus.HasType).ToString() +
                    " OR [File].[Status] = " + ((int)QUARORIO.BasicTypes.States.FileStatus.Combined).ToString() +
                    " OR [File].[Status] = " + ((int)QUARORIO.BasicTypes.States.FileStatus.CanCombine).ToString() + "))" +
                    " ORDER BY [File].[URL]",
                    null
                    );

        /// <summary>
        /// The three statuses are bound as Int parameters, and the two ids without an explicit
        /// type.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFilesForStartHfCombineModern(IDbAdaption adapt, Guid workflowId, Guid hotfolderID) => ("""

                                                                                              SELECT [File].[ID], [File].[URL], [File].[Params], [File].[Status]
                                                                                              FROM [File]
                                                                                              WHERE [File].[Workflow] = @workflowId
                                                                                                  AND [File].[HotfolderID] = @hotfolderID
                                                                                                  AND ([File].[Status] = @HasType OR 
                                                                                                      [File].[Status] = @Combined OR
                                                                                                      [File].[Status] = @CanCombine)
                                                                                              ORDER BY [File].[URL]
                                                                                              """,
                                                                                              new[]
                                                                                              {
                                                                                                  adapt.CreateParameter("workflowId", workflowId),
                                                                                                  adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                                  adapt.CreateParameter("HasType", System.Data.SqlDbType.Int, (int)FileStatus.HasType),
                                                                                                  adapt.CreateParameter("Combined", System.Data.SqlDbType.Int, (int)FileStatus.Combined),
                                                                                                  adapt.CreateParameter("CanCombine", System.Data.SqlDbType.Int, (int)FileStatus.CanCombine),
                                                                                              });

        /// <summary>
        /// Resets files of this hotfolder to New and clears their post action. This applies only to
        /// files that are not Error, InUnrecognizedBackup or already New, and only when no frame of
        /// theirs belongs to a job in any state other than Canceled, Error, Finished, Held or
        /// Nesting.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) RescanRecognizedFilesLegacy(Guid hotfolderID) => (
            string.Format("UPDATE [FILE] SET [FILE].Status = " + ((int)FileStatus.New).ToString() + ", [FILE].PostAction = NULL, [FILE].PostActionTime = NULL WHERE\r\n" +
                "EXISTS (\r\n" +
                " SELECT 1 FROM [Workflow] WHERE\r\n" +
                " [FILE].Status != " + ((int)FileStatus.Error).ToString() + " AND \r\n" +
                " [FILE].Status != " + ((int)FileStatus.InUnrecognizedBackup).ToString() + " AND\r\n" +
                " [FILE].Status != " + ((int)FileStatus.New).ToString() + " AND\r\n" +
                " [FILE].[Workflow] = [Workflow].ID AND\r\n" +
                " [Workflow].[Hotfolder] = '{0}' \r\n" +
                ") AND NOT EXISTS ( \r\n" +
                " SELECT 1 FROM [FileImage], [Frame], [JobState], [Workflow] WHERE\r\n" +
                " [FileImage].FileID = [File].ID AND\r\n" +
                " [FileImage].Image = [Frame].ID AND\r\n" +
                " [Frame].JobID = [JobState].Job AND \r\n" +
                " [File].[Workflow] = [Workflow].ID AND\r\n" +
                " [Workflow].[Hotfolder] = '{0}' AND\r\n" +
                " [Frame].WorkflowID = [Workflow].ID AND\r\n" +
                " [JobState].State != N'" + PrintStatus.Canceled.ToString() + "' AND\r\n" +
                " [JobState].State != N'" + PrintStatus.Error.ToString() + "' AND\r\n" +
                " [JobState].State != N'" + PrintStatus.Finished.ToString() + "' AND\r\n" +
                " [JobState].State != N'" + PrintStatus.Held.ToString() + "' AND\r\n" +
                " [JobState].State != N'" + PrintStatus.Nesting.ToString() + "' )", hotfolderID), null
        );

        public static (string, IEnumerable<DbParameter>) RescanRecognizedFiles(IDbAdaption adapt, Guid hotfolderID) =>
            adapt.UseLegacySql
                ? (RescanRecognizedFilesLegacy(hotfolderID))
                : ("""

                   UPDATE [FILE] SET Status = @FileStatusNew, PostAction = NULL, PostActionTime = NULL
                   WHERE EXISTS (
                       SELECT 1 FROM [Workflow]
                       WHERE [FILE].Status != @FileStatusError
                           AND [FILE].Status != @FileStatusInUnrecognizedBackup
                           AND [FILE].Status != @FileStatusNew
                           AND [FILE].[Workflow] = [Workflow].ID
                           AND [Workflow].[Hotfolder] = @hotfolderID
                   ) AND NOT EXISTS (
                       SELECT 1 FROM [FileImage], [Frame], [JobState], [Workflow]
                       WHERE [FileImage].FileID = [File].ID
                           AND [FileImage].Image = [Frame].ID
                           AND [Frame].JobID = [JobState].Job
                           AND [File].[Workflow] = [Workflow].ID
                           AND [Workflow].[Hotfolder] = @hotfolderID
                           AND [Frame].WorkflowID = [Workflow].ID
                           AND [JobState].State != @Canceled
                           AND [JobState].State != @Error
                           AND [JobState].State != @Finished
                           AND [JobState].State != @Held
                           AND [JobState].State != @Nesting
                   )
                   """, new[] { adapt.CreateParameter("FileStatusNew", System.Data.SqlDbType.Int, (int)FileStatus.New), 
                                       adapt.CreateParameter("FileStatusError", System.Data.SqlDbType.Int, (int)FileStatus.Error), 
                                       adapt.CreateParameter("FileStatusInUnrecognizedBackup", System.Data.SqlDbType.Int, (int)FileStatus.InUnrecognizedBackup), 
                                       adapt.CreateParameter("Canceled", System.Data.SqlDbType.NVarChar, PrintStatus.Canceled), 
                                       adapt.CreateParameter("Error", System.Data.SqlDbType.NVarChar, PrintStatus.Error), 
                                       adapt.CreateParameter("Finished", System.Data.SqlDbType.NVarChar, PrintStatus.Finished), 
                                       adapt.CreateParameter("Held", System.Data.SqlDbType.NVarChar, PrintStatus.Held), 
                                       adapt.CreateParameter("Nesting", System.Data.SqlDbType.NVarChar, PrintStatus.Nesting), 
                                       adapt.CreateParameter("hotfolderID", hotfolderID) }
                   );

        /// <summary>
        /// Deletes every FileImage link of the listed files. The list must not be empty, because
        /// the condition text comes only from its entries.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeleteFilesHfQuery(IDbAdaption adapt, List<Guid> filesToDelete) => adapt.UseLegacySql
                                                                                                                                    ? GetDeleteFilesHfQueryLegacy(filesToDelete)
                                                                                                                                    : GetDeleteFilesHfQueryModern(adapt, filesToDelete);

        private static (string, IEnumerable<DbParameter>) GetDeleteFilesHfQueryLegacy(List<Guid> filesToDelete)
        {
            // Builds one "FileImage.FileID = 'id'" term per file, joined with OR. For ids a and b
            // the result is "... 'a' OR ... 'b'".
            string query = "DELETE FROM FileImage WHERE ";

            string request = "FileImage.FileID = '{0}' ";
            // The OR is added after every entry except the last, so n ids give n terms and n-1
            // ORs.
            for(int i = 0; i < filesToDelete.Count; i++)
            {
                query += String.Format(request, filesToDelete[i]);
                if(i < filesToDelete.Count - 1)
                {
                    query += " OR ";
                }
            }
            return (query, null);
        }

        private static (string, IEnumerable<DbParameter>) GetDeleteFilesHfQueryModern(IDbAdaption adapt, List<Guid> filesToDelete)
        {
            // One parameter G0…Gn per file, joined with OR, in the same order as the list.
            var fileIdParameters = filesToDelete.Select((g, i) => adapt.CreateParameter($"G{i}", g)).ToArray();
            var whereGuids = string.Join(" OR ", fileIdParameters.Select(p => "FileImage.FileID = @" + p.ParameterName));
            // The same array produces both the text and the returned parameters, so each
            // placeholder has exactly one binding.
            return ("DELETE FROM FileImage WHERE " + whereGuids, fileIdParameters);
        }

        /// <summary>
        /// Removes every FileImage link whose frame belongs to the job. The frames themselves stay
        /// in place.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeleteFileImagesForJob(IDbAdaption adapt, Guid jobId) =>
                ("DELETE FROM [FileImage] WHERE [Image] IN (SELECT [Frame].[ID] FROM [Frame] WHERE [Frame].[JobID] = @jobId)",
                        new[]
                        {
                            adapt.CreateParameter("jobId", jobId)
                        }
                );

        /// <summary>
        /// Uses the same frames-of-the-job subquery as DeleteFileImagesForJob, here applied to
        /// ProofControlEvaluation rows. Frames are not touched.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeleteProofControlEvaluationsForJob(IDbAdaption adapt, Guid jobId) =>
                ("""

                 DELETE FROM [ProofControlEvaluation] WHERE [FrameID] IN
                  (SELECT [Frame].[ID] FROM [Frame] WHERE [Frame].[JobID] = @jobId)
                 """,
                        new[]
                        {
                            adapt.CreateParameter("jobId", jobId)
                        }
                );

        /// <summary>
        /// Uses the same frames-of-the-job subquery, here applied to MeasureResult rows. One
        /// parameter binds jobId.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeleteMeasureResultsForJob(IDbAdaption adapt, Guid jobId) =>
                ("""

                 DELETE FROM [MeasureResult] WHERE [FrameID] IN
                  (SELECT [Frame].[ID] FROM [Frame] WHERE [Frame].[JobID] = @jobId)
                 """,
                        new[]
                        {
                            adapt.CreateParameter("jobId", jobId)
                        }
                );

        /// <summary>
        /// Count on the StandardDetails column counts only matched rows. A standard with no details
        /// therefore has 0 after the LEFT JOIN and is deleted.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeleteStandardsWithNoDetails() => (
                """

                DELETE FROM [Standard] WHERE [ID] IN 
                 (SELECT [Standard].[ID] FROM [Standard] LEFT OUTER JOIN [StandardDetails] ON [Standard].[ID] = [StandardDetails].[Standard] GROUP BY [Standard].[ID] HAVING Count([StandardDetails].[ID]) = 0)
                """,
                        null
        );

        /// <summary>
        /// For the listed files, returns each linked frame with its job, the job state, and how
        /// many frames with an image definition that job has. A frame whose job has no JobState row
        /// gets a NULL JobState through the LEFT JOIN. Rows are sorted by job, then by frame.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetSelectFilesHFQuery(IDbAdaption adapt, List<Guid> filesToDelete) => adapt.UseLegacySql
                                                                                                                                   ? GetSelectFilesHFQueryLegacy(filesToDelete)
                                                                                                                                   : GetSelectFilesHFQueryModern(adapt, filesToDelete);

        private static (string, IEnumerable<DbParameter>) GetSelectFilesHFQueryLegacy(List<Guid> filesToDelete)
        {
            // {0} is the slot for the file conditions, filled by the loop below.
            string query = "SELECT " +
                            "[HfFrame].[ID] AS HfFrameID, " +
                            "[HfFrame].[JobID] AS JobID, " +
                            "[JobState].[State] AS JobState, " +
                             "Counter.NumberOfImageFramesInJob " +
                             "FROM [Frame] AS HfFrame " +
                             "INNER JOIN [FileImage] ON [HfFrame].[ID] = [FileImage].[Image] " +
                             "LEFT OUTER JOIN [JobState] ON [HfFrame].[JobID] = [JobState].[Job] " +
                             "LEFT OUTER JOIN ( " +
                             "SELECT COUNT(*) AS NumberOfImageFramesInJob, JobFrame.JobID AS JobFrameJobID " +
                             "FROM [Frame] AS JobFrame " +
                             "WHERE datalength([JobFrame].[ImageDefXml]) > 0 " +
                             "GROUP BY JobFrame.JobID " +
                             ") AS Counter ON [JobID] = Counter.JobFrameJobID " +
                             "WHERE {0} " +
                             "ORDER BY [HfFrame].[JobID], [HfFrame].[ID] ";

            // {0} in this pattern is the file id and is filled per file. It is separate from the
            // {0} slot in query.
            string request = "[FileImage].FileID = '{0}' ";
                // Every pass fills {0} with one condition. Every pass except the last also appends
                // " OR {0} " to open the slot for the next one. For ids a and b, the first pass
                // leaves "… = 'a' OR {0}" and the second pass fills that slot with "… = 'b'".
                for(int i = 0; i < filesToDelete.Count; i++)
                {
                    string requestFile = string.Format(request, filesToDelete[i]);
                    if(i < filesToDelete.Count - 1)
                    {
                        requestFile +=  " OR {0} ";
                    }
                    // Each pass runs string.Format over the whole query, so the query must contain
                    // no other braces. With an empty list the loop never runs, and the literal {0}
                    // stays in the WHERE clause.
                    query = string.Format(query, requestFile);
                }
            return (query, null);
        }

        /// <summary>
        /// Returns the same columns as the legacy form. The file conditions use G-numbered
        /// parameters in list order, and the marker word WhereGuids is replaced by them.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetSelectFilesHFQueryModern(IDbAdaption adapt, List<Guid> filesToDelete)
        {
            var fileIdParameters = filesToDelete.Select((g, i) => adapt.CreateParameter($"G{i}", g)).ToArray();
            var whereGuids = string.Join(" OR ", fileIdParameters.Select(p => "[FileImage].FileID = @" + p.ParameterName));
            return ("""

                    SELECT [HfFrame].[ID] AS HfFrameID, [HfFrame].[JobID] AS JobID, [JobState].[State] AS JobState, Counter.NumberOfImageFramesInJob
                    FROM [Frame] AS HfFrame
                        INNER JOIN [FileImage] ON [HfFrame].[ID] = [FileImage].[Image]
                        LEFT OUTER JOIN [JobState] ON [HfFrame].[JobID] = [JobState].[Job]
                        LEFT OUTER JOIN (
                            SELECT COUNT(*) AS NumberOfImageFramesInJob, JobFrame.JobID AS JobFrameJobID
                            FROM [Frame] AS JobFrame
                            WHERE LENGTH([JobFrame].[ImageDefXml]) > 0
                            GROUP BY JobFrame.JobID
                        ) AS Counter ON [JobID] = Counter.JobFrameJobID
                    WHERE WhereGuids
                    ORDER BY [HfFrame].[JobID], [HfFrame].[ID]
                    """.Replace("WhereGuids", whereGuids), fileIdParameters);
        }

        /// <summary>
        /// Returns the calibration properties of a printer for one container, found through the
        /// container detail. The same text is used in both dialects.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetCaliFromPrinterAndCaliContainer(IDbAdaption adapt, Guid printerId, Guid caliContainerId) => (
            """

            SELECT PrinterCaliContainerDetails.Container, PrinterCali.Printer, PrinterCali.Properties, PrinterCali.Calibration
            FROM PrinterCali
                INNER JOIN PrinterCaliContainerDetails ON PrinterCali.CaliContainerDetail = PrinterCaliContainerDetails.ID
            WHERE (PrinterCali.Printer =@printerId) AND (PrinterCaliContainerDetails.Container = @caliContainerId)
            """,
                    new[]
                    {
                        adapt.CreateParameter("printerId", printerId),
                        adapt.CreateParameter("caliContainerId", caliContainerId)
                    }
        );

        /// <summary>
        /// Returns only the container detail id, for the same printer and container match as
        /// GetCaliFromPrinterAndCaliContainer.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetCaliContainerDetailFromPrinterAndCaliContainer(IDbAdaption adapt, Guid printerId, Guid caliContainerId) => (
            """

            SELECT PrinterCaliContainerDetails.ID
            FROM PrinterCali 
                INNER JOIN PrinterCaliContainerDetails ON PrinterCali.CaliContainerDetail = PrinterCaliContainerDetails.ID
            WHERE PrinterCali.Printer = @printerId AND PrinterCaliContainerDetails.Container = @caliContainerId
            """,
                    new[]
                    {
                        adapt.CreateParameter("printerId", printerId),
                        adapt.CreateParameter("caliContainerId", caliContainerId)
                    }
        );

        /// <summary>
        /// The inner join with JobState means a frame whose job has no JobState row returns
        /// nothing.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobStateForImage(IDbAdaption adapt, Guid imageId) => (
            """
            
            SELECT Frame.ID, Frame.JobID, JobState.State
            FROM JobState INNER JOIN Frame ON JobState.Job = Frame.JobID
            WHERE Frame.ID =@imageId
            """,
                    new[] { adapt.CreateParameter("imageId", imageId), }
        );

        /// <summary>
        /// Because WHERE fixes Pattern, the rows come back ordered by Sort alone.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetSortedPatternParts(IDbAdaption adapt, Guid patternId) => (
            """
            
            SELECT ID, Pattern, Description, Value, Channel, Type, ImageType, Sort
            FROM PatternPart
            WHERE Pattern = @patternId
            ORDER BY Pattern, Sort
            """,
                    new[] { adapt.CreateParameter("patternId", patternId), }
        );

        /// <summary>
        /// Returns the frames linked to a file through FileImage, matched by exact URL, each with
        /// that URL. An unknown or unlinked file gives no row.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFramesForFile(IDbAdaption adapt, string filePath) => adapt.UseLegacySql
                                                                                                                     ? GetFramesForFileLegacy(filePath)
                                                                                                                     : GetFramesForFileModern(adapt, filePath);

        /// <summary>
        /// The single quotes in filePath are doubled before it goes into the N'' literal. A null
        /// path is formatted as an empty literal.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFramesForFileLegacy(string filePath) =>
                (string.Format("SELECT Frame.ID, [File].URL FROM [File] INNER JOIN FileImage ON [File].ID = FileImage.FileID INNER JOIN Frame ON FileImage.Image = Frame.ID WHERE ([File].URL = N'{0}')", filePath?.Replace("'", "''"))
                        , null);

        /// <summary>
        /// Binds filePath as NVarChar, so its quotes need no doubling.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFramesForFileModern(IDbAdaption adapt, string filePath) => ("""

                                                                                           SELECT Frame.ID, [File].URL
                                                                                           FROM [File]
                                                                                               INNER JOIN FileImage ON [File].ID = FileImage.FileID
                                                                                               INNER JOIN Frame ON FileImage.Image = Frame.ID
                                                                                           WHERE [File].URL = @filePath
                                                                                           """,
                                                                                           new[]
                                                                                           {
                                                                                               adapt.CreateParameter("filePath", System.Data.SqlDbType.NVarChar, filePath)
                                                                                           });

        /// <summary>
        /// Returns the frames of a job whose ImageDefXml is not the empty string. NOT (x LIKE '')
        /// is true only for non-empty text. A NULL ImageDefXml makes the test unknown, so such
        /// frames are left out too.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetImageFramesForJob(IDbAdaption adapt, Guid jobId) => adapt.UseLegacySql
                                                                                                                     ? GetImageFramesForJobLegacy(jobId)
                                                                                                                     : GetImageFramesForJobModern(adapt, jobId);

        /// <summary>
        /// jobId is formatted as Guid text, which contains no quotes, straight into the literal.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetImageFramesForJobLegacy(Guid jobId) =>
                (string.Format("SELECT [Frame].[ID], [Frame].[ImageDefXml] FROM [Frame] WHERE ([Frame].[JobID] = N'{0}' ) AND NOT ([Frame].ImageDefXml LIKE '')", jobId)
                        , null);

        private static (string, IEnumerable<DbParameter>) GetImageFramesForJobModern(IDbAdaption adapt, Guid jobId) => ("""

                                                                                                   SELECT [Frame].[ID], [Frame].[ImageDefXml]
                                                                                                   FROM [Frame] 
                                                                                                   WHERE [Frame].[JobID] = @jobId
                                                                                                       AND NOT [Frame].ImageDefXml LIKE ''
                                                                                                   """,
                                                                                                   new[] { adapt.CreateParameter("jobId", jobId), });

        /// <summary>
        /// Returns one row per qualifying frame, without DISTINCT. So a workflow id repeats when
        /// several frames of the job share it.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetWorkflowIdFromImageFrameForJob(IDbAdaption adapt, Guid jobId) => adapt.UseLegacySql
                                                                                                                                 ? GetWorkflowIdFromImageFrameForJobLegacy(adapt, jobId)
                                                                                                                                 : GetWorkflowIdFromImageFrameForJobModern(adapt, jobId);

        /// <summary>
        /// Uses the constant _getWorkflowIdFromImageFrameForJob with the shared ID name. The empty
        /// Guid is written as a literal in that text.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetWorkflowIdFromImageFrameForJobLegacy(IDbAdaption adapt, Guid jobId) =>
            (_getWorkflowIdFromImageFrameForJob,
                    new[]
                    {
                        adapt.CreateParameter(_paramNameID, jobId)
                    }
            );

        private static (string, IEnumerable<DbParameter>) GetWorkflowIdFromImageFrameForJobModern(IDbAdaption adapt, Guid jobId) =>
                                                               ("""

                                                                SELECT [Frame].[WorkflowID]
                                                                FROM [Frame]
                                                                WHERE [Frame].[JobID] = @jobId
                                                                    AND [Frame].[WorkflowID] <> @Empty
                                                                    AND NOT ([Frame].[ImageDefXml] LIKE '')
                                                                """,
                                                                new[]
                                                                {
                                                                    adapt.CreateParameter("jobId", jobId),
                                                                    adapt.CreateParameter("Empty", Guid.Empty),
                                                                });

        /// <summary>
        /// Checks whether one job has a frame waiting for rip while the job is InRip. An empty
        /// result means there is none.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobFrameForRipNoWait(IDbAdaption adapt, Guid jobId) => adapt.UseLegacySql
                                                                                                                       ? GetJobFrameForRipNoWaitLegacy(jobId)
                                                                                                                       : GetJobFrameForRipNoWaitModern(adapt, jobId);

        /// <summary>
        /// TOP 1 in the legacy dialect and LIMIT 1 in the modern one: any single waiting frame of
        /// the job is enough.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetJobFrameForRipNoWaitLegacy(Guid jobId) => (
                string.Format("SELECT TOP 1 Frame.ID FROM Frame INNER JOIN JobState ON Frame.JobID = JobState.Job WHERE (Frame.State = N'WaitingForRip') AND (JobState.State = N'InRip') AND Frame.JobID = '{0}'", jobId)
              , null);

        /// <summary>
        /// The two states come from different enums, FrameState and PrintStatus, and both are bound
        /// as NVarChar names.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetJobFrameForRipNoWaitModern(IDbAdaption adapt, Guid jobId) => ("""

                                                                                             SELECT Frame.ID
                                                                                             FROM Frame
                                                                                                 INNER JOIN JobState ON Frame.JobID = JobState.Job
                                                                                             WHERE Frame.State = @WaitingForRip AND JobState.State = @InRip
                                                                                                 AND Frame.JobID = @jobId Limit 1
                                                                                             """,
                                                                                                 new[]
                                                                                                 {
                                                                                                     adapt.CreateParameter("WaitingForRip",System.Data.SqlDbType.NVarChar, FrameState.WaitingForRip),
                                                                                                     adapt.CreateParameter("InRip",System.Data.SqlDbType.NVarChar, PrintStatus.InRip),
                                                                                                     adapt.CreateParameter("jobId", jobId),
                                                                                                 });

        /// <summary>
        /// Returns at most one frame id, or no row when no frame is waiting.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFrameForRipSkipLocked(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                            ? GetFrameForRipSkipLockedLegacy()
                                                                                                            : GetFrameForRipSkipLockedModern(adapt);

        /// <summary>
        /// Chooses one frame waiting for rip from a job in InRip. The order is: the printer with
        /// the fewest rip protocol entries first, then higher job priority, then the oldest job.
        /// Jobs that already have a rip protocol entry are skipped.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFrameForRipSkipLockedLegacy() => (
                "SELECT TOP 1 fr.ID FROM Frame fr, Job jb, JobState js, " +
                "(select p.Id as Printer, count(rp.JobID) as RipJobCountPerPrinter from Printer p, Job j left join RipProtocol rp on rp.JobID = j.ID where j.Printer = p.ID group by p.Id) as pp WHERE " +
                "pp.Printer = jb.Printer AND fr.JobID = js.Job AND fr.JobID = jb.ID AND fr.State = N'WaitingForRip' AND js.State = N'InRip' AND fr.JobID NOT IN (select JobID from RipProtocol) " +
                " ORDER BY pp.RipJobCountPerPrinter ASC, jb.Priority DESC, jb.Created ASC"
              , null);

        /// <summary>
        /// Example: the jobs of printer A have 2 RipProtocol rows and those of printer B have 0. So
        /// a waiting frame of a job on B sorts ahead of one on A, even if A's job has the higher
        /// Priority.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFrameForRipSkipLockedModern(IDbAdaption adapt) => ("""

                                                                                    SELECT fr.ID
                                                                                    FROM Frame fr, Job jb, JobState js, (
                                                                                        select p.Id as Printer, count(rp.JobID) as RipJobCountPerPrinter 
                                                                                        from Printer p, Job j 
                                                                                            left join RipProtocol rp on rp.JobID = j.ID 
                                                                                        where j.Printer = p.ID 
                                                                                        group by p.Id
                                                                                        ) as pp 
                                                                                    WHERE pp.Printer = jb.Printer
                                                                                        AND fr.JobID = js.Job
                                                                                        AND fr.JobID = jb.ID
                                                                                        AND fr.State = @WaitingForRip
                                                                                        AND js.State = @InRip
                                                                                        AND fr.JobID NOT IN (select JobID from RipProtocol)
                                                                                    ORDER BY pp.RipJobCountPerPrinter ASC, jb.Priority DESC, jb.Created ASC
                                                                                    LIMIT 1
                                                                                    """,
                                                                                    new[]
                                                                                    {
                                                                                        adapt.CreateParameter("WaitingForRip",System.Data.SqlDbType.NVarChar, FrameState.WaitingForRip),
                                                                                        adapt.CreateParameter("InRip",System.Data.SqlDbType.NVarChar, PrintStatus.InRip),
                                                                                    });

        /// <summary>
        /// Returns the frames that are currently Ripping in jobs that are InRip, together with
        /// their job ids.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetRunningFramesForRip(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                            ? GetRunningFramesForRipLegacy()
                                                                                                            : GetRunningFramesForRipModern(adapt);

        private static (string, IEnumerable<DbParameter>) GetRunningFramesForRipLegacy() => (
                    "SELECT Frame.ID, Frame.JobID FROM Frame INNER JOIN Job ON Frame.JobID = Job.ID INNER JOIN JobState ON Job.ID = JobState.Job WHERE (Frame.State = N'Ripping') AND (JobState.State = N'InRip')"
                  , null);

        private static (string, IEnumerable<DbParameter>) GetRunningFramesForRipModern(IDbAdaption adapt) => ("""

                                                                                   SELECT Frame.ID, Frame.JobID
                                                                                   FROM Frame
                                                                                       INNER JOIN Job ON Frame.JobID = Job.ID
                                                                                       INNER JOIN JobState ON Job.ID = JobState.Job
                                                                                   WHERE Frame.State = @Ripping
                                                                                       AND JobState.State = @InRip
                                                                                   """,
                                                                                   new[]
                                                                                   {
                                                                                       adapt.CreateParameter("Ripping",System.Data.SqlDbType.NVarChar, FrameState.Ripping),
                                                                                       adapt.CreateParameter("InRip",System.Data.SqlDbType.NVarChar, PrintStatus.InRip),
                                                                                   });

        /// <summary>
        /// Returns all columns of the File rows whose URL equals pathName exactly. Because of
        /// SELECT *, the shape of the result follows the table definition.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFilesByPathName(IDbAdaption adapt, string pathName) => adapt.UseLegacySql
                                                                                                             ? GetFilesByPathNameLegacy(pathName)
                                                                                                             : GetFilesByPathNameModern(adapt, pathName);

        /// <summary>
        /// Doubles the single quotes in pathName. A null pathName gives an empty literal.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFilesByPathNameLegacy(string pathName) => (
                string.Format("SELECT * FROM [File] WHERE [File].[URL] = N'{0}'", pathName?.Replace("'", "''")), null);

        private static (string, IEnumerable<DbParameter>) GetFilesByPathNameModern(IDbAdaption adapt, string pathName) => ("SELECT * FROM [File] WHERE [File].[URL] = @pathName",
                                                                              new[] { adapt.CreateParameter("pathName", System.Data.SqlDbType.NVarChar, pathName) });

        /// <summary>
        /// The modern form binds the frame, workflow and job states and the empty Guid that the
        /// legacy constant writes as literals.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFramesForNesting(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                        ? GetFramesForNestingLegacy()
                                                                                                        : GetFramesForNestingModern(adapt);

        private static (string, IEnumerable<DbParameter>) GetFramesForNestingLegacy() => (_framesForNestingLegacy
                  , null);

        /// <summary>
        /// The frame state comes from FrameState, the workflow states from WorkflowState and the
        /// job state from PrintStatus. Each is bound as NVarChar.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFramesForNestingModern(IDbAdaption adapt) => ("""

                                                                               SELECT [Frame].[ID]
                                                                               FROM [Frame]
                                                                                   INNER JOIN Workflow ON [Frame].WorkflowID = [Workflow].ID
                                                                               WHERE [Frame].State = @Closed
                                                                                   AND [Frame].JobID = @Empty
                                                                                   AND [Workflow].Status IN (@Process, @Ready, @Warn)
                                                                                   AND NOT [Frame].ImageDefXml LIKE '' 
                                                                               UNION ALL SELECT [Frame].[ID]
                                                                               FROM JobState
                                                                                   INNER JOIN Frame ON JobState.Job = Frame.JobID
                                                                               WHERE JobState.State = @Nesting
                                                                                   AND NOT [Frame].ImageDefXml LIKE ''
                                                                               """,
                                                                               new[]
                                                                               {
                                                                                   adapt.CreateParameter("Closed",System.Data.SqlDbType.NVarChar, FrameState.Closed),
                                                                                   adapt.CreateParameter("Empty", Guid.Empty),
                                                                                   adapt.CreateParameter("Process",System.Data.SqlDbType.NVarChar, WorkflowState.Process),
                                                                                   adapt.CreateParameter("Ready",System.Data.SqlDbType.NVarChar, WorkflowState.Ready),
                                                                                   adapt.CreateParameter("Warn",System.Data.SqlDbType.NVarChar, WorkflowState.Warn),
                                                                                   adapt.CreateParameter("Nesting",System.Data.SqlDbType.NVarChar, PrintStatus.Nesting)
                                                                               });


        /// <summary>
        /// Returns one workflow with the id, name and XML of its hotfolder. The join is inner, so a
        /// workflow whose Hotfolder matches no row returns nothing. The Wf and Hf aliases keep the
        /// two ID and Name columns apart.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetWfRefreshProperties(IDbAdaption adapt, Guid workflowId) => ("""

                                                                               SELECT Workflow.ID AS WfID,  Workflow.Name AS WfName, Workflow.WorkflowXml AS WfXML, Workflow.IsActive,
                                                                                   Workflow.Status, Workflow.NestingTemplateID, Hotfolder.ID AS HfID, Hotfolder.Name AS HfName, Hotfolder.HotfolderXml AS HfXML
                                                                               FROM Workflow
                                                                                   INNER JOIN Hotfolder ON Workflow.Hotfolder = Hotfolder.ID
                                                                               WHERE Workflow.ID = @workflowId
                                                                               """,
                                                                               new[] { adapt.CreateParameter("workflowId", workflowId), });

        /// <summary>
        /// The same text is used in both dialects. The job id is bound under the shared ID name.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobEssential(IDbAdaption adapt, Guid jobId) => (
            _getJobEssential,
            new[] { adapt.CreateParameter(_paramNameID, jobId), }
        );
        /// <summary>
        /// Returns job ids and states for any of the given states. states must hold at least one
        /// entry, because both forms build the condition only from its elements.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobsInStates(IDbAdaption adapt, QUARORIO.CPTypes.PrintStatus[] states) => adapt.UseLegacySql
                                                                                                                                  ? GetJobsInStatesLegacy(states)
                                                                                                                                  : GetJobsInStatesModern(adapt, states);
        static private (string, IEnumerable<DbParameter>) GetJobsInStatesLegacy(PrintStatus[] states)
        {
            // Legacy form: each state becomes "(State = N'Name')", the terms are joined with OR,
            // and the whole is wrapped in one pair of parentheses.
            var jobStateFilter = "SELECT Job, State FROM JobState" + " WHERE (";

            // Example: Ready and Held give WHERE ((State = N'Ready') OR (State = N'Held')).
            for (var i = 0; i < states.Length; i++)
            {
                var jobState = states[i];
                jobStateFilter += "(State = N'" + jobState.ToString() + "')";

                if (i < states.Length - 1)
                {
                    jobStateFilter += " OR ";
                }
            }
            jobStateFilter += ")";
            return (jobStateFilter, null);
        }

        static private (string, IEnumerable<DbParameter>) GetJobsInStatesModern(IDbAdaption adapt, QUARORIO.CPTypes.PrintStatus[] states)
        {
            var (condition, parameters) = MakeJobStateOrCondition(adapt, "State", states);
            // Without parentheses here, the OR chain is the whole WHERE clause. Any condition
            // appended later would need them.
            return ($"SELECT Job, State FROM JobState WHERE {condition}", parameters);
        }

        /// <summary>
        /// Returns unfinished jobs with one extra Job column named by fieldName. With a non-empty
        /// id, only jobs whose fieldName column equals id are returned. Example: fieldName Printer
        /// with a printer id lists that printer's unfinished jobs.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobInfoForDeleteCheck(IDbAdaption adapt, string fieldName, Guid id) => adapt.UseLegacySql
                                                                                                                                 ? GetJobInfoForDeleteCheckLegacy(fieldName, id)
                                                                                                                                 : GetJobInfoForDeleteCheckModern(adapt, fieldName, id);

        private static (string, IEnumerable<DbParameter>) GetJobInfoForDeleteCheckLegacy(string fieldName, Guid id)
        {
            // fieldName is spliced in as a column name because identifiers cannot be bound as
            // parameters. It must be an existing Job column.
            var statement = "SELECT [JobState].[Job], [JobState].[State], [Job].[ID], [Job].["
                + fieldName + "] FROM [Job], [JobState] WHERE"
                          + " ([JobState].[State] != N'" + PrintStatus.Finished.ToString()
                          + "') AND ([JobState].[Job] = [Job].[ID])";


            // Guid.Empty means "no filter on fieldName": all unfinished jobs are returned.
            if (id != Guid.Empty)
                statement += " AND ([Job].[" + fieldName + "] = '" +
                             id.ToString() + "')";

            return (statement, null);
        }

        private static (string, IEnumerable<DbParameter>) GetJobInfoForDeleteCheckModern(IDbAdaption adapt, string fieldName, Guid id)
        {
            // The base text carries only @Finished. The id condition is appended after it, so the
            // WHERE stays a single AND chain.
            var stmt = ("\r\nSELECT [JobState].[Job], [JobState].[State], [Job].[ID], [Job].["
                        + fieldName + "]\r\nFROM [Job], [JobState]\r\n" +
                        "WHERE [JobState].[State] != @Finished\r\n" +
                        "    AND [JobState].[Job] = [Job].[ID]", new[] { adapt.CreateParameter("Finished", System.Data.SqlDbType.NVarChar, PrintStatus.Finished) });

            // The id condition and its parameter are added only for a non-empty id, matching the
            // legacy form.
            var stmt2 = id == Guid.Empty
                            ? stmt
                            : (stmt.Item1 + " AND [Job].[" + fieldName + "] = @id",
                               stmt.Item2.Append(adapt.CreateParameter("id", id)).ToArray());

            return stmt2;
        }

        /// <summary>
        /// Returns every job whose state is not Finished. It is the same as
        /// GetJobInfoForDeleteCheck with Guid.Empty, without the extra column.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) NotFinishedJobs(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                   ? NotFinishedJobsLegacy()
                                                                                                   : NotFinishedJobsModern(adapt);

        /// <summary>
        /// PrintStatus.Finished.ToString() yields the enum member name, and that name is the text
        /// compared with JobState.State.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) NotFinishedJobsLegacy() => (
                "SELECT [JobState].[Job], [JobState].[State], [Job].[ID] FROM [Job], [JobState] WHERE" +
                " ([JobState].[State] != N'" + PrintStatus.Finished.ToString() +
                "') AND ([JobState].[Job] = [Job].[ID])"
              , null);

        private static (string, IEnumerable<DbParameter>) NotFinishedJobsModern(IDbAdaption adapt) => ("""

                                                                               SELECT [JobState].[Job], [JobState].[State], [Job].[ID]
                                                                               FROM [Job], [JobState]
                                                                               WHERE [JobState].[State] != @Finished
                                                                                   AND [JobState].[Job] = [Job].[ID]
                                                                               """,
                                                                               new[] { adapt.CreateParameter("Finished", System.Data.SqlDbType.NVarChar, PrintStatus.Finished) });

        /// <summary>
        /// Returns every frame that has a matching job, with that job's name. Frames whose JobID
        /// matches no Job row are dropped by the inner join.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobNamesAndStripXmlFromFrames() => (
                "SELECT [Frame].[StripXml], [Job].[Name]" +
                " FROM [Frame] INNER JOIN [Job] ON [Frame].[JobID] = [Job].[ID]"
              , null);

        /// <summary>
        /// Also joins JobState, so only frames whose job has a JobState row are returned, although
        /// no JobState column is selected.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetJobNamesAndImageDefXmlFromFrames() => (
                "SELECT [Frame].[ImageDefXml], [Job].[Name]" +
                " FROM [Frame] INNER JOIN [Job] ON [Frame].[JobID] = [Job].[ID]" +
                " INNER JOIN [JobState] ON [Job].[ID] = [JobState].[Job] "
              , null);

        /// <summary>
        /// Returns URL and Params of one file, and no row for an unknown id.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFileData(IDbAdaption adapt, Guid fileId) => (
            "SELECT [URL], [Params] FROM [File] WHERE ID = @fileId",
            new[] { adapt.CreateParameter("fileId", fileId), }
        );

        /// <summary>
        /// For each listed frame, returns the workflow, the job printer, the job id and
        /// ShowInOverview. frameIDs must not be empty, since both forms build the IN list only from
        /// its elements.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetWorkflowPrinterIDFromFrames(IDbAdaption adapt, IEnumerable<Guid> frameIDs) => adapt.UseLegacySql
                                                                                                                                              ? GetWorkflowPrinterIDFromFramesLegacy(adapt, frameIDs)
                                                                                                                                              : GetWorkflowPrinterIDFromFramesModern(adapt, frameIDs);

        /// <summary>
        /// ShowInOverview is 1 for the listed active job states and 0 otherwise. A frame with no
        /// job gets NULL state through the LEFT JOINs and so 0.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetWorkflowPrinterIDFromFramesLegacy(IDbAdaption adapt, IEnumerable<Guid> frameIDs) => (
                string.Format("SELECT [Frame].[ID], "
                              + "[Frame].[WorkflowID], "
                              + "[Job].[Printer], "
                              + "[Frame].[JobID], "
                              + "CASE [JobState].[State] "
                              + "WHEN 'Waiting' THEN 1 "
                              + "WHEN 'Ready' THEN 1 "
                              + "WHEN 'Held' THEN 1 "
                              + "WHEN 'Processing' THEN 1 "
                              + "WHEN 'Error' THEN 1 "
                              + "WHEN 'WaitForFinish' THEN 1 "
                              + "WHEN 'Preprocessing' THEN 1 "
                              + "WHEN 'WaitForUserAction' THEN 1 "
                              + "WHEN 'InRip' THEN 1 "
                              + "WHEN 'Init' THEN 1 "
                              + "WHEN 'Nesting' THEN 1 "
                              + "ELSE 0 END AS ShowInOverview FROM [Frame]"
                              + " LEFT OUTER JOIN [Job] ON [Frame].[JobID] = [Job].[ID]"
                              + " LEFT OUTER JOIN [JobState] ON [Frame].[JobID] = [JobState].[Job] WHERE [Frame].[ID] IN ({0})", GuidListToString(adapt, frameIDs))
              , null);

        private static (string, IEnumerable<DbParameter>) GetWorkflowPrinterIDFromFramesModern(IDbAdaption adapt, IEnumerable<Guid> frameIDs)
        {
            // G-named id parameters sit next to the named state parameters, so these names must
            // stay distinct from G0…Gn.
            var (guidsCondition, guidsParameters) = GuidInList(adapt, frameIDs);
            // The CASE compares the state with each bound name, and a match yields 1. These eleven
            // states are the same ones listed by the hotfolder file queries below.
            return ("""

                    SELECT [Frame].[ID], [Frame].[WorkflowID], [Job].[Printer], [Frame].[JobID],
                        CASE [JobState].[State]
                            WHEN @Waiting THEN 1
                            WHEN @Ready THEN 1
                            WHEN @Held THEN 1
                            WHEN @Processing THEN 1
                            WHEN @Error THEN 1
                            WHEN @WaitForFinish THEN 1
                            WHEN @Preprocessing THEN 1
                            WHEN @WaitForUserAction THEN 1
                            WHEN @InRip THEN 1
                            WHEN @Init THEN 1
                            WHEN @Nesting THEN 1
                            ELSE 0
                        END AS ShowInOverview
                    FROM [Frame]
                        LEFT OUTER JOIN [Job] ON [Frame].[JobID] = [Job].[ID]
                        LEFT OUTER JOIN [JobState] ON [Frame].[JobID] = [JobState].[Job]
                    WHERE [Frame].[ID] IN (GuidsCondition)
                    """.Replace("GuidsCondition",guidsCondition), new DbParameter[]
                                                                    {
                                                                        adapt.CreateParameter("Waiting", System.Data.SqlDbType.NVarChar, PrintStatus.Waiting), 
                                                                        adapt.CreateParameter("Ready", System.Data.SqlDbType.NVarChar, PrintStatus.Ready), 
                                                                        adapt.CreateParameter("Held", System.Data.SqlDbType.NVarChar, PrintStatus.Held), 
                                                                        adapt.CreateParameter("Processing", System.Data.SqlDbType.NVarChar, PrintStatus.Processing), 
                                                                        adapt.CreateParameter("Error", System.Data.SqlDbType.NVarChar, PrintStatus.Error), 
                                                                        adapt.CreateParameter("WaitForFinish", System.Data.SqlDbType.NVarChar, PrintStatus.WaitForFinish), 
                                                                        adapt.CreateParameter("Preprocessing", System.Data.SqlDbType.NVarChar, PrintStatus.Preprocessing), 
                                                                        adapt.CreateParameter("WaitForUserAction", System.Data.SqlDbType.NVarChar, PrintStatus.WaitForUserAction), 
                                                                        adapt.CreateParameter("InRip", System.Data.SqlDbType.NVarChar, PrintStatus.InRip), 
                                                                        adapt.CreateParameter("Init", System.Data.SqlDbType.NVarChar, PrintStatus.Init), 
                                                                        adapt.CreateParameter("Nesting", System.Data.SqlDbType.NVarChar, PrintStatus.Nesting),
                                                                    }.Concat(guidsParameters).ToArray());
        }

        /// <summary>
        /// Returns distinct combinations of file, frame, job, printer, workflow and state for the
        /// files of one hotfolder whose job is in one of the eleven active states. All joins are
        /// inner, so a file needs a frame link, a job and a JobState row to appear.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderFileInfos(IDbAdaption adapt, Guid hotfolderId) => adapt.UseLegacySql
                                                                                                                         ? GetHotfolderFileInfosLegacy(hotfolderId)
                                                                                                                         : GetHotfolderFileInfosModern(adapt, hotfolderId);

        /// <summary>
        /// hotfolderId is concatenated as Guid text, and each state is written as its enum name.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderFileInfosLegacy(Guid hotfolderId) => (
                "SELECT DISTINCT [File].URL, " +
                            "FileImage.Image, " +
                            "Job.ID, " +
                            "Job.Printer, " +
                            "Frame.WorkflowID, " +
                            "Workflow.Hotfolder, " +
                            "JobState.State " +
                            "FROM [File] " +
                            "INNER JOIN FileImage " +
                            "ON [File].ID = FileImage.FileID " +
                            "INNER JOIN Frame " +
                            "ON FileImage.Image = Frame.ID " +
                            "INNER JOIN Job " +
                            "ON Frame.JobID = Job.ID " +
                            "INNER JOIN Workflow " +
                            "ON Frame.WorkflowID = Workflow.ID " +
                            "INNER JOIN JobState " +
                            "ON Job.ID = JobState.Job " +
                            "WHERE " +
                            "(Workflow.Hotfolder = '" + hotfolderId + "') AND " +
                            " ((JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Waiting.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Ready.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Held.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Processing.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Error.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.WaitForFinish.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Preprocessing.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.WaitForUserAction.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.InRip.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Init.ToString() + "') " +
                            "OR (JobState.State = N'" + QUARORIO.CPTypes.PrintStatus.Nesting.ToString() + "'))"
              , null);

        private static (string, IEnumerable<DbParameter>) GetHotfolderFileInfosModern(IDbAdaption adapt, Guid hotfolderId)
        {
            // StateCondition is an OR chain, so it is parenthesised before being ANDed with the
            // hotfolder test.
            var (jobStatusCondition, jobStateParameters) = MakeJobStateOrCondition(adapt, "JobState.State", new[]
                                                                                                             {
                                                                                                                 PrintStatus.Waiting,
                                                                                                                 PrintStatus.Ready,
                                                                                                                 PrintStatus.Held,
                                                                                                                 PrintStatus.Processing,
                                                                                                                 PrintStatus.Error,
                                                                                                                 PrintStatus.WaitForFinish,
                                                                                                                 PrintStatus.Preprocessing,
                                                                                                                 PrintStatus.WaitForUserAction,
                                                                                                                 PrintStatus.InRip,
                                                                                                                 PrintStatus.Init,
                                                                                                                 PrintStatus.Nesting
                                                                                                             });

            // The hotfolder parameter is appended after S0 to S10, so the state names and
            // hotfolderId never clash.
            return ("""

                    SELECT DISTINCT [File].URL, FileImage.Image, Job.ID, Job.Printer, Frame.WorkflowID, Workflow.Hotfolder, JobState.State
                    FROM [File]
                        INNER JOIN FileImage ON [File].ID = FileImage.FileID
                        INNER JOIN Frame ON FileImage.Image = Frame.ID
                        INNER JOIN Job ON Frame.JobID = Job.ID
                        INNER JOIN Workflow ON Frame.WorkflowID = Workflow.ID
                        INNER JOIN JobState ON Job.ID = JobState.Job
                    WHERE Workflow.Hotfolder = @hotfolderId AND (StateCondition)
                    """.Replace("StateCondition", jobStatusCondition),
                jobStateParameters.Append(adapt.CreateParameter("hotfolderId", hotfolderId)).ToArray());
        }

        /// <summary>
        /// Counts FileImage links per workflow and printer for one hotfolder. A file linked to
        /// several frames counts once per link, because COUNT runs over FileImage rows.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderWorkflowFileCounts(IDbAdaption adapt, Guid hotfolderId) => adapt.UseLegacySql
                                                                                                                                   ? GetHotfolderWorkflowFileCountsLegacy(hotfolderId)
                                                                                                                                   : GetHotfolderWorkflowFileCountsModern(adapt, hotfolderId);

        /// <summary>
        /// Writes hotfolderId and the eleven state names into the text. It returns no parameters.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderWorkflowFileCountsLegacy(Guid hotfolderId) =>
                ("SELECT Frame.WorkflowID, Job.Printer, COUNT(FileImage.FileID) as FileCount "
                                + "FROM FileImage "
                                + "INNER JOIN Frame "
                                + "ON FileImage.Image = Frame.ID "
                                + "INNER JOIN Workflow "
                                + "ON Frame.WorkflowID = Workflow.ID "
                                + "INNER JOIN Job "
                                + "ON Frame.JobID = Job.ID "
                                + "INNER JOIN JobState "
                                + "ON Job.ID = JobState.Job "
                                + "WHERE Workflow.Hotfolder = '" + hotfolderId + "' "
                                + "AND JobState.State IN " +
                                $"(N'{PrintStatus.Waiting}'," +
                                $"N'{PrintStatus.Ready}'," +
                                $"N'{PrintStatus.Held}'," +
                                $"N'{PrintStatus.Processing}'," +
                                $"N'{PrintStatus.Error}'," +
                                $"N'{PrintStatus.WaitForFinish}'," +
                                $"N'{PrintStatus.Preprocessing}'," +
                                $"N'{PrintStatus.WaitForUserAction}'," +
                                $"N'{PrintStatus.InRip}'," +
                                $"N'{PrintStatus.Init}'," +
                                $"N'{PrintStatus.Nesting}') GROUP BY Frame.WorkflowID, Job.Printer"
                , null);

        private static (string, IEnumerable<DbParameter>) GetHotfolderWorkflowFileCountsModern(IDbAdaption adapt, Guid hotfolderId)
        {
            // These states match the legacy IN list, so both dialects count files in the same job
            // states.
            var (statusCondition, statusParameters) = MakeJobStateInCondition(adapt, new[]
                                                                                     {
                                                                                         PrintStatus.Waiting, PrintStatus.Ready, PrintStatus.Held, PrintStatus.Processing,
                                                                                         PrintStatus.Error, PrintStatus.WaitForFinish, PrintStatus.Preprocessing, PrintStatus.WaitForUserAction,
                                                                                         PrintStatus.InRip, PrintStatus.Init, PrintStatus.Nesting
                                                                                     });

            // The array puts @hotfolderId first, then S0 to S10 for the eleven states.
            return ("""

                    SELECT Frame.WorkflowID, Job.Printer, COUNT(FileImage.FileID) as FileCount
                    FROM FileImage
                        INNER JOIN Frame ON FileImage.Image = Frame.ID
                        INNER JOIN Workflow ON Frame.WorkflowID = Workflow.ID
                        INNER JOIN Job ON Frame.JobID = Job.ID
                        INNER JOIN JobState ON Job.ID = JobState.Job
                    WHERE Workflow.Hotfolder = @hotfolderId
                        AND JobState.State IN (PrintStates)
                    GROUP BY Frame.WorkflowID, Job.Printer
                    """.Replace("PrintStates", statusCondition),
                new DbParameter[] { adapt.CreateParameter("hotfolderId", hotfolderId), }.Concat(statusParameters).ToArray());
        }

        /// <summary>
        /// Computes the same count as GetHotfolderWorkflowFileCounts for all hotfolders at once,
        /// with the hotfolder as an extra grouping key.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetAllHotfolderWorkflowFileCounts(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                       ? GetAllHotfolderWorkflowFileCountsLegacy()
                                                                                                                       : GetAllHotfolderWorkflowFileCountsModern(adapt);

        private static (string, IEnumerable<DbParameter>) GetAllHotfolderWorkflowFileCountsLegacy() =>
                ("SELECT Workflow.Hotfolder, Frame.WorkflowID, Job.Printer, COUNT(FileImage.FileID) as FileCount "
                                + "FROM FileImage "
                                + "INNER JOIN Frame "
                                + "ON FileImage.Image = Frame.ID "
                                + "INNER JOIN Workflow "
                                + "ON Frame.WorkflowID = Workflow.ID "
                                + "INNER JOIN Job "
                                + "ON Frame.JobID = Job.ID "
                                + "INNER JOIN JobState "
                                + "ON Job.ID = JobState.Job "
                                + "WHERE JobState.State IN " +
                                $"(N'{PrintStatus.Waiting}'," +
                                $"N'{PrintStatus.Ready}'," +
                                $"N'{PrintStatus.Held}'," +
                                $"N'{PrintStatus.Processing}'," +
                                $"N'{PrintStatus.Error}'," +
                                $"N'{PrintStatus.WaitForFinish}'," +
                                $"N'{PrintStatus.Preprocessing}'," +
                                $"N'{PrintStatus.WaitForUserAction}'," +
                                $"N'{PrintStatus.InRip}'," +
                                $"N'{PrintStatus.Init}'," +
                                $"N'{PrintStatus.Nesting}') GROUP BY Workflow.Hotfolder, Frame.WorkflowID, Job.Printer"
                , null);

        /// <summary>
        /// Binds only the state parameters, since the text has no hotfolder filter.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetAllHotfolderWorkflowFileCountsModern(IDbAdaption adapt)
        {
            var (statusCondition, statusParameters) = MakeJobStateInCondition(adapt, new[]
                                                                                     {
                                                                                         PrintStatus.Waiting, PrintStatus.Ready, PrintStatus.Held, PrintStatus.Processing,
                                                                                         PrintStatus.Error, PrintStatus.WaitForFinish, PrintStatus.Preprocessing, PrintStatus.WaitForUserAction,
                                                                                         PrintStatus.InRip, PrintStatus.Init, PrintStatus.Nesting
                                                                                     });
            return ("""

                    SELECT Workflow.Hotfolder, Frame.WorkflowID, Job.Printer, COUNT(FileImage.FileID) as FileCount
                    FROM FileImage
                        INNER JOIN Frame ON FileImage.Image = Frame.ID
                        INNER JOIN Workflow ON Frame.WorkflowID = Workflow.ID
                        INNER JOIN Job ON Frame.JobID = Job.ID
                        INNER JOIN JobState ON Job.ID = JobState.Job
                    WHERE JobState.State IN (PrintStates)
                    GROUP BY Workflow.Hotfolder, Frame.WorkflowID, Job.Printer
                    """.Replace("PrintStates", statusCondition), statusParameters);
        }
        /// <summary>
        /// Returns the files of one hotfolder that have a frame link, with status, frame, job and
        /// workflow. There is no job state filter and no join on Job, so frames not yet in a job
        /// are included.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderFileInfosBeforeFilesInJob(IDbAdaption adapt, Guid hotfolderId) => adapt.UseLegacySql
                                                                                                                                           ? GetHotfolderFileInfosBeforeFilesInJobLegacy(hotfolderId)
                                                                                                                                           : GetHotfolderFileInfosBeforeFilesInJobModern(adapt, hotfolderId);

        /// <summary>
        /// hotfolderId is formatted as Guid text into the quoted literal.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderFileInfosBeforeFilesInJobLegacy(Guid hotfolderId) => (
                string.Format("SELECT DISTINCT [File].ID, " +
                              "[File].URL, " +
                              "[File].Status, " +
                              "FileImage.Image, " +
                              "Frame.JobID, " +
                              "Frame.WorkflowID " +
                              "FROM [File] " +
                              "INNER JOIN FileImage " +
                              "ON [File].ID = FileImage.FileID " +
                              "INNER JOIN Frame " +
                              "ON FileImage.Image = Frame.ID " +
                              "INNER JOIN Workflow " +
                              "ON Frame.WorkflowID = Workflow.ID " +
                              "WHERE " +
                              "(Workflow.Hotfolder = '{0}')", hotfolderId)
              , null);

        /// <summary>
        /// Binds hotfolderId without an explicit type. The columns match the legacy text.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderFileInfosBeforeFilesInJobModern(IDbAdaption adapt, Guid hotfolderId) => ("""

                                                                                                               SELECT DISTINCT [File].ID, [File].URL, [File].Status, FileImage.Image, Frame.JobID, Frame.WorkflowID
                                                                                                               FROM [File]
                                                                                                                   INNER JOIN FileImage ON [File].ID = FileImage.FileID
                                                                                                                   INNER JOIN Frame ON FileImage.Image = Frame.ID
                                                                                                                   INNER JOIN Workflow ON Frame.WorkflowID = Workflow.ID
                                                                                                               WHERE Workflow.Hotfolder = @hotfolderId
                                                                                                               """,
                                                                                                               new[] { adapt.CreateParameter("hotfolderId", hotfolderId), });

        /// <summary>
        /// Counts the files of one hotfolder by two keys. The first is IsInImage, which the modern
        /// form computes as FileImage.FileID IS NOT NULL. The second is a one-letter class, N, U or
        /// R, derived from the status. Because of the LEFT JOIN, a file with k links adds k rows to
        /// its group.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderFileCounts(IDbAdaption adapt, Guid hotfolderID) => adapt.UseLegacySql
                                                                                                                         ? GetHotfolderFileCountsLegacy(adapt, hotfolderID)
                                                                                                                         : GetHotfolderFileCountsModern(adapt, hotfolderID);

        /// <summary>
        /// The statuses in the CASE are written as integer enum values. The hotfolder id is the
        /// only parameter.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) GetHotfolderFileCountsLegacy(IDbAdaption adapt, Guid hotfolderID) =>
                    (
                            // Note: "~" - bitwise NOT operator (converts TRUE to FALSE and vise-versa)
                            "SELECT IsInImage, RecognitionStatus, COUNT(*) as Counter " +
                            "FROM (" +
                            "SELECT ~ISNULL([FileImage].[FileID]) as IsInImage, " +
                            "CASE [File].[Status] " +
                            "WHEN " + ((Int32)FileStatus.New).ToString() + " THEN 'N' " +
                            "WHEN " + ((Int32)FileStatus.Changed).ToString() + " THEN 'N' " +
                            "WHEN " + ((Int32)FileStatus.TempType).ToString() + " THEN 'N' " +
                            "WHEN " + ((Int32)FileStatus.Error).ToString() + " THEN 'U' " +
                            "WHEN " + ((Int32)FileStatus.InUnrecognizedBackup).ToString() + " THEN 'U' " +
                            "ELSE 'R' " +
                            "END AS RecognitionStatus " +
                            "FROM [File] " +
                            "LEFT OUTER JOIN [FileImage] ON [FileImage].[FileID]=[File].[ID] " +
                            "WHERE [File].[HotfolderID] = @HotfolderID ) " +
                            "AS X " +
                            "GROUP BY IsInImage, RecognitionStatus"
                            ,
                            new[]
                            {
                                adapt.CreateParameter(_paramNameHotfolderPath, System.Data.SqlDbType.UniqueIdentifier, hotfolderID),
                            }
                    );

        /// <summary>
        /// The status numbers are bound as Int. A status not listed in the CASE falls to 'R'.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderFileCountsModern(IDbAdaption adapt, Guid hotfolderID) => ("""

                                                                                      SELECT IsInImage, RecognitionStatus, COUNT(*) as Counter
                                                                                      FROM (
                                                                                          SELECT 
                                                                                              ([FileImage].[FileID] IS NOT NULL) as IsInImage,
                                                                                              CASE [File].[Status]
                                                                                                  WHEN @New THEN 'N' 
                                                                                                  WHEN @Changed THEN 'N'
                                                                                                  WHEN @TempType THEN 'N'
                                                                                                  WHEN @Error THEN 'U'
                                                                                                  WHEN @InUnrecognizedBackup THEN 'U'
                                                                                                  ELSE 'R'
                                                                                              END AS RecognitionStatus
                                                                                          FROM [File]
                                                                                              LEFT OUTER JOIN [FileImage] ON [FileImage].[FileID]=[File].[ID]
                                                                                          WHERE [File].[HotfolderID] = @hotfolderID
                                                                                      ) AS X
                                                                                      GROUP BY IsInImage, RecognitionStatus
                                                                                      """,
                                                                                      new[]
                                                                                      {
                                                                                          adapt.CreateParameter("New", System.Data.SqlDbType.Int, (Int32)FileStatus.New),
                                                                                          adapt.CreateParameter("Changed", System.Data.SqlDbType.Int, (Int32)FileStatus.Changed),
                                                                                          adapt.CreateParameter("TempType", System.Data.SqlDbType.Int, (Int32)FileStatus.TempType),
                                                                                          adapt.CreateParameter("Error", System.Data.SqlDbType.Int, (Int32)FileStatus.Error),
                                                                                          adapt.CreateParameter("InUnrecognizedBackup", System.Data.SqlDbType.Int, (Int32)FileStatus.InUnrecognizedBackup),
                                                                                          adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                      });

        /// <summary>
        /// Applies the same classification as GetHotfolderFileCounts to every hotfolder, with
        /// HotfolderID as an extra grouping and sort key.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetAllHotfolderFileCounts(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                             ? GetAllHotfolderFileCountsLegacy()
                                                                                                             : GetAllHotfolderFileCountsModern(adapt);

        /// <summary>
        /// The statuses are written as integer enum values, so the text has no parameters.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetAllHotfolderFileCountsLegacy() =>
                (
                        // Note: "~" - bitwise NOT operator (converts TRUE to FALSE and vise-versa)
                        "SELECT HotfolderID, IsInImage, RecognitionStatus, COUNT(*) as Counter " +
                        "FROM (" +
                        "SELECT [File].[HotfolderID], " +
                        "~ISNULL([FileImage].[FileID]) as IsInImage, " +
                        "CASE [File].[Status] " +
                        "WHEN " + ((Int32)FileStatus.New).ToString() + " THEN 'N' " +
                        "WHEN " + ((Int32)FileStatus.Changed).ToString() + " THEN 'N' " +
                        "WHEN " + ((Int32)FileStatus.TempType).ToString() + " THEN 'N' " +
                        "WHEN " + ((Int32)FileStatus.Error).ToString() + " THEN 'U' " +
                        "WHEN " + ((Int32)FileStatus.InUnrecognizedBackup).ToString() + " THEN 'U' " +
                        "ELSE 'R' " +
                        "END AS RecognitionStatus " +
                        "FROM [File] " +
                        "LEFT OUTER JOIN [FileImage] ON [FileImage].[FileID]=[File].[ID] ) " +
                        "AS X " +
                        "GROUP BY HotfolderID, IsInImage, RecognitionStatus " +
                        "ORDER BY HotfolderID",
                        null
                );

        /// <summary>
        /// Binds the five statuses as Int. There is no hotfolder filter.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetAllHotfolderFileCountsModern(IDbAdaption adapt) => ("""

                                                                              SELECT HotfolderID, IsInImage, RecognitionStatus, COUNT(*) as Counter
                                                                              FROM (
                                                                                  SELECT
                                                                                      [File].[HotfolderID],
                                                                                      ([FileImage].[FileID] IS NOT NULL) as IsInImage,
                                                                                      CASE [File].[Status]
                                                                                          WHEN @New THEN 'N' 
                                                                                          WHEN @Changed THEN 'N'
                                                                                          WHEN @TempType THEN 'N'
                                                                                          WHEN @Error THEN 'U'
                                                                                          WHEN @InUnrecognizedBackup THEN 'U'
                                                                                          ELSE 'R'
                                                                                      END AS RecognitionStatus
                                                                                  FROM [File]
                                                                                      LEFT OUTER JOIN [FileImage] ON [FileImage].[FileID]=[File].[ID]
                                                                              ) AS X
                                                                              GROUP BY HotfolderID, IsInImage, RecognitionStatus
                                                                              ORDER BY HotfolderID
                                                                              """,
                                                                              new[]
                                                                              {
                                                                                  adapt.CreateParameter("New", System.Data.SqlDbType.Int, (Int32)FileStatus.New),
                                                                                  adapt.CreateParameter("Changed", System.Data.SqlDbType.Int, (Int32)FileStatus.Changed),
                                                                                  adapt.CreateParameter("TempType", System.Data.SqlDbType.Int, (Int32)FileStatus.TempType),
                                                                                  adapt.CreateParameter("Error", System.Data.SqlDbType.Int, (Int32)FileStatus.Error),
                                                                                  adapt.CreateParameter("InUnrecognizedBackup", System.Data.SqlDbType.Int, (Int32)FileStatus.InUnrecognizedBackup),
                                                                              });

        /// <summary>
        /// Returns URL and creation time of a hotfolder's files whose status is numerically below
        /// HasType.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderFoundFiles(IDbAdaption adapt, Guid hotfolderID) => adapt.UseLegacySql
                                                                                                                         ? GetHotfolderFoundFilesLegacy(hotfolderID)
                                                                                                                         : GetHotfolderFoundFilesModern(adapt, hotfolderID);

        /// <summary>
        /// Relies on the numeric order of FileStatus: "found" means any status below HasType.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderFoundFilesLegacy(Guid hotfolderID) => (
                "SELECT URL, Created FROM [File] WHERE (HotfolderID = N'" + hotfolderID.ToString() +
                "' AND Status < " + ((int)FileStatus.HasType).ToString() +
                ")"
              , null);

        /// <summary>
        /// HasType is bound as Int and compared with less-than.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderFoundFilesModern(IDbAdaption adapt, Guid hotfolderID) => ("""

                                                                                          SELECT URL, Created FROM [File] 
                                                                                          WHERE HotfolderID = @hotfolderID
                                                                                              AND Status < @HasType
                                                                                          """,
                                                                                          new[]
                                                                                          {
                                                                                              adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                              adapt.CreateParameter("HasType", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.HasType)
                                                                                          });

        /// <summary>
        /// Returns files of one hotfolder whose status lies between HasType and Combined inclusive,
        /// with no check on frame links.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderRecognizedFiles(IDbAdaption adapt, Guid hotfolderID) => adapt.UseLegacySql
                                                                                                                             ? GetHotfolderRecognizedFilesLegacy(hotfolderID)
                                                                                                                             : GetHotfolderRecognizedFilesModern(adapt, hotfolderID);

        /// <summary>
        /// "Recognized" is the inclusive range HasType through Combined, so it depends on those
        /// values staying contiguous.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderRecognizedFilesLegacy(Guid hotfolderID) => (
                "SELECT URL, Created FROM [File] WHERE (HotfolderID = N'" +
                hotfolderID.ToString() +
                "' AND Status >= " + ((int)FileStatus.HasType).ToString() +
                " AND Status <= " + ((int)FileStatus.Combined).ToString() + " )"
              , null);

        /// <summary>
        /// Both range bounds are bound as Int parameters.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderRecognizedFilesModern(IDbAdaption adapt, Guid hotfolderID) => ("""

                                                                                              SELECT URL, Created FROM [File] 
                                                                                              WHERE HotfolderID = @hotfolderID
                                                                                                  AND Status >= @HasType AND Status <= @Combined
                                                                                              """,
                                                                                              new[]
                                                                                              {
                                                                                                  adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                                  adapt.CreateParameter("HasType", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.HasType),
                                                                                                  adapt.CreateParameter("Combined", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.Combined)
                                                                                              });

        /// <summary>
        /// Unlike the other hotfolder file lists, this one also returns the file ID.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderNotRecognizedFiles(IDbAdaption adapt, Guid hotfolderID) => adapt.UseLegacySql
                                                                                                                                ? GetHotfolderNotRecognizedFilesLegacy(hotfolderID)
                                                                                                                                : GetHotfolderNotRecognizedFilesModern(adapt, hotfolderID);

        /// <summary>
        /// Not recognized means Error or InUnrecognizedBackup with no frame link.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderNotRecognizedFilesLegacy(Guid hotfolderID) => (
                "SELECT ID, URL, Created FROM [File] WHERE (HotfolderID = N'" +
                hotfolderID.ToString() +
                "' AND (Status =" + ((int)FileStatus.Error).ToString() + " OR Status = " + ((int)FileStatus.InUnrecognizedBackup).ToString() + ") " +
                "AND NOT EXISTS (SELECT 1 from FileImage where FileID = [File].ID) )"
              , null);

        /// <summary>
        /// Error and InUnrecognizedBackup are bound as Int. The NOT EXISTS test is the same as in
        /// the legacy text.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderNotRecognizedFilesModern(IDbAdaption adapt, Guid hotfolderID) => ("""

                                                                                                  SELECT ID, URL, Created FROM [File] 
                                                                                                  WHERE HotfolderID = @hotfolderID
                                                                                                      AND (Status = @Error OR Status = @InUnrecognizedBackup)
                                                                                                      AND NOT EXISTS (SELECT 1 from FileImage where FileID = [File].ID)
                                                                                                  """,
                                                                                                  new[]
                                                                                                  {
                                                                                                      adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                                      adapt.CreateParameter("Error", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.Error),
                                                                                                      adapt.CreateParameter("InUnrecognizedBackup", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.InUnrecognizedBackup)
                                                                                                  });

        /// <summary>
        /// Returns files with a status above Combined that still have at least one FileImage link.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderProcessingFiles(IDbAdaption adapt, Guid hotfolderID) => adapt.UseLegacySql
                                                                                                                                   ? GetHotfolderProcessingFilesLegacy(hotfolderID)
                                                                                                                                   : GetHotfolderProcessingFilesModern(adapt, hotfolderID);

        /// <summary>
        /// Processing means a status above Combined that still has a frame link.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderProcessingFilesLegacy(Guid hotfolderID) => (
                "SELECT URL, Created FROM [File] WHERE (HotfolderID = N'" +
                hotfolderID.ToString() +
                "' AND Status > " + ((int)FileStatus.Combined).ToString() +
                " AND EXISTS (SELECT 1 from FileImage where FileID=[File].ID) )"
              , null);

        /// <summary>
        /// Combined is bound as Int. The EXISTS test is the same as in the legacy text.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderProcessingFilesModern(IDbAdaption adapt, Guid hotfolderID) => ("""

                                                                                                 SELECT URL, Created FROM [File] 
                                                                                                 WHERE HotfolderID = @hotfolderID
                                                                                                     AND Status > @Combined
                                                                                                     AND EXISTS (SELECT 1 from FileImage where FileID=[File].ID)
                                                                                                 """,
                                                                                                 new[]
                                                                                                 {
                                                                                                     adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                                     adapt.CreateParameter("Combined", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.Combined)
                                                                                                 });

        /// <summary>
        /// Like the found and recognized lists, this relies on the numeric order of the FileStatus
        /// values.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetHotfolderPrintedFiles(IDbAdaption adapt, Guid hotfolderID) => adapt.UseLegacySql
                                                                                                                               ? GetHotfolderPrintedFilesLegacy(hotfolderID)
                                                                                                                               : GetHotfolderPrintedFilesModern(adapt, hotfolderID);

        /// <summary>
        /// Printed means a status above Error up to InBackup inclusive, with no frame link left.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderPrintedFilesLegacy(Guid hotfolderID) => (
                "SELECT URL, Created FROM [File] WHERE (HotfolderID = N'" +
                hotfolderID.ToString() +
                "' AND Status > " + ((int)FileStatus.Error).ToString() +
                " AND Status <= " + ((int)FileStatus.InBackup).ToString() +
                " AND NOT EXISTS (SELECT 1 from FileImage where FileID = [File].ID) )"
              , null);

        /// <summary>
        /// The range bounds Error and InBackup are bound as Int parameters.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetHotfolderPrintedFilesModern(IDbAdaption adapt, Guid hotfolderID) => ("""

                                                                                                 SELECT URL, Created FROM [File]
                                                                                                 WHERE HotfolderID = @hotfolderID
                                                                                                     AND Status > @Error AND Status <= @InBackup 
                                                                                                     AND NOT EXISTS (SELECT 1 from FileImage where FileID = [File].ID)
                                                                                                 """,
                                                                                                 new[]
                                                                                                 {
                                                                                                     adapt.CreateParameter("hotfolderID", hotfolderID),
                                                                                                     adapt.CreateParameter("Error", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.Error),
                                                                                                     adapt.CreateParameter("InBackup", System.Data.SqlDbType.Int, (int)QUARORIO.BasicTypes.States.FileStatus.InBackup)
                                                                                                 });

        /// <summary>
        /// Returns the used media size, name and state of one printer's jobs in queued or running
        /// states. The modern form is GetPrinterLoadModern without InRip.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetPrinterLoad(IDbAdaption adapt, Guid currPrinterId) => adapt.UseLegacySql
                                                                                                                      ? GetPrinterLoadLegacy(currPrinterId)
                                                                                                                      : GetPrinterLoadModern(adapt, currPrinterId, false);

        /// <summary>
        /// The state names are fixed text here rather than values taken from PrintStatus.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetPrinterLoadLegacy(Guid currPrinterId) => (string.Format(""
                                                                                                       + "SELECT"
                                                                                                       + "     Job.UsedMediaSize,"
                                                                                                       + " Job.Printer,"
                                                                                                       + " Job.[Name],"
                                                                                                       + " JobState.State"
                                                                                                       + " FROM "
                                                                                                       + "        Job INNER JOIN"
                                                                                                       + " JobState ON Job.ID = JobState.Job"
                                                                                                       + " WHERE "
                                                                                                       + "    (JobState.State = 'Ready'"
                                                                                                       + " OR JobState.State = 'Waiting'"
                                                                                                       + " OR JobState.State = 'Nesting'"
                                                                                                       + " OR JobState.State = 'Processing'"
                                                                                                       + " OR JobState.State = 'Nesting Printed')"
                                                                                                       + " AND (Job.Printer = '{0}')", currPrinterId)
                                                                                           , null);

        /// <summary>
        /// The same as GetPrinterLoad, with jobs in InRip added.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetPrinterLoadWithRip(IDbAdaption adapt, Guid currPrinterId) => adapt.UseLegacySql
                                                                                                                             ? GetPrinterLoadWithRipLegacy(currPrinterId)
                                                                                                                             : GetPrinterLoadModern(adapt, currPrinterId, true);

        private static (string, IEnumerable<DbParameter>) GetPrinterLoadWithRipLegacy(Guid currPrinterId) => (
                string.Format("SELECT Job.UsedMediaSize, Job.Printer, Job.[Name], JobState.State " +
                              "FROM Job INNER JOIN JobState ON Job.ID = JobState.Job " +
                              "WHERE (JobState.State = 'InRip' OR JobState.State = 'Ready' OR JobState.State = 'Waiting' OR JobState.State = 'Nesting' OR JobState.State = 'Processing' OR JobState.State = 'Nesting Printed') " +
                              "AND (Job.Printer = '{0}')", currPrinterId), null);

        /// <summary>
        /// withRip adds InRip to the state list. The Ready, Waiting, Nesting, Processing and
        /// NestingPrinted part is shared by both public callers.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetPrinterLoadModern(IDbAdaption adapt, Guid currPrinterId, bool withRip)
        {
            // The five fixed states come first, so they get S0 to S4, and InRip, when added, gets
            // S5.
            var (condition, parameters) = MakeJobStateOrCondition(adapt, "JobState.State",
                        new[]
                        {
                            PrintStatus.Ready,
                            PrintStatus.Waiting,
                            PrintStatus.Nesting,
                            PrintStatus.Processing,
                            PrintStatus.NestingPrinted,
                        }.Concat(withRip
                            ? new[] { PrintStatus.InRip }
                            : Enumerable.Empty<PrintStatus>()));
            // The OR chain is parenthesised so that the printer test applies to every state.
            return ("""

                    SELECT Job.UsedMediaSize, Job.Printer, Job.[Name], JobState.State
                    FROM Job
                        INNER JOIN JobState ON Job.ID = JobState.Job
                    WHERE (StatesCondition) AND Job.Printer = @currPrinterId
                    """.Replace("StatesCondition", condition),
                    parameters.Append(adapt.CreateParameter("currPrinterId", currPrinterId)).ToArray());
        }

        /// <summary>
        /// The modern form is GetFilesForCleanupModern with CanCombine and Copied left out.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFilesForCleanup(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                      ? GetFilesForCleanupLegacy()
                                                                                                      : GetFilesForCleanupModern(adapt, false);

        /// <summary>
        /// Only files with no frame link in a finished-type status qualify.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFilesForCleanupLegacy() => (
                "SELECT ID, URL, Status, PostAction, PostActionTime FROM [File] WHERE NOT EXISTS (SELECT 1 FROM FileImage WHERE [File].ID = [FileImage].FileID) AND (" +
                "([File].Status = " + ((int)FileStatus.Error).ToString() + ") " +
                "OR ([File].Status = " + ((int)FileStatus.Combined).ToString() + ") " +
                "OR ([File].Status = " + ((int)FileStatus.Finished).ToString() + ") " +
                "OR ([File].Status = " + ((int)FileStatus.InBackup).ToString() + ") " +
                "OR ([File].Status = " + ((int)FileStatus.InUnrecognizedBackup).ToString() + "))"
              , null);

        /// <summary>
        /// Files with no frame link in a finished-type status: Error, Combined, Finished, InBackup
        /// and InUnrecognizedBackup, and with withCanCombineAndCopied also CanCombine and Copied.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetFilesForCleanupModern(IDbAdaption adapt, bool withCanCombineAndCopied) => ($"""

                                                                       SELECT ID, URL, Status, PostAction, PostActionTime
                                                                       FROM [File]
                                                                       WHERE NOT EXISTS (SELECT 1 FROM FileImage WHERE [File].ID = [FileImage].FileID)
                                                                           AND [File].Status IN (@Error, @Combined, @Finished, @InBackup, @InUnrecognizedBackup{(withCanCombineAndCopied ? ", @CanCombine, @Copied" : "")})
                                                                       """,
                                                                       new[]
                                                                       {
                                                                           adapt.CreateParameter("Error", System.Data.SqlDbType.Int, (Int32)FileStatus.Error),
                                                                           adapt.CreateParameter("Combined", System.Data.SqlDbType.Int, (Int32)FileStatus.Combined),
                                                                           adapt.CreateParameter("Finished", System.Data.SqlDbType.Int, (Int32)FileStatus.Finished),
                                                                           adapt.CreateParameter("InBackup", System.Data.SqlDbType.Int, (Int32)FileStatus.InBackup),
                                                                           adapt.CreateParameter("InUnrecognizedBackup", System.Data.SqlDbType.Int, (Int32)FileStatus.InUnrecognizedBackup),
                                                                           adapt.CreateParameter("CanCombine", System.Data.SqlDbType.Int, (Int32)FileStatus.CanCombine),
                                                                           adapt.CreateParameter("Copied", System.Data.SqlDbType.Int, (Int32)FileStatus.Copied),
                                                                       }.Take(withCanCombineAndCopied ? 7 : 5).ToArray());

        /// <summary>
        /// Returns every file with no FileImage link, across all hotfolders. There are no
        /// parameters.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFilesWithoutFrame() => ("""

                                                                       SELECT URL, Workflow, Created, HotfolderID
                                                                       FROM [File]
                                                                       WHERE NOT EXISTS (SELECT 1 FROM FileImage WHERE [File].ID = [FileImage].FileID)
                                                                       """,
                                                                       null);

        /// <summary>
        /// Returns the URL and link id of every file linked to one frame. The frame id repeats in
        /// each row.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetFilesForFrame(IDbAdaption adapt, Guid frameId) => ("""

                                                                       SELECT Frame.ID, [File].URL, FileImage.ID
                                                                       FROM [File]
                                                                           INNER JOIN FileImage ON [File].ID = FileImage.FileID
                                                                           INNER JOIN Frame ON FileImage.Image = Frame.ID
                                                                       WHERE [Frame].ID = @frameId
                                                                       """,
                                                                       new[] { adapt.CreateParameter("frameId", frameId), });

        /// <summary>
        /// The modern form is the same helper as GetFilesForCleanup, called with true.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetErrorFinishedCanCombineInBackupFilesForCleanup(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                                     ? GetErrorFinishedCanCombineInBackupFilesForCleanupLegacy()
                                                                                                                                     : GetFilesForCleanupModern(adapt, true);

        /// <summary>
        /// Also includes CanCombine and Copied, on top of the statuses used by
        /// GetFilesForCleanupLegacy.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetErrorFinishedCanCombineInBackupFilesForCleanupLegacy() => (
                "SELECT ID, URL, Status, PostAction, PostActionTime FROM [File] WHERE" +
                " (ID NOT IN (SELECT FileID FROM FileImage)) AND (" +
                "([File].Status = " + ((int)FileStatus.Error).ToString() + ") OR" +
                " ([File].Status = " + ((int)FileStatus.CanCombine).ToString() + ") OR" +
                " ([File].Status = " + ((int)FileStatus.Combined).ToString() + ") OR" +
                " ([File].Status = " + ((int)FileStatus.Finished).ToString() + ") OR" +
                " ([File].Status = " + ((int)FileStatus.Copied).ToString() + ") OR" +
                " ([File].Status = " + ((int)FileStatus.InBackup).ToString() + ") OR" +
                " ([File].Status = " + ((int)FileStatus.InUnrecognizedBackup).ToString() + "))"
              , null);

        /// <summary>
        /// Keeps jobs whose ImportPath is non-null and not only blanks. RTRIM turns a blank-only
        /// path into '', which fails the test.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetImportedJobs() => (@"SELECT 
                                ID, 
                                ImportPath 
                            FROM 
                                Job
                            WHERE 			                        
                                ImportPath IS NOT NULL AND
                                RTRIM(ImportPath) != ''"
                                 ,null);

        /// <summary>
        /// Returns the ids of one printer's jobs in Processing or Preprocessing.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetProcessingJobsForPrinter(IDbAdaption adapt, Guid currPrinterId) => adapt.UseLegacySql
                                                                                                                                  ? GetProcessingJobsForPrinterLegacy(currPrinterId)
                                                                                                                                  : GetProcessingJobsForPrinterModern(adapt, currPrinterId);

        /// <summary>
        /// Interpolates the enum names and the printer Guid directly into the quoted text.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetProcessingJobsForPrinterLegacy(Guid currPrinterId) => (
                $"SELECT " +
                $"    Job.ID " +
                $"FROM " +
                $"      Job INNER JOIN JobState ON Job.ID = JobState.Job " +
                $"WHERE " +
                $"    (JobState.State = '{PrintStatus.Processing}' OR JobState.State = '{PrintStatus.Preprocessing}')" +
                $" AND (Job.Printer = '{currPrinterId}')"
              , null);

        /// <summary>
        /// The two states are bound as NVarChar and the printer id without an explicit type.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetProcessingJobsForPrinterModern(IDbAdaption adapt, Guid currPrinterId) => ("""

                                                                                   SELECT Job.ID
                                                                                   FROM Job
                                                                                       INNER JOIN JobState ON Job.ID = JobState.Job
                                                                                   WHERE (JobState.State = @Processing OR JobState.State = @Preprocessing) AND Job.Printer = @currPrinterId
                                                                                   """,
                                                                                   new[]
                                                                                   {
                                                                                       adapt.CreateParameter("Processing",System.Data.SqlDbType.NVarChar, PrintStatus.Processing),
                                                                                       adapt.CreateParameter("Preprocessing",System.Data.SqlDbType.NVarChar, PrintStatus.Preprocessing),
                                                                                       adapt.CreateParameter("currPrinterId", currPrinterId),
                                                                                   });

        /// <summary>
        /// Returns each distinct Source once. The same text is used in both dialects.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDistinctAppEventSources() => ("SELECT DISTINCT Source FROM AppEvent", null);

        /// <summary>
        /// These whole-table reads have no filter, so every row is returned.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetWorkflowsXmlFromWorkflow() => ("SELECT WorkflowXml FROM Workflow", null);

        public static (string, IEnumerable<DbParameter>) GetColorProcessXmlSpotXmlFromJob() => ("SELECT ColorProcessXml, SpotDbXml FROM Job", null);

        public static (string, IEnumerable<DbParameter>) GetImageDefXmlFromFrame() => ("SELECT ImageDefXml FROM Frame", null);

        /// <summary>
        /// String.Format with no arguments returns the text unchanged. The legacy branch writes
        /// 'Deactivated' as a literal, while the modern branch binds it.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetIDsFromNotDeactivatedSpotColorDetailsAll(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                                  ? (String.Format("SELECT ID FROM SpotColorDetails WHERE ActivationStatus!='Deactivated'"), null)
                                                                                                                                  : GetIDsFromNotDeactivatedEntries(adapt, "SpotColorDetails");

        /// <summary>
        /// Ids come in as quoted literals from GuidListToString, so this statement has no
        /// parameters in either dialect.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeactivateSpotColorDetailsForIDList(IDbAdaption adapt, IEnumerable<Guid> ids) => ("UPDATE [SpotColorDetails] SET " +
                                                                                                                     "[ActivationStatus] = 'Deactivated' " +
                                                                                                                     "WHERE ID IN (" + GuidListToString(adapt, ids) + ")"
                                                                                               , null);

        /// <summary>
        /// The same split as the spot color variant, here for StandardDetails.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetIDsForNotDeactivatedStandardDetailsAll(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                               ? (String.Format("SELECT ID FROM StandardDetails WHERE ActivationStatus!='Deactivated'"), null)
                                                                                                                               : GetIDsFromNotDeactivatedEntries(adapt, "StandardDetails");

        /// <summary>
        /// Like the spot color variant, the ids come from GuidListToString and no parameter is
        /// returned. ids must hold at least one value.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeactivateStandardDetailsForIDList(IDbAdaption adapt, IEnumerable<Guid> ids) => ("UPDATE [StandardDetails] SET " +
                                                                                                                    "[ActivationStatus] = 'Deactivated' " +
                                                                                                                    "WHERE ID IN (" + GuidListToString(adapt, ids) + ")"
                                                                                              , null);

        /// <summary>
        /// The same split, here for PrinterCaliContainer.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetIDsFromNotDeactivatedCaliContainerAll(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                                ? (String.Format("SELECT ID FROM PrinterCaliContainer WHERE ActivationStatus!='Deactivated'"), null)
                                                                                                                                : GetIDsFromNotDeactivatedEntries(adapt, "PrinterCaliContainer");
        /// <summary>
        /// A plain string rather than String.Format. The result is the same kind of id list.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetIDsFromNotDeactivatedPrinterTypes(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                        ? ("SELECT ID FROM PrinterType WHERE ActivationStatus!='Deactivated'"
                                                                                                                              , null)
                                                                                                                        : GetIDsFromNotDeactivatedEntries(adapt, "PrinterType");

        /// <summary>
        /// tableName is spliced in as an identifier. Only the fixed table names passed in this
        /// class reach it.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) GetIDsFromNotDeactivatedEntries(IDbAdaption adapt, string tableName) => ("SELECT ID FROM " + tableName +
                                                                                                    " WHERE ActivationStatus!=@Deactivated",
                                                                                                    new[]
                                                                                                    {
                                                                                                        adapt.CreateParameter("Deactivated",System.Data.SqlDbType.NVarChar, ActivationStatus.Deactivated),
                                                                                                    });

        /// <summary>
        /// Returns one row per printer, so a type used by several printers repeats.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetTypeIDsFromInstalledPrinters() => (
                "SELECT Type FROM Printer"
              , null);

        /// <summary>
        /// Unlike the spot color and standard detail variants, this one binds the ids as
        /// G-parameters in the modern dialect.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeactivateCaliContainerForIDList(IDbAdaption adapt, IEnumerable<Guid> ids) => adapt.UseLegacySql
                                                                                                                                          ? DeactivateCaliContainerForIDListLegacy(adapt, ids)
                                                                                                                                          : DeactivateCaliContainerForIDListModern(adapt, ids);

        /// <summary>
        /// The ids are quoted literals and 'Deactivated' is fixed text, so no parameters are
        /// returned.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) DeactivateCaliContainerForIDListLegacy(IDbAdaption adapt, IEnumerable<Guid> ids) => ("UPDATE [PrinterCaliContainer] SET " +
                                                                                                                    "[ActivationStatus] = 'Deactivated' " +
                                                                                                                    "WHERE ID IN (" + GuidListToString(adapt, ids) + ")"
                                                                                              , null);
        static private (string, IEnumerable<DbParameter>) DeactivateCaliContainerForIDListModern(IDbAdaption adapt, IEnumerable<Guid> ids)
        {
            var (idsCondition, idsParameters) = GuidInList(adapt, ids);
            // @Deactivated comes first and the G parameters follow. The id list replaces the
            // marker IdsCondition.
            return ("""

                    UPDATE [PrinterCaliContainer] SET [ActivationStatus] = @Deactivated
                    WHERE ID IN (IdsCondition)
                    """.Replace("IdsCondition", idsCondition), new[] { adapt.CreateParameter("Deactivated",System.Data.SqlDbType.NVarChar, ActivationStatus.Deactivated), }.Concat(idsParameters).ToArray());
        }

        /// <summary>
        /// Returns the Paper column of every printer, duplicates included.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetAllPapersFromPrinter() => (
                "SELECT paper FROM Printer"
              , null);

        /// <summary>
        /// Returns the paper type of one PaperSizeType row, looked up by its id.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetTypeFromPaperSizeTypeForID(IDbAdaption adapt, Guid id) => ("SELECT Type FROM PaperSizeType WHERE ID=@id",
                                                                               new[] { adapt.CreateParameter("id", id), });

        /// <summary>
        /// The same split, here for PaperType.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetIDsFromNotDeactivatedPaperTypeAll(IDbAdaption adapt) => adapt.UseLegacySql
                                                                                                                          ? (String.Format("SELECT ID FROM PaperType WHERE ActivationStatus!='Deactivated'"), null)
                                                                                                                          : GetIDsFromNotDeactivatedEntries(adapt, "PaperType");

        /// <summary>
        /// The same split as DeactivateCaliContainerForIDList, here for the PaperType table.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) DeactivatePaperTypeForIDList(IDbAdaption adapt, IEnumerable<Guid> ids) => adapt.UseLegacySql
                                                                                                                                       ? DeactivatePaperTypeForIDListLegacy(adapt, ids)
                                                                                                                                       : DeactivatePaperTypeForIDListModern(adapt, ids);

        /// <summary>
        /// The ids are spliced in as quoted literals, so this form has no parameters.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) DeactivatePaperTypeForIDListLegacy(IDbAdaption adapt, IEnumerable<Guid> ids) => ("UPDATE [PaperType] SET " +
                                                                                                  "[ActivationStatus] = 'Deactivated' " +
                                                                                                  "WHERE ID IN (" + GuidListToString(adapt, ids) + ")"
                                                                                            , null);
        static private (string, IEnumerable<DbParameter>) DeactivatePaperTypeForIDListModern(IDbAdaption adapt, IEnumerable<Guid> ids)
        {
            var (idsCondition, idsParameters) = GuidInList(adapt, ids);
            return ("""

                    UPDATE [PaperType] SET [ActivationStatus] = @Deactivated
                    WHERE ID IN (IdsCondition)
                    """.Replace("IdsCondition", idsCondition), new[] { adapt.CreateParameter("Deactivated", System.Data.SqlDbType.NVarChar, ActivationStatus.Deactivated) }.Concat(idsParameters).ToArray());
        }
        /// <summary>
        /// Removes links of spot color details whose Creator is Guid.Empty.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeleteSpotColorDetailsCaliContainer(IDbAdaption adapt) => ("""

                                                                                                  DELETE FROM SpotColorDetailsCaliContainer 
                                                                                                  WHERE SpotColorDetail IN (SELECT ID FROM SpotColorDetails WHERE Creator = @Empty)
                                                                                                  """,
                                                                                                  new[] { adapt.CreateParameter("Empty", System.Guid.Empty), });

        /// <summary>
        /// Removes spot colors no longer referenced by any spot color detail.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeleteSpotColor() => ("DELETE FROM SpotColor WHERE ID NOT IN (SELECT SpotColor FROM SpotColorDetails)"
                                              , null);

        public static (string, IEnumerable<DbParameter>) GetDeleteStandardDetailsCaliContainers(IDbAdaption adapt) => ("""

                                                                                                   DELETE FROM StandardDetailsCaliContainers
                                                                                                   WHERE StandardDetail IN (SELECT ID FROM StandardDetails WHERE Creator = @Empty)
                                                                                                   """,
                                                                                                   new[] { adapt.CreateParameter("Empty", System.Guid.Empty), });

        /// <summary>
        /// Removes the details of containers whose Creator is Guid.Empty.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePrinterCalicontainerDetails(IDbAdaption adapt) => ("""

                                                                                       DELETE FROM PrinterCalicontainerDetails
                                                                                       WHERE PrinterCalicontainerDetails.Container IN (
                                                                                           SELECT PrinterCaliContainer.ID FROM PrinterCaliContainer WHERE PrinterCaliContainer.Creator = @Empty)
                                                                                       """,
                                                                                       new[] { adapt.CreateParameter("Empty", System.Guid.Empty), });

        /// <summary>
        /// Removes the bindings of containers whose Creator is Guid.Empty.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePrinterCalicontainerBindings(IDbAdaption adapt) => ("""

                                                                                     DELETE FROM PrinterCalicontainerBindings
                                                                                     WHERE PrinterCalicontainerBindings.Container IN (
                                                                                         SELECT PrinterCaliContainer.ID FROM PrinterCaliContainer WHERE PrinterCaliContainer.Creator =  @Empty)
                                                                                     """,
                                                                                     new[] { adapt.CreateParameter("Empty", System.Guid.Empty), });

        /// <summary>
        /// Removes standards no longer referenced by any standard detail.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeleteStandard() => ("DELETE FROM [Standard] WHERE ID NOT IN (SELECT [Standard] FROM StandardDetails)"
                                             , null);

        /// <summary>
        /// Removes proof control rows whose standard no longer appears in StandardDetails. If the
        /// subquery returned a NULL Standard, NOT IN would match nothing and no row would be
        /// deleted.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeleteStandardProofControl() => ("""

                                                                                 DELETE FROM StandardProofControl
                                                                                 WHERE StandardProofControl.Standard NOT IN (SELECT [Standard] FROM StandardDetails)
                                                                                 """,
                                                                                 null);

        /// <summary>
        /// Removes printer-type-to-paper bindings of paper types whose Creator is Guid.Empty.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePrinterTypePaper(IDbAdaption adapt) => ("DELETE FROM PrinterTypePaper WHERE PaperType IN (Select ID FROM PaperType WHERE Creator = @Empty)",
                                                                                      new[] { adapt.CreateParameter("Empty", System.Guid.Empty), });

        /// <summary>
        /// Removes the size links of paper types whose Creator is Guid.Empty.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePaperSizeType(IDbAdaption adapt) => ("DELETE FROM PaperSizeType WHERE [Type] IN (Select ID FROM PaperType WHERE Creator = @Empty)",
                                                                               new[] { adapt.CreateParameter("Empty", System.Guid.Empty), });

        /// <summary>
        /// Removes the size links of user-defined paper sizes, matched by UserDefined = 1.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePaperSizeTypeForSize() => ("DELETE FROM PaperSizeType WHERE [Size] IN (Select ID FROM PaperSize WHERE UserDefined = 1)"
                                                   , null);

        /// <summary>
        /// Removes properties attached directly to user-defined patterns.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePatternProperty() => ("DELETE FROM PatternProperty WHERE Pattern IN (SELECT ID FROM Pattern WHERE UserDefined = 1)"
                                                 , null);

        /// <summary>
        /// Clears pattern properties attached through parts of user-defined patterns.
        /// GetDeletePatternProperty covers properties attached to the pattern directly.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePatternProperty2() => ("""

                                                                              DELETE FROM PatternProperty 
                                                                              WHERE PatternPart IN (SELECT ID FROM PatternPart WHERE Pattern IN (SELECT ID FROM Pattern WHERE UserDefined = 1))
                                                                              """,
                                                                              null);

        /// <summary>
        /// Removes the parts of user-defined patterns. GetDeletePatternProperty2 finds its rows
        /// through these parts, so it must run first or it matches nothing.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDeletePatternPart() => ("DELETE FROM PatternPart WHERE Pattern IN (SELECT ID FROM Pattern WHERE UserDefined = 1)"
                                                , null);

        /// <summary>
        /// The GalvaFen files of a ticket that still have to be downloaded: not yet downloaded, or
        /// a download that failed.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetDownloadableGalvaFenFiles(IDbAdaption adapt, Guid ticketId) => (
            "SELECT [ID] FROM [GalvaFenFile] WHERE [GalvaFenTicketId] = @ticketId AND ([State] = @notDownloaded OR [State] = @downloadFailed)",
            new[]
            {
                adapt.CreateParameter("ticketId", ticketId),
                adapt.CreateParameter("notDownloaded", System.Data.SqlDbType.NVarChar, QUARORIO.CPTypes.GalvaFen.TransferState.NotDownloaded.ToString()),
                adapt.CreateParameter("downloadFailed", System.Data.SqlDbType.NVarChar, QUARORIO.CPTypes.GalvaFen.TransferState.DownloadFailed.ToString()),
            });

        /// <summary>
        /// One GalvaFen ticket row by its ID.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetGalvaFenTicket(IDbAdaption adapt, Guid ticketId) => (
            "SELECT [ID], [Type], [Context], [State], [Created] FROM [GalvaFenTicket] WHERE [ID] = @ticketId",
            new[] { adapt.CreateParameter("ticketId", ticketId) });

        /// <summary>
        /// Returns one row with Counter, where 0 means no such standard detail exists.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) GetQUARORIOStandardWithXMLPath(IDbAdaption adapt, string xmlPath) => adapt.UseLegacySql
                                                                                                                             ? GetQUARORIOStandardWithXMLPathLegacy(xmlPath)
                                                                                                                             : GetQUARORIOStandardWithXMLPathModern(adapt, xmlPath);

        /// <summary>
        /// Creator is compared with LIKE against fixed lower-case text. xmlPath has its quotes
        /// doubled, and % and _ in it still act as wildcards.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetQUARORIOStandardWithXMLPathLegacy(string xmlPath) => (
                string.Format("SELECT COUNT(*) as Counter " +
                              "FROM [StandardDetails] " +
                              "WHERE" +
                              " [Creator] LIKE 'bd1a98c5-4df2-4a41-a79b-553fb8938b34' AND [Standard] IN" +
                              " ( " +
                              "SELECT DISTINCT [Standard] FROM [StandardProofControl] WHERE [ProofControlStandard] LIKE '{0}'" +
                              ")", xmlPath?.Replace("'", "''"))
              , null);

        /// <summary>
        /// Counts standard details created by s_quarorioCreator whose standard has a proof control
        /// entry matching xmlPath. LIKE makes % and _ in the path act as wildcards.
        /// </summary>
        private static (string, IEnumerable<DbParameter>) GetQUARORIOStandardWithXMLPathModern(IDbAdaption adapt, string xmlPath) => ("""

                                                                                                   SELECT COUNT(*) as Counter
                                                                                                   FROM [StandardDetails]
                                                                                                   WHERE [Creator] = @s_quarorioCreator AND [Standard] IN ( 
                                                                                                       SELECT DISTINCT [Standard] 
                                                                                                       FROM [StandardProofControl] 
                                                                                                       WHERE [ProofControlStandard] LIKE @xmlPath
                                                                                                   )
                                                                                                   """,
                                                                                                   new[]
                                                                                                   {
                                                                                                       adapt.CreateParameter("s_quarorioCreator", s_quarorioCreator), 
                                                                                                       adapt.CreateParameter("xmlPath", System.Data.SqlDbType.NVarChar, xmlPath)
                                                                                                   });

        /// <summary>
        /// A caller can test for any row: a row means something in the job is not ReadyForPrint.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) HasFrameOrSidejobNotInReadyState(IDbAdaption adapt, Guid jobID) => adapt.UseLegacySql
                                                                                                                                ? HasFrameOrSidejobNotInReadyStateLegacy(adapt, jobID)
                                                                                                                                : HasFrameOrSidejobNotInReadyStateModern(adapt, jobID);

        /// <summary>
        /// This variant is public, like the modern one, and uses the constant text with the shared
        /// ID name.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) HasFrameOrSidejobNotInReadyStateLegacy(IDbAdaption adapt, Guid jobID) =>
                (_hasFrameOrSidejobNotInReadyState,
                 new[]
                 {
                     adapt.CreateParameter(_paramNameID, jobID),
                 });

        /// <summary>
        /// ReadyForPrint comes from FrameState and is compared with both the frame and the side job
        /// states.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) HasFrameOrSidejobNotInReadyStateModern(IDbAdaption adapt, Guid jobID) => ("""

                                                                                               SELECT 1
                                                                                               WHERE EXISTS(
                                                                                                   SELECT 1
                                                                                                   FROM [Frame]
                                                                                                   WHERE [Frame].[State]<>@ReadyForPrint AND [Frame].[JobID]=@jobID
                                                                                               ) OR EXISTS(
                                                                                                   SELECT 1
                                                                                                   FROM [SideJob]
                                                                                                   WHERE [SideJob].[State]<>@ReadyForPrint AND [SideJob].[MainJobID]=@jobID
                                                                                               )
                                                                                               """,
                                                                                               new[]
                                                                                               {
                                                                                                   adapt.CreateParameter("ReadyForPrint", System.Data.SqlDbType.NVarChar, FrameState.ReadyForPrint),
                                                                                                   adapt.CreateParameter("jobID", jobID)
                                                                                               });

        /// <summary>
        /// The same text is used in both dialects. The target state is bound by its enum name.
        /// </summary>
        public static (string, IEnumerable<DbParameter>) CheckStateTransitionForFrame(IDbAdaption adapt, Guid frameId, FrameState newFrameState) =>
                (_checkStateTransitionForFrame, new[]
                                                {
                                                    adapt.CreateParameter(_paramNameID, System.Data.SqlDbType.UniqueIdentifier, frameId),
                                                    adapt.CreateParameter(_paramNameStateTo, System.Data.SqlDbType.NVarChar, newFrameState.ToString()),
                                                });

        static private (string, IEnumerable<DbParameter>) FileMovedWriteLegacy(string OldName, string NewName)
        {
            // The legacy form creates the row id on the client and writes it as a quoted literal.
            var guID = Guid.NewGuid().ToString("D");

            // Both names have their single quotes doubled. A null name becomes an empty literal.
            return (String.Format("INSERT INTO FileMovedTo (ID,OldFileName, NewFileName) VALUES ('{0}',N'{1}',N'{2}')"
                    , guID,
                    OldName?.Replace("'", "''"),
                    NewName?.Replace("'", "''")), null);
        }

        /// <summary>
        /// Each call draws a new Guid for the row id, and in both dialects it is visible only
        /// inside the returned text or parameter.
        /// </summary>
        static public (string, IEnumerable<DbParameter>) FileMovedWrite(IDbAdaption adapt, string OldName, string NewName) => adapt.UseLegacySql
                                                                                                                                   ? FileMovedWriteLegacy(OldName, NewName)
                                                                                                                                   : ("INSERT INTO FileMovedTo (ID, OldFileName, NewFileName) VALUES (@NewGuid, @OldName, @NewName)",
                                                                                                                                      new[]
                                                                                                                                           {
                                                                                                                                               adapt.CreateParameter("NewGuid",Guid.NewGuid()),
                                                                                                                                               adapt.CreateParameter("OldName", System.Data.SqlDbType.NVarChar, OldName), 
                                                                                                                                               adapt.CreateParameter("NewName", System.Data.SqlDbType.NVarChar, NewName)
                                                                                                                                           });

        /// <summary>
        /// The id is formatted as "D" (hyphenated, no braces) so it matches the stored text.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) FileMovedDeleteLegacy(Guid rowID)
        {
            var guID = rowID.ToString("D");

            // LIKE against D-format Guid text, which contains no wildcard characters, matches only
            // that one id.
            return (String.Format("DELETE FROM FileMovedTo WHERE ID like '{0}'"
                   , guID), null);
        }

        /// <summary>
        /// The modern form binds rowID and uses equality instead of LIKE.
        /// </summary>
        static public (string, IEnumerable<DbParameter>) FileMovedDelete(IDbAdaption adapt, Guid rowID) => adapt.UseLegacySql
                                                                                                                ? FileMovedDeleteLegacy(rowID)
                                                                                                                : ("DELETE FROM FileMovedTo WHERE ID=@rowID",
                                                                                                                   new[] { adapt.CreateParameter("rowID", rowID), });

        /// <summary>
        /// Builds the literal id list used by the legacy statements and by the deactivate
        /// statements. An empty ids sequence returns an empty string.
        /// </summary>
        static private string GuidListToString(IDbAdaption adapt, IEnumerable<Guid> ids)
        {
            var (_, model2db) = adapt.FieldCast;
            // Each id goes through the model-to-db cast and is written as a quoted literal, for
            // the legacy statements that take no parameters. For two ids the result has the form
            // 'a','b'.
            return string.Join(",", ids.Select(g => string.Format("'{0}'", model2db.Cast<Guid>(g))));
        }

        /// <summary>
        /// ids is enumerated once into a list, so a lazy sequence is not run twice for the text and
        /// the parameters.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) GuidInList(IDbAdaption adapt, IEnumerable<Guid> ids)
        {
            // Each id gets its own parameter, named G0, G1, … by position, and the returned text
            // lists them as "@G0, @G1". For two ids it returns "@G0, @G1". Two lists built this
            // way in one statement would repeat the same names. So a statement may use this helper
            // only once.
            var parameters = ids.Select((g, i) => adapt.CreateParameter($"G{i}", g)).ToList();
            return (string.Join(", ", parameters.Select(p => "@" + p.ParameterName)), parameters);
        }

        /// <summary>
        /// Reads the old and new name of one recorded move, looked up by row id.
        /// </summary>
        static public (string, IEnumerable<DbParameter>) GetFileMovedTo(IDbAdaption adapt, Guid rowID) => adapt.UseLegacySql
                                                                                                               ? GetFileMovedToLegacy(rowID)
                                                                                                               : GetFileMovedToModern(adapt, rowID);

        /// <summary>
        /// Uses the same LIKE match on the hyphenated id as FileMovedDeleteLegacy.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) GetFileMovedToLegacy(Guid rowID) =>
                (String.Format("select OldFileName, NewFileName from FileMovedTo where ID like N'{0}'", rowID.ToString("D")), null);

        static private (string, IEnumerable<DbParameter>) GetFileMovedToModern(IDbAdaption adapt, Guid rowID) =>
                ("select OldFileName, NewFileName from FileMovedTo where ID = @rowID",
                 new[] { adapt.CreateParameter("rowID", rowID), });

        /// <summary>
        /// Returns the id and ImageDefXml of the job's frames that have some ImageDefXml text.
        /// </summary>
        static public (string, IEnumerable<DbParameter>) GetFrameFileNamesDataRowsForJob(IDbAdaption adapt, Guid jobID) => adapt.UseLegacySql
                                                                                                                                ? GetFrameFileNamesDataRowsForJobLegacy(jobID)
                                                                                                                                : GetFrameFileNamesDataRowsForJobModern(adapt, jobID);

        /// <summary>
        /// The row is kept only when the first characters of ImageDefXml are non-empty, so frames
        /// without an image definition are skipped.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) GetFrameFileNamesDataRowsForJobLegacy(Guid jobID) =>
                (String.Format("Select ID, ImageDefXml from Frame where(JobID like '{0}' and LEN(SUBSTRING(ImageDefXml,0 , 4)) > 0 )", jobID.ToString("D")), null);

        /// <summary>
        /// Applies the same start-of-text test, with LENGTH in place of LEN.
        /// </summary>
        static private (string, IEnumerable<DbParameter>) GetFrameFileNamesDataRowsForJobModern(IDbAdaption adapt, Guid jobID) =>
                ("Select ID, ImageDefXml from Frame where JobID = @jobID and LENGTH(SUBSTRING(ImageDefXml, 0, 4)) > 0",
                 new[] { adapt.CreateParameter("jobID", jobID), });

        static private (string, IEnumerable<DbParameter>) MakeJobStateOrCondition(IDbAdaption adapt, string columnName, IEnumerable<PrintStatus> states)
        {
            // State parameters are named S0, S1, … so they cannot clash with the G-named id
            // parameters from GuidInList when both go into one statement. Each state becomes
            // "column = @Sn" joined by OR. The caller must wrap the result in parentheses before
            // combining it with AND.
            var stateParameters = states.Select((s, i) => adapt.CreateParameter($"S{i}", System.Data.SqlDbType.NVarChar, s)).ToArray();
            return (string.Join(" OR ", stateParameters.Select(p => columnName + " = @" + p.ParameterName)), stateParameters);
        }

        static private (string, IEnumerable<DbParameter>) MakeJobStateInCondition(IDbAdaption adapt, IEnumerable<PrintStatus> states)
        {
            // Uses the same S0, S1, … names as MakeJobStateOrCondition, so the two must not be
            // used in the same statement. The result is only the comma-separated list, for use
            // inside "IN (...)".
            var stateParameters = states.Select((s, i) => adapt.CreateParameter($"S{i}", System.Data.SqlDbType.NVarChar, s)).ToArray();
            return (string.Join(", ", stateParameters.Select(p => "@" + p.ParameterName)), stateParameters);
        }

        static private (string, IEnumerable<DbParameter>) MakeFileStateOrCondition(IDbAdaption adapt, string columnName, IEnumerable<FileStatus> states)
        {
            // File states use the F prefix and are bound as Int, because [File].[Status] holds the
            // numeric FileStatus value, not its name.
            var stateParameters = states.Select((s, i) => adapt.CreateParameter($"F{i}", System.Data.SqlDbType.Int, (int)s)).ToArray();
            return (string.Join(" OR ", stateParameters.Select(p => columnName + " = @" + p.ParameterName)), stateParameters);
        }
    }
}
