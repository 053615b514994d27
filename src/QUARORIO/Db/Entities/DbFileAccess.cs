/*
 * Static helpers for the File table that work through an accessor or transaction passed in by the
 * caller and never open one themselves. They build a QUARORIOTable or SQL text with parameters,
 * run it through that IDbReadonly or IDbModify, and map DataRow values through the adaption's
 * field cast. File deletion picks inline-GUID or parameterised SQL by the adaption's UseLegacySql
 * flag. ReadFileTypeID extracts a type id from a file's Params XML and turns the parse failures it
 * catches into null.
 */
using QUARORIO.CPTypes.DB;
using QUARORIO.BasicTypes.States;
using QUARORIO.Db.JobTree;
using QUARORIO.Interfaces.QuarorioResult;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.Interfaces.Db;
using BasicTypes;

#pragma warning disable 1591                          

namespace QUARORIO.Db.Entities
{
    public class DbFileAccess
    {
        // obtain all files since the last start combine
        // actually more specialized methods will determine, which one of the obtained files has to be combined
        // please note these files are not necessarily from the same hotfolder as the workflowID
        public static List<HFCombineFile> GetForStartHFCombine(IDbReadonly selector, Guid workflowID, Guid hotfolderID, bool isSmartWorkflow)
        {
            // Files are gathered from the ExtraDAL query below, filtered per row by workflow kind,
            // and each gets its type id from its Params XML.
            List<HFCombineFile> list = new List<HFCombineFile>();

            IDbField2Model fieldCast = selector.Adaption.FieldCast.Item1;

            // The result is used directly with Tables[0], so this method expects the select to
            // return a DataSet with at least one table.
            DataSet dataSet =selector.Select(ExtraDAL.GetFilesForStartHfCombine(selector.Adaption, workflowID, hotfolderID));
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                HFCombineFile localFile = new HFCombineFile()
                {
                    id = fieldCast.Cast<Guid>(row["ID"]),
                    filePathName = fieldCast.Cast<string>(row["URL"]),
                    paramsStr = fieldCast.Cast<string>(row["Params"]),
                    stat = (FileStatus)fieldCast.Cast<int>(row["Status"])
                };

                // typeID stays null when Params is empty, is not XML, or lacks a readable
                // Properties/page/id value.
                localFile.typeID = ReadFileTypeID(localFile.paramsStr);
                // For workflows that are not smart, files in updated status are skipped; smart
                // workflows receive every row the query returned.
                if (isSmartWorkflow || localFile.stat != FileStatus.updated)   // see CombineFunctionChecks::CheckStartCombine
                    list.Add(localFile);
            }

            return list;
        }

        public static DataSet GetHotfolderWatch(IDbReadonly selector, Guid hotfolderID)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddStringColumn("ID");
            table.AddStringColumn("URL");
            table.AddNumericColumn("Status");

            // Each status test comes right after its own hotfolder condition, and the final
            // argument alternates true and false; that argument decides how each condition is
            // joined to the previous one.
            table.AddGuidCondition("HotfolderID", hotfolderID, Comparasion.equal, true);
            table.AddNumericCondition("Status", (int)FileStatus.added, Comparasion.equal, false);
            table.AddGuidCondition("HotfolderID", hotfolderID, Comparasion.equal, true);
            table.AddNumericCondition("Status", (int)FileStatus.deleted, Comparasion.equal, false);

