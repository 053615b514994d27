/*
 * Drives an HP print job through an R2PL raster manager. Each StartPage call builds a new raster
 * manager and sends it job-info XML made from the first page's hardware settings. It then sends
 * page-info XML and plane-layout XML that describe the page size and color planes.
 * GetRasterDataSinkContainer, EndPage and EndJob all use that manager, so StartPage must run
 * before any of them. Dispose releases the manager and clears it.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.HP.CpActions;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.Uitls;
using System.Xml;
using System.Text;
using System.IO;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.HP.L25500
{
    class HpHwPrintJob : HwPrintJobBase
    {
        HpR2PlRasterManaged _r2pl;

        RasterDataSinkContainer _rasterDataSinkContainer;
        public override RasterDataSinkContainer GetRasterDataSinkContainer()
        {
            if (_rasterDataSinkContainer == null)
            {
                // Before any manager has been built this asks _r2pl directly. Once StartHwJob has
                // run, the container cached there is returned instead.
                return _r2pl.GetRasterDataSinkContainer();
            }
            else
                return _rasterDataSinkContainer;
        }

        public override void StartJob(IcpPrintJob job)
        {
            base.StartJob(job);
        }

        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
            base.StartPage(page, imageInfo);

            // Pass hardware settings to hp driver
            StartHwJob(imageInfo);

            //Colors and hres and vres depend upon outputbitdepth and printmode
            // Create Plane Xml
            HpPrintMode mode = _page.HwPageSettings.HwCalisetSettings.Printmode as HpPrintMode;
            // The plane XML has a RasterFormat root with alignment 1 and one Plane element per
            // color channel, each carrying order, resolution and layout attributes.
            XmlDocument plnDoc = new XmlDocument();

            XmlDeclaration xmldecl = plnDoc.CreateXmlDeclaration("1.0", null, null);
            xmldecl.Encoding = "UTF-8";
            plnDoc.AppendChild(xmldecl);
            XmlElement root = plnDoc.CreateElement("RasterFormat");
            XmlAttribute layoutAttr = plnDoc.CreateAttribute("alignment");
            layoutAttr.Value = "1";
            root.Attributes.Append(layoutAttr);
            string hres = mode.HorizontalResolution.ToString();
            string vres = mode.VerticalResolution.ToString();
            // Output bit depth selects the layout names. Depth 2 uses doubled letters such as KK
            // and depth 1 uses single letters such as K, with six planes ordered 0 to 5. Any other
            // depth leaves the root with no planes.
            if (mode.OutputBitDepth == 2)
            {
                root.AppendChild(CreatePlaneXml(ref plnDoc, "0", hres, vres, "KK"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "1", hres, vres, "CC"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "2", hres, vres, "MM"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "3", hres, vres, "YY"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "4", hres, vres, "cc"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "5", hres, vres, "mm"));
            }
            else if(mode.OutputBitDepth == 1)
            {
                root.AppendChild(CreatePlaneXml(ref plnDoc, "0", hres, vres, "K"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "1", hres, vres, "C"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "2", hres, vres, "M"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "3", hres, vres, "Y"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "4", hres, vres, "c"));
                root.AppendChild(CreatePlaneXml(ref plnDoc, "5", hres, vres, "m"));
            }
            plnDoc.AppendChild(root);
            string pageInfoXml = CreatePageInfoXml(page);
            // The page-info XML, the plane XML and the image's pixel width and height are passed
            // to the raster manager together.
            _r2pl.StartPage(pageInfoXml, plnDoc.OuterXml, imageInfo.Width, imageInfo.Height);
        }

        void StartHwJob(IImageInfo imageInfo)
        {

            // Paper, print mode and raster settings always come from the first page of the job,
            // whichever page is starting.
            IcpPrintJobPageCalisetHwSettings hwSettings = _job.Pages[0].HwPageSettings.HwCalisetSettings;
            HpPaper paper = hwSettings.Paper as HpPaper;
            HpPrintMode mode = hwSettings.Printmode as HpPrintMode;

            HpRasterConfig rasterConfig = new HpRasterConfig(hwSettings, _job.Pages[0].ProofStyle);
            rasterConfig.SetPixelPerLine(imageInfo);
            // A new job stream is allocated from the executing device on each call and given to
            // the raster manager together with the raster config, image info, print mode and
            // channel count.
            _stream = ExecutingOn.AllocJobStream(ExecutionContext);
            _r2pl = new HpR2PlRasterManaged(ExecutionContext, _stream, rasterConfig, imageInfo, hwSettings.Printmode, hwSettings.ChannelCount);
            // This caches the container of the _r2pl just built, replacing one cached for an
            // earlier raster manager.
            _rasterDataSinkContainer = _r2pl.GetRasterDataSinkContainer();

            //Create Xml JopInfo file
            XmlDocument jobDoc = new XmlDocument();
            XmlDeclaration xmldecl = jobDoc.CreateXmlDeclaration("1.0", null, null);
            xmldecl.Encoding = "UTF-8";
            jobDoc.AppendChild(xmldecl);
            XmlElement root = jobDoc.CreateElement("JobInfo");
            XmlElement printerModel = jobDoc.CreateElement("PrinterModel");
            printerModel.InnerText = ((HpInstalledPrinter)_job.Printer).Model();
            XmlElement jobTitle = jobDoc.CreateElement("JobTitle");
            // A null or empty job name falls back to a fixed title text.
            if(!string.IsNullOrEmpty(_job.JobName))
            {
                jobTitle.InnerText = _job.JobName;
            }
            else
            {
                jobTitle.InnerText = "Job name";
            }
            XmlElement cbElement = jobDoc.CreateElement("PrinterDataProcCallback");
            XmlAttribute addressAttr = jobDoc.CreateAttribute("address");
            addressAttr.Value = "%p";
            XmlAttribute userData = jobDoc.CreateAttribute("userData");
            userData.Value = "%p";
            cbElement.Attributes.Append(addressAttr);
            cbElement.Attributes.Append(userData);
            XmlElement marginType = jobDoc.CreateElement("MarginType");
            XmlAttribute methodAttr = jobDoc.CreateAttribute("method");
            methodAttr.Value = "Excluded";
            marginType.Attributes.Append(methodAttr);
            marginType.InnerText = "Normal";

            //Add Printmode Element
            using (StringReader stringReader = new StringReader(mode.PrintModeXml))
            {
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    // The print mode element is parsed from the mode's stored XML and gets a
                    // MediaTypeId child from the paper before it is added to the job document.
                    XmlNode printModeNode = jobDoc.ReadNode(reader);
                    // Add mediatypeID
                    XmlElement mediaTypeElement = jobDoc.CreateElement("MediaTypeId");
                    mediaTypeElement.InnerText = paper._mediaTypeId.ToString();
                    printModeNode.AppendChild(mediaTypeElement);

                    //Add Media
                    using (StringReader mediaStringReader = new StringReader(paper.MediaManagementXml))
                    {
                        using (XmlReader mediaReader = XmlReader.Create(mediaStringReader))
                        {
                            XmlNode mediaManagentnode = jobDoc.ReadNode(mediaReader);
                            //Modify Cutter Value
                            XmlNode cutterNode = mediaManagentnode.SelectSingleNode("Cutter");
                            // SelectSingleNode finds a direct Cutter child of the media management
                            // node. Its text is replaced with AutoCut only when the page settings
                            // are HP-specific; otherwise the stored value stays.
                            HpCpPrintJobPageHwSettings hpHwSettings = _job.Pages[0].HwPageSettings as HpCpPrintJobPageHwSettings;
                            if (hpHwSettings != null)
                            {
                                cutterNode.InnerText = hpHwSettings.AutoCut.ToString();
                            }

                            root.AppendChild(printerModel);
                            root.AppendChild(jobTitle);
                            root.AppendChild(cbElement);
                            root.AppendChild(marginType);
                            root.AppendChild(printModeNode);
                            root.AppendChild(mediaManagentnode);
                            jobDoc.AppendChild(root);
                            // The job XML reaches the raster manager before StartPage sends the
                            // page info, so the manager gets its job settings first.
                            _r2pl.StartJob(jobDoc.OuterXml);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one Plane element owned by doc but does not attach it; the caller appends it to
        /// the root.
        /// </summary>
        XmlElement CreatePlaneXml(ref XmlDocument doc, string orderVal, string hresVal, string vresVal, string layoutVal)
        {
            XmlElement plnElement = doc.CreateElement("Plane");
            XmlAttribute orderAttr = doc.CreateAttribute("order");
            orderAttr.Value = orderVal;
            XmlAttribute hresAttr = doc.CreateAttribute("hres");
            hresAttr.Value = hresVal;
            XmlAttribute vresAttr = doc.CreateAttribute("vres");
            vresAttr.Value = vresVal;
            XmlAttribute layoutAttr = doc.CreateAttribute("layout");
            layoutAttr.Value = layoutVal;
            plnElement.Attributes.Append(orderAttr);
            plnElement.Attributes.Append(hresAttr);
            plnElement.Attributes.Append(vresAttr);
            plnElement.Attributes.Append(layoutAttr);
            return plnElement;
        }
        public override void EndPage()
        {
            _r2pl.EndPage();
        }

        public override void EndJob()
        {
            // The raster manager finishes its job before the base EndJob runs.
            _r2pl.EndJob();
            base.EndJob();
        }

        string CreatePageInfoXml(IcpPage page)
        {
            string pageInfoXml = "";
            // Each page dimension is converted to 1/9600-inch units and then has 3780 units added.
            int height = ToHpUnits(page.Size.height) + 3780;
            int width = ToHpUnits(page.Size.width) + 3780;

            XmlDocument pageDoc = new XmlDocument();

            XmlDeclaration xmldecl = pageDoc.CreateXmlDeclaration("1.0", null, null);
            xmldecl.Encoding = "UTF-8";
            pageDoc.AppendChild(xmldecl);
            XmlElement root = pageDoc.CreateElement("", "PageInfo", "");
            XmlElement pageWidth = pageDoc.CreateElement("", "Width", "");
            XmlText pageWidthText = pageDoc.CreateTextNode(string.Format("{0:d}", width)); ;
            pageWidth.AppendChild(pageWidthText);
            XmlElement pageHeight = pageDoc.CreateElement("", "Height", "");
            XmlText pageHeightText = pageDoc.CreateTextNode(string.Format("{0:d}", height)); ;
            pageHeight.AppendChild(pageHeightText);
            root.AppendChild(pageWidth);
            root.AppendChild(pageHeight);
            pageDoc.AppendChild(root);
            pageInfoXml = pageDoc.OuterXml;
            return pageInfoXml;
        }

        /// <summary>
        /// Converts millimetres to 1/9600-inch units. Adding just over 0.5 and truncating rounds
        /// positive sizes to the nearest unit, with halves going up. Example: 210 mm gives 210 ×
        /// 9600 / 25.4 = 79370.08, plus 0.5 is 79370.58, truncated to 79370.
        /// </summary>
        int ToHpUnits(double size)
        {
            const double inch = 25.4;
            const int hpiRes = 9600;
            int result = (int)((size * hpiRes / inch) + 0.500000000001);
            return result;
        }

        protected override void DoDispose(bool disposing)
        {
            // The null check lets dispose run more than once, or before any page has started.
            if (_r2pl!= null)
            {
                _r2pl.Dispose();
                _r2pl = null;
            }
            
            base.DoDispose(disposing);
        }

        HpPrinterJobLanguage _printerLanguage = new HpPrinterJobLanguage();
    }
}
