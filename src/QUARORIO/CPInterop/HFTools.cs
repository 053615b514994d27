// Stand-in for the native hotfolder engine (HFTools: file pattern matching, image analysis,
// previews, colour conversion of previews, strips, page counts). The native engine is not
// present here: combining files to images reads TIFF, JPEG and PDF files itself (size,
// resolution, channels; a PDF with the PdfPig package: its page count, each page's MediaBox
// in the page tree's order and the colour spaces the page uses), making a strip a TIFF or
// JPEG (the strip keeps its file as it is);
// a pattern expression is not parsed but kept whole as the pattern's one part; every other
// operation reports that it is not supported (an error result, no output) instead of hanging;
// the profile access goes to the managed PrinterProfileAccess. It lives here
// rather than in stubs/ because it implements the program's own IInteropHFTools.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CP.Patterns;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using UglyToad.PdfPig;
using PdfColorSpace = UglyToad.PdfPig.Graphics.Colors.ColorSpace;

namespace QUARORIO.CPInterop
{
    public class HFTools : IInteropHFTools
    {
        private static Func<bool> _useAlternativeColorSpace;
        private static IDbForHfTools _database;

        private readonly IPrinterProfileAccess _profileAccess = new HFToolsProfileAccess();

        /// <summary>
        /// Asked by the engine, while it reads PDF files, whether spot colours take their
        /// alternative colour space.
        /// </summary>
        public static void SetUseAlternativeColorSpace(Func<bool> useAlternativeColorSpace)
        {
            _useAlternativeColorSpace = useAlternativeColorSpace;
        }

        /// <summary>
        /// The database the engine reads patterns and file types from.
        /// </summary>
        public static void InitializeDatabaseInHFTools(IDbForHfTools database)
        {
            _database = database;
        }

        private static IQuarorioResult NotSupported()
        {
            return QuarorioResultFactory.GetCustomError("Not supported without the hotfolder engine");
        }

        /// <summary>
        /// The pattern of an expression (iDescription): its one part takes single files by the whole
        /// expression; an empty expression gives no pattern.
        /// </summary>
        public void MakeNewPattern(Guid iPatternID, string iPatternName, string iDescription, out string iPatternXml, out int iIsValid)
        {
            iPatternXml = string.Empty;
            iIsValid = 0;
            if (string.IsNullOrEmpty(iDescription))
                return;
            iPatternXml = new XElement("Pattern", new XElement("name", iPatternName), new XElement("parts", new XElement("part",
                new XElement("type", HFPatternPartType.part_1_1), new XElement("pattern", iDescription),
                new XElement("channels", HFPatternPartChannel.part_ch_unk)))).ToString(SaveOptions.DisableFormatting);
            iIsValid = 1;
        }

        /// <summary>
        /// Without the engine no file is recognised: every file comes back in one result with
        /// status Error.
        /// </summary>
        public void ProcDlgSettings(Guid id, string iExpression, List<string> fileNames, out List<TestPatternResult> lTestPatternResults)
        {
            lTestPatternResults = new List<TestPatternResult> { new TestPatternResult(string.Empty, TestPatternResult.Status.Error, fileNames) };
        }

        public void ProcDlgSettings(Guid id, PatternData data, List<string> fileNames, out List<TestPatternResult> lTestPatternResults)
        {
            ProcDlgSettings(id, data != null ? data.Description : string.Empty, fileNames, out lTestPatternResults);
        }

        public void ImageGetParams(string inXml, out string outXml)
        {
            outXml = string.Empty;
        }

        public void ImageGetParamsCombination(string inXml, out string outXml)
        {
            outXml = string.Empty;
        }