            // The raw DataSet is returned as is, so the caller reads the ID, URL and Status
            // columns and handles a null result itself.
            return selector.Select(table);
        }

        //PRECONDITION: has to be called in a transaction
        public static bool UpdateFileStatus(IDbModify transaction, Guid id, FileStatus status, string postAction)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddNumericColumn("Status", (int)status);

            // PostAction is written only when a value is given; otherwise the stored value is left
            // untouched.
            if (!string.IsNullOrEmpty(postAction))
                table.AddStringColumn("PostAction", postAction);

            table.AddGuidCondition("ID", id, Comparasion.equal, true);

            // No matching row gives false, so callers can tell a missing file apart from a
            // successful update.
            if (transaction.Update(table) <= 0)
                return false;
            return true;
        }

        public static bool DeleteFiles(IDbModify accessor, List<Guid> filesToDelete)
        {
            var command = DeleteFiles(accessor.Adaption, filesToDelete);
            // Only a negative count fails, so ids that are already gone still return true.
            if (accessor.Delete(command) < 0)
                return false;
            return true;
        }

        /// <summary>
        /// Legacy implementation
        /// </summary>
        static (string, IEnumerable<DbParameter>) DeleteFilesLegacy(List<Guid> filesToDelete)
        {
            // GUIDs are formatted straight into the statement text, so no parameters are returned.
            // Two ids a and b give "DELETE FROM [File] WHERE [File].ID = 'a' OR [File].ID = 'b' ".
            string strSQL = "DELETE FROM [File] WHERE ";
            string singleOrCondition = "[File].ID = '{0}' ";

            for (int i = 0; i < filesToDelete.Count; i++)
            {
                strSQL += string.Format(singleOrCondition, filesToDelete[i]);

                // OR goes between conditions only, so no OR is left after the last id.
                if (i < filesToDelete.Count - 1)
                    strSQL += " OR ";
            }
            //item2 is a null, because it is a legacy sql statement
            return (strSQL, null);
        }

        /// <summary>
        /// More recent implementation with Common.Util.DbUtil
        /// </summary>
        static (string, IEnumerable<DbParameter>) DeleteFilesModern(IDbAdaption adapt, List<Guid> filesToDelete)
        {
            //use params[] rather than @"..." strings to create model parameters
            DbParameter[] queryParams = filesToDelete.Select((g, i) => adapt.CreateParameter($"@G{i}", g)).ToArray();

            // Parameter names follow list position. For two ids this gives "[File].ID = @G0 OR
            // [File].ID = @G1", and the parameter array is returned so the accessor binds the
            // actual GUIDs.
            string singleOrCondition = string.Join(" OR ", queryParams.Select(p => $"[File].ID = {p.ParameterName}"));
            string strSql = "DELETE FROM [File] WHERE " + singleOrCondition;

            //item2 return is the collection of DbParameters, created by CreateParameter
            return (strSql, queryParams);
        }

        static (string, IEnumerable<DbParameter>) DeleteFiles(IDbAdaption adapt, List<Guid> filesToDelete)
        {
            // The adaption alone decides which SQL form is built; both forms return a (text,
            // parameters) pair for accessor.Delete.
            if(adapt.UseLegacySql)
                return DeleteFilesLegacy(filesToDelete);
            else
                return DeleteFilesModern(adapt, filesToDelete);
        }

        public static string GetURL(IDbReadonly selector, Guid fileID)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddStringColumn("URL");
            table.AddGuidCondition("ID", fileID, Comparasion.equal, true);

            DataSet data = selector.Select(table);
            // A null select, no match, or more than one row all give an empty string. A null URL
            // also maps to empty, so callers never receive null.
            if(data == null || data.Tables[0].Rows.Count != 1)
                return string.Empty;

            IDbField2Model fieldCast = selector.Adaption.FieldCast.Item1;
            DataRow row = data.Tables[0].Rows[0];
            return fieldCast.Cast<string>(row["URL"]) ?? string.Empty;
        }

        public static List<string> GetURLs(IDbReadonly selector)
        {
            QUARORIOTable table = new QUARORIOTable("File");
            table.AddStringColumn("URL");

            DataSet data = selector.Select(table);
            // Returns every URL in the table, unfiltered, and skips null values; a null select
            // gives an empty list.
            if(data == null || data.Tables[0] == null)
                return new List<string>();

            IDbField2Model fieldCast = selector.Adaption.FieldCast.Item1;
            List<string> list = new List<string>();
            foreach(DataRow row in data.Tables[0].Rows)
            {
                string url = fieldCast.Cast<string>(row["URL"]);
                if(url != null)
                    list.Add(url);

            }
            return list;
        }

        /// <summary>
        /// Read the file type ID from an xml string.
        /// May fail if the xml string is invalid. 
        /// </summary>
        internal static Guid? ReadFileTypeID(string paramsStr)
        {
            // Null or empty Params returns null without attempting to parse any XML.
            if(string.IsNullOrEmpty(paramsStr))
                return null;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(paramsStr);
                // A missing Properties/page/id node yields a null string, which the
                // ArgumentNullException catch below handles.
                return new Guid(xmlDoc.SelectSingleNode("Properties/page/id")?.InnerText);
            }
            catch(FormatException)
            {
                // not a guid
            }
            catch(ArgumentNullException)
            {
                // node contentxt is null
            }
            catch(OverflowException)
            {
                // can't read guit
            }
            catch(XmlException)
            {
                // no valid xml string
            }

            // Each caught parse failure falls through to null; exception types not listed above
            // still propagate to the caller.
            return null;
        }

    }
}
