/*
 * Implements the IDbCommon members of DbLocal by passing each call to a table accessor or by
 * building a QUARORIOTable select or update directly. Reads open a read-only access inside
 * TransactionRepeater.Run and turn the accessor's output into XML, lists or flags. Writes go
 * through RunModify, which commits only when the change reports success. RunRead and RunModify at
 * the end are the two shared paths, and most members are one-line wrappers around them. Printers,
 * units and entity lookups are passed on without a database access of their own here.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db
{
    /// <summary>
    /// The IDbCommon/IDbCommon2 members of DbLocal that hand on to the table accessors: each call
    /// reads with a read-only access of its own, or writes in a transaction of its own that is
    /// committed only when the accessor succeeds.
    /// </summary>
    public abstract partial class DbLocal
    {
        /// <summary>
        /// Read from the factory's adaption on every call, so it always follows the adaption the
        /// factory currently holds.
        /// </summary>
        public bool UseLegacySql
        {
            get { return Factory.Adaption.UseLegacySql; }
        }

        #region DbInfo

        public bool ReadDbInfo(string id, string key, out string value)
        {
            // The out value is filled through the lambda's own out parameter, because a lambda
            // cannot capture an out parameter of its enclosing method.
            return TransactionRepeater.Run<bool, string>(false, out value, (out string localValue) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return DbUtil.ReadInfo(selector, _pathTranslator, id, key, out localValue);
            });
        }

        public bool ReadAllDetails(string key, out IDictionary<string, string> details, out IDictionary<Guid, string> ids)
        {
            // Same pattern with two out values: details and ids both come from the one
            // DbUtil.ReadAllDetails call on the same read-only access.
            return TransactionRepeater.Run<bool, IDictionary<string, string>, IDictionary<Guid, string>>(false, out details, out ids,
                (out IDictionary<string, string> localDetails, out IDictionary<Guid, string> localIds) =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                        return DbUtil.ReadAllDetails(selector, _pathTranslator, key, out localDetails, out localIds);
                });
        }

        public bool ReadAllTitles(out List<string> titles)
        {
            return TransactionRepeater.Run<bool, List<string>>(false, out titles, (out List<string> localTitles) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return DbUtil.ReadAllTitles(selector, out localTitles);
            });
        }

        public bool WriteDbInfo(string id, string key, string value)
        {
            // When WriteInfo returns false, the accessor is disposed without Commit, so the value
            // is never committed.
            return RunModify(accessor => DbUtil.WriteInfo(accessor, id, key, value));
        }

        #endregion

        #region Types and patterns

        public bool GetNativeTypes(ref string typesXML)
        {
            // The accessor's out XML is mapped to null on failure, so RunRead can tell a failure
            // from an answer; typesXML then keeps its old value.
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetNativeTypes(selector, out xml) ? xml : null; });
        }

        public bool GetImageTypes(ref string typesXML)
        {
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetImageTypes(selector, out xml) ? xml : null; });
        }

        public bool GetImageTypesForPattern(Guid patternID, ref string typesXML)
        {
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetImageTypesForPattern(selector, patternID, out xml) ? xml : null; });
        }

        public bool GetPatterns(ref string patternsXML)
        {
            return RunRead(ref patternsXML, selector => { string xml; return DbPattern.GetPatterns(selector, out xml) ? xml : null; });
        }

        public bool GetPatternsForImageType(Guid imageTypeID, ref string patternsXML)
        {
            // Passing the image-type ID selects the DbPattern.GetPatterns overload that takes it.
            return RunRead(ref patternsXML, selector => { string xml; return DbPattern.GetPatterns(selector, imageTypeID, out xml) ? xml : null; });
        }

        #endregion

        #region Channel mapping rules

        public bool GetChannelMapingRuleSets(ref string channelMappingRulesXML)
        {
            // This accessor takes a ref string, so xml starts as null and is returned only when
            // the call reports success.
            return RunRead(ref channelMappingRulesXML, selector => { string xml = null; return ChannelMapingRulesAccess.GetChannelMapingRuleSets(selector, ref xml) ? xml : null; });
        }

        public bool GetSingleChannelMapingRuleSet(Guid id, ref string channelMappingRulesXML)
        {
            return RunRead(ref channelMappingRulesXML, selector => { string xml = null; return ChannelMapingRulesAccess.GetSingleChannelMapingRuleSet(selector, id, ref xml) ? xml : null; });
        }

        public bool AddChannelMappingRuleSet(XmlDocument channelMappingRuleXML)
        {
            // The XmlDocument is handed to the accessor as it is. The rule set is committed only
            // when AddChannelMappingRuleSet returns true.
            return RunModify(accessor => ChannelMapingRulesAccess.AddChannelMappingRuleSet(accessor, channelMappingRuleXML));
        }

        public bool RemoveChannelMappingRuleSet(Guid id)
        {
            return RunModify(accessor => ChannelMapingRulesAccess.RemoveChannelMappingRuleSet(accessor, id));
        }

        public bool UpdateChannelMappingRuleSet(XmlDocument channelMappingRuleXML)
        {
            return RunModify(accessor => ChannelMapingRulesAccess.UpdateChannelMappingRuleSet(accessor, channelMappingRuleXML));
        }

        #endregion

        #region Smart hotfolder rules

        public bool GetSmartHotfolderRuleSets(ref string smartHotfolderRulesXML)
        {
            // Smart hotfolder rule reads use the same ref-string mapping as the channel mapping
            // rules above.
            return RunRead(ref smartHotfolderRulesXML, selector => { string xml = null; return SmartHotfolderRulesAccess.GetSmartHotfolderRuleSets(selector, ref xml) ? xml : null; });
        }

        public bool GetSingleSmartHotfolderRuleSet(Guid id, ref string smartHotfolderRulesXML)
        {
            return RunRead(ref smartHotfolderRulesXML, selector => { string xml = null; return SmartHotfolderRulesAccess.GetSingleSmartHotfolderRuleSet(selector, id, ref xml) ? xml : null; });
        }

        public bool AddSmartHotfolderRuleSet(XmlDocument smartHotfolderRuleXML)
        {
            return RunModify(accessor => SmartHotfolderRulesAccess.AddSmartHotfolderRuleSet(accessor, smartHotfolderRuleXML));
        }

        public bool RemoveSmartHotfolderRuleSet(Guid id)
        {
            return RunModify(accessor => SmartHotfolderRulesAccess.RemoveSmartHotfolderRuleSet(accessor, id));
        }

        public bool UpdateSmartHotfolderRuleSet(XmlDocument smartHotfolderRuleXML)
        {
            return RunModify(accessor => SmartHotfolderRulesAccess.UpdateSmartHotfolderRuleSet(accessor, smartHotfolderRuleXML));
        }

        public bool IfExistRuleWithSameName(string name)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return SmartHotfolderRulesAccess.IsExistRuleWithSameName(selector, name);
            });
        }

        #endregion

        #region FTP hotfolder jobs and remote sites

        public bool GetJobsInFTPHotfolder(ref string jobsInFtpHotfolderXML)
        {
            // The FTP hotfolder job list comes back as one XML string. An accessor failure maps to
            // null, so the method returns false and the ref value keeps what the caller passed in.
            return RunRead(ref jobsInFtpHotfolderXML, selector => { string xml = null; return JobInFTPHotfolderAccess.GetJobsInFTPHotfolder(selector, ref xml) ? xml : null; });
        }

        public bool UpdateJobInFTPHotfolder(string jobInFtpHotfolderXML, bool isUpdate)
        {
            // isUpdate is passed to the accessor unchanged. The commit still depends only on the
            // accessor's return value.
            return RunModify(accessor => JobInFTPHotfolderAccess.UpdateJobInFTPHotfolder(accessor, jobInFtpHotfolderXML, isUpdate));
        }

        public bool RemoveJobInFTPHotfolder(Guid id)
        {
            return RunModify(accessor => JobInFTPHotfolderAccess.RemoveJobInFTPHotfolder(accessor, id));
        }

        public bool GetRemoteSites(ref string remoteSitesXML)
        {
            return RunRead(ref remoteSitesXML, selector => { string xml = null; return RemoteSitesAccess.GetRemoteSites(selector, ref xml) ? xml : null; });
        }

        public bool UpdateRemoteSite(string remoteSiteXML, bool isUpdate)
        {
            return RunModify(accessor => RemoteSitesAccess.UpdateRemoteSite(accessor, remoteSiteXML, isUpdate));
        }

        public bool RemoveRemoteSite(Guid id)
        {
            return RunModify(accessor => RemoteSitesAccess.RemoveRemoteSite(accessor, id));
        }

        #endregion

        #region Entity conversion rules

        public bool GetEntityConversionRules(out string entityConversionRulesXml)
        {
            // The accessor returns a result object. Only its Succeeded flag is passed on, so any
            // user message it carries is dropped here.
            return TransactionRepeater.Run<bool, string>(false, out entityConversionRulesXml, (out string xml) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return EntityConversionRules.GetEntityConversionRules(selector, out xml).Succeeded;
            });
        }

        public bool GetEntityConversionRelationRules(out string entityConversionRelationRulesXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out entityConversionRelationRulesXml, (out string xml) =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return EntityConversionRules.GetEntityConversionRelationRules(selector, out xml).Succeeded;
            });
        }

        #endregion

        #region Units, workflows and hotfolders

        public bool GetUnits(ref string unitsXML)
        {
            // Built in memory from UnitHlp.AllUnits with no database access, so this overload
            // always returns true.
            unitsXML = UnitsXmlTool.GetUnitsXml(UnitHlp.AllUnits);
            return true;
        }

        public IEnumerable<UnitEntry> GetUnits()
        {
            // Returns the same UnitHlp.AllUnits sequence the XML overload uses, without converting
            // it.
            return UnitHlp.AllUnits;
        }

        public List<WorkflowLight> GetWorkflowDefsOptimized()
        {
            // The work is done by the overload that takes the selector, inside this read-only
            // access.
            return TransactionRepeater.Run<List<WorkflowLight>>((List<WorkflowLight>)null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return GetWorkflowDefsOptimized(selector);
            });
        }

        public bool GetWorkflows(ref string workflowsXML)
        {
            return RunRead(ref workflowsXML, selector => { string xml; return _workflowAccessor.GetWorkflowElements(selector, UnitHlp, out xml) ? xml : null; });
        }

        public bool GetHotfolders(ref string hotfoldersXML)
        {
            // Hotfolders use the same GetWorkflowElements call as workflows, but on
            // _hotfolderAccessor.
            return RunRead(ref hotfoldersXML, selector => { string xml; return _hotfolderAccessor.GetWorkflowElements(selector, UnitHlp, out xml) ? xml : null; });
        }

        public bool GetWorkflow(Guid workflowID, out string workflowXML)
        {
            // An out parameter must be assigned before it can be passed by ref. workflowXML
            // therefore starts empty and stays empty when the read fails.
            workflowXML = string.Empty;
            return RunRead(ref workflowXML, selector => { string xml; return _workflowAccessor.GetWorkflowElement(selector, UnitHlp, workflowID, out xml) ? xml : null; });
        }

        public bool GetHotfolder(Guid hotfolderID, ref string hotfolderXML)
        {
            return RunRead(ref hotfolderXML, selector => { string xml; return _hotfolderAccessor.GetWorkflowElement(selector, UnitHlp, hotfolderID, out xml) ? xml : null; });
        }

        #endregion

        #region Printers, jobs and maintenance

        public bool GetPrinter(Guid printerID, ref string printerXML)
        {
            // The printer members forward to Core without opening a database access here.
            return Core.GetPrinter(printerID, ref printerXML);
        }

        public bool GetPrinters(ref string printerXML)
        {
            return Core.GetAllPrinters(ref printerXML);
        }

        public bool RemovePrinter(Guid printerID)
        {
            return Core.RemovePrinter(printerID);
        }

        public bool SetOutputStatus(Guid outputID, int outputStatus, string outputMessage)
        {
            return Core.SetOutputStatus(outputID, outputStatus, outputMessage);
        }

        public bool SetJobState(Guid jobID, int jobState, string stateMessage)
        {
            // The SetJobState overload that takes the accessor does the work inside this method's
            // own transaction.
            return RunModify(accessor => SetJobState(accessor, jobID, jobState, stateMessage));
        }

        public bool SetJobStateWithUserAction(Guid jobID, int jobState, int waitForUserActionUseCase, string stateMessage)
        {
            // waitForUserActionUseCase is passed unchanged to the accessor overload.
            return RunModify(accessor => SetJobStateWithUserAction(accessor, jobID, jobState, waitForUserActionUseCase, stateMessage));
        }

        public bool AllowToRemove(string tableIdentifier, Guid itemId)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                // Only the supervisor's Succeeded flag is returned; its message is not.
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return SystemSupervisor.AllowToRemove(selector, tableIdentifier, itemId).Succeeded;
            });
        }

        public bool CleanDBForRestore()
        {
            // The restore cleanup runs in one transaction and is committed only when it reports
            // success.
            return RunModify(accessor => SystemRestore.SystemRestoreHelper.CleanDBForRestore(accessor));
        }

        public bool ClearRipProtocolTable()
        {
            return RunModify(accessor =>
            {
                // ClearRipProtocolTable gives no result, so the lambda reports success and the
                // transaction is committed whenever the call does not throw.
                RipRelated.RipLoadBalancer.ClearRipProtocolTable(accessor);
                return true;
            });
        }

        #endregion

        #region Channel mapping rule entities, file settings, previews and strips

        public QUARORIO.CPTypes.Classes.ChannelMappingRuleEntity GetChannelMappingRuleSet(Guid id)
        {
            // Served by DBEntitiesInternal, with no read-only access opened here.
            return DBEntitiesInternal.ChannelMappingRules.Get(id);
        }

        public QUARORIO.CPTypes.Classes.ChannelMappingRuleEntity GetChannelMappingRuleSet(string name)
        {
            return DBEntitiesInternal.ChannelMappingRules.Get(name);
        }

        public string GetDbFileSettings()
        {
            // GetDbFileSettings is given the factory itself, not an access opened here.
            return ManagedDbEntities.GetDbFileSettings(Factory);
        }

        public bool SetPreview(Guid imageID, byte[] data, int size)
        {
            return RunModify(accessor => PreviewTools.SetPreview(accessor, imageID, data, size));
        }

        public bool SetStrips(string stripsXML)
        {
            return RunModify(accessor => PreviewTools.SetStrips(accessor, _pathTranslator, stripsXML));
        }

        public bool GetStrips(ref string stripsXML)
        {
            // xml starts empty rather than null because the accessor takes it by ref. It is still
            // mapped to null when GetStrips fails.
            return RunRead(ref stripsXML, selector => { string xml = string.Empty; return StripTools.GetStrips(selector, _pathTranslator, ref xml) ? xml : null; });
        }

        public bool UseScreeningParametersFromFrame(Guid jobId)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return JobTree.FrameDbUtil.UseScreeningParametersFromFrame(selector, jobId);
            });
        }

        #endregion

        #region Job state, name and priority

        public bool GetPrintStatus(Guid jobID, ref int status, ref string stateMessage)
        {
            // The lambda always returns true once GetCurrentJobState has run. The state enum is
            // cast to int for the caller.
            return TransactionRepeater.Run(false, ref status, ref stateMessage, delegate (ref int localStatus, ref string localMessage)
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    localStatus = (int)JobTree.JobDbUtil.GetCurrentJobState(selector, jobID, ref localMessage);
                return true;
            });
        }

        public void GetJobState(Guid jobID, ref QUARORIO.CPTypes.PrintStatus state, ref string stateMessage)
        {
            // No result is returned, so callers learn the outcome only through the ref values that
            // GetState sets.
            TransactionRepeater.Run(TransactionRepeater.SupressException, ref state, ref stateMessage,
                delegate (ref QUARORIO.CPTypes.PrintStatus localState, ref string localStateMessage)
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                        JobTree.JobDbUtil.GetState(selector, jobID, out localState, ref localStateMessage);
                });
        }

        public bool SetJobName(Guid jobID, string jobName)
        {
            // The Succeeded flag of the write result decides whether the name change is committed.
            return RunModify(accessor => JobTree.JobDbUtil.WriteJobName(accessor, jobID, jobName).Succeeded);
        }

        public bool SetJobPriority(Guid jobID, int jobPriority)
        {
            return RunModify(accessor => JobTree.JobDbUtil.WriteJobPriority(accessor, jobID, jobPriority).Succeeded);
        }

        public bool SetJobExportedStatus(Guid jobID, bool isExported)
        {
            return RunModify(accessor =>
            {
                // Builds an update of the IsExported column for the Job row whose ID matches
                // jobID.
                var table = new QUARORIOTable("Job");
                table.AddStringColumn("IsExported", isExported);
                table.AddGuidCondition("ID", jobID);
                // An update that matches no row counts as failure, so nothing is committed for an
                // unknown jobID.
                return accessor.Update(table) > 0;
            });
        }

        #endregion

        #region Previews

        public bool GetPreview(Guid imageID, out byte[] data, out int size)
        {
            // Frames and strips both keep their preview in a Preview column, so both go through
            // GetBlob.
            return GetBlob("Frame", imageID, out data, out size);
        }

        public bool GetStripPreview(Guid stripID, out byte[] data, out int size)
        {
            return GetBlob("Strip", stripID, out data, out size);
        }

        /// <summary>
        /// Reads the Preview column of one row; false when the row has no preview.
        /// </summary>
        private bool GetBlob(string tableName, Guid id, out byte[] data, out int size)
        {
            data = TransactionRepeater.Run<byte[]>((byte[])null, () =>
            {
                var table = new QUARORIOTable(tableName);
                table.AddGuidCondition("ID", id);
                table.AddStringColumn("Preview");
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return selector.GetBlobData(table);
            });
            // size always equals the array length. An empty array still counts as a preview, with
            // size 0.
            size = data == null ? 0 : data.Length;
            return data != null;
        }

        #endregion

        #region Printer types

        /// <summary>
        /// The printer types of the installed printers, each once.
        /// </summary>
        public Guid[] GetUsedPrinterTypes()
        {
            // Run is given an empty array as its first argument. The lambda likewise returns an
            // empty array, never null, when the select gives no table.
            return TransactionRepeater.Run<Guid[]>(new Guid[0], () =>
            {
                var table = new QUARORIOTable("Printer");
                table.AddGuidColumn("Type");
                var types = new List<Guid>();
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                using (var ds = selector.Select(table))
                {
                    if (ds == null || ds.Tables.Count == 0)
                        return types.ToArray();
                    var f2M = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // Rows without a type are skipped, and List.Contains drops repeats. Rows
                        // A, null, A, B give [A, B] in the order first seen.
                        if (row.IsNull("Type"))
                            continue;
                        // Each Type value is cast to Guid through the adaption's FieldCast.
                        var type = f2M.Cast<Guid>(row["Type"]);
                        if (!types.Contains(type))
                            types.Add(type);
                    }
                }
                return types.ToArray();
            });
        }

        #endregion

        #region Data source, types, measurement devices and media

        public string DataSource
        {
            get { return Factory.DataSource; }
        }

        public bool GetAllTypes(ref string typesXML)
        {
            return RunRead(ref typesXML, selector => { string xml; return DbFileTypes.GetAllTypes(selector, out xml) ? xml : null; });
        }

        /// <summary>
        /// All measurement devices as &lt;MeasurementDevices&gt; with one &lt;MeasurementDevice&gt;
        /// (ID, Name, Type, IsInternal, SoftwareFilter) per row.
        /// </summary>
        public bool GetMeasurementDevices(ref string measDevXML)
        {
            // The builder returns null only when the select gives no table. An empty table still
            // yields an empty root element and true.
            return RunRead(ref measDevXML, selector =>
            {
                var table = new QUARORIOTable("MeasurementDevice");
                table.AddStringColumn("ID");
                table.AddStringColumn("Name");
                table.AddStringColumn("Type");
                table.AddNumericColumn("IsInternal");
                table.AddNumericColumn("SoftwareFilter");
                var ds = selector.Select(table);
                if (ds == null || ds.Tables.Count == 0)
                    return null;
                var f2M = selector.Adaption.FieldCast.Item1;
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("MeasurementDevices");
                doc.AppendChild(root);
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    XmlElement device = doc.CreateElement("MeasurementDevice");
                    AppendText(device, "ID", f2M.Cast<Guid>(row["ID"]).ToString());
                    AppendText(device, "Name", f2M.Cast<string>(row["Name"]) ?? string.Empty);
                    AppendText(device, "Type", f2M.Cast<string>(row["Type"]) ?? string.Empty);
                    // A null IsInternal or SoftwareFilter is written as false. XmlConvert writes
                    // the lowercase XML forms "true" and "false".
                    AppendText(device, "IsInternal", XmlConvert.ToString(!row.IsNull("IsInternal") && f2M.Cast<bool>(row["IsInternal"])));
                    AppendText(device, "SoftwareFilter", XmlConvert.ToString(!row.IsNull("SoftwareFilter") && f2M.Cast<bool>(row["SoftwareFilter"])));
                    root.AppendChild(device);
                }
                // OuterXml carries no XML declaration, since none is added to the document.
                return doc.OuterXml;
            });
        }

        private static void AppendText(XmlElement parent, string name, string text)
        {
            // The child is created from the parent's own document, because an XmlDocument only
            // accepts nodes created by that document.
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            child.InnerText = text;
            parent.AppendChild(child);
        }

        /// <summary>
        /// The paper types (PaperTypeID) the colour process of the jobs refers to, each once.
        /// </summary>
        public List<Guid> GetMediaUsedInJobs()
        {
            return GetPaperTypesInXmlColumn("Job", "ColorProcessXml");
        }

        /// <summary>
        /// The paper types the printer settings of the workflows refer to, each once.
        /// </summary>
        public List<Guid> GetMediaUsedInWorkflows()
        {
            return GetPaperTypesInXmlColumn("Workflow", "WorkflowXml");
        }

        private List<Guid> GetPaperTypesInXmlColumn(string tableName, string xmlColumn)
        {
            return TransactionRepeater.Run<List<Guid>>(new List<Guid>(), () =>
            {
                var media = new List<Guid>();
                var table = new QUARORIOTable(tableName);
                table.AddStringColumn(xmlColumn);
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(table);
                    if (ds == null || ds.Tables.Count == 0)
                        return media;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        string xml = f2M.Cast<string>(row[xmlColumn]);
                        // Rows with null or empty XML are skipped before parsing.
                        if (string.IsNullOrEmpty(xml))
                            continue;
                        var doc = new XmlDocument();
                        try
                        {
                            doc.LoadXml(xml);
                        }
                        catch (XmlException)
                        {
                            // A row whose XML does not parse is skipped instead of failing the
                            // whole list.
                            continue;
                        }
                        // "//PaperTypeID" matches the element at any depth, so one document can
                        // add several paper types.
                        foreach (XmlNode node in doc.SelectNodes("//PaperTypeID"))
                        {
                            Guid paperType;
                            // Text that is not a GUID, Guid.Empty and repeats are all skipped.
                            // Nodes X, X, Y across the rows give [X, Y].
                            if (Guid.TryParse(node.InnerText, out paperType) && paperType != Guid.Empty && !media.Contains(paperType))
                                media.Add(paperType);
                        }
                    }
                }
                return media;
            });
        }

        #endregion

        #region Standards

        /// <summary>
        /// All proof standards with their details; the pool builds their printer and paper
        /// indexes. Null when the database cannot be read.
        /// </summary>
        public QUARORIO.CP.Standard.Standard[] GetStandards()
        {
            return TransactionRepeater.Run<QUARORIO.CP.Standard.Standard[]>((QUARORIO.CP.Standard.Standard[])null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return StandardRelated.StandardSpotColorDbUtil.ReadStandards(selector, _pathTranslator);
            });
        }

        /// <summary>
        /// All spot colours with their details; null when the database cannot be read.
        /// </summary>
        public QUARORIO.CP.SpotColors.SpotColor[] GetSpotColor()
        {
            return TransactionRepeater.Run<QUARORIO.CP.SpotColors.SpotColor[]>((QUARORIO.CP.SpotColors.SpotColor[])null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return StandardRelated.StandardSpotColorDbUtil.ReadSpotColors(selector);
            });
        }

        /// <summary>
        /// The spot colours with a detail for a calibration set of the printer type.
        /// </summary>
        public QUARORIO.CP.SpotColors.SpotColor[] GetSpotColorsForOutputType(Guid outputTypeID)
        {
            return TransactionRepeater.Run<QUARORIO.CP.SpotColors.SpotColor[]>((QUARORIO.CP.SpotColors.SpotColor[])null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    // Both lists are read in the same read-only access. If either is null, the
                    // whole answer is null.
                    var spotColors = StandardRelated.StandardSpotColorDbUtil.ReadSpotColors(selector);
                    var containers = StandardRelated.StandardSpotColorDbUtil.ReadCaliContainersOfPrinterType(selector, outputTypeID);
                    if (spotColors == null || containers == null)
                        return null;
                    // A spot colour is kept when any of its details names at least one calibration
                    // container of the printer type. With containers {C1}, a colour whose details
                    // list {C2} and {C1, C3} is kept; one with only {C2} is dropped.
                    return Array.FindAll(spotColors, spotColor => Array.Exists(spotColor.GetDetails(),
                        detail => detail.CaliContainerIDs.Exists(containers.Contains)));
                }
            });
        }

        /// <summary>
        /// The ID of the first standard with this name; false when there is none.
        /// </summary>
        public bool GetStandardIdByName(string standardName, ref Guid stdId)
        {
            Guid found = TransactionRepeater.Run<Guid>(Guid.Empty, () =>
            {
                var table = new QUARORIOTable("Standard");
                table.AddStringColumn("ID");
                table.AddStringCondition("Name", standardName);
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(table);
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return Guid.Empty;
                    // Only the first row is used when several standards share the name. The lambda
                    // returns Guid.Empty both for no table and for no row.
                    return selector.Adaption.FieldCast.Item1.Cast<Guid>(ds.Tables[0].Rows[0]["ID"]);
                }
            });
            // Guid.Empty stands for "not found", so stdId keeps its incoming value whenever false
            // is returned.
            if (found == Guid.Empty)
                return false;
            stdId = found;
            return true;
        }

        /// <summary>
        /// ID and name of every standard that is not a temporary step.
        /// </summary>
        public Dictionary<Guid, string> GetStandardNamesForJobCreation()
        {
            return TransactionRepeater.Run<Dictionary<Guid, string>>(new Dictionary<Guid, string>(), () =>
            {
                var names = new Dictionary<Guid, string>();
                var table = new QUARORIOTable("Standard");
                table.AddStringColumn("ID");
                table.AddStringColumn("Name");
                table.AddNumericColumn("TempStep");
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(table);
                    if (ds == null || ds.Tables.Count == 0)
                        return names;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // A null TempStep counts as not temporary. A null name becomes an empty
                        // string, and a repeated ID keeps the last row's name.
                        if (!row.IsNull("TempStep") && f2M.Cast<bool>(row["TempStep"]))
                            continue;
                        names[f2M.Cast<Guid>(row["ID"])] = f2M.Cast<string>(row["Name"]) ?? string.Empty;
                    }
                }
                return names;
            });
        }

        /// <summary>
        /// True when a proof control standard file (path relative, as stored) belongs to a standard
        /// detail that QUARORIO itself created.
        /// </summary>
        public bool IsProofStandardXMLFromQUARORIOStandard(string xmlPath)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    // ExtraDAL builds the query for the adaption in use from the relative path as
                    // it is stored.
                    var ds = selector.Select(ExtraDAL.GetQUARORIOStandardWithXMLPath(selector.Adaption, xmlPath));
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return false;
                    // The query gives a Counter column. Any count above zero means true; an empty
                    // result means false.
                    return Convert.ToInt64(ds.Tables[0].Rows[0]["Counter"]) > 0;
                }
            });
        }

        #endregion

        #region Workflow, hotfolder and job states, strips, application events

        /// <summary>
        /// Workflow.Status holds the WorkflowState by name, as enums are stored.
        /// </summary>
        public bool SetWorkflowStatus(Guid workflowID, int workflowStatus, string stateMessage)
        {
            return RunModify(accessor =>
            {
                var table = new QUARORIOTable("Workflow");
                // The int is cast to WorkflowState and stored by name, so 2 is stored as the name
                // of the member with value 2. A value with no member is stored as its digits.
                table.AddStringColumn("Status", ((QUARORIO.Types.WorkflowState)workflowStatus).ToString());
                table.AddStringColumn("Message", stateMessage ?? string.Empty);
                table.AddGuidCondition("ID", workflowID);
                // Updating no row, as for an unknown workflowID, returns false and commits
                // nothing.
                return accessor.Update(table) > 0;
            });
        }

        public bool GetWorkflowStatus(Guid workflowID, ref int workflowStatus, ref string stateMessage)
        {
            return TransactionRepeater.Run(false, ref workflowStatus, ref stateMessage, delegate (ref int localStatus, ref string localMessage)
            {
                var table = new QUARORIOTable("Workflow");
                table.AddStringColumn("Status");
                table.AddStringColumn("Message");
                table.AddGuidCondition("ID", workflowID);
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    var ds = selector.Select(table);
                    if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return false;
                    var f2M = selector.Adaption.FieldCast.Item1;
                    QUARORIO.Types.WorkflowState status;
                    // Parsing is case-insensitive and also accepts a stored digit string, so
                    // whatever SetWorkflowStatus wrote is read back as the same int. Any other
                    // text returns false.
                    if (!Enum.TryParse(f2M.Cast<string>(ds.Tables[0].Rows[0]["Status"]), true, out status))
                        return false;
                    localStatus = (int)status;
                    // Message comes back as an empty string when the column is null.
                    localMessage = f2M.Cast<string>(ds.Tables[0].Rows[0]["Message"]) ?? string.Empty;
                }
                return true;
            });
        }

        public bool SetHotfolderStatus(Guid hotfolderID, int hotfolderStatus, string stateMessage)
        {
            // hotfolderStatus is passed on as an int; HotfolderTools decides how it is stored.
            return RunModify(accessor => HotfolderTools.SetHotfolderStatus(accessor, hotfolderID, hotfolderStatus, stateMessage));
        }

        bool IDbCommon.SetJobStateWithPutOnHold(Guid jobID, int jobState, bool putOnHold, string stateMessage)
        {
            // Explicit IDbCommon member that forwards to the class's own SetJobStateWithPutOnHold
            // with the same arguments.
            return SetJobStateWithPutOnHold(jobID, jobState, putOnHold, stateMessage);
        }

        bool IDbCommon.SetFrameState(Guid frameID, int frameState, string stateMessage)
        {
            // Forwards to the class's own SetFrameState in the same way.
            return SetFrameState(frameID, frameState, stateMessage);
        }

        public bool ResetJobStateMachine()
        {
            // Always reports true; no result of the reset is checked here.
            DbCommonForPrintService.ResetJobStateMachines();
            return true;
        }

        /// <summary>
        /// Removes a strip the supervisor allows to remove; otherwise errorXml tells why.
        /// </summary>
        public bool RemoveStrip(Guid stripID, out string errorXml)
        {
            return TransactionRepeater.Run<bool, string>(false, out errorXml, (out string error) =>
            {
                // error starts empty so that every path through the lambda assigns the out value.
                error = string.Empty;
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    // The permission check and the delete run on the same transaction, so the
                    // decision and the removal see the same data.
                    var allowed = SystemSupervisor.AllowToRemove(accessor, SystemSupervisorLight.STRIP_TABLE_IDENTIFIER, stripID);
                    if (!allowed.Succeeded)
                    {
                        // errorXml is filled only here. When the delete hits no row, false comes
                        // back with an empty error.
                        error = GetErrorXml(allowed.UserMessage);
                        return false;
                    }
                    var table = new QUARORIOTable("Strip");
                    table.AddGuidCondition("ID", stripID);
                    if (accessor.Delete(table) <= 0)
                        return false;
                    // Commit is reached only when the strip was allowed and a row was deleted.
                    accessor.Commit();
                }
                return true;
            });
        }

        public bool WriteApplicationEvent(string source, string message)
        {
            // source and message are written as one application event in a transaction of its own.
            return RunModify(accessor => DbAppEventHelper.WriteAppEvent(accessor, source, message));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs a read; the reader gives the XML, or null when it fails. The ref value is set only
        /// on success.
        /// </summary>
        protected bool RunRead(ref string xml, Func<IDbReadonly, string> read)
        {
            // Each read opens and disposes its own read-only access inside the lambda.
            string result = TransactionRepeater.Run<string>((string)null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    return read(selector);
            });
            // An empty string from the reader still counts as success; only null counts as
            // failure.
            if (result == null)
                return false;
            xml = result;
            return true;
        }

        /// <summary>
        /// Runs a change in a transaction of its own, committed only when it succeeds.
        /// </summary>
        protected bool RunModify(Func<IDbModify, bool> modify)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify accessor = Factory.BeginTransaction())
                {
                    // On false the accessor is disposed without Commit, so a change that reports
                    // failure is never committed.
                    if (!modify(accessor))
                        return false;
                    accessor.Commit();
                    return true;
                }
            });
        }

        #endregion
    }
}
