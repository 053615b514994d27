/*
 * Produces the Roland printer control bytes for a page. StartPage stores job, paper and print-mode
 * data, then builds a header of PJL settings, the RDG page setup and the RTL commands that open
 * raster data. EndPage closes the raster, adds the RDGL cut job when one applies, and ends the
 * page. HeadClean, CancelJob and ResetJob build stand-alone sequences. RlCommands holds the
 * command templates, and RlCommandList collects formatted commands and encodes them as ASCII
 * bytes. Subclasses hook in through FillSpecificData and SetRlDirectionYPixelOffset, which run
 * between the general settings and the raster start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnShared.Roland.Capabilities;
using QUARORIO.PrnShared.Roland.CpAction;

namespace QUARORIO.PrnService.Driver.Roland
{
    /// <summary>
    /// Command templates whose {0} and {1} are filled by RlCommandList.AddCommand through
    /// string.Format. PJL lines end in a newline and RDG commands end in a semicolon, because the
    /// list joins commands with no separator. The escape-prefixed RTL strings are sent as written.
    /// </summary>
    class RlCommands
    {
        public const string PjlEnter = "\x1B%-12345X";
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
        public const string PjlReversePrint = "@PJL SET REVERSEPRINT={0}\n";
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
        
        public const string RtlReset = "\u001BE";
        public const string RtlEnter = "\x1B%0A";
        public const string RtlTransparencyOff = "\x1B*v1N";
        public const string RtlNonNegativeMotion = "\x1B&a1N";
        /// <summary>
        /// Filled with the plane count, so 5 output channels give the sequence ending in r-5U.
        /// </summary>
        public const string RtlSwitchToNColors = "\x1B*r-{0}U";
        public const string RtlWidth = "\x1B*r{0}S";
        public const string RtlHeight = "\x1B*r{0}T";
        public const string RtlMoveCapY = "\x1B*p{0}Y";
        public const string RtlCompressionNone = "\x1B*b0M";
        public const string RtlCompressionRLE = "\x1B*b2M";
        public const string RtlStartRasterData = "\x1B*r1A";
        public const string RtlStartRasterDataLEC2 = "\x1B*r0A";
        public const string RtlEndRasterData = "\x1B*rC";
        public const string RtlEnterRdg = "\x1B%0B";

        public const string RdgInit = "BP5,1;";
        /// <summary>
        /// Filled with the page height first and the width second, both scaled as in StartPage.
        /// </summary>
        public const string RdgPageSize = "PS {0}, {1};";
        public const string RdgEndCut = "PG;";
        public const string RdgEndPage = "!PG;";
        public const string RdgReturnToOrigin = "PU0,0;!PG0;";
    }

    /// <summary>
    /// Ordered list of command strings for one header or trailer; nothing becomes bytes until
    /// ToByteArray runs.
    /// </summary>
    class RlCommandList : IRlCommandList
    {
        private List<string> _commands = new List<string>();

        public void AddCommand(string command)
        {
            _commands.Add(command);
        }
        /// <summary>
        /// The int overload always adds the command, even when the value is zero.
        /// </summary>
        public void AddCommand(string command,int value)
        {
            _commands.Add(string.Format(command, value));
        }
        /// <summary>
        /// A null or empty value drops the whole command, so an unset print-mode, paper or page
        /// property leaves its PJL line out rather than sending an empty setting.
        /// </summary>
        public void AddCommand(string command, string value)
        {
            if (!(string.IsNullOrEmpty(value)))
                _commands.Add(string.Format(command, value));
        }
        /// <summary>
        /// Both values must be non-empty, otherwise nothing is added.
        /// </summary>
        public void AddCommand(string command, string value1, string value2)
        {
            if (!(string.IsNullOrEmpty(value1)) && !(string.IsNullOrEmpty(value2)))
                _commands.Add(string.Format(command, value1, value2));
        }

        /// <summary>
        /// Writes the commands back to back, so each template must carry its own terminator.
        /// Encoding.ASCII turns any non-ASCII character, such as an accented letter in a job or
        /// paper name, into a question mark. The writer is flushed before ToArray, otherwise
        /// buffered text would be missing from the bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] output = null;
            using (MemoryStream stream = new MemoryStream())
            {
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
                foreach (string item in _commands)
                    writer.Write(item);

                writer.Flush();
                stream.Flush();
                output = stream.ToArray();

            }

            return output;
        }

        /// <summary>
        /// Returns one entry per command for the text dump, or null when the list is empty.
        /// </summary>
        public string[] GetHeaderStrings()
        {
            string[] output = null;
            if (_commands.Count > 0)
            {
                output = _commands.ToArray();
            }
            return output;
        }
    }

    /// <summary>
    /// Holds per-page state: StartPage fills the job, paper, print-mode and page fields that the
    /// fill steps, EndPage and CreateCutJob read later, so those expect StartPage to have run on
    /// the same instance first.
    /// </summary>
    class RlPrinterJobLanguageBase
    {
        public string _jobID = string.Empty;
        protected string _jobNumber = string.Empty;
        protected string _jobName = string.Empty;
        protected string _paperName = string.Empty;
        protected string _commment = string.Empty;
        protected RlPaperBase _paper;
        protected RlPrintModeBase _printMode;
        protected RlCpPrintJobPageHwSettingsBase _hwPage;
        /// <summary>
        /// Created once per instance and never cleared, so each StartPage call appends to the
        /// commands added by earlier calls.
        /// </summary>
        private IRlCommandList _header = new RlCommandList();

        /// <summary>
        /// Page size scaled by 40 and rounded in StartPage, then used for the RDG page size
        /// command.
        /// </summary>
        private int _pageHeightPrn;
        private int _pageWidthPrn;
        /// <summary>
        /// Plane count sent to RTL: the print mode's output channels, plus one when extra gloss or
        /// extra white is present.
        /// </summary>
        private int _outChannels;

        public IRlCommandList Header
        {
            get
            {
                return _header;
            }
        }

        /// <summary>
        /// Builds the page header into outData in a fixed order: general PJL settings, subclass
        /// settings, the Y offset hook, then the RDG and RTL setup ending with start of raster
        /// data. Because of that order, raster bytes can follow the returned header directly.
        /// </summary>
        public virtual  void StartPage(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IRasterObj rasterObj,  ref byte[] outData)
        {
            _jobName = GetJobName(job);
			_jobID = ((CpPrintJobBase)job).JobId.ToString();
            _jobNumber = string.Format("Job_{0}", job.JobNumber);
            _paperName = _paperName = ((CpPrintJobBase)job).PaperName;

            // When the page settings are not Roland-specific, a default page is made with the roll
            // flag copied, no space, and a UV lamp irradiation of 100, which FillSpecificData then
            // receives.
            _hwPage = page.HwPageSettings as RlCpPrintJobPageHwSettingsBase;
            _paper = page.HwPageSettings.HwCalisetSettings.Paper as RlPaperBase;
            _printMode = page.HwPageSettings.HwCalisetSettings.Printmode as RlPrintModeBase;
            if (_hwPage == null)
            {
                _hwPage = new RlCpPrintJobPageHwSettingsBase();
                _hwPage.IsRoll = page.HwPageSettings.IsRoll;
                _hwPage.SpaceAmount = 0;
                _hwPage.UvLampIrradiation = 100;
            }

            // Uses the job size when it has a positive width, otherwise the page size. A
            // horizontal mirror on the caliset, or on the first layer of a multi-layer job, forces
            // the page size in either case.
            var size = page.JobSize != null && page.JobSize.width > 0 ? page.JobSize : page.Size;
            if (page.HwPageSettings.HwCalisetSettings.HorizontalMirror)
            {
                size = page.Size;
            }

            if (job is CpPrintJobBase)
            {
                var multiLayer = ((CpPrintJobBase)job).MultiLayer;
                if (multiLayer != null)
                {
                    var layer = multiLayer.Layers.FirstOrDefault();
                    if (layer != null && layer.HwCalisetSettings.HorizontalMirror)
                        size = page.Size;
                }
            }

            // Scales by 40 and adds just over one half before truncating, which rounds
            // non-negative sizes to the nearest integer with halves going up. For example, a
            // height of 297 gives 11880, and a width of 10.0125 gives 400.5 plus the half, which
            // is 401.
            _pageHeightPrn = (int)(size.height * 40 + 0.500000000001);
            _pageWidthPrn = (int)(size.width * 40 + 0.500000000001);

            // Text for a PJL COMMENT line with image size, pre-scale factors and both print
            // resolutions; FillGeneralData emits it.
            _commment = string.Format("W={0} H={1} X={2} Y={3} h={4} v={5}",
                imageInfo.Width, imageInfo.Height, rasterObj.PreScaleX, rasterObj.PreScaleY, _printMode.HorizontalResolution, _printMode.VerticalResolution);

            _outChannels = _printMode.OutputChannels;
            // Extra gloss or extra white adds a plane, so 4 output channels become 5.
            if (_printMode.HasExtraGloss || _printMode.HasExtraWhite)
            {
                _outChannels++;
            }

            FillGeneralData();
            FillSpecificData(_hwPage.UvLampIrradiation);

            SetRlDirectionYPixelOffset(size.height, _printMode.VerticalResolution, imageInfo.Height);

            FillInitJobData(_pageHeightPrn, _pageWidthPrn, _outChannels);
            DumpHeader();

            // The bytes contain everything accumulated in Header, including commands from earlier
            // calls on this instance.
            outData = Header.ToByteArray();
        }


        /// <summary>
        /// Hook that does nothing in the base class. It receives the unscaled page height, the
        /// vertical resolution in dpi and the image height in pixels. It runs after
        /// FillSpecificData and before FillInitJobData, so anything a subclass adds to Header here
        /// lands between them.
        /// </summary>
        protected virtual void SetRlDirectionYPixelOffset(double pageHeightMM, int verticalResolutionDpi, int imageHeightPixel)
        {
          
        }
        /// <summary>
        /// Writes the header to a text file, one command per line, when the IsRasterDataDumpActive
        /// setting in the running executable's config file is true. The config file is the
        /// executable's file name plus .config in the same folder, so Service.exe reads
        /// Service.exe.config.
        /// </summary>
        private void DumpHeader()
        {
            Process process = Process.GetCurrentProcess();
            bool isRasterDataDumpActive = false;

            if (process != null && process.MainModule != null && !string.IsNullOrEmpty(process.MainModule.FileName))
            {
                FileInfo info = new FileInfo(process.MainModule.FileName);
                if (info != null && !string.IsNullOrEmpty(info.DirectoryName))
                {
                    string confFile = Path.Combine(info.DirectoryName, info.Name + ".config");

                    if (!string.IsNullOrEmpty(confFile) && File.Exists(confFile))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(confFile);
                        XmlNodeList nodeList = doc.DocumentElement.SelectNodes("applicationSettings/QUARORIO.PrnService.Properties.Settings/setting");
                        if (nodeList != null)
                        {
                            foreach (XmlNode node in nodeList)
                            {
                                // A setting matches on the value of its first attribute. A value
                                // that does not parse as a bool resets the flag, and the search
                                // goes on with later settings.
                                if ((node.Attributes != null && node.Attributes.Count > 0) && node.Attributes[0].Value == "IsRasterDataDumpActive")
                                {
                                    XmlNode selNode = node.SelectSingleNode("value");
                                    if (selNode != null && bool.TryParse(selNode.InnerText, out isRasterDataDumpActive))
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

            if (isRasterDataDumpActive)
            {
                string filePath = "c:\\QUARORIO_dev_Gradations\\HeaderRoland.txt";

                //Write Roland Header  Data.
                try
                {
                    // The old dump is deleted first, and any file error is logged rather than
                    // stopping the page.
                    File.Delete(filePath);
                    string[] headerData = this.Header.GetHeaderStrings();
                    File.WriteAllLines(filePath, headerData);
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Builds the page trailer into outData: end-of-raster commands, then the RDGL cut job if
        /// any, then the end-of-page sequence. outData is resized to exactly the sum of the three
        /// lengths and fully overwritten.
        /// </summary>
        public virtual void EndPage(IcpPrintJob job, IcpLayerJob layerJob, ref byte[] outData)
        {
            var rasterEndData = FillEndRasterData().ToByteArray();
            var pageEndData = FillEndPageData().ToByteArray();

            // Cut Job
            var rdglData = new byte[0];
            var rdglSize = 0;

            IcpCutJob cutJob = job.CutJob;
            //Ensure this is the last layer
            if (cutJob != null)
            {
                // The cut job is added only when there is no layer job or this is the last layer,
                // so a multi-layer page is cut once, after its final layer.
                if (layerJob == null || layerJob.LastLayer)
                {
                    rdglData = CreateCutJob(cutJob).ToRdgl();
                    rdglSize += rdglData.Length;
                }
            }

            // For example, 8 bytes of raster end, 20 of cut data and 30 of page end give a 58-byte
            // buffer, with the cut data at offset 8 and the page end at 28.
            int headerSize = rasterEndData.Length + pageEndData.Length + rdglSize;
            Array.Resize(ref outData, headerSize);
            Array.Copy(rasterEndData, outData, rasterEndData.Length);
            Array.Copy(rdglData, 0, outData, rasterEndData.Length, rdglData.Length);
            Array.Copy(pageEndData, 0, outData, rasterEndData.Length + rdglData.Length, pageEndData.Length);
        }

        /// <summary>
        /// Builds a stand-alone cleaning sequence. If the cleaning mode's description is empty, the
        /// DO CLEANING line is dropped and only the reset commands remain.
        /// </summary>
        public void HeadClean(IHeadClean headCleanMode, ref byte[] outData)
        {
            RlCommandList commandList = new RlCommandList();
            commandList.AddCommand(RlCommands.RtlReset);
            commandList.AddCommand(RlCommands.PjlEnter);
            commandList.AddCommand(RlCommands.PjlComment, "HEAD CLEAN");
            commandList.AddCommand(RlCommands.PjlDoCleaning, headCleanMode.Description);
            commandList.AddCommand(RlCommands.PjlReset);
            commandList.AddCommand(RlCommands.PjlLanguageReset);

            outData = commandList.ToByteArray();
        }

        /// <summary>
        /// Ends a page in progress: it switches to RDG, ends the page, then resets PJL and the
        /// language. The method is static and uses no page state.
        /// </summary>
        public static void CancelJob(ref byte[] outData)
        {
            RlCommandList commandList = new RlCommandList();
            commandList.AddCommand(RlCommands.RtlEnterRdg);
            commandList.AddCommand(RlCommands.RdgEndPage);
            commandList.AddCommand(RlCommands.PjlEnter);
            commandList.AddCommand(RlCommands.PjlReset);
            commandList.AddCommand(RlCommands.PjlLanguageReset);

            outData = commandList.ToByteArray();
        }

        /// <summary>
        /// Resets RTL, PJL and the language without sending an RDG end-page.
        /// </summary>
        public static void ResetJob(ref byte[] outData)
        {
            RlCommandList commandList = new RlCommandList();
            commandList.AddCommand(RlCommands.RtlReset);
            commandList.AddCommand(RlCommands.PjlEnter);
            commandList.AddCommand(RlCommands.PjlReset);
            commandList.AddCommand(RlCommands.PjlLanguageReset);

            outData = commandList.ToByteArray();
        }
        /// <summary>
        /// Hook for printer-specific settings added after the general ones. It gets the page's UV
        /// lamp irradiation, which is 100 when StartPage created default page settings.
        /// </summary>
        protected virtual void FillSpecificData(int uvLampIrradiation)
        {
         
        }

        /// <summary>
        /// Uses the reversed cut job when the page's caliset settings are horizontally mirrored,
        /// and the normal one otherwise.
        /// </summary>
        protected virtual ICutJob CreateCutJob(IcpCutJob cutJob)
        {
            var ps = _hwPage;
            if (!ps.HwCalisetSettings.HorizontalMirror)
                return RlCutJobFactory.CreateCutJob(cutJob);
            else
                return RlCutJobFactory.CreateCutJobReverse(cutJob);
        }

        /// <summary>
        /// Adds the reset sequence, comment lines naming paper, print mode, page details and
        /// printer, then the PJL settings. String settings that are null or empty are left out by
        /// AddCommand, while numbers converted with ToString always appear.
        /// </summary>
        protected virtual void FillGeneralData()
        {
            _header.AddCommand(RlCommands.RtlReset);
            _header.AddCommand(RlCommands.PjlEnter);
            _header.AddCommand(RlCommands.PjlReset);
            _header.AddCommand(RlCommands.PjlComment, _paper.Name);
            _header.AddCommand(RlCommands.PjlComment, _paper.Id.ToString());
            _header.AddCommand(RlCommands.PjlComment, _printMode.Name);
            _header.AddCommand(RlCommands.PjlComment, _printMode.Id.ToString());
            _header.AddCommand(RlCommands.PjlComment, _commment);
            // PrinterName is read through the CpPrintJobPageHwSettings view of the page settings.
            _header.AddCommand(RlCommands.PjlComment, ((CpPrintJobPageHwSettings)_hwPage).PrinterName);

            // The job name is cut to 16 characters and wrapped in parentheses.
            _header.AddCommand(RlCommands.PjlSetName, FormatName(_jobName));
            _header.AddCommand(RlCommands.PjlBitsPerPixel,_printMode.BitPerPixel.ToString());
            _header.AddCommand(RlCommands.PjlDotType, _printMode.DotType);
            _header.AddCommand(RlCommands.PjlDotSizeDefinition, _printMode.DotSizeDefinition);
            _header.AddCommand(RlCommands.PjlFeedResolution, _printMode.VerticalResolution.ToString());
            _header.AddCommand(RlCommands.PjlScanResoulution, _printMode.HorizontalResolution.ToString());
            _header.AddCommand(RlCommands.PjlScanSpeed, _printMode.ScanSpeed);
            _header.AddCommand(RlCommands.PjlPassesPerLine, _printMode.PassesPerLine);
            _header.AddCommand(RlCommands.PjlPassMask, _printMode.PassMask);
            _header.AddCommand(RlCommands.PjlPlaneMask, _printMode.PlaneMask);
            _header.AddCommand(RlCommands.PjlBiDirection, _printMode.BiDir.ToString());
            _header.AddCommand(RlCommands.PjlJobType, _printMode.JobType);
            _header.AddCommand(RlCommands.PjlFeedLines, _printMode.FeedLines);
            _header.AddCommand(RlCommands.PjlOverPrint, _printMode.Overprint);
            _header.AddCommand(RlCommands.PjlNozzleMask, _printMode.NozzleMask);
            _header.AddCommand(RlCommands.PjlPlaneAllocation, _printMode.PlaneAllocation); 
            _header.AddCommand(RlCommands.PjlCleanWhilePrint, _hwPage.CleanWhilePrinting);
            _header.AddCommand(RlCommands.PjlSpace, _hwPage.SpaceAmount.ToString());
            _header.AddCommand(RlCommands.PjlCalibration, _paper.Calibration);
            _header.AddCommand(RlCommands.PjlFeedSpeed, _paper.FeedSpeed);
            _header.AddCommand(RlCommands.PjlVacuumPower, _paper.PrintingVacuumPower);
            _header.AddCommand(RlCommands.PjlHeadHeight, _paper.HeadHeight);
        }
        /// <summary>
        /// Enters RDGL3 for the page size, then RTL for the raster setup. RLE compression is
        /// declared and raster data started last, so the raster stream that follows must be
        /// RLE-encoded.
        /// </summary>
        protected virtual void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            _header.AddCommand(RlCommands.PjlEnterRDGL3);
            _header.AddCommand(RlCommands.RdgInit);
            // Height goes before width, matching the order of the PS template.
            _header.AddCommand(RlCommands.RdgPageSize, pageHeightPrn.ToString(), pageWidthPrn.ToString());
            _header.AddCommand(RlCommands.RtlEnter);
            _header.AddCommand(RlCommands.RtlTransparencyOff);
            _header.AddCommand(RlCommands.RtlNonNegativeMotion);
            _header.AddCommand(RlCommands.RtlSwitchToNColors, outChannels.ToString());
            _header.AddCommand(RlCommands.RtlCompressionRLE);
            _header.AddCommand(RlCommands.RtlStartRasterData);
        }

        /// <summary>
        /// Closes raster data and switches back to RDG, where the cut job and the end-page commands
        /// follow.
        /// </summary>
        private IRlCommandList FillEndRasterData()
        {
            var endRasterData = new RlCommandList();
            endRasterData.AddCommand(RlCommands.RtlEndRasterData);
            endRasterData.AddCommand(RlCommands.RtlEnterRdg);
            return endRasterData;
        }

        /// <summary>
        /// ReturnToOrigin takes precedence over AutoCut. With AutoCut, a roll gets the RDG end-cut
        /// and a PJL sheet cut, while a sheet gets only the PJL entry. With neither flag, the page
        /// is ended in RDG. Every branch finishes with a PJL reset and a language reset.
        /// </summary>
        private IRlCommandList FillEndPageData()
        {
            IRlCommandList endPageData = new RlCommandList();
            if (_hwPage.ReturnToOrigin)
            {
                endPageData.AddCommand(RlCommands.RtlEnterRdg);
                endPageData.AddCommand(RlCommands.RdgReturnToOrigin);
                endPageData.AddCommand(RlCommands.PjlEnter);
            }
            else if (_hwPage.AutoCut)
            {
                if (_hwPage.IsRoll)
                {
                    endPageData.AddCommand(RlCommands.RdgEndCut);
                    endPageData.AddCommand(RlCommands.PjlEnter);
                    endPageData.AddCommand(RlCommands.PjlDoSheetCut);
                }
                else
                {
                    endPageData.AddCommand(RlCommands.PjlEnter);
                }
            }
            else
            {
                endPageData.AddCommand(RlCommands.RdgEndPage);
                endPageData.AddCommand(RlCommands.PjlEnter);
            }

            endPageData.AddCommand(RlCommands.PjlReset);
            endPageData.AddCommand(RlCommands.PjlLanguageReset);
            return endPageData;
        }

        /// <summary>
        /// For French, Italian, Brazilian Portuguese and Spanish, as read from the registry, the
        /// name is Job followed by the job number. Otherwise it is the job's own name, or TestJob
        /// when that is empty. The result is never null, which FormatName relies on.
        /// </summary>
        private string GetJobName(IcpPrintJob job)
        {
            LanguageUtil.LanguageID languageId = LanguageUtil.ReadRegistryLanguage();

            if (languageId == LanguageUtil.LanguageID.French || languageId == LanguageUtil.LanguageID.Italian
                || languageId == LanguageUtil.LanguageID.BrazilianPortuguese || languageId == LanguageUtil.LanguageID.Spanish)
            {
                return string.Format("Job {0}", job.JobNumber);
            }

            if (string.IsNullOrEmpty(job.JobName))
            {
                return "TestJob";
            }
            else
            {
                return job.JobName;
            }
        }
        /// <summary>
        /// Keeps at most the first 16 characters: ABCDEFGHIJKLMNOPQRS becomes (ABCDEFGHIJKLMNOP),
        /// and a 5-character name stays whole.
        /// </summary>
        protected string FormatName(string name)
        {
            return string.Format("({0})", name.Substring(0, Math.Min(16, name.Length)));
        }
    }
}
