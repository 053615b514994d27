/*
 * Describes one print job as XML for the HP SDK. The constructor gathers printer, job, print mode
 * and media data from the job, its page and the page's caliset settings, and logs the XML at debug
 * level. It then has the SDK create the native job packer on the given stream. Every other member
 * forwards to that packer, and Dispose releases it.
 */
using BasicTools.Logging;
using BasicTools.Util;
using System;
using System.Xml;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HpJobPacker : IHpPrintInterface
    {
        protected IHpzPrintInterface _hpPrint;
      

        /// <summary>
        /// The page's paper must be an HpPaper, its print mode an HpPrintMode, its advanced paper
        /// an IHPCpAdvancedPaper, and the job an IcpCp05XmlPrintJob. Otherwise the `as` casts yield
        /// null and the member reads below throw NullReferenceException.
        /// </summary>
        public HpJobPacker(PrnShared.Api.CpAction.IcpPrintJob job, PrnShared.Api.CpAction.IcpPage page, PrnShared.Api.IImageInfo imageInfo, PrnShared.Api.IDualStream stream, string installedPrinterType, string ipAdress, int machineWidthLimitInches, bool labelJob, double labeOffsetY, bool autoCut, bool usingMeasurementProtocol, int loadedPaper)
        {
            var hwPaper = page.HwPageSettings.HwCalisetSettings.Paper as PrnShared.HP.LFP.Capabilities.HpPaper;
            var printMode = page.HwPageSettings.HwCalisetSettings.Printmode as PrnShared.HP.LFP.Capabilities.HpPrintMode;
            
            var xml = new QUARORIO.Tools.XML.XmlTextWriterString();
            xml.WriteStartDocument();

            xml.WriteStartElement("JobPacker");
            {
                xml.WriteStartElement("PrinterInformation");
                {
                    xml.WriteElementString("InstalledPrinterType", installedPrinterType);
                    xml.WriteElementString("IpAdress", ipAdress);
                    xml.WriteElementString("MachineWidthLimitInches", machineWidthLimitInches.ToString());
                    xml.WriteElementString("LoadedPaper", loadedPaper.ToString());
                }
                xml.WriteEndElement();

                xml.WriteStartElement("JobInformation");
                {
                    xml.WriteElementString("IsLabelJob", labelJob.ToString());
                    // XmlConvert writes doubles in invariant form, so 12.5 stays "12.5" under any
                    // culture. bool.ToString gives "True" or "False".
                    xml.WriteElementString("LabelOffsetY", XmlConvert.ToString(labeOffsetY));
                    xml.WriteElementString("JobName", job.JobName);
                    PrnShared.Api.CpAction.IcpCp05XmlPrintJob hwXmlJob = job as PrnShared.Api.CpAction.IcpCp05XmlPrintJob;
                    xml.WriteElementString("JobId", hwXmlJob.JobId.ToString());
                    xml.WriteElementString("UserName", Environment.UserName);
                    xml.WriteElementString("HostName", Environment.MachineName);
                    xml.WriteElementString("ApplicationName", "QUARORIO ColorProof");
                    xml.WriteElementString("ApplicationVersion", new global::BasicTools.Version.VersionReader().ProductVersionStr);
                    // Keeps the first three characters of the version, so "6.1.7601" becomes
                    // "WinNT6.1" and "10.0.19045" becomes "WinNT10.".
                    xml.WriteElementString("OS", "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3));
                    xml.WriteElementString("MediaInfo", hwPaper.Name);
                    xml.WriteElementString("BiDir", (printMode.BiDir == PrnShared.Printer.BiDirection.ON).ToString());
                    xml.WriteElementString("BitPerPixel", printMode.OutputBitDepth.ToString());
                    xml.WriteElementString("ResolutionH", printMode.HorizontalResolution.ToString());
                    xml.WriteElementString("ResolutionV", printMode.VerticalResolution.ToString());
                    xml.WriteElementString("PaperPath", job.PaperPath);
                    xml.WriteElementString("PaperSizeX", XmlConvert.ToString(page.HwPageSettings.PaperSize.Width));
                    xml.WriteElementString("PaperSizeY", XmlConvert.ToString(page.HwPageSettings.PaperSize.Height));
                    xml.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
                    xml.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());
                    xml.WriteElementString("JobSizeX", XmlConvert.ToString(page.JobSize.width));
                    xml.WriteElementString("JobSizeY", XmlConvert.ToString(page.JobSize.height));
                    xml.WriteElementString("OutputChannels", printMode.ChannelCount.OutputChannels.ToString());
                    // Without image info, a 1×1 pixel size is written instead.
                    if (imageInfo != null)
                    {
                        xml.WriteElementString("ImagePixelWidth", imageInfo.Width.ToString());
                        xml.WriteElementString("ImagePixelHeight", imageInfo.Height.ToString());
                    }
                    else
                    {
                        xml.WriteElementString("ImagePixelWidth", "1");
                        xml.WriteElementString("ImagePixelHeight", "1");
                    }
                }
                xml.WriteEndElement();

                xml.WriteStartElement("PrintModeConfig");
                {
                    xml.WriteElementString("QuarorioPrintMode", printMode.QuarorioPrintMode.ToString());
                    xml.WriteElementString("GlossEnhancer", printMode.GlossEnhancer.ToString());
                    xml.WriteElementString("DotProof", (page.ProofStyle == PrnShared.Api.Capabilities.ProofType.DotProof).ToString());
                    int mediaId = hwPaper.MediaTypeId;
                    // A media type id of 0 aborts construction with a plain Exception before any
                    // packer is created.
                    if (mediaId == 0)
                    {
                        throw new Exception();
                    }
                    xml.WriteElementString("MediaId", mediaId.ToString());
                    xml.WriteElementString("AutoCut", autoCut.ToString());
                }
                xml.WriteEndElement();

                xml.WriteStartElement("PrinterMediaSettings");
                {
                    var hpPaper = page.HwPageSettings.HwCalisetSettings.AdvancedPaper as PrnShared.HP.LFP.Api.IHPCpAdvancedPaper;

                    xml.WriteElementString("ParentPaper", hpPaper.ParentPaper.ToString());
                }
                xml.WriteEndElement();
            }
            xml.WriteEndDocument();
            // The writer is closed before GetXml reads the finished text.
            xml.Close();

            string taggedJobXml = xml.GetXml();
            Logging.LogDebug(taggedJobXml);

            // The packer is created last, so any exception above leaves _hpPrint null.
            _hpPrint = HpZ9PrintManaged.CreateJobPacker(stream, taggedJobXml, usingMeasurementProtocol);
        }

        public bool StartJob()
        {
            return _hpPrint.StartJob();
        }

        public bool StartPage()
        {
            return _hpPrint.StartPage();
        }

        public bool EndPage(bool normal)
        {
            return _hpPrint.EndPage(normal);
        }

        public bool EndJob()
        {
            return _hpPrint.EndJob();
        }

        public bool CancelJob()
        {
            return _hpPrint.CancelJob();
        }

        /// <summary>
        /// status is set to null first because the packer receives it by ref.
        /// </summary>
        public bool GetJobStatus(out string status)
        {
            status = null;
            return _hpPrint.GetJobStatus(ref status);
        }

        public IHpzPrintInterface HpPrint
        {
            get { return _hpPrint; }
        }

        /// <summary>
        /// The null-conditional call lets Dispose run more than once. After it, the forwarding
        /// methods throw NullReferenceException because _hpPrint is null.
        /// </summary>
        public void Dispose()
        {
            _hpPrint?.Dispose();
            _hpPrint = null;
        }
    }
}
