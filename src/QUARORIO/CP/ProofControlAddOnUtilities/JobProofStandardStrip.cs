/*
 * Describes the proof-control strip of a whole job for export. The constructor gathers a profile
 * checksum, the standard name, the proof mode, the names of the proof-control standards read from
 * their XML files, the wedge definition file name, an output file name and a comment, all from the
 * job strip and the system pools. When the output settings do not ask for the 2016 ISO norm, the
 * standards' file paths are first switched to their non-2016 variants through ExchangeFileName.
 * GetSerialized and GetXmlName then supply the XML text and its file name.
 */
using BasicTools.Logging;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace QUARORIO.CP.ProofControlAddOnUtilities {
    public class JobProofStandardStrip : ProofControlStripBase {
        private string _proofStandardOrCustomProfileName;
        private string _proofControlStandardName;
        private string _fileName;
        private string _wedgeFile;

        public JobProofStandardStrip() {
        }

        public JobProofStandardStrip(QUARORIO.Caching.Interfaces.IJob job, QUARORIO.CPTypes.System.ICPSystem cpSystem,
            QUARORIO.Caching.Interfaces.IJobStrip strip, int fileNumber) : base(job, cpSystem) {
            ProfileChecksum = GetCheckSumForProfile(strip);
            _proofStandardOrCustomProfileName = strip.ColorProcess.StandardName;
            MeasuringDevice = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(strip.MeasurementDevice);
            TypeOfTheStrip = strip.TypeOfStrip.ToString();
            ProofMode = GetProofType(strip.ColorProcess.ProofType);
            StripName = strip.Name;
            // Without a standard detail ID the proof-control standard name stays null.
            if (strip.ColorProcess.StandardDetailID != Guid.Empty) {
                Guid standardID = Guid.Empty;
                _cpSystem.SystemPools.StdPool.GetStandardIDForStdDetail(strip.ColorProcess.StandardDetailID,
                    out standardID);
                var standards = _cpSystem.SystemPools.StdPool.GetStandard(standardID);
                if (standards != null) {
                    // get all involved standards
                    List<StandardProofControl> standardsPC = new List<StandardProofControl>();

                    standardsPC = standards.GetClonedAllProofControlStandards(); 
                    // Paths are rewritten only on the returned list; nothing here writes them back
                    // to the standard.
                    if (!cpSystem.ProofControlOutputSettings.ISONormVersion2016) {
                        foreach (var std in standardsPC) {
                            std.FilePathName = ExchangeFileName(std.FilePathName);
                        }
                    }

                    // Names are joined with ";" and not appended to an empty name; a standard file
                    // that is missing or lacks Standard/Name is logged and leaves the name empty.
                    try {
                        // The first append works on the null property because string concatenation
                        // treats null as empty; an exception on any file discards the names
                        // gathered from earlier files.
                        for (int i = 0; i < standardsPC.Count; i++) {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(standardsPC[i].FilePathName);
                            string tmp = xmlDoc.SelectSingleNode("Standard/Name").InnerText;
                            if (!string.IsNullOrEmpty(tmp)) {
                                ProofControlStandardName += tmp;
                                if (i < standardsPC.Count - 1)
                                    ProofControlStandardName += ";";
                            }
                        }
                    }
                    catch (Exception ex) {
                        ProofControlStandardName = null;
                        Logging.LogException(ex);
                    }
                }
            }

            try {
                // Any failure resolving the strip type or its definition file leaves WedgeFile
                // null and writes only a trace line.
                FileInfo file =
                    new FileInfo(
                        cpSystem.SystemPools.StripPool.GetStripInfo(strip.StripTypeID)
                            .ProofControlDefinitionFilePathName);
                _wedgeFile = file.Name;
            }
            catch {
                Trace.WriteLine("Could not find ProofControlDefinition File");
            }

            // Example: job "Job_0042" with fileNumber 3 gives "Job_0042-3.xml"; job "Press" with
            // serial "S1" gives "Press_S1-3.xml".
            if (job.Name.Contains("_")) {
                if (job.Name.Contains("Job_") && job.Name.Length == 8) {
                    _fileName = job.Name + "-" + fileNumber.ToString() + ".xml";
                }
                else {
                    _fileName = job.Name + "_" + job.SerialNumber + "-" + fileNumber.ToString() + ".xml";
                }
            }
            else {
                _fileName = job.Name + "_" + job.SerialNumber + "-" + fileNumber.ToString() + ".xml";
            }

            var strPrinter = string.Empty;
            var printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
            if (printer != null) {
                strPrinter = printer.PrinterName;
            }

            // Lists standard, job and printer; unlike image strips there is no image name.
            Comment = string.Format("{0}, {1}, {2}", strip.ColorProcess.StandardName, job.Name,
                strPrinter);
        }

        public string ProofStandardOrCustomProfileName {
            get { return _proofStandardOrCustomProfileName; }
            set { _proofStandardOrCustomProfileName = value; }
        }

        public string ProofControlStandardName {
            get { return _proofControlStandardName; }
            set { _proofControlStandardName = value; }
        }

        public string WedgeFile {
            get { return _wedgeFile; }
            set { _wedgeFile = value; }
        }

        public override string GetSerialized() {
            return GenericXmlClassSerializer<JobProofStandardStrip>.SaveXmlToString(this);
        }

        public override string GetXmlName() {
            return _fileName;
        }

        /// <summary>
        /// Returns the first variant of the path that exists, else the path unchanged; Replace is
        /// case-sensitive, so each step matches only its exact spelling, e.g.
        /// "C:\Std\X_ISO12647-7_2016.xml" becomes "C:\Std\X.xml" if that file exists.
        /// </summary>
        private string ExchangeFileName(string filePathName) {
            try {
                // first, try without the 2016 suffix
                string candidate = filePathName;
                candidate = candidate.Replace("_ISO12647-7_2016", "");
                if (System.IO.File.Exists(candidate)) {
                    return candidate;
                }
                // second, try again with small letter implementation
                candidate = filePathName;
                // The second variant keeps the norm name but drops the year, turning
                // "iso12647-7_2016" into "iso12647-7".
                candidate = candidate.Replace("iso12647-7_2016", "iso12647-7");
                if (System.IO.File.Exists(candidate)) {
                    return candidate;
                }
            }
            catch (Exception ex) {
                // Errors from the path checks are logged, and the original path is returned.
                Logging.LogException(ex);
            }
            return filePathName;
        }

        /// <summary>
        /// Makes the same dot-proof versus contone choice as for image strips, applied to the job
        /// strip's color process, and returns the checksum as eight hex digits.
        /// </summary>
        private string GetCheckSumForProfile(QUARORIO.Caching.Interfaces.IJobStrip strip) {
            uint checkSum;
            var useDotproof = true;
            switch (strip.ColorProcess.TypeOfProfile) {
                case QUARORIO.CPTypes.ColorProcessing.ProfileType.N:
                    useDotproof = !string.IsNullOrEmpty((strip.ColorProcess.UsedProfile as IMX).DotProofProfile);
                    break;
                case QUARORIO.CPTypes.ColorProcessing.ProfileType.M:
                    var imxn = strip.ColorProcess.UsedProfile as IMXN;
                    useDotproof = strip.ColorProcess.ProofType == 0 && !string.IsNullOrEmpty(imxn.DotProofProfile);
                    break;
            }

            _cpSystem.SystemPools.StdPool.GetStandardProfileInfo(strip.ColorProcess.StandardDetailID, useDotproof,
                out checkSum);
            return checkSum.ToString("X8");
        }
    }
}
