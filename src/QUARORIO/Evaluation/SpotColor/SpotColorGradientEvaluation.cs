/*
 * Evaluates a measured spot color gradient against one spot color. Responsible inspects the
 * measurement XML and accepts only single-spot measurements with several patch sets and an integer
 * ChartID; IsResponsible forwards to it. CalculateMeasurement uses only the report's first sample:
 * it initializes MeasureSpot with that sample's names and a paper-tint-aware gamut file, gives the
 * patches a linear K ramp, evaluates sample 0 and saves. CalculateOverallStatistics then builds
 * the report-level figures from that same first sample. A direct label print is always reported as
 * required, using the gradient target type.
 */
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
using System;
using System.Linq;
using System.Xml;

namespace QUARORIO.Evaluation.SpotColor
{
    /// <summary>
    /// Concrete implementation of a spot color gradient evaluation
    /// </summary>
    public class SpotColorGradientEvaluation : SpotColorEvaluationBase
    {
        public SpotColorGradientEvaluation() : base() { }

        /// <summary>
        /// public constructor
        /// </summary>
        public SpotColorGradientEvaluation(ILROutputManager outputManager) : base(outputManager) { }

        internal override bool IsResponsible(string context)
        { return Responsible(context); }

        /// <summary>
        /// Malformed context makes LoadXml throw an XmlException, which is not caught here; every
        /// other mismatch below returns false.
        /// </summary>
        public static bool Responsible(string context)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(context);
            XmlNode spotChannelsNode = doc.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels");
            if (spotChannelsNode == null)
                return false;

            XmlNode fulcrumIndexNode = doc.SelectSingleNode("Measurement/ChartID");
            if (fulcrumIndexNode == null)
                return false;

            XmlNodeList spotColorNodes = doc.SelectNodes("Measurement/AdditionalInfo/SpotColorChannels/Spotcolor");
            if (spotColorNodes == null || spotColorNodes.Count == 0)
                return false;

            XmlNodeList patchesNodes = doc.SelectNodes("Measurement/Patches");
            if (patchesNodes == null || patchesNodes.Count == 0)
                return false;

            // Together with the empty check above, this requires at least two Patches elements, so
            // a single patch set is rejected.
            if (patchesNodes.Count <= 1)
                return false;

            // Exactly one Spotcolor entry is accepted; two or more channels are rejected here.
            if (spotColorNodes.Count != 1)
                return false;

            int fulcrumIndex = -1;

            // ChartID must parse as an integer, so "3" passes and "A3" fails; the parsed value is
            // not used further.
            if (!int.TryParse(fulcrumIndexNode.InnerText, out fulcrumIndex))
                return false;

            return true;
        }

        /// <summary>
        /// Decides whether the external label print is required for the necessary configuration of the outputs
        /// </summary>
        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml, ProofControlAddOnProcessingMode directLabelMode)
        {
            // Returns true for every mode, including Never, so directLabelMode has no effect in
            // this class.
            return true;
        }

        /// <summary>
        /// default target type that will be used for printing labels, when external printing is required
        /// </summary>
        protected override TargetType DefaultTargetType
        {
            get
            {
                return TargetType.kLROutputManagerTargetTypeGradient;
            }
        }

        /// <summary>
        /// Calculates all the values related to the measurement
        /// </summary>
        /// <param name="measurement">Measurement whose serialized XML will be passed to the evaluation engine</param>
        /// <param name="report">Report object to collect data for</param>
        protected override void CalculateMeasurement(ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, MeasurementReport report, ProofControl.EvaluationBase.WedgeClasses.WedgeBase wedge)
        {
            report.LabelType = VerificationLabelType.IrregularPatches;

            // Only the first sample is evaluated, so SamplesCollection must hold at least one
            // entry or the indexing throws.
            string strSpotName = report.SamplesCollection[0].SpotName;
            string strSetName = report.SamplesCollection[0].SetName;
            string paperTintAwarePaperGamutFileName = CreatePaperTintAwareGamutFile(report);

            MeasureSpot.Init(strSpotName, strSetName, report.SamplesCollection[0].DbName, paperTintAwarePaperGamutFileName, new CMYK(-1, -1, -1, -1), false);
            MeasurementDataWrapper measureWrapper = new MeasurementDataWrapper(measurement.MeasurementDataXml);

            // Integer arithmetic spreads K from 0 to 100 across the patches while C, M and Y stay
            // 0: 5 patches give 0, 25, 50, 75, 100, and 4 patches give 0, 33, 66, 100.
            for (int j = 0; j < measureWrapper.GetSize(); j++)
            {
                measureWrapper.SetCmykResults(j, 0, 0, 0, 100 * j / (measureWrapper.GetSize() - 1));
            }

            SetMeasurementValues(measureWrapper);

            EvaluateSpotColorMeasurement(report, 0);

            IMeasureInternal reportOverall = report;
            // The gamut check uses the report's boundaries, reached through its IMeasureInternal
            // view, and stores the result on the first sample before CMYK values are calculated in
            // the report's difference space.
            report.SamplesCollection[0].InPrinterGamut = MeasureSpot.CheckSpotColorGamut(reportOverall.OutOfGamutLowerBoundary,
                reportOverall.OutOfGamutUpperBoundary);
            MeasureSpot.CalculateCMYKValues(report.DifferenceCalculationSpace);
            // Saving follows the CMYK calculation, and OverrideOriginalDbFiles runs last.
            SaveMeasurement();
            MeasureSpot.OverrideOriginalDbFiles();
        }

        /// <summary>
        /// Calculates overall statistics
        /// </summary>
        /// <param name="tresholdValues">Treshold values</param>
        protected override void CalculateOverallStatistics(MeasurementReport report, OverallStatistics tresholdValues)
        {
            OverallStatistics derivedStatistics;

            double avgDeltaEIn = 0;
            double maxDeltaE = 0;
            double maxDeltaEIn = -1;

            // With no samples, the average and overall maximum stay 0 and the in-gamut maximum
            // stays -1.
            if (report.SamplesCollection != null && report.SamplesCollection.Count > 0)
            {
                SpotColorEntry first = report.SamplesCollection[0];

                // An out-of-gamut first sample leaves MaxDeltaEInGamut at -1 while
                // MaxDeltaEOverall still takes its MaxDeltaE. For example, MaxDeltaE 4.2 out of
                // gamut yields -1 in gamut and 4.2 overall.
                if (!first.IsOutOfPrinterGamut)
                    maxDeltaEIn = first.MaxDeltaE;
                maxDeltaE = first.MaxDeltaE;
                // The sample's DeltaE becomes the in-gamut average whether or not the sample is
                // out of gamut.
                avgDeltaEIn = first.DeltaE;
            }


            derivedStatistics = new OverallStatistics();

            derivedStatistics.AverageDeltaEInGamut = avgDeltaEIn;
            derivedStatistics.MaxDeltaEInGamut = maxDeltaEIn;
            derivedStatistics.MaxDeltaEOverall = maxDeltaE;

            report.DerivedStatistics = derivedStatistics;
        }

    }
}
