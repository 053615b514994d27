/*
 * Builds a read-only view of the channel mapping rules and color management settings of a workflow
 * being imported. The constructor stores its inputs and calls Initialization, which loads every
 * channel mapping rule set from the system database, picks the rule active in the database
 * workflow and the first rule carried by the import task, then shows either two view controls side
 * by side (database left, import right) or the imported data alone. In the side-by-side case
 * VisualizeDifferences colors the rule name, the detail rows and the print order controls that
 * differ.
 */
#region Imports

using AppEnv = QUARORIO.CP.ExportImportGUI.General.QuarorioExportImportGUIConstants;
using Interfaces = QUARORIO.CPTypes.Interfaces;
using TableLayoutControl = QUARORIO.CP.ExportImportGUI.General.TableLayoutControl;

using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

#endregion Imports

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    public partial class WFChannelMappingRules : UserControl
    {
        /// <summary>
        /// Database copy of the workflow; may be null, in which case no existing rule is looked up
        /// and the left view gets null settings.
        /// </summary>
        private IWorkflow _workflowFromDb;
        private IColorManagement _importedWorkflowColorManagement;
        /// <summary>
        /// First task in _relatedTasks that implements IExportImportMappingRule; stays null when
        /// there is none.
        /// </summary>
        private IExportImportMappingRule _relatedImportTask;
        private List<IExportImportTask> _relatedTasks;
        /// <summary>
        /// Rule set active in the database workflow, resolved through _channelMappingRules; null
        /// when the database workflow is absent or its mapping is not activated.
        /// </summary>
        private ChannelMappingRuleEntity _existingRule;
        /// <summary>
        /// First entry of the import task's ChannelMappingRules; any further entries are not shown.
        /// </summary>
        private ChannelMappingRuleEntity _importedRule;
        private ICPSystem _cpSystem;
        /// <summary>
        /// Its DataTypeDifferences are searched by key for the print order entries in
        /// VisualizeDifferences.
        /// </summary>
        private IQuarorioImportCompareResult _compareResults;
        private WFChannelMappingRulesViewControl _leftWFChannelMappingRulesViewControl;
        private WFChannelMappingRulesViewControl _rightWFChannelMappingRulesViewControl;
        /// <summary>
        /// Rule sets read from the database, keyed by their ID; GetAllMappingRules replaces this
        /// instance on each call.
        /// </summary>
        private Dictionary<Guid, ChannelMappingRuleEntity> _channelMappingRules = new Dictionary<Guid, ChannelMappingRuleEntity>();

        #region Constructor

        public WFChannelMappingRules(
            IWorkflow workflowFromDb,
            IColorManagement importedWorkflowColorManagement,
            List<IExportImportTask> relatedTasks, bool hasDifferences,
            ICPSystem cpSystem, IQuarorioImportCompareResult quarorioImportCompareResult)
        {
            _workflowFromDb = workflowFromDb;
            _importedWorkflowColorManagement = importedWorkflowColorManagement;
            _relatedTasks = relatedTasks;
            _cpSystem = cpSystem;
            _compareResults = quarorioImportCompareResult;
            // Fields are assigned before Initialization runs because it reads all of them.
            InitializeComponent();
            Initialization(hasDifferences);
        }

        #endregion Constructor

        #region Implementation

        /// <summary>
        /// Order matters: the rule set cache must be filled before the active rule can be looked
        /// up, and both rules must be known before the views are created and compared.
        /// </summary>
        private void Initialization(bool hasDifferences)
        {
            if (_relatedTasks != null)
            {
                foreach (IExportImportTask task in _relatedTasks)
                {
                    if (task is IExportImportMappingRule)
                    {
                        _relatedImportTask = (IExportImportMappingRule)task;
                        break;
                    }
                }
            }
            GetAllMappingRules();

            if (_workflowFromDb != null && _workflowFromDb.ColorManagementSettings.ChannelMappingRules.Activated)
            {
                _existingRule = GetChannelMappingByRuleSetId(_workflowFromDb.ColorManagementSettings.ChannelMappingRules.ActiveRuleSetID);
            }

            if (_relatedImportTask != null && _relatedImportTask.ChannelMappingRules != null && _relatedImportTask.ChannelMappingRules.Count > 0)
            {
                _importedRule = _relatedImportTask.ChannelMappingRules[0];
            }

            // Side-by-side comparison is used when the caller reports differences or the first
            // compare result of the import task lists at least one data type difference; otherwise
            // only the imported data is shown.
            if(hasDifferences || (_relatedImportTask != null && _relatedImportTask.QuarorioImportCompareResults != null && _relatedImportTask.QuarorioImportCompareResults.Count > 0 && _relatedImportTask.QuarorioImportCompareResults[0].DataTypeDifferences.Count > 0))
            {
                TableLayoutControl tlmSettingsLayout = new TableLayoutControl();
                tlmSettingsLayout.Dock = DockStyle.Fill;

                // This branch reads _workflowFromDb.ColorManagementSettings when the database
                // workflow exists, and passes null otherwise.
                _leftWFChannelMappingRulesViewControl = WFChannelMappingRulesViewControl.Create(_existingRule, _cpSystem,_workflowFromDb?.ColorManagementSettings);
                _rightWFChannelMappingRulesViewControl = WFChannelMappingRulesViewControl.Create(_importedRule, _cpSystem, _importedWorkflowColorManagement);

                _leftWFChannelMappingRulesViewControl.Dock = DockStyle.Fill;
                _rightWFChannelMappingRulesViewControl.Dock = DockStyle.Fill;

                // A view is filled only when its rule exists, so a missing side stays empty.
                if (_existingRule != null)
                    _leftWFChannelMappingRulesViewControl.FillControlFromEntity();
                if (_importedRule != null)
                    _rightWFChannelMappingRulesViewControl.FillControlFromEntity();

                tlmSettingsLayout.LeftPanel.Controls.Add(_leftWFChannelMappingRulesViewControl);
                tlmSettingsLayout.RightPanel.Controls.Add(_rightWFChannelMappingRulesViewControl);

                // Highlighting runs after the views are filled and before they are deselected and
                // made read-only.
                VisualizeDifferences();

                _rightWFChannelMappingRulesViewControl.DeselectAll();
                _rightWFChannelMappingRulesViewControl.SetControlReadOnly();

                _leftWFChannelMappingRulesViewControl.DeselectAll();
                _leftWFChannelMappingRulesViewControl.SetControlReadOnly();

                Controls.Add(tlmSettingsLayout);
            }
            else
            {
                // Single view: the imported rule is placed on the left, and no highlighting is
                // applied.
                _leftWFChannelMappingRulesViewControl = WFChannelMappingRulesViewControl.Create(_importedRule, _cpSystem, _importedWorkflowColorManagement);
                _leftWFChannelMappingRulesViewControl.Dock = DockStyle.Fill;

                // Filled when either the imported rule or the imported color management settings
                // exist.
                if (_importedRule != null || _importedWorkflowColorManagement != null)
                    _leftWFChannelMappingRulesViewControl.FillControlFromEntity();

                _leftWFChannelMappingRulesViewControl.DeselectAll();
                _leftWFChannelMappingRulesViewControl.SetControlReadOnly();

                Controls.Add(_leftWFChannelMappingRulesViewControl);
            }
        }
        /// <summary>
        /// Asks the database for all rule sets as one XML string and parses each
        /// ChannelMappingRules/ChannelMappingRule node into an entity; an empty response leaves the
        /// dictionary empty.
        /// </summary>
        private void GetAllMappingRules()
        {
            _channelMappingRules = new Dictionary<Guid, ChannelMappingRuleEntity>();
            string responseXml = string.Empty;
            _cpSystem.SystemDB.DBCommon.GetChannelMapingRuleSets(ref responseXml);

            if (!string.IsNullOrEmpty(responseXml))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the XML are not fetched while
                // loading.
                doc.XmlResolver = null;
                doc.LoadXml(responseXml);
                XmlNodeList nodeList = doc.SelectNodes("ChannelMappingRules/ChannelMappingRule");
                foreach (XmlNode node in nodeList)
                {
                    ChannelMappingRuleEntity channelMappingRuleEntity = new ChannelMappingRuleEntity();
                    // Only nodes that SetXml accepts are added; a duplicate ID makes
                    // Dictionary.Add throw ArgumentException.
                    if (channelMappingRuleEntity.SetXml(node.OuterXml))
                    {
                        _channelMappingRules.Add(channelMappingRuleEntity.ID, channelMappingRuleEntity);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for Guid.Empty; any other ID must be among the loaded rule sets, since the
        /// dictionary indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        private ChannelMappingRuleEntity GetChannelMappingByRuleSetId(Guid ruleSetId)
        {
            ChannelMappingRuleEntity channelMappingRule = null;
            if (ruleSetId != Guid.Empty)
            {
                channelMappingRule = (ChannelMappingRuleEntity)_channelMappingRules[ruleSetId];
            }
            return channelMappingRule;
        }
        private void VisualizeDifferences()
        {
            #region Vizualize changes in Color Management > chanel mapping rules

            if (_existingRule != null && _importedRule != null)
            {

                // A renamed rule set is marked only on the import side; the database combo box is
                // set to white.
                if (_importedRule.Name != _existingRule.Name)
                {
                    _leftWFChannelMappingRulesViewControl.HighlightChannelMappingComboBoxRuleSetId(Color.White);
                    _rightWFChannelMappingRulesViewControl.HighlightChannelMappingComboBoxRuleSetId(AppEnv.HIGHLIGHT_COLOR);
                }

                // index is the position of the current imported detail, used as the row index in
                // the right grid; targetIndex collects the positions of imported details that
                // found a database detail with the same ID.
                int index = 0;
                List<int> targetIndex = null;
                foreach (ChannelMappingRuleDetailsEntity mappingRuleDetailEntityFromImport in _importedRule.RuleMappingDetails)
                {

                    bool exist = false;
                    // Inner scan compares by ID, so one imported detail matching several database
                    // details adds its index more than once.
                    foreach (ChannelMappingRuleDetailsEntity mappingRuleDetailEntityFromDb in _existingRule.RuleMappingDetails)
                    {
                        if (mappingRuleDetailEntityFromImport.ID == mappingRuleDetailEntityFromDb.ID)
                        {
                            exist = true;
                            if(targetIndex == null)
                            {
                                targetIndex = new List<int>();
                            }
                            targetIndex.Add(index);

                            // A matched detail is marked when its action type, alias name or input
                            // channel name differs.
                            if (mappingRuleDetailEntityFromImport.ActionType != mappingRuleDetailEntityFromDb.ActionType ||
                                mappingRuleDetailEntityFromImport.AliasName != mappingRuleDetailEntityFromDb.AliasName ||
                                mappingRuleDetailEntityFromImport.InputChannelName != mappingRuleDetailEntityFromDb.InputChannelName)
                            {
                                _rightWFChannelMappingRulesViewControl.HighlightChannelMappingDataGridRowById(index, AppEnv.HIGHLIGHT_COLOR);
                            }
                        }
                    }
                    // An imported detail with no ID match in the database rule is marked as new.
                    if (!exist)
                    {
                        _rightWFChannelMappingRulesViewControl.HighlightChannelMappingDataGridRowById(index, AppEnv.HIGHLIGHT_COLOR);
                    }
                    index++;
                }

                // Runs only when the database rule has more details and at least one imported
                // detail matched. Left rows are marked when their position is absent from
                // targetIndex. Example: import has 2 details, database 3; import 0 matches, import
                // 1 does not, so targetIndex is {0}, right row 1 is marked, and left rows 1 and 2
                // are marked.
                if (_existingRule.RuleMappingDetails.Count > _importedRule.RuleMappingDetails.Count && targetIndex != null)
                {
                    for (int i = 0; i < (_existingRule.RuleMappingDetails.Count); i++)
                    {
                        if (!targetIndex.Contains(i))
                        {
                            _leftWFChannelMappingRulesViewControl.HighlightChannelMappingDataGridRowById(i, AppEnv.HIGHLIGHT_COLOR);
                        }
                    }
                }
            }
            else
            {
                #region  Highlight external workflow

                // Only one side (or neither) has a rule, so the side that has one is marked in
                // full: checkbox, combo box and every grid row.
                if (_existingRule != null)
                {
                    _leftWFChannelMappingRulesViewControl.HighlightChannelMappingCheckBoxActivate(AppEnv.HIGHLIGHT_COLOR);
                    _leftWFChannelMappingRulesViewControl.HighlightChannelMappingComboBoxRuleSetId(AppEnv.HIGHLIGHT_COLOR);
                    _leftWFChannelMappingRulesViewControl.HighlightAllDatagridRows(AppEnv.HIGHLIGHT_COLOR);
                }

                if (_importedRule != null)
                {
                    _rightWFChannelMappingRulesViewControl.HighlightChannelMappingCheckBoxActivate(AppEnv.HIGHLIGHT_COLOR);
                    _rightWFChannelMappingRulesViewControl.HighlightChannelMappingComboBoxRuleSetId(AppEnv.HIGHLIGHT_COLOR);
                    _rightWFChannelMappingRulesViewControl.HighlightAllDatagridRows(AppEnv.HIGHLIGHT_COLOR);
                }

                #endregion Highlight external workflow
            }            
            #endregion Vizualize changes in Color Management > chanel mapping rules

            #region Color Management

            // Print order highlighting needs both the database workflow and imported color
            // management settings; it marks only the import side.
            if (_workflowFromDb != null && _importedWorkflowColorManagement != null)
            {
                // Keys have the form "ColorManagement: " followed by the property name produced by
                // nameof, for example "ColorManagement: IsPrintOrderMethodUsed".
                if (_compareResults.DataTypeDifferences.Any(x => x.Key == "ColorManagement: " + nameof(_importedWorkflowColorManagement.IsPrintOrderMethodUsed)))
                {
                    _rightWFChannelMappingRulesViewControl.HighlightPrintOrderCb(AppEnv.HIGHLIGHT_COLOR);
                }

                if (_compareResults.DataTypeDifferences.Any(x => x.Key == "ColorManagement: " + nameof(_importedWorkflowColorManagement.UsedPrintOrderMethod)))
                {
                    _rightWFChannelMappingRulesViewControl.HighlightPrintOrderCombo(AppEnv.HIGHLIGHT_COLOR);
                }
            }
            #endregion Color Management
        }

        #endregion Implementation
    }
}
