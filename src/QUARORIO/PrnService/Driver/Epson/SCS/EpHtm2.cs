/*
 * Turns a job, page and print mode into an HTM2 parameter XML document and opens EpsonHtm2Managed
 * on the output stream with it. The job and page methods then only forward to that object. The
 * constructor rejects a missing print mode or paper and any unlisted color mode. It picks its
 * channel codes according to whether QuarorioPrintMode is set, and emits image-info and
 * convert-info entries per layer, in matching order. The XML is logged before the managed object
 * is created.
 */
using QUARORIO.PrnService.Driver.Epson.HTM2Impl;
using System;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    internal class EpHtm2 : IEpPrintInterface
    {
        protected IEpsonPrintInterface _epPrint;

        #region constructors
        
        public EpHtm2(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream, byte[] hid, string installedPrinterType)
        {
            // An exact string comparison; any other spelling or printer type counts as not being
            // this model.
            bool s9100 = installedPrinterType == "Epson SC-S9100";
            EpPrintMode pm = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
            if (pm == null)
                throw new ArgumentException("No Epson HTM2 PrintMode");

            EpPaper paper = page.HwPageSettings.HwCalisetSettings.Paper as EpPaper;
            if (paper == null)
                throw new ArgumentException("No Epson HTM2 Paper");

            // Seven color modes are accepted. Any other mode throws a plain Exception before any
            // XML is written.
            if (pm.ColorMode != EpColorModeEnum.RaWM &&
                            pm.ColorMode != EpColorModeEnum.XbWM &&
                             pm.ColorMode != EpColorModeEnum.CmyWM &&
                            pm.ColorMode != EpColorModeEnum.Cmy &&
                            pm.ColorMode != EpColorModeEnum.ColorfulWMG &&
                            pm.ColorMode != EpColorModeEnum.MonoWM &&
                            pm.ColorMode != EpColorModeEnum.CmykWMG)
            {
                throw (new Exception("The Color Mode is not supported yet."));
            }

            // In current h/w resolution
            int hResolution = pm.HorizontalResolution;
            // These defaults come from the print mode's hardware resolution; the halftoned branch
            // below replaces both with the HtResolution values.
            int vResolution = pm.VerticalResolution;
            
            // Metal ink settings are used for every mode that is not a Quarorio print mode; the
            // Quarorio branch below overrides several of the codes.
            bool useMetalInk = !pm.QuarorioPrintMode;

            // On the metal-ink path the main layer is described as data_type 2, channel code 51
            // and 4 bytes per pixel.
            int dataType = useMetalInk ? 2 : 3;
            int chCode = useMetalInk ? 51 : 101;
            int bytes = useMetalInk ? 4 : 9;
            // The main layer's convert entry uses 100 in every mode.
            int outInkCode = 100;
            int outInkCodeWithMetal = 3;
            // Both metal codes are 0xDB when the mode has metallic ink and 0xDA otherwise.
            // ToString writes them in decimal as 219 or 218.
            int metalDataCode = pm.HasMetallic ? 0xDB : 0xDA;
            int metalBytes = 1;
            int metalOutCode = pm.HasMetallic ? 0xDB : 0xDA;
            _ = page.ProofStyle;

            // Quarorio modes take already-halftoned resolutions and are refused on the S9100,
            // which the message ties to halftone direct.
            if (pm.QuarorioPrintMode)
            {
                hResolution = pm.HtResolutionH;
                vResolution = pm.HtResolutionV;

                // This refusal comes after the resolutions are switched but before any XML exists,
                // so nothing is logged or created.
                if (s9100)
                    throw new NotImplementedException("HTM2 and halftone direct is not possible");

                // In this branch both the main and the metal image entries get data type 8, while
                // the channel codes set above are kept.
                dataType = 8;
                // Quarorio mode writes -2 as bytes_for_next_pixel, replacing the positive counts
                // of 4, 9 and 1.
                bytes = -2;
                outInkCodeWithMetal = 8;
                metalBytes = -2;
            }
        
            // The document has a root HTM2 element. Inside it are PrinterInformation,
            // JobInformation, an optional HID list, then every EPHR_IMAGE_INFO entry, then every
            // EPHR_CONVERT_INFO entry.
            var xData = new QUARORIO.Tools.XML.XmlTextWriterString();
            xData.WriteStartDocument();
            xData.WriteStartElement("HTM2");
                    xData.WriteStartElement("PrinterInformation");
                        xData.WriteElementString("InstalledPrinterType", installedPrinterType);
                    xData.WriteEndElement();
                    xData.WriteStartElement("JobInformation");
                        xData.WriteElementString("JobName", job.JobName);
                        xData.WriteElementString("UserName", Environment.UserName);
                        xData.WriteElementString("HostName", Environment.MachineName);
                        string vendor = "ColorProof " + new global::BasicTools.Version.VersionReader().ProductVersionStr;
                        // Uses the first three characters of the version string, so 6.1.7601.0
                        // gives "WinNT6.1".
                        string os = "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3);
                        xData.WriteElementString("Vendor", vendor);
                        xData.WriteElementString("OS", os);
                        // The cast writes the enum's numeric value, not its name.
                        xData.WriteElementString("MediaInfo", ((int)paper.BaseMedia).ToString());
                        xData.WriteElementString("BiDir", pm.BiDir == BiDirection.ON ? "1" : "0");
                        xData.WriteElementString("Reverse", pm.ReverseLayers ? "1" : "0");
                        xData.WriteElementString("Layers", pm.Layers.ToString());
                        xData.WriteElementString("PrintModeIndex", pm.PrintModeIndex.ToString());
                        xData.WriteElementString("InputResolutionH", hResolution.ToString());
                        xData.WriteElementString("InputResolutionV", vResolution.ToString());
                        if (useMetalInk)
                        {
                            // The three ink densities are written only on the metal-ink path.
                            xData.WriteElementString("InkDensity", pm.InkDensity.ToString());
                            xData.WriteElementString("InkDensityWhite", pm.InkDensityWhite.ToString());
                            xData.WriteElementString("InkDensityMetal", pm.InkDensityMetal.ToString());
                        }
                        // XmlConvert.ToString uses invariant formatting, so sizes always carry a
                        // '.' decimal separator whatever the machine's locale is.
                        xData.WriteElementString("PaperSizeX", System.Xml.XmlConvert.ToString(page.HwPageSettings.PaperSize.Width));
                        xData.WriteElementString("PaperSizeY", System.Xml.XmlConvert.ToString(page.HwPageSettings.PaperSize.Height));
                        xData.WriteElementString("JobSizeX", System.Xml.XmlConvert.ToString(page.JobSize.width));
                        xData.WriteElementString("JobSizeY", System.Xml.XmlConvert.ToString(page.JobSize.height));
                        xData.WriteElementString("OutputChannels", pm.OutputChannels.ToString());
                        xData.WriteElementString("PixelWidth", imageInfo.Width.ToString());
                    xData.WriteEndElement();// Job Info

                    // add HID Information if it isn't null
                    if (hid != null)
                    {
                        // Each byte becomes its own HID_RAW/Value element in decimal; for example
                        // the bytes {0x12, 0xAB} give "18" and "171".
                        xData.WriteStartElement("HID");
                        foreach (var device in hid)
                        {
                            xData.WriteStartElement("HID_RAW");
                            xData.WriteElementString("Value", device.ToString());
                            xData.WriteEndElement();
                        }
                        xData.WriteEndElement();
                    }
                    // HTM2 chanell info
                    // Metallic Layer1 if ReverseLayers==false or is full metallic print
                    if ((pm.Layers == 2 && !pm.ReverseLayers) ||
                        (pm.ColorMode == EpColorModeEnum.XbWM || pm.ColorMode == EpColorModeEnum.CmyWM))
                    {
                        // A metal entry comes before the main layer when there are two layers that
                        // are not reversed, or for XbWM and CmyWM whatever the layer settings. The
                        // two conditions can both hold: two reversed layers in XbWM produce a
                        // metal entry both before and after the main one.
                        xData.WriteStartElement("EPHR_IMAGE_INFO");
                        xData.WriteElementString("data_type", outInkCodeWithMetal.ToString());
                        xData.WriteElementString("dataChCode", metalDataCode.ToString());
                        xData.WriteElementString("bytes_for_next_pixel", metalBytes.ToString());
                        xData.WriteEndElement();
                    }

                    // HTM2 chanell info
                    // first main layer
                    xData.WriteStartElement("EPHR_IMAGE_INFO");
                    // The main layer entry is written exactly once in every accepted mode.
                    xData.WriteElementString("data_type", dataType.ToString());
                    xData.WriteElementString("dataChCode", chCode.ToString());
                    xData.WriteElementString("bytes_for_next_pixel", bytes.ToString());
                    xData.WriteEndElement();

                    // HTM2 chanell info
                    // Metallic Layer2 ReverseLayers
                    if (pm.Layers == 2 && pm.ReverseLayers)
                    {
                        // With two reversed layers, the metal entry follows the main layer.
                        xData.WriteStartElement("EPHR_IMAGE_INFO");
                        xData.WriteElementString("data_type", outInkCodeWithMetal.ToString());
                        xData.WriteElementString("dataChCode", metalDataCode.ToString());
                        xData.WriteElementString("bytes_for_next_pixel", metalBytes.ToString());
                        xData.WriteEndElement();
                    }
                    
                    // HTM2 converter info
                    // Metallic Layer1 if ReverseLayers==false or is full metallic print
                    if ((pm.Layers == 2 && !pm.ReverseLayers) ||
                        (pm.ColorMode == EpColorModeEnum.XbWM || pm.ColorMode == EpColorModeEnum.CmyWM))
                    {
                        // The convert entries repeat the same three conditions in the same order
                        // as the image entries, so both lists have equal length and matching
                        // order. For example, two unreversed layers with metallic ink on the metal
                        // path give image entries (3, 219, 1) then (2, 51, 4), and convert codes
                        // 219 then 100.
                        xData.WriteStartElement("EPHR_CONVERT_INFO");
                        xData.WriteElementString("outInkCode", metalOutCode.ToString());
                        xData.WriteEndElement();
                    }

                    // HTM2 converter info
                    // first main layer
                    xData.WriteStartElement("EPHR_CONVERT_INFO");
                    xData.WriteElementString("outInkCode", outInkCode.ToString());
                    xData.WriteEndElement();
                    
                    // HTM2 converter info
                    // second Metallic layer
                    if (pm.Layers == 2 && pm.ReverseLayers)
                    {
                        xData.WriteStartElement("EPHR_CONVERT_INFO");
                        xData.WriteElementString("outInkCode", metalOutCode.ToString());
                        xData.WriteEndElement();
                    }
                    
            xData.WriteEndElement();// HTM2 Info
            xData.WriteEndDocument();
            xData.Close();
            string documentContent = xData.GetXml();
            // Logging comes first, so the parameters are recorded even if the managed constructor
            // throws.
            Logging.Log(documentContent, ColorProofProductThread.Print, "HTM2Parameters");
            _epPrint = new EpsonHtm2Managed(stream, documentContent);
        }
        #endregion

        #region IEpPrintInterface Members

        public bool StartJob()
        {
            return _epPrint.StartJob();
        }

        public bool StartPage()
        {
            // Unlike EpHt, no extra bytes are sent around pages; every call goes straight to the
            // managed object.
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
            // Nulling the field makes repeated Dispose calls do nothing.
            if (_epPrint != null)
            {
                _epPrint.Dispose();
                _epPrint = null;
            }
        }

        #endregion
        
    }
}
