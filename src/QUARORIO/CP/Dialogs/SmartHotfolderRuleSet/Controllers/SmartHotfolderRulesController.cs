/*
 * Drives the dialog that lists smart hotfolder rule sets. Init loads every rule set from the
 * database as XML into a fresh model and hands it to the view, and the other actions work on that
 * model's rule list and its selected IDs. Add, Duplicate and Edit open the edit dialog with the
 * names of the existing rule sets. Add and Duplicate then re-read the rule set by ID from the
 * database and add it to the list only if it was stored there, keeping the list sorted by name.
 * Init must run before any other action, since only Init creates the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Model;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.CP.Properties;

namespace QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers
{
    public class SmartHotfolderRulesController : ISmartHotfolderRulesController
    {
        private ISmartHotfolderRulesDlg _view;
        /// <summary>
        /// Replaced by a new instance on every Init call, including the one Delete makes after
        /// removing rule sets.
        /// </summary>
        private SmartHotfolderRulesDialogModel _model;
        private ICPSystem _cpSystem;

        /// <summary>
        /// The model is not created here, so Init has to be called before any method that reads
        /// _model.
        /// </summary>
        public SmartHotfolderRulesController(ISmartHotfolderRulesDlg dlg, ICPSystem cpSystem)
        {
            _view = dlg;
            _cpSystem = cpSystem;
        }

        public ICPSystem CpSystem
        {
            get { return _cpSystem; }
            set { _cpSystem = value; }
        }

        public void Add()
        {
            var existingNames = CreateListOfExistingRuleSets();

            SmartHotfolderRuleEntity ruleEntity = new SmartHotfolderRuleEntity();

            _view.ShowSmartHotfolderRuleEditDlg(_cpSystem, ruleEntity, SmartHotfolderRuleDialogMode.New, existingNames);

            // The list changes only if the database now holds a rule set under the new entity's
            // ID, not because of the dialog's return value.
            string ruleXml = string.Empty;
            _cpSystem.SystemDB.DBCommon.GetSingleSmartHotfolderRuleSet(ruleEntity.ID, ref ruleXml);

            if (!string.IsNullOrEmpty(ruleXml))
            {
                ruleEntity.SetXml(ruleXml);
                _model.SmartHotfolderRuleEntitys.Add(ruleEntity);
                // The comparison ignores case, so "beta" sorts after "Alpha".
                _model.SmartHotfolderRuleEntitys.Sort((a, b) => string.Compare(a.Name, b.Name, true));
            }
        }

        public void Duplicate()
        {
            var existingNames = CreateListOfExistingRuleSets();

            // Only the first selected ID is duplicated, and it is read from the database rather
            // than from the in-memory list, so at least one rule set must be selected.
            string data = string.Empty;
            SmartHotfolderRuleEntity ruleEntity = new SmartHotfolderRuleEntity();
            _cpSystem.SystemDB.DBCommon.GetSingleSmartHotfolderRuleSet(_model.SelectedSmartHotfolderRuleEntitys[0], ref data);
            ruleEntity.SetXml(data);

            // The copy and each of its mapping details get new IDs, and each detail's RuleSetId is
            // pointed at the copy, so no key is shared with the source rule set.
            ruleEntity.ID = Guid.NewGuid();
            foreach (var item in ruleEntity.RuleMappingDetails)
            {
                item.ID = Guid.NewGuid();
                item.RuleSetId = ruleEntity.ID;
            }

            _view.ShowSmartHotfolderRuleEditDlg(_cpSystem, ruleEntity, SmartHotfolderRuleDialogMode.Duplicate, existingNames);

            data = string.Empty;
            _cpSystem.SystemDB.DBCommon.GetSingleSmartHotfolderRuleSet(ruleEntity.ID, ref data);
            if (!string.IsNullOrEmpty(data))
            {
                // The list gets a fresh entity parsed from the stored XML rather than the object
                // the dialog edited, so it shows what was actually saved.
                var tempRuleEntity = new SmartHotfolderRuleEntity();
                tempRuleEntity.SetXml(data);

                _model.SmartHotfolderRuleEntitys.Add(tempRuleEntity);
                _model.SmartHotfolderRuleEntitys.Sort((a, b) => string.Compare(a.Name, b.Name, true));
            }
        }

        public bool Delete()
        {
            bool removedRuleSet = false;
            var usedHotfolders = GeHotfoldersUsingSelectedSmartHotfolderRules(_model.SelectedSmartHotfolderRuleEntitys);
            // If any selected rule set is used by a hotfolder, none of them is deleted.
            if (usedHotfolders.Count == 0)
            {
                if (_view.ShowYesNoMessage(Resources.ChannelMappingRules_DeleteRule, _cpSystem.ProductInfo.ProductCaption))
                {
                    foreach (var ruleSetId in _model.SelectedSmartHotfolderRuleEntitys)
                    {
                        _cpSystem.SystemDB.DBCommon.RemoveSmartHotfolderRuleSet(ruleSetId);
                    }

                    // Reloads the list from the database and refreshes the view, so the removed
                    // rule sets disappear from the dialog.
                    Init();
                    removedRuleSet = true;
                }
            }
            else
            {
                string usedHotfoldersString = string.Empty;
                // Joins the hotfolder names with ", ", for example ["A", "B"] becomes "A, B"; a
                // hotfolder that uses two selected rule sets appears twice.
                for (int i = 0; i < usedHotfolders.Count; i++)
                {
                    usedHotfoldersString += usedHotfolders[i];
                    if (i < usedHotfolders.Count - 1)
                    {
                        usedHotfoldersString += ", ";
                    }
                }

                string errorMessage = string.Format(Localized.Resources.Properties.Resources.SmartHotfolder_DeleteError, usedHotfoldersString);
                _view.ShowOkMessage(errorMessage, _cpSystem.ProductInfo.ProductCaption);
            }

            // True only when the user confirmed and the removal loop ran.
            return removedRuleSet;
        }

        public void Edit()
        {
            var existingNames = CreateListOfExistingRuleSets();

            string originalData = string.Empty;
            SmartHotfolderRuleEntity modifiedRuleEntity = new SmartHotfolderRuleEntity();

            // The dialog edits the entity from the list directly, so its XML is captured first in
            // order to undo the changes.
            foreach (var smartHotfolderRuleExistingEntity in this._model.SmartHotfolderRuleEntitys)
            {
                if (smartHotfolderRuleExistingEntity.ID == _model.SelectedSmartHotfolderRuleEntitys[0])
                {
                    originalData = smartHotfolderRuleExistingEntity.GetXml();
                    modifiedRuleEntity = smartHotfolderRuleExistingEntity;
                    break;
                }
            }

            // On Cancel the captured XML is written back into the same object. If no listed entity
            // matched the selected ID, a throwaway new entity is edited instead and the list stays
            // unchanged.
            if (this._view.ShowSmartHotfolderRuleEditDlg(_cpSystem, modifiedRuleEntity, SmartHotfolderRuleDialogMode.Edit, existingNames) == DialogResult.Cancel)
            {
                modifiedRuleEntity.SetXml(originalData);
            }
        }

        public void CreateEditController()
        {
            // The editing view, entity, name list and mode come from the model. SystemPools is
            // cast to IMainPools, and that cast throws InvalidCastException if the pools object
            // does not implement it.
            this._model.EditingRuleController = new SmartHotfolder.Controllers.SmartHotfolderRuleEditController(this._model.EditingRuleView,
                this._model.EditingRuleEntity, this._model.ExistingRuleSetsForValidation, this._model.EditingRuleMode, this._cpSystem.SystemDB.DBCommon,
                this._cpSystem.SmartHotfolderRuleSetApplier, ((IMainPools)_cpSystem.SystemPools).SpotColorPool, this._cpSystem.SystemPools.HotfolderPool);
        }

        public void Import()
        {
            var exportImportEngine = this._cpSystem.ExportImportEngine.CreateExportImportSmartHotfolderRule();

            // The progress dialog runs only after the import dialog returns true.
            if (this._view.ShowImportDialog(exportImportEngine, _cpSystem))
            {
                this._view.ShowProgressDialog(exportImportEngine, this._cpSystem, ExportImportEnum.Import);
            }
        }

        public void Export()
        {
            var exportImportEngine = this._cpSystem.ExportImportEngine.CreateExportImportSmartHotfolderRule();
            exportImportEngine.SmartHotfolderRules = GetSelectedRules();

            // The first selected rule's name goes to the export dialog, so at least one selected
            // ID must match a loaded rule.
            if (this._view.ShowExportDialog(exportImportEngine, this._cpSystem, GetSelectedRules()[0].Name))
            {
                this._view.ShowProgressDialog(exportImportEngine, this._cpSystem, ExportImportEnum.Export);
            }
        }

        public void Validate()
        {
            // The buttons that depend on a selection are enabled only when at least one rule set
            // is selected.
            if (_model.SelectedSmartHotfolderRuleEntitys.Count > 0)
            {
                EnableDisableButtons(true);
            }
            else
            {
                EnableDisableButtons(false);
            }

            _view.SetValidationResults(_model);
        }

        public void Init()
        {
            _model = new SmartHotfolderRulesDialogModel();

            string dbRuleSetData = string.Empty;
            bool success = _cpSystem.SystemDB.DBCommon.GetSmartHotfolderRuleSets(ref dbRuleSetData);
            // If the database read fails, the model stays empty but the view is still set up from
            // it.
            if (success)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(dbRuleSetData);
                // Only SmartHotfolderRuleEntity elements directly under the SmartHotfolderRules
                // root are read.
                var xmlNodes = xmlDocument.SelectNodes("SmartHotfolderRules/SmartHotfolderRuleEntity");
                foreach (XmlNode node in xmlNodes)
                {
                    SmartHotfolderRuleEntity ruleEntity = new SmartHotfolderRuleEntity();
                    // Entries whose XML SetXml rejects are skipped without any message.
                    if (ruleEntity.SetXml(node.OuterXml))
                    {
                        _model.SmartHotfolderRuleEntitys.Add(ruleEntity);
                    }
                }
            }

            _view.SetupViewFromModel(_model);
        }

        private List<string> CreateListOfExistingRuleSets()
        {
            List<string> existingNames = new List<string>();
            // Names are taken in list order and duplicates are kept.
            foreach (var ruleSet in _model.SmartHotfolderRuleEntitys)
            {
                existingNames.Add(ruleSet.Name);
            }

            return existingNames;
        }

        private void EnableDisableButtons(bool enabled)
        {
            _model.IsDuplicateEnabled = _model.IsDeleteEnabled = _model.IsEditEnabled = _model.IsExportEnabled = enabled;
            // Import stays enabled whatever the selection, because it does not work on selected
            // rule sets.
            _model.IsImportEnabled = true;
        }

        private List<string> GeHotfoldersUsingSelectedSmartHotfolderRules(List<Guid> selectedRuleSets)
        {
            List<string> usedHotfoldersList = new List<string>();

            foreach (var ruleSetId in selectedRuleSets)
            {
                // Appends the names the hotfolder pool reports for each selected ID. An empty
                // result means no selected rule set is in use.
                usedHotfoldersList.AddRange(this._cpSystem.SystemPools.HotfolderPool.InUseSmartHotfolderRule(ruleSetId));
            }

            return usedHotfoldersList;
        }

        private List<SmartHotfolderRuleEntity> GetSelectedRules()
        {
            var selectedRules = new List<SmartHotfolderRuleEntity>();

            // The result follows the order of the selected IDs rather than the list order, and
            // selected IDs that match no loaded rule are dropped.
            foreach (var id in _model.SelectedSmartHotfolderRuleEntitys)
            {
                foreach (var rule in _model.SmartHotfolderRuleEntitys)
                {
                    if (id == rule.ID)
                    {
                        selectedRules.Add(rule);
                    }
                }
            }

            return selectedRules;
        }
    }
}
