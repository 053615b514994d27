/*
 * Builds the byte streams a Mutoh printer receives for a job: a PJL/RDG/RTL header at page start,
 * an end-of-page trailer, and standalone head-clean, cancel and reset sequences. StartPage copies
 * job, paper, print-mode and page hardware settings into fields. It then calls FillGeneralData,
 * FillSpecificData and FillInitJobData, which append in that order to the shared Header list, and
 * turns that list into ASCII bytes. EndPage reads the _hwPage that StartPage set, so StartPage
 * must run first for a page. Each command is a MutohCommands format string filled through
 * MutohCommandList.AddCommand, whose string overloads leave a command out when its value is null
 * or empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using QUARORIO.CPTypes;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Mutoh.Api;
using QUARORIO.PrnService.Driver.Mutoh.VS628MP;
using QUARORIO.PrnService.Properties;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Mutoh;
using QUARORIO.PrnShared.Mutoh.Capabilities;
using QUARORIO.PrnShared.Mutoh.CpAction;
using QUARORIO.PrnShared.Printer;
using BasicTools.Logging;

namespace QUARORIO.PrnService.Driver.Mutoh
{
    internal class MutohPrinterJobLanguage
    {
        public class MutohCommands
        {
            /// <summary>
            /// PJL universal exit sequence; it opens every PJL block in HeadClean, CancelJob,
            /// ResetJob and the page trailer.
            /// </summary>
            public const string PjlEnter = "\x001b%-12345X";
            public const string PjlReset = "@PJL RESET\n";
            public const string PjlSetName = "@PJL SET NAME={0}\n";
            public const string PjlComment = "@PJL COMMENT {0}\n";
            public const string PjlBitsPerPixel = "@PJL SET BITSPERPIXEL={0}\n";
            public const string PjlDotType = "@PJL SET DOTTYPE={0}\n";
            public const string PjlDotSizeDefinition = "@PJL SET DOTSIZEDEFINITION={0}\n";
            public const string PjlFeedResolution = "@PJL SET FEEDRESOLUTION={0}\n";
            public const string PjlScanResoulution = "@PJL SET SCANRESOLUTION={0}\n";
            public const string PjlScanSpeed = "@PJL SET SCANSPEED={0}\n";
            public const string PjlFeedSpeed = "@PJL SET FEEDSPEED={0}\n";
            public const string PjlPassesPerLine = "@PJL SET PASSESPERLINE={0}\n";
            public const string PjlPassMask = "@PJL SET PASSMASK={0}\n";
            public const string PjlPlaneMask = "@PJL SET PLANEMASK={0}\n";
            public const string PjlBiDirection = "@PJL SET BIDIRECTION={0}\n";
            public const string PjlJobType = "@PJL SET JOBTYPE={0}\n";
            public const string PjlFeedLines = "@PJL SET FEEDLINES={0}\n";
            public const string PjlOverPrint = "@PJL SET OVERPRINT={0}\n";
            public const string PjlNozzleMask = "@PJL SET NOZZLEMASK={0}\n";
            public const string PjlCleanWhilePrint = "@PJL SET CLEANINGWHILEPRINTING={0}\n";
            public const string PjlCalibration = "@PJL SET CALIBRATION={0}\n";
            public const string PjlHeadHeight = "@PJL SET HEADHEIGHT={0}\n";
            public const string PjlVacuumPower = "@PJL SET PRINTINGVACUUMPOWER={0}\n";
            public const string PjlSpace = "@PJL SET SPACE={0}\n";
            public const string PjlUVLamp = "@PJL SET UVLAMP={0}\n";
            public const string PjlUVLampPosition = "@PJL SET UVLAMPPOSITION={0}\n";
            public const string PjlUVLampPowerControl = "@PJL SET UVLAMPPOWERCONTROL={0}\n";
            public const string PjlUVLampEnable = "@PJL SET UVLAMPENABLE={0}\n";
            public const string PjlPlaneAllocation = "@PJL SET PLANEALLOCATION={0}\n";
            public const string PjlStepFeed = "@PJL SET STEPFEED={0}\n";
            public const string PjlScanInterval = "@PJL SET SCANINTERVAL={0}\n";
            public const string PjlDryingTime = "@PJL SET DRYINGTIME={0}\n";
            public const string PjlDryingFeed = "@PJL SET DRYINGFEED={0}\n";
            public const string PjlHeaterTemperature = "@PJL SET HEATERTEMPERATURE={0}\n";
            public const string PjlSetJobID = "@PJL SET JOBID={0}\n";
            public const string PjlSetJobName = "@PJL SET JOBNAME={0}\n";
            public const string PjlSetJobFileType = "@PJL SET JOBFILETYPE={0}\n";
            public const string PjlSetJobMedia = "@PJL SET JOBMEDIA={0}\n";
            public const string PjlSetThumbnail = "@PJL SET THUMBNAIL={0}\n";
            public const string PjlSetPrefeed = "@PJL SET PREFEED={0}\n";
            public const string PjlDoSheetCut = "@PJL DO SHEETCUT\n";
            public const string PjlDoCleaning = "@PJL DO CLEANING={0}\n";
            public const string PjlEnterRDGL3 = "@PJL ENTER LANGUAGE=RDGL3\n";
            public const string PjlLanguageReset = "@PJL ENTER LANGUAGE=RESET\n";
            public const string RtlReset = "\x001bE";
            public const string RtlEnter = "\x001b%0A";
            public const string RtlTransparencyOff = "\x001b*v1N";
            public const string RtlNonNegativeMotion = "\x001b&a1N";
            /// <summary>
            /// The count is written with a leading minus, so 5 channels gives ESC*r-5U.
            /// </summary>
            public const string RtlSwitchToNColors = "\x001b*r-{0}U";
            public const string RtlWidth = "\x001b*r{0}S";
            public const string RtlHeight = "\x001b*r{0}T";
            public const string RtlMoveCapY = "\x001b*p255Y";
            public const string RtlCompressionNone = "\x001b*b0M";
            public const string RtlCompressionRLE = "\x001b*b2M";
            public const string RtlStartRasterData = "\x001b*r1A";
            public const string RtlStartRasterDataLEC2 = "\x001b*r0A";
            public const string RtlEndRasterData = "\x001b*rC";
            public const string RtlEnterRdg = "\x001b%0B";
            public const string RdgInit = "BP5,1;";
            public const string RdgPageSize = "PS {0}, {1};";
            public const string RdgEndCut = "PG;";
            public const string RdgEndPage = "!PG;";
            public const string RdgReturnToOrigin = "PU0,0;!PG0;";
        }

        private const string JobFileTypeConstStr = "";

        public string _jobID = string.Empty;
        protected string _jobNumber = string.Empty;
        protected string _jobName = string.Empty;
        protected string _paperName = string.Empty;
        protected string _commment = string.Empty;
        protected MutohPaper _paper;
        protected MutohPrintMode _printMode;
        protected MutohCpPrintJobPageHwSettingsBase _hwPage;
        private int _pageHeightPrn;
        private int _pageWidthPrn;
        private int _outChannels;

        /// <summary>
        /// Page header accumulator, created once per instance; the three Fill methods append to it
        /// in call order and StartPage serializes it.
        /// </summary>
        private IMutohCommandList _header = new MutohCommandList();

        /// <summary>
        /// Appends the reset and PJL preamble and the job-wide settings. It needs _paper,
        /// _printMode and _hwPage, which StartPage sets beforehand. String settings that are null
        /// or empty are left out, while numeric values passed through ToString always produce a
        /// line.
        /// </summary>
        protected void FillGeneralData()
        {
            // The RTL reset and the PJL entry come first so that the @PJL commands below are read
            // as PJL.
            Header.AddCommand("\x001bE");
            Header.AddCommand("\x001b%-12345X");

            Header.AddCommand("@PJL RESET\n");
            Header.AddCommand("@PJL COMMENT {0}\n", _paper.Name);
            Header.AddCommand("@PJL COMMENT {0}\n", _paper.Id.ToString());
            Header.AddCommand("@PJL COMMENT {0}\n", _printMode.Name);
            Header.AddCommand("@PJL COMMENT {0}\n", _printMode.Id.ToString());
            // Carries the W/H/X/Y/h/v summary built in StartPage.
            Header.AddCommand("@PJL COMMENT {0}\n", _commment);

            // The PJL name is the job name cut to 16 characters and wrapped in parentheses.
            Header.AddCommand(MutohCommands.PjlSetName, FormatName(_jobName));
            Header.AddCommand("@PJL SET BITSPERPIXEL={0}\n", _printMode.BitPerPixel.ToString());
            Header.AddCommand("@PJL SET DOTTYPE={0}\n", _printMode.DotType);
            Header.AddCommand("@PJL SET DOTSIZEDEFINITION={0}\n", _printMode.DotSizeDefinition);
            Header.AddCommand("@PJL SET FEEDRESOLUTION={0}\n", _printMode.VerticalResolution.ToString());
            Header.AddCommand("@PJL SET SCANRESOLUTION={0}\n", _printMode.HorizontalResolution.ToString());
            Header.AddCommand("@PJL SET SCANSPEED={0}\n", _printMode.ScanSpeed);
            Header.AddCommand("@PJL SET PASSESPERLINE={0}\n", _printMode.PassesPerLine);
            Header.AddCommand("@PJL SET PASSMASK={0}\n", _printMode.PassMask);
            Header.AddCommand("@PJL SET PLANEMASK={0}\n", _printMode.PlaneMask);
            Header.AddCommand("@PJL SET BIDIRECTION={0}\n", _printMode.BiDir.ToString());
            Header.AddCommand("@PJL SET JOBTYPE={0}\n", _printMode.JobType);
            Header.AddCommand("@PJL SET FEEDLINES={0}\n", _printMode.FeedLines);
            Header.AddCommand("@PJL SET OVERPRINT={0}\n", _printMode.Overprint);
            Header.AddCommand("@PJL SET NOZZLEMASK={0}\n", _printMode.NozzleMask);
            Header.AddCommand("@PJL SET PLANEALLOCATION={0}\n", _printMode.PlaneAllocation);
            Header.AddCommand("@PJL SET CLEANINGWHILEPRINTING={0}\n", _hwPage.CleanWhilePrinting);
            Header.AddCommand("@PJL SET SPACE={0}\n", _hwPage.SpaceAmount.ToString());
            Header.AddCommand("@PJL SET CALIBRATION={0}\n", _paper.Calibration);
            Header.AddCommand("@PJL SET FEEDSPEED={0}\n", _paper.FeedSpeed);
            Header.AddCommand("@PJL SET HEADHEIGHT={0}\n", _paper.HeadHeight);
        }

        /// <summary>
        /// Adds the UV lamp settings and the job identification. Id, name and media are each cut to
        /// at most 230 characters, so a 300-character name keeps its first 230. An empty id, name
        /// or media drops that line.
        /// </summary>
        protected void FillSpecificData()
        {
            MutohPrintMode pm = _printMode;
            Header.AddCommand(MutohCommands.PjlUVLamp, pm.UVLamp);
            Header.AddCommand(MutohCommands.PjlUVLampPosition, pm.UVLampPosition);
            Header.AddCommand(MutohCommands.PjlUVLampPowerControl, pm.UVLampPowerControl);
            Header.AddCommand(MutohCommands.PjlUVLampEnable, pm.UVLampEnable);
            Header.AddCommand(MutohCommands.PjlSetJobFileType, JobFileTypeConstStr);
            Header.AddCommand(MutohCommands.PjlSetJobID, _jobID.Substring(0, Math.Min(_jobID.Length, 230)));
            Header.AddCommand(MutohCommands.PjlSetJobName, _jobName.Substring(0, Math.Min(_jobName.Length, 230)));
            Header.AddCommand(MutohCommands.PjlSetJobMedia, _paperName.Substring(0, Math.Min(_paperName.Length, 230)));
        }

        /// <summary>
        /// Switches from PJL to RDGL3, initialises it and sets the page size in the scaled units
        /// from StartPage. It then enters RTL with transparency off, the channel count and RLE
        /// compression, and ends with start-raster so that image data can follow the header
        /// directly.
        /// </summary>
        protected void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            Header.AddCommand(MutohCommands.PjlEnterRDGL3);
            Header.AddCommand(MutohCommands.RdgInit);
            // Height precedes width in the PS command.
            Header.AddCommand(MutohCommands.RdgPageSize, pageHeightPrn.ToString(), pageWidthPrn.ToString());
            Header.AddCommand(MutohCommands.RtlEnter);
            Header.AddCommand(MutohCommands.RtlTransparencyOff);
            Header.AddCommand(MutohCommands.RtlNonNegativeMotion);
            Header.AddCommand(MutohCommands.RtlSwitchToNColors, outChannels.ToString());
            Header.AddCommand(MutohCommands.RtlCompressionRLE);
            Header.AddCommand(MutohCommands.RtlStartRasterData);
        }

        /// <summary>
        /// Builds the page trailer by joining the raster-end and end-page sequences, replacing
        /// whatever outData held; parts of 10 and 25 bytes give a 35-byte array. It depends on
        /// _hwPage from the preceding StartPage. job and layerJob are not read.
        /// </summary>
        public void EndPage(IcpPrintJob job, IcpLayerJob layerJob, ref byte[] outData)
        {
            byte[] rasterEndData = FillEndRasterData().ToByteArray();
            byte[] endData = FillEndPageData().ToByteArray();
            Array.Resize<byte>(ref outData, rasterEndData.Length + endData.Length);
            Array.Copy(rasterEndData, outData, rasterEndData.Length);
            Array.Copy(endData, 0, outData, rasterEndData.Length, endData.Length);
        }

        /// <summary>
        /// Closes the raster block, returns to RDG and issues the RTL reset; the three commands are
        /// the same for every page.
        /// </summary>
        private IMutohCommandList FillEndRasterData()
        {
            IMutohCommandList header = new MutohCommandList();
           header.AddCommand(MutohCommands.RtlEndRasterData);
            header.AddCommand(MutohCommands.RtlEnterRdg);
            header.AddCommand(MutohCommands.RtlReset);
            return header;
        }

        public IMutohCommandList Header
        {
            get
            {
                return _header;
            }
        }

        /// <summary>
        /// Per-page entry point: caches job data and settings, sizes the page, builds the whole
        /// header into Header and returns it as ASCII bytes in outData. job must be a
        /// CpPrintJobBase and the caliset paper and print mode must be Mutoh types, because the
        /// as-casts are dereferenced without null checks.
        /// </summary>
        public virtual void StartPage(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, Common.IRasterObj rasterObj, ref byte[] outData)
        {
            _jobName = GetJobName(job);
            _jobID = (job as CpPrintJobBase).JobId.ToString();
            _jobNumber = string.Format("Job_{0}", job.JobNumber);
            _paperName = _paperName = (job as CpPrintJobBase).PaperName;
            _hwPage = page.HwPageSettings as MutohCpPrintJobPageHwSettingsBase;
            _paper = page.HwPageSettings.HwCalisetSettings.Paper as MutohPaper;
            _printMode = page.HwPageSettings.HwCalisetSettings.Printmode as MutohPrintMode;

            // For non-Mutoh page settings a default object is built. It keeps only the roll flag
            // and a space amount of 0, and FillGeneralData and FillEndPageData read it later.
            if (_hwPage == null)
            {
                _hwPage = new MutohCpPrintJobPageHwSettingsBase();
                _hwPage.IsRoll = page.HwPageSettings.IsRoll;
                _hwPage.SpaceAmount = 0;
            }

            // The scaled job size is used when it exists with a positive width; otherwise the
            // plain page size is used.
            PageSize size = page.JobSize != null && page.JobSize.width > 0 ?
                                page.JobSize :
                                page.Size;

            if (page.HwPageSettings.HwCalisetSettings.HorizontalMirror)
            {
                // For mirrored pages the normal page size is used instead of the scaled version
                size = page.Size;
            }

            bool isMultiLayer = (job as CpPrintJobBase).MultiLayer != null;

            // Scales by 40 and rounds half up; the tiny epsilon lifts values that land just under
            // .5 through floating-point error. A size of 10.27 gives 410.8 + 0.5 = 411.3, so 411,
            // and 10.26 gives 410.9, so 410.
            _pageHeightPrn = (int)(size.height * 40 + 0.5 + .000000000001);
            _pageWidthPrn = (int)(size.width * 40 + 0.5 + .000000000001);

            _commment = string.Format("W={0} H={1} X={2} Y={3} h={4} v={5}",
                imageInfo.Width,
                imageInfo.Height,
                rasterObj.PreScaleX,
                rasterObj.PreScaleY,
                _printMode.HorizontalResolution,
                _printMode.VerticalResolution);

            // One channel is added when gloss or white is present, and only one when both are; 4
            // channels with white gives 5.
            _outChannels = _printMode.OutputChannels;
            if (_printMode.HasExtraGloss || _printMode.HasExtraWhite)
                _outChannels++;
            FillGeneralData();
            FillSpecificData();
            FillInitJobData(_pageHeightPrn, _pageWidthPrn, _outChannels);

            // DumpHeader runs after all three Fill steps so that the dump matches the bytes sent.
            DumpHeader();

            outData = Header.ToByteArray();
        }

        /// <summary>
        /// Writes the header as text lines when the .config file beside the running executable
        /// holds a setting IsRasterDataDumpActive whose value is true. The setting is matched on
        /// its first attribute, and a missing or unparsable value leaves the flag false. Errors
        /// while deleting or writing the dump are logged and swallowed, so page output continues.
        /// </summary>
        private void DumpHeader()
        {
            Process currentProc = Process.GetCurrentProcess();
            bool isRasterDataDumpActive = false;
            if (currentProc != null && currentProc.MainModule != null && !string.IsNullOrEmpty(currentProc.MainModule.FileName))
            {
                FileInfo fi = new FileInfo(currentProc.MainModule.FileName);
                if (fi != null && !string.IsNullOrEmpty(fi.DirectoryName))
                {
                    string filePath = Path.Combine(fi.DirectoryName, fi.Name + ".config");
                    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(filePath);
                        XmlNodeList descNodes = doc.DocumentElement.SelectNodes("applicationSettings/QUARORIO.PrnService.Properties.Settings/setting");
                        if (descNodes != null)
                        {
                            foreach (XmlNode node in descNodes)
                            {
                                if (node.Attributes != null && node.Attributes.Count > 0)
                                {
                                    // A match whose value parses ends the search; otherwise the
                                    // flag is reset to false and the remaining nodes are still
                                    // checked.
                                    if (node.Attributes[0].Value == "IsRasterDataDumpActive")
                                    {
                                        XmlNode containerNode = node.SelectSingleNode("value");
                                        if (containerNode != null && bool.TryParse(containerNode.InnerText, out isRasterDataDumpActive))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            isRasterDataDumpActive = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (isRasterDataDumpActive)
            {
                String filePath = "c:\\QUARORIO_dev_Gradations\\HeaderRoland.txt";

                try
                {
                    File.Delete(filePath);

                    string[] data = Header.GetHeaderStrings();
                    File.WriteAllLines(filePath, data);
                }
                catch (Exception e)
                {
                    global::BasicTools.Logging.Logging.LogException(e);
                }
            }
        }

        /// <summary>
        /// Standalone maintenance stream: reset, PJL entry, a comment, the cleaning command with
        /// the mode's description, then PJL and language reset. If Description is null or empty the
        /// cleaning line is left out.
        /// </summary>
        public void HeadClean(IHeadClean headCleanMode, ref byte[] outData)
        {
            MutohCommandList header = new MutohCommandList();

            header.AddCommand(MutohCommands.RtlReset);
            header.AddCommand(MutohCommands.PjlEnter);
            header.AddCommand(MutohCommands.PjlComment, "HEAD CLEAN");
            header.AddCommand(MutohCommands.PjlDoCleaning, headCleanMode.Description);
            header.AddCommand(MutohCommands.PjlReset);
            header.AddCommand(MutohCommands.PjlLanguageReset);

            outData = header.ToByteArray();
        }

        /// <summary>
        /// Static and independent of page state: returns to RDG and ends the page before resetting
        /// PJL and the language.
        /// </summary>
        public static void CancelJob(ref byte[] outData)
        {
            MutohCommandList header = new MutohCommandList();
            header.AddCommand(MutohCommands.RtlEnterRdg);
            header.AddCommand(MutohCommands.RdgEndPage);
            header.AddCommand(MutohCommands.PjlEnter);
            header.AddCommand(MutohCommands.PjlReset);
            header.AddCommand(MutohCommands.PjlLanguageReset);
            outData = header.ToByteArray();
        }

        /// <summary>
        /// Differs from CancelJob by starting with an RTL reset instead of an RDG page end.
        /// </summary>
        public static void ResetJob(ref byte[] outData)
        {
            MutohCommandList header = new MutohCommandList();
            header.AddCommand(MutohCommands.RtlReset);
            header.AddCommand(MutohCommands.PjlEnter);
            header.AddCommand(MutohCommands.PjlReset);
            header.AddCommand(MutohCommands.PjlLanguageReset);
            outData = header.ToByteArray();
        }

        public enum MutohEndPageOperation
        {
            CutSheet,
            ReturnToOrigin
        }
        protected virtual ICutJob CreateCutJob(IcpCutJob cutJob)
        {
            return null;
        }

        /// <summary>
        /// Picks the page ending, and ReturnToOrigin wins over AutoCut. Roll media with auto cut
        /// gets an RDG cut and a PJL sheet cut, sheets with auto cut only re-enter PJL, and with
        /// neither flag the RDG end-page command is sent. Every branch finishes with PJL reset and
        /// language reset.
        /// </summary>
        private IMutohCommandList FillEndPageData()
        {
            IMutohCommandList header = new MutohCommandList();

            if (_hwPage.ReturnToOrigin)
            {
                header.AddCommand(MutohCommands.RtlEnterRdg);
                header.AddCommand(MutohCommands.RdgReturnToOrigin);
                header.AddCommand(MutohCommands.PjlEnter);
            }
            else if(_hwPage.AutoCut)
            {
                if (_hwPage.IsRoll)
                {
                    header.AddCommand(MutohCommands.RdgEndCut);
                    header.AddCommand(MutohCommands.PjlEnter);
                    header.AddCommand(MutohCommands.PjlDoSheetCut);
                }
                else
                    header.AddCommand(MutohCommands.PjlEnter); 
            }
            else
            {
                header.AddCommand(MutohCommands.RdgEndPage);
                header.AddCommand(MutohCommands.PjlEnter);
            }
 
            header.AddCommand(MutohCommands.PjlReset);
            header.AddCommand(MutohCommands.PjlLanguageReset);

            return header;
        }

        /// <summary>
        /// For the English, Spanish, Brazilian Portuguese and Chinese registry languages the name
        /// is always "Job N" from the job number. Other languages use the job's own name, or
        /// TestJob when that name is null or empty.
        /// </summary>
        private string GetJobName(IcpPrintJob job)
        {
            LanguageUtil.LanguageID languageID = LanguageUtil.ReadRegistryLanguage();
            if (languageID == LanguageUtil.LanguageID.English ||
                languageID == LanguageUtil.LanguageID.Spanish ||
                languageID == LanguageUtil.LanguageID.BrazilianPortuguese ||
                languageID == LanguageUtil.LanguageID.Chinese
               )
            {
                return string.Format("Job {0}", job.JobNumber);
            }

            if (string.IsNullOrEmpty(job.JobName))
            {
                return "TestJob";
            }
            return job.JobName;
        }

        /// <returns>The name truncated to 16 chars, in parentheses</returns>
        protected string FormatName(string name)
        {
            // Example: "Job 7" becomes "(Job 7)", and a 20-character name keeps its first 16
            // characters.
            return string.Format("({0})", name.Substring(0, Math.Min(16, name.Length)));
        }

        /// <summary>
        /// Ordered list of formatted command strings. The string overloads skip a command when any
        /// of their values is null or empty, while the int overload always adds it.
        /// </summary>
        public class MutohCommandList : IMutohCommandList
        {
            private List<string> _commands = new List<string>();

            public void AddCommand(string command)
            {
                _commands.Add(command);
            }

            public void AddCommand(string command, int value)
            {
                _commands.Add(string.Format(command, value));
            }

            public void AddCommand(string command, string value)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _commands.Add(string.Format(command, value));
                }
            }

            public void AddCommand(string command, string value1, string value2)
            {
                if (!string.IsNullOrEmpty(value1) && !string.IsNullOrEmpty(value2))
                {
                    _commands.Add(string.Format(command, value1, value2));
                }
            }

            /// <summary>
            /// Writes all commands back to back using ASCII, so characters outside ASCII become
            /// question marks. An empty list gives an empty array.
            /// </summary>
            public byte[] ToByteArray()
            {
                byte[] content = null;

                using (MemoryStream ms = new MemoryStream())
                {
                    StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.ASCII);

                    foreach (string cmd in _commands)
                    {
                        sw.Write(cmd);
                    }

                    sw.Flush();
                    ms.Flush();

                    content = ms.ToArray();
                }

                return content;
            }

            /// <summary>
            /// Returns the commands as an array, or null when the list is empty.
            /// </summary>
            public string[] GetHeaderStrings()
            {
                string[] commands = null;
                if (_commands.Count > 0)
                {
                    commands = _commands.ToArray();
                }
                return commands;
            }
        }
    }
}
