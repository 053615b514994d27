/*
 * Turns report XML into an HTML file in the temp folder and returns that file's path. It first
 * copies the ProofControlAddOnData folder from the base directory into the temp folder. It then
 * adds a Localization element with the UI strings, plus the current UI culture, to the XML.
 * Finally it transforms the XML with the XSLT file read from the base directory and writes
 * SwatchBookReport.html into the copied folder.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Threading;

namespace QUARORIO.CP.Controller.SpotColorIteration
{
    public class SpotColorIterationReportProcessor
    {
        #region Fields

        private string _baseDir;
        private string _pcPath;

       
        /// <summary>
        /// The stylesheet is always loaded from the base directory's add-on folder, not from the
        /// temp copy.
        /// </summary>
        private const string ReportXslFileName = "SpotSetIterationReport.xslt";
        private const string ProofControlAddOnDataDirectoryName = "ProofControlAddOnData";
        private const string ReportFileName = "SwatchBookReport.html";
        private const string XmlFileExtension = "xml";
        private const string LocalizationDirectory = "Localization";
        private const string LocalizationNodeName = "Localization";
        private const string CurrentCultureNodeName = "CurrentCulture";
        
        #endregion

        public SpotColorIterationReportProcessor(string pcPath, string baseDir)
        {
            _baseDir = baseDir;
            _pcPath = pcPath;
        }

        /// <summary>
        /// The copy has to come first: it creates the temp add-on folder that GenerateHTML writes
        /// into. Without that folder, the StreamWriter would throw a DirectoryNotFoundException.
        /// </summary>
        public string GenerateReport(string reportXml)
        {
            CopyResources();
            return GenerateHTML(reportXml);
        }

        /// <summary>
        /// GetReportXslFilePath
        /// </summary>
        private string GetReportXslFilePath()
        {
            string file = string.Empty;
            // With a base directory of <base>, this gives
            // <base>\ProofControlAddOnData\SpotSetIterationReport.xslt.
            file = Path.Combine(Path.Combine(_baseDir, ProofControlAddOnDataDirectoryName), ReportXslFileName);
            return file;
        }

        private string GetOutputHTMLFilePath()
        {
            // The output lands inside the same temp folder that CopyResources fills, so repeated
            // reports overwrite each other.
            return Path.Combine(Path.Combine(Path.GetTempPath(), ProofControlAddOnDataDirectoryName), ReportFileName);
        }

        /// <summary>
        /// Copies the resources.
        /// </summary>
        private void CopyResources()
        {
            // CopyDirectory throws an ArgumentException if this source folder does not exist.
            DirectoryInfo srcDir = new DirectoryInfo(Path.Combine(_baseDir, ProofControlAddOnDataDirectoryName));
            DirectoryInfo dstDir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), ProofControlAddOnDataDirectoryName));

            CopyDirectory(srcDir, dstDir);
        }

       
        /// <summary>
        /// Generates the HTML.
        /// </summary>
        private string GenerateHTML(string reportXml)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops external resources such as DTDs from being fetched while the
            // report XML is parsed.
            doc.XmlResolver = null;
            doc.LoadXml(reportXml);
            // The XML is passed to LocalizeXml as text and parsed again afterwards, so doc ends up
            // holding the extended document.
            string data = doc.OuterXml;

            LocalizeXml( ref data);

            doc.LoadXml(data);
            string xslPath = GetReportXslFilePath();
            string html = string.Empty;

            using (StringWriter sw = new StringWriter())
            {
                // A new transform is built and the stylesheet is loaded from disk on each call.
                // The empty argument list passes no XSLT parameters.
                XslCompiledTransform xt = new XslCompiledTransform();
                XsltArgumentList xalist = new XsltArgumentList();
                xt.Load(xslPath);
                xt.Transform(doc.CreateNavigator(), xalist, sw);
                html = sw.ToString();
            }

            string path = GetOutputHTMLFilePath();

            // Any earlier report at the output path is deleted before the new one is written.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            // StreamWriter with only a path writes UTF-8 and replaces any content already in the
            // file.
            using (StreamWriter outfile = new StreamWriter(path))
            {
                outfile.Write(html);
            }

            return path;
        }

        /// <summary>
        /// Appends two elements to the root: a Localization element holding one child per label,
        /// and a CurrentCulture element. Both are added after the existing children. The changed
        /// document is written back through the ref parameter.
        /// </summary>
        private void LocalizeXml(ref string dataXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(dataXml);

            // The empty namespace URI keeps the added elements unqualified, like the tags passed
            // to CreateNode.
            XmlNode localization = doc.CreateNode(XmlNodeType.Element, LocalizationNodeName, string.Empty);
            doc.DocumentElement.AppendChild(localization);

            localization.AppendChild(CreateNode(doc, "Target", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetValue));
            localization.AppendChild(CreateNode(doc, "Actual", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_ActualValue));
            localization.AppendChild(CreateNode(doc, "FullTone", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_FullToneValue));
            localization.AppendChild(CreateNode(doc, "Gradient", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_GradientValue));
            localization.AppendChild(CreateNode(doc, "Name", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_NameValue));
            localization.AppendChild(CreateNode(doc, "InGamut", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_InGamutValue));
            localization.AppendChild(CreateNode(doc, "TargetC", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetCValue));
            localization.AppendChild(CreateNode(doc, "TargetM", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetMValue));
            localization.AppendChild(CreateNode(doc, "TargetY", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetYValue));
            localization.AppendChild(CreateNode(doc, "TargetK", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetKValue));
            localization.AppendChild(CreateNode(doc, "TargetL", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetLValue));
            localization.AppendChild(CreateNode(doc, "TargetA", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetAValue));
            localization.AppendChild(CreateNode(doc, "TargetB", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TargetBValue));

            localization.AppendChild(CreateNode(doc, "Avg", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_AvgValue));
            localization.AppendChild(CreateNode(doc, "Max", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_MaxValue));

            // These three labels come from the CPTypes resource class instead of the localized
            // resources used by the others.
            localization.AppendChild(CreateNode(doc, "No", QUARORIO.CPTypes.Properties.Resources.SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_No));
            localization.AppendChild(CreateNode(doc, "Boundary", QUARORIO.CPTypes.Properties.Resources.SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_Boundary));
            localization.AppendChild(CreateNode(doc, "Yes", QUARORIO.CPTypes.Properties.Resources.SpotColorOptimizationWizardAndReports_SelectSpotColorsPage_InGamut_EnumerationLocalization_Yes));
            localization.AppendChild(CreateNode(doc, "Report", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_ReportValue));
            localization.AppendChild(CreateNode(doc, "Date", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_DateValue));
            localization.AppendChild(CreateNode(doc, "ProofStandard", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_ProofStandardValue));
            localization.AppendChild(CreateNode(doc, "SpotColorSet", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_SpotColorSetValue));
            localization.AppendChild(CreateNode(doc, "IterationNo", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_IterationNoValue));
            localization.AppendChild(CreateNode(doc, "Time", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_TimeValue));
            localization.AppendChild(CreateNode(doc, "PrinterType", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_PrinterTypeValue));
            localization.AppendChild(CreateNode(doc, "CalibrationSet", QUARORIO.Localized.Resources.Properties.Resources.SpotColorIterationWizard_Report_CalibrationSetValue));
          
            XmlNode currentCulture = doc.CreateNode(XmlNodeType.Element, CurrentCultureNodeName, string.Empty);
            // Holds a culture name such as "en-US". The invariant culture gives an empty string.
            currentCulture.InnerText = Thread.CurrentThread.CurrentUICulture.Name;
            doc.DocumentElement.AppendChild(currentCulture);
            dataXml = doc.OuterXml;
        }

        /// <summary>
        /// Setting InnerText escapes characters such as &lt; and &amp;, so resource text is stored
        /// as plain text and never parsed as markup.
        /// </summary>
        private XmlNode CreateNode(XmlDocument xmlDoc, string tag, string value)
        {
            XmlNode n = xmlDoc.CreateNode(XmlNodeType.Element, tag, string.Empty);
            n.InnerText = value;
            return n;
        }

        /// <summary>
        /// Copies a folder tree recursively: subfolders first, then the files of the current
        /// folder, overwriting files that already exist. A null argument throws
        /// ArgumentNullException, and a missing source throws ArgumentException. The destination
        /// folder is created if needed.
        /// </summary>
        private void CopyDirectory(DirectoryInfo sourceDirectory, DirectoryInfo destinationDirectory)
        {
            if (sourceDirectory == null)
            {
                throw new ArgumentNullException("sourceDirectory");
            }
            if (destinationDirectory == null)
            {
                throw new ArgumentNullException("destinationDirectory");
            }
            if (!sourceDirectory.Exists)
            {
                throw new ArgumentException();
            }
            if (!destinationDirectory.Exists)
            {
                Directory.CreateDirectory(destinationDirectory.FullName);
            }
            foreach (DirectoryInfo directoryInfo in sourceDirectory.GetDirectories())
            {
                DirectoryInfo destinationDirectory2 = new DirectoryInfo(Path.Combine(destinationDirectory.FullName, directoryInfo.Name));
                this.CopyDirectory(directoryInfo, destinationDirectory2);
            }
            foreach (FileInfo fileInfo in sourceDirectory.GetFiles())
            {
                string dstFileName = Path.Combine(destinationDirectory.FullName, fileInfo.Name);

                if (File.Exists(dstFileName))
                {
                    // CopyTo with overwrite fails on a read-only target file, so the read-only
                    // flag is cleared first. Setting Normal clears every other attribute on that
                    // file as well.
                    if ((File.GetAttributes(dstFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(dstFileName, FileAttributes.Normal);
                    }
                }
                fileInfo.CopyTo(dstFileName, true);
            }
        }

    }
}
