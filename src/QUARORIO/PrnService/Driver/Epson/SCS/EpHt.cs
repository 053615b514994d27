/*
 * Drives a halftone print layer. The constructor describes the job as a small XML document and
 * hands it, with the output stream, to EpsonHtHtmManaged.CreateLayerHt. The returned object then
 * backs every job and page call. Around each page this class adds raw command bytes of its own:
 * StartPage sends a preamble built from the page's print mode, paper, margins and job size before
 * the layer starts the page, and EndPage sends a closing sequence after the layer ends it. The
 * expected order is StartJob, then StartPage/EndPage pairs, then EndJob; Dispose releases the
 * layer.
 */
using QUARORIO.PrnService.Driver.Epson.HTM2Impl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using BasicTools.Logging;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{

    internal class EpHt : IEpPrintInterface
    {
        protected IEpsonPrintInterface _epPrint;
        protected IcpPrintJob _job;
        protected IcpPage _page;
        protected IImageInfo _imageInfo;
        protected bool _autoCut;
        /// <summary>
        /// Directory of the executing assembly, computed once by the static constructor.
        /// </summary>
        private static string s_dllDirectory;
        /// <summary>
        /// Base resolution that GetStartSequence divides by the halftone resolutions to get
        /// per-axis factors; for example 2400 / 1200 gives 2.
        /// </summary>
        private const ushort _epPrintResolution = 2400;
        #region constructors
        /// <summary>
        /// Throwing here happens during type initialization, so the first use of EpHt surfaces it
        /// as a TypeInitializationException and the type stays unusable for the rest of the
        /// process.
        /// </summary>
        static EpHt()
        {
            string sExecutingAssemblyname = Assembly.GetExecutingAssembly().Location;
            if (string.IsNullOrEmpty(sExecutingAssemblyname))
                throw new ApplicationException("unknown executing assembly name EpHt::EpHt()");

            s_dllDirectory = Path.GetDirectoryName(sExecutingAssemblyname);
        }

        /// <summary>
        /// The print mode is read through an as cast from the page's calibration settings and
        /// supplies the scale, channel count and bit depth written to the XML.
        /// </summary>
        public EpHt(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream, bool autoCut, bool isPaperFeedAdjustment, string installedPrinterType)
        {
            EpPrintMode pm = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
            _job = job;
            _page = page;
            _imageInfo = imageInfo;
            _autoCut = autoCut;
            
            var xData = new QUARORIO.Tools.XML.XmlTextWriterString();
            xData.WriteStartDocument();
            xData.WriteStartElement("HT");
            xData.WriteElementString("JobName", job.JobName);
            xData.WriteElementString("InstalledPrinter", installedPrinterType);
            // Writes "True" or "False", matching isPaperFeedAdjustment.
            xData.WriteElementString("IsPaperFeedAdjustment", isPaperFeedAdjustment ? isPaperFeedAdjustment.ToString() : false.ToString());
            if (isPaperFeedAdjustment)
            {
                // Integer division truncates: 1440 / 720 gives 2, while 1200 / 720 gives 1.
                int scale = pm.HtResolutionV / pm.VerticalResolution;
                xData.WriteElementString("VerticalScale", scale.ToString());
            }

            xData.WriteElementString("OutputChannels", pm.ChannelCount.OutputChannels.ToString());
            xData.WriteElementString("OutputBitDepth", pm.OutputBitDepth.ToString());
            xData.WriteElementString("PaperPath", job.PaperPath);
            xData.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
            xData.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());
            
            xData.WriteEndElement();
            xData.WriteEndDocument();
            xData.Close();
            string documentContent = xData.GetXml();
            // The finished XML string and the stream go to the factory; every IEpPrintInterface
            // call below forwards to the object it returns.
            _epPrint = EpsonHtHtmManaged.CreateLayerHt(stream, documentContent);
        }
        #endregion

        #region IEpPrintInterface Members

        public bool StartJob()
        {
            return _epPrint.StartJob();
        }

        public bool StartPage()
        {
            // The preamble goes out before the layer starts the page. Because && short-circuits, a
            // failed send returns false without calling StartPage on the layer.
            byte[] startData = GetStartSequence();
            return _epPrint.SendBytes(startData) && _epPrint.StartPage();
        }
        
        public bool EndPage(bool normal)
        {
            // The order is the reverse of StartPage: the layer closes the page first, and the end
            // bytes are sent only if that succeeded.
            if (!_epPrint.EndPage(normal))
                return false;
            byte[] endData = GetEndSequence(normal);
            return _epPrint.SendBytes(endData);
        }

        public bool EndJob()
        {
            return _epPrint.EndJob();
        }

        public IEpsonPrintInterface EpPrint
        {
            get
            {
                return _epPrint;
            }
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // Nulling the field after disposing makes a second Dispose call do nothing.
            _epPrint?.Dispose();
            _epPrint = null;
        }

        #endregion

        /// <summary>
        /// Keeps at most maxLength characters, then encodes them as ASCII, so any non-ASCII
        /// character becomes '?'. A null value yields an empty array. For example, "WORKSTATION-01"
        /// with a limit of 8 becomes the bytes of "WORKSTAT".
        /// </summary>
        private static byte[] LimitLenEncode(string value, int maxLength)
        {
            string valueToConvert = value?.Substring(0, Math.Min(value.Length, maxLength));
            return Encoding.ASCII.GetBytes(valueToConvert ?? string.Empty);
        }


        /// <summary>
        /// Builds the page preamble in memory in three stages: a header run, one JX block carrying
        /// job records, and then graphics setup commands derived from the print mode and page
        /// geometry. The whole array is returned and sent in one call by StartPage. The method is
        /// virtual so a derived class can supply its own sequence.
        /// </summary>
        protected virtual byte[] GetStartSequence()
        {
            EpPaper paper = _page.HwPageSettings.HwCalisetSettings.Paper as EpPaper;
            EpPrintMode pm = _page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
            _ = _page.HwPageSettings.HwCalisetSettings.AdvancedPaper;

            byte[] startup = null;
            using (MemoryStream dataStrm = new MemoryStream())
            {
                using (BinaryWriter wrData = new BinaryWriter(dataStrm))
                {
                    // BinaryWriter.Write(byte[]) writes the bytes raw, without a length prefix, so
                    // each command lands in the stream exactly as built.
                    wrData.Write(Enumerable.Repeat<byte>(EpCommands.DC1, (EpCommands.DC1BlockSize)).ToArray());
                    wrData.Write(EpCommands.ExitPacketMode);
                    wrData.Write(EpCommands.Initialize);
                    wrData.Write(EpCommands.StartRemoteMode);
                    // Two zero bytes form the first entry of the JX block list.
                    byte[] zeroWord = new byte[2];
                    byte[] printVersion = EpCommands.MakeEpCmd(new byte[] { 0x01 }, new byte[] { 0x01 }, 1);
                    byte[] printAttr = EpCommands.MakeEpCmd(new byte[] { 0x02 }, new byte[] { 0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00 }, 1);
                    // The converted job name appears twice: alone in this record, and in the
                    // job-id record after the type byte and JobIdDword. JobIdDword is serialized
                    // in the host's BitConverter byte order.
                    byte[] jobNameByte = EpCommands.MakeEpCmd(new byte[] { 0x08 }, EpsonJobIdManaged.ConvertJobName(_job.JobName), 1);
                    byte[] jobId = EpCommands.MakeEpCmd(new byte[] { 0x20 }, new List<byte[]>()
                    { new byte[]{EpsonJobIdManaged.JobIdType}, BitConverter.GetBytes(EpsonJobIdManaged.JobIdDword), EpsonJobIdManaged.ConvertJobName(_job.JobName) }, 1);
                    // User and machine names are truncated to the length limits before encoding,
                    // so long names are cut rather than rejected.
                    byte[] ownerName = EpCommands.MakeEpCmd(
                        new byte[] { 0x0C },
                        LimitLenEncode(Environment.UserName, EpsonSCSManaged.OwnerNameLen),
                        1);
                    byte[] hostName = EpCommands.MakeEpCmd(
                        new byte[] { 0x0D },
                        LimitLenEncode(Environment.MachineName, EpsonSCSManaged.HostNameLen),
                        1);
                    byte[] baseMedia = EpCommands.MakeEpCmd(new byte[] { 0x0F }, new byte[] { 0x01, 0x00 }, 1);
                    // Takes the first three characters of the OS version string: a version of
                    // 6.1.7601.0 gives "WinNT6.1", and 10.0.19045.0 gives "WinNT10.".
                    string os = "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3);
                    string vendor = "ColorProof " + new global::BasicTools.Version.VersionReader().ProductVersionStr;
                    byte[] vendorName = EpCommands.MakeEpCmd(new byte[] { 0x18 }, LimitLenEncode(vendor, EpsonBaseManaged.VendorNameLen), 1);
                    byte[] osType = EpCommands.MakeEpCmd(new byte[] { 0x17 }, LimitLenEncode(os, EpsonBaseManaged.OsNameLen), 1);
                    // paper comes from an as cast on the calibration paper and is used only here,
                    // for its name.
                    byte[] mediaType = EpCommands.MakeEpCmd(new byte[] { 0x19 }, LimitLenEncode(paper.Name, EpsonBaseManaged.MediaNameLen), 1);
                    List<byte[]> blockData = new List<byte[]>
                    {
                        zeroWord,
                        printVersion,
                        printAttr,
                        jobNameByte,
                        jobId,
                        ownerName,
                        hostName,
                        baseMedia,
                        vendorName,
                        osType,
                        mediaType
                    };
                    // The list order sets the order of the records inside the single JX block.
                    wrData.Write(EpCommands.MakeEpCmd("JX", blockData, 2));
                    wrData.Write(EpCommands.SetACNoPaperSaving);
                    wrData.Write(EpCommands.TerminateRemoteMode);
                    wrData.Write(EpCommands.Initialize);
                    wrData.Write(EpCommands.Switch2GraphicsMode);

                    //mange  BiDir
                    byte[] BiDirData = new byte[] { 0x1B, 0x55, (byte)(pm.BiDir == BiDirection.ON ? 0x00 : 0x01) };
                    wrData.Write(BiDirData);

                    wrData.Write(EpCommands.SetColorMode);
                    wrData.Write(EpCommands.SetMicroWeave);
                    // Every multi-byte value in this method is reversed on big-endian hosts, so
                    // the command always carries little-endian bytes. Its width follows the
                    // property's type.
                    var data = BitConverter.GetBytes(pm.PrintModeIndex);
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(data);
                    wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x6D }, data, 2));

                    bool bExactBits = true;
                    // bExactBits is a constant true, so this always ends in 0x11.
                    wrData.Write(new byte[] { 0x1B, 0x28, 0x65, 0x02, 0x00, 0x00, (byte)(bExactBits ? 0x11 : 0x12) });

                    const byte cDataCompress = 9;
                    const byte cPackBits = 96;
                    // Integer division, then a cast to byte. With HtResolutionV 1200 and
                    // HtResolutionH 600, imageColorBit is 2400/600 = 4, imageColorH is 2400/1200 =
                    // 2 and imageColorV is 2400/600 = 4. A resolution of 720 gives 3.
                    byte imageColorBit = (byte)(_epPrintResolution / Math.Min(pm.HtResolutionV, pm.HtResolutionH));
                    byte imageColorH = (byte)(_epPrintResolution / pm.HtResolutionV);
                    byte imageColorV = (byte)(_epPrintResolution / pm.HtResolutionH);
                    wrData.Write(EpCommands.MakeEpCmd(
                        new byte[] { 0x1b, 0x28, 0x55 },
                        new byte[]{ imageColorBit, imageColorH, imageColorV, cPackBits, cDataCompress },
                        2));

                    // Job height is treated as millimetres: it is divided by 25.4 to get inches
                    // and multiplied by the vertical dot rate, then truncated. For example, 297 mm
                    // at 1200 gives 14031.5, which becomes 14031.
                    data = BitConverter.GetBytes((int)((_page.JobSize.height / 25.4) * (pm.HtResolutionV)));
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(data);
                    wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x43 }, data, 2));
                    
                    // Top and bottom margins are converted the same way and both use the vertical
                    // resolution. They travel as two 4-byte ints in one command, top first.
                    var marginTop = BitConverter.GetBytes((int)(_page.HwPageSettings.PageMargins.Top / 25.4 * (pm.HtResolutionV)));
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(marginTop);
                    var marginBottom = BitConverter.GetBytes((int)(_page.HwPageSettings.PageMargins.Bottom / 25.4 * (pm.HtResolutionV)));
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(marginBottom);
                    wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x63 }, new List<byte[]> { marginTop, marginBottom }, 2));

                    // Width adds the left and right margins and uses the horizontal resolution;
                    // height adds the top and bottom margins and uses the vertical one. For
                    // example, 210 + 5 + 5 = 220 mm at 600 gives 5196.
                    var pageWidth = BitConverter.GetBytes((int)((_page.JobSize.width + _page.HwPageSettings.PageMargins.Left + _page.HwPageSettings.PageMargins.Right) / 25.4 * (pm.HtResolutionH)));
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(pageWidth);
                    var pageHeight = BitConverter.GetBytes((int)((_page.JobSize.height + _page.HwPageSettings.PageMargins.Top + _page.HwPageSettings.PageMargins.Bottom) / 25.4 * (pm.HtResolutionV)));
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(pageHeight);
                    wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x53 }, new List<byte[]> { pageWidth, pageHeight }, 2));
                    // Reuses the packing and compression constants and the two per-axis factors,
                    // in a different order from the 0x55 command.
                    wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x44 }, new byte[] { cPackBits, cDataCompress, imageColorH, imageColorV }, 2));
                    startup = dataStrm.ToArray();
                }
            }
            return startup;
        }

        /// <summary>
        /// Builds the closing bytes sent after the layer ends a page. It always writes a form feed
        /// and re-initializes, then sends a JX block with a single record, leaves remote mode and
        /// initializes again. The zeroed payloads below match the sizes GetStartSequence used: 8
        /// bytes for width plus height, 4 for page length and 8 for the two margins.
        /// </summary>
        protected virtual byte[] GetEndSequence(bool normal)
        {
            byte[] endup = null;

            using (MemoryStream dataStrm = new MemoryStream())
            {
                using (BinaryWriter wrData = new BinaryWriter(dataStrm))
                {
                    // Reset page size in case of abort
                    if (!normal)
                    {
                        wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x53 }, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, 2));
                        wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x43 }, new byte[] { 0x00, 0x00, 0x00, 0x00 }, 2));
                        wrData.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x63 }, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, 2));
                    }

                    wrData.Write(EpCommands.FF);
                    wrData.Write(EpCommands.Initialize);
                    wrData.Write(EpCommands.StartRemoteMode);
                    wrData.Write(EpCommands.LoadDefaultValues);
                    byte[] zeroWord = new byte[2];
                    // Same record id as the start sequence's first record, but with the value 0x02
                    // instead of 0x01.
                    byte[] cJobEjectData = EpCommands.MakeEpCmd(new byte[] { 0x01 }, new byte[] { 0x02 }, 1);
                    List<byte[]> blockData = new List<byte[]>
                    {
                        zeroWord,
                        cJobEjectData
                    };
                    wrData.Write(EpCommands.MakeEpCmd("JX", blockData, 2));
                    wrData.Write(EpCommands.TerminateRemoteMode);
                    wrData.Write(EpCommands.Initialize);
                    endup = dataStrm.ToArray();
                }
            }
            return endup;
        }
    }
}
