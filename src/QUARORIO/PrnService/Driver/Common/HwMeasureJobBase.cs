/*
 * Turns the results of a measurement job into stored data, evaluation files and text exports, and
 * gives drivers a disposable stream base. UpdateMeasurementData goes through each valid chart and
 * stores its raw XML. For charts that need verification, it builds a Measurement document through
 * WriteMeasurementXml and its WriteSpectroXml, WritePatches and WriteSpotColors helpers, has the
 * database evaluate it and writes the evaluated XML to disk. WriteMeasurementData separately
 * exports Lab values as semicolon text files. Derived drivers supply device details through the
 * abstract members and raise state changes through OnInternalMeasureStateChanged.
 */
namespace QUARORIO.PrnService.Driver.Common
{
    using BasicTypes.Definitions;
    using CPTypes;
    using CPTypes.System;
    using PrnShared.Api;
    using PrnShared.Api.CpAction;
    using PrnShared.Common.Serialization;
    using PrnShared.Uitls;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using Types = CPTypes.Types;
    using Util = global::BasicTools.Util;

    ///<summary>This is the base class for measuring jobs in drivers</summary>
    internal abstract class HwMeasureJobBase : HwStreamJobBase, IHwMeasureJob
    {
        #region protected member
        /// <summary>
        /// Job whose chart list WriteMeasurementData reads in its spot-measurement branch; nothing
        /// in this class assigns it, so it has to be set before that call.
        /// </summary>
        protected IcpPrintJob _job;

        #endregion

        #region IHwMeasureJob Members

        /// <summary>
        /// Backing delegate for the interface event; derived classes raise it through
        /// OnInternalMeasureStateChanged rather than invoking it directly.
        /// </summary>
        protected event EventHandler<MeasureStateEventArgs> _onMeasureStateChanged;

        /// <summary>
        /// Explicit implementation, so subscribers reach the event only through IHwMeasureJob; add
        /// and remove forward to the protected field.
        /// </summary>
        event EventHandler<MeasureStateEventArgs> IHwMeasureJob.OnMeasureStateChanged
        {
            add { _onMeasureStateChanged += value; }
            remove { _onMeasureStateChanged -= value; }
        }

        #endregion

        #region IHwMeasureJob Members

        //Pure CPMC methods
        public abstract bool StartJob(IcpPrintJob job);
        public abstract void StartWaitingForResult();
        public abstract void EndJob();

        public abstract int MeasurementTime { get; }

        public abstract int DryingTime { get; }

        /// <summary>
        /// The returned text becomes the Backing element of MeasurementParams in the measurement
        /// XML.
        /// </summary>
        public abstract string GetBacking();

        /// <summary>
        /// WriteMeasurementXml calls this once per verified chart and writes the result's ToString
        /// as the Filter element.
        /// </summary>
        public abstract Types.StandardProofControlFilter GetFilter(IcpPrintJob job, IcpMeasureChart chart);

        /// <summary>
        /// Written as the Device element of MeasurementParams.
        /// </summary>
        public abstract string GetDeviceName();

