using System;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.DeviceCalibration;

namespace QUARORIO.CP.Dialogs.CaliContainers
{
    /// <summary>
    /// Rules page of the calibration set dialog: the calibration rules (the limits a calibration
    /// must meet, its maximum age, the undercoat) in a property editor. Edits go straight back to
    /// the calibration set; an imported set is only shown. RulesProperties is the rules object
    /// shown, which the dialog checks against the QUARORIO quality criteria.
    /// </summary>
    public class QuarorioCaliContainerRuleCtrl : UserControl
    {
        private readonly PropertyEditor _propertyEditor = new PropertyEditor();
        private ICaliContainerDialog _controller;
        private CalibrationRules _rules;

        public QuarorioCaliContainerRuleCtrl()
        {
            _propertyEditor.Dock = DockStyle.Fill;
            Controls.Add(_propertyEditor);
        }

        public CalibrationRules RulesProperties
        {
            get { return _rules; }
        }

        /// <summary>
        /// Shows the rules of the imported set when there is one, else those of the edited set;
        /// rules that cannot be read give the default rules. A new set gets the shown rules at
        /// once, so it never lacks rules.
        /// </summary>
        public void Init(ICaliContainerDialog controller, CaliContainer importedCaliContainer, bool isNewCaliContainer)
        {
            _controller = controller;
            CaliContainer source = importedCaliContainer ?? controller.Container;
            string ruleXml = string.Empty;
            string customizedRuleXml = string.Empty;
            if (source != null && !string.IsNullOrEmpty(source.CalibrationRules))
            {
                CalibrationRules.SplitXmlElement(source.CalibrationRules, out ruleXml, out customizedRuleXml);
            }
            _rules = (CalibrationRulesFactory.CreateEx(ruleXml, customizedRuleXml) ?? CalibrationRulesFactory.CreateEx()) as CalibrationRules;

            _propertyEditor.OnPropertyValueChanged -= PropertyEditor_OnPropertyValueChanged;
            _propertyEditor.PropertyObject = _rules;
            _propertyEditor.Enabled = importedCaliContainer == null;
            if (importedCaliContainer == null)
            {
                _propertyEditor.OnPropertyValueChanged += PropertyEditor_OnPropertyValueChanged;
                if (isNewCaliContainer)
                {
                    WriteRulesToContainer();
                }
            }
        }

        private void PropertyEditor_OnPropertyValueChanged(object sender, EventArgs e)
        {
            WriteRulesToContainer();
        }

        private void WriteRulesToContainer()
        {
            if (_rules == null || _controller.Container == null)
            {
                return;
            }
            string ruleXml;
            string customizedRuleXml;
            _rules.GetXml(out ruleXml, out customizedRuleXml);
            _controller.Container.SetCalibrationRulesXml(ruleXml, customizedRuleXml);
        }
    }
}