        public IQuarorioResult CombineFilesToImages(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, string typesXml, out string imagesXml, out string errorResponseXml,
            bool dontRipPhotoshopEPS, QUARORIO.Caching.Interfaces.IAdvancedRipProperties workflowConstraints)
        {
            imagesXml = string.Empty;
            errorResponseXml = string.Empty;
            var images = new XElement("Images");
            foreach (string file in fileNames.Keys)
            {
                IPageSelectionInfo pages = fileNames[file];
                int pageNo = pages != null && pages.Pages != null && pages.Pages.Count > 0 ? int.Parse(pages.Pages[0]) : 0;
                XElement info = ReadImageInfo(file, pageNo);
                if (info == null)
                {
                    errorResponseXml += file + ": " + NotSupported().UserMessage + Environment.NewLine;
                    continue;
                }
                images.Add(new XElement("Image",
                    new XElement("files", new XElement("file", new XElement("FileName", file), new XElement("ImageInfo", info.ToString(SaveOptions.DisableFormatting)))),
                    new XElement("TypeID", info.Element("common").Element("FoundCLSID").Value),
                    new XElement("isNative", 1), new XElement("hasOneFile", 1), new XElement("multiCh", 0),
                    new XElement("pageParams", new XElement("pageNumber", pageNo + 1)),
                    new XElement("colors", info.Element("page").Elements("colorInfo").Select(c => c.Element("color").Value).Select(c => new XElement("color",
                        (c == "Red" || c == "Green" || c == "Blue" ? "RGB:" : c == "Cyan" || c == "Magenta" || c == "Yellow" || c == "Black" ? "CMYK:" : string.Empty) + c)))));
            }
            if (!images.HasElements)
                return QuarorioResultFactory.GetCustomError(errorResponseXml);
            imagesXml = images.ToString(SaveOptions.DisableFormatting);
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (errorResponseXml.Length > 0)
                result.NestedResults.Add(QuarorioResultFactory.GetCustomWarning(errorResponseXml));
            return result;
        }