        /// <summary>
        /// Stores every valid chart's measurement data in the job's measurement database and, for
        /// charts that need verification, evaluates them and records the outcome. Returns at once
        /// when the job has no measurement job.
        /// </summary>
        public void UpdateMeasurementData(IcpPrintJob printJob)
        {
            if (!printJob.HasMeasureJob)
                return;

            foreach (IcpMeasureChart chart in printJob.MeasurementJob.ValidCharts)
            {
                // Charts without measured data are skipped, so they get neither a stored result
                // nor an evaluation.
                if (chart.DataWrapper == null)
                    continue;

                // The raw data XML is stored as ASCII bytes with the byte count passed as the
                // length; ASCII encoding replaces any non-ASCII character with '?'.
                byte[] xmlDocument = System.Text.Encoding.ASCII.GetBytes(chart.DataWrapper.GetXml());
                System.Guid ctrlID = System.Guid.Empty;

                // Only IndexEx, Strip and ICCStrip charts are keyed by their control ID; every
                // other chart type is stored with Guid.Empty and identified by its frame ID alone.
                if (chart.ChartType == ChartType.IndexEx || chart.ChartType == ChartType.Strip || chart.ChartType == ChartType.ICCStrip)
                    ctrlID = chart.ControlId;

                // The raw data is stored for every chart with data, before and independent of the
                // verification step below.
                printJob.MeasurementDb.SetMeasurementResult(chart.FrameId, ctrlID, xmlDocument, (ulong)xmlDocument.Length);
                if (chart.NeedsVerification)
                {
                    bool success;
                    string resultsCorrectedXml = "";
                    string labelXml = "", strErrorMessage = "";

                    // The Measurement document built here is what the database evaluates, together
                    // with the raw bytes.
                    string resultXml = WriteMeasurementXml(chart, printJob);
                    // IndexEx and Strip charts use the overload without a standard ID; ICCStrip
                    // and all other types also pass chart.StandardId. On return the ref strings
                    // carry the corrected results, the label XML and any error text.
                    if (chart.ChartType == ChartType.IndexEx || chart.ChartType == ChartType.Strip)
                        success = printJob.MeasurementDb.SetMeasurementResult(chart.FrameId, ctrlID, resultXml, xmlDocument, (ulong)xmlDocument.Length, ref resultsCorrectedXml, ref labelXml, ref strErrorMessage);
                    else
                        success = printJob.MeasurementDb.SetMeasurementResult(chart.FrameId, ctrlID, chart.StandardId, resultXml, xmlDocument, (ulong)xmlDocument.Length, ref resultsCorrectedXml, ref labelXml, ref strErrorMessage);

                    // On success the corrected results are stored as the evaluation; otherwise the
                    // error message is stored in their place.
                    string evaluationXml = success ? resultsCorrectedXml : strErrorMessage;
                    if (!printJob.MeasurementDb.SetEvaluationResults(ctrlID, chart.FrameId, chart.StandardId, chart.CaliDetailId, evaluationXml))
                    {
                        Logger.LogError("HwMeasureJob Error: {0}", strErrorMessage);
                    }

                    // The label XML is attached to the chart only when IsLabelPrintAllowed permits
                    // it for this chart.
                    if (IsLabelPrintAllowed(printJob.MeasurementDb, chart))
                    {
                        chart.LabelPath = labelXml;
                    }                    

                    string proofControlSett;

                    //write out evaluation results
                    if (printJob.MeasurementDb.GetProofControlSettings(out proofControlSett) || string.IsNullOrEmpty(proofControlSett))
                        WriteEvaluationResults(proofControlSett, resultsCorrectedXml, @"xml");
                }
            }
        }

