/*
 * Evaluates a proof measurement against a colour standard and decides whether it passed or was
 * rejected. EvaluateAgainstReference drives the whole path. It parses the standards list, or
 * builds four fallback entries from a profile template. GetCorrespondingStandardDefinition picks
 * the compatible entry with the lowest priority number, and GetPatchCombinedFromStandard pairs
 * each wedge patch with a target Lab. RecalculateMeasurement reorders the measured Lab values to
 * match that pairing, FillRecalculatedMeasurementXml writes them back into the measurement XML,
 * and EvaluateResult computes the dE statistics and rule outcomes. The pass flag is stored in
 * _evaluationPassed, which DoExternalLabelPrintIfRequired reads later, so evaluation has to run
 * before the external label is printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Evaluation.Properties;
using QUARORIO.Measurement;
using BasicTools.Logging;
using LROutputManager.Configuration;
using LROutputManager.Interfaces;
using LROutputManager.Target;
using ProofControl.BaseTypes;
using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.EvaluationClasses;
using DeltaLab = ProofControl.EvaluationBase.EvaluationClasses.DeltaLab;
using ProofControl.EvaluationBase.StandardClasses;
using ProofControl.EvaluationBase.WedgeClasses;
using ProofControl.EvaluationBase.ResultClasses;
using StaticFct = QUARORIO.CPTypes.StaticFct;
using StandardProofControlFilter = QUARORIO.CPTypes.Types.StandardProofControlFilter;
using StandardProofControlBacking = QUARORIO.CPTypes.Types.StandardProofControlBacking;
using ColorSpace = QUARORIO.CPTypes.Types.ColorSpace;

namespace QUARORIO.Evaluation
{
////////////////////////////////////////////////////////////////////////////////
    /// <summary>Represents a standard evaluation</summary>	
    ////////////////////////////////////////////////////////////////////////////////
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StandardEvaluation : EvaluationBase
    {
        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Initializes a new instance of the <see cref="StandardEvaluation"/> class.</summary>
        ////////////////////////////////////////////////////////////////////////////////
        public StandardEvaluation()
        { }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Initializes a new instance of the <see cref="StandardEvaluation"/> class.</summary>
        /// <param name="outputManager">The lr output manager.</param>
        ////////////////////////////////////////////////////////////////////////////////
        public StandardEvaluation(ILROutputManager outputManager) : base(outputManager)
        { }
        
        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Determines whether the specified context is responsible for the standard evaluation.</summary>
        /// <param name="context">The context.</param>
        /// <returns>
        ///     Returns <c>true</c> if is responsible; otherwise, <c>false</c>.
        /// </returns>
        ////////////////////////////////////////////////////////////////////////////////
        internal override bool IsResponsible(string context)
        {
            // Uses exactly the same test as the static Responsible method, so instance-based and
            // static callers always agree on which contexts this class accepts.
            return Responsible(context);
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Determines whether the specified context is responsible for the standard evaluation.</summary>
        /// <param name="context">The context.</param>
        /// <returns>
        ///     Returns <c>true</c> if is responsible; otherwise, <c>false</c>.
        /// </returns>
        ////////////////////////////////////////////////////////////////////////////////
        public static bool Responsible(string context)
        {
            // The context is expected to be an XML string. LoadXml throws on malformed text, and
            // because nothing here catches it, the exception goes back to the caller instead of
            // becoming a false result.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(context);
            // Spot colour channel information may sit under a bare Measurement root or under a
            // ProofControlData wrapper, so both paths are queried.
            XmlNode measurementChild = xmlDocument.SelectSingleNode("Measurement/AdditionalInfo/SpotColorChannels");
            XmlNode pcMeasurementChild = xmlDocument.SelectSingleNode("ProofControlData/Measurement/AdditionalInfo/SpotColorChannels");
            // If either spot colour node is present, this class declines the context. Any other
            // well-formed XML, even one with neither root, is accepted.
            if (measurementChild != null || pcMeasurementChild != null)
            {
                return false;
            }

            return true;
        }

        protected override LROutputManager.Target.TargetType GetReportLabelTargetType()
        {
            // Reports built by this evaluation go to the label target type.
            return TargetType.LABEL;
        }

        protected override void DoExternalLabelPrintIfRequired(ProofControlAddOnProcessingMode externalLabelMode, string externalLabelSpooler, string externalLabelLogo, string resultsXml)
        {
            // In Always mode the label is printed whatever the outcome. In Passed mode it is
            // printed only when the last EvaluateAgainstReference run set _evaluationPassed. Any
            // other mode prints nothing.
            if (externalLabelMode == ProofControlAddOnProcessingMode.Always || (externalLabelMode == ProofControlAddOnProcessingMode.Passed && _evaluationPassed))
            {
                // An empty or null spooler name skips printing silently, with no log entry.
                if (!String.IsNullOrEmpty(externalLabelSpooler))
                {
                    LRTarget labelTarget = new LRTarget(TargetType.LABEL, externalLabelSpooler);
                    LRConfiguration labelConfig = new LRConfiguration(externalLabelLogo, labelTarget);
                    string configLabelMessage = null;
                    // The label must be configured with the spooler and logo before printing. If
                    // configuration fails, the reason is logged and the method returns without
                    // trying to print.
                    if (!_outputManager.ConfigLabel(labelConfig, out configLabelMessage))
                    {
                        // Log entries take the form "type: Evaluate: message", built from the
                        // runtime type and the output manager's message.
                        Logging.LogMessage(String.Format("{0}: {1}: {2}",
                                                                               GetType(),
                                                                               "Evaluate",
                                                                               configLabelMessage));
                        return;
                    }

                    string printLabelMessage = null;
                    // A print failure is only logged. The method has no return value, so the
                    // caller never sees it.
                    if (!_outputManager.PrintLabel(resultsXml, true, out printLabelMessage))
                    {
                        Logging.LogMessage(String.Format("{0}: {1}: {2}",
                                                                               GetType(),
                                                                               "Evaluate",
                                                                               printLabelMessage));
                    }
                }
            }
        }

        protected override bool CheckIsDirectLabelPrintRequired(string resultsXml,
                                                      ProofControlAddOnProcessingMode directLabelMode)
        {
            // Every mode except Passed requires a direct label, whatever the result XML says.
            bool isRequired = true;
            if (directLabelMode == ProofControlAddOnProcessingMode.Passed)
            {
                // The result XML is parsed again here, not read from _evaluationPassed. Passed is
                // nullable, so a result with no decided outcome is treated like a failure, and no
                // label is printed.
                bool? passed = QUARORIO.CPTypes.ProofControlAddOn.ProofControlResult.Create(resultsXml).Passed;
                if (passed == null || passed.Value == false)
                {
                    isRequired = false;
                }
            }

            return isRequired;
        }

        protected override bool EvaluateAgainstReference(OverallStatistics treshholdValues, string referenceXml, WedgeBase wedge, ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, string templateXml, out string innerResultsXml, ref string errorMessageInner)
        {
            // Both outputs are reset on entry, so every early false return leaves an empty result,
            // and an empty error message unless a branch sets one.
            innerResultsXml = string.Empty;
            errorMessageInner = string.Empty;
            // Standards are evaluated against the XML-listed files by default. The mode switches
            // to AgainstProfile only for profile measurements whose standards list is empty.
            EvaluationReference evaluationAgainst = EvaluationReference.AgainstXml;

            // An empty reference is rejected before any XML parsing.
            if (string.IsNullOrEmpty(referenceXml))
            {
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_StandardsDefinitionsXmlValid_Error;
                return false;
            }

            string proofStandardXml = referenceXml;
            StandardBase standard = null;
            List<ProofControlStandardDefinitionItem> standardsDefinitionsList = new List<ProofControlStandardDefinitionItem>();

            XmlDocument standardsDefinitionsXmlDoc = null;

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(proofStandardXml);
                // The reference root element must be named ProofControlStandards. Any other root
                // is reported as an invalid standards definition.
                if (xmlDocument.DocumentElement.Name != "ProofControlStandards")
                {
                    errorMessageInner = Resources.ProofControlEvaluation_Evaluate_StandardsDefinitionsXmlValid_Error;
                    return false;
                }
                // Only direct ProofControlStandard children are considered. The null branch below
                // picks a profile-specific message when the measurement came from a profile.
                XmlNodeList standardsDefinitions = xmlDocument.DocumentElement.SelectNodes("ProofControlStandard");
                if (standardsDefinitions == null)
                {
                    errorMessageInner = QUARORIO.Localized.Resources.Properties.Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_NoPCIStandardsDefinitionsInProofStandard;
                    if (measurement.ProfileTypeBase == ProofControl.EvaluationBase.MeasurementClasses.ProfileBaseType.Profile)
                    {
                        errorMessageInner = QUARORIO.Localized.Resources.Properties.Resources.EvalutionMxnErrorMessage;
                    }
                    return false;
                }
                else
                {
                    // With an empty list, a non-profile measurement fails with the error message
                    // still empty. A profile measurement switches to the template profile if one
                    // was given, and otherwise fails with the profile error message.
                    if (standardsDefinitions.Count == 0)
                    {
                        // Any measurement that is not a profile measurement cannot fall back to
                        // the template, so it fails here.
                        if (measurement.ProfileTypeBase != ProofControl.EvaluationBase.MeasurementClasses.ProfileBaseType.Profile)
                        {
                            return false;
                        }
                        else
                        {
                            // The template string is used as the file path of each fallback entry,
                            // so it must name a file that exists.
                            if (!String.IsNullOrEmpty(templateXml))
                            {
                                evaluationAgainst = EvaluationReference.AgainstProfile;
                            }
                            else
                            {
                                errorMessageInner = QUARORIO.Localized.Resources.Properties.Resources.EvalutionMxnErrorMessage;
                                return false;
                            }
                        }
                    }

                    // Profile mode ignores the XML list and uses four fixed entries instead.
                    if (evaluationAgainst == EvaluationReference.AgainstProfile)
                    {
                        // The four fallback entries cover every combination of DIN16536 or
                        // ISO13655 with White or PaperSimulation backing, with priorities 0 to 3.
                        // For profile measurements the filter check is skipped during selection,
                        // so backing decides. For example, a PaperSimulation measurement matches
                        // entries 2 and 3 and gets entry 2, the DIN16536 one.
                        ProofControlStandardDefinitionItem standardDefinitionItemOne = new ProofControlStandardDefinitionItem(Guid.Empty, Filter.DIN16536, Backing.White, templateXml, 0);
                        standardsDefinitionsList.Add(standardDefinitionItemOne);
                        standardDefinitionItemOne = new ProofControlStandardDefinitionItem(Guid.Empty, Filter.ISO13655, Backing.White, templateXml, 1);
                        standardsDefinitionsList.Add(standardDefinitionItemOne);
                        standardDefinitionItemOne = new ProofControlStandardDefinitionItem(Guid.Empty, Filter.DIN16536, Backing.PaperSimulation, templateXml, 2);
                        standardsDefinitionsList.Add(standardDefinitionItemOne);
                        standardDefinitionItemOne = new ProofControlStandardDefinitionItem(Guid.Empty, Filter.ISO13655, Backing.PaperSimulation, templateXml, 3);
                        standardsDefinitionsList.Add(standardDefinitionItemOne);
                    }
                    else
                    {
                        // Each entry's default priority is its position in the list, so without
                        // explicit priorities the first listed standard wins.
                        int counter = 0;
                        foreach (XmlNode proofStandardDefinition in standardsDefinitions)
                        {
                            // If the ID, Backing, Filter or FilePathName element is missing, the
                            // indexer returns null and InnerText throws. The outer catch reports
                            // this as a load error.
                            string proofStandardId = proofStandardDefinition["ID"].InnerText;
                            string backing = proofStandardDefinition["Backing"].InnerText;
                            string filter = proofStandardDefinition["Filter"].InnerText;
                            string filePath = proofStandardDefinition["FilePathName"].InnerText;
                            int priority = counter++;
                            try
                            {
                                // An explicit Priority element replaces the positional default. If
                                // the element is missing, or holds a non-number, the exception is
                                // swallowed and the position is kept. It is logged only when the
                                // list has more than one standard.
                                priority = int.Parse(proofStandardDefinition["Priority"].InnerText);
                            }
                            catch (Exception e)
                            {
                                if (standardsDefinitions.Count > 1)
                                {
                                    Logging.Log(e, ColorProofProductThread.StandardBaseCom, "No priority in the ProofControlStandard.");
                                }
                            }
                            // A malformed ID throws a FormatException, which aborts the whole
                            // evaluation through the outer catch.
                            Guid pStandardId = new Guid(proofStandardId);
                            // Filter and backing names are parsed case-insensitively, so
                            // "din16536" and "DIN16536" are equivalent. An unknown name throws,
                            // which is caught as a load error.
                            StandardProofControlFilter pStandardFilter = (StandardProofControlFilter)Enum.Parse(typeof(StandardProofControlFilter), filter, true);
                            StandardProofControlBacking pStandardBacking = (StandardProofControlBacking)Enum.Parse(typeof(StandardProofControlBacking), backing, true);

                            // The filter is translated into the evaluation library's enum. Any
                            // value not listed in the switch stays NotSet, and NotSet is
                            // compatible with every measurement filter.
                            Filter pStandardPCFilter = Filter.NotSet;
                            switch (pStandardFilter)
                            {
                                case StandardProofControlFilter.DIN16536:
                                    pStandardPCFilter = ProofControl.BaseTypes.Filter.DIN16536;
                                    break;
                                case StandardProofControlFilter.ISO13655:
                                    pStandardPCFilter = ProofControl.BaseTypes.Filter.ISO13655;
                                    break;
                                case StandardProofControlFilter.M0:
                                    pStandardPCFilter = ProofControl.BaseTypes.Filter.M0;
                                    break;
                                case StandardProofControlFilter.M1:
                                    pStandardPCFilter = ProofControl.BaseTypes.Filter.M1;
                                    break;
                                case StandardProofControlFilter.M2:
                                    pStandardPCFilter = ProofControl.BaseTypes.Filter.M2;
                                    break;
                                case StandardProofControlFilter.NA:
                                    pStandardPCFilter = ProofControl.BaseTypes.Filter.NotSet;
                                    break;
                            }

                            // Media backing becomes PaperSimulation. NotDefined, and any value not
                            // listed, become NA, which matches every measurement backing during
                            // selection.
                            Backing pStandardPCBacking = ProofControl.EvaluationBase.Enums.Backing.NA;
                            switch (pStandardBacking)
                            {
                                case StandardProofControlBacking.Media:
                                    pStandardPCBacking = ProofControl.EvaluationBase.Enums.Backing.PaperSimulation;
                                    break;
                                case StandardProofControlBacking.White:
                                    pStandardPCBacking = ProofControl.EvaluationBase.Enums.Backing.White;
                                    break;
                                case StandardProofControlBacking.NotDefined:
                                    pStandardPCBacking = ProofControl.EvaluationBase.Enums.Backing.NA;
                                    break;
                            }

                            ProofControlStandardDefinitionItem prooStandardDefinitionItem = new ProofControlStandardDefinitionItem(pStandardId, pStandardPCFilter, pStandardPCBacking, filePath, priority);
                            standardsDefinitionsList.Add(prooStandardDefinitionItem);
                        }
                    }

                    bool isDetailMsg = false;
                    string errMsg;
                    // Selection may also throw, for example on an unreadable standard file or a
                    // profile without target values. Those exceptions reach the catch below rather
                    // than returning false.
                    if (!GetCorrespondingStandardDefinition(standardsDefinitionsList, wedge, measurement, evaluationAgainst, out standard, out standardsDefinitionsXmlDoc, out errMsg, out isDetailMsg))
                    {
                        // There are three message forms. An empty message gets the generic text. A
                        // detail message is used exactly as given. Any other message is embedded
                        // in the generic text through its format placeholder.
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            errorMessageInner = Resources.ProofControlEvaluation_Evaluate_CorrespondingStandardDefinition_Error;
                        }
                        else if (isDetailMsg == true)
                        {
                            errorMessageInner = errMsg;
                        }
                        else
                        {
                            errorMessageInner = string.Format(Resources.ProofControlEvaluation_Evaluate_CorrespondingStandardDefinition_Error_WithInner, errMsg);
                        }

                        return false;
                    }
                    // The document of the chosen standard becomes the shared reference document.
                    // It is set only after a successful selection.
                    referenceXmlDoc = standardsDefinitionsXmlDoc;
                }
            }
            catch (Exception exception)
            {
                // Every exception from parsing and selection ends up here, including file, GUID
                // and enum errors, and is reported as a single load error.
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_StandardsDefinitionsXmlLoad_Error;
                Logging.Log(exception, ColorProofProductThread.StandardBaseCom, "Error loading Standard Definition");
                return false;
            }

            // Read correct standard.patches from Wedge

            List<CombinedPatch> combinedPatchPool = null;

            try
            {
                // A false return here means the wedge and standard patches could not be paired.
                // The caller then gets false with an empty error message.
                if (!GetPatchCombinedFromStandard(standard, wedge, out combinedPatchPool))
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_UnknownEvaluationError;
                Logging.Log(exception, ColorProofProductThread.StandardBaseCom, "Measurement calculation fails");
                return false;
            }


            // Read correct measurement.Patches from Wedge
            try
            {
                // RecalculateMeasurement must run before the XML fill and before EvaluateResult.
                // It replaces measurement.Patches with a list in combined-pool order, and both
                // later steps rely on that order.
                if (!RecalculateMeasurement(standard, combinedPatchPool, wedge, measurement))
                {
                    return false;
                }

                // Writes the reordered Lab values into the shared measurement document. A false
                // return here also leaves the error message empty.
                if (!FillRecalculatedMeasurementXml(measurement, measurementXmlDoc))
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_UnknownEvaluationError;
                Logging.Log(exception, ColorProofProductThread.StandardBaseCom, "Measurement calculation fails");
                return false;
            }


            // Evaluate
            ProofControl.EvaluationBase.ResultClasses.Results localResult;
            // Only an exception inside EvaluateResult leads to this false. A rejected measurement
            // still returns true, and its outcome is carried in the result.
            if (!EvaluateResult(standard, combinedPatchPool, measurement, out localResult))
            {
                errorMessageInner = Resources.ProofControlEvaluation_Evaluate_UnknownEvaluationError;
                return false;
            }

            // This flag is the state that DoExternalLabelPrintIfRequired reads afterwards.
            _evaluationPassed = localResult.Result == ResultEnum.Passed;

            innerResultsXml = localResult.GetXml();

            return true;
        }

        ////////////////////////////////////////////////////////////////////////////
        /// <summary>Checks the filter compatibility.</summary>
        /// <param name="pcStandardFilter">Filter of the standard</param>
        /// <param name="measurementFilter">Filter of the measurement</param>
        /// <returns>True/False</returns>
        ////////////////////////////////////////////////////////////////////////////
        private static bool CheckFilterCompatibility(Filter pcStandardFilter, Filter measurementFilter)
        {
            // Get filter evaluation mode from settings
            FilterEvaluatuationMode filterMode = FilterEvaluatuationMode.MSet_Complete;

            // If the setting cannot be read, MSet_Standard is used. The MSet_Complete initializer
            // is overwritten on both paths.
            try { filterMode = Settings.Default.FilterEvaluatuationMode;} catch (Exception) { filterMode = FilterEvaluatuationMode.MSet_Standard; }
            // In MSet_Standard only the basic equivalences below apply. For example, an M1
            // standard with an ISO13655 measurement is rejected in every mode except MSet_Ignore.
            bool compatibliltyOk = false;

            // A NotSet standard accepts any filter, equal filters always match, and M0 and
            // DIN16536 are accepted in either direction, whatever the mode.
            if (pcStandardFilter == Filter.NotSet || pcStandardFilter == measurementFilter || 
                ((pcStandardFilter == Filter.M0 && measurementFilter == Filter.DIN16536) ||
                    (pcStandardFilter == Filter.DIN16536 && measurementFilter == Filter.M0)))
            {
                compatibliltyOk = true;
            }
            else
            {
                // Special checks for M2/ISO13655
                if ((filterMode == FilterEvaluatuationMode.MSet_M2 || filterMode == FilterEvaluatuationMode.MSet_Complete))
                {
                    // M2 and ISO13655 are accepted in either direction, but only in the MSet_M2 or
                    // MSet_Complete modes.
                    if ((pcStandardFilter == ProofControl.BaseTypes.Filter.M2 && measurementFilter == ProofControl.BaseTypes.Filter.ISO13655)
                        || (pcStandardFilter == Filter.ISO13655 && measurementFilter == Filter.M2))
                    {
                        return true;
                    }
                }

                // Special checks for DIN16536/M1
                if ((filterMode == FilterEvaluatuationMode.MSet_DIN16536 || filterMode == FilterEvaluatuationMode.MSet_Complete))
                {
                    // This pairing is one-way. A DIN16536 standard accepts an M1 measurement, but
                    // an M1 standard does not accept a DIN16536 measurement here.
                    if ((pcStandardFilter == Filter.DIN16536 && measurementFilter == Filter.M1))
                    {
                        return true;
                    }
                }

                // MSet_Ignore accepts every combination that the earlier checks rejected.
                if (filterMode == FilterEvaluatuationMode.MSet_Ignore)
                {
                    compatibliltyOk = true;
                }
            }

            return compatibliltyOk;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Gets the corresponding standard definition.</summary>
        /// <param name="standardsDefinitionsList">List of standards</param>
        /// <param name="wedge">The wedge.</param>
        /// <param name="measurement">The measurement.</param>
        /// <param name="evaluationAgainst"> </param>
        /// <param name="standard">The standard base.</param>
        /// <param name="standardXmlDoc">The standard XML doc.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        ////////////////////////////////////////////////////////////////////////////////
        private static bool GetCorrespondingStandardDefinition(List<ProofControlStandardDefinitionItem> standardsDefinitionsList, WedgeBase wedge, ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, EvaluationReference evaluationAgainst, out StandardBase standard, out XmlDocument standardXmlDoc, out string errorMessage, out bool detailMsg)
        {            
            // All outputs are reset first, so any early false return leaves a null standard and
            // document unless a later step has already set them.
            string errorStandardDefLoadMessage=string.Empty;
            errorMessage = string.Empty;
            standard = null;
            standardXmlDoc = null;
            string detailErrorMessage = string.Empty;
            detailMsg = false;

            // Holds the items that pass the filter, backing and patch-count checks. Only these
            // items take part in the priority choice.
            List<ProofControlStandardDefinitionItem> standardDefinitionList = new List<ProofControlStandardDefinitionItem>();            

            // First, filter StandardFiles
            foreach (ProofControlStandardDefinitionItem item in standardsDefinitionsList)
            {                
                // Filter compatibility is checked only for measurements that did not come from a
                // profile. Profile measurements skip it and go straight to the backing test.
                if (measurement.ProfileTypeBase != ProofControl.EvaluationBase.MeasurementClasses.ProfileBaseType.Profile && !CheckFilterCompatibility(item.Filter, measurement.MeasurementParams.Filter))
                {
                    // For one particular internal measurement device, an M1, M0 or M2 mismatch
                    // gets a device-specific message naming the device and the filter. Later items
                    // overwrite the message, so the last mismatch wins.
                    if (item.Filter == Filter.M1 && measurement.InternalDevice == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDevice.Epson && measurement.InternalDeviceDetail == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDeviceDetail.ILS20)
                    {
                        detailErrorMessage = string.Format(QUARORIO.Localized.Resources.Properties.Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_M1ProofStadnardVerifiedByILS20, "Epson ILS20", "M1");
                    }
                    else if (item.Filter == Filter.M0 && measurement.InternalDevice == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDevice.Epson && measurement.InternalDeviceDetail == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDeviceDetail.ILS20)
                    {
                        detailErrorMessage = string.Format(QUARORIO.Localized.Resources.Properties.Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_M1ProofStadnardVerifiedByILS20, "Epson ILS20", "M0");
                    }
                    else if (item.Filter == Filter.M2 && measurement.InternalDevice == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDevice.Epson && measurement.InternalDeviceDetail == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDeviceDetail.ILS20)
                    {
                        detailErrorMessage = string.Format(QUARORIO.Localized.Resources.Properties.Resources.JobList_ProofVerification_FastArea_ErrorMsg_ProofControlEvaluation_Evaluate_M1ProofStadnardVerifiedByILS20, "Epson ILS20", "M2");
                    }
                    else if (standardsDefinitionsList.Count == 1)
                    {
                        // The generic filter mismatch detail is used only when the list holds a
                        // single entry. With several entries, a plain mismatch leaves no detail
                        // behind.
                        detailErrorMessage = string.Format(Resources.ProofControlEvaluation_MXN_FilterMismatch, item.Filter.ToString(), measurement.MeasurementParams.Filter.ToString());
                    }
                }
                else if (item.Backing == measurement.MeasurementParams.Backing || item.Backing == ProofControl.EvaluationBase.Enums.Backing.NA)
                {
                    StandardBase localStandard = new StandardBase(100);

                    // A missing file stops the whole search with an error. It does not just skip
                    // the item, even if other items would have matched.
                    if (!File.Exists(item.ProofStandardFilePath))
                    {
                        errorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_StandardDefinitionPath_Error, item.ProofStandardFilePath);
                        return false;
                    }

                    standardXmlDoc = new XmlDocument();
                    standardXmlDoc.Load(item.ProofStandardFilePath);

                    // Each candidate is loaded in full so that its patch count can be compared. A
                    // load failure also ends the search.
                    if (!localStandard.LoadFromXml(standardXmlDoc.DocumentElement.OuterXml, out errorStandardDefLoadMessage, true))
                    {
                        errorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_StandardLoad_Error, errorStandardDefLoadMessage);
                        return false;
                    }

                    // A candidate whose patch count differs from the measurement is dropped and
                    // leaves a detail message. The search then carries on with the next item.
                    if (localStandard.Patches.Count != measurement.Patches.Count)
                    {
                        detailErrorMessage = QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_ProofVerification_MJM_And_FastArea_VeificationNotMatching;
                    }
                    else
                    {
                        standardDefinitionList.Add(item);
                    }
                }                
            }

            // Then, find compatible standards based on file Prioirty
            int priority = int.MaxValue;
            // Chooses the lowest priority number. The comparison is strict, so on a tie the
            // earlier item wins. For example, priorities 2, 0, 0 select the second item.
            ProofControlStandardDefinitionItem finalStandardDefinition = null;
            foreach (ProofControlStandardDefinitionItem item in standardDefinitionList)
            {
                if(item.Priority < priority)
                {
                    priority =  item.Priority;
                    finalStandardDefinition = item;
                }
            }

            // Without any candidate, a recorded detail message is returned as is and flagged.
            // Otherwise the error message stays empty, and the caller substitutes its generic
            // text.
            if(finalStandardDefinition == null)
            {
                if (!string.IsNullOrEmpty(detailErrorMessage))
                {
                    detailMsg = true;
                    errorMessage = detailErrorMessage;
                }             
                return false;
            }

            // Get Final Standard
            standard = new StandardBase(100);
            // The chosen file is loaded again so that the output document and the standard belong
            // to the chosen item. The loop may have left the document of a different item behind.
            standardXmlDoc = new XmlDocument();
            standardXmlDoc.Load(finalStandardDefinition.ProofStandardFilePath);
            standard.LoadFromXml(standardXmlDoc.DocumentElement.OuterXml, out errorStandardDefLoadMessage, true);

            // Check some special cases: PatchCount mismatch and incompatible Filter-/Backing-combination
            if (standard.Patches.Count != wedge.Patches.Count)
            {
                errorMessage = Resources.ProofControlEvaluation_Evaluate_StandardsDefinitionsXmlLoad_ErrorNumberOfPatchesWrong;
                return false;
            }

            // Wedge incompatibility returns false with an empty message, so the caller reports the
            // generic error.
            if (!standard.ArePatchesCompatibleWithWedge(wedge.Patches))
            {
                return false;
            }

            // Patch count in standard and in measurement data mismatch -> do not continue and search for other standards
            if (standard.Patches.Count != measurement.Patches.Count)
            {
                return false;
            }


            // Profile targets apply to profile measurements, and to ICC-profile measurements whose
            // profile path ends in "mxn" or "icc", compared case-insensitively.
            if (measurement.ProfileTypeBase == ProofControl.EvaluationBase.MeasurementClasses.ProfileBaseType.Profile
                || (measurement.ProfileTypeBase == ProofControl.EvaluationBase.MeasurementClasses.ProfileBaseType.ICCProfile 
                && (measurement.Profile.ToLower().EndsWith("mxn") || measurement.Profile.ToLower().EndsWith("icc"))))
            {
                // Only AgainstProfile mode, which is reached only for profile measurements with an
                // empty standards list, replaces the targets from the profile.
                if (evaluationAgainst == EvaluationReference.AgainstProfile)
                {
                    // If the profile has no matching entry for a patch and is CMYK,
                    // FillTargetsFromMXN returns false. The standard then keeps the file targets,
                    // and the document stays the template file.
                    if (FillTargetsFromMXN(measurement.Profile, ref standard))
                    {
                        if (!String.IsNullOrEmpty(measurement.AdditionalInfo.StandardName))
                        {
                            // A standard name supplied in the measurement's additional information
                            // replaces the name stored in the template.
                            standard.Name = measurement.AdditionalInfo.StandardName;
                        }
                        string standardDefXmlString = null;
                        // The standard is serialised again so that the returned document carries
                        // the targets taken from the profile rather than those in the template
                        // file.
                        if (!standard.GetXml(ref standardDefXmlString, ref errorStandardDefLoadMessage))
                        {
                            errorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_StandardLoad_Error, errorStandardDefLoadMessage);
                            return false;
                        }
                        standardXmlDoc = new XmlDocument();
                        standardXmlDoc.LoadXml(standardDefXmlString);
                    }
                }
            }

            // When a profile measurement is checked against XML-listed standards, the standard's
            // filter must agree with the measuring mode recorded in the profile.
            if (measurement.ProfileTypeBase == ProofControl.EvaluationBase.MeasurementClasses.ProfileBaseType.Profile &&
               evaluationAgainst == EvaluationReference.AgainstXml)
            {
                PrinterProfileAccess prtCom = new PrinterProfileAccess();
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.InputParams input = new QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.InputParams();
                input.FilePathName = measurement.Profile;
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams profileParams = prtCom.GetProfileParams(input);

                // A profile with no input colour values throws. The caller's catch turns this into
                // a load error.
                if (profileParams.IccInfo.ICCInputColorsValuesCollection.Values.Count == 0)
                {
                    throw new ArgumentException("Target values not available");
                }

                // An M1 profile needs an M1 standard, and an M2 profile needs an M2 standard. Any
                // other measuring mode accepts only M0 or DIN16536.
                if (profileParams.IccInfo.MeasuringMode == StandardProofControlFilter.M1)
                {
                    if (standard.MeasurementDescription.Filter != ProofControl.BaseTypes.Filter.M1)
                    {
                        errorMessage = string.Format(Resources.ProofControlEvaluation_MXN_FilterMismatch, standard.MeasurementDescription.Filter, profileParams.IccInfo.MeasuringMode);
                        return false;
                    }
                }
                else if (profileParams.IccInfo.MeasuringMode == StandardProofControlFilter.M2)
                {
                    if (standard.MeasurementDescription.Filter != ProofControl.BaseTypes.Filter.M2)
                    {
                        errorMessage = string.Format(Resources.ProofControlEvaluation_MXN_FilterMismatch, standard.MeasurementDescription.Filter, profileParams.IccInfo.MeasuringMode);
                        return false;
                    }
                }
                else
                {
                    if (standard.MeasurementDescription.Filter != ProofControl.BaseTypes.Filter.M0 &&
                        standard.MeasurementDescription.Filter != ProofControl.BaseTypes.Filter.DIN16536)
                    {
                        errorMessage = string.Format(Resources.ProofControlEvaluation_MXN_FilterMismatch, standard.MeasurementDescription.Filter, profileParams.IccInfo.MeasuringMode);
                        return false;
                    }
                }
            }

            return true;
        }
      
        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Evaluates the result.</summary>
        /// <param name="standard">The standard base.</param>
        /// <param name="combinedPatchPool">The combined patch pool.</param>
        /// <param name="measurement">The measurement.</param>
        /// <param name="results">The ProofControl.EvaluationBase.ResultClasses.Results.</param>
        /// <returns></returns>
        ////////////////////////////////////////////////////////////////////////////////
        private bool EvaluateResult(StandardBase standard, List<CombinedPatch> combinedPatchPool, ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, out ProofControl.EvaluationBase.ResultClasses.Results results)
        {
            // The result object is created before the try block, so the out parameter is always
            // assigned. Any exception leaves success false and the partly filled result behind.
            bool success = false;
            results = new ProofControl.EvaluationBase.ResultClasses.Results();

            try
            {
                // These null checks throw inside the try block, so they only lead to a logged
                // false return.
                if (standard == null)
                {
                    throw new ArgumentNullException("standard");
                }

                if (combinedPatchPool == null)
                {
                    throw new ArgumentNullException("combinedPatchPool");
                }

                if (measurement == null)
                {
                    throw new ArgumentNullException("measurement");
                }

                double maxDe = 0;
                double avgDe = 0;
                double quantile = 0;
                int numberOfPatches = 0;
                int numberApprovedPatches = 0;
                bool ruleResult = true;
                List<double> patchesDE = new List<double>();
                // One result entry is created per standard rule, so results.Rules[r] always lines
                // up with standard.Rules[r].
                for (int rl = 0; rl < standard.Rules.Count; rl++)
                {
                    RuleOfResult tmpRule = new RuleOfResult();
                    results.Rules.Add(tmpRule);
                }

                // Evaluate patches
                for (int i = 0; i < combinedPatchPool.Count; i++)
                {
                    // The combined pool and measurement.Patches are paired by index. This relies
                    // on RecalculateMeasurement having put the measured patches into combined-pool
                    // order, and on both lists having the same length.
                    double localDe = new DeltaLab(combinedPatchPool[i].Target, measurement.Patches[i].Lab, standard.Analysis).DeltaE;
                    patchesDE.Add(localDe);

                    ProofControl.EvaluationBase.ResultClasses.PatchOfResults dataSet = new ProofControl.EvaluationBase.ResultClasses.PatchOfResults();

                    dataSet.Ink.Cyan = combinedPatchPool[i].Ink.Cyan;
                    dataSet.Ink.Magenta = combinedPatchPool[i].Ink.Magenta;
                    dataSet.Ink.Yellow = combinedPatchPool[i].Ink.Yellow;
                    dataSet.Ink.Black = combinedPatchPool[i].Ink.Black;
                    dataSet.dE = localDe;
                    // A single patch passes when its dE under the standard's overall analysis is
                    // at or below Max_dE.
                    dataSet.Result = (localDe <= standard.Max_dE ? ResultEnum.Passed : ResultEnum.Rejected);
                    results.Patches.Add(dataSet);

                    if (dataSet.Result == ResultEnum.Passed)
                    {
                        numberApprovedPatches++;
                    }
                    // A NaN dE is never greater than maxDe, so it never becomes the maximum.
                    if (localDe > maxDe)
                    {
                        maxDe = localDe;
                    }

                    // NaN values are left out of the sum but still counted in numberOfPatches. For
                    // example, dE values 2, NaN and 4 give an average of 6 / 3 = 2.
                    if (!double.IsNaN(localDe))
                    {
                        avgDe = avgDe + localDe;
                    }
                    numberOfPatches++;

                    // Evaluate the Rules
                    for (int r = 0; r < standard.Rules.Count; r++)
                    {
                        // A patch contributes to every rule whose field list contains its ink, and
                        // each rule recomputes dE with its own analysis.
                        if (IsPatchPartOfRule(standard.Rules[r], combinedPatchPool[i].Ink))
                        {
                            double localRuleDE = new DeltaLab(combinedPatchPool[i].Target, measurement.Patches[i].Lab, standard.Rules[r].Analysis).DeltaE;
                            if (standard.Rules[r].RuleType == RuleType.avg)
                            {
                                // Average rules only add values up here. The division happens
                                // after all patches have been processed.
                                results.Rules[r].Rule_dE = results.Rules[r].Rule_dE + localRuleDE;
                            }
                            else if (standard.Rules[r].RuleType == RuleType.max)
                            {
                                // Max rules keep the value with the largest magnitude, sign
                                // included. A single patch over the rule's criterion also turns
                                // that patch's own result into Rejected.
                                if (Math.Abs(localRuleDE) > Math.Abs(results.Rules[r].Rule_dE))
                                {
                                    results.Rules[r].Rule_dE = localRuleDE;
                                }
                                if (Math.Abs(localRuleDE) > standard.Rules[r].Criteria)
                                {
                                    dataSet.Result = ResultEnum.Rejected;
                                }
                            }
                        }
                    }
                }
                // The average is taken over all patches in the combined pool.
                avgDe = avgDe / numberOfPatches;

                // Check the rules
                for (int r = 0; r < standard.Rules.Count; r++)
                {
                    if (standard.Rules[r].RuleType == RuleType.avg)
                    {
                        // The average rule's sum is divided by the number of fields in the rule.
                        // For example, four fields with dE values 1, 2, 3 and 2 give 8 / 4 = 2.
                        results.Rules[r].Rule_dE = results.Rules[r].Rule_dE / standard.Rules[r].Fields.Count;
                    }
                    // Rules pass on the magnitude of their dE, and a single failed rule rejects
                    // the whole evaluation.
                    results.Rules[r].Result = Math.Abs(results.Rules[r].Rule_dE) <= standard.Rules[r].Criteria ? ResultEnum.Passed : ResultEnum.Rejected;
                    if (results.Rules[r].Result == ResultEnum.Rejected)
                    {
                        ruleResult = false;
                    }
                }

                bool result = false;
                // With the quantile enabled, the quantile dE replaces the maximum dE in the Max_dE
                // comparison. The average limit and the rules still apply.
                if (standard.QuantileChecked)
                {
                    // Sorts the dE values in ascending order. NaN values sort to the front.
                    patchesDE.Sort();
                    // Linear-interpolated quantile over the sorted dE values. Example: 11 patches
                    // and Quantile 95 give sampleIndex 10*0.95 = 9.5, so the result lies halfway
                    // between the 10th and 11th smallest dE. At Quantile 100, floorInt is the last
                    // index and that last dE is used as both neighbours.
                    double sampleIndex = (combinedPatchPool.Count - 1) * ((double)standard.Quantile / 100);
                    int floorInt = (int)sampleIndex;
                    double smaller = patchesDE[floorInt];
                    double bigger = floorInt + 1 < patchesDE.Count ? patchesDE[floorInt + 1] : smaller;
                    quantile = smaller + (bigger - smaller) * (sampleIndex - floorInt);
                    result = (quantile <= standard.Max_dE && avgDe <= standard.Avg_dE) && ruleResult;
                }
                else
                {
                    // Without the quantile, the largest patch dE must not exceed Max_dE, the
                    // average must not exceed Avg_dE, and every rule must pass.
                    result = (maxDe <= standard.Max_dE && avgDe <= standard.Avg_dE) && ruleResult;
                }

                // The statistics are copied into the result whatever the outcome. The quantile is
                // written only when it was computed.
                results.Max_dE = maxDe;
                results.Avd_dE = avgDe;
                results.QuantileChecked = standard.QuantileChecked;
                if(standard.QuantileChecked)
                {
                    results.Quantile = quantile;
                }
                results.ISONormVersion = standard.ISONormVersion;
                results.Result = result ? ResultEnum.Passed : ResultEnum.Rejected;
                success = true;
            }
            catch (Exception exception)
            {
                Logging.Log(exception, ColorProofProductThread.StandardBaseCom, "EvaluateResult");
            }

            return success;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Fills the targets from MXN.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="standard">Current Standard</param>
        /// <returns>True/False</returns>
        ////////////////////////////////////////////////////////////////////////////////
        private static bool FillTargetsFromMXN(string fileName, ref StandardBase standard)
        {
            // Create pagecalins
            List<List<double>> pageCalins = new List<List<double>>();

            // Builds one CMYK list per standard patch, in standard order. These lists are the
            // input colours sent to the profile query.
            foreach (PatchOfStandard patch in standard.Patches)
            {
                List<double> currentPageCalIn = new List<double>
                    {
                        patch.Ink.Cyan,
                        patch.Ink.Magenta,
                        patch.Ink.Yellow,
                        patch.Ink.Black
                    };
                pageCalins.Add(currentPageCalIn);
            }

            PrinterProfileAccess prt = new PrinterProfileAccess();
            QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams profileParams;
            try
            {
                // Asks the profile for Lab values at the given CMYK inputs.
                profileParams = prt.GetProfileParams(fileName, pageCalins, false);
            }
            catch (Exception)
            {
                // After a failure the query is retried once, with every character outside the
                // printable ASCII range from space to tilde removed from the path. For example,
                // "Proof é.icc" becomes "Proof .icc". A second failure propagates to the caller.
                string aux = Regex.Replace(fileName, @"[^\u0020-\u007E]", "");
                profileParams = prt.GetProfileParams(aux, pageCalins, false);
            }

            // A profile that returns no input colour values cannot supply targets, so this throws.
            if (profileParams.IccInfo.ICCInputColorsValuesCollection.Values.Count == 0)
            {
                throw new ArgumentException("Target values not available");
            }


            // The standard's filter is taken from the profile's measuring mode. Any mode other
            // than M1 or M2 is treated as M0, which also sets a 45° angle and D50 light. The
            // device colour space is photometric in every case.
            if (profileParams.IccInfo.MeasuringMode == StandardProofControlFilter.M1)
            {
                standard.MeasurementDescription.Filter = ProofControl.BaseTypes.Filter.M1;
                standard.MeasurementDescription.DeviceCS = DeviceTypeForMeasurementDataWrapper.Photometric;
            }
            else if (profileParams.IccInfo.MeasuringMode == StandardProofControlFilter.M2)
            {
                standard.MeasurementDescription.Filter = ProofControl.BaseTypes.Filter.M2;
                standard.MeasurementDescription.DeviceCS = DeviceTypeForMeasurementDataWrapper.Photometric;
            }
            else
            {
                standard.MeasurementDescription.Filter = ProofControl.BaseTypes.Filter.M0;
                standard.MeasurementDescription.DeviceCS = DeviceTypeForMeasurementDataWrapper.Photometric;
                standard.MeasurementDescription.Angle = ProofControl.EvaluationBase.Enums.Angle.degree45;
                standard.MeasurementDescription.Light = ProofControl.EvaluationBase.Enums.Light.D50;
            }

            foreach (PatchOfStandard patchTarget in standard.Patches)
            {
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.ICCProfileInfo.InputColorValues input = null;
                // Searches for the profile entry whose four channels equal the patch inks exactly,
                // without rounding. The first complete match is used.
                foreach (QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo.OutputParams.ICCProfileInfo.InputColorValues colorValues in profileParams.IccInfo.ICCInputColorsValuesCollection.Values)
                {
                    // Every entry must have exactly one fulcrum. A single entry with zero or
                    // several fulcrums aborts the whole fill.
                    if (colorValues.Fulcrums.Count != 1)
                    {
                        throw new ArgumentException("Target values not available");
                    }
                    bool[] channelValues = new bool[4];
                    foreach (QUARORIO.CPTypes.ColorDefinition.ColorVal channel in colorValues.Fulcrums[0].ColorValues)
                    {
                        // Channel names are compared case-insensitively, so "Cyan" and "CYAN" both
                        // count as the cyan channel.
                        if (channel.SpotcolorName.ToLower() == "cyan" && patchTarget.Ink.Cyan == channel.ChannelValue)
                        {
                            channelValues[0] = true;
                        }
                        if (channel.SpotcolorName.ToLower() == "magenta" && patchTarget.Ink.Magenta == channel.ChannelValue)
                        {
                            channelValues[1] = true;
                        }
                        if (channel.SpotcolorName.ToLower() == "yellow" && patchTarget.Ink.Yellow == channel.ChannelValue)
                        {
                            channelValues[2] = true;
                        }
                        if (channel.SpotcolorName.ToLower() == "black" && patchTarget.Ink.Black == channel.ChannelValue)
                        {
                            channelValues[3] = true;
                        }
                    }
                    if (channelValues[0] && channelValues[1] && channelValues[2] && channelValues[3])
                    {
                        input = colorValues;
                        break;
                    }
                }

                // If no entry matches the patch, a CMYK profile returns false and the rest of the
                // fill is given up. Targets already written for earlier patches stay changed in
                // the standard. Any other colour space throws.
                if (input == null)
                {
                    if (profileParams.IccInfo != null && profileParams.IccInfo.CS == ColorSpace.csCMYK)
                    {
                        // sometimes some packaging profiles have a value in the icc profile that has the 
                        // decimal part the same as the one we need at python code conversion
                        return false;
                    }

                    throw new ArgumentException("Target values not available");
                }
                // The single fulcrum is cast to Lab, and its L, a and b values become this patch's
                // target.
                patchTarget.Target.L = ((QUARORIO.BasicTypes.Definitions.Lab)input.Fulcrums[0]).L;
                patchTarget.Target.A = ((QUARORIO.BasicTypes.Definitions.Lab)input.Fulcrums[0]).a;
                patchTarget.Target.B = ((QUARORIO.BasicTypes.Definitions.Lab)input.Fulcrums[0]).b;
            }
            return true;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Gets the patch combined from standard.</summary>
        /// <param name="standard">The standard base.</param>
        /// <param name="wedge">The wedge.</param>
        /// <param name="combinedPatchPool">The combined patch pool.</param>
        /// <returns></returns>
        ////////////////////////////////////////////////////////////////////////////////
        private static bool GetPatchCombinedFromStandard(StandardBase standard, WedgeBase wedge, out List<CombinedPatch> combinedPatchPool)
        {
            // On every false outcome the pool is set back to null, so callers never get a partly
            // built list.
            bool result = true;
            combinedPatchPool = null;
            // These null checks throw, and the caller turns that into an unknown evaluation error.
            if (wedge == null)
            {
                throw new ArgumentNullException("wedge");
            }

            if (standard == null)
            {
                throw new ArgumentNullException("standard");
            }

            if (standard.Patches == null)
            {
                throw new ArgumentNullException("standard patches");
            }

            // The wedge grid must hold exactly as many patches as the standard. For example, 12
            // patches per row and 4 rows need 48 standard patches.
            if (wedge.PatchesPerRow * wedge.RowsPerWedge != standard.NumberOfPatches)
            {
                result = false;
            }
            else
            {
                combinedPatchPool = new List<CombinedPatch>();

                for (int r = 0; r < wedge.RowsPerWedge; r++)
                {
                    for (int c = 0; c < wedge.PatchesPerRow; c++)
                    {
                        CombinedPatch currentPatch = new CombinedPatch();
                        // Patches are indexed row by row. With 10 patches per row, row 2 and
                        // column 3 give index 23, both in the wedge and in the standard.
                        PatchOfWedge currentWedgePatch = wedge.Patches[r * wedge.PatchesPerRow + c];
                        Cmyk targetInk = currentWedgePatch.Ink;

                        // Search in standard.patches exact match of patch -> Priority position 
                        if (standard.Patches[r * wedge.PatchesPerRow + c].Ink.Cyan != targetInk.Cyan
                             || standard.Patches[r * wedge.PatchesPerRow + c].Ink.Magenta != targetInk.Magenta
                                || standard.Patches[r * wedge.PatchesPerRow + c].Ink.Yellow != targetInk.Yellow
                                   || standard.Patches[r * wedge.PatchesPerRow + c].Ink.Black != targetInk.Black)
                        {
                            // no exact match at priority position -> search in all
                            bool patchMatch = false;
                            // Otherwise every standard patch is searched, comparing inks rounded
                            // to one decimal, and the first match supplies the target. The ink
                            // always comes from the wedge patch.
                            for (int p = 0; p < standard.NumberOfPatches; p++)
                            {
                                if (StaticFct.Rounder.Round(targetInk.Cyan, 1) == StaticFct.Rounder.Round(standard.Patches[p].Ink.Cyan, 1) &&
                                     StaticFct.Rounder.Round(targetInk.Magenta, 1) == StaticFct.Rounder.Round(standard.Patches[p].Ink.Magenta, 1) &&
                                      StaticFct.Rounder.Round(targetInk.Yellow, 1) == StaticFct.Rounder.Round(standard.Patches[p].Ink.Yellow, 1) &&
                                       StaticFct.Rounder.Round(targetInk.Black, 1) == StaticFct.Rounder.Round(standard.Patches[p].Ink.Black, 1))
                                {
                                    currentPatch.Ink.Cyan = currentWedgePatch.Ink.Cyan;
                                    currentPatch.Ink.Magenta = currentWedgePatch.Ink.Magenta;
                                    currentPatch.Ink.Yellow = currentWedgePatch.Ink.Yellow;
                                    currentPatch.Ink.Black = currentWedgePatch.Ink.Black;
                                    currentPatch.Target.L = standard.Patches[p].Target.L;
                                    currentPatch.Target.A = standard.Patches[p].Target.A;
                                    currentPatch.Target.B = standard.Patches[p].Target.B;
                                    patchMatch = true;
                                    break;
                                }
                            }

                            if (patchMatch)
                            {
                                combinedPatchPool.Add(currentPatch);
                                // Skips the same-position copy below, because the matched target
                                // has already been filled in.
                                continue;
                            }
                            // If no standard patch matches the ink, pairing fails. The inner loop
                            // stops here, and the check after the row stops the outer loop.
                            result = false;
                            break;
                        }
                        // In the exact-match case, the ink from the wedge and the Lab target from
                        // the same standard position are copied into the combined patch.
                        currentPatch.Ink.Cyan = currentWedgePatch.Ink.Cyan;
                        currentPatch.Ink.Magenta = currentWedgePatch.Ink.Magenta;
                        currentPatch.Ink.Yellow = currentWedgePatch.Ink.Yellow;
                        currentPatch.Ink.Black = currentWedgePatch.Ink.Black;
                        currentPatch.Target.L = standard.Patches[r * wedge.PatchesPerRow + c].Target.L;
                        currentPatch.Target.A = standard.Patches[r * wedge.PatchesPerRow + c].Target.A;
                        currentPatch.Target.B = standard.Patches[r * wedge.PatchesPerRow + c].Target.B;
                       
                        combinedPatchPool.Add(currentPatch);
                    }

                    if (!result)
                    {
                        break;
                    }
                }
            }

            if (!result)
            {
                combinedPatchPool = null;
            }

            return result;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Determines whether [is patch part of rule] [the specified rule of standard].</summary>
        /// <param name="ruleOfStandard">The rule of standard.</param>
        /// <param name="cmyk">The CMYK.</param>
        /// <returns></returns>
        ////////////////////////////////////////////////////////////////////////////////
        private static bool IsPatchPartOfRule(RuleOfStandard ruleOfStandard, Cmyk cmyk)
        {
            bool isPartOfRule = false;

            // Inks are compared rounded to one decimal, and any field that matches is enough. A
            // rule with no fields contains no patch.
            for (int field = 0; field < ruleOfStandard.Fields.Count; field++)
            {
                Cmyk ruleOfStandardInk = ruleOfStandard.Fields[field];
                if (StaticFct.Rounder.Round(ruleOfStandardInk.Cyan, 1) == StaticFct.Rounder.Round(cmyk.Cyan, 1) &&
                       StaticFct.Rounder.Round(ruleOfStandardInk.Magenta, 1) == StaticFct.Rounder.Round(cmyk.Magenta, 1) &&
                         StaticFct.Rounder.Round(ruleOfStandardInk.Yellow, 1) == StaticFct.Rounder.Round(cmyk.Yellow, 1) &&
                            StaticFct.Rounder.Round(ruleOfStandardInk.Black, 1) == StaticFct.Rounder.Round(cmyk.Black, 1))
                {
                    isPartOfRule = true;
                    break;
                }
            }
            return isPartOfRule;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>Gets the patch position.</summary>
        /// <param name="wedge">The wedge.</param>
        /// <param name="ink">The ink.</param>
        /// <param name="readBackwords">if set to <c>true</c> [read backwords].</param>
        /// <returns></returns>
        ////////////////////////////////////////////////////////////////////////////////
        private static int GetPatchPosition(WedgeBase wedge, Cmyk ink, bool readBackwords)
        {
            // Returns -1 when no wedge patch matches. Otherwise it uses the first wedge patch
            // whose inks, rounded to one decimal, match.
            int patchPosition = -1;
            int counter = 0;
            foreach (PatchOfWedge patch in wedge.Patches)
            {
                if (StaticFct.Rounder.Round(patch.Ink.Cyan, 1) == StaticFct.Rounder.Round(ink.Cyan, 1) &&
                   StaticFct.Rounder.Round(patch.Ink.Magenta, 1) == StaticFct.Rounder.Round(ink.Magenta, 1) &&
                     StaticFct.Rounder.Round(patch.Ink.Yellow, 1) == StaticFct.Rounder.Round(ink.Yellow, 1) &&
                        StaticFct.Rounder.Round(patch.Ink.Black, 1) == StaticFct.Rounder.Round(ink.Black, 1))
                {
                    // Without reversal, the position is the wedge index itself.
                    if (!readBackwords)
                    {
                        patchPosition = counter;
                        break;
                    }
                    // In reverse reading the row is mirrored and the column kept. For example,
                    // with 10 patches per row and 5 rows, wedge index 3 lies in row 1, column 3,
                    // and maps to (5 - 1) × 10 + 3 = 43.
                    int remainingColumns = counter;
                    int remainingRows = 1;

                    while (remainingColumns >= wedge.PatchesPerRow)
                    {
                        remainingColumns -= wedge.PatchesPerRow;
                        remainingRows++;
                    }

                    patchPosition = (wedge.RowsPerWedge - remainingRows) * wedge.PatchesPerRow + remainingColumns;
                    break;
                }
                counter++;
            }
            return patchPosition;
        }

        /// <summary>Recalculates the XML doc.</summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="measurementXmlDoc">The measurement XML doc.</param>
        /// <returns></returns>
        private static bool FillRecalculatedMeasurementXml(ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, XmlDocument measurementXmlDoc)
        {
            bool success;
            try
            {
                // The XPath is relative to the document, so the measurement document's root must
                // be Measurement. Each Lab node is filled in order from measurement.Patches.
                XmlNodeList labNodes = measurementXmlDoc.SelectNodes("Measurement/Patches/Lab");
                int nodeCount = labNodes.Count;
                int patchCount = measurement.Patches.Count;
                int counter = 0;
                foreach (XmlNode labNode in labNodes)
                {
                    // Values are written in the invariant culture, so the decimal separator is
                    // always a point. A null Lab value or a missing L, a or b child throws and is
                    // caught below.
                    labNode.SelectSingleNode("L").InnerText = measurement.Patches[counter].Lab.L.Value.ToString(CultureInfo.InvariantCulture);
                    labNode.SelectSingleNode("a").InnerText = measurement.Patches[counter].Lab.A.Value.ToString(CultureInfo.InvariantCulture);
                    labNode.SelectSingleNode("b").InnerText = measurement.Patches[counter].Lab.B.Value.ToString(CultureInfo.InvariantCulture);
                    counter++;
                }
                // Fewer nodes than patches returns false, but those nodes have already been
                // overwritten. More nodes than patches runs past the list, and the exception is
                // caught below.
                success = (nodeCount == patchCount);
            }
            catch (Exception exception)
            {
                success = false;
                Logging.Log(exception, ColorProofProductThread.StandardBaseCom, "FillRecalculatedMeasurementXml");
            }
            return success;
        }

        /// <summary>Recalculates the measurement.</summary>
        /// <param name="standard">The standard.</param>
        /// <param name="combinedPatchPool">The combined patch pool.</param>
        /// <param name="wedge">The wedge.</param>
        /// <param name="measurement">The measurement.</param>
        /// <returns></returns>
        private static bool RecalculateMeasurement(StandardBase standard, List<CombinedPatch> combinedPatchPool, WedgeBase wedge, ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement)
        {
            // Currently simple implementation -> should be done more generic (measurement data store in measurement instance)
            bool readBackwords = true;

            // Measured data is read with mirrored rows by default. Two internal display devices
            // are read in wedge order instead.
            if (measurement.InternalDevice == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDevice.iMac ||
                  measurement.InternalDevice == ProofControl.EvaluationBase.MeasurementClasses.InternalMeasurementDevice.MacBookDisplay)
            {
                readBackwords = false;
            }

            bool hasValidPatch = true;
            List<ProofControl.EvaluationBase.MeasurementClasses.PatchOfMeasurement> localPatches = new List<ProofControl.EvaluationBase.MeasurementClasses.PatchOfMeasurement>();

            // get the Measurement from measurement.MeasurementDataXml by setting the standard.MeasurementDescription.DeviceCS
            MeasurementDataWrapper measurementData = new MeasurementDataWrapper(measurement.MeasurementDataXml);

            // Passes the standard's device colour space, as an integer, to the measurement data
            // log before the Lab values are read.
            measurementData.Log((int)standard.MeasurementDescription.DeviceCS);

            for (int i = 0; i < combinedPatchPool.Count; i++)
            {
                // The same position indexes both the raw measurement data and the existing
                // measurement.Patches, so both must follow the wedge layout.
                int patchIndex = GetPatchPosition(wedge, combinedPatchPool[i].Ink, readBackwords);
                if (patchIndex > -1)
                {
                    // Reads the Lab values for the standard's device colour space. Elements 0, 1
                    // and 2 are L, a and b.
                    double[] labValues = measurementData.GetLab(patchIndex, (int)standard.MeasurementDescription.DeviceCS);

                    ProofControl.EvaluationBase.MeasurementClasses.PatchOfMeasurement patch = new ProofControl.EvaluationBase.MeasurementClasses.PatchOfMeasurement();
                    // Row and column are copied from the existing patch at the mapped position, so
                    // the new patch keeps its place on the sheet.
                    patch.Position.Row = measurement.Patches[patchIndex].Position.Row;
                    patch.Position.Column = measurement.Patches[patchIndex].Position.Column;
                    patch.Lab = new ProofControl.EvaluationBase.CommonClasses.Lab(labValues[0], labValues[1], labValues[2]);
                    localPatches.Add(patch);
                }
                else
                {
                    // If any combined patch has no matching wedge ink, the whole recalculation
                    // stops and measurement.Patches is left unchanged.
                    hasValidPatch = false;
                    break;
                }
            }

           
            if (hasValidPatch)
            {
                // The new list is in combined-pool order, so index i here pairs with
                // combinedPatchPool[i] in EvaluateResult.
                measurement.Patches = localPatches;
            }
            return hasValidPatch;
        }
    }
}
