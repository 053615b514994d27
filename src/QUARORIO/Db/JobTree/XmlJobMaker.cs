/*
 * Builds the printer-facing job XML for the next ready job of one printer. GetJobXml picks the job
 * from the JobState and Job tables, loads and converts its stored XML into a job tree, then writes
 * one JobXML document: settings, image, job-strip and job-label nodes, page sizes, the transformed
 * printer XML, the cutting side job, the measure job and label info. Along the way the printer XML
 * is patched with calibration, proof style, undercoat rules, job-level printer settings and
 * advanced paper. Label texts collect in one List<LabelInfo> that the frame writers and
 * calibration helpers fill in turn. The static standard collection is shared by every call and
 * feeds the measure job. The call order in GetJobXml matters: the job's PrinterAdvanced string is
 * normalized, then edited for borderless printing, before its JobSettings are merged into the
 * printer XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Managers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Label;
using QUARORIO.CPTypes.Layout;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTools.AutoCaliCharts;
using QUARORIO.JobProtocol;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;
using QUARORIO.DeviceCalibration;
using QUARORIO.Db.StandardRelated;
using QUARORIO.Db.PaperRelated;
using QUARORIO.Db.PrinterRelated;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using System.Xml.Linq;
using QUARORIO.CacheStructure.Controllers;
using System.Diagnostics.CodeAnalysis;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Measurement;
namespace QUARORIO.Db.JobTree
{
    [Log("Job")]
    partial class XmlJobMaker : TraceBase<XmlJobMaker>
    {
        private const string VERSION_HEADER_INFO_STR = "VersionInfo";
        private const string VERSION_INFO_STR = "ProductInfo";
        /// <summary>
        /// Label text used as the input-profile name when an ICC color process takes its input
        /// profile from the image itself.
        /// </summary>
        private const string EMBEDDED_STR = "Embedded";

        /// <summary>
        /// Strip type IDs that FrameHasSpotColorV2Strip counts as V2 spot-color strips. An image
        /// frame holding an enabled strip of one of these types keeps its conformance-level text in
        /// GetConformanceLevelString.
        /// </summary>
        static readonly Guid[] s_v2strips = new[]
        {
            new Guid("4d6abe54-dad6-43e4-8aae-a1a8439971ee"), // QUARORIO Magneta Spot V2
            new Guid("d7535955-bc8b-48f0-aae6-4b5beecade08"), // QUARORIO Red Spot V2
            new Guid("1a5e8a65-3f0b-4f4b-937b-62c88b14b638"), // QUARORIO Yellow Spot V2
            new Guid("9d8494b6-39d2-4760-9174-b124f8528d62"), // QUARORIO Green Spot V2
            new Guid("0dc3f266-b642-4c95-a681-c713750e903d"), // QUARORIO Orange Spot V2
            new Guid("f2cb1eec-139f-4dec-8a0f-1fc233088843")  // QUARORIO Violet Spot V2
        };
        /// <summary>
        /// Shared by all calls and threads for the life of the process. WriteImageFromFrame records
        /// standard detail ID to standard ID pairs here, and MeasureJob receives the same instance,
        /// so lookups can also see pairs saved by earlier jobs.
        /// </summary>
        static readonly IStandardCollection _standards = new StandardCollection();

        /// <summary>
        /// Gets the xml data for building a job for the printers.
        /// </summary>
        /// <param name="selector">The database selector.</param>
        /// <param name="unitHlp">The unit helper.</param>
        /// <param name="pathTranslator">The path translator.</param>
        /// <param name="printerID"></param>
        /// <param name="jobProtocoler">The job protocol.</param>
        /// <param name="jobID">The job identifier.</param>
        /// <param name="xmlJob">The XML job.</param>
        /// <param name="currentSystemDefaults">The current system defaults.</param>
        /// <returns></returns>
        public static IQuarorioResult GetJobXml(IDbReadonly selector, DbUnit unitHlp, IPathTranslate pathTranslator, Guid printerID, IJobProtocol jobProtocoler, ref Guid jobID, ref string xmlJob, ICurrentSystemDefaults currentSystemDefaults)
        {
            // Has a single exit at endUp: every failure sets result and jumps there, so xmlJob
            // keeps its incoming value unless the job is written in full or no ready job exists.
            StaticTrace(TraceLevels.Verbose, nameof(GetJobXml));

            // Starts as success and is replaced by the first failure. Printer-setting warnings are
            // merged into it rather than stopping the run.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            try
            {
                // Read the next ready job of the printer
                SelectTable stateTable = new SelectTable("JobState");
                // The Job table is inner-joined on JobState.Job, so the printer condition and the
                // sort columns below can refer to Job columns.
                SelectTable jobTable = new SelectTable("Job");
                jobTable.AddStringColumn("ID");
                stateTable.AddJoin(SelectTable.JoinSolutionType.Inner, stateTable.TableName, "Job", jobTable);

                // The Job column of the first returned row is the chosen job ID read further down.
                stateTable.AddStringColumn("Job");

                // add condition for printerID
                stateTable.AddJoinGuidCondition("Printer", printerID, Comparasion.equal, true, jobTable);
                // Only jobs whose state text equals the Ready value qualify. Jobs in any other
                // state are never picked, even when their ID is passed in.
                stateTable.AddStringCondition("State", PrintStatus.Ready.ToString(), Comparasion.equal, true);

                // set jobID if it is specified
                if (jobID != Guid.Empty)
                {
                    // A passed-in job ID narrows the query to that job. Guid.Empty means the first
                    // ready job of the printer in sort order.
                    stateTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
                }

                // Rows are ordered by Priority, then Created, then SerialNr of the joined Job row,
                // each with the direction flag given. Only the first row is used, so these three
                // columns decide which of several ready jobs is built.
                stateTable.AddJoinSortingColumn("Priority", false, jobTable);
                stateTable.AddJoinSortingColumn("Created", true, jobTable);
                stateTable.AddJoinSortingColumn("SerialNr", false, jobTable);

                // The query runs against the read-only selector, so nothing here changes a job's
                // state.
                var set = selector.Select(stateTable);

                // A null data set means the query itself failed, which is reported as an error
                // rather than as no job.
                if (set == null)
                {
                    result = QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid job"));
                    goto endUp;
                }

                // No ready job is not an error: the call returns success with xmlJob set to an
                // empty string and jobID left as passed.
                if (set.Tables[0].Rows.Count == 0)
                {
                    // this printer is not assigned to any jobs
                    printerID = Guid.Empty;
                    xmlJob = String.Empty;
                    goto endUp;
                }

                // Field-cast helper for turning database field values into model types. It is used
                // for every row value read in this method.
                IDbField2Model c = selector.Adaption.FieldCast.Item1;
                var labelList = new List<LabelInfo>();
                // Seeds the four default entries (standard name, info, symbol and back-label
                // text). GetLabelInformationFromColorProcess later finds them by content type.
                SetDefaultLabelInfo(labelList);

                // The ref parameter is overwritten so the caller learns which job was built when
                // it passed Guid.Empty.
                jobID = c.Cast<Guid>((set.Tables[0].Rows)[0]["Job"]);
                string xmlComplete = String.Empty;
                // Loads the full stored job XML. The same string is later searched for LayerJobs
                // in ExtendWithLayerJobsXmlSubNode.
                IQuarorioResult loadResult = JobDbUtil.ReadJob(selector, unitHlp, jobID, false, out xmlComplete);
                if (!loadResult.Succeeded)
                {
                    result = QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Reading job"));
                    goto endUp;
                }

                string printerInfoXml;
                // The extracted installed-printer fragment is only used later by MakeCaliLabelInfo
                // for the printer name and type labels. The call's return value is not checked.
                JobDbUtil.ExtractInfoAboutInstalledPrinter(xmlComplete, out printerInfoXml);

                IJobTreeAccessor jobAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
                IJob translatedJob;
                // Parses the stored XML into the job tree used from here on. A failed parse
                // returns that result unchanged.
                var createJobResult = jobAccessor.CreateJob(xmlComplete, out translatedJob);
                if (!createJobResult.Succeeded)
                {
                    result = createJobResult;
                    goto endUp;
                }
                // The same job object is passed as both arguments, and the rest of the method
                // reads the job after this call.
                DbJobToPrintJobConverter.ConvertJob(selector, translatedJob, translatedJob);

                var iJob = translatedJob;

                // Fixed identifier written as UCPID into every generated job.
                Guid jobElementID = new Guid("{833FA591-46AB-48C0-BF21-961870F6E1CA}");

                // String-backed writer that collects the whole document. Fragments built elsewhere
                // are inserted into it with WriteRaw, and GetXml returns the text after Close.
                XmlTextWriterString writer = new XmlTextWriterString();

                writer.WriteStartDocument();
                writer.WriteStartElement("JobXML");
                writer.WriteElementString("UCPID", jobElementID.ToString());
                // Records the length unit of the job layout, the unit in which the later
                // Pages/Size values are written.
                writer.WriteElementString("usedUnit", unitHlp.GetUnitEntry(iJob.Layout.UnitID).LengthSign.ToString());

                writer.WriteStartElement("Settings");

                CreateQrCodeImage(iJob.ID);
                writer.WriteElementString("jobID", jobID.ToString());
                string name = iJob.Name;
                // A job without a name gets one built from its serial number. For example, serial
                // "1042" gives "Job_1042".
                if (string.IsNullOrEmpty(name))
                {
                    name = "Job_" + iJob.SerialNumber;
                }
                writer.WriteElementString("jobName", name);
                writer.WriteElementString("jobNumber", iJob.SerialNumber);
                writer.WriteElementString("copies", iJob.Copies.ToString());
                writer.WriteElementString("priority", iJob.Priority.ToString());
                writer.WriteElementString("jobComment", iJob.Comment);
                writer.WriteElementString("purpose", iJob.Purpose.ToString());
                writer.WriteElementString("PaperTintSimulation", iJob.PaperTintSimulation.ToString());
                writer.WriteElementString("GaplessPaperTint", iJob.GaplessPaperTint.ToString());
                writer.WriteElementString("JobType", iJob.JobType.ToString());
                // Output folder and engine toggle come from the system defaults passed in, not
                // from the job.
                writer.WriteElementString("ProofControlInlineOutputFolder", currentSystemDefaults.ProofControlOutputPath);
                writer.WriteElementString("UseSubSpaceEngine", currentSystemDefaults.SubSpaceEngineToggle.ToString());
                writer.WriteEndElement();

                string colorProcessHardware = iJob.ColorProcess.Hardware;
                string colorProcessSettings = iJob.ColorProcess.Settings;
                // Reads the job's frames once more from the database and takes the proof type of
                // the first image frame, or 1 when there is none or reading fails.
                int proofType = ExtractProofType(selector, unitHlp, iJob.ID);
                double jobOffsetX = 0.0;
                double jobOffsetY = 0.0;

                // Normalizes the stored PrinterAdvanced XML before the borderless step edits it.
                // That step turns the paper margins into a job offset for all frames and may flag
                // left or top borderless printing. It fails when the job is missing or the
                // printer-advanced string cannot be updated.
                UpgradeJobPrinterAdvanced(iJob);

                // Apply the borderless and the orientation from the job paper settings to the job printer advanced
                if (!ApplyBorderlessAndOrientationToJobPrinterAdvanced(iJob, out jobOffsetX, out jobOffsetY))
                {
                    result = QuarorioResultFactory.GetCustomError(Resources.Error_CreateXmlJob);
                    goto endUp;
                }

                XmlDocument printerXml = new XmlDocument();
                string printerXmlAsString = null;
                // Fetches the printer XML for the job's printer, printer type, paper type, paper
                // size and hardware settings into printerXmlAsString. It is parsed into printerXml
                // right after, and every later patch edits that document.
                IQuarorioResult printerXmlResult = PrinterDbUtilLight.GetPrinterXml(selector, 
                    unitHlp, iJob.Printer, iJob.ColorProcess.PrinterTypeID, iJob.ColorProcess.PaperTypeID, 
                    iJob.PaperSizeID, colorProcessHardware, colorProcessSettings, ref printerXmlAsString, true);
                if (!printerXmlResult.Succeeded)
                {
                    result = printerXmlResult;
                    goto endUp;
                }
                printerXml.LoadXml(printerXmlAsString);

                // Limits of the printer's built-in measurement device, read from the printer XML.
                // They are used to reject strips measured internally whose right edge lies outside
                // the allowed range.
                var measureConstraintsForJob = PrinterInternalMeasurementDeviceConstraints.Create(printerXml.DocumentElement, iJob.ColorProcess.PrinterTypeID);

                // Writes calibration file, proof style, calibration type and undercoat rules into
                // the printer's Extra node. It fails when no calibration set can be found or the
                // Extra node is missing.
                if (!ApplyCaliProofstyleUndercoat(selector, iJob, proofType, printerXml))
                {
                    result = QuarorioResultFactory.GetCustomError(Resources.Error_NoCali);
                    goto endUp;
                }

                // Apply the printer job settings
                IQuarorioResult printerSettingsResult = ApplyPrinterJobSettings(translatedJob.ColorProcess.PrinterAdvanced, printerXml);
                // ApplyPrinterJobSettings has just copied the job's own JobSettings values over
                // the printer's. This must come after the borderless step because it reads the
                // edited PrinterAdvanced string. Nodes the printer has but the job lacks only
                // raise warnings, which are traced and merged into result.
                if (printerSettingsResult.IsError)
                {
                    result = printerSettingsResult;
                    goto endUp;
                }
                if (printerSettingsResult.IsWarning)
                {
                    StaticTrace(TraceLevels.Info, "Warning: Missing Printer Job Parameters!" + Environment.NewLine + QuarorioResultLogging.GetResultMessages(printerSettingsResult));
                    result = QuarorioResultFactory.CombineAndCorrectResult(result, printerSettingsResult, Resources.Error_CreateXmlJob);
                }

                // node PrinterJobSettings --> copy to printers
                ExtendWithLayerJobsXmlSubNode(iJob, xmlComplete, printerXml);
                // The job's LayerJobs settings were copied just above into the printer node. Here
                // the paper's AdvancedPaper settings may replace the printer's own. A job with a
                // layer job but no LayerJobs XML throws, and the outer catch turns that into an
                // error result.
                if (!SetAdvancedPaperSettings(printerXml))
                {
                    result = QuarorioResultFactory.GetCustomError(Resources.Error_CreateXmlJob);
                    goto endUp;
                }

                // go through the frames and add xml
                Guid calicontainerDetailID = Guid.Empty;
                // Looks up the calibration container detail for this printer and container. The ID
                // stays Guid.Empty when the job has no container or no row is found, and that
                // empty ID is still written into image and strip nodes.
                if (iJob.ColorProcess.CaliContainerID != Guid.Empty)
                {
                    var tuple = ExtraDAL.GetCaliContainerDetailFromPrinterAndCaliContainer(selector.Adaption, iJob.Printer, iJob.ColorProcess.CaliContainerID);
                    using (var dbSet = selector.Select(tuple))
                    {
                        if (dbSet != null && dbSet.Tables[0].Rows.Count > 0)
                        {
                            calicontainerDetailID = c.Cast<Guid>(dbSet.Tables[0].Rows[0]["ID"]);
                            if (calicontainerDetailID == Guid.Empty)
                            {
                                System.Diagnostics.Trace.TraceError("{0}: {1}: Variable calicontainerDetailID is empty.", nameof(XmlJobMaker), nameof(GetJobXml));
                            }
                        }
                    }
                }

                // Writes Images, JobStrip and JobLabel nodes straight into the writer. It returns
                // the ImageRef fragments for the Pages node, the largest frame extents in mm, and
                // the converted and offset frames that the measure job needs.
                var resultWriterFrames = WriteFrameNodes(selector, pathTranslator, unitHlp, jobProtocoler, iJob, jobOffsetX, jobOffsetY, writer, labelList, 
                    calicontainerDetailID, measureConstraintsForJob, out string frameXmlPart, out double jobWidth, out double jobHeight, out LabelDesignVersion labelDesignVersion,
                    out List<IFrame> frames);
                if (!resultWriterFrames.Succeeded)
                {
                    result = resultWriterFrames;
                    goto endUp;
                }

                // The job layout unit, used to convert the layout's original height into mm.
                LengthUnit targetUnitType = unitHlp.GetUnitEntry(iJob.Layout.UnitID).LengthSign;
                double orgJobHeight = UnitConverter.Convert(iJob.Layout.OrgHeight, targetUnitType, LengthUnit.mm);
                // The job height never falls below the layout height. For example, frames reaching
                // 280 mm on an 11.69 inch layout give 296.9 mm. Width gets no such floor.
                jobHeight = Math.Max(jobHeight, orgJobHeight);

                // write pages and jobsize elements
                writer.WriteStartElement("Pages");
                // Size holds the layout size in its own unit, while JobSize holds the frame
                // extents in mm.
                writer.WriteElementString("pageID", iJob.ID.ToString());
                writer.WriteStartElement("Size");
                writer.WriteElementString("width", XmlConvert.ToString(iJob.Layout.OrgWidth));
                writer.WriteElementString("height", XmlConvert.ToString(iJob.Layout.OrgHeight));
                writer.WriteEndElement();
                writer.WriteStartElement("JobSize");
                writer.WriteElementString("width", XmlConvert.ToString(jobWidth));
                writer.WriteElementString("height", XmlConvert.ToString(jobHeight));
                writer.WriteEndElement();

                // ImageRef fragments from WriteFrameNodes, one per image frame in frame order,
                // each with the image ID and its CTM.
                writer.WriteRaw(frameXmlPart);
                writer.WriteEndElement(); // Pages

                // Adds the calibration, delta, ICC and printer entries. This must follow
                // WriteFrameNodes, whose strip-index matching expects the list to hold only the
                // four seeded content types.
                MakeCaliLabelInfo(selector, iJob, labelList, calicontainerDetailID, printerInfoXml);

                // The hardware string is XML, and its InkTypeIndex becomes an ink-type label entry
                // when present.
                if (!string.IsNullOrEmpty(colorProcessHardware))
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(colorProcessHardware);
                    string inkTypeIndex = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc.DocumentElement, "InkTypeIndex"); 
                    if (!string.IsNullOrEmpty(inkTypeIndex))
                    {
                        LabelInfo readInfo = new LabelInfo(LabelContentType.InkTypeDescription, LabelGroupType.SimulationInformation, LabelCategoryType.NotSpecified, false);
                        readInfo.Details.Add(new LabelInfo.LabelInfoDet(inkTypeIndex));
                        labelList.Add(readInfo);
                    }
                }

                // The date label is formatted for the regional settings. The thread culture
                // captured just before is assigned back afterwards, so a change made while
                // formatting does not stay on the thread.
                DateTime now = DateTime.Now;
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                string sCurrentDate = LabelHelper.FormatDateByRegionalSettings(now);
                LabelInfo dateInfo = new LabelInfo(LabelContentType.DateTimeText, LabelGroupType.SimulationInformation, LabelCategoryType.NotSpecified, false);
                dateInfo.Details.Add(new LabelInfo.LabelInfoDet(sCurrentDate));
                labelList.Add(dateInfo);
                Thread.CurrentThread.CurrentCulture = currentCulture;

                if (printerXml != null)
                {
                    // Applies the printer's file-output simulation to the printer XML before it is
                    // converted.
                    PrinterDbUtilLight.ApplyFileOutSimulation(selector, printerID, printerXml);

                    // Convert the printer xml to the EFI XF Printer-Format
                    XmlNode testNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(printerXml, "Printers");
                    // Converts the Printers node for legacy printers and writes it straight into
                    // the writer's backend. That puts the printer data right after Pages in the
                    // JobXML.
                    PrinterXmlProcessor.TransformerForLegacyPrinter.Transform(testNode, writer.Backend);
                }

                string additionalLabelInfo = string.Empty;
                // Builds the AdditionalLabelInfo fragment from the collected label list. It stays
                // empty when the label design version is Unknown.
                result = MakeAdditionalLabelInfoNode(selector, pathTranslator, labelList, ref additionalLabelInfo, labelDesignVersion);
                if (!result.Succeeded)
                {
                    goto endUp;
                }

                string combinedCuttingSideJob = string.Empty;
                // Merges the job's cutting side job into one fragment, using the mm and inch unit
                // IDs and the computed job width.
                result = CombineCuttingSideJob(iJob, unitHlp, out combinedCuttingSideJob, currentSystemDefaults.RipTempFolder, jobWidth);
                if (!result.Succeeded)
                {
                    goto endUp;
                }
                // Fragments are added in a fixed order: cutting side job, then measure job, then
                // additional label info.
                if (!string.IsNullOrEmpty(combinedCuttingSideJob))
                {
                    writer.WriteRaw(combinedCuttingSideJob);
                }

                // Uses the frames returned by WriteFrameNodes, already converted and offset by the
                // paper margins, together with the process-wide standard collection.
                MeasureJob measureJob = new MeasureJob(frames, _standards);
                measureJob.WriteMeasureJob(writer, calicontainerDetailID, iJob, currentSystemDefaults.DefaultSpotColorColorMetric);

                if (!string.IsNullOrEmpty(additionalLabelInfo))
                {
                    writer.WriteRaw(additionalLabelInfo);
                }

                writer.WriteEndElement(); // JobXML
                writer.WriteEndDocument();
                writer.Close();
                string jobXmlLocal = writer.GetXml();
                // For calibration jobs, narrows Pages/Size/width to the calibration frame width
                // before the text is handed back.
                ShrinkCaliJobSize(ref jobXmlLocal);
                xmlJob = jobXmlLocal;
            }
            catch (Exception e)
            {
                // Any exception in the steps above is logged and returned as an error result.
                // xmlJob is then left as it was passed in.
                StaticLog(e, "GetJobXml()");
                result = QuarorioResultFactory.GetErrorFromException(e);
            }

// Single exit for success, the no-job case and every failure.
endUp:
            return result;
        }

        private static void CreateQrCodeImage(Guid jobId)
        {
        }

        /// <summary>
        /// Works on the finished job text. Only jobs whose Settings/purpose reads "Calibration"
        /// change; any other purpose, missing node or exception leaves the string untouched, and
        /// exceptions are only logged.
        /// </summary>
        public static void ShrinkCaliJobSize(ref string xmlJob)
        {
            //The Cali Job is centered on the page after being cut. To reduce costs when the calibration job is ordered at different service bureaus, which they cannot cut by themselfes,
            //the size of the cali job is shrinked - so that not the full media width has to be ordered.
            try
            {
                var checkDoc = new XmlDocument();
                checkDoc.LoadXml(xmlJob);
                // The purpose text is the job's Purpose enum as written by GetJobXml, so the
                // comparison depends on that enum's name.
                XmlNode purposeNode = checkDoc.SelectSingleNode("/JobXML/Settings/purpose");
                if (purposeNode == null)
                {
                    return;
                }
                if (purposeNode.InnerText == "Calibration")
                {
                    
                    // Takes the original width of the first image frame's layout. Without a frame
                    // or width node, nothing changes.
                    XmlNode frameWidthNode = checkDoc.SelectSingleNode("/JobXML/Images/Frame/Layout/OrgWidth");
                    if (frameWidthNode == null)
                    {
                        return;
                    }
                    double frameWidth = XmlConvert.ToDouble(frameWidthNode.InnerText);
                    XmlNode jobWidthNode = checkDoc.SelectSingleNode("/JobXML/Pages/Size/width");
                    if (jobWidthNode == null)
                    {
                        return;
                    }
                    // The page width becomes the frame width. For example, a 610 page width with a
                    // 420 frame width becomes "420".
                    jobWidthNode.InnerText = XmlConvert.ToString(frameWidth);
                    StringBuilder stringBuilder = new StringBuilder();
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Encoding = Encoding.UTF8;
                    // The edited document is saved back into a new string, which replaces the
                    // caller's text only when this step completes.
                    using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings))
                    {
                        checkDoc.Save(xmlWriter);
                        xmlWriter.Close();
                    }
                    xmlJob = stringBuilder.ToString();
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Walks the job with a side-job visitor that gets the temp folder, the mm and inch unit
        /// IDs and the job width, and returns the combined cutting XML through combinedFile. An
        /// empty result means nothing is added to the job XML.
        /// </summary>
        public static IQuarorioResult CombineCuttingSideJob(IJob printJob, DbUnit unitHlp, out string combinedFile, string tempPath, double jobWidth)
        {
            // Both unit IDs are looked up by the enum names of mm and inch.
            Guid smallerUnitID = unitHlp.GetIDFromLength(LengthUnit.mm.ToString());
            Guid biggerUnitID = unitHlp.GetIDFromLength(LengthUnit.inch.ToString());
            CuttingCombiner combiner = new CuttingCombiner();
            SideJobCuttingCombinerVisitor visitor = new SideJobCuttingCombinerVisitor(tempPath, smallerUnitID, biggerUnitID, jobWidth, combiner);
            return visitor.Start(printJob, out combinedFile);
        }

        #region [Extend Job XML with Printer XML Nodes (PrinterJobSettings)]

        /// <summary>
        /// Copies the job's LayerJobs settings into the printer's Printers/Printer node, at most
        /// once per job.
        /// </summary>
        private static void ExtendWithLayerJobsXmlSubNode(IChilds job, string jobXml, XmlNode printersXML)
        {
            XmlNode printerXmlNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(printersXML, "Printers/Printer");

            // Only the presence of a layer-job child matters. The settings are then taken from the
            // whole job XML, not from that element.
            foreach (IJobElement element in job.ReadOnlyChildsList)
            {
                if (element is ILayerJob)
                {
                    string printerJobSettingsXml;
                    // A job with a layer job but no LayerJobs sub-XML is treated as broken and
                    // throws.
                    if (!QUARORIO.Tools.XML.XmlTool.ExtractSubXml(jobXml, "LayerJobs", out printerJobSettingsXml))
                    {
                        throw new ArgumentException("Job layer jobs");
                    }

                    // Node names are converted to the database form before the fragment is merged
                    // into the printer XML.
                    string convertedToDatabaseNodeNames = PrinterXmlProcessor.TransformXmlOnLoad(printerJobSettingsXml);

                    XmlDocument printerJobSettingsDoc = new XmlDocument();
                    printerJobSettingsDoc.LoadXml(convertedToDatabaseNodeNames);

                    XmlTool.AddXmlFragment(printerXmlNode, printerJobSettingsDoc.DocumentElement.OuterXml);
                    // Stops after the first layer job, so several layer-job children still add one
                    // fragment.
                    break;
                }
            }
        }

        /// <summary>
        /// Returns false for a null printer XML, a missing printer, paper or paper Type|ID node, a
        /// failed delete or any exception. It returns true without changes for printers that use
        /// the older paper layout.
        /// </summary>
        private static bool SetAdvancedPaperSettings(XmlNode printersXML)
        {
            if (printersXML == null)
            {
                return false;
            }

            try
            {
                // Extract printer from printersXml
                XmlNode printerNode = XmlTool.GetXmlNode(printersXML, "Printers/Printer");
                if (printerNode == null)
                {
                    return false;
                }

                // Extract paper node from printer node
                XmlNode paperNode = XmlTool.GetXmlNode(printerNode, "Paper");
                if (paperNode == null)
                {
                    return false;
                }

                // When the printer node has no AdvancedPaper|PaperType, the printer uses the older
                // layout, which is handled later in the print chain.
                if (XmlTool.GetXmlNode(printerNode, "AdvancedPaper|PaperType") == null)
                {               
                    // Old printers have no PaperType node. The items are transformed later in the print chain.
                    return true;
                }
                // Extract advanced paper node from paper node
                XmlNode advancedPaperNode = XmlTool.GetXmlNode(paperNode, "AdvancedPaper");
                // The paper node must carry its own AdvancedPaper settings for the swap below.
                if (advancedPaperNode == null)
                {
                    // Old printers have no advanced paper node. The items are transformed later in the print chain.
                    return true;
                }
                // Check if new paper node exsists
                if (XmlTool.GetXmlNode(paperNode, "Type|ID") == null)
                {
                    return false;
                }
                // Check the settings for Advanced Paper in extra node, using printer wide defaults or job settings for paper
                if (XmlTool.ReadXmlNodeBool(printerNode, "Extra|PrinterSpecifics|UseAdvancedPaperDefault", true))
                {
                    // Delete adavenced paper node from printer node
                    if (!XmlTool.DeleteXmlNode(printerNode, "AdvancedPaper"))
                    {
                        // The printer's AdvancedPaper node is deleted and a clone of the paper's
                        // AdvancedPaper is appended in its place. The clone keeps the paper
                        // document's own node where it was.
                        return false;
                    }
                    // Clone the advanced paper node from the advanced paper node of the paper node
                    XmlNode advancedClone = advancedPaperNode.Clone();
                    // Append the advanced paper node to the printer node
                    XmlTool.AppendXmlNode(printerNode, advancedClone);
                }
                // Reached after the swap, or when UseAdvancedPaperDefault is false. That flag
                // defaults to true when missing, and when false the printer keeps its own
                // AdvancedPaper node.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Merges the job's JobSettings into the printer's Extra/JobSettings. An empty job string,
        /// a null printer XML or a missing Extra node leaves everything as is and returns success.
        /// </summary>
        private static IQuarorioResult ApplyPrinterJobSettings(string jobAdvancedSettingXML, XmlNode printersXML)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            if (string.IsNullOrEmpty(jobAdvancedSettingXML) || printersXML == null)
            {
                return result;
            }

            try
            {
                // Extract extra node from printers xml
                XmlNode extraNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(printersXML, "Printers/Printer/Extra");
                if (extraNode == null)
                {
                    return result;
                }

                XmlDocument xmlPrinterJobParams = new XmlDocument();
                // The job string must be well-formed XML. A parse failure is caught below and
                // returned as an error.
                xmlPrinterJobParams.LoadXml(jobAdvancedSettingXML);

                // Update node <JobSettings/**>
                IQuarorioResult jobSettingsResult = OverrideSubXmlDetails(xmlPrinterJobParams, extraNode, "JobSettings");
                // Errors stop the merge. Warnings about printer nodes missing from the job are
                // combined into the returned result.
                if (jobSettingsResult.IsError)
                {
                    return jobSettingsResult;
                }
                result = QuarorioResultFactory.CombineAndCorrectResult(result, jobSettingsResult, Resources.Error_CreateXmlJob);

                return result;
            }
            catch (Exception e)
            {
                // Traces the exception before turning it into an error result.
                StaticTrace(e, nameof(ApplyPrinterJobSettings));
                return QuarorioResultFactory.GetErrorFromException(e);
            }
        }

        /// <summary>
        /// rootPE is the printer's Extra node and is changed in place. jobXmlDoc only supplies the
        /// values.
        /// </summary>
        private static IQuarorioResult OverrideSubXmlDetails(XmlDocument jobXmlDoc, XmlNode rootPE, string node)
        {
            IQuarorioResult warning = QuarorioResultFactory.GetSuccess();

            // When the printer has no such node, there is nothing to override.
            XmlNode srcKind = XmlTool.GetXmlNode(rootPE, node);
            if (srcKind == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            XmlNode destKind = XmlTool.GetXmlNode(jobXmlDoc.DocumentElement, node);
            // Equal inner text means the whole subtree already matches, so the per-node merge is
            // skipped.
            if (destKind != null && srcKind.InnerText != destKind.InnerText)
            {
                // Writes the job's values into the printer node's children.
                warning = CompareAndSetXmlSubNodes(ref srcKind, destKind);
                if (warning.IsError)
                {
                    return warning;
                }
                // The changed node is removed and then appended again, which moves it to the end
                // of the Extra node.
                if (!XmlTool.DeleteXmlNode(rootPE, node))
                {
                    return QuarorioResultFactory.GetErrorFromException(new AccessViolationException("Unable to delete xml node"));
                }
                XmlTool.AppendXmlNode(rootPE, srcKind);
            }
            // Success or the combined warnings from the subnode merge.
            return warning;
        }

        /// <summary>
        /// Walks only the children of nodeA, the printer side, and copies differing leaf texts from
        /// same-named children of nodeB, the job side. Children that exist only in the job are
        /// never added.
        /// </summary>
        private static IQuarorioResult CompareAndSetXmlSubNodes(ref XmlNode nodeA, XmlNode nodeB)
        {
            IQuarorioResult warning = QuarorioResultFactory.GetSuccess();

            // A null node on either side means nothing to compare.
            if (nodeA == null || nodeB == null)
            {
                return warning;
            }

            XmlNode currentSrcNode = nodeA.FirstChild;
            while (currentSrcNode != null)
            {
                string name = currentSrcNode.Name;
                // Matches by element name within nodeB. For repeated names, which sibling
                // GetXmlNode returns decides the match.
                XmlNode destNode = XmlTool.GetXmlNode(nodeB, name);
                // A printer setting the job lacks keeps its printer value and adds a "Missing xml
                // node" warning with its path.
                if (destNode == null)
                {
                    IQuarorioResult nodeWarning = QuarorioResultFactory.GetCustomWarning("Missing xml node: " + XmlTool.GetNodePath(currentSrcNode));
                    warning = QuarorioResultFactory.CombineAndCorrectResult(warning, nodeWarning, Resources.Error_CreateXmlJob);
                    currentSrcNode = currentSrcNode.NextSibling;
                    continue;
                }

                // A child whose first child has children of its own, such as A holding B with
                // text, is a container and is merged recursively. A plain text element is treated
                // as a leaf.
                if (currentSrcNode.FirstChild != null && currentSrcNode.FirstChild.HasChildNodes)
                {
                    // Recursion returns errors at once; warnings are merged in and the walk moves
                    // to the next sibling.
                    var result = CompareAndSetXmlSubNodes(ref currentSrcNode, destNode);
                    if (result.IsError)
                    {
                        return result;
                    }
                    else
                    {
                        warning = QuarorioResultFactory.CombineAndCorrectResult(warning, result, Resources.Error_CreateXmlJob);
                        currentSrcNode = currentSrcNode.NextSibling;
                        continue;
                    }
                }

                // Identical values are left untouched.
                if (destNode.InnerText == currentSrcNode.InnerText)
                {
                    currentSrcNode = currentSrcNode.NextSibling;
                    continue;
                }

                // Overwrites the printer's value with the job's text. A failed write stops the
                // merge with an error that names the node path.
                if (!XmlTool.WriteXmlNode(nodeA, name, destNode.InnerText))
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Failed to write xml node: " + XmlTool.GetNodePath(currentSrcNode)));
                }
                currentSrcNode = currentSrcNode.NextSibling;
            }
            return warning;
        }


        #endregion

        /// <summary>
        /// Converts the stored PrinterAdvanced XML to the database node names and writes it back
        /// onto the job, ready for the borderless edit.
        /// </summary>
        private static void UpgradeJobPrinterAdvanced(IJob iJob)
        {
            string printerAdvanced = PrinterXmlProcessor.TransformXmlOnLoad(iJob.ColorProcess.PrinterAdvanced);
            iJob.ColorProcess.PrinterAdvanced = printerAdvanced;
        }

        /// <summary>
        /// Derives the job offsets from the paper margins and marks the left and top edges as
        /// borderless independently. Both offsets are 0 when the method returns false.
        /// </summary>
        private static bool ApplyBorderlessAndOrientationToJobPrinterAdvanced(IJob iJob, out double jobOffsetX, out double jobOffsetY)
        {
            jobOffsetX = 0;
            jobOffsetY = 0;

            if (iJob == null)
            {
                return false;
            }

            bool borderless = false;
            bool topBorderless = false;
            IJobPaperSettings jobPS = iJob.PaperSettings;
            // Inside the printable area, the offset is the extra margin. For example, a left
            // margin of 5 with a printer margin of 3 gives 2.
            if (jobPS.LeftMargin >= jobPS.PrinterLeftMargin)
            {
                jobOffsetX = jobPS.LeftMargin - jobPS.PrinterLeftMargin;
            }
            else
            {
                // Below the printer margin, the edge is borderless and the offset is the size of
                // the borderless margin plus the job margin. For example, a borderless margin of
                // -2 and a margin of 0 give 2.
                jobOffsetX = Math.Abs(jobPS.BorderlessLeftMargin) + jobPS.LeftMargin;
                borderless = true;
            }

            if (jobPS.TopMargin >= jobPS.PrinterTopMargin)
            {
                jobOffsetY = jobPS.TopMargin - jobPS.PrinterTopMargin;
            }
            else
            {
                // Top edge, same rule as the left edge, tracked in its own flag.
                jobOffsetY = Math.Abs(jobPS.BorderlessTopMargin) + jobPS.TopMargin;
                topBorderless = true;
            }

            string advPrinterSetting = iJob.ColorProcess.PrinterAdvanced;
            // Writes the orientation and both borderless flags into the PrinterAdvanced XML. On
            // failure, the job's string stays unchanged.
            if (!PrinterDbUtilLight.SetOrientationAndBorderless(jobPS.PaperOrientation.ToString(), borderless, topBorderless, ref advPrinterSetting))
            {
                return false;
            }

            // The edited string goes back onto the job, where ApplyPrinterJobSettings reads it
            // later.
            iJob.ColorProcess.PrinterAdvanced = advPrinterSetting;
            return true;
        }

        /// <summary>
        /// Adds calibration and printer entries to the label list. None of them gets a strip index,
        /// so all keep -1.
        /// </summary>
        private static void MakeCaliLabelInfo(IDbReadonly selector, IJob iJob,
            List<LabelInfo> labelList, Guid calicontainerDetailID, string printerInfoXml)
        {
            string characterset;
            // Without a calibration container, the job's own calibration string is used; otherwise
            // the printer's set for that container is used.
            if (iJob.ColorProcess.CaliContainerID == Guid.Empty)
            {
                characterset = iJob.ColorProcess.Calibration;
            }
            else
            {
                characterset = CaliDbHelper.GetPrinterCaliSet(selector, iJob.ColorProcess.CaliContainerID);
            }

            // This entry is added even when the calibration text is empty.
            LabelInfo readCharset = new LabelInfo(LabelContentType.CalibratonDataSet, 
                LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, false);
            readCharset.Details.Add(new LabelInfo.LabelInfoDet(characterset));
            labelList.Add(readCharset);

            if (iJob.ColorProcess.CaliContainerID != Guid.Empty)
            {
                var tuple = ExtraDAL.GetCaliFromPrinterAndCaliContainer(selector.Adaption, iJob.Printer, iJob.ColorProcess.CaliContainerID);
                var dbReadCali = selector.Select(tuple);
                if (dbReadCali != null && dbReadCali.Tables[0].Rows.Count > 0)
                {
                    IDbField2Model c = selector.Adaption.FieldCast.Item1;

                    // The calibration row's Properties column is XML holding the last calibration
                    // date.
                    string properties = c.Cast<string>(dbReadCali.Tables[0].Rows[0]["Properties"]);
                    if (!string.IsNullOrEmpty(properties))
                    {
                        var calibrateDoc = new XmlDocument();
                        calibrateDoc.LoadXml(properties);
                        string lastCalibrationDate = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(calibrateDoc.DocumentElement, nameof(PrinterCali.LastCalibrationDate));
                        try
                        {
                            // When the date cannot be converted, the raw text from the XML is
                            // kept.
                            lastCalibrationDate = new LabelDateConverter().ConvertDate(lastCalibrationDate);
                        }
                        catch (Exception)
                        {
                        }

                        LabelInfo lastCalibrationDateLabelInfo = new LabelInfo(LabelContentType.LastCalibrationDate, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, false);
                        lastCalibrationDateLabelInfo.Details.Add(new LabelInfo.LabelInfoDet(lastCalibrationDate));
                        labelList.Add(lastCalibrationDateLabelInfo);
                    }
                }
            }
            // The description entry is added only when the container has a non-empty description.
            if (iJob.ColorProcess.CaliContainerID != Guid.Empty)
            {
                string description = CaliDbHelper.GetCalibrationDescriptionForLabel(selector, iJob.ColorProcess.CaliContainerID);
                if (!string.IsNullOrEmpty(description))
                {
                    LabelInfo caliInfo = new LabelInfo(LabelContentType.CalibrationDescription, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, false);
                    caliInfo.Details.Add(new LabelInfo.LabelInfoDet(description));
                    labelList.Add(caliInfo);
                }
            }
            // The binding description depends on the binding ID, not the container ID.
            if (iJob.ColorProcess.CaliContainerBindingID != Guid.Empty)
            {
                string description = CaliDbHelper.GetCaliBindingDescriptionForLabel(selector, iJob.ColorProcess.CaliContainerBindingID);
                if (!string.IsNullOrEmpty(description))
                {
                    LabelInfo bindingInfo = new LabelInfo(LabelContentType.CalibrationBindingDescription, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, false);
                    bindingInfo.Details.Add(new LabelInfo.LabelInfoDet(description));
                    labelList.Add(bindingInfo);
                }
            }
            if (iJob.ColorProcess.CaliContainerID != Guid.Empty)
            {
                string deltas = CaliDbHelper.GetMeasureDeltas(selector, iJob.Printer, calicontainerDetailID);
                // The delta text is cut to 64 characters; an 80-character string keeps its first
                // 64. The entry is added even when the text is empty.
                if (!string.IsNullOrEmpty(deltas) && deltas.Length > 64){
                    deltas = deltas.Substring(0, 64);
                }
                LabelInfo readIccProfileInfo = new LabelInfo(LabelContentType.MaximumMeasuredDelta,
                    LabelGroupType.CalibrationInformation, LabelCategoryType.ColorProcess, false);
                readIccProfileInfo.Details.Add(new LabelInfo.LabelInfoDet(deltas));
                labelList.Add(readIccProfileInfo);
            }
            // The printer ICC entry uses the job's PrinterICC string as it stands.
            if (!string.IsNullOrEmpty(iJob.ColorProcess.PrinterICC))
            {
                LabelInfo readIccProfileInfo = new LabelInfo(LabelContentType.PrinterIccProfileInfo,
                    LabelGroupType.CalibrationInformation, LabelCategoryType.ColorProcess, false);
                readIccProfileInfo.Details.Add(new LabelInfo.LabelInfoDet(iJob.ColorProcess.PrinterICC));
                labelList.Add(readIccProfileInfo);
            }
            if (!string.IsNullOrEmpty(printerInfoXml))
            {
                string printerName;
                string printerKind;
                // Name and type come from the installed-printer fragment extracted in GetJobXml,
                // and each is added only when not empty.
                JobDbUtil.ExtractPrinterNameAndType(printerInfoXml, out printerName, out printerKind);
                if (!string.IsNullOrEmpty(printerName))
                {
                    LabelInfo printerNameLabel = new LabelInfo(LabelContentType.PrinterName, LabelGroupType.Printer, LabelCategoryType.NotSpecified, false);
                    printerNameLabel.Details.Add(new LabelInfo.LabelInfoDet(printerName));
                    labelList.Add(printerNameLabel);
                }
                if (!string.IsNullOrEmpty(printerKind))
                {
                    LabelInfo  printerTypeLabel = new LabelInfo(LabelContentType.PrinterType, LabelGroupType.Printer, LabelCategoryType.NotSpecified, false);
                    printerTypeLabel.Details.Add(new LabelInfo.LabelInfoDet(printerKind));
                    labelList.Add(printerTypeLabel);
                }
            }
        }

        /// <summary>
        /// Sets the default label info.
        /// </summary>
        /// <param name="labelList">The label list.</param>
        private static void SetDefaultLabelInfo(List<LabelInfo> labelList)
        {
            // Clearing first lets the same list be reseeded; afterwards it holds only these four
            // entries, each flagged for RefCount.
            labelList.Clear();
            labelList.Add(new LabelInfo(LabelContentType.StandardName, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, true));
            labelList.Add(new LabelInfo(LabelContentType.StandardInfo, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, true));
            labelList.Add(new LabelInfo(LabelContentType.StandardSymbol, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, true));
            labelList.Add(new LabelInfo(LabelContentType.BackLabelText, LabelGroupType.CalibrationInformation, LabelCategoryType.NotSpecified, true));
        }

        /// <summary>
        /// Returns the first entry with that content type, or null. Callers that leave out the null
        /// check rely on the list having been seeded by SetDefaultLabelInfo.
        /// </summary>
        private static LabelInfo GetLabelInfo(LabelContentType content, List<LabelInfo> labelList)
        {
            foreach (LabelInfo info in labelList)
            {
                if (info._content == content)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the collected label entries as one AdditionalLabelInfo fragment: per entry its
        /// content, group and category type and its texts, each with the job strip it belongs to
        /// (-1: the whole job). A job without a label design gets no fragment.
        /// </summary>
        private static IQuarorioResult MakeAdditionalLabelInfoNode(IDbReadonly selector, IPathTranslate pathTranslator, List<LabelInfo> labelList,
            ref string additionalLabelInfo, LabelDesignVersion labelDesignVersion)
        {
            if (labelDesignVersion == LabelDesignVersion.Unknown)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            using (XmlTextWriterString writer = new XmlTextWriterString())
            {
                writer.WriteStartElement("AdditionalLabelInfo");
                writer.WriteElementString("LabelDesignVersion", labelDesignVersion.ToString());
                foreach (LabelInfo info in labelList)
                {
                    // Seeded entries that no image or strip filled stay out of the output.
                    if (info.Details.Count == 0)
                    {
                        continue;
                    }
                    writer.WriteStartElement("LabelInfo");
                    writer.WriteElementString("LabelContentType", info._content.ToString());
                    writer.WriteElementString("LabelGroupType", info._group.ToString());
                    writer.WriteElementString("LabelCategoryType", info._category.ToString());
                    // The flag is written as "true" or "false".
                    writer.WriteElementString("RefCount", XmlConvert.ToString(info._refCount));
                    foreach (LabelInfo.LabelInfoDet detail in info.Details)
                    {
                        writer.WriteStartElement("Detail");
                        writer.WriteElementString("Text", detail._text ?? string.Empty);
                        // -1 unless a strip index was set on the detail.
                        writer.WriteElementString("StripIndex", XmlConvert.ToString(detail.StripIndex));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Close();
                additionalLabelInfo = writer.GetXml();
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Extracts the type of the proof.
        /// </summary>
        /// <param name="selector">The database selector.</param>
        /// <param name="unitHlp">The unit helper.</param>
        /// <param name="jobID">The job identifier.</param>
        /// <returns>
        /// The type of the proof.
        /// </returns>
        private static int ExtractProofType(IDbReadonly selector, DbUnit unitHlp, Guid jobID)
        {
            // Default proof type when the frames cannot be read or no image frame exists.
            int proofType = 1;

            List<IFrame> frames;
            // Reads the frames anew from the database, independent of the frames loaded in
            // WriteFrameNodes.
            IQuarorioResult result = FrameDbUtil.ReadFramesOfJob(selector, unitHlp, jobID, out frames);
            if (!result.Succeeded)
            {
                return proofType;
            }

            foreach (var frame in frames)
            {
                var frameType = FrameUtil.GetFrameType(frame);
                if (FrameType.ImageFrame != frameType)
                {
                    continue;
                }

                // The first image frame in the order returned decides the proof type for the whole
                // job.
                IImage iImage = GetIImageFromFrame(frame);
                proofType = iImage.ColorProcess.ProofType;
                break;
            }

            return proofType;
        }

        #region [Frame XML creation]

        /// <summary>
        /// Writes the frames of the job.
        /// </summary>
        /// <param name="iJob">The job.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="pageXmlImgPart"></param>
        /// <param name="jobWidth"></param>
        /// <param name="jobHeight"></param>
        private static IQuarorioResult WriteFrameNodes(IDbReadonly selector, IPathTranslate pathTranslator, DbUnit unitHlp, IJobProtocol jobProtocoler, IJob iJob, double jobOffsetX, double jobOffsetY, XmlTextWriterString writer, List<LabelInfo> labelList,
            Guid calicontainerDetailID, PrinterInternalMeasurementDeviceConstraints measureConstraintsForJob, 
            out string pageXmlImgPart, out double jobWidth, out double jobHeight, out LabelDesignVersion labelDesignVersion,
            out List<IFrame> frames)
        {
            // All outputs get defaults first, so early error returns still leave them assigned.
            labelDesignVersion = LabelDesignVersion.Unknown;
            pageXmlImgPart = string.Empty;
            jobWidth = 0;
            jobHeight = 0;

            // One accessor serves every frame-XML request in this method.
            IJobTreeAccessor jobAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            // A separate seeded list for job strips. Their label texts go here with their strip
            // index, and the matching loop at the end uses it to give image texts that same index.
            List<LabelInfo> jobStrips = new List<LabelInfo>();
            SetDefaultLabelInfo(jobStrips);
            // Counts only job-strip frames in frame order, and rises only after a strip is
            // written.
            int jobStripIndex = 0;
            IFrame labelFrame = null;

            // Distinct standard detail IDs of the first image in each frame. More than one
            // disables the standard elements on the job label.
            var standardDetails = new List<Guid>();

            // The frames list is returned to the caller, so the conversions and offsets applied
            // below are what MeasureJob sees.
            var readFrameResult = FrameDbUtil.ReadFramesOfJob(selector, unitHlp, iJob.ID, out frames);
            if (!readFrameResult.Succeeded)
            {
                return readFrameResult;
            }
            foreach (IFrame frame in frames)
            {
                IFrame iFrame = frame;
                // Converted before the standard is collected and the layout is read.
                DbJobToPrintJobConverter.ConvertFrame(selector, iJob, iFrame);
                CollectImageStandards(iFrame, standardDetails);

                // Every frame is moved by the job offset from the paper margins. The positions
                // computed later for measuring and strips already include this shift.
                iFrame.Layout.OffsetX += jobOffsetX;
                iFrame.Layout.OffsetY += jobOffsetY;

                LengthUnit targetUnitType = unitHlp.GetUnitEntry(iFrame.Layout.UnitID).LengthSign;
                // The extent is size plus CTM translation, converted from the frame unit to mm.
                // For example, 8 inch wide with a4 of 0.5 gives 215.9 mm. It is read before the
                // geometry split below may change the frame.
                double w = UnitConverter.Convert(iFrame.Layout.Width + iFrame.Layout.GetCTM().a4, targetUnitType, LengthUnit.mm);
                double h = UnitConverter.Convert(iFrame.Layout.Height + iFrame.Layout.GetCTM().a5, targetUnitType, LengthUnit.mm);
                jobWidth = Math.Max(jobWidth, w);
                jobHeight = Math.Max(jobHeight, h);
                // The frame is passed by ref, so the splitter may replace it. The later frame XML
                // is taken from the result.
                var modificationResultOfFramePositionForPrintChain = FrameGeometryTransformationSplitter.ModifyImageGeometricTransformationParamsForPrintChain(ref iFrame);
                if (!modificationResultOfFramePositionForPrintChain.Succeeded)
                {
                    return modificationResultOfFramePositionForPrintChain;
                }
                string jobString = string.Empty;
                // Frame XML is generated from the converted, offset and split frame.
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult readFrameXmlResult = jobAccessor.GetFrameXml(iFrame, iJob.ID, out jobString);
                if (!readFrameXmlResult.Succeeded)
                {
                    return readFrameXmlResult;
                }                
                string readFrameXml = jobString;

                FrameType frameType = FrameUtil.GetFrameType(iFrame);
                // Offsets in the writers below are converted from the job layout unit.
                LengthUnit lengthUnitDomainValue = unitHlp.GetUnitEntry(iJob.Layout.UnitID).LengthSign;
                // Default for the out value; the writer methods below overwrite it.
                LabelDesignVersion ldVersion = LabelDesignVersion.V3;
                switch (frameType)
                {
                    // Image frames add their label texts to labelList with index -1 and append one
                    // ImageRef to the page fragment.
                    case FrameType.ImageFrame:
                        readFrameResult = WriteImageFromFrame(selector, pathTranslator, jobProtocoler, iFrame.ID, iFrame, writer, readFrameXml, labelList, iJob.Printer, calicontainerDetailID, measureConstraintsForJob, iJob.ID, lengthUnitDomainValue, iJob.PaperTintSimulation, iJob.ColorProcess.PaperTypeID, ref pageXmlImgPart, out ldVersion);
                        if (!readFrameResult.Succeeded)
                        {
                            return readFrameResult;
                        }
                        break;
                    case FrameType.JobStripFrame:
                        // Job strips add their label texts to jobStrips under the current strip
                        // index.
                        readFrameResult = WriteJobStripFromFrame(selector, pathTranslator, iFrame, writer, readFrameXml, jobStrips, jobStripIndex, iJob.Printer, calicontainerDetailID, measureConstraintsForJob, jobProtocoler, iJob.ID, lengthUnitDomainValue, iJob.PaperTintSimulation, iJob.ColorProcess.PaperTypeID, out ldVersion);
                        if (!readFrameResult.Succeeded)
                        {
                            return readFrameResult;
                        }
                        jobStripIndex++;
                        break;
                    case FrameType.JobLabelFrame:
                        // A label frame is not written here. The last one found is written after
                        // the loop so its standard elements can be switched by the final image
                        // count.
                        labelFrame = iFrame;
                        break;
                    // Any other frame type aborts the whole job.
                    case FrameType.Unknown:
                    default:
                        return QuarorioResultFactory.GetErrorFromException(new NotImplementedException("No valid frame type"));
                }
                labelDesignVersion = LabelDesignVersion.Unknown;
            }

            //Write the JobLabel from labelFrame
            if (labelFrame != null)
            {
                // The label frame's first child must be the label.
                ILabel readLabel = ((ILabel)labelFrame.ReadOnlyChildsList[0]);
                // The Databaselabelview offers this capability to enable/disable the standard elements,
                // as long as a single job is printed. But as soon as more than one job is sent to a printer,
                // correct information by job is critical, so switch off the standard elements.
                if (standardDetails.Count > 1)
                {
                    // Turns off the standard name, symbol and info elements. That text could
                    // belong to only one of the job's standards.
                    foreach (ILabelElement element in readLabel.LabelElement)
                    {
                        if (element.ContentType == LabelContentType.StandardName)
                        {
                            element.Enabled = false;
                        }
                        if (element.ContentType == LabelContentType.StandardSymbol)
                        {
                            element.Enabled = false;
                        }
                        if (element.ContentType == LabelContentType.StandardInfo)
                        {
                            element.Enabled = false;
                        }
                    }
                }
                // The template version text is always switched off on the job label.
                var versionElement = readLabel.LabelElement.FirstOrDefault(x => x.ContentType == LabelContentType.TemplateVersionText);
                if (versionElement != null)
                {
                    versionElement.Enabled = false;
                }
                string frameXml;
                // Frame XML is regenerated after the element flags change, so the disabled
                // elements show in the output.
                readFrameResult = jobAccessor.GetFrameXml(labelFrame, iJob.ID, out frameXml);
                if (!readFrameResult.Succeeded)
                {
                    return readFrameResult;
                }
                readFrameResult = WriteJobLabelFromFrame( writer, frameXml);
                if (!readFrameResult.Succeeded)
                {
                    return readFrameResult;
                }
            }

            // Gives an image's label text the index of a job strip when that strip produced the
            // same text for the same content type. Example: a strip 0 and an image with the same
            // standard name give the image's detail StripIndex 0. Texts without a match keep -1.
            foreach (LabelInfo xLabelInfo in labelList)
            {
                LabelInfo yLabelInfo = GetLabelInfo(xLabelInfo._content, jobStrips);
                foreach (LabelInfo.LabelInfoDet labelInfoDet in xLabelInfo.Details)
                {
                    // Content types in labelList at this point are the four seeded ones that
                    // jobStrips also holds, so the lookup finds an entry.
                    int index = GetJobStripIndex(yLabelInfo, labelInfoDet._text);
                    if (index >= 0)
                    {
                        labelInfoDet.StripIndex = index;
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only the first ImageDef child of a frame counts, and an ID is added once. Two frames
        /// with the same standard give a count of 1.
        /// </summary>
        private static void CollectImageStandards(IFrame frame, List<Guid> standardDetailCollection)
        {
            if (frame == null)
            {
                return;
            }
            foreach (IJobElement element in frame.ReadOnlyChildsList)
            {
                ImageDef image = element as ImageDef;
                if (image != null)
                {
                    // Both branches stop after the first image; the check only prevents
                    // duplicates.
                    if (standardDetailCollection.Contains(image.ColorProcess.StandardDetailID))
                    {
                        break;
                    }
                    standardDetailCollection.Add(image.ColorProcess.StandardDetailID);
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the index of the job strip.
        /// </summary>
        /// <param name="readInfo">Name of the read.</param>
        /// <param name="infoText">The info text.</param>
        /// <returns></returns>
        private static int GetJobStripIndex(LabelInfo readInfo, string infoText)
        {
            // Exact, case-sensitive text match. The first matching detail's index wins, and -1
            // means no match.
            foreach (LabelInfo.LabelInfoDet labelInfoDet in readInfo.Details)
            {
                if (labelInfoDet._text == infoText)
                {
                    return labelInfoDet.StripIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Writes the job strip.
        /// </summary>
        /// <param name="iFrame">The bit frame.</param>
        private static IQuarorioResult WriteJobStripFromFrame(IDbReadonly selector, IPathTranslate pathTranslator, IFrame iFrame,
            XmlTextWriterString writer, string frameXml, List<LabelInfo> jobStripList, int jobStripIndex, Guid printerID,
            Guid calicontainerDetailID, PrinterInternalMeasurementDeviceConstraints measureConstraints,
            IJobProtocol jobProtocoler, Guid jobID, LengthUnit lengthUnitDomain, bool paperTintSimulation, Guid paperTypeID,
            out LabelDesignVersion labelDesignVersion)
        {
            // Default for the out value; nothing in this method assigns another.
            labelDesignVersion = LabelDesignVersion.Unknown;
            // Opens the JobStrip element that the success path closes at the end.
            writer.WriteStartElement("JobStrip");

            string jobStripXml;
            // Without JobStrip sub-XML, only the label, frame and background parts below are
            // written.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "JobStrip", out jobStripXml);
            if (!string.IsNullOrEmpty(jobStripXml))
            {

                // Get Job Strip ID and Type
                var jobStripDoc = new XmlDocument();
                jobStripDoc.LoadXml(jobStripXml);
                // The strip ID must parse as a GUID; a bad or missing value throws to the caller's
                // handler.
                Guid jobStripID = XmlConvert.ToGuid(QUARORIO.Tools.XML.XmlTool.ReadXmlNode(jobStripDoc.DocumentElement, "ID"));

                // Read Position from iFrame
                double jobStripOffsetX = -1.0;
                // -1 marks an unknown position when the strip isn't a child of this frame.
                // MakeMeasureNode rejects negative offsets, so no measure node is written then.
                double jobStripOffsetY = -1.0;
                // The frame's offset already includes the job offset, so adding the strip's offset
                // gives its position on the page.
                IJobStrip iJobStrip = GetIJobStripFromFrame(iFrame, jobStripID);
                if (iJobStrip != null)
                {
                    jobStripOffsetX = iFrame.Layout.OffsetX + iJobStrip.Layout.OffsetX;
                    jobStripOffsetY = iFrame.Layout.OffsetY + iJobStrip.Layout.OffsetY;
                }

                // check measure constraints for this job strip (Rule: Child within Parent)
                if (measureConstraints != null && iJobStrip != null && iJobStrip.Active && iJobStrip.MeasureInternal)
                {
                    bool rightWedgePosInvalid = false;
                    // The checked right edge is the strip's X position plus the frame's Right,
                    // converted into the unit of the device limits.
                    double proofStripRightPos = UnitConverter.Convert(jobStripOffsetX + iFrame.Layout.Right, lengthUnitDomain, measureConstraints.ProofJobLimits.Unit);
                    if (!measureConstraints.IsProofStripRightPositionAllowed(proofStripRightPos))
                    {
                        rightWedgePosInvalid = true;
                    }

                    // The check only stops the strip when a protocol is given. Without one, the
                    // strip is written even if its position is not allowed.
                    if (jobProtocoler != null)
                    {
                        if (rightWedgePosInvalid)
                        {
                            IQuarorioResult validationResult = QuarorioResultFactory.GetCustomWarning(string.Format("{0}", "Jobs Wedge might not be measured by Printers Measurement Device."));
                            // The protocol entry is stored in its own transaction before the
                            // warning result is returned.
                            jobProtocoler.SetJobProtocolEntryAsSeparateTransaction(jobID, validationResult, DateTime.Now);
                            return QuarorioResultFactory.GetCustomWarning(Resources.JobProtocolValidationMediaWedgeCouldNotMeasured);
                        }
                    }
                }

                string resultJobStrip;
                // Job strips are always treated as full strips here, so their file path is
                // resolved.
                IQuarorioResult stripResult = GetStripForXMLJob(selector, pathTranslator, jobStripXml, jobStripOffsetX, jobStripOffsetY, false, iJobStrip, out resultJobStrip, lengthUnitDomain);
                if (!stripResult.Succeeded)
                {
                    return stripResult;
                }

                // Only the raw Strip fragment goes in here. Standard, label and channel data
                // follow inside the same JobStrip element.
                writer.WriteRaw(resultJobStrip);

                // A missing or unknown processing type throws and ends the job through the
                // caller's handler.
                StripProcessingType stripProcessingType = (StripProcessingType)Enum.Parse(typeof(StripProcessingType), QUARORIO.Tools.XML.XmlTool.ReadXmlNode(jobStripDoc.DocumentElement, "TypeOfStripProcessing"));
                writer.WriteElementString("CalicontainerDetailID", calicontainerDetailID.ToString());
                writer.WriteElementString("CalicontainerName", CaliDbHelper.GetCalibrationDetailName(selector, calicontainerDetailID));
                // Only the two color-process types carry standard, label info and channel data.
                if (stripProcessingType == StripProcessingType.ColorProcess
                    || stripProcessingType == StripProcessingType.ColorProcessWithIndexChannel)
                {

                    string stdProcXml = QUARORIO.Tools.XML.XmlTool.GetXmlNodeString(jobStripDoc.DocumentElement, "ColorProcessStandard");
                    if (!string.IsNullOrEmpty(stdProcXml))
                    {
                        writer.WriteRaw(stdProcXml);

                        // A fragment that does not deserialize to a color-process standard ends
                        // the job with an error.
                        IColorProcessStandard stdProcess = (IColorProcessStandard)GenericXmlTypeClassSerializer.LoadXmlFromString(stdProcXml);

                        if (stdProcess == null)
                        {
                            return QuarorioResultFactory.GetErrorFromException(new MissingFieldException());
                        }

                        // The back-label marketing text is written only for QUARORIO paper with a
                        // QUARORIO calibration.
                        bool isQUARORIOQuality = IsQUARORIOQuality(selector, calicontainerDetailID, paperTypeID);
                        string bDesc = Resources.BackLabelEntryText;
                        if(!isQUARORIOQuality)
                        {
                            bDesc = string.Empty;
                        }
                        // The standard ID comes from the strip's standard detail. Guid.Empty and
                        // an empty name are written when the detail is unknown.
                        Guid standardID = GetStandardID(selector, stdProcess.StandardDetailID);
                        writer.WriteElementString("StandardID", standardID.ToString());
                        writer.WriteElementString("StandardName", GetStandardName(selector, standardID));
                        writer.WriteElementString("PCILabelMarketingText", bDesc);
                        writer.WriteElementString("IsQUARORIOQuality", isQUARORIOQuality.ToString().ToLower());
                        // Job strips always get an empty conformance level, unlike images.
                        writer.WriteElementString("PCIConformanceLevelString", string.Empty);

                        // Strip label texts go into jobStrips with this strip's index, not into
                        // the shared label list.
                        IQuarorioResult readLabelInfo = GetLabelInformationFromColorProcess(selector, pathTranslator, stdProcess, jobStripList, jobStripIndex, printerID, calicontainerDetailID, paperTintSimulation);
                        if (!readLabelInfo.Succeeded)
                        {
                            return readLabelInfo;
                        }
                    }

                    // Channels come from the job-strip object, and the IndexChannel node follows
                    // them when present.
                    XmlNode indexChannel = QUARORIO.Tools.XML.XmlTool.GetXmlNode(jobStripDoc.DocumentElement, "IndexChannel");
                    ImageTreeXml.WriteChannelsForJobStrips(writer, iJobStrip);
                    if (indexChannel != null)
                    {
                        writer.WriteRaw(indexChannel.OuterXml);
                    }
                }
            }

            string xmlLabel;
            // The label's customer logo is switched off before writing, as for images and the job
            // label.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Label", out xmlLabel);
            if (!string.IsNullOrEmpty(xmlLabel))
            {
                xmlLabel = DisableCustomerLogo(xmlLabel);
                writer.WriteRaw(xmlLabel);
            }
            
            string xmlFrame;
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Frame", out xmlFrame);
            if (!string.IsNullOrEmpty(xmlFrame))
            {
                writer.WriteRaw(xmlFrame);
            }

            string backgroundChannels;
            // Background channels come from the JobStrip sub-XML and are empty when it is missing.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(jobStripXml, "BackgroundChannels", out backgroundChannels);
            if (!string.IsNullOrEmpty(backgroundChannels))
            {
                writer.WriteRaw(backgroundChannels);
            }

            writer.WriteEndElement();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The job label has no standard or channel data: only its label, with the customer logo
        /// switched off, and its frame sub-XML.
        /// </summary>
        private static IQuarorioResult WriteJobLabelFromFrame(XmlTextWriterString writer, string frameXml)
        {
            writer.WriteStartElement("JobLabel");

            string xmlLabel;
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Label", out xmlLabel);
            if (!string.IsNullOrEmpty(xmlLabel))
            {
                xmlLabel = DisableCustomerLogo(xmlLabel);
                writer.WriteRaw(xmlLabel);
            }

            string xmlFrame;
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Frame", out xmlFrame);
            if (!string.IsNullOrEmpty(xmlFrame))
            {
                writer.WriteRaw(xmlFrame);
            }
            writer.WriteEndElement();
            return QuarorioResultFactory.GetSuccess();
        }

        private static string GetConformanceLevelString(IImage image, bool hasV2Strip)
        {
            // The resource text is kept unless the image has a flagged channel outside the four
            // process names and the frame has no V2 strip.
            string PCIConformanceLevelString = Resources.PCIConformanceLevel;
            bool hasNotGMGMIC = false;
            foreach (var ch in image.Channels)
            {
                // A channel flagged as Multi ICC whose name is not one of "Multi ICC: Cyan",
                // Magenta, Yellow or Black (any case) counts. "Multi ICC: Orange" would.
                if (ch.ColorDefinition.ChannelColor == ChannelType.MultiICCFlag && !ch.ChannelName.Equals("Multi ICC: Cyan", StringComparison.OrdinalIgnoreCase)
                    && !ch.ChannelName.Equals("Multi ICC: Magenta", StringComparison.OrdinalIgnoreCase)
                    && !ch.ChannelName.Equals("Multi ICC: Yellow", StringComparison.OrdinalIgnoreCase)
                    && !ch.ChannelName.Equals("Multi ICC: Black", StringComparison.OrdinalIgnoreCase))
                {
                    hasNotGMGMIC = true;
                    break;
                }
            }
            // A V2 spot-color strip in the same frame keeps the text even then.
            if (hasNotGMGMIC && !hasV2Strip)
            {
                PCIConformanceLevelString =  string.Empty;
            }
            return PCIConformanceLevelString;
        }

        /// <summary>
        /// Writes the image of a frame.
        /// </summary>
        /// <param name="pageXmlImgPart">
        /// </param>
        private static IQuarorioResult WriteImageFromFrame(IDbReadonly selector, IPathTranslate pathTranslator, IJobProtocol jobProtocoler, 
            Guid imgID, IFrame iFrame, XmlTextWriterString writer, string frameXml, List<LabelInfo> labelList, Guid printerID,
            Guid calicontainerDetailID, PrinterInternalMeasurementDeviceConstraints measureConstraints, Guid jobID,
            LengthUnit lengthUnitDomain, bool paperTintSimulation, Guid paperTypeID, ref string pageXmlImgPart, out LabelDesignVersion labelDesignVersion)
        {
            // Default for the out value; nothing in this method assigns another.
            labelDesignVersion = LabelDesignVersion.Unknown;
            IImage iImage = GetIImageFromFrame(iFrame);
            // Checked on the frame's strips before the channels are reflagged further down.
            var hasV2Strip = FrameHasSpotColorV2Strip(iFrame);

            if (iImage == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image not found"));
            }

            // Label texts are gathered before anything is written, so a failure here leaves no
            // partial Images node. The index -1 marks them as belonging to the whole job.
            IQuarorioResult readLabelInfo = GetLabelInformationFromColorProcess(selector, pathTranslator, iImage.ColorProcess,
                labelList, -1, printerID, calicontainerDetailID, paperTintSimulation);
            if (!readLabelInfo.Succeeded)
            {
                return readLabelInfo;
            }

            // The Images element holds everything for this image and is closed after the PDF/X
            // data.
            writer.WriteStartElement("Images");
            writer.WriteElementString("idImage", imgID.ToString());
            writer.WriteElementString("CalicontainerDetailID", calicontainerDetailID.ToString());
            writer.WriteElementString("CalicontainerName", CaliDbHelper.GetCalibrationDetailName(selector, calicontainerDetailID));
            Guid stdID = GetStandardID(selector, iImage.ColorProcess.StandardDetailID);

            // An MX standard with a detail ID is refused when its MXN data counts as an obsolete
            // open-color version.
            if (iImage.ColorProcess.TypeOfStandardDefinition == StandardType.MX && !iImage.ColorProcess.StandardDetailID.Equals(Guid.Empty))
            {
                if (IsObsoleteOpenColorStandard(selector, iImage.ColorProcess.StandardDetailID))
                {
                    return QuarorioResultFactory.GetCustomError(Resources.ErrMsg_UnsupportedOpenColorStandardVersion);
                }
            }

            // Same quality rule as for job strips: the marketing text only for QUARORIO paper and
            // calibration.
            bool isQUARORIOQuality = IsQUARORIOQuality(selector, calicontainerDetailID, paperTypeID);
            string bDesc = Resources.BackLabelEntryText;
            if(!isQUARORIOQuality)
            {
                bDesc = string.Empty;
            }
            writer.WriteElementString("StandardID", stdID.ToString());
            writer.WriteElementString("StandardName", GetStandardName(selector, stdID));
            writer.WriteElementString("PCILabelMarketingText", bDesc);
            writer.WriteElementString("IsQUARORIOQuality", isQUARORIOQuality.ToString().ToLower());
            // Runs before GetFilesAndChannelsSubXmls reflags the Multi ICC process channels, so it
            // sees the channel flags as loaded.
            string ccStr = GetConformanceLevelString(iImage, hasV2Strip);
            writer.WriteElementString("PCIConformanceLevelString", ccStr);

            // Records the detail-to-standard pair in the shared collection. A pair already saved
            // for this detail is kept.
            _standards.SaveStandard(iImage.ColorProcess.StandardDetailID, stdID);

            // Page position of the image: frame offset, which includes the job offset, plus the
            // image's own offset.
            double imgOffsetX = iFrame.Layout.OffsetX + iImage.Layout.OffsetX;
            double imgOffsetY = iFrame.Layout.OffsetY + iImage.Layout.OffsetY;

            if (iImage.MeasureInternal)
            {
                string measureNode;
                // Guid.Empty as database ID marks an image measure node. Negative positions
                // produce none.
                if (MakeMeasureNode(Guid.Empty, imgOffsetX, imgOffsetY, out measureNode, lengthUnitDomain, iImage))
                {
                    writer.WriteRaw(measureNode);
                }
            }

            // Writes the Files, Channels and BackgroundChannels parts of the image tree.
            readLabelInfo = GetFilesAndChannelsSubXmls(iImage, writer);
            if (!readLabelInfo.Succeeded)
            {
                return readLabelInfo;
            }
            string layoutXml;

            // The crop layout sub-XML is required. Without it the job fails.
            if (!QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "ImageDef|Layout|Crop", out layoutXml))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image layout"));
            }
            writer.WriteRaw(layoutXml);

            IJobElement ijobElement = iImage;
            if (ijobElement == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid job element"));
            }

            // Extanded Keywords
            bool testHL = iImage.Name.ToLower().EndsWith(QUARORIO.CPTypes.ImageTypes.FileExtension.Proof);
            int sCurrentPageNumber;
            // A non-numeric or empty page number parses as 0 and produces no pageParams. "3"
            // writes pageNo 3.
            int.TryParse(iImage.PageNumber, out sCurrentPageNumber);
            // Either a page number or a name ending in the proof extension opens additionalParams,
            // and each adds only its own part.
            if (sCurrentPageNumber > 0 | testHL)
            {
                writer.WriteStartElement("additionalParams");
                if (sCurrentPageNumber > 0)
                {
                    writer.WriteStartElement("pageParams");
                    writer.WriteElementString("pageNo", iImage.PageNumber);
                    writer.WriteEndElement();
                }
                if (testHL)
                {
                    writer.WriteStartElement("imageParams");
                    writer.WriteElementString("imageName", iImage.Name);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // Original image size in the layout unit, not converted to mm.
            writer.WriteStartElement("Size");
            writer.WriteElementString("width", XmlConvert.ToString(ijobElement.Layout.OrgWidth));
            writer.WriteElementString("height", XmlConvert.ToString(ijobElement.Layout.OrgHeight));
            writer.WriteEndElement();

            string iccSubXml;
            string mxSubXml;
            string mxnSubXml;
            // Any of the MX, ICC and MXN parts may be empty. Only an empty frame XML is an error.
            readLabelInfo = GetIccAndMxSubXmls(frameXml, out iccSubXml, out mxSubXml, out mxnSubXml);
            if (!readLabelInfo.Succeeded)
            {
                return readLabelInfo;
            }

            writer.WriteStartElement("ColorManagement");
            if (!string.IsNullOrEmpty(mxSubXml))
            {
                writer.WriteRaw(mxSubXml);
                // Checksums are written only with MX data and a standard detail. A detail without
                // MX data writes zeros, and unreadable values fail the job.
                if (iImage.ColorProcess.StandardDetailID != Guid.Empty)
                {
                    Guid standardDetailID = iImage.ColorProcess.StandardDetailID;
                    uint contoneChecksum, dotproofChecksum;
                    readLabelInfo = GetMxChecksums(selector, standardDetailID, out contoneChecksum, out dotproofChecksum);
                    if (!readLabelInfo.Succeeded)
                    {
                        return readLabelInfo;
                    }
                    
                    writer.WriteStartElement("ProfileChecksums");
                    writer.WriteElementString("ContoneChecksum", contoneChecksum.ToString());
                    writer.WriteElementString("DotProofChecksum", dotproofChecksum.ToString());
                    writer.WriteEndElement();
                }
            }
            if (!string.IsNullOrEmpty(iccSubXml))
            {
                writer.WriteRaw(iccSubXml);
            }
            if (!string.IsNullOrEmpty(mxnSubXml))
            {
                writer.WriteRaw(mxnSubXml);
            }

            // The image's proof type is written under this name inside ColorManagement.
            int proofStyle = iImage.ColorProcess.ProofType;
            writer.WriteElementString("DotProofFor1Bit", proofStyle.ToString());

            writer.WriteEndElement();

            string labelXml;
            // Label and frame parts are copied from the frame XML, with the customer logo switched
            // off.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Label", out labelXml);

            if (!string.IsNullOrEmpty(labelXml))
            {
                labelXml = DisableCustomerLogo(labelXml);
                writer.WriteRaw(labelXml);
            }

            string frameSubXml;
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Frame", out frameSubXml);
            if (!string.IsNullOrEmpty(frameSubXml))
            {
                writer.WriteRaw(frameSubXml);
            }

            string stripXml;
            // Walks the siblings from the first Strip node. Nodes without Enable read as disabled
            // and add nothing.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "Strips", out stripXml);
            if (!string.IsNullOrEmpty(stripXml))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(stripXml);
                XmlNode stripNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, "Strip");
                while (stripNode != null)
                {
                    string jobStrips;
                    // Errors stop the image; disabled strips return an empty fragment.
                    readLabelInfo = GetImageStripForXMLJob(selector, pathTranslator, jobProtocoler, iFrame, stripNode, measureConstraints, jobID, lengthUnitDomain, out jobStrips);
                    if (!readLabelInfo.Succeeded)
                    {
                        return readLabelInfo;
                    }
                    
                    if (!string.IsNullOrEmpty(jobStrips))
                    {
                        writer.WriteRaw(jobStrips);
                    }

                    stripNode = stripNode.NextSibling;
                }
            }

            string convertImageXml;

            // The CT conversion settings are copied without their ConvertImage wrapper, and only
            // when that node has children.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "ImageDef|ConvertImageCT|PreprocessForCommonUse|ConvertImage", out convertImageXml);

            if (!string.IsNullOrEmpty(convertImageXml))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(convertImageXml);

                var parentNode = xmlDoc.SelectSingleNode("ConvertImage");
                
                // When ripped image files exist, the conversion is marked as not in use so it is
                // not applied again.
                if ((iImage.RippedImg != null) && (iImage.RippedImg.FilePaths.Count > 0))
                {
                    var inUseNode = parentNode.SelectSingleNode("InUse");
                    
                    inUseNode.InnerText = "false";

                    parentNode.ReplaceChild(inUseNode, parentNode.SelectSingleNode("InUse"));
                }

                if (parentNode.ChildNodes.Count > 0)
                {
                    writer.WriteStartElement("ConvertImageCT");
                    writer.WriteRaw(parentNode.InnerXml);
                    writer.WriteEndElement();
                }
            }

            // Tells the print chain whether line-work data uses the CT color preprocessing.
            writer.WriteElementString("ConvertImageLWLikeCT", iImage.UseCTColorPreprocessForLW.ToString());

            // Same handling as the CT block, for the line-work conversion.
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "ImageDef|ConvertImageLW|PreprocessForCommonUse|ConvertImage", out convertImageXml);

            if (!string.IsNullOrEmpty(convertImageXml))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(convertImageXml);

                var parentNode = xmlDoc.SelectSingleNode("ConvertImage");

                if ((iImage.RippedImg != null) && (iImage.RippedImg.FilePaths.Count > 0))
                {
                    var inUseNode = parentNode.SelectSingleNode("InUse");

                    inUseNode.InnerText = "false";

                    parentNode.ReplaceChild(inUseNode, parentNode.SelectSingleNode("InUse"));
                }

                if (parentNode.ChildNodes.Count > 0)
                {
                    writer.WriteStartElement("ConvertImageLW");
                    writer.WriteRaw(parentNode.InnerXml);
                    writer.WriteEndElement();
                }
            }

            // Sharpness and PDF/X output intent are the last children of the Images node.
            WriteSharpnessParameters(writer, iImage);

            WritePDFXOutputIntent(writer, iImage);

            writer.WriteEndElement();

            // Builds the ImageRef for the Pages node in a separate writer, because Pages is
            // written after all frames.
            using (XmlTextWriterString writerInnerLocalVar = new XmlTextWriterString())
            {
                writerInnerLocalVar.WriteStartElement("ImageRef");
                writerInnerLocalVar.WriteElementString("idImage", imgID.ToString());
                // A null CTM means the matrices could not be read, which fails the image.
                string jobCTM = GetXmlJobCTM(ijobElement, iFrame);
                if (string.IsNullOrEmpty(jobCTM))
                {
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentException("JobElement Frame"));
                }
                writerInnerLocalVar.WriteRaw(jobCTM);
                writerInnerLocalVar.WriteEndElement();
                writerInnerLocalVar.Close();
                // Fragments are appended in frame order and written later under Pages.
                pageXmlImgPart = pageXmlImgPart + writerInnerLocalVar.GetXml();
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Switches off the first CustomerLogo element of a label. Without one, the input string is
        /// returned unchanged.
        /// </summary>
        private static string DisableCustomerLogo(string labelXml)
        {
            string result = labelXml;

            var doc = new XmlDocument();
            doc.LoadXml(labelXml);

            // Matches a LabelElement whose LabelType/ContentType text is exactly CustomerLogo.
            // Only the first match is changed.
            XmlNode node = doc.SelectSingleNode("/Label/LabelElements/LabelElement[LabelType/ContentType[text() = 'CustomerLogo']]");
            if (node != null)
            {
                XmlNode child = node.SelectSingleNode("Enable");
                if (child != null)
                {
                    child.InnerText = "false";
                }
                child = node.SelectSingleNode("Visible");
                if (child != null)
                {
                    child.InnerText = "false";
                }

                // The document is serialized again only when something was changed.
                result = doc.OuterXml;
            }

            return result;
        }

        /// <summary>
        /// False when the detail row or its MXN data is missing. Otherwise StandardTools decides
        /// from the MXN text.
        /// </summary>
        private static bool IsObsoleteOpenColorStandard(IDbReadonly selector, Guid stdDetailId)
        {
            QUARORIOTable stdTable = new QUARORIOTable("StandardDetails");
            stdTable.AddGuidCondition("ID", stdDetailId, Comparasion.equal, true);
            stdTable.AddStringColumn("MXN");

            var stdSet = selector.Select(stdTable);
            if (stdSet == null || stdSet.Tables[0].Rows.Count < 1)
            {
                return false; 
            }

            IDbField2Model c = selector.Adaption.FieldCast.Item1;
            // A database null casts to null here and counts as not obsolete.
            string mxn = c.Cast<string>((stdSet.Tables[0].Rows)[0]["MXN"]);
            if (mxn == null)
            { 
                return false;
            }

            if (StandardTools.IsObsoleteOpenColorStandard(mxn))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Name of the standard row, or an empty string when the row or name is missing.
        /// </summary>
        private static string GetStandardName(IDbReadonly selector, Guid stdID)
        {
            QUARORIOTable stdTable = new QUARORIOTable("Standard");
            stdTable.AddGuidCondition("ID", stdID, Comparasion.equal, true);
            stdTable.AddStringColumn("Name");

            var stdSet = selector.Select(stdTable);
            if (stdSet == null || stdSet.Tables[0].Rows.Count < 1)
            {
                return string.Empty;
            }

            IDbField2Model c = selector.Adaption.FieldCast.Item1;

            // A null name becomes an empty string.
            return c.Cast<string>((stdSet.Tables[0].Rows)[0]["Name"]) ?? string.Empty;
        }

        /// <summary>
        /// Follows StandardDetails.Standard to the parent standard. Guid.Empty stands for a missing
        /// row or a null column.
        /// </summary>
        private static Guid GetStandardID(IDbReadonly selector, Guid standardDetailID)
        {
            QUARORIOTable stdTable = new QUARORIOTable("StandardDetails");
            stdTable.AddGuidCondition("ID", standardDetailID, Comparasion.equal, true);
            stdTable.AddStringColumn("Standard");

            var stdSet = selector.Select(stdTable);
            if (stdSet == null || stdSet.Tables[0].Rows.Count < 1)
            {
                return Guid.Empty;
            }

            IDbField2Model c = selector.Adaption.FieldCast.Item1;

            // Cast as nullable so a database null can be told apart from a real ID.
            var id = c.Cast<Guid?>((stdSet.Tables[0].Rows)[0]["Standard"]);
            if (!id.HasValue)
            {
                return Guid.Empty;
            }

            return id.GetValueOrDefault();
        }

        /// <summary>
        /// Writes the PDFX node only when all three hold: an embedded PDF profile name, an
        /// available X1/X3 definition, and conversion-if-needed processing.
        /// </summary>
        private static void WritePDFXOutputIntent(XmlTextWriterString writer, IImage iImage)
        {
            if (!string.IsNullOrEmpty(iImage.SourceImageDescription.EmbeddedPDFProfileName) && iImage.SourceImageDescription.XoneXthreeDefinitionAvailable
                    && iImage.ProcessPDF == PDFProcessing.ConversionIfNeeded)
            {
                writer.WriteStartElement("PDFX");
                writer.WriteElementString("EmbeddedPDFProfileName", iImage.SourceImageDescription.EmbeddedPDFProfileName);
                writer.WriteElementString("EmbeddedProfileName", iImage.SourceImageDescription.EmbeddedProfileName);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Both checksums start at 0 and stay 0 when the detail row or its MX XML is missing. That
        /// case still counts as success.
        /// </summary>
        private static IQuarorioResult GetMxChecksums(IDbReadonly selector, Guid standardDetailID, out uint contoneChecksum, out uint dotproofChecksum)
        {
            contoneChecksum = 0;
            dotproofChecksum = 0;

            QUARORIOTable stdTable = new QUARORIOTable("StandardDetails");
            stdTable.AddGuidCondition("ID", standardDetailID, Comparasion.equal, true);
            stdTable.AddStringColumn("MX");
            var stdSet = selector.Select(stdTable);
            // No detail row means no checksums, not an error.
            if (stdSet == null || stdSet.Tables[0].Rows.Count <= 0)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            IDbField2Model c = selector.Adaption.FieldCast.Item1;
            try
            {
                string mxXml = c.Cast<string>((stdSet.Tables[0].Rows)[0]["MX"]);
                if (string.IsNullOrEmpty(mxXml))
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                string contoneChecksumStr = string.Empty;

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(mxXml);
                XmlElement mxRootNode = doc.DocumentElement;
                contoneChecksumStr = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(mxRootNode, "ContoneCheckSum");
                // XmlConvert needs an unsigned integer text; an empty or non-numeric value throws
                // and is reported below.
                contoneChecksum = XmlConvert.ToUInt32(contoneChecksumStr);

                contoneChecksumStr = string.Empty;
                contoneChecksumStr = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(mxRootNode, "DotProofCheckSum");
                dotproofChecksum = XmlConvert.ToUInt32(contoneChecksumStr);
            }
            catch (Exception)
            {
                // Any failure while parsing the MX XML or either checksum becomes this error.
                return QuarorioResultFactory.GetCustomError("DB XMLJOBMAKER: Error reading standard details for mx checksum");
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes nothing without sharpening parameters. Otherwise the method name always appears,
        /// and the values depend on method and color space.
        /// </summary>
        private static void WriteSharpnessParameters(XmlTextWriterString writer, IImage iImage)
        {
            if (iImage.SharpeningParameters != null)
            {
                writer.WriteStartElement("Sharpness");
                writer.WriteElementString("CurrentSharpness", iImage.SharpeningParameters.CurrentSharpness.ToString());

                // Plain sharpness writes one Sharpness3D value: the CMYK setting for gray, CMYK
                // and multichannel images, the RGB setting for RGB. Other color spaces get none.
                if (iImage.SharpeningParameters.CurrentSharpness == QUARORIO.Types.SharpnessMethodType.Sharpness)
                {
                    ColorSpace jobComponentType = ColorspaceFromChannels.GetColorSpace(iImage.Channels);
                    switch (jobComponentType)
                    {
                        case ColorSpace.csGray:
                        case ColorSpace.csCMYK:
                        case ColorSpace.csMulti:
                            writer.WriteElementString("Sharpness3D", iImage.SharpeningParameters.SharpnessCMYK.ToString());
                            break;
                    }
                    if (jobComponentType == ColorSpace.csRGB)
                    {
                        writer.WriteElementString("Sharpness3D", iImage.SharpeningParameters.SharpnessRGB.ToString());
                    }
                }

                // Unsharp masking writes amount, radius and threshold from the CMYK set for gray
                // and CMYK, or the RGB set for RGB. Multichannel images get no unsharp values.
                if (iImage.SharpeningParameters.CurrentSharpness == QUARORIO.Types.SharpnessMethodType.Unsharp)
                {
                   //cmyk
                    ColorSpace jobComponentType = ColorspaceFromChannels.GetColorSpace(iImage.Channels);
                    if (jobComponentType == ColorSpace.csGray || jobComponentType == ColorSpace.csCMYK)
                    {
                        writer.WriteElementString("UnsharpAmount", iImage.SharpeningParameters.UnsharpAmountCMYK.ToString());
                        writer.WriteElementString("UnsharpRadius", iImage.SharpeningParameters.UnsharpRadiusCMYK.ToString());
                        writer.WriteElementString("UnsharpThreshold", iImage.SharpeningParameters.UnsharpThresholdCMYK.ToString());

                    }
                    //rgb
                    if (jobComponentType == ColorSpace.csRGB)
                    {
                        writer.WriteElementString("UnsharpAmount", iImage.SharpeningParameters.UnsharpAmountRGB.ToString());
                        writer.WriteElementString("UnsharpRadius", iImage.SharpeningParameters.UnsharpRadiusRGB.ToString());
                        writer.WriteElementString("UnsharpThreshold", iImage.SharpeningParameters.UnsharpThresholdRGB.ToString());
                    }
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Gets the label information from color process.
        /// </summary>
        /// <param name="stdProcess">The std process.</param>
        /// <param name="labelList">The label list.</param>
        private static IQuarorioResult GetLabelInformationFromColorProcess(IDbReadonly selector, IPathTranslate pathTranslator, IColorProcessStandard stdProcess, List<LabelInfo> labelList, 
            int jobStripIndex, Guid printerID, Guid calicontainerDetailID, bool paperTintSimulation)
        {
            // Fills the standard name, symbol, back text and description entries of the list
            // passed in, tagging them with jobStripIndex when it is 0 or more.
            LabelInfo readStandardName = GetLabelInfo(LabelContentType.StandardName, labelList);
            if (readStandardName != null)
            {
                // A standard from the database gets its full name and version. A custom setup
                // without a detail ID is named after its profile files.
                if (stdProcess.StandardDetailID != Guid.Empty)
                {
                    GetLabelStandardNameFromColorProcess(selector, stdProcess, readStandardName, jobStripIndex);
                }
                else
                {
                    GetLabelCustomStandardNameFromColorProcess(stdProcess, readStandardName, jobStripIndex);
                }
            }

            // Symbol and description are added in both cases.
            GetLabelStandardTypeFromColorProcess(selector, pathTranslator, labelList, stdProcess, printerID, calicontainerDetailID, jobStripIndex, paperTintSimulation);
            GetLabelStandardDescFromColorProcess(selector, labelList, stdProcess.StandardDetailID, jobStripIndex);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Adds one detail named after the profile file or files. Profile types other than MX, ICC
        /// and MXN add nothing.
        /// </summary>
        private static void GetLabelCustomStandardNameFromColorProcess(IColorProcessStandard stdProcess, LabelInfo standardName, int jobStripIndex)
        {
            switch (stdProcess.TypeOfProfile) //dieser Typ von Profile wird zurück gegeben
            {
                case CPTypes.ColorProcessing.ProfileType.MxProfile:
                    IMX iMX = stdProcess.UsedProfile as IMX;
                    string fileName = string.Empty;
                    // Proof type 0 uses the dot-proof profile; any other value uses the contone
                    // profile.
                    if (stdProcess.ProofType == 0)
                    {
                        GetProfileName(iMX.DotProofProfile, ref fileName);


                        LabelInfo.LabelInfoDet infoDet = new LabelInfo.LabelInfoDet(fileName);
                        if (jobStripIndex >= 0)
                        {
                            infoDet.StripIndex = jobStripIndex;
                        }
                        standardName.Details.Add(infoDet);
                        break;
                    }
                    GetProfileName(iMX.ContoneProfile, ref fileName);

                    LabelInfo.LabelInfoDet infoDetCon = new LabelInfo.LabelInfoDet(fileName);
                    if (jobStripIndex >= 0)
                    {
                        infoDetCon.StripIndex = jobStripIndex;
                    }
                    standardName.Details.Add(infoDetCon);
                    break;

                case CPTypes.ColorProcessing.ProfileType.ICCProfile:
                    IICC iIcc = stdProcess.UsedProfile as IICC;
                    string input = string.Empty;
                    string output = string.Empty;

                    // With the embedded input profile, the label reads, for example, "Embedded /
                    // Printer.icc".
                    if (iIcc.UseEmbeddedICC)
                    {
                        input = EMBEDDED_STR;
                    }
                    else
                    {
                        GetProfileName(iIcc.InputProfile, ref input);
                    }

                    GetProfileName(iIcc.OutputProfile, ref output);
                    // Input and output names are joined with " / ".
                    LabelInfo.LabelInfoDet IccDet = new LabelInfo.LabelInfoDet(input + " / " + output);
                    if (jobStripIndex >= 0)
                    {
                        IccDet.StripIndex = jobStripIndex;
                    }
                    standardName.Details.Add(IccDet);
                    break;

                case CPTypes.ColorProcessing.ProfileType.MxnProfile:                   
                    IMXN iMXN = stdProcess.UsedProfile as IMXN;

                    string mxNfileName = string.Empty;
                    if (stdProcess.ProofType == 0)
                    {
                        GetProfileName(iMXN.DotProofProfile, ref mxNfileName);
                        LabelInfo.LabelInfoDet infoDet = new LabelInfo.LabelInfoDet(mxNfileName);
                        if (jobStripIndex >= 0)
                        {
                            infoDet.StripIndex = jobStripIndex;
                        }
                        standardName.Details.Add(infoDet);
                    }
                    else
                    {
                        GetProfileName(iMXN.ContoneProfile, ref mxNfileName);

                        LabelInfo.LabelInfoDet infoDetMxnCon = new LabelInfo.LabelInfoDet(mxNfileName);
                        if (jobStripIndex >= 0)
                        {
                            infoDetMxnCon.StripIndex = jobStripIndex;
                        }

                        standardName.Details.Add(infoDetMxnCon);
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds "StandardName - version - method". The method part is the profile file name, the
        /// ICC input and output names, or the MXN settings.
        /// </summary>
        private static void GetLabelStandardNameFromColorProcess(IDbReadonly selector, IColorProcessStandard stdProcess, LabelInfo standardName, int jobStripIndex)
        {
            string method = string.Empty;

            switch (stdProcess.TypeOfProfile) //dieser Typ von Profile wird zurück gegeben
            {
                case CPTypes.ColorProcessing.ProfileType.MxProfile:
                    IMX iMX = stdProcess.UsedProfile as IMX;

                    if (stdProcess.ProofType == 0)
                    {
                        GetProfileName(iMX.DotProofProfile, ref method);
                    }
                    else
                    {
                        GetProfileName(iMX.ContoneProfile, ref method);
                    }

                    break;

                case CPTypes.ColorProcessing.ProfileType.ICCProfile:
                    IICC iIcc = stdProcess.UsedProfile as IICC;
                    string input = string.Empty;
                    string output = string.Empty;

                    GetProfileName(iIcc.InputProfile, ref input);
                    GetProfileName(iIcc.OutputProfile, ref output);
                    method = input + " / " + output;
                    break;

                case CPTypes.ColorProcessing.ProfileType.MxnProfile:
                    // MXN standards prefer the stored MXN settings. Without them, the profile file
                    // names are used as for MX.
                    string info = StandardDbHelper.GetStandardDetailMXNSettings(selector, stdProcess.StandardDetailID);
                    if (string.IsNullOrEmpty(info))
                    {
                        IMXN iMXN = stdProcess.UsedProfile as IMXN;

                        if (stdProcess.ProofType == 0)
                        {
                            GetProfileName(iMXN.DotProofProfile, ref method);
                        }
                        else
                        {
                            GetProfileName(iMXN.ContoneProfile, ref method);
                        }
                    }
                    else
                    {
                        // Settings that fail to parse leave the method part empty instead of
                        // failing the label.
                        XmlNode MXNParameters = null;
                        try
                        {
                            XmlDocument MXNParametersXML = new XmlDocument();
                            MXNParametersXML.LoadXml(info);
                            MXNParameters = MXNParametersXML.DocumentElement;
                        }
                        catch (Exception)
                        {
                            MXNParameters = null;
                        }

                        method = string.Empty;

                        // Present parts are joined with " / ". For example, "Offset", "Coated" and
                        // "60", with no raster name, give "Offset / Coated / 60". A missing screen
                        // ruling leaves a trailing separator.
                        if (MXNParameters != null)
                        {
                            string node = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(MXNParameters, "PrintingTechnologyName");
                            if (!string.IsNullOrEmpty(node))
                            {
                                method += node;
                                method += " / ";
                            }

                            node = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(MXNParameters, "MediaTypeName");
                            if (!string.IsNullOrEmpty(node))
                            {
                                method += node;
                                method += " / ";
                            }

                            node = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(MXNParameters, "RasterName");
                            if (!string.IsNullOrEmpty(node))
                            {
                                method += node;
                                method += " / ";
                            }

                            node = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(MXNParameters, "ScreenRuling");
                            if (!string.IsNullOrEmpty(node))
                            {
                                method += node;
                            }
                        }
                    }

                    break;
            }
            // The detail is added even when some parts are empty.
            LabelInfo.LabelInfoDet infoDet = new LabelInfo.LabelInfoDet(stdProcess.StandardName + " - " + StandardCaliDbHelper.GetVersionString(selector, stdProcess.StandardDetailID) + " - " + method);
            if (jobStripIndex >= 0)
            {
                infoDet.StripIndex = jobStripIndex;
            }
            standardName.Details.Add(infoDet);
        }

        /// <summary>
        /// True only when the paper is a QUARORIO paper and the calibration detail is a QUARORIO
        /// calibration. A failed paper lookup counts as false.
        /// </summary>
        private static bool IsQUARORIOQuality(IDbReadonly selector, Guid calicontainerDetailID, Guid paperTypeID)
        {
            // Starts true because IsQUARORIOPaper writes its answer into this variable through
            // ref.
            bool result = true;
            // A failed paper lookup counts as not QUARORIO paper.
            if (!PaperDbUtil.IsQUARORIOPaper(selector, paperTypeID, ref result).Succeeded)
            {
                result = false;
            }

            // The calibration is queried only when the paper passed.
            if (result)
            {
                result = CaliDbHelper.IsQUARORIOCali(selector, calicontainerDetailID);
            }

            return result;
        }

        /// <summary>
        /// The standard symbol and the back label text are chosen together. The standard symbol and
        /// the text are used only for a QUARORIO standard with deltas within thresholds, no widened
        /// tolerances, and paper tint simulation; otherwise the no-standard symbol and empty text
        /// are used.
        /// </summary>
        private static void GetLabelStandardTypeFromColorProcess(IDbReadonly selector, IPathTranslate pathTranslator,
            List<LabelInfo> labelList, IColorProcessStandard stdProcess,
            Guid printerID, Guid calicontainerDetailID, int jobStripIndex, bool paperTintSimulation)
        {
            // Without a StandardSymbol entry, neither the symbol nor the back-label text is added.
            LabelInfo readStandardType = GetLabelInfo(LabelContentType.StandardSymbol, labelList);
            if (readStandardType == null)
            {
                return;
            }

            PathType type = PathType.Invalid;

            string fileName = string.Empty;
            string stdSymbol = string.Empty;
            string noStdSymbol = string.Empty;

            // Symbol file names come from ColorManagementDefaults.xml in the translated defaults
            // folder. When that path or file cannot be read, both names stay empty.
            if (pathTranslator.TranslateToAbsolutePath(@"*FileSystem*\Defaults\", ref fileName, ref type))
            {
                fileName += "ColorManagementDefaults.xml";

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(fileName);
                    XmlElement rootNode = doc.DocumentElement;

                    // These names are later appended to the images folder path.
                    stdSymbol = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(rootNode, "StandardSymbols|Print|QUARORIOStandardSymbol");
                    noStdSymbol = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(rootNode, "StandardSymbols|Print|QUARORIONoStandardSymbol");
                }

                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("{0}: {1}: {2}", nameof(XmlJobMaker),
                        nameof(GetLabelInformationFromColorProcess),
                        ex.Message);
                }
            }

            // Each following database check runs only while the previous one passed.
            bool isQUARORIOStandard = StandardDbHelper.IsQUARORIOStandard(selector, stdProcess.StandardDetailID);
            if (isQUARORIOStandard)
            {
                isQUARORIOStandard = CaliDbHelper.MeasuredDeltasWithinCaliSetThresholds(selector, printerID, calicontainerDetailID);
            }
            if (isQUARORIOStandard)
            {
                isQUARORIOStandard = !CaliDbHelper.IsQUARORIOCustomizedWithTolerancesOutsideCaliSet(selector, printerID, calicontainerDetailID);
            }

            string pickedFile = @"*FileSystem*\images\";
            string pickText = Resources.PrintoutBackLabelText;
            // Paper tint simulation is needed as well. Without it, the no-standard symbol and an
            // empty back text are used.
            if (isQUARORIOStandard && paperTintSimulation)
            {
                pickedFile += stdSymbol;
            }
            else
            {
                pickedFile += noStdSymbol;
                pickText = string.Empty;
            }
            // The BackLabelText entry is assumed to exist from the seeding. Its detail never gets
            // a strip index, even for job strips.
            LabelInfo backInfo = GetLabelInfo(LabelContentType.BackLabelText, labelList);
            var pickDet = new LabelInfo.LabelInfoDet(pickText);
            backInfo.Details.Add(pickDet);

            string picked = string.Empty;
            // When the path cannot be translated, the unresolved path with its placeholder is used
            // as the label text.
            if (!pathTranslator.TranslateToAbsolutePath(pickedFile, ref picked, ref type))
            {
                picked = pickedFile;
            }

            LabelInfo.LabelInfoDet infoDet = new LabelInfo.LabelInfoDet(picked);
            if (jobStripIndex >= 0)
            {
                infoDet.StripIndex = jobStripIndex;
            }

            readStandardType.Details.Add(infoDet);
        }

        /// <summary>
        /// Adds the standard description, or "-" when there is none, so every image or strip adds
        /// exactly one description detail.
        /// </summary>
        private static void GetLabelStandardDescFromColorProcess(IDbReadonly selector, List<LabelInfo> labelList, Guid standardDetailId, int jobStripIndex)
        {
            LabelInfo readStandardType = GetLabelInfo(LabelContentType.StandardInfo, labelList);
            if (readStandardType == null)
            {
                return;
            }
            string desc = StandardDbHelper.GetStandardDescriptionForLabel(selector, standardDetailId);
            // A placeholder keeps the label field from being blank.
            if (string.IsNullOrEmpty(desc))
            {
                desc = "-";
            }
            LabelInfo.LabelInfoDet infoDet = new LabelInfo.LabelInfoDet(desc);
            if (jobStripIndex >= 0)
            {
                infoDet.StripIndex = jobStripIndex;
            }
            readStandardType.Details.Add(infoDet);
        }

        /// <summary>
        /// Keeps the text after the last slash or backslash. For example, "C:\profiles\ISO.icc"
        /// gives "ISO.icc", and a trailing separator gives an empty name.
        /// </summary>
        private static void GetProfileName(string filepathname, ref string profile)
        {
            char[] _TaintedChars = new char[] { '/', '\\' };
            // Both separators are accepted, so paths written in either style work.
            string[] _name = filepathname.Split(_TaintedChars);
            if (_name.Length > 0)
            {
                profile = _name[_name.Length - 1];
            }
            else
            {
                profile = filepathname;
            }
        }

        /// <summary>
        /// Combines two matrices: entries a0 to a3 and the scale type come from the image, the
        /// translation a4 and a5 from the frame. Any exception returns null, which the caller turns
        /// into an error.
        /// </summary>
        private static string GetXmlJobCTM(IJobElement iImage, IJobElement iFrame)
        {
            try
            {
                ICTM iImageCTM = iImage.Layout.GetCTM();
                ICTM iFrameCTM = iFrame.Layout.GetCTM();
                using (var writerInnerLocalVar = new XmlTextWriterString())
                {
                    writerInnerLocalVar.WriteStartElement("CTM");
                    writerInnerLocalVar.WriteElementString("a0", XmlConvert.ToString(iImageCTM.a0));
                    writerInnerLocalVar.WriteElementString("a1", XmlConvert.ToString(iImageCTM.a1));
                    writerInnerLocalVar.WriteElementString("a2", XmlConvert.ToString(iImageCTM.a2));
                    writerInnerLocalVar.WriteElementString("a3", XmlConvert.ToString(iImageCTM.a3));
                    // The translation is the frame's, which already includes the job offset.
                    writerInnerLocalVar.WriteElementString("a4", XmlConvert.ToString(iFrameCTM.a4));
                    writerInnerLocalVar.WriteElementString("a5", XmlConvert.ToString(iFrameCTM.a5));
                    writerInnerLocalVar.WriteElementString("scaleType", iImageCTM.ScaleType.ToString());

                    writerInnerLocalVar.WriteEndElement();
                    writerInnerLocalVar.Close();
                    return writerInnerLocalVar.GetXml();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool FrameHasSpotColorV2Strip(IFrame iFrame)
        {
            // Check each child
            foreach (IJobElement element in iFrame.ReadOnlyChildsList)
            {
                IStrip iStrip = element as IStrip;

                // Only check enabled Strips
                if (iStrip != null && iStrip.Enable)
                {                   
                    // A strip qualifies by type ID in the V2 list, or as a spot color control job
                    // strip whose name contains the V2.0 title. The && binds tighter than ||.
                    if (s_v2strips.Contains(iStrip.StripTypeID) ||
                        iStrip.TypeOfStrip == StripType.SpotColorControlJobStrip && iStrip.Name.Contains("QUARORIO Spot Color Control Strip V2.0"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the i image from frame.
        /// </summary>
        /// <param name="iFrame">The i frame.</param>
        /// <returns></returns>
        private static IImage GetIImageFromFrame(IFrame iFrame)
        {
            // Returns the first child that is an image, or null. Frames with several images use
            // only the first.
            foreach (IJobElement test in iFrame.ReadOnlyChildsList)
            {
                IImage iImage = test as IImage;
                if (iImage != null)
                {
                    return iImage;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds an enabled or disabled strip by the ID stored in the frame XML. Null means the
        /// frame has no such strip.
        /// </summary>
        private static IStrip GetIStripFromFrame(IFrame iFrame, Guid stripID)
        {
            foreach (IJobElement test in iFrame.ReadOnlyChildsList)
            {
                IStrip iStrip = test as IStrip;
                if (iStrip != null && test.ID == stripID)
                {
                    return iStrip;
                }
            }
            return null;
        }
        /// <summary>
        /// Same lookup for job strips; null makes the caller write the strip without position or
        /// measuring.
        /// </summary>
        private static IJobStrip GetIJobStripFromFrame(IFrame iFrame, Guid jobStripID)
        {
            foreach (IJobElement test in iFrame.ReadOnlyChildsList)
            {
                IJobStrip iJobStrip = test as IJobStrip;
                if (iJobStrip != null && test.ID == jobStripID)
                {
                    return iJobStrip;
                }
            }
            return null;
        }

        /// <summary>
        /// Pulls the MX, ICC and MXN parts of the image's color-process standard from the frame
        /// XML. Parts that are not found stay empty.
        /// </summary>
        private static IQuarorioResult GetIccAndMxSubXmls(string frameXml, out string iccSubXml, out string mxSubXml, out string mxnSubXml)
        {
            iccSubXml = string.Empty;
            mxSubXml = string.Empty;
            mxnSubXml = string.Empty;

            // Only a missing frame XML is an error.
            if (string.IsNullOrEmpty(frameXml))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No frame xml"));
            }

            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "ImageDef|ColorProcessStandard|MX", out mxSubXml);
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "ImageDef|ColorProcessStandard|ICC", out iccSubXml);
            QUARORIO.Tools.XML.XmlTool.ExtractSubXml(frameXml, "ImageDef|ColorProcessStandard|MXN", out mxnSubXml);
            return QuarorioResultFactory.GetSuccess();
        }

        private static IQuarorioResult GetFilesAndChannelsSubXmls(IImage iImage, XmlTextWriterString writer)
        {
            // Mark Multi ICC process color channels as Multi ICC channels
            foreach (var channel in iImage.Channels)
            {
                // Process channels named "Multi ICC: ..." are flagged on the image itself before
                // its tree XML is built, so the written channels carry the flag.
                if (channel.ChannelName.StartsWith("Multi ICC:"))
                {
                    if (channel.ColorDefinition.ChannelColor == ChannelType.Cyan
                        || channel.ColorDefinition.ChannelColor == ChannelType.Magenta
                        || channel.ColorDefinition.ChannelColor == ChannelType.Yellow
                        || channel.ColorDefinition.ChannelColor == ChannelType.Black)
                    {
                        channel.ColorDefinition.ChannelColor = ChannelType.MultiICCFlag;
                    }
                }
            }

            string jobString = string.Empty;
            // The image tree XML is built after the reflagging above.
            IQuarorioResult metaResult = JobTreeAccessorFactory.CreateJobTreeAccessor().GetImageTreeXml(iImage, out jobString);
            if (!metaResult.Succeeded)
            {
                return metaResult;
            }
            string imageMeta = jobString;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(imageMeta);
                // Copies consecutive Files siblings, starting at the first Files node; the loop
                // stops at the first node with another name. Channels are handled the same way
                // below.
                for (XmlNode filesNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, "Files"); (filesNode != null) && (filesNode.Name == "Files"); filesNode = filesNode.NextSibling)
                {
                    writer.WriteRaw(filesNode.OuterXml);
                }
                for (XmlNode channelsNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, "Channels"); (channelsNode != null) && (channelsNode.Name == "Channels"); channelsNode = channelsNode.NextSibling)
                {
                    writer.WriteRaw(channelsNode.OuterXml);
                }

                // At most one BackgroundChannels node is copied.
                XmlNode bgChannels = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, "BackgroundChannels");
                if (bgChannels != null && bgChannels.Name == "BackgroundChannels")
                {
                    writer.WriteRaw(bgChannels.OuterXml);
                }
            }
            catch (XmlException ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Reads IDs, position and the measure flag from the strip XML, looks up the strip type's
        /// name, file location and parameters in the Strip table, and writes one Strip fragment.
        /// </summary>
        private static IQuarorioResult GetStripForXMLJob(IDbReadonly selector, IPathTranslate pathTranslator, string imgStripXML, double stripOffsetX, double stripOffsetY, bool isOneBitStrip, 
            IStripBase stripBase, out string xmlJobStripXml, LengthUnit lengthUnitDomain)
        {
            // Output stays empty on every error return.
            xmlJobStripXml = string.Empty;
            Guid baseDBIDOfStrip = Guid.Empty;
            Guid stripTypeID = Guid.Empty;
            bool measureInternal = false;
            // Position used when the strip XML has none.
            LabelStripPosition stripPosition = LabelStripPosition.cspBottom;
            // Extract specific ids
            try
            {
                XmlDocument stripDoc = new XmlDocument();
                stripDoc.LoadXml(imgStripXML);
                XmlElement rootStripNode = stripDoc.DocumentElement;

                // An empty ID leaves Guid.Empty, which is then written as the strip ID.
                string temp = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(rootStripNode, "ID");
                if (temp != string.Empty)
                {
                    baseDBIDOfStrip = XmlConvert.ToGuid(temp);
                }
                temp = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(rootStripNode, "StripTypeID");
                if (temp != string.Empty)
                {
                    stripTypeID = XmlConvert.ToGuid(temp);
                }
                temp = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(rootStripNode, "Position");
                if (temp != string.Empty)
                {
                    // An unknown position name throws ArgumentException. That is not an
                    // XmlException, so this catch does not handle it and it reaches the caller's
                    // handler.
                    stripPosition = (LabelStripPosition)Enum.Parse(typeof(LabelStripPosition), temp);
                }
                temp = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(rootStripNode, "MeasureInternal");
                if (temp != string.Empty)
                {
                    measureInternal = XmlConvert.ToBoolean(temp);
                }
            }
            catch (XmlException ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            // The strip type is required to find the database row.
            if (stripTypeID == Guid.Empty)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Strip ID"));
            }

            // Get DB entry associated with the Strip for name and params
            QUARORIOTable table = new QUARORIOTable("Strip");
            table.AddGuidCondition("ID", stripTypeID, Comparasion.equal, true);
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");
            table.AddStringColumn("Location");
            table.AddNumericColumn("Params");

            // The row is found by strip type ID, so its name, file and parameters come from the
            // type, not the strip instance.
            var set = selector.Select(table);
            if (set == null || set.Tables[0].Rows.Count == 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("The Database is not appropriate!"));
            }

            IDbField2Model c = selector.Adaption.FieldCast.Item1;

            var row = set.Tables[0].Rows[0];
            using (XmlTextWriterString writer = new XmlTextWriterString())
            {
                string tmpFilePathName = string.Empty;
                writer.WriteStartElement("Strip");
                // The written ID is the strip instance ID from the XML.
                writer.WriteElementString("ID", baseDBIDOfStrip.ToString());
                string name = c.Cast<string>(row["Name"]);
                if (name != null)
                {
                    writer.WriteElementString("Name", name);
                }
                // One-bit strips get an empty file path, and no mask is looked for.
                if (!isOneBitStrip)
                {
                    string location = c.Cast<string>(row["Location"]);
                    tmpFilePathName = string.Empty;
                    PathType type = PathType.Invalid;
                    // When the location cannot be translated, the stored location is used as it
                    // is.
                    if (!pathTranslator.TranslateToAbsolutePath(location, ref tmpFilePathName, ref type))
                    {
                        tmpFilePathName = location;
                    }
                    writer.WriteElementString("FilePathName", tmpFilePathName);
                    // The mask file sits next to the strip file with the same name and a .mask
                    // extension. For example, Wedge.txt gives Wedge.mask, written only if that
                    // file exists.
                    var maskFile = Path.Combine(Path.GetDirectoryName(tmpFilePathName), Path.GetFileNameWithoutExtension(tmpFilePathName) + ".mask");
                    if(File.Exists(maskFile))
                    {
                        writer.WriteElementString("MaskPathName", maskFile);
                    }
                }
                else
                {
                    // One-bit strips get an empty file path here, which also reaches the
                    // no-paper-tint lookup below.
                    writer.WriteElementString("FilePathName", "");
                }
                // The parameters column is raw XML inserted into the Strip node as it is.
                string stripParams = c.Cast<string>(row["Params"]);
                if (stripParams != null)
                {
                    writer.WriteRaw(stripParams);
                }
                writer.WriteElementString("Position", stripPosition.ToString());

                if (measureInternal)
                {
                    string measureNode;
                    // The strip type ID is used as database ID, which tells strip measure nodes
                    // apart from image ones.
                    if (MakeMeasureNode(stripTypeID, stripOffsetX, stripOffsetY, out measureNode, lengthUnitDomain, stripBase))
                    {
                        writer.WriteRaw(measureNode);
                    }
                }

                if (measureInternal)
                {
                    string noPaperTintNode;
                    // Adds no-paper-tint areas from the strip's chart, using the strip's own
                    // layout Y offset.
                    if (MakeNoPaperTintArea4Strip(tmpFilePathName, stripBase.Layout.OffsetY, out noPaperTintNode, lengthUnitDomain))
                    {
                        writer.WriteRaw(noPaperTintNode);
                    }
                }

                writer.WriteEndElement();
                writer.Close();
                xmlJobStripXml = writer.GetXml();
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Returns an empty fragment for disabled strips. Enabled ones are checked against the
        /// device limits, written through GetStripForXMLJob, and get Multi ICC channels when the
        /// image uses them.
        /// </summary>
        private static IQuarorioResult GetImageStripForXMLJob(IDbReadonly selector, IPathTranslate pathTranslator, IJobProtocol jobProtocoler, IFrame iFrame,
            XmlNode stripNode, PrinterInternalMeasurementDeviceConstraints measureConstraints, Guid jobID, LengthUnit lengthUnitDomain,
            out string imageStripXml)
        {
            imageStripXml = string.Empty;
            // A missing Enable node counts as disabled.
            bool strip = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(stripNode, "Enable", false);
            if (strip)
            {
                // The ID in the XML must match a strip child of the frame.
                Guid baseDBIDOfStrip = XmlConvert.ToGuid(QUARORIO.Tools.XML.XmlTool.ReadXmlNode(stripNode, "ID"));
                IStrip iStrip = GetIStripFromFrame(iFrame, baseDBIDOfStrip);
                if (iStrip == null)
                {
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Strip not found"));
                }
                // The page position is the frame offset, including the job offset, plus the strip
                // offset.
                double stripOffsetX = iFrame.Layout.OffsetX + iStrip.Layout.OffsetX;
                double stripOffsetY = iFrame.Layout.OffsetY + iStrip.Layout.OffsetY;

                // check measure constraints for this strip (Rule: Child within Parent)
                if (measureConstraints != null && iStrip.Active && iStrip.MeasureInternal)
                {
                    bool rightWedgePosInvalid = false;
                    // The right edge is the strip's page X plus its original width, converted into
                    // the unit of the device limits.
                    double proofStripRightPos = UnitConverter.Convert(stripOffsetX + iStrip.Layout.OrgWidth, lengthUnitDomain, measureConstraints.ProofJobLimits.Unit);
                    if (!measureConstraints.IsProofStripRightPositionAllowed(proofStripRightPos))
                    {
                        rightWedgePosInvalid = true;
                    }

                    if (rightWedgePosInvalid)
                    {
                        string imgName = string.Empty;
                        // The protocol message names the first named image in the frame.
                        foreach(var element in iFrame.ReadOnlyChildsList)
                        {
                            var curImg = element as IImage;
                            if(curImg != null && !string.IsNullOrEmpty(curImg.Name))
                            {
                                imgName = curImg.Name;
                                break;
                            }
                        }
                        // The image name is put before the localized message, and the strip then
                        // ends the job with an error.
                        IQuarorioResult validationResult = QuarorioResultFactory.GetCustomWarning(string.Format("{0} {1}", imgName, Resources.JobProtocolValidationMediaWedgeCouldNotMeasured));
                        jobProtocoler.SetJobProtocolEntryAsSeparateTransaction(jobID, validationResult, DateTime.Now);
                        return QuarorioResultFactory.GetCustomError(Resources.JobProtocolValidationMediaWedgeCouldNotMeasured);
                    }
                }

                // Passes the strip's one-bit flag, so one-bit strips are written without a file
                // path.
                var retVal = GetStripForXMLJob(selector, pathTranslator, stripNode.OuterXml, stripOffsetX, stripOffsetY, 
                    iStrip.IsOneBit, iStrip, out imageStripXml, lengthUnitDomain);
                if (!retVal.Succeeded)
                {
                    return retVal;
                }
                // Image channels decide whether the Multi ICC channels are added.
                var iImage = GetIImageFromFrame(iFrame);

                // The same prefix is used for both the image check and the channel lookups.
                string multiICCFlagPrefix = "Multi ICC: ";
                bool hasMultiICCFlag = false;

                foreach (var ch in iImage.Channels)
                {
                    if (ch.ChannelName.StartsWith(multiICCFlagPrefix))
                    {
                        hasMultiICCFlag = true;
                        break;
                    }
                }

                // For each process color the strip lacks as a "Multi ICC: " channel, the image's
                // channel of that name is cloned into the strip.
                if (hasMultiICCFlag)
                {
                    //All Channels in the strip appearing in the image are used for profiling
                    List<IChannel> stripChannels = iStrip.Channels.Select(item =>
                        (IChannel)((ICloneable)item).Clone()).ToList();

                    // The order of this list sets the insert index of each added channel.
                    List<string> namesCMYK = new List<string> { "Cyan", "Magenta", "Yellow", "Black" };
                    for (int i = 0; i < namesCMYK.Count; ++i)
                    {
                        // Names are compared exactly, with the same prefix used for the image
                        // channels.
                        if (!iStrip.Channels.ToList().Exists(ch => ch.ChannelName == multiICCFlagPrefix + namesCMYK[i]))
                        {
                            var channel = (iImage.Channels.ToList()).Find(ch => ch.ChannelName == multiICCFlagPrefix + namesCMYK[i]);

                            if (channel != null)
                            {
                                // Inserts at 4 plus the color's position. With a strip holding
                                // only C, M, Y and K, an added Cyan goes to index 4 and Magenta to
                                // 5. Insert needs at least that many entries already in the list.
                                stripChannels.Insert(4 + i, (IChannel)((ICloneable)channel).Clone());
                            }
                        }
                    }
                    // The strip object on the job tree gets the new channel list.
                    iStrip.Channels = stripChannels;
                }

                // When any channel carries the Multi ICC flag, the strip fragment is rebuilt with
                // its channels.
                if (iStrip.Channels.Any(c => c.ColorDefinition.ChannelColor == ChannelType.MultiICCFlag))
                {
                    var newImageStripXml = imageStripXml;
                    retVal = ImageTreeXml.SaveImageTreeXmlForStripElement(iStrip, imageStripXml, out newImageStripXml);
                    if (!retVal.Succeeded)
                    {
                        return retVal;
                    }
                    imageStripXml = newImageStripXml;
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Finds the calibration set file and writes PrinterCal, ProofStyle, CalibrationType,
        /// DeviceTypeSpec and undercoat rules into the printer's Extra node. Returns false when no
        /// set is found or Extra is missing.
        /// </summary>
        private static bool ApplyCaliProofstyleUndercoat(IDbReadonly selector, IJob iJob, int proofType, XmlNode printerXml)
        {
            string caliSet = string.Empty;

            // With a container, the calibration comes from the printer's calibration row; without
            // one, from the job.
            if (iJob.ColorProcess.CaliContainerID != Guid.Empty)
            {
                var tuple = ExtraDAL.GetCaliFromPrinterAndCaliContainer(selector.Adaption, iJob.Printer, iJob.ColorProcess.CaliContainerID);
                var dbReadCali = selector.Select(tuple);
                IDbField2Model c = selector.Adaption.FieldCast.Item1;

                if (dbReadCali != null && dbReadCali.Tables[0].Rows.Count > 0)
                {
                    caliSet = c.Cast<string>(dbReadCali.Tables[0].Rows[0]["Calibration"]);
                }
            }
            else
            {
                caliSet = iJob.ColorProcess.Calibration;
            }
                        
            // No calibration file means the caller reports a missing calibration.
            if(string.IsNullOrEmpty(caliSet))
            {
                return false;
            }

            // Only the extension is lowercased. For example, "C:\Cal\Set.MX4" becomes
            // "C:\Cal\Set.mx4".
            string fileExtension = Path.GetExtension(caliSet).ToLower();
            caliSet = Path.Combine(Path.GetDirectoryName(caliSet), Path.GetFileNameWithoutExtension(caliSet)) + fileExtension;     

            XmlNode printerExtraXml = QUARORIO.Tools.XML.XmlTool.GetXmlNode(printerXml, "Printers/Printer/Extra");
            if (printerExtraXml == null)
            {
                return false;
            }

            // The nodes are created when missing, so an older printer XML gets them as well.
            QUARORIO.Tools.XML.XmlTool.SelectOrCreateSubnode(printerExtraXml, "PrinterCal").InnerText = caliSet;
            QUARORIO.Tools.XML.XmlTool.SelectOrCreateSubnode(printerExtraXml, "ProofStyle").InnerText = proofType.ToString();

            // .mxc maps to ctMXC; .mx4 and .mx4x map to ctMX4; any other extension maps to ctMX3.
            string ctCaliTypeNode = (fileExtension.CompareTo(".mxc") == 0) ? "ctMXC" : (fileExtension.CompareTo(".mx4") == 0) ? "ctMX4" : (fileExtension.CompareTo(".mx4x") == 0) ? "ctMX4" : "ctMX3";
            if (!string.IsNullOrEmpty(ctCaliTypeNode))
            {
                QUARORIO.Tools.XML.XmlTool.SelectOrCreateSubnode(printerExtraXml, "CalibrationType").InnerText = ctCaliTypeNode;
            }

            // The device type is written only when the profile info can be read from the
            // calibration file.
            ProfileCOMInfo profileInfoCalcLocal = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            profileInfoCalcLocal.GetProfileInfo(caliSet);

            if (profileInfoCalcLocal.GetProfileInfo(caliSet) && profileInfoCalcLocal.OutParams != null)
            {
                string reference = profileInfoCalcLocal.OutParams.DeviceTypeForReferenceColorDomain.ToString();
                if (!string.IsNullOrEmpty(reference))
                {
                    QUARORIO.Tools.XML.XmlTool.SelectOrCreateSubnode(printerExtraXml, "DeviceTypeSpec").InnerText = reference;
                }
            }

            // Reading the UnderCoatRule from the DB, and fill it into the PrinterXml-File
            string caliUndercoatRules;

            // Undercoat rules from the calibration container are appended as a fragment when
            // present.
            GetCaliStripUndercoatRule(selector, iJob, out caliUndercoatRules);
            if (!string.IsNullOrEmpty(caliUndercoatRules))
            {
                QUARORIO.Tools.XML.XmlTool.AddXmlFragment(printerExtraXml, caliUndercoatRules);
            }

            return true;
        }

        /// <summary>
        /// Returns false when the container row is missing, which includes a job without a
        /// container. The undercoat rule is then empty.
        /// </summary>
        private static bool GetCaliStripUndercoatRule(IDbReadonly selector, IJob iJob, out string undercoatRule)
        {
            undercoatRule = string.Empty;

            Guid calicontainerID = iJob.ColorProcess.CaliContainerID;

            QUARORIOTable calicontainerTable = new QUARORIOTable("PrinterCaliContainer");
            calicontainerTable.AddGuidCondition("ID", calicontainerID, Comparasion.equal, true);
            calicontainerTable.AddStringColumn("ID");
            calicontainerTable.AddStringColumn("CalibrationRules");
            calicontainerTable.AddStringColumn("CustomizedCalibrationRules");

            // Reads the container row that holds both its standard and its customized calibration
            // rules.
            var calicontainerSet = selector.Select(calicontainerTable);
            if (calicontainerSet == null || calicontainerSet.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            IDbField2Model c = selector.Adaption.FieldCast.Item1;
            // If several rows qualify, the last one with background channels decides the rule.
            foreach (DataRow calicontainerRow in calicontainerSet.Tables[0].Rows)
            {
                string calibrationRules = c.Cast<string>(calicontainerRow["CalibrationRules"]);
                string customizedCalibrationRules = c.Cast<string>(calicontainerRow["CustomizedCalibrationRules"]) ?? string.Empty;
                
                if(!string.IsNullOrEmpty(calibrationRules))
                {
                    // Built from both rule sets. Empty customized rules are passed as an empty
                    // string, not null.
                    var iCalibrationRules = CalibrationRulesFactory.CreateEx(calibrationRules, customizedCalibrationRules);
                    if (iCalibrationRules != null && !string.IsNullOrEmpty(iCalibrationRules.BackgroundChannels))
                    {
                        undercoatRule = iCalibrationRules.BackgroundChannels;

                        XmlDocument xmlDoc = new XmlDocument();
                        // Parsed and written out again as the root element only, which drops any
                        // declaration before it goes into the printer XML.
                        xmlDoc.LoadXml(undercoatRule);
                        XmlElement undercoat = xmlDoc.DocumentElement;

                        undercoatRule = undercoat.OuterXml;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes no-paper-tint areas for a single-page strip chart that defines them. A threshold
        /// from ChartDataOptions.xml in the suite's app-data folder overrides the chart's own
        /// value.
        /// </summary>
        private static bool MakeNoPaperTintArea4Strip(string filePathName, double offsetY, out string noPaperTintNode, LengthUnit offsetUnit)
        {
            noPaperTintNode = string.Empty;
            // The app-data path locates both the chart repository and the options file.
            var appDataPath = QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite();
            var chartsRepository = ChartsRepository.GetInstance(appDataPath);
            var ignoreDefectsFile = appDataPath + @"\ChartDataOptions.xml";
            string noPaperTintThresholdVal = "";
            // A missing or unreadable options file just leaves the chart threshold in use. Read
            // errors are logged.
            if (File.Exists(ignoreDefectsFile))
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.Load(ignoreDefectsFile);
                    noPaperTintThresholdVal = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc.DocumentElement, "NoPaperTintThreshold");
                }
                catch(Exception ex)
                {
                    StaticLog(ex, "ChartDataOptions");
                }
            }

            IMeasureableChart chart;
            // The chart is looked up by the strip file path; an unknown path gives no chart and no
            // areas.
            chartsRepository.GetChart(filePathName, out chart);

            // Charts with more than one page or without areas produce nothing.
            if (chart != null && chart.Pages.Count == 1 && chart.Pages[0].NoPaperTintAreas.Count > 0)
            {
                // A negative offset produces no areas.
                if (offsetY < 0)
                {
                    return false;
                }
                // Inch offsets are converted to mm; other units pass through unchanged. For
                // example, 0.5 inch becomes 12.7 mm.
                if (offsetUnit == LengthUnit.inch)
                {
                    offsetY = UnitConverter.Convert(offsetY, LengthUnit.inch, LengthUnit.mm);
                }
                using (XmlTextWriterString writer = new XmlTextWriterString())
                {
                    // The file's threshold replaces the chart's value whenever it is non-empty.
                    if (string.IsNullOrEmpty(noPaperTintThresholdVal))
                    {
                        writer.WriteElementString("NoPaperTintThreshold", XmlConvert.ToString(chart.Pages[0].NoPaperTintThreshold));
                    }
                    else
                    {
                        writer.WriteElementString("NoPaperTintThreshold", noPaperTintThresholdVal);
                    }

                    // Each area keeps its X values and moves down by the strip offset. For
                    // example, top 3 and bottom 8 with offset 12.7 become 15.7 and 20.7.
                    foreach (CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry.PointPair pointPair in chart.Pages[0].NoPaperTintAreas)
                    {
                        writer.WriteStartElement("NoPaperTintForStrip");
                        writer.WriteElementString("Left", XmlConvert.ToString(pointPair.TopLeft.X));
                        writer.WriteElementString("Top", XmlConvert.ToString(pointPair.TopLeft.Y + offsetY));
                        writer.WriteElementString("Right", XmlConvert.ToString(pointPair.BottomRight.X));
                        writer.WriteElementString("Bottom", XmlConvert.ToString(pointPair.BottomRight.Y + offsetY));
                        writer.WriteEndElement();
                    }
                    writer.Close();
                    noPaperTintNode = writer.GetXml();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a MeasureParams fragment with the position in mm and, for elements measured
        /// internally, their chart, gamut and color-difference settings. Negative offsets,
        /// including the -1 marker for an unknown strip, produce nothing.
        /// </summary>
        private static bool MakeMeasureNode(Guid id, double offsetX, double offsetY, out string measureNode, LengthUnit offsetUnit, IMeasureInternal measureConstraints)
        {
            measureNode = string.Empty;
            // Either coordinate below zero means the position is unknown.
            if (offsetX < 0 || offsetY < 0)
            {
                return false;
            }
            // Inch offsets are converted to mm; other units pass through unchanged, and the node
            // always says mm.
            if (offsetUnit == LengthUnit.inch)
            {
                offsetX = UnitConverter.Convert(offsetX, LengthUnit.inch, LengthUnit.mm);
                offsetY = UnitConverter.Convert(offsetY, LengthUnit.inch, LengthUnit.mm);
            }

            using (XmlTextWriterString writer = new XmlTextWriterString())
            {
                writer.WriteStartElement("MeasureParams");
                // Guid.Empty for images, the strip type ID for strips.
                writer.WriteElementString("DatabaseID", id.ToString());
                writer.WriteElementString("OffsetX", XmlConvert.ToString(offsetX));
                writer.WriteElementString("OffsetY", XmlConvert.ToString(offsetY));
                writer.WriteElementString("LengthUnit", LengthUnit.mm.ToString());

                // The chart and gamut settings appear only when the element is measured
                // internally.
                if (measureConstraints != null && measureConstraints.MeasureInternal)
                {
                    writer.WriteElementString("ChartIDString", measureConstraints.ChartIDString);
                    // Spot positions are listed only for the "_spot_" chart ID.
                    if (measureConstraints.ChartIDString == "_spot_" && measureConstraints.SpotMeasure != null)
                    {
                        foreach(ISpotMeasure spotMeasure in  measureConstraints.SpotMeasure)
                        {
                            writer.WriteStartElement("SpotMeasure");
                            writer.WriteElementString("Index", spotMeasure.ToString());
                            writer.WriteElementString("OffsetX", XmlConvert.ToString(spotMeasure.OffsetX));
                            writer.WriteElementString("OffsetY", XmlConvert.ToString(spotMeasure.OffsetY));
                            writer.WriteEndElement();
                        }

                    }
                    writer.WriteElementString("GamutFile", measureConstraints.GamutFile);
                    writer.WriteElementString("ColorDifferenceMetric", ((int)measureConstraints.DifferenceMetric).ToString());
                    writer.WriteElementString("DifferenceCalculationSpace", ((int)measureConstraints.DifferenceCalculationSpace).ToString());
                    writer.WriteElementString("OutOfGamutLowerBoundary", XmlConvert.ToString(measureConstraints.OutOfGamutLowerBoundary));
                    writer.WriteElementString("OutOfGamutUpperBoundary", XmlConvert.ToString(measureConstraints.OutOfGamutUpperBoundary));
                    writer.WriteElementString("MeasureReportLabelPrintMode", ((int)measureConstraints.MeasureReportLabelPrintMode).ToString());
                    writer.WriteElementString("PreferedSoftwareFilter", measureConstraints.PreferedSoftwareFilter.ToString());
                }

                writer.WriteEndElement();
                writer.Close();
                measureNode = writer.GetXml();
            }
            return true;
        }

        #endregion

        /// <summary>
        /// One label entry: content, group and category type, a RefCount flag, and the texts
        /// gathered for it.
        /// </summary>
        private class LabelInfo
        {
            /// <summary>
            /// Callers look entries up by this content type, and the first entry with it is used.
            /// </summary>
            public readonly LabelContentType _content;
            public readonly LabelGroupType _group;
            public readonly LabelCategoryType _category;
            /// <summary>
            /// Written as RefCount. It is true for the four entries seeded by SetDefaultLabelInfo
            /// and false for the others.
            /// </summary>
            public readonly bool _refCount;
            /// <summary>
            /// Details are added by the label helpers in the order images, strips and calibration
            /// data are processed.
            /// </summary>
            private List<LabelInfoDet> _details;

            /// <summary>
            /// Initializes a new instance of the <see cref="LabelInfo"/> class.
            /// </summary>
            /// <param name="content">The content.</param>
            /// <param name="group">The group.</param>
            /// <param name="category">The category.</param>
            /// <param name="refCount">The reference count flag.</param>
            public LabelInfo(LabelContentType content, LabelGroupType group, LabelCategoryType category, bool refCount)
            {
                _content = content;
                _group = group;
                _category = category;
                _refCount = refCount;
                _details = new List<LabelInfoDet>();
            }

            /// <summary>
            /// Gets the details.
            /// </summary>
            /// <value>
            /// The details.
            /// </value>
            public List<LabelInfoDet> Details
            {
                get { return _details; }
                set { _details = value; }
            }

            /// <summary>
            /// Class for using in Labels.
            /// </summary>
            public class LabelInfoDet
            {
                /// <summary>
                /// Compared by exact text when image details are matched to job strips.
                /// </summary>
                public readonly string _text;
                /// <summary>
                /// -1 until a strip index is set by the label helpers or the strip matching in
                /// WriteFrameNodes.
                /// </summary>
                private int _stripIndex = -1;

                public LabelInfoDet(string text)
                {
                    _text = text;
                }

                public int StripIndex
                {
                    get { return _stripIndex; }
                    set { _stripIndex = value; }
                }
            }

        }

        /// <summary>
        /// Thread-safe map from standard detail ID to standard ID, shared through the static field
        /// by all jobs.
        /// </summary>
        private class StandardCollection : IStandardCollection
        {
            private readonly ConcurrentDictionary<Guid, Guid> _standardDetailIdStandardId = new ConcurrentDictionary<Guid, Guid>();

            public void SaveStandard(Guid standardDetailId, Guid standardId)
            {
                // TryAdd keeps the first pair saved for a detail; later saves for it are ignored.
                _standardDetailIdStandardId.TryAdd(standardDetailId, standardId);
            }

            /// <summary>
            /// Returns Guid.Empty for a detail that was never saved.
            /// </summary>
            public Guid GetStandard(Guid standardDetailId)
            {
                Guid result;
                if( !_standardDetailIdStandardId.TryGetValue(standardDetailId, out result))
                {
                    return Guid.Empty;
                }
                return result;
            }
        }
    }
}
