using QUARORIO.CP.Definitions;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.Classes;
using static QUARORIO.CPTypes.Image.ChannelOrder;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    /// <summary>
    /// A control that shows information about channel mapping activation. Options to select / reset / edit a channel mapping rule set
    /// are also given ciling this control
    /// </summary>
    public partial class WFChannelMappingRulesViewControl : UserControl
    {
        /// <summary>
        /// This fixed ID is the same for every instance of the control.
        /// </summary>
        private Guid _controlID = new Guid("{6B3211DF-6295-4B4E-8084-F15B4A6CC499}");
        private List<UpdateGroup> _groupIdList = new List<UpdateGroup>();

        private ChannelMappingRuleEntity _channelMappingRuleEntity;
        private IColorManagement _colorManagement;
        private ICPSystem _cpSystem;

        #region construction
        /// <summary>
        /// Constructs a new instance of the <see cref="WFChannelMappingRulesViewControl"/> control.
        /// </summary>
        public WFChannelMappingRulesViewControl(ChannelMappingRuleEntity channelMappingRuleEntity, ICPSystem cpSystem, IColorManagement colorManagement)
        {
            // The fields must be set before Init runs, because Init reads the entity and the
            // colour management settings.
            _channelMappingRuleEntity = channelMappingRuleEntity;
            _colorManagement = colorManagement;
            _cpSystem = cpSystem;

            // Child controls must exist before Init fills and labels them.
            InitializeComponent();

            Init();

            // The control registers only for rule set updates.
            _groupIdList.Add(UpdateGroup.ChannelMappingRuleSet);
        }
        #endregion construction

        #region Properties
        public Guid ControlID
        {
            get { return _controlID; }
        }
        #endregion

        #region Related To IUICheckerControl

        public List<UpdateGroup> GroupIDList
        {
            // Assigned values are ignored; the list is set only in the constructor.
            set { }
            get { return _groupIdList; }
        }

        public bool UICheckerEnable
        {
            // Always reports false, and assignments are ignored.
            set { }
            get { return false; }
        }

        public void UpdateData(List<Guid> filter)
        {
        }
        #endregion Related To IUICheckerControl

        #region Control methods
        /// <summary>
        /// Initializes the user's control
        /// </summary>
        public void Init()
        {
            PopulateRuleSetsCombo();
            SetPrintOrderControls();

            _cbActivate.Text = Localized.Resources.Properties.Resources.QuarorioChannelMappingActivateChannelMapping;
            _lblPreview.Text = Localized.Resources.Properties.Resources.QuarorioChannelMappingPreview;
            _lblInfo.Text = Localized.Resources.Properties.Resources.QuarorioChannelMappingInfo;
            _printOrderCb.Text = Localized.Resources.Properties.Resources.WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_CheckBoxText;

            // This starts the preview without leftover row highlights.
            _quarorioChannelMappingRuleView.DeselectAll();
        }

        #region Init

        /// <summary>
        /// Add the _channelMappingRuleEntity in the combo box as only available item
        /// </summary>
        private void PopulateRuleSetsCombo()
        {
            _quarorioSeparatorComboBoxRuleSetId.Clear();

            // With no entity the combo stays empty, so no rule set can be selected later.
            if (_channelMappingRuleEntity != null)
            {
                var item = new ComboItem<Guid>(_channelMappingRuleEntity.ID, _channelMappingRuleEntity.Name);
                _quarorioSeparatorComboBoxRuleSetId.Items.Add(item);
            }
        }
        #endregion Init

        #region Set UI

        /// <summary>
        /// Sets the channel mapping activation, the details and the selected rule set
        /// </summary>
        private void SetChannelMappingRuleSet()
        {
            // The check box is set first, then the preview rows, then the combo selection. All
            // three read the same entity, so it must not be null here.
            SetChannelMappingActivation();

            SetChannelMappingsDetailsToDataGridView();

            SelectChannelMappingForComboBox();
        }

        private void SetPrintOrderControls()
        {
            if (_colorManagement != null)
            {
                SetPrintOrderCb();
                SetPrintOrderUsedMethod();
            }
        }

        /// <summary>
        /// Set the check state of the check box according to @_channelMappingRuleEntity. If the rule set is defined the checkstatw will b CheckState.Checked or CheckState.Unchecked
        /// </summary>
        private void SetChannelMappingActivation()
        {
            // The box is checked only when an entity was given. Reached from
            // FillControlFromEntity, that is always the case.
            _cbActivate.Checked = false;
            if (_channelMappingRuleEntity!=null)
            {
                _cbActivate.Checked = true;
            }
        }

        /// <summary>
        /// Selects the rule set in the combo box if the rule set has an id
        /// </summary>
        private void SelectChannelMappingForComboBox()
        {
            // Precondition: _channelMappingRuleEntity is not null. The only caller path is
            // FillControlFromEntity, which checks for null and an empty ID first. The combo holds
            // at most that one entity, so index 0 is always it.
            if(_channelMappingRuleEntity.ID != Guid.Empty)
            {
                if (_quarorioSeparatorComboBoxRuleSetId.Items.Count > 0)
                {
                    _quarorioSeparatorComboBoxRuleSetId.SelectedIndex = 0;
                }
                else
                {
                    _quarorioSeparatorComboBoxRuleSetId.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Settings for the channel mapping rule dData Grid view
        /// </summary>
        private void SetChannelMappingsDetailsToDataGridView()
        {
            _quarorioChannelMappingRuleView.SetQuarorioChannelMappingRuleView(_channelMappingRuleEntity.RuleMappingDetails);
        }

        private void SetPrintOrderCb()
        {
            _printOrderCb.Checked = _colorManagement.IsPrintOrderMethodUsed;
        }

        private void SetPrintOrderUsedMethod()
        {
            // Clearing first keeps the combo at exactly one item no matter how often the print
            // order controls are refreshed.
            _printOrderMethodComboBox.Items.Clear();
            // The key is a new Guid on every call; only the display text is used. A method missing
            // from GetUIString4Val shows as an empty string.
            _printOrderMethodComboBox.Items.Add(new ComboItem<string>(Guid.NewGuid().ToString(), GetUIString4Val(_colorManagement.UsedPrintOrderMethod)));
            _printOrderMethodComboBox.SelectedIndex = 0;
        }

        private string GetUIString4Val(Method val)
        {
            // Any Method value not listed below falls through and returns this empty string.
            string res = string.Empty;
            switch (val)
            {
                case Method.PdfDocument:
                    res = Localized.Resources.Properties.Resources.WorkflowDialog_ColorManagement_ChannelMappingRules_PrintOrder_FromFileOrOC;
                    break;
                case Method.ProfileName:
                    res = Localized.Resources.Properties.Resources.ChannelOrder_FromOpenColorStandard;
                    break;
                case Method.XMPFile:
                    res = Localized.Resources.Properties.Resources.ChannelOrder_FromXmpFile;
                    break;
                case Method.PdfFile:
                    res = Localized.Resources.Properties.Resources.ChannelOrder_FromPdfFile;
                    break;
            }

            return res;
        }
        #endregion Set UI
        #endregion

        #region Public methods
        /// <summary>
        /// Static method to crate an instance of <see cref="WFChannelMappingRulesViewControl"/>.
        /// </summary>
        /// <param name="channelMappingRuleEntity">The channel mapping rule set to show</param>
        /// <param name="cpSystem">The system the control belongs to</param>
        /// <param name="colorManagement">The color management settings holding the print order</param>
        /// <returns></returns>
        static public WFChannelMappingRulesViewControl Create(ChannelMappingRuleEntity channelMappingRuleEntity, ICPSystem cpSystem, IColorManagement colorManagement)
        {
            WFChannelMappingRulesViewControl control = new WFChannelMappingRulesViewControl(channelMappingRuleEntity, cpSystem, colorManagement);
            // The constructor has already run Init, so Create runs it a second time. Init clears
            // both combos before adding, so each still ends up with a single item.
            control.Init();
            return control;
        }

        /// <summary>
        /// Set the controls value based on _channelMappingRuleEntity
        /// </summary>
        public void FillControlFromEntity()
        {
            if (_channelMappingRuleEntity!=null)
            {
                // A rule set with an empty ID leaves the activation box, preview and selection as
                // they were, so the box stays unchecked.
                if (_channelMappingRuleEntity.ID != Guid.Empty)
                {
                    SetChannelMappingRuleSet();
                }
            }

            // SetPrintOrderControls repeats this null check itself, so the print order fields are
            // refreshed only when settings were given.
            if (_colorManagement != null)
            {
                SetPrintOrderControls();
            }
        }

        /// <summary>
        /// Sets the controls to be disabled
        /// </summary>
        public void SetControlReadOnly()
        {
            _cbActivate.Enabled = false;
            _quarorioSeparatorComboBoxRuleSetId.Enabled = false;
            _quarorioChannelMappingRuleView.Enabled = false;
            _btnEditRules.Enabled = false;
            _printOrderCb.Enabled = false;
            _printOrderMethodComboBox.Enabled = false;
        }
        #endregion

        #region Highlight controls
        /// <summary>
        /// Removes all the highlight made. There are cases when we want to remove the highlight like after a job is saved
        /// </summary>
        public void DeselectAll()
        {
            // Only the rule view rows are reset. Back colours set on the check boxes and combos
            // keep their highlight until they are set again.
            _quarorioChannelMappingRuleView.DeselectAll();
        }

        /// <summary>
        /// Changes the back colour of the __cbActivate control - to markets the activation check as required or not
        /// </summary>
        /// <param name="color"> new color </param>
        public void HighlightChannelMappingCheckBoxActivate(Color color)
        {
            _cbActivate.BackColor = color;
        }

        /// <summary>
        /// Changes the back colour of the  __quarorioSeparatorComboBoxRuleSetId control - to markets the combo requried or not.
        /// </summary>
        /// <param name="color"> new color </param>
        public void HighlightChannelMappingComboBoxRuleSetId(Color color)
        {
            _quarorioSeparatorComboBoxRuleSetId.BackColor = color;
        }

        /// <summary>
        /// Changes the back colour of the desired data grid view row to highlight it
        /// </summary>
        /// <param name="color"> new color </param>
        public void HighlightChannelMappingDataGridRowById(int rowId, Color color)
        {
            // rowId is passed unchanged as the row index of the rule view.
            _quarorioChannelMappingRuleView.HighlightRuleAtRow(rowId, color);
        }

        public void HighlightAllDatagridRows(Color color)
        {
            _quarorioChannelMappingRuleView.HighlightAllRows(color);
        }

        public void HighlightPrintOrderCb(Color color)
        {
            _printOrderCb.BackColor = color;
        }

        public void HighlightPrintOrderCombo(Color color)
        {
            _printOrderMethodComboBox.BackColor = color;
        }
        #endregion
    }
}
