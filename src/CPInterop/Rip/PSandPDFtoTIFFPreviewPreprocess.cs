// Stand-in for the PostScript/PDF RIP of the native engine (not present here). It keeps the
// strip RIP output folder for real; every RIP run ends as failed with a clear message, so the
// callers take their "RIP failed" path instead of waiting for output.
using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;

namespace CPInterop.Rip
{
    public class PSandPDFtoTIFFPreviewPreprocess
    {
        private const string NoRipMessage = "The RIP engine is not available on this system.";
        private readonly string _ripOutputFolder;

        private PSandPDFtoTIFFPreviewPreprocess(string ripOutputFolder)
        {
            _ripOutputFolder = ripOutputFolder;
        }

        public static PSandPDFtoTIFFPreviewPreprocess CreateForCP(ICPSystem cpSystem)
        {
            return new PSandPDFtoTIFFPreviewPreprocess(cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder);
        }

        public static PSandPDFtoTIFFPreviewPreprocess CreateForCP(IRipProperties ripProperties, IDbInfoDetails dbInfo, string systemPath)
        {
            return new PSandPDFtoTIFFPreviewPreprocess(ripProperties.AdvancedRipProperties.RipOutputFolder);
        }

        /// <summary>
        /// For a workflow's preview (database layer); the workflow's RIP output folder is used.
        /// </summary>
        public static PSandPDFtoTIFFPreviewPreprocess CreateForWorkflow(IRipProperties ripProperties, string baseDirectory, string manualRipServiceURL)
        {
            return new PSandPDFtoTIFFPreviewPreprocess(ripProperties.AdvancedRipProperties.RipOutputFolder);
        }

        public bool RipSuccess { get; private set; }

        public string RipErrorMessage { get; private set; } = string.Empty;

        public List<string> OutputFileNames { get; } = new List<string>();

        /// <summary>
        /// Rips the image of the image tree for its preview; returns the image tree after the RIP,
        /// empty when the RIP failed.
        /// </summary>
        public string CreateTIFFfromPDFPSwithImageTreeXmlforPreview(string imageTreeXml, ref bool useAdvancedRipping, string ripOutputFolder)
        {
            useAdvancedRipping = false;
            Fail();
            return string.Empty;
        }

        public void ExecManualDotProofRip(string inputFile, string ripPropertiesXml, string outputFolder, string tempFolder, out Guid jobId)
        {
            jobId = Guid.NewGuid();
            Fail();
        }

        public void ExecManualDotProofRip(string inputFile, string ripPropertiesXml, string outputFolder, out Guid jobId)
        {
            jobId = Guid.NewGuid();
            Fail();
        }

        private void Fail()
        {
            OutputFileNames.Clear();
            RipSuccess = false;
            RipErrorMessage = NoRipMessage;
        }

        /// <summary>
        /// Folder the strip RIP writes to, below the RIP output folder.
        /// </summary>
        public string GetStripRipOutputLocation()
        {
            return Path.Combine(_ripOutputFolder ?? Path.GetTempPath(), "StripRip");
        }

        /// <summary>
        /// Empties the folder by deleting and creating it again.
        /// </summary>
        public void CheckAndRecreateStripRipOutputLocation(string location)
        {
            if (Directory.Exists(location))
                Directory.Delete(location, true);
            Directory.CreateDirectory(location);
        }

        /// <summary>
        /// Deletes the files of the strip RIP output folder; false when one could not be deleted.
        /// </summary>
        public bool ClearStripRipOutputDirectory()
        {
            string location = GetStripRipOutputLocation();
            if (!Directory.Exists(location))
                return true;
            bool cleared = true;
            foreach (string file in Directory.GetFiles(location))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                    cleared = false;
                }
                catch (UnauthorizedAccessException)
                {
                    cleared = false;
                }
            }
            return cleared;
        }
    }
}
