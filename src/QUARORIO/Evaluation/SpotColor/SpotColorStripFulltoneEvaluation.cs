/*
 * Evaluates single spot color or density verification strips that were measured as wedges.
 * Responsible decides from the measurement XML whether this evaluation applies.
 * CalculateMeasurement then builds a small temporary measurement for each sample and evaluates it:
 * MeasureSpot is reinitialized, a wrapper is filled with a zero slot, an optional measured patch
 * and a reference patch chosen from the wedge layout, and the result is evaluated and
 * gamut-checked. Label overrides decide when labels are printed. Before a report preview or print,
 * AdaptResultsXml reduces each sample's results to the single patch at its fulcrum index.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.Measurement;
using LROutputManager;
using LROutputManager.Interfaces;
using LROutputManager.Target;
using LROutputProcessor;
using ProofControl.EvaluationBase;
using ProofControl.EvaluationBase.MeasurementClasses;
using ProofControl.EvaluationBase.StandardClasses;
using ProofControl.EvaluationBase.WedgeClasses;

namespace QUARORIO.Evaluation.SpotColor
{
    /// <summary>
    /// Not exposed to COM; it overrides the base evaluation's responsibility check, measurement
    /// building, target types and label and report hooks.
    /// </summary>
    [ComVisible(false)]
    public class SpotColorStripFulltoneEvaluation : SpotColorEvaluationBase
    {
        public SpotColorStripFulltoneEvaluation() { }

        public SpotColorStripFulltoneEvaluation(ILROutputManager outputManager) : base(outputManager) { }

        internal override bool IsResponsible(string context)
        { return Responsible(context); }

        /// <summary>
        /// Both a plain Measurement root and a ProofControlData-wrapped root are accepted; when
        /// both SpotColorChannels paths exist, the wrapped one is used. Malformed XML makes LoadXml
        /// throw rather than return false.
        /// </summary>
        public static bool Responsible(string context)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(context);
            XmlNode spotChannelsNode = doc.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels");
            XmlNode proofControlSpotChannelsNode = doc.SelectSingleNode("ProofControlData/Measurement/AdditionalInfo/SpotColorChannels");
            if (spotChannelsNode == null && proofControlSpotChannelsNode == null)
                return false;

            if (proofControlSpotChannelsNode != null)
                spotChannelsNode = proofControlSpotChannelsNode;

            XmlNode indexChannelNode = doc.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels/IndexChannel");
            if (indexChannelNode == null) {
                indexChannelNode = doc.SelectSingleNode("ProofControlData/Measurement/AdditionalInfo/SpotColorChannels/IndexChannel");
            }

            // An IndexChannel under either root makes this class decline the context.
            if (indexChannelNode != null)
                return false;

            // ChartType and isWedge are read relative to the chosen SpotColorChannels node, so
            // they must sit directly under it.
            XmlNode chartTypeNode = spotChannelsNode.SelectSingleNode("ChartType");
            if (chartTypeNode == null)
                return false;

            XmlNode isWedgeNode = spotChannelsNode.SelectSingleNode("isWedge");
            if (isWedgeNode == null)
                return false;

            bool isWedge;

            // bool.TryParse accepts true or false in any letter case; other text rejects the
            // context, and so does a false value.
            if (!bool.TryParse(isWedgeNode.InnerText, out isWedge))
                return false;

            if (!isWedge)
                return false;

            try
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // matches no ChartType member, which is turned into false. Of the parsed types,
                // only SingleSpotColor and DensityVerificationStrip pass.
                ChartType chartType = (ChartType)Enum.Parse(typeof(ChartType), chartTypeNode.InnerText);
                if (chartType != ChartType.SingleSpotColor && chartType != ChartType.DensityVerificationStrip)
                    return false;
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// default target type that will be used for printing labels, when external printing is required
        /// </summary>
        protected override LROutputManager.Target.TargetType DefaultTargetType
        {
            get
            {
                return TargetType.kLROutputManagerTargetTypeStrips;
            }
        }

        /// <summary>
        /// Calculates all the values related to the measurement
        /// </summary>
        /// <param name="measurement">Measurement whose serialized XML will be passed to the evaluation engine</param>
        protected override void CalculateMeasurement(ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, MeasurementReport report, WedgeBase wedge)
        {
            MeasurementDataWrapper wrapper = new MeasurementDataWrapper(measurement.MeasurementDataXml);
            // For MYIRO and SpectroEye internal devices, the two rows swap roles when a two-row
            // wedge has more than five patches per row.
            bool isBackwards = false;
            if (measurement.InternalDevice == InternalMeasurementDevice.IMD_MYIRO || measurement.InternalDevice == InternalMeasurementDevice.IMD_SPECTROEYE)
                isBackwards = true;

            // Each sample i is evaluated in turn. MeasureSpot is re-initialized for every sample
            // with the report's gamut file and paper tint, and paper tone is ignored.
            for (int i = 0; i < report.SamplesCollection.Count; i++)
            {
                string strSpotName = report.SamplesCollection[i].SpotName;
                string strSetName = report.SamplesCollection[i].SetName;

                MeasureSpot.IgnorePaperTone = true;
                MeasureSpot.Init(strSpotName, strSetName, report.SamplesCollection[i].DbName, report.GamutFile, report.PaperTintCMYK, true);
                // The per-sample wrapper is built from the full measurement and disposed once its
                // values are handed to SetMeasurementValues; Lab values and spectra are always
                // read from the original wrapper.
                using (MeasurementDataWrapper oMeasWrapper = new MeasurementDataWrapper(wrapper))
                {
                    if (wedge != null)
                    {
                        int nStepNoToReference = 0;
                        int nStepNoToMeasure = 0;
                        double[] referenceColor = null;
                        double[] measurementColor = null;
                        // The reference patch depends on the wedge layout. Two rows with more than
                        // five patches per row pair patch i of one row with patch i of the other.
                        // Two rows with five or fewer use patch i as the reference only. Any other
                        // row count takes patch i of the last row.
                        if (wedge.RowsPerWedge == 2)
                        {
                            if (wedge.PatchesPerRow > 5)
                            {
                                if (isBackwards)
                                {
                                    nStepNoToReference = i;
                                    // With 8 patches per row and i = 2, backwards devices use step
                                    // 2 as reference and step 10 as measurement; other devices use
                                    // step 10 as reference and step 2 as measurement.
                                    nStepNoToMeasure = wedge.PatchesPerRow + i;
                                }
                                else
                                {
                                    nStepNoToReference = wedge.PatchesPerRow + i;
                                    nStepNoToMeasure = i;
                                }

                                referenceColor = wrapper.GetInputLab(nStepNoToReference);
                                measurementColor = wrapper.GetInputLab(nStepNoToMeasure);
                                // An all-zero Lab counts as no measured patch, and so does every
                                // dot proof; in those cases only the reference is written.
                                if ((measurementColor[0] == 0) && (measurementColor[1] == 0) && (measurementColor[2] == 0))
                                {
                                    measurementColor = null;
                                }
                                if (report.IsDotProof)
                                {
                                    measurementColor = null;
                                }
                            }
                            else
                            {
                                nStepNoToReference = i;
                                referenceColor = wrapper.GetInputLab(nStepNoToReference);
                            }

                        }
                        else
                        {
                            // For example, 24 patches with 8 per row and i = 1 give reference step
                            // 17, the second patch of the last row.
                            nStepNoToReference = wedge.Patches.Count - wedge.PatchesPerRow + i;
                            referenceColor = wrapper.GetInputLab(nStepNoToReference);
                        }

                        // Slot 0 holds zero Lab and a zeroed spectrum, slot 1 the measured patch
                        // when there is one, and the last slot the reference. The size is
                        // therefore 2 without a measured patch and 3 with one.
                        int nPaperToneInc = 2;

                        if (measurementColor != null) { nPaperToneInc += 1; }

                        //Because we removed the 2 paper patches with normal strips we need to increase the number here
                        oMeasWrapper.InitData(nPaperToneInc, wrapper.GetSpectrumSize(), wrapper.GetSpectrumStart(), wrapper.GetSpectrumStep(), wrapper.GetSpectrumRange());
                        oMeasWrapper.SetLabResults(0, 0, 0, 0);
                        oMeasWrapper.SetSpectrumResults(0, new double[wrapper.GetSpectrumSize()]);
                        if (measurementColor != null)
                        {
                            oMeasWrapper.SetLabResults(1, measurementColor[0], measurementColor[1], measurementColor[2]);
                            oMeasWrapper.SetSpectrumResults(1, wrapper.GetSpectrum(nStepNoToMeasure));
                        }

                        // With size 2 the reference lands in slot 1; with size 3 it lands in slot
                        // 2, after the measured patch.
                        oMeasWrapper.SetLabResults(nPaperToneInc - 1, referenceColor[0], referenceColor[1], referenceColor[2]);
                        oMeasWrapper.SetSpectrumResults(nPaperToneInc - 1, wrapper.GetSpectrum(nStepNoToReference));
                    }
                    else
                    {
                        //Because we removed the 2 paper patches we need to increase the number here
                        oMeasWrapper.InitData(2, wrapper.GetSpectrumSize(), wrapper.GetSpectrumStart(), wrapper.GetSpectrumStep(), wrapper.GetSpectrumRange());
                        oMeasWrapper.SetLabResults(0, 0, 0, 0);
                        oMeasWrapper.SetSpectrumResults(0, new double[wrapper.GetSpectrumSize()]);

                        double[] measuredColor = wrapper.GetInputLab(i);
                        oMeasWrapper.SetLabResults(1, measuredColor[0], measuredColor[1], measuredColor[2]);
                        oMeasWrapper.SetSpectrumResults(1, wrapper.GetSpectrum(i));
                    }

                    // Integer division ramps K linearly: size 2 gives 0 and 100, size 3 gives 0,
                    // 50 and 100. The last slot, which holds the reference or the measured patch,
                    // therefore carries K 100.
                    for (int j = 0; j < oMeasWrapper.GetSize(); j++)
                    {
                        oMeasWrapper.SetCmykResults(j, 0, 0, 0, 100 * j / (oMeasWrapper.GetSize() - 1));
                    }

                    SetMeasurementValues(oMeasWrapper);
                }

                // Evaluation, CMYK calculation and the gamut check run after the wrapper is
                // disposed. CMYK values are calculated in Lab space here, not in the report's
                // difference space.
                EvaluateSpotColorMeasurement(report, i);
                MeasureSpot.CalculateCMYKValues(ColorDifferenceCalculationSpace.Lab);

                IMeasureInternal reportOverall = report;
                report.SamplesCollection[i].InPrinterGamut = MeasureSpot.CheckSpotColorGamut(reportOverall.OutOfGamutLowerBoundary, reportOverall.OutOfGamutUpperBoundary);
            }
        }

        /// <summary>
        /// Does label printing via external spooler, regardless of the type of evaluation
        /// With additional logic to check whether verification passed (for now)
        /// </summary>
        /// <param name="resultsXml">Results XML</param>
        protected override void DoExternalLabelPrintIfRequired(ProofControlAddOnProcessingMode externalLabelMode, string externalLabelSpooler, string externalLabelLogo, string resultsXml)
        {
            // Prints when the mode is Always, or when it is OnPass and _evaluationPassed is set.
            // An empty spooler skips printing without logging, and a failed PrintLabel only logs
            // the type, the method name and the error text.
            if (externalLabelMode == ProofControlAddOnProcessingMode.Always
                || (externalLabelMode == ProofControlAddOnProcessingMode.OnPass && _evaluationPassed)
                )
            {
                string errorMessage;
                if (!string.IsNullOrEmpty(externalLabelSpooler) && !PrintLabel(resultsXml, externalLabelLogo, externalLabelSpooler, out errorMessage))
                {
                    Logging.LogMessage(string.Format("{0}: {1}: {2}", this.GetType(), "DoExternalLabelPrintIfRequired", errorMessage));
                }
            }
        }

        /// <summary>
        /// Decides, one way or another, whether we need to do a direct label print or not
        /// </summary>
        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml, QUARORIO.CPTypes.ProofControlAddOnProcessingMode directLabelMode)
        {
            // Any mode except Never requests a direct label print.
            return (directLabelMode != QUARORIO.CPTypes.ProofControlAddOnProcessingMode.Never);
        }

        protected override TargetType GetReportLabelTargetType()
        {
            return TargetType.kLROutputManagerTargetTypeReportLabel;
        }

        /// <summary>
        /// The results pass through AdaptResultsXml before the base builds the preview, so if
        /// adaptation failed the base receives an empty string.
        /// </summary>
        public override bool CreateReportPreview(string evaluationResultsXml, string logoFilePath, out string previewHtmlFilePath, out string errorMessage)
        {
            evaluationResultsXml = AdaptResultsXml(evaluationResultsXml);
            return base.CreateReportPreview(evaluationResultsXml, logoFilePath, out previewHtmlFilePath, out errorMessage);
        }

        /// <summary>
        /// Printing gets the same reduction to the fulcrum patch as the preview.
        /// </summary>
        public override bool PrintReport(string evaluationResultsXml, string logoFilePath, string spooler, out string errorMessage)
        {
            evaluationResultsXml = AdaptResultsXml(evaluationResultsXml);
            return base.PrintReport(evaluationResultsXml, logoFilePath, spooler, out errorMessage);
        }

        /// <summary>
        /// For each SpotColorEntry with an integer MaxDetlaEFulcrumIndex, this copies the Lab of
        /// the Reference entry at that index into TargetLab, removes the Reference element, and
        /// deletes the Measured/Lab and Differences/Difference nodes at every other position.
        /// Entries without a parseable index stay unchanged. Any exception is logged and yields an
        /// empty string.
        /// </summary>
        private string AdaptResultsXml(string input)
        {
            try
            {
                XmlDocument resultsXml = new XmlDocument();
                resultsXml.LoadXml(input);

                XmlNodeList sampleNodes = resultsXml.SelectNodes("ProofControlData/Results/SamplesCollection/SpotColorEntry");
                if (sampleNodes != null)
                {
                    foreach (XmlNode sampleNode in sampleNodes)
                    {
                        XmlNode graphFulcrumIndexNode = sampleNode.SelectSingleNode("MaxDetlaEFulcrumIndex");

                        if (graphFulcrumIndexNode != null)
                        {
                            int fulcrumIndex = -1;
                            if (int.TryParse(graphFulcrumIndexNode.InnerText, out fulcrumIndex))
                            {
                                // The reference Lab nodes are collected before the Reference
                                // element is removed, so their L, a and b stay readable from the
                                // detached nodes below.
                                XmlNodeList referenceLabNodes = sampleNode.SelectNodes("Reference/Lab");
                                if (referenceLabNodes != null && referenceLabNodes.Count >= fulcrumIndex)
                                {
                                    XmlNode referenceNode = sampleNode.SelectSingleNode("Reference");
                                    referenceNode.ParentNode.RemoveChild(referenceNode);

                                    XmlNode targetLab = sampleNode.SelectSingleNode("TargetLab");
                                    if (targetLab != null)
                                    {
                                        XmlNode targetL = targetLab.SelectSingleNode("L");
                                        if (targetL != null)
                                        {
                                            targetL.InnerText = referenceLabNodes[fulcrumIndex].SelectSingleNode("L").InnerText;
                                        }

                                        XmlNode targeta = targetLab.SelectSingleNode("a");
                                        if (targeta != null)
                                        {
                                            targeta.InnerText = referenceLabNodes[fulcrumIndex].SelectSingleNode("a").InnerText;
                                        }

                                        XmlNode targetB = targetLab.SelectSingleNode("b");
                                        if (targetB != null)
                                        {
                                            targetB.InnerText = referenceLabNodes[fulcrumIndex].SelectSingleNode("b").InnerText;
                                        }
                                    }
                                }

                                // This pruning runs whenever the index parsed, whether or not the
                                // reference branch above applied.
                                XmlNodeList measuredLabNodes = sampleNode.SelectNodes("Measured/Lab");
                                if (measuredLabNodes != null)
                                {
                                    for (int i = 0; i < measuredLabNodes.Count; i++)
                                    {
                                        if (i != fulcrumIndex)
                                            measuredLabNodes[i].ParentNode.RemoveChild(measuredLabNodes[i]);
                                    }
                                }

                                XmlNodeList differencesNodes = sampleNode.SelectNodes("Differences/Difference");
                                if (differencesNodes != null)
                                {
                                    for (int i = 0; i < differencesNodes.Count; i++)
                                    {
                                        if (i != fulcrumIndex)
                                            differencesNodes[i].ParentNode.RemoveChild(differencesNodes[i]);
                                    }
                                }
                            }
                        }
                    }
                }

                return resultsXml.OuterXml;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return string.Empty;
            }
        }
    }
}
