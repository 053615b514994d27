/*
 * Describes one page job as an XML document and passes it, with the output stream and the
 * measurement flag, to EpsonHtHtmManaged.CreateHtm. The constructor reads paper, print mode and
 * advanced paper settings from the page and combines the microweave flags into one number. It then
 * writes printer information, job information, print mode configuration and printer media settings
 * under the HTM root. After construction, each job and page call is forwarded to the created
 * object without any command bytes added here.
 */
using System;
using System.Xml;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCPx500.Api;
using QUARORIO.PrnShared.Epson.SCPx500.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    /// <summary>
    /// Implements IEpPrintInterface by passing every call on to _epPrint; Dispose releases that
    /// object and clears the field.
    /// </summary>
    internal class EpHtm : IEpPrintInterface, IDisposable
    {
        #region Fields

        #region Protected

        protected IEpsonPrintInterface _epPrint;

        #endregion Protected

        #endregion Fields

        #region Constructors

        public EpHtm(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream,
            string installedPrinterType, bool labelJob, double labeOffsetY, bool autoCut, bool usingMeasurementProtocol)
        {
            EpPaper paper = page.HwPageSettings.HwCalisetSettings.Paper as EpPaper;
            EpPrintMode printmode = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;

            // MicroWeave entries are ORed into one bit mask; a null list leaves 0, and entries
            // with the values 1 and 4 give 5.
            int microweave = 0;
            if (printmode.MicroWeave != null)
                foreach (EpMicroWeave mikroW in printmode.MicroWeave)
                {
                    microweave |= (int) mikroW;
                }


            var xmlInfo = new XmlTextWriterString();
            xmlInfo.WriteStartDocument();
            xmlInfo.WriteStartElement("HTM");
            xmlInfo.WriteStartElement("PrinterInformation");
            xmlInfo.WriteElementString("InstalledPrinterType", installedPrinterType);
            xmlInfo.WriteEndElement();
            xmlInfo.WriteStartElement("JobInformation");
            xmlInfo.WriteElementString("IsLabelJob", labelJob.ToString());
            // Doubles go through XmlConvert.ToString, which writes them without regard to culture,
            // so 12.5 always has a dot.
            xmlInfo.WriteElementString("LabelOffsetY", XmlConvert.ToString(labeOffsetY));
            xmlInfo.WriteElementString("JobName", job.JobName);
            xmlInfo.WriteElementString("UserName", Environment.UserName);
            xmlInfo.WriteElementString("HostName", Environment.MachineName);
            xmlInfo.WriteElementString("Vendor", "ColorProof " + new global::BasicTools.Version.VersionReader().ProductVersionStr);

            // Takes the first three characters of the OS version string, the same rule EpHt uses
            // in its start sequence.
            xmlInfo.WriteElementString("OS",
                "WinNT" +
                Environment.OSVersion.Version.ToString().Substring(0,
                    3));
            xmlInfo.WriteElementString("MediaInfo", page.HwPageSettings.HwCalisetSettings.Paper.Name);
            xmlInfo.WriteElementString("BiDir", (printmode.BiDir == BiDirection.ON).ToString());
            xmlInfo.WriteElementString("BitPerPixel", printmode.OutputBitDepth.ToString());
            xmlInfo.WriteElementString("InputResolutionH", printmode.HorizontalResolution.ToString());
            xmlInfo.WriteElementString("InputResolutionV", printmode.VerticalResolution.ToString());
            xmlInfo.WriteElementString("ResolutionH", printmode.HtResolutionH.ToString());
            xmlInfo.WriteElementString("ResolutionV", printmode.HtResolutionV.ToString());
            xmlInfo.WriteElementString("PaperSizeX", XmlConvert.ToString(page.HwPageSettings.PaperSize.Width));
            xmlInfo.WriteElementString("PaperSizeY", XmlConvert.ToString(page.HwPageSettings.PaperSize.Height));
            xmlInfo.WriteElementString("PaperPath", job.PaperPath);

            xmlInfo.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
            xmlInfo.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());

            xmlInfo.WriteElementString("JobSizeX", XmlConvert.ToString(page.JobSize.width));
            xmlInfo.WriteElementString("JobSizeY", XmlConvert.ToString(page.JobSize.height));
            xmlInfo.WriteElementString("OutputChannels", printmode.ChannelCount.OutputChannels.ToString());

            // Without image information, the pixel size is written as 1 by 1.
            if (imageInfo != null)
            {
                xmlInfo.WriteElementString("PixelWidth", imageInfo.Width.ToString());
                xmlInfo.WriteElementString("PixelHeight", imageInfo.Height.ToString());
            }
            else
            {
                xmlInfo.WriteElementString("PixelWidth", 1.ToString());
                xmlInfo.WriteElementString("PixelHeight", 1.ToString());
            }

            xmlInfo.WriteEndElement();
            
            xmlInfo.WriteStartElement("PrintModeConfig");
            xmlInfo.WriteElementString("QuarorioPrintMode", printmode.QuarorioPrintMode.ToString());
            xmlInfo.WriteElementString("DotProof", page.ProofStyle == ProofType.DotProof ? true.ToString() : false.ToString());
            // As in EpHt, PhotoBlack chooses the id, but here the HTM ids are used; a zero id
            // throws before any object is created, so _epPrint is never set.
            var mediaId = printmode.PhotoBlack ? paper.HtmIdPb : paper.HtmIdMb;
            if (mediaId == 0)
                throw new Exception();
            xmlInfo.WriteElementString("MediaId", mediaId.ToString());
            xmlInfo.WriteElementString("MicroWeave", microweave.ToString());
            xmlInfo.WriteElementString("AutoCut", autoCut.ToString());
            xmlInfo.WriteEndElement();

            xmlInfo.WriteStartElement("PrinterMediaSettings");
            // The cast is not checked, so the page must carry IEpCpAdvancedPaper settings for the
            // reads below.
            var advancedPageSettings =
                page.HwPageSettings.HwCalisetSettings.AdvancedPaper as IEpCpAdvancedPaper;
            xmlInfo.WriteElementString("DryingScan", advancedPageSettings.DryingScan.ToString());
            xmlInfo.WriteElementString("PlatenGap", advancedPageSettings.PlatenGapInt.ToString());
            xmlInfo.WriteElementString("PaperFeed", advancedPageSettings.FeedingAdjustmentOffset.ToString());
            xmlInfo.WriteElementString("PaperFeedAdjust", advancedPageSettings.FeedingAdjustment.ToString());
            // The feed adjustment mode is written as its integer value, not its enum name.
            xmlInfo.WriteElementString("PaperFeedAdjustmentMode", ((int) advancedPageSettings.PaperFeedAdjustmentMode).ToString());
            xmlInfo.WriteElementString("PaperThickness", XmlConvert.ToString(advancedPageSettings.PaperThickness));
            xmlInfo.WriteElementString("RollTension", advancedPageSettings.RollTensionInt.ToString());
            xmlInfo.WriteElementString("Vacuum", advancedPageSettings.Vacuum.ToString());
            xmlInfo.WriteEndElement();

            xmlInfo.WriteEndDocument();
            xmlInfo.Close();

            var info = xmlInfo.GetXml();

            // Unlike CreateHt in EpHt, this factory gets the measurement flag directly.
            _epPrint = EpsonHtHtmManaged.CreateHtm(stream, info, usingMeasurementProtocol);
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
            // No bytes are added around the page; the result is whatever the created object
            // returns.
            return _epPrint.StartPage();
        }

        public bool EndPage(bool normal)
        {
            return _epPrint.EndPage(normal);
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
            // Clearing the field makes repeated calls do nothing.
            _epPrint?.Dispose();
            _epPrint = null;
        }

        #endregion IDisposable Members
    }
}
