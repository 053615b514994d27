/*
 * Decides whether a frame can join an existing nesting job. IsNestingEqual matches a job's nesting
 * data against a workflow's nesting information entry by entry, printer by printer, and reports a
 * match through its ref flag. Its returned result signals only bad input. IsFrameCompatible runs a
 * fixed chain of checks: image limit, template strategy, nesting template, spot colours, printer
 * use, internal strip software filters and proof type. It stops at the first rejection and returns
 * a warning where the user should see a reason. IsAdvancedPrinterXMLEqual compares advanced
 * printer XML strings after RemoveTagFromXML strips sections that are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Controls;
using QUARORIO.JobCreator.Boundaries;
using QUARORIO.Nesting;
using QUARORIO.Workflow;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Workflow;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.Caching.Factories;
using QUARORIO.JobCreator.Common;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using JobCreator.QUARORIO.Boundaries;

namespace QUARORIO.JobCreator.Boundaries
{
    [ComVisible(false)]
    internal class WorkflowNestingHelper
    {
        /// <summary>
        /// Clearing nestingEqual first means every early return leaves it false. An error comes
        /// back only for a null workflowNesting, or for a job with neither a calibration container
        /// nor custom printer settings.
        /// </summary>
        internal static IQuarorioResult IsNestingEqual(JobNestingInformation jobInfo, IFrame frame, WorkflowNestingInformation workflowNesting, ref bool nestingEqual)
        {
            nestingEqual = false;

            if (workflowNesting == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            }

            // A different nesting template is a plain mismatch, not an error: success with the
            // flag false.
            if (jobInfo.NestingTemplateID != workflowNesting.NestingTemplateID)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            if (!jobInfo.IsPrinterInstalled) //Nesting Preview from browser mode
            {
                return QuarorioResultFactory.GetSuccess();
            }

            bool nestingPrinterSettingsEquals = false;
            // The loop skips entries for other printers or paper types. The first entry that
            // passes every test sets the flag and ends the loop.
            foreach (KeyValuePair<Guid, NestingPrinterSettings> pair in workflowNesting.Printers)
            {
                //determine the nesting should relate to this printer or not.
                if (jobInfo.PrinterID != pair.Key)
                    continue;
                if (jobInfo.PaperTypeID != pair.Value.PaperTypeID)
                    continue;
                // Two XML strings that differ only inside ignored sections, or only in fixed
                // length, still count as equal here.
                if (!IsAdvancedPrinterXMLEqual(jobInfo.Job.ColorProcess.PrinterAdvanced, pair.Value.AdvancedPrinterXML))
                    continue;

                // Paper size is compared only when the stored setting does not use loaded paper.
                if (!pair.Value.UseLoadedPaper && jobInfo.PaperSize != pair.Value.PaperSize)
                    continue;

                // If the job has a calibration container, the container IDs alone decide.
                // Otherwise the job's custom printer settings must exist, and its calibration
                // file, hardware, settings and printer ICC must all be equal.
                if (jobInfo.CaliContainerID != Guid.Empty)
                {
                    if (jobInfo.CaliContainerID != pair.Value.CaliContainerID)
                        continue;
                }
                else if (jobInfo.CustomPrinterSettings == null)
                {
                    // Returning here also ends the loop, so any later printer entries are never
                    // tried and the flag stays false.
                    return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
                }
                else  if (jobInfo.CustomPrinterSettings.CalibrationFile != pair.Value.CustomPrinterSettings.CalibrationFile ||
                    jobInfo.CustomPrinterSettings.Hardware != pair.Value.CustomPrinterSettings.Hardware ||
                    jobInfo.CustomPrinterSettings.Settings != pair.Value.CustomPrinterSettings.Settings ||
                    jobInfo.CustomPrinterSettings.PrinterICC != pair.Value.CustomPrinterSettings.PrinterICC)
                {
                   continue;
                }

                // Applies only to printers that cannot mix contone and dot proof images. A job
                // proof type of -1 lets any image proof type pass; otherwise it must equal the
                // frame image's proof type.
                if (!jobInfo.IsContoneAndDotProofImageSupported)
                {
                    int imageProofType = FrameUtil.GetImageFromFrame(frame).ColorProcess.ProofType;
                    if (jobInfo.GetProofType() != -1 && jobInfo.GetProofType() != imageProofType)
                        continue;
                }

                nestingPrinterSettingsEquals = true;
                break;
            }
            nestingEqual = nestingPrinterSettingsEquals;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// isCompatible is set on every return path. Each check returns at once, so later checks
        /// rely on the earlier ones having passed. A success result with isCompatible false is a
        /// silent rejection; a warning result carries a message for the user.
        /// </summary>
        internal static IQuarorioResult IsFrameCompatible(IFrame frame, JobNestingInformation jni, IJCSystem jcSystem, ref bool isCompatible)
        {
            // Counts the image frames already in the job. With a maximum of 10 and 10 frames
            // present, the frame is rejected with a warning naming the limit.
            if(FrameUtil.GetImageFrameCount(jni.Job) >= jcSystem.SystemDefaults.MaxImagesInJob)
            {
                isCompatible = false;
                return QuarorioResultFactory.GetCustomWarning(string.Format(Resources.MaxJobImagesReached, jcSystem.SystemDefaults.MaxImagesInJob));
            }

            // Asked only when the job has a template; the warning names that template.
            if(jni.Template != null && !jni.Template.Strategy.IsFrameCompatible(frame, jni))
            {
                isCompatible = false;
                return QuarorioResultFactory.GetCustomWarning(string.Format(Resources.NestingWfNestingStrategyStoppedAdding, jni.Template.Name));
            }

            IWorkflow workflow = jcSystem.Workflows.Get(frame.WorkflowID);
            // A frame whose workflow uses a different nesting template is rejected without a
            // warning.
            if (jni.NestingTemplateID != workflow.NestingTemplate)
            {
                isCompatible = false;
                return QuarorioResultFactory.GetSuccess();
            }

            // Check to see if the spot colours match.
            IWFPrinterProperties dependentWfPrinterProperty = null;
            // Compares the job's own SpotSetItems with the workflow's spot settings for the job's
            // printer, and only when the workflow has settings for that printer.
            if(workflow != null && workflow.WFPrinterSettings.ContainsKey(jni.PrinterID))
            {
                dependentWfPrinterProperty = workflow.WFPrinterSettings[jni.PrinterID];
                if (dependentWfPrinterProperty != null && !SpotSetItem.Equals(jni.Job.SpotSetItems, dependentWfPrinterProperty.SpotSetItems))
                {
                    isCompatible = false;
                    return QuarorioResultFactory.GetCustomWarning(Resources.NestingWfSpotColorSettingsNotMatch);
                }
            }

            // An empty job accepts the frame after the spot check. On a printer with an internal
            // measurement device, the preferred software filter visitor first runs over any frame
            // that contains internal strips.
            if (jni.Job.ReadOnlyChildsList == null || jni.Job.ReadOnlyChildsList.Count == 0)
            {
                if (jni.HasEpsonInternalMeasurementDevice && FrameInfo.FrameContainsInternalStrips(frame))
                {
                    IVisitorLauncher<IFrame> visitor = VisitorFactory.GetPreferedSoftwareFilterVisitor(jcSystem.Pools.StripPool, jcSystem.Pools.StdPool, jni.Printer);
                    visitor.Start(frame);
                }

                isCompatible = true;
                return QuarorioResultFactory.GetSuccess();
            }

            // Once the job has content, the frame's workflow must have settings for the printer
            // and mark them in use.
            if (!workflow.WFPrinterSettings.ContainsKey(jni.PrinterID) || !workflow.WFPrinterSettings[jni.PrinterID].InUse)
            {
                isCompatible = false;
                return QuarorioResultFactory.GetSuccess();
            }

            // Without an installed printer the frame is accepted, skipping the filter, proof-type
            // and second spot-colour checks.
            if(!jni.IsPrinterInstalled)
            {
                isCompatible = true;
                return QuarorioResultFactory.GetSuccess();
            }

            // The visitor runs over a clone, so the comparison sees the filtered strips. The frame
            // itself gets a visitor only after the comparison passes.
            if (jni.HasEpsonInternalMeasurementDevice && FrameInfo.FrameContainsInternalStrips(frame))
            {
                List<IJobElement> imageFrames = FrameUtil.GetImageFrames(jni.Job);

                if (imageFrames != null && imageFrames.Count > 0)
                {
                    // Only the job's first image frame is the reference for strip filters.
                    IFrame jobImageFrame = imageFrames[0] as IFrame;
                    IFrame newFrame = frame.Clone() as IFrame;
                    IVisitorLauncher<IFrame> visitor = VisitorFactory.GetPreferedSoftwareFilterVisitor(jcSystem.Pools.StripPool, jcSystem.Pools.StdPool, jni.Printer);

                    visitor.Start(newFrame);

                    bool sameInternalSoftwareFilter = true;

                    // An enabled strip in the job conflicts with an enabled strip in the clone
                    // only if both filters are defined and differ. For example, filters A and B
                    // are rejected, while A and NotDefined pass.
                    foreach (IJobElement jobElement in jobImageFrame.ReadOnlyChildsList)
                    {
                        if (jobElement is IStrip)
                        {
                            IStrip stripInJob = jobElement as IStrip;

                            if (stripInJob.Enable)
                            {
                                foreach(IJobElement jobElementInFrame in newFrame.ReadOnlyChildsList)
                                {
                                    if(jobElementInFrame is IStrip)
                                    {
                                        IStrip stripInFrame = jobElementInFrame as IStrip;

                                        if(stripInFrame.Enable && stripInFrame.PreferedSoftwareFilter != CPTypes.Types.StandardProofControlFilter.NotDefined &&
                                            stripInJob.PreferedSoftwareFilter != CPTypes.Types.StandardProofControlFilter.NotDefined && 
                                            stripInFrame.PreferedSoftwareFilter != stripInJob.PreferedSoftwareFilter)
                                        {
                                            sameInternalSoftwareFilter = false;
                                            break;
                                        }
                                    }
                                }

                                if(!sameInternalSoftwareFilter)
                                {
                                    // Leaves the outer loop once the inner loop has found a
                                    // conflict.
                                    break;
                                }
                            }
                        }
                    }

                    if(!sameInternalSoftwareFilter)
                    {
                        isCompatible = false;
                        return QuarorioResultFactory.GetSuccess();
                    }

                    // A fresh visitor is made for the real frame rather than reusing the one that
                    // visited the clone.
                    visitor = VisitorFactory.GetPreferedSoftwareFilterVisitor(jcSystem.Pools.StripPool, jcSystem.Pools.StdPool, jni.Printer);

                    visitor.Start(frame);
                }
            }

            // The checks below run only for a frame whose workflow differs from the workflow of
            // the job's first image frame.
            if (jni.GetWorkflowIdFromFirstJobImageFrame() == Guid.Empty
                || jni.GetWorkflowIdFromFirstJobImageFrame() == frame.WorkflowID)
            {
                // This is the first frame of a job we'll ignore the rest. 
                isCompatible = true;
                return QuarorioResultFactory.GetSuccess();
            }

            workflow = jcSystem.Workflows.Get(frame.WorkflowID);
            // The indexer relies on the earlier in-use check, which returned when the workflow had
            // no entry for this printer.
            dependentWfPrinterProperty = workflow.WFPrinterSettings[jni.PrinterID];
            // A proof type mismatch is fatal only when the printer model cannot handle contone and
            // dot proof images together; the warning names the printer.
            if (dependentWfPrinterProperty.RelatedColorProcess.ProofType != jni.GetProofType()
                && !jni.Printer.Model.IsContoneAndDotProofImageSupported())
            {
                isCompatible = false;
                return QuarorioResultFactory.GetCustomWarning(
                    string.Format(Resources.NestingWfProofTypeNotFitPrinter, jni.Printer.PrinterName));
            }

            // Check to see if the spot colours match.
            if(!SpotSetItem.Equals(jni.GetSpotSetItems(), dependentWfPrinterProperty.SpotSetItems))
            {
                // This spot check uses jni.GetSpotSetItems() and the frame's workflow. The earlier
                // one used the job's SpotSetItems.
                isCompatible = false;
                return QuarorioResultFactory.GetCustomWarning(Resources.NestingWfSpotColorSettingsNotMatch);
            }

            isCompatible = true;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Check the input advanced printer xml equals or not, take the ignoring items into consideration
        /// </summary>
        private static bool IsAdvancedPrinterXMLEqual(string originAdvPrinterXMLA, string originAdvPrinterXMLB)
        {
            string advPrinterXMLA = originAdvPrinterXMLA;
            string advPrinterXMLB = originAdvPrinterXMLB;

            // When either string has a PrinterSpecifics section, both are transformed, so they are
            // compared in the same form.
            if (advPrinterXMLA.Contains("<PrinterSpecifics>") || advPrinterXMLB.Contains("<PrinterSpecifics>"))
            {
                advPrinterXMLA = PrinterXmlProcessor.TransformXmlOnLoad(advPrinterXMLA);
                advPrinterXMLB = PrinterXmlProcessor.TransformXmlOnLoad(advPrinterXMLB);
            }

            // Differences inside these sections do not stop two strings from matching.
            string[] ignoringTags = new string[] { "Maintenance", "FileOutSimulation", 
                                                    "PrinterSpecifics"};

            foreach (string ignoringTag in ignoringTags)
            {
                // RemoveTagFromXML drops at most the first occurrence of each tag.
                advPrinterXMLA = RemoveTagFromXML(ignoringTag, advPrinterXMLA);
                advPrinterXMLB = RemoveTagFromXML(ignoringTag, advPrinterXMLB);
            }

            // Plain string equality, so a whitespace or attribute-order difference counts as
            // unequal.
            if(advPrinterXMLA == advPrinterXMLB)
            {
                return true;
            }

            // specific case when printer specifics has none(in job), but it actually is variable
            if(!advPrinterXMLA.Contains("WfPrinterSpecifics") || !advPrinterXMLB.Contains("WfPrinterSpecifics"))
            {
                return false;
            }

            // Both strings contain WfPrinterSpecifics at this point. XmlResolver is null, so
            // external resources are not fetched while parsing.
            XmlDocument xmlDocumentA = new XmlDocument();
            xmlDocumentA.XmlResolver = null;
            xmlDocumentA.LoadXml(advPrinterXMLA);
            XmlElement xmlLast = xmlDocumentA.DocumentElement;

            XmlDocument xmlDocumentB = new XmlDocument();
            xmlDocumentB.XmlResolver = null;
            xmlDocumentB.LoadXml(advPrinterXMLB);

            XmlElement xmlNext = xmlDocumentB.DocumentElement;
            XmlNode xmlChildNode = XmlTool.GetXmlNode(xmlNext, "WfPrinterSpecifics|WfUseFixedLength");
            XmlNode xmlFatherNode = XmlTool.GetXmlNode(xmlLast, "WfPrinterSpecifics|WfUseFixedLength");
            // A WfUseFixedLength node missing from either document means no match.
            if (xmlFatherNode == null || xmlChildNode == null)
            {
                return false;
            }
            // Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException
            // on other text.
            bool tempFatherNodeBool = Convert.ToBoolean(xmlFatherNode.InnerText);
            bool tempChildNodeBool = Convert.ToBoolean(xmlChildNode.InnerText);

            // If either side uses a fixed length, that length matters. The strings already differ,
            // so the result is false.
            if (tempFatherNodeBool || tempChildNodeBool)
            {
                return false;
            }

            XmlNode childXmlChildNode = XmlTool.GetXmlNode(xmlNext, "WfPrinterSpecifics|WfFixedLength");
            XmlNode childXmlFatherNode = XmlTool.GetXmlNode(xmlLast, "WfPrinterSpecifics|WfFixedLength");

            if (childXmlChildNode != null && childXmlFatherNode != null)
            {
                // Example: A holds <WfFixedLength>100</WfFixedLength> and B holds 200. A's element
                // is rewritten to 200, and if A then equals B the fixed length was the only
                // difference.
                string processedfartherString = advPrinterXMLA.Replace("<WfFixedLength>" + childXmlFatherNode.InnerText + "</WfFixedLength>", "<WfFixedLength>" + childXmlChildNode.InnerText + "</WfFixedLength>");
                if (processedfartherString == advPrinterXMLB)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Remove the tag from xml
        /// </summary>
        private static string RemoveTagFromXML(string tag, string xml)
        {
            try
            {
                // The search text is "<" plus the tag, so an element whose name begins with the
                // tag also matches.
                int begin = xml.IndexOf("<" + tag, 0);
                if (begin > -1)
                {
                    string endString = "</" + tag + ">";
                    int endStringLength = endString.Length;
                    // The closing tag is searched from the opening tag onward. Everything from the
                    // start of "<tag" to the end of "</tag>" is cut, content included:
                    // "<a><Maintenance>x</Maintenance><b/></a>" becomes "<a><b/></a>".
                    int end = xml.IndexOf(endString, begin);

                    int length = xml.Length - 1;
                    // With no closing tag, end is -1 and the input comes back unchanged.
                    if (begin > length || end > length || begin < 0 || end < 0 || begin > end)
                    {
                        return xml;
                    }

                    return xml.Substring(0, begin) + xml.Substring(end + endStringLength);
                }
                else
                {
                    return xml;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged, and the input comes back unchanged.
                Logging.LogException(e);
                return xml;
            }
        }

    }
}
