/*
 * Moves rows of the JobInFTPHotfolder table between the database and XML. GetJobsInFTPHotfolder
 * selects every row, and MakeJobInFTPHotfolderXML writes them under one root as JobInFTPHotfolder
 * elements with ID, FileName, LastModified and Size. UpdateJobInFTPHotfolder takes one such
 * element and either updates the row with its ID or inserts it, and RemoveJobInFTPHotfolder
 * deletes by ID. Each method traces any exception and returns false instead of throwing.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Xml;
using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
    /// <summary>
    /// access file in db via strictly typed functions.
    /// Check table "JobInFTPHotfolder" to understand the mechanism.
    /// </summary>
    /// GetXXX Functions: DB->XML
    /// UpdateXXX Functions: XML->DB
    internal static class JobInFTPHotfolderAccess
    {
        /// <summary>
        /// Get JobsInFTPHotfolder list in db , return XML string to caller.
        /// Caller define:  && <seealso cref="FTPHotfolderJobFilenamesStore.JobsInFTPHotfolder"/>
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="jobsInFtpHotfolderXML"></param>
        /// <returns></returns>
        internal static bool GetJobsInFTPHotfolder(IDbReadonly selector, ref string jobsInFtpHotfolderXML)
        {
            try {
                // No condition is added, so every row of the table is read.
                QUARORIOTable table = new QUARORIOTable("JobInFTPHotfolder");
                table.AddStringColumn("ID");
                table.AddStringColumn("FileName");
                table.AddDateTimeColumn("LastModified");
                table.AddNumericColumn("Size");

                DataSet ds = selector.Select(table);
                if (ds == null)
                    return false;

                // The ref string is replaced only when the XML is built successfully; on any
                // failure the caller's value is left unchanged.
                return MakeJobInFTPHotfolderXML(selector, ds, ref jobsInFtpHotfolderXML, "JobsInFTPHotfolder");
            }
            catch (Exception ex) {
                Trace.TraceError("{0}: {1}: {2}", typeof(JobInFTPHotfolderAccess),
                    "GetJobsInFTPHotfolder", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Check <seealso cref="FTPHotfolderJobFilenamesStore.JobsInFTPHotfolder"/>
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="jobInFtpHotfolderXML"></param>
        /// <param name="isUpdate">if false, perform "Insert"</param>
        /// <returns></returns>
        internal static bool UpdateJobInFTPHotfolder(IDbModify accessor, string jobInFtpHotfolderXML, bool isUpdate)
        {
            try {
                // Expects a single JobInFTPHotfolder root with all four children. A missing node,
                // or an ID or date that cannot be parsed, throws, and the method returns false.
                XmlDocument doc1 = new XmlDocument();
                doc1.LoadXml(jobInFtpHotfolderXML);

                XmlNode idNode = doc1.SelectSingleNode("JobInFTPHotfolder/ID");
                Guid ID = Guid.Parse(idNode.InnerText);

                XmlNode filenameNode = doc1.SelectSingleNode("JobInFTPHotfolder/FileName");
                string filename = filenameNode.InnerText;

                XmlNode lastmodifiedNode = doc1.SelectSingleNode("JobInFTPHotfolder/LastModified");
                // DateTime.Parse uses the current culture, matching the ToString() format that
                // MakeJobInFTPHotfolderXML writes when both run under the same culture.
                DateTime lastModified = DateTime.Parse(lastmodifiedNode.InnerText);

                XmlNode sizeNode = doc1.SelectSingleNode("JobInFTPHotfolder/Size");
                string size = sizeNode.InnerText;

                //contruct table 
                QUARORIOTable table2 = new QUARORIOTable("JobInFTPHotfolder");
                table2.AddStringColumn("FileName", filename);
                table2.AddDateTimeColumn("LastModified", lastModified);
                // Size is written back as the text taken from the XML, without converting it to a
                // number.
                table2.AddStringColumn("Size", size);

                // For an update the ID only selects the row to change; for an insert it is written
                // as a column value of the new row.
                if (isUpdate) {
                    //add condition
                    table2.AddGuidCondition("ID", ID);

                    accessor.Update(table2);
                }
                else {
                    table2.AddStringColumn("ID", ID);

                    accessor.Insert(table2);
                }
                return true;
            }
            catch (Exception ex) {
                Trace.TraceError("{0}: {1}: {2}", typeof(RemoteSitesAccess),
                    "UpdateJobInFTPHotfolder", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Check <seealso cref="FTPHotfolderJobFilenamesStore.JobsInFTPHotfolder"/>
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static bool RemoveJobInFTPHotfolder(IDbModify accessor, Guid id)
        {
            try {
                QUARORIOTable table = new QUARORIOTable("JobInFtpHotfolder");
                // add condition
                table.AddGuidCondition("ID", id);
                // Returns true once Delete completes without throwing.
                accessor.Delete(table);

                return true;
            }
            catch (Exception e) {
                Trace.TraceError("{0}: {1}: {2}", typeof(RemoteSitesAccess), "RemoveJobInFTPHotfolder", e.Message);
                return false;
            }
        }

        private static bool MakeJobInFTPHotfolderXML(IDbReadonly selector, DataSet ds, ref string outStr,
            string rootNode)
        {
            try {
                IDbField2Model c = selector.Adaption.FieldCast.Item1;
                XmlTextWriterString w = new XmlTextWriterString();
                w.WriteStartDocument();
                w.WriteStartElement(rootNode);

                DataRow dr;
                // Writes one child element per row, in the order the DataSet returns them; an
                // empty table gives just the empty root element.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++) {
                    dr = ds.Tables[0].Rows[i];
                    Guid ID = c.Cast<Guid>(dr["ID"]);

                    w.WriteStartElement("JobInFTPHotfolder");
                    w.WriteElementString("ID", ID.ToString());
                    w.WriteElementString("FileName", c.Cast<string>(dr["FileName"]));
                    // Formatted with the current culture; UpdateJobInFTPHotfolder parses this text
                    // back with DateTime.Parse.
                    w.WriteElementString("LastModified", c.Cast<DateTime>(dr["LastModified"]).ToString());
                    w.WriteElementString("Size", c.Cast<long>(dr["Size"]).ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
                w.Close();

                // The string is read only after the document is ended and the writer closed, so
                // all elements are complete.
                outStr = w.GetXml();

                return true;
            }
            catch (Exception e) {
                Trace.TraceError("{0}: {1}: {2}", typeof(RemoteSitesAccess),
                    "MakeJobInFTPHotfolderXML", e.Message);
                return false;
            }
        }
    }
}
