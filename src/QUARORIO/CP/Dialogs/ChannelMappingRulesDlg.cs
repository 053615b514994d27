/*
 * Dialog listing the stored channel mapping rule sets. It reads them as XML from the system
 * database and parses each node into an entity, then shows them sorted by name. The edit,
 * duplicate and delete buttons follow the selection through EnableButtons. Every action that can
 * change the store ends by calling LoadRuleSets, so the list always mirrors the database rather
 * than being edited in place. This includes closing the edit dialog with any result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.Controls;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using QUARORIO.Tools.Attributes;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using ControlsResources = QUARORIO.CPTools.Controls.Properties.Resources;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// The stored channel mapping rule sets, by name. Add, edit and duplicate go through
    /// ChannelMappingRuleEditDlg, which saves the set itself; the list is read again after it
    /// closes. A set that a workflow uses is not removed.
    /// </summary>
    [QUARORIOContextHelp("92")]
    public class ChannelMappingRulesDlg : QuarorioPersistentForm
    {
        /// <summary>
        /// Supplies the database access, the workflow pool used for the in-use check, and the
        /// product caption and icon.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Container the toolbar buttons and separator are constructed with; Dispose frees it.
        /// </summary>
        private IContainer components;
        private ListBox ruleSetList;
        private ToolStrip toolStrip;
        private QuarorioToolStripButton closeToolStripButton;
        private QuarorioToolStripButtonSeparator quarorioToolStripButtonSeparator1;
        private QuarorioToolStripButton addToolStripButton;
        private QuarorioToolStripButton duplicateToolStripButton;
        private QuarorioToolStripButton deleteToolStripButton;
        private QuarorioToolStripButton editToolStripButton;

        public ChannelMappingRulesDlg(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            InitializeComponent();
            // This must run after InitializeComponent, because it replaces the designer's fixed
            // colours with palette colours on controls created there.
            Init();
            Icon = cpSystem.ProductInfo.ProductIcon;
            LoadRuleSets();
        }

        private void Init()
        {
            ruleSetList.BackColor = ProductPalette.Current.GetColor(ProductColors.MainListBackgroundColor);
            toolStrip.BackColor = ProductPalette.Current.GetColor(ProductColors.FormBackground);
        }

        /// <summary>
        /// Builds a new list on each call, in list order.
        /// </summary>
        private List<ChannelMappingRuleEntity> SelectedRuleSets
        {
            get { return ruleSetList.SelectedItems.Cast<ChannelMappingRuleEntity>().ToList(); }
        }

        #region Handlers

        private void btnAdd_Click(object sender, EventArgs e)
        {
            ShowEditDialog(new ChannelMappingRuleEntity(), ChannelMappingRuleDialogMode.New);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            RemoveSelected();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // With several sets selected, only the first in list order is edited. The button is
            // enabled only when EnableButtons found a selection.
            ShowEditDialog(SelectedRuleSets[0], ChannelMappingRuleDialogMode.Edit);
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            // Duplicate also takes only the first selected set.
            ShowEditDialog(SelectedRuleSets[0], ChannelMappingRuleDialogMode.Duplicate);
        }

        private void ruleSetList_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void ruleSetList_DoubleClick(object sender, EventArgs e)
        {
            // Routes through the button so a double-click follows the same enabled rule as the
            // toolbar.
            if (editToolStripButton.Enabled)
            {
                editToolStripButton.PerformClick();
            }
        }

        #endregion

        #region Workers

        /// <summary>
        /// Reads every stored rule set, sorted by name.
        /// </summary>
        private void LoadRuleSets()
        {
            List<ChannelMappingRuleEntity> ruleSets = new List<ChannelMappingRuleEntity>();
            string responseXml = string.Empty;
            // A false result or an empty response leaves the list empty rather than failing.
            if (_cpSystem.SystemDB.DBCommon.GetChannelMapingRuleSets(ref responseXml) && !string.IsNullOrEmpty(responseXml))
            {
                // With no resolver, external resources named in the response are not fetched while
                // loading.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(responseXml);
                foreach (XmlNode node in doc.SelectNodes("ChannelMappingRules/ChannelMappingRule"))
                {
                    ChannelMappingRuleEntity ruleSet = new ChannelMappingRuleEntity();
                    // Nodes that SetXml cannot parse are skipped silently, so one bad set does not
                    // hide the others.
                    if (ruleSet.SetXml(node.OuterXml))
                    {
                        ruleSets.Add(ruleSet);
                    }
                }
            }

            // Refilling drops the selection, so the following EnableButtons call disables edit,
            // duplicate and delete.
            ruleSetList.Items.Clear();
            // Sorts culture-aware and case-insensitively, for example "alpha", "Beta", "gamma".
            ruleSetList.Items.AddRange(ruleSets.OrderBy(r => r.Name, StringComparer.CurrentCultureIgnoreCase).ToArray());
            EnableButtons();
        }

        private void EnableButtons()
        {
            bool selected = ruleSetList.SelectedItems.Count > 0;
            editToolStripButton.Enabled = selected;
            duplicateToolStripButton.Enabled = selected;
            deleteToolStripButton.Enabled = selected;
        }

        private void ShowEditDialog(ChannelMappingRuleEntity ruleSet, ChannelMappingRuleDialogMode mode)
        {
            // Passes the names of all listed sets, including the one being edited or duplicated.
            List<string> existingNames = ruleSetList.Items.Cast<ChannelMappingRuleEntity>().Select(r => r.Name).ToList();
            using (ChannelMappingRuleEditDlg dlg = new ChannelMappingRuleEditDlg(_cpSystem, ruleSet, mode, existingNames))
            {
                dlg.Icon = Icon;
                dlg.ShowDialog(this);
            }

            // Reloads whatever the edit dialog returned, because that dialog stores the set
            // itself.
            LoadRuleSets();
        }

        /// <summary>
        /// Removes the selected sets after a confirmation; if a workflow uses any of them, none is
        /// removed and the workflows are named.
        /// </summary>
        private void RemoveSelected()
        {
            List<ChannelMappingRuleEntity> selected = SelectedRuleSets;
            // Collects the names of the workflows using each selected set. Distinct names each
            // workflow once: if set A is used by W1 and W2 and set B by W2, the message lists "W1,
            // W2".
            List<string> usingWorkflows = selected
                .SelectMany(r => _cpSystem.SystemPools.WorkflowPool.InUseChannelMappingRule(r.ID))
                .Distinct()
                .ToList();
            if (usingWorkflows.Count > 0)
            {
                MessageBox.Show(this, LocalizedResources.ChannelMappingRule_DeleteErrorFormat(string.Join(", ", usingWorkflows)),
                    _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            DialogResult result = MessageBox.Show(this, LocalizedResources.ChannelMappingRule_DeleteWarningLabel,
                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (result == DialogResult.Yes)
            {
                // Removes the sets one by one, then reloads once so the list shows what the
                // database now holds.
                foreach (ChannelMappingRuleEntity ruleSet in selected)
                {
                    _cpSystem.SystemDB.DBCommon.RemoveChannelMappingRuleSet(ruleSet.ID);
                }

                LoadRuleSets();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components owns the toolbar buttons and separators that were constructed with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Init later replaces the fixed colours set here. The multi-extended selection lets
        /// several sets be deleted in one go.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ruleSetList = new ListBox();
            toolStrip = new ToolStrip();
            closeToolStripButton = new QuarorioToolStripButton(components);
            quarorioToolStripButtonSeparator1 = new QuarorioToolStripButtonSeparator(components);
            addToolStripButton = new QuarorioToolStripButton(components);
            duplicateToolStripButton = new QuarorioToolStripButton(components);
            deleteToolStripButton = new QuarorioToolStripButton(components);
            editToolStripButton = new QuarorioToolStripButton(components);
            toolStrip.SuspendLayout();
            SuspendLayout();
            //
            // ruleSetList
            //
            ruleSetList.BackColor = Color.White;
            ruleSetList.BorderStyle = BorderStyle.None;
            ruleSetList.DisplayMember = "Name";
            ruleSetList.Dock = DockStyle.Fill;
            ruleSetList.IntegralHeight = false;
            ruleSetList.Name = "ruleSetList";
            ruleSetList.SelectionMode = SelectionMode.MultiExtended;
            ruleSetList.TabIndex = 1;
            ruleSetList.SelectedIndexChanged += new EventHandler(ruleSetList_SelectedIndexChanged);
            ruleSetList.DoubleClick += new EventHandler(ruleSetList_DoubleClick);
            //
            // toolStrip
            //
            toolStrip.BackColor = Color.FromArgb(223, 233, 242);
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.ImageScalingSize = new Size(32, 32);
            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                closeToolStripButton,
                quarorioToolStripButtonSeparator1,
                addToolStripButton,
                duplicateToolStripButton,
                deleteToolStripButton,
                editToolStripButton
            });
            toolStrip.Name = "toolStrip";
            toolStrip.TabIndex = 0;
            //
            // closeToolStripButton
            //
            closeToolStripButton.AutoToolTip = false;
            closeToolStripButton.Image = Resources.Infostatus_finished;
            closeToolStripButton.Name = "closeToolStripButton";
            closeToolStripButton.Text = LocalizedResources.Close;
            closeToolStripButton.Click += new EventHandler(btnClose_Click);
            //
            // quarorioToolStripButtonSeparator1
            //
            quarorioToolStripButtonSeparator1.Margin = new Padding(10, 0, 0, 0);
            quarorioToolStripButtonSeparator1.Name = "quarorioToolStripButtonSeparator1";
            //
            // addToolStripButton
            //
            addToolStripButton.AutoToolTip = false;
            addToolStripButton.Image = Resources.tb_32x32px_Add;
            addToolStripButton.Name = "addToolStripButton";
            addToolStripButton.Text = ControlsResources.ButtonAddToolTipText;
            addToolStripButton.Click += new EventHandler(btnAdd_Click);
            //
            // duplicateToolStripButton
            //
            duplicateToolStripButton.AutoToolTip = false;
            duplicateToolStripButton.Image = Resources.tb_32x32px_Duplicate;
            duplicateToolStripButton.Name = "duplicateToolStripButton";
            duplicateToolStripButton.Text = ControlsResources.ButtonDuplicateToolTipText;
            duplicateToolStripButton.Click += new EventHandler(btnDuplicate_Click);
            //
            // deleteToolStripButton
            //
            deleteToolStripButton.AutoToolTip = false;
            deleteToolStripButton.Image = Resources.tb_32x32px_Delete;
            deleteToolStripButton.Name = "deleteToolStripButton";
            deleteToolStripButton.Text = ControlsResources.ButtonDeleteToolTipText;
            deleteToolStripButton.Click += new EventHandler(btnDelete_Click);
            //
            // editToolStripButton
            //
            editToolStripButton.AutoToolTip = false;
            editToolStripButton.Image = Resources.tb_32x32px_Edit;
            editToolStripButton.Name = "editToolStripButton";
            editToolStripButton.Text = ControlsResources.ButtonEditToolTipText;
            editToolStripButton.Click += new EventHandler(btnEdit_Click);
            //
            // ChannelMappingRulesDlg
            //
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Window;
            ClientSize = new Size(560, 320);
            Controls.Add(ruleSetList);
            Controls.Add(toolStrip);
            Font = new Font("Verdana", 8.25f);
            Name = "ChannelMappingRulesDlg";
            StartPosition = FormStartPosition.CenterParent;
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
