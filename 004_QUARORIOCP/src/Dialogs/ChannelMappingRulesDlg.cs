using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// The stored channel mapping rule sets, by name. Add, edit and duplicate go through
    /// ChannelMappingRuleEditDlg, which saves the set itself; the list is read again after it
    /// closes. A set that a workflow uses is not removed.
    /// </summary>
    public class ChannelMappingRulesDlg : QuarorioPersistentForm
    {
        private readonly ICPSystem _cpSystem;
        private readonly ListBox _ruleSetList = new ListBox { Name = "ruleSetList", Dock = DockStyle.Fill, DisplayMember = "Name", IntegralHeight = false, SelectionMode = SelectionMode.MultiExtended };
        private readonly ToolStrip _toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private readonly ToolStripButton _editButton;
        private readonly ToolStripButton _duplicateButton;
        private readonly ToolStripButton _removeButton;

        public ChannelMappingRulesDlg(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            Icon = cpSystem.ProductInfo.ProductIcon;
            ClientSize = new Size(420, 320);
            Font = new Font("Verdana", 8.25F);
            StartPosition = FormStartPosition.CenterParent;

            _toolStrip.Items.Add(new ToolStripButton(Resources.ButtonAddToolTipText, null, (s, e) => ShowEditDialog(new ChannelMappingRuleEntity(), ChannelMappingRuleDialogMode.New)) { Name = "addToolStripButton" });
            _editButton = new ToolStripButton(Resources.ButtonEditToolTipText, null, (s, e) => ShowEditDialog(SelectedRuleSets[0], ChannelMappingRuleDialogMode.Edit)) { Name = "editToolStripButton" };
            _duplicateButton = new ToolStripButton(Resources.ButtonDuplicateToolTipText, null, (s, e) => ShowEditDialog(SelectedRuleSets[0], ChannelMappingRuleDialogMode.Duplicate)) { Name = "duplicateToolStripButton" };
            _removeButton = new ToolStripButton(Resources.ButtonDeleteToolTipText, null, (s, e) => RemoveSelected()) { Name = "deleteToolStripButton" };
            _toolStrip.Items.AddRange(new ToolStripItem[] { _editButton, _duplicateButton, _removeButton, new ToolStripSeparator(), new ToolStripButton(LocalizedResources.Close, null, (s, e) => Close()) { Name = "closeToolStripButton" } });

            Controls.Add(_ruleSetList);
            Controls.Add(_toolStrip);
            _ruleSetList.SelectedIndexChanged += (s, e) => EnableButtons();
            _ruleSetList.DoubleClick += (s, e) => { if (_editButton.Enabled) _editButton.PerformClick(); };
            LoadRuleSets();
        }

        private List<ChannelMappingRuleEntity> SelectedRuleSets
        {
            get { return _ruleSetList.SelectedItems.Cast<ChannelMappingRuleEntity>().ToList(); }
        }

        /// <summary>
        /// Reads every stored rule set, sorted by name.
        /// </summary>
        private void LoadRuleSets()
        {
            List<ChannelMappingRuleEntity> ruleSets = new List<ChannelMappingRuleEntity>();
            string responseXml = string.Empty;
            if (_cpSystem.SystemDB.DBCommon.GetChannelMapingRuleSets(ref responseXml) && !string.IsNullOrEmpty(responseXml))
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(responseXml);
                foreach (XmlNode node in doc.SelectNodes("ChannelMappingRules/ChannelMappingRule"))
                {
                    ChannelMappingRuleEntity ruleSet = new ChannelMappingRuleEntity();
                    if (ruleSet.SetXml(node.OuterXml))
                        ruleSets.Add(ruleSet);
                }
            }

            _ruleSetList.Items.Clear();
            _ruleSetList.Items.AddRange(ruleSets.OrderBy(r => r.Name, StringComparer.CurrentCultureIgnoreCase).ToArray());
            EnableButtons();
        }

        private void EnableButtons()
        {
            _editButton.Enabled = _duplicateButton.Enabled = _removeButton.Enabled = _ruleSetList.SelectedItems.Count > 0;
        }

        private void ShowEditDialog(ChannelMappingRuleEntity ruleSet, ChannelMappingRuleDialogMode mode)
        {
            List<string> existingNames = _ruleSetList.Items.Cast<ChannelMappingRuleEntity>().Select(r => r.Name).ToList();
            using (ChannelMappingRuleEditDlg dlg = new ChannelMappingRuleEditDlg(_cpSystem, ruleSet, mode, existingNames))
            {
                dlg.Icon = Icon;
                dlg.ShowDialog(this);
            }

            LoadRuleSets();
        }

        /// <summary>
        /// Removes the selected sets after a confirmation; if a workflow uses any of them, none is
        /// removed and the workflows are named.
        /// </summary>
        private void RemoveSelected()
        {
            List<ChannelMappingRuleEntity> selected = SelectedRuleSets;
            List<string> usingWorkflows = selected.SelectMany(r => _cpSystem.SystemPools.WorkflowPool.InUseChannelMappingRule(r.ID)).Distinct().ToList();
            if (usingWorkflows.Count > 0)
            {
                MessageBox.Show(this, LocalizedResources.ChannelMappingRule_DeleteErrorFormat(string.Join(", ", usingWorkflows)), _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (MessageBox.Show(this, LocalizedResources.ChannelMappingRule_DeleteWarningLabel, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                foreach (ChannelMappingRuleEntity ruleSet in selected)
                {
                    _cpSystem.SystemDB.DBCommon.RemoveChannelMappingRuleSet(ruleSet.ID);
                }

                LoadRuleSets();
            }
        }
    }
}
