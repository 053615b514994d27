/*
 * Decides whether a database row, named by its table and Guid, may be deleted, by looking for
 * other rows that still refer to it. The constructor builds a map from each protected table name
 * to a chain of RemoveHelper objects. Each helper describes one place where a reference can live:
 * a plain column, or a Guid stored inside an XML document held in a column, optionally reached
 * through an intermediate substitution table. AllowToRemove first rejects system-defined media
 * sizes and types, then asks each helper in order and stops with a dependency error at the first
 * one that finds a reference. References that only come from deleted or history jobs are gathered
 * into a list of job IDs instead of blocking, and that list is handed back through an out
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
    /// <summary>
    /// Instances come from Create or from a subclass that replaces the helper map by overriding
    /// InitSupervisor; the map is fixed after construction.
    /// </summary>
    public class SystemSupervisorLight 
    {
        /// <summary>
        /// These names serve three roles: keys of the helper map, table names in generated queries,
        /// and, for Hotfolder, Printer, PaperSize and Strip, column or element names inside other
        /// tables.
        /// </summary>
        public const string WORKFLOW_TABLE_IDENTIFIER = "Workflow";
        public const string HOTFOLDER_TABLE_IDENTIFIER = "Hotfolder";
        public const string TEMPLATE_TABLE_IDENTIFIER = "Template";
        public const string PRINTER_TABLE_IDENTIFIER = "Printer";
        public const string JOB_TABLE_IDENTIFIER = "Job";
        public const string STRIP_TABLE_IDENTIFIER = "Strip";
        public const string PATTERN_TABLE_IDENTIFIER = "Pattern";
        public const string FRAME_TABLE_IDENTIFIER = "Frame";
        public const string PAPERSIZE_TABLE_IDENTIFIER = "PaperSize";
        public const string PAPERTYPE_TABLE_IDENTIFIER = "PaperType";
        public const string PRINTERCALI_TABLE_IDENTIFIER = "PrinterCali";
        public const string PAPERSIZETYPE_TABLE_IDENTIFIER = "PaperSizeType";

        /// <summary>
        /// None of these calibration and detail tables is a key in the default map; they are used
        /// only for naming found references and for the activation check in DbCheckReference.
        /// </summary>
        public const string SPOTCOLORDETAIL_TABLE_IDENTIFIER = "SpotColorDetails";
        public const string SPOTCOLORDETAIL_CALI_TABLE_IDENTIFIER = "SpotColorDetailsCaliContainer";
        public const string CALICONTAINERBINDING_TABLE_IDENTIFIER = "PrinterCaliContainerBindings";
        public const string CALICONTAINERDETAIL_TABLE_IDENTIFIER  = "PrinterCaliContainerDetails";
        public const string CALICONTAINER_TABLE_IDENTIFIER  = "PrinterCaliContainer";
        public const string STANDARDDETAIL_TABLE_IDENTIFIER  = "StandardDetails";
        public const string STANDARDDETAIL_CALI_TABLE_IDENTIFIER  = "StandardDetailsCaliContainers";

        /// <summary>
        /// Contains the mapping to assign the proper helper
        /// </summary>
        private readonly IDictionary<string, IEnumerable<IRemoveHelper>> _checkTable;
        
        /// <summary>
        /// InitSupervisor is virtual and is called here, so an override runs before the body of a
        /// derived constructor and must not depend on fields that constructor sets.
        /// </summary>
        protected SystemSupervisorLight()
        {
            _checkTable = InitSupervisor();
        }

        /// <summary>
        /// Internal factory; code outside the assembly must derive from the class to obtain an
        /// instance.
        /// </summary>
        internal static SystemSupervisorLight Create()
        {
            return new SystemSupervisorLight();
        }
        /// <summary>
        /// Inits the supervisor with his own default helpers 
        /// </summary>
        /// <returns>dictionary with the defined helper</returns>
        protected virtual IDictionary<string, IEnumerable<IRemoveHelper>> InitSupervisor()
        {
            // Each key is the table a row is removed from; each value lists the places that may
            // still hold that row's ID, checked in array order.
            Dictionary<string, IEnumerable<IRemoveHelper>> retVal = new Dictionary<string, IEnumerable<IRemoveHelper>>();
            // A workflow is referenced by frames whose WorkflowID column matches it. The factory
            // forces a plain column check and turns on the job-state test, so frames belonging
            // only to deleted, history or ready-to-delete jobs do not block removal.
            retVal.Add(WORKFLOW_TABLE_IDENTIFIER, new RemoveHelper[] { RemoveHelper.CreateWorkflowRemoveHelper(FRAME_TABLE_IDENTIFIER, "WorkflowID") });
            // Workflow rows whose Hotfolder column equals the hotfolder ID; Workflow is neither
            // Job nor Frame, so this is a plain DBCheck.
            retVal.Add(HOTFOLDER_TABLE_IDENTIFIER, new RemoveHelper[] { new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, HOTFOLDER_TABLE_IDENTIFIER) });
            // The Job helper becomes a JobDbCheck that goes through
            // ExtraDAL.GetJobInfoForDeleteCheck, while the Workflow helper compares the
            // NestingTemplateID column directly.
            retVal.Add(TEMPLATE_TABLE_IDENTIFIER, new RemoveHelper[] {
                                                               new RemoveHelper(JOB_TABLE_IDENTIFIER, "NestingTemplateID"),
                                                               new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, "NestingTemplateID")
                                                           });

            // The second helper reads the WorkflowXml column, goes to WFPrinterSettingsDic, walks
            // the WFPrinterSettings elements, and compares the text of each element's Printer
            // child with the printer ID.
            retVal.Add(PRINTER_TABLE_IDENTIFIER, new RemoveHelper[] { new RemoveHelper(JOB_TABLE_IDENTIFIER, PRINTER_TABLE_IDENTIFIER),
                                                                                    new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, "WorkflowXml", "WFPrinterSettingsDic", "WFPrinterSettings", PRINTER_TABLE_IDENTIFIER)});
            // An empty path means the CaliContainerID element is looked up directly under the root
            // of each job's ColorProcessXml; with Job as the table this becomes a JobXmlCheck
            // without substitution.
            retVal.Add(CALICONTAINER_TABLE_IDENTIFIER, new RemoveHelper[] { new RemoveHelper(JOB_TABLE_IDENTIFIER, "ColorProcessXml", string.Empty, "CaliContainerID") });
            // Because of the substitution, the frames of the jobs returned by
            // ExtraDAL.NotFinishedJobs are loaded first, and each frame's ImageDefXml is searched
            // under ColorProcessStandard for a StandardDetailID equal to the ID.
            retVal.Add(STANDARDDETAIL_TABLE_IDENTIFIER, new RemoveHelper[] { new RemoveHelper(FRAME_TABLE_IDENTIFIER, "ImageDefXml", "ColorProcessStandard", "StandardDetailID", new RemoveHelper.DbSubstitution(FRAME_TABLE_IDENTIFIER, "JobID")) });
            // The Printer helper with substitution finds PaperSizeType rows whose Type equals the
            // paper type ID, then checks whether any printer's Paper column holds one of those row
            // IDs.
            retVal.Add(PAPERTYPE_TABLE_IDENTIFIER, new RemoveHelper[] { 
                new RemoveHelper(JOB_TABLE_IDENTIFIER, "ColorProcessXml", string.Empty, "PaperTypeID"),
                new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, "WorkflowXml", "WFPrinterSettingsDic", "WFPrinterSettings", "WFPrinterProperties|ColorProcessStandard|PaperTypeID"),
                new RemoveHelper(PRINTER_TABLE_IDENTIFIER, "Paper", false,false,new RemoveHelper.DbSubstitution(PAPERSIZETYPE_TABLE_IDENTIFIER, "Type"))});
            // Covers three places: the Job.PaperSize column, the PaperSize value inside workflow
            // printer properties, and the Size column of PaperSizeType.
            retVal.Add(PAPERSIZE_TABLE_IDENTIFIER, new RemoveHelper[] {
                new RemoveHelper(JOB_TABLE_IDENTIFIER, PAPERSIZE_TABLE_IDENTIFIER),
                new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, "WorkflowXml", "WFPrinterSettingsDic", "WFPrinterSettings", "WFPrinterProperties|PaperSize"),
                new RemoveHelper(PAPERSIZETYPE_TABLE_IDENTIFIER, "Size", false,false)});
            // The two Frame helpers read StripXml from the frames of the jobs listed by
            // NotFinishedJobs: the first matches StripTypeID elements under the root, the second
            // matches the StripTypeID child of Strip elements. Workflow and Printer XML are
            // scanned over all their rows.
            retVal.Add(STRIP_TABLE_IDENTIFIER, new RemoveHelper[] {
                new RemoveHelper(FRAME_TABLE_IDENTIFIER, "StripXml", string.Empty, "StripTypeID", new RemoveHelper.DbSubstitution(FRAME_TABLE_IDENTIFIER, "JobID")),
                new RemoveHelper(FRAME_TABLE_IDENTIFIER, "StripXml", string.Empty, STRIP_TABLE_IDENTIFIER, "StripTypeID", new RemoveHelper.DbSubstitution(FRAME_TABLE_IDENTIFIER, "JobID")),
                new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, "WorkflowXml", "DefaultAdditionalJobElements|StripList", STRIP_TABLE_IDENTIFIER, "StripTypeID"),
                new RemoveHelper(PRINTER_TABLE_IDENTIFIER, "StripXml", "DefaultJobStripList","JobStrip", "StripTypeID")});
            // No subpath, so the inner text of each SeparationPattern element itself is compared
            // with the pattern ID.
            retVal.Add(PATTERN_TABLE_IDENTIFIER, new RemoveHelper[] { 
                new RemoveHelper(WORKFLOW_TABLE_IDENTIFIER, "WorkflowXml", "Separation|SeparationPatternCollection", "SeparationPattern")});

            return retVal;

        }

        /// <summary>
        /// Only MediaSize and MediaType are checked, against PaperSize and PaperType respectively.
        /// A row counts as system-defined when it has the given ID and UserDefined is false, and
        /// its Name is returned through systemDefinedInfo.
        /// </summary>
        private bool IsSystemDefined(IDbReadonly selector, Guid id, SystemDefinedCheck additionalUserDefinedCheck, out string systemDefinedInfo)
        {
            systemDefinedInfo = string.Empty;
            string safetableName;

            switch (additionalUserDefinedCheck)
            {
                case SystemDefinedCheck.MediaSize:
                    safetableName = PAPERSIZE_TABLE_IDENTIFIER;
                    break;
                case SystemDefinedCheck.MediaType:
                    safetableName = PAPERTYPE_TABLE_IDENTIFIER;
                    break;
                default:
                    return false;
            }

            QUARORIOTable selectTable = new QUARORIOTable(safetableName);
            selectTable.AddGuidCondition("ID", id, Comparasion.equal, true);
            selectTable.AddStringCondition("UserDefined", false, Comparasion.equal, true);
            selectTable.AddStringColumn("Name");

            DataSet ds = selector.Select(selectTable);

            // A failed select is not treated as an error; the row is then handled as user-defined.
            if(ds == null) 
            { 
                return false;
            }

            IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
            // Exactly one row is required; zero rows, or several, leave the info empty and return
            // false.
            if (ds.Tables[0].Rows.Count == 1)
            {
                systemDefinedInfo = db2model.Cast<string>(ds.Tables[0].Rows[0]["Name"]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a ressource could be removed
        /// </summary>
        /// <param name="selector">db access</param>
        /// <param name="removeTableName">name of the table you want to check or tell me where to remove the tuple (id)</param>
        /// <param name="id">the specified id you want to remove</param>
        /// <returns></returns>
        public IQuarorioResult AllowToRemove(IDbReadonly selector, String removeTableName, Guid id)
        {
            // The history job list is discarded, and SystemDefinedCheck.No skips the
            // system-defined test.
            Guid[] dummy;
            return AllowToRemove(selector, removeTableName, id, out dummy, SystemDefinedCheck.No);
        }

        /// <summary>
        /// Checks if a ressource could be removed
        /// </summary>
        /// <param name="selector">db access</param>
        /// <param name="removeTableName">name of the table you want to check or tell me where to remove the tuple (id)</param>
        /// <param name="id">the specified id you want to remove</param>
        /// <param name="historyJobsReferenced">returns a list with the referencing history jobs</param>
        /// <returns></returns>
        public IQuarorioResult AllowToRemove(IDbReadonly selector, String removeTableName, Guid id, out Guid[] historyJobsReferenced, SystemDefinedCheck additionalUserDefinedCheck = SystemDefinedCheck.No)
        {
            // Collects history job IDs reported by helpers that did not find a blocking reference.
            List<Guid> retVal = new List<Guid>();
            try
            {
                IEnumerable<IRemoveHelper> helperChain;
                // A table with no entry in the map is always allowed, and in that case the
                // system-defined test is skipped as well.
                if (!_checkTable.TryGetValue(removeTableName, out helperChain))
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                string systemDefinedInfo;
                // The system-defined test runs before any helper, so a system-defined media row is
                // rejected even if nothing refers to it.
                if (IsSystemDefined(selector, id, additionalUserDefinedCheck, out systemDefinedInfo))
                {
                    QUARORIO.Interfaces.QuarorioResult.IQuarorioResult quarorioResult = QUARORIO.Tools.QuarorioResult.QuarorioResultFactory.GetError(QUARORIO.Tools.QuarorioResult.QuarorioResultType.DepenencyError);
                    quarorioResult.UserMessage = String.Format(Resources.SystemSupervisor_SystemDefinedError, systemDefinedInfo);
                    return QuarorioResultFactory.GetResult(quarorioResult);
                }
                

                // Helpers run in array order and the loop stops at the first reference. History
                // jobs from the blocking helper and from any helper after it are not collected.
                foreach (IRemoveHelper helper in helperChain)
                {
                    IHelperEvaluationResult result = helper.EvaluateIsReferenced(selector, id);
                    if (result.IsReferenced)
                    {
                        QUARORIO.Interfaces.QuarorioResult.IQuarorioResult quarorioResult = QUARORIO.Tools.QuarorioResult.QuarorioResultFactory.GetError(QUARORIO.Tools.QuarorioResult.QuarorioResultType.DepenencyError);
                        // GetReferenceInfo adds the found row's name in parentheses, or nothing if
                        // no name was found, after the formatted table message.
                        quarorioResult.UserMessage = String.Format(Resources.SystemSupervisor_Error, removeTableName) + " " + result.GetReferenceInfo();
                        return QuarorioResultFactory.GetResult(quarorioResult);  
                    }
                    else
                    {
                        retVal.AddRange(result.HistoryJobReferenced);
                    }
                }
                

                return QuarorioResultFactory.GetSuccess();
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions from helpers, so the
                // out parameter is always assigned, possibly with only a partial list.
                historyJobsReferenced = retVal.ToArray();
            }            
        }
       

        /// <summary>
        /// Read-only view of one helper run: whether it blocks, a display string for the reference,
        /// and the history jobs it skipped.
        /// </summary>
        protected interface IHelperEvaluationResult
        {
            bool IsReferenced { get; }
            string GetReferenceInfo();
            IEnumerable<Guid> HistoryJobReferenced { get; }
        }

        /// <summary>
        /// One check that looks for references to a Guid using a read-only database accessor.
        /// </summary>
        protected interface IRemoveHelper
        {            
            IHelperEvaluationResult EvaluateIsReferenced(IDbReadonly selector, Guid id);
        }

        /// <summary>
        /// Selects the extra system-defined test in IsSystemDefined; No, and any value without its
        /// own case, skips it.
        /// </summary>
        public enum SystemDefinedCheck
        {
            No = 0,
            MediaType = 1,
            MediaSize = 2
        }

        /// <summary>
        /// One configurable reference check. The constructor used decides whether the check
        /// compares a column or searches XML, and the table name decides whether job-specific
        /// queries are used.
        /// </summary>
        protected class RemoveHelper : IRemoveHelper
        {
            public enum ActiveInUseCheck
            {
                Normal = 0,
                Ignore = 1,
                ActiveDeactiveCheck = 2
            }

            /// <summary>
            /// Table that may hold the reference; with a substitution, the candidate IDs are this
            /// table's row IDs rather than the removed ID.
            /// </summary>
            readonly string _tableName;
            /// <summary>
            /// For DB checks, the column compared with the ID; for XML checks, the column holding
            /// the XML text.
            /// </summary>
            private readonly string _tableField;
            /// <summary>
            /// Element name whose occurrences, as consecutive siblings, are examined.
            /// </summary>
            private readonly string _xmlField;
            /// <summary>
            /// Pipe-separated path from the document root to the parent of the _xmlField elements;
            /// it may be empty.
            /// </summary>
            private readonly string _xmlFieldPath;
            /// <summary>
            /// Optional pipe-separated path below each _xmlField element to the node whose text is
            /// the Guid; when empty, the element's own text is used.
            /// </summary>
            private readonly string _xmlSubPath;
            /// <summary>
            /// Set to DbField only when a substitution with both a table and a field is supplied.
            /// </summary>
            private readonly SubstituteCheck _substitute;
            private readonly string _substituteTable;
            private readonly string _substituteField;
            /// <summary>
            /// Set only by CreateWorkflowRemoveHelper; it switches DbCheckReference to the mode
            /// that tests the state of each frame's job.
            /// </summary>
            private readonly bool _useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState;

            /// <summary>
            /// Names an intermediate table and column; the IDs of its matching rows are checked
            /// instead of the removed ID itself.
            /// </summary>
            public class DbSubstitution
            {
                public readonly string Table;
                public readonly string Field;

                public DbSubstitution(string table, string field)
                {
                    Table = table;
                    Field = field;
                }
            }

            /// <summary>
            /// Picks the branch in IsReferenced; the XML constructors override the value set by the
            /// base constructor.
            /// </summary>
            private readonly KindOfCheck _checkType;


            /// <summary>
            /// Job and Frame tables get JobDbCheck unless enforceKindDbCheck is true. A
            /// substitution with an empty or null table or field is ignored, and the helper then
            /// checks the ID directly.
            /// </summary>
            protected internal RemoveHelper(string tableName, string tableField, bool useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState = false, bool enforceKindDbCheck = false, DbSubstitution substitution = null)
            {
                _tableName = tableName;
                _tableField = tableField;
                _useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState = useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState;

                if (substitution != null)
                {
                    if (!string.IsNullOrEmpty(substitution.Field) && !string.IsNullOrEmpty(substitution.Table))
                    {
                        _substituteTable = substitution.Table;
                        _substituteField = substitution.Field;
                        _substitute = SubstituteCheck.DbField;
                    }
                }

                if (enforceKindDbCheck)
                {
                    _checkType = KindOfCheck.DBCheck;
                }
                else if (_tableName == JOB_TABLE_IDENTIFIER ||
                        _tableName == FRAME_TABLE_IDENTIFIER)
                {
                    _checkType = KindOfCheck.JobDbCheck;
                }
                else
                {
                    _checkType = KindOfCheck.DBCheck;
                }
            }
            /// <summary>
            /// Forces a plain DBCheck even for Frame and enables the job-state test in
            /// DbCheckReference.
            /// </summary>
            public static RemoveHelper CreateWorkflowRemoveHelper(string tableName, string tableField)
            {
                return new RemoveHelper(tableName, tableField, true, true);
            }

            /// <summary>
            /// ctor to set the Xml Check
            /// </summary>
            /// <param name="tableName">name of the table with the <b>xmlField</b></param>
            /// <param name="tableField">name of the that is needed with DB check to fill specific info</param>
            /// <param name="xmlFieldPath">path with nodes seperated with | e.g. Job|ColorProcessStandard</param>
            /// <param name="xmlField">name of the xmlField in which will be searched</param>
            public RemoveHelper(string tableName, string tableField, string xmlFieldPath, string xmlField, DbSubstitution substitution = null)
                    : this(tableName, tableField, false, false, substitution)
            {
                // Replaces the check kind chosen by the base constructor: Job and Frame become
                // JobXmlCheck, any other table becomes XMLCheck.
                _xmlFieldPath = xmlFieldPath;
                _xmlField = xmlField;

                if (_tableName == JOB_TABLE_IDENTIFIER ||
                    _tableName == FRAME_TABLE_IDENTIFIER)
                {
                    _checkType = KindOfCheck.JobXmlCheck;
                }
                else
                {
                    _checkType = KindOfCheck.XMLCheck;
                }
            }
             
            /// <summary>
            /// ctor to set the Xml Check
            /// </summary>
            /// <param name="tableName">name of the table with the <b>xmlField</b></param>
            /// <param name="tableField">name of the that is needed with DB check to fill specific info</param>
            /// <param name="xmlFieldPath">path with nodes seperated with | e.g. Job|ColorProcessStandard</param>
            /// <param name="xmlField">name of the xmlField in which will be searched</param>
            /// <param name="xmlSubPath">subpath to the element with innertext of guid seperated with | e.g. Job|ColorProcessStandard|PaperType</param>
            public RemoveHelper(string tableName, string tableField, string xmlFieldPath, string xmlField, string xmlSubPath, DbSubstitution substitution = null)
                : this(tableName, tableField, xmlFieldPath, xmlField, substitution)
            {
                // The subpath is read by XmlCheck for each matched element, e.g. Printer under
                // each WFPrinterSettings element.
                _xmlSubPath = xmlSubPath;
            }

            #region IRemoveHelper Members

            /// <summary>
            /// A fresh result per call, so reference info and history jobs never carry over between
            /// helpers. IsReferenced fills the info and history list while it computes the flag.
            /// </summary>
            IHelperEvaluationResult IRemoveHelper.EvaluateIsReferenced(IDbReadonly selector, Guid id)
            {
                HelperEvaluationResult result = new HelperEvaluationResult();
                result.IsReferenced = IsReferenced(selector, id, result);                
                return result;
            }
            #endregion

            /// <summary>
            /// Handles the specific db check
            /// </summary>
            /// <param name="selector">db access</param>
            /// <param name="id">value to search in db</param>
            /// <returns>true if id exists else false</returns>
            protected virtual bool IsReferenced(IDbReadonly selector,Guid id, HelperEvaluationResult result)
            {
                // Always passes activeCheck as false; a subclass can override this to change that.
                return IsReferenced(selector, id, false, result);
            }

            /// <summary>
            /// Handles the specific db check
            /// </summary>
            /// <param name="selector">db access</param>
            /// <param name="id">value to search in db</param>
            /// <returns>true if id exists else false</returns>
            private bool IsReferenced(IDbReadonly selector, Guid id, bool activeCheck, HelperEvaluationResult result)
            {
                // Builds a list of candidate IDs, either the ID itself or row IDs found through
                // the substitution table, and returns true as soon as one candidate is referenced.
                List<Guid> substituteField = new List<Guid>();
                Dictionary<Guid, PrintStatus> jobStatus = new Dictionary<Guid, PrintStatus>();
                Dictionary<Guid, Guid> substituteJobFrames = new Dictionary<Guid, Guid>();
               
                //check if repDB is defined for the search of references
                if (_substitute == SubstituteCheck.DbField)
                {
                    // Holds the IDs found in the substitution table; substituteJobFrames maps a
                    // frame ID to its job ID, and jobStatus holds each listed job's state.
                    IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                    QUARORIOTable searchTable = new QUARORIOTable(_substituteTable);
                                                            
                    // For job-based checks the substitution table is not filtered by the removed
                    // ID. Instead its field is matched against the ID of every job returned by
                    // NotFinishedJobs.
                    if (_checkType == KindOfCheck.JobDbCheck ||
                        _checkType == KindOfCheck.JobXmlCheck)
                    {
                        DataSet ds = selector.Select(ExtraDAL.NotFinishedJobs(selector.Adaption));
                        if (ds != null && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow jobRow in ds.Tables[0].Rows)
                            {
                                Guid? original = db2model.Cast<Guid?>(jobRow["ID"]);
                                if (original.HasValue)
                                {
                                    // Waiting is used when the State value cannot be cast, so that
                                    // job is treated as active rather than as history.
                                    PrintStatus pStatus = PrintStatus.Waiting;
                                    try
                                    {
                                        pStatus = db2model.Cast<PrintStatus>(jobRow["State"]);
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    if (!jobStatus.ContainsKey(original.Value))
                                    {
                                        jobStatus.Add(original.Value, pStatus);
                                    }                                    

                                    // Adds one JobID condition per job returned, so the search
                                    // covers the frames of all of those jobs.
                                    searchTable.AddGuidCondition(_substituteField, original, Comparasion.equal, false);
                                }
                            }
                            searchTable.AddStringColumn("ID");

                            // Frame rows also need their JobID so that a match can later be
                            // reported under its job and tested against jobStatus.
                            if (_substituteTable == FRAME_TABLE_IDENTIFIER)  // special case frame
                            {
                                searchTable.AddStringColumn("JobID");  
                            }                                                           
                        }
                        else
                        {
                            // With no such jobs there are no frames to search, so the helper
                            // reports no reference.
                            return false;
                        }                                               
                                                                        
                    }
                    else
                    {
                        // Example: for the Printer helper of PaperType, this selects PaperSizeType
                        // rows whose Type equals the paper type ID, and their IDs are then
                        // compared with Printer.Paper.
                        searchTable.AddGuidCondition(_substituteField, id, Comparasion.equal, true);
                        searchTable.AddStringColumn("ID");
                    }

                    DataSet searchTableDS = selector.Select(searchTable);                    
                    if (searchTableDS == null)
                    {
                        // This exception is not caught here, so it leaves AllowToRemove; its
                        // finally block still assigns the history list.
                        throw new NotSupportedException("DB Remove Helper");
                    }

                    // The JobID column is present only when the substitution table is Frame,
                    // because only then was it requested.
                    bool bJobIDDefined = searchTableDS.Tables[0].Columns.Contains("JobID");  // special case frame

                    // Duplicate IDs are kept once. A failing ID cast aborts with
                    // NotSupportedException, while a failing JobID cast is ignored and leaves that
                    // frame without a job entry.
                    foreach (DataRow row in searchTableDS.Tables[0].Rows)
                    {
                        try
                        {
                            Guid? original = db2model.Cast<Guid?>(row["ID"]);
                            if (original.HasValue)
                            {
                                if (!substituteField.Contains(original.Value))
                                {
                                    substituteField.Add(original.Value);
                                }

                                try
                                {
                                    Guid? jobvalue = bJobIDDefined ? db2model.Cast<Guid?>(row["JobID"]) : null;
                                    if (jobvalue.HasValue)
                                    {
                                        substituteJobFrames.Add(original.Value, jobvalue.Value);
                                    }
                                }
                                catch (Exception)
                                {
                                }                                
                            }
                        }
                        catch (Exception)
                        {
                            throw new NotSupportedException("DB Remove Helper: Substitue field is not a id");
                        }
                    }
                }
                else
                {
                    // Without a substitution the removed ID itself is the only candidate.
                    substituteField.Add(id);
                }

                //check for the reference
                foreach (Guid value in substituteField)
                {
                    // Each candidate goes through the check kind fixed at construction.
                    bool ret = false;
                    if (_checkType == KindOfCheck.XMLCheck)
                    {
                        ret = XmlCheckReference(selector, value, result);
                    }
                    else if (_checkType == KindOfCheck.DBCheck)
                    {
                        ret = DbCheckReference(selector, value, activeCheck, result);
                    }
                    else if (_checkType == KindOfCheck.JobDbCheck)
                    {
                        ret = JobDbReference(selector, value, result);
                    }
                    else if (_checkType == KindOfCheck.JobXmlCheck)
                    {
                        if (_substitute == SubstituteCheck.DbField)
                        {
                            // Guid.Empty means the frame has no known job, so
                            // JobXmlReferenceSubstitute names the frame itself rather than a job.
                            Guid jobStatusID = Guid.Empty;
                            if (substituteJobFrames.ContainsKey(value))
                            {
                                jobStatusID = substituteJobFrames[value];
                            }
                            // value is the frame row to load, and id is the removed ID searched
                            // for inside that frame's XML.
                            ret = JobXmlReferenceSubstitute(selector, value, id, jobStatusID, result);

                            // to handle history jobs we don't want to handle them as references; so we have to skip this step - instead we will return a list of referenced jobs
                            if (ret && substituteJobFrames.ContainsKey(value) && jobStatus.ContainsKey(jobStatusID))
                            {
                                // Example: a matching frame whose job state is InHistory adds the
                                // job ID to the history list and does not block, and the loop goes
                                // on to the next frame.
                                switch (jobStatus[jobStatusID])
                                {
                                    case PrintStatus.Deleted:
                                    case PrintStatus.InHistory:
                                    case PrintStatus.ReadyToDelete:
                                        result.AddHistoryJob(jobStatusID);
                                        ret = false;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            ret = JobXmlReference(selector, value, result);
                        }
                    }

                    // The first candidate that still counts as a reference ends the search.
                    if (ret)
                    {
                        return true;
                    }
                }

                return false;
            }
            
            /// <summary>
            /// Fills LastReferenceInfo only for a hit with a known ID. Frames are named by SerialNr
            /// and other tables by Name. For the calibration and detail tables no query is made,
            /// and the generic always-in-use text is stored instead.
            /// </summary>
            protected void SetReferenceInfo(IDbReadonly selector, bool retVal, string tableName, HelperEvaluationResult result, Guid? id)
            {                                                
                if (retVal && id.HasValue)
                {
                    bool bPrepareDb2Model = true;
                    string tableField = "Name";

                    switch (tableName)
                    {
                        case PRINTERCALI_TABLE_IDENTIFIER:
                        case PAPERSIZETYPE_TABLE_IDENTIFIER:
                        case STANDARDDETAIL_TABLE_IDENTIFIER:
                        case STANDARDDETAIL_CALI_TABLE_IDENTIFIER:
                        case SPOTCOLORDETAIL_CALI_TABLE_IDENTIFIER:
                        case SPOTCOLORDETAIL_TABLE_IDENTIFIER:
                        case CALICONTAINERDETAIL_TABLE_IDENTIFIER:
                            bPrepareDb2Model = false;
                            break;
                        case FRAME_TABLE_IDENTIFIER:
                            tableField = "SerialNr";
                            bPrepareDb2Model = true;
                            break;
                        default:
                            tableField = "Name";
                            bPrepareDb2Model = true;
                            break;

                    }

                    DataSet selection = null;
                    
                    if (bPrepareDb2Model)
                    {
                        QUARORIOTable selectTable = new QUARORIOTable(tableName);
                        selectTable.AddGuidCondition("ID", id.Value, Comparasion.equal, true);
                        selectTable.AddStringColumn(tableField);

                        selection = selector.Select(selectTable);

                    }
                    
                    
                    // When the query ran and returned the column but not exactly one row, the info
                    // is left unchanged. A missing result or a missing column stores the
                    // always-in-use text.
                    if (selection != null && selection.Tables != null && selection.Tables.Count > 0 &&
                            selection.Tables[0].Columns.Contains(tableField))
                    {
                        if (selection.Tables[0].Rows.Count == 1)
                        {
                            IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                            result.LastReferenceInfo = db2model.Cast<string>(selection.Tables[0].Rows[0][tableField]);
                            return;
                        }
                    }
                    else
                    {
                        result.LastReferenceInfo = Resources.ThisPropertyIsAlwaysInUse;
                    }
                }                
            }

            /// <summary>
            /// The ExtraDAL query filters jobs by _tableField equal to the ID. The first returned
            /// row's ID is used to look up the job's name.
            /// </summary>
            private bool JobDbReference(IDbReadonly selector, Guid id, HelperEvaluationResult result)
            {
                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                Guid? foundID;
                bool retVal = DbCheck(db2model, selector.Select(ExtraDAL.GetJobInfoForDeleteCheck(selector.Adaption, _tableField, id)), out foundID);
                SetReferenceInfo(selector, retVal, JOB_TABLE_IDENTIFIER, result, foundID);
                return retVal;
            }

            /// <summary>
            /// Selects the IDs of rows in _tableName whose _tableField equals the ID. The workflow
            /// helper then uses a job-state mode, and every other helper uses a direct mode with an
            /// optional activation test.
            /// </summary>
            private bool DbCheckReference(IDbReadonly selector, Guid id, bool activeCheck, HelperEvaluationResult result)
            {
                QUARORIOTable selectTable = new QUARORIOTable(_tableName);

                selectTable.AddGuidCondition(_tableField, id, Comparasion.equal, true);
                selectTable.AddStringColumn("ID");
                Guid? foundID;
                bool retVal;
                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;

                // Direct mode: any matching row is a reference, or, with activeCheck, only one
                // whose detail row is activated.
                if (!_useAdditionalDBCheckForWorkflowFrameRelationAccordingToJobState)
                {

                    if (!activeCheck)
                    {
                        retVal = DbCheck(db2model, selector.Select(selectTable), out foundID);
                    }
                    else
                    {
                        // For calibration tables, the linked detail column is also fetched so the
                        // activation test can use the detail ID rather than the calibration row
                        // ID.
                        if (_tableName == SPOTCOLORDETAIL_CALI_TABLE_IDENTIFIER)
                        {
                            selectTable.AddStringColumn("SpotColorDetail");
                        }
                        else if (_tableName == STANDARDDETAIL_CALI_TABLE_IDENTIFIER)
                        {
                            selectTable.AddStringColumn("StandardDetail");
                        }

                        DataSet selection = selector.Select(selectTable);
                        retVal = DbCheck(db2model, selection, out foundID);
                        if (retVal && foundID.HasValue)
                        {
                            QUARORIOTable active_deactiveTest = null;
                            // The table is chosen by substring: names containing SpotColor test
                            // SpotColorDetails, and names containing Standard test
                            // StandardDetails.
                            if (_tableName.Contains("SpotColor"))
                            {
                                if (_tableName == SPOTCOLORDETAIL_CALI_TABLE_IDENTIFIER &&
                                    selection != null &&
                                    selection.Tables[0].Rows.Count > 0)
                                {
                                    try
                                    {
                                        // Only the first selected row is used. If the cast fails,
                                        // foundID keeps the calibration row ID from DbCheck.
                                        foundID = db2model.Cast<Guid?>(selection.Tables[0].Rows[0]["SpotColorDetail"]);
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }

                                active_deactiveTest = new QUARORIOTable(SPOTCOLORDETAIL_TABLE_IDENTIFIER);
                            }
                            else if (_tableName.Contains("Standard"))
                            {
                                if (_tableName == STANDARDDETAIL_CALI_TABLE_IDENTIFIER &&
                                    selection != null &&
                                    selection.Tables[0].Rows.Count > 0)
                                {
                                    try
                                    {
                                        foundID = db2model.Cast<Guid?>(selection.Tables[0].Rows[0]["StandardDetail"]);
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }

                                active_deactiveTest = new QUARORIOTable(STANDARDDETAIL_TABLE_IDENTIFIER);
                            }


                            // The hit stands only if the detail row with that ID has
                            // ActivationStatus Activated; foundID then becomes that row's ID, or
                            // null.
                            active_deactiveTest.AddStringCondition("ActivationStatus", "Activated", Comparasion.equal, true);
                            active_deactiveTest.AddGuidCondition("ID", foundID, Comparasion.equal, true);
                            active_deactiveTest.AddStringColumn("ID");

                            retVal = DbCheck(db2model, selector.Select(active_deactiveTest), out foundID);
                        }
                    }

                    SetReferenceInfo(selector, retVal, _tableName, result, foundID);
                    return retVal;
                }


                // Job-state mode: all matching frame IDs are collected. The workflow is blocked as
                // soon as one frame's job is not finished, and is free if every frame's job is.
                IList<Guid> foundIDs = new List<Guid>();
                retVal = DbCheck(selector.Select(selectTable), ref foundIDs);
                if (retVal)
                {
                    bool bConsiderAsDeleted = true;
                    foreach (Guid foundID_ in foundIDs)
                    {
                        // Example: frames F1 with job InHistory and F2 with a job in any state
                        // other than Deleted, InHistory or ReadyToDelete; F1 passes, F2 stops the
                        // loop and the method returns true.
                        if(!HasWorkflowFrameRelationToFinishedJob(selector, foundID_))
                        {
                            bConsiderAsDeleted = false;
                            break;
                        }
                        // retVal & bConsiderAsDeleted still true => skipping treated by final test
                        // retVal == true & bConsiderAsDeleted == false => stop here
                        SetReferenceInfo(selector, retVal, _tableName, result, foundID_);
                    }

                    if (bConsiderAsDeleted)
                    {
                        // Every found frame belongs to a finished job, so the workflow counts as
                        // unreferenced.
                        return false;                        
                    }                    
                    return true;  
                }                

                return retVal;
            }

            /// <summary>
            /// True means the frame's job counts as finished: no selector, no result, no rows, or a
            /// first-row State of Deleted, InHistory or ReadyToDelete.
            /// </summary>
            private bool HasWorkflowFrameRelationToFinishedJob(IDbReadonly selector, Guid frameID)
            {

                if (selector == null)
                {
                    return true;
                }
                (string, IEnumerable<DbParameter>) sqlInfo = ExtraDAL.GetJobStateForImage(selector.Adaption, frameID);

                DataSet ds = selector.Select(sqlInfo);
                if (ds == null)
                {
                    return true;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    return true;
                }

                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                                                            
                DataRow row = ds.Tables[0].Rows[0];
                PrintStatus dbPS = db2model.Cast<PrintStatus>(row["State"]);  

                switch (dbPS)
                {
                    case PrintStatus.Deleted:
                    case PrintStatus.InHistory:
                        return true;                        
                    case PrintStatus.ReadyToDelete:
                        return true;
                }

                return false;        
            }

            /// <summary>
            /// Returns true whenever the result has any row. foundID is the first row's ID, or null
            /// if the cast fails, and a null foundID makes SetReferenceInfo skip naming.
            /// </summary>
            private bool DbCheck(IDbField2Model db2model, DataSet ds,out Guid? foundID)
            {
                foundID = null;
                if (ds != null &&
                    ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        foundID = db2model.Cast<Guid?>(ds.Tables[0].Rows[0]["ID"]);
                    }
                    catch (Exception)
                    {

                    }

                    return true;
                }

                return false;
            }

            /// <summary>
            /// ds= result set, foundIDCollection= collection of guids, containing all ID's of the resultset
            /// return value
            /// true= found records in result,
            /// false= no records are in the result   
            /// </summary>
            private bool DbCheck(DataSet ds, ref IList<Guid> foundIDCollection)
            {
                // The collection passed in is reused after clearing, or created when null, so
                // after the call it holds only this result's IDs.
                if (foundIDCollection != null)
                {
                    foundIDCollection.Clear();
                }
                else
                {
                    foundIDCollection = new List<Guid>();
                }

                if (ds != null &&
                    ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        foreach(DataRow dr in ds.Tables[0].Rows)
                        {
                            // The value is cast directly to Guid; a value that is not a Guid
                            // throws, ends the collection at that row through the catch, and the
                            // method still returns true.
                            if (dr["ID"] != null && !foundIDCollection.Contains((Guid)dr["ID"]))
                            {
                                foundIDCollection.Add((Guid)dr["ID"]);
                            }
                        }                        
                    }
                    catch (Exception)
                    {

                    }

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Passes Guid.Empty as the filter value rather than the ID, then scans the XML of
            /// every returned row with the history test on, so deleted or history jobs become
            /// history entries.
            /// </summary>
            private bool JobXmlReference(IDbReadonly selector, Guid id, HelperEvaluationResult result)
            {                
                DataSet ds = selector.Select(ExtraDAL.GetJobInfoForDeleteCheck(selector.Adaption, _tableField, Guid.Empty));
                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                Guid? foundID;
                bool retVal = XmlCheck(db2model, ds, id, result, out foundID, true);
                SetReferenceInfo(selector, retVal, JOB_TABLE_IDENTIFIER, result, foundID);
                return retVal;
            }

            /// <summary>
            /// Loads only the frame or row with the given ID and searches its XML for orgID. When
            /// the frame's job is known, the job is named instead of the frame.
            /// </summary>
            private bool JobXmlReferenceSubstitute(IDbReadonly selector, Guid id, Guid orgID, Guid jobID, HelperEvaluationResult result)
            {
                QUARORIOTable selectTable = new QUARORIOTable(_tableName);
                selectTable.AddGuidCondition("ID", id, Comparasion.equal, true);
                selectTable.AddStringColumn(_tableField);
                selectTable.AddStringColumn("ID");
                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                Guid? foundID;
                bool retVal = XmlCheck(db2model, selector.Select(selectTable), orgID, result, out foundID, false);

                string table = _tableName;
                if (jobID != Guid.Empty && table == FRAME_TABLE_IDENTIFIER)
                {
                    foundID = jobID;
                    table = JOB_TABLE_IDENTIFIER;
                }

                SetReferenceInfo(selector, retVal, table, result, foundID);
                return retVal;
            }

            /// <summary>
            /// No condition is added, so the XML column of every row in the table is loaded and
            /// scanned.
            /// </summary>
            private bool XmlCheckReference(IDbReadonly selector, Guid id, HelperEvaluationResult result)
            {
                QUARORIOTable selectTable = new QUARORIOTable(_tableName);
                selectTable.AddStringColumn(_tableField);
                selectTable.AddStringColumn("ID");
                IDbField2Model db2model = selector.Adaption.FieldCast.Item1;
                Guid? foundID;
                bool retVal = XmlCheck(db2model, selector.Select(selectTable), id, result, out foundID, false);
                SetReferenceInfo(selector, retVal, _tableName, result, foundID);
                return retVal;
            }

            /// <summary>
            /// For each row it parses the XML column, resolves _xmlFieldPath plus _xmlField, e.g.
            /// "WFPrinterSettingsDic|WFPrinterSettings", and walks the following siblings while
            /// they keep that name. It compares each element's text, or its subpath text, with the
            /// ID, and returns true at the first match that is not a history job.
            /// </summary>
            private bool XmlCheck(IDbField2Model db2model, DataSet ds, Guid id, HelperEvaluationResult result, out Guid? foundID,bool checkHistory)
            {
                foundID = null;
                if (ds != null &&
                    ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string tableContent = db2model.Cast<string>(row[_tableField]);
                        // Empty or null column values are skipped, and malformed XML is skipped by
                        // the XmlException catch further down.
                        if (!string.IsNullOrEmpty(tableContent))
                        {
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml(tableContent);

                                XmlElement docRoot = doc.DocumentElement;
                                string path = _xmlFieldPath;
                                if (!string.IsNullOrEmpty(path))
                                {
                                    path += "|";
                                }
                                path += _xmlField;
                                XmlNode node = XmlTool.GetXmlNode(docRoot, path);

                                // Walking stops at the first sibling with a different name, so
                                // only a run of same-named elements starting at the resolved node
                                // is checked.
                                while (node != null &&
                                    node.Name == _xmlField)
                                {
                                    string val2Search = node.InnerText;

                                    if(!string.IsNullOrEmpty(_xmlSubPath))
                                    {
                                        // Example: for the printer helper the subpath is Printer,
                                        // so the text of each WFPrinterSettings element's Printer
                                        // child is compared.
                                        val2Search = XmlTool.ReadXmlNode(node, _xmlSubPath);
                                    }

                                    if (!string.IsNullOrEmpty(val2Search))
                                    {
                                        try
                                        {
                                            // A text that is not a valid Guid throws, is caught
                                            // below, and moves on to the next sibling.
                                            if (XmlConvert.ToGuid(val2Search) == id)
                                            {
                                                bool bRetValue = true;
                                                try 
                                                {
                                                    foundID = db2model.Cast<Guid?>(row["ID"]);

                                                    // Only JobXmlReference enables this. It needs a
                                                    // State column in the job query result, and the
                                                    // state text is parsed by enum name.
                                                    if (checkHistory &&  // workaround to get to know whether or not we are dealing with history jobs
                                                        foundID.HasValue)
                                                    {
                                                        string state = db2model.Cast<string>(row["State"]);                                                        
                                                        if (!string.IsNullOrEmpty(state))
                                                        {
                                                            // If the State value cannot be read or parsed, the
                                                            // catch below leaves bRetValue true, so the match
                                                            // still counts as a reference.
                                                            PrintStatus dbPS = (PrintStatus)Enum.Parse(typeof(PrintStatus), state);
                                                            if (dbPS == PrintStatus.Deleted || 
                                                                dbPS == PrintStatus.InHistory)
                                                            {
                                                                // we don't care about JobFrames which refer to history jobs
                                                                // workaround so that we don't need another getter method
                                                                result.AddHistoryJob(foundID.Value);
                                                                bRetValue = false;
                                                            }                                                            
                                                        }
                                                    }

                                                }
                                                catch (Exception)
                                                {

                                                }

                                                if (bRetValue)
                                                {                                                
                                                    return true;
                                                }                                                
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                    node = node.NextSibling;
                                }

                            }
                            catch (XmlException)
                            {

                            }
                        }                        
                    }
                }

                return false;
            }

            /// <summary>
            /// Mutable result filled by RemoveHelper and exposed read-only through the interface.
            /// The flag is publicly write-only and read through the explicit interface member.
            /// </summary>
            protected class HelperEvaluationResult : IHelperEvaluationResult
            {
                private bool _isReferenced;
                public bool IsReferenced
                {
                    set { _isReferenced = value; }
                }

                private string _lastReferenceInfo = string.Empty;
                public string LastReferenceInfo
                {
                    get { return _lastReferenceInfo; }
                    set { _lastReferenceInfo = value; }
                }

                private readonly List<Guid> _historyJobs = new List<Guid>();
                /// <summary>
                /// Duplicates are ignored, so a job found by several matching frames is listed
                /// once.
                /// </summary>
                public void AddHistoryJob(Guid id)
                {
                    if (!_historyJobs.Contains(id))
                    {
                        _historyJobs.Add(id);
                    }
                }

                #region IHelperEvaluationResult Members

                bool IHelperEvaluationResult.IsReferenced
                {
                    get { return _isReferenced; }
                }

                /// <summary>
                /// Wraps the name in parentheses for appending to the error message, or yields an
                /// empty string when no name was found.
                /// </summary>
                string IHelperEvaluationResult.GetReferenceInfo()
                {
                    if (!string.IsNullOrEmpty(_lastReferenceInfo))
                    {
                        return "(" + _lastReferenceInfo + ")";
                    }

                    return string.Empty;
                }

                IEnumerable<Guid> IHelperEvaluationResult.HistoryJobReferenced
                {
                    get { return _historyJobs; }
                }


                #endregion
            }

            /// <summary>
            /// check if Power DB or Power DB & Job Ids
            /// </summary>
            protected enum KindOfCheck
            {
                /// <summary>
                /// DBCheck and XMLCheck query _tableName directly. JobDbCheck uses the ExtraDAL job
                /// query, and JobXmlCheck loads job rows or, with a substitution, frame rows and
                /// applies the history handling.
                /// </summary>
                DBCheck = 0,
                XMLCheck = 1,
                JobDbCheck = 2,
                JobXmlCheck = 3
            }

            /// <summary>
            /// DbField means candidate IDs come from the substitution table instead of the removed
            /// ID.
            /// </summary>
            private enum SubstituteCheck
            {
                No = 0,
                DbField = 1
            }
        }
    }
}