        /// <summary>
        /// Exports measured Lab values as semicolon-separated text files into the OutputFolder
        /// named in the proof control settings. Returns early when there are no settings or no
        /// folder. Any exception, including the one ElementAt(0) throws on an empty chart list, is
        /// logged and not passed on.
        /// </summary>
        public void WriteMeasurementData(IcpPrintJob job)
        {
            try
            {
                string proofControlSett;
                if (!job.MeasurementDb.GetProofControlSettings(out proofControlSett)) //no settings
                    return;

                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(proofControlSett);

                // The folder path comes from the OutputFolder element under the
                // ProofControlAddOnSettings root; a missing or empty element ends the export.
                System.Xml.XmlNode xmlNodeOutputFolder = xmlDoc.SelectSingleNode(@"/ProofControlAddOnSettings/OutputFolder");
                if (xmlNodeOutputFolder == null || string.IsNullOrEmpty(xmlNodeOutputFolder.InnerText))
                    return;

                // The first valid chart sets the format for all charts: spot measurement gives one
                // file per spot, otherwise one file per chart with channel values.
                if (_job.MeasurementJob.ValidCharts.ElementAt(0).IsSpotMeasurement)
                {
                    string Header = "%Index;L;a;b\n";
                    // Invariant culture with F2 gives lines such as 0;52.31;-3.10;12.00, with a
                    // dot as decimal separator on any machine locale.
                    string dataFormat = "{0};{1:F2};{2:F2};{3:F2}\n";
                    // Index List
                    foreach (IcpMeasureChart ch in _job.MeasurementJob.ValidCharts)
                    {
                        // Counts spots within a chart and doubles as the Lab lookup index; it
                        // restarts at 0 for each chart, so different charts try the same file
                        // names.
                        int patchIndex = 0;
                        foreach (IcpMeasureSpot spot in ch.Spots)
                        {
                            int index = 1;
                            string fileName;

                            // Finds the first free suffix: SpotMeasurement_0_1.txt, then
                            // SpotMeasurement_0_2.txt and so on. If suffixes 1 to 1000 all exist,
                            // the loop stops at 1000 and that existing file is appended to.
                            while (true)
                            {
                                fileName = System.IO.Path.Combine(xmlNodeOutputFolder.InnerText, string.Format("SpotMeasurement_{0}_{1}.txt", patchIndex, index));
                                if (!System.IO.File.Exists(fileName))
                                    break;

                                if (index++ == 1000) { break; }
                            }

                            System.IO.File.AppendAllText(fileName, Header);
                            // Positions 0, 1 and 2 of this array are written under the L, a and b
                            // columns of the header.
                            double[] lab = ch.DataWrapper.GetLab(patchIndex);
                            System.IO.File.AppendAllText(fileName, string.Format(CultureInfo.InvariantCulture, dataFormat, patchIndex.ToString(), lab[0], lab[1], lab[2]));
                            ++patchIndex;
                        }
                    }
                }
                else
                {
                    foreach (IcpMeasureChart ch in job.MeasurementJob.ValidCharts)
                    {
                        if (ch == null || ch.Patches == null || ch.Patches.Length == 0)
                            return;

                        int index = 1;
                        string fileName;

                        // Same free-name search as the spot branch, with a four-digit suffix: for
                        // job Proof and image Page1 the first try is Proof_Page1_0001.txt, and
                        // once 1000 names are taken the file ending 1000 is appended to.
                        while (true)
                        {
                            fileName = System.IO.Path.Combine(xmlNodeOutputFolder.InnerText, string.Format("{0}_{1}_{2:D4}.txt", job.JobName, ch.ImageName, index));
                            if (!System.IO.File.Exists(fileName))
                                break;

                            if (index++ == 1000) { break; }
                        }


                        string iccHeader = "% Cyan;Magenta;Yellow;Black;L;a;b\n";
                        string iccDataFormat = "{0:F2};{1:F2};{2:F2};{3:F2};{4:F2};{5:F2};{6:F2}\n";
                        // A channel value below zero marks that channel as absent. The first patch
                        // alone sets the layout, checking the highest extra channel first. If ch8
                        // is present, there are 8 channels even when lower ones are negative. ch5
                        // = 50 with ch6 to ch8 = -1 gives 5 channels, Channel5 in the header and
                        // eight fields per line; with none present the file stays plain CMYK.
                        int numChannel = 4;

                        if (ch.Patches[0].ch8 >= 0)
                        {
                            iccHeader = "% Cyan;Magenta;Yellow;Black;Channel5;Channel6;Channel7;Channel8;L;a;b\n";
                            iccDataFormat = "{0:F2};{1:F2};{2:F2};{3:F2};{4:F2};{5:F2};{6:F2};{7:F2};{8:F2};{9:F2};{10:F2}\n";
                            numChannel = 8;
                        }
                        else if (ch.Patches[0].ch7 >= 0)
                        {
                            iccHeader = "% Cyan;Magenta;Yellow;Black;Channel5;Channel6;Channel7;L;a;b\n";
                            iccDataFormat = "{0:F2};{1:F2};{2:F2};{3:F2};{4:F2};{5:F2};{6:F2};{7:F2};{8:F2};{9:F2}\n";
                            numChannel = 7;
                        }
                        else if (ch.Patches[0].ch6 >= 0)
                        {
                            iccHeader = "% Cyan;Magenta;Yellow;Black;Channel5;Channel6;L;a;b\n";
                            iccDataFormat = "{0:F2};{1:F2};{2:F2};{3:F2};{4:F2};{5:F2};{6:F2};{7:F2};{8:F2}\n";
                            numChannel = 6;
                        }
                        else if (ch.Patches[0].ch5 >= 0)
                        {
                            iccHeader = "% Cyan;Magenta;Yellow;Black;Channel5;L;a;b\n";
                            iccDataFormat = "{0:F2};{1:F2};{2:F2};{3:F2};{4:F2};{5:F2};{6:F2};{7:F2}\n";
                            numChannel = 5;
                        }
                        // Each file starts with a fixed calibration standard line, followed by the
                        // channel header.
                        System.IO.File.AppendAllText(fileName, "%DEVCALSTD XRGA\n");
                        System.IO.File.AppendAllText(fileName, iccHeader);

                        for (int i = 0; i < ch.Patches.Length; i++)
                        {
                            // Channel values come from the patch record and Lab values from the
                            // data wrapper, both at index i, so the two must list patches in the
                            // same order.
                            t_labResult2 labResult2 = ch.Patches[i];
                            double[] lab = ch.DataWrapper.GetLab(i);
                            {
                                string line = string.Empty;

                                // Each case supplies exactly as many values as the chosen format
                                // has placeholders; 4 or any other value uses the CMYK layout.
                                switch (numChannel)
                                {
                                    case 5:
                                        line = string.Format(CultureInfo.InvariantCulture, iccDataFormat, labResult2.c, labResult2.m, labResult2.y, labResult2.k, labResult2.ch5, lab[0], lab[1], lab[2]);
                                        break;
                                    case 6:
                                        line = string.Format(CultureInfo.InvariantCulture, iccDataFormat, labResult2.c, labResult2.m, labResult2.y, labResult2.k, labResult2.ch5, labResult2.ch6, lab[0], lab[1], lab[2]);
                                        break;
                                    case 7:
                                        line = string.Format(CultureInfo.InvariantCulture, iccDataFormat, labResult2.c, labResult2.m, labResult2.y, labResult2.k, labResult2.ch5, labResult2.ch6, labResult2.ch7, lab[0], lab[1], lab[2]);
                                        break;
                                    case 8:
                                        line = string.Format(CultureInfo.InvariantCulture, iccDataFormat, labResult2.c, labResult2.m, labResult2.y, labResult2.k, labResult2.ch5, labResult2.ch6, labResult2.ch7, labResult2.ch8, lab[0], lab[1], lab[2]);
                                        break;
                                    case 4:
                                    default:
                                        line = string.Format(CultureInfo.InvariantCulture, iccDataFormat, labResult2.c, labResult2.m, labResult2.y, labResult2.k, lab[0], lab[1], lab[2]);
                                        break;
                                }
                                System.IO.File.AppendAllText(fileName, line);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, "CnHwMeasureJob.WriteMeasurementData");
            }
        }

        /// <summary>
        /// Builds the Measurement XML handed to the database for verification and returns it as a
        /// string. Chart fields come first, then fixed measurement parameters, raw spectral data
        /// and patch Lab values. An AdditionalInfo block with label, calibration, PCI and spot
        /// colour data follows. The job's first page is read, so the job needs at least one page.
        /// </summary>
        private string WriteMeasurementXml(IcpMeasureChart chart, IcpPrintJob job)
        {
            string result = "";
            string filter = GetFilter(job, chart).ToString();

            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
            {
                using (System.Xml.XmlWriter Writer = System.Xml.XmlWriter.Create(stringWriter))
                {
                    Writer.WriteStartDocument();
                    Writer.WriteStartElement("Measurement");
                    // Local time in the sortable "s" pattern: date and time joined by T, with no
                    // zone offset.
                    Writer.WriteElementString("DateTime", DateTime.Now.ToString("s"));
                    Writer.WriteElementString("JobName", job.JobName);
                    Writer.WriteElementString("ImageName", chart.ImageName);
                    Writer.WriteElementString("GamutFile", chart.GamutFile);
                    Writer.WriteElementString("ColorDifferenceMetric", chart.DifferenceMetric.ToString());
                    Writer.WriteElementString("DifferenceCalculationSpace", chart.DifferenceCalculationSpace.ToString());
                    // Invariant culture keeps a dot as decimal separator, so the boundaries read
                    // the same on any locale.
                    Writer.WriteElementString("OutOfGamutLowerBoundary", chart.OutOfGamutLowerBoundary.ToString(CultureInfo.InvariantCulture));
                    Writer.WriteElementString("OutOfGamutUpperBoundary", chart.OutOfGamutUpperBoundary.ToString(CultureInfo.InvariantCulture));
                    Writer.WriteElementString("ChartID", chart.ChartId.ToString());
                    // Written as the numeric value of the first page's proof style enum, not its
                    // name.
                    Writer.WriteElementString("ProofStyle", ((int)job.Pages[0].ProofStyle).ToString());
                    Writer.WriteElementString("Profile", chart.Profile);
                    Writer.WriteElementString("ProfileTypeBase", chart.ProfileType);
                    // The first page's calibration file appears twice: as a bare file name here
                    // and as the full path next.
                    Writer.WriteElementString("Calibration", System.IO.Path.GetFileName(job.Pages[0].HwPageSettings.HwCalisetSettings.CalibrationFileName));
                    Writer.WriteElementString("CalibrationPath", job.Pages[0].HwPageSettings.HwCalisetSettings.CalibrationFileName);
                    Writer.WriteElementString("CLSID_Wedge", chart.WedgeID.ToString());
                    Writer.WriteElementString("TargetType", chart.TargetType);

                    Writer.WriteStartElement("MeasurementParams");

                    Writer.WriteElementString("Device", GetDeviceName());
                    Writer.WriteElementString("Filter", filter);
                    // Illuminant and observer are fixed; only device, filter and backing vary with
                    // the driver.
                    Writer.WriteElementString("Light", "D50");
                    Writer.WriteElementString("Angle", "twoDegrees");
                    Writer.WriteElementString("Backing", GetBacking());

                    Writer.WriteEndElement(); //measurement params

                    // Spectral data and patches go directly into Measurement, after
                    // MeasurementParams has been closed.
                    WriteSpectroXml(Writer, chart);
                    WritePatches(Writer, chart);

                    string printerName = (job.HwSettings.HwPageSettings[0] as PrnShared.Common.CpAction.CpPrintJobPageHwSettings).PrinterName;
                    string label = string.Format("{0}, {1}, {2}, {3}", chart.StandardName, job.JobName, chart.ImageName, printerName);
                    Writer.WriteStartElement("AdditionalInfo");
                    Writer.WriteElementString("Comment", label);
                    Writer.WriteElementString("Printer", printerName);
                    Writer.WriteElementString("User", System.Environment.UserName);
                    Writer.WriteElementString("ComputerName", System.Environment.MachineName);
                    Writer.WriteElementString("StandardName", chart.StandardName);

                    XmlDocument xmlDocument = new XmlDocument();
                    // The calibration container name is read from the job's own XML at
                    // JobXML/Images/CalicontainerName.
                    xmlDocument.LoadXml(job.JobXml4Printimage);
                    XmlNode calibName = xmlDocument.SelectSingleNode(@"JobXML/Images/CalicontainerName");

                    Writer.WriteElementString("CaliName", calibName.InnerText);

                    string pciString;
                    string pciMarketingText;
                    bool isQUARORIOQuality;
                    // The PCI elements are written only when one of the job's images carries the
                    // chart's standard ID; otherwise they are left out entirely.
                    if (GetRelatedLabelInfo(chart.StandardId, job, out pciString, out pciMarketingText, out isQUARORIOQuality))
                    {
                        Writer.WriteElementString("PCIConformanceLevelString", pciString);
                        Writer.WriteElementString("PCILabelMarketingText", pciMarketingText);
                        // Lower-cased so the value reads true or false rather than True or False.
                        Writer.WriteElementString("IsQUARORIOQuality", isQUARORIOQuality.ToString().ToLower());
                    }

                    WriteSpotColors(Writer, job, chart);

                    // Closes AdditionalInfo; the next call closes Measurement.
                    Writer.WriteEndElement();
                    Writer.WriteEndElement();
                    Writer.WriteEndDocument();
                }
                // The XmlWriter was disposed at the end of its using block, which flushes all
                // output into the StringWriter before its text is read here.
                stringWriter.Close();
                result = stringWriter.ToString();
            }
            return result;
        }

        /// <summary>
        /// Decides whether the label returned by verification is attached to the chart. IndexEx
        /// charts always get it. So does any chart whose print label setting cannot be read or
        /// parsed into ProofControlAddOnProcessingMode. Otherwise only Targets or Both allow it,
        /// and any other mode suppresses the label.
        /// </summary>
        private bool IsLabelPrintAllowed(IcpMeasurementDbAdapter db, IcpMeasureChart chart)
        {
            if (chart.ChartType == ChartType.IndexEx)
            {
                return true;
            }

            string printLabelSetting;
            if (!db.GetPrintLabelSettings(out printLabelSetting))
            {
                return true;
            }

            // Only a starting value for the parse; a failed parse returns early, so this value
            // never decides the result.
            ProofControlAddOnProcessingMode labelSetting = ProofControlAddOnProcessingMode.Targets;

            if (!Util.EnumUtil<ProofControlAddOnProcessingMode>.TryParse(printLabelSetting, ref labelSetting))
            {
                return true;
            }

            return labelSetting == ProofControlAddOnProcessingMode.Targets ||
                   labelSetting == ProofControlAddOnProcessingMode.Both;
        }

        /// <summary>
        /// Writes resultsXml to a file in the settings' OutputFolder, named after the JobName found
        /// at /ProofControlData/Measurement/JobName in that same XML. Nothing is written if either
        /// node is missing or empty. Any failure, such as malformed XML, is logged and not passed
        /// on.
        /// </summary>
        private void WriteEvaluationResults(string settings, string resultsXml, string extension)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(settings);

                System.Xml.XmlNode xmlNodeOutputFolder = xmlDoc.SelectSingleNode(@"/ProofControlAddOnSettings/OutputFolder");
                if (xmlNodeOutputFolder == null || string.IsNullOrEmpty(xmlNodeOutputFolder.InnerText))
                    return;

                xmlDoc.LoadXml(resultsXml);
                System.Xml.XmlNode jobNameNode = xmlDoc.SelectSingleNode(@"/ProofControlData/Measurement/JobName");
                if (jobNameNode == null || string.IsNullOrEmpty(jobNameNode.InnerText))
                    return;

                int index = 0;
                string fileName;
                while (true)
                {
                    // For job Proof and extension xml the names tried are Proof_0000.xml,
                    // Proof_0001.xml and so on.
                    fileName = System.IO.Path.Combine(xmlNodeOutputFolder.InnerText, string.Format("{0}_{1:D4}.{2}", jobNameNode.InnerText, index % 1000, extension));
                    if (!System.IO.File.Exists(fileName))
                        break;

                    if (++index == 9999) { break; }
                }

                // WriteAllText overwrites the file if it already exists.
                System.IO.File.WriteAllText(fileName, resultsXml);
            }
            catch (Exception e)
            {
                Logger.LogException(e, "WriteEvaluationResults");
            }
        }

        /// <summary>
        /// Embeds the chart's data XML raw into the Measurement element. Everything up to and
        /// including the last "?&gt;" is dropped, so its XML declaration does not land
        /// mid-document. If "?&gt;" is absent or at position 0, the text is written unchanged.
        /// </summary>
        private void WriteSpectroXml(XmlWriter writer, IcpMeasureChart chart)
        {
            string spectroXml = chart.DataWrapper.GetXml();

            int startOfXMLDocument = spectroXml.LastIndexOf("?>");
            if (startOfXMLDocument > 0)
                spectroXml = spectroXml.Substring(startOfXMLDocument + 2);

            // WriteRaw does no escaping or checking, so the text must already be well-formed
            // element content.
            writer.WriteRaw(spectroXml);
        }

        /// <summary>
        /// Writes one Patches element per patch, each holding a 1-based grid position and the
        /// patch's Lab values.
        /// </summary>
        private void WritePatches(XmlWriter writer, IcpMeasureChart chart)
        {
            // PatchCountX serves as the row width. With 5, patch index 7 gives Row 7/5+1 = 2 and
            // Column 7%5+1 = 3. A value of zero throws on the division.
            int numOfRows = chart.PatchCountX;
            for (int i = 0; i < chart.Patches.Length; ++i)
            {
                writer.WriteStartElement("Patches");
                writer.WriteStartElement("Position");
                writer.WriteElementString("Row", ((i / numOfRows) + 1).ToString());
                writer.WriteElementString("Column", ((i % numOfRows) + 1).ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("Lab");
                writer.WriteElementString("L", chart.Patches[i].L.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("a", chart.Patches[i].a.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("b", chart.Patches[i].b.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Finds the first job image whose StandardID equals stdID and copies its PCI conformance
        /// text, marketing text and quality flag. Returns false, with empty strings and false, when
        /// no image matches.
        /// </summary>
        private bool GetRelatedLabelInfo(System.Guid stdID, IcpPrintJob job,
                                             out string pciString, out string marketingText, out bool isQUARORIOQuality)
        {
            pciString = string.Empty;
            marketingText = string.Empty;
            isQUARORIOQuality = false;

            foreach (IcpImage img in job.Images)
            {
                if (img.StandardID == stdID)
                {
                    pciString = img.PCIConformanceLevelString;
                    marketingText = img.PCILabelMarketingText;
                    isQUARORIOQuality = img.IsQUARORIOQuality;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends a block describing spot or extra colour channels to the Measurement document.
        /// Strip and IndexEx charts, and ICCStrip charts with more than four channels, look up
        /// profiles and spot colour XML first in the job strips and then in the image strips. The
        /// block is written only when at least one spot colour entry is non-empty.
        /// </summary>
        private void WriteSpotColors(XmlWriter writer, IcpPrintJob job, IcpMeasureChart chart)
        {
            string[] SpotColorInfo = null;
            CPTypes.Classes.IndexChannelDefinition channelDef = null;
            string dotProofProfile = string.Empty;
            string contoneProfile = string.Empty;

            // True when the first patch has a fifth channel value, meaning the chart carries more
            // than CMYK; a null or empty patch list gives false.
            bool isConeInChartCC =
                chart.Patches != null && chart.Patches.Length != 0 &&
                chart.Patches[0].ch5 >= 0;

            if (chart.ChartType == ChartType.Strip ||
                chart.ChartType == ChartType.IndexEx ||
                (chart.ChartType == ChartType.ICCStrip && isConeInChartCC))
            {
                // Stip Processing
                bool bSpotColorFound = false;
                IcpStrip jobStrip = null;
                if (job.JobStrips != null)
                {
                    foreach (IcpJobStrip jb in job.JobStrips)
                    {
                        if (jb.Strips != null)
                        {
                            // A strip matches on either the chart's control ID or its frame ID.
                            jobStrip = Array.Find(jb.Strips, s => { return (s.Id == chart.ControlId) || (s.Id == chart.FrameId); });

                            if (jobStrip == null)
                                continue;

                            // Here spot colours and channel definition come from the job strip
                            // entry; in the image search below they come from the matching strip
                            // itself.
                            dotProofProfile = jb.DotProofProfile;
                            contoneProfile = jb.ContoneProfile;
                            SpotColorInfo = jb.SpotColors;
                            bSpotColorFound = true;
                            channelDef = jb.IndexChannelDefinition;
                            break;
                        }
                        else // No Strips, target only
                        {
                            // An IndexEx chart takes profiles and spot colours from the first job
                            // strip entry that has no strips. bSpotColorFound stays false and
                            // jobStrip stays null, though, so the image search below still runs
                            // and may overwrite these values.
                            if (chart.ChartType == ChartType.IndexEx)
                            {
                                dotProofProfile = jb.DotProofProfile;
                                contoneProfile = jb.ContoneProfile;
                                SpotColorInfo = jb.SpotColors;
                                break;
                            }
                        }
                    }
                }

                // Image strips are searched only when no job strip matched.
                if (jobStrip == null)
                {
                    foreach (IcpImage img in job.Images)
                    {
                        if (img.Strips != null)
                        {
                            jobStrip = Array.Find(img.Strips, s => { return (s.Id == chart.ControlId) || (s.Id == chart.FrameId); });

                            if (jobStrip == null)
                                continue;

                            dotProofProfile = img.DotProofProfile;
                            contoneProfile = img.ContoneProfile;
                            SpotColorInfo = jobStrip.SpotColors;
                            channelDef = jobStrip.IndexChannelDefinition;
                            bSpotColorFound = true;
                            break;
                        }
                        else // No Strips, target only
                        {
                            if (chart.ChartType == ChartType.IndexEx)
                            {
                                // An image without strips is used only for IndexEx charts, and
                                // only if the image's own ID equals the chart's control or frame
                                // ID.
                                if (img.Id == chart.ControlId || img.Id == chart.FrameId)
                                {
                                    dotProofProfile = img.DotProofProfile;
                                    contoneProfile = img.ContoneProfile;
                                    SpotColorInfo = img.SpotColors;
                                    break;
                                }
                            }
                        }
                    }
                }

                // When a matching strip lists no spot colours, Strip and IndexEx charts get one
                // placeholder spot colour with all four CMYK inks at 0, so the channel block below
                // is still written.
                if (bSpotColorFound && ((chart.ChartType == ChartType.Strip || chart.ChartType == ChartType.IndexEx) && SpotColorInfo.Length == 0))
                {
                    using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
                    {
                        using (System.Xml.XmlWriter Writer = System.Xml.XmlWriter.Create(stringWriter))
                        {
                            Writer.WriteStartDocument();
                            Writer.WriteStartElement("Spotcolor");
                            Writer.WriteElementString("colorName", "Free spotcolor");
                            Writer.WriteElementString("spotFromDB", "False");
                            Writer.WriteElementString("freeLabSpot", "False");
                            Writer.WriteStartElement("Inks");

                            Writer.WriteStartElement("Ink");
                            Writer.WriteElementString("color", "ch_cyan");
                            Writer.WriteElementString("value", "0");
                            Writer.WriteEndElement();

                            Writer.WriteStartElement("Ink");
                            Writer.WriteElementString("color", "ch_magenta");
                            Writer.WriteElementString("value", "0");
                            Writer.WriteEndElement();

                            Writer.WriteStartElement("Ink");
                            Writer.WriteElementString("color", "ch_yellow");
                            Writer.WriteElementString("value", "0");
                            Writer.WriteEndElement();

                            Writer.WriteStartElement("Ink");
                            Writer.WriteElementString("color", "ch_black");
                            Writer.WriteElementString("value", "0");
                            Writer.WriteEndElement();

                            Writer.WriteEndElement();
                            Writer.WriteElementString("opacity", "0");
                            Writer.WriteElementString("withColorProfile", "false");
                            Writer.WriteElementString("withPrinterCalibration", "true");
                            Writer.WriteElementString("multiply", "True");
                            Writer.WriteElementString("withGradation", "");
                            Writer.WriteElementString("channelId", "00000000-0000-0000-0000-000000000000");
                            Writer.WriteElementString("channelColor", "ch_spot");
                            Writer.WriteEndElement();
                            Writer.WriteEndDocument();
                        }

                        stringWriter.Close();
                        var xmlDocument = new XmlDocument();
                        // Loading the text and keeping only the root element's OuterXml drops the
                        // XML declaration the writer put in front, so the fragment can be embedded
                        // raw.
                        xmlDocument.LoadXml(stringWriter.ToString());
                        SpotColorInfo = new string[] { xmlDocument.DocumentElement.OuterXml };
                    }
                }
            }

            if (SpotColorInfo != null)
            {
                {
                    if (Array.Exists(SpotColorInfo, s => { return !string.IsNullOrEmpty(s); }))
                    {
                        // ICCStrip charts get a block only when they have more than four channels,
                        // and it is named MultiColorStripChannels with a StripType; all other
                        // chart types use SpotColorChannels.
                        if (chart.ChartType != ChartType.ICCStrip || isConeInChartCC)
                        {
                            if (chart.ChartType == ChartType.ICCStrip)
                            {
                                writer.WriteStartElement("MultiColorStripChannels");
                                writer.WriteElementString("StripType", "multiColor");
                            }
                            else
                            {
                                writer.WriteStartElement("SpotColorChannels");
                            }

                            writer.WriteElementString("ChartType", chart.ChartType.ToString());
                            // isWedge is True for Strip charts and for any chart that has a
                            // non-empty wedge ID.
                            writer.WriteElementString("isWedge", (chart.ChartType == ChartType.Strip || chart.WedgeID != Guid.Empty).ToString());
                            if (!string.IsNullOrEmpty(contoneProfile))
                            {
                                writer.WriteElementString("Contone", contoneProfile);
                            }

                            if (!string.IsNullOrEmpty(dotProofProfile))
                            {
                                writer.WriteElementString("DotProof", dotProofProfile);
                            }

                            // Entries are inserted as raw XML fragments in their listed order.
                            foreach (string st in SpotColorInfo)
                            {
                                writer.WriteRaw(st);
                            }

                            if (channelDef != null)
                            {
                                // When a strip supplied a channel definition, it is serialized to
                                // an XML fragment and appended after the spot colours.
                                string xml = Helper.Object2XmlFragment(channelDef);
                                writer.WriteRaw(xml);
                            }
                            writer.WriteEndElement();
                        }
                    }
                }
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Raises the measurement state event with this job as sender; with no subscribers nothing
        /// happens.
        /// </summary>
        protected void OnInternalMeasureStateChanged(MeasureStateEventArgs args)
        {
            if (_onMeasureStateChanged != null)
                _onMeasureStateChanged(this, args);
        }
        #endregion
    }

    ///<summary>This is the base class for all jobs that need a stream implemented.</summary>
    internal class HwStreamJobBase : HwJobBase
    {
        #region Members

        /// <summary>
        /// Set by the first DoDispose call, so later Dispose calls do nothing.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Owned by this job; disposal casts it to System.IO.Stream, so the object stored here must
        /// also derive from Stream.
        /// </summary>
        protected IDualStream _stream;

        #endregion

        #region Public Properties

        /// <summary>
        /// Progress of the current stream, or null when no stream is set, which includes after
        /// dispose.
        /// </summary>
        public PrnShared.Api.IProgress<IDualStream.ProgressPhases> ProgressOfStream
        {
            get
            {
                if (_stream != null)
                    return _stream.Progress;

                return null;
            }
        }

        #endregion

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>	
        public override void Dispose()
        {
            DoDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources
        /// </param>
        protected virtual void DoDispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                // Only an explicit Dispose releases the stream; the finalizer passes false and
                // leaves it alone, because another managed object may already have been finalized
                // by then.
                if (disposing)
                {
                    // release manage resources
                    if (_stream != null)
                    {
                        ((System.IO.Stream)_stream).Dispose();
                        _stream = null;
                    }
                }
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~HwStreamJobBase()
        {
            DoDispose(false);
        }
    }
}
