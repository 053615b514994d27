/*
 * Evaluates a spot-color tint strip. Each ink's measured tint patches are paired with one shared
 * paper-tint patch and sent through the MeasureSpot engine, one ink at a time, and the results are
 * then reduced to pass/fail statistics. CalculateMeasurement builds three lookups that line up by
 * ink order: a patch-number-to-row map, index channels grouped by ink name, and each ink's
 * position in the report's channel list. Responsible inspects the context XML to decide whether
 * this evaluation applies. The label overrides decide from the processing mode and the pass state
 * whether a label is printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.BasicTypes;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.ColorEvaluation;
using BasicTools.Logging;
using LROutputManager.Target;
using LROutputManager.Interfaces;
using Definitions = QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.Evaluation.SpotColor
{
    [LogAttribute("SpotColorIteration")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SpotColorDynamicStripEvaluation : SpotColorEvaluationBase
    {
        #region Construc

        public SpotColorDynamicStripEvaluation() : base()
        {
        }

        public SpotColorDynamicStripEvaluation(ILROutputManager outputManager) : base(outputManager)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds a lookup from patch number to measurement row, taking the fourth CMYK value of
        /// each row as that row's patch number. Slot 0 holds -1, and the array has one slot more
        /// than there are rows, so numbers 1..size fit. For example, rows whose fourth values are 2
        /// and 1 give [-1,1,0]. A number outside 0..size throws IndexOutOfRangeException, a
        /// repeated number keeps the later row, and slots that are never filled stay 0.
        /// </summary>
        private int[] GetPatchMapping(Measurement.MeasurementDataWrapper measurementData)
        {
            int[] patches = new int[measurementData.GetSize() + 1];
            patches[0] = -1;
            for (int i = 0; i < measurementData.GetSize(); i++)
            {
                double[] cmyk = measurementData.GetCmyk(i);
                patches[(int)cmyk[3]] = i;
            }
            return patches;
        }

        /// <summary>
        /// Returns, for each ink group in channelMap in key order, the position of its channel in
        /// channelList, or -1 when nothing matches. The group is represented by the first ink of
        /// its first entry. Equal Guids match, and two empty IDs also count as equal. When both IDs
        /// are set but differ, the entry is skipped. Otherwise a non-spot entry matches when its
        /// type minus "ch_" equals the lowercased ink name minus "Multi ICC: ", so "Multi ICC:
        /// Cyan" matches "ch_cyan". The array is sized by channelList, so having more keys than
        /// channels throws.
        /// </summary>
        private int[] GetChannnelMapping(Dictionary<string, List<CPTypes.Classes.ChannelIndex>> channelMap, List <ChannelEntry> channelList)
        {
            int[] channels = new int[channelList.Count];
            for (int i = 0; i < channelList.Count; i++)
            {
                channels[i] = -1;
            }
            int iterator = 0;
            foreach (string key in channelMap.Keys)
            {
                CPTypes.Classes.Ink ink = channelMap[key][0].Inks[0];
                channels[iterator] = -1;
                for (int i = 0; i < channelList.Count; i++)
                {
                    // An empty ChannelId is treated as Guid.Empty, while a non-empty string that
                    // is not in Guid format makes the constructor throw FormatException.
                    Guid guid = Guid.Empty;
                    if (!string.IsNullOrEmpty(channelList[i].ChannelId))
                    {
                        guid = new Guid(channelList[i].ChannelId);
                    }

                    if (ink.ChannelId == guid)
                    {
                        channels[iterator] = i;
                        break;
                    }
                    if (ink.ChannelId != Guid.Empty && guid != Guid.Empty)
                    {
                        // Channel ID is defined so there's no need to check any further properties, they mismatch
                        continue;
                    }

                    if (channelList[i].ChannelType == "ch_spot")
                    {
                        // Do not compare string property here, since comparison is already made
                        if (ink.ChannelId == guid)
                        {
                            channels[iterator] = i;
                            break;
                        }
                    }
                    else
                    {
                        string inkName = ink.ColorName.Replace("Multi ICC: ", "").ToLower();
                        if (channelList[i].ChannelType.Replace("ch_", "") == inkName)
                        {
                            channels[iterator] = i;
                            break;
                        }
                    }
                }
                iterator++;
            }
            return channels;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// For each ink group this builds a fresh data set of tintCount+1 rows. Row 0 is the paper
        /// tint with all-zero CMYK; rows 1..n hold the ink's tints in the fourth CMYK slot together
        /// with their measured Lab and spectrum. The data is loaded into MeasureSpot for that ink's
        /// report channel, evaluated, gamut-checked, converted to CMYK values and saved, and the
        /// database files are overridden once after all inks are done.
        /// </summary>
        protected override void CalculateMeasurement(ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, MeasurementReport report, ProofControl.EvaluationBase.WedgeClasses.WedgeBase wedge)
        {
            report.LabelType = VerificationLabelType.EvaluationOverview;

            Measurement.MeasurementDataWrapper measurementData = new Measurement.MeasurementDataWrapper(measurement.MeasurementDataXml);

            int paperTintIndex = -1;
            int[] patches = GetPatchMapping(measurementData);
            // paperTintIndex is the patch number that GetChannelIndices assigns to the 0% entry;
            // if no such entry exists it stays -1, and patches[-1] then throws.
            Dictionary<string, List<CPTypes.Classes.ChannelIndex>> mapping = GetChannelIndices(measurement, out paperTintIndex);
            int[] channels = GetChannnelMapping(mapping, report.ChannelsCollection);

            // The paper tint is measured once and reused as row 0 of every ink's data set.
            double[] paperTintLab = measurementData.GetInputLab(patches[paperTintIndex]);
            double[] paperTintSpectrum = measurementData.GetSpectrum(patches[paperTintIndex]);

            // Patch numbers start at 1 and run through the tints in group order; with groups of 3
            // and 4 tints, the first group reads patches 1 to 3 and the second reads 4 to 7.
            int patchOffset = 1;

            int offset = 0;
            foreach (string key in mapping.Keys)
            {
                Measurement.MeasurementDataWrapper measurementDataWrapper = new Measurement.MeasurementDataWrapper(measurementData);

                // If the ink has no matching channel, this value is -1 and the SamplesCollection
                // access below throws.
                int channelOffset = channels[offset];
                int tintCount = mapping[key].Count;
                int totalCount = tintCount + 1;
                measurementDataWrapper.InitData(totalCount, measurementData.GetSpectrumSize(), measurementData.GetSpectrumStart(), measurementData.GetSpectrumStep(), measurementData.GetSpectrumRange());
                // Tints records 0 for the paper row, followed by each ink tint truncated to an
                // int.
                report.SamplesCollection[channelOffset].Tints = new int[totalCount];
                report.SamplesCollection[channelOffset].Tints[0] = 0;

                measurementDataWrapper.SetCmykResults(0, 0, 0, 0, 0);
                measurementDataWrapper.SetLabResults(0, paperTintLab[0], paperTintLab[1], paperTintLab[2]);
                measurementDataWrapper.SetSpectrumResults(0, paperTintSpectrum);

                for (int i = 0; i < tintCount; i++)
                {
                    CPTypes.Classes.Ink ink = mapping[key][i].Inks[0];
                    int offsetPatchMap = patches[patchOffset + i];

                    double[] lab = measurementData.GetInputLab(offsetPatchMap);
                    double[] spectrum = measurementData.GetSpectrum(offsetPatchMap);

                    int index = i + 1;
                    report.SamplesCollection[channelOffset].Tints[index] = (int)ink.Tint;
                    measurementDataWrapper.SetCmykResults(index, 0, 0, 0, ink.Tint);
                    measurementDataWrapper.SetLabResults(index, lab[0], lab[1], lab[2]);
                    measurementDataWrapper.SetSpectrumResults(index, spectrum);
                }

                string spotName = report.SamplesCollection[channelOffset].SpotName;
                string setName = report.SamplesCollection[channelOffset].SetName;
                string dbName = report.SamplesCollection[channelOffset].DbName;

                // MeasureSpot is re-initialised for every ink with that channel's names, the
                // report's gamut file and its paper tint CMYK.
                MeasureSpot.Init(spotName, setName, dbName, report.GamutFile, report.PaperTintCMYK, false);

                SetMeasurementValues(measurementDataWrapper);

                SaveMeasurement();

                EvaluateSpotColorMeasurement(report, channelOffset);

                IMeasureInternal measure = report;
                report.SamplesCollection[channelOffset].InPrinterGamut = MeasureSpot.CheckSpotColorGamut(measure.OutOfGamutLowerBoundary, measure.OutOfGamutUpperBoundary);
                // CMYK values are always computed with CIEDE2000 here, whatever the report's own
                // difference space is.
                MeasureSpot.CalculateCMYKValues(Definitions.ColorDifferenceCalculationSpace.CIEDE2000);

                SaveMeasurement();
                patchOffset = patchOffset + tintCount;

                offset++;
            }
            MeasureSpot.OverrideOriginalDbFiles();
        }

        /// <summary>
        /// Averages dAverage_E over each sample's Differences, skipping the first entry (the
        /// paper-tint row), and tracks the maximum. For example, [w,1.0,3.0] and [w,2.0] give an
        /// average of 2.0 and a maximum of 3.0. With no entries the average stays 0 and the maximum
        /// stays -1. The in-gamut and overall fields get the same values, and the pass flags
        /// compare against the thresholds with &lt;=.
        /// </summary>
        protected override void CalculateOverallStatistics(MeasurementReport report, OverallStatistics treshholdValues)
        {
            double maxDeltaE = -1;
            double average = 0;
            
            if (report.SamplesCollection != null && report.SamplesCollection.Count > 0)
            {
                int count = 0;
                foreach (SpotColorEntry sce in report.SamplesCollection)
                {
                    if (sce.Differences != null)
                    {
                        bool isWhite = true;
                        foreach (Definitions.t_AvgStatistic diff in sce.Differences)
                        {
                            if (isWhite)
                            {
                                isWhite = false;
                                continue;
                            }

                            if (diff.dAverage_E > maxDeltaE)
                            {
                                maxDeltaE = diff.dAverage_E;
                            }
                            average += diff.dAverage_E;
                            count++;
                        }
                    }
                }

                if (count > 0)
                {
                    average /= count;
                }
            }
           
            report.DerivedStatistics = new OverallStatistics();
            report.DerivedStatistics.AverageDeltaEInGamut = average;
            report.DerivedStatistics.AverageDeltaEOverall = average;
            report.DerivedStatistics.MaxDeltaEInGamut = maxDeltaE;
            report.DerivedStatistics.MaxDeltaEOverall = maxDeltaE;
            report.DerivedStatistics.ValidationResultDependsOn = treshholdValues.ValidationResultDependsOn;
            report.DerivedStatistics.MaximumColorDifference = treshholdValues.MaximumColorDifference;
            report.DerivedStatistics.AverageColorDifference = treshholdValues.AverageColorDifference;
            report.DerivedStatistics.AvgDeltaEPassed = report.DerivedStatistics.AverageDeltaEInGamut <= treshholdValues.AverageColorDifference;
            report.DerivedStatistics.MaxDeltaEPassed = report.DerivedStatistics.MaxDeltaEInGamut <= treshholdValues.MaximumColorDifference;
        }

        /// <summary>
        /// Adds the serializer type attributes to the IndexChannel element when they are missing,
        /// so the generic serializer can build an IndexChannelDefinition. Consecutive entries with
        /// the same Name are grouped into one list. An entry whose first ink has tint 0 is not
        /// added to any list and instead marks the paper tint, although a new name on such an entry
        /// still creates an empty list. A name that reappears after a different name makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, List<CPTypes.Classes.ChannelIndex>> GetChannelIndices(ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, out int paperTintIndex)
        {
            string indexChannelXml = measurement.IndexChannelXml;
            if (!indexChannelXml.Contains("type=\"QUARORIO.CPTypes.Classes.IndexChannelDefinition\""))
            {
                indexChannelXml = indexChannelXml.Replace("<IndexChannel", "<IndexChannel assembly=\"CPTypes\" type=\"QUARORIO.CPTypes.Classes.IndexChannelDefinition\"");
            }

            CPTypes.Classes.IndexChannelDefinition indexChannelDefinitions = (CPTypes.Classes.IndexChannelDefinition)Tools.XML.GenericXmlTypeClassSerializer.LoadXmlFromString(indexChannelXml);
            Dictionary<string, List<CPTypes.Classes.ChannelIndex>> res = new Dictionary<string, List<CPTypes.Classes.ChannelIndex>>();
            paperTintIndex = -1;

            // x is the patch number the next non-zero tint will take; the paper tint takes the
            // current number without advancing it, so tints 100, 50, 0 give paperTintIndex 3.
            int x = 1;
            string currentInkName = string.Empty;

            foreach (CPTypes.Classes.ChannelIndex channel in indexChannelDefinitions.ChannelIndexes)
            {
                if (channel.Name != currentInkName)
                {
                    currentInkName = channel.Name;
                    res.Add(currentInkName, new List<CPTypes.Classes.ChannelIndex>());
                }

                if (channel.Inks[0].Tint == 0)
                {
                    paperTintIndex = x;
                }
                else
                {
                    res[currentInkName].Add(channel);
                    x++;
                }
            }
            return res;
        }

        #endregion

        #region Protected properties

        protected override TargetType DefaultTargetType
        {
            get { return TargetType.DynamicStripMeasurement; }
        }

        #endregion

        #region Internal methods

        internal override bool IsResponsible(string context)
        {
            return Responsible(context);
        }

        /// <summary>
        /// Accepts the context only when all of these hold: SpotColorChannels exists under either
        /// root path, an IndexChannel child exists, isWedge parses as true, and ChartType names
        /// SpotColorCalibration or DynamicStrip. Malformed XML makes LoadXml throw XmlException,
        /// which is not caught here. Setting XmlResolver to null keeps external resources from
        /// being resolved.
        /// </summary>
        public static bool Responsible(string context)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(context);

            XmlNode spotcolorNode = xDoc.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels");
            if (spotcolorNode == null)
            {
                spotcolorNode = xDoc.SelectSingleNode("ProofControlData/Measurement/AdditionalInfo/SpotColorChannels");
                if (spotcolorNode == null)
                {
                    return false;
                }
            }

            if (xDoc.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels/IndexChannel") == null &&
                xDoc.SelectSingleNode("ProofControlData/Measurement/AdditionalInfo/SpotColorChannels/IndexChannel") == null)
            {
                return false;
            }

            XmlNode chartTypeNode = spotcolorNode.SelectSingleNode("ChartType");
            if (chartTypeNode == null)
            {
                return false;
            }

            XmlNode isWedgeNode = spotcolorNode.SelectSingleNode("isWedge");
            if (isWedgeNode == null)
            {
                return false;
            }

            bool isWedge;
            if (!bool.TryParse(isWedgeNode.InnerText, out isWedge))
            {
                return false;
            }

            if (!isWedge)
            {
                return false;
            }

            try
            {
                QUARORIO.CPTypes.System.ChartType chartTypeEnum = (QUARORIO.CPTypes.System.ChartType)Enum.Parse(typeof(QUARORIO.CPTypes.System.ChartType), chartTypeNode.InnerText);

                if (chartTypeEnum != QUARORIO.CPTypes.System.ChartType.SpotColorCalibration && chartTypeEnum != QUARORIO.CPTypes.System.ChartType.DynamicStrip)
                {
                    return false;
                }
            }
            catch (ArgumentException)
            {
                // Enum.Parse throws ArgumentException for a name that is not defined or for empty
                // text, so such contexts are rejected.
                return false;
            }

            return true;
        }

        protected override TargetType GetReportLabelTargetType()
        {
            return TargetType.EvaluationOverview;
        }

        /// <summary>
        /// Prints when the mode is Always, or when it is IfVerificationPassed and the evaluation
        /// passed, because &amp;&amp; binds tighter than ||. Nothing is printed when the spooler is
        /// empty, and a failed print is logged with the returned error message.
        /// </summary>
        protected override void DoExternalLabelPrintIfRequired(CPTypes.ProofControlAddOnProcessingMode externalLabelMode, string externalLabelSpooler, string externalLabelLogo, string resultsXml)
        {
            if (externalLabelMode == CPTypes.ProofControlAddOnProcessingMode.Always ||
                externalLabelMode == CPTypes.ProofControlAddOnProcessingMode.IfVerificationPassed && this._evaluationPassed)
            {
                string errorMessage;
                if (!string.IsNullOrEmpty(externalLabelSpooler) && !PrintLabel(resultsXml, externalLabelLogo, externalLabelSpooler, out errorMessage))
                {
                    global::BasicTools.Logging.Logging.LogMessage(string.Format("{0}: {1}: {2}", this.GetType(), "DoExternalLabelPrintIfRequired", errorMessage));
                }
            }
        }

        /// <summary>
        /// A direct label is required unless the mode is Never, or the mode is IfVerificationPassed
        /// and the results' Passed flag is either missing or false; every other mode returns true.
        /// </summary>
        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml, CPTypes.ProofControlAddOnProcessingMode directLabelMode)
        {
            bool isDirectLabelPrintRequired = true;
            if (directLabelMode == CPTypes.ProofControlAddOnProcessingMode.Never)
            {
                isDirectLabelPrintRequired = false;
            }
            else if (directLabelMode == CPTypes.ProofControlAddOnProcessingMode.IfVerificationPassed)
            {
                bool? result = CPTypes.ProofControlAddOn.ProofControlResult.Create(resultsXml).Passed;
                if (!result.HasValue || !result.Value)
                {
                    isDirectLabelPrintRequired = false;
                }
            }
            return isDirectLabelPrintRequired;
        }
        #endregion
    }
}
