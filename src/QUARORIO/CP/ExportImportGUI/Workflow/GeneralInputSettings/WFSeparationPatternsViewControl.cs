/*
 * Shows one workflow's separation settings as a read-only view. A two-column group box lists the
 * pool's separation patterns with the workflow's selections checked, next to the count-separation
 * checkbox, the separation count and the waiting time. The constructor runs a fixed sequence:
 * designer setup, filling the list from the system pattern pool, checking the workflow's patterns
 * and copying its values, setting the localized header, and finally disabling every input.
 * PatternGroupBox and the Highlight methods let a comparison page color single fields from
 * outside.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.Tools.Attributes;
using System.Drawing;
using System.Windows.Forms;
using BasicTools.Help;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Dialogs;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;
using QUARORIO.Controls;
using QUARORIO.Controls.OptionGroupBox;

#pragma warning disable 1591
namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    /// <summary>
    ///  The wizard’s 'Separation Patterns' configurations page
    /// </summary>
    [QUARORIOContextHelpAttribute("28")]
    public class WFSeparationPatternsViewControl : QuarorioPersistentUserControl
    {
        /// <summary>
        /// Supplies the pattern pool; it must be set before Init and
        /// SetAvailableSeparationPatternsOptionGroupBox read it.
        /// </summary>
        private ICPSystem _cpSystem;
        private IContainer components;
        private Label _separationPatternLabel;
        private OptionGroupBoxCtrl _availableSeparationPatternsOptionGroupBox;
        private Panel _countSeparationsPanel;
        private CheckBox _countSeparationCheckBox;
        private StringEdit _countSeparationsStringEdit;
        private StringEdit _waitingTimeStringEdit;
        private Label _waitingTimeLabel;
  
        public OptionGroupBoxCtrl PatternGroupBox
        {
            get { return _availableSeparationPatternsOptionGroupBox; }
        }

        #region Constructors

        /// <summary>
        /// _cpSystem is assigned before Init because Init reads its pattern pool.
        /// SetLocalisedStrings runs after InitializeComponent so its header text replaces the
        /// designer's literal text.
        /// </summary>
        public WFSeparationPatternsViewControl(ICPSystem cpSystem, IWorkflow workflow)
        {
            _cpSystem = cpSystem;
            InitializeComponent();
            Init();
            FillControlFromEntity(workflow);
            SetLocalisedStrings();
            DisableControls();
        }

        #endregion

       public void HighlightCountSeparationCheckbox(Color color)
        {
            _countSeparationCheckBox.BackColor = color;
        }

       /// <summary>
       /// Sets both the outer and inner background of the StringEdit; HighlightWaitingTime does the
       /// same for the waiting-time field.
       /// </summary>
       public void HighlightCountSeparationField(Color color)
        {
            _countSeparationsStringEdit.BackColor = color;
            _countSeparationsStringEdit.InnerBackColor = color;
        }
        
        public void HighlightWaitingTime(Color color)
        {
            _waitingTimeStringEdit.BackColor = color;
            _waitingTimeStringEdit.InnerBackColor = color;
        }

        #region Private functions

        /// <summary>
        /// F1 opens context help for this control and returns true so the key counts as handled;
        /// every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Palette colors replace the designer's group-box colors, and the list is cleared before
        /// filling. Each pattern from GetAllPatterns then appears once, unchecked, in the order
        /// returned, with the Pattern object as its Tag.
        /// </summary>
        private void Init()
        {
            // setting group box properties
            _availableSeparationPatternsOptionGroupBox.BorderColor = ProductPalette.Current.GetColor(ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxBorderColor);
            _availableSeparationPatternsOptionGroupBox.HeaderBackgroundColor = ProductPalette.Current.GetColor(ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxBorderColor);
            _availableSeparationPatternsOptionGroupBox.RowRegularColor = ProductPalette.Current.GetColor(ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxRowRegularColor);            
            _availableSeparationPatternsOptionGroupBox.SelectedBackColor = QuarorioControlConstants.OptionGroupBoxSelectedCellColor;
            _availableSeparationPatternsOptionGroupBox.ClearAllCheckBoxes();

            // fill list of available separation patterns
            // fill list of available separation patterns
            Pattern[] allPatterns = _cpSystem.SystemPools.PatternPool.GetAllPatterns();

            IList<Pattern> patterns = new List<Pattern>();
            for (int i = 0; i < allPatterns.Length; i++)
            {
                patterns.Add(allPatterns[i]);
            }

            foreach (Pattern pattern in patterns)
            {
                _availableSeparationPatternsOptionGroupBox.AddCheckBox(pattern.Name, false, pattern);
            }
        }

        private void SetLocalisedStrings()
        {
            _availableSeparationPatternsOptionGroupBox.HeaderText = Resources.AvailablePatternRecognitions;
        }

        /// <summary>
        /// Turns off the pattern list, checkbox and both numeric fields, so the view only displays
        /// values.
        /// </summary>
        private void DisableControls()
        {
            _availableSeparationPatternsOptionGroupBox.Enabled = false;
            _countSeparationCheckBox.Enabled = false;
            _countSeparationsStringEdit.Enabled = false;
            _waitingTimeStringEdit.Enabled = false;
        }

        #region view-only from DB functions

        /// <summary>
        /// Any exception is swallowed, and fields not yet set keep their designer defaults (count
        /// 4, waiting time 1). Example: a null workflow throws when InputSeparation is read, so no
        /// pattern is checked and all the defaults stay.
        /// </summary>
        private void FillControlFromEntity(IWorkflow workflow)
        {
            try
            {
                ISeparation separation = workflow.InputSeparation;

                SetAvailableSeparationPatternsOptionGroupBox(workflow);
                _countSeparationCheckBox.Checked = separation.SeparationCountInUse;
                _countSeparationsStringEdit.Value = separation.FileSeparationCount;
                _waitingTimeStringEdit.Value = separation.SeparationTimeout;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each listed ID is matched against the Pattern stored in a checkbox Tag, which Init sets
        /// on every box. A match is checked. An ID with no box is looked up with GetPattern and, if
        /// found, appended as a new checked box; otherwise it is skipped. Example: list {P1, P2}
        /// and workflow {P2, P9}: P2 is checked, and P9 is appended checked only if GetPattern
        /// returns it.
        /// </summary>
        private void SetAvailableSeparationPatternsOptionGroupBox(IWorkflow workflow)
        {
            if (workflow != null)
            {
                ISeparation separation = workflow.InputSeparation;
                if (separation != null)
                {
                    foreach (Guid patternId in separation.SeparationPatternCollection)
                    {
                        bool found = false;
                        foreach (IOptionCheckBox checkBox in _availableSeparationPatternsOptionGroupBox.CheckBoxList)
                        {
                            if (((Pattern)checkBox.Tag).ID == patternId)
                            {
                                checkBox.IsChecked = true;
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            Pattern pattern = _cpSystem.SystemPools.PatternPool.GetPattern(patternId);
                            
                            if(pattern != null)
                            _availableSeparationPatternsOptionGroupBox.AddCheckBox(pattern.Name, true, pattern);
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: the pattern list has 2 columns and 8 rows, the waiting time is limited
        /// to 1..60 min with default 1, and the separation count to 1..255 with default 4. The
        /// header colors and text set here are later replaced by Init and SetLocalisedStrings.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WFSeparationPatternsViewControl));
            this._separationPatternLabel = new Label();
            this._availableSeparationPatternsOptionGroupBox = new OptionGroupBoxCtrl();
            this._countSeparationsPanel = new Panel();
            this._waitingTimeLabel = new Label();
            this._waitingTimeStringEdit = new StringEdit();
            this._countSeparationsStringEdit = new StringEdit();
            this._countSeparationCheckBox = new CheckBox();
            this._countSeparationsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _separationPatternLabel
            // 
            resources.ApplyResources(this._separationPatternLabel, "_separationPatternLabel");
            this._separationPatternLabel.ForeColor = Color.FromArgb(0, 70, 185);
            this._separationPatternLabel.Name = "_separationPatternLabel";
            // 
            // _availableSeparationPatternsOptionGroupBox
            // 
            resources.ApplyResources(this._availableSeparationPatternsOptionGroupBox, "_availableSeparationPatternsOptionGroupBox");
            this._availableSeparationPatternsOptionGroupBox.BorderColor = Color.FromArgb(181, 203, 224);
            this._availableSeparationPatternsOptionGroupBox.BorderWidth = 2;
            this._availableSeparationPatternsOptionGroupBox.Expanded = true;
            this._availableSeparationPatternsOptionGroupBox.HeaderBackgroundColor = Color.FromArgb(181, 203, 224);
            this._availableSeparationPatternsOptionGroupBox.HeaderHeight = 21;
            this._availableSeparationPatternsOptionGroupBox.HeaderImage = QUARORIO.CP.Properties.Resources._0320_070612_filter_seperation_pattern;
            this._availableSeparationPatternsOptionGroupBox.HeaderShowNumberSelected = true;
            this._availableSeparationPatternsOptionGroupBox.HeaderText = "Available Pattern Recognitions";
            this._availableSeparationPatternsOptionGroupBox.HeaderTextColor = Color.FromArgb(0, 0, 0);
            this._availableSeparationPatternsOptionGroupBox.HeaderTextColorOfNumberSelected = Color.FromArgb(63, 97, 193);
            this._availableSeparationPatternsOptionGroupBox.HeaderTextFont = new Font("Verdana", 11f, FontStyle.Bold, GraphicsUnit.Pixel);
            this._availableSeparationPatternsOptionGroupBox.HeaderTextFontOfNemberSelected = new Font("Verdana", 11f, FontStyle.Bold, GraphicsUnit.Pixel);
            this._availableSeparationPatternsOptionGroupBox.LocationOfCheckBoxInCell = 5;
            this._availableSeparationPatternsOptionGroupBox.LocationOfTextCell = 20;
            this._availableSeparationPatternsOptionGroupBox.Name = "_availableSeparationPatternsOptionGroupBox";
            this._availableSeparationPatternsOptionGroupBox.NumberOfColumns = 2;
            this._availableSeparationPatternsOptionGroupBox.NumberOfRows = 8;
            this._availableSeparationPatternsOptionGroupBox.RowAlternateColor = Color.FromArgb(255, 255, 255);
            this._availableSeparationPatternsOptionGroupBox.RowHeight = 21;
            this._availableSeparationPatternsOptionGroupBox.RowRegularColor = Color.FromArgb(239, 239, 239);
            this._availableSeparationPatternsOptionGroupBox.SelectedBackColor = Color.FromArgb(242, 246, 249);
            this._availableSeparationPatternsOptionGroupBox.ShowBoxes = true;
            this._availableSeparationPatternsOptionGroupBox.TabStop = false;
            // 
            // _countSeparationsPanel
            // 
            resources.ApplyResources(this._countSeparationsPanel, "_countSeparationsPanel");
            this._countSeparationsPanel.Controls.Add(this._waitingTimeLabel);
            this._countSeparationsPanel.Controls.Add(this._waitingTimeStringEdit);
            this._countSeparationsPanel.Controls.Add(this._countSeparationsStringEdit);
            this._countSeparationsPanel.Controls.Add(this._countSeparationCheckBox);
            this._countSeparationsPanel.Name = "_countSeparationsPanel";
            // 
            // _waitingTimeLabel
            // 
            resources.ApplyResources(this._waitingTimeLabel, "_waitingTimeLabel");
            this._waitingTimeLabel.Name = "_waitingTimeLabel";
            // 
            // _waitingTimeStringEdit
            // 
            resources.ApplyResources(this._waitingTimeStringEdit, "_waitingTimeStringEdit");
            this._waitingTimeStringEdit.BackColor = Color.White;
            this._waitingTimeStringEdit.DecimalPlaces = 0;
            this._waitingTimeStringEdit.DisplayString = "min";
            this._waitingTimeStringEdit.ForeColor = Color.Black;
            this._waitingTimeStringEdit.InnerBackColor = Color.White;
            this._waitingTimeStringEdit.MaxVal = 60d;
            this._waitingTimeStringEdit.MinVal = 1d;
            this._waitingTimeStringEdit.Name = "_waitingTimeStringEdit";
            this._waitingTimeStringEdit.ReadOnly = false;
            this._waitingTimeStringEdit.Value = 1d;
            // 
            // _countSeparationsStringEdit
            // 
            this._countSeparationsStringEdit.BackColor = Color.White;
            this._countSeparationsStringEdit.DecimalPlaces = 0;
            this._countSeparationsStringEdit.DisplayString = "";
            this._countSeparationsStringEdit.ForeColor = Color.Black;
            this._countSeparationsStringEdit.InnerBackColor = Color.White;
            resources.ApplyResources(this._countSeparationsStringEdit, "_countSeparationsStringEdit");
            this._countSeparationsStringEdit.MaxVal = 255d;
            this._countSeparationsStringEdit.MinVal = 1d;
            this._countSeparationsStringEdit.Name = "_countSeparationsStringEdit";
            this._countSeparationsStringEdit.ReadOnly = false;
            this._countSeparationsStringEdit.Value = 4d;
            // 
            // _countSeparationCheckBox
            // 
            resources.ApplyResources(this._countSeparationCheckBox, "_countSeparationCheckBox");
            this._countSeparationCheckBox.Name = "_countSeparationCheckBox";
            this._countSeparationCheckBox.UseVisualStyleBackColor = true;
            // 
            // WFSeparationPatternsViewControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.White;
            this.Controls.Add(this._countSeparationsPanel);
            this.Controls.Add(this._availableSeparationPatternsOptionGroupBox);
            this.Controls.Add(this._separationPatternLabel);
            this.Name = "WFSeparationPatternsViewControl";
            this._countSeparationsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
#pragma warning restore 1591