        /// <summary>
        /// The stand-in's image analysis: size, resolution and colour channels of a TIFF or JPEG
        /// (read with System.Drawing) or of the page (counted from 0) of a PDF (its MediaBox, the
        /// colour spaces it uses); null for other files.
        /// </summary>
        internal static XElement ReadImageInfo(string file, int pageNo = 0)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            var common = new XElement("common", new XElement("FoundCLSID", string.Empty));
            var page = new XElement("page");
            var root = new XElement("ImageInfo", common, new XElement("pageNumber", pageNo), page);
            string[] colors;
            if (ext == ".pdf")
            {
                // The page (counted from 0) in the order of the file's page tree, read with PdfPig: its MediaBox (its own or
                // the one its page tree hands on) and the colour spaces its text, paths and images use (an ICC profile's,
                // a separation's or an index's by the colours they give).
                using (PdfDocument document = PdfDocument.Open(file))
                {
                    UglyToad.PdfPig.Content.Page pdfPage = document.GetPage(pageNo + 1);
                    UglyToad.PdfPig.Core.PdfRectangle box = pdfPage.MediaBox.Bounds;
                    common.Element("FoundCLSID").Value = ImageTypes.PDF.ToString();
                    page.Add(new XElement("size", new XElement("width", XmlConvert.ToString(box.Width * 25.4 / 72)),
                        new XElement("height", XmlConvert.ToString(box.Height * 25.4 / 72)), new XElement("usedUnit", "mm")),
                        new XElement("info", new XElement("PDFoutParams", new XElement("typeDescription", "PDF"))));
                    // RGB or grey where the page uses only those, else CMYK; a page that uses none (a blank page) is typed
                    // by the colour spaces the file's other pages use.
                    Func<UglyToad.PdfPig.Content.Page, IEnumerable<PdfColorSpace>> used = pg => pg.Letters.Select(l => l.Color).Concat(pg.Paths.SelectMany(p => new[] { p.FillColor, p.StrokeColor }))
                        .Concat(pg.GetImages().Where(i => i.ColorSpaceDetails != null).Select(i => i.ColorSpaceDetails.GetInitializeColor()))
                        .Where(c => c != null).Select(c => c.ColorSpace);
                    List<PdfColorSpace> spaces = used(pdfPage).ToList();
                    if (spaces.Count == 0)
                        spaces = document.GetPages().SelectMany(used).ToList();
                    bool rgb = spaces.Contains(PdfColorSpace.DeviceRGB), cmyk = spaces.Contains(PdfColorSpace.DeviceCMYK);
                    colors = rgb && !cmyk ? new[] { "Red", "Green", "Blue" }
                        : !rgb && !cmyk && spaces.Contains(PdfColorSpace.DeviceGray) ? new[] { "Gray" } : new[] { "Cyan", "Magenta", "Yellow", "Black" };
                }
            }
            else if (ext == ".tif" || ext == ".tiff" || ext == ".jpg" || ext == ".jpeg")
            {
                bool tiff = ext.StartsWith(".tif");
                using (Image image = Image.FromFile(file))
                {
                    // A TIFF tells its colour space in its PhotometricInterpretation (262: 0 and 1 grey, 5 separated, 8 to 10
                    // Lab) and samples per pixel (277); libgdiplus's Flags say RGB for each of them.
                    int photometric = tiff && image.PropertyIdList.Contains(262) ? BitConverter.ToUInt16(image.GetPropertyItem(262).Value, 0) : -1;
                    int samples = tiff && image.PropertyIdList.Contains(277) ? BitConverter.ToUInt16(image.GetPropertyItem(277).Value, 0) : 0;
                    colors = (photometric == 5 && samples >= 4) || (image.Flags & (int)ImageFlags.ColorSpaceCmyk) != 0 || (image.Flags & (int)ImageFlags.ColorSpaceYcck) != 0
                        ? new[] { "Cyan", "Magenta", "Yellow", "Black" }
                        : photometric >= 8 && photometric <= 10 ? new[] { "Lightness", "A", "B" }
                        : photometric == 0 || photometric == 1 || (image.Flags & (int)ImageFlags.ColorSpaceGray) != 0 ? new[] { "Gray" } : new[] { "Red", "Green", "Blue" };
                    double resX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 72;
                    double resY = image.VerticalResolution > 0 ? image.VerticalResolution : 72;
                    common.Element("FoundCLSID").Value = (tiff ? ImageTypes.Tiff : ImageTypes.Jpeg).ToString();
                    page.Add(new XElement("info", new XElement("AdditionalParameters",
                        new XElement("pixelParams", new XElement("pixelX", image.Width), new XElement("pixelY", image.Height)),
                        new XElement("resParams", new XElement("resolutionX", XmlConvert.ToString(resX)), new XElement("resolutionY", XmlConvert.ToString(resY)),
                            new XElement("resolutionX_unit", "dpi"), new XElement("resolutionY_unit", "dpi")),
                        new XElement("dimParams", new XElement("width", XmlConvert.ToString(image.Width * 25.4 / resX)), new XElement("height", XmlConvert.ToString(image.Height * 25.4 / resY)),
                            new XElement("width_unit", "mm"), new XElement("height_unit", "mm")),
                        new XElement("fileParams", new XElement("channels", colors.Length), new XElement("filename", Path.GetFileName(file)),
                            new XElement("filepathname", file), new XElement("filetype", tiff ? "iftTIFF" : "iftJPEG"), new XElement("bitsPerChannel", 8)))));
                }
            }
            else
            {
                return null;
            }
            foreach (string color in colors)
                page.Add(new XElement("colorInfo", new XElement("color", color)));
            return root;
        }

        public byte[] GetPreviewDirect(string previewXML)
        {
            return null;
        }

        public QUARORIO.Caching.Interfaces.IReadPreview GetIReadPreview()
        {
            return new PreviewReader();
        }

        public void AdaptiveScreenSearch(int searchMode, string imageTreeXml, out string xmlOut)
        {
            xmlOut = string.Empty;
        }

        /// <summary>
        /// Returns a non-zero (failure) code: nothing is converted.
        /// </summary>
        public int ColorConvertPreview(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out byte[] rawConvertedImageData, out byte r, out byte g, out byte b)
        {
            rawConvertedImageData = null;
            r = g = b = 0;
            return -1;
        }

        public int ColorConvertPreviewA(string colorXML, string imgXML, int inputLength, byte[] inArray, int inLength, out byte[] rawConvertedImageData, out byte[] rawConvertedAImageData, out byte r, out byte g, out byte b)
        {
            rawConvertedAImageData = null;
            return ColorConvertPreview(colorXML, imgXML, inputLength, inArray, inLength, out rawConvertedImageData, out r, out g, out b);
        }

