/*
 * Builds the e-mail content for proof control results: one detail section per result for the
 * message template, plus attachment files on disk. PrepareProofControlResultEmailTemplateXml
 * appends sections to the serialization object's EventDetails. CreateProofControlReports calls
 * MakeAttachmentPaths for each result. That method saves the result's XML into a new temp folder
 * and, if a database setting and a report preview both succeed, turns the HTML preview into a PDF
 * through ConvertReportForEMail. GetImageOrFileName supplies the same label for section heads and
 * file names, and errors are logged or swallowed, so callers can get partial results.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProofControlAddOn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTypes.Emailing;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using EvoPdf;

namespace QUARORIO.CP.Emailing
{
    /// <summary>
    /// Holds no state; every member is static, so calls need no set-up or ordering.
    /// </summary>
    public static class ProofControlEMail
    {
        /// <summary>
        /// Prepares the eMail templates. This is currently more or less "hard code"
        /// same concept as with approvals. Keep it that way to make it easy to understand
        /// and provide translation.
        /// </summary>
        /// <param name="serializationClass">The e-mail serialization data that receives the details.</param>
        /// <param name="results">The results.</param>
        /// <param name="job">The job data.</param>
        public static void PrepareProofControlResultEmailTemplateXml(EmailSerializationClass serializationClass, ProofControlResult[] results, IJob job)
        {
            // Results must not be null: the loop has no guard, unlike CreateProofControlReports.
            foreach (var pcResult in results)
            {
                // Each result gets its own section, which is appended at the end of the loop even
                // if the spot branch failed partway.
                EmailDetailsSerializationClass eventsectionstuff = new EmailDetailsSerializationClass();
                string label = GetImageOrFileName(job, pcResult, pcResult.ImageName);
                // Spot results have a different xml format and are processed differently.
                if (!pcResult.IsSpotReport)
                {
                    // Unlike the spot branch, the head is set here even when the label is null or
                    // empty.
                    eventsectionstuff.Detailshead = label;

                    if (!String.IsNullOrEmpty(pcResult.WedgeName))
                    {
                        eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_ControlStrip, pcResult.WedgeName));
                    }

                    if (!String.IsNullOrEmpty(pcResult.PassedString))
                    {
                        eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_Result, pcResult.PassedString));
                    }

                    // Zero counts as no value, so a genuine 0 delta E produces no row; "F" formats
                    // with the current culture's default decimal digits.
                    if (pcResult.MaximumResult != 0)
                    {
                        eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_MaxdE, pcResult.MaximumResult.ToString("F")));
                    }

                    if (pcResult.AverageResult != 0)
                    {
                        eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_AveragedE, pcResult.AverageResult.ToString("F")));
                    }
                }
                else
                {
                    try
                    {
                        string wedgeName = pcResult.WedgeName;
                        // A null Passed is reported as failed; the non-spot branch shows
                        // PassedString as given instead.
                        string strpassed = pcResult.Passed != null && pcResult.Passed.Value
                                                ? Resources.PrepareEmailTemplateXml_Result_Passed
                                                : Resources.PrepareEmailTemplateXml_Result_Failed;
                        
                        // If MeasurementReport or DerivedStatistics is null, the empty catch below
                        // ends this branch before any row or head is set, leaving an empty
                        // section.
                        ProofControlAddOnValidationResult depenedsOn = pcResult.MeasurementReport.DerivedStatistics.ValidationResultDependsOn;
                        
                        var maxDeltaE = string.Empty;
                        var averageDeltaE = string.Empty;

                        // For any other enum value both strings stay empty, and their rows are
                        // skipped further down.
                        if (depenedsOn == ProofControlAddOnValidationResult.OverallStatistics)
                        {
                            maxDeltaE = pcResult.MeasurementReport.DerivedStatistics.MaxDeltaEOverall.ToString("F");
                            averageDeltaE = pcResult.MeasurementReport.DerivedStatistics.AverageDeltaEOverall.ToString("F");
                        }
                        else if (depenedsOn == ProofControlAddOnValidationResult.InGamutDeltaE)
                        {
                            maxDeltaE = pcResult.MeasurementReport.DerivedStatistics.MaxDeltaEInGamut.ToString("F");
                            averageDeltaE = pcResult.MeasurementReport.DerivedStatistics.AverageDeltaEInGamut.ToString("F");
                        }

                        // for Spot report currently GW is send -1.00 value
                        if (maxDeltaE.Equals("-1.00", StringComparison.InvariantCultureIgnoreCase))
                            maxDeltaE = "--";

                        // -1 formatted with "F" reads "-1.00" only when the culture uses a period
                        // and two decimals; text that matches is shown as "--".
                        if (averageDeltaE.Equals("-1.00", StringComparison.InvariantCultureIgnoreCase))
                            averageDeltaE = "--";

                        if (!String.IsNullOrEmpty(label))
                            eventsectionstuff.Detailshead = label;

                        if (!String.IsNullOrEmpty(wedgeName))
                            eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_ControlStrip, wedgeName));

                        if (!String.IsNullOrEmpty(strpassed))
                            eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_Result, strpassed));

                        if (!String.IsNullOrEmpty(maxDeltaE))
                            eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_MaxdE, maxDeltaE));

                        if (!String.IsNullOrEmpty(averageDeltaE))
                            eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_AveragedE, averageDeltaE));

                        // Adds a row naming which statistics the pass or fail depends on, shown
                        // through the enum item's label attribute.
                        if (!String.IsNullOrEmpty(depenedsOn.ToString()))
                            eventsectionstuff.Details.Add(new EmailDetailSerializationClass(Resources.PrepareEmailTemplateXml_ResultDependingOn, QUARORIOLabelAttribute.GetLabelForEnumItem(depenedsOn)));
                    }
                    catch
                    {
                        // pass
                    }
                }

                // Sections keep the order of the results array.
                serializationClass.EventDetails.Add(eventsectionstuff);
            }
        }

        /// <summary>
        /// Makes the ProofControl reports and returns a list of report paths
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="results">The results.</param>
        /// <param name="proofControlEvaluation">The proof control evaluation.</param>
        /// <param name="dbCommon">The database common.</param>
        /// <returns></returns>
        public static List<string> CreateProofControlReports(IJob job, ProofControlResult[] results, IProofControlEvaluation proofControlEvaluation, IDbCommon dbCommon)
        {
            // Each result adds zero to two paths in order, XML first and then PDF; a null or empty
            // array returns an empty list.
            var attachments = new List<string>();
            try
            {
                if (results == null || results.Length == 0)
                    return attachments;

                foreach (var pcResult in results)
                {
                    attachments.AddRange(MakeAttachmentPaths(job, pcResult, dbCommon, proofControlEvaluation));
                }
            }
            catch (Exception e)
            {
                Logging.Log(e);
            }

            return attachments;
        }

        /// <summary>
        /// Makes the attachment paths.
        /// Returns an array of attachment paths as follows
        /// XML - progress file
        /// PDF - report converted from the inspector preview
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="pcResult">The pc result.</param>
        /// <param name="dbCommon">db Pc-Addon</param>
        /// <param name="proofControlEvaluation">The proof control evaluation.</param>
        /// <returns>array of up to 2, first string is progress XML file, second string is PDF file</returns>
        public static string[] MakeAttachmentPaths(IJob job, ProofControlResult pcResult, IDbCommon dbCommon,
                                             IProofControlEvaluation proofControlEvaluation)
        {
            List<string> attachments = new List<string>();

            try
            {
                // Each call uses a new GUID folder under the temp path in QUARORIO_Temp, so files
                // from different results never share a folder.
                string path = Path.GetTempPath();
                const string folderName = "QUARORIO_Temp";
                path = Path.Combine(path, Path.Combine(folderName, Guid.NewGuid().ToString()));
                // Returns an empty array before anything is created when the folder path reaches
                // 248 characters.
                if (path.Length >= 248)
                {
                    Logging.LogMessage(String.Format("Output path too long {0}", path));
                    return attachments.ToArray();
                }

                // Example: image name "a/b" with wedge "W1" gives "a/b_W1", and the loop turns it
                // into "a_b_W1", because '/' is an invalid file name character on every platform.
                string fullfilename =GetImageOrFileName(job,pcResult,pcResult.ImageName);
                fullfilename = fullfilename + "_" + pcResult.WedgeName;
                char[] invalidChars = Path.GetInvalidFileNameChars();
                foreach (char invalidChar in invalidChars)
                {
                    fullfilename = fullfilename.Replace(invalidChar, '_');
                }
                string xmlFilePath = Path.Combine(path, fullfilename + ".xml");
                // The folder path is at most 247 characters, so the file name starts no later than
                // index 248; cutting at 254 keeps at least 6 of its characters, and ".xml" brings
                // the path to 258.
                if (xmlFilePath.Length >= 260)
                {
                    xmlFilePath = xmlFilePath.Remove(254);
                    xmlFilePath += ".xml";
                    if (File.Exists(xmlFilePath))
                    {
                        Logging.LogMessage(
                            String.Format(
                                "This is a serious error. File already exist and will be overwritten {0}",
                                xmlFilePath));
                    }
                }
                // The folder is created only after both length checks have passed.
                if(!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // Parsing before saving means malformed XML throws, which skips the PDF step, and
                // the exception is logged below.
                if (!String.IsNullOrEmpty(pcResult.CompleteXml))
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(pcResult.CompleteXml);
                    doc.Save(xmlFilePath);

                    attachments.Add(xmlFilePath);
                }

                string inspectorPath;
                string inspectorWebPath;
                // The preview is attempted only if the DirectLabelLogo setting can be read; it
                // also runs when CompleteXml is empty.
                if (dbCommon.ReadDbInfo("ProofControl", "DirectLabelLogo", out var directLabelLogo) && 
                    proofControlEvaluation.CreateReportPreview(pcResult.CompleteXml, directLabelLogo, out inspectorPath, out inspectorWebPath))
                {
                    // The PDF goes into the same GUID folder under the same base name, so the pair
                    // is name.xml and name.pdf.
                    inspectorPath = ConvertReportForEMail(inspectorPath, path, fullfilename);
                    attachments.Add(inspectorPath);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            return attachments.ToArray();
        }
        /// <summary>
        /// Renders the HTML preview at filepath into an A4 PDF with embedded fonts, without fitting
        /// or auto-sizing the page, and saves it as fileName.pdf in outputTempFolder. It then
        /// deletes the preview's own folder and returns the PDF path.
        /// </summary>
        private static string ConvertReportForEMail(string filepath, string outputTempFolder, string fileName)
        {
            PdfConverter pdfConverter = new PdfConverter();
            pdfConverter.LicenseKey = "<EVOPDF_LICENSE_KEY>";
            pdfConverter.PdfDocumentOptions.PdfPageSize = PdfPageSize.A4;
            pdfConverter.PdfDocumentOptions.EmbedFonts = true;
            pdfConverter.PdfDocumentOptions.FitWidth = false;
            pdfConverter.PdfDocumentOptions.FitHeight = false;
            pdfConverter.PdfDocumentOptions.AutoSizePdfPage = false;
            //Get the HTML file path without its file name and extension
            FileInfo directoryInfo = new FileInfo(filepath);
            // Unlike the XML path, this one is not checked or cut for length.
            string reportPath = outputTempFolder + Path.DirectorySeparatorChar + fileName + ".pdf";
            //Save the generated Pdf document to disk
            pdfConverter.GetPdfDocumentObjectFromHtmlFile(filepath).Save(reportPath);
            //we will clean all the working folder here          
            try
            {
                // Removes the whole folder that holds the HTML preview, including its files; if
                // that fails, only a message is logged and the PDF path is still returned.
                Directory.Delete(directoryInfo.Directory.FullName, true); //true - recursive (delete files first)
            }
            catch (Exception ex)
            {
                Logging.LogMessage(String.Format("{0}: {1}: {2}", "ProofControlEMail", "_Cleaning up preview error: ", ex.Message));
            }
            return reportPath;
        }

        /// <summary>
        /// Gets the name of the image.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="pcResult">The pc result.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private static string GetImageOrFileName(IJob job, ProofControlResult pcResult, string name)
        {
            // Only top-level children of the job are searched, for a frame whose ID matches the
            // result's FrameID.
            foreach (IJobElement el in job.ReadOnlyChildsList)
            {
                IFrame frame = el as IFrame;
                if (frame != null && frame.ID == pcResult.FrameID)
                {
                    foreach (IJobElement el1 in frame.ReadOnlyChildsList)
                    {
                        IImage image = el1 as IImage;
                        // The first multi-page image in a matching frame decides the suffix;
                        // images that are not multi-page are skipped. Example: name "poster" and a
                        // helper result of 3 give "poster_Page3".
                        if (image != null && image.SourceImageDescription.IsMultiPage)
                        {
                            return name + "_Page" + QuarorioImagePageNumberHelper.IncrementPageNumber(image.PageNumber);
                        }
                    }
                }
            }
            // When no matching frame or multi-page image is found, the name is returned unchanged,
            // including null.
            return name;
        }
    }
}
