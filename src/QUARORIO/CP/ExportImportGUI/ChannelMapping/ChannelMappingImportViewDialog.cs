/*
 * Shows an imported channel mapping rule read-only, optionally next to the existing rule with the
 * same role, and highlights where they differ. The constructor stores the rules, builds the
 * controls, then InitDialog fills the imported side. InitDialog either collapses the layout to the
 * imported column or fills the existing column and runs VisualizeDifferences. VisualizeDifferences
 * uses ContainIdenticalRuleDetail in both directions and highlights the rows and name that have no
 * match on the other side.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.ChannelMapping;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.ExportImportGUI.ChannelMapping
{
    public class ChannelMappingImportViewDialog : Form
    {
        private ICPSystem _cpSystem;
        private ChannelMappingRuleEntity _existingRule;
        private ChannelMappingRuleEntity _importedRule;

        /// <summary>
        /// Only its DataTypeDifferences count is read; a null result or an empty count hides the
        /// existing column.
        /// </summary>
        private IQuarorioImportCompareResult _quarorioImportCompareResult;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Button _buttonOK;
        private Label _labelExistingData;
        private Label _labelImportedData;
        private TextBox _existingRuleName;
        private QuarorioChannelMappingRuleView _quarorioChannelMappingRuleExisting;
        private QuarorioChannelMappingRuleView _quarorioChannelMappingRuleImported;
        private TextBox _importedRuleName;
        private Label labelRulesetName1;
        private Label labelRulesetName2;

        /// <summary>
        /// The fields are assigned before InitializeComponent and InitDialog because InitDialog
        /// reads all four. Namer.ApplyTo runs last, once every control exists.
        /// </summary>
        public ChannelMappingImportViewDialog(ICPSystem cpSystem, ChannelMappingRuleEntity existingRule, ChannelMappingRuleEntity importedRule,
            IQuarorioImportCompareResult quarorioImportCompareResult)
        {
            _cpSystem = cpSystem;
            _existingRule = existingRule;
            _importedRule = importedRule;
            _quarorioImportCompareResult = quarorioImportCompareResult;

            InitializeComponent();
            InitDialog();

            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);

        }

        private void InitDialog()
        {
            this.Icon = _cpSystem.ProductInfo.ProductIcon;

            _importedRuleName.Text = _importedRule.Name;
            _quarorioChannelMappingRuleImported.SetQuarorioChannelMappingRuleView(_importedRule.RuleMappingDetails);

            // The comparison columns appear only when an existing rule, a compare result and at
            // least one data type difference are all present; otherwise only the imported rule is
            // shown.
            if (_existingRule == null || _quarorioImportCompareResult == null || _quarorioImportCompareResult.DataTypeDifferences.Count == 0)
            {
                RemoveExistingDataControls();
            }
            else
            {
                _existingRuleName.Text = _existingRule.Name;
                _quarorioChannelMappingRuleExisting.SetQuarorioChannelMappingRuleView(_existingRule.RuleMappingDetails);
                VisualizeDifferences();
            }

            DisableControls();
            // Both views are deselected, including the existing one after
            // RemoveExistingDataControls has taken it out of the panel, because the field still
            // holds the control.
            _quarorioChannelMappingRuleImported.DeselectAll();
            _quarorioChannelMappingRuleExisting.DeselectAll();
        }

        /// <summary>
        /// The designer places existing data in column 0, a separator style at index 1 and imported
        /// data in column 2. This collects column 0 before removing it, since removing while
        /// enumerating Controls would change the collection mid-loop.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            List<Control> controlsToRemove = new List<Control>();
            foreach (Control control in tableLayoutPanel.Controls)
            {
                if (tableLayoutPanel.GetColumn(control) == 0)
                {
                    controlsToRemove.Add(control);
                }
            }

            foreach (Control control in controlsToRemove)
            {
                tableLayoutPanel.Controls.Remove(control);
            }

            // Drops the style at index 1; the imported controls then move from column 2 into the
            // single remaining column.
            tableLayoutPanel.ColumnStyles.RemoveAt(1);

            foreach (Control control in tableLayoutPanel.Controls)
            {
                if (tableLayoutPanel.GetColumn(control) == 2)
                {
                    tableLayoutPanel.SetColumn(control, 0);
                }
            }

            tableLayoutPanel.ColumnCount = 1;

            // The minimum width is halved before the size; otherwise the new width would be
            // clamped to the old minimum. For example, 800 wide with a minimum of 600 becomes 400
            // with a minimum of 300.
            MinimumSize = new Size(MinimumSize.Width / 2, MinimumSize.Height);
            Size = new Size(Size.Width / 2, Size.Height);
        }

        private void VisualizeDifferences()
        {
            if (_importedRule.Name != _existingRule.Name)
            {
                _importedRuleName.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;
            }

            // Sorts both entities' detail lists in place by priority; each row index below is the
            // detail's position in its sorted list.
            _importedRule.RuleMappingDetails.Sort(new ChannelMappingDetailComparerByPriority());
            _existingRule.RuleMappingDetails.Sort(new ChannelMappingDetailComparerByPriority());

            int index = 0;
            foreach (ChannelMappingRuleDetailsEntity importedRuleDetail in _importedRule.RuleMappingDetails)
            {
                // Imported details with no identical existing detail are highlighted, then the
                // reverse pass marks existing details missing from the import.
                if (!ContainIdenticalRuleDetail(_existingRule, importedRuleDetail))
                {
                    _quarorioChannelMappingRuleImported.HighlightRuleAtRow(index, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                index++;
            }

            index = 0;
            foreach (ChannelMappingRuleDetailsEntity existingRuleDetail in _existingRule.RuleMappingDetails)
            {
                if (!ContainIdenticalRuleDetail(_importedRule, existingRuleDetail))
                {
                    _quarorioChannelMappingRuleExisting.HighlightRuleAtRow(index, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                }

                index++;
            }
        }

        /// <summary>
        /// Returns true when rule holds a detail whose ID, AliasName, ActionType, InputChannelName
        /// and Priority all equal ruleDetail's. The loop stops at the first such match. If no
        /// detail matches, the last mismatch leaves false. If rule has no details, the loop never
        /// runs and the initial true is returned, so nothing is highlighted.
        /// </summary>
        private bool ContainIdenticalRuleDetail(ChannelMappingRuleEntity rule, ChannelMappingRuleDetailsEntity ruleDetail)
        {
            bool ruleIsDifferent = true;
            foreach (ChannelMappingRuleDetailsEntity rd in rule.RuleMappingDetails)
            {
                if (rd.ID != ruleDetail.ID)
                {
                    ruleIsDifferent = false;
                    continue;
                }
                if (rd.AliasName != ruleDetail.AliasName)
                {
                    ruleIsDifferent = false;
                    continue;
                }
                if (rd.ActionType != ruleDetail.ActionType)
                {
                    ruleIsDifferent = false;
                    continue;
                }
                if (rd.InputChannelName != ruleDetail.InputChannelName)
                {
                    ruleIsDifferent = false;
                    continue;
                }
                if (rd.Priority != ruleDetail.Priority)
                {
                    ruleIsDifferent = false;
                    continue;
                }
                else ruleIsDifferent = true;
                break;
            }

            return ruleIsDifferent;
        }

        /// <summary>
        /// Only the name boxes are made read-only here; the rule views are not changed by this
        /// method.
        /// </summary>
        private void DisableControls()
        {
            _importedRuleName.ReadOnly = true;
            _existingRuleName.ReadOnly = true;

        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The OK button is both AcceptButton and CancelButton with DialogResult Cancel, so Enter,
        /// Esc and a click all close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelMappingImportViewDialog));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelExistingData = new System.Windows.Forms.Label();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._existingRuleName = new System.Windows.Forms.TextBox();
            this._quarorioChannelMappingRuleExisting = new QUARORIO.CP.Dialogs.ChannelMapping.QuarorioChannelMappingRuleView();
            this._quarorioChannelMappingRuleImported = new QUARORIO.CP.Dialogs.ChannelMapping.QuarorioChannelMappingRuleView();
            this._importedRuleName = new System.Windows.Forms.TextBox();
            this.labelRulesetName1 = new System.Windows.Forms.Label();
            this.labelRulesetName2 = new System.Windows.Forms.Label();
            this._buttonOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this._labelExistingData, 0, 0);
            this.tableLayoutPanel.Controls.Add(this._labelImportedData, 2, 0);
            this.tableLayoutPanel.Controls.Add(this._existingRuleName, 0, 2);
            this.tableLayoutPanel.Controls.Add(this._quarorioChannelMappingRuleExisting, 0, 3);
            this.tableLayoutPanel.Controls.Add(this._quarorioChannelMappingRuleImported, 2, 3);
            this.tableLayoutPanel.Controls.Add(this._importedRuleName, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.labelRulesetName1, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelRulesetName2, 2, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // _labelExistingData
            // 
            resources.ApplyResources(this._labelExistingData, "_labelExistingData");
            this._labelExistingData.Name = "_labelExistingData";
            // 
            // _labelImportedData
            // 
            resources.ApplyResources(this._labelImportedData, "_labelImportedData");
            this._labelImportedData.Name = "_labelImportedData";
            // 
            // _existingRuleName
            // 
            resources.ApplyResources(this._existingRuleName, "_existingRuleName");
            this._existingRuleName.Name = "_existingRuleName";
            // 
            // _quarorioChannelMappingRuleExisting
            // 
            resources.ApplyResources(this._quarorioChannelMappingRuleExisting, "_quarorioChannelMappingRuleExisting");
            this._quarorioChannelMappingRuleExisting.BackColor = System.Drawing.Color.Transparent;
            this._quarorioChannelMappingRuleExisting.Name = "_quarorioChannelMappingRuleExisting";
            // 
            // _quarorioChannelMappingRuleImported
            // 
            resources.ApplyResources(this._quarorioChannelMappingRuleImported, "_quarorioChannelMappingRuleImported");
            this._quarorioChannelMappingRuleImported.BackColor = System.Drawing.Color.White;
            this._quarorioChannelMappingRuleImported.Name = "_quarorioChannelMappingRuleImported";
            // 
            // _importedRuleName
            // 
            resources.ApplyResources(this._importedRuleName, "_importedRuleName");
            this._importedRuleName.Name = "_importedRuleName";
            // 
            // labelRulesetName1
            // 
            resources.ApplyResources(this.labelRulesetName1, "labelRulesetName1");
            this.labelRulesetName1.Name = "labelRulesetName1";
            // 
            // labelRulesetName2
            // 
            resources.ApplyResources(this.labelRulesetName2, "labelRulesetName2");
            this.labelRulesetName2.Name = "labelRulesetName2";
            // 
            // _buttonOK
            // 
            resources.ApplyResources(this._buttonOK, "_buttonOK");
            this._buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // ChannelMappingImportViewDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._buttonOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ChannelMappingImportViewDialog";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
