/*
 * Edits one proof control standard against its wedge. The caller sets Standard, Wedge and
 * ProductInfo, plus the two pools, before the form loads; Load copies the standard into the
 * controls through SetStandardAndWedge, and most control handlers then write their value straight
 * back into Standard. Up to six rules live in two places at once, in linkRule1 to linkRule6 Tag
 * and in the standard at index 0 to 5, and each rule link handler keeps both in step. After nearly
 * every change DoValidation reruns a fixed set of threshold and rule checks, turns the failures
 * into warnings and diffs them by description text against _descriptionsList, so the warning
 * control only changes when that set changes. Rule set templates can be applied, created from the
 * current controls, renamed or deleted from the tool strip, and saving stamps ISONormVersion from
 * the same checks before closing with OK on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.StandardDialog.Args;
using QUARORIO.CP.Dialogs.StandardDialog.Helper;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Controls;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types.Enums;
using QUARORIO.CPTools.Controls;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.Definitions;
using CPTools.ProductInfo.Boundaries;
using _Resources = QUARORIO.CPTypes.Properties.Resources;
using _LocalResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    public partial class FormDefStandard : Form
    {
        #region Fields and constructors

        /// <summary>
        /// Spot color names under which a patch's fifth to eighth ink channels are read. The same
        /// names go into the comparison lists built by GetColorValListForPatch, so both places must
        /// use identical strings.
        /// </summary>
        private const string CHANNEL_5 = "Channel_5";
        private const string CHANNEL_6 = "Channel_6";
        private const string CHANNEL_7 = "Channel_7";
        private const string CHANNEL_8 = "Channel_8";

        /// <summary>
        /// Warnings currently on the warning control, keyed by Description text. Each DoValidation
        /// builds a new dictionary and UpdateWarningsFromTheList swaps it in after diffing. Because
        /// Description is the key, every warning needs a distinct Description, or Dictionary.Add
        /// throws on the duplicate. Init creates it before any validation can run.
        /// </summary>
        Dictionary<string, QUARORIO.Controls.IWarningDescription> _descriptionsList;

        /// <summary>
        /// Warning descriptions built once by CreateWarnings and reused on every validation. Each
        /// failing check adds its own instance; the first one is of Information type and is shown
        /// only when no check fails.
        /// </summary>
        QuarorioWarningDescription _standardIsISONormVeresioned;
        QuarorioWarningDescription _standardIsoNormAnalysisType;
        QuarorioWarningDescription _standardIsoNormAvgDeltaE;
        QuarorioWarningDescription _standardIsoNormMaxDeltaE;
        QuarorioWarningDescription _standardIsoNormSpotColorAnalysisType;
        QuarorioWarningDescription _standardIsoNormSpotColorMaxDeltaE;
        QuarorioWarningDescription _standardIsoNormSubstrateRule;
        QuarorioWarningDescription _standardIsoNormPrimaryDeltaE00Rule;
        QuarorioWarningDescription _standardIsoNormPrimaryDeltaHRule;
        QuarorioWarningDescription _standardIsoNormGrayAvgRule;
        QuarorioWarningDescription _standardIsoNormGrayMaxRule;

        /// <summary>
        /// InitializeComponent must come first, since Init reads and reconfigures the
        /// designer-created controls. No standard is available yet, so nothing here touches
        /// Standard.
        /// </summary>
        public FormDefStandard()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Prepares the controls without any standard: palette colors, item lists built from the
        /// enum converters, and the captions that depend on the selected analysis. The value
        /// handlers are detached for the whole method and attached again at its end, so filling
        /// lists and setting texts here cannot run them. Because it is public, a second call
        /// repeats the detach and attach pair, which still leaves one subscription per handler.
        /// </summary>
        public void Init()
        {
            // customize GUI
            this.toolStrip1.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPToolstripColor);
            this._newRuleSetToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPRuleSetTemplatesMenuForeColor);
            this._warningControl.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPToolstripColor);
            this._warningControl.LeftAreaColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPToolstripColor);
            this._warningControl.WarningButtonColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPToolstripSaveButtonFormColor);
            // Removes the subscriptions InitializeComponent made for these seven handlers;
            // AtachEvents at the end restores them.
            DeatachEvents();
            // Must exist before the first DoValidation, because UpdateWarningsFromTheList reads
            // it. An empty dictionary means every warning found by the first validation is treated
            // as new and added.
            _descriptionsList = new Dictionary<string, IWarningDescription>();
            CreateWarnings();

            // Rules take their patches from GetMultiPatches, so the wedge control has to allow
            // several selected patches at once.
            _controlStripCtrl1.WedgeControl.IsMultiSelectEnabled = true;

            // The renderer is given the rule set template button; the Paint handlers of both tool
            // strip buttons also call PaintHelper.
            this.toolStrip1.Renderer = new Helper.ToolStripMenuRenderer(this._ruleSetTemplateToolStripButton);
            this._saveToolStripButton.Text = _Resources.ButtonSave_Text;

            // Caption above the wedge, taken from the localized resources.
            _controlStripCtrl1.SetWedgeNameLabelText(_LocalResources.Patches_Label_Text);

            // init light
            this.varLight.Items = new string[]{ LightConvert.ToString(QUARORIO.Types.Enums.Light.D50),
                                              LightConvert.ToString(QUARORIO.Types.Enums.Light.D65)};
            
            // init angle
            this.varAngle.Items = new string[]{ AngleConvert.ToString(QUARORIO.Types.Enums.Angle.TwoDegrees),
                                              AngleConvert.ToString(QUARORIO.Types.Enums.Angle.TenDegrees)};

            // init filter
            this.varFilter.Items = new string[]{ QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlFilter), StandardProofControlFilter.NonUV.ToString()),
            QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlFilter), StandardProofControlFilter.UVCut.ToString()),
            QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlFilter), StandardProofControlFilter.HighPassFilter.ToString()),
            QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlFilter), StandardProofControlFilter.LowPassFilter.ToString()),
             QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlFilter), StandardProofControlFilter.CalibrationWhite.ToString())};
            
            // init back
            this.varBack.Items = new string[]{ QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlBacking), StandardProofControlBacking.White.ToString()),
                                              QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlBacking), StandardProofControlBacking.Black.ToString()) };
            // init measurement device CS
            this.varCS.Items = new string[]{ MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.XRGA),
                                         MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.GMDI),
                                         MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.XRITE),
                                         MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.NIST),
                                         MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.UNKNOWN),
                                         MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.BARBIERI),
                                         MeasurementDeviceCS.ToString(DeviceTypeForMeasurementDataWrapper.OTHERS)};

            // init analysis
            string[] globalAnalysisItems = new string[Analysis.GlobalRulesCount];
            // Collects the analysis types that Analysis.IsGlobal accepts, scanning global indices
            // 0 up to Count − 4. The array is sized by Analysis.GlobalRulesCount, so that count
            // must equal the number of accepted entries: more would overrun the array and fewer
            // would leave null items in the list.
            int counter = 0;
            for (int i = 0; i < Analysis.Count - 3; i++)
            {
                if (Analysis.IsGlobal(Analysis.GetAtGlobalIndex(i)))
                {
                    globalAnalysisItems[counter] = AnalysisConvert.ToString(Analysis.GetAtGlobalIndex(i));
                    counter++;
                }
            }
            this.varAnalysis.Items = globalAnalysisItems;

            // Spot color list: the entry at global index −1 is always put first, followed by the
            // same global entries as the list above. Its size, Analysis.SpotColorRulesCount,
            // therefore has to be one more than the number of global entries found.
            string[] spotColorAnalysisItems = new string[Analysis.SpotColorRulesCount];
            int counterSpotColor = 0;
            for (int i = -1; i < Analysis.Count - 3; i++)
            {
                if (i == -1)
                {
                    spotColorAnalysisItems[counterSpotColor] = AnalysisConvert.ToString(Analysis.GetAtGlobalIndex(i));
                    counterSpotColor++;
                }
                else if (Analysis.IsGlobal(Analysis.GetAtGlobalIndex(i)))
                {
                    spotColorAnalysisItems[counterSpotColor] = AnalysisConvert.ToString(Analysis.GetAtGlobalIndex(i));
                    counterSpotColor++;
                }
            }
            this.varAnalysisSpotColor.Items = spotColorAnalysisItems;

            // Link tags are still null at this point, so this only sets the Average and Maximum
            // captions from the current analysis text.
            this.InitAnalysis();

            // The spot color maximum caption is the maximum resource text, a space and the
            // selected spot color analysis name.
            this.staticMaximumSpotColor.Text = QUARORIO.CPTypes.Properties.Resources.Maximum_Text + " " + this.varAnalysisSpotColor.ControlText;
            
            // With the spot color analysis at None there is no spot color limit to edit, so
            // caption and field are greyed out; varAnalysisSpotColor_SelectChanged toggles them
            // once a standard is set.
            if (this.varAnalysisSpotColor.ControlText == AnalysisConvert.ToString(AnalysisType.None))
            {
                this.staticMaximumSpotColor.Enabled = false;
                this.varMaximumSpotColor.Enabled = false;
            }

            // Resets both description editors to their default text; SetStandardAndWedge later
            // overwrites them with the standard's descriptions.
            this.textEditControlDescription.ControlText = textEditControlDescription.DefaultText;
            this.textEditControlAdditionalDescription.ControlText = textEditControlAdditionalDescription.DefaultText;
            // Handlers are live from here on; each of them checks for a null Standard before
            // writing, until the caller sets one.
            AtachEvents();
        }

        /// <summary>
        /// Initializes the RuleSetTemplates.
        /// </summary>
        private void InitRuleSetTemplates()
        {
            // Rebuilds all three template submenus from scratch so they match the pool after each
            // create, rename or delete; clearing first keeps entries from piling up.
            this._applyRuleSetToolStripMenuItemWithScrolling.DropDownItems.Clear();
            this._renameRuleSetToolStripMenuItemWithScrolling.DropDownItems.Clear();
            this._deleteRuleSetToolStripMenuItemWithScrolling.DropDownItems.Clear();
            // Pulls every template from the pool on each rebuild; nothing is cached on the form.
            foreach (RuleSetTemplate ruleSetTemplate in this.RuleSetTemplatePool.GetAllRuleSetTemplates())
            {
                // A template with an empty WedgeID list is offered for every wedge; otherwise only
                // when the current wedge's GUID is listed, so Wedge must be set before this runs.
                if (ruleSetTemplate.WedgeID.Count == 0 || ruleSetTemplate.WedgeID.Contains(this.Wedge.GUID))
                {
                    // The apply entry's text gets the read-only suffix for templates from the
                    // built-in creator, and its Tag carries the template so the apply handler can
                    // get it back.
                    ToolStripMenuItem applyRuleSetToolStripMenuItem = new ToolStripMenuItem((ruleSetTemplate.Name + (ruleSetTemplate.Creator == QUARORIO.CP.Standard.Standard.QUARORIOCreatorID ? _Resources.RuleSetTemplate_ReadOnly : "")));
                    applyRuleSetToolStripMenuItem.Tag = ruleSetTemplate;
                    this._applyRuleSetToolStripMenuItemWithScrolling.DropDownItems.Add(applyRuleSetToolStripMenuItem);
                    // Templates created with QUARORIOCreatorID are read-only. They can be applied,
                    // shown with a suffix on their name, but are never listed for rename or
                    // delete.
                    if (ruleSetTemplate.Creator != QUARORIO.CP.Standard.Standard.QUARORIOCreatorID)
                    {
                        // Rename and delete entries show the plain name and carry the same
                        // template object in Tag.
                        ToolStripMenuItem renameRuleSetToolStripMenuItem = new ToolStripMenuItem(ruleSetTemplate.Name);
                        renameRuleSetToolStripMenuItem.Tag = ruleSetTemplate;
                        this._renameRuleSetToolStripMenuItemWithScrolling.DropDownItems.Add(renameRuleSetToolStripMenuItem);

                        ToolStripMenuItem deleteRuleSetToolStripMenuItem = new ToolStripMenuItem(ruleSetTemplate.Name);
                        deleteRuleSetToolStripMenuItem.Tag = ruleSetTemplate;
                        this._deleteRuleSetToolStripMenuItemWithScrolling.DropDownItems.Add(deleteRuleSetToolStripMenuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Disconnect all control events.
        /// </summary>
        private void DeatachEvents()
        {
            // Removing a fresh delegate works because delegates over the same method and instance
            // compare equal; removing one that is not subscribed does nothing.
            this.varAnalysis.SelectChanged -= new EventHandler(varAnalysis_Leave);
            this.varAnalysisSpotColor.SelectChanged -= new EventHandler(varAnalysisSpotColor_SelectChanged);
            this.varAverage.ValueChanged -= new EventHandler(varAverage_ValueChanged);
            this.varMaximum.ValueChanged -= new EventHandler(varMaximum_ValueChanged);
            this.varQuantile.ValueChanged -= new EventHandler(varQuantile_ValueChanged);
            this.chBoxQuantile.CheckedChanged -= new EventHandler(chBoxQuantile_CheckedChanged);
            this.varMaximumSpotColor.ValueChanged -= new EventHandler(varMaximumSpotColor_ValueChanged);
        }

        /// <summary>
        /// Connects all control events.
        /// </summary>
        private void AtachEvents()
        {
            // Each call adds one more subscription, so calls must pair with DeatachEvents; two
            // calls in a row would make every handler, and its DoValidation, run twice per change.
            this.varAnalysis.SelectChanged += new EventHandler(varAnalysis_Leave);
            this.varAnalysisSpotColor.SelectChanged += new EventHandler(varAnalysisSpotColor_SelectChanged);
            this.varAverage.ValueChanged += new EventHandler(varAverage_ValueChanged);
            this.varMaximum.ValueChanged += new EventHandler(varMaximum_ValueChanged);
            this.varQuantile.ValueChanged += new EventHandler(varQuantile_ValueChanged);
            this.chBoxQuantile.CheckedChanged += new EventHandler(chBoxQuantile_CheckedChanged);
            this.varMaximumSpotColor.ValueChanged += new EventHandler(varMaximumSpotColor_ValueChanged);
        }

        /// <summary>
        /// StripPool is read only when a new template is created, to find the wedges it fits.
        /// RuleSetTemplatePool backs every template menu and must be set before Load, since Load
        /// lists templates right away.
        /// </summary>
        public IStripPool StripPool { get; set; }
        public IRuleSetTemplatePool RuleSetTemplatePool { get; set; }

        /// <summary>
        /// Gets or sets the process control standard.
        /// </summary>
        /// <value>The process control standard.</value>
        public StandardProofControlWrapper Standard { get; set; }

        /// <summary>
        /// Gets or sets the process control wedge.
        /// </summary>
        /// <value>The process control wedge.</value>
        public WedgeProofControlWrapper Wedge { get; set; }


        /// <summary>
        /// Gets or sets the product info.
        /// </summary>
        /// <value>The product info.</value>
        public IProductInfo ProductInfo { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the analysis.
        /// </summary>
        private void InitAnalysis()
        {
             // init average and maximum
            this.staticAverage.Text = QUARORIO.CPTypes.Properties.Resources.Average_Text + " " + this.varAnalysis.ControlText;
            // Both captions join a resource text, a space and the analysis name, so they follow
            // varAnalysis whenever it changes.
            this.staticMaximum.Text = QUARORIO.CPTypes.Properties.Resources.Maximum_Text + " " + this.varAnalysis.ControlText;
            
            // init rules
            if (this.linkRule1.Tag != null)
            {
                // Each filled rule link is redrawn from its Tag. MakeRuleString uses the rule's
                // own analysis, not the global one, so the global choice does not alter a rule's
                // text; this only refreshes it.
                RuleOfStandard rule = (RuleOfStandard)this.linkRule1.Tag;
                this.linkRule1.Text = rule.Name + " " + this.MakeRuleString(rule);
            }
            if (this.linkRule2.Tag != null)
            {
                RuleOfStandard rule = (RuleOfStandard)this.linkRule2.Tag;
                this.linkRule2.Text = rule.Name + " " + this.MakeRuleString(rule);
            }
            if (this.linkRule3.Tag != null)
            {
                RuleOfStandard rule = (RuleOfStandard)this.linkRule3.Tag;
                this.linkRule3.Text = rule.Name + " " + this.MakeRuleString(rule);
            }
            if (this.linkRule4.Tag != null)
            {
                RuleOfStandard rule = (RuleOfStandard)this.linkRule4.Tag;
                this.linkRule4.Text = rule.Name + " " + this.MakeRuleString(rule);
            }
            if (this.linkRule5.Tag != null)
            {
                RuleOfStandard rule = (RuleOfStandard)this.linkRule5.Tag;
                this.linkRule5.Text = rule.Name + " " + this.MakeRuleString(rule);
            }
            if (this.linkRule6.Tag != null)
            {
                RuleOfStandard rule = (RuleOfStandard)this.linkRule6.Tag;
                this.linkRule6.Text = rule.Name + " " + this.MakeRuleString(rule);
            }
        }

        /// <summary>
        /// Saves the standard.
        /// </summary>
        private void SaveStandard()
        {
            // The version stamp is recomputed from the current settings and rules at save time, so
            // a standard that no longer passes every check loses ISO12647_7_3 and is saved with
            // None.
            if (IsISO12647Compliant())
            {
                this.Standard.ISONormVersion = QUARORIO.Types.Enums.ISONormVersionEnum.ISO12647_7_3;
            }
            else
            {
                this.Standard.ISONormVersion = QUARORIO.Types.Enums.ISONormVersionEnum.None;
            }

            string errorMessage = string.Empty;
            // Errors come back through the out string rather than an exception; an empty or null
            // message means the save worked.
            this.Standard.SaveStandard(out errorMessage);

            if (string.IsNullOrEmpty(errorMessage) == false)
            {
                // On failure the dialog stays open with all edits still in Standard, so the user
                // can correct them and save again.
                MessageBox.Show(_LocalResources.ProofControlStandardDlg_SaveStandardFailed_ErrMsg, _LocalResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The dialog closes with DialogResult.OK only when the save succeeded.
            DialogResult = DialogResult.OK;
            Close();
        }
            
        /// <summary>
        /// Applies the rule set template.
        /// </summary>
        /// <param name="isoTemplate">The template.</param>
        private void ApplyRuleSetTemplate(RuleSetTemplate isoTemplate)
        {
            // Copies the template's global and spot color settings into Standard;
            // SetStandardAndWedge at the end pushes them into the controls.
            this.Standard.Analysis = isoTemplate.Analysis;
            this.Standard.AvgDeltaE = isoTemplate.AvgDeltaE;
            this.Standard.MaxDeltaE = isoTemplate.MaxDeltaE;

            this.Standard.SpotColorAnalysis = isoTemplate.SpotColorAnalysis;
            this.Standard.SpotColorMaxDeltaE = isoTemplate.SpotColorMaxDeltaE;
            // Checked is set before the value. Changing Checked raises
            // chBoxQuantile_CheckedChanged, which writes the checkbox state and the control's
            // current quantile into Standard. A template without a quantile unchecks the box and
            // puts 0 into the field.
            this.chBoxQuantile.Checked = isoTemplate.Quantile.HasValue;
            this.varQuantile.Value = isoTemplate.Quantile.HasValue ? isoTemplate.Quantile.Value : 0;
            // The template replaces the rule list wholesale; rules not in the template are gone
            // after this.
            this.Standard.DeleteAllRules();

            foreach (RuleOfStandard rule in isoTemplate.RuleList)
            {
                // A template rule with no patches is filled with the current wedge's grey patches.
                // The assignment goes to the template's own rule object before it is added, so
                // that object keeps these fields afterwards.
                if (rule.Fields.Count == 0) rule.Fields = this.FindPatchesForGrayRule();
                this.Standard.AddRule(rule);
            }
            // Refreshes every control and the six rule links from Standard, and runs DoValidation
            // at its end.
            this.SetStandardAndWedge();
        }

        /// <summary>
        /// Finds the patch for rule.
        /// </summary>
        /// <param name="colorVals">The channel values of the patch.</param>
        /// <returns>patch for the rule</returns>
        private PCIMultiColorIndex FindPatchForRule(List<ColorVal> colorVals)
        {
            // Searches the wedge in order and returns the Ink of the first patch whose listed
            // channels all match colorVals after rounding both sides to one decimal, or null when
            // none does. Channels not in colorVals are not compared, and an empty colorVals
            // matches the first patch. Example: wanted cyan 100 matches a patch cyan of 99.96, as
            // both round to 100.0, but not 99.94, which rounds to 99.9.
            PCIMultiColorIndex retVal = null;

            foreach (PatchOfWedge patch in Wedge.Patches)
            {
                bool found = true;

                foreach (ColorVal cv in colorVals)
                {                    
                    double patchChInkValue = double.NaN;
                    // Process channels are looked up by type alone; spot color entries also need
                    // their SpotcolorName, such as CHANNEL_5.
                    if (cv.ChType != ChannelType.SpotColor)
                    {
                        patchChInkValue = patch.Ink.GetInkValue(cv.ChType);
                    }
                    else
                    {
                        patchChInkValue = patch.Ink.GetInkValue(cv.ChType, cv.SpotcolorName);
                    }
                    // One mismatch clears found; the remaining channels are still visited but
                    // cannot set it back.
                    if (Math.Round(patchChInkValue,1) != Math.Round(cv.ChannelValue,1))
                    {
                        found = false;
                    }
                }

                if (found)
                {
                    return patch.Ink;
                }
            }
            return retVal;
        }

        /// <summary>
        /// True when the wedge has a patch matching colorVals and pcInkValues equals its InkValues.
        /// </summary>
        private bool MatchesPatchForRule(PCIMultiColorIndex pcInkValues, List<ColorVal> colorVals)
        {
            // Finds the wedge patch with the wanted channel values, then asks pcInkValues.Equals
            // whether it equals that patch's InkValues. No matching patch gives false without
            // calling Equals.
            PCIMultiColorIndex patch = FindPatchForRule(colorVals);
            return patch != null && pcInkValues.Equals(patch.InkValues);
        }

        /// <summary>
        /// Finds the patches for gray rule.
        /// </summary>
        /// <returns>patches for the rule</returns>
        private List<PCIMultiColorIndex> FindPatchesForGrayRule()
        {
            // Picks the wedge's grey-balance patches: black rounds to 0, cyan, magenta and yellow
            // all round to non-zero, and cyan is strictly larger than both others. A patch is kept
            // when cyan lies in avgPatch to avgPatch + 10 and magenta and yellow lie within
            // avgPatch ± 5. Result order follows the wedge.
            List<PCIMultiColorIndex> retVal = new List<PCIMultiColorIndex>();
            int margin = 5;
            foreach (PatchOfWedge patch in Wedge.Patches)
            {
                if (Math.Round(patch.Ink.GetInkValue(ChannelType.BlackChannel),1) == 0
                    && Math.Round(patch.Ink.GetInkValue(ChannelType.CyanChannel),1) != 0
                    && Math.Round(patch.Ink.GetInkValue(ChannelType.YellowChannel), 1) != 0
                    && Math.Round(patch.Ink.GetInkValue(ChannelType.MagentaChannel), 1) != 0
                    && patch.Ink.GetInkValue(ChannelType.CyanChannel) > patch.Ink.GetInkValue(ChannelType.YellowChannel)
                    && patch.Ink.GetInkValue(ChannelType.CyanChannel) > patch.Ink.GetInkValue(ChannelType.MagentaChannel))
                {
                    // Mean of the three rounded to a whole number with the default
                    // round-half-to-even, so 42.5 becomes 42. Example: C 50, M 40, Y 40 gives
                    // 43.33, rounded 43; cyan needs 43 to 53 and magenta and yellow 38 to 48, so
                    // it is kept. C 80, M 60, Y 60 gives 67, and 80 exceeds 77, so it is dropped.
                    double avgPatch = Math.Round((patch.Ink.GetInkValue(ChannelType.CyanChannel) + patch.Ink.GetInkValue(ChannelType.YellowChannel) + patch.Ink.GetInkValue(ChannelType.MagentaChannel)) / 3,0);

                    // The cyan test is written as C − 5 within avgPatch ± 5, which amounts to
                    // avgPatch ≤ C ≤ avgPatch + 10.
                    if (patch.Ink.GetInkValue(ChannelType.CyanChannel) - margin<=avgPatch + margin && patch.Ink.GetInkValue(ChannelType.CyanChannel) - margin >= avgPatch - margin
                        && patch.Ink.GetInkValue(ChannelType.YellowChannel) <= avgPatch + margin
                        && patch.Ink.GetInkValue(ChannelType.YellowChannel) >= avgPatch - margin
                        && patch.Ink.GetInkValue(ChannelType.MagentaChannel) <= avgPatch + margin
                        && patch.Ink.GetInkValue(ChannelType.MagentaChannel) >= avgPatch - margin)
                    {
                        retVal.Add(patch.Ink);
                    }
                }
            }
            return retVal;
        }

        private void FormDefStandard_Load(object sender, EventArgs e)
        {
            // Standard, Wedge and ProductInfo must all be set by the caller before the form is
            // shown; a missing one is logged and the form is closed.
            if (this.Standard == null || this.Wedge == null || this.ProductInfo==null)
            {
                global::BasicTools.Logging.Logging.LogMessage("Std dialog not initialized properly");
                this.Close();
            }

            // Fills the controls from the standard, then builds the template menus, which filter
            // by this wedge's GUID.
            this.SetStandardAndWedge();
            this.InitRuleSetTemplates();
        }

        /// <summary>
        /// Sets the standard and the wedge controls.
        /// </summary>
        private void SetStandardAndWedge()
        {
            // The wedge control is handed the same standard and wedge that the rest of the form
            // edits.
            this._controlStripCtrl1.WedgeControl.SetStandardAndWedge(this.Standard, this.Wedge);

            this.labelActualStandardName.Text = this.Standard.Name;
            // Enum values become display strings through the same converters Init used to fill the
            // lists, so the texts match list entries.
            this.varAnalysis.ControlText = AnalysisConvert.ToString(this.Standard.Analysis);
            this.varAverage.Value = this.Standard.AvgDeltaE;
            this.varMaximum.Value = this.Standard.MaxDeltaE;
            this.varQuantile.Value = this.Standard.Quantile;
            this.chBoxQuantile.Checked = this.Standard.QuantileChecked;

            this.varAnalysisSpotColor.ControlText = AnalysisConvert.ToString(this.Standard.SpotColorAnalysis);
            this.varMaximumSpotColor.Value = this.Standard.SpotColorMaxDeltaE;


            // Descriptions are loaded into the editors; their ValueChanged handlers write edits
            // back to StandardDesc and AdditionalDesc.
            this.textEditControlDescription.ControlText = this.Standard.StandardDesc;
            this.textEditControlAdditionalDescription.ControlText = this.Standard.AdditionalDesc;

            // init light
            this.varLight.ControlText = LightConvert.ToString(this.Standard.Light);

            // init angle
            this.varAngle.ControlText = AngleConvert.ToString(this.Standard.Angle);
            
            // init filter
            this.varFilter.ControlText = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlFilter), this.Standard.Filter.ToString());

            // init backing
            this.varBack.ControlText = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StandardProofControlBacking), this.Standard.Backing.ToString());

            // init measurement device CS
            this.varCS.ControlText = MeasurementDeviceCS.ToString(this.Standard.MsrDeviceCS);

            // init rules
            if (this.Standard.GetNoRules() >= 1)
            {
                // Slots one to six map to rule indices 0 to 5. With GetNoRules() = 2, links 1 and
                // 2 show their rules and links 3 to 6 get their default captions and a null Tag. A
                // slot whose index exists but whose rule is null keeps its previous text and Tag.
                RuleOfStandard rule = this.Standard.GetRule(0);

                if (rule != null)
                {
                    this.linkRule1.Tag = rule;
                    this.linkRule1.Text = rule.Name + " " + this.MakeRuleString(rule);
                }
            }
            else
            {
                // An empty slot shows its default caption; a null Tag is what the click handlers
                // and template creation read as no rule.
                this.linkRule1.Text = QUARORIO.CPTypes.Properties.Resources.Rule1_Text;
                this.linkRule1.Tag = null;
            }
            if (this.Standard.GetNoRules() >= 2)
            {
                RuleOfStandard rule = this.Standard.GetRule(1);
                
                if (rule != null)
                {
                    this.linkRule2.Tag = rule;
                    this.linkRule2.Text = rule.Name + " " + this.MakeRuleString(rule);
                }
            }
            else
            {
                this.linkRule2.Text = QUARORIO.CPTypes.Properties.Resources.Rule2_Text;
                this.linkRule2.Tag = null;
            }
            if (this.Standard.GetNoRules() >= 3)
            {
                RuleOfStandard rule = this.Standard.GetRule(2);

                if (rule != null)
                {
                    this.linkRule3.Tag = rule;
                    this.linkRule3.Text = rule.Name + " " + this.MakeRuleString(rule);
                }
            }
            else
            {
                this.linkRule3.Text = QUARORIO.CPTypes.Properties.Resources.Rule3_Text;
                this.linkRule3.Tag = null;
            }
            if (this.Standard.GetNoRules() >= 4)
            {
                RuleOfStandard rule = this.Standard.GetRule(3);

                if (rule != null)
                {
                    this.linkRule4.Tag = rule;
                    this.linkRule4.Text = rule.Name + " " + this.MakeRuleString(rule);
                }
            }
            else
            {
                this.linkRule4.Text = QUARORIO.CPTypes.Properties.Resources.Rule4_Text;
                this.linkRule4.Tag = null;
            }
            if (this.Standard.GetNoRules() >= 5)
            {
                RuleOfStandard rule = this.Standard.GetRule(4);

                if (rule != null)
                {
                    this.linkRule5.Tag = rule;
                    this.linkRule5.Text = rule.Name + " " + this.MakeRuleString(rule);
                }
            }
            else
            {
                this.linkRule5.Text = QUARORIO.CPTypes.Properties.Resources.Rule5_Text;
                this.linkRule5.Tag = null;
            }
            if (this.Standard.GetNoRules() >= 6)
            {
                RuleOfStandard rule = this.Standard.GetRule(5);

                if (rule != null)
                {
                    this.linkRule6.Tag = rule;
                    this.linkRule6.Text = rule.Name + " " + this.MakeRuleString(rule);
                }
            }
            else
            {
                this.linkRule6.Text = QUARORIO.CPTypes.Properties.Resources.Rule6_Text;
                this.linkRule6.Tag = null;
            }

            // Warnings are recomputed last so they match the values just loaded.
            DoValidation();
        }
        #endregion

        #region Events

        /// <summary>
        /// buttonSave_Click
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // focus parent control (toolStrip1) before the standard is saved
            // to force all triggered events like onLeave and so on
            this.toolStrip1.Focus();

            this.SaveStandard();
        }

        /// <summary>
        /// labpatch Changed
        /// </summary>
        private void patchLab_ValueChanged(object sender, EventArgs e)
        {
            // All three Lab fields share this handler, so a change in any one of them tries to
            // store the target.
            this.PatchValueChanged();
        }

        private void PatchValueChanged()
        {
            // A negative column or row means no patch is selected, so there is nothing to store.
            int col = this._controlStripCtrl1.WedgeControl.GetSelectedPatchCol();
            int row = this._controlStripCtrl1.WedgeControl.GetSelectedPatchRow();

            if (col < 0 || row < 0)
            {
                return;
            }

            try
            {
                // Stores a target only when L, a and b all have values; with one field empty
                // nothing is written and the standard keeps its previous target. The designer
                // limits L to 0..100 and a and b to −128..128.
                if (this.patchL.Value.HasValue && this.patchA.Value.HasValue && this.patchB.Value.HasValue)
                {
                    double L = this.patchL.Value.Value;
                    double a = this.patchA.Value.Value;
                    double b = this.patchB.Value.Value;

                    Lab lab = new Lab(L, a, b);
                    // The wedge control maps the cell to the standard's patch index and then
                    // repaints the cell; InvalidatePatch takes (row, col), the index lookup (col,
                    // row).
                    this.Standard.SetManualPatchLab(this._controlStripCtrl1.WedgeControl.GetPatchStandardIndex(col, row), lab);

                    this._controlStripCtrl1.WedgeControl.InvalidatePatch(row, col);
                }
            }
            catch (Exception ex)
            {
                // Failures from the Lab construction or the standard are logged and swallowed, so
                // the edit is simply not stored and the form keeps running.
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Custom painting for ToolStripButton.
        /// </summary>
        private void OnToolStripButtonPaint(object sender, PaintEventArgs e)
        {
            PaintHelper.PaintToolStripMenuButton(sender, e);
        }

        /// <summary>
        /// Edits the rule in slot one, index 0. With an existing rule, the dialog is prefilled from
        /// it and the wedge selection is replaced by the rule's patches. Without one, at least one
        /// patch must already be selected, and the dialog starts with the link's caption, MAX,
        /// criterion 3 and the current global analysis. OK stores a new rule in both Tag and
        /// standard, Abort clears the slot, and any other result changes nothing.
        /// </summary>
        private void linkRule1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RuleForm ruleForm = new RuleForm();
            // Every rule dialog is placed 150 pixels right of linkRule1's left edge, level with
            // the top of the evaluation group, offset by the form's own position.
            ruleForm.SetDesktopLocation(this.Left + this.linkRule1.Left + 150, this.Top + this.groupBoxEvaluation.Top);
            ruleForm.Text = QUARORIO.CPTypes.Properties.Resources.Rule1_Text;
           
            RuleOfStandard rule = (RuleOfStandard)this.linkRule1.Tag;
            if (rule != null)
            {
                ruleForm.SetDialogParams(rule.Name, rule.RuleType, rule.Criteria, rule.Analysis);
                _controlStripCtrl1.WedgeControl.ClearMultiPatch();

                for (int i = 0; i < rule.Fields.Count; i++)
                {
                    // GetPos turns each stored ink back into a row and column of the current
                    // wedge, so the selection shows exactly the rule's patches.
                    _controlStripCtrl1.WedgeControl.SetMultiPatch(GetPos(rule.Fields[i]));
                }

            }
            else
            {
                if (_controlStripCtrl1.WedgeControl.GetMultiPatches().Count > 0)
                {
                    // Defaults for a new rule; the slot's current caption is offered as the rule
                    // name.
                    ruleForm.SetDialogParams(this.linkRule1.Text, RuleType.MAX, 3, AnalysisConvert.ToEnum(this.varAnalysis.ControlText));
                }
                else
                {
                    // Without a selection there would be no patches for the rule, so the user is
                    // told and the dialog never opens.
                    MessageBox.Show(this, _Resources.Patch_NotSelected_Message, ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }               
            }

            DialogResult result = ruleForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                // A fresh rule object replaces the old one; the previous rule object itself is not
                // modified.
                RuleOfStandard ruleOfStandard = new RuleOfStandard();

                if (rule != null)
                {
                    // Localized names are carried over from the old rule so editing does not drop
                    // them; the dialog only supplies the main name.
                    for (int i = 0; i < rule.RuleNames.Count; i++)
                    {
                        ruleOfStandard.RuleNames.Add(new NameCulture(rule.RuleNames[i].Name, rule.RuleNames[i].Culture));
                    }
                }

                ruleOfStandard.Name = ruleForm.GetRuleName();
                ruleOfStandard.RuleType = ruleForm.GetRuleType();
                ruleOfStandard.Criteria = ruleForm.GetCriteria();
                ruleOfStandard.Analysis = ruleForm.GetAnalysis();

                // Fields come from the wedge selection as it stands now. Each cell's Ink at
                // PatchesPerRow × row + column is stored, e.g. row 2, column 3 with 12 patches per
                // row is patch 27.
                List<TableField> multiPatchList = _controlStripCtrl1.WedgeControl.GetMultiPatches();

                for (int i = 0; i < multiPatchList.Count; i++)
                {
                    TableField field = multiPatchList[i];
                    PCIMultiColorIndex ink = Wedge.Patches[Wedge.PatchesPerRow * field.SelectedRow + field.SelectedColumn].Ink;
                    ruleOfStandard.Fields.Add(ink);
                }
                
                this.linkRule1.Text = ruleOfStandard.Name + " " + this.MakeRuleString(ruleOfStandard);
                this.linkRule1.Tag = ruleOfStandard;
                // Slot one is rule index 0 in the standard; Tag and standard must stay in step
                // because template creation reads the Tags.
                this.Standard.UpdateRule(0, ruleOfStandard);
            }
            else if (result == DialogResult.Abort)
            {
                // Abort deletes the rule: caption reset, Tag cleared and index 0 set to null in
                // the standard.
                this.linkRule1.Text = QUARORIO.CPTypes.Properties.Resources.Rule1_Text;
                this.linkRule1.Tag = null;
                this.Standard.UpdateRule(0, null);
            }

            // Runs whether the dialog was accepted, aborted or cancelled.
            DoValidation();
        }

        /// <summary>
        /// Same flow as linkRule1_LinkClicked for slot two, rule index 1; only caption, link and
        /// index differ.
        /// </summary>
        private void linkRule2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RuleForm ruleForm = new RuleForm();
            ruleForm.SetDesktopLocation(this.Left + this.linkRule1.Left + 150, this.Top + this.groupBoxEvaluation.Top);
            ruleForm.Text = QUARORIO.CPTypes.Properties.Resources.Rule2_Text;
            RuleOfStandard rule = (RuleOfStandard)this.linkRule2.Tag;

            if (rule != null)
            {
                ruleForm.SetDialogParams(rule.Name, rule.RuleType, rule.Criteria, rule.Analysis);
                _controlStripCtrl1.WedgeControl.ClearMultiPatch();

                for (int i = 0; i < rule.Fields.Count; i++)
                {
                    _controlStripCtrl1.WedgeControl.SetMultiPatch(GetPos(rule.Fields[i]));
                }

            }
            else
            {
                if (_controlStripCtrl1.WedgeControl.GetMultiPatches().Count > 0)
                {
                    ruleForm.SetDialogParams(this.linkRule2.Text, RuleType.MAX, 3, AnalysisConvert.ToEnum(this.varAnalysis.ControlText));
                }
                else
                {
                    MessageBox.Show(this, _Resources.Patch_NotSelected_Message, ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            DialogResult result = ruleForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                RuleOfStandard ruleOfStandard = new RuleOfStandard();

                if (rule != null)
                {
                    for (int i = 0; i < rule.RuleNames.Count; i++)
                    {
                        ruleOfStandard.RuleNames.Add(new NameCulture(rule.RuleNames[i].Name, rule.RuleNames[i].Culture));
                    }
                }

                ruleOfStandard.Name = ruleForm.GetRuleName();
                ruleOfStandard.RuleType = ruleForm.GetRuleType();
                ruleOfStandard.Criteria = ruleForm.GetCriteria();
                ruleOfStandard.Analysis = ruleForm.GetAnalysis();

                List<TableField> multiPatchList = _controlStripCtrl1.WedgeControl.GetMultiPatches();

                for (int i = 0; i < multiPatchList.Count; i++)
                {
                    TableField field = multiPatchList[i];
                    PCIMultiColorIndex ink = Wedge.Patches[Wedge.PatchesPerRow * field.SelectedRow + field.SelectedColumn].Ink;
                    ruleOfStandard.Fields.Add(ink);
                }

                this.linkRule2.Text = ruleOfStandard.Name + " " + this.MakeRuleString(ruleOfStandard);
                this.linkRule2.Tag = ruleOfStandard;
                this.Standard.UpdateRule(1, ruleOfStandard);
            }
            else if (result == DialogResult.Abort)
            {
                this.linkRule2.Text = QUARORIO.CPTypes.Properties.Resources.Rule2_Text;
                this.linkRule2.Tag = null;
                this.Standard.UpdateRule(1, null);
            }

            DoValidation();
        }

        /// <summary>
        /// Same flow for slot three, rule index 2, except that the defaults are passed to the
        /// dialog before the selection check; with nothing selected the message appears and the
        /// dialog is still never shown.
        /// </summary>
        private void linkRule3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RuleForm ruleForm = new RuleForm();
            ruleForm.SetDesktopLocation(this.Left + this.linkRule1.Left + 150, this.Top + this.groupBoxEvaluation.Top);
            ruleForm.Text = QUARORIO.CPTypes.Properties.Resources.Rule3_Text;
            RuleOfStandard rule = (RuleOfStandard)this.linkRule3.Tag;

            if (rule != null)
            {
                ruleForm.SetDialogParams(rule.Name, rule.RuleType, rule.Criteria, rule.Analysis);
                _controlStripCtrl1.WedgeControl.ClearMultiPatch();

                for (int i = 0; i < rule.Fields.Count; i++)
                {
                    _controlStripCtrl1.WedgeControl.SetMultiPatch(GetPos(rule.Fields[i]));
                }

            }
            else
            {
                ruleForm.SetDialogParams(this.linkRule3.Text, RuleType.MAX, 3, AnalysisConvert.ToEnum(this.varAnalysis.ControlText));

                if (_controlStripCtrl1.WedgeControl.GetMultiPatches().Count <= 0)
                {
                    MessageBox.Show(this, _Resources.Patch_NotSelected_Message, ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            DialogResult result = ruleForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                RuleOfStandard ruleOfStandard = new RuleOfStandard();

                if (rule != null)
                {
                    for (int i = 0; i < rule.RuleNames.Count; i++)
                    {
                        ruleOfStandard.RuleNames.Add(new NameCulture(rule.RuleNames[i].Name, rule.RuleNames[i].Culture));
                    }
                }

                ruleOfStandard.Name = ruleForm.GetRuleName();
                ruleOfStandard.RuleType = ruleForm.GetRuleType();
                ruleOfStandard.Criteria = ruleForm.GetCriteria();
                ruleOfStandard.Analysis = ruleForm.GetAnalysis();

                List<TableField> multiPatchList = _controlStripCtrl1.WedgeControl.GetMultiPatches();

                for (int i = 0; i < multiPatchList.Count; i++)
                {
                    TableField field = multiPatchList[i];
                    PCIMultiColorIndex ink = Wedge.Patches[Wedge.PatchesPerRow * field.SelectedRow + field.SelectedColumn].Ink;
                    ruleOfStandard.Fields.Add(ink);
                }

                this.linkRule3.Text = ruleOfStandard.Name + " " + this.MakeRuleString(ruleOfStandard);
                this.linkRule3.Tag = ruleOfStandard;
                this.Standard.UpdateRule(2, ruleOfStandard);
            }
            else if (result == DialogResult.Abort)
            {
                this.linkRule3.Text = QUARORIO.CPTypes.Properties.Resources.Rule3_Text;
                this.linkRule3.Tag = null;
                this.Standard.UpdateRule(2, null);
            }

            DoValidation();
        }

        /// <summary>
        /// Same flow as slot three, for slot four and rule index 3.
        /// </summary>
        private void linkRule4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RuleForm ruleForm = new RuleForm();
            ruleForm.SetDesktopLocation(this.Left + this.linkRule1.Left + 150, this.Top + this.groupBoxEvaluation.Top);
            ruleForm.Text = QUARORIO.CPTypes.Properties.Resources.Rule4_Text;
            RuleOfStandard rule = (RuleOfStandard)this.linkRule4.Tag;

            if (rule != null)
            {
                ruleForm.SetDialogParams(rule.Name, rule.RuleType, rule.Criteria, rule.Analysis);
                _controlStripCtrl1.WedgeControl.ClearMultiPatch();

                for (int i = 0; i < rule.Fields.Count; i++)
                {
                    _controlStripCtrl1.WedgeControl.SetMultiPatch(GetPos(rule.Fields[i]));
                }

            }
            else
            {
                ruleForm.SetDialogParams(this.linkRule4.Text, RuleType.MAX, 3, AnalysisConvert.ToEnum(this.varAnalysis.ControlText));

                if (_controlStripCtrl1.WedgeControl.GetMultiPatches().Count <= 0)
                {
                    MessageBox.Show(this, _Resources.Patch_NotSelected_Message, ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            DialogResult result = ruleForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                RuleOfStandard ruleOfStandard = new RuleOfStandard();

                if (rule != null)
                {
                    for (int i = 0; i < rule.RuleNames.Count; i++)
                    {
                        ruleOfStandard.RuleNames.Add(new NameCulture(rule.RuleNames[i].Name, rule.RuleNames[i].Culture));
                    }
                }

                ruleOfStandard.Name = ruleForm.GetRuleName();
                ruleOfStandard.RuleType = ruleForm.GetRuleType();
                ruleOfStandard.Criteria = ruleForm.GetCriteria();
                ruleOfStandard.Analysis = ruleForm.GetAnalysis();

                List<TableField> multiPatchList = _controlStripCtrl1.WedgeControl.GetMultiPatches();

                for (int i = 0; i < multiPatchList.Count; i++)
                {
                    TableField field = multiPatchList[i];
                    PCIMultiColorIndex ink = Wedge.Patches[Wedge.PatchesPerRow * field.SelectedRow + field.SelectedColumn].Ink;
                    ruleOfStandard.Fields.Add(ink);
                }

                this.linkRule4.Text = ruleOfStandard.Name + " " + this.MakeRuleString(ruleOfStandard);
                this.linkRule4.Tag = ruleOfStandard;
                this.Standard.UpdateRule(3, ruleOfStandard);
            }
            else if (result == DialogResult.Abort)
            {
                this.linkRule4.Text = QUARORIO.CPTypes.Properties.Resources.Rule4_Text;
                this.linkRule4.Tag = null;
                this.Standard.UpdateRule(3, null);
            }

            DoValidation();
        }

        /// <summary>
        /// Same flow as slot three, for slot five and rule index 4.
        /// </summary>
        private void linkRule5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RuleForm ruleForm = new RuleForm();
            ruleForm.SetDesktopLocation(this.Left + this.linkRule1.Left + 150, this.Top + this.groupBoxEvaluation.Top);
            ruleForm.Text = QUARORIO.CPTypes.Properties.Resources.Rule5_Text;
            RuleOfStandard rule = (RuleOfStandard)this.linkRule5.Tag;

            if (rule != null)
            {
                ruleForm.SetDialogParams(rule.Name, rule.RuleType, rule.Criteria, rule.Analysis);
                _controlStripCtrl1.WedgeControl.ClearMultiPatch();

                for (int i = 0; i < rule.Fields.Count; i++)
                {
                    _controlStripCtrl1.WedgeControl.SetMultiPatch(GetPos(rule.Fields[i]));
                }

            }
            else
            {
                ruleForm.SetDialogParams(this.linkRule5.Text, RuleType.MAX, 3, AnalysisConvert.ToEnum(this.varAnalysis.ControlText));

                if (_controlStripCtrl1.WedgeControl.GetMultiPatches().Count <= 0)
                {
                    MessageBox.Show(this, _Resources.Patch_NotSelected_Message, ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            DialogResult result = ruleForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                RuleOfStandard ruleOfStandard = new RuleOfStandard();

                if (rule != null)
                {
                    for (int i = 0; i < rule.RuleNames.Count; i++)
                    {
                        ruleOfStandard.RuleNames.Add(new NameCulture(rule.RuleNames[i].Name, rule.RuleNames[i].Culture));
                    }
                }

                ruleOfStandard.Name = ruleForm.GetRuleName();
                ruleOfStandard.RuleType = ruleForm.GetRuleType();
                ruleOfStandard.Criteria = ruleForm.GetCriteria();
                ruleOfStandard.Analysis = ruleForm.GetAnalysis();

                List<TableField> multiPatchList = _controlStripCtrl1.WedgeControl.GetMultiPatches();

                for (int i = 0; i < multiPatchList.Count; i++)
                {
                    TableField field = multiPatchList[i];
                    PCIMultiColorIndex ink = Wedge.Patches[Wedge.PatchesPerRow * field.SelectedRow + field.SelectedColumn].Ink;
                    ruleOfStandard.Fields.Add(ink);
                }

                this.linkRule5.Text = ruleOfStandard.Name + " " + this.MakeRuleString(ruleOfStandard);
                this.linkRule5.Tag = ruleOfStandard;
                this.Standard.UpdateRule(4, ruleOfStandard);
            }
            else if (result == DialogResult.Abort)
            {
                this.linkRule5.Text = QUARORIO.CPTypes.Properties.Resources.Rule5_Text;
                this.linkRule5.Tag = null;
                this.Standard.UpdateRule(4, null);
            }

            DoValidation();
        }

        /// <summary>
        /// Same flow as slot three, for slot six and rule index 5.
        /// </summary>
        private void linkRule6_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RuleForm ruleForm = new RuleForm();
            ruleForm.SetDesktopLocation(this.Left + this.linkRule1.Left + 150, this.Top + this.groupBoxEvaluation.Top);
            ruleForm.Text = QUARORIO.CPTypes.Properties.Resources.Rule6_Text;
            RuleOfStandard rule = (RuleOfStandard)this.linkRule6.Tag;

            if (rule != null)
            {
                ruleForm.SetDialogParams(rule.Name, rule.RuleType, rule.Criteria, rule.Analysis);
                _controlStripCtrl1.WedgeControl.ClearMultiPatch();

                for (int i = 0; i < rule.Fields.Count; i++)
                {
                    _controlStripCtrl1.WedgeControl.SetMultiPatch(GetPos(rule.Fields[i]));
                }

            }
            else
            {
                ruleForm.SetDialogParams(this.linkRule6.Text, RuleType.MAX, 3, AnalysisConvert.ToEnum(this.varAnalysis.ControlText));

                if (_controlStripCtrl1.WedgeControl.GetMultiPatches().Count <= 0)
                {
                    MessageBox.Show(this, _Resources.Patch_NotSelected_Message, ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            DialogResult result = ruleForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                RuleOfStandard ruleOfStandard = new RuleOfStandard();

                if (rule != null)
                {
                    for (int i = 0; i < rule.RuleNames.Count; i++)
                    {
                        ruleOfStandard.RuleNames.Add(new NameCulture(rule.RuleNames[i].Name, rule.RuleNames[i].Culture));
                    }
                }
                
                ruleOfStandard.Name = ruleForm.GetRuleName();
                ruleOfStandard.RuleType = ruleForm.GetRuleType();
                ruleOfStandard.Criteria = ruleForm.GetCriteria();
                ruleOfStandard.Analysis = ruleForm.GetAnalysis();

                List<TableField> multiPatchList = _controlStripCtrl1.WedgeControl.GetMultiPatches();

                for (int i = 0; i < multiPatchList.Count; i++)
                {
                    TableField field = multiPatchList[i];
                    PCIMultiColorIndex ink = Wedge.Patches[Wedge.PatchesPerRow * field.SelectedRow + field.SelectedColumn].Ink;
                    ruleOfStandard.Fields.Add(ink);
                }

                this.linkRule6.Text = ruleOfStandard.Name + " " + this.MakeRuleString(ruleOfStandard);
                this.linkRule6.Tag = ruleOfStandard;
                this.Standard.UpdateRule(5, ruleOfStandard);
            }
            else if (result == DialogResult.Abort)
            {
                this.linkRule6.Text = QUARORIO.CPTypes.Properties.Resources.Rule6_Text;
                this.linkRule6.Tag = null;
                this.Standard.UpdateRule(5, null);
            }

            DoValidation();
        }

        /// <summary>
        /// When focus leaves a link that holds a rule, the patches its click handler selected are
        /// cleared and the wedge repainted. Links without a rule leave the selection alone, since
        /// the user's own selection is what a new rule is built from.
        /// </summary>
        private void linkRule_Leave(object sender, EventArgs e)
        {
            if ((sender as LinkLabel).Tag != null)
            {
                this._controlStripCtrl1.WedgeControl.ClearMultiPatch();
                this._controlStripCtrl1.WedgeControl.Invalidate();
            }
        }

        /// <summary>
        /// Shows the chosen patch's name, ink percentages and Lab target. A negative row or column
        /// means no selection: all texts reset to 0 %, and the Lab fields are emptied and disabled
        /// so no target can be typed for a missing patch.
        /// </summary>
        private void WedgeControl_ChangeSelection(object sender, ChangeSelectionEventArgs e)
        {
            if (e.Row < 0 || e.Column < 0)
            {
                this.singlePatch.Text = string.Format(_Resources.Patch_Name_Text, "");
                this.patchC.Text = "0 %";
                this.patchM.Text = "0 %";
                this.patchY.Text = "0 %";
                this.patchK.Text = "0 %";
                this.patch5.Text = "0 %";
                this.patch6.Text = "0 %";
                this.patch7.Text = "0 %";
                this.patch8.Text = "0 %";
                this.patchL.Value = null;
                this.patchA.Value = null;
                this.patchB.Value = null;
                this.patchA.Enabled = false;
                this.patchB.Enabled = false;
                this.patchL.Enabled = false;
                return;
            }

            // Cells map to patches as PatchesPerRow × row + column. Standard.Patches is read with
            // the same index, so the standard's patch list has to follow the wedge's order.
            PatchOfWedge posBoxWedgePatch = Wedge.Patches[Wedge.PatchesPerRow * e.Row + e.Column];
            this.singlePatch.Text = string.Format(_Resources.Patch_Name_Text, posBoxWedgePatch.Name);
            Lab patchLab = this.Standard.Patches[Wedge.PatchesPerRow * e.Row + e.Column].Target;

            // A patch without a target shows empty Lab fields; PatchValueChanged stores nothing
            // until all three are filled.
            if (patchLab != null)
            {
                this.patchL.Value = patchLab.L;
                this.patchA.Value = patchLab.a;
                this.patchB.Value = patchLab.b;
            }
            else
            {
                this.patchL.Value = null;
                this.patchA.Value = null;
                this.patchB.Value = null;
            }

            PCIMultiColorIndex patchInk = posBoxWedgePatch.Ink;

            if (patchInk != null)
            {
                this.patchC.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.CyanChannel));
                this.patchM.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.MagentaChannel));
                this.patchY.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.YellowChannel));
                this.patchK.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.BlackChannel));

                // Channels 5 to 8 are read by their spot color names. A text is written only when
                // the patch has that many extra channels; the others keep older texts but are
                // hidden below.
                int numberOfMultiChannels = patchInk.GetNumberOfAdditionalMultiChannels();

                if (numberOfMultiChannels > 0)
                {
                    patch5.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.SpotColor, CHANNEL_5));
                }
                if (numberOfMultiChannels > 1)
                {
                    patch6.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.SpotColor, CHANNEL_6));
                }
                if (numberOfMultiChannels > 2)
                {
                    patch7.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.SpotColor, CHANNEL_7));
                }
                if (numberOfMultiChannels > 3)
                {
                    patch8.Text = string.Format("{0} %", patchInk.GetInkValue(ChannelType.SpotColor, CHANNEL_8));
                }

                // One to four extra channels show that many rows, e.g. 2 shows channels 5 and 6.
                // The default branch, for 0 or more than 4, hides all four rows, so a patch with 6
                // extra channels shows none of them.
                switch (numberOfMultiChannels)
                {
                    case 1:
                            patch5.Visible = true;
                            patchStatic5.Visible = true;
                            patch6.Visible = false;
                            patchStatic6.Visible = false;
                            patch7.Visible = false;
                            patchStatic7.Visible = false;
                            patch8.Visible = false;
                            patchStatic8.Visible = false;
                        break;
                    case 2:
                            patch5.Visible = true;
                            patchStatic5.Visible = true;
                            patch6.Visible = true;
                            patchStatic6.Visible = true;
                            patch7.Visible = false;
                            patchStatic7.Visible = false;
                            patch8.Visible = false;
                            patchStatic8.Visible = false;
                        break;
                    case 3:
                            patch5.Visible = true;
                            patchStatic5.Visible = true;
                            patch6.Visible = true;
                            patchStatic6.Visible = true;
                            patch7.Visible = true;
                            patchStatic7.Visible = true;
                            patch8.Visible = false;
                            patchStatic8.Visible = false;
                        break;
                    case 4:
                            patch5.Visible = true;
                            patchStatic5.Visible = true;
                            patch6.Visible = true;
                            patchStatic6.Visible = true;
                            patch7.Visible = true;
                            patchStatic7.Visible = true;
                            patch8.Visible = true;
                            patchStatic8.Visible = true;
                        break;
                    default:
                            patch5.Visible = false;
                            patchStatic5.Visible = false;
                            patch6.Visible = false;
                            patchStatic6.Visible = false;
                            patch7.Visible = false;
                            patchStatic7.Visible = false;
                            patch8.Visible = false;
                            patchStatic8.Visible = false;
                        break;
                }
            }
            else
            {
                // Without ink data every channel reads 0 %; row visibility stays as the previous
                // selection left it.
                this.patchC.Text = "0 %";
                this.patchM.Text = "0 %";
                this.patchY.Text = "0 %";
                this.patchK.Text = "0 %";
                this.patch5.Text = "0 %";
                this.patch6.Text = "0 %";
                this.patch7.Text = "0 %";
                this.patch8.Text = "0 %"; 
            }

            // Any valid selection enables Lab editing, with or without ink data.
            this.patchA.Enabled = true;
            this.patchB.Enabled = true;
            this.patchL.Enabled = true;
        }

        /// <summary>
        /// Make String from RuleOfStandard
        /// </summary>
        /// <param name="ruleOfStandard">RuleOfStandard</param>
        /// <returns></returns>
        private string MakeRuleString(RuleOfStandard ruleOfStandard)
        {
            // Builds the part after the rule name: the RuleType name in lower case, the analysis
            // text and the criterion with one decimal. A MAX rule with criterion 3 yields "(max X
            // < 3.0)", where X is AnalysisConvert's text for the rule's own analysis.
            return "(" + ruleOfStandard.RuleType.ToString().ToLower() + " " + AnalysisConvert.ToString(ruleOfStandard.Analysis) + String.Format(" < {0:#0.0})", ruleOfStandard.Criteria);
        }

        /// <summary>
        /// Get position of ink within current wedge array
        /// </summary>
        /// <param name="field">PCInkValues</param>
        /// <returns>TableField</returns>
        public TableField GetPos(PCIMultiColorIndex field)
        {
            // Linear search for the first wedge patch whose InkValues equal the field's, position
            // by position and without rounding, unlike FindPatchForRule. The loop runs over the
            // wedge patch's channel count, so the field needs at least that many values. The index
            // splits as row = i / PatchesPerRow and column = i % PatchesPerRow, e.g. 27 with 12
            // per row is row 2, column 3. Returns null when no patch matches.
            TableField retVal = new TableField();
            retVal.SelectedRow = 0;
            retVal.SelectedColumn = 0;

            for (int i = 0; i < Wedge.Patches.Count; i++)
            {
                bool isFound = true;

                for (int j = 0; j < Wedge.Patches[i].Ink.InkValues.Count; j++)
                {
                    if (Wedge.Patches[i].Ink.InkValues[j].ChannelValue != field.InkValues[j].ChannelValue)
                    {
                        isFound = false;
                        break;
                    }
                }

                if (isFound)
                {
                    retVal.SelectedRow = i / Wedge.PatchesPerRow;
                    retVal.SelectedColumn = i % Wedge.PatchesPerRow;
                    return retVal;
                }
            }
            return null;
        }

        /// <summary>
        /// The combo shows converter labels, so the type converter turns the label back into the
        /// enum, called with no context and no culture. No check reads backing, light, angle,
        /// filter or device, so these handlers do not validate.
        /// </summary>
        private void varBack_SelectChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                StandardProofControlBackingTypeConverter cs = new StandardProofControlBackingTypeConverter();
                this.Standard.Backing = (StandardProofControlBacking)cs.ConvertFrom(null, null, this.varBack.ControlText);
            }
        }

        /// <summary>
        /// Light is written straight through with LightConvert.
        /// </summary>
        private void varLight_SelectChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.Light = LightConvert.ToEnum(this.varLight.ControlText);
            }
        }

        /// <summary>
        /// Hooked to the analysis combo's SelectChanged despite its name. Captions are refreshed
        /// first, then the new analysis goes into Standard and the checks run again, since the
        /// analysis-type check depends on it.
        /// </summary>
        private void varAnalysis_Leave(object sender, EventArgs e)
        {
            this.InitAnalysis();

            if (this.Standard != null)
            {
                this.Standard.Analysis = AnalysisConvert.ToEnum(this.varAnalysis.ControlText);
                DoValidation();
            }
        }

        /// <summary>
        /// Angle text converts back through AngleConvert.
        /// </summary>
        private void varAngle_SelectChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.Angle = AngleConvert.ToEnum(this.varAngle.ControlText);
            }
        }

        /// <summary>
        /// Device text converts back through MeasurementDeviceCS.
        /// </summary>
        private void varCS_SelectionChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.MsrDeviceCS = MeasurementDeviceCS.ToEnum(this.varCS.ControlText);
            }
        }

        /// <summary>
        /// Filter labels convert back the same way as backing.
        /// </summary>
        private void varFilter_SelectChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                StandardProofControlFilterTypeConverter cs = new StandardProofControlFilterTypeConverter();
                this.Standard.Filter = (StandardProofControlFilter)cs.ConvertFrom(null, null, this.varFilter.ControlText);
            }
        }

        /// <summary>
        /// Value.Value requires the edit control to hold a value; an empty field throws
        /// InvalidOperationException here. The average feeds the 2.5 limit check.
        /// </summary>
        private void varAverage_ValueChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.AvgDeltaE = (double)this.varAverage.Value.Value;
                DoValidation();
            }
        }

        /// <summary>
        /// Same for the maximum, which feeds the 5.0 limit check.
        /// </summary>
        private void varMaximum_ValueChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.MaxDeltaE = (double)this.varMaximum.Value.Value;
                DoValidation();
            }
        }

        /// <summary>
        /// Toggling the box writes both the flag and the current quantile, so a value edited while
        /// unchecked reaches Standard the moment the box is checked. The cast to int drops the
        /// fraction: 95.7 is stored as 95.
        /// </summary>
        private void chBoxQuantile_CheckedChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.QuantileChecked = this.chBoxQuantile.Checked;
                this.Standard.Quantile = (int)this.varQuantile.Value.Value;
                DoValidation();
            }
        }

        /// <summary>
        /// Only while the box is checked; unchecked edits stay in the control until
        /// chBoxQuantile_CheckedChanged copies them.
        /// </summary>
        private void varQuantile_ValueChanged(object sender, EventArgs e)
        {
            if (this.Standard != null && chBoxQuantile.Checked)
            {
                this.Standard.Quantile = (int)this.varQuantile.Value.Value;
                DoValidation();
            }
        }

        /// <summary>
        /// The caption changes even with no standard; enabling the maximum field depends on whether
        /// the choice is None, as Init does at start.
        /// </summary>
        private void varAnalysisSpotColor_SelectChanged(object sender, EventArgs e)
        {
            this.staticMaximumSpotColor.Text = QUARORIO.CPTypes.Properties.Resources.Maximum_Text + " " + this.varAnalysisSpotColor.ControlText;
            if (this.Standard != null)
            {
                this.Standard.SpotColorAnalysis = AnalysisConvert.ToEnum(this.varAnalysisSpotColor.ControlText);
                if (AnalysisConvert.ToEnum(this.varAnalysisSpotColor.ControlText) != AnalysisType.None)
                {                    
                    this.staticMaximumSpotColor.Enabled = true;
                    this.varMaximumSpotColor.Enabled = true;
                }
                else
                {
                    this.staticMaximumSpotColor.Enabled = false;
                    this.varMaximumSpotColor.Enabled = false;
                }

                DoValidation();
            }
        }

        private void varMaximumSpotColor_ValueChanged(object sender, EventArgs e)
        {
            if (this.Standard != null)
            {
                // Feeds the 2.5 spot color limit check.
                this.Standard.SpotColorMaxDeltaE = (double)this.varMaximumSpotColor.Value.Value;
                DoValidation();
            }
        }

        private void textEditControlDescription_ValueChanged(object sender, TextEditControlValueChangedEventArgs e)
        {
            if (this.Standard != null)
            {
                // Descriptions are stored as typed and are not validated.
                this.Standard.StandardDesc = this.textEditControlDescription.ControlText;
            }
        }

        private void textEditControlAdditionalDescription_ValueChanged(object sender, TextEditControlValueChangedEventArgs e)
        {
            if (this.Standard != null)
            {
                this.Standard.AdditionalDesc = this.textEditControlAdditionalDescription.ControlText;
            }
        }

        private void CreateWarnings()
        {
            // Creates the eleven warning objects once. Each pairs a localized description, which
            // DoValidation also uses as its dictionary key, with a tooltip; the first is
            // Information and reuses its text as tooltip, the rest are Warning.
            _standardIsISONormVeresioned = new QuarorioWarningDescription();
            _standardIsISONormVeresioned.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsISONormVersioned;
            _standardIsISONormVeresioned.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsISONormVersioned;
            _standardIsISONormVeresioned.Type = WarningType.Information;

            _standardIsoNormAnalysisType = new QuarorioWarningDescription();
            _standardIsoNormAnalysisType.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormAnalysisType;
            _standardIsoNormAnalysisType.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormAnalysisTypeTooltip;
            _standardIsoNormAnalysisType.Type = WarningType.Warning;

            _standardIsoNormAvgDeltaE = new QuarorioWarningDescription();
            _standardIsoNormAvgDeltaE.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormAvgDeltaE;
            _standardIsoNormAvgDeltaE.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormAvgDeltaETooltip;
            _standardIsoNormAvgDeltaE.Type = WarningType.Warning;

            _standardIsoNormMaxDeltaE = new QuarorioWarningDescription();
            _standardIsoNormMaxDeltaE.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormMaxDeltaE;
            _standardIsoNormMaxDeltaE.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormMaxDeltaETooltip;
            _standardIsoNormMaxDeltaE.Type = WarningType.Warning;

            _standardIsoNormSpotColorAnalysisType = new QuarorioWarningDescription();
            _standardIsoNormSpotColorAnalysisType.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormSpotColorAnalysisType;
            _standardIsoNormSpotColorAnalysisType.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormSpotColorAnalysisTypeTooltip;
            _standardIsoNormSpotColorAnalysisType.Type = WarningType.Warning;

            _standardIsoNormSpotColorMaxDeltaE = new QuarorioWarningDescription();
            _standardIsoNormSpotColorMaxDeltaE.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormSpotColorMaxDeltaE;
            _standardIsoNormSpotColorMaxDeltaE.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormSpotColorMaxDeltaETooltip;
            _standardIsoNormSpotColorMaxDeltaE.Type = WarningType.Warning;

            _standardIsoNormSubstrateRule = new QuarorioWarningDescription();
            _standardIsoNormSubstrateRule.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormSubstrateRule;
            _standardIsoNormSubstrateRule.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormSubstrateRuleTooltip;
            _standardIsoNormSubstrateRule.Type = WarningType.Warning;

            _standardIsoNormPrimaryDeltaE00Rule = new QuarorioWarningDescription();
            _standardIsoNormPrimaryDeltaE00Rule.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaE00Rule;
            _standardIsoNormPrimaryDeltaE00Rule.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaE00RuleTooltip;
            _standardIsoNormPrimaryDeltaE00Rule.Type = WarningType.Warning;

            _standardIsoNormPrimaryDeltaHRule = new QuarorioWarningDescription();
            _standardIsoNormPrimaryDeltaHRule.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaHRule;
            _standardIsoNormPrimaryDeltaHRule.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormPrimaryDeltaHRuleTooltip;
            _standardIsoNormPrimaryDeltaHRule.Type = WarningType.Warning;

            _standardIsoNormGrayAvgRule = new QuarorioWarningDescription();
            _standardIsoNormGrayAvgRule.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormGrayAvgRule;
            _standardIsoNormGrayAvgRule.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormGrayAvgRuleTooltip;
            _standardIsoNormGrayAvgRule.Type = WarningType.Warning;

            _standardIsoNormGrayMaxRule = new QuarorioWarningDescription();
            _standardIsoNormGrayMaxRule.Description = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormGrayMaxRule;
            _standardIsoNormGrayMaxRule.TooltipText = _LocalResources.Dialog_EditStandardDialogue_StandardIsoNormGrayMaxRuleTooltip;
            _standardIsoNormGrayMaxRule.Type = WarningType.Warning;
        }

        private void DoValidation()
        {
            // Builds the set of warnings that apply now from scratch, so a check that passes
            // simply leaves its warning out and UpdateWarningsFromTheList removes it. Standard
            // must be set.
            Dictionary<string, IWarningDescription> updatedDictionary = new Dictionary<string, IWarningDescription>();

            // Five checks on the standard's own settings, each adding its warning on failure.
            if (!IsStandardAnalysisTypeISO12647Compliant())
            {
                updatedDictionary.Add(_standardIsoNormAnalysisType.Description, _standardIsoNormAnalysisType);
            }

            if (!IsStandardAvgDeltaEISO12647Compliant())
            {
                updatedDictionary.Add(_standardIsoNormAvgDeltaE.Description, _standardIsoNormAvgDeltaE);
            }

            if (!IsStandardMaxDeltaEISO12647Compliant())
            {
                updatedDictionary.Add(_standardIsoNormMaxDeltaE.Description, _standardIsoNormMaxDeltaE);
            }

            if (!IsStandardSpotColorAnalysisTypeISO12647Compliant())
            {
                updatedDictionary.Add(_standardIsoNormSpotColorAnalysisType.Description, _standardIsoNormSpotColorAnalysisType);
            }

            if (!IsStandardSpotColorMaxDeltaEISO12647Compliant())
            {
                updatedDictionary.Add(_standardIsoNormSpotColorMaxDeltaE.Description, _standardIsoNormSpotColorMaxDeltaE);
            }

            // Each rule criterion counts as met if any single rule meets it; the flags start false
            // and are OR-ed over all rules, so with no rules all five rule warnings appear.
            bool isIsoNormSubstrateRuleCompliant = false;
            bool isIsoNormPrimaryDeltaE00Compliant = false;
            bool isIsoNormPrimaryDeltaHCompliant = false;
            bool isIsoNormGrayAvgCompliant = false;
            bool isIsoNormGrayMaxCompliant = false;

            int noRules = Standard.GetNoRules();

            // Grey patches are found once per validation and shared by both grey checks.
            List<PCIMultiColorIndex> grayPatches = this.FindPatchesForGrayRule();
            
            if (noRules > 0)
            {
                for (int i = 0; i < noRules; i++)
                {
                    RuleOfStandard rule = Standard.GetRule(i);

                    // A null rule at an index is skipped.
                    if (rule != null)
                    {
                        isIsoNormSubstrateRuleCompliant |= IsRuleSubstrateComplient(rule);
                        isIsoNormPrimaryDeltaE00Compliant |= IsRulePrimaryMaxDE00Complient(rule);
                        isIsoNormPrimaryDeltaHCompliant |= IsRulePrimaryMaxDHComplient(rule);
                        isIsoNormGrayAvgCompliant |= IsRuleGrayAvgComplient(rule, grayPatches);
                        isIsoNormGrayMaxCompliant |= IsRuleGrayMaxComplient(rule, grayPatches);
                    }
                }
            }

            if (!isIsoNormSubstrateRuleCompliant)
            {
                updatedDictionary.Add(_standardIsoNormSubstrateRule.Description, _standardIsoNormSubstrateRule);
            }
            if (!isIsoNormPrimaryDeltaE00Compliant)
            {
                updatedDictionary.Add(_standardIsoNormPrimaryDeltaE00Rule.Description, _standardIsoNormPrimaryDeltaE00Rule);
            }
            if (!isIsoNormPrimaryDeltaHCompliant)
            {
                updatedDictionary.Add(_standardIsoNormPrimaryDeltaHRule.Description, _standardIsoNormPrimaryDeltaHRule);
            }
            if (!isIsoNormGrayAvgCompliant)
            {
                updatedDictionary.Add(_standardIsoNormGrayAvgRule.Description, _standardIsoNormGrayAvgRule);
            }
            if (!isIsoNormGrayMaxCompliant)
            {
                updatedDictionary.Add(_standardIsoNormGrayMaxRule.Description, _standardIsoNormGrayMaxRule);
            }
            // When nothing fails, the Information entry is shown instead, so the control never
            // ends up empty.
            if (updatedDictionary.Count == 0)
            {
                updatedDictionary.Add(_standardIsISONormVeresioned.Description, _standardIsISONormVeresioned);
            }

            // Diffs against what is shown, then sets the quantile field's enabled state; every
            // handler that calls DoValidation gets that refresh too.
            UpdateWarningsFromTheList(updatedDictionary);
            EnableDisable();
        }

        private void EnableDisable()
        {
            // Driven by the standard's flag, which chBoxQuantile_CheckedChanged keeps equal to the
            // checkbox.
            varQuantile.Enabled = Standard.QuantileChecked;
        }

        private bool IsISO12647Compliant()

        {
            // Same checks as DoValidation, combined with AND; it is true exactly when DoValidation
            // on the same state would show only the Information entry.
            bool analysisTypeCompliant = IsStandardAnalysisTypeISO12647Compliant();
            bool avgDeltaECompliant = IsStandardAvgDeltaEISO12647Compliant();
            bool maxDeltaECompliant = IsStandardMaxDeltaEISO12647Compliant();
            bool spotColorAnalysisTypeCompliant = IsStandardSpotColorAnalysisTypeISO12647Compliant();
            bool spotColorMaxDeltaECompliant = IsStandardSpotColorMaxDeltaEISO12647Compliant();

            bool ruleSetCompliant = IsRuleSetISO12647Compliant();

            return analysisTypeCompliant 
                && avgDeltaECompliant
                && maxDeltaECompliant
                && spotColorAnalysisTypeCompliant
                && spotColorMaxDeltaECompliant
                && ruleSetCompliant;
        }

        private bool IsStandardAnalysisTypeISO12647Compliant()
        {
            // Only dE00 passes.
            return Standard.Analysis == AnalysisType.dE00;
        }

        private bool IsStandardAvgDeltaEISO12647Compliant()
        {
            // Inclusive: 2.5 passes, 2.51 fails.
            return Standard.AvgDeltaE <= 2.5;
        }

        private bool IsStandardMaxDeltaEISO12647Compliant()
        {
            // Inclusive: 5.0 passes, 5.01 fails.
            return Standard.MaxDeltaE <= 5.0;
        }

        private bool IsStandardSpotColorAnalysisTypeISO12647Compliant()
        {
            return Standard.SpotColorAnalysis == AnalysisType.dE00;
        }

        private bool IsStandardSpotColorMaxDeltaEISO12647Compliant()
        {
            // Reads the spot color analysis from the combo, not from Standard. With None selected
            // this fails whatever the limit, so None always brings this warning along with the
            // spot analysis-type warning. Otherwise the limit must be at most 2.5.
            bool isSpotColorMaxValueMatching = false;

            if (AnalysisConvert.ToEnum(this.varAnalysisSpotColor.ControlText) != AnalysisType.None)
            {
                if (Standard.SpotColorMaxDeltaE <= 2.5)
                {
                    isSpotColorMaxValueMatching = true;
                }
            }

            return isSpotColorMaxValueMatching;
        }

        private bool IsRuleSetISO12647Compliant()
        {
            // Same accumulation as in DoValidation: each of the five criteria must be met by at
            // least one rule.
            bool isIsoNormSubstrateRuleCompliant = false;
            bool isIsoNormPrimaryDeltaE00Compliant = false;
            bool isIsoNormPrimaryDeltaHCompliant = false;
            bool isIsoNormGrayAvgCompliant = false;
            bool isIsoNormGrayMaxCompliant = false;

            int noRules = Standard.GetNoRules();

            List<PCIMultiColorIndex> grayPatches = this.FindPatchesForGrayRule();

            if (noRules > 0)
            {
                for (int i = 0; i < noRules; i++)
                {
                    RuleOfStandard rule = Standard.GetRule(i);

                    if (rule != null)
                    {
                        isIsoNormSubstrateRuleCompliant |= IsRuleSubstrateComplient(rule);
                        isIsoNormPrimaryDeltaE00Compliant |= IsRulePrimaryMaxDE00Complient(rule);
                        isIsoNormPrimaryDeltaHCompliant |= IsRulePrimaryMaxDHComplient(rule);
                        isIsoNormGrayAvgCompliant |= IsRuleGrayAvgComplient(rule, grayPatches);
                        isIsoNormGrayMaxCompliant |= IsRuleGrayMaxComplient(rule, grayPatches);
                    }
                }
            }

            return isIsoNormSubstrateRuleCompliant && isIsoNormPrimaryDeltaE00Compliant && isIsoNormPrimaryDeltaHCompliant
                && isIsoNormGrayAvgCompliant
                && isIsoNormGrayMaxCompliant;
        }

        private bool IsRuleSubstrateComplient(RuleOfStandard rule)
        {
            // Substrate criterion: dE00, MAX, criterion at most 3 and exactly one patch, which
            // must be the wedge patch with zero on C, M, Y and K and on any extra channels 5 to 8.
            // The channel count comes from the rule's first field; with no fields the loop never
            // runs and the count check has already failed.
            bool isIsoNormSubstrateRuleCompliant = rule.Analysis == AnalysisType.dE00
                && rule.RuleType == RuleType.MAX
                && rule.Criteria <= 3
                && rule.Fields.Count == 1;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                isIsoNormSubstrateRuleCompliant = isIsoNormSubstrateRuleCompliant && MatchesPatchForRule(pcInkValues, GetColorValListForPatch(0, 0, 0, 0, rule.Fields[0].InkValues.Count));
            }

            return isIsoNormSubstrateRuleCompliant;
        }

        private bool IsRulePrimaryMaxDE00Complient(RuleOfStandard rule)
        {
            // Primary dE00 criterion: dE00, MAX, criterion at most 3 and exactly four patches that
            // include the 100 % solid of each of C, M, Y and K, every other channel at 0. Each
            // solid is searched separately and each search stops at its first hit. Example: C100,
            // M100, Y100, K100 pass; replacing K100 by C50 makes the fourth search fail.
            bool isIsoNormPrimaryDeltaE00Compliant = rule.Analysis == AnalysisType.dE00
                 && rule.RuleType == RuleType.MAX
                 && rule.Criteria <= 3
                 && rule.Fields.Count == 4;

            bool has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(100, 0, 0, 0, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaE00Compliant = isIsoNormPrimaryDeltaE00Compliant && has100CMpatch;

            has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(0, 100, 0, 0, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaE00Compliant = isIsoNormPrimaryDeltaE00Compliant && has100CMpatch;

            has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(0, 0, 100, 0, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaE00Compliant = isIsoNormPrimaryDeltaE00Compliant && has100CMpatch;

            has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(0, 0, 0, 100, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaE00Compliant = isIsoNormPrimaryDeltaE00Compliant && has100CMpatch;

            return isIsoNormPrimaryDeltaE00Compliant;
        }
        private bool IsRulePrimaryMaxDHComplient(RuleOfStandard rule)
        {
            // Hue criterion: dH analysis, MAX, criterion at most 2.5 and exactly three patches
            // that include the C, M and Y solids; black is not required.
            bool isIsoNormPrimaryDeltaHCompliant = rule.Analysis == AnalysisType.dH
                && rule.RuleType == RuleType.MAX
                && rule.Criteria <= 2.5
                && rule.Fields.Count == 3;

            bool has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(100, 0, 0, 0, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaHCompliant = isIsoNormPrimaryDeltaHCompliant && has100CMpatch;

            has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(0, 100, 0, 0, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaHCompliant = isIsoNormPrimaryDeltaHCompliant && has100CMpatch;

            has100CMpatch = false;

            foreach (PCIMultiColorIndex pcInkValues in rule.Fields)
            {
                if (MatchesPatchForRule(pcInkValues, GetColorValListForPatch(0, 0, 100, 0, rule.Fields[0].InkValues.Count)))
                {
                    has100CMpatch = true;
                    break;
                }
            }
            isIsoNormPrimaryDeltaHCompliant = isIsoNormPrimaryDeltaHCompliant && has100CMpatch;

            return isIsoNormPrimaryDeltaHCompliant;
        }

        /// <summary>
        /// Builds the wanted channel values for FindPatchForRule: C, M, Y and K as given, plus
        /// zero-valued spot entries named Channel_5 upward until noChannels channels exist.
        /// noChannels 6 gives C, M, Y, K, Channel_5 = 0, Channel_6 = 0. Counts of 4 or less, or
        /// above 8, give only the four process channels, so extra channels are then not compared.
        /// </summary>
        private List<ColorVal> GetColorValListForPatch(double c, double m, double y, double k, int noChannels)
        {
            List<ColorVal> retVal = new List<ColorVal>();
            retVal.Add(new ColorVal(ChannelType.CyanChannel, c));
            retVal.Add(new ColorVal(ChannelType.MagentaChannel, m));
            retVal.Add(new ColorVal(ChannelType.YellowChannel, y));
            retVal.Add(new ColorVal(ChannelType.BlackChannel, k));
            switch (noChannels)
            {
                case 5:
                    {
                        ColorVal colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_5;
                        retVal.Add(colorVal);
                    }
                    break;
                case 6:
                    {
                        ColorVal colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_5;
                        retVal.Add(colorVal);
                        colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_6;
                        retVal.Add(colorVal);
                    }
                    break;
                case 7:
                    {
                        ColorVal colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_5;
                        retVal.Add(colorVal);
                        colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_6;
                        retVal.Add(colorVal);
                        colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_7;
                        retVal.Add(colorVal);
                    }
                    break;
                case 8:
                    {
                        ColorVal colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_5;
                        retVal.Add(colorVal);
                        colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_6;
                        retVal.Add(colorVal);
                        colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_7;
                        retVal.Add(colorVal);
                        colorVal = new ColorVal(ChannelType.SpotColor, 0);
                        colorVal.SpotcolorName = CHANNEL_8;
                        retVal.Add(colorVal);
                    }
                    break;

                default:
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Grey average criterion: dCh analysis, average rule type, a criterion of at most 2,
        /// over the grey patches.
        /// </summary>
        private bool IsRuleGrayAvgComplient(RuleOfStandard rule, List<PCIMultiColorIndex> grayPatches)
        {
            // Example: a dCh AVG rule with criterion 2.0 passes this part, 2.1 fails; the patch
            // test is ContainsAllItems.
            return rule.Analysis == AnalysisType.dCh
                   && rule.RuleType == RuleType.AVG
                   && rule.Criteria <= 2
                    && ContainsAllItems(rule.Fields, grayPatches);
        }

        /// <summary>
        /// Grey maximum criterion: dCh analysis, difference rule type, a criterion of at most
        /// 3.5, over the same grey patches.
        /// </summary>
        private bool IsRuleGrayMaxComplient(RuleOfStandard rule, List<PCIMultiColorIndex> grayPatches)
        {
            // The rule type tested is MAX, with dCh and a criterion up to 3.5, over the same patch
            // test.
            return rule.Analysis == AnalysisType.dCh
                  && rule.RuleType == RuleType.MAX
                  && rule.Criteria <= 3.5
                    && ContainsAllItems(rule.Fields, grayPatches);
        }

        /// <summary>
        /// True when the rule has at least as many patches as there are grey patches and every rule
        /// patch Equals the InkValues of some grey patch. Matching is by count and membership, not
        /// one to one: grey {G1, G2} with rule {G1, G1} returns true. With no grey patches, only a
        /// rule with no patches passes.
        /// </summary>
        public static bool ContainsAllItems(List<PCIMultiColorIndex> rulePatches, List<PCIMultiColorIndex> grayPatches)
        {
            if (rulePatches.Count < grayPatches.Count) return false;

            foreach (PCIMultiColorIndex itemFromList in rulePatches)
            {
                bool exists = false;
                foreach (PCIMultiColorIndex grayPatch in grayPatches)
                {
                    if (itemFromList.Equals(grayPatch.InkValues))
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    return false;
                }
            }
            return true;
        }

        private void UpdateWarningsFromTheList(Dictionary<string, IWarningDescription> updatedDescriptionsList)
        {
            // Compares by Description text: entries new in the updated set are added, entries no
            // longer in it are removed, and the control redraws only if something changed. The
            // updated dictionary then becomes the stored one.
            List<IWarningDescription> warningsToAdd = new List<IWarningDescription>();
            List<IWarningDescription> warningsToRemove = new List<IWarningDescription>();

            foreach (IWarningDescription loadedHealthCheck in updatedDescriptionsList.Values)
            {
                if (!_descriptionsList.ContainsKey(loadedHealthCheck.Description))
                {
                    warningsToAdd.Add(loadedHealthCheck);
                }
            }

            foreach (IWarningDescription shownWarning in _descriptionsList.Values)
            {
                if (!updatedDescriptionsList.ContainsKey(shownWarning.Description))
                {
                    warningsToRemove.Add(shownWarning);
                }
            }

            if (warningsToAdd.Count > 0 || warningsToRemove.Count > 0)
            {
                foreach (IWarningDescription warning in warningsToAdd)
                {
                    AddWarning(warning);
                }

                foreach (IWarningDescription warning in warningsToRemove)
                {
                    RemoveWarning(warning);
                }

                this._warningControl.UpdateDescriptions();
            }

            _descriptionsList.Clear();
            _descriptionsList = updatedDescriptionsList;
        }

        private void AddWarning(IWarningDescription iWarning)
        {
            // Adds only when no equal description, by QuarorioWarningDescription.AreEqual, is
            // already in the control, so a warning already shown is never doubled.
            bool alreadyExists = false;
            foreach (IWarningDescription warning in _warningControl.WarningDescriptions)
            {
                if (QuarorioWarningDescription.AreEqual(warning, iWarning))
                {
                    alreadyExists = true;
                    break;
                }
            }
            if (!alreadyExists)
            {
                _warningControl.WarningDescriptions.Add(iWarning);
            }
        }

        private void RemoveWarning(IWarningDescription iWarning)
        {
            // Removes the first equal entry and stops right away, so the loop does not go on over
            // the collection it just changed.
            foreach (IWarningDescription warning in _warningControl.WarningDescriptions)
            {
                if (QuarorioWarningDescription.AreEqual(warning, iWarning))
                {
                    _warningControl.WarningDescriptions.Remove(warning);
                    break;
                }
            }
        }

        /// <summary>
        /// Handles Click event for _newRuleSetToolStripMenuItem;
        /// Saves current Analysis settings in a new RuleSetTemplate and hence,
        /// that template will be available when creating a new rule or to change it in another standard;
        /// </summary>
        private void _newRuleSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Creates a template from what the controls show now, not from Standard: global and
            // spot color settings, the quantile only when checked, and the rules from the six link
            // Tags in slot order. The name must be non-empty and must not match any template name
            // in the whole pool, ignoring case, not only the listed ones.
            using (RenameRuleSetTemplateForm renameForm = new RenameRuleSetTemplateForm(QUARORIO.CPTypes.Properties.Resources.RuleSetTemplate_NewRuleSetDialogCaption))
            {
                if (renameForm.ShowDialog(this) == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(renameForm.NewName) && !this.RuleSetTemplatePool.GetAllRuleSetTemplates().Any(rule => rule.Name.Equals(renameForm.NewName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        RuleSetTemplate temp = new RuleSetTemplate();
                        temp.Name = renameForm.NewName;
                        temp.Analysis = (AnalysisConvert.ToEnum(this.varAnalysis.ControlText));
                        // Value.Value needs the average, maximum and spot maximum fields to hold
                        // values.
                        temp.AvgDeltaE = this.varAverage.Value.Value;
                        temp.MaxDeltaE = this.varMaximum.Value.Value;
                        temp.SpotColorAnalysis = AnalysisConvert.ToEnum(this.varAnalysisSpotColor.ControlText);
                        temp.SpotColorMaxDeltaE = this.varMaximumSpotColor.Value.Value;
                        if (chBoxQuantile.Checked)
                        {
                            temp.Quantile = this.varQuantile.Value.Value;
                        }

                        // The rule objects from the Tags are added as they are, not copied.
                        if (linkRule1.Tag != null)
                        {
                            temp.RuleList.Add((RuleOfStandard)linkRule1.Tag);
                        }

                        if (linkRule2.Tag != null)
                        {
                            temp.RuleList.Add((RuleOfStandard)linkRule2.Tag);
                        }

                        if (linkRule3.Tag != null)
                        {
                            temp.RuleList.Add((RuleOfStandard)linkRule3.Tag);
                        }

                        if (linkRule4.Tag != null)
                        {
                            temp.RuleList.Add((RuleOfStandard)linkRule4.Tag);
                        }

                        if (linkRule5.Tag != null)
                        {
                            temp.RuleList.Add((RuleOfStandard)linkRule5.Tag);
                        }

                        if (linkRule6.Tag != null)
                        {
                            temp.RuleList.Add((RuleOfStandard)linkRule6.Tag);
                        }

                        // Distinct relies on the patch type's equality to drop patches shared by
                        // several rules.
                        List<PCIMultiColorIndex> allPatchesFromRuleSetTemplate = temp.RuleList.SelectMany(x => x.Fields).Distinct().ToList();
                        // Registers the template for every known strip whose wedge file loads
                        // without error and contains, by Ink equality, every patch the rules use.
                        // Strips without a definition path or whose wedge fails to load are
                        // skipped quietly. With no rules there are no patches, All is true and
                        // every loadable wedge is listed; if none qualifies, WedgeID stays empty
                        // and the template is offered for every wedge.
                        foreach (StripCacheItem strip in StripPool.GetStripsInfo())
                        {
                            if (!string.IsNullOrEmpty(strip.ProofControlDefinitionFilePathName))
                            {
                                WedgeProofControlWrapper tmpWedge = new WedgeProofControlWrapper();
                                string errorMessage;
                                if (tmpWedge.LoadWedge(strip.ProofControlDefinitionFilePathName, out errorMessage, false) && string.IsNullOrEmpty(errorMessage))
                                {
                                    if (allPatchesFromRuleSetTemplate.All(patchOfRule => tmpWedge.Patches.Exists(patchOfWedge => patchOfWedge.Ink.Equals(patchOfRule))))
                                    {
                                        temp.WedgeID.Add(tmpWedge.GUID);
                                    }
                                }
                            }
                        }

                        // Saves and rebuilds the menus so the new template appears at once.
                        RuleSetTemplatePool.SaveRuleSetTemplate(temp);
                        InitRuleSetTemplates();
                    }
                    else
                    {
                        MessageBox.Show(this, _Resources.RuleSetTemplate_NameEmptyOrExisting, _Resources.MessageBoxes_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Triggers when an item is selected. Renames the existing ruleSetTemplate.
        /// </summary>
        private void _renameRuleSetToolStripMenuItemWithScrolling_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Renames a template picked from the rename menu. The new name is checked against
            // every name in the pool, the template's own included, so keeping the name or changing
            // only its case, such as Rules A to rules a, is refused with the same message as an
            // empty name.
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag is RuleSetTemplate)
            {
                RuleSetTemplate ruleTemplate = ((RuleSetTemplate)e.ClickedItem.Tag);
                using (RenameRuleSetTemplateForm renameForm = new RenameRuleSetTemplateForm(QUARORIO.CPTypes.Properties.Resources.RuleSetTemplate_RenameDialogCaptionFormat(ruleTemplate.Name)))
                {
                    renameForm.NewName = ruleTemplate.Name;
                    if (renameForm.ShowDialog(this) == DialogResult.OK)
                    {
                        if (!string.IsNullOrEmpty(renameForm.NewName) && !this.RuleSetTemplatePool.GetAllRuleSetTemplates().Any(rule => rule.Name.Equals(renameForm.NewName, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            ruleTemplate.Name = renameForm.NewName;
                            RuleSetTemplatePool.UpdateRuleSetTemplate(ruleTemplate);
                            InitRuleSetTemplates();
                        }
                        else
                        {
                            MessageBox.Show(this, _Resources.RuleSetTemplate_NameEmptyOrExisting, _Resources.MessageBoxes_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triggers when an item is selected. Deletes the existing ruleSetTemplate.
        /// </summary>
        private void _deleteRuleSetToolStripMenuItemWithScrolling_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag is RuleSetTemplate)
            {
                // Deletes only after the user answers Yes; the menus are rebuilt afterwards.
                if (MessageBox.Show(this, _Resources.MessageBoxes_RuleSetTemplate_DeleteFormat(((RuleSetTemplate)e.ClickedItem.Tag).Name), _Resources.MessageBoxes_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    RuleSetTemplatePool.DeleteRuleSetTemplate((RuleSetTemplate)e.ClickedItem.Tag);
                    InitRuleSetTemplates();
                }
            }
        }

        /// <summary>
        /// Triggers when an item is selected. Applies the ruleSetTemplate.
        /// </summary>
        private void _applyRuleSetToolStripMenuItemWithScrolling_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null && e.ClickedItem.Tag is RuleSetTemplate)
            {
                // ApplyRuleSetTemplate already ends in DoValidation through SetStandardAndWedge,
                // so the next call runs the same checks once more on the same state.
                ApplyRuleSetTemplate((RuleSetTemplate)e.ClickedItem.Tag);
                DoValidation();
            }
        }
        #endregion
    }
}
