/*
 * Turns one page's print settings into an HTM2 parameter XML string and creates a managed halftone
 * print engine from it on the page's job stream. The constructor checks the settings, works out
 * the media id, writes the sections PrinterInformation, JobInformation, PrintModeConfig and
 * PrinterMediaSettings under an HTM root, logs the result and only then creates the engine. The
 * four lifecycle methods pass their calls and boolean results straight to that engine; the layer
 * job calls them as StartJob, StartPage, then EndPage and EndJob. The engine is also exposed so
 * the raster frontend can write through it, and Dispose releases it.
 */
using System;
using System.Xml;

using BasicTools.Logging;

using QUARORIO.Tools.XML;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Epson.SCPx300.CpAction;
using QUARORIO.PrnShared.Epson.SCP5300.Api;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnService.Driver.Epson.SCPx300;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    /// <summary>
    /// Builds the HTM2 parameter XML from the page's print mode, paper and advanced paper settings,
    /// and creates the managed halftone engine on the stream.
    /// </summary>
    internal class EpHtmSally : IEpPrintInterface, IDisposable
    {
        #region Member

        /// <summary>
        /// Set once, at the end of the constructor; null after Dispose.
        /// </summary>
        protected IEpsonPrintInterface _epPrint;

        #endregion

        /// <summary>
        /// If any check or XML step throws, no object is returned, so the caller's print-interface
        /// field stays null and its EndPage and CancelJob skip the Epson calls.
        /// </summary>
        public EpHtmSally(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream, byte[] hid)
        {
            // Both the print mode and the paper must be HTMSally types, and only colour mode is
            // accepted; anything else throws before any XML is written.
            IEpHtmSallyPrintMode ept = page.HwPageSettings.HwCalisetSettings.Printmode as IEpHtmSallyPrintMode;
            if (ept == null)
            {
                throw new ArgumentException("No Epson HTMSally PrintMode");
            }

            IEpHtmSallyPaper  ep = page.HwPageSettings.HwCalisetSettings.Paper as IEpHtmSallyPaper;
            if (ep == null)
            {
                throw new ArgumentException("No Epson HTMSally Paper");
            }

            if (ept.ColorMode != EpColorModeEnum.Color)
            {
                throw new Exception("The Color Mode is not supported yet.");
            }

            //
            // prepare HTM data
            //
            int mediaId = 0;
            // The media id depends on photo versus matte black; a value of 0 falls back to the
            // paper's base media.
            if (ept.PhotoBlack)
            {
                mediaId = ep.HtmIdPb;
            }
            else
            {
                mediaId = ep.HtmIdMb;
            }

            // Use base media when no media id is set
            //---------------------------------------------
            if (mediaId == 0)
            {
                // For example, with photo black on and HtmIdPb of 0, the value written is the
                // integer value of the paper's base media.
                mediaId = (int)ep.BaseMedia;
            }

            //---------------------------------------------
            XmlTextWriterString xwFormat = new XmlTextWriterString();
            xwFormat.WriteStartDocument();
            xwFormat.WriteStartElement("HTM");

            //---------------------------------------------
            xwFormat.WriteStartElement("PrinterInformation");
            // The cast assumes the concrete settings class; a different implementation throws an
            // invalid cast here.
            string installedPrinterType = ((CpPrintJobPageHwSettings)page.HwPageSettings).PrinterName;
            xwFormat.WriteElementString("InstalledPrinterType", installedPrinterType);
            xwFormat.WriteEndElement();

            //---------------------------------------------
            xwFormat.WriteStartElement("JobInformation");

            xwFormat.WriteElementString("JobName", job.JobName);

            xwFormat.WriteElementString("UserName", Environment.UserName);

            xwFormat.WriteElementString("HostName", Environment.MachineName);

            xwFormat.WriteElementString("Vendor", "ColorProof " +
                                        (new global::BasicTools.Version.VersionReader()).ProductVersionStr);

            // The OS tag keeps the first three characters of the version string, for example
            // 6.1.7601 becomes WinNT6.1.
            xwFormat.WriteElementString("OS", "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3));

            xwFormat.WriteElementString("MediaInfo", page.HwPageSettings.HwCalisetSettings.Paper.Name);

            // Two different enums are compared by their integer values, so the result is 1 only
            // when the numbers match.
            xwFormat.WriteElementString("BiDir", (int)ept.BiDir == (int)BiDirection.ON ? "1" : "0");

            // Fixed at 2 for every print mode that reaches this point.
            int bitsPerPixel = 2;

            xwFormat.WriteElementString("BitPerPixel", bitsPerPixel.ToString());

            xwFormat.WriteElementString("InputResolutionH", ept.HorizontalResolution.ToString());
            xwFormat.WriteElementString("InputResolutionV", ept.VerticalResolution.ToString());

            xwFormat.WriteElementString("ResolutionH", ept.HtResolutionH.ToString());
            xwFormat.WriteElementString("ResolutionV", ept.HtResolutionV.ToString());

            // XmlConvert writes the sizes culture-invariantly, so the decimal separator does not
            // depend on the machine's locale.
            xwFormat.WriteElementString("PaperSizeX", XmlConvert.ToString(page.HwPageSettings.PaperSize.Width));
            xwFormat.WriteElementString("PaperSizeY", XmlConvert.ToString(page.HwPageSettings.PaperSize.Height));

            xwFormat.WriteElementString("PaperPath", job.PaperPath);

            xwFormat.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
            xwFormat.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());

            xwFormat.WriteElementString("JobSizeX", XmlConvert.ToString(page.JobSize.width));
            xwFormat.WriteElementString("JobSizeY", XmlConvert.ToString(page.JobSize.height));

            // The values below are written with ToString, which uses the current culture for
            // non-integer types.
            xwFormat.WriteElementString("OutputChannels", ept.OutputChannels.ToString());

            xwFormat.WriteElementString("PixelWidth", imageInfo.Width.ToString());
            xwFormat.WriteElementString("PixelHeight", imageInfo.Height.ToString());

            xwFormat.WriteEndElement();

            //---------------------------------------------
            xwFormat.WriteStartElement("PrintModeConfig");

            xwFormat.WriteElementString("QuarorioPrintMode", ept.QuarorioPrintMode.ToString());
            // A bool's ToString gives True or False with a capital letter, not the lowercase form
            // XmlConvert would write.
            xwFormat.WriteElementString("DotProof", (page.ProofStyle == ProofType.DotProof).ToString());

            xwFormat.WriteElementString("MediaId", mediaId.ToString());

            xwFormat.WriteElementString("MicroWeave", ept.GetMicroWeave().ToString());
            xwFormat.WriteEndElement();

            //---------------------------------------------
            xwFormat.WriteStartElement("PrinterMediaSettings");

            // The as-cast turns a mismatched type into null rather than an invalid-cast error.
            IEpCpAdvancedPaper epo = page.HwPageSettings.HwCalisetSettings.AdvancedPaper as IEpCpAdvancedPaper;
            // Throws a null reference if the advanced paper is not an IEpCpAdvancedPaper.
            xwFormat.WriteElementString("DryingScan", epo.DryingScan.ToString());
            xwFormat.WriteElementString("PlatenGap", epo.PlatenGapInt.ToString());
            xwFormat.WriteElementString("PaperFeed", epo.FeedingAdjustmentOffset.ToString());
            xwFormat.WriteElementString("PaperFeedAdjust", epo.FeedingAdjustment.ToString());
            // Written as the enum's integer value rather than its name.
            xwFormat.WriteElementString("PaperFeedAdjustmentMode", ((int)epo.PaperFeedAdjustmentMode).ToString());
            // Thickness goes through XmlConvert like the paper sizes; the other media values use
            // plain ToString.
            xwFormat.WriteElementString("PaperThickness", XmlConvert.ToString(epo.PaperThickness));
            xwFormat.WriteElementString("RollTension", epo.RollTensionInt.ToString());
            xwFormat.WriteElementString("Vacuum", epo.Vacuum.ToString());
            xwFormat.WriteEndElement();

            //---------------------------------------------
            xwFormat.WriteEndDocument();

            xwFormat.Close();
            // The XML is read only after the writer is closed, and it is logged before the engine
            // is created from it.
            string strHtm = xwFormat.GetXml();
            // The full parameter string is logged on every page, before the engine exists, so it
            // is recorded even if engine creation fails.
            Logging.Log(strHtm, ColorProofProductThread.Driver, "HTM2Parameters");

            // The engine writes to the same stream the layer job hands to the raster frontend.
            _epPrint = EpsonHtHtmManaged.CreateHtm(stream, strHtm, false);
        }

        #region IEpPrintInterface

        /// <summary>
        /// The result is passed through unchanged; the layer job turns false into a
        /// ProcessingException.
        /// </summary>
        public bool StartJob()
        {
            return _epPrint.StartJob();
        }

        public bool StartPage()
        {
            return _epPrint.StartPage();
        }

        /// <summary>
        /// The layer job passes true from its EndPage and false from CancelJob.
        /// </summary>
        public bool EndPage(bool normal)
        {
            return _epPrint.EndPage(normal);
        }

        public bool EndJob()
        {
            return _epPrint.EndJob();
        }

        #endregion

        #region IEpPrintEngine

        /// <summary>
        /// Read by the layer job to hand the engine to the raster frontend; returns null after
        /// Dispose.
        /// </summary>
        public IEpsonPrintInterface EpPrint
        {
            get { return _epPrint; }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Setting the field to null makes a second Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_epPrint != null)
            {
                _epPrint.Dispose();
                _epPrint = null;
            }
        }
        #endregion
    }
}
