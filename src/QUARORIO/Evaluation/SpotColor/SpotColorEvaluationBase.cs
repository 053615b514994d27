/*
 * Evaluates spot color measurements against a reference result XML and turns them into a
 * serialized MeasurementReport. EvaluateAgainstReference reads the ProofControl standard
 * definitions embedded in the reference. It picks the lowest-priority-number standard whose filter
 * and backing suit the measurement, and for spot color standards it copies that standard's
 * difference metric and delta E limit into the thresholds. It then fills the report from the
 * reference, adds the paper tint from the standard's profile, lets the subclass compute per-sample
 * values through CalculateMeasurement, and derives the overall pass/fail statistics. One
 * SpotMeasureItem, created in the constructor, is shared by the protected helpers and closed at
 * the end of each evaluation. Temporary files recorded along the way are deleted on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Types;
using QUARORIO.Evaluation.Properties;
using QUARORIO.Localized.Resources;
using QUARORIO.MeasureStep;
using QUARORIO.Measurement;
using LROutputManager.Interfaces;
using LROutputManager.Target;
using MXEngineMXProfileMixed;
using ProofControl.BaseTypes;
using ProofControl.EvaluationBase;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.MeasurementClasses;
using ProofControl.EvaluationBase.StandardClasses;
using ProofControl.EvaluationBase.WedgeClasses;
using EvaluationFactory = QUARORIO.Evaluation.EvaluationFactory;
using SoftwareSuiteEnvironment = QUARORIO.BasicTools.SoftwareSuiteEnvironment;

namespace QUARORIO.Evaluation.SpotColor
{
    using Measurement = ProofControl.EvaluationBase.MeasurementClasses.Measurement;

    /// <summary>
    /// Abstract base for spot color evaluations. Subclasses supply CalculateMeasurement and use the
    /// protected helpers, which all operate on the single shared spot measure item.
    /// </summary>
    [LogAttribute("SpotColorIteration")]
    public abstract class SpotColorEvaluationBase : EvaluationBase, IDisposable
    {
        /// <summary>
        /// Created once per instance by both constructors and disposed in Dispose.
        /// EvaluateAgainstReference closes it in its finally block, so it is closed after every
        /// evaluation, whether that evaluation succeeds or fails.
        /// </summary>
        private SpotMeasureItem _measureSpot;

        /// <summary>
        /// Called by EvaluateAgainstReference after the paper tint has been stored on the report
        /// and before the overall statistics are derived. Implementations fill the report's
        /// samples, for example through EvaluateSpotColorMeasurement, so that
        /// CalculateOverallStatistics has entries to aggregate.
        /// </summary>
        protected abstract void CalculateMeasurement(Measurement measurement, MeasurementReport report, WedgeBase wedge);
        
        /// <summary>
        /// Paths of generated working and gamut files. Dispose deletes them while holding a lock on
        /// this list.
        /// </summary>
        private IList<string> _tempFiles = new List<string>();

        public SpotColorEvaluationBase()
        {
            // Both constructors create the spot measure item up front, so the helpers that
            // dereference _measureSpot without a null check can rely on it.
            _measureSpot = Interop.CreateSpotMeasureItem();
        }

        public SpotColorEvaluationBase(ILROutputManager outputManager)
            : base(outputManager)
        {
            _measureSpot = Interop.CreateSpotMeasureItem();
        }

        /// <summary>
        /// Gives subclasses direct access to the shared spot measure item, the same instance that
        /// the helper methods, the finally block and Dispose act on.
        /// </summary>
        protected SpotMeasureItem MeasureSpot
        {
            get
            {
                return _measureSpot;
            }
        }

        /// <summary>
        /// Unless a subclass says otherwise, reports and labels use the evaluation's own target type.
        /// </summary>
        protected override TargetType GetReportLabelTargetType()
        {
            return DefaultTargetType;
        }

        /// <summary>
        /// Intentionally empty, so no external label is printed for spot color evaluations whatever
        /// mode, spooler or logo is passed.
        /// </summary>
        protected override void DoExternalLabelPrintIfRequired(ProofControlAddOnProcessingMode externalLabelMode, string externalLabelSpooler, string externalLabelLogo, string resultsXml)
        {
        }
        /// <summary>
        /// Direct label printing is never requested for this evaluation type.
        /// </summary>
        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml, ProofControlAddOnProcessingMode directLabelMode)
        {
            return false;
        }

        /// <summary>
        /// Returns true or false to indicate compatibility of a measurement data with a standard.
        /// </summary>
        /// <param name="pcStandardFilter">Standard's filter</param>
        /// <param name="measurementFilter">Measuremet's filter</param>
        /// <returns>True if the measurement can be compatibel to the standard, False otherwise.</returns>
        private static bool CheckFilterCompatibility(Filter pcStandardFilter, Filter measurementFilter)
        {
            // each standard is defined wih a Filter.
            // ideally every single measurement should be made with a standard and same filter
            FilterEvaluatuationMode evaluationFilterMode = FilterEvaluatuationMode.UVAndDensitometerIndependent;
            // If the setting cannot be read, the mode falls back to Strict. In that mode only the
            // baseline matches in the first condition are accepted.
            try
            {
                evaluationFilterMode = Settings.Default.FilterEvaluatuationMode;
            }
            catch (System.Exception)
            {
                evaluationFilterMode = FilterEvaluatuationMode.Strict;
            }
            bool retVal = false;
            // Baseline matches that every mode accepts: a standard with no filter, identical
            // filters, or the M0/M2 pair in either direction. For example, a standard on M2 with a
            // measurement on M0 passes this check.
            if (pcStandardFilter == Filter.NotSet || 
                pcStandardFilter == measurementFilter ||
                (pcStandardFilter == Filter.M2 && measurementFilter == Filter.M0) ||
                pcStandardFilter == Filter.M0 && measurementFilter == Filter.M2)
            {
                retVal = true;
            }
            else
            {
                // Each relaxation below only adds matches; none of them clears a true result set
                // by an earlier one. The UV-independent rule is one-way: it accepts an M0 standard
                // with an M3 measurement, but not an M3 standard with an M0 measurement.
                if (evaluationFilterMode == FilterEvaluatuationMode.DesitometerIndependent || evaluationFilterMode == FilterEvaluatuationMode.UVAndDensitometerIndependent)
                {
                    // if one of them is M1 the other may be UV integrated
                    if ((pcStandardFilter == Filter.UvIntegrated && measurementFilter == Filter.M1) ||
                        (pcStandardFilter == Filter.M1 && measurementFilter == Filter.UvIntegrated))
                    {
                        retVal = true;
                    }
                }
                if (evaluationFilterMode == FilterEvaluatuationMode.UVIndependent || evaluationFilterMode == FilterEvaluatuationMode.UVAndDensitometerIndependent)
                {
                    if (pcStandardFilter == Filter.M0 && measurementFilter == Filter.M3)
                    {
                        retVal = true;
                    }
                }
                // DoNotCheckFilters accepts any pair. It is reached only when the baseline test
                // failed, which gives the same result because the baseline case already returns
                // true.
                if (evaluationFilterMode == FilterEvaluatuationMode.DoNotCheckFilters)
                {
                    return true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the candidate with the smallest Priority value among the definitions that pass
        /// the filter and backing checks. The chosen standard is loaded from its XML file into the
        /// out parameter.
        /// </summary>
        private static bool GetCorrespondingStandardDefinition(List<ProofControlStandardDefinitionItem> standardsDefinitionsList, WedgeBase wedge,
            Measurement measurement, out StandardBase standard)
        {
            standard = null;
            String erroMessage = String.Empty;
            XmlDocument xmlDoc = null;
            List<ProofControlStandardDefinitionItem> resultsList = new List<ProofControlStandardDefinitionItem>();
            foreach (ProofControlStandardDefinitionItem standardDef in standardsDefinitionsList)
            {
                // Filter must be compatible per CheckFilterCompatibility. Backing must match
                // exactly, unless the definition's backing is NA, which fits any measurement
                // backing.
                if (!CheckFilterCompatibility(standardDef.Filter, measurement.MeasurementParams.Filter))
                {
                    continue;
                }

                if (standardDef.Backing != measurement.MeasurementParams.Backing 
                    && standardDef.Backing != Backing.NA)
                {
                    continue;
                }

                StandardBase standardBase =
                    new StandardBase(100);

                // Each compatible definition is loaded here as a check. A missing file or a
                // standard that fails to load ends the whole search with false, even if other
                // candidates would have been valid.
                if (!File.Exists(standardDef.ProofStandardFilePath))
                {
                    return false;
                }

                xmlDoc = new XmlDocument();
                xmlDoc.Load(standardDef.ProofStandardFilePath);

                if (!standardBase.LoadFromXml(xmlDoc.DocumentElement.OuterXml, out erroMessage, true))
                {
                    return false;
                }

                resultsList.Add(standardDef);
            }

            // Strictly-less comparison, so when two candidates share the lowest priority the one
            // listed first wins. For example, priorities 3, 1, 1 select the second entry.
            int prio = Int32.MaxValue;
            ProofControlStandardDefinitionItem foundItem = null;
            foreach (ProofControlStandardDefinitionItem stItem in resultsList)
            {
                if (stItem.Priority < prio)
                {
                    prio = stItem.Priority;
                    foundItem = stItem;
                }
            }

            if (foundItem == null)
            {
                return false;
            }

            // The winning file is read a second time into a fresh StandardBase. The load result is
            // not checked here, because the same file already loaded successfully in the first
            // pass.
            standard = new StandardBase(100);
            xmlDoc = new XmlDocument();
            xmlDoc.Load(foundItem.ProofStandardFilePath);
            standard.LoadFromXml(xmlDoc.DocumentElement.OuterXml, out erroMessage, true);
            return true;
        }

        /// <summary>
        /// Maps the standard's spot color analysis type to the report's color difference metric.
        /// Types that have no metric counterpart (None, dH, dCh, wDCh, or anything unlisted) throw
        /// ArgumentException. EvaluateAgainstReference catches that exception and keeps the
        /// previous metric.
        /// </summary>
        private QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric ToColorDifferenceMetric(AnalysisType analysis)
        {
                QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.de76;
                switch (analysis)
                {
                    case AnalysisType.None:
                        throw new ArgumentException("No conversion for None");
                    case AnalysisType.dE76:
                        metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.de76;
                        break;
                    case AnalysisType.dH:
                        throw new ArgumentException("No conversion for dH");
                    case AnalysisType.dE94:
                        metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.de94;
                        break;
                    case AnalysisType.dE2000:
                        metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.de2000;
                        break;
                    case AnalysisType.dE1CMC:
                        metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.de1CMC21;
                        break;
                    case AnalysisType.dE2CMC:
                        metric = QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.de1CMC11;
                        break;
                    case AnalysisType.dCh:
                        throw new ArgumentException("No conversion for dCh");
                    case AnalysisType.wDCh:
                        throw new ArgumentException("No conversion for wDCh");
                    default:
                        throw new ArgumentException("No conversion => Not Implemented");
                }
                return metric;
        }

        /// <summary>
        /// Checks the job validity based on dif between the reference and the standard.
        /// </summary>
        /// <param name="tresholdValues">The OS</param>
        /// <param name="referenceXml">The measurement Result XML with the REFERENCE data (hardproof)</param>
        /// <param name="wedge">The wedge used for the Measurement</param>
        /// <param name="measurement">The measurement</param>
        /// <param name="templateXml">The template associated with this measurement</param>
        /// <param name="innerResultsXml">Inner results XML.</param>
        /// <param name="errorMessageInner">The error message.</param>
        /// <returns></returns>
        protected override bool EvaluateAgainstReference(OverallStatistics tresholdValues, String referenceXml, WedgeBase wedge,
          Measurement measurement, String templateXml, out String innerResultsXml, ref String errorMessageInner)
        {
            // Both outputs are reset first, so every return path leaves them in a defined state.
            innerResultsXml = string.Empty;
            errorMessageInner = String.Empty;

            if (String.IsNullOrEmpty(referenceXml))
            {
                errorMessageInner = Evaluation.Properties.Resources.ProofControlEvaluation_Evaluate_StandardsDefinitionsXmlValid_Error;
                return false;
            }

            String xml = referenceXml;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.LoadXml(xml);

                // Expected shape: root/AdditionalInfo/ProofControlStandards/ProofControlStandard,
                // each with ID, Backing, Filter, FilePathName and an optional Priority. If any
                // level is missing, the standard lookup is skipped and evaluation proceeds with
                // the thresholds as passed in.
                XmlNode additionalInfoNode = xmlDoc.DocumentElement.SelectSingleNode("AdditionalInfo");

                StandardBase standard = null;
                List<ProofControlStandardDefinitionItem> toolResults = new List<ProofControlStandardDefinitionItem>();
                if (additionalInfoNode != null)
                {
                    XmlNode proofControlStandardsParentNode = additionalInfoNode.SelectSingleNode("ProofControlStandards");
                    if (proofControlStandardsParentNode != null && proofControlStandardsParentNode.Name == "ProofControlStandards")
                    {
                        XmlNodeList standardDefinitionNodes = proofControlStandardsParentNode.SelectNodes("ProofControlStandard");

                        if (standardDefinitionNodes != null && standardDefinitionNodes.Count > 0)
                        {
                            int counter = 0;
                            foreach (XmlNode standardDefNode in standardDefinitionNodes)
                            {
                                String id = standardDefNode["ID"].InnerText,
                                    backingTxt = standardDefNode["Backing"].InnerText,
                                    filterTxt = standardDefNode["Filter"].InnerText,
                                    filePathName = standardDefNode["FilePathName"].InnerText;
                                // Without a readable Priority, a definition's priority is its
                                // zero-based position in the list, so earlier entries rank higher.
                                // The missing value is only logged when there is more than one
                                // definition, because a lone entry has nothing to compete with.
                                int order = counter++;
                                try
                                {
                                    order = Int32.Parse(standardDefNode["Priority"].InnerText);
                                }
                                catch (Exception ex)
                                {
                                    if (standardDefinitionNodes.Count > 1)
                                    {
                                        global::BasicTools.Logging.Logging.Log(ex, global::BasicTools.Logging.ColorProofProductThread.Main, "No priority in the ProofControlStandard.");
                                    }
                                }

                                // A malformed ID, Filter or Backing throws here. The outer catch
                                // logs it and skips all standard handling, but the evaluation
                                // itself still runs.
                                Guid standardId = new Guid(id);
                                StandardProofControlFilter filterEnum = (StandardProofControlFilter)Enum.Parse(typeof(StandardProofControlFilter), filterTxt, true);
                                StandardProofControlBacking backingEnum = (StandardProofControlBacking)Enum.Parse(typeof(StandardProofControlBacking), backingTxt, true);

                                Filter filter = Filter.NotSet;
                                // Parsed filter names that are not listed map to Filter.NotSet,
                                // which CheckFilterCompatibility treats as compatible with any
                                // measurement.
                                switch (filterEnum)
                                {
                                    case StandardProofControlFilter.M0:
                                        filter = Filter.M0;
                                        break;
                                    case StandardProofControlFilter.M1:
                                        filter = Filter.M1;
                                        break;
                                    case StandardProofControlFilter.M2:
                                        filter = Filter.M2;
                                        break;
                                    case StandardProofControlFilter.M3:
                                        filter = Filter.M3;
                                        break;
                                    case StandardProofControlFilter.UVI:
                                        filter = Filter.UvIntegrated;
                                        break;
                                    default:
                                        break;
                                }
                                Backing backing = Backing.NA;
                                // Backings other than White or Black map to NA, which
                                // GetCorrespondingStandardDefinition accepts for any measurement
                                // backing.
                                switch (backingEnum)
                                {
                                    case StandardProofControlBacking.White:
                                        backing = Backing.White;
                                        break;
                                    case StandardProofControlBacking.Black:
                                        backing = Backing.Black;
                                        break;
                                    default:
                                        break;
                                }
                                ProofControlStandardDefinitionItem resultItem = new ProofControlStandardDefinitionItem(standardId, filter, backing, filePathName, order);

                                toolResults.Add(resultItem);
                            }

                            if (GetCorrespondingStandardDefinition(toolResults, wedge, measurement, out standard))
                            {
                                // Thresholds are overridden only for spot color standards. For
                                // other norm versions, the caller's metric and limits stay in
                                // effect.
                                if (standard.ISONormVersion == ProofControl.BaseTypes.ISONormVersionEnum.Spotcolor)
                                {
                                    try
                                    {
                                        tresholdValues.DifferenceMetric = ToColorDifferenceMetric(standard.SpotColorAnalysis);
                                        tresholdValues.MaximumColorDifference = standard.SpotColorMaxDeltaE;
                                        tresholdValues.AverageColorDifference = standard.SpotColorMaxDeltaE;
                                        XmlNode node = measurementXmlDoc.DocumentElement.SelectSingleNode("ColorDifferenceMetric");
                                        if (node != null)
                                        {
                                            // The metric is written into the XML node as its
                                            // integer enum value.
                                            node.InnerXml = ((int)tresholdValues.DifferenceMetric).ToString();
                                        }
                                    }
                                    catch (ArgumentException ae)
                                    {
                                        global::BasicTools.Logging.Logging.Log(ae, global::BasicTools.Logging.ColorProofProductThread.Main, "Converting Analysis/Difference metric");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::BasicTools.Logging.Logging.Log(ex, global::BasicTools.Logging.ColorProofProductThread.Main, "Error loading Standard Definition");
            }
            // Evaluate the measurement against the chosen reference.
            try
            {
                // Second phase: runs even when the standard lookup above failed. Any exception
                // here makes the method return false, with the exception message appended to the
                // error text.
                MeasurementReport report = new MeasurementReport();

                // If the reference data cannot be loaded into the report, its user message is
                // appended and the method returns false before any calculation. The finally block
                // still closes the spot item.
                IQuarorioResult imr = report.SearchAndFillFromXml(referenceXml);
                if (!imr.Succeeded)
                {
                    errorMessageInner += imr.UserMessage;
                    return false;
                }

                // The metric must be set before CalculateMeasurement, because
                // EvaluateSpotColorMeasurement passes report.Metric to the spot item when
                // computing differences.
                report.Metric = tresholdValues.DifferenceMetric;

                // fill the paper tint
                CalculatePaperTint(report);

                // calculate paper tint aware measurement
                CalculateMeasurement(measurement, report, wedge);

                // fill data from measurement
                CalculateOverallStatistics(report, tresholdValues);
                // The finished report, including the derived statistics, is serialized with
                // XmlSerializer into the inner results XML.
                StringBuilder reportXml = new StringBuilder();
                if (report != null)
                {
                    using (XmlWriter writer = XmlWriter.Create(reportXml))
                    {
                        XmlSerializer serializer = new XmlSerializer(report.GetType());
                        serializer.Serialize(writer, report);
                    }
                }
                // Success clears any error text that was appended earlier.
                _evaluationPassed = true;
                innerResultsXml = reportXml.ToString();
                errorMessageInner = String.Empty;
                return true;
            }
            catch (Exception e)
            {
                global::BasicTools.Logging.Logging.LogException(e);
                errorMessageInner += e.Message;
                innerResultsXml = String.Empty;
                return false;
            }
            finally
            {
                // Closing happens on every exit path, including the early return and exceptions.
                // Subclasses therefore get a closed spot item after each evaluation.
                if (_measureSpot != null)
                {
                    _measureSpot.Close();
                }
            }

        }

        /// <summary>
        /// Passes measurement data straight to the shared spot item. This would normally come
        /// before SaveMeasurement and EvaluateSpotColorMeasurement in a subclass's
        /// CalculateMeasurement.
        /// </summary>
        protected void SetMeasurementValues(MeasurementDataWrapper data)
        {
            _measureSpot.SetMeasurementValues(data);
        }


       
        /// <summary>
        /// Closes the database and saves any changes which must be done before starting the calculation.
        /// </summary>
        protected void SaveMeasurement()
        {
            _measureSpot.Save();
            
            // A copy of the spot database is kept in the temp folder only at verbose trace level.
            // These copies are not added to _tempFiles, so Dispose leaves them in place.
            if (TraceBase<EvaluationBase>.TraceLevel == TraceLevel.Verbose)
            {
                //only copy file, file should never keep open the db with copy on read
                if (File.Exists(_measureSpot.DbPath))
                {
                    File.Copy(_measureSpot.DbPath, GetTempFile(_measureSpot.SpotName, _measureSpot.SetName, _measureSpot.DbPath));
                }
            }
        }
        
        /// <summary>
        /// Builds a working file from the IterateSpotcolorsTemplate.tramx template and runs
        /// ProfileTools on it to produce a paper-tint-corrected gamut. Returns the new gamut's path
        /// on success, or an empty string if the tool fails without a message. If the tool fails
        /// with a message, it throws that message as an Exception.
        /// </summary>
        protected string CreatePaperTintAwareGamutFile(QUARORIO.CP.ColorEvaluation.MeasurementReport report)
        {
            String pathDataFile = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "ProofControlAddOnData\\IterateSpotcolorsTemplate.tramx");
            String xmlData = File.ReadAllText(pathDataFile);

            // Directory paths go into the template in a special form: backslashes become forward
            // slashes, colons are removed, and the result is prefixed with "%24". For example,
            // C:\Data\Gamuts becomes %24C/Data/Gamuts.
            String srcGamutDirEncoded = Path.GetDirectoryName(report.GamutFile);
            srcGamutDirEncoded = srcGamutDirEncoded.Replace("\\", "/");
            srcGamutDirEncoded = "%24" + srcGamutDirEncoded.Replace(":", "");

            String destGamutDirEncoded = SoftwareSuiteEnvironment.GetAppDataPathForSuite();
            destGamutDirEncoded = destGamutDirEncoded.Replace("\\", "/");
            destGamutDirEncoded = "%24" + destGamutDirEncoded.Replace(":", "");
            String winOutputDir = "ProofControl Output";
            // The output folder name is appended directly to the encoded app data path, with no
            // separator added here.
            destGamutDirEncoded = destGamutDirEncoded + winOutputDir;

            // A fresh GUID in both file names keeps concurrent or repeated evaluations from
            // overwriting each other's working and gamut files.
            Guid guid = Guid.NewGuid();
            String workingFile = @"IterateSpotcolorsWork" + guid + ".tramx";
            String newTintedGamut = @"paperTintAwareGamut" + guid + ".csc";

            xmlData = xmlData.Replace("%SRCGAMUTDIR%", srcGamutDirEncoded);
            xmlData = xmlData.Replace("%SRCGAMUT%", Path.GetFileName(report.GamutFile));
            xmlData = xmlData.Replace("%DESTGAMUTDIR%", destGamutDirEncoded);
            xmlData = xmlData.Replace("%DESTGAMUT%", newTintedGamut);
            xmlData = xmlData.Replace("%WORKINGDIR%", destGamutDirEncoded);

            // Paper tint percentages are scaled to fractions. For example, a cyan of 25 becomes
            // 0.25. The values are written with the invariant culture so the decimal separator is
            // always a dot, whatever the system locale.
            double c = report.PaperTintCMYK.c / 100.0;
            double m = report.PaperTintCMYK.m / 100.0;
            double y = report.PaperTintCMYK.y / 100.0;
            double k = report.PaperTintCMYK.k / 100.0;

            xmlData = xmlData.Replace("%PaperTintFromProfile_CValue%", c.ToString(CultureInfo.InvariantCulture));
            xmlData = xmlData.Replace("%PaperTintFromProfile_MValue%", m.ToString(CultureInfo.InvariantCulture));
            xmlData = xmlData.Replace("%PaperTintFromProfile_YValue%", y.ToString(CultureInfo.InvariantCulture));
            xmlData = xmlData.Replace("%PaperTintFromProfile_KValue%", k.ToString(CultureInfo.InvariantCulture));

            string tramxFile = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), winOutputDir + "\\" + workingFile);
            // The working file is registered for deletion before it is written. Dispose will
            // therefore try to remove it even if a later step throws.
            _tempFiles.Add(tramxFile);

            StreamWriter swXmlData = new StreamWriter(tramxFile);
            swXmlData.Write(xmlData);
            swXmlData.Close();

            String paperTintAwareGamutFile = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), winOutputDir + "\\" + newTintedGamut);
            _tempFiles.Add(paperTintAwareGamutFile);

            ProfileTools proTool = new ProfileTools();
            string errorMessage = "";
            // The tool writes into _outputFolder when one is set, and otherwise into the
            // "ProofControl Output" folder under the suite's app data path.
            bool res =
            proTool.CreatePaperTintCorrectedGamut(tramxFile, "CalcSpot",
                String.IsNullOrEmpty(_outputFolder)
                    ? Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), winOutputDir)
                    : _outputFolder, ref errorMessage);

            if (!res && !String.IsNullOrEmpty(errorMessage))
            {
                throw new Exception(errorMessage);
            }

            if (!res)
            {
                return "";
            }
            return paperTintAwareGamutFile;
        }

        /// <summary>
        /// Builds a unique temp-folder path for a database copy. The run id is the last 8
        /// characters of the lower-cased database file name without ".db3", so that name must have
        /// at least 8 such characters. Spot and set names are cut to their last 8 characters.
        /// </summary>
        private String GetTempFile(String spotName, String setName, String dbName)
        {
            String runId = Path.GetFileName(dbName).ToLower().Replace(".db3", "");
            runId = runId.Substring(runId.Length - 8, 8);

            if (spotName.Length > 8)
            {
                spotName = spotName.Substring(spotName.Length - 8, 8);
            }
            if (setName.Length > 8)
            {
                setName = setName.Substring(setName.Length - 8, 8);
            }

            String tempFilePath = Path.GetTempPath();
            string fileNamePattern = String.Format("{0}_{1}_{2}.db3", runId, spotName, setName);

            String fullFileName = Path.Combine(tempFilePath, fileNamePattern); ;

            // On a name clash, a counter is appended directly to the set name, starting at 0. For
            // example, run_spot_set.db3 is tried first, then run_spot_set0.db3, then
            // run_spot_set1.db3, until an unused name is found.
            int count = 0;
            while (File.Exists(fullFileName))
            {
                fileNamePattern = String.Format("{0}_{1}_{2}{3}.db3", runId, spotName, setName, count);
                fullFileName = Path.Combine(tempFilePath, fileNamePattern);
                count++;
            }

            return fullFileName;
        }

        /// <summary>
        /// Reads the paper tint CMYK from the profile named by report.StandardFile. With no
        /// standard file or an unreadable profile, PaperTintCMYK is left unchanged. A readable
        /// profile without valid tint info sets it to 0,0,0,0. Exceptions are traced and swallowed
        /// so the evaluation continues.
        /// </summary>
        private void CalculatePaperTint(MeasurementReport report)
        {
            try
            {
                if (string.IsNullOrEmpty(report.StandardFile))
                {
                    return;
                }

                ProfileCOMInfo profileComInfo = EvaluationFactory.CreateProfileInfo();
                if (profileComInfo.GetProfileInfo(report.StandardFile) == false)
                {
                    Trace(TraceLevels.Warning, "Unable to get paper tint from profile: " + report.StandardFile);
                    return;
                }
                if (profileComInfo.OutParams != null && profileComInfo.OutParams.IsValid &&
                    profileComInfo.OutParams.MxInfo != null)
                {
                    // The profile's tint array is read as C, M, Y, K in positions 0 to 3, so it
                    // must hold at least four values.
                    double[] CMYK = profileComInfo.OutParams.MxInfo.PaperTintCmyk;
                    report.PaperTintCMYK = new CMYK(CMYK[0], CMYK[1], CMYK[2], CMYK[3]);
                }
                else
                {
                    report.PaperTintCMYK = new CMYK(0, 0, 0, 0);
                }
            }
            catch (Exception e)
            {
                Trace(e, "GetPaperTint");
            }
        }
        /// <summary>
        /// Aggregates only samples that have reference data. Averages use DeltaE and maxima use
        /// MaxDeltaE, both over all such samples and over the in-gamut subset. For example, one
        /// in-gamut sample (DeltaE 1, MaxDeltaE 2) and one out-of-gamut sample (DeltaE 3, MaxDeltaE
        /// 5) give an in-gamut average of 1 and max of 2, and an overall average of 2 and max of 5.
        /// </summary>
        protected virtual void CalculateOverallStatistics(MeasurementReport report, OverallStatistics tresholdValues)
        {
            Double maxDeMialInGamutMax = -1;
            Double averageDeMialInGamut = 0;
            Double maxDeMialOveral = -1;
            Double averageDeMialOveral = 0;

            int countInGamut = 0;
            int countOveral = 0;
            foreach (SpotColorEntry entry in report.SamplesCollection)
            {
                if (entry.HasReferenceData)
                {
                    if (entry.InPrinterGamut == InGamut.Yes)
                    {
                        averageDeMialInGamut += entry.DeltaE;
                        countInGamut++;
                        if (maxDeMialInGamutMax < entry.MaxDeltaE)
                        {
                            maxDeMialInGamutMax = entry.MaxDeltaE;
                        }
                    }

                    averageDeMialOveral += entry.DeltaE;
                    countOveral++;
                    if (maxDeMialOveral < entry.MaxDeltaE)
                    {
                        maxDeMialOveral = entry.MaxDeltaE;
                    }
                }
            }

            // Averages are -1 when a group has no samples, and maxima keep their -1 start value in
            // that case.
            report.DerivedStatistics = new OverallStatistics();

            report.DerivedStatistics.DifferenceMetric = tresholdValues.DifferenceMetric;
            report.DerivedStatistics.AverageDeltaEInGamut = countInGamut > 0 ? averageDeMialInGamut / countInGamut : -1;
            report.DerivedStatistics.AverageDeltaEOverall = countOveral > 0 ? averageDeMialOveral / countOveral : -1;
            report.DerivedStatistics.MaxDeltaEInGamut = maxDeMialInGamutMax;
            report.DerivedStatistics.MaxDeltaEOverall = maxDeMialOveral;
            report.DerivedStatistics.ValidationResultDependsOn = tresholdValues.ValidationResultDependsOn;
            report.DerivedStatistics.MaximumColorDifference = tresholdValues.MaximumColorDifference;
            report.DerivedStatistics.AverageColorDifference = tresholdValues.AverageColorDifference;
            // Pass flags are set only for the OverallStatistics and WithinInkSetGamut modes. For
            // any other mode they keep the defaults of a new OverallStatistics. Each flag compares
            // a measured value against its threshold inclusively.
            if (tresholdValues.ValidationResultDependsOn == ProofControlAddOnValidationResult.OverallStatistics)
            {
                report.DerivedStatistics.MaxDeltaEPassed =
                    report.DerivedStatistics.MaxDeltaEOverall <= tresholdValues.MaximumColorDifference;
                report.DerivedStatistics.AvgDeltaEPassed =
                    report.DerivedStatistics.AverageDeltaEOverall <= tresholdValues.AverageColorDifference;
            }
            else if (tresholdValues.ValidationResultDependsOn == ProofControlAddOnValidationResult.WithinInkSetGamut)
            {
                report.DerivedStatistics.MaxDeltaEPassed =
                    report.DerivedStatistics.MaxDeltaEInGamut <= tresholdValues.MaximumColorDifference;
                report.DerivedStatistics.AvgDeltaEPassed =
                    report.DerivedStatistics.AverageDeltaEInGamut <= tresholdValues.AverageColorDifference;
            }
        }
        /// <summary>
        /// Updates the report's sample at the given index with the spot measurement results.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <param name="i">Index of the sample in the report.</param>
        protected void EvaluateSpotColorMeasurement(MeasurementReport report, int i)
        {
            // Reads the results that the shared spot item currently holds into sample i, using the
            // report's metric and difference calculation space. It also marks the sample as having
            // reference data, so CalculateOverallStatistics counts it.
            t_AvgStatistic spotAverage = _measureSpot.GetAverageDifferences(report.Metric, report.DifferenceCalculationSpace);
            report.SamplesCollection[i].AverageLab = new QUARORIO.BasicTypes.Definitions.Lab(spotAverage.dAverage_L, spotAverage.dAverage_a, spotAverage.dAverage_b);
            report.SamplesCollection[i].DeltaE = spotAverage.dAverage_E;

            t_StatisticEx[] statistics = _measureSpot.GetStatistics();
            report.SamplesCollection[i].SetStatistics(statistics, report.IsDotProof);

            report.SamplesCollection[i].Differences = _measureSpot.GetDifferences(report.Metric, report.DifferenceCalculationSpace);
            report.SamplesCollection[i].HasReferenceData = true;
            // With no difference entries, MaxDeltaE stays at Double.MinValue and FulltoneDeltaE is
            // not set.
            report.SamplesCollection[i].MaxDeltaE = Double.MinValue;

            if (report.SamplesCollection[i].Differences.Length > 0)
            {
                // The last difference entry is taken as the full tone. The first entry seeds the
                // running maximum.
                report.SamplesCollection[i].FulltoneDeltaE = report.SamplesCollection[i].Differences[report.SamplesCollection[i].Differences.Length - 1].dAverage_E;
                report.SamplesCollection[i].MaxDeltaE = report.SamplesCollection[i].Differences[0].dAverage_E;
            }
            // The scan starts at index 1, so the fulcrum index and tint are only assigned when a
            // later entry exceeds the first one. If the maximum is at index 0, those fields keep
            // whatever values they had before.
            for (int l = 1; l < report.SamplesCollection[i].Differences.Length; l++)
            {
                t_AvgStatistic item = report.SamplesCollection[i].Differences[l];
                if (item.dAverage_E > report.SamplesCollection[i].MaxDeltaE)
                {
                    report.SamplesCollection[i].MaxDeltaE = item.dAverage_E;
                    if (report.SamplesCollection[i].Tints != null && report.SamplesCollection[i].Tints.Length > l)
                    {
                        report.SamplesCollection[i].MaxDetlaEFulcrumIndex = l;
                        report.SamplesCollection[i].MaxDeltaEFulcrumTint =
                                    report.SamplesCollection[i].Tints[l];
                    }
                    else
                    {
                        report.SamplesCollection[i].MaxDetlaEFulcrumIndex = l;
                        // Without a tint for this index, the fulcrum tint is derived as index
                        // times 10. For example, index 3 gives 30.
                        report.SamplesCollection[i].MaxDeltaEFulcrumTint = l * 10;
                    }
                }
            }

            if (statistics.Length > 0)
            {
                // The target Lab comes from the last statistics entry, matching the full-tone
                // position used for FulltoneDeltaE.
                t_StatisticEx tr_statistics = statistics[statistics.Length - 1];
                report.SamplesCollection[i].TargetLab = new QUARORIO.BasicTypes.Definitions.Lab(tr_statistics.tar_l, tr_statistics.tar_a, tr_statistics.tar_b);
            }
            Trace(TraceLevels.Verbose, "Average: " + report.SamplesCollection[i].AverageLab.ToString());
        }

        #region IDisposable Members

        /// <summary>
        /// Deletes the registered temp files and then disposes the spot item. It does the same work
        /// whether called from Dispose or from the finalizer. Any exception during deletion ends
        /// the loop, so later paths are not attempted, but the list is still cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (_tempFiles)
            {
                try
                {
                    foreach (String path in _tempFiles)
                    {
                        Trace(TraceLevels.Verbose, "Delete Tempfile: " + path);
                        File.Delete(path);
                    }
                }
                catch (Exception ex)
                {
                    Trace(ex, "Failed to remove SpotColor temp files");
                }
                _tempFiles.Clear();
            }
            if (_measureSpot != null)
            {
                ((IDisposable)_measureSpot).Dispose();
            }
        }

        /// <summary>
        /// The finalizer runs the same cleanup for instances that were never disposed.
        /// </summary>
        ~SpotColorEvaluationBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the finalizer is suppressed, so cleanup does not run a
            // second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
