/*
 * Runs one proof-control evaluation from four XML inputs and turns the outcome into a combined
 * results document, a rendered label bitmap and, on failure, an XML error message.
 * EvaluationBase.Evaluate walks fixed stages in order: measurement, wedge, configuration, template
 * lookup and output folder. One result flag guards every stage, so the first failing stage skips
 * all later ones and its error text is the one reported. The limits and settings read from the
 * configuration go to the subclass through EvaluateAgainstReference, whose results XML is merged
 * with the reference, strip and measurement documents under a ProofControlData root and rendered
 * through the shared output manager. EvaluationFactory chooses the concrete subclass by asking
 * each candidate's Responsible check in a fixed order, then sets its label target type from the
 * context.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using BasicTools.Util;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Evaluation.Properties;
using QUARORIO.PrinterProfile;
using LROutputManager;
using LROutputManager.Configuration;
using LROutputManager.Interfaces;
using LROutputManager.Target;
using LROutputProcessor;
using ProofControl.EvaluationBase.Enums;
using ProofControl.EvaluationBase.MeasurementClasses;
using ProofControl.EvaluationBase.ResultClasses;
using ProofControl.EvaluationBase.WedgeClasses;
using System.IO;
using System.Xml;
using CPTools.Controller.Helpers;
using QUARORIO.Measurement;
using QUARORIO.Evaluation.SpotColor;

namespace QUARORIO.Evaluation
{
    /// <summary>
    /// Pairs a CMYK ink with a Lab target value; the constructor fills both with fresh empty
    /// objects, so a new instance never starts with null members.
    /// </summary>
    internal class CombinedPatch
    {
        private ProofControl.EvaluationBase.CommonClasses.Cmyk _ink;
        private ProofControl.EvaluationBase.CommonClasses.Lab _target;

        public CombinedPatch()
        {
            _ink = new ProofControl.EvaluationBase.CommonClasses.Cmyk();
            _target = new ProofControl.EvaluationBase.CommonClasses.Lab();
        }

        public ProofControl.EvaluationBase.CommonClasses.Cmyk Ink
        {
            // If Ink was set to null, each read returns a new empty Cmyk that is not stored, so
            // changes made to that returned object are lost; Target has no such fallback and
            // returns null after being set to null.
            get { return _ink ?? new ProofControl.EvaluationBase.CommonClasses.Cmyk(); }
            set { _ink = value; }
        }

        public ProofControl.EvaluationBase.CommonClasses.Lab Target
        {
            get { return _target; }
            set { _target = value; }
        }
    }

    /// <summary>
    /// Holds the shared evaluation pipeline in Evaluate, plus the report, preview and label entry
    /// points; subclasses provide the comparison itself, the label target type and the two
    /// label-print decisions through the abstract members.
    /// </summary>
    public abstract class EvaluationBase : TraceBase<EvaluationBase>, IProofControlEvaluation
    {
        /// <summary>
        /// One output manager serves Evaluate, CreateReportPreview, PrintReport and PrintLabel;
        /// each of them configures it again right before rendering, so none depends on settings
        /// left by another call.
        /// </summary>
        protected readonly ILROutputManager _outputManager;
        protected bool _evaluationPassed;
        /// <summary>
        /// Target type of the direct label rendered at the end of Evaluate; it starts as Report and
        /// is replaced through SetTargetType, which the factory calls after creating an evaluator.
        /// </summary>
        protected TargetType _targetType = TargetType.Report;

        /// <summary>
        /// Kept as a field, so it outlives a single Evaluate call; the merge step reads it even
        /// when the current call failed before reloading it.
        /// </summary>
        protected XmlDocument measurementXmlDoc;
        protected XmlDocument referenceXmlDoc;
        /// <summary>
        /// Set by Evaluate only in the branch that creates a missing output folder.
        /// </summary>
        protected string _outputFolder;

        /// <summary>
        /// Instance form of the static Responsible checks; the factory in this file calls the
        /// static checks directly.
        /// </summary>
        internal abstract bool IsResponsible(string context);

        /// <summary>
        /// Builds its own output manager and initialises it with a new output processor and spooler
        /// helper before any evaluation runs.
        /// </summary>
        public EvaluationBase()
        {
            _outputManager = new OutputManager();
            _outputManager.Init(new OutputProcessor(), new SpoolerHelper());
        }

        /// <summary>
        /// The injected manager is stored as given; this constructor does not call Init on it.
        /// </summary>
        public EvaluationBase(ILROutputManager outputManager)
        {
            _outputManager = outputManager;
        }

        /// <summary>
        /// Returns true only when every stage, the subclass evaluation and the direct label
        /// rendering succeed. resultsXml is always assigned. bitmapFilePath is written only on
        /// success and may then be cleared by the final check. errorMessage is replaced only on
        /// failure.
        /// </summary>
        public bool Evaluate(string configurationXml, string stripDefinitionString, string referenceXml, string measurementXml, ref string resultsXml, ref string bitmapFilePath, ref string errorMessage)
        {
            // Every stage below runs only while this flag is still true, which is why each later
            // stage can use values set by earlier ones without checking them again.
            bool result = true;
            string reportErrorMessage;
            string labelErrorMessage;
            // Holds the first stage's error text; because later stages are skipped once result is
            // false, it is never overwritten by a later input check.
            string inputErrorMessage = string.Empty;
            WedgeBase wedgeBase = null;
            ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement = null;
            XmlNode reportFolderNode = null;
            XmlNode systemPath = null;               
            XmlNode directLabelLogoNode = null;
            XmlNode directLabelModeNode = null;
            XmlNode externalLabelLogoNode = null;
            XmlNode externalLabelModeNode = null;
            XmlNode externalLabelSpoolerNode = null;
            XmlNode maximumColorDifferenceNode = null;
            XmlNode averageColorDifferenceNode = null;
            XmlNode differenceMetricNode = null;
            XmlNode controlValidationResultNode = null;
            string outputFolder = string.Empty;
            string sourcePath = string.Empty;
            string directLabelLogo = string.Empty;
            ProofControlAddOnProcessingMode directLabelMode = ProofControlAddOnProcessingMode.None;

            string externalLabelLogo = string.Empty;
            ProofControlAddOnProcessingMode externalLabelMode = ProofControlAddOnProcessingMode.None;
            string externalLabelSpooler = string.Empty;

            double maximumColorDifference = 0.0;
            ColorDifferenceMetric differenceMetric = ColorDifferenceMetric._2000;
            double averageColorDifference = 0.0;
            ProofControlAddOnValidationResult validationResult = ProofControlAddOnValidationResult.Invalid;

            string fullName = string.Empty;

            XmlDocument xmlStripReferences = null;

            // All three XML strings are required; stripDefinitionString is checked separately,
            // because the "SpotIteration" marker allows it to carry no file.
            if (string.IsNullOrEmpty(configurationXml) || string.IsNullOrEmpty(referenceXml) || string.IsNullOrEmpty(measurementXml))
            {
                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_InputParameters_Error;
                result = false;
            }

            //MEASUREMENT
            if (result)
            {
                // Created before parsing so that it exists for the later ProfileTypeBase check
                // whenever this stage succeeded.
                measurement = new ProofControl.EvaluationBase.MeasurementClasses.Measurement();
                try
                {
                    // With XmlResolver set to null, the parser fetches no external resources that
                    // the measurement document refers to.
                    measurementXmlDoc = new XmlDocument { XmlResolver = null };
                    measurementXmlDoc.LoadXml(measurementXml);

                    // The measurement loader receives the root element's outer XML and reports its
                    // own reason, which is wrapped into the measurement-load error text.
                    if (!measurement.LoadFromXml(measurementXmlDoc.DocumentElement.OuterXml, out reportErrorMessage))
                    {
                        inputErrorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_MeasurementLoad_Error, reportErrorMessage);
                        result = false;
                    }
                }
                catch (Exception ex)
                {
                    inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_MeasurementXmlLoad_Error;
                    Logging.LogException(ex);
                    result = false;
                }
            }

            //WEDGE
            if (result)
            {
                // "SpotIteration" is a marker rather than a path: no wedge is loaded, and the
                // string is cleared so that nothing later treats it as a file.
                if (result && stripDefinitionString != "SpotIteration")
                { 
                    if (!string.IsNullOrEmpty(stripDefinitionString))
                    {
                        // stripDefinitionString is a file path here; a path that does not exist
                        // gives the path error with the path filled in.
                        if (File.Exists(stripDefinitionString))
                        {
                            wedgeBase = new WedgeBase();

                            try
                            {
                                xmlStripReferences = new XmlDocument { XmlResolver = null };
                                // The strip document is kept in xmlStripReferences, because its
                                // root content is later copied into the combined results.
                                xmlStripReferences.Load(stripDefinitionString);

                                if (!wedgeBase.LoadFromXml(xmlStripReferences.DocumentElement.OuterXml, out reportErrorMessage))
                                {
                                    inputErrorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_WedgeLoad_Error, reportErrorMessage);
                                    result = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_StripDefinitionsXmlLoad_Error;
                                Logging.LogException(ex);
                                result = false;
                            }
                        }
                        else
                        {
                            inputErrorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_StripDefinitionPath_Error, stripDefinitionString);
                            result = false;
                        }
                    }
                    else
                    {
                        // An empty strip definition (other than the marker) is an error, because
                        // every other evaluation needs a wedge.
                        inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_StripDefinitionsXmlLoad_Error;
                        result = false;
                    }
                }
                else
                {
                    stripDefinitionString = string.Empty;
                }
            }

            if (result)
            {
                try
                {
                    // Parsed with external resource resolution turned off, like the measurement.
                    XmlDocument configurationXmLDoc = new XmlDocument { XmlResolver = null };
                    configurationXmLDoc.LoadXml(configurationXml);

                    // Node lookups are direct children of the root; nested or differently named
                    // elements are not found.
                    if (configurationXmLDoc.DocumentElement.Name == "ProofControlAddOnSettings")
                    {
                        reportFolderNode = configurationXmLDoc.DocumentElement.SelectSingleNode("OutputFolder");
                        systemPath = configurationXmLDoc.DocumentElement.SelectSingleNode("SystemPath");
                        directLabelLogoNode = configurationXmLDoc.DocumentElement.SelectSingleNode("DirectLabelLogo");
                        directLabelModeNode = configurationXmLDoc.DocumentElement.SelectSingleNode("DirectLabelMode");
                        externalLabelLogoNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ExternalLabelLogo");
                        externalLabelModeNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ExternalLabelMode");
                        externalLabelSpoolerNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ExternalLabelSpooler");
                        maximumColorDifferenceNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ProofControlMaximumColorDifference");
                        averageColorDifferenceNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ProofControlAverageColorDifference");
                        differenceMetricNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ProofControlDifferenceMetric");
                        controlValidationResultNode = configurationXmLDoc.DocumentElement.SelectSingleNode("ProofControlValidationResult");
                    }

                    // Every node must be present, and a root element with any other name leaves
                    // them all null, so the same error covers both cases; the average node is
                    // required too, even though the check lists it out of order.
                    if (reportFolderNode == null || systemPath == null || directLabelLogoNode == null || directLabelModeNode == null || externalLabelLogoNode == null || externalLabelModeNode == null || externalLabelSpoolerNode == null || maximumColorDifferenceNode == null || differenceMetricNode == null || averageColorDifferenceNode == null || controlValidationResultNode == null)
                    {
                        inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_Nodes_Error;
                        result = false;
                    }

                    if (result)
                    {
                        // The remaining checks run one after another, each guarded by result, so
                        // only the first empty or invalid setting is reported.
                        if (string.IsNullOrEmpty(reportFolderNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_OutputFolder_Error;
                            result = false;
                        }
                        else
                        {
                            outputFolder = reportFolderNode.InnerText;
                        }
                    }

                    if (result)
                    {
                        // An empty SystemPath is reported with the same output-folder error text
                        // as an empty OutputFolder.
                        if (string.IsNullOrEmpty(systemPath.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_OutputFolder_Error;
                            result = false;
                        }
                        else
                        {
                            sourcePath = systemPath.InnerText;
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(directLabelLogoNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_DirectLabelLogo_Error;
                            result = false;
                        }
                        else
                        {
                            directLabelLogo = directLabelLogoNode.InnerText;
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(directLabelModeNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_DirectLabelMode_Error;
                            result = false;
                        }
                        else
                        {
                            // Enum.Parse throws on an unknown mode name; the outer catch turns
                            // that into the generic configuration error.
                            directLabelMode = (ProofControlAddOnProcessingMode)Enum.Parse(typeof(ProofControlAddOnProcessingMode), directLabelModeNode.InnerText, true);
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(externalLabelLogoNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_ExternalLabelLogo_Error;
                            result = false;
                        }
                        else
                        {
                            externalLabelLogo = externalLabelLogoNode.InnerText;
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(externalLabelModeNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_ExternalLabelMode_Error;
                            result = false;
                        }
                        else
                        {
                            // The true argument makes this parse ignore case, as with the direct
                            // label mode; an unknown name throws and ends in the outer catch.
                            externalLabelMode = (ProofControlAddOnProcessingMode)Enum.Parse(typeof(ProofControlAddOnProcessingMode), externalLabelModeNode.InnerText, true);
                        }
                    }

                    if (result)
                    {
                        // An empty spooler is accepted only when the external label mode is
                        // Changed; every other mode needs a spooler.
                        if (string.IsNullOrEmpty(externalLabelSpoolerNode.InnerText))
                        {
                            // Example: a Changed mode with an empty spooler leaves
                            // externalLabelSpooler empty and result true, while a None mode with
                            // an empty spooler fails here.
                            if (externalLabelMode == ProofControlAddOnProcessingMode.Changed)
                            {
                                externalLabelSpooler = String.Empty;
                            }
                            else
                            {
                                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_ExternalLabelSpooler_Error;
                                result = false;
                            }
                        }
                        else
                        {
                            externalLabelSpooler = externalLabelSpoolerNode.InnerText;
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(maximumColorDifferenceNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_MaximumColorDifference_Error;
                            result = false;
                        }
                        else
                        {
                            // double.TryParse uses the current culture, so a decimal separator
                            // that doesn't match the culture makes the limit fail to parse.
                            if (!double.TryParse(maximumColorDifferenceNode.InnerText, out maximumColorDifference))
                            {
                                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_MaximumColorDifference_Error;
                                result = false;
                            }
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(differenceMetricNode.InnerText))
                        {
                            // Problems with the difference metric are reported with the maximum
                            // colour difference error text.
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_MaximumColorDifference_Error;
                            result = false;
                        }
                        else
                        {
                            // Unlike the validation result below, this parse is case-sensitive.
                            if (!Enum.TryParse(differenceMetricNode.InnerText, out differenceMetric))
                            {
                                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_MaximumColorDifference_Error;
                                result = false;
                            }
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(averageColorDifferenceNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_AverageColorDifference_Error;
                            result = false;
                        }
                        else
                        {
                            // Parsed with the current culture, like the maximum limit above.
                            if (!double.TryParse(averageColorDifferenceNode.InnerText, out averageColorDifference))
                            {
                                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_AverageColorDifference_Error;
                                result = false;
                            }
                        }
                    }

                    if (result)
                    {
                        if (string.IsNullOrEmpty(controlValidationResultNode.InnerText))
                        {
                            inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_ControlValidationResult_Error;
                            result = false;
                        }
                        else
                        {
                            // The final true makes this parse ignore case.
                            if (!Enum.TryParse(controlValidationResultNode.InnerText, true, out validationResult))
                            {
                                inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_ControlValidationResult_Error;
                                result = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Covers XML parse errors and the Enum.Parse exceptions above; the details go
                    // only to the log, not into the message.
                    inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_ConfigurationXmlLoad_Error;
                    Logging.LogException(ex);
                    result = false;
                }
            }

            // Like the steps around it, this runs only after the inputs were accepted; after a
            // failed input check the measurement may never have been created.
            if (result && measurement.ProfileTypeBase == ProfileBaseType.Profile)
            {
                // Template lookup applies only to measurements whose base type is Profile; for any
                // other type fullName stays empty.
                try
                {
                    // Templates are looked up first beside the parent of the output folder, then
                    // under the configured system path; any exception here only leaves fullName
                    // empty, so the evaluation goes on without a template.
                    DefaultStripHelper defaultStripsHelper = new DefaultStripHelper(Directory.GetParent(outputFolder).FullName);
                    // wedgeBase is null when the strip definition was "SpotIteration"; the
                    // resulting exception is caught below and just leaves fullName empty.
                    fullName = GetTemplate(defaultStripsHelper, wedgeBase.Name);
                    // The system path is tried only when the first location produced no template
                    // name.
                    if (string.IsNullOrEmpty(fullName))
                    {
                        defaultStripsHelper = new DefaultStripHelper(sourcePath);
                        fullName = GetTemplate(defaultStripsHelper, wedgeBase.Name);
                    }
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                    fullName = string.Empty; // do not fail evaluation, just no strip will be used
                }
            }

            //CHECK FOLDER PATH
            if (result)
            {
                // An existing folder is used as it is; only a missing one is created here.
                if (!Directory.Exists(outputFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(outputFolder);
                        // _outputFolder is only set when the folder had to be created; a folder
                        // that already exists leaves it unchanged.
                        _outputFolder = outputFolder;
                    }
                    catch (Exception ex)
                    {
                        inputErrorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_MeasurementOutputFolderCreation_Error, outputFolder);
                        Logging.LogException(ex);
                        result = false;
                    }
                }
            }

            // Stays empty unless the subclass evaluation ran and produced results, so no
            // evaluation element is added after an earlier failure.
            string resultsDataXml = string.Empty;
            if (result)
            {
                // The thresholds are bundled as max, average, metric and validation result; the
                // subclass writes its results XML and may overwrite inputErrorMessage.
                result = EvaluateAgainstReference(new OverallStatistics(maximumColorDifference, averageColorDifference, differenceMetric, validationResult), referenceXml, wedgeBase, measurement, fullName, out resultsDataXml, ref inputErrorMessage);
            }

            // The combined document is built even when evaluation failed, so resultsXml always
            // carries whatever inputs were loaded.
            XmlDocument newXmlDoc = new XmlDocument();
            // Root of the combined document that the label renderer and the caller receive.
            XmlElement root = newXmlDoc.CreateElement("ProofControlData");
            newXmlDoc.AppendChild(root);

            bool removePCIProperty = false;
            XmlNode referenceNode = null;
            // referenceXmlDoc is not assigned in this class; its content is merged only when it
            // holds a document at this point.
            if (referenceXmlDoc != null)
            {
                // Only the root element's name and inner XML are copied; attributes on the
                // original root are not carried over, and the copy gets no namespace.
                referenceNode = newXmlDoc.CreateNode(XmlNodeType.Element, referenceXmlDoc.DocumentElement.Name, string.Empty);
                referenceNode.InnerXml = referenceXmlDoc.DocumentElement.InnerXml;  //Reference.xml

                XmlNode isoNormVersionNode = referenceXmlDoc.DocumentElement.SelectSingleNode("IsoNormVersion");
                // With no ISO norm version, or "None", the PCI conformance string is blanked in
                // the measurement before it is copied.
                if (isoNormVersionNode == null || isoNormVersionNode.InnerXml == "None")
                {
                    removePCIProperty = true;
                }
            }

            XmlNode xmlStripReferencesNode = null;
            // Present only when a strip definition file was loaded in this call.
            if (xmlStripReferences != null)
            {
                xmlStripReferencesNode = newXmlDoc.CreateNode(XmlNodeType.Element, xmlStripReferences.DocumentElement.Name, string.Empty);
                xmlStripReferencesNode.InnerXml = xmlStripReferences.DocumentElement.InnerXml;
            }

            // measurementXmlDoc may be left over from an earlier call, or null (or without a root)
            // if this call rejected its inputs before loading it; then no measurement is added.
            XmlNode measurementDataXml = null;
            if (measurementXmlDoc != null && measurementXmlDoc.DocumentElement != null)
            {
                measurementDataXml = newXmlDoc.CreateNode(XmlNodeType.Element, measurementXmlDoc.DocumentElement.Name, string.Empty);

                if (removePCIProperty)
                {
                    // Only a PCIConformanceLevelString directly under AdditionalInfo is blanked;
                    // when either node is missing, the measurement is copied unchanged.
                    XmlNode additionalInfoNode = measurementXmlDoc.DocumentElement.SelectSingleNode("AdditionalInfo");

                    if (additionalInfoNode != null)
                    {
                        XmlNode pciConformanceLevelStringNode = additionalInfoNode.SelectSingleNode("PCIConformanceLevelString");
                        if (pciConformanceLevelStringNode != null)
                        {
                            pciConformanceLevelStringNode.InnerXml = string.Empty;
                        }
                    }
                }

                // The copy happens after the PCI blanking so that the blanked value is what goes
                // into the result.
                measurementDataXml.InnerXml = measurementXmlDoc.DocumentElement.InnerXml; //Measurement.xml
            }

            XmlNode evaluationDataXml = null;
            if (!string.IsNullOrEmpty(resultsDataXml))
            {
                XmlDocument resultsDataXmlDoc = new XmlDocument();
                // Loaded outside any try block, so results XML that fails to parse throws out of
                // Evaluate instead of setting an error message.
                resultsDataXmlDoc.LoadXml(resultsDataXml);

                evaluationDataXml = newXmlDoc.CreateNode(XmlNodeType.Element, resultsDataXmlDoc.DocumentElement.Name, string.Empty);
                evaluationDataXml.InnerXml = resultsDataXmlDoc.DocumentElement.InnerXml; //Results.xml
            }

            // Child order is fixed: reference, strip references, measurement, then evaluation
            // results.
            if (referenceNode != null)
            {
                newXmlDoc.DocumentElement.AppendChild(referenceNode);
            }

            if (xmlStripReferencesNode != null)
            {
                newXmlDoc.DocumentElement.AppendChild(xmlStripReferencesNode);
            }

            if (measurementDataXml != null)
            {
                newXmlDoc.DocumentElement.AppendChild(measurementDataXml);
            }

            if (evaluationDataXml != null)
            {
                newXmlDoc.DocumentElement.AppendChild(evaluationDataXml);
            }

            // InnerXml of a document built without a declaration gives just the ProofControlData
            // element and its children.
            resultsXml = newXmlDoc.InnerXml;

            if (result)
            {
                // The folder is checked again because the evaluation may have run for some time
                // after the first check.
                if (!Directory.Exists(outputFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(outputFolder);
                    }
                    catch (Exception ex)
                    {
                        inputErrorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_MeasurementOutputFolderCreation_Error, outputFolder);
                        Logging.LogException(ex);
                        result = false;
                    }
                }
            }

            string imageFilePath = string.Empty;
            if (result)
            {
                // A GUID file name keeps label images from separate runs in the same folder apart.
                imageFilePath = System.IO.Path.Combine(outputFolder, Guid.NewGuid().ToString());
                imageFilePath = System.IO.Path.ChangeExtension(imageFilePath, "bmp");

                // The label is rendered to the bitmap file using the target type chosen by
                // SetTargetType, not GetReportLabelTargetType.
                var directTarget = new LRTarget(_targetType, imageFilePath);
                var directConfig = new LRConfiguration(directLabelLogo, directTarget);

                // On a configuration failure the manager's own message replaces inputErrorMessage
                // and no label is printed.
                if (!_outputManager.ConfigLabel(directConfig, out reportErrorMessage))
                {
                    inputErrorMessage = reportErrorMessage;
                    result = false;
                }
            }

            if (result)
            {
                // Renders the combined resultsXml, so the label shows whatever reference, strip,
                // measurement and result data were merged above.
                if (!_outputManager.PrintLabel(resultsXml, true, out labelErrorMessage))
                {
                    inputErrorMessage = labelErrorMessage;
                    result = false;
                }
            }

            if (result)
            {
                // Whether an external label is printed is left to the subclass, and its outcome
                // does not affect result.
                DoExternalLabelPrintIfRequired(externalLabelMode, externalLabelSpooler, externalLabelLogo, resultsXml);
            }

            if (result)
            {
                // The caller receives the bitmap path only after the label was rendered without
                // error.
                bitmapFilePath = imageFilePath;
            }

            if (!result)
            {
                if (string.IsNullOrEmpty(inputErrorMessage))
                {
                    // A failure that set no message, for example a subclass that returned false
                    // without text, still yields a non-empty error.
                    inputErrorMessage = Resources.ProofControlEvaluation_Evaluate_UnknownEvaluationError;
                }

                // The format resource wraps the stage error first; the wrapped text then becomes
                // the element content below.
                errorMessage = string.Format(Resources.ProofControlEvaluation_Evaluate_ErrorMessage_Format, inputErrorMessage);

                // On failure errorMessage becomes an XML document,
                // ProofControlData/Error/EvaluationError, and no longer plain text.
                XmlDocument errorXmlDoc = new XmlDocument();
                XmlElement rootNode = errorXmlDoc.CreateElement("ProofControlData");
                errorXmlDoc.AppendChild(rootNode);

                XmlNode errorNode = errorXmlDoc.CreateNode(XmlNodeType.Element, "Error", string.Empty);
                XmlNode evaluationError = errorXmlDoc.CreateNode(XmlNodeType.Element, "EvaluationError", string.Empty);
                // Assigning InnerText escapes any markup characters in the message, so the error
                // document stays well-formed.
                evaluationError.InnerText = errorMessage;
                errorNode.AppendChild(evaluationError);
                errorXmlDoc.DocumentElement.AppendChild(errorNode);

                errorMessage = errorXmlDoc.OuterXml;
            }

            // This runs even after a failure; when no direct label print is needed, the bitmap
            // path is cleared even though the image was already rendered.
            if (!CheckIsDirectLabelPrintRequired(resultsXml, directLabelMode))
            {
                // Asked even on failure, when bitmapFilePath was never set by this call and keeps
                // the caller's value unless cleared here.
                bitmapFilePath = string.Empty;
            } 

            return result;
        }

        /// <summary>
        /// Returns the template name for the wedge from the given helper, or an empty result when
        /// neither form of the name is found.
        /// </summary>
        private string GetTemplate(DefaultStripHelper defaultStripsHelper, string wedgeName)
        {
            // A null wedgeName would throw in the Replace call below; Evaluate catches that and
            // goes on with no template.
            string fullName = defaultStripsHelper.GetProofControlStandardTemplateXml(wedgeName);
            if (string.IsNullOrEmpty(fullName))
            {
                // Second try with the " – embMD" suffix stripped from the wedge name, so a wedge
                // with that suffix can fall back to the template of its base name.
                fullName = defaultStripsHelper.GetProofControlStandardTemplateXml(wedgeName.Replace(" – embMD", ""));
            }

            return fullName;
        }

        /// <summary>
        /// Target type used for reports, previews and the public PrintLabel, and the sole input to
        /// IsCalibrationVerification.
        /// </summary>
        protected abstract TargetType GetReportLabelTargetType();

        /// <summary>
        /// Called only after a successful evaluation and direct label render; its outcome does not
        /// change the return value of Evaluate.
        /// </summary>
        protected abstract void DoExternalLabelPrintIfRequired(ProofControlAddOnProcessingMode externalLabelMode, string externalLabelSpooler, string externalLabelLogo, string resultsXml);

        /// <summary>
        /// Decides whether the caller keeps the bitmap path; called at the end of every Evaluate
        /// call, whatever the result.
        /// </summary>
        protected abstract bool CheckIsDirectLabelPrintRequired(string resultsXml, ProofControlAddOnProcessingMode directLabelMode);

        /// <summary>
        /// Receives the configured limits, the reference XML, the loaded wedge (null for the
        /// SpotIteration marker), the measurement and the template name; it must set
        /// innerResultsXml and return false, with an error text, to fail the evaluation.
        /// </summary>
        protected abstract bool EvaluateAgainstReference(OverallStatistics tresholdValues,string referenceXml, WedgeBase wedge, ProofControl.EvaluationBase.MeasurementClasses.Measurement measurement, string templateXml, out string innerResultsXml, ref string errorMessageInner);

        /// <summary>
        /// The spooler string is passed as the target's second argument, and the logo goes into the
        /// report configuration; the manager reports the outcome through errorMessage.
        /// </summary>
        private bool TryConfigureManager(TargetType targetType, string logoFilePath, string spooler, out string errorMessage)
        {
            var report = new LRTarget(targetType, spooler);
            var reportConfig = new LRConfiguration(logoFilePath, report);

            return _outputManager.ConfigReport(reportConfig, out errorMessage);
        }

        /// <summary>
        /// The preview file path is cleared first, so it is empty whenever configuration fails and
        /// the preview is never created.
        /// </summary>
        public virtual bool CreateReportPreview(string evaluationResultsXml, string logoFilePath, out string previewHtmlFilePath, out string errorMessage)
        {
            previewHtmlFilePath = string.Empty;

            // The preview always uses C:\Temp as the target and never takes the spooler from the
            // caller.
            return TryConfigureManager(GetReportLabelTargetType(), logoFilePath, "C:\\Temp", out errorMessage) &&
                   _outputManager.CreateReportPreview(evaluationResultsXml, out previewHtmlFilePath, out errorMessage);
        }

        /// <summary>
        /// Report printing first configures the manager for reports and prints only if that
        /// succeeds, reporting the first failing step's message.
        /// </summary>
        public virtual bool PrintReport(string evaluationResultsXml, string logoFilePath, string spooler,
            out string errorMessage)
        {
            return TryConfigureManager(GetReportLabelTargetType(), logoFilePath, spooler, out errorMessage) &&
                   _outputManager.PrintReport(evaluationResultsXml, true, out errorMessage);
        }

        /// <summary>
        /// Unlike PrintReport, this configures the manager with ConfigLabel and renders through
        /// PrintLabel.
        /// </summary>
        public virtual bool PrintLabel(string evaluationResultsXml, string logoFilePath, string spooler, out string errorMessage)
        {
            var target = new LRTarget(GetReportLabelTargetType(), spooler);
            var config = new LRConfiguration(logoFilePath, target);

            // The short-circuit keeps PrintLabel from running when configuration fails;
            // errorMessage then holds the ConfigLabel error.
            return _outputManager.ConfigLabel(config, out errorMessage) &&
                   _outputManager.PrintLabel(evaluationResultsXml, true, out errorMessage);
        }

        /// <summary>
        /// Example: an evaluator whose GetReportLabelTargetType returns CalibrationVerification
        /// answers true for any string, including an empty one.
        /// </summary>
        public virtual bool IsCalibrationVerification(string evaluationResultsXml)
        {
            // The argument is ignored; the answer depends only on the concrete type.
            return GetReportLabelTargetType() == TargetType.CalibrationVerification;
        }

        /// <summary>
        /// Subclasses override this to pick their own fallback for SetTargetType; the base value is
        /// Report.
        /// </summary>
        protected virtual TargetType DefaultTargetType { get { return TargetType.Report; } }

        /// <summary>
        /// Any value other than Unknown is stored as given, even if it differs from what the
        /// subclass would choose.
        /// </summary>
        public void SetTargetType(TargetType value)
        {
            // Unknown, for example when no TargetType element was found, falls back to the
            // subclass default.
            if (value == TargetType.Unknown)
            {
                _targetType = DefaultTargetType;
                return;
            }

            _targetType = value;
        }
    }

    /// <summary>
    /// Chooses and prepares an evaluator for a context string; the caller gets back only the
    /// IProofControlEvaluation interface.
    /// </summary>
    class EvaluationFactory
    {
        /// <summary>
        /// Builds profile information through the wrapper factory, passing a null product info and
        /// a new HFTools instance.
        /// </summary>
        internal static ProfileCOMInfo CreateProfileInfo()
        {
            return WrapperFactorySingleton.CreateFactory(WrapperFactoryInstance.CreateFactory((IProductInfo)null, new HFTools())).CreateProfileCOMInfo();
        }

        /// <summary>
        /// Each Responsible check parses the context on its own, so a context string may be read
        /// several times before one check accepts it.
        /// </summary>
        internal static IProofControlEvaluation Create(string context)
        {
            // Stays null unless one of the checks below accepts the context.
            EvaluationBase result = null;
            
            // Order matters: the first evaluator whose Responsible check accepts the context wins,
            // so the more specific checks must come first.
            if (CaliStripV2Verification.Responsible(context))
            {
                result = new CaliStripV2Verification();
            }
            else if (StandardEvaluation.Responsible(context))
            {
                result = new StandardEvaluation();
            }
            else if (SpotColorDynamicStripEvaluation.Responsible(context))
            {
                result = new SpotColorDynamicStripEvaluation();
            }
            else if (SpotColorStripFulltoneEvaluation.Responsible(context))
            {
                result = new SpotColorStripFulltoneEvaluation();
            }
            else if (SpotColorFulltonEvaluation.Responsible(context))
            {
                result = new SpotColorFulltonEvaluation();
            }
            else if (SpotColorGradientEvaluation.Responsible(context))
            {
                result = new SpotColorGradientEvaluation();
            }

            // Returns null when no evaluator recognises the context.
            if (null == result) return null;

            // The target type is read from the same context string that chose the evaluator.
            var targetType = FindTargetType(context);
            result.SetTargetType(targetType);

            return result;
        }

        /// <summary>
        /// Scans the context as a stream and stops at the first TargetType element, wherever it is
        /// nested.
        /// </summary>
        private static TargetType FindTargetType(string context)
        {
            TargetType targetType = TargetType.Unknown;
            // Both readers are disposed when the scan ends, and external resource resolution is
            // turned off for the reader.
            using (var stringReader = new StringReader(context))
            using (var xmlTextReader = new XmlTextReader(stringReader) { XmlResolver = null })
            {
                // Only the first TargetType element in the context is used; a missing or
                // unparsable value gives Unknown.
                if (xmlTextReader.ReadToFollowing("TargetType"))
                {
                    // The result is reset to Unknown after a failed parse, so a partly written
                    // value from EnumUtil cannot be returned.
                    if (!EnumUtil<TargetType>.TryParse(xmlTextReader.ReadElementContentAsString(), ref targetType))
                    {
                        targetType = TargetType.Unknown;
                    }
                }
            }

            // Unknown is returned when no TargetType element exists, and SetTargetType then
            // applies the subclass default.
            return targetType;
        }
    }   
}
