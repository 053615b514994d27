/*
 * Produces the byte blocks that frame an HP page. StartPage writes a fixed start block, EndPage
 * writes the footer from HpJobXml, and CreatePageInfoXml builds a PageInfo document with the page
 * size in device units. Three settable XML strings hold preset job, page and raster-format
 * descriptions. Sizes are divided by 25.4 and scaled to 9600 units or 600 pixels per inch, then
 * rounded.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpPrinterJobLanguage
    {
        public string JobInfoXml { get { return _jobInfoXml; } set { _jobInfoXml = value; } }
        public string PageInfoXml { get { return _pageInfoXml; } set { _pageInfoXml = value; } }
        public string RasterFormatXml { get { return _rasterFormatXml; } set { _rasterFormatXml = value; } }

        HpJobXml jobXml = new HpJobXml();
        QUARORIO.PrnShared.Common.CpAction.CpPrintJobPageHwSettings _hwPage;

        private string _jobInfoXml = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><JobInfo><PrinterModel>HP Designjet L25500 60</PrinterModel><JobTitle>PRINTJOB_600dpi-2bpp-10pass-BiDi_LowInkSample</JobTitle><PrinterDataProcCallback address=\"%p\" userData=\"%p\"/><MediaSource>AutoSelect</MediaSource><MarginType method=\"Excluded\">Normal</MarginType><PrintMode type=\"Halftone\"><MediaTypeId>10070</MediaTypeId><PassesNumber>10</PassesNumber><Direction>Bidir</Direction><InkLevel>Low</InkLevel><Bpp>2</Bpp><HorizResolution>600</HorizResolution><VertResolution>600</VertResolution></PrintMode><MediaManagement><InputTension>15</InputTension><NavigableByOmas>false</NavigableByOmas><Cutter>true</Cutter><AdvanceFactor>0</AdvanceFactor><Vacuum>30</Vacuum><DryTemp>50</DryTemp><CureTemp>60</CureTemp><DryWarmUpOffsetTemp>45</DryWarmUpOffsetTemp><CureWarmUpOffsetTemp>40</CureWarmUpOffsetTemp><DryCoolDownOffsetTemp>30</DryCoolDownOffsetTemp><CureCoolDownOffsetTemp>20</CureCoolDownOffsetTemp><DryPowerMin>100</DryPowerMin><HeatAirFlow>65</HeatAirFlow><MediaName>HP_Media</MediaName></MediaManagement><Accounting><JobUUID>GUID_3540638658l39042169098fc5e72da940af3</JobUUID><AccountableUserName>RIP USER</AccountableUserName><AccountID>AX1234567</AccountID><Application>PIDL25500RIP</Application><ApplicationVersion>RIP_Version_2.77.0008</ApplicationVersion><UserDefined>Accounting Information</UserDefined></Accounting></JobInfo>";
        private string _pageInfoXml = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><PageInfo><Width>188268</Width><Height>207166</Height></PageInfo>";
        private string _rasterFormatXml = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><RasterFormat alignment=\"1\"><Plane order=\"0\" hres=\"600\" vres=\"600\" layout=\"KK\"/><Plane order=\"1\" hres=\"600\" vres=\"600\" layout=\"CC\"/><Plane order=\"2\" hres=\"600\" vres=\"600\" layout=\"MM\"/><Plane order=\"3\" hres=\"600\" vres=\"600\" layout=\"YY\"/><Plane order=\"4\" hres=\"600\" vres=\"600\" layout=\"cc\"/><Plane order=\"5\" hres=\"600\" vres=\"600\" layout=\"mm\"/></RasterFormat>";

        public string CreatePageInfoXml(IcpPage page)
        {
            // Adds a fixed 3780 units to each dimension; at 9600 units per inch that is 0.39375
            // inch. Example: a width of 210 gives ToHpUnits 79370, plus 3780, which is 83150.
            int height = ToHpUnits(page.Size.height) + 3780;
            int width = ToHpUnits(page.Size.width) + 3780;

            XmlDocument xmlDoc = new XmlDocument();

            // The declaration is created with a null encoding and then set to UTF-8. It is
            // appended before PageInfo because XmlDocument accepts a declaration only as the first
            // node.
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", null, null);
            xmldecl.Encoding = "UTF-8";
            xmlDoc.AppendChild(xmldecl);

            XmlElement PageInfo = xmlDoc.CreateElement("", "PageInfo", "");

            XmlElement XmlWidth = xmlDoc.CreateElement("", "Width", "");
            // {0:d} writes the int as plain decimal digits.
            XmlText xmlText = xmlDoc.CreateTextNode(string.Format("{0:d}", width));
            XmlWidth.AppendChild(xmlText);

            XmlElement XmlHeight = xmlDoc.CreateElement("", "Height", "");
            xmlText = xmlDoc.CreateTextNode(string.Format("{0:d}", height));
            XmlHeight.AppendChild(xmlText);

            PageInfo.AppendChild(XmlWidth);
            PageInfo.AppendChild(XmlHeight);

            xmlDoc.AppendChild(PageInfo);
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Stores the page's hardware settings, substituting a new default CpPrintJobPageHwSettings
        /// when they are missing or of another type. It then writes the fixed start string as ASCII
        /// into outData.
        /// </summary>
        public void StartPage(string jobName,
                              HpPrintMode printMode,
                              HpPaper paper,
                              IcpPage page,
                              IImageInfo imageInfo,
                              IRasterObj rasterObj,
                              ref byte[] outData)
        {
            _hwPage = page.HwPageSettings as QUARORIO.PrnShared.Common.CpAction.CpPrintJobPageHwSettings;

            if (_hwPage == null)
                _hwPage = new QUARORIO.PrnShared.Common.CpAction.CpPrintJobPageHwSettings();

            int height = ToHpUnits(page.Size.height);
            int width = ToHpUnits(page.Size.width);

            var mediaId = ((PrintMode)printMode).OutputChannels;

            MemoryStream stream = new MemoryStream();
            // Disposing the StreamWriter flushes it into stream and closes the stream. ToArray
            // still works on a closed MemoryStream.
            using (StreamWriter sw = new StreamWriter(stream, Encoding.ASCII))
            {
                WriteCommand(sw, "????????????????????????");
            }

            stream.Flush();
            outData = stream.ToArray();
        }

        public void EndPage(ref byte[] outData)
        {
            MemoryStream stream = new MemoryStream();
            using (StreamWriter sw = new StreamWriter(stream, Encoding.ASCII))
            {
                // Encoding.ASCII writes each footer character as one byte, and the escape
                // character U+001B is within ASCII, so it passes through unchanged.
                WriteCommand(sw, jobXml.HpFooter().ToString());
                sw.Flush();
            }

            stream.Flush();
            outData = stream.ToArray();
        }

        void WriteCommand(StreamWriter writer, string command)
        {
            writer.Write(command);
        }

        /// <summary>
        /// Writes the formatted command only when value is non-empty, so a null or empty value
        /// drops the whole command, not just the value.
        /// </summary>
        void WriteCommand(StreamWriter writer, string command, string value)
        {
            if (!String.IsNullOrEmpty(value))
                writer.Write(String.Format(command, value));
        }

        /// <summary>
        /// Both values must be non-empty. If either one is missing, nothing is written.
        /// </summary>
        void WriteCommand(StreamWriter writer, string command, string value1, string value2)
        {
            if (!String.IsNullOrEmpty(value1) && !String.IsNullOrEmpty(value2))
                writer.Write(String.Format(command, value1, value2));
        }

        /// <summary>
        /// Converts a size, divided by 25.4, to 1/9600-inch units. Adding just over 0.5 before the
        /// int cast rounds non-negative sizes half up; negative sizes are truncated toward zero.
        /// Example: 25.4 gives 9600.
        /// </summary>
        int ToHpUnits(double size)
        {
            return (int)((size * 9600.0 / 25.4) + 0.500000000001);
        }

        /// <summary>
        /// Uses the same rounding at 600 per inch. Example: 10 gives 236.22, plus 0.5 is 236.72,
        /// which truncates to 236.
        /// </summary>
        int ToHpPixels(double size)
        {
            return (int)((size * 600.0 / 25.4) + 0.500000000001);
        }
    }
}
