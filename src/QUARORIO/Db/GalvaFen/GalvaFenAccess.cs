/*
 * Reads and writes the GalvaFen tables (tickets, files, items, images and the file-to-image link
 * table), plus a few File and Job rows. Most readers either describe the query with a
 * QUARORIOTable or build raw SQL, pass it to the caller's selector, and map the returned DataSet
 * rows into DTOs, using the shared helpers MakeGalvaFenTickets, MakeGalvaFenFiles and
 * GetGalvaFenImage. Each AddOrUpdate method first selects the row by ID, then inserts when nothing
 * came back and updates by ID otherwise. Timestamps are written with ToUniversalTime and read back
 * with ToLocalTime, and enum values are stored as text and parsed back by name or number. The
 * class keeps no state of its own, so every call depends only on the database interface and the
 * arguments passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.BasicTypes.States;


namespace QUARORIO.Db.GalvaFen
{
    /// <summary>
    /// Galvafen access layer
    /// </summary>
    [Log("GalvaFen")]
    class GalvaFenAccess : TraceBase<GalvaFenAccess>
    {
        /// <summary>
        /// The constructor only runs the TraceBase constructor. No fields are set, so one instance
        /// can be shared, and the order of calls across methods does not matter to this class.
        /// </summary>
        public GalvaFenAccess()
            : base()
        {

        }

        #region GalvaFenTicket

        /// <summary>
        /// Selects the ticket columns that MakeGalvaFenTickets reads, with State as the sorting
        /// column, and keeps only container tickets. It returns null when the select fails.
        /// Otherwise it returns a list that can be empty, or shorter than the row count when a row
        /// cannot be mapped.
        /// </summary>
        internal List<DTOGalvaFenTicket> GetGalvaFenContainerTickets(IDbReadonly selector)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("Type");
            g.AddStringColumn("Context");
            g.AddStringColumn("State");
            g.AddDateTimeColumn("Created");

            // Type.ToString() gives the namespace-qualified class name, which is the same text
            // AddOrUpdateGalvaFenTicket stores from GetType().ToString(). Renaming or moving a
            // ticket class therefore changes this string, and rows already stored under the old
            // name stop matching.
            g.AddStringCondition("Type", typeof(DTOGalvaFenContainerTicket).ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                StaticTrace(TraceLevels.Error, "Data Set is null");
                return null;
            }

            List<DTOGalvaFenTicket> tickets = MakeGalvaFenTickets(ref ds, selector);
            return tickets;
        }

        /// <summary>
        /// This is the same query as the container version except for the Type filter. It has the
        /// same contract: null on a failed select, otherwise a possibly empty list of job tickets
        /// built by MakeGalvaFenTickets.
        /// </summary>
        internal List<DTOGalvaFenTicket> GetGalvaFenJobTickets(IDbReadonly selector)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("Type");
            g.AddStringColumn("Context");
            g.AddStringColumn("State");
            g.AddDateTimeColumn("Created");

            g.AddStringCondition("Type", typeof(DTOGalvaFenJobTicket).ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                StaticTrace(TraceLevels.Error, "Data Set is null");
                return null;
            }

            List<DTOGalvaFenTicket> tickets = MakeGalvaFenTickets(ref ds, selector);
            return tickets;
        }

        /// <summary>
        /// Reads cancel and delete tickets through the same column set and mapper.
        /// MakeGalvaFenTickets picks the concrete class per row from the Type text, so one result
        /// list can mix DTOGalvaFenCancelTicket and DTOGalvaFenDeleteTicket objects.
        /// </summary>
        internal List<DTOGalvaFenTicket> GetGalvaFenCommandTickets(IDbReadonly selector)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("Type");
            g.AddStringColumn("Context");
            g.AddStringColumn("State");
            g.AddDateTimeColumn("Created");

            // Both conditions are on the Type column. Whether they are combined with AND or OR is
            // decided inside QUARORIOTable. With AND, no row could hold both type names at once.
            g.AddStringCondition("Type", typeof(DTOGalvaFenCancelTicket).ToString(), Comparasion.equal);
            g.AddStringCondition("Type", typeof(DTOGalvaFenDeleteTicket).ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                Trace(TraceLevels.Error, "Data Set is null");
                return null;
            }

            List<DTOGalvaFenTicket> tickets = MakeGalvaFenTickets(ref ds, selector);
            return tickets;
        }


        /// <summary>
        /// The Guid is formatted straight into the SQL string. This query selects every
        /// GalvaFenTicket column, which MakeGalvaFenTickets needs (Type, Context, State, Created). Only
        /// the first matching ticket is returned, and null is returned when there is none.
        /// </summary>
        internal DTOGalvaFenTicket GetGalvaFenTicketForFile(IDbReadonly selector, Guid fileId)
        {

            string queryString = "SELECT [GalvaFenTicket].* FROM [GalvaFenTicket], [GalvaFenFile] " +
                    "WHERE [GalvaFenTicket].ID = [GalvaFenFile].GalvaFenTicketId AND [GalvaFenFile].FileId = '{0}'";

            // A Guid formats with its default hyphenated 36-character form, so the FileId
            // comparison is done as text against that form.
            queryString = string.Format(queryString, fileId);

            // Select takes the SQL text and a parameter array as one tuple. A null array means the
            // statement has no parameters; elsewhere the second item carries DbParameters created
            // through selector.Adaption.
            DataSet ds = selector.Select((queryString, null));
            if (ds == null)
            {
                Trace(TraceLevels.Error, "Data Set is null");
                return null;
            }

            List<DTOGalvaFenTicket> tickets = MakeGalvaFenTickets(ref ds, selector);
            // MakeGalvaFenTickets never returns null, so Count can be read directly. The SQL has
            // no ORDER BY, so when several tickets share the file, which one comes first is up to
            // the database.
            if (tickets.Count > 0)
            {
                return tickets[0];
            }

            return null;
        }

        /// <summary>
        /// Maps rows inline, with no try block like the one the list readers use. A malformed
        /// Context, an undefined State name, or a Type text that matches none of the four classes
        /// therefore throws to the caller. No rows gives null, and if several rows came back the
        /// last one would win.
        /// </summary>
        internal DTOGalvaFenTicket GetGalvaFenTicket(IDbReadonly selector, Guid id)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("Type");
            g.AddStringColumn("Context");
            g.AddStringColumn("State");
            g.AddDateTimeColumn("Created");

            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                Trace(TraceLevels.Error, "Data Set is null");
                return null;
            }

            DTOGalvaFenTicket ticket = null;
            // The loop replaces ticket on each row. Only one row is expected because the condition
            // is on ID, so the value that is returned comes from the final row read.
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                // The stored Type is trimmed before it is compared, so trailing padding from a
                // fixed-width column still matches the class name.
                if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenJobTicket).ToString())
                {
                    var jobTicket = new DTOGalvaFenJobTicket();
                    DTOGalvaFenJobTicket.DTOGalvaFenJobTicketContext jobTicketContext = new DTOGalvaFenJobTicket.DTOGalvaFenJobTicketContext();
                    jobTicketContext.SetXml((dRow["Context"].ToString().Trim()));
                    jobTicket.Context = jobTicketContext;
                    // Enum.Parse with ignoreCase set accepts any casing of a JobTicketState member
                    // name, and also a numeric string. Text that names no member throws
                    // ArgumentException.
                    JobTicketState jobTicketState = (JobTicketState)Enum.Parse(typeof(JobTicketState), dRow["State"].ToString().Trim(), true);
                    jobTicket.State = jobTicketState;
                    ticket = jobTicket;
                }
                else if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenCancelTicket).ToString())
                {
                    // Cancel and delete tickets carry only a command context and no State.
                    // AddOrUpdateGalvaFenTicket writes no State for them either, so that column is
                    // not read here.
                    var cancelTicket = new DTOGalvaFenCancelTicket();

                    var cancelTicketContext = new DTOGalvaFenCommandTicketContext();
                    cancelTicketContext.SetXml(dRow["Context"].ToString().Trim());
                    cancelTicket.Context = cancelTicketContext;

                    ticket = cancelTicket;
                }
                else if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenDeleteTicket).ToString())
                {
                    var deleteTicket = new DTOGalvaFenDeleteTicket();
                    var deleteTicketContext = new DTOGalvaFenCommandTicketContext();
                    deleteTicketContext.SetXml(dRow["Context"].ToString().Trim());
                    deleteTicket.Context = deleteTicketContext;

                    ticket = deleteTicket;
                }
                else if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenContainerTicket).ToString())
                {
                    // Container tickets carry their own context class but share JobTicketState
                    // with job tickets. For that reason the State handling matches the job branch.
                    var containerTicket = new DTOGalvaFenContainerTicket();

                    var containerTicketContext = new DTOGalvaFenContainerTicketContext();
                    containerTicketContext.SetXml((dRow["Context"].ToString().Trim()));
                    containerTicket.Context = containerTicketContext;

                    JobTicketState jobTicketState = (JobTicketState)Enum.Parse(typeof(JobTicketState),
                        dRow["State"].ToString().Trim(), true);
                    containerTicket.State = jobTicketState;

                    ticket = containerTicket;
                }

                // The Created column is stored in UTC, because AddOrUpdateGalvaFenTicket writes
                // ToUniversalTime. It is converted back to local time here for callers.
                ticket.ID = new Guid(dRow["ID"].ToString());
                ticket.Created = Convert.ToDateTime(dRow["Created"], CultureInfo.InvariantCulture).ToLocalTime();
            }

            return ticket;
        }

        /// <summary>
        /// Deletes by ID only. GalvaFenFile and GalvaFenImage rows that point at the ticket through
        /// GalvaFenTicketId are left as they are.
        /// </summary>
        internal bool RemoveGalvaFenTicket(IDbModify accessor, Guid id)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);
            // The Delete count is not checked, so the method reports true whether zero, one or
            // more rows were removed.
            int result = accessor.Delete(g);
            return true;
        }

        /// <summary>
        /// Decides between insert and update with a separate existence probe, then sends one write.
        /// The probe result is used without a null check, so a failed select there surfaces as a
        /// NullReferenceException instead of a false return.
        /// </summary>
        internal bool AddOrUpdateGalvaFenTicket(IDbModify accessor, DTOGalvaFenTicket galvaFenTicket)
        {
            int result = 0;
            Boolean add = true;
            //check first: for insert or update permitions
            QUARORIOTable gTable = new QUARORIOTable("GalvaFenTicket");
            gTable.AddStringCondition("ID", galvaFenTicket.ID.ToString(), Comparasion.equal);
            gTable.AddStringColumn("ID");
            DataSet ds = accessor.Select(gTable);



            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            // On insert, ID is sent as a value column. On update, ID becomes the WHERE condition
            // instead, so an update never changes the key and touches only the row that the probe
            // found.
            add = ds.Tables[0].Rows.Count == 0; //if no rows the  - insert
            if (add)
            {
                g.AddStringColumn("ID", galvaFenTicket.ID.ToString());
            }
            else
            {
                g.AddStringCondition("ID", galvaFenTicket.ID.ToString(), Comparasion.equal);
            }

            // The runtime class name goes into Type, and every reader dispatches on that text. A
            // subclass of a ticket type would store its own name and then match none of the reader
            // branches.
            g.AddStringColumn("Type", galvaFenTicket.GetType().ToString());

            // The Context stays empty when the ticket is none of the four known classes. In that
            // case the row is still written, with only Type, Context and Created.
            string ticketContextXml = string.Empty;
            if (galvaFenTicket is DTOGalvaFenJobTicket)
            {
                ticketContextXml = (galvaFenTicket as DTOGalvaFenJobTicket).Context.GetXml();
                // Only job and container tickets write State. For the other kinds, an update keeps
                // whatever State was already stored. The readers parse this column with
                // Enum.Parse, so the text QUARORIOTable stores for the enum has to be a
                // JobTicketState name or number.
                g.AddStringColumn("State", ((DTOGalvaFenJobTicket)galvaFenTicket).State);
            }
            else if (galvaFenTicket is DTOGalvaFenCancelTicket)
            {
                ticketContextXml = (galvaFenTicket as DTOGalvaFenCancelTicket).Context.GetXml();
            }
            else if (galvaFenTicket is DTOGalvaFenDeleteTicket)
            {
                ticketContextXml = (galvaFenTicket as DTOGalvaFenDeleteTicket).Context.GetXml();
            }
            else if (galvaFenTicket is DTOGalvaFenContainerTicket)
            {
                ticketContextXml = (galvaFenTicket as DTOGalvaFenContainerTicket).Context.GetXml();
                g.AddStringColumn("State", ((DTOGalvaFenContainerTicket)galvaFenTicket).State);
            }

            g.AddStringColumn("Context", ticketContextXml);
            // ToUniversalTime treats a DateTime of Kind Unspecified as local time and leaves Kind
            // Utc unchanged. Readers apply ToLocalTime, so a local Created round-trips to the same
            // wall-clock value.
            g.AddDateTimeColumn("Created", galvaFenTicket.Created.ToUniversalTime());

            if (add)
            {
                result = accessor.Insert(g);
            }
            else
            {
                result = accessor.Update(g);
            }
            // The insert or update count is not inspected, so true only means the code ran without
            // an exception.
            return true;
        }

        /// <summary>
        /// Returns the job tickets linked to the given file as XML from DTOGalvaFenTicketList. It
        /// returns an empty string, not an empty list, when the select fails.
        /// </summary>
        internal string GetGalvaFenJobTicketForCpFileIdXml(IDbReadonly selector, Guid id)
        {
            string returnMe = string.Empty;

            // This is the same GalvaFenFile join as GetGalvaFenTicketForFile, narrowed in SQL to
            // job tickets. Both the file id and the type name are concatenated into the statement
            // text.
            string queryString = "SELECT GalvaFenTicket.* FROM GalvaFenFile, GalvaFenTicket WHERE GalvaFenFile.FileId = '" + id + "' AND " +
                "GalvaFenFile.GalvaFenTicketId = GalvaFenTicket.ID AND " +
                "GalvaFenTicket.Type = '" + typeof(DTOGalvaFenJobTicket).ToString() + "' ";

            DataSet ds = selector.Select((queryString, null));
            if (ds == null)
            {
                return returnMe;
            }

            DTOGalvaFenTicketList tickets = new DTOGalvaFenTicketList();
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                // A ticket object is created for every row but added only when the trimmed Type
                // matches. There is no try block, so a bad Context or State throws out of the
                // method, unlike MakeGalvaFenTickets, which skips such rows.
                var ticket = new DTOGalvaFenJobTicket();
                if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenJobTicket).ToString())
                {
                    DTOGalvaFenJobTicket.DTOGalvaFenJobTicketContext context = new DTOGalvaFenJobTicket.DTOGalvaFenJobTicketContext();
                    context.SetXml(dRow["Context"].ToString().Trim());

                    ticket.ID = new Guid(dRow["ID"].ToString());

                    ticket.Context = context;
                    JobTicketState state = (JobTicketState)Enum.Parse(typeof(JobTicketState), dRow["State"].ToString().Trim(), true);

                    ticket.State = state;
                    ticket.Created = Convert.ToDateTime(dRow["Created"], CultureInfo.InvariantCulture).ToLocalTime();

                    tickets.Tickets.Add(ticket);
                }
            }

            // An empty DTOGalvaFenTicketList still serializes to list XML. Callers can therefore
            // tell "no tickets" (an XML document) apart from a failed select (an empty string).
            returnMe = tickets.GetXml();
            return returnMe;
        }

        #endregion

        #region GalvaFen File

        /// <summary>
        /// This lookup finds the GalvaFen file through the File table's URL. A null or empty filename
        /// is bound as DBNull. URL = NULL is never true in SQL, so that case returns null.
        /// </summary>
        internal DTOGalvaFenFile GetGalvaFenFile(IDbReadonly selector, string filename)
        {
            string query = "SELECT [GalvaFenFile].* FROM [GalvaFenFile], [File] WHERE [File].ID = [GalvaFenFile].FileId " +
                "AND [File].URL = @URL";

            // The URL is bound as an NVarChar parameter instead of being concatenated. Quotes or
            // other SQL characters in the file name reach the database as plain data.
            DbParameter param = selector.Adaption.CreateParameter("URL", SqlDbType.NVarChar, string.IsNullOrEmpty(filename) ? (object)DBNull.Value : filename);

            DataSet ds = selector.Select((query, new[] { param }));
            if (ds == null)
            {
                StaticTrace(TraceLevels.Error, "Data Set is null");
                return null;
            }

            // MakeGalvaFenFiles reads every GalvaFenFile column, which is why the query selects
            // [GalvaFenFile].*. When several File rows share the URL, only the first mapped row is
            // returned.
            DTOGalvaFenFiles files = MakeGalvaFenFiles(ref ds);
            if (files != null && files.Files.Count > 0)
            {
                return files.Files[0];
            }

            return null;
        }

        /// <summary>
        /// This detaches each listed file by clearing FileId and marking the row Deleted, without
        /// removing the GalvaFenFile row. The WHERE clause ORs one term per Guid; for example, two
        /// ids give "FileId = 'a' OR FileId = 'b'". An empty list leaves "WHERE " with nothing
        /// after it, which is invalid SQL. The method always returns true.
        /// </summary>
        internal bool PrepareFileForDelete(IDbModify transactor, List<Guid> filesToDelete)
        {
            // TransferState.Deleted is concatenated through the enum's ToString, so the stored
            // text is the member name. MakeGalvaFenFiles later parses that name back with
            // Enum.Parse.
            string sql = @"UPDATE [GalvaFenFile] SET [GalvaFenFile].FileId = NULL, [GalvaFenFile].State = '" + TransferState.Deleted + @"' WHERE ";
            string singleItem = @"[GalvaFenFile].FileId = '{0}' ";
            for (int i = 0; i < filesToDelete.Count; ++i)
            {
                sql += string.Format(singleItem, filesToDelete[i]);
                if (i < filesToDelete.Count - 1)
                {
                    sql += " OR ";
                }
            }

            // The affected row count is ignored. Ids that match no row do not change the result.
            int result = transactor.Update((sql, null));

            return true;
        }

        /// <summary>
        /// For every GalvaFen file whose transfer has completed and which belongs to this hotfolder,
        /// this records the file in the scan context and fills a missing File.PostAction with the
        /// hotfolder's cleanup settings. It returns XML listing only the files whose File.Status is
        /// Pending. An empty string is returned when the select fails; an empty-list XML is
        /// returned when no rows match.
        /// </summary>
        internal string RegisterGalvaFenFilesForProcess(IDbModify transactor, Guid hotfolderID,
                string hotfolderParamsXml, Db.Workflow.FileScanContext currentScanContext)
        {
            string returnMe = string.Empty;

            // Joins File so that Status and PostAction come back next to every GalvaFenFile
            // column. The State literal is the name of TransferState.DownloadComplete, the same
            // form in which states are written elsewhere in this class.
            string queryString = @"SELECT [GalvaFenFile].*, [File].Status, [File].PostAction FROM [GalvaFenFile], [File] "
            + "WHERE [GalvaFenFile].State = '" + TransferState.DownloadComplete + "' "
            + "AND [GalvaFenFile].FileId = [File].ID AND [File].HotfolderID = '" + hotfolderID + "'";
            DataSet ds = transactor.Select((queryString, null));
            if (ds == null)
            {
                Trace(TraceLevels.Error, "Data Set is null");
                return returnMe;
            }

            DTOGalvaFenFiles files = new DTOGalvaFenFiles();
            // The early return skips deserializing the hotfolder parameters when there is nothing
            // to register.
            if (ds.Tables[0].Rows.Count == 0)
            {
                returnMe = files.GetXml();
                return returnMe;
            }

            // hotfolderParamsXml has to deserialize to an object that implements IHotfolder,
            // otherwise the cast throws InvalidCastException. A null result throws when
            // CleanupSettings is read.
            IHotfolder hotfolder = (IHotfolder)Tools.XML.GenericXmlTypeClassSerializer.LoadXmlFromString(hotfolderParamsXml);
            QUARORIO.Caching.Interfaces.ICleanupBackupParams cleanUpSettings = hotfolder.CleanupSettings;
            // The cleanup settings are serialized once and the same XML is reused for every row
            // that needs a PostAction.
            string xmlCleanUpSettings = Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(cleanUpSettings);

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                DTOGalvaFenFile f = new DTOGalvaFenFile();
                f.ID = new Guid(dRow["ID"].ToString());
                f.FileId = new Guid(dRow["FileId"].ToString());
                // GalvaFenTicketId is parsed from text here, while other readers cast it to Guid
                // directly.
                f.GalvaFenTicketId = new Guid(dRow["GalvaFenTicketId"].ToString());
                f.Checksum = dRow["Checksum"].ToString().Trim();
                f.TotalSize = long.Parse(dRow["TotalSize"].ToString().Trim());
                f.FileName = dRow["FileName"].ToString().Trim();
                f.State = (TransferState)Enum.Parse(typeof(TransferState), dRow["State"].ToString().Trim(), true);
                f.Context.SetXml(dRow["Context"].ToString());

                // Every matched file is recorded in the scan context, including files that are
                // later left out of the returned list because of their Status.
                currentScanContext.UpdateContext(f.FileId);

                QUARORIOTable updatedFileTable = new QUARORIOTable("File");
                updatedFileTable.AddStringCondition("ID", f.FileId.ToString(), Comparasion.equal, true);

                // ToString on a DBNull value gives an empty string, so a PostAction that is NULL
                // and one that is an empty string both count as missing. An existing PostAction is
                // never overwritten. Nothing is added either when the cleanup settings serialize
                // to null or to an empty string.
                if (xmlCleanUpSettings != null && xmlCleanUpSettings != string.Empty && string.IsNullOrEmpty(dRow["PostAction"].ToString()))
                {
                    updatedFileTable.AddStringColumn("PostAction", xmlCleanUpSettings); // if not overridden by the Ticket, use the hotfolder values
                }
                // A zero row count is only logged as a warning. The loop goes on and the file can
                // still appear in the returned list.
                if (transactor.Update(updatedFileTable) == 0)
                {
                    Trace(TraceLevels.Warning, "Unable to update file: " + f.FileId);
                }

                // The Status text is compared with the integer value of FileStatus.added formatted
                // as text. A Status column that held the member name instead of its number would
                // therefore never match.
                if (dRow["Status"].ToString() == ((int)FileStatus.added).ToString())
                {
                    files.Files.Add(f);
                }
            }

            returnMe = files.GetXml();
            return returnMe;
        }

        /// <summary>
        /// Selects every column that MakeGalvaFenFiles reads, filtered by the owning ticket.
        /// </summary>
        internal List<DTOGalvaFenFile>
            GetGalvaFenFilesForJobticket(IDbCustomizeableReadonly selector, Guid jobticketId)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenFile");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("FileId");
            g.AddStringColumn("GalvaFenTicketId");
            g.AddStringColumn("State");
            g.AddStringColumn("Checksum");
            g.AddLongColumn("TotalSize");
            g.AddStringColumn("FileName");
            g.AddStringColumn("Context");

            g.AddStringCondition("GalvaFenTicketId", jobticketId.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            List<DTOGalvaFenFile> returnFiles = new List<DTOGalvaFenFile>();
            // This method never returns null. A failed select leaves the list empty, so callers
            // cannot tell a failure apart from a ticket with no files.
            if (ds != null)
            {
                DTOGalvaFenFiles files = MakeGalvaFenFiles(ref ds);
                returnFiles.AddRange(files.Files);
            }

            return returnFiles;
        }

        /// <summary>
        /// Finds the GalvaFen files whose File row is linked to the frame through the FileImage
        /// table. The frame Guid is bound as a UniqueIdentifier parameter instead of being compared
        /// as text.
        /// </summary>
        internal List<DTOGalvaFenFile>
        GetGalvaFenFilesForFrame(IDbCustomizeableReadonly selector, System.Guid frameId)
        {
            List<DTOGalvaFenFile> returnMe = new List<DTOGalvaFenFile>();

            DbParameter[] parameters = new DbParameter[] {
                                            selector.Adaption.CreateParameter("FrameId", SqlDbType.UniqueIdentifier, frameId)
                                         };
            // INNER JOIN drops FileImage rows that have no GalvaFenFile, and GalvaFenFile.*
            // provides the columns that MakeGalvaFenFiles needs.
            DataSet ds = selector.Select((
                "SELECT [GalvaFenFile].* FROM [FileImage] INNER JOIN [GalvaFenFile] ON [FileImage].[FileID] = [GalvaFenFile].[FileId] WHERE [FileImage].[Image] = @FrameId",
                parameters));

            if ((ds == null) || (ds.Tables[0].Rows.Count == 0))
            {
                return returnMe;
            }
            
            // A failed select and an empty result both return the empty list created above, so
            // this method never returns null.
            var files = MakeGalvaFenFiles(ref ds);
            return files.Files;
            
        }

        /// <summary>
        /// True only when the query ran and at least one GalvaFenImage row references the frame. The
        /// callback stores the first Read() result as the found flag.
        /// </summary>
        internal bool ExistsGalvaFenImageForFrame(IDbCustomizeableReadonly selector, Guid frameId)
        {
            DbParameter[] parameters = new DbParameter[] {
                                            selector.Adaption.CreateParameter("FrameId", SqlDbType.UniqueIdentifier, frameId)
                                         };

            var found = false;
            // SELECT 1 WHERE EXISTS returns one row when a matching image exists and no row
            // otherwise. The first Read() is therefore true exactly in the match case. The
            // callback's own return value is handled inside the selector.
            bool success = selector.Select(("SELECT 1 WHERE EXISTS( SELECT 1 FROM [GalvaFenImage] WHERE [GalvaFenImage].[FrameId]=@FrameId)", parameters), row =>
            {
                found = row.Read();
                return true;
            });

            // found keeps its false default when the callback never runs. Both the query and the
            // read have to succeed for the method to report true.
            return (success && (found != false));
        }


        /// <summary>
        /// Looks up by the FileId column, not by the GalvaFenFile ID. No match and a failed select
        /// both give null. If several rows shared a FileId, the last one read would be returned.
        /// </summary>
        internal DTOGalvaFenFile GetGalvaFenFileByFileId(IDbReadonly selector, Guid fileId)
        {
            DTOGalvaFenFile f = null;

            QUARORIOTable g = new QUARORIOTable("GalvaFenFile");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("FileId");
            g.AddStringColumn("GalvaFenTicketId");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("State");
            g.AddStringColumn("Checksum");
            g.AddLongColumn("TotalSize");
            g.AddStringColumn("FileName");
            g.AddStringColumn("Context");

            g.AddStringCondition("FileId", fileId.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return f;
            }
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                f = new DTOGalvaFenFile();

                f.ID = new Guid(dRow["ID"].ToString());

                // A SQL NULL comes back as DBNull, whose ToString is empty. The inner
                // IsNullOrEmpty check is what leaves FileId at Guid.Empty for rows that
                // PrepareFileForDelete has detached.
                if (dRow["FileId"] != null)
                {
                    string fileID = dRow["FileId"].ToString();
                    if (!string.IsNullOrEmpty(fileID))
                    {
                        f.FileId = new Guid(fileID);
                    }
                }

                f.Context.SetXml(dRow["Context"].ToString());

                f.GalvaFenTicketId = new Guid(dRow["GalvaFenTicketId"].ToString());
                f.Checksum = dRow["Checksum"].ToString().Trim();
                // long.Parse throws on empty text, so a NULL TotalSize makes the whole lookup
                // throw instead of returning a partial file.
                f.TotalSize = long.Parse(dRow["TotalSize"].ToString().Trim());
                f.FileName = dRow["FileName"].ToString().Trim();
                TransferState state = (TransferState)Enum.Parse(typeof(TransferState), dRow["State"].ToString().Trim(), true);

                f.State = state;
            }

            return f;
        }

        /// <summary>
        /// Reads a single GalvaFenFile by its own ID. It maps the same fields as
        /// GetGalvaFenFileByFileId and uses the same FileId handling, so a detached file comes back
        /// with FileId set to Guid.Empty.
        /// </summary>
        internal DTOGalvaFenFile GetGalvaFenFile(IDbReadonly selector, Guid id)
        {
            DTOGalvaFenFile f = null;

            QUARORIOTable g = new QUARORIOTable("GalvaFenFile");
            g.AddSortingColumn("State", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("FileId");
            g.AddStringColumn("GalvaFenTicketId");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("State");
            g.AddStringColumn("Checksum");
            g.AddLongColumn("TotalSize");
            g.AddStringColumn("FileName");
            g.AddStringColumn("Context");

            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return f;
            }
            // This check returns null early. An empty table would give the same result through the
            // loop, because f would stay null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return f;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                f = new DTOGalvaFenFile();

                f.ID = new Guid(dRow["ID"].ToString());

                if (dRow["FileId"] != null)
                {
                    string fileID = dRow["FileId"].ToString();
                    if (!string.IsNullOrEmpty(fileID))
                    {
                        f.FileId = new Guid(fileID);
                    }
                }

                f.GalvaFenTicketId = new Guid(dRow["GalvaFenTicketId"].ToString());
                f.Checksum = dRow["Checksum"].ToString().Trim();
                f.TotalSize = long.Parse(dRow["TotalSize"].ToString().Trim());
                f.FileName = dRow["FileName"].ToString().Trim();
                TransferState state = (TransferState)Enum.Parse(typeof(TransferState), dRow["State"].ToString().Trim(), true);

                f.State = state;

                f.Context.SetXml(dRow["Context"].ToString());

            }

            return f;
        }

        /// <summary>
        /// The link rows in GalvaFenFileImage are deleted before the file row itself. Passing
        /// Guid.Empty as the image id removes every link for this file. The method always returns
        /// true.
        /// </summary>
        internal bool RemoveGalvaFenFile(IDbModify accessor, Guid id)
        {
            //Remove the coizone file image first
            RemoveGalvaFenFileImage(accessor, System.Guid.Empty, id);

            // The link rows are already gone at this point, so deleting the file row leaves no
            // GalvaFenFileImage row pointing at it.
            QUARORIOTable g = new QUARORIOTable("GalvaFenFile");
            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);
            int result = accessor.Delete(g);
            return true;
        }

        /// <summary>
        /// Uses the same probe-then-insert-or-update pattern as the ticket writer, with the same
        /// unchecked probe result. The return value is always true.
        /// </summary>
        internal bool AddOrUpdateGalvaFenFile(IDbModify accessor, DTOGalvaFenFile galvaFenFile)
        {
            int result = 0;
            Boolean add = true;
            //check first: for insert or update permitions
            QUARORIOTable gTable = new QUARORIOTable("GalvaFenFile");
            gTable.AddStringCondition("ID", galvaFenFile.ID.ToString(), Comparasion.equal);
            gTable.AddStringColumn("ID");
            DataSet ds = accessor.Select(gTable);

            QUARORIOTable g = new QUARORIOTable("GalvaFenFile");
            add = ds.Tables[0].Rows.Count == 0; //if no rows the  - insert
            if (add)
            {
                g.AddStringColumn("ID", galvaFenFile.ID.ToString());
            }
            else
            {
                g.AddStringCondition("ID", galvaFenFile.ID.ToString(), Comparasion.equal);
            }

            // FileId is written only when it is set. On update, a Guid.Empty FileId therefore
            // keeps the stored value, and this method cannot clear it; PrepareFileForDelete clears
            // it with a direct UPDATE.
            if (galvaFenFile.FileId != Guid.Empty)
            {
                g.AddStringColumn("FileId", galvaFenFile.FileId.ToString());
            }

            g.AddStringColumn("GalvaFenTicketId", galvaFenFile.GalvaFenTicketId.ToString());
            g.AddStringColumn("State", galvaFenFile.State);
            g.AddLongColumn("TotalSize", galvaFenFile.TotalSize);
            g.AddStringColumn("FileName", galvaFenFile.FileName);
            g.AddStringColumn("Context", galvaFenFile.Context.GetXml());
            // An empty Checksum is not sent. On update the previous checksum stays, and on insert
            // the column is simply not given.
            if (!string.IsNullOrEmpty(galvaFenFile.Checksum))
            {
                g.AddStringColumn("Checksum", galvaFenFile.Checksum);
            }

            if (add)
            {
                result = accessor.Insert(g);
            }
            else
            {
                result = accessor.Update(g);
            }
            return true;
        }

        #endregion //End Clozone File

        #region GalvaFen Item

        /// <summary>
        /// Reads one GalvaFenItem and builds a container or a workflow depending on the Type
        /// column. It returns null when the select fails or no row has this ID.
        /// </summary>
        internal DTOGalvaFenItem GetGalvaFenItem(IDbReadonly selector, Guid id)
        {
            DTOGalvaFenItem workflow = null;

            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            g.AddSortingColumn("Name", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("ItemID");
            g.AddStringColumn("Name");
            g.AddStringColumn("Attribute");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("Version");
            g.AddStringColumn("Type");
            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return workflow;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                // AddOrUpdateGalvaFenItem writes Type as the integer of GalvaFenItemType.
                // Enum.Parse turns that numeric text back into the member, and it would also
                // accept the exact member name.
                GalvaFenItemType itemType = (GalvaFenItemType)Enum.Parse(typeof(GalvaFenItemType), dRow["Type"].ToString());
                if (itemType == GalvaFenItemType.Container)
                {
                    workflow = new DTOGalvaFenContainer();
                }
                else if (itemType == GalvaFenItemType.Workflow)
                {
                    workflow = new DTOGalvaFenWorkflow();
                }

                workflow.ID = new Guid(dRow["ID"].ToString());
                // An empty ItemID, which is what a NULL left by RemoveWorkflowReference reads as,
                // maps to Guid.Empty. Otherwise the text is parsed into the subtype's id property.
                if (!string.IsNullOrEmpty(dRow["ItemID"].ToString()))
                {
                    if (itemType == GalvaFenItemType.Container)
                    {
                        ((DTOGalvaFenContainer)workflow).ContainerId = new Guid(dRow["ItemID"].ToString());
                    }
                    else if (itemType == GalvaFenItemType.Workflow)
                    {
                        ((DTOGalvaFenWorkflow)workflow).WorkflowId = new Guid(dRow["ItemID"].ToString());
                    }
                }
                else
                {
                    if (itemType == GalvaFenItemType.Container)
                    {
                        ((DTOGalvaFenContainer)workflow).ContainerId = Guid.Empty;
                    }
                    else if (itemType == GalvaFenItemType.Workflow)
                    {
                        ((DTOGalvaFenWorkflow)workflow).WorkflowId = Guid.Empty;
                    }
                }

                workflow.Name = dRow["Name"].ToString().Trim();
                workflow.Attribute = dRow["Attribute"].ToString().Trim();
                workflow.Checksum = dRow["Checksum"].ToString().Trim();
                workflow.Version = dRow["Version"].ToString().Trim();
            }

            return workflow;
        }

        /// <summary>
        /// Deletes the item by ID and always returns true, because the Delete count is not checked.
        /// </summary>
        internal bool RemoveGalvaFenItem(IDbModify accessor, Guid id)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);
            int result = accessor.Delete(g);
            return true;
        }

        /// <summary>
        /// Clears ItemID on every item that points at the workflow instead of deleting the items.
        /// When they are read back, those items carry Guid.Empty as their workflow or container id.
        /// </summary>
        public bool RemoveWorkflowReference(IDbModify transaction, Guid workflowID)
        {
            transaction.Update(("UPDATE [GalvaFenItem] SET [ItemID] = null WHERE ItemID ='" + workflowID.ToString() + "'", null));
            return true;
        }

        /// <summary>
        /// Uses the same probe-then-insert-or-update pattern as the other writers. The return value
        /// is always true.
        /// </summary>
        internal bool AddOrUpdateGalvaFenItem(IDbModify accessor, DTOGalvaFenItem galvaFenItem)
        {
            int result = 0;
            Boolean add = true;
            //check first: for insert or update permitions
            QUARORIOTable gTable = new QUARORIOTable("GalvaFenItem");
            gTable.AddStringCondition("ID", galvaFenItem.ID.ToString(), Comparasion.equal);
            gTable.AddStringColumn("ID");
            DataSet ds = accessor.Select(gTable);

            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            add = ds.Tables[0].Rows.Count == 0; //if no rows the  - insert
            if (add)
            {
                g.AddStringColumn("ID", galvaFenItem.ID.ToString());
            }
            else
            {
                g.AddStringCondition("ID", galvaFenItem.ID.ToString(), Comparasion.equal);
            }
            // ItemID is always written as Guid text, so an unset WorkflowId or ContainerId is
            // stored as text, not NULL, and reads back as the same Guid. An item of any other
            // subtype writes neither ItemID nor Type.
            if (galvaFenItem is DTOGalvaFenWorkflow)
            {
                g.AddStringColumn("ItemID", ((DTOGalvaFenWorkflow)galvaFenItem).WorkflowId.ToString());
                g.AddNumericColumn("Type", (int)GalvaFenItemType.Workflow);
            }
            else if (galvaFenItem is DTOGalvaFenContainer)
            {
                g.AddStringColumn("ItemID", ((DTOGalvaFenContainer)galvaFenItem).ContainerId.ToString());
                g.AddNumericColumn("Type", (int)GalvaFenItemType.Container);
            }

            g.AddStringColumn("Name", galvaFenItem.Name);
            g.AddStringColumn("Attribute", galvaFenItem.Attribute);
            g.AddStringColumn("Checksum", galvaFenItem.Checksum);
            g.AddStringColumn("Version", galvaFenItem.Version);

            if (add)
            {
                result = accessor.Insert(g);
            }
            else
            {
                result = accessor.Update(g);
            }
            return true;
        }

        /// <summary>
        /// Reads every GalvaFenItem row and keeps only the workflows. It returns false only when the
        /// select fails; no matches still returns true with an empty list.
        /// </summary>
        internal bool GetGalvaFenWorkflows(IDbReadonly selector, out List<DTOGalvaFenItem> galvaFenWorkflows)
        {
            galvaFenWorkflows = new List<DTOGalvaFenItem>();

            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            g.AddSortingColumn("Name", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("ItemID");
            g.AddStringColumn("Name");
            g.AddStringColumn("Attribute");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("Version");
            // Type is requested as a numeric column here, while GetGalvaFenItem requests it as a
            // string. Both pass the value through ToString before Enum.Parse, so either form
            // parses.
            g.AddNumericColumn("Type");

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return false;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                GalvaFenItemType itemType = (GalvaFenItemType)Enum.Parse(typeof(GalvaFenItemType), dRow["Type"].ToString());

                if (itemType == GalvaFenItemType.Workflow)
                {

                    DTOGalvaFenWorkflow wflow = new DTOGalvaFenWorkflow();
                    wflow.ID = new Guid(dRow["ID"].ToString());
                    if (!string.IsNullOrEmpty(dRow["ItemID"].ToString()))
                    {
                        wflow.WorkflowId = new Guid(dRow["ItemID"].ToString());
                    }
                    else
                    {
                        wflow.WorkflowId = Guid.Empty;
                    }

                    wflow.Name = dRow["Name"].ToString().Trim();
                    wflow.Attribute = dRow["Attribute"].ToString().Trim();
                    wflow.Checksum = dRow["Checksum"].ToString().Trim();
                    wflow.Version = dRow["Version"].ToString().Trim();

                    galvaFenWorkflows.Add(wflow);
                }
            }


            return true;
        }

        /// <summary>
        /// This is the container counterpart of GetGalvaFenWorkflows. It returns false only when
        /// the select fails, and returns true with an empty list when there are no containers.
        /// </summary>
        internal bool GetGalvaFenContainers(IDbReadonly selector, out List<DTOGalvaFenItem> galvaFenContainers)
        {
            galvaFenContainers = new List<DTOGalvaFenItem>();

            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            g.AddSortingColumn("Name", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("ItemID");
            g.AddStringColumn("Name");
            g.AddStringColumn("Attribute");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("Version");
            g.AddNumericColumn("Type");

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return false;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                GalvaFenItemType itemType = (GalvaFenItemType)Enum.Parse(typeof(GalvaFenItemType), dRow["Type"].ToString());

                if (itemType == GalvaFenItemType.Container)
                {

                    DTOGalvaFenContainer container = new DTOGalvaFenContainer();
                    container.ID = new Guid(dRow["ID"].ToString());
                    if (!string.IsNullOrEmpty(dRow["ItemID"].ToString()))
                    {
                        container.ContainerId = new Guid(dRow["ItemID"].ToString());
                    }
                    else
                    {
                        container.ContainerId = Guid.Empty;
                    }

                    container.Name = dRow["Name"].ToString().Trim();
                    container.Attribute = dRow["Attribute"].ToString().Trim();
                    container.Checksum = dRow["Checksum"].ToString().Trim();
                    container.Version = dRow["Version"].ToString().Trim();

                    galvaFenContainers.Add(container);
                }
            }

            return true;
        }

        /// <summary>
        /// Every row whose Name matches is mapped to DTOGalvaFenWorkflow, and the last one wins.
        /// Success with a null out value means nothing matched; false means the select itself
        /// failed.
        /// </summary>
        internal bool GetGalvaFenWorkflowByName(IDbReadonly selector, string workflowName, out DTOGalvaFenItem galvaFenWorkflow)
        {
            galvaFenWorkflow = null;

            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            g.AddSortingColumn("Name", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("ItemID");
            g.AddStringColumn("Name");
            g.AddStringColumn("Attribute");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("Version");
            g.AddNumericColumn("Type");

            g.AddStringCondition("Name", workflowName, Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return false;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {

                galvaFenWorkflow = new DTOGalvaFenWorkflow();
                // Unlike GetGalvaFenWorkflows, an empty ItemID is not mapped to Guid.Empty here.
                // new Guid on empty text throws FormatException.
                galvaFenWorkflow.ID = new Guid(dRow["ID"].ToString());
                ((DTOGalvaFenWorkflow)galvaFenWorkflow).WorkflowId = new Guid(dRow["ItemID"].ToString());
                galvaFenWorkflow.Name = dRow["Name"].ToString().Trim();
                galvaFenWorkflow.Attribute = dRow["Attribute"].ToString().Trim();
                galvaFenWorkflow.Checksum = dRow["Checksum"].ToString().Trim();
                galvaFenWorkflow.Version = dRow["Version"].ToString().Trim();

            }


            return true;
        }

        /// <summary>
        /// Matches on ItemID, so every row found has a non-empty ItemID to parse. As with the name
        /// lookup, the last matching row wins.
        /// </summary>
        internal bool GetGalvaFenWorkflowByWorkflowID(IDbReadonly selector, Guid workflowID, out DTOGalvaFenItem galvaFenWorkflow)
        {
            galvaFenWorkflow = null;

            QUARORIOTable g = new QUARORIOTable("GalvaFenItem");
            g.AddSortingColumn("Name", true);
            g.AddStringColumn("ID");
            g.AddStringColumn("ItemID");
            g.AddStringColumn("Name");
            g.AddStringColumn("Attribute");
            g.AddStringColumn("Checksum");
            g.AddStringColumn("Version");
            g.AddNumericColumn("Type");

            // ItemID holds Guid text, so the comparison uses the workflow Guid in its default
            // string form.
            g.AddStringCondition("ItemID", workflowID.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return false;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {

                galvaFenWorkflow = new DTOGalvaFenWorkflow();
                galvaFenWorkflow.ID = new Guid(dRow["ID"].ToString());
                ((DTOGalvaFenWorkflow)galvaFenWorkflow).WorkflowId = new Guid(dRow["ItemID"].ToString());
                galvaFenWorkflow.Name = dRow["Name"].ToString().Trim();
                galvaFenWorkflow.Attribute = dRow["Attribute"].ToString().Trim();
                galvaFenWorkflow.Checksum = dRow["Checksum"].ToString().Trim();
                galvaFenWorkflow.Version = dRow["Version"].ToString().Trim();

            }


            return true;
        }

        #endregion //GalvaFen Item

        #region GalvaFenImage

        /// <summary>
        /// Returns the images whose State is Deleted and whose TransmittedState is not Deleted,
        /// each with its files loaded. It returns null when the select fails.
        /// </summary>
        internal List<DTOGalvaFenImage> GetUnsendDeletedGalvaFenImages(IDbCustomizeableReadonly selector)
        {
            QUARORIOTable g = GetGalvaFenImageTable();
            g.AddStringCondition("State", "Deleted", Comparasion.equal, true);
            g.AddStringCondition("TransmittedState", "Deleted", Comparasion.non_equal, true);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return null;
            }

            List<DTOGalvaFenImage> images = new List<DTOGalvaFenImage>();

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                DTOGalvaFenImage i = GetGalvaFenImage(dRow);

                // Each image triggers one more query for its files, so N images cost N + 1 selects
                // in total.
                i.Files = GetGalvaFenFilesForImages(selector, i.ID);

                images.Add(i);
            }

            return images;
        }

        /// <summary>
        /// Finds the images that share a file with the given image and have the same PageNumber.
        /// These copies receive CopyNumber values from AddOrUpdateGalvaFenImage.
        /// </summary>
        internal List<DTOGalvaFenImage> GetGalvaFenImageReprints(IDbCustomizeableReadonly selector,
            DTOGalvaFenImage galvaFenImage)
        {

            // czFI1 holds the given image's links and czFI2 holds every link on those same files.
            // The given image pairs with its own link, so it is part of the result whenever it has
            // at least one file link.
            string query = "SELECT GalvaFenImage.* FROM GalvaFenImage, GalvaFenFileImage AS czFI1, GalvaFenFileImage AS czFI2 " +
            "WHERE czFi1.CzImageID = '{0}' AND czFI1.CzFileID = czFI2.CzFileID AND GalvaFenImage.PageNumber = @PageNumber " +
            "AND czFI2.CzImageID = GalvaFenImage.ID";

            query = string.Format(query, galvaFenImage.ID);

            // A null PageNumber is bound as an empty string, so it matches only rows whose
            // PageNumber is the empty string.
            DbParameter[] parameters = new DbParameter[] {
                                            selector.Adaption.CreateParameter("PageNumber", SqlDbType.NVarChar, galvaFenImage.PageNumber ?? string.Empty)
                                         };

            DataSet ds = selector.Select((query, parameters));
            if (ds == null)
            {
                return null;
            }

            List<DTOGalvaFenImage> images = new List<DTOGalvaFenImage>();

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                DTOGalvaFenImage i = GetGalvaFenImage(dRow);

                galvaFenImage.Files = GetGalvaFenFilesForImages(selector, galvaFenImage.ID);

                images.Add(i);
            }

            // When nothing matches, for example because the image has no file links yet, the input
            // image is returned on its own. A successful call therefore always yields at least one
            // entry.
            if (images.Count == 0)
            {
                images.Add(galvaFenImage);
            }

            return images;
        }

        /// <summary>
        /// Returns every image of one ticket, each with its files loaded, and null when the select
        /// fails.
        /// </summary>
        internal List<DTOGalvaFenImage> GetGalvaFenImagesForJobticket(IDbCustomizeableReadonly selector,
            Guid jobticketId)
        {
            QUARORIOTable g = GetGalvaFenImageTable();
            g.AddSortingColumn("State", true);

            g.AddStringCondition("GalvaFenTicketId", jobticketId.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return null;
            }

            List<DTOGalvaFenImage> images = new List<DTOGalvaFenImage>();

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                DTOGalvaFenImage i = GetGalvaFenImage(dRow);

                i.Files = GetGalvaFenFilesForImages(selector, i.ID);

                images.Add(i);
            }

            return images;
        }

        /// <summary>
        /// Loads all images with their files, which costs one extra select per image. It returns
        /// null when the first select fails.
        /// </summary>
        internal List<DTOGalvaFenImage> GetGalvaFenImages(IDbCustomizeableReadonly selector)
        {
            List<DTOGalvaFenImage> images = new List<DTOGalvaFenImage>();
            QUARORIOTable g = GetGalvaFenImageTable();
            g.AddSortingColumn("State", true);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return null;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                DTOGalvaFenImage i = GetGalvaFenImage(dRow);

                i.Files = GetGalvaFenFilesForImages(selector, i.ID);

                images.Add(i);
            }

            return images;
        }

        /// <summary>
        /// Returns the image that references the frame, with its files. If several images had this
        /// FrameId, the last row read is returned.
        /// </summary>
        internal DTOGalvaFenImage GetGalvaFenImageForFrameId(IDbCustomizeableReadonly selector, Guid frameId)
        {
            QUARORIOTable g = GetGalvaFenImageTable();
            g.AddSortingColumn("State", true);

            g.AddStringCondition("FrameId", frameId.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return null;
            }

            // i stays null when no row matches, so callers get null both for "no image" and for a
            // failed select.
            DTOGalvaFenImage i = null;
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                i = GetGalvaFenImage(dRow);

                i.Files = GetGalvaFenFilesForImages(selector, i.ID);
            }

            return i;
        }

        /// <summary>
        /// Looks up a single image by ID and loads its files. It returns null when the select fails
        /// or the ID is not found.
        /// </summary>
        internal DTOGalvaFenImage GetGalvaFenImage(IDbReadonly selector, Guid id)
        {
            QUARORIOTable g = GetGalvaFenImageTable();
            g.AddSortingColumn("State", true);

            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return null;
            }

            DTOGalvaFenImage img = null;
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                img = GetGalvaFenImage(dRow);

                img.Files = GetGalvaFenFilesForImages(selector, img.ID);
            }

            return img;
        }

        /// <summary>
        /// Clears FrameId on every image that references the frame and keeps the image rows.
        /// </summary>
        internal bool RemoveFrameReference(IDbModify accessor, Guid frameId)
        {
            string sql = "UPDATE [GalvaFenImage] SET [FrameId] = null WHERE FrameId ='" + frameId.ToString() + "'";

            int result = accessor.Update((sql, null));
            // A count of zero still passes this check, so the method returns false only when
            // Update reports a negative count.
            return result >= 0;
        }

        /// <summary>
        /// Removes the image together with its file links and always returns true.
        /// </summary>
        public bool RemoveGalvaFenImage(IDbModify accessor, Guid id)
        {
            // Guid.Empty as the file id removes every link this image has before the image row is
            // deleted.
            RemoveGalvaFenFileImage(accessor, id, Guid.Empty);

            QUARORIOTable g = new QUARORIOTable("GalvaFenImage");
            g.AddStringCondition("ID", id.ToString(), Comparasion.equal);
            int result = accessor.Delete(g);
            return true;
        }


        /// <summary>
        /// Writes an image row, computing its CopyNumber, and then writes a link row for each of
        /// its files. The return value is always true.
        /// </summary>
        public bool AddOrUpdateGalvaFenImage(IDbModify accessor, DTOGalvaFenImage galvaFenImage)
        {
            int result = 0;
            //check first: for insert or update permitions
            QUARORIOTable gTable = new QUARORIOTable("GalvaFenImage");
            gTable.AddStringCondition("ID", galvaFenImage.ID.ToString(), Comparasion.equal);
            gTable.AddStringColumn("ID");
            DataSet ds = accessor.Select(gTable);
            Boolean add = ds.Tables[0].Rows.Count == 0; //if no rows the  - insert

            // CopyNumber counts the images already linked to the first file with the same
            // PageNumber. Only Files[0] is looked at, and without files the count starts at zero.
            int copyNumber = 0;
            String q;
            // Example: a new image for a file that already has two images on page "3" finds 2 rows
            // here. The add branch then raises the count to 3, so the new image is stored as copy
            // 3.
            if (galvaFenImage.Files.Files.Count > 0)
            {
                q = @"SELECT GalvaFenImage.ID FROM GalvaFenImage, GalvaFenFileImage WHERE GalvaFenFileImage.CzFileID = '{0}' AND GalvaFenFileImage.CzImageID = GalvaFenImage.ID AND GalvaFenImage.PageNumber = @PageNumber";
                q = string.Format(q, galvaFenImage.Files.Files[0].ID);
                DbParameter pageParam = accessor.Adaption.CreateParameter("PageNumber", SqlDbType.NVarChar, galvaFenImage.PageNumber ?? string.Empty);
                ds = accessor.Select((q, new[] { pageParam }));
                copyNumber = ds.Tables[0].Rows.Count;
            }

            QUARORIOTable g = new QUARORIOTable("GalvaFenImage");
            // A new image comes after the rows it counted, which is why the count is increased by
            // one.
            if (add)
            {
                copyNumber++;
                g.AddStringColumn("ID", galvaFenImage.ID.ToString());
            }
            else
            {
                // On update the image's own link is usually among the counted rows. A count of
                // zero means there are no links yet, and the minimum value of 1 is applied in that
                // case.
                if (copyNumber == 0)
                {
                    copyNumber++;
                }
                g.AddStringCondition("ID", galvaFenImage.ID.ToString(), Comparasion.equal);
            }

            g.AddStringColumn("GalvaFenTicketId", galvaFenImage.GalvaFenTicketId);
            g.AddNumericColumn("CopyNumber", copyNumber);
            g.AddStringColumn("PageNumber", galvaFenImage.PageNumber);
            // FrameId is written only when set. On update, a Guid.Empty FrameId therefore keeps
            // the stored frame; RemoveFrameReference is the way to clear it.
            if (galvaFenImage.FrameId != Guid.Empty)
            {
                g.AddStringColumn("FrameId", galvaFenImage.FrameId.ToString());
            }
            // Each optional field below is sent only when it has a value. On update, an empty
            // string or null keeps the stored value instead of clearing it.
            if (!string.IsNullOrEmpty(galvaFenImage.State))
            {
                g.AddStringColumn("State", galvaFenImage.State);
            }
            if (!string.IsNullOrEmpty(galvaFenImage.ShadowState))
            {
                g.AddStringColumn("ShadowState", galvaFenImage.ShadowState);
            }

            {
                DateTime? val = galvaFenImage.ShadowTimestamp;
                if (val != null)
                {
                    // Timestamps are stored in UTC, and GetGalvaFenImage converts them back to local
                    // time.
                    g.AddDateTimeColumn("ShadowTimestamp", galvaFenImage.ShadowTimestamp.Value.ToUniversalTime());
                }
                if (!string.IsNullOrEmpty(galvaFenImage.TransmittedState))
                {
                    g.AddStringColumn("TransmittedState", galvaFenImage.TransmittedState);
                }

                DateTime? val2 = galvaFenImage.TransmittedTimestamp;
                if (val2 != null)
                {
                    g.AddDateTimeColumn("TransmittedTimestamp", galvaFenImage.TransmittedTimestamp.Value.ToUniversalTime());
                }
                if (!string.IsNullOrEmpty(galvaFenImage.Message))
                {
                    g.AddStringColumn("Message", galvaFenImage.Message);
                }
                if (!string.IsNullOrEmpty(galvaFenImage.ProofVerificationResultXml))
                {
                    g.AddStringColumn("ProofVerificationResultXml", galvaFenImage.ProofVerificationResultXml);
                }
                if (!string.IsNullOrEmpty(galvaFenImage.TransmittedProofVerificationResultChecksum))
                {
                    g.AddStringColumn("TransmittedProofVerificationResultChecksum", galvaFenImage.TransmittedProofVerificationResultChecksum);
                }
                if (!string.IsNullOrEmpty(galvaFenImage.UserFriendlyName))
                {
                    // UserFriendlyName is stored in the Name column, which is where
                    // GetGalvaFenImage reads it back from.
                    g.AddStringColumn("Name", galvaFenImage.UserFriendlyName);
                }

                if (add)
                {
                    result = accessor.Insert(g);
                }
                else
                {
                    result = accessor.Update(g);
                }

                // The file links are written after the image row, so the image already exists when
                // each link is checked. Files with no GalvaFenFile row are skipped without raising
                // an error.
                foreach (DTOGalvaFenFile f in galvaFenImage.Files.Files)
                {
                    AddOrUpdateGalvaFenFileImage(accessor, galvaFenImage, f.ID);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the job's LastPrinted time, or DateTime.Now when it cannot be read. Unlike the
        /// other readers, the stored value is returned without ToLocalTime.
        /// </summary>
        internal DateTime GetLastPrintedDateForJob(IDbReadonly selector, Guid jobId)
        {
            DateTime result = System.DateTime.Now;

            QUARORIOTable g = new QUARORIOTable("Job");
            g.AddDateTimeColumn("LastPrinted");
            g.AddGuidCondition("ID", jobId, Comparasion.equal, true);

            System.Data.DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return result;
            }

            // Both a missing job and more than one row with the ID fall back to the current time.
            if (ds.Tables[0].Rows.Count != 1)
            {
                return result;
            }

            // A NULL LastPrinted comes back as DBNull, which is not a DateTime, so it also leaves
            // the fallback value in place.
            object val = ds.Tables[0].Rows[0]["LastPrinted"];
            if (val is System.DateTime)
            {
                result = (System.DateTime)val;
            }

            return result;
        }

        #endregion //GalvaFen Image


        /// <summary>
        /// Reads the ids of tickets filtered by two non_equal conditions on State, against
        /// Cancelled and Deleted. Their combination is decided inside QUARORIOTable. It returns
        /// null when this first select fails.
        /// </summary>
        internal List<Guid> GetDownloadableGalvaFenFiles(IDbReadonly selector)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenTicket");
            g.AddStringColumn("ID");
            g.AddStringCondition("State", "Cancelled", Comparasion.non_equal, true);
            g.AddStringCondition("State", "Deleted", Comparasion.non_equal);

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return null;
            }

            // MakeDownloadableFiles runs one more select per ticket, and the file ids of all
            // tickets are put together into one list.
            List<Guid> returnMe = MakeDownloadableFiles(selector, ds);
            return returnMe;
        }

        /// <summary>
        /// Reads one File row. It returns null when the select fails or the ID is unknown.
        /// </summary>
        internal DTOFile GetFile(IDbReadonly selector, Guid id)
        {
            DTOFile f = null;

            QUARORIOTable g = new QUARORIOTable("File");
            g.AddGuidCondition("ID", id, Comparasion.equal);
            g.AddStringColumn("ID");
            g.AddStringColumn("URL");
            g.AddDateTimeColumn("Created");
            g.AddDateTimeColumn("LastModified");
            g.AddStringColumn("HotfolderID");
            g.AddNumericColumn("Status");
            g.AddStringColumn("Workflow");

            DataSet ds = selector.Select(g);
            if (ds == null)
            {
                return f;
            }
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                f = new DTOFile();

                f.ID = new Guid(dRow["ID"].ToString());
                // The column was selected as URL. DataRow lookup by name falls back to a
                // case-insensitive match, so "Url" still finds it.
                f.Url = dRow["Url"].ToString();
                f.Created = Convert.ToDateTime(dRow["Created"], CultureInfo.InvariantCulture).ToLocalTime();
                f.LastModified = Convert.ToDateTime(dRow["LastModified"], CultureInfo.InvariantCulture).ToLocalTime();
                // int.Parse throws on an empty Status, so a NULL Status makes the whole lookup
                // throw.
                f.Status = int.Parse(dRow["Status"].ToString());
                if (!string.IsNullOrEmpty(dRow["Workflow"].ToString()))
                {
                    f.WorkflowID = new Guid(dRow["Workflow"].ToString());
                }
            }

            return f;
        }

        /// <summary>
        /// Inserts a File row with only ID, URL, the two UTC timestamps and Status. It has no
        /// HotfolderID, so RegisterGalvaFenFilesForProcess does not pick it up until
        /// StartProcessingDownloadedFile sets one.
        /// </summary>
        internal bool AddDownloadedGalvaFenFileToDataBase(IDbModify accessor, DTOFile file, string systemPath)
        {
            QUARORIOTable t = new QUARORIOTable("File");
            // The ID is passed as an object, and QUARORIOTable produces the text written to the
            // column.
            t.AddStringColumn("ID", file.ID);
            t.AddStringColumn("URL", file.Url);
            t.AddDateTimeColumn("Created", file.Created.ToUniversalTime());
            t.AddDateTimeColumn("LastModified", file.LastModified.ToUniversalTime());
            t.AddNumericColumn("Status", file.Status);

            int result = accessor.Insert(t);
            if (result > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hands a downloaded file to processing by moving it to the GalvaFen hotfolder id. It
        /// returns false when no row matched.
        /// </summary>
        internal bool StartProcessingDownloadedFile(IDbModify accessor, Guid fileId)
        {
            QUARORIOTable t = new QUARORIOTable("File");
            t.AddStringCondition("ID", fileId.ToString(), Comparasion.equal);
            t.AddStringColumn("HotfolderID", QUARORIO.CPTypes.GalvaFen.GalvaFenConstants.GalvaFenHotfolderId);

            // After this update, RegisterGalvaFenFilesForProcess called with the GalvaFen
            // hotfolder id can find the file, once its GalvaFenFile row is DownloadComplete.
            int result = accessor.Update(t);
            if (result > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes one File row. It returns true only when the database reports at least one
        /// deleted row, so an unknown id gives false.
        /// </summary>
        internal bool RemoveFileEntryFromDatabase(IDbModify accessor, Guid fileId)
        {
            QUARORIOTable t = new QUARORIOTable("File");
            t.AddStringCondition("ID", fileId.ToString(), Comparasion.equal);

            int result = accessor.Delete(t);

            if (result > 0)
            {
                return true;
            }

            return false;
        }

        #region GalvaFenFileImage

        /// <summary>
        /// Links an image to a file. It returns false when the GalvaFen file does not exist, and true
        /// without inserting when the link is already there. Each link row gets a new random ID.
        /// </summary>
        private bool AddOrUpdateGalvaFenFileImage(IDbModify accessor, DTOGalvaFenImage galvaFenImage,
            Guid galvaFenFileID)
        {
            //first check the GalvafenFile existance
            QUARORIOTable gTable = new QUARORIOTable("GalvaFenFile");
            // The existence check comes first, so no link row is created for a file id that has no
            // GalvaFenFile row.
            gTable.AddStringCondition("ID", galvaFenFileID.ToString(), Comparasion.equal);
            gTable.AddStringColumn("ID");
            DataSet ds = accessor.Select(gTable);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            //then check the CozfoneFileImage existance
            QUARORIOTable gTable2 = new QUARORIOTable("GalvaFenFileImage");
            // Both conditions have to hold for a link to count as existing. A second image on the
            // same file, or the same image on another file, still gets its own link.
            gTable2.AddStringCondition("CzFileId", galvaFenFileID.ToString(), Comparasion.equal, true);
            gTable2.AddStringCondition("CzImageID", galvaFenImage.ID.ToString(), Comparasion.equal, true);
            gTable2.AddStringColumn("ID");
            ds = accessor.Select(gTable2);
            if (ds.Tables[0].Rows.Count != 0)
            {
                return true;
            }

            // The Guids are passed as objects, and QUARORIOTable produces the text that is stored.
            QUARORIOTable g = new QUARORIOTable("GalvaFenFileImage");
            g.AddStringColumn("ID", Guid.NewGuid());
            g.AddStringColumn("CzFileID", galvaFenFileID);
            g.AddStringColumn("CzImageID", galvaFenImage.ID);

            int result = accessor.Insert(g);
            return result > 0;
        }

        /// <summary>
        /// The image id is formatted into the SQL string. A failed select gives an empty list,
        /// because MakeGalvaFenFiles handles null.
        /// </summary>
        private DTOGalvaFenFiles GetGalvaFenFilesForImages(IDbReadonly selector,
            Guid galvaFenImageId)
        {
            string querySt = "SELECT GalvaFenFile.* from GalvaFenFile, GalvaFenFileImage ";
            querySt += "WHERE GalvaFenFileImage.CzImageID = '{0}' AND GalvaFenFileImage.CzFileID = GalvaFenFile.ID";

            querySt = string.Format(querySt, galvaFenImageId);

            DataSet ds = selector.Select((querySt, null));

            DTOGalvaFenFiles files = MakeGalvaFenFiles(ref ds);
            return files;
        }

        /// <summary>
        /// Either Guid can be Guid.Empty to leave that side unfiltered. For example, (image,
        /// Guid.Empty) deletes all of the image's links, and (Guid.Empty, file) deletes all of the
        /// file's links.
        /// </summary>
        private bool RemoveGalvaFenFileImage(IDbModify accessor, Guid galvaFenImageId, Guid galvaFenFileID)
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenFileImage");
            if (galvaFenFileID != Guid.Empty)
            {
                g.AddStringCondition("CzFileId", galvaFenFileID.ToString(), Comparasion.equal, true);
            }

            if (galvaFenImageId != Guid.Empty)
            {
                g.AddStringCondition("CzImageId", galvaFenImageId.ToString(), Comparasion.equal, true);
            }

            int result = accessor.Delete(g);
            // This is true only when at least one link was deleted. Both callers ignore the
            // result, so having no links never blocks the delete that follows.
            return result > 0;
        }

        #endregion //End GalvaFen File Image


        #region Helpers

        /// <summary>
        /// The column set shared by every image read. GetGalvaFenImage reads each of these columns,
        /// so a column removed here breaks that reader.
        /// </summary>
        private QUARORIOTable GetGalvaFenImageTable()
        {
            QUARORIOTable g = new QUARORIOTable("GalvaFenImage");
            g.AddStringColumn("ID");
            g.AddStringColumn("GalvaFenTicketId");
            g.AddStringColumn("State");
            g.AddStringColumn("FrameId");
            g.AddStringColumn("ShadowState");
            g.AddDateTimeColumn("ShadowTimestamp");
            g.AddStringColumn("TransmittedState");
            g.AddDateTimeColumn("TransmittedTimestamp");
            g.AddStringColumn("Message");
            g.AddStringColumn("ProofVerificationResultXml");
            g.AddStringColumn("TransmittedProofVerificationResultChecksum");
            g.AddStringColumn("Name");
            g.AddStringColumn("CopyNumber");
            g.AddStringColumn("PageNumber");

            return g;
        }

        /// <summary>
        /// Maps one GalvaFenImage row into a DTO. Files are not loaded here; callers fill them
        /// through GetGalvaFenFilesForImages.
        /// </summary>
        private DTOGalvaFenImage GetGalvaFenImage(DataRow dRow)
        {
            DTOGalvaFenImage image = new DTOGalvaFenImage();

            image.ID = new Guid(dRow["ID"].ToString());
            image.GalvaFenTicketId = new Guid(dRow["GalvaFenTicketId"].ToString());
            image.State = dRow["State"].ToString().Trim();
            // FrameId and the two timestamps stay at their defaults when the column is NULL,
            // because DBNull.ToString() is empty.
            if (!string.IsNullOrEmpty(dRow["FrameId"].ToString()))
            {
                image.FrameId = new Guid(dRow["FrameId"].ToString());
            }

            image.ShadowState = dRow["ShadowState"].ToString().Trim();
            if (!string.IsNullOrEmpty(dRow["ShadowTimestamp"].ToString()))
            {
                image.ShadowTimestamp = Convert.ToDateTime(dRow["ShadowTimestamp"], CultureInfo.InvariantCulture).ToLocalTime();
            }

            image.TransmittedState = dRow["TransmittedState"].ToString().Trim();
            if (!string.IsNullOrEmpty(dRow["TransmittedTimestamp"].ToString()))
            {
                image.TransmittedTimestamp = Convert.ToDateTime(dRow["TransmittedTimestamp"], CultureInfo.InvariantCulture).ToLocalTime();
            }

            image.Message = dRow["Message"].ToString().Trim();
            image.ProofVerificationResultXml = dRow["ProofVerificationResultXml"].ToString().Trim();
            image.TransmittedProofVerificationResultChecksum = dRow["TransmittedProofVerificationResultChecksum"].ToString().Trim();
            image.UserFriendlyName = dRow["Name"].ToString().Trim();
            // CopyNumber and PageNumber use direct casts. A NULL in either column is a DBNull, and
            // casting it throws InvalidCastException.
            image.CopyNumber = (int)dRow["CopyNumber"];
            image.PageNumber = (string)dRow["PageNumber"];

            return image;
        }


        /// <summary>
        /// For each ticket row, runs the query built by ExtraDAL.GetDownloadableGalvaFenFiles and
        /// collects the ID column of every returned row.
        /// </summary>
        private List<Guid> MakeDownloadableFiles(IDbReadonly selector, DataSet dataSet)
        {
            List<Guid> returnMe = new List<Guid>();
            foreach (System.Data.DataRow dRow in dataSet.Tables[0].Rows)
            {

                // ID is unboxed straight to Guid, so this column has to come back from the
                // database as a Guid value, not as text.
                System.Guid ticketID = (System.Guid)dRow["ID"];

                // A ticket whose select fails or returns no rows adds nothing and is passed over
                // without a trace.
                DataSet ds = selector.Select(ExtraDAL.GetDownloadableGalvaFenFiles(selector.Adaption, ticketID));
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        returnMe.Add(new Guid(dataRow["ID"].ToString()));
                    }
                }

            }

            return returnMe;
        }

        /// <summary>
        /// Returns an empty file list for a null DataSet or one without tables. That is why
        /// GetGalvaFenFilesForImages can pass the select result straight in.
        /// </summary>
        private DTOGalvaFenFiles MakeGalvaFenFiles(ref System.Data.DataSet ds)
        {
            DTOGalvaFenFiles fls = new DTOGalvaFenFiles();

            if (ds == null || ds.Tables == null || ds.Tables.Count == 0)
            {
                return fls;
            }

            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                DTOGalvaFenFile file = new DTOGalvaFenFile();

                Guid id = new Guid(dRow["ID"].ToString());
                file.ID = id;

                // As in the single-file readers, a NULL FileId reads as empty text, and FileId
                // stays at Guid.Empty for detached files.
                if (dRow["FileId"] != null)
                {
                    string fileID = dRow["FileId"].ToString();
                    if (!string.IsNullOrEmpty(fileID))
                    {
                        file.FileId = new Guid(fileID);
                    }
                }

                file.GalvaFenTicketId = new Guid(dRow["GalvaFenTicketId"].ToString());
                file.Checksum = dRow["Checksum"].ToString().Trim();
                // There is no try block per row, so one row with an empty TotalSize or an unknown
                // State makes the whole call throw.
                file.TotalSize = long.Parse(dRow["TotalSize"].ToString().Trim());
                file.FileName = dRow["FileName"].ToString().Trim();
                TransferState state = (TransferState)Enum.Parse(typeof(TransferState), dRow["State"].ToString().Trim(), true);
                file.State = state;
                file.Context.SetXml(dRow["Context"].ToString());

                fls.Files.Add(file);
            }

            return fls;
        }

        /// <summary>
        /// Builds typed tickets from GalvaFenTicket rows by matching the stored Type column against
        /// the full CLR type name. A row that throws while being built is traced and skipped, so
        /// the result can hold fewer tickets than there are rows. A row whose Type matches no known
        /// ticket class leaves ticket null, and the ID assignment then throws; that exception is
        /// caught here as well.
        /// </summary>
        private List<DTOGalvaFenTicket> MakeGalvaFenTickets(ref System.Data.DataSet ds, IDbReadonly selector)
        {
            List<DTOGalvaFenTicket> tickets = new List<DTOGalvaFenTicket>();
            // ds must not be null. Every caller checks for a null DataSet before calling.
            foreach (DataRow dRow in ds.Tables[0].Rows)
            {
                try
                {
                    DTOGalvaFenTicket ticket = null;



                    if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenJobTicket).ToString())
                    {
                        var jobTicket = new DTOGalvaFenJobTicket();
                        // The context parses into the Context object the ticket already holds,
                        // while GetGalvaFenTicket creates a new context object and assigns it.
                        jobTicket.Context.SetXml(dRow["Context"].ToString().Trim());

                        JobTicketState state = (JobTicketState)Enum.Parse(typeof(JobTicketState), dRow["State"].ToString().Trim(), true);
                        jobTicket.State = state;

                        ticket = jobTicket;
                    }
                    else if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenCancelTicket).ToString())
                    {
                        DTOGalvaFenCancelTicket cancelTicket = new DTOGalvaFenCancelTicket();
                        cancelTicket.Context.SetXml(dRow["Context"].ToString().Trim());

                        ticket = cancelTicket;
                    }
                    else if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenDeleteTicket).ToString())
                    {
                        DTOGalvaFenDeleteTicket deleteTicket = new DTOGalvaFenDeleteTicket();
                        deleteTicket.Context.SetXml(dRow["Context"].ToString().Trim());

                        ticket = deleteTicket;
                    }
                    else if (dRow["Type"].ToString().Trim() == typeof(DTOGalvaFenContainerTicket).ToString())
                    {
                        var containerTicket = new DTOGalvaFenContainerTicket();


                        // If the container Context taken from this row fails to parse, the ticket
                        // is read again through ExtraDAL.GetGalvaFenTicket and its Context is
                        // parsed a second time.
                        try
                        {
                            var containerTicketContextData = dRow["Context"].ToString();
                            containerTicket.Context.SetXml(containerTicketContextData);
                        }
                        catch
                        {
                            // The second read is not guarded. A failed select or an empty table
                            // throws here, the outer catch logs it, and the row is skipped.
                            DataSet ticketData = selector.Select(ExtraDAL.GetGalvaFenTicket(selector.Adaption, new Guid(dRow["ID"].ToString())));


                            var contextTicket = ticketData.Tables[0].Rows[0]["Context"].ToString();
                            containerTicket.Context.SetXml(contextTicket);
                        }

                        JobTicketState state = (JobTicketState)Enum.Parse(typeof(JobTicketState), dRow["State"].ToString().Trim(), true);
                        containerTicket.State = state;
                        ticket = containerTicket;
                    }


                    ticket.ID = new Guid(dRow["ID"].ToString());
                    ticket.Created = Convert.ToDateTime(dRow["Created"], CultureInfo.InvariantCulture).ToLocalTime();
                    tickets.Add(ticket);
                }
                catch (Exception ex)
                {
                    // The exception is logged and the loop moves on to the next row, so a single
                    // bad ticket does not stop the others from being returned.
                    Trace(ex, "MakeDownloadableFiles");
                }
            }

            return tickets;
        }

        #endregion //End Helpers
    }
}
