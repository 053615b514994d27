/*
 * Exports and imports smart hotfolder rules between XML resources and the system database,
 * handling a list of rules one current rule at a time. On export, SerializationSetCurrentEntity
 * picks the rule at _currentEntityIndex. SerializationGetXml then writes a copy of that rule to
 * _resourceXml, dropping spot sets whose names are not installed. On import, each resource is
 * parsed into _smartHotfolderRule, compared with the database by ID and by name, given one compare
 * result, and kept once per ID in _smartHotfolderRules. SaveEntityToColorProof walks every compare
 * result and writes each selected rule it finds in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.Shared.Tools.ExportImportTool;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
    public class QuarorioExportImportSmartHotfolderRule : QuarorioCpBaseExportImportTask, IExportImportSmartHotfolderRule
    {
        /// <summary>
        /// Holds the rules to export, or the rules collected during import. It starts empty, and
        /// IDs already present are not added again.
        /// </summary>
        private List<SmartHotfolderRuleEntity> _smartHotfolderRules = new List<SmartHotfolderRuleEntity>();
        /// <summary>
        /// The rule currently being serialized or imported. It is set by
        /// SerializationSetCurrentEntity or DeserializationCreateObject and read by the ID, XML and
        /// compare methods.
        /// </summary>
        private SmartHotfolderRuleEntity _smartHotfolderRule;
        private Guid _workflowId = Guid.Empty;

        public List<SmartHotfolderRuleEntity> SmartHotfolderRules
        {
            get { return _smartHotfolderRules; }
            // Assigning null keeps the previous NumberOfEntitiesForExport. A non-null list sets
            // the count to its length.
            set
            {
                _smartHotfolderRules = value;
                if (_smartHotfolderRules != null)
                {
                    NumberOfEntitiesForExport = _smartHotfolderRules.Count;
                }
            }
        }

        public Guid WorkflowId
        {
            get { return _workflowId; }
            set { _workflowId = value; }
        }

        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.SmartHotfolderRule; }
        }

        public QuarorioExportImportSmartHotfolderRule(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, ExportImport.Interfaces.IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            InitData();
        }

        private void InitData()
        {
            Password = string.Empty;
        }

        protected override Guid SerializationDeserializationGetID()
        {
            return _smartHotfolderRule.ID;
        }

        protected override void SerializationSetCurrentEntity()
        {
            // _currentEntityIndex indexes the list directly, so it must be within the list's
            // range.
            _smartHotfolderRule = _smartHotfolderRules[_currentEntityIndex];
        }

        protected override void SerializationGetXml()
        {
            // When no current rule is set, _resourceXml is left unchanged.
            if (_smartHotfolderRule != null)
            {
                try
                {
                    // A spot set counts as installed when at least one of its details is not
                    // marked Deleted. Matching against it below is by name only, using
                    // case-sensitive ordinal string equality.
                    var installedSpotSets = SystemPools.SpotColorPool.Get().Where(x => x.GetDetails().Any(y => y.ActivationStatus != ActivationStatus.Deleted)).Distinct();

                    // Save all XML
                    var smartHotfolderRuleEntity = new SmartHotfolderRuleEntity();
                    // The work is done on a copy made through an XML round trip. The rule held in
                    // the list keeps all its spot sets; only the exported XML loses them.
                    smartHotfolderRuleEntity.SetXml(_smartHotfolderRule.GetXml());

                    var spotSetForRemove = new List<SmartHotfolderRuleDetailSpotSetEntity>();
                    // remove spotsets that dont exist on target system
                    for (var detailIndex = 0; detailIndex < _smartHotfolderRule.RuleMappingDetails.Count; detailIndex++)
                    {
                        // The name test runs on the original rule, but the collected object is the
                        // copy's spot set at the same indexes. This relies on the round trip
                        // keeping details and spot sets in the same order.
                        for (var spotSetIndex = 0; spotSetIndex < _smartHotfolderRule.RuleMappingDetails[detailIndex].SpotSets.Count; spotSetIndex++)
                        {
                            if(!installedSpotSets.Any(installedSpotSet => installedSpotSet.Name.Equals(_smartHotfolderRule.RuleMappingDetails[detailIndex].SpotSets[spotSetIndex].Name)))
                            {
                                spotSetForRemove.Add(smartHotfolderRuleEntity.RuleMappingDetails[detailIndex].SpotSets[spotSetIndex]);
                            }
                        }
                    }

                    // Sets are collected first and removed afterwards, so the index loops above
                    // are not shifted by removals. Each collected set is removed from every detail
                    // of the copy; Remove just returns false where a detail has no matching entry.
                    foreach (var spotSetToRemove in spotSetForRemove)
                    {
                        for (var smartHotfolderRuleEntityIndex = 0; smartHotfolderRuleEntityIndex < smartHotfolderRuleEntity.RuleMappingDetails.Count; smartHotfolderRuleEntityIndex++)
                        {
                            smartHotfolderRuleEntity.RuleMappingDetails[smartHotfolderRuleEntityIndex].SpotSets.Remove(spotSetToRemove);
                        }
                    }

                    // Only the pruned copy reaches the resource document.
                    _resourceXml.LoadXml(smartHotfolderRuleEntity.GetXml());
                }
                catch (Exception exception)
                {
                    HandleSerializationGetXmlExcpetion(exception);
                }
            }
        }

        protected override void DeserializationCreateObject()
        {
            // The whole step is skipped once the task is aborted, leaving _smartHotfolderRule as
            // it was.
            if (!_aborted)
            {
                _smartHotfolderRule = new SmartHotfolderRuleEntity();

                // The document's InnerXml is parsed. A false return from SetXml stops the import
                // with an XmlNotValid error.
                if (!_smartHotfolderRule.SetXml(_resourceXml.InnerXml))
                {
                    throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.XmlNotValid, string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.ChannelMappingRule));
                }
                OnJobChanged(string.Format(QuarorioExportImportResource.QuarorioExportImportProgressBar_ObjectDeserialized, QuarorioExportImportResource.SmartHotfolderRule), CPTypes.Enums.QuarorioExportImportMessageType.Regular);
            }
        }

        protected override void DeserializationAddCurrentInListOfImported()
        {
            // Rules are matched by ID, so importing a rule whose ID is already listed keeps the
            // earlier entry.
            var existingSHFR = _smartHotfolderRules.Find(cmr => cmr.ID == _smartHotfolderRule.ID);
            
            if (existingSHFR == null)
            {
                // Add the current smart hotfolder rule
                _smartHotfolderRules.Add(_smartHotfolderRule);
            }
        }

        protected override void SaveEntityToColorProof()
        {
            try
            {
                // Every compare result is visited, because this task carries many rules. Each
                // result is matched back to its rule by DataTypeID, and a result whose rule is not
                // in the list is skipped. The rule goes to the database as a fresh XmlDocument
                // built from its current XML.
                foreach (var compareResult in QuarorioImportCompareResults)
                {
                    if (compareResult.DoImport || ImportAsReference)
                    {
                        var smartHotfolderRuleEntity = _smartHotfolderRules.Find(cmr => cmr.ID == compareResult.DataTypeID);

                        if (smartHotfolderRuleEntity != null)
                        {
                            XmlDocument smartHotfolderRuleDocument = new XmlDocument();
                            smartHotfolderRuleDocument.LoadXml(smartHotfolderRuleEntity.GetXml());
                            ExportImportSystem.SystemDB.DBCommon.AddSmartHotfolderRuleSet(smartHotfolderRuleDocument);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as an import error; a failure part-way leaves earlier
                // rules saved and later ones unsaved.
                Logging.LogException(ex);
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException, ex.Message);
            }
        }

        /// <summary>
        /// Builds one compare result for the current rule. Missing spot sets are only reported as
        /// progress messages. A rule with the same ID is then checked for overwrite; when none
        /// exists, the import is renamed until its name is unused among all stored rule sets.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            IQuarorioImportCompareResult compareResult = new ComparerClasses.QuarorioImportCompareResult();
            compareResult.DataTypeID = _smartHotfolderRule.ID;
            compareResult.ImportDataType = ImportDataType.SmartHotfolderRule;
            compareResult.ImportDataTypeName = _smartHotfolderRule.Name;
            compareResult.ImportPossible = true;

            SmartHotfolderRuleEntity targetSHFR = null;
            string outputXml = string.Empty;

            #region spotsets checking

            // Spot set checks run only when some detail has spot sets. They never change
            // ImportPossible or OverwritePossible.
            if (_smartHotfolderRule.RuleMappingDetails.Any(detailFromRule => detailFromRule.SpotSets.Count > 0))
            {
                var installedSpotSets = SystemPools.SpotColorPool.Get().Where(x => x.GetDetails().Any(y => y.ActivationStatus != ActivationStatus.Deleted)).Distinct();

                // With some spot sets installed, each missing one is reported per occurrence, so a
                // name used in two details is reported twice. With none installed, the else branch
                // reports each distinct assigned name once.
                if (installedSpotSets != null && installedSpotSets.Count() > 0)
                {
                    // Ensure all spot set in each row of every mapping rule exist in the targetted system.
                    foreach (var ruleMappingDetailsEntity in _smartHotfolderRule.RuleMappingDetails)
                    {
                        foreach (var spotSetEntityFromImportedRule in ruleMappingDetailsEntity.SpotSets)
                        {
                            if (!installedSpotSets.Any(installedSpotSet => installedSpotSet.Name.Equals(spotSetEntityFromImportedRule.Name)))
                            {
                                // the spot set (which are defined in the imported shfr) does not exist in the target system
                                OnJobChanged(string.Format(Localized.Resources.Properties.Resources.SmartHotfolderRule_Import_NoSpotSetInDB, spotSetEntityFromImportedRule.Name), CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                            }
                        }
                    }
                }
                else
                {
                    List<string> spotSetNames = new List<string>();
                    foreach (var detail in _smartHotfolderRule.RuleMappingDetails)
                    {
                        foreach (var spotSetAssigned in detail.SpotSets)
                        {
                            if (!spotSetNames.Contains(spotSetAssigned.Name))
                            {
                                spotSetNames.Add(spotSetAssigned.Name);
                            }
                        }
                    }

                    foreach (var spotSetname in spotSetNames)
                    {
                        OnJobChanged(string.Format(Localized.Resources.Properties.Resources.SmartHotfolderRule_Import_NoSpotSetInDB, spotSetname), CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                    }
                }
            }

            #endregion spotsets checking

            // get single smart hotfolder rule set
            outputXml = string.Empty;
            // The ref string receives the stored rule's XML. A false return means no rule with
            // this ID exists in the target, so targetSHFR stays null and the new-item path runs.
            if (ExportImportSystem.SystemDB.DBCommon.GetSingleSmartHotfolderRuleSet(_smartHotfolderRule.ID, ref outputXml))
            {
                targetSHFR = new SmartHotfolderRuleEntity();
                targetSHFR.SetXml(outputXml);
            }

            // get all smart hotfolder rule sets
            var allRulesets = GetAllRulesets();

            // if target SHFR exist, then do a validation of the imported one
            if (targetSHFR != null)
            {
                // Exact, case-sensitive name match against the snapshot. It can return a different
                // rule than the one found by ID.
                var existingImportedShfr = allRulesets.FirstOrDefault(x => x.Name.Equals(_smartHotfolderRule.Name));
                if (existingImportedShfr != null && existingImportedShfr.Name != targetSHFR.Name)
                {
                    // When having identical content (SHFR) but having different name, 
                    // do not change the existing SHFR name.
                    // Give the imported shfr the same name of the shfr in the target system. 
                    _smartHotfolderRule.Name = targetSHFR.Name;
                }

                // compare the imported and targeted SHFR, and get the list of differences
                List<KeyValuePair<string, string>> diffs;
                // The comparer's return value is cast to QuarorioCompareResult. The differences
                // list is stored whatever the outcome.
                ComparerClasses.Constants.QuarorioComparerConstantsEnums.QuarorioCompareResult compareResultOutcome = (ComparerClasses.Constants.QuarorioComparerConstantsEnums.QuarorioCompareResult)ComparerFactory.Instance.CreateSmartHotfolderRuleComparer().CompareTo(_smartHotfolderRule, targetSHFR, out diffs);

                compareResult.DataTypeDifferences = diffs;

                // Only a NotEqual outcome can overwrite; any other outcome is treated as
                // identical and blocks import.
                if (compareResultOutcome == ComparerClasses.Constants.QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual)
                {
                    List<Guid> selectedShfrList = new List<Guid>();
                    selectedShfrList.Add(_smartHotfolderRule.ID);
                    // Overwrite is refused while any hotfolder uses this rule. Both import and
                    // overwrite are turned off, and the hotfolder names are posted joined with ",
                    // ". For example, hotfolders A and B give "A, B".
                    string[] hotfoldersUsingRules = GetHotfolderUsingSelectedSmartHotfolderRules(selectedShfrList).ToArray();
                    
                    if (hotfoldersUsingRules.Length == 0)
                    {
                        // mark that overwrite is possible and display the message
                        compareResult.OverwritePossible = true;
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                    }
                    else
                    {
                        compareResult.ImportPossible = false;
                        compareResult.OverwritePossible = false;
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwriteNotPossible;
                        var hotfoldersStr = new System.Text.StringBuilder();
                        for (int i = 0; i < hotfoldersUsingRules.Length; i++)
                        {
                            hotfoldersStr.Append(hotfoldersUsingRules[i]);
                            if (i != hotfoldersUsingRules.Length - 1)
                            {
                                hotfoldersStr.Append(", ");
                            }
                        }
                        string message = string.Format("{0} {1}"
                                                        , Localized.Resources.Properties.Resources.ChannelMappingRule_DeleteWarningLabel
                                                        , string.Format(Localized.Resources.Properties.Resources.SmartHotfolderRule_ImportNotAllowed, hotfoldersStr.ToString()));
                        OnJobChanged(message, CPTypes.Enums.QuarorioExportImportMessageType.Regular);
                    }
                }
                else
                {
                    // mark that overwrite is NOT possible and display the message
                    compareResult.OverwritePossible = false;

                    compareResult.ImportPossible = false;
                    compareResult.ImportMessage = CreateIdenticalItemMessage();
                }
            }
            // if target SHFR do not exist, then do a validation of the imported one
            else
            {
                // Compare the name of the imported SHFR into the list of names of existing ones
                // Otherwise, if not exists, import as new item

                bool renamed = false;
                bool firstIteration = true;
                // Each check reruns Any over the snapshot. The first clash appends the Imported
                // suffix, and later clashes pass the current name to GetNameWithIncrementedSufix,
                // until the name is absent from the snapshot.
                while (allRulesets.Any(x => x.Name.Equals(_smartHotfolderRule.Name)))
                {
                    if (firstIteration)
                    {
                        // append the 'Imported' tag on the name of the imported SHFR
                        _smartHotfolderRule.Name = _smartHotfolderRule.Name + QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                        compareResult.ImportDataTypeName = _smartHotfolderRule.Name; // just for displaying purpose
                        firstIteration = false;
                    }
                    else
                    {
                        // rename to something else with a running number
                        _smartHotfolderRule.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_smartHotfolderRule.Name);
                        compareResult.ImportDataTypeName = _smartHotfolderRule.Name; // just for displaying purpose
                    }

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

            // The list is created on first use, so each call appends one result per rule to
            // whatever is already there.
            if (QuarorioImportCompareResults == null)
            {
                QuarorioImportCompareResults = new List<IQuarorioImportCompareResult>();
            }

            QuarorioImportCompareResults.Add(compareResult);
        }

        private List<string> GetHotfolderUsingSelectedSmartHotfolderRules(List<Guid> selectedRuleSets)
        {
            List<string> hotfolders = new List<string>();
            foreach (Guid colorManagementResourseSetID in selectedRuleSets)
            {
                // Names are concatenated for all given IDs, so a hotfolder using several of those
                // rules appears once per rule.
                hotfolders.AddRange(SystemPools.HotfolderPool.InUseSmartHotfolderRule(colorManagementResourseSetID));
            }
            return hotfolders;
        }

        private IList<SmartHotfolderRuleEntity> GetAllRulesets()
        {
            List<SmartHotfolderRuleEntity> smartHotfolderRuleEntities = new List<SmartHotfolderRuleEntity>();
            string outputXml = string.Empty;
            // Returns an empty list when the database call returns false or no
            // SmartHotfolderRules/SmartHotfolderRuleEntity nodes exist. Nodes whose SetXml returns
            // false are dropped, so they take no part in the name checks.
            if (ExportImportSystem.SystemDB.DBCommon.GetSmartHotfolderRuleSets(ref outputXml))
            {
                XmlDocument shfrSetDoc = new XmlDocument();
                shfrSetDoc.LoadXml(outputXml);
                var impersonatedRuleNodes = shfrSetDoc.SelectNodes("SmartHotfolderRules/SmartHotfolderRuleEntity");
                if (impersonatedRuleNodes != null && impersonatedRuleNodes.Count > 0)
                {
                    foreach (XmlNode impersonatedRuleNode in impersonatedRuleNodes)
                    {
                        var impersonatedRule = new SmartHotfolderRuleEntity();
                        if (impersonatedRule.SetXml(impersonatedRuleNode.OuterXml))
                        {
                            smartHotfolderRuleEntities.Add(impersonatedRule);
                        }
                    }
                }
            }

            return smartHotfolderRuleEntities;
        }

        protected override void AddLegacyEntityXmlInContainer(string directoryPath) { }
    }
}
