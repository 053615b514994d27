/*
 * Lets the user edit one rule, started by SetDialogParams and read back through the four getters
 * after the dialog closes. The constructor fills the rule type list with AVG and MAX, and fills
 * the analysis list with the text of each global analysis. The getters read the controls directly,
 * so they give whatever the controls show when they are called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.StandardDialog.Helper;
using QUARORIO.CP.Standard;
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard
{
    /// <summary>
    /// Edits one evaluation rule of a proof control standard: its name, whether the patches are
    /// judged by their average or their maximum difference, the criterion (the largest allowed
    /// difference) and the analysis. OK keeps the edit, Delete closes with Abort (the caller
    /// removes the rule), Cancel leaves the rule as it was.
    /// </summary>
    public class RuleForm : Form
    {
        private Label _labelName;
        private TextBox _textBoxName;
        private Label _labelRuleType;
        private ComboBox _comboBoxRuleType;
        private Label _labelCriteria;
        private NumericUpDown _numericCriteria;
        private Label _labelAnalysis;
        private ComboBox _comboBoxAnalysis;
        private Button _buttonOK;
        private Button _buttonDelete;
        private Button _buttonCancel;

        public RuleForm()
        {
            InitializeComponent();
            _comboBoxRuleType.Items.Add(RuleType.AVG);
            _comboBoxRuleType.Items.Add(RuleType.MAX);
            // The loop stops three short of Analysis.Count. An analysis is added only when
            // Analysis.IsGlobal accepts it, and each text appears only once even if two indices
            // map to the same text.
            for (int i = 0; i < Analysis.Count - 3; i++)
            {
                AnalysisType analysis = Analysis.GetAtGlobalIndex(i);
                if (Analysis.IsGlobal(analysis) && !_comboBoxAnalysis.Items.Contains(AnalysisConvert.ToString(analysis)))
                {
                    _comboBoxAnalysis.Items.Add(AnalysisConvert.ToString(analysis));
                }
            }
        }

        public void SetDialogParams(string name, RuleType ruleType, double criteria, AnalysisType analysis)
        {
            _textBoxName.Text = name;
            // Any value other than AVG selects MAX, so the list always has a selection after this
            // call.
            _comboBoxRuleType.SelectedItem = ruleType == RuleType.AVG ? RuleType.AVG : RuleType.MAX;
            // The value is clamped to the control's range, because NumericUpDown rejects values
            // outside it; with Maximum at 100, a criterion of 150 shows as 100, and a negative one
            // shows as the Minimum.
            _numericCriteria.Value = Math.Max(_numericCriteria.Minimum, Math.Min(_numericCriteria.Maximum, (decimal)criteria));
            string analysisText = AnalysisConvert.ToString(analysis);
            // An analysis that the constructor did not list, such as a non-global one, is added
            // here so it can be selected and is returned unchanged by GetAnalysis.
            if (!_comboBoxAnalysis.Items.Contains(analysisText))
            {
                _comboBoxAnalysis.Items.Add(analysisText);
            }
            _comboBoxAnalysis.SelectedItem = analysisText;
        }

        public string GetRuleName()
        {
            return _textBoxName.Text;
        }

        public RuleType GetRuleType()
        {
            // If nothing is selected, the rule is read as MAX.
            return _comboBoxRuleType.SelectedItem is RuleType ? (RuleType)_comboBoxRuleType.SelectedItem : RuleType.MAX;
        }

        public double GetCriteria()
        {
            return (double)_numericCriteria.Value;
        }

        public AnalysisType GetAnalysis()
        {
            return AnalysisConvert.ToEnum(_comboBoxAnalysis.SelectedItem as string ?? string.Empty);
        }

        private void InitializeComponent()
        {
            _labelName = new Label();
            _textBoxName = new TextBox();
            _labelRuleType = new Label();
            _comboBoxRuleType = new ComboBox();
            _labelCriteria = new Label();
            _numericCriteria = new NumericUpDown();
            _labelAnalysis = new Label();
            _comboBoxAnalysis = new ComboBox();
            _buttonOK = new Button();
            _buttonDelete = new Button();
            _buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)_numericCriteria).BeginInit();
            SuspendLayout();

            _labelName.Location = new System.Drawing.Point(12, 15);
            _labelName.Size = new System.Drawing.Size(90, 20);
            _labelName.Text = "Name";
            _textBoxName.Location = new System.Drawing.Point(108, 12);
            _textBoxName.Size = new System.Drawing.Size(200, 20);
            _textBoxName.Name = "_textBoxName";

            _labelRuleType.Location = new System.Drawing.Point(12, 45);
            _labelRuleType.Size = new System.Drawing.Size(90, 20);
            _labelRuleType.Text = "Rule";
            _comboBoxRuleType.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxRuleType.Location = new System.Drawing.Point(108, 42);
            _comboBoxRuleType.Size = new System.Drawing.Size(200, 21);
            _comboBoxRuleType.Name = "_comboBoxRuleType";

            _labelCriteria.Location = new System.Drawing.Point(12, 75);
            _labelCriteria.Size = new System.Drawing.Size(90, 20);
            _labelCriteria.Text = "Criteria";
            _numericCriteria.DecimalPlaces = 2;
            _numericCriteria.Increment = 0.1m;
            _numericCriteria.Maximum = 100m;
            _numericCriteria.Location = new System.Drawing.Point(108, 72);
            _numericCriteria.Size = new System.Drawing.Size(80, 20);
            _numericCriteria.Name = "_numericCriteria";

            _labelAnalysis.Location = new System.Drawing.Point(12, 105);
            _labelAnalysis.Size = new System.Drawing.Size(90, 20);
            _labelAnalysis.Text = "Analysis";
            _comboBoxAnalysis.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxAnalysis.Location = new System.Drawing.Point(108, 102);
            _comboBoxAnalysis.Size = new System.Drawing.Size(200, 21);
            _comboBoxAnalysis.Name = "_comboBoxAnalysis";

            _buttonOK.DialogResult = DialogResult.OK;
            _buttonOK.Location = new System.Drawing.Point(72, 140);
            _buttonOK.Size = new System.Drawing.Size(75, 23);
            _buttonOK.Text = "OK";
            _buttonDelete.DialogResult = DialogResult.Abort;
            _buttonDelete.Location = new System.Drawing.Point(153, 140);
            _buttonDelete.Size = new System.Drawing.Size(75, 23);
            _buttonDelete.Text = "Delete";
            _buttonCancel.DialogResult = DialogResult.Cancel;
            _buttonCancel.Location = new System.Drawing.Point(234, 140);
            _buttonCancel.Size = new System.Drawing.Size(75, 23);
            _buttonCancel.Text = "Cancel";

            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
            ClientSize = new System.Drawing.Size(321, 175);
            Controls.AddRange(new Control[] { _labelName, _textBoxName, _labelRuleType, _comboBoxRuleType, _labelCriteria, _numericCriteria,
                _labelAnalysis, _comboBoxAnalysis, _buttonOK, _buttonDelete, _buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Name = "RuleForm";
            ((System.ComponentModel.ISupportInitialize)_numericCriteria).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
