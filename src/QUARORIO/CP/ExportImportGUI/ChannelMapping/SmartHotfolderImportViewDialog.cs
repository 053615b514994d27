/*
 * Shows an imported smart hotfolder rule next to an existing one in a read-only modal form. The
 * constructor stores the system, both rules and the compare result, builds the controls, then
 * fills them. The imported column is always filled. The existing column is filled only when there
 * is an existing rule with reported data type differences; otherwise that column is removed and
 * the form narrowed. With both sides shown, changed imported fields and mapping rows lacking an
 * identical counterpart on the other side are highlighted, and clicking a mapping item opens a
 * nested spot sets comparison dialog.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.ExportImportGUI.SmartHotfolder;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Tools;
using QUARORIO.Tools.ControlUtilties;
#endregion

namespace QUARORIO.CP.ExportImportGUI.ChannelMapping
{
    /// <summary>
    /// Read-only side-by-side view of an imported rule against an existing one, with changed fields
    /// and mapping rows highlighted.
    /// </summary>
    public class SmartHotfolderImportViewDialog : Form
    {
        #region Data members

        /// <summary>
        /// Supplies the product icon and the spot color pool handed to the spot sets dialog.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// May be null, in which case only the imported column is shown.
        /// </summary>
        private SmartHotfolderRuleEntity _existingRule;
        private SmartHotfolderRuleEntity _importedRule;

        /// <summary>
        /// Only its DataTypeDifferences count is read, to decide whether the existing column is
        /// shown.
        /// </summary>
        private IQuarorioImportCompareResult _quarorioImportCompareResult;

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel;
        private Button _buttonOK;
        private Label _labelExistingData;
        private Label _labelImportedData;
        private TextBox _existingRuleName;
        private QuarorioSmartHotfolderRuleView _quarorioChannelMappingRuleExisting;
        private QuarorioSmartHotfolderRuleView _quarorioChannelMappingRuleImported;
        private Panel panel2;
        private TextBox _importedFolder;
        private RadioButton _importedCustomProfile;
        private RadioButton _importedSearchProofStandard;
        private TextBox _importedRuleName;
        private Panel panel1;
        private TextBox _existingFolder;
        private RadioButton _existingCustomProfile;
        private RadioButton _existingSearchProofStandard;
        private Label lblName2;
        private Label lblNameImp;
        private CheckBox _existingchBoxPutJobInError;
        private CheckBox _importedchBoxPutJobInError;

        #endregion

        #region Constructors

        public SmartHotfolderImportViewDialog(ICPSystem cpSystem,
            SmartHotfolderRuleEntity existingRule,
            SmartHotfolderRuleEntity importedRule,
            IQuarorioImportCompareResult quarorioImportCompareResult)
        {
            this._cpSystem = cpSystem;

            this._existingRule = existingRule;
            this._importedRule = importedRule;

            this._quarorioImportCompareResult = quarorioImportCompareResult;

            // Controls must exist before InitDialog fills them, and the fields above must be set
            // before InitDialog reads them.
            InitializeComponent();

            InitDialog();

            // Called last, so it receives the form after the existing column may already have been
            // removed.
            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Methods

        private void InitDialog()
        {
            this.Icon = this._cpSystem.ProductInfo.ProductIcon;

            //setting imported rule
            this._importedRuleName.Text = _importedRule.Name;
            // Each radio button reflects one search type; for any other type, neither is checked.
            this._importedSearchProofStandard.Checked = _importedRule.SearchType == SmartHotfolderRuleSearchType.SimulationProfilesAvailable ? true : false;
            this._importedCustomProfile.Checked = _importedRule.SearchType == SmartHotfolderRuleSearchType.SearchCustomProfile ? true : false;
            this._importedFolder.Text = _importedRule.Folder;
            this._importedchBoxPutJobInError.Checked = _importedRule.PutJobInErrorInCaseNoRuleApplied;

            // The imported view is filled and wired for clicks whether or not an existing rule is
            // present.
            this._quarorioChannelMappingRuleImported.SetQuarorioSmartHotfolderRuleView(this._importedRule.RuleMappingDetails);
            this._quarorioChannelMappingRuleImported.ViewItemClicked += OnViewItemSpotSetsClick;

            // data for existing rule
            if (_existingRule != null && _quarorioImportCompareResult != null && _quarorioImportCompareResult.DataTypeDifferences.Count > 0)
            {
                // Reached only with an existing rule and a compare result listing at least one
                // data type difference; otherwise the else branch removes the existing column even
                // when an existing rule was given.
                this._existingRuleName.Text = _existingRule.Name;
                this._existingSearchProofStandard.Checked = _existingRule.SearchType == SmartHotfolderRuleSearchType.SimulationProfilesAvailable ? true : false;
                this._existingCustomProfile.Checked = _existingRule.SearchType == SmartHotfolderRuleSearchType.SearchCustomProfile ? true : false;
                this._existingFolder.Text = _existingRule.Folder;
                this._existingchBoxPutJobInError.Checked = _existingRule.PutJobInErrorInCaseNoRuleApplied;

                this._quarorioChannelMappingRuleExisting.SetQuarorioSmartHotfolderRuleView(this._existingRule.RuleMappingDetails);
                this._quarorioChannelMappingRuleExisting.ViewItemClicked += OnViewItemSpotSetsClick;

                VisualizeDifferences();
            }
            else
                RemoveExistingDataControls();

            // Runs in both branches; the existing name box may no longer be on the form but still
            // exists as an object.
            DisableControls();

            // The existing view object still exists even after its column is removed, so
            // deselecting it here is harmless.
            this._quarorioChannelMappingRuleImported.DeselectAll();
            this._quarorioChannelMappingRuleExisting.DeselectAll();
        }

        /// <summary>
        /// Collapses the three-column layout to the imported column alone and halves the form's
        /// width, e.g. 800 by 600 becomes 400 by 600.
        /// </summary>
        private void RemoveExistingDataControls()
        {
            // Controls are collected first and removed afterwards, because removing them while
            // enumerating the same collection would throw.
            List<Control> controlsToRemove = new List<Control>();
            // Column 0 holds the existing header label, the existing fields panel and the existing
            // mapping view, as placed in InitializeComponent.
            foreach (Control control in tableLayoutPanel.Controls)
            {
                if (tableLayoutPanel.GetColumn(control) == 0)
                    controlsToRemove.Add(control);
            }
            foreach (var control in controlsToRemove)
                tableLayoutPanel.Controls.Remove(control);

            // The style at index 1 goes, so the style of the former column 0 now sizes the single
            // remaining column.
            tableLayoutPanel.ColumnStyles.RemoveAt(1);
            foreach (Control control in tableLayoutPanel.Controls)
            {
                // Column 2 holds the imported counterparts; moving them to column 0 puts them in
                // the only column left.
                if (tableLayoutPanel.GetColumn(control) == 2)
                    tableLayoutPanel.SetColumn(control, 0);
            }

            tableLayoutPanel.ColumnCount = 1;

            // MinimumSize shrinks first, since a form will not take a Size smaller than its
            // MinimumSize; integer division drops an odd pixel, e.g. a width of 801 becomes 400.
            MinimumSize = new Size(MinimumSize.Width / 2, MinimumSize.Height);
            Size = new Size(Size.Width / 2, Size.Height);
        }

        /// <summary>
        /// Compares the checked states already set on both sides, so it must run after both sides
        /// are filled in; only imported controls are highlighted for field changes.
        /// </summary>
        private void VisualizeDifferences()
        {
            // Names are compared on the entities themselves, while the remaining checks compare
            // the values already placed in the controls on both sides.
            if (this._importedRule.Name != this._existingRule.Name)
                this._importedRuleName.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            if (this._importedCustomProfile.Checked != this._existingCustomProfile.Checked)
                this._importedCustomProfile.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            if (this._importedSearchProofStandard.Checked != this._existingSearchProofStandard.Checked)
                this._importedSearchProofStandard.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            if (this._importedFolder.Text != this._existingFolder.Text)
                this._importedFolder.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            if (this._importedchBoxPutJobInError.Checked != this._existingchBoxPutJobInError.Checked)
                this._importedchBoxPutJobInError.BackColor = QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR;

            // Both lists are sorted in place by priority, so the entities themselves are
            // reordered; the row index used below counts entries in that order.
            this._importedRule.RuleMappingDetails.Sort(new SmartHotfolderRuleDetailsComparerByPriority());
            this._existingRule.RuleMappingDetails.Sort(new SmartHotfolderRuleDetailsComparerByPriority());

            // Rows are matched by index in the sorted list starting at 0, so the third detail by
            // priority is highlighted at row 2.
            int position = 0;
            foreach (var element in _importedRule.RuleMappingDetails)
            {
                if (!ContainIdenticalRuleDetail(_existingRule, element))
                    this._quarorioChannelMappingRuleImported.HighlightRuleAtRow(position, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                position++;
            }

            position = 0;
            // The reverse pass marks existing details with no identical counterpart among the
            // imported ones, so a detail the import drops shows up on the existing side.
            foreach (var element in _existingRule.RuleMappingDetails)
            {
                if (!ContainIdenticalRuleDetail(_importedRule, element))
                    this._quarorioChannelMappingRuleExisting.HighlightRuleAtRow(position, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);

                position++;
            }
        }

        /// <summary>
        /// True when any detail of the rule matches on ID, types, values, ticket template, priority
        /// and spot sets. It also returns true for a rule with no details, so such a rule never
        /// causes a highlight.
        /// </summary>
        private bool ContainIdenticalRuleDetail(SmartHotfolderRuleEntity rule, SmartHotfolderRuleDetailsEntity ruleDetail)
        {
            // Starts true so that a rule with no details yields true; after the loop the value
            // reflects the last reference checked unless a match breaks out early.
            bool exists = true;
            foreach (var reference in rule.RuleMappingDetails)
            {
                // The first failing check in this chain rejects the current reference and the loop
                // moves on; e.g. with references A and B where only B equals the detail, A sets
                // false, then B sets true and breaks.
                if (reference.ID != ruleDetail.ID)
                    exists = false;
                else if (reference.ImageRuleType != ruleDetail.ImageRuleType)
                    exists = false;
                else if (reference.ImageRuleValue != ruleDetail.ImageRuleValue)
                    exists = false;
                else if (reference.ProofRuleType != ruleDetail.ProofRuleType)
                    exists = false;
                else if (reference.ProofRuleValue != ruleDetail.ProofRuleValue)
                    exists = false;
                else if (reference.ProofTicketTemplate != ruleDetail.ProofTicketTemplate)
                    exists = false;
                else if (reference.Priority != ruleDetail.Priority)
                    exists = false;
                else if (reference.SpotSets != null && ruleDetail.SpotSets != null && (reference.SpotSets.Count != ruleDetail.SpotSets.Count
                         || !reference.SpotSets.All(x => ruleDetail.SpotSets.Any(y => y.Active == x.Active && y.Priority == x.Priority && y.Name == x.Name))))
                    exists = false;
                else
                {
                    // Reached when every scalar field matches and the spot sets agree: equal
                    // counts, and each reference spot set is found in the detail by Active,
                    // Priority and Name. If either spot set list is null, spot sets are not
                    // compared at all.
                    exists = true;
                    break;
                }
            }

            return exists;
        }

        /// <summary>
        /// Only the two name boxes are made read-only here.
        /// </summary>
        private void DisableControls()
        {
            // imported ones
            this._importedRuleName.ReadOnly = true;

            //existing ones
            this._existingRuleName.ReadOnly = true;
        }

        #endregion

        #region Events

        /// <summary>
        /// The OK button is both the accept and the cancel button and carries DialogResult.Cancel,
        /// so Enter, Esc and a click all close the dialog the same way.
        /// </summary>
        private void _buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles clicks from the mapping views and shows, in a modal dialog, the clicked detail's
        /// spot sets against the imported details and, when present, the existing ones.
        /// </summary>
        private void OnViewItemSpotSetsClick(object sender, EventArgs e)
        {
            // Stays null without an existing rule. If an existing rule was given but shows no
            // differences, its details are still passed on even though that column is hidden.
            List<SmartHotfolderRuleDetailsEntity> existingRuleRuleDetailss = null;
            if (_existingRule != null)
                existingRuleRuleDetailss = _existingRule.RuleMappingDetails;

            // The using block disposes the spot sets view once its modal ShowDialog returns.
            using (SmartHFRuleDetailSpotSetsDifferencesView view = new SmartHFRuleDetailSpotSetsDifferencesView(_cpSystem.ProductInfo.ProductIcon))
            {
                // The sender is taken as the clicked rule detail; any other sender arrives as
                // null.
                SmartHFRuleDetailSpotSetsDifferencesController controller = new SmartHFRuleDetailSpotSetsDifferencesController(sender as SmartHotfolderRuleDetailsEntity,
                                                                                      this._importedRule.RuleMappingDetails,
                                                                                      existingRuleRuleDetailss,
                                                                                      view,
                                                                                      _cpSystem.SystemPools.SpotColorPool);
                // Init links the controller to the view before ShowDialog blocks until the nested
                // dialog closes.
                view.Init(controller);
                view.ShowDialog();
            }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// The components container is released only on explicit disposal, then the base form
        /// disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout, sizes and texts come from the form's resources through ApplyResources. In the
        /// table, row 0 holds the header labels, row 1 the field panels and row 2 the mapping
        /// views, with existing items in column 0 and imported ones in column 2. The two
        /// job-in-error check boxes sit on the form itself rather than in the table.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartHotfolderImportViewDialog));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblName2 = new System.Windows.Forms.Label();
            this._importedFolder = new System.Windows.Forms.TextBox();
            this._importedCustomProfile = new System.Windows.Forms.RadioButton();
            this._importedSearchProofStandard = new System.Windows.Forms.RadioButton();
            this._importedRuleName = new System.Windows.Forms.TextBox();
            this._labelExistingData = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNameImp = new System.Windows.Forms.Label();
            this._existingFolder = new System.Windows.Forms.TextBox();
            this._existingCustomProfile = new System.Windows.Forms.RadioButton();
            this._existingSearchProofStandard = new System.Windows.Forms.RadioButton();
            this._existingRuleName = new System.Windows.Forms.TextBox();
            this._labelImportedData = new System.Windows.Forms.Label();
            this._quarorioChannelMappingRuleExisting = new QUARORIO.CP.Dialogs.QuarorioSmartHotfolderRuleView();
            this._quarorioChannelMappingRuleImported = new QUARORIO.CP.Dialogs.QuarorioSmartHotfolderRuleView();
            this._buttonOK = new System.Windows.Forms.Button();
            this._existingchBoxPutJobInError = new System.Windows.Forms.CheckBox();
            this._importedchBoxPutJobInError = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panel2, 2, 1);
            this.tableLayoutPanel.Controls.Add(this._labelExistingData, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel.Controls.Add(this._labelImportedData, 2, 0);
            this.tableLayoutPanel.Controls.Add(this._quarorioChannelMappingRuleExisting, 0, 2);
            this.tableLayoutPanel.Controls.Add(this._quarorioChannelMappingRuleImported, 2, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.lblName2);
            this.panel2.Controls.Add(this._importedFolder);
            this.panel2.Controls.Add(this._importedCustomProfile);
            this.panel2.Controls.Add(this._importedSearchProofStandard);
            this.panel2.Controls.Add(this._importedRuleName);
            this.panel2.Name = "panel2";
            // 
            // lblName2
            // 
            resources.ApplyResources(this.lblName2, "lblName2");
            this.lblName2.Name = "lblName2";
            // 
            // _importedFolder
            // 
            resources.ApplyResources(this._importedFolder, "_importedFolder");
            this._importedFolder.Name = "_importedFolder";
            // 
            // _importedCustomProfile
            // 
            resources.ApplyResources(this._importedCustomProfile, "_importedCustomProfile");
            this._importedCustomProfile.Name = "_importedCustomProfile";
            this._importedCustomProfile.TabStop = true;
            this._importedCustomProfile.UseVisualStyleBackColor = true;
            // 
            // _importedSearchProofStandard
            // 
            resources.ApplyResources(this._importedSearchProofStandard, "_importedSearchProofStandard");
            this._importedSearchProofStandard.Name = "_importedSearchProofStandard";
            this._importedSearchProofStandard.TabStop = true;
            this._importedSearchProofStandard.UseVisualStyleBackColor = true;
            // 
            // _importedRuleName
            // 
            resources.ApplyResources(this._importedRuleName, "_importedRuleName");
            this._importedRuleName.Name = "_importedRuleName";
            // 
            // _labelExistingData
            // 
            resources.ApplyResources(this._labelExistingData, "_labelExistingData");
            this._labelExistingData.Name = "_labelExistingData";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.lblNameImp);
            this.panel1.Controls.Add(this._existingFolder);
            this.panel1.Controls.Add(this._existingCustomProfile);
            this.panel1.Controls.Add(this._existingSearchProofStandard);
            this.panel1.Controls.Add(this._existingRuleName);
            this.panel1.Name = "panel1";
            // 
            // lblNameImp
            // 
            resources.ApplyResources(this.lblNameImp, "lblNameImp");
            this.lblNameImp.Name = "lblNameImp";
            // 
            // _existingFolder
            // 
            resources.ApplyResources(this._existingFolder, "_existingFolder");
            this._existingFolder.Name = "_existingFolder";
            // 
            // _existingCustomProfile
            // 
            resources.ApplyResources(this._existingCustomProfile, "_existingCustomProfile");
            this._existingCustomProfile.Name = "_existingCustomProfile";
            this._existingCustomProfile.TabStop = true;
            this._existingCustomProfile.UseVisualStyleBackColor = true;
            // 
            // _existingSearchProofStandard
            // 
            resources.ApplyResources(this._existingSearchProofStandard, "_existingSearchProofStandard");
            this._existingSearchProofStandard.Name = "_existingSearchProofStandard";
            this._existingSearchProofStandard.TabStop = true;
            this._existingSearchProofStandard.UseVisualStyleBackColor = true;
            // 
            // _existingRuleName
            // 
            resources.ApplyResources(this._existingRuleName, "_existingRuleName");
            this._existingRuleName.Name = "_existingRuleName";
            // 
            // _labelImportedData
            // 
            resources.ApplyResources(this._labelImportedData, "_labelImportedData");
            this._labelImportedData.Name = "_labelImportedData";
            // 
            // _quarorioChannelMappingRuleExisting
            // 
            this._quarorioChannelMappingRuleExisting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._quarorioChannelMappingRuleExisting, "_quarorioChannelMappingRuleExisting");
            this._quarorioChannelMappingRuleExisting.Name = "_quarorioChannelMappingRuleExisting";
            // 
            // _quarorioChannelMappingRuleImported
            // 
            this._quarorioChannelMappingRuleImported.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._quarorioChannelMappingRuleImported, "_quarorioChannelMappingRuleImported");
            this._quarorioChannelMappingRuleImported.Name = "_quarorioChannelMappingRuleImported";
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
            // _existingchBoxPutJobInError
            // 
            resources.ApplyResources(this._existingchBoxPutJobInError, "_existingchBoxPutJobInError");
            this._existingchBoxPutJobInError.Name = "_existingchBoxPutJobInError";
            this._existingchBoxPutJobInError.UseVisualStyleBackColor = true;
            // 
            // _importedchBoxPutJobInError
            // 
            resources.ApplyResources(this._importedchBoxPutJobInError, "_importedchBoxPutJobInError");
            this._importedchBoxPutJobInError.Name = "_importedchBoxPutJobInError";
            this._importedchBoxPutJobInError.UseVisualStyleBackColor = true;
            // 
            // SmartHotfolderImportViewDialog
            // 
            this.AcceptButton = this._buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._buttonOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._importedchBoxPutJobInError);
            this.Controls.Add(this._existingchBoxPutJobInError);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "SmartHotfolderImportViewDialog";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
