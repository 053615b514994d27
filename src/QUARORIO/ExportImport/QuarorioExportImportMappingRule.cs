/*
 * Moves channel mapping rule sets between the database and export files as one kind of
 * export/import task. For export, the rules in ChannelMappingRules are taken one by one as the
 * current entity and written to the resource XML. For import, each resource XML becomes a new
 * current rule, which is added to the same list, compared with the stored sets and given a compare
 * result. The save step then writes every rule whose result is chosen, updating a stored set with
 * the same ID or adding a new one. The current-entity field is the state all the hooks share.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.Shared.Tools.ExportImportTool;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// QuarorioExportImportTask object used to import/export channel mapping rule sets (with the
    /// workflow that uses them, or on their own).
    /// </summary>
    public class QuarorioExportImportMappingRule : QuarorioCpBaseExportImportTask, IExportImportMappingRule
    {
        /// <summary>
        /// Holds the rules to export, and during import the rules deserialized so far; the save
        /// step looks rules up here by ID.
        /// </summary>
        private List<ChannelMappingRuleEntity> _channelMappingRules = new List<ChannelMappingRuleEntity>();
        /// <summary>
        /// The rule being serialized or deserialized; the ID, XML and compare hooks all read this
        /// field.
        /// </summary>
        private ChannelMappingRuleEntity _channelMappingRule;
        private Guid _workflowId = Guid.Empty;

        public List<ChannelMappingRuleEntity> ChannelMappingRules
        {
            get { return _channelMappingRules; }
            // Setting a non-null list also updates NumberOfEntitiesForExport to its count.
            set
            {
                _channelMappingRules = value;
                if (_channelMappingRules != null)
                {
                    NumberOfEntitiesForExport = _channelMappingRules.Count;
                }
            }
        }

        /// <summary>
        /// The workflow the rule set is imported with, if any.
        /// </summary>
        public Guid WorkflowId
        {
            get { return _workflowId; }
            set { _workflowId = value; }
        }

        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.ChannelMappingRule; }
        }

        public QuarorioExportImportMappingRule(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            Password = string.Empty;
        }

        protected override Guid SerializationDeserializationGetID()
        {
            // Returns the ID of the current rule, so the current entity must have been selected or
            // created first.
            return _channelMappingRule.ID;
        }

        protected override void SerializationSetCurrentEntity()
        {
            // Picks the rule at the base class's current index, which must lie within the list.
            _channelMappingRule = _channelMappingRules[_currentEntityIndex];
        }

        protected override void SerializationGetXml()
        {
            // With no current rule the resource XML is left as it was; a failure to load the
            // rule's XML goes to HandleSerializationGetXmlExcpetion instead of leaving this
            // method.
            if (_channelMappingRule != null)
            {
                try
                {
                    _resourceXml.LoadXml(_channelMappingRule.GetXml());
                }
                catch (Exception exception)
                {
                    HandleSerializationGetXmlExcpetion(exception);
                }
            }
        }

        protected override void DeserializationCreateObject()
        {
            // After an abort no rule is created, and the current field keeps the previous rule.
            if (!_aborted)
            {
                _channelMappingRule = new ChannelMappingRuleEntity();

                // SetXml returning false ends the import with an XmlNotValid error; the progress
                // message is reported only for a rule that parsed.
                if (!_channelMappingRule.SetXml(_resourceXml.InnerXml))
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.XmlNotValid, string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.ChannelMappingRule));
                }
                OnJobChanged(string.Format(QuarorioExportImportResource.QuarorioExportImportProgressBar_ObjectDeserialized, QuarorioExportImportResource.ChannelMappingRule), QuarorioExportImportMessageType.Regular);
            }
        }

        protected override void DeserializationAddCurrentInListOfImported()
        {
            // Each ID is kept once.
            if (_channelMappingRules.Find(cmr => cmr.ID == _channelMappingRule.ID) == null)
            {
                // The first rule read for an ID wins; a later one with the same ID is dropped even
                // if its content differs.
                _channelMappingRules.Add(_channelMappingRule);
            }
        }

        /// <summary>
        /// Only results marked DoImport are saved, unless ImportAsReference is set, in which case
        /// every result is; a result whose ID matches no rule in the list is passed over.
        /// </summary>
        protected override void SaveEntityToColorProof()
        {
            try
            {
                // One try covers the whole loop, so the first failure ends the save and later
                // results are not written.
                foreach (var compareResult in QuarorioImportCompareResults)
                {
                    if (compareResult.DoImport || ImportAsReference)
                    {
                        var channelMappingRule = _channelMappingRules.Find(cmr => cmr.ID == compareResult.DataTypeID);

                        if (channelMappingRule != null)
                        {
                            XmlDocument channelMappingRuleDocument = new XmlDocument();
                            // The rule is serialized again because the database calls take an
                            // XmlDocument.
                            channelMappingRuleDocument.LoadXml(channelMappingRule.GetXml());

                            // An existing rule set with this ID is overwritten, else the rule set is added.
                            if (ExportImportSystem.SystemDB.DBCommon.GetChannelMappingRuleSet(channelMappingRule.ID) != null)
                            {
                                ExportImportSystem.SystemDB.DBCommon.UpdateChannelMappingRuleSet(channelMappingRuleDocument);
                            }
                            else
                            {
                                ExportImportSystem.SystemDB.DBCommon.AddChannelMappingRuleSet(channelMappingRuleDocument);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, as for the other rule sets.
                Logging.LogException(ex);
            }
        }

        protected override void DeserializeCompareDataTypeInstance()
        {
            // Builds one compare result for the current rule and appends it to
            // QuarorioImportCompareResults, which the save step reads. Import starts as possible
            // and is ruled out only for an identical stored set.
            IQuarorioImportCompareResult compareResult = new ComparerClasses.QuarorioImportCompareResult();
            compareResult.DataTypeID = _channelMappingRule.ID;
            compareResult.ImportDataType = ImportDataType.ChannelMappingRule;
            compareResult.ImportDataTypeName = _channelMappingRule.Name;
            compareResult.ImportPossible = true;

            // An existing rule set is looked up by ID; one with the same name but another ID leads
            // to a rename.
            ChannelMappingRuleEntity target = ExportImportSystem.SystemDB.DBCommon.GetChannelMappingRuleSet(_channelMappingRule.ID);

            if (target != null)
            {
                // Example: the incoming rule has ID A and name X, and the database holds A as Y
                // and another set B as X. The incoming rule is then renamed Y, the name its stored
                // set already has, so the update cannot clash with B.
                ChannelMappingRuleEntity sameName = ExportImportSystem.SystemDB.DBCommon.GetChannelMappingRuleSet(_channelMappingRule.Name);
                if (sameName != null && sameName.ID != target.ID)
                {
                    _channelMappingRule.Name = target.Name;
                }

                List<KeyValuePair<string, string>> diffs;
                // The comparison runs after that rename, so a name taken over from the stored set
                // shows no difference; null differences become an empty list.
                int compareOutcome = ComparerFactory.Instance.CreateChannelMappingRuleComparer().CompareTo(_channelMappingRule, target, out diffs);
                compareResult.DataTypeDifferences = diffs ?? new List<KeyValuePair<string, string>>();

                // Any outcome other than Equal offers an overwrite, while an identical stored set
                // leaves nothing to import.
                if (compareOutcome != (int)ComparerClasses.Constants.QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
                {
                    compareResult.OverwritePossible = true;
                    compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                }
                else
                {
                    compareResult.OverwritePossible = false;
                    compareResult.ImportPossible = false;
                    compareResult.ImportMessage = CreateIdenticalItemMessage();
                }
            }
            else
            {
                // Reached when no set has this ID, so the rule would be added and its name must be
                // free.
                bool renamed = false;
                bool firstIteration = true;
                // First clash appends the Imported suffix; later clashes increment it.
                while (ExportImportSystem.SystemDB.DBCommon.GetChannelMappingRuleSet(_channelMappingRule.Name) != null)
                {
                    // Example: if the name is taken, the rule is first tried as its name plus the
                    // Imported suffix; if that is taken too, GetNameWithIncrementedSufix changes
                    // it again on each pass until the database finds no set with that name.
                    if (firstIteration)
                    {
                        _channelMappingRule.Name = _channelMappingRule.Name + QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                        firstIteration = false;
                    }
                    else
                    {
                        _channelMappingRule.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_channelMappingRule.Name);
                    }
                    // The shown name follows every change, so the result reports the name the rule
                    // will be saved under.
                    compareResult.ImportDataTypeName = _channelMappingRule.Name;
                    renamed = true;
                }

                if (renamed)
                {
                    compareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                    compareResult.Renamed = true;
                }
                else
                {
                    compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                }
            }

            // Every path reaches here, so each deserialized rule gets exactly one result.
            QuarorioImportCompareResults.Add(compareResult);
        }
    }
}
