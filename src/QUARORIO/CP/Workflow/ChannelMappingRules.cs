/*
 * Builds its controls in code: a top panel with two check boxes and two combos above a rule
 * preview that fills the rest. Init loads the rule sets from the system database into a dictionary
 * keyed by ID and into the combo, then RefreshControls copies the workflow's colour management
 * settings into the controls while _refreshing is set. ControlValueChanged writes each user change
 * back, one setting per sender. UpdateData repeats the refresh, and Activate and DeActivate log
 * the page in and out of the controller's GUI updater.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Dialogs.ChannelMapping;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Dialog;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Types;
using Method = QUARORIO.CPTypes.Image.ChannelOrder.Method;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow
{
    /// <summary>
    /// The workflow dialog's channel mapping page: whether channel mapping is used, which rule
    /// set (with a preview of its rules), and whether the print order of the channels comes from
    /// a given source. Changes go to the workflow's colour management settings at once.
    /// </summary>
    public class ChannelMappingRules : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        /// <summary>
        /// The print order combo's indexes map straight onto this array, both when showing a value
        /// through Array.IndexOf and when storing one. A method missing here gives index -1, so the
        /// combo shows no item.
        /// </summary>
        private static readonly Method[] PrintOrderMethods = { Method.PdfDocument, Method.ProfileName, Method.XMPFile, Method.PdfFile };

        private readonly Guid _controlID = new Guid("{0C5E9F27-4B81-4E36-9D0A-71F2A3B5C8D4}");
        /// <summary>
        /// Update groups the page answers to; it starts with only ChannelMappingRuleSet.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// Set while RefreshControls fills the controls, so the change events this raises don't
        /// write the same values back to the workflow.
        /// </summary>
        private bool _refreshing;
        /// <summary>
        /// Keyed by rule set ID. RefreshControls looks up the workflow's active ID here, so an ID
        /// with no loaded set shows as no selection and an empty preview.
        /// </summary>
        private readonly Dictionary<Guid, ChannelMappingRuleEntity> _ruleSets = new Dictionary<Guid, ChannelMappingRuleEntity>();

        private readonly CheckBox _activate;
        private readonly ComboBox _ruleSetCombo;
        private readonly QuarorioChannelMappingRuleView _ruleView;
        private readonly CheckBox _printOrder;
        private readonly ComboBox _printOrderMethodCombo;
        private readonly Panel _top;

        public ChannelMappingRules()
        {
            _groupIDList.Add(UpdateGroup.ChannelMappingRuleSet);

            _activate = new CheckBox { Text = Resources.QuarorioChannelMappingActivateChannelMapping, AutoSize = true, Location = new Point(10, 10) };
            // DisplayMember makes the combo show each rule set entity's Name property.
            _ruleSetCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(30, 36), Width = 300, DisplayMember = "Name" };
            Label preview = new Label { Text = Resources.QuarorioChannelMappingPreview, AutoSize = true, Location = new Point(10, 68) };
            _printOrder = new CheckBox { Text = Resources.WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_CheckBoxText, AutoSize = true, Location = new Point(10, 92) };
            _printOrderMethodCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(30, 118), Width = 300 };
            // Added in array order, so combo index i always stands for PrintOrderMethods[i].
            foreach (Method method in PrintOrderMethods)
            {
                _printOrderMethodCombo.Items.Add(GetUIString4Val(method));
            }

            _top = new Panel { Dock = DockStyle.Top, Height = 150 };
            _top.Controls.Add(_activate);
            _top.Controls.Add(_ruleSetCombo);
            _top.Controls.Add(preview);
            _top.Controls.Add(_printOrder);
            _top.Controls.Add(_printOrderMethodCombo);
            _ruleView = new QuarorioChannelMappingRuleView { Dock = DockStyle.Fill };

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            // The fill view is added before the top panel, so the panel takes the top 150 pixels
            // and the view fills what remains.
            Controls.Add(_ruleView);
            Controls.Add(_top);

            // All four controls share one handler, which tells them apart by sender.
            _activate.CheckedChanged += ControlValueChanged;
            _ruleSetCombo.SelectedIndexChanged += ControlValueChanged;
            _printOrder.CheckedChanged += ControlValueChanged;
            _printOrderMethodCombo.SelectedIndexChanged += ControlValueChanged;
        }

        private static string GetUIString4Val(Method val)
        {
            switch (val)
            {
                case Method.PdfDocument:
                    return Resources.WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_FromFileOrOC;
                case Method.ProfileName:
                    return Resources.ChannelOrder_FromOpenColorStandard;
                case Method.XMPFile:
                    return Resources.ChannelOrder_FromXmpFile;
                case Method.PdfFile:
                    return Resources.ChannelOrder_FromPdfFile;
                default:
                    return val.ToString();
            }
        }

        #region IControlExtender

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { _groupIDList = value; }
        }

        public bool UICheckerEnable
        {
            // Always false; the setter ignores its value.
            get { return false; }
            set { }
        }

        public void UpdateData(List<Guid> filter)
        {
            // The filter is ignored: any update refreshes the whole page.
            RefreshControls(this, EventArgs.Empty);
        }

        #endregion

        #region IDialogControlInit

        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;
            // Must come before the refresh, which picks the active rule set out of _ruleSets.
            LoadRuleSets();
            RefreshControls(this, EventArgs.Empty);
        }

        public void Activate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogIn(this);
            }
        }

        public void DeActivate()
        {
            if (_dialogController != null && _dialogController.GUIUpdater != null)
            {
                _dialogController.GUIUpdater.LogOut(this);
            }
        }

        #endregion

        /// <summary>
        /// Reads every rule set stored in the database into the combo, by name.
        /// </summary>
        private void LoadRuleSets()
        {
            _ruleSets.Clear();
            _ruleSetCombo.Items.Clear();

            string responseXml = string.Empty;
            // The XML comes back through the ref argument; an empty result leaves the dictionary
            // and combo empty.
            _dialogController.CPSystem.SystemDB.DBCommon.GetChannelMapingRuleSets(ref responseXml);
            if (string.IsNullOrEmpty(responseXml))
            {
                return;
            }

            // With no resolver, external resources named in the XML are not fetched while parsing.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(responseXml);
            foreach (XmlNode node in doc.SelectNodes("ChannelMappingRules/ChannelMappingRule"))
            {
                ChannelMappingRuleEntity ruleSet = new ChannelMappingRuleEntity();
                // Nodes that SetXml rejects are skipped, and of several nodes with one ID only the
                // first is kept.
                if (ruleSet.SetXml(node.OuterXml) && !_ruleSets.ContainsKey(ruleSet.ID))
                {
                    _ruleSets.Add(ruleSet.ID, ruleSet);
                    _ruleSetCombo.Items.Add(ruleSet);
                }
            }
        }

        private IWorkflow GetWorkflow()
        {
            // Null when there is no controller or the data root isn't an IWorkflow; the callers
            // then do nothing.
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as IWorkflow;
        }

        private void RefreshControls(object sender, EventArgs e)
        {
            // Only a result of true re-queues the call on the UI thread through BeginInvoke; null
            // and false go on here.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), sender, e);
                return;
            }

            IWorkflow workflow = GetWorkflow();
            if (workflow == null || workflow.ColorManagementSettings == null)
            {
                return;
            }

            IColorManagement colorManagement = workflow.ColorManagementSettings;
            _refreshing = true;
            try
            {
                IChannelMapingRules rules = colorManagement.ChannelMappingRules;
                // A workflow without a rules object shows as not activated.
                _activate.Checked = rules != null && rules.Activated;

                ChannelMappingRuleEntity ruleSet = null;
                if (rules != null)
                {
                    // An unknown ID leaves ruleSet null, which clears the combo selection and
                    // gives the preview an empty list.
                    _ruleSets.TryGetValue(rules.ActiveRuleSetID, out ruleSet);
                }
                _ruleSetCombo.SelectedItem = ruleSet;
                _ruleView.SetQuarorioChannelMappingRuleView(ruleSet != null ? ruleSet.RuleMappingDetails : new List<ChannelMappingRuleDetailsEntity>());
                _ruleView.DeselectAll();

                _printOrder.Checked = colorManagement.IsPrintOrderMethodUsed;
                // For example ProfileName gives index 1 and selects its caption; a value absent
                // from the array gives -1 and clears the selection.
                _printOrderMethodCombo.SelectedIndex = Array.IndexOf(PrintOrderMethods, colorManagement.UsedPrintOrderMethod);

                // Set here as well, because assigning a Checked value that doesn't change raises
                // no CheckedChanged.
                _ruleSetCombo.Enabled = _activate.Checked;
                _printOrderMethodCombo.Enabled = _printOrder.Checked;
            }
            finally
            {
                // Cleared even when filling a control throws, so later user changes are still
                // written.
                _refreshing = false;
            }

            // Outside administrator mode the page shows the settings but can't change them.
            _top.Enabled = _dialogController.CPSystem.AdminMode;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            // Runs before the _refreshing check, so the combos follow their check boxes during a
            // refresh too.
            _ruleSetCombo.Enabled = _activate.Checked;
            _printOrderMethodCombo.Enabled = _printOrder.Checked;

            IWorkflow workflow = GetWorkflow();
            if (_refreshing || workflow == null || workflow.ColorManagementSettings == null)
            {
                return;
            }

            IColorManagement colorManagement = workflow.ColorManagementSettings;
            IChannelMapingRules rules = colorManagement.ChannelMappingRules;
            ChannelMappingRuleEntity ruleSet = _ruleSetCombo.SelectedItem as ChannelMappingRuleEntity;

            // Each sender changes only its own setting. Activation and rule set changes need a
            // rules object, and an empty rule set selection stores nothing.
            if (sender == _activate && rules != null)
            {
                rules.Activated = _activate.Checked;
            }
            else if (sender == _ruleSetCombo && rules != null && ruleSet != null)
            {
                rules.ActiveRuleSetID = ruleSet.ID;
                // Keeps the preview in step with the newly chosen rule set.
                _ruleView.SetQuarorioChannelMappingRuleView(ruleSet.RuleMappingDetails);
            }
            else if (sender == _printOrder)
            {
                colorManagement.IsPrintOrderMethodUsed = _printOrder.Checked;
            }
            else if (sender == _printOrderMethodCombo && _printOrderMethodCombo.SelectedIndex >= 0)
            {
                colorManagement.UsedPrintOrderMethod = PrintOrderMethods[_printOrderMethodCombo.SelectedIndex];
            }
        }
    }
}
