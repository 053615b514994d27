/*
 * Runs an Epson print job through an object made by EpsonHtHtmManaged.CreateHt and wraps every
 * page in printer command bytes built here. The constructor writes job and print mode settings
 * into an XML document and passes it, with the output stream, to the factory. StartPage sends the
 * start sequence through that object with SendBytes and then starts the page. EndPage ends the
 * page and then sends the end sequence. Both sequences are built from the page given to the
 * constructor, so every page of an instance gets the same settings. Measurement jobs get shorter
 * sequences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BasicTools.Version;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCPx500.Api;
using QUARORIO.PrnShared.Epson.SCPx500.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    /// <summary>
    /// Implements IEpPrintInterface by passing job and page calls on to _epPrint and adding command
    /// bytes around each page; a subclass can replace either sequence by overriding
    /// GetStartSequence or GetEndSequence.
    /// </summary>
    internal class EpHt : IEpPrintInterface, IDisposable
    {
        #region Fields

        #region Protected
        
        /// <summary>
        /// When true, both sequences leave out the JX job information commands; the start sequence
        /// also drops the DC1 block, exit packet mode and initialize prefix, and the end sequence
        /// drops LoadDefaultValues.
        /// </summary>
        protected bool _isMeasurementJob;
        protected IEpsonPrintInterface _epPrint;

        protected IcpPrintJob _job;
        protected IcpPage _page;
        protected IImageInfo _imageInfo;
        protected IDualStream _stream;
        protected bool _autoCut;
        /// <summary>
        /// Subtracted from the job height in the print data height and page height commands; sizes
        /// are divided by 25.4 there, so they are handled as millimetres.
        /// </summary>
        protected double _labeOffsetY;

        #endregion Protected

        #region Private

        /// <summary>
        /// Set once by the static constructor and used to find the binary file that goes into the
        /// start sequence's last EX command.
        /// </summary>
        private static string s_dllDirectory;

        #endregion Private

        /// <summary>
        /// Divided by the halftone resolutions to get the step size bytes; a 1200 dpi axis gives
        /// 2400 / 1200 = 2.
        /// </summary>
        private const ushort _epPrintResolution = 2400;
        #endregion Fields

        /// <summary>
        /// An empty assembly location makes this throw, and then the type cannot be used at all.
        /// </summary>
        static EpHt()
        {
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            if (string.IsNullOrEmpty(assemblyLocation))
            {
                throw new ApplicationException("unknown executing assembly name EpHt::EpHt()");
            }

            s_dllDirectory = Path.GetDirectoryName(assemblyLocation);
        }

        #region Constructors

        /// <summary>
        /// Only the print mode is read here; paper and advanced paper settings are read from the
        /// stored page each time a start sequence is built.
        /// </summary>
        public EpHt(IcpPrintJob job,  IcpPage page, IImageInfo imageInfo, IDualStream stream, 
            bool labelJob, double labeOffsetY, bool autoCut, bool usingMeasurementProtocol, bool isPaperFeedAdjustment,
            string installedPrinterType)
        {
            EpPrintMode printmode = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;

            _job = job;
            _page = page;
            _imageInfo = imageInfo;
            _stream = stream;
            _autoCut = autoCut;
            _labeOffsetY = labeOffsetY;

            // The XML document with root HT is the only job description CreateHt gets; the
            // measurement flag is not in it and is kept in _isMeasurementJob instead.
            XmlTextWriterString xmlInfo = new XmlTextWriterString();
            xmlInfo.WriteStartDocument();
            xmlInfo.WriteStartElement("HT");
            xmlInfo.WriteElementString("JobName", job.JobName);
            xmlInfo.WriteElementString("InstalledPrinter", installedPrinterType);
            xmlInfo.WriteElementString("IsPaperFeedAdjustment", isPaperFeedAdjustment.ToString());
            if (isPaperFeedAdjustment)
            {
                // Written only for paper feed adjustment jobs: the halftone vertical resolution
                // divided by the input vertical resolution.
                var verticalScale = printmode.HtResolutionV/printmode.VerticalResolution;
                xmlInfo.WriteElementString("VerticalScale", verticalScale.ToString());
            }

            xmlInfo.WriteElementString("IsLabelJob", labelJob.ToString());
            xmlInfo.WriteElementString("OutputChannels", printmode.ChannelCount.OutputChannels.ToString());
            xmlInfo.WriteElementString("OutputBitDepth", printmode.OutputBitDepth.ToString());
            xmlInfo.WriteElementString("PhotoBlack", printmode.PhotoBlack.ToString());
            xmlInfo.WriteElementString("PaperPath", job.PaperPath);
            xmlInfo.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
            xmlInfo.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());
            xmlInfo.WriteEndElement();     
            xmlInfo.WriteEndDocument();
            xmlInfo.Close();
            
            string info = xmlInfo.GetXml();

            _isMeasurementJob = usingMeasurementProtocol;

            // The created object gets the output stream; StartPage and EndPage also push their
            // command bytes through this object with SendBytes.
            _epPrint = EpsonHtHtmManaged.CreateHt(stream, info);
        }

        #endregion Constructors

        #region Methods

        #region Public

        public Boolean StartJob()
        {            
            return _epPrint.StartJob();
        }

        public bool StartPage()
        {      
            // The start sequence goes out before the page starts; because && stops early, a failed
            // send returns false and StartPage is never called.
            var sequence = GetStartSequence();
            return _epPrint.SendBytes(sequence) && _epPrint.StartPage();
        }

        public bool EndPage(bool normal)
        {
            // The end sequence comes after the page end and is not sent at all when EndPage fails.
            if (!_epPrint.EndPage(normal))
            {
                return false;
            }

            var sequence = GetEndSequence(normal);
            return _epPrint.SendBytes(sequence);
        }

        public bool EndJob()
        {
            return _epPrint.EndJob();
        }

        #endregion Public
        #endregion Methods

        public IEpsonPrintInterface EpPrint => _epPrint;

        #region IDisposable Members

        public void Dispose()
        {
            // Clearing the field makes a second Dispose do nothing.
            _epPrint?.Dispose();
            _epPrint = null;
        }

        #endregion IDisposable Members

        /// <summary>
        /// Cuts the text to at most maxLength characters before ASCII encoding, so "ABCDEFG" with 4
        /// gives four bytes; null gives an empty array, and non-ASCII characters become '?' as
        /// usual for Encoding.ASCII.
        /// </summary>
        private static byte[] LimitLenEncode(String value, int maxLength)
        {
            var constrainedResult = value?.Substring(0, Math.Min(value.Length, maxLength));
            return Encoding.ASCII.GetBytes(constrainedResult ?? String.Empty);
        }

        /// <summary>
        /// Builds the whole per-page prefix in memory, in this order: an optional reset and JX job
        /// information, then media and feed settings in remote mode, then resolution, compression
        /// and size commands in graphics mode. None of the three casts is checked, so the page must
        /// carry the SCPx500 paper, print mode and advanced paper types.
        /// </summary>
        protected virtual byte[] GetStartSequence()
        {
            var paper = _page.HwPageSettings.HwCalisetSettings.Paper as EpPaper;
            var printmode = _page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
            var advPaper = _page.HwPageSettings.HwCalisetSettings.AdvancedPaper as IEpCpAdvancedPaper;

            byte[] result = null;

            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                if (!_isMeasurementJob)
                {
                    bw.Write(
                        Enumerable.Repeat(EpCommands.DC1, EpCommands.DC1BlockSize).ToArray());
                    bw.Write(EpCommands.ExitPacketMode);
                    bw.Write(EpCommands.Initialize);
                    bw.Write(EpCommands.Initialize);
                }

                bw.Write(EpCommands.StartRemoteMode);

                // JX nests eleven subcommands in list order: the two-byte ph10Id, destination, job
                // status, job name, job id, owner, host, application model, vendor, OS and media
                // name; owner, host, vendor, OS and media name are cut to the EpsonBaseManaged
                // length limits.
                if (!_isMeasurementJob)
                {
                    var ph10Id = new byte[] {0x00, 0x00};
                    var jxDestinationId = EpCommands.MakeEpCmd(new byte[] {0x01}, new byte[] {0x01}, 0x01);
                    var jxJobStatus = EpCommands.MakeEpCmd(new byte[] {0x02}, new byte[] {0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00 }, 0x01);
                    var jobName = EpCommands.MakeEpCmd(new byte[] {0x08}, EpsonJobIdManaged.ConvertJobName(_job.JobName), 0x01);
                    var jobIdCmd = EpCommands.MakeEpCmd(new byte[] {0x20}, new List<byte[]> { new byte[] { EpsonJobIdManaged.JobIdType }, BitConverter.GetBytes(EpsonJobIdManaged.JobIdDword), EpsonJobIdManaged.ConvertJobName(_job.JobName) }, 0x01);

                    var jobOwner = EpCommands.MakeEpCmd(new byte[] { 0x0C }, LimitLenEncode(Environment.UserName, EpsonBaseManaged.OwnerNameLen), 0x01);
                    var hostName = EpCommands.MakeEpCmd(new byte[] { 0x0D }, LimitLenEncode(Environment.MachineName, EpsonBaseManaged.HostNameLen), 0x01);
                    var appModelCmd = EpCommands.MakeEpCmd(new byte[] { 0x0F }, new byte[] {0x01, 0x00}, 0x01);

                    // Takes the first three characters of the version string, so version
                    // 6.3.9600.0 gives WinNT6.3.
                    var os = "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3);
                    var vendor = "ColorProof " + new VersionReader().ProductVersionStr;
                    var vendorCmd = EpCommands.MakeEpCmd(new byte[] { 0x18 }, LimitLenEncode(vendor, EpsonBaseManaged.VendorNameLen), 0x01);
                    var osCmd = EpCommands.MakeEpCmd(new byte[] { 0x17 }, LimitLenEncode(os, EpsonBaseManaged.OsNameLen), 0x01);
                    var mediaTypeCmd = EpCommands.MakeEpCmd(new byte[] { 0x19 }, LimitLenEncode(paper.Name, EpsonBaseManaged.MediaNameLen), 0x01);

                    var jxCommands = new List<byte[]> { ph10Id, jxDestinationId, jxJobStatus, jobName, jobIdCmd, jobOwner, hostName, appModelCmd, vendorCmd, osCmd, mediaTypeCmd };
                    bw.Write(EpCommands.MakeEpCmd("JX", jxCommands, 0x02));
                }

                // The halftone media id depends on PhotoBlack; a zero id for the chosen variant
                // throws, so no sequence is returned.
                var mediaId = (byte) (printmode.PhotoBlack ? paper.HtIdPb : paper.HtIdMb);
                if (mediaId == 0)
                    throw new Exception();

                bw.Write(EpCommands.MakeEpCmd("MI",
                    new byte[]
                    {
                        0x00, 0x01, mediaId, 0x63
                    }, 0x02));
                    
                // VerticalBorderless picks the last byte of this SN command, 0x00 or 0x01.
                bw.Write(EpCommands.MakeEpCmd("SN",
                    !_job.VerticalBorderless
                        ? new byte[]
                        {
                            0x00, 0x84, 0x00
                        }
                        : new byte[]
                        {
                            0x00, 0x84, 0x01
                        }, 0x02));

                // Roll tension, platen gap, feeding adjustment and its offset are each truncated
                // to one byte and sent in their own SN command.
                var value = (byte) advPaper.RollTensionInt;
                bw.Write(EpCommands.MakeEpCmd("SN",
                    new byte[]
                    {
                        0x00, 0x89, value
                    }, 0x02));

                value = (byte) advPaper.PlatenGapInt;
                bw.Write(EpCommands.MakeEpCmd("SN",
                    new byte[]
                    {
                        0x00, 0x01, value
                    }, 0x02));


                bw.Write(EpCommands.MakeEpCmd("SN",
                    new byte[]
                    {
                        0x00, 0x08, 0x01
                    }, 0x02));
                
                value = (byte) advPaper.FeedingAdjustment;
                bw.Write(EpCommands.MakeEpCmd("SN",
                    new byte[]
                    {
                        0x00, 0x04, value
                    }, 0x02));

                value = (byte) advPaper.FeedingAdjustmentOffset;
                bw.Write(EpCommands.MakeEpCmd("SN",
                    new byte[]
                    {
                        0x00, 0x82, value
                    }, 0x02));

                // Vacuum is scaled into the range 1 to 85: 100 gives 100 / 1.68 + 0.8 = 60.32,
                // sent as 60, while 0 gives 0.8, truncated to 0 and raised to 1.
                value = (byte) (advPaper.Vacuum / 1.68 + 0.8);
                if (value > 85)
                {
                    value = 85;
                }
                else if (value <= 0)
                {
                    value = 1;
                }

                bw.Write(EpCommands.MakeEpCmd("SN",
                    new byte[]
                    {
                        0x00, 0x05, value
                    }, 0x02));

                byte[] data = new byte[3];
                data[0] = 0;
                // Thickness is sent in tenths as two little-endian bytes after a zero byte: 30.0
                // becomes 300, so the bytes are 0x2C and 0x01.
                var paperThickness = advPaper.PaperThickness * 10;
                data[1] = (byte) ((int) paperThickness % 0x100);
                data[2] = (byte) ((int) paperThickness >> 8);
                bw.Write(EpCommands.MakeEpCmd("PH", data, 0x02));


                if (_job.HorizontalBorderless)
                {
                    bw.Write(EpCommands.MakeEpCmd("FP",
                        new byte[]
                        {
                            0x00, 0xDC, 0xFF
                        }, 0x02));
                }
                else
                {
                    bw.Write(EpCommands.MakeEpCmd("FP",
                        new byte[]
                        {
                            0x00, 0x00, 0x00
                        }, 0x02));
                }

                bw.Write(EpCommands.MakeEpCmd("EX",
                    new byte[]
                    {
                        0x00, 0x00, 0x00, 0x00, 0x05, 0x00
                    }, 0x02));

                bw.Write(EpCommands.MakeEpCmd("EX",
                    new byte[]
                    {
                        0x00, 0x00, 0x00, 0x00, 0x14, 0x00
                    }, 0x02));

                // The first AC command carries the autocut choice as 0x01 or 0x00.
                bw.Write(EpCommands.MakeEpCmd("AC",
                    new byte[]
                    {
                        0x00, _autoCut ? (byte)0x01 : (byte)0x00
                    }, 0x02));

                bw.Write(EpCommands.MakeEpCmd("AC",
                    new byte[]
                    {
                        0x00, 0x40
                    }, 0x02));

                // Only the exact text ManualFeed picks the first PP payload; any other paper path,
                // null included, gets the second.
                if (_job.PaperPath == "ManualFeed")
                {
                    bw.Write(EpCommands.MakeEpCmd("PP",
                        new byte[]
                        {
                            0x00, 0x02, 0x00
                        }, 0x02));
                }
                else
                {
                    bw.Write(EpCommands.MakeEpCmd("PP",
                        new byte[]
                        {
                            0x00, 0x03, 0x00
                        }, 0x02));
                }
                
                var mtrCmd = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x37, 0x00 };
                // The file is read from disk on every call, so a missing file makes each StartPage
                // throw; its bytes follow the six-byte header inside a single EX command.
                var mtrData = File.ReadAllBytes(Path.Combine(s_dllDirectory, "MTR_7E20B0B1A36_1.bin"));
                bw.Write(EpCommands.MakeEpCmd("EX", new List<byte[]> { mtrCmd, mtrData }, 0x02));

                bw.Write(EpCommands.MakeEpCmd("FM",
                    new byte[]
                    {
                        0x00, 0x00
                    }, 0x02));

                // Every command after this point is written outside remote mode, after the switch
                // to graphics mode.
                bw.Write(EpCommands.TerminateRemoteMode);

                bw.Write(EpCommands.Switch2GraphicsMode);

                byte stepSize = 0x09;
                ushort compMode = 0x0060; // compression mode: 0x0001: Block transfer, 0x0060: Hrlez
                // With HtResolutionH 1200 and HtResolutionV 2400, the three step bytes are 2400 /
                // 1200 = 2, 2400 / 2400 = 1 and 2400 / 1200 = 2; only the low byte 0x60 of
                // compMode is sent.
                byte horizontalStepSizeValue = (byte)(_epPrintResolution / Math.Min(printmode.HtResolutionV, printmode.HtResolutionH));
                byte verticalStepSizeValue = (byte)(_epPrintResolution / printmode.HtResolutionV);
                byte horizontalStepSize = (byte)(_epPrintResolution / printmode.HtResolutionH);
                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x55 }, new byte[] { horizontalStepSizeValue, verticalStepSizeValue, horizontalStepSize, (byte)(compMode % 256), stepSize }, 0x02));

                //Set bi-dir mode                
                bw.Write(new byte[] {0x1b, 0x55, (byte) (printmode.BiDir == BiDirection.ON? 0x00 : 0x01)});

                // set print data height
                var printDataHeight = BitConverter.GetBytes((int) ((_page.JobSize.height - _labeOffsetY) / 25.4 * printmode.HtResolutionV));
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(printDataHeight);
                }

                // The print data height leaves out the label offset: a 254 mm job height at 1200
                // dpi is 10 inches, so 12000 lines, sent as a four-byte int; the reverse above
                // keeps little-endian order on big-endian hosts.
                bw.Write(EpCommands.MakeEpCmd(new byte[]{0x1b, 0x28, 0x43}, printDataHeight, 0x02));

                // blank line
                var blankLineTop = BitConverter.GetBytes((int)(_page.HwPageSettings.PageMargins.Top / 25.4 * printmode.HtResolutionV));
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(blankLineTop);
                }
                var blankLineBottom = BitConverter.GetBytes((int)(_page.HwPageSettings.PageMargins.Bottom / 25.4 * printmode.HtResolutionV));
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(blankLineBottom);
                }
                // Top and bottom margins are converted the same way and sent together as two
                // four-byte values.
                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x63 }, new List<byte[]> { blankLineTop, blankLineBottom }, 0x02));

                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x4b }, new byte[] { 0x00, 0x02 }, 0x02));
                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x69 }, new byte[] { 0x01 }, 0x02));

                var printModeNo = BitConverter.GetBytes(printmode.PrintModeNo);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(printModeNo);
                }
                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x6D }, printModeNo, 0x02));
                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x65 }, new byte[] { 0x00, (byte)printmode.DotSize }, 0x02));
                // This command repeats compMode's low byte, stepSize and two of the step bytes, in
                // a different order from the first resolution command.
                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x44 }, new byte[] { (byte)(compMode % 256), stepSize, verticalStepSizeValue, horizontalStepSize }, 0x02));

                // Page width adds the left and right margins to the job width at the horizontal
                // resolution; page height adds the top and bottom margins to the height minus the
                // label offset at the vertical one. A 210 mm width with no margins at 1200 dpi
                // gives (int)(210 / 25.4 * 1200) = 9921.
                var widthData = BitConverter.GetBytes((int) ((_page.JobSize.width +
                                                             _page.HwPageSettings.PageMargins.Left +
                                                             _page.HwPageSettings.PageMargins.Right) / 25.4 * printmode.HtResolutionH));
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(widthData);
                }

                var heightData = BitConverter.GetBytes((int)((_page.JobSize.height - _labeOffsetY +
                                                              _page.HwPageSettings.PageMargins.Top +
                                                              _page.HwPageSettings.PageMargins.Bottom) / 25.4 * printmode.HtResolutionV));
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(heightData);
                }

                bw.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x53 }, new List<byte[]>{ widthData, heightData }, 0x02));

                result = ms.ToArray();
            }

            return result;
        }

        /// <summary>
        /// On an abnormal end, the size, print data height and blank line commands of the start
        /// sequence are sent again with zeroed payloads of the same lengths; form feed, initialize
        /// and remote mode follow in every case.
        /// </summary>
        protected virtual byte[] GetEndSequence(bool normal)
        {
            byte[] sequence = null;

            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                if (!normal)
                {
                    bw.Write(EpCommands.MakeEpCmd(new byte[] {0x1b, 0x28, 0x53}, new byte[8], 0x02));
                    bw.Write(EpCommands.MakeEpCmd(new byte[] {0x1b, 0x28, 0x43}, new byte[4], 0x02));
                    bw.Write(EpCommands.MakeEpCmd(new byte[] {0x1b, 0x28, 0x63}, new byte[8], 0x02));
                }

                bw.Write(EpCommands.FF);
                bw.Write(EpCommands.Initialize);
                bw.Write(EpCommands.StartRemoteMode);
                
                // For print jobs, defaults are reloaded and a short JX command is sent with ph10Id
                // and a destination subcommand whose byte differs from the one in the start
                // sequence.
                if (!_isMeasurementJob)
                {
                    bw.Write(EpCommands.LoadDefaultValues);

                    var ph10Id = new byte[] { 0x00, 0x00 };
                    var jxDestinationId = EpCommands.MakeEpCmd(new byte[] { 0x01 }, new byte[] { 0x02 }, 0x01);
                    var jxCommands = new List<byte[]> { ph10Id, jxDestinationId };
                    bw.Write(EpCommands.MakeEpCmd("JX", jxCommands, 0x02));
                }

                // The sequence leaves remote mode and ends with a final initialize.
                bw.Write(EpCommands.TerminateRemoteMode);
                bw.Write(EpCommands.Initialize);
                sequence = ms.ToArray();            
            }

            return sequence;
        }
    }
}
