/*
 * Enumerates image and document file formats as int codes. Members iftUnknown through iftProof
 * carry a QUARORIOLabel attribute holding a literal text, the Resources type and a SearchValue
 * string, while members from PDFX_RASTER to ZIP carry none. Only iftUnknown is numbered
 * explicitly, so declaration order sets every other code.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.ImageTypes
{
    /// <summary>
    /// Backed by int, so a FileType converts to and from its numeric code by cast; casting a number
    /// outside 0 to 84 still yields a FileType value, just not a named one.
    /// </summary>
    public enum FileType : int
    {
        /// <summary>
        /// This is the only member with an explicit value, so default(FileType) is iftUnknown and
        /// every later member is one more than the one before it.
        /// </summary>
        [QUARORIOLabel("-", ResourceType = typeof(Resources), SearchValue = "NoFileType")]
        iftUnknown = 0,

        /// <summary>
        /// Worked count: iftTIFF is 1, iftTIFF_RLE 6, iftScitexCT_native 7 and iftJPEG 15, so
        /// inserting a member anywhere shifts the codes of all members after it.
        /// </summary>
        [QUARORIOLabel("Tiff", ResourceType = typeof(Resources), SearchValue = "Tiff")]
        iftTIFF,
        [QUARORIOLabel("Tiff LZW", ResourceType = typeof(Resources), SearchValue = "TiffLzw")]
        iftTIFF_LZW,
        [QUARORIOLabel("Tiff Pack Bits", ResourceType = typeof(Resources), SearchValue = "TiffPackBits")]
        iftTIFF_PackBits,
        [QUARORIOLabel("Tiff T4", ResourceType = typeof(Resources), SearchValue = "TiffT4")]
        iftTIFF_T4,
        [QUARORIOLabel("Tiff T6", ResourceType = typeof(Resources), SearchValue = "TiffT6")]
        iftTIFF_T6,
        [QUARORIOLabel("Tiff RLE", ResourceType = typeof(Resources), SearchValue = "TiffRle")]
        iftTIFF_RLE,

        [QUARORIOLabel("Scitex CT Native", ResourceType = typeof(Resources), SearchValue = "ScitexCtNative")]
        iftScitexCT_native,
        [QUARORIOLabel("Scitex CT Handshake", ResourceType = typeof(Resources), SearchValue = "ScitexCtHandshake")]
        iftScitexCT_handshake,

        [QUARORIOLabel("Scitex LW Native", ResourceType = typeof(Resources), SearchValue = "ScitexLwNative")]
        iftScitexLW_native,
        [QUARORIOLabel("Scitex LW Handshake", ResourceType = typeof(Resources), SearchValue = "ScitexLwHandshake")]
        iftScitexLW_handshake,

        [QUARORIOLabel("Scitex Page Native", ResourceType = typeof(Resources), SearchValue = "ScitexPageNative")]
        iftScitexPG_native,
        [QUARORIOLabel("Scitex Page Handshake", ResourceType = typeof(Resources), SearchValue = "ScitexPageHandshake")]
        iftScitexPG_handshake,

        [QUARORIOLabel("Scitex CT/LW", ResourceType = typeof(Resources), SearchValue = "ScitexCtlw")]
        iftScitex_CT_LW,
        [QUARORIOLabel("Scitex Assign", ResourceType = typeof(Resources), SearchValue = "ScitexAssign")]
        iftScitexAssign,

        [QUARORIOLabel("JPEG", ResourceType = typeof(Resources), SearchValue = "Jpeg")]
        iftJPEG,
        [QUARORIOLabel("AIF", ResourceType = typeof(Resources), SearchValue = "Aif")]
        iftAIF,
        [QUARORIOLabel("QUARORIO Sep", ResourceType = typeof(Resources), SearchValue = "QuarorioSep")]
        iftSep,

        [QUARORIOLabel("Tiff IT CT", ResourceType = typeof(Resources), SearchValue = "TiffItCt")]
        iftTiffIt_CT,
        [QUARORIOLabel("Tiff IT LW", ResourceType = typeof(Resources), SearchValue = "TiffItLw")]
        iftTiffIt_LW,
        [QUARORIOLabel("Tiff IT HC", ResourceType = typeof(Resources), SearchValue = "TiffItHc")]
        iftTiffIt_HC,
        [QUARORIOLabel("Tiff IT FP", ResourceType = typeof(Resources), SearchValue = "TiffItFp")]
        iftTiffIt_FP,
        [QUARORIOLabel("Tiff IT CT/LW", ResourceType = typeof(Resources), SearchValue = "TiffItCtlw")]
        iftTiffIt_CT_LW,

        [QUARORIOLabel("Photoshop EPS", ResourceType = typeof(Resources), SearchValue = "PhotoshopEps")]
        iftPhotoshopEPS,
        [QUARORIOLabel("Photoshop DCS", ResourceType = typeof(Resources), SearchValue = "PhotoshopDcs")]
        iftPhotoshopDCS,

        [QUARORIOLabel("QUARORIO Image", ResourceType = typeof(Resources), SearchValue = "QuarorioImage")]
        iftQUARORIOImage,

        [QUARORIOLabel("Presstek", ResourceType = typeof(Resources), SearchValue = "Presstek")]
        iftPresstek,

        [QUARORIOLabel("LEN", ResourceType = typeof(Resources), SearchValue = "Len")]
        iftLEN,

        [QUARORIOLabel("PGB", ResourceType = typeof(Resources), SearchValue = "Pgb")]
        iftPGB,

        /// <summary>
        /// The label and SearchValue need not match the member name: iftRAW uses CameraRaw, iftPS
        /// uses Postscript and iftUnknown uses NoFileType.
        /// </summary>
        [QUARORIOLabel("Camera RAW", ResourceType = typeof(Resources), SearchValue = "CameraRaw")]
        iftRAW,

        [QUARORIOLabel("Postscript", ResourceType = typeof(Resources), SearchValue = "Postscript")]
        iftPS,

        [QUARORIOLabel("PDF", ResourceType = typeof(Resources), SearchValue = "Pdf")]
        iftPDF,

        /// <summary>
        /// iftProof, with code 32, is the last member carrying a QUARORIOLabel attribute.
        /// </summary>
        [QUARORIOLabel("QUARORIO Proof", ResourceType = typeof(Resources), SearchValue = "Proof")]
        iftProof,
        /// <summary>
        /// From here to ZIP no member has a QUARORIOLabel attribute; PDFX_RASTER is 33.
        /// </summary>
        PDFX_RASTER,
        PDFX_VECTOR,
        TIFFJpeg,
        FTPdf,
        FTEps,
        FTDcs1,
        FTDcs2,
        /// <summary>
        /// Similar names still mean separate codes: pdfV1_3 is 40 and PDF13 is 42, so they never
        /// compare equal.
        /// </summary>
        pdfV1_3,
        EPDF,
        PDF13,
        PDFFormat,
        PdfX1a,
        PdfX3,
        PdfX4,
        PdfX5,
        PostscriptFormat,
        fileCombine,
        AdobeIllustratorEPS,
        AdobeIllustratorVectorEPS,
        CT,
        DngFile,
        /// <summary>
        /// EPS, at 54, is likewise a separate code from FTEps at 37 and iftPhotoshopEPS at 23.
        /// </summary>
        EPS,
        FileLen,
        GMC,
        GMM,
        GMS,
        HTF_ILLUS,
        Image,
        JDF,
        Job,
        LW,
        MSPICSFormat,
        OVERWRITE,
        PDFDocument,
        PDFLayerFormat,
        PHOTOSHOP_4_EPS,
        PHOTOSHOP_5_EPS,
        PdfXorTiff,
        PostscriptDocument,
        PostscriptLayerFormat,
        QGVFormat,
        QUARORIO,
        SCITEX_FP_PAGE,
        SCITEX_HC,
        SCITEX_LW,
        TIFF_VERSION_4,
        TIFF_VERSION_6,
        TiffSMYK,
        VdpImData,
        VdpPdfData,
        WebCenter,
        /// <summary>
        /// ZIP is the last member, with code 84; the trailing comma is allowed and adds no member.
        /// </summary>
        ZIP,
    }
}
