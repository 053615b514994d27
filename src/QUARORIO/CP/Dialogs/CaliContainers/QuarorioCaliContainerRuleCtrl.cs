using System;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.DeviceCalibration;
using PropertyValueChangedEventArgs = QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs;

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
        private bool _isImported;
        private bool _lValueEditable = true;

        /// <summary>
        /// Raised after an edit of the rules has been written to the calibration set.
        /// </summary>
        public event EventHandler ParamsChanged;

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
        /// The undercoat printed under the calibration chart when the rules ask for one: a
        /// coating channel at the rules' undercoat intensity, whose ink the dialog still has to
        /// set (it falls back to white). Null when the rules use no undercoat.
        /// </summary>
        public IBackgroundChannels UnderCoatForCalibration
        {
            get
            {
                if (_rules == null || !_rules.UseUnderCoatMode)
                {
                    return null;
                }
                IBackgroundChannels underCoat = _controller.CPSystem.JobAccessor.CreateBackgroundChannels();
                underCoat.AddBackgroundChannel();
                underCoat.Intensity = _rules.UnderCoatIntensity;
                return underCoat;
            }
        }

        /// <summary>
        /// Writes the shown rules to the calibration set (an imported set is left as it is).
        /// </summary>
        public void UpdateController()
        {
            if (!_isImported)
            {
                WriteRulesToContainer();
            }
        }

        /// <summary>
        /// The L value limits (the rules named after delta L) can be switched off for editing, e.g.
        /// for profiles whose L values are fixed; an edit of one of them is then taken back.
        /// </summary>
        public void SetAbilityOfLValueEditCtrls(bool enable)
        {
            _lValueEditable = enable;
        }

        /// <summary>
        /// Shows the rules of the imported set when there is one, else those of the edited set;
        /// rules that cannot be read give the default rules. A new set gets the shown rules at
        /// once, so it never lacks rules.
        /// </summary>
        public void Init(ICaliContainerDialog controller, CaliContainer importedCaliContainer, bool isNewCaliContainer)
        {
            _controller = controller;
            _isImported = importedCaliContainer != null;
            CaliContainer source = importedCaliContainer ?? controller.Container;
            string ruleXml = string.Empty;
            string customizedRuleXml = string.Empty;
            if (source != null && !string.IsNullOrEmpty(source.CalibrationRules))
            {
                CalibrationRules.SplitXmlElement(source.CalibrationRules, out ruleXml, out customizedRuleXml);
            }
            _rules = (CalibrationRulesFactory.CreateEx(ruleXml, customizedRuleXml) ?? CalibrationRulesFactory.CreateEx()) as CalibrationRules;

            _propertyEditor.OnPropertyValueChangedDescriptive -= PropertyEditor_OnPropertyValueChanged;
            _propertyEditor.PropertyObject = _rules;
            _propertyEditor.Enabled = importedCaliContainer == null;
            if (importedCaliContainer == null)
            {
                _propertyEditor.OnPropertyValueChangedDescriptive += PropertyEditor_OnPropertyValueChanged;
                if (isNewCaliContainer)
                {
                    WriteRulesToContainer();
                }
            }
        }

        private void PropertyEditor_OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (!_lValueEditable && e.PropertyName != null && e.PropertyName.Contains("DeltaL"))
            {
                System.Reflection.PropertyInfo property = _rules.GetType().GetProperty(e.PropertyName);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(_rules, e.OldValue, null);
                    _propertyEditor.PropertyObject = _rules;
                }
                return;
            }

            WriteRulesToContainer();
            if (ParamsChanged != null)
            {
                ParamsChanged(this, EventArgs.Empty);
            }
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
