/*
 * Extends the base supervisor's table of remove helpers with one that decides whether a
 * SpotColorDetails row may be removed. InitSupervisor registers a SpotColorRemoveHelper under
 * "SpotColorDetails". Its IsReferenced follows the details row to its spot color set and reads the
 * set's name and input path. It then searches workflows or unfinished jobs for an active spot set
 * with that name. A workflow matches on the normalized database path, and a job matches on a
 * printer type shared by its color process and the details' calibration containers. Several
 * lookups turn missing rows or exceptions into empty results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.DB;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.Localized;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db
{
    internal class SystemSupervisor : SystemSupervisorLight
    {
        #region internals
        internal static SystemSupervisor Create()
        {
            return new SystemSupervisor();
        }

        #endregion internals

        /// <summary>
        /// IDictionary.Add rejects a key that is already present, so the base dictionary must not
        /// contain "SpotColorDetails". Only the Job/SpotDbXml pair is registered, so the installed
        /// helper runs the job check and skips the workflow check.
        /// </summary>
        protected override IDictionary<string, IEnumerable<IRemoveHelper>> InitSupervisor()
        {
            IDictionary<string, IEnumerable<IRemoveHelper>> result = base.InitSupervisor();

            result.Add("SpotColorDetails", new[] { SpotColorRemoveHelper.CreateRemoveHelper("Job", "SpotDbXml") });

            return result;
        }

        #region SpotColorRemoveHelper

        sealed class SpotColorRemoveHelper : RemoveHelper
        {
            /// <summary>
            /// Both checks default to on. The constructor narrows them to one check for each of the
            /// two recognised table and field pairs; any other pair keeps both on.
            /// </summary>
            readonly bool _workflowRelationCheck = true;
            readonly bool _jobRelationCheck = true;

            private SpotColorRemoveHelper(string tableName, string tableField, bool useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState = false, bool enforceKindDbCheck = false)
                : base(tableName, tableField, useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState, enforceKindDbCheck)
            {
                if ("Workflow" == tableName && "WorkflowXml" == tableField)
                {
                    _workflowRelationCheck = true;
                    _jobRelationCheck = false;
                }
                else if ("Job" == tableName && "SpotDbXml" == tableField)
                {
                    _workflowRelationCheck = false;
                    _jobRelationCheck = true;
                }
            }

            /// <summary>
            /// Returns null for any pair other than Workflow/WorkflowXml or Job/SpotDbXml. Both
            /// recognised pairs pass false and true for the two base flags.
            /// </summary>
            internal static RemoveHelper CreateRemoveHelper(string tableName, string tableField)
            {
                SpotColorRemoveHelper invalidCombination = null;
                if ("Workflow" == tableName && "WorkflowXml" == tableField)
                {
                    invalidCombination = new SpotColorRemoveHelper(tableName, tableField, false, true);
                }
                else if ("Job" == tableName && "SpotDbXml" == tableField)
                {
                    invalidCombination = new SpotColorRemoveHelper(tableName, tableField, false, true);
                }

                return invalidCombination;
            }

            /// <summary>
            /// The id is a SpotColorDetails row ID. A details row without a spot color set, or a
            /// set without a name, counts as unreferenced. The workflow check runs before the job
            /// check and the first hit wins. SetReferenceInfo gets the table name and the matching
            /// ID, and a resource message is filled in only when LastReferenceInfo is left empty.
            /// </summary>
            protected override bool IsReferenced(IDbReadonly selector, Guid id, HelperEvaluationResult result)
            {
                // sanity checks
                if (null == selector)
                {
                    throw new NullReferenceException();
                }
                if (Guid.Empty == id)
                {
                    throw new InvalidConstraintException();
                }

                Guid relatedSpotColorSet = GetRelatedSpotColorSet(selector, id);
                if (Guid.Empty == relatedSpotColorSet)
                {
                    return false;
                }

                (string SpotColorSetName, string SpotColorSetDbName) = GetSpotColorSetName(selector, relatedSpotColorSet, id);
                if (string.IsNullOrEmpty(SpotColorSetName))
                {
                    return false;
                }

                if (_workflowRelationCheck)
                {
                    Guid jobID = Guid.Empty;
                    // A missing input path becomes an empty string here before it is passed on as
                    // the database name.
                    if (this.HasSpotColorRelationToWorkflowTable(selector, SpotColorSetName, SpotColorSetDbName ?? string.Empty, ref jobID))
                    {
                        SetReferenceInfo(selector, true, "Workflow", result, jobID);
                        if (string.IsNullOrEmpty(result.LastReferenceInfo))
                        {
                            result.LastReferenceInfo = Resources.ErrMsg_SpotColorSetIsInUseByWorkflow;
                        }
                        return true;
                    }
                }
                
                // Reached when the workflow check is off or found nothing.
                if (_jobRelationCheck && this.HasSpotColorRelationToJobTable(selector, id, SpotColorSetName, out Guid failingJob))
                {
                    SetReferenceInfo(selector, true, "Job", result, failingJob);
                    if (string.IsNullOrEmpty(result.LastReferenceInfo))
                    {
                        result.LastReferenceInfo = Resources.ErrMsg_SpotColorSetIsInUseByJob;
                    }
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Returns an empty list for empty XML. The "*FileSystem*" placeholder anywhere in the
            /// XML is replaced by the installation path before parsing, and parsing throws on
            /// malformed XML. The walk starts at the first "SpotColorSet" node below the document's
            /// first child and visits its later siblings. Each element with that name is
            /// deserialized; other nodes and null results are skipped.
            /// </summary>
            private List<ISpotSetItem> CreateSpotSetItemList(string installationPath, string spotSetXml)
            {
                List<ISpotSetItem> spotSetList = new List<ISpotSetItem>();
                if (string.IsNullOrEmpty(spotSetXml))
                {
                    return spotSetList;
                }

                if (!string.IsNullOrEmpty(installationPath))
                {
                    spotSetXml = spotSetXml.Replace("*FileSystem*", installationPath);
                }

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(spotSetXml);

                for (XmlNode childNode = XmlTool.GetXmlNode(xmlDocument.FirstChild, "SpotColorSet");
                     childNode != null;
                     childNode = childNode.NextSibling)
                {
                    if (childNode.Name == "SpotColorSet")
                    {
                        SpotSetItem spotSetItem = GenericXmlClassSerializer<SpotSetItem>.LoadXmlFromString(childNode.OuterXml) as SpotSetItem;
                        if (null != spotSetItem)
                        {
                            spotSetList.Add(spotSetItem);
                        }
                    }
                }

                return spotSetList;
            }

            /// <summary>
            /// Scans the unfinished jobs in the order returned and reports the first one holding an
            /// active spot set of the same name whose printer type is among the details' printer
            /// types. Example: the details' containers bind printer types P1 and P2. A job with
            /// printer type P2 and an active set of that name matches. The same job with printer
            /// type P3 or Guid.Empty does not.
            /// </summary>
            private bool HasSpotColorRelationToJobTable(IDbReadonly selector, Guid spotColorDetailsID, string spotColorSetName, out Guid jobID)
            {
                jobID = Guid.Empty;

                // A null list (failed select) and an empty list both mean no job reference.
                List<Guid> jobsForCheck = GetJobsForCheck(selector);
                if (jobsForCheck == null || 0 == jobsForCheck.Count)
                {
                    return false;
                }

                foreach (Guid jobId in jobsForCheck)
                {
                    List<ISpotSetItem> jobSpotSetItems = this.GetJobSpotDbXml(selector, jobId);

                    if (null != jobSpotSetItems)
                    {
                        // Both printer-type lookups run once per job, after that job's spot sets
                        // have been read.
                        List<Guid> detailsPrinterTypes = this.GetDetailsPrinterTypes(selector, spotColorDetailsID);
                        Guid jobPrinterType = this.GetJobPrinterType(selector, jobId);

                        foreach(ISpotSetItem jobSpotSetItem in jobSpotSetItems)
                        {
                            if (jobSpotSetItem.Active && jobSpotSetItem.Name == spotColorSetName
                                 && Guid.Empty != jobPrinterType && detailsPrinterTypes.Contains(jobPrinterType))
                            {
                                jobID = jobId;
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Works in two steps: first the details' calibration containers, then for each
            /// container the printer type of its first binding row. A failed select or any
            /// exception returns the types collected so far, so the list can be partial. Containers
            /// with no binding add nothing, and duplicate types are kept.
            /// </summary>
            private List<Guid> GetDetailsPrinterTypes(IDbReadonly selector, Guid spotColorDetailsID)
            {
                List<Guid> result = new List<Guid>();

                try
                {
                    QUARORIOTable quarorioTableSpotColorDetailsCaliContainer = new QUARORIOTable("SpotColorDetailsCaliContainer");
                    quarorioTableSpotColorDetailsCaliContainer.AddGuidCondition("SpotColorDetail", spotColorDetailsID, Comparasion.equal, false);
                    quarorioTableSpotColorDetailsCaliContainer.AddGuidColumn("CaliContainer");

                    DataSet result_SpotColorDetailsCaliContainer = selector.Select(quarorioTableSpotColorDetailsCaliContainer);
                    if (result_SpotColorDetailsCaliContainer == null)
                    {
                        return result;
                    }
                    if (result_SpotColorDetailsCaliContainer.Tables.Count != 1)
                    {
                        return result;
                    }
                    if (result_SpotColorDetailsCaliContainer.Tables[0].Rows.Count < 1)
                    {
                        return result;
                    }

                    // The field caster from the selector's adaption converts raw column values to
                    // model types, here the container Guid.
                    IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
                    foreach (DataRow rowItem1 in result_SpotColorDetailsCaliContainer.Tables[0].Rows)
                    {
                        Guid caliContainer = field2Model.Cast<Guid>(rowItem1["CaliContainer"]);

                        QUARORIOTable quarorioTablePrinterCaliContainerBindings = new QUARORIOTable("PrinterCaliContainerBindings");
                        quarorioTablePrinterCaliContainerBindings.AddGuidCondition("Container", caliContainer, Comparasion.equal, false);
                        quarorioTablePrinterCaliContainerBindings.AddGuidColumn("PrinterType");

                        DataSet result_PrinterCaliContainerBindings = selector.Select(quarorioTablePrinterCaliContainerBindings);
                        if (result_PrinterCaliContainerBindings == null)
                        {
                            return result;
                        }
                        if (result_PrinterCaliContainerBindings.Tables.Count != 1)
                        {
                            return result;
                        }
                        if (result_PrinterCaliContainerBindings.Tables[0].Rows.Count > 0)
                        {
                            DataRow rowItem2 = result_PrinterCaliContainerBindings.Tables[0].Rows[0];
                            result.Add(field2Model.Cast<Guid>(rowItem2["PrinterType"]));
                        }
                    }

                    return result;
                }
                catch (Exception)
                {
                    return result;
                }
            }

            /// <summary>
            /// Reads the printer type from the PrinterTypeID node of the job's ColorProcessXml. A
            /// missing or duplicated job row, XML that fails to parse, or a value XmlConvert.ToGuid
            /// rejects all give Guid.Empty, which the job check treats as no match.
            /// </summary>
            private Guid GetJobPrinterType(IDbReadonly selector, Guid jobID)
            {
                try
                {
                    QUARORIOTable quarorioTableJob = new QUARORIOTable("Job");
                    quarorioTableJob.AddGuidCondition("ID", jobID, Comparasion.equal, false);
                    quarorioTableJob.AddStringColumn("ColorProcessXml");

                    DataSet result_Job = selector.Select(quarorioTableJob);
                    if (result_Job == null)
                    {
                        return Guid.Empty;
                    }
                    if (result_Job.Tables.Count != 1)
                    {
                        return Guid.Empty;
                    }
                    if (result_Job.Tables[0].Rows.Count != 1)
                    {
                        return Guid.Empty;
                    }

                    IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
                    DataRow rowItem1 = result_Job.Tables[0].Rows[0];

                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(field2Model.Cast<string>(rowItem1["ColorProcessXml"]));

                    return XmlConvert.ToGuid(xmlDocument.DocumentElement.ReadXmlNode("PrinterTypeID"));
                }
                catch (Exception)
                {
                    return Guid.Empty;
                }
            }

            /// <summary>
            /// Reads every workflow ID, then re-reads each workflow's XML by ID, deserializes it
            /// and looks through the spot sets of printer settings marked in use. A set matches
            /// when it is active, has the same name, and its lowercased SpotDBSource equals dbName.
            /// dbName has had the placeholder replaced, been made a full path and been lowercased;
            /// SpotDBSource itself is not passed through GetFullPath. The first match sets
            /// workflowID and returns true.
            /// </summary>
            private bool HasSpotColorRelationToWorkflowTable(IDbReadonly selector, string spotColorSetName, string dbName, ref Guid workflowID)
            {
                workflowID = Guid.Empty;

                QUARORIOTable quarorioTableWorkflow = new QUARORIOTable("Workflow");
                quarorioTableWorkflow.AddStringColumn("ID");
                quarorioTableWorkflow.AddStringColumn("WorkflowXML");

                DataSet result_Workflow = selector.Select(quarorioTableWorkflow);
                if (null == result_Workflow || 0 == result_Workflow.Tables[0].Rows.Count)
                {
                    return false;
                }

                IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
                IList<Guid> wfIDList = new List<Guid>();
                foreach (DataRow wfId in result_Workflow.Tables[0].Rows)
                {
                    wfIDList.Add(field2Model.Cast<Guid>(wfId["ID"]));
                }

                // Without the installation path stored under "CPPathVariable", the check reports
                // no reference.
                if (!DbUtil.ReadInfo(selector, null, "CPPathVariable", "*FileSystem*", out string installationPath))
                    return false;

                // Example: with an installation path of C:\App, "*FileSystem*\Spot\DB" becomes
                // "c:\app\spot\db".
                dbName = Path.GetFullPath(dbName.Replace("*FileSystem*", installationPath)).ToLower();

                foreach (Guid wfID in wfIDList)
                {
                    string dbWorkflowXml = string.Empty;

                    QUARORIOTable quarorioTableWorkflow1 = new QUARORIOTable("Workflow");
                    quarorioTableWorkflow1.AddGuidCondition("ID", wfID, Comparasion.equal, false);
                    quarorioTableWorkflow1.AddStringColumn("WorkflowXML");

                    DataSet result_Workflow1 = selector.Select(quarorioTableWorkflow1);
                    // A workflow whose row cannot be read again, or whose XML is empty, is
                    // skipped.
                    if (result_Workflow1 != null && result_Workflow1.Tables.Count == 1 && result_Workflow1.Tables[0].Rows.Count == 1)
                    {
                        DataRow pkg = result_Workflow1.Tables[0].Rows[0];
                        dbWorkflowXml = field2Model.Cast<string>(pkg["WorkflowXML"]);
                    }

                    if (!string.IsNullOrEmpty(dbWorkflowXml))
                    {
                        IWorkflow refWorkflow = (IWorkflow)GenericXmlTypeClassSerializer.LoadXmlFromString(dbWorkflowXml);

                        foreach (var printerSetting in refWorkflow.WFPrinterSettings)
                        {
                            if (printerSetting.Value.InUse)
                            {
                                string spotSetsXml = SpotSetItem.GetSpotSetsXml(printerSetting.Value.SpotSetItems);
                                if (!string.IsNullOrEmpty(spotSetsXml))
                                {
                                    List<ISpotSetItem> spotSetList = CreateSpotSetItemList(installationPath, spotSetsXml);

                                    if (null != spotSetList)
                                    {
                                        foreach (ISpotSetItem spotSetItem in spotSetList)
                                        {
                                            if (spotSetItem.Active && spotSetItem.Name == spotColorSetName
                                                && spotSetItem.SpotDBSource.ToLower() == dbName)
                                            {
                                                workflowID = wfID;
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns an empty list when the job row, its SpotDbXml or the installation path is
            /// missing.
            /// </summary>
            /// <summary>
            /// The jobs that are not finished and not on their way out (deleted or in the
            /// history); null when the select fails.
            /// </summary>
            private static List<Guid> GetJobsForCheck(IDbReadonly selector)
            {
                // ExtraDAL.NotFinishedJobs builds the query from the selector's adaption; the rows
                // it returns are read for their State and ID columns.
                DataSet ds = selector.Select(ExtraDAL.NotFinishedJobs(selector.Adaption));
                if (ds == null)
                {
                    return null;
                }

                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                List<Guid> jobs = new List<Guid>();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // If State cannot be cast, the default Waiting keeps the job in the list.
                    QUARORIO.CPTypes.PrintStatus state = QUARORIO.CPTypes.PrintStatus.Waiting;
                    try
                    {
                        state = db2model.Cast<QUARORIO.CPTypes.PrintStatus>(row["State"]);
                    }
                    catch (Exception)
                    {
                    }
                    if (state == QUARORIO.CPTypes.PrintStatus.Deleted || state == QUARORIO.CPTypes.PrintStatus.InHistory || state == QUARORIO.CPTypes.PrintStatus.ReadyToDelete)
                    {
                        continue;
                    }
                    Guid id = db2model.Cast<Guid>(row["ID"]);
                    // An ID the select returns more than once is added only once.
                    if (!jobs.Contains(id))
                    {
                        jobs.Add(id);
                    }
                }
                return jobs;
            }

            /// <summary>
            /// The list comes from CreateSpotSetItemList with the installation path, so
            /// placeholders in job XML are resolved the same way as in workflow XML.
            /// </summary>
            private List<ISpotSetItem> GetJobSpotDbXml(IDbReadonly selector, Guid jobId)
            {
                List<ISpotSetItem> spotSetItems = new List<ISpotSetItem>();

                QUARORIOTable quarorioTableJob = new QUARORIOTable("Job");
                quarorioTableJob.AddGuidCondition("ID", jobId, Comparasion.equal, true);
                quarorioTableJob.AddStringColumn("SpotDbXml");

                DataSet result_Job = selector.Select(quarorioTableJob);
                if (result_Job == null)
                {
                    return spotSetItems;
                }
                if (result_Job.Tables.Count != 1)
                {
                    return spotSetItems;
                }
                if (result_Job.Tables[0].Rows.Count != 1)
                {
                    return spotSetItems;
                }

                IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
                DataRow rowItem1 = result_Job.Tables[0].Rows[0];
                string spotSetJobXml = field2Model.Cast<string>(rowItem1["SpotDbXml"]);

                if (null == spotSetJobXml)
                {
                    return spotSetItems;
                }

                if (!DbUtil.ReadInfo(selector, null, "CPPathVariable", "*FileSystem*", out string installationPath))
                    return spotSetItems;

                spotSetItems = this.CreateSpotSetItemList(installationPath, spotSetJobXml);

                return spotSetItems;
            }

            /// <summary>
            /// Reads the SpotColor column of the single details row. A missing row, several rows or
            /// a null value all give Guid.Empty, which IsReferenced reads as no set.
            /// </summary>
            private static Guid GetRelatedSpotColorSet(IDbReadonly selector, Guid spotColorDetailID)
            {
                QUARORIOTable quarorioTableDetails = new QUARORIOTable("SpotColorDetails");
                quarorioTableDetails.AddGuidCondition("ID", spotColorDetailID, Comparasion.equal, true);
                quarorioTableDetails.AddGuidColumn("SpotColor");

                DataSet result_Details = selector.Select(quarorioTableDetails);
                if (null == result_Details)
                {
                    return Guid.Empty;
                }
                if (1 != result_Details.Tables.Count)
                {
                    return Guid.Empty;
                }
                if (1 != result_Details.Tables[0].Rows.Count)
                {
                    return Guid.Empty;
                }

                IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
                DataRow rowItem1 = result_Details.Tables[0].Rows[0];
                Guid? gdSpotColorSetID = field2Model.Cast<Guid?>(rowItem1["SpotColor"]);

                if (!gdSpotColorSetID.HasValue)
                {
                    return Guid.Empty;
                }

                return gdSpotColorSetID.GetValueOrDefault();
            }

            /// <summary>
            /// Returns (null, null) when the set row or its name is missing. The input path is read
            /// from the details row matching both IDs. A failure there still returns the name with
            /// a null path, so the job check can still run.
            /// </summary>
            private static (string SpotColorSetName, string SpotColorSetDbName) GetSpotColorSetName(IDbReadonly selector, Guid spotColorSetID, Guid spotColorSetDetailsID)
            {
                QUARORIOTable quarorioTableSpotColor = new QUARORIOTable("SpotColor");
                quarorioTableSpotColor.AddGuidCondition("ID", spotColorSetID, Comparasion.equal, true);
                quarorioTableSpotColor.AddStringColumn("Name");

                DataSet result_SpotColor = selector.Select(quarorioTableSpotColor);
                if (null == result_SpotColor || 1 != result_SpotColor.Tables.Count || 1 != result_SpotColor.Tables[0].Rows.Count)
                {
                    return (null, null);
                }

                IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
                DataRow rowItem1 = result_SpotColor.Tables[0].Rows[0];
                string spotSetColorSetName = field2Model.Cast<string>(rowItem1["Name"]);

                if (null == spotSetColorSetName)
                {
                    return (null, null);
                }

                QUARORIOTable quarorioTableDetails = new QUARORIOTable("SpotColorDetails");
                quarorioTableDetails.AddGuidCondition("ID", spotColorSetDetailsID, Comparasion.equal, true);
                quarorioTableDetails.AddGuidCondition("SpotColor", spotColorSetID, Comparasion.equal, true);
                quarorioTableDetails.AddStringColumn("InputPath");

                result_SpotColor = selector.Select(quarorioTableDetails);
                if (null == result_SpotColor || 1 != result_SpotColor.Tables.Count || 1 != result_SpotColor.Tables[0].Rows.Count)
                {
                    return (spotSetColorSetName, null);
                }

                rowItem1 = result_SpotColor.Tables[0].Rows[0];
                string spotSetDbPath = field2Model.Cast<string>(rowItem1["InputPath"]);

                return (spotSetColorSetName, spotSetDbPath);
            }
        }

        #endregion SpotColorRemoveHelper
    }
}
