using System;
using System.Linq;
using System.Xml;
using QUARORIO.BasicTypes;
using QUARORIO.Caching.Interfaces;
using BasicTools.Logging;
using LROutputManager.Target;
using QUARORIO.CP.ColorEvaluation;
using LROutputManager.Interfaces;
using Definitions = QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.Evaluation.SpotColor
{
    /// <summary>
    /// Evaluates full-tone patches: each spot color has exactly one measured patch, and that patch
    /// is paired with an all-zero paper row.
    /// </summary>
    [LogAttribute("SpotColorIteration")]
    public class SpotColorFulltonEvaluation : SpotColorEvaluationBase
    {
        #region Construc

        public SpotColorFulltonEvaluation() : base()
        {
        }

        public SpotColorFulltonEvaluation(ILROutputManager outputManager) : base(outputManager)
        {
        }
        #endregion

        #region Internal methods

        internal override bool IsResponsible(string context)
        {
            return Responsible(context);
        }

        /// <summary>
        /// The count of Patches nodes must equal the count of Spotcolor nodes, and ChartID must
        /// parse as an int. Otherwise the XML is left to other evaluations.
        /// </summary>
        public static bool Responsible(string context)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(context);

            //is not fulltone spot color
            if (xDoc.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels") == null)
            {
                return false;
            }

            //missing spotcolorchannle nodes
            XmlNodeList nodesCollections = xDoc.SelectNodes("Measurement/AdditionalInfo/SpotColorChannels/Spotcolor");
            if (nodesCollections == null || nodesCollections.Count == 0)
            {
                return false;
            }

            //misiing patches
            XmlNodeList patchesCollections = xDoc.SelectNodes("Measurement/Patches");
            if (patchesCollections == null || patchesCollections.Count == 0)
            {
                return false;
            }

            //spotcolors and patches mismatch
            if (patchesCollections.Count != nodesCollections.Count)
            {
                return false;
            }

            if (xDoc.SelectSingleNode("Measurement/ChartID") == null)
            {
                //Measurement/ChartID is missing, this is possible due the legacy_measurement_xml->measurement_xml script for OBA (1137). Our mitigation is to not fallback on this way, other evaluations might be responsible for this
                return false;
            }
            else
            {
                int chartIDTmp = -1;
                if (!int.TryParse(xDoc.SelectSingleNode("Measurement/ChartID").InnerText, out chartIDTmp))
                {
                    //Measurement/ChartID is not valid int32, this is possible due the legacy_measurement_xml->measurement_xml script for OBA (1137). Our mitigation is to not fallback on this way, other evaluations might be responsible for this
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Make a decision whether the label must be printed directly on the device.
        /// </summary>
        /// <param name="resultsXml">Measurement XML.</param>
        /// <param name="directLabelMode">Direct label print mode.</param>
        /// <returns>Means whether a DIRECT label print is required.</returns>
        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml, CPTypes.ProofControlAddOnProcessingMode directLabelMode)
        {
            // Always true, whatever the mode. The full-tone label is always printed directly.
            return true;
        }

        #endregion

        #region Protected properties

        protected override TargetType DefaultTargetType
        {
            get { return TargetType.SingleColor; }
        }

        #endregion

        #region Protected methods

        protected override void CalculateMeasurement(ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, MeasurementReport report, ProofControl.EvaluationBase.WedgeClasses.WedgeBase wedge)
        {
            report.LabelType = VerificationLabelType.SpotcolorCalibration;
            Measurement.MeasurementDataWrapper measurementData = new Measurement.MeasurementDataWrapper(measurement.MeasurementDataXml);

            string dbName = string.Empty;
            // All samples must share the first sample's database, and this is checked per sample
            // inside the loop.
            if (report.SamplesCollection.Count > 0)
            {
                dbName = report.SamplesCollection[0].DbName;
            }

            // Spotcolor evaluation is done iteratively for each spotcolor
            for (int i = 0; i < report.SamplesCollection.Count; i++)
            {
                Measurement.MeasurementDataWrapper singleMeasurementData = new Measurement.MeasurementDataWrapper(measurementData);
                singleMeasurementData.InitData(2, measurementData.GetSpectrumSize(), measurementData.GetSpectrumStart(), measurementData.GetSpectrumStep(), measurementData.GetSpectrumRange());

                // Measurement row i is assumed to belong to sample i, so patch order must follow
                // sample order.
                double[] lab = measurementData.GetInputLab(i);
                // Row 0 stands for the paper with zero Lab and a zero spectrum, because full-tone
                // strips measure no paper patch.
                singleMeasurementData.SetLabResults(0, 0, 0, 0);
                singleMeasurementData.SetSpectrumResults(0, new double[measurementData.GetSpectrumSize()]);
                singleMeasurementData.SetLabResults(1, lab[0], lab[1], lab[2]);
                singleMeasurementData.SetSpectrumResults(1, measurementData.GetSpectrum(i));

                string spotName = report.SamplesCollection[i].SpotName;
                string setName = report.SamplesCollection[i].SetName;
                if (report.SamplesCollection[i].DbName != dbName)
                {
                    throw new ArgumentException("FullTone spot color iteration must work with a single db3 for one strip");
                }
                // The final gamut file to be used by the evaluation. The gamut file will be recreated including the paper tint
                // into account
                string gamutFile = CreatePaperTintAwareGamutFile(report);

                // A CMYK of -1 values is passed as the paper tint. The paper tint is taken into
                // account through the gamut file instead.
                MeasureSpot.Init(spotName, setName, dbName, gamutFile, new Definitions.CMYK(-1, -1, -1, -1), false);

                for (int index = 0; index < singleMeasurementData.GetSize(); index++)
                {
                    // Spreads tints evenly from 0 to 100 by integer math. With the 2 rows here,
                    // that gives 0 and 100.
                    singleMeasurementData.SetCmykResults(index, 0, 0, 0, 100 * index / (singleMeasurementData.GetSize() - 1));
                }

                SetMeasurementValues(singleMeasurementData);

                EvaluateSpotColorMeasurement(report, i);

                IMeasureInternal measure = report;
                report.SamplesCollection[i].InPrinterGamut = MeasureSpot.CheckSpotColorGamut(measure.OutOfGamutLowerBoundary, measure.OutOfGamutUpperBoundary);
                MeasureSpot.CalculateCMYKValues(report.DifferenceCalculationSpace);
            }

            // Unlike the dynamic strip path, the measurement is saved once, after all spot colors
            // are done.
            SaveMeasurement();

            MeasureSpot.OverrideOriginalDbFiles();
        }

        #endregion
    }
}
