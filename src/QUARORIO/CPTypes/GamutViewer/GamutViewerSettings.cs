/*
 * Finds where the gamut viewer executable is installed and launches it with command-line arguments
 * built from a single file, a list of files or a whole job. Init loads the stored path and falls
 * back to a registry install folder. The property setter persists changes and raises
 * GamutViewerApplicationPathChanged. Each launch calls CheckGamutConnection, builds -file
 * switches, appends -noSplash plus optional difference-mode and OEM switches, and starts one
 * Process instance kept across launches. For a job, calibration, proof, CT/LW preprocessing and
 * spot-color files are first gathered into a de-duplicated list of JobGamutViewerObject entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using BasicTools.Logging;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.GamutViewer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.Registry;

namespace QUARORIO.CPTypes.GamutViewer
{
    /// <summary>
    /// Launch and check code reads the path through _cpSystem.GamutViewerSettings rather than the
    /// local field, so the path used is the one on the settings instance the system exposes.
    /// </summary>
    public class GamutViewerSettings : IGamutViewerSettings
    {
        // IColorProcessStandard.ProofType: 0 is a dot proof, 1 a contone proof.
        private const int ProofTypeDot = 0;
        /// <summary>
        /// Shared system services used throughout: the info table for the stored path, the printer
        /// pool for calibration lookup, the spot-color connector, product info for the OEM switch,
        /// and the exposed settings instance.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Created on the first launch and reused afterwards. Each launch replaces its StartInfo
        /// before calling Start.
        /// </summary>
        private Process _gamutViewerProcess;

        #region Consts

        /// <summary>
        /// Registry key and value that Init reads through RegTool.ReadRegistryStringLocalMachine to
        /// get the install folder, which is then joined with GVIEXEFILENAME.
        /// </summary>
        private const string REGPATH = @"SOFTWARE\QUARORIO\QUARORIO GamutViewer";
        private const string REGENTRY = @"InstallationPath";
        private const string GVIEXEFILENAME = "GamutViewer.exe";
        #endregion

        /// <summary>
        /// Raised by the setter only after the new path is written to the info table and stored.
        /// Init assigns the field directly, so loading a path never raises it.
        /// </summary>
        public event EventHandler<EventArgs> GamutViewerApplicationPathChanged;

        /// <summary>
        /// Starts as an empty string rather than null, so the setter's Equals call and the
        /// IsNullOrEmpty checks in Init have a value to work on before Init runs.
        /// </summary>
        private string _gamutViewerAppPath = string.Empty;

        public GamutViewerSettings(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #region Properties

        #region GamutViewerApplicationPath

        /// <summary>
        /// FileNameEditor gives a browse dialog when the property is edited in a property grid. The
        /// display attribute supplies the resource keys and a file filter naming the executable.
        /// </summary>
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplayAttribute("Gamut Viewer Executable", "Gamut Viewer Connection", "Gamut Viewer Executable", Priority = 0, ResourceType = typeof(Resources), DisplayNameSearchValue = "GamutViewerProperties_AppPath_DisplayName", CategoryNameSearchValue = "GamutViewerProperties_CategoryName", DisplayDescriptionSearchValue = "GamutViewerProperties_DisplayDescription", FileFilter = "Gamut Viewer | GamutViewer.exe")]
        [QUARORIOEnumGroup("Gamut Viewer Connection")]
        public string GamutViewerApplicationPath
        {
            get { return _gamutViewerAppPath; }
            set
            {
                // Only a real change is persisted and announced; assigning the same string again
                // does nothing. The info table is written before the field, so if WriteInfo
                // throws, the field keeps its old value and no event fires.
                if (!_gamutViewerAppPath.Equals(value))
                {
                    _cpSystem.SystemPools.InfoTablePool.WriteInfo("GamutViewerAppPath", "GamutViewerAppPath", value);
                    _gamutViewerAppPath = value;

                    //To update job for viewer application path
                    GamutViewerApplicationPathChanged?.Invoke(this, new EventArgs());
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Must run before the path is relied on. If the stored read fails or yields an empty
        /// string, the path is built from the registry folder: for example, C:\Apps\GV gives
        /// C:\Apps\GV\GamutViewer.exe. That derived path is not written back, so the lookup repeats
        /// on every Init. Exceptions are logged and swallowed, which keeps whatever path was set so
        /// far.
        /// </summary>
        public void Init()
        {
            try
            {
                string gamutAppPath;
                if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("GamutViewerAppPath", "GamutViewerAppPath", out gamutAppPath).Succeeded)
                {
                    _gamutViewerAppPath = gamutAppPath;
                }

                if (string.IsNullOrEmpty(_gamutViewerAppPath))
                {
                    string gamutViewerPath = RegTool.ReadRegistryStringLocalMachine(REGPATH, REGENTRY, string.Empty);
                    if (!string.IsNullOrEmpty(gamutViewerPath))
                    {
                        _gamutViewerAppPath = Path.Combine(gamutViewerPath, GVIEXEFILENAME);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Launch used for job collections. Each entry becomes -file "path" -visible True or False,
        /// because a bool formats as True or False. -noSplash follows the trailing space of the
        /// last entry. Unlike the string-list overload, an empty list still launches with only the
        /// switches. Example: one visible file C:\p.icc with difference mode off gives -file
        /// "C:\p.icc" -visible True -noSplash -turnOFFDifferenceMode. The -oemID switch with the
        /// enum's integer value is added for one OEM partner value only.
        /// </summary>
        private void StartGamutViewerApp(List<JobGamutViewerObject> filesToOpenInGamut, bool useDifferenceMode)
        {
            bool started = false;
            try
            {
                if (!CheckGamutConnection()) return;

                string argument = string.Empty;
                foreach (var obj in filesToOpenInGamut)
                {
                    argument += string.Format("-file \"{0}\" -visible {1} ", obj.FileName, obj.Visible);
                }

                // always add the noSplash option
                argument += "-noSplash";

                if (!useDifferenceMode)
                    argument += @" -turnOFFDifferenceMode";

                // Add OEM command line option according to OEM partner
                if (_cpSystem.ProductInfo.OEMPartner == OEMPartners.LCS_OEM_ELVOTIA)
                    argument += string.Format(" -oemID {0} ", (int)OEMPartners.LCS_OEM_ELVOTIA);

                // UseShellExecute is false, so the executable itself is started with the built
                // argument string. The path is the same one CheckGamutConnection has just tested.
                var processStartInfo = new ProcessStartInfo(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath) { UseShellExecute = false, Arguments = argument };
                if(_gamutViewerProcess == null)
                {
                    _gamutViewerProcess = new Process();
                }
                _gamutViewerProcess.StartInfo = processStartInfo;
                started = _gamutViewerProcess.Start();
                UiHelper.GetAppInForeground(_gamutViewerProcess);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                // started becomes true only after Start returns true. The kill therefore happens
                // only when a later step, such as bringing the window to the foreground, throws. A
                // failure inside Start is only logged.
                if (started)
                    _gamutViewerProcess.Kill();
            }
        }

        /// <summary>
        /// Adds the job's calibration file as visible and its printer ICC profile as hidden. A
        /// custom color process carries both itself; otherwise the printer pool looks them up from
        /// the job's printer and calibration container ID. Empty results add nothing.
        /// </summary>
        private void AddCalibration(List<JobGamutViewerObject> filesToOpenInGamut, Caching.Interfaces.IJob job)
        {
            string calibrationFile = string.Empty;
            string printerICC = string.Empty;

            if (job.ColorProcess.IsCustom)
            {
                calibrationFile = job.ColorProcess.Calibration;
                printerICC = job.ColorProcess.PrinterICC;
            }
            else
                _cpSystem.SystemPools.PrinterPool.GetPrinterCalibrationFile(job.Printer, job.ColorProcess.CaliContainerID, out calibrationFile, out printerICC);

            var calibrationObject = new JobGamutViewerObject();
            if (!string.IsNullOrEmpty(calibrationFile))
            {
                calibrationObject.FileName = calibrationFile;
                calibrationObject.Visible = true;
                // Contains relies on JobGamutViewerObject.Equals, which compares both file name
                // and visibility. The same file already listed with the other visibility is
                // therefore added a second time.
                if (!filesToOpenInGamut.Contains(calibrationObject))
                    filesToOpenInGamut.Add(calibrationObject);
            }

            var printerObject = new JobGamutViewerObject();
            if (!string.IsNullOrEmpty(printerICC))
            {
                printerObject.FileName = printerICC;
                printerObject.Visible = false;
                if (!filesToOpenInGamut.Contains(printerObject))
                    filesToOpenInGamut.Add(printerObject);
            }
        }

        /// <summary>
        /// Adds the visible proof profiles of the image's used profile. For MX and MXN profiles,
        /// ProofType 0 selects DotProofProfile and any other value selects ContoneProfile. For ICC,
        /// the output profile is added and then the input profile. Other profile types add nothing.
        /// </summary>
        private void AddProfileProof(List<JobGamutViewerObject> filesToOpenInGamut, Caching.Interfaces.IImage img)
        {
            var profileType = img.ColorProcess.UsedProfile.ProfileType;
            var jobGamutViewer = new JobGamutViewerObject();

            switch (profileType)
            {
                case ProfileType.MxProfile:

                    var mxProfile = img.ColorProcess.UsedProfile as IMX;
                    if (img.ColorProcess.ProofType == ProofTypeDot)
                    {
                        if (!string.IsNullOrEmpty(mxProfile.DotProofProfile))
                        {
                            jobGamutViewer.FileName = mxProfile.DotProofProfile;
                            jobGamutViewer.Visible = true;
                            if (!filesToOpenInGamut.Contains(jobGamutViewer))
                                filesToOpenInGamut.Add(jobGamutViewer);
                        }
                    }
                    else // Contone
                    {
                        if (!string.IsNullOrEmpty(mxProfile.ContoneProfile))
                        {
                            jobGamutViewer.FileName = mxProfile.ContoneProfile;
                            jobGamutViewer.Visible = true;
                            if (!filesToOpenInGamut.Contains(jobGamutViewer))
                                filesToOpenInGamut.Add(jobGamutViewer);
                        }
                    }
                    break;

                case ProfileType.ICCProfile:

                    IICC icc = img.ColorProcess.UsedProfile as IICC;
                    if (!string.IsNullOrEmpty(icc.OutputProfile))
                    {
                        jobGamutViewer.FileName = icc.OutputProfile;
                        jobGamutViewer.Visible = true;
                        if (!filesToOpenInGamut.Contains(jobGamutViewer))
                            filesToOpenInGamut.Add(jobGamutViewer);
                    }

                    if (!string.IsNullOrEmpty(icc.InputProfile))
                    {
                        // A fresh object is needed because the first one may already be in the
                        // list, and reusing it would rename that listed entry.
                        jobGamutViewer = new JobGamutViewerObject();
                        jobGamutViewer.FileName = icc.InputProfile;
                        jobGamutViewer.Visible = true;
                        if (!filesToOpenInGamut.Contains(jobGamutViewer))
                            filesToOpenInGamut.Add(jobGamutViewer);
                    }
                    break;

                case ProfileType.MxnProfile:

                    IMXN mxn = img.ColorProcess.UsedProfile as IMXN;
                    if (img.ColorProcess.ProofType == ProofTypeDot)
                    {
                        if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                        {
                            jobGamutViewer.FileName = mxn.DotProofProfile;
                            jobGamutViewer.Visible = true;
                            if (!filesToOpenInGamut.Contains(jobGamutViewer))
                                filesToOpenInGamut.Add(jobGamutViewer);
                        }
                    }
                    else // Contone
                    {
                        if (!string.IsNullOrEmpty(mxn.ContoneProfile))
                        {
                            jobGamutViewer.FileName = mxn.ContoneProfile;
                            jobGamutViewer.Visible = true;
                            if (!filesToOpenInGamut.Contains(jobGamutViewer))
                                filesToOpenInGamut.Add(jobGamutViewer);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Gathers hidden entries for the image's CT and LW color preprocessing. With PDF/X
        /// conversion, the image file itself is listed. Otherwise the linked preprocess chain is
        /// walked through nextItem, and each in-use entry contributes the image file or an ICC
        /// input profile, depending on its embedded-profile mode. The output profile of the chain's
        /// head follows. The LW side repeats these steps unless the image reuses its CT
        /// preprocessing for LW.
        /// </summary>
        private void AddCtLw(List<JobGamutViewerObject> filesToOpenInGamut, Caching.Interfaces.IImage img)
        {
            var jobGamutViewerObject = new JobGamutViewerObject();
            var preprocess = img.ColorPreprocess;
            var preprocessForLw = img.ColorPreprocessForLW;

            if (img.ConversionTypeForCt == QUARORIO.Types.ConversionType.PDFXConversion)
            {
                jobGamutViewerObject.FileName = img.FilePathName;
                jobGamutViewerObject.Visible = false;
                if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                    filesToOpenInGamut.Add(jobGamutViewerObject);
            }
            else
            {
                // Entries whose InUse is false are skipped but still followed to their next item.
                // The walk stops at a null nextItem.
                while (preprocess != null)
                {
                    if (preprocess.InUse)
                    {
                        if (preprocess.UseEmbedded == BasicTypes.Types.EmbeddedICCProfile.Embedded)
                        {
                            jobGamutViewerObject = new JobGamutViewerObject();
                            jobGamutViewerObject.FileName = img.FilePathName;
                            jobGamutViewerObject.Visible = false;
                            if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                filesToOpenInGamut.Add(jobGamutViewerObject);
                        }

                        // EmbeddedIfDefined lists the image file when the source reports an
                        // embedded profile name. Without one, the entry's input profile is used
                        // instead, provided it is an ICC profile and the path is set.
                        if (preprocess.UseEmbedded == BasicTypes.Types.EmbeddedICCProfile.EmbeddedIfDefined)
                        {
                            if (string.IsNullOrEmpty(img.SourceImageDescription.EmbeddedProfileName))
                            {
                                if (preprocess.TypeOfProfile == ProfileType.ICCProfile && !string.IsNullOrEmpty(preprocess.InputProfileICC))
                                {
                                    jobGamutViewerObject = new JobGamutViewerObject();
                                    jobGamutViewerObject.FileName = preprocess.InputProfileICC;
                                    jobGamutViewerObject.Visible = false;
                                    if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                        filesToOpenInGamut.Add(jobGamutViewerObject);
                                }
                            }
                            else
                            {
                                jobGamutViewerObject = new JobGamutViewerObject();
                                jobGamutViewerObject.FileName = img.FilePathName;
                                jobGamutViewerObject.Visible = false;
                                if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                    filesToOpenInGamut.Add(jobGamutViewerObject);
                            }
                        }

                        // DefinedProfile uses the entry's own ICC input profile. An entry in any
                        // other mode, or with a non-ICC profile type, adds nothing here.
                        if (preprocess.UseEmbedded == BasicTypes.Types.EmbeddedICCProfile.DefinedProfile && preprocess.TypeOfProfile == ProfileType.ICCProfile && !string.IsNullOrEmpty(preprocess.InputProfileICC))
                        {
                            jobGamutViewerObject = new JobGamutViewerObject();
                            jobGamutViewerObject.FileName = preprocess.InputProfileICC;
                            jobGamutViewerObject.Visible = false;
                            if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                filesToOpenInGamut.Add(jobGamutViewerObject);
                        }
                    }

                    preprocess = preprocess.nextItem;
                }
            }

            // Reads img.ColorPreprocess, the head of the chain, so this runs the same way after
            // the PDF/X branch and after the chain walk.
            if (!string.IsNullOrEmpty(img.ColorPreprocess.OutputProfileICC))
            {
                jobGamutViewerObject = new JobGamutViewerObject();
                jobGamutViewerObject.FileName = img.ColorPreprocess.OutputProfileICC;
                jobGamutViewerObject.Visible = false;
                if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                    filesToOpenInGamut.Add(jobGamutViewerObject);
            }

            // When the image reuses its CT preprocessing for LW, those files were already gathered
            // above and no LW entries are added.
            if (!img.UseCTColorPreprocessForLW)
            {
                if (img.ConversionTypeForLw == QUARORIO.Types.ConversionType.PDFXConversion)
                {
                    jobGamutViewerObject = new JobGamutViewerObject();
                    jobGamutViewerObject.FileName = img.FilePathName;
                    jobGamutViewerObject.Visible = false;
                    if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                        filesToOpenInGamut.Add(jobGamutViewerObject);
                }
                else
                {
                    while (preprocessForLw != null)
                    {
                        if (preprocessForLw.InUse)
                        {
                            if (img.ColorPreprocessForLW.UseEmbedded == BasicTypes.Types.EmbeddedICCProfile.Embedded)
                            {
                                jobGamutViewerObject = new JobGamutViewerObject();
                                jobGamutViewerObject.FileName = img.FilePathName;
                                jobGamutViewerObject.Visible = false;
                                if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                    filesToOpenInGamut.Add(jobGamutViewerObject);
                            }

                            if (img.ColorPreprocessForLW.UseEmbedded == BasicTypes.Types.EmbeddedICCProfile.EmbeddedIfDefined)
                            {
                                // The LW side checks the source's embedded PDF profile name, not
                                // EmbeddedProfileName as the CT side does.
                                if (string.IsNullOrEmpty(img.SourceImageDescription.EmbeddedPDFProfileName))
                                {
                                    if (img.ColorPreprocessForLW.TypeOfProfile == ProfileType.ICCProfile && !string.IsNullOrEmpty(preprocessForLw.InputProfileICC))
                                    {
                                        jobGamutViewerObject = new JobGamutViewerObject();
                                        jobGamutViewerObject.FileName = preprocessForLw.InputProfileICC;
                                        jobGamutViewerObject.Visible = false;
                                        if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                            filesToOpenInGamut.Add(jobGamutViewerObject);
                                    }
                                }
                                else
                                {
                                    jobGamutViewerObject = new JobGamutViewerObject();
                                    jobGamutViewerObject.FileName = img.FilePathName;
                                    jobGamutViewerObject.Visible = false;
                                    if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                        filesToOpenInGamut.Add(jobGamutViewerObject);
                                }
                            }

                            if (img.ColorPreprocessForLW.UseEmbedded == BasicTypes.Types.EmbeddedICCProfile.DefinedProfile && !string.IsNullOrEmpty(preprocessForLw.InputProfileICC))
                            {
                                jobGamutViewerObject = new JobGamutViewerObject();
                                jobGamutViewerObject.FileName = preprocessForLw.InputProfileICC;
                                jobGamutViewerObject.Visible = false;
                                if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                                    filesToOpenInGamut.Add(jobGamutViewerObject);
                            }
                        }

                        preprocessForLw = preprocessForLw.nextItem;
                    }
                }

                // Taken from the head of the LW chain and reached only when LW has its own
                // preprocessing.
                if (!string.IsNullOrEmpty(img.ColorPreprocessForLW.OutputProfileICC))
                {
                    jobGamutViewerObject = new JobGamutViewerObject();
                    jobGamutViewerObject.FileName = img.ColorPreprocessForLW.OutputProfileICC;
                    jobGamutViewerObject.Visible = false;
                    if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                        filesToOpenInGamut.Add(jobGamutViewerObject);
                }
            }
        }

        /// <summary>
        /// For each enabled channel whose color definition comes from a database, asks the
        /// spot-color connector to save a text file for that color, using the channel's database
        /// path, set name and gamut. The returned path is listed as visible. Disabled channels,
        /// other color types and an empty returned path add nothing.
        /// </summary>
        private void AddSpotColors(List<JobGamutViewerObject> filesToOpenInGamut, Caching.Interfaces.IImage img)
        {
            foreach (var chan in img.Channels)
            {
                var enabled = chan.Enabled;
                var channelType = chan.ColorDefinition.ColorType;

                if(enabled && (channelType == ColorDefinition.ColorDefinition.colorType.fromDB))
                {
                    var filePath = _cpSystem.SystemPools.SpotDb3Connector.SaveSpotColorFulcrumTxtFile(chan.ColorDefinition.ColorName, chan.ColorDefinition.SpotColorDbPath, chan.ColorDefinition.SpotColorDbSetName, chan.ColorDefinition.SpotColorGamut);
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        JobGamutViewerObject jobGamutViewerObject = new JobGamutViewerObject();
                        jobGamutViewerObject.FileName = filePath;
                        jobGamutViewerObject.Visible = true;
                        if (!filesToOpenInGamut.Contains(jobGamutViewerObject))
                            filesToOpenInGamut.Add(jobGamutViewerObject);
                    }
                }
            }
        }

        #region Methods

        /// <summary>
        /// True only when the path from the system's settings instance is non-empty and names an
        /// existing file. Every launch method returns early when this is false.
        /// </summary>
        public bool CheckGamutConnection()
        {
            return (!string.IsNullOrEmpty(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath) && File.Exists(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath));
        }

        /// <summary>
        /// Opens one file without checking that the file exists. showDeltaECloud inserts
        /// -enableShowMantleOption before -noSplash. Example: C:\m.txt with both flags false gives
        /// -file "C:\m.txt" -noSplash -turnOFFDifferenceMode.
        /// </summary>
        public void StartGamutViewerApp(string fileToOpenInGamut, bool useDifferenceMode, bool showDeltaECloud = false)
        {
            bool started = false;
            try
            {
                if (!CheckGamutConnection()) return;

                string argument = string.Empty;
                if (showDeltaECloud)
                    argument = string.Format("-file \"{0}\" -enableShowMantleOption -noSplash", fileToOpenInGamut);
                else
                    argument = string.Format("-file \"{0}\" -noSplash", fileToOpenInGamut);

                // Add diference mode option in case flag set false
                if (!useDifferenceMode)
                    argument += @" -turnOFFDifferenceMode";

                // Add OEM command line option according to OEM partner
                if (_cpSystem.ProductInfo.OEMPartner == OEMPartners.LCS_OEM_ELVOTIA)
                    argument += string.Format(" -oemID {0} ", (int)OEMPartners.LCS_OEM_ELVOTIA);

                var processStartInfo = new ProcessStartInfo(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath) { UseShellExecute = false, Arguments = argument };
                if (_gamutViewerProcess == null)
                {
                    _gamutViewerProcess = new Process();
                }
                _gamutViewerProcess.StartInfo = processStartInfo;
                started = _gamutViewerProcess.Start();
                UiHelper.GetAppInForeground(_gamutViewerProcess);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                if (started)
                    _gamutViewerProcess.Kill();
            }
        }

        /// <summary>
        /// Only files that exist are passed, each as -file "path" with no visibility switch. An
        /// empty list, or a list in which no file exists, returns without launching anything.
        /// </summary>
        public void StartGamutViewerApp(List<string> filesToOpenInGamut, bool useDifferenceMode)
        {
            bool started = false;
            try
            {
                if (!CheckGamutConnection()) return;
                if (filesToOpenInGamut.Count == 0) return;

                string argument = string.Empty;
                bool isAllFilesNotExists = true;
                foreach (var obj in filesToOpenInGamut)
                {
                    if (File.Exists(obj))
                    {
                        isAllFilesNotExists = false;
                        argument += string.Format("-file \"{0}\" ", obj);
                    }
                }

                if (isAllFilesNotExists)
                {
                    return;
                }

                // always add the noSplash option
                argument += " -noSplash";

                if (!useDifferenceMode)
                    argument += @" -turnOFFDifferenceMode";

                // Add OEM command line option according to OEM partner
                if (_cpSystem.ProductInfo.OEMPartner == OEMPartners.LCS_OEM_ELVOTIA)
                    argument += string.Format(" -oemID {0} ", (int)OEMPartners.LCS_OEM_ELVOTIA);

                var processStartInfo = new ProcessStartInfo(_cpSystem.GamutViewerSettings.GamutViewerApplicationPath) { UseShellExecute = false, Arguments = argument };
                if (_gamutViewerProcess == null)
                {
                    _gamutViewerProcess = new Process();
                }
                _gamutViewerProcess.StartInfo = processStartInfo;
                started = _gamutViewerProcess.Start();
                UiHelper.GetAppInForeground(_gamutViewerProcess);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                if (started)
                    _gamutViewerProcess.Kill();
            }
        }

        /// <summary>
        /// Builds the file list for a whole job. The calibration comes first; then, for each image
        /// inside each frame, its proof profile, CT/LW preprocessing files and spot colors are
        /// added in that order. This order becomes the order of the -file switches. Only frames
        /// among the job's children are searched, and other children are skipped. The launch always
        /// turns difference mode off.
        /// </summary>
        public void StartGamutViewerApp(Caching.Interfaces.IJob job)
        {
            List<JobGamutViewerObject> filesToOpenInGamut = new List<JobGamutViewerObject>();

            // Checked before gathering, so no spot-color text files are written when the viewer
            // cannot be launched.
            if (!_cpSystem.GamutViewerSettings.CheckGamutConnection())
            {
                return;
            }

            AddCalibration(filesToOpenInGamut, job);

            foreach (var child in job.ReadOnlyChildsList)
            {

                if (child is Caching.Interfaces.IFrame)
                {
                    foreach (var item in ((Caching.Interfaces.IFrame)child).ReadOnlyChildsList)
                    {
                        if (item is Caching.Interfaces.IImage)
                        {
                            Caching.Interfaces.IImage img = ((Caching.Interfaces.IImage)item);
                            AddProfileProof(filesToOpenInGamut, img);
                            AddCtLw(filesToOpenInGamut, img);
                            AddSpotColors(filesToOpenInGamut, img);
                        }
                    }
                }
            }
            StartGamutViewerApp(filesToOpenInGamut, false);
        }
        #endregion
    }

    /// <summary>
    /// One file to open in the viewer, together with whether it is shown at start. Its equality is
    /// what keeps the gathered list free of duplicates.
    /// </summary>
    public class JobGamutViewerObject : IEquatable<JobGamutViewerObject>
    {
        public string FileName { get; set; }
        public bool Visible { get; set; }

        #region IEquatable<JobGamutViewerObject> Members
        public bool Equals(JobGamutViewerObject other)
        {
            // string.Equals here is ordinal and case-sensitive, so C:\A.icc and c:\a.icc count as
            // different files. Both name and visibility must match for two entries to be equal.
            return FileName.Equals(other.FileName) && Visible.Equals(other.Visible);
        }
        #endregion
    }

}
