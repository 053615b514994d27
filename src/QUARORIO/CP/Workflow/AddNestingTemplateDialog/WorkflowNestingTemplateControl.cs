/*
 * Reads the nesting template from the dialog controller's data root and mirrors it into a name
 * box, a strategy combo, five option check boxes and a settings page for the chosen strategy.
 * FillControlFromEntity copies the template into the controls and is the only way they are loaded,
 * whether called directly or through UpdateData. Each change handler writes one edit straight back
 * into the template. The flag _refreshing keeps those handlers from echoing the loaded values back
 * while the controls are being filled. Init must be given a controller before any of this does
 * anything. Activate and DeActivate log the control in and out of the controller's GUI updater.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Dialog;
using QUARORIO.Nesting;
using QUARORIO.Types;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    /// <summary>
    /// Edits the nesting template of the dialog: its name (not one of the names already taken),
    /// the nesting strategy with that strategy's own settings page, and the template's options.
    /// Choosing another strategy gives the template a new strategy of that kind; a strategy chosen
    /// back is the one used before.
    /// </summary>
    public class WorkflowNestingTemplateControl : UserControl, IDialogControlInit<IWorkflowElement>, IControlExtender
    {
        /// <summary>
        /// A new id for each instance, handed out unchanged through ControlID.
        /// </summary>
        private readonly Guid _controlID = Guid.NewGuid();
        /// <summary>
        /// Holds only UpdateGroup.Layout after construction, but the GroupIDList setter can replace
        /// the whole list.
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();
        private IDialogController<IWorkflowElement> _dialogController;
        /// <summary>
        /// WinForms raises TextChanged, SelectedIndexChanged and CheckedChanged for changes made in
        /// code as well as by the user. This flag is true while FillControlFromEntity sets the
        /// controls, so the handlers return instead of writing the shown values back into the
        /// template.
        /// </summary>
        private bool _refreshing;

        private readonly LengthUnit _unit;
        private readonly IList<string> _unallowedNames;
        /// <summary>
        /// One strategy per concrete runtime type, kept for the life of the control; the combo is
        /// rebuilt from these instances on every fill.
        /// </summary>
        private readonly Dictionary<Type, INestingStrategy> _strategies = new Dictionary<Type, INestingStrategy>();

        private readonly TextBox _name;
        private readonly ComboBox _strategyCombo;
        private readonly Panel _strategyPanel;
        private readonly CheckBox _visibleToClients;
        private readonly CheckBox _holdFinishedJob;
        private readonly CheckBox _jobLabel;
        private readonly CheckBox _jobControlStrip;
        private readonly CheckBox _measurableArea;

        /// <summary>
        /// The five settings pages are created once and reused; showing a strategy reloads the
        /// matching page with UpdateData instead of building a new one.
        /// </summary>
        private readonly NestingStrategyAutoCtrl _autoCtrl = new NestingStrategyAutoCtrl();
        private readonly NestingStrategySingleLineCtrl _singleLineCtrl = new NestingStrategySingleLineCtrl();
        private readonly NestingStrategyClustering _clusteringCtrl = new NestingStrategyClustering();
        private readonly NestingStrategyOneImage _oneImageCtrl = new NestingStrategyOneImage();
        private readonly NestingStrategyOneInputFilePerJobControl _oneInputFilePerJobCtrl = new NestingStrategyOneInputFilePerJobControl();

        /// <summary>
        /// Builds a 200-pixel top panel holding the name, the strategy combo and five check boxes
        /// placed 24 pixels apart from y 72 to y 168, with a filling panel below for the strategy
        /// page.
        /// </summary>
        private WorkflowNestingTemplateControl(LengthUnit unit, IList<string> unallowedNamesCollection)
        {
            _unit = unit;
            _unallowedNames = unallowedNamesCollection ?? new List<string>();
            _groupIDList.Add(UpdateGroup.Layout);

            // Only the auto, single-line and one-input-file-per-job pages are given the unit; the
            // clustering and one-image pages receive none here.
            _autoCtrl.Unit = unit;
            _singleLineCtrl.Unit = unit;
            _oneInputFilePerJobCtrl.Unit = unit;

            Panel top = new Panel { Dock = DockStyle.Top, Height = 200 };
            top.Controls.Add(new Label { Text = Resources.Name, AutoSize = true, Location = new Point(10, 12) });
            _name = new TextBox { Location = new Point(160, 10), Width = 300, BackColor = Color.White };
            top.Controls.Add(_name);
            top.Controls.Add(new Label { Text = Resources.Nesting, AutoSize = true, Location = new Point(10, 42) });
            // DropDownList allows only the listed strategies to be picked; no text can be typed.
            _strategyCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(160, 40), Width = 300 };
            top.Controls.Add(_strategyCombo);
            _visibleToClients = new CheckBox { Text = "Visible to clients", AutoSize = true, Location = new Point(10, 72) };
            _holdFinishedJob = new CheckBox { Text = "Hold finished job", AutoSize = true, Location = new Point(10, 96) };
            _jobLabel = new CheckBox { Text = Resources.NestingTemplateImportViewControl_JobLabel_CheckboxText, AutoSize = true, Location = new Point(10, 120) };
            _jobControlStrip = new CheckBox { Text = Resources.NestingTemplateImportViewControl_JobControlStrip_CheckboxText, AutoSize = true, Location = new Point(10, 144) };
            _measurableArea = new CheckBox { Text = Resources.NestingTemplateImportViewControl_UseMeasurableAreaForNestingStrips_CheckboxText, AutoSize = true, Location = new Point(10, 168) };
            top.Controls.Add(_visibleToClients);
            top.Controls.Add(_holdFinishedJob);
            top.Controls.Add(_jobLabel);
            top.Controls.Add(_jobControlStrip);
            top.Controls.Add(_measurableArea);

            _strategyPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };

            // The fill panel is added before the top panel. WinForms docks later-added controls
            // first, so the top panel takes its 200 pixels and the strategy page gets only the
            // space left below it.
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Controls.Add(_strategyPanel);
            Controls.Add(top);

            // Handlers are attached only after every control is set up, so building the control
            // raises none of them.
            _name.TextChanged += NameTextChanged;
            _strategyCombo.SelectedIndexChanged += StrategyComboSelectedIndexChanged;
            _visibleToClients.CheckedChanged += OptionChanged;
            _holdFinishedJob.CheckedChanged += OptionChanged;
            _jobLabel.CheckedChanged += OptionChanged;
            _jobControlStrip.CheckedChanged += OptionChanged;
            _measurableArea.CheckedChanged += OptionChanged;
        }

        /// <summary>
        /// The control for a template edited in the given unit; its name may not be one of
        /// unallowedNamesCollection.
        /// </summary>
        public static WorkflowNestingTemplateControl Create(LengthUnit unit, IList<string> unallowedNamesCollection, IList<INestingTemplate> nestingTemplateCollection, IWorkflow additionalElement)
        {
            // The template itself is not known yet; it is read later from the controller passed to
            // Init.
            return new WorkflowNestingTemplateControl(unit, unallowedNamesCollection);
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
            // Always reports false, and a value assigned to it is not kept.
            get { return false; }
            set { }
        }

        /// <summary>
        /// The filter is not consulted; every call reloads the whole control from the template.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            FillControlFromEntity();
        }

        #endregion

        #region IDialogControlInit

        /// <summary>
        /// Only stores the controller; nothing is shown until FillControlFromEntity runs.
        /// </summary>
        public void Init(IDialogController<IWorkflowElement> controller)
        {
            _dialogController = controller;
        }

        public void Activate()
        {
            // Without a controller or GUI updater this does nothing.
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

        private INestingTemplate GetTemplate()
        {
            // Null before Init, or when the data root is not an INestingTemplate; every fill and
            // handler returns early in that case.
            return _dialogController == null ? null : _dialogController.SelectionProvider.DataRoot as INestingTemplate;
        }

        /// <summary>
        /// Shows the template: name, options, and its strategy with the strategy's page.
        /// </summary>
        public void FillControlFromEntity()
        {
            INestingTemplate template = GetTemplate();
            if (template == null)
            {
                return;
            }

            // Set before the first control is touched and cleared in finally, so a failure while
            // filling cannot leave the handlers muted.
            _refreshing = true;
            try
            {
                _name.Text = template.Name;
                _visibleToClients.Checked = template.IsVisibleToClients;
                _holdFinishedJob.Checked = template.HoldFinishedJob;
                _jobLabel.Checked = template.IsJobLabelDefinitionUsed;
                _jobControlStrip.Checked = template.IsJobControlStripDefinitionUsed;
                _measurableArea.Checked = template.IsMeasurableAreaUsedForNestingInternalStrips;

                // The combo is filled and its selection set first, while the handler is still
                // muted; the page is then chosen from template.Strategy itself.
                FillStrategies(template.Strategy);
                ShowStrategyPage(template);
            }
            finally
            {
                _refreshing = false;
            }
        }

        /// <summary>
        /// One entry per kind of strategy; the template's own strategy stands for its kind.
        /// </summary>
        private void FillStrategies(INestingStrategy current)
        {
            // The five default strategies are created only on the first fill. Later fills keep the
            // instances already stored, so settings edited on a strategy survive switching away
            // and back.
            if (_strategies.Count == 0)
            {
                AddStrategy(new QUARORIO.Nesting.NestingStrategyAuto(_unit));
                AddStrategy(new QUARORIO.Nesting.NestingStrategySingleLine(_unit));
                AddStrategy(new QUARORIO.Nesting.NestingStrategyClustering(_unit));
                AddStrategy(new QUARORIO.Nesting.NestingStrategyOneImage());
                AddStrategy(new QUARORIO.Nesting.NestingStrategyOneInputFilePerJob());
            }

            if (current != null)
            {
                // The template's strategy replaces the stored one of the same runtime type. For
                // example, if the template holds a clustering strategy C, the default clustering
                // entry becomes C. A type outside the five defaults adds an extra entry.
                _strategies[current.GetType()] = current;
            }

            // Each item wraps the dictionary's own instance, so picking an item hands that same
            // object to the template.
            _strategyCombo.Items.Clear();
            foreach (INestingStrategy strategy in _strategies.Values)
            {
                _strategyCombo.Items.Add(new StrategyItem(strategy));
                if (current != null && strategy.GetType() == current.GetType())
                {
                    // Matching is by exact runtime type, and setting SelectedIndex raises
                    // SelectedIndexChanged, which _refreshing mutes. With a null current strategy
                    // nothing is selected.
                    _strategyCombo.SelectedIndex = _strategyCombo.Items.Count - 1;
                }
            }
        }

        private void AddStrategy(INestingStrategy strategy)
        {
            // Keyed by runtime type, so a later strategy of the same type replaces the earlier
            // one.
            _strategies[strategy.GetType()] = strategy;
        }

        private void ShowStrategyPage(INestingTemplate template)
        {
            // Clearing only detaches the old page from the panel; the page objects stay in their
            // fields for reuse.
            _strategyPanel.Controls.Clear();
            Control page = null;
            INestingStrategy strategy = template.Strategy;

            // Tests run in this order, so a strategy that implements several of these interfaces
            // gets the first matching page. A strategy that matches none leaves the panel empty.
            if (strategy is INestingStrategyAuto)
            {
                _autoCtrl.UpdateData((INestingStrategyAuto)strategy);
                page = _autoCtrl;
            }
            else if (strategy is INestingStrategySingleLine)
            {
                _singleLineCtrl.UpdateData((INestingStrategySingleLine)strategy);
                page = _singleLineCtrl;
            }
            else if (strategy is INestingStrategyClustering)
            {
                _clusteringCtrl.UpdateData((INestingStrategyClustering)strategy);
                page = _clusteringCtrl;
            }
            else if (strategy is INestingStrategyOneImage)
            {
                _oneImageCtrl.UpdateData((INestingStrategyOneImage)strategy);
                page = _oneImageCtrl;
            }
            else if (strategy is INestingStrategyOneInputFilePerJob)
            {
                _oneInputFilePerJobCtrl.UpdateData((INestingStrategyOneInputFilePerJob)strategy);
                page = _oneInputFilePerJobCtrl;
            }

            if (page != null)
            {
                page.Dock = DockStyle.Fill;
                _strategyPanel.Controls.Add(page);
            }
        }

        /// <summary>
        /// A name that is already taken (compared without regard to case) is marked and not
        /// given to the template.
        /// </summary>
        private void NameTextChanged(object sender, EventArgs e)
        {
            INestingTemplate template = GetTemplate();
            if (_refreshing || template == null)
            {
                return;
            }

            // Trimmed before comparing and storing: typing " A " matches "a" in the taken names,
            // and the stored name has no outer spaces even though the box keeps them.
            string name = _name.Text.Trim();
            bool taken = false;
            foreach (string unallowedName in _unallowedNames)
            {
                // The check is case-insensitive and ordinal, so names differing only in case count
                // as taken.
                if (string.Equals(unallowedName, name, StringComparison.OrdinalIgnoreCase))
                {
                    taken = true;
                    break;
                }
            }

            // A taken name is marked and never stored; the template keeps its last free name. For
            // example, with "Default" taken, typing "default" turns the box pink and leaves the
            // name unchanged, and typing "default2" clears the mark and stores it.
            _name.BackColor = taken ? Color.MistyRose : Color.White;
            // Assigns only when the name really differs. An empty or blank entry is stored as ""
            // unless "" is among the taken names.
            if (!taken && template.Name != name)
            {
                template.Name = name;
            }
        }

        private void StrategyComboSelectedIndexChanged(object sender, EventArgs e)
        {
            INestingTemplate template = GetTemplate();
            StrategyItem item = _strategyCombo.SelectedItem as StrategyItem;
            if (_refreshing || template == null || item == null)
            {
                return;
            }

            // Reference comparison: each item holds the stored instance, so choosing a strategy
            // kind that was used before puts that same object back on the template.
            if (template.Strategy != item.Strategy)
            {
                template.Strategy = item.Strategy;
            }
            // The page is rebuilt even when the strategy did not change.
            ShowStrategyPage(template);
        }

        private void OptionChanged(object sender, EventArgs e)
        {
            INestingTemplate template = GetTemplate();
            if (_refreshing || template == null)
            {
                return;
            }

            // The sender's identity decides which template property follows its box; a sender that
            // matches none changes nothing.
            if (sender == _visibleToClients)
                template.IsVisibleToClients = _visibleToClients.Checked;
            else if (sender == _holdFinishedJob)
                template.HoldFinishedJob = _holdFinishedJob.Checked;
            else if (sender == _jobLabel)
                template.IsJobLabelDefinitionUsed = _jobLabel.Checked;
            else if (sender == _jobControlStrip)
                template.IsJobControlStripDefinitionUsed = _jobControlStrip.Checked;
            else if (sender == _measurableArea)
                template.IsMeasurableAreaUsedForNestingInternalStrips = _measurableArea.Checked;
        }

        /// <summary>
        /// Combo entry for one strategy instance; the combo shows ToString, which is the strategy's
        /// Name.
        /// </summary>
        private class StrategyItem
        {
            public StrategyItem(INestingStrategy strategy)
            {
                Strategy = strategy;
            }

            public INestingStrategy Strategy { get; private set; }

            public override string ToString()
            {
                return Strategy.Name;
            }
        }
    }
}
