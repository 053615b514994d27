using System.IO;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPInterop;
using CPInterop.Rip;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Util.Interfaces;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Tools.Strips
{
    /// <summary>
    /// This class is used to rip strip PDF files into tiff files.
    /// </summary>
    public class RipPdfStripHelper
    {
        private ICPSystem _cpSystem;
        private PSandPDFtoTIFFPreviewPreprocess _pdfToTiff;
        
        public RipPdfStripHelper(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _pdfToTiff = PSandPDFtoTIFFPreviewPreprocess.CreateForCP(_cpSystem);
        }

        #region Public Methods

        /// <summary>
        /// <para>Rips the DotProof2.1 / DotProof 1.0 Pdf from a given path.</para>
        /// <para>The result is one or 2 tiff files (cmyk and/or cmyra) or null if the rip failed.</para>
        /// <para>The out put directory for the rips is deleted each time a rip operation is run (it is created if need be by the inner rip infrastructure).</para>
        /// </summary>
        /// <returns>List of string represent fileNames.</returns>
        public System.Collections.Generic.List<string> RipPDFStrip(System.Guid stripID, RipProperties stripRipProperties)
        {
            System.Collections.Generic.List<string> outputFiles;
            StripCacheItem stripCacheItem = _cpSystem.SystemPools.StripPool.GetStripInfo(stripID);
            string ripPropertiesAsXml = GenericXmlClassSerializer<RipProperties>.SaveXmlToString(stripRipProperties);
            string ripOutputFolder = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder;
            PathType nativePathType = PathType.Absolute;
            string absolutePathName = string.Empty;
			// Strip PDF paths are stored in translated form and must be made absolute before the
			// file check.
			_cpSystem.PathTranslator.TranslateToAbsolutePath(stripCacheItem.FilePathNamePDF, ref absolutePathName, ref nativePathType);

            outputFiles = new System.Collections.Generic.List<string>();

            if (CheckRipInputFilePath(absolutePathName))
            {
                System.Guid jobIDUsed;
                
                // The rip ID is not used; success and output names are read from _pdfToTiff
                // afterwards.
                _pdfToTiff.ExecManualDotProofRip(absolutePathName, ripPropertiesAsXml, ripOutputFolder, out jobIDUsed);

                if (_pdfToTiff.RipSuccess)
                    outputFiles = CopyAndAddOrientationMarkToOutputFiles(_pdfToTiff.OutputFileNames.ToArray());
            }
            return outputFiles;
        }

        #endregion

        #region Private Methods

        private bool CheckRipInputFilePath(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            return fi.Exists;
        }

        #endregion

        #region Public methods

        public bool ClearStripRipOutputDir()
        {
            return _pdfToTiff.ClearStripRipOutputDirectory();
        }

        #endregion Public methods

        /// <summary>
        /// The output filenames from rip are copied and a 90mark is added. (90 mark means that it is preprocessed).
        /// </summary>
        /// <param name="filePathNames">The list of output filenames.</param>
        /// <returns>The manipulated output filenames (file with 0 orentation mark changes to file name with 90mark.</returns>
        private System.Collections.Generic.List<string> CopyAndAddOrientationMarkToOutputFiles(string[] filePathNames)
        {
            System.Collections.Generic.List<string> filePathNamesWithOrientationMark = new System.Collections.Generic.List<string>();
            OneBit2TiffImageConverter OneBit2TiffInteropConverter = new OneBit2TiffImageConverter(_cpSystem);
            
            for (int i = 0; i < filePathNames.Length; i++)
            {
                FileInfo currentFileInfo = new FileInfo(filePathNames[i]);
                
                if (currentFileInfo.Exists)
                {
                    // Removes the first occurrence of the extension text, which is assumed to sit
                    // at the end of the full path.
                    string extentionLess = currentFileInfo.FullName.Remove(currentFileInfo.FullName.IndexOf(currentFileInfo.Extension), currentFileInfo.Extension.Length);
                    string outputFilePathName0 = extentionLess + "_k0.tif";
                    string outputFilePathName90 = string.Empty;
                    ImageCOMInfo.OutputParams outputparams = null;
                    // The converter chooses the name of the converted file and returns it in
                    // outputFilePathName90.
                    if (OneBit2TiffInteropConverter.ConvertOneBit2Tiff(currentFileInfo.FullName, currentFileInfo.Directory.FullName, out outputFilePathName90, out outputparams, RotationOption.rot0).Succeeded)
                    {
                        FileInfo pre0FileInfo = new FileInfo(outputFilePathName90);
                        // Each ripped file ends up as name_k0.tif and its converted copy as
                        // name_k90.tif, both added in that order.
                        pre0FileInfo.MoveTo(extentionLess + "_k90.tif");
                        currentFileInfo.MoveTo(outputFilePathName0);
                        filePathNamesWithOrientationMark.Add(currentFileInfo.FullName);
                        filePathNamesWithOrientationMark.Add(pre0FileInfo.FullName);
                    }
                    else
                    {
                        // A failed conversion stops processing and returns only the pairs finished
                        // so far.
                        return filePathNamesWithOrientationMark;
                    }
                }
            }
            return filePathNamesWithOrientationMark;
        }
    }
}
