/*
 * Runs the GUI's database reads and writes against the local database. Each explicit IDbGUI member
 * hands a lambda to TransactionRepeater.Run. That lambda either opens a transaction or read-only
 * access from Factory, or passes this object itself as the accessor, and then calls a private
 * worker that builds QUARORIOTable or SelectTable requests on tables such as Printer,
 * PrinterCaliContainer and StandardDetails. Writes are committed only when the worker returns
 * true, and dependent rows are written in a fixed order: child rows before parents on delete, and
 * the parent row before bindings and details on save. Readers return false on a null result set or
 * an unexpected table or row count instead of throwing, and convert raw values through
 * FieldCast.Item1 of the accessor's Adaption.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Xml;

using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Db.PrinterRelated;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db
{
    public partial class DbLocalGUI : DbLocal, IDbGUI, IProofControlAccess
    {
        /// <summary>
        /// Chains to the main constructor with a freshly built QUARORIOConnectString, so a
        /// parameterless instance still hands a connection string to the DbLocal base.
        /// </summary>
        public DbLocalGUI() : this(new QUARORIO.CPTypes.DB.QUARORIOConnectString())
        {
        }

        /// <summary>
        /// A null connection string throws ArgumentNullException before the base constructor runs;
        /// the message text is passed in the parameter-name argument of that exception.
        /// </summary>
        public DbLocalGUI(QUARORIO.CPTypes.DB.ConnectionStringBase connectionString)
            : base(connectionString ?? throw new ArgumentNullException("connectionString is mandatory"))
        {
        }

        /// <summary>
        /// Sums UsedMediaSize over every row the load query returns; checkRip chooses between the
        /// two ExtraDAL queries, both built for the selector's Adaption. Rows whose value casts to
        /// null are skipped, e.g. rows with 1.5, null and 2.0 give 3.5. A printer with no rows
        /// reports 0.0 with true, while false means no usable result set and also leaves the load
        /// at 0.0.
        /// </summary>
        private bool GetPrinterLoad(IDbReadonly selector, Guid currPrinterID, bool checkRip, out double currPrinterLoad)
        {
            currPrinterLoad = 0.0;

            var sql = checkRip
                ? ExtraDAL.GetPrinterLoadWithRip(selector.Adaption, currPrinterID)
                : ExtraDAL.GetPrinterLoad(selector.Adaption, currPrinterID);

            var ds = selector.Select(sql);
            if (ds == null)
            {
                return false;
            }

            // Exactly one table is expected; zero or several tables count as a failed read.
            if (ds.Tables.Count != 1)
            {
                return false;
            }

            // The caster from the selector's Adaption converts raw DataRow values; every reader in
            // this class uses the same pattern.
            var f = selector.Adaption.FieldCast.Item1;

            foreach (DataRow oRow in ds.Tables[0].Rows)
            {
                var result = f.Cast<double?>(oRow["UsedMediaSize"]);

                if (result != null)
                {
                    currPrinterLoad += (double)result;
                }
            }

            return true;
        }

        #region IDbGUI Members

        /// <summary>
        /// Read-only lookup run through the repeater with this object as the reader; jobID comes
        /// back through the repeater's out parameter.
        /// </summary>
        bool IDbGUI.GetJobIdFromFrame(Guid frameID, out Guid jobID)
        {
            return TransactionRepeater.Run<bool, Guid>(false, out jobID, 
                (out Guid id) => GetJobIdFromFrame(this, frameID, out id));
        }
        
        /// <summary>
        /// Selects JobID from the Frame row whose ID is frameID. jobID stays Guid.Empty whenever
        /// false is returned, that is with no result set, not exactly one table, or a row count
        /// other than one, so a missing frame and a duplicated frame ID both fail.
        /// </summary>
        private bool GetJobIdFromFrame(IDbReadonly selector, Guid frameID, out Guid jobID)
        {
            jobID = Guid.Empty;

            var frameInfo = new QUARORIOTable("Frame");
            frameInfo.AddGuidColumn("JobID");

            frameInfo.AddGuidCondition("ID", frameID);

            DataSet ds = selector.Select(frameInfo);
            if (ds == null)
            {
                return false;
            }

            if (ds.Tables.Count != 1)
            {
                return false;
            }

            if (ds.Tables[0].Rows.Count != 1)
            {
                return false;
            }

            var f = selector.Adaption.FieldCast.Item1;

            jobID = f.Cast<Guid>(ds.Tables[0].Rows[0]["JobID"]);

            return true;
        }

        /// <summary>
        /// The transaction is opened inside the lambda, so each call of the lambda by
        /// TransactionRepeater.Run works on its own transaction. Commit is reached only when
        /// SetWorkflowElement succeeds; otherwise the using block is left without it.
        /// </summary>
        bool IDbGUI.SetWorkflow(Guid workflowID, IWorkflowElement workflowElement)
        {
            return TransactionRepeater.Run<bool>(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!_workflowAccessor.SetWorkflowElement(accessor, workflowID, workflowElement))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// Returns an IQuarorioResult rather than a bool; ReportExceptionAsQuarorioResult takes the
        /// place of the false that the bool members pass to the repeater.
        /// </summary>
        IQuarorioResult IDbGUI.RemoveWorkflow(Guid workflowID)
        {
            var result = TransactionRepeater.Run(TransactionRepeater.ReportExceptionAsQuarorioResult,
                () =>
                    {
                        using (var proofer = Factory.BeginTransaction())
                        {
                            // The supervisor is asked inside the same transaction before anything
                            // is removed, and a refusal is returned unchanged so the caller sees
                            // the supervisor's own result.
                            var supervisorResult = SystemSupervisor.AllowToRemove(proofer, "Workflow", workflowID);
                            if (!supervisorResult.Succeeded)
                            {
                                return supervisorResult;
                            }

                            if (!_workflowAccessor.RemoveWorkflowElement(proofer, workflowID))
                            {
                                // A failed removal returns a custom error and leaves the using
                                // block without reaching Commit.
                                return QuarorioResultFactory.GetCustomError("");
                            }

                            proofer.Commit();
                        }

                        return QuarorioResultFactory.GetSuccess();
                    });

            return result;
        }

        /// <summary>
        /// Same pattern as SetWorkflow, but writes through the hotfolder accessor instead of the
        /// workflow accessor.
        /// </summary>
        bool IDbGUI.SetHotfolder(Guid hotfolderID, IWorkflowElement workflowElementL)
        {
            return TransactionRepeater.Run<bool>(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!_hotfolderAccessor.SetWorkflowElement(accessor, hotfolderID, workflowElementL))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// The remove worker gets this object as its accessor rather than a Factory transaction,
        /// and its reason comes back through errorXml; RemoveTemplate and RemovePattern below
        /// follow the same shape.
        /// </summary>
        bool IDbGUI.RemoveHotfolder(Guid hotfolderID, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, (out string error) => RemoveHotfolder(this, hotfolderID, out error));
        }

        bool IDbGUI.RemoveTemplate(Guid templateID, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, (out string error) => RemoveTemplate(this, templateID, out error));
        }

        /// <summary>
        /// The pattern XML is handed to DbPattern.SetPattern keyed by templateID, inside one
        /// committed transaction.
        /// </summary>
        bool IDbGUI.SetPattern(Guid templateID, string patternXML)
        {
            return TransactionRepeater.Run<bool>(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!DbPattern.SetPattern(accessor, templateID, patternXML))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        bool IDbGUI.RemovePattern(Guid patternID, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, (out string error) => RemovePattern(this, patternID, out error));
        }

        bool IDbGUI.SetStandard(Standard standardEntity)
        {
            return TransactionRepeater.Run(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!SetStandardEntityIntern(accessor, standardEntity))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// Removes whatever DeleteStandardsWithNoDetails selects in one transaction, committing
        /// only when that worker reports success.
        /// </summary>
        bool IDbGUI.RemoveStandardWithNoDetails()
        {
            return TransactionRepeater.Run(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!DeleteStandardsWithNoDetails(accessor))
                            {
                                return false;
                            }
                            accessor.Commit();
                        }
                        return true;
                    });
        }

        bool IDbGUI.SetStandardDetail(StandardDetail standardDetail, bool updateCalibrations)
        {
            return TransactionRepeater.Run<bool>(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            // Wraps the single detail in a one-element array so the batch worker
                            // can be reused. The parent standard's ID and Name are read from the
                            // detail itself, so ParentStandard must be set; updateCalibrations is
                            // passed through unchanged.
                            var details = new[] { standardDetail };
                            if (!SetStandardDetailsIntern(accessor, standardDetail.ParentStandard.ID, details,
                                standardDetail.ParentStandard.Name, updateCalibrations))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        bool IDbGUI.RemoveStandardDetailWithoutValidation(Guid standardDetID)
        {
            return TransactionRepeater.Run(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!RemoveStandardDetailWithoutValidation(accessor, standardDetID))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// Deletes one standard detail and, when it was the last detail of its standard, the
        /// standard as well. Order: container links first, then the detail's Standard ID is read,
        /// then the detail row is deleted, then the remaining details are counted. The Standard ID
        /// must be read before the detail row goes, since afterwards it can no longer be found.
        /// </summary>
        private bool RemoveStandardDetailWithoutValidation(IDbModify accessor, Guid standardDetID)
        {
            // Delete sub table - needs to be deleted first due to foreign key constraints
            var table = new QUARORIOTable("StandardDetailsCaliContainers");
            table.AddGuidCondition("StandardDetail", standardDetID);
            // Only a result of -1 fails here; zero deleted rows passes, so a detail without
            // container links is still removed.
            if (accessor.Delete(table) == -1)
            {
                return false;
            }

            table = new QUARORIOTable("StandardDetails");
            table.AddGuidCondition("ID", standardDetID);
            table.AddStringColumn("Standard");
            var ds = accessor.Select(table);
            // A missing detail row ends the removal with false after the link rows were already
            // deleted through this accessor; the wrapper then skips Commit.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            var f = accessor.Adaption.FieldCast.Item1;
            var stdGuid = f.Cast<Guid>(ds.Tables[0].Rows[0]["Standard"]);

            var table2 = new QUARORIOTable("StandardDetails");
            table2.AddGuidCondition("ID", standardDetID);
            // Here zero deleted rows also counts as failure, unlike the link-table delete above.
            if (accessor.Delete(table2) <= 0)
            {
                return false;
            }

            //Deletes Standard if no StandardDetails exist
            var table3 = new QUARORIOTable("StandardDetails");
            table3.AddGuidCondition("Standard", stdGuid);
            table3.AddStringColumn("ID");
            var ds3 = accessor.Select(table3);
            if (ds3 == null)
            {
                return false;
            }
            // No remaining rows means the detail just deleted was the last one: a standard with
            // details A and B keeps its row when A is removed and loses it when B is removed
            // later.
            if (ds3.Tables[0].Rows.Count == 0)
            {
                bool succeeded = true;

                // Delete sub table
                var table4 = new QUARORIOTable("StandardProofControl");
                table4.AddGuidCondition("Standard", stdGuid);
                // The result of the StandardProofControl delete is not checked, so a standard with
                // no proof-control rows is still removed; this delete runs before the Standard row
                // is deleted.
                accessor.Delete(table4);

                var table5 = new QUARORIOTable("Standard");
                table5.AddGuidCondition("ID", stdGuid);
                // A Standard delete that removes no row, or fails, makes the method return false.
                if (accessor.Delete(table5) <= 0)
                {
                    succeeded = false;
                }

                if(!succeeded)
                {
                    return false;
                }
            }

            return true;
        }

        bool IDbGUI.RemoveStandardDetail(Guid standardDetID, out string errorXml)
        {
            // Runs the RemoveStandardDetail worker with this object as accessor; its reason comes
            // back through errorXml.
            return TransactionRepeater.Run<bool, string>(false, out errorXml, (out string error) => { return RemoveStandardDetail(this, standardDetID, out error); });
        }

        bool IDbGUI.SetPrinter(Guid printerID, Guid outputTypeID, string printerXML)
        { 
            // This overload always passes doInsert true, so a printer whose update touches no row
            // is inserted.
            return TransactionRepeater.Run<bool>(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!SetPrinter(accessor, printerID, outputTypeID, printerXML, true))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// With doInsert false the printer is only updated, and that still succeeds when no Printer
        /// row matches.
        /// </summary>
        bool IDbGUI.SetPrinter(Guid printerID, Guid outputTypeID, string printerXML, bool doInsert)
        {
            return TransactionRepeater.Run<bool>(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!SetPrinter(accessor, printerID, outputTypeID, printerXML, doInsert))
                            {
                                return false;
                            }

                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// Maps a printer XML document onto one Printer row. It parses printerXML, finds the
        /// Printer node, builds a column set keyed by printerID and tries an Update; when doInsert
        /// is set and no row changed, it inserts the row plus a PrintStatus row. Any exception, for
        /// example from LoadXml on malformed text, is logged and turns into false rather than
        /// propagating, so the transaction wrapper skips Commit.
        /// </summary>
        private bool SetPrinter(IDbModify accessor, Guid printerID, Guid outputTypeID, string printerXML, bool doInsert)
        {
            bool succeeded = true;
			var xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.LoadXml(printerXML);
                var xmlElem = xmlDoc.DocumentElement;
				var xmlNodePrinter = XmlTool.GetXmlNode(xmlElem, "Printer");
                // When no Printer node is found, false is returned before anything is written.
                if (xmlNodePrinter == null)
                {
                    return false;
                }

                // declare XML tag names
                const string ElementPaper = "Paper";
                const string ElementHardware = "Hardware";

                #region prepare table Printer for update
				var table = new QUARORIOTable("Printer");
				// The ID condition picks the row for Update. The ID column is also set so that the
				// same table object can be passed to Insert further down without changes.
				table.AddGuidCondition("ID", printerID);
				
				table.AddStringColumn("ID", printerID);
                table.AddStringColumn("Name", XmlTool.ReadXmlNode(xmlNodePrinter, "Name"));
				table.AddStringColumn("Type", outputTypeID);
				string sTmp = XmlTool.ReadXmlNode(xmlNodePrinter, "Spooler");
                // Spooler and Comment are written only when non-empty, so an update keeps the
                // stored values when the XML leaves them blank.
                if (sTmp.Length > 0)
                {
                    table.AddStringColumn("Spooler", sTmp);
                }

                sTmp = XmlTool.ReadXmlNode(xmlNodePrinter, "Comment");
                if (sTmp.Length > 0)
                {
                    table.AddStringColumn("Comment", sTmp);
                }

                // Common, LabelXml and StripXml are read with GetXmlNodeString, the same call
                // whose output is appended as nodes into DefaultSettings below, while Name,
                // Spooler and Comment use ReadXmlNode.
                sTmp = XmlTool.GetXmlNodeString(xmlNodePrinter, "Common");
                if (sTmp.Length > 0)
                {
                    table.AddStringColumn("Common", sTmp);
                }

                sTmp = XmlTool.GetXmlNodeString(xmlNodePrinter, "LabelXml");
                if (!string.IsNullOrEmpty(sTmp) && sTmp.Length > 0)
                {
                    table.AddStringColumn("LabelXml", sTmp);
                }
                sTmp = XmlTool.GetXmlNodeString(xmlNodePrinter, "StripXml");
                if (!string.IsNullOrEmpty(sTmp) && sTmp.Length > 0)
                {
                    table.AddStringColumn("StripXml", sTmp);
                }
                // The "Paper|ID" path is passed to XmlTool as it stands, to read the ID under the
                // Paper element. The XML writes it upper case; it is stored as the ID columns are
                // (lower case), so the joins on [PaperSizeType].[ID] = [Printer].[Paper] find it.
                sTmp = XmlTool.ReadXmlNode(xmlNodePrinter, ElementPaper + "|" + "ID");
                table.AddStringColumn("Paper", sTmp.ToLowerInvariant());

                // Hardware and ResponsibleService are always set, even when empty, unlike Spooler
                // and Comment.
                sTmp = XmlTool.GetXmlNodeString(xmlNodePrinter, ElementHardware);
                table.AddStringColumn("Hardware", sTmp);

                sTmp = XmlTool.ReadXmlNode(xmlNodePrinter, "ResponsibleService");
                table.AddStringColumn("ResponsibleService", sTmp);
			    #endregion

			    // DefaultSettings is built as a new document whose root receives the Settings,
			    // Extra and Paper parts of the printer node in that order. Its InnerXml, root
			    // element included, is stored as a single column.
			    var doc = new XmlDocument();
			    doc.LoadXml("<DefaultSettings></DefaultSettings>");
			    var xmlElem_DefaultSettings = doc.DocumentElement;
			    XmlTool.AppendXmlNode(xmlElem_DefaultSettings, XmlTool.GetXmlNodeString(xmlNodePrinter, "Settings"));
			    XmlTool.AppendXmlNode(xmlElem_DefaultSettings, XmlTool.GetXmlNodeString(xmlNodePrinter, "Extra"));
			    XmlTool.AppendXmlNode(xmlElem_DefaultSettings, XmlTool.GetXmlNodeString(xmlNodePrinter, "Paper"));

			    table.AddStringColumn("DefaultSettings", doc.InnerXml);

			    // Update runs first in both modes, and the access is logged right after it
			    // whatever its result.
			    var result = accessor.Update(table);
                PrinterTableInsertUpdateLogger.LogAccess();

			    // Without doInsert only a negative result fails; zero updated rows still succeeds.
			    if (!doInsert && result < 0)
			    {
				    succeeded = false;
			    }

			    // With doInsert, zero updated rows (no such printer yet) and a negative result
			    // both lead to an Insert of the same column set.
			    if (doInsert && result <= 0)
			    {
				    result = accessor.Insert(table);
				    if (result > 0)
				    {
					    table = new QUARORIOTable("PrintStatus");
					    table.AddStringColumn("ID", Guid.NewGuid());
					    table.AddStringColumn("Printer", printerID);
					    table.AddNumericColumn("Status", (int)QUARORIO.BasicTypes.States.QueueStatus.Idle);
					    table.AddNumericColumn("Progress", 0);

					    result = accessor.Insert(table);
					    // Once the printer row has been inserted, this second insert adds its
					    // PrintStatus row: status Idle (ready to print, as Continue stores it), progress 0, with a fresh ID. A failed
					    // status insert is only traced and does not clear succeeded, so the
					    // printer row can still commit without a status row.
					    if (result <= 0)
					    {
						    Trace.TraceError(GetType() + ": " + "SetPrinter" + ": " + "Insert to DB failed.");
					    }
				    }
				    else
				    {
					    // A failed insert or one that affected no rows is traced and
					    // returns false, so the caller does not commit.
					    Trace.TraceError(GetType() + ": " + "SetPrinter" + ": " + "Insert to DB failed.");
					    succeeded = false;
				    }
			    }
			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed; writes made through the accessor before
				// it was thrown are left to the caller, which does not commit on false.
				global::BasicTools.Logging.Logging.LogException(ex);
				succeeded = false;
			}

			return succeeded;
        }

        bool IDbGUI.GetOutputTypes(out string outputTypesXML)
        {
            // Opens its own read-only access inside the lambda, so each call of the lambda gets a
            // fresh one.
            return TransactionRepeater.Run<bool, string>(false, out outputTypesXML, (out string typesXml) => { using (var selector = Factory.BeginReadOnlyAccess()) return GetOutputTypesXml(selector, out typesXml); });
        }

        /// <summary>
        /// Not wrapped in TransactionRepeater: collects ID and Name of every PrinterType with
        /// OutOfSupport equal to 1. The dictionary is created before any read, so on false the out
        /// parameter is an empty dictionary rather than null.
        /// </summary>
        bool IDbGUI.GetOutOfSupportList(out Dictionary<Guid, string> caliContainerBindingNameDict)
        {
            using (var accessor = Factory.BeginReadOnlyAccess())
            {
                caliContainerBindingNameDict = new Dictionary<Guid, string>();

                // select printer type ID
                var outOfSupport = new QUARORIOTable("PrinterType");
                outOfSupport.AddStringColumn("ID");
                outOfSupport.AddStringColumn("Name");
                outOfSupport.AddNumericCondition("OutOfSupport", 1);

                DataSet setPrinterType = accessor.Select(outOfSupport);
                if (setPrinterType == null)
                {
                    return false;
                }

                if (setPrinterType.Tables.Count != 1)
                {
                    return false;
                }

                var f = accessor.Adaption.FieldCast.Item1;

                foreach (DataRow oDataRow in setPrinterType.Tables[0].Rows)
                {
                    // Dictionary.Add throws on a repeated ID, and nothing here catches it.
                    caliContainerBindingNameDict.Add(f.Cast<Guid>(oDataRow["ID"]), f.Cast<String>(oDataRow["Name"]));
                }
            }
            return true;
        }

        bool IDbGUI.UpdateOutputTypes(IList<PrinterTypeSettings> printerTypeSettingsForUpdate, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, (out string error) => UpdateOutputTypes(this, printerTypeSettingsForUpdate, out error));
        }

        /// <summary>
        /// Updates ActivationStatus for each entry in list order and stops at the first problem. An
        /// empty ID fills errorXml and returns false, and an update that changes no row returns
        /// false with errorXml left empty. Earlier updates are not undone here: with three entries
        /// where the second has Guid.Empty, the first is updated and the third is never reached. An
        /// empty list returns true.
        /// </summary>
        private bool UpdateOutputTypes(IDbModify accessor, IList<PrinterTypeSettings> printerTypeSettingsForUpdate, out string errorXml)
        {
            errorXml = String.Empty;

            foreach (PrinterTypeSettings settings in printerTypeSettingsForUpdate)
            {
                Guid id = settings.ID;
                if (id == Guid.Empty)
                {
                    errorXml = GetErrorXml("PrinterType with Empty ID");
                    return false;
                }

                QUARORIOTable table = new QUARORIOTable("PrinterType");
                table.AddGuidCondition("ID", id);
                table.AddStringColumn("ActivationStatus", settings.ActivationStatus);

                int res = accessor.Update(table);
                if (res <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        bool IDbGUI.SetPrinterCaliContainerObject(CaliContainer[] caliContainers)
        {
            return TransactionRepeater.Run(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!SetPrinterCaliContainerObject(accessor, caliContainers))
                            {
                                return false;
                            }
                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// For each container, writes its PrinterCaliContainer row (update by ID, insert when no
        /// row changed), then its bindings, then its details through the two helper methods. The
        /// first failure returns false and skips the remaining containers; an empty array returns
        /// true without touching the database.
        /// </summary>
        private bool SetPrinterCaliContainerObject(IDbModify accessor, CaliContainer[] caliContainers)
        {
            foreach (CaliContainer caliContainer in caliContainers)
            {
                var table = new QUARORIOTable("PrinterCaliContainer");
                table.AddGuidCondition("ID", caliContainer.ID);
                table.AddStringColumn("Creator", caliContainer.Creator);
                table.AddStringColumn("Name", caliContainer.Name);
                table.AddStringColumn("Version", caliContainer.Version);
                table.AddStringColumn("ActivationStatus", caliContainer.ActivationStatus);
                table.AddStringColumn("Description", caliContainer.Description);
                table.AddStringColumn("InstallationVersion", caliContainer.InstallationVersion);
                table.AddStringColumn("AccountName", caliContainer.AccountName);
                table.AddDateTimeColumn("InstallationDate", caliContainer.InstallationDate);

                // PrinterICC is stored relative to the data path when _pathTranslator can
                // translate it; otherwise the given path is stored as is, and a null or empty name
                // is stored as null.
                string fileName = caliContainer.PrinterICC;

                // Calculate relative path to relative datapath - store path without datapath
                string relPathName = null;
                if (!string.IsNullOrEmpty(fileName))
                {
                    PathType type = default(PathType);
                    if (!_pathTranslator.TranslateToRelativePath(fileName, ref relPathName, ref type))
                    {
                        // string types are not relocatable - do not translat - the legacy way
                        relPathName = fileName;
                    }
                }

                table.AddStringColumn("PrinterICC", relPathName);
                
                string rulesXml, customizedRulesXml;
                // Both rule sets come back as XML strings. A container without base rules aborts
                // the whole call, while customized rules may be empty.
                caliContainer.GetCalibrationRulesXml(out rulesXml, out customizedRulesXml);
                if (string.IsNullOrEmpty(rulesXml))
                {
                    return false;
                }

                table.AddStringColumn("CalibrationRules", rulesXml);
                table.AddStringColumn("CustomizedCalibrationRules", customizedRulesXml);
                int result = accessor.Update(table);
                // A negative result fails; zero means no row has this ID yet.
                if (result < 0)
                {
                    return false;

                }

                // table entry does not exist - insert
                if (result == 0)
                {
                    // The ID column is added only for the insert, because the update finds the row
                    // through the ID condition alone.
                    table.AddStringColumn("ID", caliContainer.ID);
                    result = accessor.Insert(table);
                    if (result <= 0)
                    {
                        return false;
                    }
                }


                // Bindings and details are written only after the container row exists, so they
                // can refer to it.
                if (!SetPrinterCaliContainerBindingsObject(accessor, caliContainer))
                {
                    return false;
                }

                if (!SetPrinterCaliContainerDetailsObject(accessor, caliContainer))
                {
                    return false;
                }
            }

            return true;
        }

        bool IDbGUI.SetPrinterCaliContainerActivationStatus(Guid caliContainerId, ActivationStatus activationStatus)
        {
            return TransactionRepeater.Run<bool>(false,
                () =>
                {
                    using (var accessor = Factory.BeginTransaction())
                    {
                        if (!SetPrinterCaliContainerActivationStatusInternal(accessor, caliContainerId, activationStatus))
                        {
                            return false;
                        }
                        accessor.Commit();
                    }
                    return true;
                });
        }

        /// <summary>
        /// Updates only ActivationStatus. Zero matched rows still returns true, so an unknown ID is
        /// accepted; only a negative result fails.
        /// </summary>
        private bool SetPrinterCaliContainerActivationStatusInternal(IDbCommitableModify accessor, Guid caliContainerId, ActivationStatus activationStatus)
        {
            var table = new QUARORIOTable("PrinterCaliContainer");
            table.AddGuidCondition("ID", caliContainerId);
            table.AddStringColumn("ActivationStatus", activationStatus);
            var result = accessor.Update(table);
            if (result < 0)
            {
                return false;

            }
            return true;
        }

        bool IDbGUI.GetPrinterCaliContainerObjects(Guid printerTypeID, Guid paperTypeID, string hardwareXML, string printerSettingsXML, out CaliContainer[] caliContainers)
        {
            // Uses the GetPrinterCaliContainerObjects overload that filters by printer type, paper
            // type, hardware and settings, with this object as reader.
            return TransactionRepeater.Run<bool, CaliContainer[]>(false, out caliContainers,
                                                             (out CaliContainer[] containers) => GetPrinterCaliContainerObjects(this, printerTypeID, paperTypeID, hardwareXML, printerSettingsXML, out containers));
        }

        bool IDbGUI.ExistsPrinterCaliContainer(Guid printerTypeID, Guid paperTypeID, string hardwareXML, string printerSettingsXML)
        {
            return TransactionRepeater.Run(false,
                () =>
                    {
                        using (var accessor = Factory.BeginReadOnlyAccess())
                        {
                            return ExistsPrinterCaliContainer(accessor, printerTypeID, paperTypeID, hardwareXML, printerSettingsXML);
                        }
                    });
        }

        /// <summary>
        /// Counts PrinterCaliContainerBindings rows. With an empty printerTypeID no condition is
        /// added and any binding counts. Otherwise a paper type is required (an empty one throws
        /// ArgumentException), and hardware and settings are matched with like only when given.
        /// </summary>
        private bool ExistsPrinterCaliContainer(IDbReadonly selector, Guid printerTypeID, Guid paperTypeID, string hardwareXML, string printerSettingsXML)
        {
            var table = new SelectTable("PrinterCaliContainerBindings");

            if (printerTypeID != Guid.Empty)
            {
                if (paperTypeID == Guid.Empty)
                {
                    throw new ArgumentException();
                }
                table.AddGuidCondition("PrinterType", printerTypeID);
                table.AddGuidCondition("PaperType", paperTypeID);
                if (!string.IsNullOrEmpty(hardwareXML))
                {
                    table.AddStringCondition("Hardware", hardwareXML, Comparasion.like);
                }
                if (!string.IsNullOrEmpty(printerSettingsXML))
                {
                    table.AddStringCondition("Settings", printerSettingsXML, Comparasion.like);
                }
            }
            table.AddFunctionalColumn("COUNT(ID)");

            int countResult = 0;
            // The callback reads the single COUNT(ID) value and returns false when no row comes
            // back. The method needs both a successful select and a count above zero: two matching
            // bindings give true, none gives false.
            bool succeeded = selector.Select(table,
                delegate(DbDataReader source)
                    {
                        if (!source.Read())
                        {
                            return false;
                        }
                        countResult = source.GetInt32(0);
                        return true;
                    });
            return succeeded &&(countResult > 0);
        }

        bool IDbGUI.GetPrinterCaliContainerDetailObject(Guid caliContainerDetailID, out CaliContainer[] caliContainers)
        {
            // Uses the single-ID overload of GetPrinterCaliContainerObjects, keyed by a container
            // detail ID.
            return TransactionRepeater.Run<bool, CaliContainer[]>(false, out caliContainers,
                                                             (out CaliContainer[] containers) => GetPrinterCaliContainerObjects(this, caliContainerDetailID, out containers));
        }

        bool IDbGUI.RemoveCaliContainerWithoutValidation(Guid caliContainerID)
        {
            return TransactionRepeater.Run(false,
                () =>
                    {
                        using (var accessor = Factory.BeginTransaction())
                        {
                            if (!RemoveCaliContainerWithoutValidation(accessor, caliContainerID))
                            {
                                return false;
                            }
                            accessor.Commit();
                        }
                        return true;
                    });
        }

        /// <summary>
        /// Deletes details, then bindings, then the container row, all keyed by the container ID.
        /// Only a negative result fails, so a container with no details or bindings is removed, and
        /// an ID with no rows at all also returns true.
        /// </summary>
        private bool RemoveCaliContainerWithoutValidation(IDbModify accessor, Guid caliContainerID)
        {
            QUARORIOTable table = new QUARORIOTable("PrinterCaliContainerDetails");
            table.AddGuidCondition("Container", caliContainerID);
            if (accessor.Delete(table) < 0)
            {
                return false;
            }

            // Delete sub table
            table = new QUARORIOTable("PrinterCaliContainerBindings");
            table.AddGuidCondition("Container", caliContainerID);
            if (accessor.Delete(table) < 0)
            {
                return false;
            }

            table = new QUARORIOTable("PrinterCaliContainer");
            table.AddGuidCondition("ID", caliContainerID);
            if (accessor.Delete(table) < 0)
            {
                return false;
            }

            return true;
        }

        bool IDbGUI.GetCaliStripCheckerSettings(Guid printerID, out CaliCheckSettings settings)
        {
            return TransactionRepeater.Run<bool, CaliCheckSettings>(false, out settings, (out CaliCheckSettings checkSettings) => GetCaliStripCheckerSettings(this, printerID, out checkSettings));
        }

        /// <summary>
        /// Reads the CaliCheckerSettings column of one Printer row. True with settings still null
        /// means the printer exists but has no stored settings; false means no result set, not one
        /// table, or not exactly one row.
        /// </summary>
        private bool GetCaliStripCheckerSettings(IDbReadonly selector, Guid printerID, out CaliCheckSettings settings)
        {
            settings = null;

            QUARORIOTable table = new QUARORIOTable("Printer");

            table.AddGuidCondition("ID", printerID);
            table.AddStringColumn("CaliCheckerSettings");

            DataSet selectResult = selector.Select(table);
            if (selectResult == null)
            {
                return false;
            }

            if (selectResult.Tables.Count != 1)
            {
                return false;
            }

            if (selectResult.Tables[0].Rows.Count != 1)
            {
                return false;
            }

            var f = selector.Adaption.FieldCast.Item1;

            string settingsString = f.Cast<String>(selectResult.Tables[0].Rows[0]["CaliCheckerSettings"]);
            if (!String.IsNullOrEmpty(settingsString))
            {
                settings = new CaliCheckSettings(settingsString, printerID);
            }

            return true;
        }

        /// <summary>
        /// Maps container ID to binding name, creating the dictionary inside the lambda before any
        /// read. When several bindings share a container, the indexer keeps the name of the last
        /// row read, unlike the Add used by GetOutOfSupportList.
        /// </summary>
        bool IDbGUI.GetCaliContainerBindings(Guid printerTypeId, Guid paperTypeId, out Dictionary<Guid, String> caliContainerBindingNameDict)
        {
            return TransactionRepeater.Run<bool, Dictionary<Guid, String>>(false, out caliContainerBindingNameDict,
                 (out Dictionary<Guid, String> bindingNameDict) =>
                 {
                     bindingNameDict = new Dictionary<Guid, String>();

                     using (var accessor = Factory.BeginReadOnlyAccess())
                     {
                         var outOfSupport = new QUARORIOTable("PrinterCaliContainerBindings");

                         outOfSupport.AddStringColumn("ID");
                         outOfSupport.AddGuidColumn("Container");
                         outOfSupport.AddStringColumn("Name");
                         // An empty printer type selects all bindings; a set printer type needs a
                         // paper type, or ArgumentException is thrown.
                         if (printerTypeId != Guid.Empty)
                         {
                             if (paperTypeId == Guid.Empty)
                             {
                                 throw new ArgumentException();
                             }
                             outOfSupport.AddGuidCondition("PrinterType", printerTypeId);
                             outOfSupport.AddGuidCondition("PaperType", paperTypeId);
                         }


                         var setPrinterType = accessor.Select(outOfSupport);
                         if (setPrinterType == null)
                         {
                             return false;
                         }


                         if (setPrinterType.Tables.Count != 1)
                         {
                             return false;
                         }
                         var f = accessor.Adaption.FieldCast.Item1;

                         foreach (DataRow rw in setPrinterType.Tables[0].Rows)
                         {
                             var caliContainerId = f.Cast<Guid>(rw["Container"]);
                             bindingNameDict[caliContainerId] = f.Cast<String>(rw["Name"]);
                         }
                     }

                     return true;
                 });
        }


        #endregion

    }
}
