/*
 * Checks whether a measurement context belongs to this evaluation by matching its wedge
 * identifier, then compares a verification measurement against the target statistics of a printer
 * profile. EvaluateAgainstReference reads the device type from the calibration parameters before
 * initialising the profile. It then asks GetMap to index the target rows by their four ink values.
 * Each measured row is looked up in that index, and the distance between its three measured
 * columns and the matching target columns is computed. Per-patch differences plus the maximum and
 * average go into the results XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes;
using LROutputManager.Target;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.WedgeClasses;
using ProofControl.EvaluationBase.MeasurementClasses;
using ProofControl.EvaluationBase.ResultClasses;
using LROutputManager.Interfaces;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorDomain;
using QUARORIO.Evaluation.Properties;
using QUARORIO.Measurement;
using QUARORIO.PrinterProfile;

namespace QUARORIO.Evaluation
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CaliStripV2Verification : EvaluationBase
    {
        internal override bool IsResponsible(string context)
        {
            return Responsible(context);
        }

        public static bool Responsible(string context)
        {
            // Setting XmlResolver to null stops the parser from resolving external resources
            // referenced by the context XML.
            var measurementDoc = new XmlDocument { XmlResolver = null };
            measurementDoc.LoadXml(context);

            //for preview
            XmlNode measurementNode = measurementDoc.SelectSingleNode("Measurement/CLSID_Wedge");
            if (measurementNode == null)
            {
                measurementNode = measurementDoc.SelectSingleNode("ProofControlData/Measurement/CLSID_Wedge");
            }
            
            // Both sides are lower-cased, so the identifier matches regardless of letter case.
            return measurementNode.InnerText.ToLower() == "57c5cb3b-93be-4e20-823a-52871f196d2e".ToLower();
        }

        protected override TargetType DefaultTargetType { get { return TargetType.CalibrationVerification; } }

        protected override TargetType GetReportLabelTargetType()
        {
            return TargetType.CalibrationVerification;
        }

        /// <summary>
        /// External label printing does nothing for this evaluation.
        /// </summary>
        protected override void DoExternalLabelPrintIfRequired(ProofControlAddOnProcessingMode externalLabelMode, string externalLabelSpooler, string externalLabelLogo, string resultsXml)
        {
  
        }

        /// <summary>
        /// Direct label printing is reported as required for every result and mode.
        /// </summary>
        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml, ProofControlAddOnProcessingMode directLabelMode)
        {
            return true;
        }

        protected override bool EvaluateAgainstReference(OverallStatistics tresholdValues, string referenceXml, WedgeBase wedge, ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, string templateXml, out string innerResultsXml, ref string errorMessageInner)
        {
            innerResultsXml = string.Empty;
            errorMessageInner = string.Empty;

            // A null or empty reference stops evaluation with the standards error before any
            // profile is opened.
            if (string.IsNullOrEmpty(referenceXml))
            {
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_StandardsDefinitionsXmlValid_Error;
                return false;
            }

            MeasurementDataWrapper measurementWrapper = new MeasurementDataWrapper(measurement.MeasurementDataXml);
            PrinterProfileMixed profile = new PrinterProfileMixed();
            DeviceType deviceType;

            // An unrecognised device type ends evaluation with the generic error before Init runs;
            // the parsed value is later passed to GetResult as an integer.
            if (!Enum.TryParse(profile.GetParams(measurement.CalibrationPath).DeviceType, out deviceType))
            {
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_UnknownEvaluationError;
                return false;
            }

            profile.Init(measurement.CalibrationPath);

            int columnCount = profile.GetStatisticSize();
            int rowCount = measurementWrapper.GetSize();

            double[,] pTars = profile.GetStatistic();
            // Measured rows hold three measured values in columns 0–2 and the four ink keys in
            // columns 3–6.
            double[,] pVeri = measurementWrapper.GetResult((int)deviceType);
            
            Dictionary<double, Dictionary<double, Dictionary<double, Dictionary<double, int>>>> pTarsMap = GetMap(pTars, columnCount);
            
            Results results = new Results();
            double averageColorDifference = 0;

            // Starting at Double.MinValue lets the first patch difference replace it.
            double maximumColorDifference = Double.MinValue;

            for (int i = 0; i < rowCount; ++i)
            {
                int pos = 0;
                try
                {
                    // Lookup needs exact double equality on all four inks; a missing key is logged
                    // with the four values and rethrown, aborting the evaluation.
                    pos = pTarsMap[pVeri[i, 3]][pVeri[i, 4]][pVeri[i, 5]][pVeri[i, 6]];
                }
                catch (Exception ex)
                {
                    Log(ex, string.Format("I1: {0}, I2: {1}, I3: {2}, I4: {3}", pVeri[i, 3], pVeri[i, 4], pVeri[i, 5], pVeri[i, 6]));
                    throw;
                }
                
                // Target values sit six, five and four columns from the end, e.g. columnCount 10
                // compares columns 4, 5 and 6 with measured columns 0, 1 and 2.
                double de_l = pTars[pos, (columnCount - 6)] - pVeri[i, 0];
                double de_a = pTars[pos, (columnCount - 5)] - pVeri[i, 1];
                double de_b = pTars[pos, (columnCount - 4)] - pVeri[i, 2];

                // Euclidean distance of the three differences, e.g. 3, 4 and 0 give 5.
                double pArr_i = Math.Sqrt(de_l * de_l + de_a * de_a + de_b * de_b);

                averageColorDifference += pArr_i;
                maximumColorDifference = Math.Max(pArr_i, maximumColorDifference);

                PatchOfResults patch = new PatchOfResults();

                patch.Ink.Cyan = pVeri[i, 3];
                patch.Ink.Magenta = pVeri[i, 4];
                patch.Ink.Yellow = pVeri[i, 5];
                patch.Ink.Black = pVeri[i, 6];
                patch.dE = pArr_i;
                patch.Result = ResultEnum.Passed;
                results.Patches.Add(patch);
            }

            results.Max_dE = maximumColorDifference;
            // With zero rows this divides 0 by 0, giving NaN, and Max_dE stays Double.MinValue.
            results.Avd_dE = averageColorDifference / rowCount;
            results.Result = ResultEnum.Passed;
            innerResultsXml = results.GetXml();

            return true;
        }

        /// <summary>
        /// Builds a four-level index from cyan, magenta, yellow and black in columns 0–3 to the row
        /// index, so each measured patch finds its target row without scanning.
        /// </summary>
        private Dictionary<double, Dictionary<double, Dictionary<double, Dictionary<double, int>>>> GetMap(double[,] pData, int size)
        {
            Dictionary<double, Dictionary<double, Dictionary<double, Dictionary<double, int>>>> pTarsMap = new Dictionary<double, Dictionary<double, Dictionary<double, Dictionary<double, int>>>>();

            // Row count is total elements divided by columns, e.g. 40 elements with size 10 gives
            // 4 rows.
            for (int i = 0; i < pData.Length / size; i++)
            {
                double pLtarC = pData[i, 0];
                double pLtarM = pData[i, 1];
                double pLtarY = pData[i, 2];
                double pLtarK = pData[i, 3];

                try
                {
                    if (!pTarsMap.ContainsKey(pLtarC))
                        pTarsMap.Add(pLtarC, new Dictionary<double, Dictionary<double, Dictionary<double, int>>>());

                    if (!pTarsMap[pLtarC].ContainsKey(pLtarM))
                        pTarsMap[pLtarC].Add(pLtarM, new Dictionary<double, Dictionary<double, int>>());

                    if (!pTarsMap[pLtarC][pLtarM].ContainsKey(pLtarY))
                        pTarsMap[pLtarC][pLtarM].Add(pLtarY, new Dictionary<double, int>());

                    // in EFI profile measures are broken. They may contain some 0C0M0Y0K rows. 
                    if (pLtarC == 0 && pLtarM == 0 && pLtarY == 0 && pLtarK == 0 &&
                        pTarsMap[pLtarC][pLtarM][pLtarY].ContainsKey(0))
                    {
                        continue;
                    }

                    // Any other repeated ink combination makes Add throw; the catch logs it, the
                    // earlier index is kept and the loop continues.
                    pTarsMap[pLtarC][pLtarM][pLtarY].Add(pLtarK, i);
                }
                catch (Exception ex)
                {
                    Log(ex, String.Format("c: {0}, m: {1}, y: {2}, k: {3}", pLtarC, pLtarM, pLtarY, pLtarK));
                }
            }

            return pTarsMap;
        }
    }
}
