/*
 * Turns a ProofControl results XML string into a ProofControlResult. Create tells spot color
 * reports from standard reports: spot reports are deserialized into ProofControlSpotColorData and
 * give only the measurement report, wedge and image names, and the pass flag. Standard reports go
 * through CreateProofControlResult, which reads the overall result, then either the error message
 * or, through ReadRules, the criteria, measured values and per-rule outcomes, then names and the
 * calibration-check flag. The ID property throws while the id is Guid.Empty, so results from the
 * single-argument Create need an ID assigned before it is read. GetCorrectDeltaSign turns metric
 * codes into labels with the Greek delta sign.
 */
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Tools.XML;
using BasicTools.Logging;
using System;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using System.Threading;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlResult 
    {
        #region Nested Types

        /// <summary>
        /// One standard rule paired with its measured outcome. Passed compares RuleResultState with
        /// "passed" ignoring case, so "Passed" and "PASSED" count and a null state gives false.
        /// </summary>
        public class ProofControlRule
        {
            //####################################################################################
            #region Member Fields

            public string RuleName;
            public string RuleType;
            public string RuleAnalysis;
            public string RuleCriteria;
            public string RuleResult;
            public string RuleResultState;

            #endregion

            //####################################################################################
            #region Properties

            public bool Passed
            {
                get { return (string.Compare(RuleResultState, "passed", true) == 0); }
            }
            #endregion
        }

        #endregion

        #region Member Fields

        /// <summary>
        /// Keeps the input exactly as received, stored before the spot-report header substitution.
        /// </summary>
        public string CompleteXml;
        public MeasurementReport MeasurementReport;

        public ProofControlRule[] Rules;

        public string StandardAnalysis;
        public double AverageResult;
        public string AverageResultString;
        public double AverageCriteria;
        public string AverageCriteriaString;
        public double MaximumResult;
        public string MaximumResultString;
        public double MaximumCriteria;
        public string MaximumCriteriaString;
        public double QuantileResult;
        public string QuantileResultString;
        public double QuantileCriteria;
        public string QuantileCriteriaString;
        /// <summary>
        /// Null when a standard report has no Results/Result node; for spot reports it takes the
        /// value from IsSpotColorResultPassed.
        /// </summary>
        public bool? Passed;
        public string PassedString;
        public string ErrorMessage;

        public string StandardName;
        public string WedgeName;
        public string ImageName;

        public bool IsCalibrationCheck;

        public Guid StandardID;
        public Guid FrameID;
        public Guid CaliSetID;
        public Guid StripID;

        /// <summary>
        /// Guid.Empty marks an unset id, which makes the ID getter throw.
        /// </summary>
        private Guid _id;

        private bool _isSpotReport;
        #endregion

        /// <summary>
        /// Private, so instances come only from the Create methods.
        /// </summary>
        private ProofControlResult()
        {
        }

        /// <summary>
        /// Warning: You shouldn't access the Id of the created Instance or else a
        /// Exception (to prevent unspecified ids) will be fired.
        /// It would be okay to access the ID after writing this instance in the
        /// database via ProofControlCommunication.ReceivePCAddOnResults(...);
        /// </summary>
        public static ProofControlResult Create(string resultsXml)
        {
            // Every id is Guid.Empty, so reading ID on this result throws until ID is assigned.
            return Create(Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, resultsXml);
        }

        public static ProofControlResult Create(Guid id, Guid stripID, Guid standardId, Guid frameId, Guid caliSetID, string resultsXml)
        {
            ProofControlResult result = new ProofControlResult();
            result.ID = id;
            result.FrameID = frameId;
            result.CaliSetID = caliSetID;
            result.StandardID = standardId;
            result.StripID = stripID;

            result.CompleteXml = resultsXml;
            // The spot-report test runs before the empty check below, so that check applies only
            // to standard reports.
            if (ProofControlSpotColorData.IsSpotColorReport(resultsXml))
            {
                // Only an exact "<ProofControlData>" start tag is replaced, with an XML
                // declaration plus a root carrying the xsi and xsd namespace declarations and
                // assembly and type attributes. A root tag that already has attributes is left as
                // it is.
                resultsXml = resultsXml.Replace("<ProofControlData>",
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><ProofControlData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" assembly=\"CPTypes\" type=\"QUARORIO.CP.ColorEvaluation\">");
                var spotColorData = GenericXmlClassSerializer<ProofControlSpotColorData>.LoadXmlFromString(resultsXml);
                result.MeasurementReport = spotColorData.MeasurementReport;
                // The same modified XML is parsed again for XPath lookups. A missing Wedge or
                // ImageName node leaves the field null.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(resultsXml);

                XmlNode wedgeNameNode = xmlDoc.SelectSingleNode(@"ProofControlData/Wedge/Name");
                if (wedgeNameNode != null)
                {
                    result.WedgeName = wedgeNameNode.InnerText;
                }

                XmlNode imageNameNode = xmlDoc.SelectSingleNode("ProofControlData/Measurement/ImageName");
                if (imageNameNode != null)
                {
                    result.ImageName = imageNameNode.InnerText;
                }

                // Spot reports return here without Rules, StandardName, criteria or calibration
                // data; those fields keep their defaults.
                result.Passed = ProofControlSpotColorResultGenerator.IsSpotColorResultPassed(resultsXml);
                result.IsSpotReport = true;

                return result;
            }

            // A null or empty standard report throws ArgumentNullException rather than yielding an
            // empty result.
            if (string.IsNullOrEmpty(resultsXml)) throw new ArgumentNullException("resultsXml");

            result.IsSpotReport = false;
            
            // The ref argument and the return value are the same object that was filled in.
            return CreateProofControlResult(resultsXml, ref result);
        }

        /// <summary>
        /// Every exception inside, from malformed XML or from a required node dereferenced in
        /// ReadRules, is logged and swallowed, and the partly filled result is still returned.
        /// Example: a missing Standard/Analysis node throws inside ReadRules, so the names and the
        /// calibration flag read after it stay unset.
        /// </summary>
        private static ProofControlResult CreateProofControlResult(string resultsXml, ref ProofControlResult pcResult)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(resultsXml);

                // This path is relative to the document element, so it matches any root name,
                // while the lookups below use absolute ProofControlData paths.
                XmlNode resultNode = xmlDoc.DocumentElement.SelectSingleNode("Results/Result");
                if (resultNode != null)
                {
                    // Any text other than "passed" in any letter case makes Passed false; the raw
                    // text is kept in PassedString.
                    pcResult.Passed = (string.Compare(resultNode.InnerText.ToLower(), "passed", true) == 0 ? true : false);
                    pcResult.PassedString = resultNode.InnerText;
                }
                else
                {
                    pcResult.Passed = null;
                }

                // An Error node skips rule reading entirely; its EvaluationError child must exist
                // or the outer catch ends parsing here.
                XmlNode errorNode = xmlDoc.SelectSingleNode("ProofControlData/Error");
                if (errorNode != null)
                {
                    XmlNode errorEvaluationNode = errorNode.SelectSingleNode("EvaluationError");
                    pcResult.ErrorMessage = errorEvaluationNode.InnerText;
                }
                else
                {
                    ReadRules(xmlDoc, ref pcResult);
                }

                XmlNode standardNameNode = xmlDoc.SelectSingleNode("ProofControlData/Standard/Name");
                if (standardNameNode != null)
                {
                    pcResult.StandardName = standardNameNode.InnerText;
                }

                XmlNode wedgeNameNode = xmlDoc.SelectSingleNode("ProofControlData/Wedge/Name");
                if (wedgeNameNode != null)
                {
                    pcResult.WedgeName = wedgeNameNode.InnerText;
                }

                XmlNode imageNameNode = xmlDoc.SelectSingleNode("ProofControlData/Measurement/ImageName");
                if (imageNameNode != null)
                {
                    pcResult.ImageName = imageNameNode.InnerText;
                }

                // Chart IDs 158 and 159 mark a calibration check. Text that is not an integer
                // throws FormatException, which is caught and gives false. A missing ChartID node
                // leaves the flag at its default false.
                XmlNode chartIDNode = xmlDoc.SelectSingleNode("ProofControlData/Measurement/ChartID");
                if (chartIDNode != null)
                {
                    try
                    {
                        int chartID = Convert.ToInt32(chartIDNode.InnerText);
                        if (chartID == 158 || //ISO 12647-2_2013 Calibration Check
                            chartID == 159) //ISO 12647-7_2016 Calibration Check
                        {
                            pcResult.IsCalibrationCheck = true;
                        }
                        else
                        {
                            pcResult.IsCalibrationCheck = false;
                        }
                    }
                    catch (Exception)
                    {
                        pcResult.IsCalibrationCheck = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Trace("ProofControlAddOnXmlProcessing", ex, "GetStatusFromResultsXml");
            }

            return pcResult;
        }

        /// <summary>
        /// Correct formatting of deltas - Delta displayed as delta. There are outstanding issares in upload server, to re-evaluate results
        /// </summary>
        public static string GetCorrectDeltaSign(string input)
        {
            string result = string.Empty;

            //Define the delta sign
            string deltaSymbol = char.ConvertFromUtf32(0x0394); // Delta

            switch (input)
            {
                case "dE":
                    result = deltaSymbol + "E";
                    break;
                case "dH":
                    result = deltaSymbol + "H";
                    break;
                case "dE94_GRAPH":
                    result = deltaSymbol + "E94";
                    break;
                case "dCMC":
                    result = deltaSymbol + "CMC(2:1)";
                    break;
                case "dCMC_11":
                    result = deltaSymbol + "CMC(1:1)";
                    break;
                case "dE00":
                    result = deltaSymbol + "E00";
                    break;
                case "dCh":
                    result = deltaSymbol + "Ch";
                    break;
                case "wdCh":
                    result = "w" + deltaSymbol + "Ch";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Correct formatting of deltas - Delta displayed as delta. There are outstanding issares in upload server, to re-evaluate results
        /// </summary>
        public static string GetCorrectDeltaSign(ColorDifferenceMetric metric)
        {
            string result = string.Empty;

            //Define the delta sign
            string deltaSymbol = char.ConvertFromUtf32(0x0394); // Delta

            switch (metric)
            {
                case ColorDifferenceMetric.DeltaE76:
                    result = deltaSymbol + "E";
                    break;
                case ColorDifferenceMetric.DeltaE94:
                    result = deltaSymbol + "E94";
                    break;
                case ColorDifferenceMetric.DeltaE2000:
                    result = deltaSymbol + "E00";
                    break;
                case ColorDifferenceMetric.DeltaECMC_21:
                    result = deltaSymbol + "CMC(2:1)";
                    break;
                case ColorDifferenceMetric.DeltaECMC_11:
                    result = deltaSymbol + "CMC(1:1)";
                    break;
            }

            return result;
        }
        #region private helper functions

        private static void ReadRules(XmlDocument xmlDoc, ref ProofControlResult pcResult)
        {
            XmlNode errorNode = xmlDoc.SelectSingleNode("ProofControlData/Error");
            // Criteria come only from a Standard node, and inside it Analysis, Avg_dE and Max_dE
            // must exist because they are dereferenced; Quantile is optional.
            if (xmlDoc.SelectSingleNode("ProofControlData/Standard") != null)
            {
                XmlNode analysisNode = xmlDoc.SelectSingleNode("ProofControlData/Standard/Analysis");
                pcResult.StandardAnalysis = analysisNode.InnerText;
                XmlNode averageNode = xmlDoc.SelectSingleNode("ProofControlData/Standard/Avg_dE");
                pcResult.AverageCriteriaString = averageNode.InnerText;
                //quantile can be null since it is only available for ISO 12647-7
                XmlNode quantileNode = xmlDoc.SelectSingleNode("ProofControlData/Standard/Quantile");
                if (quantileNode != null)
                {
                    pcResult.QuantileCriteriaString = quantileNode.InnerText;
                    pcResult.QuantileCriteria = Convert.ToDouble(pcResult.QuantileCriteriaString, CultureInfo.InvariantCulture);
                }

                XmlNode maximumNode = xmlDoc.SelectSingleNode("ProofControlData/Standard/Max_dE");
                pcResult.MaximumCriteriaString = maximumNode.InnerText;
                pcResult.MaximumCriteria = Convert.ToDouble(pcResult.MaximumCriteriaString, CultureInfo.InvariantCulture);
            }

            pcResult.AverageCriteria = Convert.ToDouble(pcResult.AverageCriteriaString, CultureInfo.InvariantCulture);

            XmlNode averageResultNode = xmlDoc.SelectSingleNode("ProofControlData/Results/Avg_dE");
            pcResult.AverageResultString = averageResultNode.InnerText;
            // Invariant culture makes "1.5" parse as 1.5 even when the thread culture uses a comma
            // decimal separator.
            pcResult.AverageResult = Convert.ToDouble(pcResult.AverageResultString, CultureInfo.InvariantCulture);

            //For ISO 2013: this node doesn't have exist, can be null and has to be checked
            XmlNode quantileResultNode = xmlDoc.SelectSingleNode("ProofControlData/Results/Quantile");
            // When a Quantile result exists, Max_dE is not read, so MaximumResult stays 0 and
            // MaximumResultString null. Otherwise Max_dE must exist.
            if (quantileResultNode != null)
            {
                pcResult.QuantileResultString = quantileResultNode.InnerText;
                pcResult.QuantileResult = Convert.ToDouble(pcResult.QuantileResultString, CultureInfo.InvariantCulture);
            }
            else
            {
                XmlNode maximumResultNode = xmlDoc.SelectSingleNode("ProofControlData/Results/Max_dE");
                pcResult.MaximumResultString = maximumResultNode.InnerText;
                pcResult.MaximumResult = Convert.ToDouble(pcResult.MaximumResultString, CultureInfo.InvariantCulture);
            }
            XmlNodeList standardRuleNodes = xmlDoc.SelectNodes("ProofControlData/Standard/Rules");
            XmlNodeList rulesResultNodes = xmlDoc.SelectNodes("ProofControlData/Results/Rules");
            
            if (standardRuleNodes == null || rulesResultNodes == null)
            {
                //no rules - abort
                return;
            }

            // A count mismatch returns without setting Rules, so it stays null. Two empty lists
            // give zero iterations and an empty Rules array.
            if (standardRuleNodes.Count != rulesResultNodes.Count)
            {
                //rules badly defined. Cancel to prevent exception - MUST ABORT SINCE THE RESULT DOESN'T
                //MATCH THE STANDARD
                return;
            }

            // Each RuleName's Culture is compared with the UI culture name ignoring case, and an
            // entry with empty Culture is the fallback. Example: entries ("", "Max") and ("de-DE",
            // "Maximal") give "Maximal" under de-DE and "Max" under en-US. With several matches,
            // the last one wins.
            string currentCulture = Thread.CurrentThread.CurrentUICulture.Name;
            List<ProofControlRule> proofControlRules = new List<ProofControlRule>();
            for (int ruleIndex = 0; ruleIndex < standardRuleNodes.Count; ruleIndex++)
            {
                ProofControlRule newRule = new ProofControlRule();

                String ruleNameEng = string.Empty, ruleNameCurLocale = string.Empty;
                foreach (XmlNode ruleName in standardRuleNodes[ruleIndex].SelectNodes("RuleName"))
                {
                    // Text and Culture children are required. If one is missing, the exception is
                    // caught by CreateProofControlResult and Rules is never assigned.
                    string text = ruleName["Text"].InnerText;
                    string culture = ruleName["Culture"].InnerText;
                    if (string.IsNullOrEmpty(culture))
                    {
                        ruleNameEng = text;
                    }
                    else if (string.Compare(culture, currentCulture, true) == 0)
                    {
                        ruleNameCurLocale = text;
                    }
                }
                newRule.RuleName = !string.IsNullOrEmpty(ruleNameCurLocale) ? ruleNameCurLocale : ruleNameEng;

                XmlNode ruleTypeNode = standardRuleNodes[ruleIndex].SelectSingleNode("RuleType");
                // Lower-cased, so comparisons against RuleType must use lower-case text.
                newRule.RuleType = ruleTypeNode.InnerText.ToLower();

                XmlNode ruleAnalysisNode = standardRuleNodes[ruleIndex].SelectSingleNode("Analysis");
                newRule.RuleAnalysis = ruleAnalysisNode.InnerText;

                XmlNode ruleCriteriaNode = standardRuleNodes[ruleIndex].SelectSingleNode("Criteria");
                newRule.RuleCriteria = ruleCriteriaNode.InnerText;

                // Results are paired with standard rules by position: the i-th Results/Rules node
                // supplies the outcome of the i-th Standard/Rules node in document order.
                XmlNode ruleResultNode = rulesResultNodes[ruleIndex].SelectSingleNode("Rule_dE");
                newRule.RuleResult = ruleResultNode.InnerText;

                XmlNode ruleResultStateNode = rulesResultNodes[ruleIndex].SelectSingleNode("Result");
                newRule.RuleResultState = ruleResultStateNode.InnerText;

                proofControlRules.Add(newRule);
            }

            pcResult.Rules = proofControlRules.ToArray();
        }

        #endregion


        #region Properties

        /// <summary>
        /// WARNING: Only Grid-View and Result-Description of the PC-Inline-Addons should use this
        /// property. For everything else using ID, use the internal ID property.
        /// PC-Inline-Addon use the ExternalID of the Proof-Instance for this.
        /// </summary>
        public Guid ID
        {
            // The getter throws ArgumentException while the id is Guid.Empty; the setter accepts
            // any value, including Guid.Empty.
            get
            {
                if (this._id == Guid.Empty) throw new global::System.ArgumentException("Use Create with Guid!");
                return this._id;
            }
            set { this._id = value; }
        }

        public bool IsSpotReport
        {
            get { return _isSpotReport; }
            set { _isSpotReport = value; }
        }
        #endregion
    }
}
