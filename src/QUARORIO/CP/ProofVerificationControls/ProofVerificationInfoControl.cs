/*
 * Shows the result of one proof verification: the strip, standard, device and measurement filter
 * of a proof element, a table of pass/fail rules read from the result XML, and buttons to preview
 * or print a report, print a label, or open the results in the gamut viewer. The constructor
 * stores its three inputs and then fills the control. InitData sets the gamut viewer button from
 * the connection check, and InitRulesPanel may then switch buttons off. Each click handler checks
 * its own settings again before calling the evaluation object, and reports a failure in a message
 * box and in the log.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BasicTools.Logging;
using QUARORIO.CP.GUIElements;
using QUARORIO.CP.Measurement;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Interfaces.QuarorioResult;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.ProofVerificationControls
{
    /// <summary>
    /// User control for a single verified proof. The three inputs are fixed at construction in
    /// readonly fields, so this control cannot be switched to another proof.
    /// </summary>
    public class ProofVerificationInfoControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Supplies the spooler, logo and gamut viewer settings, the database used for the filter
        /// lookup, and the evaluation object that builds reports and labels.
        /// </summary>
        private readonly ICPSystem _cpSystem;
        /// <summary>
        /// Proof element whose names fill the header labels. Its FrameId leads to the job, and its
        /// SettingsXml supplies the logo that is passed to the report preview.
        /// </summary>
        private readonly JobDetailsProofElement _jobDetailsProofElement;
        /// <summary>
        /// Raw result XML. GetFilterInfo, InitRulesPanel and the gamut viewer handler each parse it
        /// separately, and it is passed unchanged to the evaluation object for reports and labels.
        /// </summary>
        private readonly string _resultXml;

        /// <summary>
        /// Designer container that Dispose releases when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _buttonShowReport;
        private System.Windows.Forms.Label _labelProofStandardStatic;
        private System.Windows.Forms.Label _labelControlStripStatic;
        private System.Windows.Forms.Label _labelProofStandard;
        private System.Windows.Forms.Label _labelControlStrip;
        /// <summary>
        /// Grid with four columns: rule name, criteria text, measured value and pass/fail icon. Row
        /// 0 is the average rule, row 1 the maximum or quantile rule, and rows 3 to 8 the up to six
        /// extra rules. Row 2 holds no control.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRules;
        private System.Windows.Forms.Label labelRuleValueAverage;
        private System.Windows.Forms.Label labelRuleAverage;
        private System.Windows.Forms.Label labelRuleNameAverage;
        private System.Windows.Forms.Label labelRuleNameMaximum;
        private System.Windows.Forms.Label labelRuleNameRule1;
        private System.Windows.Forms.Label labelRuleNameRule2;
        private System.Windows.Forms.Label labelRuleNameRule3;
        private System.Windows.Forms.Label labelRuleMaximum;
        private System.Windows.Forms.Label labelRule1;
        private System.Windows.Forms.Label labelRule2;
        private System.Windows.Forms.Label labelRule3;
        private System.Windows.Forms.Label labelRuleNameRule4;
        private System.Windows.Forms.Label labelRuleNameRule5;
        private System.Windows.Forms.Label labelRuleNameRule6;
        private System.Windows.Forms.Label labelRule4;
        private System.Windows.Forms.Label labelRule5;
        private System.Windows.Forms.Label labelRule6;
        private System.Windows.Forms.Label labelRuleValueMaximum;
        private System.Windows.Forms.Label labelRuleValueRule1;
        private System.Windows.Forms.Label labelRuleValueRule2;
        private System.Windows.Forms.Label labelRuleValueRule3;
        private System.Windows.Forms.Label labelRuleValueRule4;
        private System.Windows.Forms.Label labelRuleValueRule5;
        private System.Windows.Forms.Label labelRuleValueRule6;
        /// <summary>
        /// These icon boxes receive the passed or failed image chosen in InitRulesPanel. They stay
        /// empty where a row is not evaluated.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxRuleAverage;
        private System.Windows.Forms.PictureBox pictureBoxRuleMaximum;
        private System.Windows.Forms.PictureBox pictureBoxRule1;
        private System.Windows.Forms.PictureBox pictureBoxRule2;
        private System.Windows.Forms.PictureBox pictureBoxRule3;
        private System.Windows.Forms.PictureBox pictureBoxRule4;
        private System.Windows.Forms.PictureBox pictureBoxRule5;
        private System.Windows.Forms.PictureBox pictureBoxRule6;
        /// <summary>
        /// Red label shown in place of the rules table when the result carries its own error or
        /// could not be read.
        /// </summary>
        private System.Windows.Forms.Label _labelRulesErrorMessage;
        private System.Windows.Forms.Button _buttonPrintReport;
        private System.Windows.Forms.Button _buttonPrintLabel;
        private System.Windows.Forms.Label _labelMDStatic;
        private System.Windows.Forms.Label _labelMD;
        /// <summary>
        /// Enabled only while the gamut viewer connection check succeeds. InitRulesPanel can also
        /// turn it off for error results, calibration verifications or a failed read.
        /// </summary>
        private System.Windows.Forms.Button _btnViewResultsGamutViewer;
        private System.Windows.Forms.Label _lblFilter;
        private System.Windows.Forms.Label _labelMDFilterStatic;

        #endregion

        #region Constructors

        public ProofVerificationInfoControl(ICPSystem cpSystem, JobDetailsProofElement jobDetailsProofElement, string resultXml)
        {
            // This has to come first, because InitData writes to labels and buttons that exist
            // only after InitializeComponent has created them.
            InitializeComponent();

            _cpSystem = cpSystem;
            _jobDetailsProofElement = jobDetailsProofElement;
            _resultXml = resultXml;

            // The fields are assigned before this call because every step of InitData reads them.
            InitData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the header labels, then sets the gamut viewer button, then builds the rules table.
        /// InitRulesPanel runs last so that its choice to disable buttons overrides the state set
        /// here.
        /// </summary>
        private void InitData()
        {
            _labelControlStrip.Text = _jobDetailsProofElement.StripName;
            _labelProofStandard.Text = _jobDetailsProofElement.StandardName;
            _labelMD.Text = _jobDetailsProofElement.DeviceName;
            // Exceptions inside GetFilterInfo are caught, so an unreadable result only shows "-"
            // here.
            _lblFilter.Text = GetFilterInfo();

            //disable gamut view button if gamut connection is not present
            _btnViewResultsGamutViewer.Enabled = _cpSystem.GamutViewerSettings.CheckGamutConnection();
            // Keeps the gamut viewer button in step with later changes to the viewer application
            // path.
            _cpSystem.GamutViewerSettings.GamutViewerApplicationPathChanged += GamutViewerSettings_GamutViewerApplicationPathChanged;

            InitRulesPanel();
        }

        /// <summary>
        /// Returns the measurement filter as text, or "-". The filter is taken only when five
        /// conditions hold: the frame maps to a job id, the job lookup succeeds, the result XML has
        /// a ProofControlData/Measurement node, loading that node gives no error message, and a job
        /// object came back. Any exception, for example from malformed XML, is logged and also
        /// yields "-".
        /// </summary>
        private string GetFilterInfo()
        {
            string filter = "-";
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(_resultXml);
                Guid jobId = Guid.Empty;
                // The job id is looked up from the proof element's frame. Without a match, the
                // method keeps the default "-".
                if (_cpSystem.SystemDB.DBGUI.GetJobIdFromFrame(_jobDetailsProofElement.FrameId, out jobId))
                {
                    QUARORIO.Caching.Interfaces.IJob job;
                    IQuarorioResult result = _cpSystem.SystemDB.Entities.GetJob(jobId, out job);

                    XmlNode measurementProofControlDataNode = xml.SelectSingleNode("ProofControlData/Measurement");
                    if (measurementProofControlDataNode != null && result.Succeeded)
                    {
                        MeasurementProofControlWrapper proofControlMeasurement = new MeasurementProofControlWrapper();
                        string errorMessage;
                        // Only the Measurement node's own XML is handed to the wrapper, not the
                        // whole result document.
                        proofControlMeasurement.LoadFromXml(measurementProofControlDataNode.OuterXml, out errorMessage);
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            if (job != null)
                                filter = proofControlMeasurement.MeasurementParams.Filter.ToString();
                            else
                                Logging.Log(errorMessage);
                        }
                    }
                }

                return filter;
            }
            catch (Exception exception)
            {
                // The exception is logged and the placeholder returned, so the label shows "-"
                // instead of the control failing to build.
                Logging.LogException(exception);
                return "-";
            }
        }

        /// <summary>
        /// Runs the connection check again whenever the viewer path setting changes. It looks only
        /// at the connection, not at the result state that InitRulesPanel used.
        /// </summary>
        private void GamutViewerSettings_GamutViewerApplicationPathChanged(object sender, EventArgs e)
        {
            _btnViewResultsGamutViewer.Enabled = _cpSystem.GamutViewerSettings.CheckGamutConnection();
        }

        /// <summary>
        /// Fills the rules table from the result XML and ends in one of three states: the result's
        /// own error message is shown, the table is filled, or a generic misconfiguration message
        /// is shown. The two flags tell these apart after the try block ends.
        /// </summary>
        private void InitRulesPanel()
        {
            // The flag shows weather we were able to read the results xml
            bool resultXmlReadSuccess = false;
            // Set when the result's own error message is already shown, so the generic message at
            // the end does not replace it.
            bool displayStripSetupErrorMessage = false;

            try
            {
                // Get the result object
                ProofControlResult proofControlResult = ProofControlResult.Create(_resultXml);

                // Show error message if any has occurred
                if (!string.IsNullOrEmpty(proofControlResult.ErrorMessage))
                {
                    // An error result gives nothing to report, label or view, so all four action
                    // buttons are disabled.
                    _buttonShowReport.Enabled = false;
                    _buttonPrintLabel.Enabled = false;
                    _buttonPrintReport.Enabled = false;
                    _btnViewResultsGamutViewer.Enabled = false;

                    tableLayoutPanelRules.Visible = false;
                    _labelRulesErrorMessage.Visible = true;
                    _labelRulesErrorMessage.Text = proofControlResult.ErrorMessage;

                    displayStripSetupErrorMessage = true;
                }
                else
                {
                    //check if we can print the label
                    _buttonPrintLabel.Enabled = !string.Equals(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler, Resources.ProofControlSettings_Spooler_None,
                                                               StringComparison.InvariantCultureIgnoreCase);
                    // Label printing stays enabled only when the label spooler setting is not the
                    // localized "None" entry, compared case-insensitively. A calibration
                    // verification result then turns off label printing and the gamut viewer
                    // regardless of that setting.
                    if (_cpSystem.ProofControlEvaluationObject.IsCalibrationVerification(_resultXml))
                    {
                        _buttonPrintLabel.Enabled = false;
                        _btnViewResultsGamutViewer.Enabled = false;
                    }

                    //check if we can print
                    _buttonPrintReport.Enabled = !string.Equals(_cpSystem.ProofControlReportSettings.ReportPrintingSpooler, Resources.ProofControlSettings_Spooler_None,
                                                                StringComparison.InvariantCultureIgnoreCase);

                    //set up rules properties only if a standard is already set
                    if (proofControlResult.StandardAnalysis != null)
                    {
                        // The average criteria text and icon are set only when a standard analysis
                        // exists. Without one, the criteria cell keeps its designer text and gets
                        // no icon, but the measured value below is still filled.
                        labelRuleAverage.Text = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ProofControlVerification_AverageRule, ProofControlResult.GetCorrectDeltaSign(
                                                                  proofControlResult.StandardAnalysis), proofControlResult.AverageCriteriaString);

                        // The rule passes when the average does not exceed the criterion. With a
                        // criterion of 3.00, a result of 3.00 passes and 3.01 fails.
                        pictureBoxRuleAverage.Image = proofControlResult.AverageCriteria < proofControlResult.AverageResult
                                                          ? QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconFailed
                                                          : QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconPassed;

                    }

                    // "F" formats fixed-point with the current culture's default decimal count.
                    // For example, 2.5 shows as "2.50" where that default is two.
                    labelRuleValueAverage.Text = proofControlResult.AverageResult.ToString("F");

                    // The quantile and strip-type checks read raw nodes, so the XML is also loaded
                    // as a document here.
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(_resultXml);
                    XmlNode quantileNode = xml.SelectSingleNode("ProofControlData/Standard/Quantile");
                    // When the standard defines a quantile, the maximum row is reused for it, and
                    // the quantile name, rule text and result replace the maximum ones.
                    if (quantileNode != null)
                    {
                        labelRuleNameMaximum.Text = QUARORIO.Localized.Resources.Properties.Resources.ProofControlVerification_QuantileText;
                        labelRuleMaximum.Text = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ProofControlVerification_QuantileRule, 
                                                                      proofControlResult.QuantileCriteriaString, ProofControlResult.GetCorrectDeltaSign(proofControlResult.StandardAnalysis), proofControlResult.MaximumCriteriaString);
                        labelRuleValueMaximum.Text = proofControlResult.QuantileResult.ToString("F");

                        // The quantile result is compared with the maximum criterion. It fails
                        // only when strictly greater, so equal values pass.
                        pictureBoxRuleMaximum.Image = proofControlResult.QuantileResult > proofControlResult.MaximumCriteria
                                                          ? QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconFailed
                                                          : QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconPassed;
                    }
                    else
                    {
                        //set up rules properties only if a standard is already set
                        if (proofControlResult.StandardAnalysis != null)
                        {
                            // Without a quantile, the row shows the plain maximum rule, again only
                            // when a standard analysis exists.
                            labelRuleMaximum.Text = String.Format(QUARORIO.Localized.Resources.Properties.Resources.ProofControlVerification_MaximumRule,
                                                                      ProofControlResult.GetCorrectDeltaSign(proofControlResult.StandardAnalysis), proofControlResult.MaximumCriteriaString);

                            // Fails when the maximum result is strictly above the criterion. With
                            // a criterion of 6.00, a result of 6.20 fails and 6.00 passes.
                            pictureBoxRuleMaximum.Image = proofControlResult.MaximumCriteria < proofControlResult.MaximumResult
                                                              ? QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconFailed
                                                              : QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconPassed;
                        }

                        labelRuleValueMaximum.Text = proofControlResult.MaximumResult.ToString("F");
                    }

                    // Multi Color Strip
                    XmlNode stripTypeNode = xml.SelectSingleNode("ProofControlData/Measurement/AdditionalInfo/MultiColorStripChannels/StripType");
                    // Multi-color strips get no report, so both the preview and the print report
                    // buttons are turned off. The match on "multiColor" is exact and
                    // case-sensitive.
                    if (stripTypeNode != null && stripTypeNode.InnerText == "multiColor")
                    {
                        _buttonShowReport.Enabled = false;
                        _buttonPrintReport.Enabled = false;
                    }

                    // The xml was read successfully
                    resultXmlReadSuccess = true;

                    // The read counts as successful before this loop starts. If a rule then fails
                    // to parse, the exception is logged, the partly filled table stays visible and
                    // no error text is shown. Only six rows exist, so a seventh or later rule
                    // matches no case and is skipped.
                    if (proofControlResult.Rules.Length > 0)
                    {
                        // The rules array will only have values if a standard was selected
                        for (int i = 0; i < proofControlResult.Rules.Length; i++)
                        {
                            ProofControlResult.ProofControlRule rule = proofControlResult.Rules[i];

                            // Set the image based on "passed" value to display "passed" or "failed" icon for each rule 
                            Image image = rule.Passed ? QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconPassed : QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconFailed;
                            // Index i goes to table row i + 3: i = 0 fills the Rule1 labels in row
                            // 3, and i = 5 fills the Rule6 labels in row 8.
                            switch (i)
                            {
                                case 0:
                                    // Set the rule type
                                    labelRuleNameRule1.Text = rule.RuleName;

                                    // Set the rule value and criteria string
                                    labelRule1.Text = GetRuleCriteria(rule);
                                    labelRuleValueRule1.Text = XmlConvert.ToDouble(rule.RuleResult).ToString("F");
                                    pictureBoxRule1.Image = image;
                                    break;
                                case 1:
                                    // Set the rule type
                                    labelRuleNameRule2.Text = rule.RuleName;

                                    // Set the rule value and criteria string
                                    labelRule2.Text = GetRuleCriteria(rule);
                                    labelRuleValueRule2.Text = XmlConvert.ToDouble(rule.RuleResult).ToString("F");
                                    pictureBoxRule2.Image = image;
                                    break;
                                case 2:

                                    // Set the rule type
                                    labelRuleNameRule3.Text = rule.RuleName;

                                    // Set the rule value and criteria string
                                    labelRule3.Text = GetRuleCriteria(rule);
                                    labelRuleValueRule3.Text = XmlConvert.ToDouble(rule.RuleResult).ToString("F");
                                    pictureBoxRule3.Image = image;
                                    break;
                                case 3:

                                    // Set the rule type
                                    labelRuleNameRule4.Text = rule.RuleName;

                                    // Set the rule value and criteria strings
                                    labelRule4.Text = GetRuleCriteria(rule);
                                    labelRuleValueRule4.Text = XmlConvert.ToDouble(rule.RuleResult).ToString("F");
                                    pictureBoxRule4.Image = image;
                                    break;
                                case 4:

                                    // Set the rule type
                                    labelRuleNameRule5.Text = rule.RuleName;

                                    // Set the rule value and criteria string
                                    labelRule5.Text = GetRuleCriteria(rule);
                                    labelRuleValueRule5.Text = XmlConvert.ToDouble(rule.RuleResult).ToString("F");
                                    pictureBoxRule5.Image = image;
                                    break;
                                case 5:

                                    // Set the rule type
                                    labelRuleNameRule6.Text = rule.RuleName;

                                    // Set the rule value and criteria string
                                    labelRule6.Text = GetRuleCriteria(rule);
                                    labelRuleValueRule6.Text = XmlConvert.ToDouble(rule.RuleResult).ToString("F");
                                    pictureBoxRule6.Image = image;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception from the block above ends up here. What follows depends on
                // whether the success flag was already set when the exception was thrown.
                Logging.LogException(exception);
            }

            // If we were unable to read the result xml, hide the rules table and show 
            // an error message telling the User that ProofControl is misconfigured
            if (!resultXmlReadSuccess && !displayStripSetupErrorMessage)
            {
                // This path disables the preview and gamut viewer buttons. The print buttons keep
                // whatever state they had been given before the failure.
                _buttonShowReport.Enabled = false;
                _btnViewResultsGamutViewer.Enabled = false;

                tableLayoutPanelRules.Visible = false;
                _labelRulesErrorMessage.Visible = true;
                // The placeholder in the localized message is filled with the literal
                // "ProofControl".
                _labelRulesErrorMessage.Text = string.Format(Resources.ColorProof_ProofVerificationInfoControl_RulesReading_ErrorMessage, "ProofControl");
            }
        }

        /// <summary>
        /// Builds the criteria text for an extra rule. RuleType is matched case-insensitively
        /// against the AVG and MAX enum names, so "avg" or "Max" also match. Any other type leaves
        /// the format empty, and the method returns an empty string. The delta sign comes from the
        /// rule's own analysis, and the criterion string is inserted as given.
        /// </summary>
        private string GetRuleCriteria(ProofControlResult.ProofControlRule rule)
        {
            // Initialize the criteria string
            string stringCriteria = string.Empty;

            // Initialize text
            string finalText = string.Empty;

            // Set the correct text to display for average rule
            if (rule.RuleType.ToLower() == RuleType.AVG.ToString().ToLower())
                finalText = QUARORIO.Localized.Resources.Properties.Resources.ProofControlVerification_AverageRule;

            // Set the correct text to display for maximum rule
            else if (rule.RuleType.ToLower() == RuleType.MAX.ToString().ToLower())
                finalText = QUARORIO.Localized.Resources.Properties.Resources.ProofControlVerification_MaximumRule;

            // Set the rule type
            stringCriteria = String.Format(finalText, ProofControlResult.GetCorrectDeltaSign(rule.RuleAnalysis), rule.RuleCriteria);

            // Return the generated criteria string
            return stringCriteria;
        }

        /// <summary>
        /// When disposing is true, releases the designer container; the base class then disposes
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens a modal report preview. The report logo setting must be non-empty and name an
        /// existing file, but the logo passed to the preview is read from the DirectLabelLogo node
        /// of the proof element's settings XML. Bad settings XML or a missing node throws, and the
        /// catch turns that into the creation error message without building a preview.
        /// </summary>
        private void _buttonShowReport_Click(object sender, EventArgs e)
        {
            bool reportLogoImageSet = false;
            string logo = string.Empty;

            //check for logo
            if (string.IsNullOrEmpty(_cpSystem.ProofControlReportSettings.ReportPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
            // File.Exists also returns false for a path the process cannot access, which shows the
            // same "does not exist" message.
            if (!File.Exists(_cpSystem.ProofControlReportSettings.ReportPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist,
                                                    _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // Load the XML
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(_jobDetailsProofElement.SettingsXml);
                XmlNode directLabelLogoNode = xmlDocument.SelectSingleNode("ProofControlAddOnSettings/DirectLabelLogo");
                // If the node is missing, reading InnerText throws, and the catch below reports it
                // as a report creation error.
                logo = directLabelLogoNode.InnerText;

                // The report logo was set
                reportLogoImageSet = true;
            }
            catch (Exception directLabelLogoException)
            {
                MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Logging.LogException(directLabelLogoException);
            }

            // Only continue if the logo was set
            if (reportLogoImageSet)
            {
                // Track the event
                _cpSystem.Revulytics.TrackEvent(EventGroup.Usage,EventName.CONTROLPROOF_RESULTS_SHOW_REPORT);

                // Start the creation of the preview
                string previewFile;
                string message;
                // Usage is tracked just before this call, so it is recorded whether or not the
                // preview is built. On success the out value holds the preview file path; on
                // failure the out message is logged.
                if (_cpSystem.ProofControlEvaluationObject.CreateReportPreview(_resultXml, logo, out previewFile, out message))
                {
                    ReportPreview reportForm = new ReportPreview(_cpSystem, previewFile);
                    // ShowDialog blocks until the preview window closes, so the preview files are
                    // removed only after the user is done with them.
                    reportForm.ShowDialog();

                    //delete the temporary image
                    try
                    {
                        // Deletes the whole directory that holds the preview file, recursively,
                        // not just the file. A failure here is only logged.
                        Directory.Delete(Path.GetDirectoryName(previewFile), true);
                        
                    }
                    catch (Exception)
                    {
                        Logging.LogMessage(String.Format("{0}: {1}: {2}", GetType(), "_Cleaning up preview error: ", message));
                    }
                }
                // Show and log the error if the creation of the preview fails
                else
                {
                    MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError,
                                    _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logging.LogMessage(String.Format("{0}: {1}: {2}", GetType(), "_buttonShowReport_Click", message));
                }
            }
        }

        /// <summary>
        /// Prints the report straight to the configured report spooler. Three checks run in order:
        /// the spooler is installed, the logo path is set, and the logo file exists. The first
        /// check that fails shows its message and stops. Usage is tracked only after all checks
        /// pass; the evaluation object then prints with the report logo and spooler from the
        /// settings.
        /// </summary>
        private void _buttonPrintReport_Click(object sender, EventArgs e)
        {
            string message;

            //check for a existing printer
            if (!SpoolerExist(_cpSystem.ProofControlReportSettings.ReportPrintingSpooler))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist,
                                                    _cpSystem.ProofControlReportSettings.ReportPrintingSpooler,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
            //check if logoistaion exist and is readable
            if (string.IsNullOrEmpty(_cpSystem.ProofControlReportSettings.ReportPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);


                return;
            }

            if (!File.Exists(_cpSystem.ProofControlReportSettings.ReportPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist,
                                                    _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // Track the event
            _cpSystem.Revulytics.TrackEvent(EventGroup.Usage,EventName.CONTROLPROOF_RESULTS_PRINT_REPORT);
            // On failure, the out message goes to the log while the user sees only a general
            // printing error.
            if (!_cpSystem.ProofControlEvaluationObject.PrintReport(_resultXml, _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage,
                                                                    _cpSystem.ProofControlReportSettings.ReportPrintingSpooler, out message))
            {
                MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_PrintReport_ReportPrintingError,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logging.LogMessage(String.Format("{0}: {1}: {2}", GetType(), "_buttonPrintReport_Click", message));
            }
        }

        /// <summary>
        /// Runs the same three checks as report printing, but against the label spooler and label
        /// logo settings, and tracks no usage event. The evaluation object then prints the label
        /// from the same result XML.
        /// </summary>
        private void _buttonPrintLabel_Click(object sender, EventArgs e)
        {
            string message;

            //check for a existing printer
            if (!SpoolerExist(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist,
                                                    _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            //check if logoistaion exist and is readable
            if (string.IsNullOrEmpty(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage))
            {

                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_LabelLogoImageNotSet,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            if (!File.Exists(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_LabelLogoImageDoesNotExist,
                                                    _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage,
                                                    Environment.NewLine,
                                                    Resources.ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            if (!_cpSystem.ProofControlEvaluationObject.PrintLabel(_resultXml, _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage,
                                                                   _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler, out message))
            {
                MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_PrintLabel_LabelPrintingError,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logging.LogMessage(String.Format("{0}: {1}: {2}", GetType(), "_buttonPrintLabel_Click", message));
            }
        }

        /// <summary>
        /// Saves the result XML to a temporary file and starts the gamut viewer on it. Nothing
        /// happens if the connection check fails at click time, even when the button was enabled
        /// earlier.
        /// </summary>
        private void _btnViewResultsGamutViewer_Click(object sender, EventArgs e)
        {
            if (_cpSystem.GamutViewerSettings.CheckGamutConnection())
            {
                //create XML
                XmlDocument resultsXml = new XmlDocument();
                resultsXml.LoadXml(_resultXml);

                // Set job name to use when saving temp gamut file.
                string jobName = string.Empty;
                // A missing JobName node leaves the name empty, so the file name then starts with
                // the hyphen.
                XmlNode jobNameNode = resultsXml.SelectSingleNode("ProofControlData/Measurement/JobName");
                if (jobNameNode != null)
                {
                    jobName = jobNameNode.InnerText;
                }
                // GetTempPath ends with a directory separator, so plain concatenation forms the
                // folder path. This folder is not created here, and Save needs it to exist.
                string tempFolder = Path.GetTempPath() + "QUARORIO_Temp\\";

                string frameName = _jobDetailsProofElement != null ? _jobDetailsProofElement.FrameName : string.Empty;
                // Example: job "A" and frame "F1" give "<temp>\QUARORIO_Temp\A-F1.xml.tmp". A
                // later click for the same job and frame overwrites that file.
                string xmlPath = string.Format("{0}{1}-{2}.xml.tmp", tempFolder, jobName, frameName);

                // Writes the whole result document unchanged, overwriting any earlier file for the
                // same job and frame.
                resultsXml.Save(xmlPath);

                if (!string.IsNullOrEmpty(xmlPath))
                {
                    _cpSystem.GamutViewerSettings.StartGamutViewerApp(xmlPath, true, true);
                }
            }
        }

        /// <summary>
        /// Reports whether an installed printer has exactly this name, compared case-sensitively
        /// with invariant culture rules. If the printer list cannot be read, the error is logged
        /// and false is returned, so callers show the spooler-missing message.
        /// </summary>
        private static bool SpoolerExist(string spooler)
        {
            bool ret = false;
            try
            {
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                {
                    if (string.Equals(printerName, spooler, StringComparison.InvariantCulture))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogMessage(String.Format("{0}: {1}: {2}", "ProofVerificationInfoControl", "SpoolerExist", "Spooler list can't be loaded (e.g. service is not started). Inner message: " + ex.Message));
            }
            return ret;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout. It creates every control, applies the localized resource values
        /// for position, size and text, and places the rule controls into table cells given as
        /// column then row. The click handlers of all four buttons are wired here, so a renamed
        /// handler must be renamed in both places.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProofVerificationInfoControl));
            this._buttonShowReport = new System.Windows.Forms.Button();
            this._labelProofStandardStatic = new System.Windows.Forms.Label();
            this._labelControlStripStatic = new System.Windows.Forms.Label();
            this._labelProofStandard = new System.Windows.Forms.Label();
            this._labelControlStrip = new System.Windows.Forms.Label();
            this.tableLayoutPanelRules = new System.Windows.Forms.TableLayoutPanel();
            this.labelRuleValueAverage = new System.Windows.Forms.Label();
            this.labelRuleAverage = new System.Windows.Forms.Label();
            this.labelRuleNameAverage = new System.Windows.Forms.Label();
            this.labelRuleNameMaximum = new System.Windows.Forms.Label();
            this.labelRuleNameRule1 = new System.Windows.Forms.Label();
            this.labelRuleNameRule2 = new System.Windows.Forms.Label();
            this.labelRuleNameRule3 = new System.Windows.Forms.Label();
            this.labelRuleMaximum = new System.Windows.Forms.Label();
            this.labelRule1 = new System.Windows.Forms.Label();
            this.labelRule2 = new System.Windows.Forms.Label();
            this.labelRule3 = new System.Windows.Forms.Label();
            this.labelRuleNameRule4 = new System.Windows.Forms.Label();
            this.labelRuleNameRule5 = new System.Windows.Forms.Label();
            this.labelRuleNameRule6 = new System.Windows.Forms.Label();
            this.labelRule4 = new System.Windows.Forms.Label();
            this.labelRule5 = new System.Windows.Forms.Label();
            this.labelRule6 = new System.Windows.Forms.Label();
            this.labelRuleValueMaximum = new System.Windows.Forms.Label();
            this.labelRuleValueRule1 = new System.Windows.Forms.Label();
            this.labelRuleValueRule2 = new System.Windows.Forms.Label();
            this.labelRuleValueRule3 = new System.Windows.Forms.Label();
            this.labelRuleValueRule4 = new System.Windows.Forms.Label();
            this.labelRuleValueRule5 = new System.Windows.Forms.Label();
            this.labelRuleValueRule6 = new System.Windows.Forms.Label();
            this.pictureBoxRuleAverage = new System.Windows.Forms.PictureBox();
            this.pictureBoxRuleMaximum = new System.Windows.Forms.PictureBox();
            this.pictureBoxRule1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxRule2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxRule3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxRule4 = new System.Windows.Forms.PictureBox();
            this.pictureBoxRule5 = new System.Windows.Forms.PictureBox();
            this.pictureBoxRule6 = new System.Windows.Forms.PictureBox();
            this._labelRulesErrorMessage = new System.Windows.Forms.Label();
            this._buttonPrintReport = new System.Windows.Forms.Button();
            this._buttonPrintLabel = new System.Windows.Forms.Button();
            this._labelMDStatic = new System.Windows.Forms.Label();
            this._labelMD = new System.Windows.Forms.Label();
            this._btnViewResultsGamutViewer = new System.Windows.Forms.Button();
            this._lblFilter = new System.Windows.Forms.Label();
            this._labelMDFilterStatic = new System.Windows.Forms.Label();
            this.tableLayoutPanelRules.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRuleAverage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRuleMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule6)).BeginInit();
            this.SuspendLayout();
            // 
            // _buttonShowReport
            // 
            resources.ApplyResources(this._buttonShowReport, "_buttonShowReport");
            this._buttonShowReport.Name = "_buttonShowReport";
            this._buttonShowReport.UseVisualStyleBackColor = true;
            this._buttonShowReport.Click += new System.EventHandler(this._buttonShowReport_Click);
            // 
            // _labelProofStandardStatic
            // 
            resources.ApplyResources(this._labelProofStandardStatic, "_labelProofStandardStatic");
            this._labelProofStandardStatic.Name = "_labelProofStandardStatic";
            // 
            // _labelControlStripStatic
            // 
            resources.ApplyResources(this._labelControlStripStatic, "_labelControlStripStatic");
            this._labelControlStripStatic.Name = "_labelControlStripStatic";
            // 
            // _labelProofStandard
            // 
            resources.ApplyResources(this._labelProofStandard, "_labelProofStandard");
            this._labelProofStandard.AutoEllipsis = true;
            this._labelProofStandard.Name = "_labelProofStandard";
            // 
            // _labelControlStrip
            // 
            resources.ApplyResources(this._labelControlStrip, "_labelControlStrip");
            this._labelControlStrip.AutoEllipsis = true;
            this._labelControlStrip.Name = "_labelControlStrip";
            // 
            // tableLayoutPanelRules
            // 
            resources.ApplyResources(this.tableLayoutPanelRules, "tableLayoutPanelRules");
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueAverage, 2, 0);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleAverage, 1, 0);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameAverage, 0, 0);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameMaximum, 0, 1);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameRule1, 0, 3);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameRule2, 0, 4);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameRule3, 0, 5);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleMaximum, 1, 1);
            this.tableLayoutPanelRules.Controls.Add(this.labelRule1, 1, 3);
            this.tableLayoutPanelRules.Controls.Add(this.labelRule2, 1, 4);
            this.tableLayoutPanelRules.Controls.Add(this.labelRule3, 1, 5);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameRule4, 0, 6);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameRule5, 0, 7);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleNameRule6, 0, 8);
            this.tableLayoutPanelRules.Controls.Add(this.labelRule4, 1, 6);
            this.tableLayoutPanelRules.Controls.Add(this.labelRule5, 1, 7);
            this.tableLayoutPanelRules.Controls.Add(this.labelRule6, 1, 8);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueMaximum, 2, 1);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueRule1, 2, 3);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueRule2, 2, 4);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueRule3, 2, 5);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueRule4, 2, 6);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueRule5, 2, 7);
            this.tableLayoutPanelRules.Controls.Add(this.labelRuleValueRule6, 2, 8);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRuleAverage, 3, 0);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRuleMaximum, 3, 1);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRule1, 3, 3);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRule2, 3, 4);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRule3, 3, 5);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRule4, 3, 6);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRule5, 3, 7);
            this.tableLayoutPanelRules.Controls.Add(this.pictureBoxRule6, 3, 8);
            this.tableLayoutPanelRules.Name = "tableLayoutPanelRules";
            // 
            // labelRuleValueAverage
            // 
            this.labelRuleValueAverage.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueAverage, "labelRuleValueAverage");
            this.labelRuleValueAverage.Name = "labelRuleValueAverage";
            // 
            // labelRuleAverage
            // 
            this.labelRuleAverage.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleAverage, "labelRuleAverage");
            this.labelRuleAverage.Name = "labelRuleAverage";
            // 
            // labelRuleNameAverage
            // 
            this.labelRuleNameAverage.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameAverage, "labelRuleNameAverage");
            this.labelRuleNameAverage.Name = "labelRuleNameAverage";
            // 
            // labelRuleNameMaximum
            // 
            this.labelRuleNameMaximum.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameMaximum, "labelRuleNameMaximum");
            this.labelRuleNameMaximum.Name = "labelRuleNameMaximum";
            // 
            // labelRuleNameRule1
            // 
            this.labelRuleNameRule1.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameRule1, "labelRuleNameRule1");
            this.labelRuleNameRule1.Name = "labelRuleNameRule1";
            // 
            // labelRuleNameRule2
            // 
            this.labelRuleNameRule2.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameRule2, "labelRuleNameRule2");
            this.labelRuleNameRule2.Name = "labelRuleNameRule2";
            // 
            // labelRuleNameRule3
            // 
            this.labelRuleNameRule3.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameRule3, "labelRuleNameRule3");
            this.labelRuleNameRule3.Name = "labelRuleNameRule3";
            // 
            // labelRuleMaximum
            // 
            this.labelRuleMaximum.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleMaximum, "labelRuleMaximum");
            this.labelRuleMaximum.Name = "labelRuleMaximum";
            // 
            // labelRule1
            // 
            this.labelRule1.AutoEllipsis = true;
            resources.ApplyResources(this.labelRule1, "labelRule1");
            this.labelRule1.Name = "labelRule1";
            // 
            // labelRule2
            // 
            this.labelRule2.AutoEllipsis = true;
            resources.ApplyResources(this.labelRule2, "labelRule2");
            this.labelRule2.Name = "labelRule2";
            // 
            // labelRule3
            // 
            this.labelRule3.AutoEllipsis = true;
            resources.ApplyResources(this.labelRule3, "labelRule3");
            this.labelRule3.Name = "labelRule3";
            // 
            // labelRuleNameRule4
            // 
            this.labelRuleNameRule4.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameRule4, "labelRuleNameRule4");
            this.labelRuleNameRule4.Name = "labelRuleNameRule4";
            // 
            // labelRuleNameRule5
            // 
            this.labelRuleNameRule5.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameRule5, "labelRuleNameRule5");
            this.labelRuleNameRule5.Name = "labelRuleNameRule5";
            // 
            // labelRuleNameRule6
            // 
            this.labelRuleNameRule6.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleNameRule6, "labelRuleNameRule6");
            this.labelRuleNameRule6.Name = "labelRuleNameRule6";
            // 
            // labelRule4
            // 
            this.labelRule4.AutoEllipsis = true;
            resources.ApplyResources(this.labelRule4, "labelRule4");
            this.labelRule4.Name = "labelRule4";
            // 
            // labelRule5
            // 
            this.labelRule5.AutoEllipsis = true;
            resources.ApplyResources(this.labelRule5, "labelRule5");
            this.labelRule5.Name = "labelRule5";
            // 
            // labelRule6
            // 
            this.labelRule6.AutoEllipsis = true;
            resources.ApplyResources(this.labelRule6, "labelRule6");
            this.labelRule6.Name = "labelRule6";
            // 
            // labelRuleValueMaximum
            // 
            this.labelRuleValueMaximum.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueMaximum, "labelRuleValueMaximum");
            this.labelRuleValueMaximum.Name = "labelRuleValueMaximum";
            // 
            // labelRuleValueRule1
            // 
            this.labelRuleValueRule1.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueRule1, "labelRuleValueRule1");
            this.labelRuleValueRule1.Name = "labelRuleValueRule1";
            // 
            // labelRuleValueRule2
            // 
            this.labelRuleValueRule2.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueRule2, "labelRuleValueRule2");
            this.labelRuleValueRule2.Name = "labelRuleValueRule2";
            // 
            // labelRuleValueRule3
            // 
            this.labelRuleValueRule3.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueRule3, "labelRuleValueRule3");
            this.labelRuleValueRule3.Name = "labelRuleValueRule3";
            // 
            // labelRuleValueRule4
            // 
            this.labelRuleValueRule4.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueRule4, "labelRuleValueRule4");
            this.labelRuleValueRule4.Name = "labelRuleValueRule4";
            // 
            // labelRuleValueRule5
            // 
            this.labelRuleValueRule5.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueRule5, "labelRuleValueRule5");
            this.labelRuleValueRule5.Name = "labelRuleValueRule5";
            // 
            // labelRuleValueRule6
            // 
            this.labelRuleValueRule6.AutoEllipsis = true;
            resources.ApplyResources(this.labelRuleValueRule6, "labelRuleValueRule6");
            this.labelRuleValueRule6.Name = "labelRuleValueRule6";
            // 
            // pictureBoxRuleAverage
            // 
            resources.ApplyResources(this.pictureBoxRuleAverage, "pictureBoxRuleAverage");
            this.pictureBoxRuleAverage.Name = "pictureBoxRuleAverage";
            this.pictureBoxRuleAverage.TabStop = false;
            // 
            // pictureBoxRuleMaximum
            // 
            resources.ApplyResources(this.pictureBoxRuleMaximum, "pictureBoxRuleMaximum");
            this.pictureBoxRuleMaximum.Name = "pictureBoxRuleMaximum";
            this.pictureBoxRuleMaximum.TabStop = false;
            // 
            // pictureBoxRule1
            // 
            resources.ApplyResources(this.pictureBoxRule1, "pictureBoxRule1");
            this.pictureBoxRule1.Name = "pictureBoxRule1";
            this.pictureBoxRule1.TabStop = false;
            // 
            // pictureBoxRule2
            // 
            resources.ApplyResources(this.pictureBoxRule2, "pictureBoxRule2");
            this.pictureBoxRule2.Name = "pictureBoxRule2";
            this.pictureBoxRule2.TabStop = false;
            // 
            // pictureBoxRule3
            // 
            resources.ApplyResources(this.pictureBoxRule3, "pictureBoxRule3");
            this.pictureBoxRule3.Name = "pictureBoxRule3";
            this.pictureBoxRule3.TabStop = false;
            // 
            // pictureBoxRule4
            // 
            resources.ApplyResources(this.pictureBoxRule4, "pictureBoxRule4");
            this.pictureBoxRule4.Name = "pictureBoxRule4";
            this.pictureBoxRule4.TabStop = false;
            // 
            // pictureBoxRule5
            // 
            resources.ApplyResources(this.pictureBoxRule5, "pictureBoxRule5");
            this.pictureBoxRule5.Name = "pictureBoxRule5";
            this.pictureBoxRule5.TabStop = false;
            // 
            // pictureBoxRule6
            // 
            resources.ApplyResources(this.pictureBoxRule6, "pictureBoxRule6");
            this.pictureBoxRule6.Name = "pictureBoxRule6";
            this.pictureBoxRule6.TabStop = false;
            // 
            // _labelRulesErrorMessage
            // 
            this._labelRulesErrorMessage.AutoEllipsis = true;
            this._labelRulesErrorMessage.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this._labelRulesErrorMessage, "_labelRulesErrorMessage");
            this._labelRulesErrorMessage.Name = "_labelRulesErrorMessage";
            // 
            // _buttonPrintReport
            // 
            resources.ApplyResources(this._buttonPrintReport, "_buttonPrintReport");
            this._buttonPrintReport.Name = "_buttonPrintReport";
            this._buttonPrintReport.UseVisualStyleBackColor = true;
            this._buttonPrintReport.Click += new System.EventHandler(this._buttonPrintReport_Click);
            // 
            // _buttonPrintLabel
            // 
            resources.ApplyResources(this._buttonPrintLabel, "_buttonPrintLabel");
            this._buttonPrintLabel.Name = "_buttonPrintLabel";
            this._buttonPrintLabel.UseVisualStyleBackColor = true;
            this._buttonPrintLabel.Click += new System.EventHandler(this._buttonPrintLabel_Click);
            // 
            // _labelMDStatic
            // 
            resources.ApplyResources(this._labelMDStatic, "_labelMDStatic");
            this._labelMDStatic.Name = "_labelMDStatic";
            // 
            // _labelMD
            // 
            resources.ApplyResources(this._labelMD, "_labelMD");
            this._labelMD.AutoEllipsis = true;
            this._labelMD.Name = "_labelMD";
            // 
            // _btnViewResultsGamutViewer
            // 
            resources.ApplyResources(this._btnViewResultsGamutViewer, "_btnViewResultsGamutViewer");
            this._btnViewResultsGamutViewer.Name = "_btnViewResultsGamutViewer";
            this._btnViewResultsGamutViewer.UseVisualStyleBackColor = true;
            this._btnViewResultsGamutViewer.Click += new System.EventHandler(this._btnViewResultsGamutViewer_Click);
            // 
            // _lblFilter
            // 
            resources.ApplyResources(this._lblFilter, "_lblFilter");
            this._lblFilter.AutoEllipsis = true;
            this._lblFilter.Name = "_lblFilter";
            // 
            // _labelMDFilterStatic
            // 
            resources.ApplyResources(this._labelMDFilterStatic, "_labelMDFilterStatic");
            this._labelMDFilterStatic.Name = "_labelMDFilterStatic";
            // 
            // ProofVerificationInfoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._lblFilter);
            this.Controls.Add(this._labelMDFilterStatic);
            this.Controls.Add(this._btnViewResultsGamutViewer);
            this.Controls.Add(this._labelMD);
            this.Controls.Add(this._labelMDStatic);
            this.Controls.Add(this._buttonPrintLabel);
            this.Controls.Add(this._buttonPrintReport);
            this.Controls.Add(this._labelRulesErrorMessage);
            this.Controls.Add(this.tableLayoutPanelRules);
            this.Controls.Add(this._labelControlStrip);
            this.Controls.Add(this._labelProofStandard);
            this.Controls.Add(this._labelControlStripStatic);
            this.Controls.Add(this._labelProofStandardStatic);
            this.Controls.Add(this._buttonShowReport);
            resources.ApplyResources(this, "$this");
            this.Name = "ProofVerificationInfoControl";
            this.tableLayoutPanelRules.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRuleAverage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRuleMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRule6)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
