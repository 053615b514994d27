// Stand-in for the native hotfolder engine (HFTools: file pattern matching, image analysis,
// previews, colour conversion of previews, strips, page counts). The native engine is not
// present here, so every operation that needs it reports that it is not supported (an error
// result, no output) instead of hanging; the profile access goes to the managed
// PrinterProfileAccess. It lives here rather than in stubs/ because it implements the program's
// own IInteropHFTools.
using System;
using System.Collections.Generic;
using QUARORIO.CP.Patterns;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;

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
            return QuarorioResultFactory.GetError(QuarorioResultType.NotSupported);
        }

        public void MakeNewPattern(Guid iPatternID, string iPatternName, string iDescription, out string iPatternXml, out int iIsValid)
        {
            iPatternXml = string.Empty;
            iIsValid = 0;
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
            return NotSupported();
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

        public void MakeStrip(string inXml, out string errorXml)
        {
            errorXml = NotSupported().UserMessage;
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
        /// The page count of the files of a hotfolder, as the hotfolder service asks for it.
        /// </summary>
        public void GetPageCount(Dictionary<string, IPageSelectionInfo> files, Guid patternID, string dbConfig, out int pageCount, out string[] pageNumbers, out string imagesXml)
        {
            pageCount = 0;
            pageNumbers = new string[0];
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