        /// <summary>
        /// Makes the strip file (the stand-in keeps the first input file as it is) and stores the
        /// strip with its Params (type, measuring device, size of the image, strip file) in the
        /// database, as the engine does; a file it can't read is not supported.
        /// </summary>
        public void MakeStrip(string inXml, out string errorXml)
        {
            errorXml = string.Empty;
            XElement request = XElement.Parse(inXml);
            XElement info = null;
            try
            {
                info = ReadImageInfo((string)request.Element("FilePathName"));
            }
            catch (OutOfMemoryException)
            {
                // GDI+'s answer to a file that is no image it can read.
            }
            XElement size = info != null ? info.Descendants("dimParams").FirstOrDefault() : null;
            if (size == null)
            {
                errorXml = NotSupported().UserMessage;
                return;
            }
            string strip = (string)request.Element("StripPath") + (string)request.Element("Name") + ".quarorio";
            File.Copy((string)request.Element("FilePathName"), strip, true);
            var stripParams = new XElement("Params", request.Element("StripType"), request.Element("MeasurementDeviceID"),
                new XElement("StripWidth", (string)size.Element("width")), new XElement("StripHeight", (string)size.Element("height")), new XElement("StripUnit", "mm"),
                new XElement("Preview", new XElement("Images", new XElement("Files", new XElement("filepathname", strip)))));
            _database.SetStrips(new XElement("Strips", new XElement("Strip", request.Element("ID"), request.Element("Name"), request.Element("ProofControlDefinition"),
                request.Element("UserDefined"), new XElement("FilePathName", strip), request.Element("Screening"), stripParams)).ToString(SaveOptions.DisableFormatting));
        }

        public void StripPreview(Guid id, string inXml)
        {
        }

        public void GetPageCount(string file, string password, bool useCache, Guid patternID, string typesXml, out int pageCount, out string[] pageNumbers,
            out bool isPasswordRequired, out bool isHighQualityPrintingDisabled, out string errorResponseXml)
        {
            pageCount = 0;
            pageNumbers = new string[0];
            isPasswordRequired = false;
            isHighQualityPrintingDisabled = false;
            errorResponseXml = NotSupported().UserMessage;
        }

        /// <summary>
        /// The page count of the files of a hotfolder, as the hotfolder service asks for it: the pages of a PDF, the
        /// pages of a TIFF, one for another image.
        /// </summary>
        public void GetPageCount(Dictionary<string, IPageSelectionInfo> files, Guid patternID, string dbConfig, out int pageCount, out string[] pageNumbers, out string imagesXml)
        {
            pageCount = 0;
            foreach (string file in files.Keys.Where(File.Exists))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".pdf")
                    using (PdfDocument document = PdfDocument.Open(file))
                        pageCount += document.NumberOfPages;
                else if (ext == ".tif" || ext == ".tiff" || ext == ".jpg" || ext == ".jpeg")
                {
                    using (Image image = Image.FromFile(file))
                    {
                        pageCount += image.GetFrameCount(FrameDimension.Page);
                    }
                }
            }
            pageNumbers = Enumerable.Range(1, pageCount).Select(p => p.ToString()).ToArray();
            imagesXml = string.Empty;
        }

        public IPrinterProfileAccess ProfileAccess
        {
            get { return _profileAccess; }
        }

        public ProcDlgOperation classDelegate
        {
            get { return RunProcDlgOperation; }
        }

        private void RunProcDlgOperation(string inParameters, string inTypesParams, out string outParameters)
        {
            outParameters = string.Empty;
        }

        /// <summary>
        /// Preview reader of the engine: every call fails (non-zero), as no preview is read.
        /// </summary>
        private class PreviewReader : QUARORIO.Caching.Interfaces.IReadPreview
        {
            public int GetPreviewDirect(string previewXML, out byte[] outArray)
            {
                outArray = null;
                return -1;
            }

            public int InitOneBitPreview(string filepathname)
            {
                return -1;
            }

            public int GetNextOneBitPreviewCrop(out byte[] preview, out byte[] heavyPoints)
            {
                preview = null;
                heavyPoints = null;
                return -1;
            }

            public int FreeOnebitPreview()
            {
                return 0;
            }
        }
    }
}
