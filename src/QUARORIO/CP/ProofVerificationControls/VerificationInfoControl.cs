/*
 * Shows the result of a proof verification as a table of rows and drives the report, label and
 * gamut viewer actions built on that result. Init stores the system object, the color mode flags
 * and the optional proof element, and it must run first, because every later method reads those
 * fields. UpdateData parses the result XML, keeps it in _resultXml, fills reused header and sample
 * rows, lays out the buttons below the table and raises JobProofInfoChanged. The click handlers
 * check printer and logo settings and then pass _resultXml to the evaluation object to preview,
 * print or export it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CP.GUIElements;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using BasicTools.Logging;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.ProofVerificationControls
{
    public partial class VerificationInfoControl : UserControl
    {
        /// <summary>
        /// Set by Init; UpdateData, InitPrintButtons and every click handler dereference it, so
        /// Init must run before any of them.
        /// </summary>
        private ICPSystem _cpSystem;

        /// <summary>
        /// Last result XML that parsed with a measurement report; the report, label and gamut
        /// viewer handlers all work from this copy.
        /// </summary>
        private string _resultXml;

        /// <summary>
        /// Header rows, created once by Initialize: two in open color mode and four otherwise.
        /// UpdateData addresses them by fixed index, so the count must match the mode in use on the
        /// first call.
        /// </summary>
        private IList<SpotColorVerificationItem> _headerItems = new List<SpotColorVerificationItem>();
               
        /// <summary>
        /// Pool of 32 reusable sample rows; UpdateData fills them in order and stops once all are
        /// used.
        /// </summary>
        private IList<SpotColorVerificationItem> _sampleItems = new List<SpotColorVerificationItem>();

        /// <summary>
        /// Blank row placed between the header rows and the sample rows; its default height also
        /// sets _itemHeight.
        /// </summary>
        private SpotColorVerificationItem _emptyFillDummy;

        /// <summary>
        /// Table height captured right after Initialize has filled the table with all rows.
        /// </summary>
        private int _completeFilledHeight;

        /// <summary>
        /// Height of one row, used by UpdateData to size the table.
        /// </summary>
        private int _itemHeight;

        /// <summary>
        /// Open color mode: two header rows, standard and strip labels shown, samples with a zero
        /// fulcrum tint skipped, and the report logo taken from the proof element settings.
        /// </summary>
        private bool _isOpenColor;

        /// <summary>
        /// Together with _isOpenColor, decides whether a sample row shows MaxDeltaE or DeltaE.
        /// </summary>
        private bool _isSpotColor;

        /// <summary>
        /// Optional proof element; open color mode reads its standard, strip and settings XML, and
        /// the gamut export reads its frame name when it is present.
        /// </summary>
        private JobDetailsProofElement _proofElement;

        /// <summary>
        /// Original Y of the table, stored on the first open color update so that each later shift
        /// starts from the same base instead of adding up.
        /// </summary>
        private int? _tableBaseY;

        #region Class Constructors and Destructors
        /// <summary>
        /// Builds only the designer controls; the control has no system object or data until Init
        /// and UpdateData are called.
        /// </summary>
        public VerificationInfoControl()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Stores the context for later updates and sets the gamut viewer button from the current
        /// connection check. Subscribing to the path change event keeps that button in step with
        /// the settings after this call.
        /// </summary>
        public void Init(ICPSystem cpSystem, bool isOpenColor, bool isSpotColor, JobDetailsProofElement proofElement = null)
        {
            _cpSystem = cpSystem;
            
            _isOpenColor = isOpenColor;
            
            _isSpotColor = isSpotColor;

            _proofElement = proofElement;
            //--QUARORIO Gamut

            _btnViewResultsGamutViewer.Enabled = _cpSystem.GamutViewerSettings.CheckGamutConnection();

            _cpSystem.GamutViewerSettings.GamutViewerApplicationPathChanged += GamutViewerSettings_GamutViewerApplicationPathChanged;
        }

        //--QUARORIO Gamut        
        private void GamutViewerSettings_GamutViewerApplicationPathChanged(object sender, System.EventArgs e)
        {
            // Re-runs the connection check whenever the viewer application path changes, so the
            // button follows the new setting.
            _btnViewResultsGamutViewer.Enabled = _cpSystem.GamutViewerSettings.CheckGamutConnection();
        }

        #region Update info
        /// <summary>
        /// Rebuilds the whole display from one result XML. The steps run in order: open color
        /// labels, a parse of the XML, an early exit on failure, a one-time row setup, header rows,
        /// the spacer, sample rows, layout, the event, and the button states.
        /// </summary>
        public void UpdateData(string resultXml)
        {
            if (_isOpenColor)
            {
                lblProofStandardValue.Text = _proofElement.StandardName;
                lblControlStripValue.Text = _proofElement.StripName;
                lblProofStandard.Visible = true;
                lblControlStrip.Visible = true;
                lblProofStandardValue.Visible = true;
                lblControlStripValue.Visible = true;
                // Vertical shift made room for the two value labels: their heights plus a margin
                // of 50. With labels 20 high, the table moves down by 90 from its base Y.
                int tolak = lblProofStandardValue.Height + lblControlStripValue.Height + 50;

                if (!_tableBaseY.HasValue)
                {
                    // Only the first call records the base; without it, each update would push the
                    // table down by another shift.
                    _tableBaseY = _tableLayoutPanelVerificationItems.Location.Y;
                }

                _tableLayoutPanelVerificationItems.Location = new Point(_tableLayoutPanelVerificationItems.Location.X, _tableBaseY.Value + tolak);
            }

            // Both print buttons start disabled on every update; only InitPrintButtons, reached on
            // a successful parse, enables them again.
            _buttonPrintLabel.Enabled = false;
            _buttonPrintReport.Enabled = false;

            if (string.IsNullOrEmpty(resultXml))
            {
                // Only logs; the parse below still runs, and its outcome decides which path is
                // taken.
                Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                                this.GetType(), "UpdateData", "resultXml is not set"));
            }
            
            ProofControlResult proofControlResult = null;
            try
            {
                // A parse exception is logged and leaves proofControlResult null, which the next
                // check treats like a missing report.
                proofControlResult = ProofControlResult.Create(resultXml);
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }

            // No parse result, or a result without a measurement report, hides the table and all
            // four buttons and shows the error label instead.
            if(proofControlResult == null || proofControlResult.MeasurementReport == null)
            {
                _tableLayoutPanelVerificationItems.Visible = false; 
                _labelRulesErrorMessage.Visible = true;
                
                if (proofControlResult != null)
                {
                    // The error text is set only when a result object exists; after an exception
                    // the label keeps whatever text it already had.
                    _labelRulesErrorMessage.Text = proofControlResult.ErrorMessage;
                }

                _buttonPrintLabel.Visible = false;
                _buttonPrintReport.Visible = false;
                _buttonShowReport.Visible = false;
                _btnViewResultsGamutViewer.Visible = false;
                return;
            }

            // Stored only after a usable report has been found, so the buttons never act on XML
            // that failed here.
            _resultXml = resultXml;

            // initial when first time update is called
            if (_headerItems.Count == 0 && _sampleItems.Count == 0)
            {
                // Runs only on the first successful update, because afterwards both lists are
                // non-empty; the row count is fixed by the mode at that moment.
                Initialize(_isOpenColor);
            }

            // Empties the table so that only the rows filled below are shown, in the order they
            // are added.
            _tableLayoutPanelVerificationItems.Controls.Clear();

            // Two decimals for measured values, for example 1.234 becomes "1.23".
            string formatting = "{0:F2}";

            // Passed or failed icon for each criterion, taken from the flags in the derived
            // statistics.
            Image maxDePassed = proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEPassed
                ? QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconPassed
                : QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconFailed;
            Image avgDePassed = proofControlResult.MeasurementReport.DerivedStatistics.AvgDeltaEPassed
                ? QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconPassed
                : QUARORIO.CP.Properties.Resources.JobFastArea_VerificationResults_IconFailed;

            // The parentheses and "<" are literal characters in this custom format, so 2.4 becomes
            // "(<2.4)" and 12 becomes "(<12.0)".
            string maxDe = proofControlResult.MeasurementReport.DerivedStatistics.MaximumColorDifference.ToString("(<#0.0)");
            string avgDe = proofControlResult.MeasurementReport.DerivedStatistics.AverageColorDifference.ToString("(<#0.0)");
            // Overall result sent with JobProofInfoChanged: true only when both the maximum and
            // the average criteria passed.
            bool allPassed = proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEPassed && proofControlResult.MeasurementReport.DerivedStatistics.AvgDeltaEPassed;

            // set headers for all items
            if (_isOpenColor)
            {
                // Maximal Delta E
                _headerItems[0].UpdateData(
                    string.Format(
                        Resources.OpenColorVerification_MaxDeltaE,
                        ProofControlResult.GetCorrectDeltaSign(proofControlResult.MeasurementReport.DifferenceMetric)),
                    maxDe,
                    (proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEOverall < 0)
                        ? Resources.NoMessage
                        : string.Format(formatting, proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEOverall),
                    maxDePassed);
                // Rows appear in the order they are added, so the maximum row is placed above the
                // average row.
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[0]);

                // Average Delta E
                _headerItems[1].UpdateData(
                    string.Format(
                        Resources.OpenColorVerification_AvgDeltaE,
                        ProofControlResult.GetCorrectDeltaSign(proofControlResult.MeasurementReport.DifferenceMetric)),
                    avgDe,
                    (proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEOverall < 0)
                        ? Resources.NoMessage
                        : string.Format(formatting, proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEOverall),
                    avgDePassed);
                // In open color mode both header rows always show a limit and an icon; a negative
                // overall value is shown as the no-value message instead of a number.
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[1]);


            }
            else // Mixed and Spot Color can both use the same result xml for the UI
            {
                // Max Delta E All Colors
                _headerItems[0].UpdateData(
                    string.Format(
                        Resources.SpotColorVerificationMaxDeltaEAllColors,
                        ProofControlResult.GetCorrectDeltaSign(proofControlResult.MeasurementReport.DifferenceMetric)),
                    proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.AllColors
                        ? maxDe
                        : string.Empty,
                    (proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEOverall < 0)
                        ? Resources.NoMessage
                        : string.Format(formatting, proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEOverall),
                    proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.AllColors
                        ? maxDePassed
                        : null);
                // In mixed and spot color mode the limit and icon appear only on the rows that
                // match ValidationResultDependsOn; the other rows show just their measured value.
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[0]);

                // Max Delta E In Gamut Colors
                _headerItems[1].UpdateData(
                    string.Format(
                        Resources.SpotColorVerificationMaxDeltaEInGamutColors,
                        ProofControlResult.GetCorrectDeltaSign(proofControlResult.MeasurementReport.DifferenceMetric)),
                    proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.InGamutColors
                        ? maxDe
                        : string.Empty,
                    (proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEInGamut < 0)
                        ? Resources.NoMessage
                        : string.Format(formatting, proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEInGamut),
                    (proofControlResult.MeasurementReport.DerivedStatistics.MaxDeltaEInGamut > 0 && proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.InGamutColors)
                        ? maxDePassed
                        : null);
                // The in-gamut icon also needs a value above zero, so a value of 0 shows "0.00"
                // with no icon.
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[1]);

                // Average Delta E All Colors
                _headerItems[2].UpdateData(
                    string.Format(
                        Resources.SpotColorVerificationAverageDeltaEAllColors,
                        ProofControlResult.GetCorrectDeltaSign(proofControlResult.MeasurementReport.DifferenceMetric)),
                    proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.AllColors
                        ? avgDe
                        : string.Empty,
                    (proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEOverall < 0)
                        ? Resources.NoMessage
                        : string.Format(formatting, proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEOverall),
                    proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.AllColors
                        ? avgDePassed
                        : null);
                // Same rule as the maximum all-colors row, applied to the average values.
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[2]);

                // Average Delta E In Gamut Colors
                _headerItems[3].UpdateData(
                    string.Format(
                        Resources.SpotColorVerificationAverageDeltaEInGamutColors,
                        ProofControlResult.GetCorrectDeltaSign(proofControlResult.MeasurementReport.DifferenceMetric)),
                    proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.InGamutColors
                        ? avgDe
                        : string.Empty,
                    (proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEInGamut < 0)
                        ? Resources.NoMessage
                        : string.Format(formatting, proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEInGamut),
                    (proofControlResult.MeasurementReport.DerivedStatistics.AverageDeltaEInGamut > 0 && proofControlResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn == ProofControlAddOnValidationResult.InGamutColors)
                        ? avgDePassed
                        : null);
                // Same rule as the maximum in-gamut row: no icon unless the average in-gamut value
                // is above zero and the result depends on in-gamut colors.
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[3]);
            }


            // The spacer row separates the header rows from the sample rows that follow.
            _tableLayoutPanelVerificationItems.Controls.Add(_emptyFillDummy);

            // set sample data
            int sampleLoopCounter = 0;
            // sampleLoopCounter counts only the rows actually filled, and it indexes the next free
            // row in _sampleItems.
            foreach (SpotColorEntry sampleItem in proofControlResult.MeasurementReport.SamplesCollection)
            {                                
                // Open color samples with a fulcrum tint of 0 are skipped and do not use up a row.
                if (_isOpenColor && sampleItem.MaxDeltaEFulcrumTint == 0)
                {                    
                    continue;
                }
                // Once all 32 pooled rows are used, the remaining samples are not shown.
                if (_sampleItems.Count == sampleLoopCounter)
                    break;
                    
                // Names longer than 14 characters keep their first 4 and last 7 characters around
                // the ellipsis text; for example, "Spot Color Blue 42" (18 characters) becomes
                // "Spot", the ellipsis, then "Blue 42".
                string spotName = sampleItem.SpotName;
                if (sampleItem.SpotName.Length > 14)
                {
                    string begin = sampleItem.SpotName.Substring(0, 4);
                    string end = sampleItem.SpotName.Substring(sampleItem.SpotName.Length - 7);
                    spotName = begin + Resources.Ellipsis + end;
                }

                // Both texts start empty, so a case that no branch below handles leaves that
                // column blank.
                string percentualValue = string.Empty;
                string deltaEValue = string.Empty;

                // Caution: single sample has deltaE on first array position, palette has maxDeltaE
                if (_isOpenColor || _isSpotColor)
                {                    
                    // In both branches the sign of DeltaE decides whether the no-value message is
                    // shown; the two branches differ only in which figure is printed, MaxDeltaE
                    // here and DeltaE below.
                    deltaEValue = (sampleItem.DeltaE < 0) ? Resources.NoMessage : string.Format(formatting, sampleItem.MaxDeltaE);                    
                }
                else
                {                
                    deltaEValue = (sampleItem.DeltaE < 0) ? Resources.NoMessage : string.Format(formatting, sampleItem.DeltaE);
                }

                if (_isOpenColor)
                {
                    // A whole tint value is printed without decimals, for example 50.0 becomes
                    // "50%", while 37.5 becomes "37.5%" using the current culture's decimal
                    // separator.
                    if ((sampleItem.MaxDeltaEFulcrumTint % 1) == 0)
                    {
                        // value is integer, show without comma
                        percentualValue = ((int) sampleItem.MaxDeltaEFulcrumTint).ToString();
                    }
                    else
                    {                    
                        percentualValue = sampleItem.MaxDeltaEFulcrumTint.ToString();
                    }
                    percentualValue += "%";
                    
                }
                else if (!sampleItem.HasReferenceData)
                {
                    // Without reference data the tint column shows a no-targets note and the delta
                    // E column shows the no-value message, replacing the value set above.
                    percentualValue = Resources.SpotColorVerificationNoTargetValues;
                    deltaEValue = Resources.NoMessage;                    
                }
                else if (sampleItem.MaxDeltaEFulcrumTint <= 100)
                {                                        
                    // Tints up to 100 are printed with a trailing space, so the out-of-gamut note
                    // can follow. Tints above 100 with reference data leave the tint column empty.
                    percentualValue = sampleItem.MaxDeltaEFulcrumTint.ToString() + "% ";

                    if (sampleItem.IsOutOfPrinterGamut)
                    {
                        percentualValue += Resources.SpotColorVerificationOutOfGamut;
                    }
                }
                
                // Reuses a pooled row instead of creating a control on each update.
                SpotColorVerificationItem newItem = _sampleItems[sampleLoopCounter];
                
                newItem.UpdateData(spotName, percentualValue, deltaEValue);

                _tableLayoutPanelVerificationItems.Controls.Add(newItem);

                sampleLoopCounter++;                
            }

            // Margin in pixels used both in the table height and between the buttons.
            int baseVerticalOffset = 6;
            
            // Resize the tableLayoutPanel:
            // tableLayoutPanel + dummyFill + sampleItems + Vertical lines + offsets
            _tableLayoutPanelVerificationItems.Height = (_tableLayoutPanelVerificationItems.Controls.Count + 1) * _itemHeight + (2 * baseVerticalOffset);

            // update print buttons
            _buttonPrintLabel.Location = new Point(_buttonPrintLabel.Location.X, _tableLayoutPanelVerificationItems.Height + _tableLayoutPanelVerificationItems.Location.Y + _buttonShowReport.Height + baseVerticalOffset);           
            // The print buttons sit one button height below the show and gamut buttons, which are
            // placed directly under the table.
            _buttonPrintReport.Location = new Point(_buttonPrintReport.Location.X, _tableLayoutPanelVerificationItems.Height + _tableLayoutPanelVerificationItems.Location.Y + _buttonShowReport.Height + baseVerticalOffset);
            // The show and gamut buttons share the row directly under the table's new bottom edge.
            _buttonShowReport.Location = new Point(_buttonShowReport.Location.X, _tableLayoutPanelVerificationItems.Height + _tableLayoutPanelVerificationItems.Location.Y);
            _btnViewResultsGamutViewer.Location = new Point(_btnViewResultsGamutViewer.Location.X, _tableLayoutPanelVerificationItems.Height + _tableLayoutPanelVerificationItems.Location.Y);

            // Showing a report is allowed for every label type except the two without verification
            // data, the same two that InitPrintButtons disables.
            _buttonShowReport.Enabled = proofControlResult.MeasurementReport.LabelType != VerificationLabelType.ConventionalNoVerification &&
                                        proofControlResult.MeasurementReport.LabelType != VerificationLabelType.HeadersOnly;

            // resize of parent container
            this.Height = _buttonPrintLabel.Location.Y + _buttonPrintLabel.Height + _buttonShowReport.Height + (3 * baseVerticalOffset);

            // Raised only after a successful parse, carrying the allPassed flag computed above.
            if (JobProofInfoChanged != null)
            {
                JobProofInfoChanged(this, new JobInfoProofEventArgs(allPassed));
            }
            // Runs last, so it has the final say on the button states after the layout steps
            // above.
            InitPrintButtons(proofControlResult.MeasurementReport.LabelType);
        }

        #region Private
        /// <summary>
        /// Creates all pooled rows once: 2 or 4 header rows, the spacer and 32 sample rows. It adds
        /// them to the table so the filled height can be measured; UpdateData clears and refills
        /// the table right afterwards.
        /// </summary>
        private void Initialize(bool isOpenColor)
        {
            // two headers or four headers depending on open color or not
            int amountOfHeaders = 4;

            if (isOpenColor)
            {
                // Open color mode uses only the maximum and average rows; the other modes split
                // each into all colors and in-gamut colors.
                amountOfHeaders = 2;
            }

            for (int i = 0; i < amountOfHeaders; i++)
            {
                _headerItems.Add(new SpotColorVerificationItem());
                _tableLayoutPanelVerificationItems.Controls.Add(_headerItems[i]);
            }
            
            _emptyFillDummy = new SpotColorVerificationItem();
            // Read from a new row before any data is set, so it is the control's default height.
            _itemHeight = _emptyFillDummy.Height;

            // Blank texts make this row an empty spacer.
            _emptyFillDummy.UpdateData(string.Empty, string.Empty, string.Empty);
            _tableLayoutPanelVerificationItems.Controls.Add(_emptyFillDummy);
            
            // at most there can be 32 samples in verification info: set default empty items
            int maxSampleCount = 32;
            
            // The 32 rows are the upper limit on samples displayed; UpdateData stops filling at
            // this count.
            for (int i = 0; i < maxSampleCount; i++)
            {
                _sampleItems.Add(new SpotColorVerificationItem());
                _tableLayoutPanelVerificationItems.Controls.Add(_sampleItems[i]);
            }
            
            // Height after all rows were added.
            _completeFilledHeight = _tableLayoutPanelVerificationItems.Height;
        }
                
        /// <summary>
        /// Sets the print buttons from the label type and the spooler settings; the gamut button is
        /// changed here only to disable it.
        /// </summary>
        private void InitPrintButtons(VerificationLabelType type)
        {
            // Label types without verification data disable printing and the gamut viewer, and
            // return before the spooler settings are read.
            if (type == VerificationLabelType.ConventionalNoVerification || type == VerificationLabelType.HeadersOnly)
            {
                _buttonPrintLabel.Enabled = false;
                _buttonPrintReport.Enabled = false;
                //--QUARORIO Gamut
                _btnViewResultsGamutViewer.Enabled = false;
                return;
            }

            // Enabled unless the spooler setting equals the localized "none" text, ignoring case.
            // Whether the printer is installed is checked only when the button is clicked.
            _buttonPrintLabel.Enabled = !string.Equals(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler,
                                                          Resources.ProofControlSettings_Spooler_None, StringComparison.InvariantCultureIgnoreCase);
            // Same rule, using the report spooler setting.
            _buttonPrintReport.Enabled = !string.Equals(_cpSystem.ProofControlReportSettings.ReportPrintingSpooler,
                                                           Resources.ProofControlSettings_Spooler_None, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Looks for an exact, case-sensitive match among the installed printer names; a null or
        /// unmatched name gives false.
        /// </summary>
        private static bool SpoolerExist(string spooler)
        {
            bool result = false;

            try
            {
                // Enumerating printers can throw, for example when the print service is not
                // running; that case is logged and reported as not found.
                foreach (String printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    if (string.Equals(printerName, spooler, StringComparison.InvariantCulture))
                    {
                        result = true;
                      break;
                    }
                }

            }
            catch (Exception e)
            {                
                Logging.LogMessage(string.Format("{0}: {1}: {2}", "SpotColorVerificationInfoControl", "SpoolerExist",
                    "Spooler list can't be loaded (e.g. service is not started). Inner message: " + e.Message));
            }

            return result;
        }
        
        #endregion

        #region Events
        private void _buttonShowReport_Click(object sender, EventArgs e)
        {
            // Set only when the open color branch has read a logo path from the proof element
            // settings.
            bool isArtworkAvailable = false;

            string reportLogo = _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage;
            // Both checks use the report settings logo and stop with a message before any report
            // is built.
            if (string.IsNullOrEmpty(reportLogo))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet, Environment.NewLine, Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                        _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!File.Exists(reportLogo))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist, reportLogo, Environment.NewLine, Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                        _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // In open color mode the logo path is then replaced by the DirectLabelLogo value from
            // the proof element settings; that replaced path is not checked for existence here.
            if (_isOpenColor)
            {                
                try
                {
                    //read the Artwork path from the proofcontrol adon settings
                    XmlDocument settingsDocument = new XmlDocument();
                    // With no resolver, loading the settings XML does not fetch external
                    // resources.
                    settingsDocument.XmlResolver = null;

                    // A null proof element, missing settings or malformed XML all throw here and
                    // end in the catch below.
                    settingsDocument.LoadXml(_proofElement.SettingsXml);

                    // A missing node gives null, and reading InnerText then throws, which the
                    // catch handles like any other settings error.
                    XmlNode imageNode = settingsDocument.SelectSingleNode("ProofControlAddOnSettings/DirectLabelLogo");

                    reportLogo = imageNode.InnerText;

                    isArtworkAvailable = true;
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    Logging.LogException(exception);
                }
                // After a settings error only the message above is shown; no report is built.
                if (isArtworkAvailable)
                {
                    string reportFilePath;
                    string errorMessage;
                    // create a report-pdf in temp (caller needs to cleanup!)
                    if (_cpSystem.ProofControlEvaluationObject.CreateReportPreview(_resultXml, reportLogo, out reportFilePath, out errorMessage))
                    {
                        ReportPreview preview = new ReportPreview(_cpSystem, reportFilePath);
                        // ShowDialog blocks until the preview closes, so the folder is deleted
                        // only after the user is done viewing.
                        preview.ShowDialog();
                        //cleanup temporary created file
                        try
                        {
                            // Deletes the whole folder containing the report file, recursively,
                            // not just the file.
                            Directory.Delete(Path.GetDirectoryName(reportFilePath), true);
                        }
                        catch (Exception)
                        {
                            // A delete failure is only logged; the logged text is the creation
                            // error message, not the delete exception.
                            Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                             this.GetType(), "_Cleaning up preview error: ", errorMessage));
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError,
                                        _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                             this.GetType(), "_buttonShowReport_Click", errorMessage));
                        // Creation failed: the user sees a generic error and the detailed message
                        // goes only to the log.
                        return;
                    }
                }
            }
            else
            {
                // Non open color path: the same preview and cleanup steps, using the report
                // settings logo checked above.
                string reportFilePath;
                string errorMessage;
                // create a report-pdf in temp (caller needs to cleanup!)
                if (_cpSystem.ProofControlEvaluationObject.CreateReportPreview(_resultXml, reportLogo, out reportFilePath, out errorMessage))
                {
                    ReportPreview preview = new ReportPreview(_cpSystem, reportFilePath);
                    preview.ShowDialog();
                    //cleanup temporary created file
                    try
                    {
                        Directory.Delete(Path.GetDirectoryName(reportFilePath), true);
                    }
                    catch (Exception)
                    {
                        Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                         this.GetType(), "_Cleaning up preview error: ", errorMessage));
                    }
                }
                else
                {
                    MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_ShowReport_ReportCreationError,
                                    _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                         this.GetType(), "_buttonShowReport_Click", errorMessage));
                    return;
                }
            }
        }

        /// <summary>
        /// Checks run in order: the spooler is installed, the logo is set, the logo file exists.
        /// The first failure shows a message and stops.
        /// </summary>
        private void _buttonPrintReport_Click(object sender, EventArgs e)
        {
            if (!SpoolerExist(_cpSystem.ProofControlReportSettings.ReportPrintingSpooler))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist,
                                    _cpSystem.ProofControlReportSettings.ReportPrintingSpooler, Environment.NewLine,
                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(_cpSystem.ProofControlReportSettings.ReportPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageNotSet, Environment.NewLine,
                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!File.Exists(_cpSystem.ProofControlReportSettings.ReportPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_ReportLogoImageDoesNotExist,
                                    _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage, Environment.NewLine,
                                    Resources.ColorProof_ProofVerificationInfoControl_CheckReportPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string errorMessage;
            // Printing works from the stored result XML and the current report settings; a failure
            // shows a generic message and logs the detail.
            if (!_cpSystem.ProofControlEvaluationObject.PrintReport(_resultXml, _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage,
                _cpSystem.ProofControlReportSettings.ReportPrintingSpooler, out errorMessage))
            {

                MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_PrintReport_ReportPrintingError,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                    this.GetType(), "_buttonPrintReport_Click", errorMessage));
            }
        }

        /// <summary>
        /// Same checks and flow as printing the report, but using the external label printer
        /// settings and messages.
        /// </summary>
        private void _buttonPrintLabel_Click(object sender, EventArgs e)
        {
            if (!SpoolerExist(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_SpoolerDoesNotExist,
                                    _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler, Environment.NewLine,
                                    Resources.ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_LabelLogoImageNotSet, Environment.NewLine,
                    Resources.ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!File.Exists(_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage))
            {
                MessageBox.Show(this, string.Format(Resources.ColorProof_ProofVerificationInfoControl_LabelLogoImageDoesNotExist,
                                    _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage, Environment.NewLine,
                                    Resources.ColorProof_ProofVerificationInfoControl_CheckExternalLabelPrinterSettingsMessage),
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string errorMessage;
            // Label printing takes the label logo and label spooler from the settings, not the
            // report ones.
            if (!_cpSystem.ProofControlEvaluationObject.PrintLabel(_resultXml, _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage,
                _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler, out errorMessage))
            {

                MessageBox.Show(this, Resources.ColorProof_ProofVerificationInfoControl_PrintLabel_LabelPrintingError,
                                _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Logging.LogMessage(string.Format("{0}: {1}: {2}",
                                    this.GetType(), "_buttonPrintLabel_Click", errorMessage));
            }
        }
        //--QUARORIO Gamut
        private void _btnViewResultsGamutViewer_Click(object sender, EventArgs e)
        {                        
            // The connection is checked again on click, since the settings may have changed since
            // the button was enabled.
            if (_cpSystem.GamutViewerSettings.CheckGamutConnection())
            {
                //--Create gamut data xml
                XmlDocument gamutDataDocument = new XmlDocument();
                // No resolver, so loading the result XML does not fetch external resources.
                gamutDataDocument.XmlResolver = null;
                // _resultXml is the last result that parsed successfully in UpdateData.
                gamutDataDocument.LoadXml(_resultXml);

                //--Generate report name
                string reportName = string.Empty;
                // A missing JobName node leaves the report name empty rather than failing.
                XmlNode xmlFileName = gamutDataDocument.SelectSingleNode("ProofControlData/Measurement/JobName");
                if (xmlFileName != null)
                {
                    reportName = xmlFileName.InnerText;
                }

                // Example: JobName "Job1" and frame "F2" give
                // "<temp>QUARORIO_Temp\Job1-F2.xml.tmp". Without a proof element the name is
                // "Job1-.xml.tmp". A later export for the same job and frame overwrites the file.
                string path = Path.GetTempPath() + "QUARORIO_Temp\\";
                // No proof element leaves the frame part empty.
                string frame = _proofElement != null ? _proofElement.FrameName : string.Empty;
                // Job name and frame are inserted into the file name as they are, without removing
                // characters.
                string fileName = String.Format("{0}{1}-{2}.xml.tmp", path, reportName, frame);                                

                // The file is written into the QUARORIO_Temp folder under the system temp path
                // before the viewer is started.
                gamutDataDocument.Save(fileName);

                if (!string.IsNullOrEmpty(fileName))
                {
                    // Hands the written file to the viewer application.
                    _cpSystem.GamutViewerSettings.StartGamutViewerApp(fileName, true, true);
                }
            }
        }
        #endregion

        #endregion
             
        /// <summary>
        /// Raised at the end of each successful UpdateData with the overall pass result; no
        /// subscribers means nothing is sent.
        /// </summary>
        public event EventHandler<JobInfoProofEventArgs> JobProofInfoChanged;

    }
}
